using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弧面墙轮廓
/// </summary>
public class RoundMeshProfileDefault : RoundMeshProfileBase
{
    /// <summary>
    /// Plain curved wall: a single vertical segment as high as offset, with no parameters.
    /// </summary>
    protected override string DefaultString()
    {
        return "";
    }

    /// <summary>
    /// 解析参数
    /// </summary>
    protected override void Parsing()
    {
    }

    /// <summary>
    /// 获取开口地形轮廓
    /// </summary>
    protected override void TakePaths()
    {
        paths.Clear();
        List<Vector2> path1 = new List<Vector2>()
        {
            new Vector2(0, 0),new Vector2(0, offset),
        };
        
        paths.Add(path1);
    }
    /// <summary>
    /// 获取封闭地形轮廓
    /// </summary>
    protected override void TakePathsClosePol()
    {
        // This profile has no closed outline, so the closed list stays empty.
        paths_close_pol.Clear();
    }

    #region get or set

    /// <summary>
    /// x尺寸
    /// </summary>
    /// <returns></returns>
    public override float GetX()
    {
        return 0;
    }

    /// <summary>
    /// y尺寸
    /// </summary>
    /// <returns></returns>
    public override float GetY()
    {
        return offset;
    }

    /// <summary>
    /// The size comes only from offset, so setting x or y changes nothing.
    /// </summary>
    public override string SetX(int x)
    {
        return "";
    }
    public override string SetY(int y)
    {
        return "";
    }

    #endregion

    /// <summary>
    /// 数据转参数
    /// </summary>
    /// <returns></returns>
    protected override string DataToString()
    {
        return "";
    }
    
    /// <summary>
    /// 获取对应点的偏移点
    /// </summary>
    /// <param name="pos_index"></param>
    /// <param name="jx_x"></param>
    /// <param name="jx_y"></param>
    /// <returns></returns>
    public override Vector2 GetHornyLineDPos(int pos_index,int jx_x,int jx_y)
    {
        // Only point 1, the top, moves: by the gap between the wall height and jx_y.
        var v=Vector2.zero;
        if (pos_index == 1)
        {
            v.y = offset - jx_y;
        }
        return v;
    }
}
