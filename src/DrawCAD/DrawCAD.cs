using UnityEngine;

namespace DrawCAD
{
    /// <summary>
    /// Draw 类型 
    /// </summary>
    public enum DrawType
    {
        //线框
        线框,
        //门板
        门板,
        //拉手
        拉手,
        //转角
        转角,
        //衣通
        衣通,
        //直角转角
        直角转角,
        //横标尺
        横标尺,
        //竖标尺
        竖标尺,
        //墙体
        墙体,
        //圆弧
        圆弧,
        //玻璃门
        玻璃门,
        //挡板
        挡板,
        //横层板灯
        横层板灯,
        //竖层板灯
        竖层板灯,
        //按指定方向引线
        引线标尺
    }
    /// <summary>
    /// 带箭头的线指向类型 
    /// </summary>
    public enum LeadType
    {
        /// <summary>
        /// None is explicitly 0; the four directions follow as 1–4.
        /// </summary>
        None = 0,
        向上,
        向下,
        向左,
        向右,

        // Lead lines by number: 1 and 2 run up and down, 3 and 4 left and right.
        引线1 = 向上,
        引线2 = 向下,
        引线3 = 向左,
        引线4 = 向右,
    }


    /// <summary>
    /// 绘制地平面的方向 
    /// </summary>
    public enum DrawLineType
    {
        内部,
        上内,
        下内,
        左内,
        右内,
        上外,
        下外,
        左外,
        右外,
        /// <summary>
        /// 内部右 is last, with value 9, numbered after the outer directions rather than beside 内部.
        /// </summary>
        内部右
    }
}
