/*
 * Builds the 2D cross-section of an edge bar from a type and a comma-separated key=value parameter
 * string. The static Get factory picks a subclass by EdgeBarProfileType and falls back to the bare
 * base class for any other type. SetData stores the type and string before calling Init, so
 * whatever Init runs sees them. Each subclass parses its integers from the string, using its
 * default string when the string is empty, then builds an open outline in paths and a closed
 * outline in paths_close_pol and reports its width and height. SetX and SetY rescale the stored
 * integers to a new size, write them back into par_string and return it.
 */
using System.Collections.Generic;
using ZalreRen;
using UnityEngine;
using System.Linq;


/// <summary>
/// Base for edge bar profiles. GetWidthLeft and GetWidthRight split the width around the bar's
/// centre line and return 0 here, which is what a profile of an unrecognised type reports.
/// </summary>
public class EdgeBarProfileBase : ProfileBase
{
    protected EdgeBarProfileType type;

    /// <summary> 类型，解析参数 </summary>
    public static EdgeBarProfileBase Get(EdgeBarProfileType type, string par_string)
    {
        EdgeBarProfileBase re = null;
        switch (type)
        {
            case EdgeBarProfileType.e_default:
                re = new EdgeBarProfileDefault();
                break;
            case EdgeBarProfileType.e_type_rect_tu:
                re = new EdgeBarProfileRectTu();
                break;
            case EdgeBarProfileType.e_type_rect_ao:
                re = new EdgeBarProfileRectAo();
                break;
            case EdgeBarProfileType.v_type:
                re = new EdgeBarProfileV();
                break;
            case EdgeBarProfileType.v_r_type:
                re = new EdgeBarProfileVR();
                break;
        }

        // A type with no case above gets a plain EdgeBarProfileBase, whose side widths are both 0.
        if (re == null)
        {
            re = new EdgeBarProfileBase();
        }
        // SetData runs for every result, including the fallback, so each profile has its type and
        // parameters before it is returned.
        re.SetData(type, par_string);
        return re;
    }

    /// <summary>
    /// The fields are assigned before Init, so anything Init triggers reads the new type and
    /// par_string rather than the previous ones.
    /// </summary>
    protected void SetData(EdgeBarProfileType type, string par_string)
    {
        this.type = type;
        this.par_string = par_string;
        Init();
    }

    /// <summary> 左边宽度（中心点的左侧宽度）</summary>
    public virtual float GetWidthLeft()
    {
        return 0;
    }
    /// <summary> 右边宽度（中心点的右侧宽度）</summary>
    public virtual float GetWidthRight()
    {
        return 0;
    }
}

/// <summary>
/// Profile of a centre channel with a step on each side. Going by the geometry in TakePaths, wl and
/// wr are the step widths, wcl and wcr the channel widths left and right of centre, hc the channel
/// depth below y = 0, and hl and hr the step heights above y = 0.
/// </summary>
public class EdgeBarProfileDefault : EdgeBarProfileBase
{

    private const string key_wl = "wl";
    private const string key_wr = "wr";
    private const string key_wcl = "wcl";
    private const string key_wcr = "wcr";
    private const string key_hl = "hl";
    private const string key_hr = "hr";
    private const string key_hc = "hc"; 

    private int wl;
    private int wr;
    private int wcl;
    private int wcr;
    private int hl;
    private int hr;
    private int hc;

    /// <summary>
    /// The defaults give a total width of 2+2+5+5 = 14 and a height of 5 + max(0,0) = 5. SetX and
    /// SetY fall back to these same numbers when the current size is 0.
    /// </summary>
    private const int default_w1 = 2;
    private const int default_wr = 2;
    private const int default_wcl = 5;
    private const int default_wcr = 5;
    private const int default_h1 = 0;
    private const int default_hr = 0;
    private const int default_hc = 5;

    /// <summary>
    /// Produces wl=2,wr=2,wcl=5,wcr=5,hl=0,hr=0,hc=5 with no trailing comma. DataToString writes
    /// the same key order with the live values.
    /// </summary>
    protected override string DefaultString()
    {
        string re = "";
        re += key_wl + "=" + default_w1.ToString() + ",";
        re += key_wr + "=" + default_wr.ToString() + ",";
        re += key_wcl + "=" + default_wcl.ToString() + ",";
        re += key_wcr + "=" + default_wcr.ToString() + ",";
        re += key_hl + "=" + default_h1.ToString() + ",";
        re += key_hr + "=" + default_hr.ToString() + ",";
        re += key_hc + "=" + default_hc.ToString();
        return re;
    }

