/*
 * Holds editable state for two kinds of plan elements: chamfer points on a plane
 * (PlaneCutPointInfo) and closed custom lines inside a custom area (CustomCloseLineInfo).
 * PlaneCutPointInfo mostly forwards chamfer edits to its CPlaneChamfer record and, in Init,
 * records which cut lines begin or end at its point. CustomCloseLineInfo builds a LineClose
 * template from its data's type and par_string. It works out offsets and a reversal flag, tiles
 * the closed path through its parent, extracts cut and corner lines with PathLineCut.TakePathInfo,
 * and lifts them into 3D shifted along the grandparent's forward axis. Every geometric edit
 * changes template_line first, then copies its par_str back into data and flags reinitialisation,
 * so the template and the stored record stay in step. InitLinePathOffset must run before
 * InitZhenLie, and InitEdgebarCutPol before __InitLinePathsOutZhenLie_Template, because each later
 * step reads fields the earlier one sets.
 */
using Data.Common;
using Data.House;
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Wraps one chamfer point of a plane; nothing is computed until Init is called after construction.
/// </summary>
public class PlaneCutPointInfo : HouseInfoBase
{
    /// <summary>
    /// Chamfer record behind this point; every Change*, Set* and Mirror* method returns false or
    /// does nothing while it is null.
    /// </summary>
    public CPlaneChamfer data { get; protected set; }

    /// <summary>
    /// Owning plane: Init scans its lines_cut_info and asks its CheckIsAtRootOut whether the point
    /// may move.
    /// </summary>
    public PlaneInfo belong { get; protected set; }

    public Vector2 point { get; protected set; }

    /// <summary>
    /// Text key "x_y" built from data.x and data.y, compared with keys of rounded line endpoints; a
    /// match needs data's string forms to equal the rounded integers, e.g. 120 and -40 give
    /// "120_-40", which matches an endpoint at (119.6, -40.2).
    /// </summary>
    public string key_point { get; protected set; }

    public bool b_can_move { get; protected set; }

    /// <summary>
    /// Maps each cut line touching this point to true when the line's template start lies here and
    /// false when its end does.
    /// </summary>
    public Dictionary<CustomCutLineInfo, bool> move_dic { get; protected set; }

    public ChamferingBase cham { get; protected set; }

