/*
 * Wraps one CPlane record in a tree of derived info objects: the root outline, cut lines, cut
 * areas, closed areas, hand-drawn shapes and sub planes. It also provides the editing operations
 * that change that record. Init reconciles the info lists with data, dropping info whose data
 * entry is gone and wrapping new entries, then runs a long fixed sequence of per-object passes in
 * which each step finishes across a whole list before the next begins. Editing methods such as
 * DeleteLine, UnionArea, the JunFen methods, ChangeWidth, ChangeHeight, mirror and rotate write to
 * data first and then call NotiInitTrue and Init, so callers should read the info lists again
 * afterwards rather than keep old info objects. Sub plane infos hang off subs_kit_info and reach
 * their root through pplane, and the conversion between 3D and 2D points is left to subclasses
 * through two virtual methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Data.House.Client;
using Data.Common;
using BLL;
using DAL;
using Tool;
/*********************
 * 全屋数据转换State
 */
public class PlaneInfo : HouseInfoBase
{
    /// <summary>
    /// The record every other member is derived from. The remove passes in __Init check each info's
    /// data against it, and the editing methods add to and remove from its ls and customs lists
    /// directly before rebuilding.
    /// </summary>
    public CPlane data { get; protected set; }

    /// <summary>
    /// 父节点info
    /// </summary>
    public HouseInfoBase parent { get; protected set; }
    /// <summary>
    /// 根PlaneInfo
    /// </summary>
    public PlaneInfo root_planeinfo { get; protected set; }
    /// <summary>
    /// 父PlaneInfo
    /// </summary>
    public PlaneInfo pplane { get; protected set; }
    /// <summary>
    /// 切割线（墙体/槽/线）
    /// </summary>
    public List<CustomCutLineInfo> lines_cut_info { get; protected set; } 
    /// <summary>
    /// 边缘框信息
    /// </summary>
    public CustomRootAreaInfo rootinfo { get; protected set; }
    /// <summary>
    /// 切割区域(布线区域)
    /// </summary>
    public List<CustomCutLineAreaInfo> zdys_cut_info { get; protected set; }
    /// <summary>
    /// 闭合区域(背板,吊顶首选,底板)
    /// </summary>
    public List<CustomCloseLineAreaInfo> zdys_close_info { get; protected set; }
    /// <summary>
    /// 手绘区域
    /// </summary>
    public List<PlaneCustomPXInfo> pxs_info { get; protected set; }
    /// <summary>
    /// 子全屋信息列表(储物柜)
    /// </summary>
    public List<PlaneInfo> subs_kit_info { get; protected set; }
    /// <summary>
    /// Start of this plane in the root plane's 2D frame, set by GetStartPosByRoot during __Init. It
    /// is Vector2.zero for a root plane and for every plane that is not a PlaneStraightSubInfo.
    /// </summary>
    public Vector2 dpos_by_root { get; private set; }
    /// <summary>
    /// 类型
    /// </summary>
    public PlaneType planetype { get; private set; }
    /// <summary>
    /// 地面洞
    /// </summary>
    public Dictionary<object, List<Hole>> dw_holes { get; protected set; }
    /// <summary>
    /// Polygon form of dw_holes, with the same keys and each hole's point list converted to 2D.
    /// __InitDWHole2Pols builds a new dictionary on every __Init, and ClearChildsInfo sets it to
    /// null.
    /// </summary>
    public Dictionary<object, List<List<Vector2>>> dw_holes2 { get; private set; }

    // 指示方向 正南正北正西正东                          
    public Vector3 forward { get; protected set; }  // 正南 Z轴负方向             
    public Vector3 back { get; protected set; }     // 正北 Z轴正方向
    public Vector3 up { get; protected set; }       // 正上 y轴正方向     
    public Vector3 down { get; protected set; }     // 正下 y轴负方向
    public Vector3 left { get; protected set; }     // 正西 x轴负方向
    /// <summary>
    /// None of the six direction vectors is assigned in this class; GetForward hands out forward as
    /// whatever value it holds.
    /// </summary>
    public Vector3 right { get; protected set; }
    /// <summary>
    /// 本全屋柜体最小偏移量
    /// </summary>
    /// 
    public float minoffset { get; protected set; }
    /// <summary>
    /// 本全屋柜体最大偏移量
    /// </summary>
    public float maxoffset { get; protected set; }
    /// <summary>
    /// 本全屋切割区域最小偏移量
    /// </summary>
    public int zdy_cut_min_offset { get; protected set; }
    /// <summary>
    /// 本全屋起始偏移量
    /// </summary>
    public int plane_start_offset_of_root { get; protected set; }
    /// <summary>
    /// 模板坐标
    /// </summary>
    public List<Vector2> template_list2 { get; protected set; }
    /// <summary>
    /// 模板坐标BOUND
    /// </summary>
    public float template_minx { get; protected set; }
    /// <summary>
    /// MirrorX(int) and MirrorY(int) divide by the span of these bounds to express the mirror
    /// center as a ratio for sub planes.
    /// </summary>
    public float template_maxx { get; protected set; }
    public float template_miny { get; protected set; }
    public float template_maxy { get; protected set; }
    /// <summary>
    /// 缩小图纸
    /// </summary>
    public List<Vector3> zoom_jgg_list3 { get; protected set; }
    /// <summary>
    /// 缩小图纸2D
    /// </summary>
    public List<Vector2> zoom_jgg_list2 { get; protected set; }
    /// <summary>
    /// 缩小图纸BOUND
    /// </summary>
    public float zoom_jgg_minx { get; protected set; }
    /// <summary>
    /// Filled by __InitBounds_ZoomJJG from zoom_jgg_list2 on each __Init. GetAtPlaneXBL and
    /// GetAtPlaneYBL map a value into the 0..1 range of these bounds.
    /// </summary>
    public float zoom_jgg_maxx { get; protected set; }
    public float zoom_jgg_miny { get; protected set; }
    public float zoom_jgg_maxy { get; protected set; }
    /// <summary>
    /// 父板子模板坐标列表
    /// </summary>
    public List<Vector2> list2_at_parent_plane_template_ { get; protected set; }

    protected string KEY_PLANE_BASE1 { get; set; }
    protected string KEY_PLANE_BASE2 { get; set; }
    protected string KEY_LIST2 { get; set; }
    protected string KEY_DW_HOLE { get; set; }

