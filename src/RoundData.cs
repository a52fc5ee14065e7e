/*
 * Holds one round's data: the boss state and action for each side, the damage dealt and the
 * targeted prop, with no logic of its own.
 */
using UnityEngine;

public class RoundData
{
	public RoundData()
	{
		
	}
	
	public WarInsectControl.FireBossState LeftState { get; set; }
	
	public WarInsectControl.FireBossState RightState { get; set; }

	public Assets.InsectsWarGame.Entity.WarInsect.WarInsectAction LeftAction { get; set; }
	public Assets.InsectsWarGame.Entity.WarInsect.WarInsectAction RightAction { get; set; }
	
	public float CurrentDamage { get; set; }
	public Assets.InsectsWarGame.Entity.Props TargetProp { get; set; }
}
