/*
 * Builds an arched-wall profile with a protruding lamp trough. a is the protrusion depth and b the
 * strip height; both are read from par_string and measured against the wall height offset. Parsing
 * must run first, because the three path builders and GetHornyLineDPos read a and b. The
 * light-strip shape depends on Help.CheckIsRenderModel(). SetX and SetY rescale one value and
 * rewrite par_string.
 */
using System.Collections.Generic;
using Render;
using UnityEngine;

/// <summary>
/// 弧面墙轮廓
/// </summary>
public class RoundMeshProfileLampWith : RoundMeshProfileBase
{
    private const string key_a="a";
    private const string key_b="b";
    /// <summary>
    /// 凸出长度
    /// </summary>
    private float a;
    /// <summary>
    /// 灯带高度
    /// </summary>
    private float b;

    protected override string DefaultString()
    {
        return "a=100,b=50";
    }

    /// <summary>
    /// 解析参数
    /// </summary>
    protected override void Parsing()
    {
        if (par_string == "" || par_string == null)
            par_string = DefaultString();

        // a and b are not reset here, so a missing key keeps the previous value, which is 0 on the
        // first parse.
        foreach (var ii in StringHelper.GetMaps(par_string))
        {
            if (ii.Key == key_a)
            {
                float.TryParse(ii.Value, out a);
            }
            else if (ii.Key == key_b)
            {
                float.TryParse(ii.Value, out b);
            }
        }

        // Keeps the strip within the wall: offset=80 with b=50 gives b=40.
        if (offset < b * 2)
            b = offset * 0.5f;
    }

    /// <summary>
    /// 获取开口地形轮廓
    /// </summary>
    protected override void TakePaths()
    {
        paths.Clear();
        float grivarea = 10;//石膏板凹槽长度
        // With a=100, b=50, offset=300 the points are
        // (0,0),(-100,0),(-100,275),(-10,275),(-10,250),(0,250),(0,300): out, up, back to the
        // groove, down, in, then up to the top.
        List<Vector2> path1 = new List<Vector2>()
        {
            new Vector2(0, 0),
            new Vector2(-a, 0),
            new Vector2(-a, offset-b/2),
            new Vector2(-grivarea, offset-b/2),
            new Vector2(-grivarea, offset-b),
            new Vector2(0, offset-b),
            new Vector2(0, offset),
        };
        paths.Add(path1);
    }
    
    /// <summary>
    /// 获取封闭地形轮廓
    /// </summary>
    protected override void TakePathsClosePol()
    {
        paths_close_pol.Clear();
        float grivarea = 10;
        
        // The closed polygon is the upper part of the same outline, from the ledge at offset-b/2
        // up to the top, closed along y=offset at x=-a.
        List<Vector2> path1 = new List<Vector2>()
        {
            new Vector2(-a, offset-b/2),
            new Vector2(-grivarea, offset-b/2),
            new Vector2(-grivarea, offset-b),
            new Vector2(0, offset-b),
            new Vector2(0, offset),
            new Vector2(-a, offset),
        };
        paths_close_pol.Add(path1);
    }

    /// <summary>
    /// 获取灯带轮廓
    /// </summary>
    protected override void TakeLightPaths()
    {
        Light_paths.Clear();
        if (Help.CheckIsRenderModel())
        {
            float grivarea = 10;//石膏板凹槽长度
            // Example a=100: hj=88, so the segment runs from x=-98 to x=-10, one unit below
            // offset-b/2. hj is held at least 1 when a is small.
            float hj = a-2-grivarea;
            if (hj <= 1)
                hj = 1;
            Vector2 cent=new Vector2(-grivarea-hj/2, offset-b/2-1);
            List<Vector2> path1 = new List<Vector2>()
            {
                cent+new Vector2(-hj/2,0),cent + new Vector2(hj / 2, 0)
                
            };
            Light_paths.Add(path1);
        }
        else
        {
            float jdy = offset - b - 2;
            List<Vector2> path1 = new List<Vector2>()
            {
                new Vector2(200, jdy),
                new Vector2(-a, jdy),
            };
            Light_paths.Add(path1);
        }
    }

    #region get or set
    public override float GetX()
    {
        return a;
    }

    public override float GetY()
    {
        return b;
    }

    public override string SetX(int x)
    {
        float gx = GetX();
        // Reparsing the default string resets b as well as a, and it avoids dividing by zero
        // below.
        if (gx == 0)
        {
            par_string = DefaultString();
            Parsing();
            gx = GetX();
        }

        // Makes a equal x: a=100, x=150 gives zoom 1.5 and a=150.
        float zoom = x / gx;

        a *= zoom;
        par_string = DataToString();
        return par_string;
    }

    public override string SetY(int y)
    {
        float gy = GetY();
        if (gy == 0)
        {
            par_string = DefaultString();
            Parsing();
            gy = GetY();
        }

        float zoom = y / gy;

        // b is not re-clamped against offset here; only Parsing applies that limit.
        b *= zoom;
        par_string = DataToString();
        return par_string;
    }
    
    #endregion

    /// <summary>
    /// 数据转参数
    /// </summary>
    /// <returns></returns>
    protected override string DataToString()
    {
        return $"{key_a}={a},{key_b}={b}";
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
        var v=Vector2.zero;
        if (pos_index == 0)
        {
            // Index 0 shifts by the protrusion a. Index 1 shifts by the gap between offset and
            // jx_y, so offset=300, jx_y=280 gives (0,20). Any other index gives zero.
            v.x = a;
        }else if (pos_index == 1)
        {
            v.y = offset - jx_y;
        }
        return v;
    }
}
