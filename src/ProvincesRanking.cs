/// <summary>
/// 类ProvincesRanking用来存储省排名基本信息
/// </summary>
public class ProvincesRanking
{
    /// <summary>
    /// The numeric backing fields start at 0 and the province code at null until set.
    /// </summary>
    private int _rankingId;
    private string _provinceCode;
    private int _activity;
    private int _combatEffectiveness;
    /// <summary>
    /// 综合得分：活跃值+战斗力
    /// </summary>
    private int _compositeScore;

    public ProvincesRanking()
    { }

    /// <summary>
    /// 排名id
    /// </summary>
    public int RankingId
    {
        get { return _rankingId; }
        set { _rankingId = value; }
    }
    /// <summary>
    /// 省编码
    /// </summary>
    public string ProvinceCode
    {
        get { return _provinceCode; }
        set { _provinceCode = value; }
    }
    /// <summary>
    /// 活跃度
    /// </summary>
    public int Activity
    {
        get { return _activity; }
        set { _activity = value; }
    }
    /// <summary>
    /// 战斗力
    /// </summary>
    public int CombatEffectiveness
    {
        get { return _combatEffectiveness; }
        set { _combatEffectiveness = value; }
    }
    /// <summary>
    /// 综合得分：活跃度+战斗力
    /// </summary>
    public int CompositeScore
    {
        // Stored exactly as given: nothing here adds Activity and CombatEffectiveness, so whoever
        // sets the parts must also set this total, e.g. 120 activity and 300 combat give 420.
        get { return _compositeScore; }
        set { _compositeScore = value; }
    }


}
