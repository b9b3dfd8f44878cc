/*
 * Defines closed outlines (an ellipse, a regular polygon and a star) whose state is a center,
 * angle, length, width and mirror code, kept in step with a comma-separated key=value string in
 * par_str. Get picks the subclass for a line type. Resolver reads par_str into the properties, and
 * UpdateParameterString writes them back. Each subclass builds its outline in TakePaths, then runs
 * ZoomRotateMirror to stretch, turn and mirror it and to record four handle points. The edit and
 * transform methods change a property and rewrite par_str, and some of them also call Init again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

/// <summary>
/// 闭合线
/// </summary>
public class LineClose : LineBase
{
    /// <summary>
    /// 最小宽
    /// </summary>
    public const int MIN_Length = 10;

    /// <summary>
    /// 最小高
    /// </summary>
    public const int MIN_Width = 10;

    /// <summary>
    /// 最大宽
    /// </summary>
    public const int MAX_Length = 10000;

    /// <summary>
    /// 最大高
    /// </summary>
    public const int MAX_Width = 10000;

    /// <summary>
    /// Short keys of the parameter string; they are protected so the subclasses read and write the
    /// same names.
    /// </summary>
    protected const string key_center_x = "cx";
    protected const string key_center_y = "cy";

    protected const string key_angle = "a";

    /// <summary>
    /// Its value is the mirror code: 0 for none, 1 flips y about the center, 2 flips x, 3 flips
    /// both, as the static Mirror applies it.
    /// </summary>
    protected const string key_mirror = "m";

    protected const string key_l = "l";
    protected const string key_w = "w";

    /// <summary>
    /// 中心
    /// </summary>
    public Vector2 center { get; protected set; }

    /// <summary>
    /// 角度
    /// </summary>
    public int angle { get; protected set; }

    /// <summary>
    /// 长
    /// </summary>
    public int length { get; protected set; }

    /// <summary>
    /// In the shapes here, width is the y extent of the unrotated outline and length is its x
    /// extent. The outline is built width tall, and ZoomRotateMirror then stretches x to match
    /// length.
    /// </summary>
    public int width { get; protected set; }

    /// <summary>
    /// 镜像
    /// 0无镜像 1上下 2左右 3同时上下左右
    /// </summary>
    public byte mirror { get; protected set; } = 0;

    #region 辅助属性
    /// <summary>
    /// Midpoints of the four sides of the outline's bounding box, taken before the stretch and then
    /// carried through the same zoom, rotation and mirror as the outline. The Stretch methods and
    /// the AdaptSizeString helpers measure from them.
    /// </summary>
    public Vector2 up { get; protected set; }
    public Vector2 down { get; protected set; }
    public Vector2 left { get; protected set; }
    public Vector2 right { get; protected set; }

    #endregion

    /// <summary>
    /// Factory: maps the three closed line types to their subclasses, and any other type falls back
    /// to a plain LineClose.
    /// </summary>
    public static LineClose Get(Data.Common.EnumLineType type, string par_str)
    {
        LineClose line = null;
        switch (type)
        {
            case Data.Common.EnumLineType.lineclose_ellipse:
                line = new LineCloseEllipse();
                break;
            case Data.Common.EnumLineType.lineclose_rect:
                line = new LineCloseRect();
                break;
            case Data.Common.EnumLineType.lineclose_wjx:
                line = new LineCloseWJX();
                break;
        }

        if (line == null)
        {
            line = new LineClose();
        }
        line.Init(type, par_str);

        return line;
    }

    /// <summary>
    /// Keys missing from par_str, or with non-integer values, leave the zero defaults, so an empty
    /// string gives a shape at the origin with zero angle, size and mirror.
    /// </summary>
    protected override void Resolver()
    {
        Vector2 c = Vector2.zero;
        int a = 0;
        int l = 0;
        int w = 0;
        byte m = 0;
        LineClose.Resolver(par_str, ref c, ref a, ref l, ref w, ref m);

        center = c;
        angle = a;
        length = l;
        width = w;
        mirror = m;
    }

    /// <summary>
    /// The center is rounded to whole units when written, so a fractional center does not survive a
    /// round trip through par_str.
    /// </summary>
    public override void UpdateParameterString()
    {
        par_str = CconversionParameterString(center, angle, length, width, mirror);
    }

    protected void Init(
        Data.Common.EnumLineType type,
        string par_str)
    {
        this.type = type;
        this.par_str = par_str;

        Init();
    }

    /// <summary>
    /// 处理缩放旋转镜像
    /// </summary>
    protected virtual void ZoomRotateMirror()
    {
        float minx = GeometryHelper.GetMinX(paths);
        float maxx = GeometryHelper.GetMaxX(paths);
        float miny = GeometryHelper.GetMinY(paths);
        float maxy = GeometryHelper.GetMaxY(paths);

        up =new Vector2((minx + maxx) * 0.5f, maxy);
        down = new Vector2((minx + maxx) * 0.5f, miny);
        left = new Vector2(minx, (miny + maxy) * 0.5f);
        right = new Vector2(maxx, (miny + maxy) * 0.5f);

        float lx = this.length;
        float ly = this.width;
        // Stretch factor for x that makes the box's x:y ratio equal length:width, leaving y alone.
        // Example: a circle of radius 30 built for width 60 and length 100 has a 60 by 60 box, so
        // bl = 60*100/(60*60) ≈ 1.67 and the x extent becomes 100.
        float bl = (maxy - miny) * lx / ((maxx - minx) * ly);

        float blx = bl;
        float bly = 1;

        // The order is zoom, then rotate, then mirror, all about center; the handle points below
        // go through the same order so they stay on the transformed outline.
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

        // A single-axis mirror reverses the outline's turning direction, so this check runs last
        // and the list is reversed whenever GeometryHelper.CheckWiwse returns true.
        if (GeometryHelper.CheckWiwse(paths))
        {
            paths.Reverse();
        }
    }

    /// <summary>
    /// 检查变量
    /// </summary>
    protected virtual void CheckVariableEdge()
    {
        if (width < MIN_Width)
        {
            width = MIN_Width;
        }
        if (width > MAX_Width)
        {
            width = MAX_Width;
        }

        if (length < MIN_Length)
        {
            length = MIN_Length;
        }
        if (length > MAX_Length)
        {
            length = MAX_Length;
        }
    }

    /// <summary>
    /// 改变闭合线长度
    /// </summary>
    /// <param name="v"></param>
    public void ChangeCloseLineLength(int v)
    {
        // Each Change method sets one property and rewrites par_str, so par_str already holds the
        // new value when Init runs.
        this.length = v;
        this.UpdateParameterString();

        Init();
    }

    /// <summary>
    /// 改变闭合线宽度
    /// </summary>
    /// <param name="v"></param>
    public void ChangeCloseLineWidth(int v)
    {
        this.width = v;
        this.UpdateParameterString();

        Init();
    }

    /// <summary>
    /// 改变闭合线角度
    /// </summary>
    /// <param name="v"></param>
    public void ChangeCloseLineAngle(int v)
    {
        this.angle = v;
        this.UpdateParameterString();

        Init();
    }

    /// <summary>
    /// 改变闭合线间隔
    /// </summary>
    /// <param name="v"></param>
    public virtual void ChangeCloseLineJX_O(int v)
    {
        //override
    }

    /// <summary>
    /// 改变闭合线正多边形数量
    /// </summary>
    /// <param name="v"></param>
    public virtual void ChangeCloseLineJX_ZDBX_Num(int v)
    {
        //override
    }

    /// <summary>
    /// Returns the parameter string with only cx and cy replaced by the rounded coordinates of c.
    /// Other pairs are copied unchanged, and if cx or cy is absent it is not added.
    /// </summary>
    public static string ChangeCenter(string _par_str, Vector2 c)
    {
        int x = Mathf.RoundToInt(c.x);
        int y = Mathf.RoundToInt(c.y);
        string str_value = "";
        Dictionary<string, string> maps = StringHelper.GetMaps(_par_str);

        int t_count = 0;
        foreach (var item in maps)
        {
            string key = item.Key;
            string value = item.Value;
            if (key == key_center_x)
            {
                value = x.ToString();
            }
            else if (key == key_center_y)
            {
                value = y.ToString();
            }
            t_count++;
            if (maps.Count == t_count)
            {
                str_value = str_value + key + "=" + value;
            }
            else
            {
                str_value = str_value + key + "=" + value + ",";
            }
        }

        return str_value;
    }

    /// <summary>
    /// Only pairs whose value parses as an int are used, and unknown keys are skipped. Any ref
    /// argument whose key is absent keeps the value the caller passed in.
    /// </summary>
    public static void Resolver(string _par_str, ref Vector2 center, ref int angle, ref int length, ref int width, ref byte mirror)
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
            }
        }

        return;
    }

    /// <summary>
    /// Builds the string Resolver reads, in a fixed key order. Example: center (10.6, -3.2), angle
    /// 30, length 200, width 100 and mirror 0 give cx=11,cy=-3,a=30,l=200,w=100,m=0.
    /// </summary>
    public static string CconversionParameterString(Vector2 center, int angle, int length, int width, byte mirror)
    {
        string parameterString =
            "" +
            "" + key_center_x + "=" + Mathf.RoundToInt(center.x) + "," +
            "" + key_center_y + "=" + Mathf.RoundToInt(center.y) + "," +
            "" + key_angle + "=" + angle + "," +
            "" + key_l + "=" + length + "," +
            "" + key_w + "=" + width + "," +
            "" + key_mirror + "=" + mirror + "";
        return parameterString;
    }

    /// <summary>
    /// 镜像
    /// </summary>
    /// <param name="target"></param>
    /// <param name="c"></param>
    /// <param name="m"></param>
    protected static void Mirror(List<Vector2> target, Vector2 c, byte m)
    {
        if (target == null)
        {
            return;
        }

        if (m == 0)
        {
            return;
        }

        for (int i = 0; i < target.Count; i++)
        {
            target[i] = Mirror(target[i], c, m);
        }
    }

    /// <summary>
    /// Reflects one point about c. Example with c = (0,0) and point (3,4): code 1 gives (3,-4),
    /// code 2 gives (-3,4), code 3 gives (-3,-4), and any code above 3 returns the point unchanged.
    /// </summary>
    protected static Vector2 Mirror(Vector2 target, Vector2 c, byte m)
    {
        if (m == 0)
        {
            return target;
        }

        float x = target.x;
        float y = target.y;

        if (m == 1)
        {
            return new Vector2(x, c.y - (y - c.y));
        }
        else if (m == 2)
        {
            return new Vector2(c.x - (x - c.x), y);
        }
        else if (m == 3)
        {
            return new Vector2(c.x - (x - c.x), c.y - (y - c.y));
        }

        return target;
    }

    protected static void Zoom(List<Vector2> target, Vector2 c, float blx, float bly)
    {
        if (target == null) return;
        if (blx == 1 && bly == 1) return;
        for (int i = 0; i < target.Count; i++)
        {
            target[i] = Zoom(target[i], c, blx, bly);
        }
    }
    /// <summary>
    /// Scales the offset from c by blx on x and by bly on y. Example: c = (0,0), point (30,10), blx
    /// 2 and bly 1 give (60,10).
    /// </summary>
    protected static Vector2 Zoom(Vector2 target, Vector2 c, float blx, float bly)
    {
        if (blx == 1 && bly == 1) return target;
        return new Vector2(c.x + (target.x - c.x) * blx, c.y + (target.y - c.y) * bly);
    }

    public int GetAngle()
    {
        return angle;
    }

    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="a"></param>
    public override void Rotate(int a)
    {
        base.Rotate(a);

        // Codes 1 and 2 reverse the turning direction in the shape's own frame, so the stored
        // angle moves by -a. Code 0, or code 3, which amounts to a half turn, moves it by a.
        angle += (mirror == 1 || mirror == 2) ? -a : a;
        UpdateParameterString();
    }

    /// <summary>
    /// 镜像X
    /// </summary>
    public override void MirrorX()
    {
        base.MirrorX();

        // Flipping x toggles the x part of the code (0↔2, 1↔3); MirrorY toggles the y part the
        // same way (0↔1, 2↔3). Codes above 3 are left unchanged.
        if (mirror == 0)
        {
            mirror = 2;
        }
        else if (mirror == 1)
        {
            mirror = 3;
        }
        else if (mirror == 2)
        {
            mirror = 0;
        }
        else if (mirror == 3)
        {
            mirror = 1;
        }
        UpdateParameterString();
    }

    /// <summary>
    /// 镜像Y
    /// </summary>
    public override void MirrorY()
    {
        base.MirrorY();

        if (mirror == 0)
        {
            mirror = 1;
        }
        else if (mirror == 1)
        {
            mirror = 0;

        }
        else if (mirror == 2)
        {
            mirror = 3;
        }
        else if (mirror == 3)
        {
            mirror = 2;
        }
        UpdateParameterString();
    }

    /// <summary>
    /// 围绕一个点旋转
    /// </summary>
    /// <param name="a"></param>
    public override void Rotate(Vector2 c, int a)
    {
        base.Rotate(c, a);

        angle += (mirror == 1 || mirror == 2) ? -a : a;
        // The center is also turned about c, so it moves with the outline.
        center = Rotate(center, c, a);
        UpdateParameterString();
    }

    /// <summary>
    /// 围绕一个点镜像X
    /// </summary>
    public override void MirrorX(int center)
    {
        base.MirrorX(center);

        // The parameter center is the mirror axis and hides the property, hence this.center. The
        // shape's center is reflected across that axis, and the code is toggled as in MirrorX().
        this.center = MirrorX(this.center, center);

        if (mirror == 0)
        {
            mirror = 2;
        }
        else if (mirror == 1)
        {
            mirror = 3;
        }
        else if (mirror == 2)
        {
            mirror = 0;
        }
        else if (mirror == 3)
        {
            mirror = 1;
        }
        UpdateParameterString();
    }

    /// <summary>
    /// 围绕一个点镜像Y
    /// </summary>
    public override void MirrorY(int center)
    {
        base.MirrorY(center);

        this.center = MirrorY(this.center, center);

        if (mirror == 0)
        {
            mirror = 1;
        }
        else if (mirror == 1)
        {
            mirror = 0;

        }
        else if (mirror == 2)
        {
            mirror = 3;
        }
        else if (mirror == 3)
        {
            mirror = 2;
        }
        UpdateParameterString();
    }

    /// <summary>
    /// 平移
    /// </summary>
    /// <param name="dpos"></param>
    public override void Move(Vector2 dpos)
    {
        base.Move(dpos);

        center = Move(center, dpos);
        UpdateParameterString();
    }

    /// <summary>
    /// Sets the angle from the direction between center and a control point, snapping to a multiple
    /// of 45 when within 10 degrees of one.
    /// </summary>
    public void RotateByCtrlPoint(Vector2 w_point_mm)
    {
        Vector2 v = w_point_mm - center;
        int a = Mathf.RoundToInt(GeometryHelper.TakeAngle(GeometryHelper.AngleFromTo(Vector2.right, v)));

        // Example: 50 gives c = 5, so a becomes 45; 80 gives c = 35, so a becomes 90; 60 gives c =
        // 15 and stays 60.
        int c = a % 45;
        int n = a / 45;
        if (c < 10)
        {
            a = n * 45;
        }
        else if (c >= 35)
        {
            a = (n + 1) * 45;
        }
        angle = a;
        UpdateParameterString();
        Init();
    }

    /// <summary>
    /// 拉伸上右
    /// </summary>
    /// <param name="d"></param>
    public void StretchMaxY(float d)
    {
        // Of the pairs up/down and left/right, the one with the lower y is taken as the vertical
        // pair: if it is up/down, width changes, otherwise length does. d moves the pair's top
        // end, and center y goes to the new midpoint. Example, unrotated, with up.y 50, down.y -50
        // and left.y = right.y = 0: d 10 gives center y 5 and width 110. None of the Stretch
        // methods clamps the size or calls Init.
        float min_y = Mathf.Min(up.y, down.y);
        float min_x = Mathf.Min(left.y, right.y);

        if (min_y < min_x)
        {
            float miny = min_y;
            float maxy = Mathf.Max(up.y, down.y) + d;
            {
                center = new Vector2(center.x, (miny + maxy) * 0.5f);
                width = Mathf.RoundToInt(maxy - miny);
            }
        }
        else
        {
            float minx = min_x;
            float maxx = Mathf.Max(left.y, right.y) + d;
            {
                center = new Vector2(center.x, (minx + maxx) * 0.5f);
                length = Mathf.RoundToInt(maxx - minx);
            }
        }
        UpdateParameterString();
    }

    /// <summary>
    /// 拉伸下左
    /// </summary>
    /// <param name="d"></param>
    public void StretchMinY(float d)
    {
        // Same choice of pair, but d moves the lower end. With the same handles and d 10: miny
        // -40, maxy 50, center y 5 and width 90.
        float min_y = Mathf.Min(up.y, down.y);
        float min_x = Mathf.Min(left.y, right.y);

        if (min_y < min_x)
        {
            float miny = min_y + d;
            float maxy = Mathf.Max(up.y, down.y);
            {
                center = new Vector2(center.x, (miny + maxy) * 0.5f);
                width = Mathf.RoundToInt(maxy - miny);
            }
        }
        else
        {
            float minx = min_x + d;
            float maxx = Mathf.Max(left.y, right.y);
            {
                center = new Vector2(center.x, (minx + maxx) * 0.5f);
                length = Mathf.RoundToInt(maxx - minx);
            }
        }
        UpdateParameterString();
    }

    /// <summary>
    /// 拉伸下左
    /// </summary>
    /// <param name="d"></param>
    public void StretchMinX(float d)
    {
        // X counterpart: the pair with the smaller x is the horizontal one, and d moves its left
        // end. Example with up.x = down.x = 0, left.x -100 and right.x 100: the else branch runs,
        // and d 20 gives center x 10 and length 180.
        float min_y = Mathf.Min(up.x, down.x);
        float min_x = Mathf.Min(left.x, right.x);

        if (min_y < min_x)
        {
            float miny = min_y + d;
            float maxy = Mathf.Max(up.x, down.x);
            {
                center = new Vector2((miny + maxy) * 0.5f, center.y);
                width = Mathf.RoundToInt(maxy - miny);
            }
        }
        else
        {
            float minx = min_x + d;
            float maxx = Mathf.Max(left.x, right.x);
            {
                center = new Vector2((minx + maxx) * 0.5f, center.y);
                length = Mathf.RoundToInt(maxx - minx);
            }
        }
        UpdateParameterString();
    }

    /// <summary>
    /// 拉伸上右
    /// </summary>
    /// <param name="d"></param>
    public void StretchMaxX(float d)
    {
        // Moves the right end by d, with the same choice as StretchMinX. With those handles and d
        // 20, length becomes 220 and center x 10.
        float min_y = Mathf.Min(up.x, down.x);
        float min_x = Mathf.Min(left.x, right.x);

        if (min_y < min_x)
        {
            float miny = min_y;
            float maxy = Mathf.Max(up.x, down.x) + d;
            {
                center = new Vector2((miny + maxy) * 0.5f, center.y);
                width = Mathf.RoundToInt(maxy - miny);
            }
        }
        else
        {
            float minx = min_x;
            float maxx = Mathf.Max(left.x, right.x) + d;
            {
                center = new Vector2((minx + maxx) * 0.5f, center.y);
                length = Mathf.RoundToInt(maxx - minx);
            }
        }
        UpdateParameterString();
    }

    /// <summary>
    /// True only for a LineCloseRect with exactly four sides.
    /// </summary>
    public bool CheckIsRect()
    {
        if (this is LineCloseRect)
        {
            LineCloseRect r = this as LineCloseRect;
            if (r == null) return false;
            if (r.n != 4) return false;
            return true;
        }

        return false;
    }
}
