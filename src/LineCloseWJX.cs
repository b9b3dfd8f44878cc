/*
 * Builds a star with n outer points and n inner points, where o is the inner radius, sized so its
 * unrotated height equals width. The parameter string adds n and o to the LineClose keys.
 * TakePaths stores the outer radius, the star's own center and the largest usable o in r, center_r
 * and max_o, and sets a handle point po for o. The ZoomRotateMirror override carries center_r and
 * po through the same transform as the outline, and GetOByPo turns a handle position back into o.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

/// <summary>
/// 闭合线 星形
/// </summary>
public class LineCloseWJX : LineCloseVariableEdge
{
    /// <summary>
    /// 最小间隔
    /// </summary>
    public const int MIN_O = 5;

    /// <summary>
    /// 最大间隔
    /// </summary>
    public const int MAX_O = 10000;

    private const string key_o = "o";

    /// <summary>
    /// 间隔
    /// </summary>
    public int o { get; protected set; }

    /// <summary>
    /// Handle for o: the point at distance o from center_r toward the first outer point,
    /// transformed along with the outline.
    /// </summary>
    public Vector2 po { get; protected set; }

    /// <summary>
    /// Same parsing rules as LineClose.Resolver, adding n and o.
    /// </summary>
    public static void Resolver(string _par_str, ref Vector2 center, ref int angle, ref int length, ref int width, ref byte mirror, ref int n, ref int o)
    {
        Dictionary<string, string> maps = StringHelper.GetMaps(_par_str);
        foreach (var item in maps)
        {
            string key = item.Key;
            string value = item.Value;
            int value_int = 0;
            if (int.TryParse(value, out value_int))
            {
                if (key == key_center_x)
                {
                    center.x = value_int;
                }
                else if (key == key_center_y)
                {
                    center.y = value_int;
                }
                else if (key == key_angle)
                {
                    angle = value_int;
                }
                else if (key == key_l)
                {
                    length = value_int;
                }
                else if (key == key_w)
                {
                    width = value_int;
                }
                else if (key == key_mirror)
                {
                    mirror = (byte)value_int;
                }
                else if (key == key_n)
                {
                    n = value_int;
                }
                else if (key == key_o)
                {
                    o = value_int;
                }
            }
        }

        return;
    }

    public static string CconversionParameterString(Vector2 center, int angle, int length, int width, byte mirror, int n, int o)
    {
        string parameterString =
            "" +
            "" + key_center_x + "=" + Mathf.RoundToInt(center.x) + "," +
            "" + key_center_y + "=" + Mathf.RoundToInt(center.y) + "," +
            "" + key_angle + "=" + angle + "," +
            "" + key_l + "=" + length + "," +
            "" + key_w + "=" + width + "," +
            "" + key_mirror + "=" + mirror + "," +
            "" + key_n + "=" + n + "," +
            "" + key_o + "=" + o + "";
        return parameterString;
    }

    protected override void Resolver()
    {
        Vector2 center = Vector2.zero;
        int angle = 0;
        int length = 0;
        int width = 0;
        byte mirror = 0;
        // Defaults when absent are n 5 and o 0; CheckVariableEdge raises o to at least 5 before
        // drawing.
        int n = 5;
        int o = 0;

        Resolver(par_str, ref center, ref angle, ref length, ref width, ref mirror, ref n, ref o);

        this.center = center;
        this.angle = angle;
        this.length = length;
        this.width = width;
        this.mirror = mirror;
        this.n = n;
        this.o = o;
    }

    public override void UpdateParameterString()
    {
        par_str = CconversionParameterString(center, angle, length, width, mirror, n, o);
    }

    /// <summary>
    /// Unlike ChangeCloseLineJX_O, this only rewrites par_str and does not call Init.
    /// </summary>
    public void SetJX_O(int o)
    {
        this.o = o;

        this.UpdateParameterString();
    }

    protected override void CheckVariableEdge()
    {
        base.CheckVariableEdge();

        // o is clamped to 5..10000 here; the limit set by the star's own shape is applied later,
        // in TakePaths.
        if (o < MIN_O)
        {
            o = MIN_O;
        }
        if (o > MAX_O)
        {
            o = MAX_O;
        }
    }

    protected override void TakePaths()
    {
        //检查变量
        CheckVariableEdge();

        float r = width * 0.5f;
        paths = new List<Vector2>();
        Vector2 t = Vector2.up;
        float a = 360f / n;
        float ua = (180 - a) / 2f;
        float cr = 0;

        float s_ua = Mathf.Sin(ua * Mathf.PI / 180);
        // Outer points sit at i * a from up, so one is straight up at distance cr. For even n its
        // opposite is straight down, so cr = r and cc = center. For odd n the lowest points are
        // cr*sin(ua) below cc, so cr = width / (1 + sin ua) with cc = center + up*(r - cr) puts
        // the top r above center and the bottom r below it. Example: n 5 and width 100 give ua =
        // 54, cr ≈ 55.3 and cc 5.3 below center.
        if (n % 2==0)
        {
            cr = r;
        }
        else
        {
            cr = width / (1 + s_ua);
        }

        float jx_o = o;
        float cjx_o = cr;
        Vector2 cc = center + t.normalized * (r - cr);
        this.r = cjx_o;
        // At max_o an inner point lies on the chord between its two outer neighbours, and a larger
        // o would push it outside them. Example: n 5 and width 100 give max_o ≈ 44.7. Only the
        // local jx_o is capped; the o property keeps its value.
        this.max_o = this.r * s_ua;
        center_r = cc;

        if (jx_o > max_o)
        {
            jx_o = max_o;
        }

        // Outer and inner points alternate, so paths holds 2n points.
        for (int i = 0; i < n; i++)
        {
            var p = cc + GeometryHelper.Rotate(t.normalized, i * a) * cjx_o;
            var _p = cc + GeometryHelper.Rotate(t.normalized, (i + 0.5f) * a) * jx_o;
            paths.Add(p);
            paths.Add(_p);
        }

        if (paths.Count > 0)
        {
            // po is placed before the transform and is then moved with the outline by the
            // ZoomRotateMirror override.
            this.po = center_r + (paths[0] - center_r).normalized * jx_o;
        }

        //处理缩放旋转镜像
        ZoomRotateMirror();
    }

    /// <summary>
    /// Recomputes cc for the given width, n and center as TakePaths does, and returns the rounded
    /// distance from cc to po; opp is a unit vector, so dividing by its length changes nothing.
    /// Example: cc at (0,-5.3) and po at (0,20) give 25. No zoom, rotation or mirror is undone.
    /// </summary>
    public static int GetOByPo(int width, int n, Vector2 center, Vector2 po)
    {
        float r = width * 0.5f;
        Vector2 t = Vector2.up;
        float a = 360f / n;
        float ua = (180 - a) / 2f;
        float cr = 0;

        float s_ua = Mathf.Sin(ua * Mathf.PI / 180);
        if (n % 2 == 0)
        {
            cr = r;
        }
        else
        {
            cr = width / (1 + s_ua);
        }

        Vector2 cc = center + t.normalized * (r - cr);

        Vector2 p = cc + GeometryHelper.Rotate(t.normalized, 0) * cr;

        Vector2 opo = po - cc;
        float m = opo.magnitude;
        Vector2 opp = p - cc;
        opp = opp.normalized;

        return Mathf.RoundToInt(m / opp.magnitude);
    }

    /// <summary>
    /// 处理缩放旋转镜像
    /// </summary>
    protected override void ZoomRotateMirror()
    {
        float minx = GeometryHelper.GetMinX(paths);
        float maxx = GeometryHelper.GetMaxX(paths);
        float miny = GeometryHelper.GetMinY(paths);
        float maxy = GeometryHelper.GetMaxY(paths);

        up = new Vector2((minx + maxx) * 0.5f, maxy);
        down = new Vector2((minx + maxx) * 0.5f, miny);
        left = new Vector2(minx, (miny + maxy) * 0.5f);
        right = new Vector2(maxx, (miny + maxy) * 0.5f);

        float lx = this.length;
        float ly = this.width;
        float bl = (maxy - miny) * lx / ((maxx - minx) * ly);

        float blx = bl;
        float bly = 1;

        Zoom(paths, center, blx, bly);
        Rotate(paths, center, angle);
        Mirror(paths, center, mirror);

        up = Zoom(up, center, blx, bly);
        down = Zoom(down, center, blx, bly);
        left = Zoom(left, center, blx, bly);
        right = Zoom(right, center, blx, bly);

        up = Rotate(up, center, angle);
        down = Rotate(down, center, angle);
        left = Rotate(left, center, angle);
        right = Rotate(right, center, angle);

        up = Mirror(up, center, mirror);
        down = Mirror(down, center, mirror);
        left = Mirror(left, center, mirror);
        right = Mirror(right, center, mirror);

        // Unlike the base version, center_r and po are moved too, so they stay on the transformed
        // star.
        center_r = Zoom(center_r, center, blx, bly);
        center_r = Rotate(center_r, center, angle);
        center_r = Mirror(center_r, center, mirror);
        po = Zoom(po, center, blx, bly);
        po = Rotate(po, center, angle);
        po = Mirror(po, center, mirror);

        if (GeometryHelper.CheckWiwse(paths))
        {
            paths.Reverse();
        }
    }

    /// <summary>
    /// 改变间隔
    /// </summary>
    /// <param name="v"></param>
    public override void ChangeCloseLineJX_O(int v)
    {
        this.o = v;
        this.UpdateParameterString();

        Init();
    }

    public static string AdaptSizeString(
        string str_p,
        float old_minx, float old_miny,
        float new_minx, float new_miny,
        float blx, float bly
        )
    {
        LineCloseWJX goe = LineClose.Get(Data.Common.EnumLineType.lineclose_wjx, str_p) as LineCloseWJX;

        if (goe == null) return str_p;

        Vector2 up = LineBase.AdaptSizeString(goe.up, old_minx, old_miny, new_minx, new_miny, blx, bly);
        Vector2 down = LineBase.AdaptSizeString(goe.down, old_minx, old_miny, new_minx, new_miny, blx, bly);
        Vector2 left = LineBase.AdaptSizeString(goe.left, old_minx, old_miny, new_minx, new_miny, blx, bly);
        Vector2 right = LineBase.AdaptSizeString(goe.right, old_minx, old_miny, new_minx, new_miny, blx, bly);
        // Center is the midpoint of the mapped up and down handles; po and center_r are mapped
        // with the same parameters as the handles.
        Vector2 center = (up + down) * 0.5f;
        Vector2 po = LineBase.AdaptSizeString(goe.po, old_minx, old_miny, new_minx, new_miny, blx, bly);
        Vector2 cc = LineBase.AdaptSizeString(goe.center_r, old_minx, old_miny, new_minx, new_miny, blx, bly);

        int lx = Mathf.RoundToInt(Vector2.Distance(left, right));
        int ly = Mathf.RoundToInt(Vector2.Distance(up, down));
        // o is measured from center_r, the star's own centre, so it matches the inner radius.
        int o = Mathf.RoundToInt(Vector2.Distance(po, cc));

        return CconversionParameterString(center, goe.angle, lx, ly, goe.mirror, goe.n, o);
    }

    public static string Move(string str_p, Vector2 dpos)
    {
        Vector2 center = Vector2.zero;
        int angle = 0;
        int l = 0;
        int w = 0;
        byte mirror = 0;
        int n = 5;
        int o = 0;
        Resolver(str_p, ref center, ref angle, ref l, ref w, ref mirror, ref n, ref o);

        return CconversionParameterString(center + dpos, angle, l, w, mirror, n, o);
    }

    public override void DoTransformData(
        Data.Common.DJGG jgg,
        float template_minx, float template_maxx, float template_miny, float template_maxy,
        float new_minx, float new_maxx, float new_miny, float new_maxy
        )
    {
        base.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
    }
}
