using UnityEngine;

/// <summary>
/// A bar of the win gauge that JWinHandle.StartMove slides to the right.
/// </summary>
public class WinBarHandle : MonoBehaviour
{
	/// <summary>
	/// Set by JWinHandle.StartMove when the bar starts to slide; cleared when the slide ends.
	/// </summary>
	public bool IsMoveTo = false;

	void Start()
	{

	}

	void Update()
	{

	}

	/// <summary>
	/// iTween's oncomplete of the slide (JWinHandle.StartMove, "oncompleteparams" = the moved
	/// bar): the bar has left the gauge, so it is removed.
	/// </summary>
	void Destory(GameObject move)
	{
		IsMoveTo = false;
		Destroy(move);
	}
}
