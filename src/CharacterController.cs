/*
 * Records which insect the player picks for the next game and toggles two UI objects to match,
 * hiding each by zero scale and showing it by unit scale. The pick is kept in a static field, so
 * it outlives this component and other code can read it after a scene change.
 */
using UnityEngine;
using Assets.InsectsWarGame.Entity;

public class CharacterController : MonoBehaviour
{
	public GameObject Button_StartGame;
	public GameObject SP_StartGame;
	/// <summary>
	/// Static and shared; CharacterSelected_Other leaves it unchanged, so it keeps the last real
	/// pick.
	/// </summary>
	public static WarInsectType type;
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Every named selector follows one pattern: set type, show Button_StartGame, hide
	/// SP_StartGame.
	/// </summary>
	void CharacterSelected_Alternatus()
	{
		CharacterController.type = WarInsectType.Alternatus;
		Button_StartGame.transform.localScale = new Vector3(1, 1, 1);
		SP_StartGame.transform.localScale = new Vector3(0, 0, 0);
	}

	void CharacterSelected_Butterfly()
	{
		CharacterController.type = WarInsectType.Butterfly;
		Button_StartGame.transform.localScale = new Vector3(1, 1, 1);
		SP_StartGame.transform.localScale = new Vector3(0, 0, 0);
	}

	void CharacterSelected_Locust()
	{
		CharacterController.type = WarInsectType.Locust;
		Button_StartGame.transform.localScale = new Vector3(1, 1, 1);
		SP_StartGame.transform.localScale = new Vector3(0, 0, 0);
	}

	void CharacterSelected_Mantis()
	{
		CharacterController.type = WarInsectType.Mantis;
		Button_StartGame.transform.localScale = new Vector3(1, 1, 1);
		SP_StartGame.transform.localScale = new Vector3(0, 0, 0);
	}

	void CharacterSelected_Scorpion()
	{
		CharacterController.type = WarInsectType.Scorpion;
		Button_StartGame.transform.localScale = new Vector3(1, 1, 1);
		SP_StartGame.transform.localScale = new Vector3(0, 0, 0);
	}

	void CharacterSelected_Wasp()
	{
		CharacterController.type = WarInsectType.Wasp;
		Button_StartGame.transform.localScale = new Vector3(1, 1, 1);
		SP_StartGame.transform.localScale = new Vector3(0, 0, 0);
	}

	/// <summary>
	/// Hides both objects without touching type.
	/// </summary>
	void CharacterSelected_Other()
	{
		Button_StartGame.transform.localScale = new Vector3(0, 0, 0);
		SP_StartGame.transform.localScale = new Vector3(0, 0, 0);
	}
}