    /// <summary>
    /// 信息初始化
    /// </summary>  
    /// 
    private void __Init()
    {
        // The virtual hook runs first because the bounds pass and the hole conversion right after
        // it read zoom_jgg_list2 and dw_holes, so anything an override sets there is in place
        // before those passes.
        __InitPlaneBase();
        __InitBounds_ZoomJJG();
        __InitBounds_Template();

        // Converts the ground holes through the virtual Vector3ToVector2, so the subclass's
        // conversion decides their 2D coordinates.
        __InitDWHole2Pols();
        // Scans data.customs offsets here, before any info object exists. zdy_cut_min_offset is
        // computed later, from the cut area infos rather than from data.
        __InitMinMaxOffset();
        //root plane info
        root_planeinfo= GetRootPlaneInfo();
        //基于根平面的起始位置
        dpos_by_root = GetStartPosByRoot();
        //所有信息初始化
        __InitAllInfo();

        //RootInfo
        __InitRootInfo();
        //切割线（墙体/槽/线）
        __InitCutLinesRemoveOldInfo();
        // root_planeinfo is set above before dpos_by_root because GetStartPosByRoot reads it. The
        // list and rootinfo set-up give these passes non-null targets. Each remove/create pair
        // reconciles one list with data: the remove pass drops info whose data entry has left
        // data, and the create pass wraps only entries not yet wrapped, matched by reference
        // through CheckContains. Surviving info objects are therefore reused across rebuilds
        // unless ClearChildsInfo emptied the lists first.
        __InitCutLinesCreateNewInfo();
        //闭合区域
        __InitCloseLineAreaRemoveOldInfo();
        // Closed areas are reconciled the same way against data.close, using the
        // CPlaneCustomCloseLineArea overload of CheckContains.
        __InitCloseLineAreaCreateNewInfo();
        //切割区域
        __Init1CustomsRemoveOldInfo();
        // Cut areas are reconciled against data.customs with the CPlaneCustomCutArea overload.
        __Init1CustomsCreateNewInfo();
        //手绘造型区域
        __InitPXsRemoveOldInfo();
        // Hand-drawn shapes are reconciled against data.pxs. From here on, all four child lists
        // match data and the template passes below can run.
        __InitPXsCreateNewInfo();

        //针对模板内容的计算
        //边框信息
        rootinfo.__InitOffset_Template();
        // Root outline passes run in the order offset, polygon, then ZhenLie polygon, before any
        // cut line or area pass.
        rootinfo.__InitPolygon_Template();
        rootinfo.__InitPolygonZhenLie_Template();
        //切割线
        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            // Cut lines get their template geometry first, ahead of every cut area pass below.
            if (lines_cut_info[i] != null)
            {
                lines_cut_info[i].__InitLine_Template();
            }
        }
        //切割区域
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            // The cut area steps are four separate loops: offsets, used cut lines, polygon, then
            // belong. Each step completes for every area before the next step begins; fusing the
            // loops into one would make the steps run per area instead.
            if (zdys_cut_info[i] != null)
            {
                zdys_cut_info[i].__InitOffset_Template();
            }
        }
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null)
            {
                zdys_cut_info[i].__InitUseCutLines_Template();
            }
        }
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null)
            {
                zdys_cut_info[i].__InitPolygon_Template();
            }
        }
        // __InitBelong_Template runs only after every cut area has its polygon.
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null)
            {
                zdys_cut_info[i].__InitBelong_Template();
            }
        }
        //切割区域最小偏移量计算
        __InitCutZDYMinOffset();
        //闭合区域
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            // zdy_cut_min_offset was computed just before this loop from the finished cut area
            // offsets. Closed areas now follow the order offset, line info, polygon, belong.
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitOffset_Template();
            }
        }

        //zdys_close线条初始化
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitLineInfo();
            }
        }

        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitPolygon_Template();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitBelong_Template();
            }
        }

        // Cut lines resolve their belonging areas only after both cut and closed areas have
        // finished their belong step.
        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null)
            {
                lines_cut_info[i].__InitBelongAreas();
            }
        }

        // The remaining cut line steps run in order: round offset, zoom paths, then zoom round
        // info.
        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null)
            {
                lines_cut_info[i].__InitRoundDoffset();
            }
        }

        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null)
            {
                lines_cut_info[i].__InitLinePaths_ZoomJJG();
            }
        }

        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null)
            {
                lines_cut_info[i].__InitRoundAllInfo_ZoomJGG();
            }
        }

        // Closed area paths are built in stages over the whole list each time: round offset,
        // ZhenLie, template ZhenLie paths, zoom paths, zoom ZhenLie paths, then zoom round info.
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitRoundDoffset();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitZhenLie();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitLinePathsZhenLie_Template();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitLinePaths_ZoomJJG();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitLineInfoZhenLiePath_ZoomJJG();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitRoundAllInfo_ZoomJGG();
            }
        }

        // Edge bar polygons are built for cut lines, cut areas and closed areas in that order,
        // after all path steps.
        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null)
            {
                lines_cut_info[i].__InitLineEdgebarPol_Template();
            }
        }
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null)
            {
                zdys_cut_info[i].__InitLineEdgebarPol_Template();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitLineEdgebarPol_Template();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitLinePathsOutZhenLie_Template();
            }
        }

        // ZhenLie polygons come next for cut areas, then for closed areas, followed by the outer
        // ZhenLie polygons of closed areas.
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null)
            {
                zdys_cut_info[i].__InitPolygonZhenLie_Template();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitPolygonZhenLie_Template();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitPolygonOutZhenLie_Template();
            }
        }
        // Hand-drawn shape infos initialize only after every line and area pass above has run.
        for (int i = 0; i < pxs_info.Count; i++)
        {
            if (pxs_info[i] != null)
            {
                pxs_info[i].Init();
            }
        }
        //缩小图纸
        rootinfo.__InitPolygon_ZoomJJG();
        // Zoom polygons follow the root outline's zoom polygon: cut areas first, then closed
        // areas.
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null)
            {
                zdys_cut_info[i].__InitPolygon_ZoomJJG();
            }
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitPolygon_ZoomJJG();
            }
        }

        //初始位置
        __InitStartOffset();
        //子柜
        __Init1SubPlanesRemoveOldInfo();
        // No sub plane info is created here. Only entries whose CPlaneSub data has left data are
        // dropped, and each remaining sub plane then runs its own Init, which resolves its root
        // through the pplane chain.
        __Init1SubPlanesCreateNewInfo();
        __InitSubPlanesInit();

        //最外侧的hole
        rootinfo.__InitLastOutsHoles_Template();
        // Outermost holes are the last step, run for the root outline, cut areas and closed areas
        // after the sub planes have initialized.
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null)
            {
                zdys_cut_info[i].__InitLastOutsHoles_Template();
            }
        }

        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                zdys_close_info[i].__InitLastOutsHoles_Template();
            }
        }
    }
    /// <summary>
    /// Empty here. As the first step of __Init, an override runs before any bounds or hole pass.
    /// </summary>
    protected virtual void __InitPlaneBase()
    {
    }
    /// <summary>
    /// Bounds come from GeometryHelper over the zoom 2D list.
    /// </summary>
    private void __InitBounds_ZoomJJG()
    {
        //缩小图纸BOUND
        zoom_jgg_minx = GeometryHelper.GetMinX(zoom_jgg_list2);
        zoom_jgg_maxx = GeometryHelper.GetMaxX(zoom_jgg_list2);
        zoom_jgg_miny = GeometryHelper.GetMinY(zoom_jgg_list2);
        zoom_jgg_maxy = GeometryHelper.GetMaxY(zoom_jgg_list2);
    }
    private void __InitBounds_Template()
    {
    }
    private void __InitDWHole2Pols()
    {
        // dw_holes2 is replaced by a new dictionary before the null check. It is therefore never
        // null after this method, only empty when dw_holes is null.
        dw_holes2 = new Dictionary<object, List<List<Vector2>>>();
        if (dw_holes == null)
        {
            return;
        }
        foreach (KeyValuePair<object, List<Hole>> item in dw_holes)
        {
            object key = item.Key;
            List<Hole> value = item.Value;
            // Pairs with a null key or a null hole list are skipped entirely; no entry appears for
            // them in dw_holes2.
            if (key == null || value == null)
            {
                continue;
            }

            List<List<Vector2>> templist2s = new List<List<Vector2>>();
            for (int i = 0; i < value.Count; i++)
            {
                Hole h = value[i];
                // Null holes are dropped, so a key's polygon list can be shorter than its hole
                // list and the indexes do not line up. For example, holes [h0, null, h2] give two
                // polygons.
                if (h != null)
                {
                    List<Vector2> temp2 = Vector3ToVector2(h.list);
                    templist2s.Add(temp2);
                }
            }
            dw_holes2.Add(key, templist2s);
        }
    }
    /// <summary>
    /// Both bounds start at 0 and only move outward, so minoffset is at most 0 and maxoffset at
    /// least 0. Offsets 5, -3, 8 give minoffset -3 and maxoffset 8. Offsets 5 and 8 give minoffset
    /// 0 and maxoffset 8. No customs leaves both at 0.
    /// </summary>
    private void __InitMinMaxOffset()
    {
        minoffset = 0;
        maxoffset = 0;
        if (data != null)
        {
            if (data.customs != null && data.customs.Count != 0)
            {
                for (int i = 0; i < data.customs.Count; i++)
                {
                    if (data.customs[i] != null)
                    {
                        int v = data.customs[i].offset;
                        if (v < minoffset)
                        {
                            minoffset = v;
                        }
                        if (v > maxoffset)
                        {
                            maxoffset = v;
                        }
                    }
                }
            }
        }  
    }
    /// <summary>
    /// Creates only the lists that are null, so lists kept from a previous __Init survive to be
    /// reconciled. After ClearChildsInfo, all of them except subs_kit_info start new and empty.
    /// </summary>
    private void __InitAllInfo()
    {
        if (lines_cut_info == null)
        {
            //切割线（墙体/槽/线）
            lines_cut_info = new List<CustomCutLineInfo>();
        }
        if (zdys_close_info == null)
        {
            //闭合区域
            zdys_close_info = new List<CustomCloseLineAreaInfo>();
        }
        if (zdys_cut_info == null)
        {
            //切割区域
            zdys_cut_info = new List<CustomCutLineAreaInfo>();
        }
        if (pxs_info == null)
        {
            //手绘造型区域
            pxs_info = new List<PlaneCustomPXInfo>();
        }
        if (subs_kit_info == null)
        {
            //子柜
            subs_kit_info = new List<PlaneInfo>();
        }

    }
    /// <summary>
    /// rootinfo is created once and then kept; it is rebuilt only after ClearChildsInfo has set it
    /// to null.
    /// </summary>
    private void __InitRootInfo()
    {
        if (rootinfo == null)
        {
            rootinfo = new CustomRootAreaInfo(data,this);
        }
    }
    private void __InitCutLinesRemoveOldInfo()
    {
        // Stepping i back after RemoveAt makes the element that shifts into slot i get checked;
        // without the i--, the entry right after each removed one would be skipped. Null info
        // entries are left in place.
        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null
                && !data.CheckContains(lines_cut_info[i].data))
            {
                lines_cut_info.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Returns early when data or data.ls is null, leaving the list as the remove pass left it. New
    /// infos are appended after the surviving ones, so list order stops matching data.ls order once
    /// entries are reused.
    /// </summary>
    private void __InitCutLinesCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.ls == null)
        {
            return;
        }
        for (int i = 0; i < data.ls.Count; i++)
        {
            if (data.ls[i] != null
                && !CheckContains(data.ls[i]))
            {
                CustomCutLineInfo info = new CustomCutLineInfo(data.ls[i], this);
                lines_cut_info.Add(info);
            }
        }
    }
    private void __InitCloseLineAreaRemoveOldInfo()
    {
        // Same removal scheme as the cut line pass, checking each closed area's data against data.
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null
                && !data.CheckContains(zdys_close_info[i].data))
            {
                zdys_close_info.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Appends a CustomCloseLineAreaInfo for each non-null data.close entry that is not already
    /// wrapped.
    /// </summary>
    private void __InitCloseLineAreaCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.close == null)
        {
            return;
        }
        for (int i = 0; i < data.close.Count; i++)
        {
            if (data.close[i] != null
                && !CheckContains(data.close[i]))
            {
                CustomCloseLineAreaInfo info = new CustomCloseLineAreaInfo(data.close[i], this);
                zdys_close_info.Add(info);
            }
        }
    }
    /// <summary>
    /// Same removal scheme for cut areas.
    /// </summary>
    private void __Init1CustomsRemoveOldInfo()
    {
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null
                && !data.CheckContains(zdys_cut_info[i].data))
            {
                zdys_cut_info.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Wraps each non-null data.customs entry not already wrapped. The same customs list also
    /// drives __InitMinMaxOffset.
    /// </summary>
    private void __Init1CustomsCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.customs == null)
        {
            return;
        }
        for (int i = 0; i < data.customs.Count; i++)
        {
            // Null entries are skipped, as in the other create passes.
            if (data.customs[i] != null
                && !CheckContains(data.customs[i]))
            {
                CustomCutLineAreaInfo info = new CustomCutLineAreaInfo(data.customs[i], this);
                zdys_cut_info.Add(info);
            }
        }
    }
    /// <summary>
    /// Same removal scheme for hand-drawn shape infos.
    /// </summary>
    private void __InitPXsRemoveOldInfo()
    {
        for (int i = 0; i < pxs_info.Count; i++)
        {
            if (pxs_info[i] != null
                && !data.CheckContains(pxs_info[i].data))
            {
                pxs_info.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Wraps each non-null data.pxs entry not already wrapped.
    /// </summary>
    private void __InitPXsCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.pxs == null)
        {
            return;
        }
        for (int i = 0; i < data.pxs.Count; i++)
        {
            if (data.pxs[i] != null
                && !CheckContains(data.pxs[i]))
            {
                PlaneCustomPXInfo info = new PlaneCustomPXInfo(data.pxs[i], this);
                pxs_info.Add(info);
            }
        }
    }
    /// <summary>
    /// 计算最小的切割区域的偏移量
    /// </summary>
    protected void __InitCutZDYMinOffset()
    {
        // Starts from 0, so only negative offsets can lower it and it never goes above 0. Offsets
        // 2, -4, -1 give -4; offsets 3 and 5 give 0.
        this.zdy_cut_min_offset = 0;
        if (zdys_cut_info == null)
        {
            return;
        }
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null)
            {
                int offset = zdys_cut_info[i].offset;
                if (offset < this.zdy_cut_min_offset)
                {
                    this.zdy_cut_min_offset = offset;
                } 
            }
        }

    }

    private void __Init1SubPlanesRemoveOldInfo()
    {
        for (int i = 0; i < subs_kit_info.Count; i++)
        {
            if (subs_kit_info[i] != null)
            {
                if (subs_kit_info[i].data != null)
                {
                    // Sub plane infos are removed only when their data is a CPlaneSub that data no
                    // longer contains. Infos whose data is null or not a CPlaneSub stay. The i--
                    // keeps the shifted element from being skipped.
                    CPlaneSub pl = (object)subs_kit_info[i].data as CPlaneSub;
                    if (pl != null)
                    {
                        if (!data.CheckContains(pl))
                        {
                            subs_kit_info.RemoveAt(i);
                            i--; 
                        } 
                    } 
                }
            }
        }
    }
    private void __Init1SubPlanesCreateNewInfo()
    {
    }
    /// <summary>
    /// Each sub plane runs its own Init, so a sub plane nested inside another sub plane initializes
    /// recursively from here.
    /// </summary>
    private void __InitSubPlanesInit()
    {
        for (int i = 0; i < subs_kit_info.Count; i++)
        {
            if (subs_kit_info[i] != null)
            {
                subs_kit_info[i].Init();
            }
        }
    }
    private void __InitStartOffset()
    {

    }

    /// <summary>
    /// Sets the derived lists, rootinfo and dw_holes2 to null so __InitAllInfo, __InitRootInfo and
    /// __InitDWHole2Pols rebuild them from scratch. subs_kit_info is not touched, so sub plane
    /// infos survive a forced rebuild.
    /// </summary>
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        lines_cut_info = null;
        rootinfo = null;
        zdys_cut_info = null;
        zdys_close_info = null;
        pxs_info = null;
        dw_holes2 = null;
    }
    /// <summary>
    /// When b_need_init is set, every child info except the sub planes is thrown away and recreated
    /// from data. Otherwise existing infos are reused and only reconciled before all passes run
    /// again.
    /// </summary>
    public virtual void Init()
    {
        if (b_need_init)
        {
            ClearChildsInfo();
        }
        __Init();
    }
    protected void SetPlaneType(PlaneType t)
    {
        planetype = t;
    }
    /// <summary>
    /// 获得正前方
    /// </summary>
    /// <returns></returns>
    public Vector3 GetForward()
    {
        return this.forward;
    }
    /// <summary>
    /// 获取缩小图纸相对位置
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public float GetAtPlaneXBL(int v)
    {
        // Maps v onto the zoom bounds as a fraction. With zoom_jgg_minx 100, zoom_jgg_maxx 300 and
        // v 150, the result is 50 / 200 = 0.25. Values outside the bounds give results below 0 or
        // above 1. Equal bounds divide a float by zero, which gives infinity or NaN instead of
        // throwing.
        return (v - zoom_jgg_minx) / (zoom_jgg_maxx - zoom_jgg_minx);
    }
    /// <summary>
    /// (v:dtx)
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public float GetAtPlaneYBL(int v)
    {
        // Same mapping on the y bounds: zoom_jgg_miny 0, zoom_jgg_maxy 400 and v 100 give 0.25.
        return (v - zoom_jgg_miny) / (zoom_jgg_maxy - zoom_jgg_miny);
    }
    /// <summary>
    /// 获得根节点布局
    /// </summary>
    PlaneInfo GetRootPlaneInfo()
    {
        //子柜 获得父亲
        if (this is PlaneStraightSubInfo)
        {
            // Only the two sub plane kinds with a parent set climb to pplane and recurse; anything
            // else is its own root. For example, a sub of a sub of plane R resolves R after two
            // recursive calls. The is checks already guarantee that the as casts succeed.
            PlaneStraightSubInfo pl = this as PlaneStraightSubInfo;
            if (pl != null && pl.pplane != null)
            {
                return pl.pplane.GetRootPlaneInfo();
            }
        }
        else if (this is PlaneUpDownSubInfo)
        {
            PlaneUpDownSubInfo pl = this as PlaneUpDownSubInfo;
            if (pl != null && pl.pplane != null)
            {
                return pl.pplane.GetRootPlaneInfo();
            }
        }
        return this;
    }
    /// <summary>
    /// 基于根平面的起始位置
    /// </summary>
    /// <returns></returns>
    Vector2 GetStartPosByRoot()
    {
        // This local rootinfo is the root PlaneInfo and hides the rootinfo property (the
        // CustomRootAreaInfo) inside this method; the two have different types.
        PlaneInfo rootinfo = this.root_planeinfo;
        if (rootinfo == null)
        {
            return Vector2.zero;
        }
        else
        {
            // Only a PlaneStraightSubInfo gets a non-zero start: its start point converted through
            // the root plane's Vector3ToVector2, so the result lies in the root's 2D frame. A
            // PlaneUpDownSubInfo or a root plane gets Vector2.zero.
            if (this is PlaneStraightSubInfo)
            {
                PlaneStraightSubInfo pl = this as PlaneStraightSubInfo;
                if (pl != null)
                {
                    return rootinfo.Vector3ToVector2(pl.start);
                }
            }
            return Vector2.zero;
        }
    }
    /// <summary>
    /// 检查是否是根上的点
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool CheckIsAtRootOut(Vector2 v)
    {
        // Treats template_list2 as a closed polygon and tests each edge with
        // GeometryHelper.CheckAtSegment; an empty list returns false.
        if (template_list2 == null)
        {
            return false;
        }
        for (int i = 0; i < template_list2.Count; i++)
        {
            Vector2 p2 = template_list2[i];
            // The modulo closes the ring: with four points, the edges checked are 0-1, 1-2, 2-3
            // and 3-0.
            Vector2 p3 = template_list2[(i + 1) % template_list2.Count];

            if (GeometryHelper.CheckAtSegment(p2, p3, v))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 检查是否是根上的线段
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool CheckIsAtRootOut(Vector2 v, ref Vector2 v1, ref Vector2 v2)
    {
        // Same edge walk as the overload above, but it reports the first edge that holds v. v1 and
        // v2 are left untouched when it returns false.
        if (template_list2 == null)
        {
            return false;
        }
        for (int i = 0; i < template_list2.Count; i++)
        {
            Vector2 p2 = template_list2[i];
            Vector2 p3 = template_list2[(i + 1) % template_list2.Count];

            if (GeometryHelper.CheckAtSegment(p2, p3, v))
            {
                v1 = p2;
                v2 = p3;
                return true;
            }
        }
        return false;
    }
    public bool CheckIsClear()
    {
        // Returns false with no data; otherwise returns whatever data.CheckIsClear reports.
        if (data == null)
        {
            return false;
        }
        return data.CheckIsClear();
    }
    /// <summary>
    /// 查看子柜
    /// </summary>
    /// <returns></returns>
    public bool CheckContains(Data.House.Client.CPlane item)
    {
        // Matches by reference against the sub plane infos' data; a null item or a null list gives
        // false.
        if (item == null)
        {
            return false;
        }
        if (subs_kit_info == null)
        {
            return false;
        }
        for (int i = 0; i < subs_kit_info.Count; i++)
        {
            if (subs_kit_info[i] != null)
            {
                if (subs_kit_info[i].data == item)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 查看闭合区域信息
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool CheckContains(Data.House.Client.CPlaneCustomCloseLineArea item)
    {
        // These CheckContains overloads keep the create passes in __Init from wrapping one data
        // entry twice. Each compares data by reference, so an equal but separate object counts as
        // not contained.
        if (item == null)
        {
            return false;
        }
        if (zdys_close_info == null)
        {
            return false;
        }
        for (int i = 0; i < zdys_close_info.Count; i++)
        {
            if (zdys_close_info[i] != null)
            {
                if (zdys_close_info[i].data == item)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 查看手绘信息
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool CheckContains(Data.House.Client.CPlaneCustomPX item)
    {
        if (item == null)
        {
            return false;
        }
        if (pxs_info == null)
        {
            return false;
        }
        for (int i = 0; i < pxs_info.Count; i++)
        {
            if (pxs_info[i] != null)
            {
                if (pxs_info[i].data == item)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 查看切割线信息
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool CheckContains(Data.House.Client.CPlaneCustomCutLine item)
    {
        if (item == null)
        {
            return false;
        }
        if (this.lines_cut_info == null)
        {
            return false;
        }
        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null)
            {
                if (lines_cut_info[i].data == item)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 检查是否有该切割信息
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool CheckContains(Data.House.Client.CPlaneCustomCutArea item)
    {
        if (item == null)
        {
            return false;
        }
        if (zdys_cut_info == null)
        {
            return false;
        }
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null)
            {
                if (zdys_cut_info[i].data == item)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 局部区域
    /// </summary>
    /// <param name="l"></param>
    /// <returns></returns>
    public bool CheckContain(LineOpen l)
    {
        // Matches a cut line's template_line by reference, not by geometry.
        if (this.lines_cut_info == null)
        {
            return false;
        }
        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null)
            {
                if (lines_cut_info[i].template_line == l)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 检查是否选择唯一一个型体
    /// </summary>
    /// <param name="temp"></param>
    /// <returns></returns>
    public bool CheckHaveOneGroups(List<CustomCutLineAreaInfo> temp)
    {
        // True when GetUnionAreaGroups forms exactly one connected group. An empty or all-null
        // list forms zero groups and returns false; a single area returns true.
        List<List<CustomCutLineAreaInfo>> groups = GetUnionAreaGroups(temp);
        return groups.Count == 1;
    }
    /// <summary>
    /// 检查target是否有子部件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="target"></param>
    /// <param name="temp"></param>
    /// <returns></returns>
    public bool CheckHaveChildArea<T>(T target) where T : CustomAreaInfo
    {
        // True when some other cut area names target as its belong_area; target itself is skipped.
        // Only zdys_cut_info is searched, so closed areas are never reported as children.
        if (target == null)
        {
            return false;
        }
        if (zdys_cut_info == null)
        {
            return false;
        }
        for (int i = 0; i < zdys_cut_info.Count; i++)
        {
            if (zdys_cut_info[i] != null)
            {
                if (zdys_cut_info[i] != target)
                {
                    if (zdys_cut_info[i].belong_area == target)
                    {
                        return true;
                    } 
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Vacuously true for a null or empty list; it stops at the first area that has a child.
    /// </summary>
    public bool CheckAllNotHaveChildArea<T>(List<T> target) where T : CustomAreaInfo
    {
        bool b = true;
        if (target == null)
        {
            return b;
        }
        for (int i = 0; i < target.Count; i++)
        {
            if (CheckHaveChildArea(target[i]))
            {
                b = false;
                break;
            }
        }
        return b;
    }
    public void CheckCanChangePlaneWH(List<CustomCutLineAreaInfo> target,
     ref bool up, ref bool down, ref bool left, ref bool right)
    {
        // All four flags are cleared first, so every early return reports that no side can change.
        up = false;
        down = false;
        left = false;
        right = false;
        if (target == null)
        {
            return;
        }
        if (target.Count == 0)
        {
            return;
        }
        // Each gate returns with all flags false. The selection must pass
        // Mng.Plane.Check.CheckIsRect with 2, have no child areas, and form one connected group.
        if (!Mng.Plane.Check.CheckIsRect(target, 2))
        {
            return;
        }
        if (!CheckAllNotHaveChildArea(target))
        {
            return;
        }
        if (!this.CheckHaveOneGroups(target))
        {
            return;
        }
        // CheckIsRectEqualX enables the left and right pair, and CheckIsRectEqualY enables the up
        // and down pair; with neither, nothing changes.
        bool b1 = Mng.Plane.Check.CheckIsRectEqualX(target);
        bool b2 = Mng.Plane.Check.CheckIsRectEqualY(target);
        if (!b1 && !b2)
        {
            return;
        }

        //头尾情况
        float tvalue = 0;
        if (b1)
        {
            left = true;
            right = true;
            Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> lines1
           = this.FindLineEqualX(target, GetMaxX(target));
            foreach (KeyValuePair<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> item in lines1)
            {
                if (item.Key != null)
                {
                    tvalue = item.Key.template_miny;

                    tvalue = item.Key.template_maxy;

                    // A side stays true only if this area has exactly one outline line lying on
                    // the group's max X; zero or several such lines set it false. Each area's
                    // result overwrites the flag, so the area visited last decides. For example,
                    // with areas A and B where only B has one line on max X, right ends true if B
                    // is visited last.
                    if (item.Value.Values.ToList().Count != 1)
                    {
                        right = false;
                    }
                    else
                    {
                        right = true;
                    }
                }
            }

            // The left flag follows the same rule on the group's min X.
            Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> lines2
            = this.FindLineEqualX(target, GetMinX(target));
            foreach (KeyValuePair<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> item in lines2)
            {
                if (item.Key != null)
                {
                    tvalue = item.Key.template_miny;

                    tvalue = item.Key.template_maxy;

                    if (item.Value.Values.ToList().Count != 1)
                    {
                        left = false;
                    }
                    else
                    {
                        left = true;
                    }
                }
            }
        }
        // Up and down follow the same rule on max Y and min Y, using FindLineEqualY.
        if (b2)
        {
            up = true;
            down = true;
            Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> lines3
            = this.FindLineEqualY(target, GetMaxY(target));
            foreach (KeyValuePair<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> item in lines3)
            {
                if (item.Key != null)
                {
                    tvalue = item.Key.template_minx;

                    tvalue = item.Key.template_maxx;

                    if (item.Value.Values.ToList().Count != 1)
                    {
                        up = false;
                    }
                    else
                    {
                        up = true;
                    }
                }
            }
            Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> lines4
            = this.FindLineEqualY(target, GetMinY(target));
            foreach (KeyValuePair<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> item in lines4)
            {
                if (item.Key != null)
                {
                    tvalue = item.Key.template_minx;

                    tvalue = item.Key.template_maxx;

                    if (item.Value.Values.ToList().Count != 1)
                    {
                        down = false;
                    }
                    else
                    {
                        down = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 查找模型
    /// </summary>
    /// <param name="func"></param>
    /// <returns></returns>
    public List<T> FindAllLines<T>() where T : LineBase
    {
        // Returns null, not an empty list, when lines_cut_info is null. Otherwise it keeps the
        // template lines that cast to T, in list order.
        if (this.lines_cut_info == null)
        {
            return null;
        }
        List<T> ts = new List<T>();
        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null)
            {
                if (lines_cut_info[i].template_line != null)
                {
                    T t = lines_cut_info[i].template_line as T;
                    if (t != null)
                    {
                        ts.Add(t);
                    }
                }
            }
        }
        return ts;
    }
    public List<T> FindLinesByIDs<T>(List<int> ids) where T : LineBase
    {
        if (lines_cut_info == null)
        {
            return null;
        }
        List<T> ts = new List<T>();
        // Output follows the order of ids. For each id, the first cut line with that cut_line_id
        // whose template line casts to T is added. Unknown ids add nothing, and a repeated id adds
        // the same line twice: ids [7, 3, 7], with both present, give [line7, line3, line7].
        for (int i = 0; i < ids.Count; i++)
        {
            int id = ids[i];
            for (int j = 0; j < lines_cut_info.Count; j++)
            {
                if (lines_cut_info[j] != null)
                {
                    if (lines_cut_info[j].template_line != null)
                    {
                        if (lines_cut_info[j].data != null)
                        {
                            if (lines_cut_info[j].data.cut_line_id == id)
                            {
                                T t = lines_cut_info[j].template_line as T;
                                if (t != null)
                                {
                                    ts.Add(t);
                                    break;
                                }
                            }
                        }
                    }
                }
            } 
        }
        return ts;
    }
    /// <summary>
    /// 查找其他模型
    /// </summary>
    /// <param name="func"></param>
    /// <returns></returns>
    public List<T> FindOtherLinesByIDs<T>(List<int> ids) where T : LineBase
    {
        // Complement of FindLinesByIDs: every line whose cut_line_id is not in ids, in
        // lines_cut_info order.
        if (this.lines_cut_info == null)
        {
            return null;
        }
        List<T> ts = new List<T>();
        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null)
            {
                if (lines_cut_info[i].template_line != null)
                {
                    if (lines_cut_info[i].data != null)
                    {
                        if (!ids.Contains(lines_cut_info[i].data.cut_line_id))
                        {
                            T t = lines_cut_info[i].template_line as T;
                            if (t != null)
                            {
                                ts.Add(t);
                            }
                        } 
                    } 
                }
            }
        }
        return ts;
    }
    /// <summary>
    /// 根据区域查找线条
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="gs"></param>
    /// <returns></returns>
    public List<T> FindLinesByCustomAreaInfo<T>(List<CustomCutLineAreaInfo> gs) where T : LineBase
    {
        // Unlike the other finders, this returns an empty list for null input. Lines shared by
        // several areas appear once, in first-seen order.
        List<T> ts = new List<T>();
        if (gs == null)
        {
            return ts;
        }
        for (int i = 0; i < gs.Count; i++)
        {
            CustomCutLineAreaInfo g = gs[i];
            if (g != null)
            {
                List<T> ts2 = g.FindLines<T>();
                if (ts2 != null)
                {
                    for (int j = 0; j < ts2.Count; j++)
                    {
                        if (ts2[j] != null
                            && !ts.Contains(ts2[j]))
                        {
                            ts.Add(ts2[j]);
                        }
                    }
                }
            }
        }
        return ts;
    }
    /// <summary>
    /// Returns the data of the first cut line whose template_line is item by reference, or null
    /// when none matches.
    /// </summary>
    public Data.House.Client.CPlaneCustomCutLine FindCCutLineByLineBase(LineOpen item)
    {
        if (lines_cut_info == null)
        {
            return null;
        }
        for (int i = 0; i < lines_cut_info.Count; i++)
        {
            if (lines_cut_info[i] != null)
            {
                if (lines_cut_info[i].template_line == item)
                {
                    return lines_cut_info[i].data;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 查找某个点最后面的区域
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public CustomAreaInfo FindLastBelongCutArea(Vector2 c, CustomAreaInfo rect_cut = null)
    {
        // Descends the belong tree. It looks for a cut area whose belong_area is rect_cut and
        // whose outline contains c (tolerance 1f), recurses with that area as the new rect_cut,
        // and returns the deepest area found.
        if (zdys_cut_info != null)
        {
            for (int i = 0; i < zdys_cut_info.Count; i++)
            {
                if (zdys_cut_info[i] != null)
                {
                    // With rect_cut null, every area qualifies at the first level, not only
                    // top-level ones, so the first area in list order that contains c starts the
                    // descent. For example, if A contains child B and B contains c, and A comes
                    // first, A is chosen, then B (whose belong_area is A), and B is returned.
                    if (rect_cut == null || zdys_cut_info[i].belong_area == rect_cut)
                    {
                        if (GeometryHelper.CheckInPolygon(zdys_cut_info[i].template_outs, c, 1f))
                        {
                            return FindLastBelongCutArea(c, zdys_cut_info[i]);
                        }
                    }
                }
            }
        }
        // Null when no area at the first level contains c.
        return rect_cut; 
    }
    /// <summary>
    /// Joins pairs of cut lines with line.type 1 that meet end to end in one straight run, at a
    /// point where exactly two lines meet. It then calls itself again until a round joins nothing.
    /// xg_areas and xg_lines collect, without duplicates, the surviving lines and the areas on
    /// their sides.
    /// </summary>
    void UnionLine(ref List<CustomCutLineAreaInfo> xg_areas
        , ref List<CustomCutLineInfo> xg_lines)
    {
        if (this.lines_cut_info == null)
        {
            return;
        }
        //线段
        List<CustomCutLineInfo> lines = this.lines_cut_info;
        //查找模型中的相同段落
        List<List<CustomCutLineInfo>> group = new List<List<CustomCutLineInfo>>();
        // Keys are found with a linear scan using DPoint2.CheckEqual rather than by dictionary
        // lookup, so endpoints that CheckEqual treats as equal share one entry. Each list in map
        // is the same object as its entry in group.
        Dictionary<DPoint2, List<CustomCutLineInfo>> map = new Dictionary<DPoint2, List<CustomCutLineInfo>>();
        for (int i = 0; i < lines.Count; i++)
        {
            CustomCutLineInfo item = lines[i];
            if (item != null)
            {
                Data.House.Client.CPlaneCustomCutLine ccline = item.data;
                if (ccline != null)
                {
                    if (ccline.line != null)
                    {
                        // Only infos whose data line is still in data.ls take part.
                        if (data.ls.Contains(ccline))
                        {
                            if (ccline.line.start != null)
                            {
                                DPoint2 key = null;
                                foreach (KeyValuePair<DPoint2, List<CustomCutLineInfo>> item2 in map)
                                {
                                    if (DPoint2.CheckEqual(item2.Key, ccline.line.start))
                                    {
                                        key = item2.Key;
                                        break;
                                    }
                                }
                                if (key != null)
                                {
                                    map[key].Add(item);
                                }
                                else
                                {
                                    //新key
                                    List<CustomCutLineInfo> new_list = new List<CustomCutLineInfo>() { item };
                                    group.Add(new_list);
                                    map.Add(ccline.line.start, new_list);
                                }
                            }
                            if (ccline.line.end != null)
                            {
                                DPoint2 key = null;
                                foreach (KeyValuePair<DPoint2, List<CustomCutLineInfo>> item2 in map)
                                {
                                    if (DPoint2.CheckEqual(item2.Key, ccline.line.end))
                                    {
                                        key = item2.Key;
                                        break;
                                    }
                                }
                                if (key != null)
                                {
                                    map[key].Add(item);
                                }
                                else
                                {
                                    //新key
                                    List<CustomCutLineInfo> new_list = new List<CustomCutLineInfo>() { item };
                                    group.Add(new_list);
                                    map.Add(ccline.line.end, new_list);
                                }
                            }
                        } 
                    }
                }
            }

        }
        // b records whether any join happened this round and drives the recursion at the end.
        bool b = false;
        foreach (KeyValuePair<DPoint2, List<CustomCutLineInfo>> item in map)
        {
            if (item.Value != null)
            {
                // Only endpoints shared by exactly two lines qualify; a point where three lines
                // meet is left alone.
                if (item.Value.Count == 2)
                {
                    CustomCutLineInfo oldinfo = item.Value[0];
                    CustomCutLineInfo newinfo = item.Value[1];
                    if (oldinfo != null && newinfo != null)
                    {
                        Data.House.Client.CPlaneCustomCutLine oldcline = oldinfo.data;
                        Data.House.Client.CPlaneCustomCutLine newcline = newinfo.data;
                        if (oldcline != null && oldcline.line != null
                        && oldcline.line.start != null && oldcline.line.end != null
                        && newcline != null && newcline.line != null && newcline.line.start != null && newcline.line.end != null
                        && oldcline != newcline
                        && oldcline.line.type == 1 && newcline.line.type == 1)
                        {
                            bool b_sccess = false;
                            // Four cases cover which ends coincide. In each, the shared point must
                            // lie on the segment between the two far ends (tolerance 1), which
                            // holds only when the lines continue each other. The first line's
                            // shared end then moves to the second line's far end, the second
                            // line's ID is removed from data's areas, and Delete is called on its
                            // data. Example: A (0,0)-(10,0) and B (10,0)-(25,0) share (10,0),
                            // which lies on (0,0)-(25,0), so A becomes (0,0)-(25,0).
                            if (DPoint2.CheckEqual(oldcline.line.start, newcline.line.start))
                            {
                                // continue skips to the next map entry when the two lines bend at
                                // the shared point.
                                if (!GeometryHelper.CheckAtSegment(oldcline.line.end.ToVector2(), newcline.line.end.ToVector2(), oldcline.line.start.ToVector2(), 1))
                                {
                                    continue;
                                }
                                oldcline.line.start = newcline.line.end;
                                RemoveDataCustomLineByID(newcline.cut_line_id);
                                this.Delete(newcline);
                                b = true;

                                b_sccess = true;
                            }
                            else if (DPoint2.CheckEqual(oldcline.line.start, newcline.line.end))
                            {
                                if (!GeometryHelper.CheckAtSegment(oldcline.line.end.ToVector2(), newcline.line.start.ToVector2(), oldcline.line.start.ToVector2(), 1))
                                {
                                    continue;
                                }
                                oldcline.line.start = newcline.line.start;
                                RemoveDataCustomLineByID(newcline.cut_line_id);
                                this.Delete(newcline);
                                b = true;
                                b_sccess = true;
                            }
                            else if (DPoint2.CheckEqual(oldcline.line.end, newcline.line.start))
                            {
                                if (!GeometryHelper.CheckAtSegment(oldcline.line.start.ToVector2(), newcline.line.end.ToVector2(), oldcline.line.end.ToVector2(), 1))
                                {
                                    continue;
                                }
                                oldcline.line.end = newcline.line.end;
                                RemoveDataCustomLineByID(newcline.cut_line_id);
                                this.Delete(newcline);
                                b = true;
                                b_sccess = true;
                            }
                            else if (DPoint2.CheckEqual(oldcline.line.end, newcline.line.end))
                            {
                                if (!GeometryHelper.CheckAtSegment(oldcline.line.start.ToVector2(), newcline.line.start.ToVector2(), oldcline.line.end.ToVector2(), 1))
                                {
                                    continue;
                                }
                                oldcline.line.end = newcline.line.start;
                                RemoveDataCustomLineByID(newcline.cut_line_id);
                                this.Delete(newcline);
                                b = true;
                                b_sccess = true;
                            }
                            if (b_sccess)
                            {
                                //xg_areas
                                if (oldinfo.left != null)
                                {
                                    if (!xg_areas.Contains(oldinfo.left))
                                    {
                                        xg_areas.Add(oldinfo.left);
                                    } 
                                }
                                if (oldinfo.right != null)
                                {
                                    if (!xg_areas.Contains(oldinfo.right))
                                    {
                                        xg_areas.Add(oldinfo.right);
                                    }
                                }
                                if (oldinfo != null)
                                {
                                    if (!xg_lines.Contains(oldinfo))
                                    {
                                        xg_lines.Add(oldinfo);
                                    }
                                }
                                // Replacing newinfo with oldinfo in every group list also updates
                                // map, since both hold the same lists. The far endpoint of the
                                // removed line then points to the extended line for the rest of
                                // this round.
                                for (int g = 0; g < group.Count; g++)
                                {
                                    for (int k = 0; k < group[g].Count; k++)
                                    {
                                        if (group[g][k] == newinfo)
                                        {
                                            group[g][k] = oldinfo;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Another round rebuilds map from the changed data.
        if (b)
        {
            //线段相似
            this.UnionLine(ref xg_areas, ref xg_lines);
        }
    }
    /// <summary>
    /// Returns with no change when lines_cut_info is null or ls is empty.
    /// </summary>
    public void DeleteLine(List<CustomCutLineInfo> ls)
    {
        if (this.lines_cut_info == null)
        {
            return;
        }
        if (ls == null || ls.Count == 0)
        {
            return;
        }
        //删除线
        List<int> ids = new List<int>();
        List<CustomCutLineAreaInfo> ls_diff_area = new List<CustomCutLineAreaInfo>();
        for (int i = 0; i < ls.Count; i++)
        {
            CustomCutLineInfo line = ls[i];
            if (line != null)
            {
                if (line.data != null)
                {
                    ids.Add(line.data.cut_line_id);
                    // A line with areas on both sides makes both areas merge candidates. A line
                    // with one side calls Delete on the line info and on that area info. A line
                    // with neither side only contributes its ID.
                    if (line.left != null && line.right != null)
                    {
                        if (!ls_diff_area.Contains(line.left))
                        {
                            ls_diff_area.Add(line.left);
                        }
                        if (!ls_diff_area.Contains(line.right))
                        {
                            ls_diff_area.Add(line.right);
                        }
                    }
                    else if (line.left != null)
                    {
                        line.Delete();
                        line.left.Delete();
                    }
                    else if (line.right != null)
                    {
                        line.Delete();
                        line.right.Delete();
                    }
                }
            }
        }
        // With fewer than two candidate areas, CheckRemoveRedundantArea and DeleteNotUseCutLine
        // run on data, UnionLine joins lines, and the plane is rebuilt. Otherwise UnionArea merges
        // the candidates, with adjacency limited to the IDs of the deleted lines. For example,
        // deleting the single line between areas P and Q gives candidates P and Q and calls
        // UnionArea([P, Q], [that id]).
        if (ls_diff_area.Count < 2)
        {
            this.CheckRemoveRedundantArea();
            this.DeleteNotUseCutLine();

            List<CustomCutLineAreaInfo> temp_areas = new List<CustomCutLineAreaInfo>();
            List<CustomCutLineInfo> temp_cuts = new List<CustomCutLineInfo>();
            this.UnionLine(ref temp_areas, ref temp_cuts);
            this.NotiInitTrue();
            Init();
        }
        else
        {
            UnionArea(ls_diff_area, ids);
        }
    }
    /// <summary>
    /// 移除某个区域
    /// </summary>
    /// <param name="areainfo"></param>
    void RemvoeInfo(CustomCutLineAreaInfo areainfo)
    {
        // Removes only the info from zdys_cut_info; the data entry is removed separately by the
        // caller.
        if (areainfo == null)
        {
            return;
        }
        if (zdys_cut_info == null)
        {
            return;
        }
        if (!zdys_cut_info.Contains(areainfo))
        {
            return;
        }
        zdys_cut_info.Remove(areainfo);
    }
    /// <summary>
    /// Partitions the given areas into connected groups and drops groups of one. For each remaining
    /// group, BLL.Close.GetCustomOutAreaList is asked for the outer loop of all the group's lines.
    /// Only when exactly one loop comes back, the first area takes that loop's cut line IDs through
    /// ChangeLinesByIDs, and every other area is removed from data.customs, from zdys_cut_info and
    /// from data. A group giving several loops is left as it is.
    /// </summary>
    public void UnionArea(List<CustomCutLineAreaInfo> xgzdys, List<int> fanweis_inds = null)
    {
        //互相挨着的几组
        List<List<CustomCutLineAreaInfo>> arealist_groups = GetUnionAreaGroups(xgzdys, fanweis_inds);
        // The i-- after RemoveAt keeps the element that shifts down from being skipped.
        for (int i = 0; i < arealist_groups.Count; i++)
        {
            if (arealist_groups[i].Count <= 1)
            {
                arealist_groups.RemoveAt(i);
                i--;
            }
        }
        // With no group to merge, it returns before the cleanup and Init below, leaving the plane
        // untouched.
        if (arealist_groups.Count == 0)
        {
            return;
        }
        for (int areagroup_count = 0; areagroup_count < arealist_groups.Count; areagroup_count++)
        {
            //每组模型
            List<CustomCutLineAreaInfo> area_group = arealist_groups[areagroup_count];
            CustomCutLineAreaInfo area = area_group[0];
            if (area != null)
            {
                //该区域的线段
                List<LineOpen> lines_of_area = this.FindLinesByCustomAreaInfo<LineOpen>(area_group);
                List<List<LineOpen>> lines_groups = BLL.Close.GetCustomOutAreaList(lines_of_area);
                if (lines_groups.Count == 1)
                {
                    List<LineOpen> io_outs = lines_groups[0];
                    List<int> cutline_ids = new List<int>();

                    // Each outer loop line is mapped back to its data line by reference, and each
                    // cut_line_id is kept once.
                    for (int out_count = 0; out_count < io_outs.Count; out_count++)
                    {
                        LineOpen out_item = io_outs[out_count];
                        if (out_item != null)
                        {
                            //cut_line_id
                            Data.House.Client.CPlaneCustomCutLine ccutline = this.FindCCutLineByLineBase(out_item);
                            if (ccutline != null)
                            {
                                if (!cutline_ids.Contains(ccutline.cut_line_id))
                                {
                                    cutline_ids.Add(ccutline.cut_line_id);
                                }
                            }
                        }
                    }
                    //删掉area_rsults-area_rsult[0]
                    for (int areas_inin_count = 1; areas_inin_count < area_group.Count; areas_inin_count++)
                    {
                        // Areas after the first in the group are removed; the first one survives
                        // and receives the collected outline IDs.
                        CustomCutLineAreaInfo area_item_inner = area_group[areas_inin_count];
                        if (area_item_inner != null)
                        {
                            if (area_item_inner.data != null)
                            {
                                Data.House.Client.CPlaneCustomCutArea cutarea = area_item_inner.data;
                                if (cutarea != null)
                                {
                                    this.data.customs.Remove(cutarea);
                                    this.RemvoeInfo(area_item_inner);
                                    this.Delete(cutarea);
                                }
                            }
                        }
                    }
                    //修改line线段范围
                    area.ChangeLinesByIDs(cutline_ids);
                }
            }
        }
        //检查是否有重线
        this.CheckRemoveRedundantArea();
        // Cleanup and rebuild run once, after all groups: redundant areas and unused cut lines go,
        // UnionLine joins lines that now continue each other, and Init rebuilds every info.
        this.DeleteNotUseCutLine();
        //自动组合一下  
        List<CustomCutLineAreaInfo> temp_areas = new List<CustomCutLineAreaInfo>();
        List<CustomCutLineInfo> temp_cuts = new List<CustomCutLineInfo>();
        this.UnionLine(ref temp_areas, ref temp_cuts);
        this.NotiInitTrue();
        Init();
    }
    /// <summary>
    /// 获得组合的信息
    /// </summary>
    /// <param name="temp"></param>
    /// <returns></returns>
    public static List<List<CustomCutLineAreaInfo>> GetUnionAreaGroups(List<CustomCutLineAreaInfo> temp, List<int> fanweis_inds = null)
    {
        List<CustomCutLineAreaInfo> infos = new List<CustomCutLineAreaInfo>();
        // Works on a copy, so the caller's list keeps its members and order. Each pass takes the
        // next non-null area as a seed and grows its group by moving in every remaining area
        // adjacent to any member.
        infos.AddRange(temp);
        //划块
        List<List<CustomCutLineAreaInfo>> arealist_groups = new List<List<CustomCutLineAreaInfo>>();

        //互相组合
        for (int x = 0; x < infos.Count; x++)
        {
            CustomCutLineAreaInfo info_outter = infos[x];
            if (info_outter != null)
            {
                //线段相连接
                List<CustomCutLineAreaInfo> new_area_line = new List<CustomCutLineAreaInfo>() { info_outter };
                // The seed is removed from the working list, so the x-- at the end lets the next
                // item, now shifted into slot x, become the next seed. A null entry is neither
                // removed nor grouped; x simply passes it.
                infos.RemoveAt(x);
                for (int y = 0; y < infos.Count; y++)
                {
                    //相应的模块
                    CustomCutLineAreaInfo info_inner = infos[y];
                    if (info_inner != null)
                    {
                        //任意邻接
                        bool b_are_adjacent = false;
                        for (int z = 0; z < new_area_line.Count; z++)
                        {
                            CustomCutLineAreaInfo info = new_area_line[z];
                            if (info != null)
                            {
                                if (CheckCustomAreaAdjacent(info, info_inner, fanweis_inds))
                                {
                                    b_are_adjacent = true;
                                    break;
                                }
                            }
                        }
                        if (b_are_adjacent)                     
                        {
                            //相应模型相加
                            new_area_line.Add(info_inner);
                            infos.RemoveAt(y);
                            // y = -1 restarts the scan after each addition, because the new member
                            // may be adjacent to areas already passed over. Example: with order A,
                            // C, B, where A touches B and B touches C, C is passed, B joins, and
                            // the restart then finds C through B, giving the single group A, B, C.
                            y = -1;
                        }
                    }
                }
                //加
                arealist_groups.Add(new_area_line);
                x--;
            }
        }
        return arealist_groups;
    }
    /// <summary>
    /// 是否有挨着
    /// </summary>
    /// <param name="zdy1"></param>
    /// <param name="zdy2"></param>
    /// <returns></returns>
    static bool CheckCustomAreaAdjacent(CustomCutLineAreaInfo zdy1, CustomCutLineAreaInfo zdy2, List<int> fanweis_inds = null)
    {
        // Two areas count as adjacent when their line ID lists share an ID (restricted to
        // fanweis_inds when given) or when GeometryHelper.CheckInPolygon with tolerance 1f holds
        // for their outlines in either order. Null areas or null data are never adjacent.
        if (zdy1 == null || zdy1.data == null)
        {
            return false;
        }
        if (zdy2 == null || zdy2.data == null)
        {
            return false;
        }
        Data.House.Client.CPlaneCustomCutArea cutareap1 = zdy1.data;
        if (cutareap1 == null)
        {
            return false;
        }
        Data.House.Client.CPlaneCustomCutArea cutareap2 = zdy2.data;
        if (cutareap2 == null)
        {
            return false;
        }
        List<int> ids1 = cutareap1.FindLineIDs();
        List<int> ids2 = cutareap2.FindLineIDs();
        bool b = CheckCustomAreaAdjacentByIDS(ids1, ids2, fanweis_inds);
        if (b)
        {
            return true;
        }
        // The outline test is reached only when the ID test fails, and only with both outlines
        // non-null; otherwise b keeps the ID result, false.
        if (zdy1.template_outs != null && zdy2.template_outs != null)
        {
            b = GeometryHelper.CheckInPolygon(zdy1.template_outs, zdy2.template_outs, 1f)
                || GeometryHelper.CheckInPolygon(zdy2.template_outs, zdy1.template_outs, 1f);
        }
        return b;
    }
    static bool CheckCustomAreaAdjacentByIDS(List<int> ids1, List<int> ids2, List<int> fanweis_inds = null)
    {
        for (int i = 0; i < ids1.Count; i++)
        {
            if (ids2.Contains(ids1[i]))
            {
                // A shared ID counts only if fanweis_inds is null or contains it. Example: with
                // ids1 [1, 2, 3], ids2 [3, 4] and fanweis_inds [4], the only shared ID, 3, is not
                // in fanweis_inds, so the result is false. With fanweis_inds null, it is true.
                if (fanweis_inds == null || (fanweis_inds != null && fanweis_inds.Contains(ids1[i])))
                {
                    return true;
                }
            }
        }
        for (int i = 0; i < ids2.Count; i++)
        {
            if (ids1.Contains(ids2[i]))
            {
                if (fanweis_inds == null || (fanweis_inds != null && fanweis_inds.Contains(ids2[i])))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 删除区域（合并）
    /// </summary>
    /// <param name="xgzdys"></param>
    public bool DeleteArea(List<CustomCutLineAreaInfo> cuts)
    {
        // Picks which outline lines of the selected areas to delete and hands them to DeleteLine.
        // Returns false, changing nothing, when no line qualifies.
        if (cuts == null || cuts.Count == 0)
        {
            return false;
        }
        //只有一条线段基本都是该区域，线段只有一条
        List<CustomCutLineInfo> lines = new List<CustomCutLineInfo>();
        //在选中区域中的线段
        List<CustomCutLineInfo> lines2 = new List<CustomCutLineInfo>();
        //线段两面都在区域中
        List<CustomCutLineInfo> lines3 = new List<CustomCutLineInfo>();
        //求线段
        for (int i = 0; i < cuts.Count; i++)
        {
            if (cuts[i] != null)
            {
                if (cuts[i].outlines != null)
                {
                    for (int j = 0; j < cuts[i].outlines.Count; j++)
                    {
                        CustomCutLineInfo line = cuts[i].outlines[j];
                        if (line != null)
                        {
                            // Lines are sorted into three kinds: CheckSingeLine lines, lines with
                            // both sides in the selection, and all others. A line bounding two
                            // selected areas is seen from each and can be added twice.
                            if (line.CheckSingeLine())
                            {
                                lines.Add(line);
                            }
                            else if (cuts.Contains(line.left) && cuts.Contains(line.right))
                            {
                                lines3.Add(line);
                            }
                            else
                            {
                                lines2.Add(line);
                            }
                        }
                    }
                }
            }
        }
        List<CustomCutLineInfo> ls = new List<CustomCutLineInfo>();
        // Priority: if any CheckSingeLine line exists, those plus the inner lines are deleted;
        // otherwise only the inner lines; otherwise the remaining outline lines.
        if (lines.Count != 0)
        {
            ls.AddRange(lines);
            ls.AddRange(lines3);
        }
        else if (lines3.Count != 0)
        {
            ls = lines3;
        }
        else
        {
            ls = lines2;
        }
        if (ls.Count == 0)
        {
            return false;
        }
        DeleteLine(ls);
        return true;
    }

    /// <summary>
    /// Sets all_min and all_max to the x range of all outlines, then bubble-sorts temp in place by
    /// each area's center x, (min x + max x) / 2. For example, centers 450, 150, 750 end in the
    /// order 150, 450, 750. A null entry is never swapped, so areas do not move past it. Non-null
    /// areas must have non-null template_outs, because AddRange rejects null.
    /// </summary>
    static void SortX(List<CustomCutLineAreaInfo> temp,
        ref float all_min, ref float all_max)
    {
        List<Vector2> v2s1 = new List<Vector2>();
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] != null)
            {
                v2s1.AddRange(temp[i].template_outs);
            }
        }
        all_min = GeometryHelper.GetMinX(v2s1);
        all_max = GeometryHelper.GetMaxX(v2s1);
        // A duplicated area gets one map entry and shares its center.
        Dictionary<CustomCutLineAreaInfo, float> map = new Dictionary<CustomCutLineAreaInfo, float>();
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] != null)
            {
                if (!map.ContainsKey(temp[i]))
                {
                    float l = GeometryHelper.GetMinX(temp[i].template_outs);
                    float r = GeometryHelper.GetMaxX(temp[i].template_outs);
                    map.Add(temp[i], (l + r) * 0.5f);
                } 
            }
        }
        for (int i = 0; i < temp.Count - 1; i++)
        {
            for (int j = 0; j < temp.Count - 1 - i; j++)
            {
                if (temp[j] != null && temp[j + 1] != null)
                {
                    if (map.ContainsKey(temp[j]) && map.ContainsKey(temp[j + 1]))
                    {
                        float d = map[temp[j]];
                        if (map[temp[j + 1]] < d)
                        {
                            CustomCutLineAreaInfo info = temp[j + 1];
                            temp[j + 1] = temp[j];
                            temp[j] = info;
                        } 
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same as SortX on the y axis, with centers (min y + max y) / 2.
    /// </summary>
    static void SortY(List<CustomCutLineAreaInfo> temp,
        ref float all_min, ref float all_max)
    {
        List<Vector2> v2s1 = new List<Vector2>();
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] != null)
            {
                v2s1.AddRange(temp[i].template_outs);
            }
        }
        all_min = GeometryHelper.GetMinY(v2s1);
        all_max = GeometryHelper.GetMaxY(v2s1);
        Dictionary<CustomCutLineAreaInfo, float> map = new Dictionary<CustomCutLineAreaInfo, float>();
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] != null)
            {
                if (!map.ContainsKey(temp[i]))
                {
                    float l = GeometryHelper.GetMinY(temp[i].template_outs);
                    float r = GeometryHelper.GetMaxY(temp[i].template_outs);
                    map.Add(temp[i], (l + r) * 0.5f);
                }
            }
        }
        for (int i = 0; i < temp.Count - 1; i++)
        {
            for (int j = 0; j < temp.Count - 1 - i; j++)
            {
                if (temp[j] != null && temp[j + 1] != null)
                {
                    if (map.ContainsKey(temp[j]) && map.ContainsKey(temp[j + 1]))
                    {
                        float d = map[temp[j]];
                        if (map[temp[j + 1]] < d)
                        {
                            CustomCutLineAreaInfo info = temp[j + 1];
                            temp[j + 1] = temp[j];
                            temp[j] = info;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Resizes two or more connected areas so they share the group's x range in equal slots,
    /// keeping the y range of the first given area. Copies of each area's lines are stretched into
    /// their slots. The original areas are then merged into one, and the stretched copies are
    /// applied back onto the merged area.
    /// </summary>
    public void JunFenAreaSP(List<CustomCutLineAreaInfo> xgzdys)
    {
        if (this.data == null)
        {
            return;
        }
        if (xgzdys == null || xgzdys.Count < 2)
        {
            return;
        }
        if (xgzdys[0] == null || xgzdys[0].template_outs == null)
        {
            return;
        }
        // tempy1 and tempy2 come from xgzdys[0] before sorting, so the caller's first area sets
        // the height of every slot.
        float tempy1 = GeometryHelper.GetMinY(xgzdys[0].template_outs);
        float tempy2 = GeometryHelper.GetMaxY(xgzdys[0].template_outs);
        //先组合
        List<CustomCutLineAreaInfo> temp = new List<CustomCutLineAreaInfo>();
        temp.AddRange(xgzdys);
        if (!CheckHaveOneGroups(temp))
        {
            return;
        }
        //排序
        float minx = 0;
        float maxx = 0;
        SortX(temp, ref minx, ref maxx);
        // The slot width divides the full x range by the area count. For example, minx 0, maxx 900
        // and three areas give a span of 300, so sorted area i gets x from 300i to 300i + 300.
        float span = (maxx - minx) / temp.Count;//

        Dictionary<Data.House.Client.CPlaneCustomCutArea, List<Data.House.Client.CPlaneCustomCutLine>> lines_map =
            new Dictionary<Data.House.Client.CPlaneCustomCutArea, List<Data.House.Client.CPlaneCustomCutLine>>();
        //线段
        List<Data.House.Client.CPlaneCustomCutLine> ccutlines = new List<Data.House.Client.CPlaneCustomCutLine>();
        //复制线
        List<Data.House.Client.CPlaneCustomCutLine> newlines = new List<Data.House.Client.CPlaneCustomCutLine>();
        //CustomCutLineAreaInfo=>Data.House.Client.CPlaneCustomCutArea
        List<Data.House.Client.CPlaneCustomCutArea> sp_cutareas = new List<Data.House.Client.CPlaneCustomCutArea>();
        //找线段
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] != null)
            {
                if (temp[i].data != null)
                {
                    Data.House.Client.CPlaneCustomCutArea cutarea = temp[i].data;
                    if (cutarea != null)
                    {
                        sp_cutareas.Add(cutarea);
                        //线段id
                        List<int> ids = cutarea.FindLineIDs();
                        //查出线段
                        List<Data.House.Client.CPlaneCustomCutLine> newlist = this.data.FindLinesByIDs(ids);
                        // A line already taken by an earlier area is dropped, so a line shared by
                        // two areas is copied only once, under the first area in sorted order.
                        for (int x = 0; x < newlist.Count; x++)
                        {
                            if (newlist[x] == null || ccutlines.Contains(newlist[x]))
                            {
                                newlist.RemoveAt(x);
                                x--;
                            }
                        }
                        ccutlines.AddRange(newlist);

                        //复制线段
                        List<Data.House.Client.CPlaneCustomCutLine> newlist2 = Tool.Copy.CopyData(newlist);
                        newlines.AddRange(newlist2);
                        lines_map.Add(cutarea, newlist2);
                    }
                }
            }
        }
        //缩放线段
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] != null)
            {
                if (temp[i].data != null)
                {
                    Data.House.Client.CPlaneCustomCutArea cutarea = temp[i].data;
                    if (cutarea != null)
                    {
                        if (lines_map.ContainsKey(cutarea))
                        {
                            List<Data.House.Client.CPlaneCustomCutLine> lines = lines_map[cutarea];

                            List<UnityEngine.Vector2> v2s1 = temp[i].template_outs;

                            // AdaptSize maps the copied lines from the area's current outline,
                            // v2s1, onto its slot rectangle, v2s2.
                            float pminx = minx + i * span;
                            float pmaxx = pminx + span;
                            List<UnityEngine.Vector2> v2s2 = new List<UnityEngine.Vector2>() {
                    new UnityEngine.Vector2(pminx,tempy1),
                    new UnityEngine.Vector2(pminx,tempy2),
                    new UnityEngine.Vector2(pmaxx,tempy2),
                    new UnityEngine.Vector2(pmaxx,tempy1)};

                            CustomCombination.Data.AdaptSize(lines, v2s2, v2s1);
                        }
                    }
                }
            }
        }
        // newplane holds only the stretched line copies and copies of the areas; it is applied
        // over the rectangle vv, which covers the whole group.
        CPlane newplane = new CPlane();
        newplane.ls = newlines;
        // The UnionArea call below deletes every area of the group except the first sorted one and
        // rebuilds the infos, which is why the copies and template outlines are read before it.
        // When the first sorted area and its data are non-null, sp_cutareas[0] is the kept area's
        // data, so Apply writes onto the surviving area.
        newplane.customs = Tool.Copy.CopyData(sp_cutareas);
        List<Vector2> vv = new List<Vector2>() {
                    new UnityEngine.Vector2(minx,tempy1),
                    new UnityEngine.Vector2(minx,tempy2),
                    new UnityEngine.Vector2(maxx,tempy2),
                    new UnityEngine.Vector2(maxx,tempy1)};
        //布线组合
        UnionArea(temp);
        //线段组合
        CustomCombination.Data.Apply(this.data, sp_cutareas[0], newplane, vv, vv, false, null, null, null, null);
        // A rebuild follows Apply. UnionLine then joins lines that now continue each other, and a
        // second rebuild picks up that change.
        this.NotiInitTrue();
        Init();

        List<CustomCutLineAreaInfo> temp2 = new List<CustomCutLineAreaInfo>();
        List<CustomCutLineInfo> temp1 = new List<CustomCutLineInfo>();
        //组合
        this.UnionLine(ref temp2, ref temp1);
        this.NotiInitTrue();
        Init();
    }
    /// <summary>
    /// Same steps as JunFenAreaSP with the axes swapped: areas are sorted by center y and given
    /// equal y slots, while every slot keeps the x range of the first given area.
    /// </summary>
    public void JunFenAreaCZ(List<CustomCutLineAreaInfo> xgzdys)
    {
        if (this.data == null)
        {
            return;
        }
        if (xgzdys == null || xgzdys.Count < 2)
        {
            return;
        }
        if (xgzdys[0] == null || xgzdys[0].template_outs == null)
        {
            return;
        }
        float tempx1 = GeometryHelper.GetMinX(xgzdys[0].template_outs);
        float tempx2 = GeometryHelper.GetMaxX(xgzdys[0].template_outs);
        //先组合
        List<CustomCutLineAreaInfo> temp = new List<CustomCutLineAreaInfo>();
        temp.AddRange(xgzdys);
        if (!CheckHaveOneGroups(temp))
        {
            return;
        }
        //排序
        float miny = 0;
        float maxy = 0;
        SortY(temp, ref miny, ref maxy);
        // For example, miny 0, maxy 600 and two areas give a span of 300, so sorted area 0 gets y
        // 0 to 300 and area 1 gets y 300 to 600.
        float span = (maxy - miny) / temp.Count;//

        Dictionary<Data.House.Client.CPlaneCustomCutArea, List<Data.House.Client.CPlaneCustomCutLine>> lines_map =
            new Dictionary<Data.House.Client.CPlaneCustomCutArea, List<Data.House.Client.CPlaneCustomCutLine>>();
        //线段
        List<Data.House.Client.CPlaneCustomCutLine> ccutlines = new List<Data.House.Client.CPlaneCustomCutLine>();
        //复制线
        List<Data.House.Client.CPlaneCustomCutLine> newlines = new List<Data.House.Client.CPlaneCustomCutLine>();
        //CustomCutLineAreaInfo=>Data.House.Client.CPlaneCustomCutArea
        List<Data.House.Client.CPlaneCustomCutArea> sp_cutareas = new List<Data.House.Client.CPlaneCustomCutArea>();
        //找线段
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] != null)
            {
                if (temp[i].data != null)
                {
                    Data.House.Client.CPlaneCustomCutArea cutarea = temp[i].data;
                    if (cutarea != null)
                    {
                        sp_cutareas.Add(cutarea);
                        //线段id
                        List<int> ids = cutarea.FindLineIDs();
                        //查出线段
                        List<Data.House.Client.CPlaneCustomCutLine> newlist = this.data.FindLinesByIDs(ids);
                        for (int x = 0; x < newlist.Count; x++)
                        {
                            if (newlist[x] == null || ccutlines.Contains(newlist[x]))
                            {
                                newlist.RemoveAt(x);
                                x--;
                            }
                        }
                        ccutlines.AddRange(newlist);
                        //复制线段
                        List<Data.House.Client.CPlaneCustomCutLine> newlist2 = Tool.Copy.CopyData(newlist);
                        newlines.AddRange(newlist2);
                        lines_map.Add(cutarea, newlist2);
                    }
                }
            }
        }
        //缩放线段
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] != null)
            {
                if (temp[i].data != null)
                {
                    Data.House.Client.CPlaneCustomCutArea cutarea = temp[i].data;
                    if (cutarea != null)
                    {
                        if (lines_map.ContainsKey(cutarea))
                        {
                            List<Data.House.Client.CPlaneCustomCutLine> lines = lines_map[cutarea];

                            List<UnityEngine.Vector2> v2s1 = temp[i].template_outs;

                            float pminy = miny + i * span;
                            float pmaxy = pminy + span;
                            List<UnityEngine.Vector2> v2s2 = new List<UnityEngine.Vector2>() {
                    new UnityEngine.Vector2(tempx1,pminy),
                    new UnityEngine.Vector2(tempx1,pmaxy),
                    new UnityEngine.Vector2(tempx2,pmaxy),
                    new UnityEngine.Vector2(tempx2,pminy)};

                            CustomCombination.Data.AdaptSize(lines, v2s2, v2s1);
                        }
                    }
                }
            }
        }
        CPlane newplane = new CPlane();
        newplane.ls = newlines;
        newplane.customs = Tool.Copy.CopyData(sp_cutareas);
        List<Vector2> vv = new List<Vector2>() {
                    new UnityEngine.Vector2(tempx1,miny),
                    new UnityEngine.Vector2(tempx1,maxy),
                    new UnityEngine.Vector2(tempx2,maxy),
                    new UnityEngine.Vector2(tempx2,miny)};


        // UnionArea runs after the copies and outlines are read and before Apply writes the
        // stretched lines onto the kept area.
        UnionArea(temp);

        CustomCombination.Data.Apply(this.data, sp_cutareas[0], newplane, vv, vv, false, null, null, null, null);

        this.NotiInitTrue();
        Init();

        List<CustomCutLineAreaInfo> temp2 = new List<CustomCutLineAreaInfo>();
        List<CustomCutLineInfo> temp1 = new List<CustomCutLineInfo>();
        //组合
        this.UnionLine(ref temp2, ref temp1);
        this.NotiInitTrue();
        Init();
    }


    /// <summary>
    /// target，old_v,dv
    /// </summary>
    /// <param name="target"></param>
    void Move(List<CustomCutLineInfo> target, int old_v, int dv, bool b_state_left_right)
    {
        // Shifts the given edge lines from coordinate old_v by dv, along x when b_state_left_right
        // is true and along y otherwise, and rebuilds the areas on both sides. Lines crossed at
        // the new edge position are split first. Each moved line is linked to its old position by
        // two connector lines, and the regions these lines close become new data areas. Example
        // from ChangeWidth: edges at x 600 with dv 200 move to x 800.
        if (target == null || target.Count == 0)
        {
            return;
        }
        // area_2_lines lists each cut area's outline lines, and line_2_cline maps each such line
        // to its data line. Both are updated as lines are split, so later steps find the pieces.
        Dictionary<CustomCutLineAreaInfo, List<LineOpen>> area_2_lines = new Dictionary<CustomCutLineAreaInfo, List<LineOpen>>();
        Dictionary<LineOpen, Data.House.Client.CPlaneCustomCutLine> line_2_cline = new Dictionary<LineOpen, Data.House.Client.CPlaneCustomCutLine>();
        //计算出该区域需要修改的许许多多的线段
        for (int i = 0; i < this.zdys_cut_info.Count; i++)
        {
            CustomCutLineAreaInfo info = zdys_cut_info[i];
            if (info != null)
            {
                if (!area_2_lines.ContainsKey(info))
                {
                    List<LineOpen> ls = new List<LineOpen>();
                    for (int j = 0; j < info.outlines.Count; j++)
                    {
                        if (info.outlines[j] != null)
                        {
                            if (info.outlines[j].data != null)
                            {
                                if (info.outlines[j].template_line != null)
                                {
                                    LineOpen line = info.outlines[j].template_line;
                                    if (line != null)
                                    {
                                        ls.Add(line);
                                        if (!line_2_cline.ContainsKey(line))
                                        {
                                            line_2_cline.Add(line, info.outlines[j].data);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //添加到模型统计中，同一个模型划分多次，将会被修改多次
                    area_2_lines.Add(info, ls);
                }
            }
        }

        Vector2 start_v2 = Vector2.zero;
        Vector2 end_v2 = Vector2.zero;
        if (b_state_left_right)
        {
            // The probe line at the new coordinate runs from -10000 to 10000, so it finds
            // crossings only within that range.
            start_v2 = new Vector2(old_v + dv, -10000);
            end_v2 = new Vector2(old_v + dv, 10000);
        }
        else
        {
            start_v2 = new Vector2(-10000, old_v + dv);
            end_v2 = new Vector2(10000, old_v + dv);
        }

        //统计模型相关的区域
        Dictionary<LineOpen, List<LineOpen>> intersect_lines_1 = new Dictionary<LineOpen, List<LineOpen>>();
        Dictionary<LineOpen, Data.House.Client.CPlaneCustomCutLine> intersect_lines_2 = new Dictionary<LineOpen, Data.House.Client.CPlaneCustomCutLine>();
        //计算交点
        foreach (KeyValuePair<LineOpen, Data.House.Client.CPlaneCustomCutLine> item in line_2_cline)
        {
            LineOpen line = item.Key;
            if (line != null)
            {
                Data.House.Client.CPlaneCustomCutLine cline = item.Value;
                if (cline != null)
                {
                    Vector2 v0 = line.start;
                    Vector2 v2 = line.end;
                    Vector2 r1 = Vector2.zero;
                    bool b = GeometryHelper.CheckStraightIntersect(start_v2, end_v2, v0, v2, ref r1);
                    if (b)
                    {
                        if (GeometryHelper.CheckAtSegment(v0, v2, r1))
                        {
                            // A line is split only when the probe crosses it strictly inside; a
                            // crossing at an endpoint changes nothing.
                            if (!GeometryHelper.CheckEqual(v0, r1) && !GeometryHelper.CheckEqual(v2, r1))
                            {
                                //修改数据
                                int line_id = cline.cut_line_id;
                                //修改线段
                                List<int> new_ids = new List<int>();
                                // Each piece becomes a copied data line with a new cut_line_id
                                // from DAL.ID.CreateCutLineID, taking its geometry, type and
                                // par_string from the piece.
                                List<LineOpen> spirt_lines = line.SpirtLine(r1);
                                for (int b1 = 0; b1 < spirt_lines.Count; b1++)
                                {
                                    if (spirt_lines[b1] != null)
                                    {
                                        //新增线段数据
                                        Data.House.Client.CPlaneCustomCutLine cline_new = Tool.Copy.CopyData(cline);
                                        this.data.ls.Add(cline_new);
                                        cline_new.cut_line_id = DAL.ID.CreateCutLineID(this.data);
                                        cline_new.line.type = (int)spirt_lines[b1].type;
                                        cline_new.line.start = new DPoint2(spirt_lines[b1].start);
                                        cline_new.line.end = new DPoint2(spirt_lines[b1].end);
                                        cline_new.line.par_string = spirt_lines[b1].par_str;
                                        new_ids.Add(cline_new.cut_line_id);
                                        intersect_lines_2.Add(spirt_lines[b1], cline_new);
                                    }
                                }
                                //修改区域数据
                                for (int b1 = 0; b1 < this.data.customs.Count; b1++)
                                {
                                    // In each data area, the first reference to the split line's
                                    // ID is replaced by the IDs of all its pieces; the break stops
                                    // after that first reference.
                                    Data.House.Client.CPlaneCustomCutArea cutarea = this.data.customs[b1];
                                    if (cutarea != null)
                                    {
                                        for (int b2 = 0; b2 < cutarea.lines.Count; b2++)
                                        {
                                            if (cutarea.lines[b2] != null)
                                            {
                                                if (cutarea.lines[b2].line_id == line_id)
                                                {
                                                    cutarea.lines.RemoveAt(b2);
                                                    for (int b3 = 0; b3 < new_ids.Count; b3++)
                                                    {
                                                        cutarea.lines.Add(new CCustomLine(new_ids[b3]));
                                                    }
                                                    break;
                                                }

                                            }
                                        }
                                    }
                                }
                                //该模型相关联
                                intersect_lines_1.Add(line, spirt_lines);
                            }
                        }
                    }
                }
            }
        }

        // Areas whose outline held a split line get the pieces in its place.
        foreach (KeyValuePair<LineOpen, List<LineOpen>> item in intersect_lines_1)
        {
            LineOpen k = item.Key;
            List<LineOpen> v = item.Value;
            List<CustomCutLineAreaInfo> infos = new List<CustomCutLineAreaInfo>();
            foreach (KeyValuePair<CustomCutLineAreaInfo, List<LineOpen>> item2 in area_2_lines)
            {
                if (item2.Value.Contains(k))
                {
                    infos.Add(item2.Key);
                }
            }
            for (int i = 0; i < infos.Count; i++)
            {
                if (infos[i] != null)
                {
                    area_2_lines[infos[i]].Remove(k);
                    area_2_lines[infos[i]].AddRange(v);
                }
            }
        }
        //查找相关联的线段
        foreach (KeyValuePair<LineOpen, List<LineOpen>> item in intersect_lines_1)
        {
            LineOpen k = item.Key;
            List<LineOpen> v = item.Value;
            // line_2_cline swaps each split line for its pieces, so the moved lines and connectors
            // below resolve to current data lines.
            if (line_2_cline.ContainsKey(k))
            {
                line_2_cline.Remove(k);
                for (int j = 0; j < v.Count; j++)
                {
                    if (v[j] != null)
                    {
                        if (intersect_lines_2.ContainsKey(v[j]))
                        {
                            Data.House.Client.CPlaneCustomCutLine cline = intersect_lines_2[v[j]];
                            line_2_cline.Add(v[j], cline);
                        }
                    }
                }
            }
        }

        // shi_v2t is the shift vector: (dv, 0) for an x move, (0, dv) for a y move.
        Vector2 shi_v2t = Vector2.zero;
        if (b_state_left_right)
        {
            shi_v2t = new Vector2(dv, 0);
        }
        else
        {
            shi_v2t = new Vector2(0, dv);
        }
        for (int i = 0; i < target.Count; i++)
        {
            CustomCutLineInfo info = target[i];
            if (info != null)
            {
                if (info.data != null)
                {
                    if (info.data.line != null)
                    {
                        if (info.data.line.start != null && info.data.line.end != null)
                        {
                            LineOpen line = info.template_line;
                            if (line != null)
                            {
                                List<LineOpen> spirt_lines = new List<LineOpen>(); ;
                                // The two connector lines run from the old endpoints to the
                                // shifted ones and are built before the template line itself is
                                // moved.
                                spirt_lines.Add(LineOpen.Get(EnumLineType.straight, line.start, line.start + shi_v2t));
                                spirt_lines.Add(LineOpen.Get(EnumLineType.straight, line.end, line.end + shi_v2t));
                                line.SetStartEnd(line.start + shi_v2t, line.end + shi_v2t);
                                // The dictionary indexer needs the moved line to be in
                                // line_2_cline, where it was placed from an area outline above.
                                Data.House.Client.CPlaneCustomCutLine cline = line_2_cline[line];
                                if (cline != null)
                                {
                                    line_2_cline.Remove(line);

                                    // Delete is called on the area infos on both sides, and their
                                    // outline lines, minus the moved line, are pooled in
                                    // total_lines. Each side is labelled left or right by
                                    // comparing its center with old_v, so the labels follow
                                    // coordinates, not the info's left and right fields.
                                    CustomCutLineAreaInfo left_area = null;
                                    CustomCutLineAreaInfo right_area = null;
                                    List<LineOpen> total_lines = new List<LineOpen>();
                                    if (info.left != null)
                                    {
                                        info.left.Delete();
                                        if (area_2_lines.ContainsKey(info.left))
                                        {
                                            total_lines.AddRange(area_2_lines[info.left]);
                                        }
                                        if (total_lines.Contains(line))
                                        {
                                            total_lines.Remove(line);
                                        }
                                        float v = 0;
                                        if (b_state_left_right)
                                        {
                                            v = (info.left.template_minx + info.left.template_maxx) * 0.5f;
                                        }
                                        else
                                        {
                                            v = (info.left.template_miny + info.left.template_maxy) * 0.5f;
                                        }
                                        // For example, with old_v 600, an area centered at 300
                                        // becomes left_area and one centered at 900 becomes
                                        // right_area.
                                        if (v < old_v)
                                        {
                                            left_area = info.left;
                                        }
                                        else
                                        {
                                            right_area = info.left;
                                        }
                                    }
                                    if (info.right != null)
                                    {
                                        info.right.Delete();
                                        if (area_2_lines.ContainsKey(info.right))
                                        {
                                            total_lines.AddRange(area_2_lines[info.right]);
                                        }
                                        if (total_lines.Contains(line))
                                        {
                                            total_lines.Remove(line);
                                        }
                                        float v = 0;
                                        if (b_state_left_right)
                                        {
                                            v = (info.right.template_minx + info.right.template_maxx) * 0.5f;
                                        }
                                        else
                                        {
                                            v = (info.right.template_miny + info.right.template_maxy) * 0.5f;
                                        }
                                        if (v < old_v)
                                        {
                                            left_area = info.right;
                                        }
                                        else
                                        {
                                            right_area = info.right;
                                        }
                                    }
                                    Dictionary<LineOpen, List<Vector2>> map1 = new Dictionary<LineOpen, List<Vector2>>();
                                    // The moved line is split wherever the pooled lines cross it,
                                    // and each piece gets its own new data line.
                                    Tool.Line.GetSpirtPointsMaps(new List<LineOpen>() { line }, total_lines, false, false, ref map1);
                                    if (map1.ContainsKey(line))
                                    {
                                        List<LineOpen> newlines = Tool.Line.SpirtLines(line, map1[line]);
                                        for (int j = 0; j < newlines.Count; j++)
                                        {
                                            if (newlines[j] != null)
                                            {
                                                Data.House.Client.CPlaneCustomCutLine newcline = Tool.Copy.CopyData(cline);
                                                this.data.ls.Add(newcline);
                                                newcline.cut_line_id = ID.CreateCutLineID(this.data);
                                                newcline.line.type = (int)newlines[j].type;
                                                newcline.line.start = new DPoint2(newlines[j].start);
                                                newcline.line.end = new DPoint2(newlines[j].end);
                                                newcline.line.par_string = newlines[j].par_str;
                                                line_2_cline.Add(newlines[j], newcline);
                                            }

                                        }
                                        total_lines.AddRange(newlines);
                                    }

                                    // For an x move, the connectors are horizontal, so lines with
                                    // an endpoint at the same y as the moved line's ends are
                                    // collected; a y move uses x instead. The coordinates are
                                    // compared with exact equality.
                                    List<LineOpen> related_lines = new List<LineOpen>();
                                    for (int i2 = 0; i2 < spirt_lines.Count; i2++)
                                    {
                                        if (spirt_lines[i2] != null)
                                        {
                                            for (int j2 = 0; j2 < this.lines_cut_info.Count; j2++)
                                            {
                                                if (lines_cut_info[j2] != null)
                                                {
                                                    LineOpen lineopen = lines_cut_info[j2].template_line;
                                                    if (lineopen != null)
                                                    {
                                                        if (b_state_left_right)
                                                        {
                                                            if (lineopen.start.y == line.start.y
                                                          || lineopen.end.y == line.start.y
                                                          || lineopen.start.y == line.end.y
                                                          || lineopen.end.y == line.end.y)
                                                            {
                                                                related_lines.Add(lineopen);
                                                            }

                                                        }
                                                        else
                                                        {
                                                            if (lineopen.start.x == line.start.x
                                                                || lineopen.end.x == line.start.x
                                                                || lineopen.start.x == line.end.x
                                                                || lineopen.end.x == line.end.x)
                                                            {
                                                                related_lines.Add(lineopen);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    map1.Clear();
                                    Tool.Line.GetSpirtPointsMaps(spirt_lines, related_lines, false, false, ref map1);
                                    for (int i2 = 0; i2 < spirt_lines.Count; i2++)
                                    {
                                        if (spirt_lines[i2] != null)
                                        {
                                            if (map1.ContainsKey(spirt_lines[i2]))
                                            {
                                                List<LineOpen> newlines = Tool.Line.SpirtLines(spirt_lines[i2], map1[spirt_lines[i2]]);
                                                for (int j = 0; j < newlines.Count; j++)
                                                {
                                                    if (newlines[j] != null)
                                                    {
                                                        // A connector piece is added to total_lines only if
                                                        // no equal line is already there, and a new data
                                                        // line is created only if no equal line is already
                                                        // mapped in line_2_cline.
                                                        bool b_find = false;
                                                        for (int j2 = 0; j2 < total_lines.Count; j2++)
                                                        {
                                                            if (total_lines[j2] != null)
                                                            {
                                                                if (total_lines[j2].CheckEqual(newlines[j]))
                                                                {
                                                                    b_find = true;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        if (!b_find)
                                                        {
                                                            total_lines.Add(newlines[j]);

                                                            bool b_find2 = false;
                                                            foreach (KeyValuePair<LineOpen, Data.House.Client.CPlaneCustomCutLine> item in line_2_cline)
                                                            {
                                                                if (item.Key != null)
                                                                {
                                                                    if (item.Key.CheckEqual(newlines[j]))
                                                                    {
                                                                        b_find2 = true;
                                                                        break;
                                                                    }
                                                                }
                                                            }

                                                            if (!b_find2)
                                                            {
                                                                Data.House.Client.CPlaneCustomCutLine newcline = Tool.Copy.CopyData(cline);
                                                                this.data.ls.Add(newcline);
                                                                newcline.cut_line_id = ID.CreateCutLineID(this.data);
                                                                newcline.line.type = (int)newlines[j].type;
                                                                newcline.line.start = new DPoint2(newlines[j].start);
                                                                newcline.line.end = new DPoint2(newlines[j].end);
                                                                newcline.line.par_string = newlines[j].par_str;
                                                                line_2_cline.Add(newlines[j], newcline);

                                                            }
                                                        }

                                                    }

                                                }

                                            }
                                        }
                                    }

                                    // BLL.Close.GetCustomLastAreaList turns total_lines into
                                    // closed regions; each becomes a new data area built from its
                                    // lines' cut_line_ids.
                                    List<List<LineOpen>> lls2 = BLL.Close.GetCustomLastAreaList(total_lines);
                                    for (int j = 0; j < lls2.Count; j++)
                                    {
                                        List<LineOpen> list = lls2[j];
                                        if (list != null && list.Count != 0)
                                        {
                                            List<int> ids = new List<int>();
                                            for (int k = 0; k < list.Count; k++)
                                            {
                                                LineOpen item = list[k];
                                                if (item != null)
                                                {
                                                    if (line_2_cline.ContainsKey(item))
                                                    {
                                                        Data.House.Client.CPlaneCustomCutLine cut = line_2_cline[item];
                                                        if (cut != null)
                                                        {
                                                            ids.Add(cut.cut_line_id);
                                                        }
                                                    }
                                                }
                                            }
                                            //需要判断下新区域所在的位置，线段+区域外包框信息修改
                                            List<Vector2> lls33 = GeometryHelper.ToPolygon(list);
                                            float c = 0;
                                            if (b_state_left_right)
                                            {
                                                c = (GeometryHelper.GetMinX(lls33) + GeometryHelper.GetMaxX(lls33)) * 0.5f;
                                            }
                                            else
                                            {
                                                c = (GeometryHelper.GetMinY(lls33) + GeometryHelper.GetMaxY(lls33)) * 0.5f;
                                            }
                                            Data.House.Client.CPlaneCustomCutArea newinfo = DAL.Create.CreateSCustomAre(ids);
                                            // A region centered below old_v + dv takes mb and
                                            // offset from left_area; any other region takes them
                                            // from right_area. A side area with a null mb leaves
                                            // the new area as DAL.Create made it. Example: with
                                            // old_v 600 and dv 200, a region centered at 700 takes
                                            // left_area's settings.
                                            if (c < (old_v + dv))
                                            {
                                                if (left_area != null)
                                                {
                                                    if (left_area.data != null)
                                                    {
                                                        if (left_area.data.mb != null)
                                                        {
                                                            newinfo.mb = Tool.Copy.CopyData(left_area.data.mb);
                                                            newinfo.offset = left_area.data.offset;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (right_area != null)
                                                {
                                                    if (right_area.data != null)
                                                    {
                                                        if (right_area.data.mb != null)
                                                        {
                                                            newinfo.mb = Tool.Copy.CopyData(right_area.data.mb);
                                                            newinfo.offset = right_area.data.offset;
                                                        }
                                                    }
                                                }
                                            }
                                            this.data.customs.Add(newinfo);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }
        // After all moves, redundant areas and unused cut lines are removed and Init rebuilds.
        // UnionLine then joins lines that now continue each other, and a second rebuild picks up
        // that change.
        this.CheckRemoveRedundantArea();
        this.DeleteNotUseCutLine();

        this.Init();

        List<CustomCutLineAreaInfo> temp = new List<CustomCutLineAreaInfo>();
        List<CustomCutLineInfo> temp1 = new List<CustomCutLineInfo>();
        //组合
        this.UnionLine(ref temp, ref temp1);
        this.NotiInitTrue();
        Init();

    }
    /// <summary>
    /// 查找最小值
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    int GetMinX(List<CustomCutLineAreaInfo> target)
    {
        if (target == null)
        {
            return 0;
        }
        // Returns the minimum template_minx over the areas: 0 for a null list, but int.MaxValue
        // for an empty or all-null one. GetMaxX, GetMinY and GetMaxY follow the same pattern; the
        // max versions return int.MinValue when nothing is found.
        int v = int.MaxValue;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null && target[i].template_minx < v)
            {
                v = target[i].template_minx;
            }
        }
        return v;
    }
    /// <summary>
    /// 查找最大值
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    int GetMaxX(List<CustomCutLineAreaInfo> target)
    {
        if (target == null)
        {
            return 0;
        }
        int v = int.MinValue;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null && target[i].template_maxx > v)
            {
                v = target[i].template_maxx;
            }
        }
        return v;
    }
    /// <summary>
    /// 查找最小值
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    int GetMinY(List<CustomCutLineAreaInfo> target)
    {
        if (target == null)
        {
            return 0;
        }
        int v = int.MaxValue;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null && target[i].template_miny < v)
            {
                v = target[i].template_miny;
            }
        }
        return v;
    }
    /// <summary>
    /// 查找最大值
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    int GetMaxY(List<CustomCutLineAreaInfo> target)
    {
        if (target == null)
        {
            return 0;
        }
        int v = int.MinValue;
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i] != null && target[i].template_maxy > v)
            {
                v = target[i].template_maxy;
            }
        }
        return v;
    }
    /// <summary>
    /// v is the new total width of the selection. With b_left true, the edge lines on max X move by
    /// dv; with false, those on min X move by -dv. Example: minx 100, maxx 400 and v 500 give an
    /// old width of 300 and dv 200, so x 400 goes to 600, or x 100 goes to -100.
    /// </summary>
    public void ChangeWidth(List<CustomCutLineAreaInfo> target, int v, bool b_left)
    {
        if (target == null || target.Count == 0)
        {
            return;
        }
        int template_minx = GetMinX(target);
        int template_maxx = GetMaxX(target);
        // Equal widths return early, so Move never runs with dv 0.
        int old_v = template_maxx - template_minx;
        if (old_v == v)
        {
            return;
        }
        int dv = v - old_v;
        Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> lines;
        if (b_left)
        {
            lines = FindLineEqualX(target, template_maxx);
        }
        else
        {
            lines = FindLineEqualX(target, template_minx);
        }

        List<CustomCutLineInfo> temp = new List<CustomCutLineInfo>();
        foreach (KeyValuePair<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> item in lines)
        {
            CustomCutLineAreaInfo info = item.Key;
            foreach (KeyValuePair<CustomCutLineInfo, CustomCutLineAreaInfo> item2 in item.Value)
            {
                if (item2.Key != null)
                {
                    if (!temp.Contains(item2.Key))
                    {
                        temp.Add(item2.Key);
                    }
                }
            }
        }
        // Every edge line found is collected once, even when two selected areas both list it.
        if (b_left)
        {
            Move(temp, template_maxx, dv, true);
        }
        else
        {
            Move(temp, template_minx, -dv, true);
        }
    }
    /// <summary>
    /// 查找x相等的线
    /// </summary>
    /// <param name="target"></param>
    /// <param name="x"></param>
    /// <returns></returns>
    Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> FindLineEqualX(List<CustomCutLineAreaInfo> target, int x)
    {
        Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> map = new Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>>();
        if (target == null)
        {
            return map;
        }
        for (int i = 0; i < target.Count; i++)
        {
            CustomCutLineAreaInfo info = target[i];
            if (info != null)
            {
                // One entry per selected area; Dictionary.Add throws ArgumentException if target
                // lists the same area twice.
                map.Add(info, FindLineEqualX(info, x));
            }
        }
        return map;
    }
    /// <summary>
    /// 查找x相等的线
    /// </summary>
    /// <param name="target"></param>
    /// <param name="x"></param>
    /// <returns></returns>
    Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo> FindLineEqualX(CustomCutLineAreaInfo target, int x)
    {
        // Collects outline lines with both endpoints exactly on x, so only lines along that
        // vertical are found. Each is mapped to the area on its other side, checking the left side
        // first; null marks a line with no area beyond it.
        Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo> map = new Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>();
        if (target == null)
        {
            return map;
        }
        for (int i = 0; i < target.outlines.Count; i++)
        {
            CustomCutLineInfo info = target.outlines[i];
            if (info != null)
            {
                if (info.data != null)
                {
                    if (info.data.line != null)
                    {
                        if (info.data.line.start != null && info.data.line.end != null)
                        {
                            //start.x==x&&end.x==x
                            if (info.data.line.start.x == x && info.data.line.end.x == x)
                            {
                                if (info.left != null && info.left != target)
                                {
                                    map.Add(info, info.left);
                                }
                                else if (info.right != null && info.right != target)
                                {
                                    map.Add(info, info.right);
                                }
                                else
                                {
                                    // These null values still count in CheckCanChangePlaneWH,
                                    // where only the number of lines found matters.
                                    map.Add(info, null);
                                }
                            }
                        } 
                    }
                }
            }
        }
        return map;
    }
    /// <summary>
    /// 查找y相等的线
    /// </summary>
    /// <param name="target"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> FindLineEqualY(List<CustomCutLineAreaInfo> target, int y)
    {
        // Y counterpart of the list version of FindLineEqualX, with the same duplicate rule.
        Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> map = new Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>>();
        if (target == null)
        {
            return map;
        }
        for (int i = 0; i < target.Count; i++)
        {
            CustomCutLineAreaInfo info = target[i];
            if (info != null)
            {
                map.Add(info, FindLineEqualY(info, y));
            }
        }
        return map;
    }
    /// <summary>
    /// 查找相等的线
    /// </summary>
    /// <param name="target"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo> FindLineEqualY(CustomCutLineAreaInfo target, int y)
    {
        // Collects outline lines with both endpoints exactly on y, mapped to neighbours in the
        // same way as the x version.
        Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo> map = new Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>();
        if (target == null)
        {
            return map;
        }
        for (int i = 0; i < target.outlines.Count; i++)
        {
            CustomCutLineInfo info = target.outlines[i];
            if (info != null)
            {
                if (info.data != null)
                {
                    if (info.data.line != null)
                    {
                        if (info.data.line.start != null && info.data.line.end != null)

                        {
                            //start.y==y&&end.y==y
                            if (info.data.line.start.y == y && info.data.line.end.y == y)
                            {
                                if (info.left != null && info.left != target)
                                {
                                    map.Add(info, info.left);
                                }
                                else if (info.right != null && info.right != target)
                                {
                                    map.Add(info, info.right);
                                }
                                else
                                {
                                    map.Add(info, null);
                                }
                            }
                        }
                    }
                }
            }
        }
        return map;
    }
    /// <summary>
    /// 布线模型 高度
    /// </summary>
    /// <param name="target"></param>
    /// <param name="v"></param>
    /// <param name="b_up"></param>
    public void ChangeHeight(List<CustomCutLineAreaInfo> target, int v, bool b_up)
    {
        // v is the new total height. With b_up true, the edge lines on min Y move by -dv; with
        // false, those on max Y move by dv. Example: miny 0, maxy 300 and v 400 give dv 100, so y
        // 300 goes to 400, or y 0 goes to -100.
        if (target == null || target.Count == 0)
        {
            return;
        }
        int miny = GetMinY(target);
        int maxy = GetMaxY(target);
        int old_v = maxy - miny;
        if (old_v == v)
        {
            return;
        }
        int dv = v - old_v;
        Dictionary<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> lines;
        if (!b_up)
        {
            lines = FindLineEqualY(target, maxy);
        }
        else
        {
            lines = FindLineEqualY(target, miny);
        }

        List<CustomCutLineInfo> temp = new List<CustomCutLineInfo>();
        foreach (KeyValuePair<CustomCutLineAreaInfo, Dictionary<CustomCutLineInfo, CustomCutLineAreaInfo>> item in lines)
        {
            CustomCutLineAreaInfo info = item.Key;
            foreach (KeyValuePair<CustomCutLineInfo, CustomCutLineAreaInfo> item2 in item.Value)
            {
                if (item2.Key != null)
                {
                    if (!temp.Contains(item2.Key))
                    {
                        temp.Add(item2.Key);
                    }
                }
            }
        }
        if (!b_up)
        {
            //y，y+dv，false
            Move(temp, maxy, dv, false);
        }
        else
        {
            //y，y+dv，false
            Move(temp, miny, -dv, false);
        }
    }
    /// <summary>
    /// 整个模块镜像
    /// </summary>
    public void MirrorX()
    {
        if (template_list2 == null)
        {
            return;
        }
        float minx = GeometryHelper.GetMinX(template_list2);
        float maxx = GeometryHelper.GetMaxX(template_list2);
        // Mirrors about the middle of the template outline, rounded to an integer; x from 0 to 600
        // gives the center 300.
        int v = Mathf.RoundToInt((minx + maxx) * 0.5f);
        MirrorX(v);
    }
    /// <summary>
    /// 整个模块镜像
    /// </summary>
    public void MirrorY()
    {
        if (template_list2 == null)
        {
            return;
        }
        float miny = GeometryHelper.GetMinY(template_list2);
        float maxy = GeometryHelper.GetMaxY(template_list2);
        int v = Mathf.RoundToInt((miny + maxy) * 0.5f);
        MirrorY(v);
    }
    /// <summary>
    /// 围绕某个点旋转，angle为0-360度角
    /// </summary>
    /// <param name="c"></param>
    /// <param name="angle"></param>
    public void Rotate(Vector2 c, int angle)
    {
        // Rotates every cut line, closed area, hand-drawn shape and sub plane info about c, then
        // flags and runs a rebuild; returns without change when data is null.
        if (this.data == null)
        {
            return;
        }

        if (lines_cut_info != null)
        {
            for (int i = 0; i < this.lines_cut_info.Count; i++)
            {
                if (lines_cut_info[i] != null)
                {
                    lines_cut_info[i].Rotate(c, angle);
                }
            }
        }

        if (zdys_close_info != null)
        {
            for (int i = 0; i < this.zdys_close_info.Count; i++)
            {
                if (zdys_close_info[i] != null)
                {
                    zdys_close_info[i].Rotate(c, angle, false);
                }
            }
        }
        if (this.pxs_info != null)
        {
            for (int i = 0; i < this.pxs_info.Count; i++)
            {
                if (pxs_info[i] != null)
                {
                    pxs_info[i].Rotate(c, angle, false);
                }
            }
        }
        if (this.subs_kit_info != null)
        {
            for (int i = 0; i < this.subs_kit_info.Count; i++)
            {
                if (subs_kit_info[i] != null)
                {
                    this.subs_kit_info[i].Rotate(c, angle);
                }
            }
            // subs_kit_info is emptied after the sub planes rotate, so the Init below starts
            // without sub plane infos.
            subs_kit_info.Clear();
        }
        this.NotiInitTrue();
        Init();
    }
    /// <summary>
    /// Mirrors every child about the vertical x = center, along with data.jgg, then rebuilds; sub
    /// plane infos are cleared afterwards, as in Rotate.
    /// </summary>
    public void MirrorX(int center)
    {
        if (this.data == null)
        {
            return;
        }
        if (lines_cut_info != null)
        {
            for (int i = 0; i < this.lines_cut_info.Count; i++)
            {
                if (lines_cut_info[i] != null)
                {
                    lines_cut_info[i].MirrorX(center);
                }
            }
        }

        if (zdys_close_info != null)
        {
            for (int i = 0; i < this.zdys_close_info.Count; i++)
            {
                if (zdys_close_info[i] != null)
                {
                    zdys_close_info[i].MirrorX(center);
                }
            }
        }
        if (this.pxs_info != null)
        {
            for (int i = 0; i < this.pxs_info.Count; i++)
            {
                if (pxs_info[i] != null)
                {
                    pxs_info[i].MirrorX(center);
                }
            }
        }
        if (this.subs_kit_info != null)
        {
            for (int i = 0; i < this.subs_kit_info.Count; i++)
            {
                if (subs_kit_info[i] != null)
                {
                    // bl places the center within the template x bounds: template_minx 0,
                    // template_maxx 1000 and center 250 give 0.25.
                    float bl = (center - template_minx) / (template_maxx - template_minx);
                    subs_kit_info[i].MirrorXRectBL(bl);
                    subs_kit_info[i].MirrorX();
                }
            }
            subs_kit_info.Clear();
        }
        if (data.jgg != null)
        {
            data.jgg.MirrorX();
        }
        this.NotiInitTrue();
        Init();
    }
    public void MirrorY(int center)
    {
        if (this.data == null)
        {
            return;
        }
        if (lines_cut_info != null)
        {
            for (int i = 0; i < this.lines_cut_info.Count; i++)
            {
                if (lines_cut_info[i] != null)
                {
                    lines_cut_info[i].MirrorY(center);
                }
            }
        }

        if (zdys_close_info != null)
        {
            for (int i = 0; i < this.zdys_close_info.Count; i++)
            {
                if (zdys_close_info[i] != null)
                {
                    zdys_close_info[i].MirrorY(center);
                }
            }
        }
        if (this.pxs_info != null)
        {
            for (int i = 0; i < this.pxs_info.Count; i++)
            {
                if (pxs_info[i] != null)
                {
                    pxs_info[i].MirrorY(center);
                }
            }
        }
        if (this.subs_kit_info != null)
        {
            for (int i = 0; i < this.subs_kit_info.Count; i++)
            {
                if (subs_kit_info[i] != null)
                {
                    float bl = (center - template_miny) / (template_maxy - template_miny);
                    subs_kit_info[i].MirrorYRectBL(bl);
                    subs_kit_info[i].MirrorY();
                }
            }
            subs_kit_info.Clear();
        }
        if (data.jgg != null)
        {
            data.jgg.MirrorY();
        }
        this.NotiInitTrue();
        Init();
    }
    /// <summary>
    /// 按比例位置镜像
    /// </summary>
    /// <param name="bl_mirror"></param>
    public void MirrorXRectBL(float bl_mirror)
    {
    }
    /// <summary>
    /// 随便选的点镜像
    /// </summary>
    /// <param name="bl"></param>
    public void MirrorYRectBL(float bl_mirror)
    {

    }
    /// <summary>
    /// 随便选的点镜像
    /// </summary>
    /// <param name="bl"></param>
    public void MirrorXSubPlanes(List<PlaneInfo> ps)
    {

    }
    /// <summary>
    /// 随便选的点镜像
    /// </summary>
    /// <param name="bl"></param>
    public void MirrorYSubPlanes(List<PlaneInfo> ps)
    {

    }

    public void Replace(Data.House.Client.CPlane plane, int minx_data, int maxx_data, int miny_data, int maxy_data)
    {
    }
    public void Replace(CPlaneSub plane)
    {

    }

    /// <summary>
    /// 符合线闭合区
    /// </summary>
    /// <param name="l"></param>
    public void AddCustomAreaCloseLine(LineClose l)
    {
        // Calls NotiInitTrue but not Init, so the info lists show the new line only after the next
        // Init. AddPXCloseLine and AddPXOpenLines behave the same way.
        if (data == null)
        {
            return;
        }
        data.AddCustomAreaCloseLine(l);
        NotiInitTrue();
    }
    /// <summary>
    /// 手绘闭合线
    /// </summary>
    /// <param name="l"></param>
    public void AddPXCloseLine(LineClose l)
    {
        if (data == null)
        {
            return;
        }
        data.AddPXCloseLine(l);
        NotiInitTrue();
    }
    /// <summary>
    /// 手绘开口线
    /// </summary>
    /// <param name="l"></param>
    public void AddPXOpenLines(List<List<LineOpen>> ls)
    {
        if (data == null)
        {
            return;
        }
        data.AddPXOpenLines(ls);

        NotiInitTrue();
    }
    /// <summary>
    /// 增加子柜
    /// </summary>
    /// <param name="sub"></param>
    public CPlaneSub AddSubPlane(CPlane sub, int minx_data, int maxx_data, int miny_data,
        int maxy_data, int minx_rect, int maxx_rect, int miny_rect, int maxy_rect)
    {
        return null;
    }
    /// <summary>
    /// 复制闭合区
    /// </summary>
    /// <param name="target"></param>
    /// <param name="dpos"></param>
    /// <returns></returns>
    public CPlaneCustomCloseLineArea Copy(CPlaneCustomCloseLineArea target, Vector2 dpos)
    {
        // Returns the copy made by data.Copy, or null without data; the plane is flagged for
        // rebuild but not rebuilt.
        if (data == null)
        {
            return null;
        }
        CPlaneCustomCloseLineArea newinfo = data.Copy(target, dpos);
        this.NotiInitTrue();
        return newinfo;
    }
    /// <summary>
    /// 手绘边框
    /// </summary>
    /// <param name="target"></param>
    /// <param name="dpos"></param>
    /// <returns></returns>
    public CPlaneCustomPX Copy(CPlaneCustomPX target, Vector2 dpos)
    {
        if (data == null)
        {
            return null;
        }
        CPlaneCustomPX newinfo = data.Copy(target, dpos);
        this.NotiInitTrue();
        return newinfo;
    }
    public CPlaneSub Copy(CPlaneSub target, float d_bl_x, float d_bl_y)
    {
        return null;
    }
    /// <summary>
    /// 运作要根据节点删除信息
    /// </summary>
    /// <param name="id"></param>
    protected void RemoveDataCustomLineByID(int id)
    {
        // Removes the ID from data's cut areas; UnionLine calls it before deleting a line that has
        // been joined into another.
        if (data == null)
        {
            return;
        }
        data.RemoveCutAreaLineByID(id);
    }
    /// <summary>
    /// Unlike the Delete overloads below, this one also calls NotiInitTrue.
    /// </summary>
    public void Delete(Data.House.Client.CPlaneCustomCloseLineArea l)
    {
        if (data == null)
        {
            return;
        }
        this.data.Delete(l);
        this.NotiInitTrue();
    }
    /// <summary>
    /// Returns data.Delete's result without flagging a rebuild.
    /// </summary>
    public bool Delete(CPlaneCustomPX target)
    {
        if (data == null)
        {
            return false;
        }
        return data.Delete(target);
    }
    public bool Delete(CPlaneSub target)
    {
        if (data == null)
        {
            return false;
        }
        return data.Delete(target);
    }
    /// <summary>
    /// Removes this plane's data from its parent and returns false when there is no parent. Data
    /// that is not a CPlaneSub becomes null through the cast.
    /// </summary>
    public bool Delete()
    {
        if (pplane == null)
        {
            return false;
        }
        return pplane.Delete((object)data as CPlaneSub);
    }
    /// <summary>
    /// These protected deletes only touch data and flag nothing; UnionLine and UnionArea rebuild
    /// afterwards.
    /// </summary>
    protected void Delete(CPlaneCustomCutLine l)
    {
        if (data == null)
        {
            return;
        }
        this.data.Delete(l);
    }
    protected void Delete(CPlaneCustomCutArea area)
    {
        if (data == null)
        {
            return;
        }
        this.data.Delete(area);
    }
    public void DeleteNotUseCutLine()
    {
        if (data == null)
        {
            return;
        }
        this.data.DeleteNotUseCutLine();
    }
    public void CheckRemoveRedundantArea()
    {
        if (data == null)
        {
            return;
        }
        this.data.CheckRemoveRedundantArea();
    }
    /// <summary>
    /// Clears data and flags a rebuild; the info lists change at the next Init.
    /// </summary>
    public void Clear()
    {
        if (data == null)
        {
            return;
        }
        this.data.Clear();
        this.NotiInitTrue();
    }
    /// <summary>
    /// Vector3 =》 Vector2
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public virtual Vector2 Vector3ToVector2(Vector3 target)
    {
        // Returns Vector2.zero here. The list overloads below, the hole conversion in __Init,
        // GetStartPosByRoot and GetZoomJGGList2AtParent all go through this method, so their
        // results depend on the subclass override.
        return Vector2.zero;
    }
    /// <summary>
    /// List（Vector3）=》 List（Vector2）
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public List<Vector2> Vector3ToVector2(List<Vector3> target)
    {
        // Produces one converted point per input point, in the same order.
        List<Vector2> ret = new List<Vector2>();
        for (int i = 0; i < target.Count; i++)
        {
            ret.Add(Vector3ToVector2(target[i]));
        }
        return ret;
    }
    /// <summary>
    /// List（Vector3）=》 List（Vector2）
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
    {
        List<List<Vector2>> ret = new List<List<Vector2>>();
        for (int i = 0; i < target.Count; i++)
        {
            ret.Add(Vector3ToVector2(target[i]));
        }
        return ret;
    }
    /// <summary>
    /// Vector2 =》 Vector3
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public virtual Vector3 Vector2ToVector3(Vector2 target)
    {
        // Returns Vector3.zero here; the list overloads below call it for each point.
        return Vector3.zero;
    }
    /// <summary>
    /// List（Vector2）=》 List（Vector3）
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public List<Vector3> Vector2ToVector3(List<Vector2> target)
    {
        List<Vector3> ret = new List<Vector3>();
        for (int i = 0; i < target.Count; i++)
        {
            ret.Add(Vector2ToVector3(target[i]));
        }
        return ret;
    }
    /// <summary>
    /// List（Vector2）=》 List（Vector3）
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target)
    {
        List<List<Vector3>> ret = new List<List<Vector3>>();
        for (int i = 0; i < target.Count; i++)
        {
            ret.Add(Vector2ToVector3(target[i]));
        }
        return ret;
    }
    /// <summary>
    /// 缩小图纸（在父节点的模板2D版 List（Vector2）=》 List（Vector2）
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public List<Vector2> GetZoomJGGList2AtParent()
    {
        // Converts this plane's 3D zoom points through the parent's Vector3ToVector2, so the
        // result is in the parent's 2D frame. Returns null when either the zoom points or the
        // parent are missing.
        if (zoom_jgg_list3 == null)
        {
            return null;
        }
        if (pplane == null)
        {
            return null;
        }
        return pplane.Vector3ToVector2(zoom_jgg_list3);
    }
    /// <summary>
    /// 矩形（BL）最小Bound
    /// </summary>
    /// <returns></returns>
    public float GetRectBLMinX()
    {
        return 0;
    }
    /// <summary>
    /// 矩形（BL）最大Bound
    /// </summary>
    /// <returns></returns>
    public float GetRectBLMaxX()
    {
        return 0;
    }
    /// <summary>
    /// 矩形（BL）最小Bound
    /// </summary>
    /// <returns></returns>
    public float GetRectBLMinY()
    {
        return 0;
    }
    /// <summary>
    /// 矩形（BL）最大Bound
    /// </summary>
    /// <returns></returns>
    public float GetRectBLMaxY()
    {
        return 0;
    }
}
