/*
 * Models an open circular arc given by start, end and a middle node that is stored in par_str as
 * nx and ny values. Resolver reads the node back from par_str. TakePaths then finds the circle
 * through the three points and samples it into paths at about singe_angel degrees per step, or
 * falls back to a straight three-point path when the points are collinear. Setters and transforms
 * change start, end or node, refresh par_str and re-run Init so that co, r and paths follow.
 * Offsets, splitting and equality work from the centre and radius, and static helpers rewrite node
 * strings when a shape is resized or moved.
 */
using Data.Common;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// node is the middle point the arc passes through, co and r are the circle's centre and rounded
/// radius, and b_straight marks the collinear fallback. singe_angel is the sampling step in
/// degrees: 3 unless Create sets it.
/// </summary>
public class LineOpenArc : LineOpen
{
    //角度分割精度
    float singe_angel = 3f;

    //中间节点
    public Vector2 node { get; protected set; }

    //圆心
    public Vector2 co { get; protected set; }
    //半径
    public int r { get; protected set; }
    //三点共线

    public bool b_straight { get; protected set; }

    /// <summary>
    /// singe_angel is assigned before Init because path sampling reads it. LineOpen.Get and Reverse
    /// construct with the default of 3 degrees.
    /// </summary>
    public static LineOpenArc Create(Vector2 start, Vector2 end, string par_str, float singe_angel)
    {
        var larc = new LineOpenArc();
        larc.singe_angel = singe_angel;
        larc.Init(EnumLineType.lineopen_arc, start, end, par_str);
        return larc;
    }
    #region 公共数据
    const string key_node_x = "nx";
    const string key_node_y = "ny";
    #endregion
    /// <summary>
    /// When par_str is empty or malformed, the node defaults to the chord midpoint (see _Resolver).
    /// </summary>
    protected override void Resolver()
    {//par_str =  对应二次曲线的中间关节点

        Vector2 node = Vector2.zero;
        _Resolver(par_str, start, end, ref node);
        this.node = node;
    }

    /// <summary>
    /// The centre is where the perpendicular bisectors of start-node and node-end meet; each
    /// bisector is given by its midpoint and a point 100 units along the rotated direction.
    /// Example: start (0,0), node (10,10) and end (20,0) give bisectors through (5,5) and (15,5)
    /// that meet at (10,0), so co is (10,0) and r is 10.
    /// </summary>
    protected override void TakePaths()
    {
        var m0 = (start + node) * 0.5f;
        var m1 = (node + end) * 0.5f;
        var v0 = (node - start);
        v0.Normalize();
        var v0_nor = GeometryHelper.Rotate(v0, 90f);
        var v1 = (end - node);
        v1.Normalize();

        var v1_nor = GeometryHelper.Rotate(v1, 90f);

        //直线方程1：
        var p_right_m0 = m0 + v0_nor * 100;


        //直线方程2
        var p_right_m1 = m1 + v1_nor * 100;

        var o = Vector2.zero;
        // Bisectors with no intersection mean the three points are collinear, so the arc degrades
        // to a straight path, with co set to the chord midpoint and r set to half the chord.
        if (!GeometryHelper.CheckStraightIntersect(m0, p_right_m0, m1, p_right_m1, ref o, 0.01f))
        {
            b_straight = true;
            DefaultPaths();
            this.co = (start + end) * 0.5f;
            this.r = Mathf.RoundToInt(Vector2.Distance(this.co, this.start));
            return;
        }

        b_straight = false;
        this.co = o;

        this.r = Mathf.RoundToInt(Vector2.Distance(this.co, this.start));
        //此处有可能不能整除切分
        var p0 = Vector2.zero;
        var p1 = Vector2.zero;
        var l = new List<Vector2>();
        l.Add(start);
        l.Add(node);
        l.Add(end);
        // The arc is generated from p0 toward p1 by the signed angle between their radius
        // directions. When CheckWiwse returns false, generation starts at end and the list is
        // reversed afterwards, so paths still begins at start.
        bool bwise = GeometryHelper.CheckWiwse(l);
        if (bwise)
        {
            p0 = start;
            p1 = end;
        }
        else
        {
            p0 = end;
            p1 = start;
        }
        var v2 = (p0 - this.co).normalized;
        var v3 = (p1 - this.co).normalized;



        var angel = GeometryHelper.AngleFromTo(v2, v3);
        paths = GetArcListByNum(p0, this.co, angel);
        if (!bwise)
        {
            paths.Reverse();
        }
    }
    /// <summary>
    /// Writes node as nx and ny so that a later Init rebuilds the same node through Resolver.
    /// </summary>
    public override void UpdateParameterString()
    {
        //str = 0-nx,1-ny
        par_str =
           CconversionParameterString(node);
    }

