/*
 * Builds the default yard-boundary profile from seven parsed values: the horizontal steps a, c and
 * e, the vertical steps b, d and f, and an arc of radius r. TakePaths traces one path that starts
 * and ends at the origin, then flips it through the origin. TakePathsClosePol copies that path
 * without the repeated start point, so it must run after TakePaths. SetX and SetY scale the
 * default sizes rather than the current ones.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 默认院界线轮廓
/// </summary>
public class YJXProfileDefault : YJXProfileBase
{
    private const string key_a="a";
    private const string key_b="b";
    private const string key_c="c";
    private const string key_d="d";
    private const string key_e="e";
    private const string key_f="f";
    private const string key_r="r";

    /// <summary>
    /// 长度
    /// </summary>
    private float a;
    /// <summary>
    /// 高度
    /// </summary>
    private float b;
    /// <summary>
    /// 长度
    /// </summary>
    private float c;
    /// <summary>
    /// 高度
    /// </summary>
    private float d;
    /// <summary>
    /// 长度
    /// </summary>
    private float e;
    /// <summary>
    /// 高度
    /// </summary>
    private float f;
    /// <summary>
    /// 半径
    /// </summary>
    private float r;

    protected override string DefaultString()
    {
        return $"{key_a}=10,{key_b}=10,{key_c}=10,{key_d}=10,{key_e}=10,{key_f}=10,{key_r}=20";
    }

    /// <summary>
    /// 解析参数
    /// </summary>
    protected override void Parsing()
    {
        if (par_string == "" || par_string == null)
            par_string = DefaultString();
        // Reset first so that missing keys fall back to the defaults rather than to earlier
        // values.
        a = 10;
        b = 10;
        c = 10;
        d = 10;
        e = 10;
        f = 10;
        r = 20;
        var maps = StringHelper.GetMaps(par_string);
        foreach (var map in maps)
        {
            if (map.Key == key_a)
            {
                float.TryParse(map.Value, out a);
            }else if (map.Key == key_b)
            {
                float.TryParse(map.Value, out b);
            }else if (map.Key == key_c)
            {
                float.TryParse(map.Value, out c);
            }else if (map.Key == key_d)
            {
                float.TryParse(map.Value, out d);
            }else if (map.Key == key_e)
            {
                float.TryParse(map.Value, out e);
            }else if (map.Key == key_f)
            {
                float.TryParse(map.Value, out f);
            }else if (map.Key == key_r)
            {
                float.TryParse(map.Value, out r);
            }
        }
    }

    /// <summary>
    /// 获取开口地形轮廓
    /// </summary>
    protected override void TakePaths()
    {
        // Total height, so the path starts offse below the origin and the last step f ends back at
        // y=0. With defaults: offse=50, node2=(0,-50), node5=(20,-40), arc centre node6=(40,-40),
        // node7=(40,-10), node9=(50,0).
        float offse=b+r+d+f;

        paths.Clear();
        
        Vector2 node1=new Vector2(0,0);
        Vector2 node2=new Vector2(0, -offse);
        Vector2 node3=node2+new Vector2(a, 0);
        Vector2 node4=node3+new Vector2(0, b);
        Vector2 node5=node4+new Vector2(c, 0);
        Vector2 node6=node5+new Vector2(r, 0);

        List<Vector2> path1 = new List<Vector2>();

        Vector2 rpos1=node5-node6;
        //初始方向偏移
        
        for (int i = 1; i <= 9; i++)
        {
            // Nine points made by rotating rpos1, the length-r vector from node6 back to node5,
            // about node6 in steps of -10 through -90 with GeometryHelper.Rotate.
            Vector2 node=node6+GeometryHelper.Rotate(rpos1, -10 * i);
            path1.Add(node);
        }
        
        var node7=node6+new Vector2(0, r+d);
        var node8=node7+new Vector2(e, 0);
        var node9=node8+new Vector2(0, f);
        
        List<Vector2> path2 = new List<Vector2>();
        path2.Add(node1);path2.Add(node2);path2.Add(node3);path2.Add(node4);path2.Add(node5);
        path2.AddRange(path1);
        path2.Add(node7);path2.Add(node8);path2.Add(node9);path2.Add(node1);
        //反过来
        for (int i = 0; i < path2.Count; i++)
        {
            var item=path2[i];
            // Negating both coordinates turns the profile half a turn about the origin; with
            // defaults node9 at (50,0) becomes (-50,0).
            path2[i] = new Vector2(-item.x, -item.y);
        }
        
        paths.Add(path2);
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
            path.AddRange(paths[i]);
            paths_close_pol.Add(path);
            // Drops the leading origin, which is also the last point, so the polygon lists each
            // vertex once.
            if (path.Count > 0)
                path.RemoveAt(0);
        }
    }

    #region get or set
    /// <summary>
    /// x尺寸
    /// </summary>
    /// <returns></returns>
    public override float GetX()
    {
        // With defaults this is 10+10+10+20 = 50, the same as node9's x.
        return a + c + e + r;
    }

    /// <summary>
    /// y尺寸
    /// </summary>
    /// <returns></returns>
    public override float GetY()
    {
        return b + d + f + r;
    }

    public override string SetX(int x)
    {

        // Scales the default proportions, not the current values: x=100 gives zoom 2, so a=c=e=20
        // and r=40.
        float gx = 10+10+10+20;
        float zoom = x / gx;

        a=10*zoom;c=10*zoom;e=10*zoom;r=20*zoom;
        par_string = DataToString();
        return par_string;
    }
    public override string SetY(int y)
    {
        
        float gy = 10+10+10+20;
        float zoom = y / gy;

        // r belongs to both axes, so the later of SetX and SetY decides it. SetX(100) then
        // SetY(50) leaves r=20 and GetX=80.
        b=10*zoom;d=10*zoom;f=10*zoom;r=20*zoom;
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
        return $"{key_a}={a},{key_b}={b},{key_c}={c},{key_d}={d},{key_e}={e},{key_f}={f},{key_r}={r}";
    }
}
