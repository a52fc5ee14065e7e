namespace InsectsWarGame.ObjectScript
{
    #region using

    #endregion

    /// <summary>
    /// 昆虫对决技能状态类型枚举
    /// </summary>
    /// <remarks></remarks>
    public enum WST
    {
        /// <summary>
        /// 无技能
        /// </summary>
        None,

        /// <summary>
        /// 愤怒技能
        /// </summary>
        Anger,

        /// <summary>
        /// 背刺技能
        /// </summary>
        Behind,

        /// <summary>
        /// 带刺技能
        /// </summary>
        Thorns,

        /// <summary>
        /// 恶魔附体技能
        /// </summary>
        DemonicPossession,

        /// <summary>
        /// 强悍技能
        /// </summary>
        Strong,

        /// <summary>
        /// 沸腾技能
        /// </summary>
        Boiling,

        /// <summary>
        /// 捕获技能
        /// </summary>
        Capture,

        /// <summary>
        /// 眩晕技能
        /// </summary>
        Giddy,

        /// <summary>
        /// 剧毒技能
        /// </summary>
        HighlyToxic,

        /// <summary>
        /// 献祭技能
        /// </summary>
        Sacrifice,

        /// <summary>
        /// 吸血技能
        /// </summary>
        Vampire,

        /// <summary>
        /// 流弹技能
        /// </summary>
        StrayBullet,

        /// <summary>
        /// 驱散技能
        /// </summary>
        Disperse,

        /// <summary>
        /// 攻击技能
        /// </summary>
        Attack,
        
        /// <summary>
        /// 连击技能
        /// </summary>
        DoubleAttack,

        /// <summary>
        /// 三连击技能
        /// </summary>
        TripleAttack,

        /// <summary>
        /// 雷击技能
        /// </summary>
        Thump,

        /// <summary>
        /// 疯狂技能
        /// </summary>
        Madness,

        /// <summary>
        /// 爆发技能
        /// </summary>
        Outbreak,

        /// <summary>
        /// 治疗技能
        /// </summary>
        Heal,

        /// <summary>
        /// 潜行技能
        /// </summary>
        Shadowmeld,

        /// <summary>
        /// 隐身技能
        /// </summary>
        Stealth,

        /// <summary>
        /// 反射技能
        /// </summary>
        Rebound,
        
        /// <summary>
        /// 再生技能
        /// </summary>
        Regeneration,

        /// <summary>
        /// 暴击技能
        /// </summary>
        Crit,

        /// <summary>
        /// 超级暴击技能
        /// </summary>
        SupperCrit,

        /// <summary>
        /// 护身技能
        /// </summary>
        Shield,

        /// <summary>
        /// 重击技能
        /// </summary>
        Batter,

        /// <summary>
        /// 防御技能
        /// </summary>
        Defense,

        /// <summary>
        /// 天牛特殊技能
        /// </summary>
        AlternatusSpecialSkill,

        /// <summary>
        /// 蝴蝶特殊技能
        /// </summary>
        ButterflySpecialSkill,

        /// <summary>
        /// 蝗虫特殊技能
        /// </summary>
        LocustSpecialSkill,

        /// <summary>
        /// 螳螂特殊技能
        /// </summary>
        MantisSpecialSkill,

        /// <summary>
        /// 蝎子特殊技能
        /// </summary>
        ScorpionSpecialSkill,

        /// <summary>
        /// 黄峰特殊技能
        /// </summary>
        WaspSpecialSkill
    }
}