    /// <summary>
    /// par_str is left unchanged, so Init keeps the stored node and recomputes the circle through
    /// the new endpoint.
    /// </summary>
    public override void SetStart(Vector2 v)
    {
        this.start = v;
        Init();
    }

    public override void SetEnd(Vector2 v)
    {
        this.end = v;
        Init();
    }
    public override void SetStartEnd(Vector2 s, Vector2 e)
    {
        this.start = s;
        this.end = e;
        Init();
    }
    /// <summary>
    /// par_str is rewritten before Init because Resolver takes the node from par_str, not from this
    /// property.
    /// </summary>
    public void SetNode(Vector2 n)
    {
        this.node = n;
        UpdateParameterString();
        Init();
    }
    /// <summary>
    /// Returns a concentric arc at radius r + offset, with each point projected from co along its
    /// own direction and with start and end swapped. Example: co (0,0), r 10, start (10,0) and
    /// offset 5 make (15,0) the new end. In the straight case, the segment moves along the left
    /// normal and is also reversed.
    /// </summary>
    public override LineOpen OffsetLeft(int offset)
    {
        if (b_straight)
        {
            var v = (this.end - start);
            v.Normalize();
            var left = GeometryHelper.Rotate(v, 90f); left.Normalize();
            return LineOpen.Get(this.type, this.end + left * offset, this.start + left * offset, "");
        }
        var d0 = start - this.co;
        var d1 = end - this.co;
        var d2 = node - this.co;

        var r1 = r + offset;

        var d0_ = co + d0.normalized * r1;
        var d1_ = co + d1.normalized * r1;
        var d2_ = co + d2.normalized * r1;

        return LineOpen.Get(this.type, d1_, d0_, CconversionParameterString(d2_));
    }
    /// <summary>
    /// 右 向内
    /// </summary>
    /// <param name="offset"></param>
    /// <returns></returns>
    public override LineOpen OffsetRight(int offset)
    {
        // The straight case moves along the right normal (-90 degrees) and keeps start and end in
        // their order.
        if (b_straight)
        {
            var v = (this.end - start);
            v.Normalize();
            var left = GeometryHelper.Rotate(v, -90f); left.Normalize();
            return LineOpen.Get(this.type, this.start + left * offset, this.end + left * offset, "");
        }

        var d0 = start - this.co;
        var d1 = end - this.co;
        var d2 = node - this.co;

        // The radius is clamped to at least 1; for example, offset 60 on r 50 collapses all three
        // points to radius 1 around co.
        var r1 = r - offset;
        if (r1 < 1)
        {
            r1 = 1;
        }
        var d0_ = co + d0.normalized * r1;
        var d1_ = co + d1.normalized * r1;
        var d2_ = co + d2.normalized * r1;

        return LineOpen.Get(this.type, d0_, d1_, CconversionParameterString(d2_));
    }


