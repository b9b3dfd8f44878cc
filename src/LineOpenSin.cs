/*
 * Models an open line drawn as a sine wave between start and end, described by a parameter string
 * holding an offset (the wave height) and start and end cycle counts, each cycle being 180
 * degrees. Resolver parses the string into offset, start_cycle and end_cycle and normalizes them.
 * TakePaths samples the wave into the paths polyline and records node, the first crest. SetNode
 * works the other way, turning a dragged crest point back into offset and cycles. Most geometry
 * edits change the endpoints or node, rewrite par_str through UpdateParameterString and then call
 * Init.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Data.Common;

/************************************************
    线条类型
    o=偏移量,
    sa=开始转折,
    ea=结束转折
************************************************/
public class LineOpenSin : LineOpen
{
    /////////键值对应的关键字
    //矫正量
    private const string key_offset = "o";

    //开始转折
    private const string key_start_cycle = "sa";

    //结束转折
    private const string key_end_cycle = "ea";

    //基础单位圈
    private const int cycle_singe = 180;

    //关怀度
    private const int care_singe = 15;

    //偏移量
    public int offset { get; protected set; }

    //开始转折
    public int start_cycle { get; protected set; }

    //结束转折
    public int end_cycle { get; protected set; }

    /////额外的数据

    public Vector2 node { get; protected set; }

    /// <summary>
    /// Shared table from whole degrees to their sine, built once by InitSin; TakePaths keeps only
    /// sample angles that have an entry here.
    /// </summary>
    static Dictionary<int, float> sins;

    static void InitSin()
    {
        // Returns at once when the table already exists, so repeated TakePaths calls build it only
        // once.
        if (sins != null) return;
        sins = new Dictionary<int, float>();

        // Seventeen angles from 0 to 360: every 30 degrees plus 75/105 and 255/285, so sampling is
        // denser around the crests at 90 and 270.
        List<int> angles = new List<int>()
        {
            0,30,60,75,90,105,120,150,180,210,240,255,270,285,300,330,360
        };

        for (int i = 0; i < angles.Count; i++)
        {
            // Degrees to radians, e.g. 90 * PI / 180 gives PI/2 and a sine of 1.
            float sin = Mathf.Sin(angles[i] * Mathf.PI / 180);
            sins.Add(angles[i], sin);
        }
    }

    /// <summary>
    /// Builds a sine line of type lineopen_sin from the endpoints and a parameter string such as
    /// "o=10,sa=0,ea=2".
    /// </summary>
    public static LineOpenSin Create(Vector2 start, Vector2 end, string par_str)
    {
        LineOpenSin l = new LineOpenSin();
        l.Init(Data.Common.EnumLineType.lineopen_sin, start, end, par_str);
        return l;
    }

    /// <summary>
    /// Shifts both cycle counts by the same even amount so start_cycle keeps only its parity (0 or
    /// ±1) and the span end_cycle - start_cycle is unchanged. Example: sa=5, ea=8 gives mod 1 and
    /// div 4, so start_cycle 1 and end_cycle 4, still a span of 3.
    /// </summary>
    protected override void Resolver()
    {
        int _o = 0;
        int _sa = 0;
        int _ea = 0;
        _Resolver(par_str, ref _o, ref _sa, ref _ea);
        offset = _o;
        start_cycle = _sa;
        end_cycle = _ea;

        //偶数
        int mod = start_cycle % 2;
        // C# % keeps the sign of the dividend, so sa=-3 yields mod -1 and div -2, giving
        // start_cycle -1 and end_cycle raised by 2.
        int div = start_cycle - mod;
        start_cycle = mod;
        end_cycle = end_cycle - div;
    }

    /// <summary>
    /// Writes the current offset and cycles back into par_str; the edit methods call it before
    /// Init.
    /// </summary>
    public override void UpdateParameterString()
    {
        par_str = CconversionParameterString(offset, start_cycle, end_cycle);
    }

