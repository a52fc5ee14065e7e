using System;

namespace Assets.InsectsWarGame.Entity
{
    /// <summary>
    /// 类Props继承自类AProps
    /// </summary>
    [Serializable]
    public class Props : AProps
    {
        /// <summary>
        /// 类Props构造函数
        /// </summary>
        public Props()
        { }
    }

}
