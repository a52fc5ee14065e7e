using UnityEngine;

/// <summary>
/// Stretches this object horizontally by the screen aspect ratio over 1.5, using the same formula
/// as the loading background.
/// </summary>
public class AdjustScreen : MonoBehaviour
{
	public AdjustScreen ()
	{
	}

	/// <summary>
	/// Done in Awake so the scale is already set when the first frame renders.
	/// </summary>
	void Awake()
	{
		this.Adjust();
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	void Adjust()
	{
		float w = Camera.main.GetScreenWidth();
		float h = Camera.main.GetScreenHeight();
		float space = (w / h) / 1.5f;
		this.gameObject.transform.localScale = new Vector3(space, 1f, 1f);
	}
}
