namespace EvvoDex
{
    /// <summary>
    /// Implicit values follow declaration order, from 图框 = 0 to 灯 = 11; inserting a layer renumbers
    /// every later one.
    /// </summary>
    public enum EvvoDexLayer
    {
        //图框
        图框,
        /// <summary>
        /// 墙体
        /// </summary>
        墙体,
        /// <summary>
        /// 标题
        /// </summary>
        标题,
        /// <summary>
        /// 柜体
        /// </summary>
        柜体,
        /// <summary>
        /// 标注
        /// </summary>
        尺寸标注,
        /// <summary>
        /// 文字标注
        /// </summary>
        文字标注,
        /// <summary>
        /// 门板
        /// </summary>
        门板,
        /// <summary>
        /// 面板拉手
        /// </summary>
        拉手,
        /// <summary>
        /// 填充墙体 
        /// </summary>
        填充墙体,
        //遮挡
        遮挡填充,
        //装饰
        装饰,
        //灯光
        灯
    }
}
