using Data.Common;
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 差频图历史记录的 CPData 数据 </summary>
public class CPTDataHis
{
    /// <summary>
    /// Snapshot of a CPTData for history: lines and points are held as CPTLine and FPoint2, holes
    /// are not kept.
    /// </summary>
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
    public List<CPTLine> templines;
    public List<FPoint2> list;
    public CPTDataHis()
    { }
    public CPTDataHis(CPTData target)
    {
        if (target == null)
        {
            return;
        }
        b_isbelong_wall = target.b_isbelong_wall;
        drawstate = target.drawstate;
        // The plane is shared by reference, not copied, so later edits to it also change the
        // snapshot.
        data = target.data;
        templines = CPTLine.ToLine(target.templines);
        list = FPoint2.Conversion(target.list);
    }
}
