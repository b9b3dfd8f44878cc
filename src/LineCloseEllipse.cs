/*
 * Builds an ellipse as a polygon: points on a circle of radius width/2 around center, which
 * ZoomRotateMirror then stretches on x to length, turns and mirrors. The static helpers rewrite a
 * parameter string for a rescale or a move without keeping an instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

/// <summary>
/// 闭合线 椭圆
/// </summary>
public class LineCloseEllipse : LineClose
{
    protected override void TakePaths()
    {
        // Only the lower size bounds are applied here.
        if (width < MIN_Width)
        {
            width = MIN_Width;
        }

        if (length < MIN_Length)
        {
            length = MIN_Length;
        }

        paths = new List<Vector2>();

        float x = length * 0.5f;//a
        float y = width * 0.5f;//b

        // The point count grows with size in steps of 4, from 8 up to a cap of 60. Example: length
        // 100 and width 60 give (30+50)/2 = 40, 40/10 = 4 and 4*(4+2) = 24 points, 15 degrees
        // apart.
        int c = 4 * (Mathf.RoundToInt((y + x) / 2) / 10 + 2);
        if (c > 60)
        {
            c = 60;
        }

        double dangle = 360f / c;

        Vector2 s = Vector2.up * y;
        for (int dc = 0; dc < c; dc++)
        {
            var p = GeometryHelper.Rotate(s, (float)(dangle * dc));
            var np = center + p;
            paths.Add(np);
        }

        //处理缩放旋转镜像
        ZoomRotateMirror();
    }

    /// <summary>
    /// Length comes from the distance between the mapped left and right handles, width from up and
    /// down, and the center from the midpoint of up and down; angle and mirror are kept.
    /// </summary>
    public static string AdaptSizeString(
        string str_p,
        float old_minx, float old_miny,
        float new_minx, float new_miny,
        float blx, float bly
        )
    {
        LineCloseEllipse goe = LineClose.Get(Data.Common.EnumLineType.lineclose_ellipse, str_p) as LineCloseEllipse;

        if (goe == null) return str_p;

        Vector2 up = LineBase.AdaptSizeString(goe.up, old_minx,old_miny,new_minx,new_miny,blx,bly);
        Vector2 down = LineBase.AdaptSizeString(goe.down, old_minx, old_miny, new_minx, new_miny, blx, bly);
        Vector2 left = LineBase.AdaptSizeString(goe.left, old_minx, old_miny, new_minx, new_miny, blx, bly);
        Vector2 right = LineBase.AdaptSizeString(goe.right, old_minx, old_miny, new_minx, new_miny, blx, bly);

        int lx = Mathf.RoundToInt(Vector2.Distance(left, right));
        int ly = Mathf.RoundToInt(Vector2.Distance(up, down));

        return CconversionParameterString((up + down) * 0.5f, goe.angle, lx, ly, goe.mirror);
    }

    public static string Move(string str_p, Vector2 dpos)
    {
        Vector2 center = Vector2.zero;
        int angle = 0;
        int l = 0;
        int w = 0;
        byte mirror = 0;
        LineClose.Resolver(str_p, ref center, ref angle, ref l, ref w, ref mirror);

        return CconversionParameterString(center + dpos, angle, l, w, mirror);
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