    /// <summary>
    /// Only an empty or null string is replaced by the defaults. A non-empty string that omits a
    /// key leaves that field at its current value (0 on a new object), and a value that
    /// int.TryParse rejects sets the field to 0.
    /// </summary>
    protected override void Parsing()
    {
        if (par_string == "" || par_string == null)
        {
            par_string = DefaultString();
        }
        Dictionary<string, string> maps = StringHelper.GetMaps(par_string);
        // Keys other than the seven known ones are ignored.
        foreach (var kv in maps)
        {
            if (kv.Key == key_wl)
            {
                int.TryParse(kv.Value, out wl);
            }
            else if (kv.Key == key_wr)
            {
                int.TryParse(kv.Value, out wr);
            }
            else if (kv.Key == key_wcl)
            {
                int.TryParse(kv.Value, out wcl);
            }
            else if (kv.Key == key_wcr)
            {
                int.TryParse(kv.Value, out wcr);
            }
            else if (kv.Key == key_hl)
            {
                int.TryParse(kv.Value, out hl);
            }
            else if (kv.Key == key_hr)
            {
                int.TryParse(kv.Value, out hr);
            }
            else if (kv.Key == key_hc)
            {
                int.TryParse(kv.Value, out hc);
            }
        }
    }

    /// <summary>
    /// Traced with the defaults, the left side is p1 = (-5,-5), p2 = (-5,0), p3 = (-7,0), p4 =
    /// (-7,0), and the right side is p5 = (5,-5), p6 = (5,0), p7 = (7,0), p8 = (7,0). When hl or hr
    /// is 0 the last two points on that side coincide, which gives a zero-length segment.
    /// </summary>
    protected override void TakePaths()
    {
        paths.Clear();
        // The channel floor sits at y = -hc. p2 climbs hl + hc, so the left step top ends at y =
        // hl, and the right one likewise ends at y = hr.
        Vector2 p1 = new Vector2(-wcl, -hc);
        Vector2 p2 = p1 + new Vector2(0, hl + hc);
        Vector2 p3 = p2 + new Vector2(-wl, 0);
        Vector2 p4 = p3 + new Vector2(0, -hl);

        Vector2 p5 = new Vector2(wcr, -hc);
        Vector2 p6 = p5 + new Vector2(0, hr + hc);
        Vector2 p7 = p6 + new Vector2(wr, 0);
        Vector2 p8 = p7 + new Vector2(0, -hr);

        // The points run from the right outer edge, down the right wall, across the floor, up the
        // left wall and out to the left edge, forming one open polyline.
        List<Vector2> list = new List<Vector2>() { p8, p7, p6, p5, p1, p2,p3, p4 };
        paths.Add(list);
    }

    /// <summary>
    /// The closed outline covers only the channel, which with defaults is (5,0), (5,-5), (-5,-5),
    /// (-5,0). The side steps are left out.
    /// </summary>
    protected override void TakePathsClosePol()
    {
        paths_close_pol.Clear();
        Vector2 p1 = new Vector2(-wcl, -hc);
        Vector2 p2 = p1 + new Vector2(0, hl + hc);

        Vector2 p3 = new Vector2(wcr, -hc);
        Vector2 p4 = p3 + new Vector2(0, hr + hc);

        List<Vector2> list = new List<Vector2>() { p4, p3, p1,p2};
        paths_close_pol.Add(list);
    }

    public override float GetX()
    {
        // Sum of all four widths, which is 14 with the defaults.
        return wl + wr + wcl + wcr;
    }

    public override float GetY()
    {
        // Measured from the floor at -hc up to the higher of the two step tops, so the lower side
        // adds no height.
        return hc + Mathf.Max(hl, hr);

    }

    /// <summary> 左边宽度（中心点的左侧宽度）</summary>
    public override float GetWidthLeft()
    {
         // Left extent from the centre line, step plus channel part: 2 + 5 = 7 with the defaults.
         return wl + wcl;
    }

    /// <summary> 右边宽度（中心点的右侧宽度）</summary>
    public override float GetWidthRight()
    {
        return wr + wcr;
    }