    /// <summary>
    /// A point strictly inside the arc splits it into two arcs that share cutpoint. Each half's
    /// node lies on the circle at radius r, on the ray from co through the midpoint of that half's
    /// chord. A point at either end, or off the arc, returns this instance alone.
    /// </summary>
    public override List<LineOpen> SpirtLine(Vector2 cutpoint)
    {
        List<LineOpen> retls = new List<LineOpen>();
        if (CheckAtLineNotStartEnd(cutpoint))
        {
            //计算此点像圆心指向的方向
            var l1 = LineOpen.Get(type, start,
                                  cutpoint, b_straight ? "" : CconversionParameterString(co + ((start + cutpoint) * 0.5f - this.co).normalized * this.r));

            var l2 = LineOpen.Get(type, cutpoint,
                                  end, b_straight ? "" : CconversionParameterString(co + ((end + cutpoint) * 0.5f - this.co).normalized * this.r));
            retls.Add(l1);
            retls.Add(l2);
            return retls;
        }
        else
        {
            retls.Add(this);
            return retls;
        }
    }

    /// <summary>
    /// Keeps par_str, so the reversed arc has the same node and circle, with start and end
    /// exchanged.
    /// </summary>
    public override LineOpen Reverse()
    {
        LineOpenArc l = new LineOpenArc();
        l.Init(type, end, start, par_str);
        return l;
    }

    public override string ToString()
    {
        return start.ToString() + " " + end.ToString();
    }

    /// <summary>
    /// Equality needs the same type and straightness, radii within 1, centres within precision and
    /// endpoints matching in either order. A final test requires both nodes to lie on the same side
    /// of the chord, judged by the angle between mid-to-node and the chord normal. The two
    /// complementary arcs of one circle therefore compare unequal.
    /// </summary>
    public override bool CheckEqual(LineOpen l, float precision = 1)
    {//直线相等
        //圆心相等，半径相等
        if (l == null) { return false; }
        if (type != l.type) { return false; }
        var la = l as LineOpenArc;

        if (la == null) { return false; }

        if (b_straight != la.b_straight)
        {
            return false;
        }

        if (Mathf.Abs(r - la.r) > 1)
        {
            return false;
        }
        if (!GeometryHelper.CheckEqual(this.co, la.co, precision))
        {
            return false;
        }

        if (
            (GeometryHelper.CheckEqual(start, l.start, precision) && GeometryHelper.CheckEqual(end, l.end, precision))
            ||
            (GeometryHelper.CheckEqual(start, l.end, precision) && GeometryHelper.CheckEqual(end, l.start, precision))
            )

        {
            //注意：是这种情况，此外，AC,BD方向还要相同 
            var v1 = start - end;
            var nor1 = GeometryHelper.Rotate(v1.normalized, 90f);
            var mid = (start + end) * 0.5f;

            var v2 = mid - node;
            var v3 = mid - la.node;
            var a1 = Vector2.Angle(v2.normalized, nor1.normalized);
            var a2 = Vector2.Angle(v3.normalized, nor1.normalized);
            if (a1 > 90 && a2 > 90)
            {//中间节点在同侧
                return true;
            }
            if (a1 < 90 && a2 < 90)
            {//中间节点在同侧
                return true;
            }
        }

        return false;
    }

    public override bool CheckAtLine(Vector2 p, float precision = 1f)
    {
        if (GeometryHelper.CheckEqual(this.start, p, precision) || GeometryHelper.CheckEqual(this.end, p, precision))
        {
            return true;
        }
        if (CheckAtLine_(p, precision))
        {
            return true;
        }
        return false;
    }