    public PlaneCutPointInfo(CPlaneChamfer data, PlaneInfo belong) : base()
    {
        this.data = data;
        this.belong = belong;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Recreated before the null checks, so move_dic is an empty dictionary rather than null
        // even when belong or data is missing; point, key_point and b_can_move then keep their
        // previous values.
        move_dic = new Dictionary<CustomCutLineInfo, bool>();
        if (belong == null)
        {
            return;
        }
        else if (data == null)
        {
            return;
        }
        else
        {
            point = new Vector2(data.x, data.y);
            // The point can move only when the plane does not report it as lying on the root
            // outline.
            b_can_move = !belong.CheckIsAtRootOut(point);
            key_point = data.x.ToString() + "_" + data.y.ToString();
            for (int i = 0; i < belong.lines_cut_info.Count; i++)
            {
                CustomCutLineInfo line = belong.lines_cut_info[i];
                if (line == null)
                {
                    continue;
                }
                else if (line.template_line == null)
                {
                    continue;
                }
                else
                {
                    Vector2 ps = line.template_line.start;
                    string k_ps = Mathf.RoundToInt(ps.x).ToString() + "_" + Mathf.RoundToInt(ps.y).ToString();
                    // The start is tested first, so a line whose start and end both round to this
                    // point is recorded once, as true; Dictionary.Add throws on a repeated key, so
                    // the same line object must not appear twice in lines_cut_info.
                    if (key_point == k_ps)
                    {
                        move_dic.Add(line, true);
                    }
                    else
                    {
                        Vector2 pe = line.template_line.end;
                        string k_pe = Mathf.RoundToInt(pe.x).ToString() + "_" + Mathf.RoundToInt(pe.y).ToString();
                        if (key_point == k_pe)
                        {
                            move_dic.Add(line, false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 更改倒角类型
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public bool ChangeChamferingType(ChamferingType t)
    {
        // All the Change* methods below share this shape: false when there is no record, otherwise
        // whatever the record's own method returns.
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingType(t);
    }

    /// <summary>
    /// 更改倒角gu圆半径参数
    /// </summary>
    public bool ChangeChamferingArcR(int i)
    {
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingArcR(i);
    }

    /// <summary>
    /// 更改倒角gu圆角度参数
    /// </summary>
    public bool ChangeChamferingArcNum(int i)
    {
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingArcNum(i);
    }

    /// <summary>
    /// 更改非省弧度半径参数
    /// </summary>
    public bool ChangeChamferingUnArcR(int i)
    {
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingUnArcR(i);
    }

    /// <summary>
    /// 更改非省弧度数得到
    /// </summary>
    public bool ChangeChamferingUnArcNum(int i)
    {
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingUnArcNum(i);
    }

    /// <summary>
    /// 更改切角参数
    /// </summary>
    public bool ChangeChamferingCutPL(int i)
    {
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingCutPL(i);
    }

    /// <summary>
    /// 更改切角参数-角度
    /// </summary>
    public bool ChangeChamferingCutNL(int i)
    {
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingCutNL(i);
    }

    /// <summary>
    /// 更改正角参数
    /// </summary>
    public bool ChangeChamferingOrthogonalPL(int i)
    {
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingOrthogonalPL(i);
    }

    /// <summary>
    /// 更改正交参数-角度
    /// </summary>
    public bool ChangeChamferingOrthogonalNL(int i)
    {
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingOrthogonalNL(i);
    }

    /// <summary>
    /// 检查自己是否已经选择无倒角
    /// </summary>
    /// <returns></returns>
    public bool CheckIsNone()
    {
        // A missing record or missing ch counts as "no chamfer"; the other CheckIs* methods need a
        // record and test the codes 1 to 4.
        if (data == null || data.ch == null || data.ch.t == 0)
        {
            return true;
        }
        return false;
    }

    public bool CheckIsArc()
    {
        if (data != null && data.ch != null && data.ch.t == 1)
        {
            return true;
        }
        return false;
    }

    public bool CheckIsUnArc()
    {
        if (data != null && data.ch != null && data.ch.t == 2)
        {
            return true;
        }
        return false;
    }

    public bool CheckIsCut()
    {
        if (data != null && data.ch != null && data.ch.t == 3)
        {
            return true;
        }
        return false;
    }

    public bool CheckIsOrthogonal()
    {
        if (data != null && data.ch != null && data.ch.t == 4)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns an empty string when there is no record or no ch, so callers can parse it without a
    /// null check.
    /// </summary>
    public string GetChamParameterString()
    {
        if (data != null && data.ch != null)
        {
            return data.ch.GetChamParameterString();
        }
        return "";
    }

    /// <summary>
    /// Maps the stored code to an enum: 1 arc, 2 arc_un, 3 cut, 4 orthogonal; 0, a missing record
    /// or any other code yield none.
    /// </summary>
    public ChamferingType GetChamType()
    {
        if (CheckIsArc())
        {
            return ChamferingType.arc;
        }
        else if (CheckIsUnArc())
        {
            return ChamferingType.arc_un;
        }
        else if (CheckIsCut())
        {
            return ChamferingType.cut;
        }
        else if (CheckIsOrthogonal())
        {
            return ChamferingType.orthogonal;
        }
        return ChamferingType.none;
    }

    public void SetChamParameterString(string s)
    {
        if (data == null)
        {
            return;
        }
        data.SetChamParameterString(s);
    }

    /// <summary>
    /// Must be called before SetArcQieJu or SetUnArcQieJu; both return false while cham is null.
    /// </summary>
    public void SetChamObj(ChamferingBase cham)
    {
        this.cham = cham;
    }

    /// <summary>
    /// 设置倒角的切距
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool SetArcQieJu(int v)
    {
        // Turns a cut distance into a radius with the arc chamfer object, then rewrites only the
        // radius in the parameter string and keeps the stored count n.
        if (cham == null)
        {
            return false;
        }

        // The stored type must be arc (code 1) and cham must really be a ChamferingArc; either
        // mismatch returns false without touching the data.
        if (!CheckIsArc())
        {
            return false;
        }
        ChamferingArc cfg = cham as ChamferingArc;
        if (cfg == null)
        {
            return false;
        }

        v = cfg.GetRByQieJu(v);

        // An unparsable string is first replaced by the default, so this reset persists even if
        // the method later returns false because the radius is unchanged.
        if (!ChamferingArc.CheckString(GetChamParameterString()))
        {
            SetChamParameterString(ChamferingArc.DefaultParsingParameter());
        }
        int r = 0;
        int n = 0;
        ChamferingArc.ParsingString(GetChamParameterString(), ref r, ref n);

        // Example: the string parses to r = 50, n = 8; if GetRByQieJu returns 50 the result is
        // false, and if it returns 60 the string becomes ToParameterString(60, 8) and the result
        // is true.
        if (r == v)
        {
            return false;
        }

        SetChamParameterString(ChamferingArc.ToParameterString(v, n));

        return true;
    }

    /// <summary>
    /// 设置非圆弧倒角的切距
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool SetUnArcQieJu(int v)
    {
        // Same steps as SetArcQieJu, but for the non-arc rounded type (code 2) and the
        // ChamferingArcUn parser and defaults.
        if (cham == null)
        {
            return false;
        }

        if (!CheckIsUnArc())
        {
            return false;
        }
        ChamferingArcUn cfg = cham as ChamferingArcUn;
        if (cfg == null)
        {
            return false;
        }

        v = cfg.GetRByQieJu(v);

        if (!ChamferingArcUn.CheckString(GetChamParameterString()))
        {
            SetChamParameterString(ChamferingArcUn.DefaultParsingParameter());
        }
        int r = 0;
        int n = 0;
        ChamferingArcUn.ParsingString(GetChamParameterString(), ref r, ref n);

        if (r == v)
        {
            return false;
        }

        SetChamParameterString(ChamferingArcUn.ToParameterString(v, n));

        return true;
    }

    /// <summary>
    /// 设置倒角数据
    /// </summary>
    public void SetPointChamCut(int x, int y)
    {
        // Passes the raw x and y straight to the record; nothing here checks or rounds them.
        if (data == null)
        {
            return;
        }

        data.SetPointChamCut(x, y);
    }

    /// <summary>
    /// 左右反转
    /// </summary>
    /// <param name="center"></param>
    public void MirrorX(int center)
    {
        // Mirrors the chamfer record about the given coordinate; point and key_point are not
        // refreshed until Init runs again.
        if (data == null)
        {
            return;
        }
        data.MirrorX(center);
    }

    /// <summary>
    /// 上下翻转
    /// </summary>
    /// <param name="center"></param>
    public void MirrorY(int center)
    {
        if (data == null)
        {
            return;
        }
        data.MirrorY(center);
    }
}


/// <summary>
/// Editable closed custom line inside a CustomCloseLineAreaInfo; parent and parent.parent supply
/// offsets, tiling, holes, the 3D conversion and the forward axis.
/// </summary>
public class CustomCloseLineInfo : CustomLineInfo
{
    /// <summary>
    /// Set by __InitRoundDoffset and InitLinePathOffset; when true, each closed path is reversed
    /// before tiling and cut extraction.
    /// </summary>
    private bool b_path_need_everse;

    /// <summary>
    /// 图纸数据源
    /// </summary>
    new public CPlaneCustomCloseLine data { get; protected set; }

    public CustomCloseLineAreaInfo parent { get; protected set; }

    /// <summary>
    /// 镂空数据
    /// </summary>
    public Dictionary<object, List<List<Vector2>>> dw_holes2
    {
        // Null when there is no parent; InitZhenLie and __InitRoundAllInfo_ZoomJGG loop over it
        // directly, so the parent's dw_holes2 must be non-null when they run.
        get
        {
            if (parent == null)
            {
                return null;
            }
            return parent.dw_holes2;
        }
    }

    public CustomCloseLineInfo(CPlaneCustomCloseLine data, CustomCloseLineAreaInfo parent) : base()
    {
        // Both the base fields (database, parentbase) and the typed fields are set before
        // InitTemp, so base initialisation can already see them.
        this.database = data;
        this.data = data;
        this.parentbase = parent;
        this.parent = parent;
        this.InitTemp();
    }



    //******************************************************************
    // 顶部模板数据
    //******************************************************************

    /// <summary>
    /// 模板线
    /// </summary>
    public LineClose template_line { get; protected set; }


    /// <summary>
    /// 模板铺贴方式
    /// </summary>
    public List<List<Vector2>> template_outs_zl { get; protected set; }



    //******************************************************************
    // 用于缩放校验的数据
    //******************************************************************

    /// <summary>
    /// 路径
    /// </summary>
    public List<Vector2> zoom_jgg_path { get; protected set; }

    /// <summary>
    /// 铺贴方式
    /// </summary>
    public List<List<Vector2>> zoom_jgg_outs_zl { get; protected set; }


    /// <summary>
    /// 倒角线的差集
    /// </summary>
    public List<List<Vector2>> template_outs_edgebar_in { get; protected set; }

    /// <summary>
    /// 倒角线的并集
    /// </summary>
    public List<List<Vector2>> template_outs_edgebar_out { get; protected set; }

    /// <summary>
    /// 倒角线并集的铺贴方式
    /// </summary>
    public List<List<Vector2>> template_edgebar_outs_zl { get; protected set; }


    /// <summary>
    /// Key of the DCloseLine last turned into template_line; __InitLine_Template rebuilds only when
    /// this key changes.
    /// </summary>
    protected string KEY_TEMPLATE_LINE { get; set; }

    /// <summary>
    /// 初始化边线数据
    /// </summary>
    public void __InitLine_Template()
    {
        if (data == null)
        {
            return;
        }
        DCloseLine _data = data.line;
        if (_data == null)
        {
            return;
        }
        // The same key means the same type and parameters, so the existing template is kept and
        // the parse is skipped.
        string key = HouseInfoBase.ToKey(_data);
        if (key == KEY_TEMPLATE_LINE)
        {
            return;
        }
        KEY_TEMPLATE_LINE = key;

        template_line = LineClose.Get((EnumLineType)_data.type, _data.par_string);
    }

    /// <summary>
    /// start_offset becomes the smaller of the area offset and the minimum, and d_offset their
    /// absolute difference; e.g. offset 30 and min 50 give start 30, d 20, no reversal, while
    /// offset 50 and min 30 give start 30, d 20, reversed.
    /// </summary>
    public void __InitRoundDoffset()
    {
        d_offset = 0;
        start_offset = 0;
        // parent is dereferenced without a check, so this must only run once parent is set.
        int o = parent.offset;
        int min = parent.zdy_cut_min_offset;
        // A non-root owning area's offset replaces zdy_cut_min_offset as the minimum.
        if (parent.belong_area != null && !(parent.belong_area is CustomRootAreaInfo))
        {
            min = parent.belong_area.offset;
        }
        start_offset = Mathf.Min(o, min);
        d_offset = min - o;
        // Zero also sets reversal. A positive difference clears it.
        b_path_need_everse = false;
        if (d_offset <= 0)
        {
            b_path_need_everse = true;
        }
        d_offset = Mathf.Abs(d_offset);
    }


    /// <summary>
    /// 初始化模板铺贴方式
    /// </summary>
    public void __InitLinePathsZhenLie_Template()
    {
        // Without tiling data (zl) the single template outline is used; otherwise the parent's
        // zhenlie polygons replace it, and template_line must already be built for the first case.
        if (parent == null)
        {
            return;
        }
        else if (parent.zhenlie == null)
        {
            return;
        }
        else if (parent.data == null)
        {
            return;
        }

        if (parent.data.zl == null)
        {
            template_outs_zl = new List<List<Vector2>>();
            template_outs_zl.Add(template_line.GetPaths());
        }
        else
        {
            template_outs_zl = parent.zhenlie.GetPolygons(false);
        }
    }

    /// <summary>
    /// 初始化缩放校验数据
    /// </summary>
    public void __InitLinePaths_ZoomJJG()
    {
    }



    public void __InitZhenLie_ZoomJJG()
    {
    }

    /// <summary>
    /// 获取倒角数据
    /// </summary>
    public void __InitRoundAllInfo_ZoomJGG()
    {
        // Closes and optionally reverses each stored polygon, extracts cut, corner and edge-bar
        // lines around holes, then converts them to 3D and shifts them by start_offset, like
        // InitZhenLie but starting from zoom_jgg_outs_zl.
        if (zoom_jgg_outs_zl == null)
        {
            return;
        }
        else if (parent == null)
        {
            return;
        }
        else if (parent.parent == null)
        {
            return;
        }

        List<List<Vector2>> v2_paths = new List<List<Vector2>>();
        // 计算出横切数据
        for (int i = 0; i < zoom_jgg_outs_zl.Count; i++)
        {
            if (zoom_jgg_outs_zl[i] == null)
            {
                continue;
            }
            else
            {
                List<Vector2> _o = new List<Vector2>();
                _o.AddRange(zoom_jgg_outs_zl[i]);
                // Polygons with fewer than three points cannot form an area and are skipped.
                if (_o.Count < 3)
                {
                    continue;
                }
                else
                {
                    // Repeating the first point closes the ring, e.g. square A,B,C,D becomes
                    // A,B,C,D,A, or A,D,C,B,A after reversal.
                    _o.Add(_o[0]);
                    if (b_path_need_everse)
                    {
                        _o.Reverse();
                    }
                    v2_paths.Add(_o);
                }
            }
        }


        //********************************************************
        // 计算横切建议切点
        //********************************************************
        List<List<Vector2>> v2_outs = new List<List<Vector2>>();
        List<Vector2> v2_prve_jsdy = new List<Vector2>();
        List<Vector2> v2_next_jsdy = new List<Vector2>();
        List<Vector2> v2_prve_yinjiao = new List<Vector2>();
        List<Vector2> v2_next_yinjiao = new List<Vector2>();
        List<Vector2> v2_prve_yangjiao = new List<Vector2>();
        List<Vector2> v2_next_yangjiao = new List<Vector2>();
        List<Vector2> v2_prve_ebline = new List<Vector2>();
        List<Vector2> v2_next_ebline = new List<Vector2>();

        // 镂空数据
        List<List<Vector2>> hole_datas = new List<List<Vector2>>();
        foreach (var kv in dw_holes2)
        {
            if (kv.Value != null)
            {
                hole_datas.AddRange(kv.Value);
            }
        }

        // 获取数据
        for (int i = 0; i < v2_paths.Count; i++)
        {
            List<Vector2> pson = v2_paths[i];

            if (pson == null)
            {
                continue;
            }
            else if (pson.Count < 3)
            {
                continue;
            }
            else
            {
                // In a closed ring, Count-2 is the last distinct vertex and index 1 the one after
                // the start, so s and e are the start's two neighbours: D and B for A,B,C,D,A.
                Vector2 s = pson[pson.Count - 2];
                Vector3 e = pson[1];

                // The same neighbour pair is passed for all four corner categories, and results
                // from every path are appended to the shared output lists.
                PathLineCut.TakePathInfo(
                    hole_datas,
                    pson,
                    v2_outs,
                    s, e,
            v2_prve_yinjiao, v2_next_yinjiao,
            s, e,
            v2_prve_yangjiao, v2_next_yangjiao,
            s, e,
            v2_prve_jsdy, v2_next_jsdy,
            s, e,
            v2_prve_ebline, v2_next_ebline
            );
            }

        }

        // The 2D results are lifted into 3D by the grandparent, which must be non-null, as checked
        // above.
        paths = parent.parent.Vector2ToVector3(v2_outs);
        prve_round = parent.parent.Vector2ToVector3(v2_prve_jsdy);
        next_round = parent.parent.Vector2ToVector3(v2_next_jsdy);
        prve_yinjiao = parent.parent.Vector2ToVector3(v2_prve_yinjiao);
        next_yinjiao = parent.parent.Vector2ToVector3(v2_next_yinjiao);
        prve_yangjiao = parent.parent.Vector2ToVector3(v2_prve_yangjiao);
        next_yangjiao = parent.parent.Vector2ToVector3(v2_next_yangjiao);
        prve_ebline = parent.parent.Vector2ToVector3(v2_prve_ebline);
        next_ebline = parent.parent.Vector2ToVector3(v2_next_ebline);


        int p_offset = start_offset;

        // All nine result sets move together by forward times start_offset, so they stay aligned.
        GeometryHelper.Move(parent.parent.forward * p_offset, paths);
        GeometryHelper.Move(parent.parent.forward * p_offset, prve_round);
        GeometryHelper.Move(parent.parent.forward * p_offset, next_round);
        GeometryHelper.Move(parent.parent.forward * p_offset, prve_yinjiao);
        GeometryHelper.Move(parent.parent.forward * p_offset, next_yinjiao);
        GeometryHelper.Move(parent.parent.forward * p_offset, prve_yangjiao);
        GeometryHelper.Move(parent.parent.forward * p_offset, next_yangjiao);
        GeometryHelper.Move(parent.parent.forward * p_offset, prve_ebline);
        GeometryHelper.Move(parent.parent.forward * p_offset, next_ebline);
    }

    private bool CheckNeedCreateHole()
    {
        // A hole is considered only when d_offset is zero, i.e. the area offset equals the
        // minimum; this relies on the offset being computed first.
        if (d_offset != 0)
        {
            return false;
        }
        if (data == null)
        {
            return false;
        }
        if (data.round == null)
        {
            return false;
        }
        // Type 0 means no edge-bar profile, so no hole; otherwise the profile's own
        // CheckNeedCreateHole decides.
        if (data.round.ebline == null || data.round.ebline.type == 0)
        {
            return false;
        }
        return data.round.ebline.CheckNeedCreateHole();
    }

    /// <summary>
    /// 计算倒角差并集工艺
    /// </summary>
    public void __InitLineEdgebarPol_Template()
    {
    }


    /// <summary>
    /// 计算分界点铺贴方式
    /// </summary>
    public void __InitLinePathsOutZhenLie_Template()
    {
        // Reads template_outs_edgebar_out, so InitEdgebarCutPol must have run first; without zl
        // the same list is reused rather than tiled.
        if (parent == null)
        {
            return;
        }
        else if (parent.zhenlie == null)
        {
            return;
        }
        else if (parent.data == null)
        {
            return;
        }

        if (parent.data.zl == null)
        {
            template_edgebar_outs_zl = template_outs_edgebar_out;
        }
        else
        {
            template_edgebar_outs_zl = parent.zhenlie.GetZhenLie(template_outs_edgebar_out, false);
        }
    }

    /// <summary>
    /// 初始化此类的信息
    /// </summary>
    public void Init()
    {
        // Clearing drops template_line, which forces InitLine below to rebuild it from data.
        if (b_need_init)
        {
            ClearChildsInfo();
        }

        InitLine();

        OnInitFinish();
    }

    /// <summary>
    /// 初始化几何数据, 该数据为模板生效数据
    /// </summary>
    private void InitLine()
    {
        if (template_line != null)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        DCloseLine _d = data.line;
        if (_d == null)
        {
            return;
        }
        template_line = LineClose.Get((EnumLineType)_d.type, _d.par_string);
    }

    /// <summary>
    /// Same calculation as __InitRoundDoffset; InitZhenLie reads start_offset and
    /// b_path_need_everse from it.
    /// </summary>
    public void InitLinePathOffset()
    {
        d_offset = 0;
        start_offset = 0;
        int o = parent.offset;
        int min = parent.zdy_cut_min_offset;
        if (parent.belong_area != null && !(parent.belong_area is CustomRootAreaInfo))
        {
            min = parent.belong_area.offset;
        }
        start_offset = Mathf.Min(o, min);
        d_offset = min - o;
        b_path_need_everse = false;
        if (d_offset <= 0)
        {
            b_path_need_everse = true;
        }
        d_offset = Mathf.Abs(d_offset);
    }

    /// <summary>
    /// 铺贴
    /// </summary>
    public void InitZhenLie()
    {
        // Builds the outline from template_line, closes and optionally reverses it, tiles it
        // through the parent, extracts the lines per tile and places them in 3D.
        if (template_line == null)
        {
            return;
        }
        if (parent == null)
        {
            return;
        }
        else if (parent.parent == null)
        {
            return;
        }


        List<Vector2> v2_pols = new List<Vector2>();
        v2_pols.AddRange(template_line.GetPaths());
        // Fewer than three points leaves all earlier path and corner results unchanged.
        if (v2_pols.Count < 3)
        {
            return;
        }
        v2_pols.Add(v2_pols[0]);
        if (b_path_need_everse)
        {
            v2_pols.Reverse();
        }


        // 计算出横切数据
        List<List<Vector2>> v2_paths_zl = parent.TakeZhenLie(v2_pols, false);
        // The tiled copies, not the single outline, are what TakePathInfo walks, so each tile
        // yields its own cuts and corners.
        List<List<Vector2>> v2_outs = new List<List<Vector2>>();
        List<Vector2> v2_prve_jsdy = new List<Vector2>();
        List<Vector2> v2_next_jsdy = new List<Vector2>();
        List<Vector2> v2_prve_yinjiao = new List<Vector2>();
        List<Vector2> v2_next_yinjiao = new List<Vector2>();
        List<Vector2> v2_prve_yangjiao = new List<Vector2>();
        List<Vector2> v2_next_yangjiao = new List<Vector2>();
        List<Vector2> v2_prve_ebline = new List<Vector2>();
        List<Vector2> v2_next_ebline = new List<Vector2>();

        // 镂空数据
        List<List<Vector2>> hole_datas = new List<List<Vector2>>();
        foreach (var kv in dw_holes2)
        {
            if (kv.Value != null)
            {
                hole_datas.AddRange(kv.Value);
            }
        }

        // 获取数据
        for (int i = 0; i < v2_paths_zl.Count; i++)
        {
            List<Vector2> pson = v2_paths_zl[i];

            if (pson == null)
            {
                continue;
            }
            else if (pson.Count < 3)
            {
                continue;
            }
            else
            {
                Vector2 s = pson[pson.Count - 2];
                Vector3 e = pson[1];

                // s and e are the tile's last distinct vertex and second vertex, as in the
                // closed-ring example above.
                PathLineCut.TakePathInfo(
                    hole_datas,
                    pson,
                    v2_outs,
                    s, e,
            v2_prve_yinjiao, v2_next_yinjiao,
            s, e,
            v2_prve_yangjiao, v2_next_yangjiao,
            s, e,
            v2_prve_jsdy, v2_next_jsdy,
            s, e,
            v2_prve_ebline, v2_next_ebline
            );
            }
        }

        paths = parent.parent.Vector2ToVector3(v2_outs);
        prve_round = parent.parent.Vector2ToVector3(v2_prve_jsdy);
        next_round = parent.parent.Vector2ToVector3(v2_next_jsdy);
        prve_yinjiao = parent.parent.Vector2ToVector3(v2_prve_yinjiao);
        next_yinjiao = parent.parent.Vector2ToVector3(v2_next_yinjiao);
        prve_yangjiao = parent.parent.Vector2ToVector3(v2_prve_yangjiao);
        next_yangjiao = parent.parent.Vector2ToVector3(v2_next_yangjiao);
        prve_ebline = parent.parent.Vector2ToVector3(v2_prve_ebline);
        next_ebline = parent.parent.Vector2ToVector3(v2_next_ebline);

        // start_offset is the smaller of the two offsets, so the lines sit at the lower level.
        GeometryHelper.Move(parent.parent.forward * start_offset, paths);
        GeometryHelper.Move(parent.parent.forward * start_offset, prve_round);
        GeometryHelper.Move(parent.parent.forward * start_offset, next_round);
        GeometryHelper.Move(parent.parent.forward * start_offset, prve_yinjiao);
        GeometryHelper.Move(parent.parent.forward * start_offset, next_yinjiao);
        GeometryHelper.Move(parent.parent.forward * start_offset, prve_yangjiao);
        GeometryHelper.Move(parent.parent.forward * start_offset, next_yangjiao);
        GeometryHelper.Move(parent.parent.forward * start_offset, prve_ebline);
        GeometryHelper.Move(parent.parent.forward * start_offset, next_ebline);
    }

    public void InitEdgebarCutPol()
    {
        // Produces the inner and outer edge-bar outlines of the template path; without a hole both
        // are the unmodified path.
        if (template_line == null)
        {
            return;
        }
        List<Vector2> path = template_line.GetPaths();
        if (path == null)
        {
            return;
        }
        else if (path.Count < 3)
        {
            return;
        }

        if (data == null || data.round == null)
        {
            return;
        }
        else if (!CheckNeedCreateHole())
        {
            // Both lists wrap the same path object, so a change to one outline shows in the other.
            template_outs_edgebar_in = new List<List<Vector2>>() { path };
            template_outs_edgebar_out = new List<List<Vector2>>() { path };
            return;
        }
        else if (data.round.ebline == null || data.round.ebline.type == 0)
        {
            // 无倒角
            template_outs_edgebar_in = new List<List<Vector2>>() { path };
            template_outs_edgebar_out = new List<List<Vector2>>() { path };
        }
        else
        {
            // Builds the profile from its stored type and parameter string to read its left and
            // right widths.
            EdgeBarProfileBase ebline = EdgeBarProfileBase.Get((EdgeBarProfileType)data.round.ebline.type, data.round.ebline.par_string);

            float w_left = ebline.GetWidthLeft();
            float w_right = ebline.GetWidthRight();

            // Offset by minus the left width for the difference outline and by plus the right
            // width for the union; e.g. widths 10 and 5 give outlines 10 inward and 5 outward.
            List<List<Vector2>> ps = new List<List<Vector2>>() { path };
            // 差集
            List<List<Vector2>> zouv2_int = ClipperHelper.Offset(ps, -w_left);

            // 并集
            List<List<Vector2>> youv2_int = ClipperHelper.Offset(ps, w_right);

            template_outs_edgebar_in = zouv2_int;
            template_outs_edgebar_out = youv2_int;
        }
    }

    protected override void ClearChildsInfo()
    {
        // Dropping template_line makes the next InitLine rebuild it from data.
        base.ClearChildsInfo();
        template_line = null;
    }

    public List<List<Vector2>> GetOutsEdgeBarDifference()
    {
        // Null until InitEdgebarCutPol has set it.
        return template_outs_edgebar_in;
    }

    public List<List<Vector2>> GetOutsEdgeBarUnion()
    {
        return template_outs_edgebar_out;
    }

    public override List<Vector2> GetLinePaths()
    {
        // Null when no template exists yet; callers must check.
        if (template_line == null)
        {
            return null;
        }
        return template_line.GetPaths();
    }


    //*******************************************************************
    // 操作部分
    //*******************************************************************

    public void ChangeCloseLineType(EnumLineType t)
    {
        if (data == null)
        {
            return;
        }
        // Changes only the stored type; template_line keeps the old type until it is cleared and
        // rebuilt.
        data.ChangeLineType(t);

        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public void ChangeCloseLineLength(int v)
    {
        // Edits the template and writes its par_str back so the record matches; data itself is not
        // null-checked here.
        if (template_line == null)
        {
            return;
        }
        template_line.ChangeCloseLineLength(v);

        // 设置数据
        data.ChangeParString(template_line.par_str);

        if (parent != null)
        {
            // Flags the owning area for reinitialisation; the rebuild is left to its next Init.
            parent.NotiInitTrue();
        }
    }

    public void ChangeCloseLineWidth(int v)
    {
        if (template_line == null)
        {
            return;
        }
        template_line.ChangeCloseLineWidth(v);

        // 设置数据
        data.ChangeParString(template_line.par_str);

        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public void ChangeCloseLineAngle(int v)
    {
        if (template_line == null)
        {
            return;
        }
        template_line.ChangeCloseLineAngle(v);

        // 设置数据
        data.ChangeParString(template_line.par_str);

        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public void ChangeCloseLineJX_O(int v)
    {
        if (template_line == null)
        {
            return;
        }
        template_line.ChangeCloseLineJX_O(v);

        // 设置数据
        data.ChangeParString(template_line.par_str);

        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    public void ChangeCloseLineJX_ZDBX_Num(int v)
    {
        if (template_line == null)
        {
            return;
        }
        template_line.ChangeCloseLineJX_ZDBX_Num(v);

        // 设置数据
        data.ChangeParString(template_line.par_str);

        if (parent != null)
        {
            parent.NotiInitTrue();
        }
    }

    /// <summary>
    /// Returns 0 when there is no template.
    /// </summary>
    public int GetAngle()
    {
        if (template_line == null)
        {
            return 0;
        }
        return template_line.GetAngle();
    }

    /// <summary>
    /// Rotates the template about c, syncs the record, flags and immediately reruns Init.
    /// </summary>
    public void Rotate(Vector2 c, int angle, bool b_only_self_pol)
    {
        if (data == null)
        {
            return;
        }

        if (template_line == null)
        {
            return;
        }

        //旋转异型线数据
        template_line.Rotate(c, angle);
        this.data.ChangeParString(template_line.par_str);
        NotiInitTrue();
        Init();
    }

    /// <summary>
    /// Mirror, rotate and stretch edits all follow one order: change template_line, copy par_str
    /// into data, flag, then Init.
    /// </summary>
    public void MirrorX(int center)
    {
        if (data == null)
        {
            return;
        }

        if (template_line == null)
        {
            return;
        }

        template_line.MirrorX(center);

        this.data.ChangeParString(template_line.par_str);
        NotiInitTrue();
        Init();
    }

    public void MirrorY(int center)
    {
        if (data == null)
        {
            return;
        }

        if (template_line == null)
        {
            return;
        }

        template_line.MirrorY(center);

        this.data.ChangeParString(template_line.par_str);
        NotiInitTrue();
        Init();
    }

    /// <summary>
    /// Unlike rotate and mirror, this only flags reinitialisation and leaves the rebuild to a later
    /// Init.
    /// </summary>
    public void Move(Vector2 dpos, List<Vector2> anchor_rect = null, Vector2? anchor_mm = null)
    {
        if (data == null)
        {
            return;
        }

        if (template_line == null)
        {
            return;
        }

        template_line.Move(dpos);

        this.data.ChangeParString(template_line.par_str);
        NotiInitTrue();
    }

    /// <summary>
    /// Turns the template towards the control point, then syncs the record and flags, without
    /// calling Init.
    /// </summary>
    public void RotateByCtrlPoint(Vector2 w_point_mm)
    {
        if (data == null)
        {
            return;
        }

        if (template_line == null)
        {
            return;
        }

        template_line.RotateByCtrlPoint(w_point_mm);

        this.data.ChangeParString(template_line.par_str);
        NotiInitTrue();
    }

    /// <summary>
    /// 获取点所在的最内层区域
    /// </summary>
    /// <returns></returns>
    private CustomAreaInfo GetLastBelongArea(Vector2 c, CustomAreaInfo rect_cut)
    {
        if (parent == null)
        {
            return rect_cut;
        }
        if (parent.parent == null)
        {
            return rect_cut;
        }

        if (parent.parent.zdys_cut_info != null)
        {
            for (int i = 0; i < parent.parent.zdys_cut_info.Count; i++)
            {
                if (parent.parent.zdys_cut_info[i] != null && parent.parent.zdys_cut_info[i].belong_area == rect_cut)
                {
                    if (GeometryHelper.CheckInPolygon(parent.parent.zdys_cut_info[i].template_outs, c))
                    {
                        return GetLastBelongArea(c, parent.parent.zdys_cut_info[i]);
                    }
                }
            }
        }
        return rect_cut;
    }

    /// <summary>
    /// The overrides ignore min and max and pass only d on.
    /// </summary>
    public override void StretchMaxY(float min, float max, float d)
    {
        StretchMaxY(d);
    }

    public override void StretchMinY(float min, float max, float d)
    {
        StretchMinY(d);
    }

    public override void StretchMinX(float min, float max, float d)
    {
        StretchMinX(d);
    }

    public override void StretchMaxX(float min, float max, float d)
    {
        StretchMaxX(d);
    }

    public void StretchMaxY(float d)
    {
        if (data == null)
        {
            return;
        }

        if (template_line == null)
        {
            return;
        }

        template_line.StretchMaxY(d);

        this.data.ChangeParString(template_line.par_str);
        NotiInitTrue();
        Init();
    }

    public void StretchMinY(float d)
    {
        if (data == null)
        {
            return;
        }

        if (template_line == null)
        {
            return;
        }

        template_line.StretchMinY(d);

        this.data.ChangeParString(template_line.par_str);
        NotiInitTrue();
        Init();
    }

    public void StretchMinX(float d)
    {
        if (data == null)
        {
            return;
        }

        if (template_line == null)
        {
            return;
        }

        template_line.StretchMinX(d);

        this.data.ChangeParString(template_line.par_str);
        NotiInitTrue();
        Init();
    }

    public void StretchMaxX(float d)
    {
        if (data == null)
        {
            return;
        }

        if (template_line == null)
        {
            return;
        }

        template_line.StretchMaxX(d);

        this.data.ChangeParString(template_line.par_str);
        NotiInitTrue();
        Init();
    }

    /// <summary>
    /// Sets the length to double the distance GeometryHelper.GetDistance gives for the point
    /// against up and down, rounded; e.g. 37.3 gives 75.
    /// </summary>
    public void MoveCloseLineLength(Vector2 w_point_mm)
    {
        if (template_line == null)
        {
            return;
        }

        // 获取中心点
        Vector2 up = template_line.up;
        Vector2 down = template_line.down;
        int v = Mathf.RoundToInt(GeometryHelper.GetDistance(up, down, w_point_mm) * 2);

        ChangeCloseLineLength(v);
    }

    public void MoveCloseLineWidth(Vector2 w_point_mm)
    {
        if (template_line == null)
        {
            return;
        }

        // 获取中心点
        Vector2 l = template_line.left;
        Vector2 r = template_line.right;
        int v = Mathf.RoundToInt(GeometryHelper.GetDistance(l, r, w_point_mm) * 2);

        ChangeCloseLineWidth(v);
    }

    /// <summary>
    /// Uses the plain distance from the template centre, not doubled; e.g. 42.6 gives 43.
    /// </summary>
    public void MoveCloseLineJX_O(Vector2 w_point_mm)
    {
        if (template_line == null)
        {
            return;
        }

        // 获取中心点
        int v = Mathf.RoundToInt(Vector2.Distance(template_line.center, w_point_mm));

        ChangeCloseLineJX_O(v);
    }

    /// <summary>
    /// Fixed 45-degree step with no centre; it checks database but writes through data, and it
    /// neither flags nor reruns Init.
    /// </summary>
    public bool Rotate()
    {
        if (database == null)
        {
            return false;
        }
        if (template_line == null)
        {
            return false;
        }

        template_line.Rotate(45);
        this.data.ChangeParString(template_line.par_str);

        return true;
    }
}
