/*
 * Builds the default skyline as an axis-aligned rectangle of width a and height b, both parsed
 * from par_string. The closed outline is a copy of the open one, so TakePathsClosePol relies on
 * TakePaths having run first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 默认天际线轮廓
/// </summary>
public class TJXProfileDefault : TJXProfileBase
{
    private const string key_a="a";
    private const string key_b="b";

    /// <summary>
    /// 天际线的宽度
    /// </summary>
    private float a;
    /// <summary>
    /// 天际线的高度
    /// </summary>
    private float b;

    protected override string DefaultString()
    {
        return $"{key_a}=10,{key_b}=100";
    }

    /// <summary>
    /// 解析参数
    /// </summary>
    protected override void Parsing()
    {
        if (par_string == "" || par_string == null)
            par_string = DefaultString();
        var maps = StringHelper.GetMaps(par_string);
        // Reset before parsing so that missing keys fall back to 10 and 100 instead of earlier
        // values.
        a = 10;
        b = 100;
        foreach (var map in maps)
        {
            if (map.Key == "a")
            {
                float.TryParse(map.Value, out a);
            }else if (map.Key == "b")
            {
                float.TryParse(map.Value, out b);
            }
        }
    }

    /// <summary>
    /// 获取开口地形轮廓
    /// </summary>
    protected override void TakePaths()
    {
        paths.Clear();
        // The four corners are listed once; the start point is not repeated.
        List<Vector2> path1 = new List<Vector2>()
        {
            new Vector2(0, 0),
            new Vector2(a, 0),
            new Vector2(a, b),
            new Vector2(0, b),
        };
        
        paths.Add(path1);
    }
    
    /// <summary>
    /// 获取封闭地形轮廓
    /// </summary>
    protected override void TakePathsClosePol()
    {
        paths_close_pol.Clear();
        for (int i = 0; i < paths.Count; i++)
        {
            List<Vector2> path=new List<Vector2>();
            // Copies into a new list so later edits to one list leave the other unchanged.
            path.AddRange(paths[i]);
            paths_close_pol.Add(path);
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
        // A zero width reparses the defaults, which also resets b, and then scales from there.
        if (gx == 0)
        {
            par_string = DefaultString();
            Parsing();
            gx = GetX();
        }

        // Makes a equal x: a=10, x=25 gives zoom 2.5 and a=25.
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

        // Same scaling for height: b=100, y=40 gives zoom 0.4 and b=40.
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
}
