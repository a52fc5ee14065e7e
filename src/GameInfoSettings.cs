/// <summary>
/// Holds ten int settings: Delete, Test, Level, Coin, Diamond, Power, SoulShard, SecrectShard,
/// MacheteMonsterCool and SwordFight. Each setter stores its value directly on its own backing
/// field. Unlike APlayer's Coin, Diamond and Power, none of them calls the shared Decrypt check, so
/// an armed check stays armed and any value, negatives included, is kept as given.
/// </summary>
public class GameInfoSettings
{
    private int _delete;
    private int _test;
    private int _level;
    private int _coin;
    private int _diamond;
    private int _power;
    private int _soulShard;
    private int _secrectShard;
    private int _macheteMonsterCool;
    private int _swordFight;

    public int Delete
    {
        get { return this._delete; }
        set { this._delete = value; }
    }
    public int Test
    {
        get { return this._test; }
        set { this._test = value; }
    }
    public int Level
    {
        get { return this._level; }
        set { this._level = value; }
    }
    public int Coin
    {
        get { return this._coin; }
        set { this._coin = value; }
    }
    public int Diamond
    {
        get { return this._diamond; }
        set { this._diamond = value; }
    }
    public int Power
    {
        get { return this._power; }
        set { this._power = value; }
    }
    public int SoulShard
    {
        get { return this._soulShard; }
        set { this._soulShard = value; }
    }
    public int SecrectShard
    {
        get { return this._secrectShard; }
        set { this._secrectShard = value; }
    }
    public int MacheteMonsterCool
    {
        get { return this._macheteMonsterCool; }
        set { this._macheteMonsterCool = value; }
    }
    public int SwordFight
    {
        get { return this._swordFight; }
        set { this._swordFight = value; }
    }
}
