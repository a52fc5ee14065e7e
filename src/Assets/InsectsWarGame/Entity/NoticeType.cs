namespace Assets.InsectsWarGame.Entity
{
	/// <summary>
	/// The kind of a notice, as the int Notice.Type the server sends; the inbox
	/// (SysInfoController) picks the row template and the reward by it.
	/// </summary>
	public enum NoticeType
	{
		InsectWar = 0,				// 挑战消息: a battle against this player, with its reward
		MacheteMonsterInvite = 1,	// 金武夫邀请: a friend asks for help against the boss
		MacheteMonsterAward = 2,	// 感恩消息: a thank-you gift from a helped friend
		Whisper = 3,				// 小纸条: a player's mail (Notice.SendNotice sends Type 3)
		System = 4					// 系统公告
	}
}
