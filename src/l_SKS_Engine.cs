using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One side's skill-card selection (read by ClickHandle, the script on each card): which side
/// it is, and the order in which its cards may be played.
/// </summary>
public class l_SKS_Engine : MonoBehaviour
{
	/// <summary>
	/// Shared by both sides: true while a card's sequence is running, so no other card starts.
	/// ClickHandle sets it when a card starts and clears it in CardVisible at the end.
	/// </summary>
	public static bool IsLocked = false;

	/// <summary>
	/// "left" (the player's side) or "right" (the opponent's), set on each side's engine.
	/// </summary>
	public string Direction = "left";

	/// <summary>
	/// The TargetName of the cards still to be played, in order: only the card at the head may
	/// run, and ClickHandle removes the head when its sequence ends.
	/// </summary>
	public List<string> SelectSkillQueue = new List<string>();

	void Start()
	{

	}

	void Update()
	{

	}
}
