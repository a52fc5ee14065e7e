/*
 * Switches a button between its normal and pressed sprites by scaling one to zero and the other to
 * full size.
 */
using UnityEngine;

public class BattleFindItem : MonoBehaviour
{
	public PackedSprite Button;

	public PackedSprite Button_Press;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Down()
	{
		Button.transform.localScale = new Vector3(0f, 0f, 0f);
		Button_Press.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	public void Up()
	{
		Button_Press.transform.localScale = new Vector3(0f, 0f, 0f);
		Button.transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