    /// <summary>
    /// Scales the four widths by x / current width; from the defaults, x = 28 gives scale 2 and
    /// widths 4,4,10,10. Each width is rounded separately, so the new total can miss x. For
    /// example, x = 21 gives scale 1.5, widths 3 and 3, and 7.5 twice, which Mathf.RoundToInt
    /// rounds to the even 8, for a total of 22.
    /// </summary>
    public override string SetX(int x)
    {
        float ox = GetX();
        // A zero width has no ratio to scale from, so the defaults are restored first and serve as
        // the base.
        if (ox == 0)
        {
            ox = 14;
            wl = 2;
            wr = 2;
            wcl = 5;
            wcr = 5;
        }

        float scale = x / ox;
        wl = Mathf.RoundToInt(wl * scale);
        wr = Mathf.RoundToInt(wr * scale);
        wcl = Mathf.RoundToInt(wcl * scale);
        wcr = Mathf.RoundToInt(wcr * scale);
        // Only par_string is rewritten from the new fields; this method does not rebuild the
        // outlines in paths.
        par_string = DataToString();
        return par_string;
    }

    /// <summary>
    /// Same scheme applied to hl, hr and hc. From the defaults, y = 10 gives scale 2, so hl = 0, hr
    /// = 0 and hc = 10.
    /// </summary>
    public override string SetY(int y)
    {
        float oy = GetY();
        if (oy == 0)
        {
            oy = 5 + Mathf.Max(0, 0);
            hl = 0;
            hr = 0;
            hc = 5;
        }

        float scale = y / oy;
        hl = Mathf.RoundToInt(hl * scale);
        hr = Mathf.RoundToInt(hr * scale);
        hc = Mathf.RoundToInt(hc * scale);
        par_string = DataToString();
        return par_string;
    }

    /// <summary>
    /// Writes the format Parsing reads, so passing the result back through Get restores these
    /// values.
    /// </summary>
    protected override string DataToString()
    {
        string re = "";
        re += key_wl + "=" + wl.ToString() + ",";
        re += key_wr + "=" + wr.ToString() + ",";
        re += key_wcl + "=" + wcl.ToString() + ",";
        re += key_wcr + "=" + wcr.ToString() + ",";
        re += key_hl + "=" + hl.ToString() + ",";
        re += key_hr + "=" + hr.ToString() + ",";
        re += key_hc + "=" + hc.ToString();
        return re;
    }
}

/// <summary>
/// Rectangle of width w that hangs from y = 0 down to y = -h, centred on x = 0.
/// </summary>
public class EdgeBarProfileRectAo : EdgeBarProfileBase
{

    private const string key_w = "w";
    private const string key_h = "h";

    private int w;
    private int h;

    private const int default_w = 2;
    private const int default_h = 2;

    protected override string DefaultString()
    {
        string re = "";
        re += key_w + "=" + default_w.ToString() + ",";
        re += key_h + "=" + default_h.ToString();
        return re;
    }

    /// <summary>
    /// Same rules as the default profile: an empty or null string uses w=2,h=2, a missing key keeps
    /// its field, and an unparseable value becomes 0.
    /// </summary>
    protected override void Parsing()
    {
        if (par_string == "" || par_string == null)
        {
            par_string = DefaultString();
        }
        Dictionary<string, string> maps = StringHelper.GetMaps(par_string);
        foreach (var kv in maps)
        {
            if (kv.Key == key_w)
            {
                int.TryParse(kv.Value, out w);
            }
            else if (kv.Key == key_h)
            {
                int.TryParse(kv.Value, out h);
            }
        }
    }

    /// <summary>
    /// With w = 2 and h = 2 the four points are (1,0), (1,-2), (-1,-2), (-1,0). The first point is
    /// not repeated at the end, and the closed outline uses the same points.
    /// </summary>
    protected override void TakePaths()
    {
        paths.Clear();
        List<Vector2> list = new List<Vector2>() {
            new Vector2(w * 0.5f, 0f),
            new Vector2(w * 0.5f, -h),
            new Vector2(-w * 0.5f, -h),
            new Vector2(-w * 0.5f, 0f)
        };
        paths.Add(list);
    }

