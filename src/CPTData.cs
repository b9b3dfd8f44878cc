/*
 * Holds the runtime form of a CPTDataHis history record: the wall flag, draw state, plane, point
 * list, hole map and open lines. It can be built directly from those values, or from a snapshot,
 * where the stored CPTLine and FPoint2 lists are turned back into LineOpen and Vector2 through
 * CPTLine.ToLine and FPoint2.Conversion.
 */
using Data.Common;
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 差频图历史记录 折算为运行时数据的线 </summary>
public class CPTData
{
    public bool b_isbelong_wall;
    /// <summary> 状态: </summary>
    /// <para> 0: 未确定 </para>
    /// <para> 1: 最后一个点开始画线 </para>
    /// <para> 2: 鼠标移动画线 </para>
    /// <para> 3: 直线画线 </para>
    /// <para> 4: 弧线重新设置第二个点 </para>
    /// <para> 5: 弧线重新设置第二个点 </para>
    public int drawstate;
    public CPlane data;
    public List<LineOpen> templines;
    public List<Vector2> list;
    /// <summary>
    /// Only the first constructor sets this map; building from or replacing with a CPTDataHis
    /// leaves it as it was, since the snapshot has no such field.
    /// </summary>
    public Dictionary<object, List<List<Vector2>>> holes;
    public CPTData(bool b_isbelong_wall, int drawstate, CPlane data, List<Vector2> list, Dictionary<object, List<List<Vector2>>> holes, List<LineOpen> templines)
    {
        this.b_isbelong_wall = b_isbelong_wall;
        this.drawstate = drawstate;
        this.data = data;
        this.list = list ;
        this.holes = holes;
        this.templines = templines;
    }
    public CPTData(CPTDataHis target)
    {
        // A null snapshot gives an object whose fields keep their defaults (false, 0 and null).
        if (target == null)
        {
            return;
        }
        b_isbelong_wall = target.b_isbelong_wall;
        drawstate = target.drawstate;
        data = target.data;
        templines = CPTLine.ToLine(target.templines);
        list = FPoint2.Conversion(target.list);
    }
    /// <summary>
    /// Overwrites this instance in place, using the same conversions as the snapshot constructor; a
    /// null target leaves it unchanged.
    /// </summary>
    public void Replace(CPTDataHis target)
    {
        if (target == null)
        {
            return;
        }
        b_isbelong_wall = target.b_isbelong_wall;
        drawstate = target.drawstate;
        data = target.data;
        templines = CPTLine.ToLine(target.templines);
        list = FPoint2.Conversion(target.list);
    }
}