    /// <summary>
    /// The angle grows linearly along the chord from start_angle to end_angle, and the
    /// perpendicular swing is sin(angle) * offset. Both angles are multiples of 180, so the sine is
    /// zero at both ends and the curve meets start and end.
    /// </summary>
    protected override void TakePaths()
    {
        InitSin();

        // One cycle unit is 180 degrees, a half wave; e.g. sa=0, ea=2 spans 0 to 360, one full
        // wave.
        int start_angle = start_cycle * cycle_singe;
        int end_angle = end_cycle * cycle_singe;
        int angle_span = end_angle - start_angle;

        // Equal cycles mean there is no wave, so the line is a straight segment and node sits at
        // its midpoint.
        if (angle_span == 0)
        {
            DefaultPaths();
            node = (end + start) / 2;
            return;
        }


        Vector2 dir = end - start;
        Vector2 offset_dir = GeometryHelper.Rotate(dir, 90);

        float distance = Vector2.Distance(end, start);
        // Chord length per degree. It is negative when the span runs backwards, which still moves
        // samples forward because the angle difference is negative too. Example: distance 200 over
        // 720 degrees gives about 0.28 per degree.
        float dr = distance / angle_span;

        //直线
        if (offset == 0)
        {
            DefaultPaths();
            // The path is straight, but node still marks where the first crest would be, half a
            // cycle length from start: distance 200 with cycles 0 to 4 puts it 25 along the chord.
            node = start + dir.normalized * distance / Mathf.Abs(end_cycle - start_cycle) / 2;
            return;
        }

        //反向圆圈
        List<int> as_ = new List<int>();
        List<float> mu_ = new List<float>();
        // A backward span flips the perpendicular and walks the angles downward in 15-degree
        // steps; the forward branch walks upward.
        if (angle_span < 0)
        {
            offset_dir *= -1;
            for (int a = start_angle; a >= end_angle; a -= care_singe)
            {
                // After TakeAngle and rounding, only angles present in sins are kept, so steps
                // such as 15, 45 or 135 are dropped.
                int ag = Mathf.RoundToInt(GeometryHelper.TakeAngle(a));
                if (sins.ContainsKey(ag))
                {
                    float mu = sins[ag];
                    as_.Add(a);
                    mu_.Add(mu);
                }
            }
        }
        //正向圆圈
        else
        {
            for (int a = start_angle; a <= end_angle; a += care_singe)
            {
                int ag = Mathf.RoundToInt(GeometryHelper.TakeAngle(a));
                if (sins.ContainsKey(ag))
                {
                    float mu = sins[ag];
                    as_.Add(a);
                    mu_.Add(mu);
                }
            }
        }

        //绘制函数曲线
        List<Vector2> ps = new List<Vector2>();
        for (int i = 0; i < as_.Count; i++)
        {
            // Start, plus the chord distance covered so far, plus the perpendicular swing. At a
            // quarter cycle past start_angle the sine is ±1, so the point sits offset units off
            // the chord.
            Vector2 p = start + dir.normalized * (as_[i] - start_angle) * dr + offset_dir.normalized * mu_[i] * offset;

            if (ps.Count == 0 || !GeometryHelper.CheckEqual(ps[0], p))
            {
                ps.Add(p);
            }

            // The sample a quarter cycle from the start is the first crest; it becomes node, which
            // SetNode and the stretch methods rebuild the wave from.
            if (as_[i] == start_angle + 90 || as_[i] == start_angle - 90)
            {
                node = p;
            }
        }
        paths = ps;
    }

