#region using


#endregion

namespace Assets.InsectsWarGame.Entity
{
    /// <summary>
    /// Six species, each with a matching special skill in WST.
    /// </summary>
    public enum WarInsectType
    {
        Mantis, // 螳螂
        Scorpion, // 蝎子
        Locust, // 蝗虫
        Butterfly, // 蝴蝶
        Alternatus, // 长脚天牛
        Wasp // 黄蜂
    }
}
