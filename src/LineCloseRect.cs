/*
 * Regular n-sided polygon, four-sided by default, sized so its unrotated height equals width, with
 * an extra n pair in the parameter string. The Resolver and CconversionParameterString overloads
 * add n. TakePaths places the vertices and stores the circumradius and its center in r and
 * center_r; ZoomRotateMirror then fits the x extent to length.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

/// <summary>
/// 闭合线 矩形
/// </summary>
public class LineCloseRect : LineCloseVariableEdge
{
    /// <summary>
    /// Same parsing rules as LineClose.Resolver, plus the n key.
    /// </summary>
    public static void Resolver(string _par_str, ref Vector2 center, ref int angle, ref int length, ref int width, ref byte mirror, ref int n)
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
            }
        }

        return;
    }

    public static string CconversionParameterString(Vector2 center, int angle, int length, int width, byte mirror, int n)
    {
        string parameterString =
            "" + key_center_x + "=" + Mathf.RoundToInt(center.x) + "," +
            "" + key_center_y + "=" + Mathf.RoundToInt(center.y) + "," +
            "" + key_angle + "=" + angle + "," +
            "" + key_l + "=" + length + "," +
            "" + key_w + "=" + width + "," +
            "" + key_mirror + "=" + mirror + "," +
            "" + key_n + "=" + n + "";
        return parameterString;
    }

    protected override void Resolver()
    {
        Vector2 center = Vector2.zero;
        int angle = 0;
        int length = 0;
        int width = 0;
        byte mirror = 0;
        // n defaults to 4 when the string has no usable n.
        int n = 4;

        Resolver(par_str, ref center, ref angle, ref length, ref width, ref mirror, ref n);

        this.center = center;
        this.angle = angle;
        this.length = length;
        this.width = width;
        this.mirror = mirror;
        this.n = n;
    }

    public override void UpdateParameterString()
    {
        par_str = CconversionParameterString(center, angle, length, width, mirror, n);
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

        float x = Mathf.Cos(a * 0.5f * Mathf.PI / 180);

        Vector2 cc = center;
        // Vertices sit at (i + 0.5) * a from up, so the top is a flat edge at cr*cos(a/2). For
        // even n the bottom is a flat edge too, and cr = r / cos(a/2) puts both edges at r.
        // Example: n 4 and width 100 give a = 90, cr ≈ 70.7 and a square of side 100.
        if (n%2==0)
        {
            //偶数
            cr = r / x;
            cc = center;
        }
        else
        {
            //奇数
            cr = width / (1 + Mathf.Sin(ua * Mathf.PI / 180));
            // For odd n the bottom is a vertex at distance cr, so the height is cr(1 + sin ua),
            // since sin ua = cos(a/2), and cr = width / (1 + sin ua). The circumcenter moves up by
            // cr - r so the box stays centered. Example: n 3 and width 100 give ua = 30, cr ≈ 66.7
            // and an offset of about 16.7.
            cc = center + t.normalized * (-r + cr);
        }

        this.r = cr;
        center_r = cc;
        for (int i = 0; i < n; i++)
        {
            var p = cc + GeometryHelper.Rotate(t.normalized, (i + 0.5f) * a) * cr;
            paths.Add(p);
        }

        //处理缩放旋转镜像
        ZoomRotateMirror();
    }

    public static string AdaptSizeString(
        string str_p,
        float old_minx, float old_miny,
        float new_minx, float new_miny,
        float blx, float bly
        )
    {
        // Same as LineCloseEllipse.AdaptSizeString, with n carried over unchanged.
        LineCloseRect goe = LineClose.Get(Data.Common.EnumLineType.lineclose_rect, str_p) as LineCloseRect;

        if (goe == null) return str_p;

        Vector2 up = LineBase.AdaptSizeString(goe.up, old_minx, old_miny, new_minx, new_miny, blx, bly);
        Vector2 down = LineBase.AdaptSizeString(goe.down, old_minx, old_miny, new_minx, new_miny, blx, bly);
        Vector2 left = LineBase.AdaptSizeString(goe.left, old_minx, old_miny, new_minx, new_miny, blx, bly);
        Vector2 right = LineBase.AdaptSizeString(goe.right, old_minx, old_miny, new_minx, new_miny, blx, bly);

        int lx = Mathf.RoundToInt(Vector2.Distance(left, right));
        int ly = Mathf.RoundToInt(Vector2.Distance(up, down));

        return CconversionParameterString((up + down) * 0.5f, goe.angle, lx, ly, goe.mirror, goe.n);
    }

    public static string Move(string str_p, Vector2 dpos)
    {
        Vector2 center = Vector2.zero;
        int angle = 0;
        int l = 0;
        int w = 0;
        byte mirror = 0;
        // Parses with n defaulting to 4, shifts only the center and writes the string back.
        int n = 4;
        Resolver(str_p, ref center, ref angle, ref l, ref w, ref mirror, ref n);

        return CconversionParameterString(center + dpos, angle, l, w, mirror, n);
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