    protected override void TakePathsClosePol()
    {
        paths_close_pol.Clear();
        List<Vector2> list = new List<Vector2>() {
            new Vector2(w * 0.5f, 0f),
            new Vector2(w * 0.5f, -h),
            new Vector2(-w * 0.5f, -h),
            new Vector2(-w * 0.5f, 0f)
        };
        paths_close_pol.Add(list);
    }

    public override float GetX()
    {
        return w;
    }

    public override float GetY()
    {
        return h;
    }

    /// <summary> 左边宽度（中心点的左侧宽度）</summary>
    public override float GetWidthLeft()
    {
        return w * 0.5f;
    }
    /// <summary> 右边宽度（中心点的右侧宽度）</summary>
    public override float GetWidthRight()
    {
        return w * 0.5f;
    }

    /// <summary>
    /// Scales w by x / w; for example, w = 4 and x = 6 give scale 1.5 and w = 6. A zero w first
    /// falls back to 2, so SetX(6) from 0 also ends at 6.
    /// </summary>
    public override string SetX(int x)
    {
        float ox = GetX();
        if (ox == 0)
        {
            ox = 2;
            w = 2;
        }

        float scale = x / ox;
        w = Mathf.RoundToInt(w * scale);
        par_string = DataToString();
        return par_string;
    }

    public override string SetY(int y)
    {
        float oy = GetY();
        if (oy == 0)
        {
            oy = 2;
            h = 2;
        }

        float scale = y / oy;
        h = Mathf.RoundToInt(h * scale);
        par_string = DataToString();
        return par_string;
    }

    protected override string DataToString()
    {
        string re = "";
        re += key_w + "=" + w.ToString() + ",";
        re += key_h + "=" + h.ToString();
        return re;
    }
}

/// <summary>
/// Rectangle of width w that rises from y = 0 up to y = h, centred on x = 0.
/// </summary>
public class EdgeBarProfileRectTu : EdgeBarProfileBase
{

    private const string key_w = "w";
    private const string key_h = "h";

    private int w;
    private int h;

    private const int default_w = 2;
    private const int default_h = 2;

    protected override string DefaultString()
    {
        string re = "";
        re += key_w + "=" + default_w.ToString() + ",";
        re += key_h + "=" + default_h.ToString();
        return re;
    }

    protected override void Parsing()
    {
        if (par_string == "" || par_string == null)
        {
            par_string = DefaultString();
        }
        Dictionary<string, string> maps = StringHelper.GetMaps(par_string);
        foreach (var kv in maps)
        {
            if (kv.Key == key_w)
            {
                int.TryParse(kv.Value, out w);
            }
            else if (kv.Key == key_h)
            {
                int.TryParse(kv.Value, out h);
            }
        }
    }

    /// <summary>
    /// With w = 2 and h = 2 the four points are (1,0), (1,2), (-1,2), (-1,0); the closed outline is
    /// identical.
    /// </summary>
    protected override void TakePaths()
    {
        paths.Clear();
        List<Vector2> list = new List<Vector2>() {
            new Vector2(w * 0.5f, 0f),
            new Vector2(w * 0.5f, h),
            new Vector2(-w * 0.5f, h),
            new Vector2(-w * 0.5f, 0f)
        };
        paths.Add(list);
    }

    protected override void TakePathsClosePol()
    {
        paths_close_pol.Clear();
        List<Vector2> list = new List<Vector2>() {
            new Vector2(w * 0.5f, 0f),
            new Vector2(w * 0.5f, h),
            new Vector2(-w * 0.5f, h),
            new Vector2(-w * 0.5f, 0f)
        };
        paths_close_pol.Add(list);
    }

    public override float GetX()
    {
        return w;
    }

    public override float GetY()
    {
        return h;
    }

    /// <summary> 左边宽度（中心点的左侧宽度）</summary>
    public override float GetWidthLeft()
    {
        return w * 0.5f;
    }
    /// <summary> 右边宽度（中心点的右侧宽度）</summary>
    public override float GetWidthRight()
    {
        return w * 0.5f;
    }

    public override string SetX(int x)
    {
        float ox = GetX();
        if (ox == 0)
        {
            ox = 2;
            w = 2;
        }

        float scale = x / ox;
        w = Mathf.RoundToInt(w * scale);
        par_string = DataToString();
        return par_string;
    }

    public override string SetY(int y)
    {
        float oy = GetY();
        if (oy == 0)
        {
            oy = 2;
            h = 2;
        }

        float scale = y / oy;
        h = Mathf.RoundToInt(h * scale);
        par_string = DataToString();
        return par_string;
    }