    public override bool CheckAtLineNotStartEnd(Vector2 p, float precision = 1f)
    {
        if (GeometryHelper.CheckEqual(this.start, p, precision) || GeometryHelper.CheckEqual(this.end, p, precision))
        {
            return false;
        }
        if (CheckAtLine_(p, precision))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The tolerance is 10 units in both branches. Straight case: p is projected onto the segment
    /// with t clamped to [0,1]; for example, start (0,0), end (100,0) and p (50,8) project to
    /// (50,0), at distance 8, so p is on the line. Arc case: the rounded distance from p to co must
    /// be within 10 of r.
    /// </summary>
    bool CheckAtLine_(Vector2 p, float precision = 1f)
    {
        if (b_straight)
        {
            var seg = end - start;
            var t = seg.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(p - start, seg) / seg.sqrMagnitude) : 0f;
            return Vector2.Distance(p, start + seg * t) <= 10;
        }
        var dis = Mathf.RoundToInt(Vector2.Distance(p, co));
        if (Mathf.Abs(dis - r) > 10)
        {
            return false;
        }
        // The point is on the arc when it lies on the same side of the chord as the middle node.
        var chord = end - start;
        var mangel1 = chord.x * (node.y - start.y) - chord.y * (node.x - start.x);

        var mangel2 = chord.x * (p.y - start.y) - chord.y * (p.x - start.x);

        // A zero product, where the point lies on the chord line, counts as on the arc.
        if (mangel1 * mangel2 >= 0)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// paths becomes the three points start, chord midpoint and end.
    /// </summary>
    void DefaultPaths()
    {
        node = (start + end) * 0.5f;
        paths = new List<Vector2>() { this.start, this.node, this.end };
    }

    /// <summary>
    /// Rotates qd - co around co in equal steps and returns num + 1 points; the radius used is the
    /// length of qd - co, not the rounded r. For example, angel 10 with singe_angel 3 gives num 3
    /// and a step of 3.33. Angel -45 gives num -15 and step 3, and both signs then flip to 15 steps
    /// of -3 so the loop count stays positive. A zero angle yields only qd.
    /// </summary>
    List<Vector2> GetArcListByNum(Vector2 qd, Vector2 co, float angel)
    {
        if (angel == 0) { return new List<Vector2>() { qd }; }

        var num = Mathf.RoundToInt(angel / singe_angel);

        var v = qd - co;
        if (num == 0)
        {
            num = 1;
        }
        // Adjusted step is kept local, so later rebuilds start from the value set at creation.
        var step = angel * 1f / num;
        if (num < 0)
        {
            num = -num;
            step = -step;
        }
        var l = new List<Vector2>();
        l.Add(qd);
        for (int i = 1; i <= num; i++)
        {
            var tv = co + GeometryHelper.Rotate(v, step * i);
            l.Add(tv);
        }
        return l;
    }

    /// <summary>
    /// Example: node (12.5, -3) becomes nx=12.5,ny=-3.
    /// </summary>
    public static string CconversionParameterString(Vector2 _node)
    {
        string par_str = "";

        // Uses the invariant float format, and _Resolver parses it the same way.
        par_str += "" + key_node_x + "="; par_str += (_node.x.ToString(CultureInfo.InvariantCulture));
        par_str += ",";
        par_str += key_node_y + "="; par_str += (_node.y.ToString(CultureInfo.InvariantCulture));
        return par_str;
    }
    /// <summary>
    /// Falls back to the midpoint of _start and _end when the string is null or empty, when the
    /// parsed map does not have exactly two entries, or when nx or ny is missing or fails to parse.
    /// </summary>
    static void _Resolver(string _par_str, Vector2 _start, Vector2 _end, ref Vector2 _node)
    {
        if (_par_str == "" || _par_str == null)
        {
            _node = (_start + _end) * 0.5f;
            return;
        }
        var dic = StringHelper.GetMaps(_par_str);
        if (dic.Count != 2)
        {
            _node = (_start + _end) * 0.5f;
            return;
        }
        float xf = 0, yf = 0;
        bool b_x = false, b_y = false;
        foreach (var pair in dic)
        {
            if (pair.Key == key_node_x)
            {
                b_x = float.TryParse(pair.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out xf);
            }
            else
            if (pair.Key == key_node_y)
            {
                b_y = float.TryParse(pair.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out yf);
            }
        }
        if (!b_x || !b_y)
        {
            _node = (_start + _end) * 0.5f;
            return;
        }
        _node = new Vector2(xf, yf);
    }


    /// <summary>
    /// Maps the node from new-bounds coordinates into old-bounds coordinates, scaled by blx and bly
    /// and rounded to whole units. Example: node x 110 with new_minx 100, old_minx 0 and blx 2
    /// gives x 20.
    /// </summary>
    public static string AdaptSizeString(string _par_str, Vector2 _start, Vector2 _end, float old_minx, float old_miny, float new_minx, float new_miny, float blx, float bly)
    {
        Vector2 _node = Vector2.zero;
        _Resolver(_par_str, _start, _end, ref _node);

        float xf = _node.x, yf = _node.y;
        xf = Mathf.RoundToInt(old_minx + (xf - new_minx) * blx);
        yf = Mathf.RoundToInt(old_miny + (yf - new_miny) * bly);

        _node = new Vector2(xf, yf);

        return CconversionParameterString(_node);
    }

    /// <summary>
    /// The node's offset from the old start is scaled on each axis by the ratio of new to old span
    /// and added to the new start; an axis with zero old span keeps a scale of 1. Example: old
    /// (0,0)-(10,0), new (0,0)-(20,0) and node (5,4) give (10,4). Null points yield an empty
    /// string, which _Resolver reads as the chord midpoint.
    /// </summary>
    public static string MoveAdaptNodeString(string _par_str, DPoint2 oldstart, DPoint2 oldend,
        DPoint2 newstart, DPoint2 newend)
    {
        if (oldstart == null || oldend == null) { return ""; }
        if (newstart == null || newend == null) { return ""; }
        Vector2 _node = Vector2.zero;
        _Resolver(_par_str, oldstart.ToVector2(), oldend.ToVector2(), ref _node);
        float x1 = oldend.x - oldstart.x;
        float y1 = oldend.y - oldstart.y;
        float x2 = newend.x - newstart.x;
        float y2 = newend.y - newstart.y;
        float blx = 1;
        float bly = 1;
        if (x1 != 0)
        {
            blx = x2 / x1;
        }
        if (y1 != 0)
        {
            bly = y2 / y1;
        }

        _node = new Vector2(
            newstart.x + (_node.x - oldstart.x) * blx,
             newstart.y + (_node.y - oldstart.y) * bly
             );

        return CconversionParameterString(_node);
    }

    /// <summary>
    /// The transform overrides let LineOpen move start and end, apply the same helper to node, then
    /// refresh par_str before Init so the rebuilt circle uses the transformed node.
    /// </summary>
    public override void MirrorX(int center)
    {
        base.MirrorX(center);
        node = MirrorX(node, center);
        this.UpdateParameterString();
        this.Init();
    }

    public override void MirrorY(int center)
    {
        base.MirrorY(center);
        node = MirrorY(node, center);
        UpdateParameterString();
        this.Init();
    }

    public override void Rotate(Vector2 c, int angle)
    {
        base.Rotate(c, angle);
        node = Rotate(node, c, angle);
        UpdateParameterString();
        this.Init();
    }

    public override void StretchMaxY(float min, float max, float d)
    {
        base.StretchMaxY(min, max, d);
        this.node = StretchMaxY(this.node, min, max, d);
        UpdateParameterString();
        this.Init();
    }

    public override void StretchMinY(float min, float max, float d)
    {
        base.StretchMinY(min, max, d);
        this.node = StretchMinY(this.node, min, max, d);
        UpdateParameterString();
        this.Init();
    }

    public override void StretchMinX(float min, float max, float d)
    {
        base.StretchMinX(min, max, d);
        this.node = StretchMinX(this.node, min, max, d);
        UpdateParameterString();
        this.Init();
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        base.StretchMaxX(min, max, d);
        this.node = StretchMaxX(this.node, min, max, d);
        UpdateParameterString();
        this.Init();
    }

    /// <summary>
    /// A translation keeps the radius, so co and node are shifted directly and par_str is refreshed
    /// without re-running Init.
    /// </summary>
    public override void Move(Vector2 dpos)
    {
        base.Move(dpos);
        this.co += dpos;
        this.node += dpos;
        UpdateParameterString();
    }
    /// <summary>
    /// The node goes through the same template-to-new mapping as the endpoints, and the circle is
    /// then rebuilt by Init.
    /// </summary>
    public override void DoTransformData(DJGG jgg, float template_minx, float template_maxx, float template_miny, float template_maxy, float new_minx, float new_maxx, float new_miny, float new_maxy)
    {
        base.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
        this.node = DJGG.DoTransformData(jgg, this.node, template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy);
        this.UpdateParameterString();
        this.Init();
    }
}