    public override void SetStart(Vector2 v)
    {
        // Only the endpoint changes; the wave parameters are kept and Init is called.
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
    /// Derives cycles and offset from a crest point n. How far n reaches along the chord sets the
    /// quarter-cycle length, its distance from the chord sets offset, and its side of the chord
    /// sets the parity of start_cycle.
    /// </summary>
    public void SetNode(Vector2 n)
    {
        Vector2 dir = end - start;
        Vector2 offset_dir = GeometryHelper.Rotate(dir, 90);

        float distance = Vector2.Distance(end, start);

        // Distance GetDistance reports between n and the line through start perpendicular to the
        // chord, i.e. how far along the chord n lies.
        float dr = GeometryHelper.GetDistance(start, start + offset_dir.normalized * dir.magnitude, n);
        // A point behind start, or one closer than 20 along the chord, is treated as 20, which
        // caps the number of cycles.
        if (Vector2.Angle(n - start, dir) > 90)
        {
            dr = 20;
        }

        if (dr < 20) dr = 20;

        // Matches the node placement in TakePaths, which sits distance / (2 * cycles) from start.
        // Example: distance 200 and reach 25 give round(8) / 2 = 4 cycles; a reach of 30 gives
        // round(6.67) = 7, which integer division turns into 3.
        int cycle = Mathf.RoundToInt(distance / dr) / 2;
        // Less than one cycle leaves both counts at 0, a straight line.
        if (cycle == 0)
        {
            start_cycle = 0;
            end_cycle = 0;
        }
        else
        {
            start_cycle = 0;
            end_cycle = cycle;
        }

        float da = GeometryHelper.GetDistance(start, end, n);

        offset = Mathf.RoundToInt(da);

        // start_cycle is 0 here, so the first branch leaves it unchanged. The second branch drops
        // both counts by one, starting the wave at -180 degrees so the crest lands on the other
        // side while the span stays the same.
        if (GeometryHelper.AngleFromTo(n - start, dir) > 180)
        {
            if (start_cycle % 2 != 0)
            {
                start_cycle--;
                end_cycle--;
            }
        }
        else
        {
            if (start_cycle % 2 == 0)
            {
                start_cycle--;
                end_cycle--;
            }
        }

        UpdateParameterString();
        Init();
    }

    /// <summary>
    /// Returns a copy shifted left of start→end by offset and running end→start. Swapping sa and ea
    /// in the new string matches the reversed direction, as Reverse does.
    /// </summary>
    public override LineOpen OffsetLeft(int offset)
    {
        Vector2 dir = end - start;
        dir.Normalize();
        Vector2 offset_left = GeometryHelper.Rotate(dir, 90);
        offset_left.Normalize();
        return LineOpen.Get(type, end + offset_left * offset, start + offset_left * offset, CconversionParameterString(this.offset, end_cycle, start_cycle));
    }

    /// <summary>
    /// Shifted right, keeping the direction and par_str.
    /// </summary>
    public override LineOpen OffsetRight(int offset)
    {
        Vector2 dir = end - start;
        dir.Normalize();
        Vector2 offset_right = GeometryHelper.Rotate(dir, -90);
        offset_right.Normalize();
        return LineOpen.Get(type, start + offset_right * offset, end + offset_right * offset, par_str);
    }

    /// <summary>
    /// Sine lines are not cut: the line itself comes back whatever the cut point.
    /// </summary>
    public override List<LineOpen> SpirtLine(Vector2 cutpoint)
    {
        return new List<LineOpen>() { this };
    }

    public override string ToString()
    {
        return start.ToString() + " " + end.ToString() + " " + par_str;
    }

    /// <summary>
    /// Two lines match when all of these hold: they span the same number of cycles, their lower
    /// cycles have the same parity, and their offsets differ by at most 1. They must also either
    /// run the same way between matching endpoints, or run opposite ways between swapped endpoints.
    /// Example: cycles 0 to 2 from A to B match cycles 0 to -2 from B to A.
    /// </summary>
    public override bool CheckEqual(LineOpen l, float precision = 1)
    {
        if (l == null) return false;
        //判断原型 直线 圆 曲线不一样
        if (type != l.type) return false;
        //判断类型 都为想过的
        if (!(l is LineOpenSin)) return false;
        LineOpenSin t = l as LineOpenSin;
        if (t == null) return false;
        //他们是否正反相同
        int dt1 = Mathf.Abs(end_cycle - start_cycle);
        int dt2 = Mathf.Abs(t.end_cycle - t.start_cycle);
        if (dt1 != dt2) return false;
        bool dt1_o = Mathf.Min(end_cycle, start_cycle) % 2 == 0 ? true : false;
        bool dt2_o = Mathf.Min(t.end_cycle, t.start_cycle) % 2 == 0 ? true : false;
        if (dt1_o != dt2_o) return false;
        bool dt1_z = end_cycle > start_cycle;
        bool dt2_z = t.end_cycle > t.start_cycle;

        if (Mathf.Abs(offset - t.offset) > 1) return false;
        //正向相同
        if (dt1_z == dt2_z &&
            GeometryHelper.CheckEqual(start, t.start, precision) &&
            GeometryHelper.CheckEqual(end, t.end, precision))
        {
            return true;
        }
        else
        {
            //反向相同
            if (dt1_z != dt2_z &&
                GeometryHelper.CheckEqual(start, t.end, precision) &&
                GeometryHelper.CheckEqual(end, t.start, precision))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Re-parses par_str and swaps sa and ea along with the endpoints, so the same wave is traced
    /// from the other end.
    /// </summary>
    public override LineOpen Reverse()
    {
        int _o = 0;
        int _sa = 0;
        int _ea = 0;
        _Resolver(par_str, ref _o, ref _sa, ref _ea);
        LineOpenSin l = new LineOpenSin();
        l.Init(type, end, start, CconversionParameterString(_o, _ea, _sa));
        return l;
    }

    public override bool CheckAtLine(Vector2 p, float precision = 1)
    {
        // Endpoints within precision count as on the line before the polyline is tested.
        if (GeometryHelper.CheckEqual(start, p, precision) || GeometryHelper.CheckEqual(end, p, precision))
        {
            return true;
        }

        return CheckAtLine_(p, precision);
    }

    public override bool CheckAtLineNotStartEnd(Vector2 p, float precision = 1)
    {
        // Endpoints return false even if a path segment would touch them.
        if (GeometryHelper.CheckEqual(start, p, precision) || GeometryHelper.CheckEqual(end, p, precision))
        {
            return false;
        }

        return CheckAtLine_(p, precision);
    }

    private bool CheckAtLine_(Vector2 p, float precision = 1)
    {
        // With fewer than two sampled points there are no segments, so nothing lies on the line.
        if (paths.Count >= 2)
        {
            for (int j = 0; j < paths.Count - 1; j++)
            {
                Vector2 a0 = paths[j];
                Vector2 a1 = paths[j + 1];
                if (GeometryHelper.CheckAtSegment(a0, a1, p, precision))
                {
                    return true;
                }
            }
        }

        return false;
    }


    void DefaultPaths()
    {
        paths = new List<Vector2>() { start, end };
    }

    public static string DefaultParameterString()
    {
        // Offset 0 with cycles 0 to 2: one full wave of zero height, drawn straight.
        return CconversionParameterString(0, 0, 2);
    }

    /// <summary>
    /// Produces "o=..,sa=..,ea=.." with the same keys _Resolver reads.
    /// </summary>
    public static string CconversionParameterString(int o, int sa, int ea)
    {
        string s = "";
        s += "o=" + o + ",";
        s += "sa=" + sa + ",";
        s += "ea=" + ea;
        return s;
    }

    /// <summary>
    /// Null or empty input falls back to the default string. Keys other than o, sa and ea are
    /// ignored, and a missing key leaves the caller's ref value as it was. An unparsable value sets
    /// it to 0, since int.TryParse writes 0 on failure.
    /// </summary>
    public static void _Resolver(string _par_str, ref int o, ref int sa, ref int ea)
    {
        if (_par_str == "" || _par_str == null)
        {
            _par_str = DefaultParameterString();
        }

        Dictionary<string, string> maps = StringHelper.GetMaps(_par_str);
        foreach (var kv in maps)
        {
            if (kv.Key == key_offset)
            {
                int.TryParse(kv.Value, out o);
            }
            else if (kv.Key == key_start_cycle)
            {
                int.TryParse(kv.Value, out sa);
            }
            else if (kv.Key == key_end_cycle)
            {
                int.TryParse(kv.Value, out ea);
            }
        }
    }

    /// <summary>
    /// Maps the point offset _o off the chord midpoint per axis as old_min + (v - new_min) * scale
    /// and rounds it, mapping the endpoints the same way. The new offset is that point's distance
    /// from the mapped chord, and the cycles pass through unchanged. Example: x 50 with old_minx 0,
    /// new_minx 40 and blx 2 maps to 20.
    /// </summary>
    public static string AdaptSizeString(string _par_str, Vector2 _start, Vector2 _end,
        float old_minx, float old_miny, float new_minx, float new_miny, float blx, float bly)
    {
        int _o = 0;
        int _sa = 0;
        int _ea = 0;
        _Resolver(_par_str, ref _o, ref _sa, ref _ea);

        Vector2 center = (_start + _end) / 2;

        Vector2 offset_dir = GeometryHelper.Rotate(_end - _start, 90);
        Vector2 node_o = center + offset_dir.normalized * _o;

        float x = node_o.x; float y = node_o.y;

        //new为相对于旧的偏移量 oldmin + (rx - newmin)
        x = Mathf.RoundToInt(old_minx + (x - new_minx) * blx);
        y = Mathf.RoundToInt(old_miny + (y - new_miny) * bly);
        node_o = new Vector2(x, y);
        _o = Mathf.RoundToInt(GeometryHelper.GetDistance(
            new Vector2(old_minx + (_start.x - new_minx) * blx, old_miny + (_start.y - new_miny) * bly),
            new Vector2(old_minx + (_end.x - new_minx) * blx, old_miny + (_end.y - new_miny) * bly), node_o));

        return CconversionParameterString(_o, _sa, _ea);
    }


    public static string MoveAdaptNodeString(string _par_str, DPoint2 oldstart, DPoint2 oldend, DPoint2 newstart, DPoint2 newend)
    {
        // Moving leaves offset and cycles as they are, so the string comes back unchanged.
        return _par_str;
    }

    /// <summary>
    /// Dropping both cycles by one swaps the parity of start_cycle while keeping the span, which
    /// moves the wave to the other side of the chord to match the mirrored endpoints.
    /// </summary>
    public override void MirrorX(int center)
    {
        base.MirrorX(center);
        start_cycle--;
        end_cycle--;
        UpdateParameterString();
        Init();
    }

    public override void MirrorY(int center)
    {
        base.MirrorY(center);
        start_cycle--;
        end_cycle--;
        UpdateParameterString();
        Init();
    }

    /// <summary>
    /// Offset and cycles are measured from the chord, so rotation only refreshes par_str and calls
    /// Init.
    /// </summary>
    public override void Rotate(Vector2 c, int angle)
    {
        base.Rotate(c, angle);
        UpdateParameterString();
        Init();
    }

    /// <summary>
    /// Node is stretched like the endpoints, and offset becomes its distance from the stretched
    /// chord; the cycles are kept. The other three stretch methods do the same for their side.
    /// </summary>
    public override void StretchMaxY(float min, float max, float d)
    {
        base.StretchMaxY(min, max, d);

        node = StretchMaxY(node, min, max, d);
        offset = Mathf.RoundToInt(GeometryHelper.GetDistance(start, end, node));
        UpdateParameterString();
        Init();
    }

    public override void StretchMinY(float min, float max, float d)
    {
        base.StretchMinY(min, max, d);

        node = StretchMinY(node, min, max, d);
        offset = Mathf.RoundToInt(GeometryHelper.GetDistance(start, end, node));
        UpdateParameterString();
        Init();
    }

    public override void StretchMinX(float min, float max, float d)
    {
        base.StretchMinX(min, max, d);

        node = StretchMinX(node, min, max, d);
        offset = Mathf.RoundToInt(GeometryHelper.GetDistance(start, end, node));
        UpdateParameterString();
        Init();
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        base.StretchMaxX(min, max, d);

        node = StretchMaxX(node, min, max, d);
        offset = Mathf.RoundToInt(GeometryHelper.GetDistance(start, end, node));
        UpdateParameterString();
        Init();
    }

    public override void Move(Vector2 dpos)
    {
        base.Move(dpos);
        // Node moves with the line so that a later SetNode or stretch starts from the moved crest.
        node = node + dpos;
        UpdateParameterString();
    }

    /// <summary>
    /// Maps node with the same template-to-new transform as the endpoints. SetNode then rederives
    /// cycles and offset from it, replacing the earlier cycle counts.
    /// </summary>
    public override void DoTransformData(DJGG jgg,
        float template_minx, float template_maxx, float template_miny, float template_maxy,
        float new_minx, float new_maxx, float new_miny, float new_maxy)
    {
        base.DoTransformData(jgg, template_minx, template_maxx, template_miny, template_maxy,
            new_minx, new_maxx, new_miny, new_maxy);

        node = DJGG.DoTransformData(jgg, node, template_minx, template_maxx, template_miny, template_maxy,
            new_minx, new_maxx, new_miny, new_maxy);

        SetNode(node);
    }
}