    protected override string DataToString()
    {
        string re = "";
        re += key_w + "=" + w.ToString() + ",";
        re += key_h + "=" + h.ToString();
        return re;
    }
}

/// <summary>
/// Triangle whose two top corners are at (±w/2, 0) and whose apex is at (0,-h).
/// </summary>
public class EdgeBarProfileV : EdgeBarProfileBase
{

    private const string key_w = "w";
    private const string key_h = "h";

    private int w;
    private int h;

    private const int default_w = 2;
    private const int default_h = 2;

    protected override string DefaultString()
    {
        string re = "";
        re += key_w + "=" + default_w.ToString() + ",";
        re += key_h + "=" + default_h.ToString();
        return re;
    }

    protected override void Parsing()
    {
        if (par_string == "" || par_string == null)
        {
            par_string = DefaultString();
        }
        Dictionary<string, string> maps = StringHelper.GetMaps(par_string);
        foreach (var kv in maps)
        {
            if (kv.Key == key_w)
            {
                int.TryParse(kv.Value, out w);
            }
            else if (kv.Key == key_h)
            {
                int.TryParse(kv.Value, out h);
            }
        }
    }

    /// <summary>
    /// Three points, open along the top; with the defaults they are (1,0), (0,-2), (-1,0).
    /// </summary>
    protected override void TakePaths()
    {
        paths.Clear();
        List<Vector2> list = new List<Vector2>() {
            new Vector2(w * 0.5f, 0f),
            new Vector2(0, -h),
            new Vector2(-w * 0.5f, 0f)
        };
        paths.Add(list);
    }

    protected override void TakePathsClosePol()
    {
        paths_close_pol.Clear();
        List<Vector2> list = new List<Vector2>() {
            new Vector2(w * 0.5f, 0f),
            new Vector2(0, -h),
            new Vector2(-w * 0.5f, 0f)
        };
        paths_close_pol.Add(list);
    }

    public override float GetX()
    {
        return w;
    }

    public override float GetY()
    {
        return h;
    }

    /// <summary> 左边宽度（中心点的左侧宽度）</summary>
    public override float GetWidthLeft()
    {
        return w * 0.5f;
    }
    /// <summary> 右边宽度（中心点的右侧宽度）</summary>
    public override float GetWidthRight()
    {
        return w * 0.5f;
    }

    public override string SetX(int x)
    {
        float ox = GetX();
        if (ox == 0)
        {
            ox = 2;
            w = 2;
        }

        float scale = x / ox;
        w = Mathf.RoundToInt(w * scale);
        par_string = DataToString();
        return par_string;
    }

    public override string SetY(int y)
    {
        float oy = GetY();
        if (oy == 0)
        {
            oy = 2;
            h = 2;
        }

        float scale = y / oy;
        h = Mathf.RoundToInt(h * scale);
        par_string = DataToString();
        return par_string;
    }

    protected override string DataToString()
    {
        string re = "";
        re += key_w + "=" + w.ToString() + ",";
        re += key_h + "=" + h.ToString();
        return re;
    }
}

/// <summary>
/// Takes the same w and h as the triangle, but its open outline is two 90-degree arcs.
/// </summary>
public class EdgeBarProfileVR : EdgeBarProfileBase
{

    private const string key_w = "w";
    private const string key_h = "h";

    private int w;
    private int h;

    private const int default_w = 2;
    private const int default_h = 2;

    protected override string DefaultString()
    {
        string re = "";
        re += key_w + "=" + default_w.ToString() + ",";
        re += key_h + "=" + default_h.ToString();
        return re;
    }

    protected override void Parsing()
    {
        if (par_string == "" || par_string == null)
        {
            par_string = DefaultString();
        }
        Dictionary<string, string> maps = StringHelper.GetMaps(par_string);
        foreach (var kv in maps)
        {
            if (kv.Key == key_w)
            {
                int.TryParse(kv.Value, out w);
            }
            else if (kv.Key == key_h)
            {
                int.TryParse(kv.Value, out h);
            }
        }
    }

    /// <summary>
    /// The arcs are built in a fixed frame where the half-width and the depth are both 10, then
    /// stretched to the real size.
    /// </summary>
    protected override void TakePaths()
    {
        paths.Clear();

        Vector2 ps = new Vector2(10, 0);
        Vector2 pe = new Vector2(10, -10);
        Vector2 pc = new Vector2(0, -10);
        Vector2 pr = new Vector2(-10, -10);

        List<Vector2> list = new List<Vector2>();
        // The first arc starts at ps and turns 90 degrees about pe; the second starts at pc and
        // turns about pr. With 15-degree steps, each call returns 7 points.
        List<Vector2> list0 = GetArcListByNum(ps, pe, 90);
        List<Vector2> list1 = GetArcListByNum(pc, pr, 90);
        list.AddRange(list0);
        // The first arc's final point is dropped before the second arc, which begins at pc, is
        // appended, leaving 13 points.
        if (list.Count > 0)
        {
            list.RemoveAt(list.Count - 1);
        }
        list.AddRange(list1);

        // The scale maps 10 to w/2 horizontally and to h vertically. With w = 2 and h = 2, scale_x
        // = 0.1 and scale_y = 0.2, so ps becomes (1,0) and pc becomes (0,-2).
        float scale_x = w * 0.5f / 10f;
        float scale_y = h * 1f / 10f;
        for (int i = 0; i < list.Count; i++)
        {
            list[i] = new Vector2(list[i].x * scale_x, list[i].y * scale_y);
        }

        paths.Add(list);
    }

    /// <summary>
    /// The closed outline is the plain triangle from EdgeBarProfileV, not the arcs.
    /// </summary>
    protected override void TakePathsClosePol()
    {
        Vector2 ps = new Vector2(w * 0.5f, 0);
        Vector2 pc = new Vector2(0, -h);
        Vector2 pe = new Vector2(-w * 0.5f, 0);

        paths_close_pol.Clear();
        paths_close_pol.Add(new List<Vector2> { ps, pc, pe });
    }

    /// <summary>
    /// Returns qd followed by roundNum points, each one qd rotated about co by one more step. An
    /// angel of 0 returns only qd.
    /// </summary>
    private List<Vector2> GetArcListByNum(Vector2 qd, Vector2 co, float angel)
    {
        if (angel == 0)
        {
            return new List<Vector2> { qd };
        }
        float everyAngle = 15;
        // The step count is angel / 15 rounded, so 90 gives 6 steps of 15. An angel of 5 rounds to
        // 0 steps, which is raised to 1, giving one step of 5.
        int roundNum = Mathf.RoundToInt(angel / everyAngle);
        if (roundNum == 0)
        {
            roundNum = 1;
        }
        everyAngle = (angel / (roundNum * 1f));
        // For a negative angle, -90 gives roundNum -6 and everyAngle -90 / -6 = 15; both signs
        // then flip to 6 steps of -15, which keeps the loop count positive.
        if (roundNum < 0)
        {
            roundNum = -roundNum;
            everyAngle = -everyAngle;
        }
        List<Vector2> re = new List<Vector2>();
        Vector2 vc0 = qd - co;
        re.Add(qd);
        for (int i = 1; i <= roundNum; i++)
        {
            float rotateAngel = everyAngle * i;
            Vector2 p = co + GeometryHelper.Rotate(vc0, rotateAngel);
            re.Add(p);
        }
        return re;
    }

    public override float GetX()
    {
        return w;
    }

    public override float GetY()
    {
        return h;
    }

    /// <summary> 左边宽度（中心点的左侧宽度）</summary>
    public override float GetWidthLeft()
    {
        return w * 0.5f;
    }
    /// <summary> 右边宽度（中心点的右侧宽度）</summary>
    public override float GetWidthRight()
    {
        return w * 0.5f;
    }

    public override string SetX(int x)
    {
        float ox = GetX();
        if (ox == 0)
        {
            ox = 2;
            w = 2;
        }

        float scale = x / ox;
        w = Mathf.RoundToInt(w * scale);
        par_string = DataToString();
        return par_string;
    }

    public override string SetY(int y)
    {
        float oy = GetY();
        if (oy == 0)
        {
            oy = 2;
            h = 2;
        }

        float scale = y / oy;
        h = Mathf.RoundToInt(h * scale);
        par_string = DataToString();
        return par_string;
    }

    protected override string DataToString()
    {
        string re = "";
        re += key_w + "=" + w.ToString() + ",";
        re += key_h + "=" + h.ToString();
        return re;
    }
}
