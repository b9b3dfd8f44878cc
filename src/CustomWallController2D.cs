/*
 * Turns a wall or plane model into editable 2D drawing objects and drives the drawing state plus a
 * magnifier view that follows the pointer. The owning controller must be supplied through
 * SetParent before InitObj. InitObj then rebuilds every object list from the parent's kit and
 * data, and it holds an order: point objects are built before the row and column guide lines that
 * read them, and those guide lines before the bands between them. SetState switches the edit mode,
 * clears the selection or the in-progress drawing where the mode needs it, and then tells
 * subscribers. Each frame CheckOnDragObserve runs, and LoopTakeObserve positions the magnifier
 * camera under the pointer.
 */
using DrawObjs;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class CustomWallController2D : CustomWallControllerBase
{

    /// <summary>
    /// Magnifier view object. It is detached from this object's hierarchy on awake, so it is
    /// positioned and destroyed separately.
    /// </summary>
    [SerializeField]
    private CustomWallController2DObserve observe;
    [SerializeField]
    private GameObject observe_ui;
    /// <summary>
    /// Owning controller that holds the source kit and data. Until SetParent is called, InitObj and
    /// all its Init helpers return without building anything.
    /// </summary>
    public CustomWallController parent { get; private set; }
    public Adsorption adsorption { get; private set; }
    public bool b_label { get; protected set; }
    public bool b_show_point { get; protected set; }
    public bool b_adsorption_x { get; private set; }
    public bool b_adsorption_y { get; private set; }
    public Custom2DState drawstate { get; protected set; }
    /// <summary>
    /// Raised at the end of SetState, after any clean-up that the new state needs.
    /// </summary>
    public System.Action<Custom2DState> OnActionChangeState;
    public System.Action<List<DrawObj2Dnew>> OnActionChooseObj;
    public System.Action OnActionChangeHouseData;
    public Vector2 adsorption_sp { get; private set; }
    public Vector2 adsorption_mm { get; private set; }
    public Vector2 raypos_mm { get; private set; }
    /// <summary>
    /// Holds whatever list SetTempDrawLinesMM was given. Assigning it shares the reference and
    /// makes no copy.
    /// </summary>
    public List<LineOpen> temp_draw_line_mm { get; private set; }
    public List<LineOpen> cur_temp_draw_line_mm { get; private set; }
    public List<CustomLine2D> zdy_lines { get; private set; }
    public List<CustomPXLineClose2D> px_close_line { get; private set; }
    public List<CustomPXLineOpen2D> px_open_line { get; private set; }
    public List<CustomArea2D> zdy_areas { get; private set; }
    public List<CustomSubPlane2D> sub_planes { get; private set; }
    public List<CustomPoint2D> zdy_point { get; private set; }
    public List<PXOpenLinePoint2D> px_point { get; private set; }
    public List<CustomLieLine> zdy_lie_line { get; private set; }
    public List<CustomHangLine> zdy_hang_line { get; private set; }
    public List<CustomLie> zdy_lie { get; private set; }
    public List<CustomHang> zdy_hang { get; private set; }
    public List<PlateHoleZhenLieItem2D> area_zhenlie_items { get; private set; }
    public List<PlateHoleZhenLieItem2D> px_zhenlie_items { get; private set; }
    public List<PlaneJGG> jgg { get; private set; }
    /// <summary>
    /// Current selection. InitVariable creates it empty, and ClearChooseObj resets it through
    /// AddCurentChoose(null).
    /// </summary>
    public List<DrawObj2Dnew> curent_choose { get; private set; }
    public int regular_num { get; private set; }
    public int offset_magin { get; private set; }
    public int offset_line_magin { get; private set; }
    /// <summary>
    /// Margin, in the same units as the parent's start_x and start_y, that places row and column
    /// guide lines outside the drawing. With start_y = 1000, columns start at y = 800.
    /// </summary>
    public const int bc_magin = 200;
    public const int move_hang_lie_min_width = 50;
    public const float bc_show_mm_camera_size = 0.8f;
    DrawObj2D Ctrl_target;
    /// <summary>
    /// Fixed limits and canvas extents used by the drawing code. Their effect depends on where the
    /// shared members read them.
    /// </summary>
    private const int max_adsorption_dis = 30;
    private const float min_orthographicSize = 0.2f;
    public const float canvas_width = 25f;
    public const float canvas_height = 25f;
    public const float canvas_width_max = 50f;
    public const float canvas_height_max = 50f;
    private List<LineOpen> ls_temp_offset_line;
    private float save_capture_camera_size;
    /// <summary>
    /// Detaching the magnifier and resetting its scale to one keeps it from inheriting this
    /// object's transform.
    /// </summary>
    public override void OnAwakeDo()
    {
        InitEvent();
        if (observe != null && observe.transform)
        {
            observe.transform.parent = null;
            observe.transform.localScale = Vector3.one;
        }
        adsorption = new Adsorption();
    }
    /// <summary>
    /// Dropping every delegate means subscribers are not called after destruction. The magnifier is
    /// destroyed explicitly because it is no longer a child of this object.
    /// </summary>
    public override void OnDestroyDo()
    {
        OnActionChangeState = null;
        OnActionChooseObj = null;
        OnActionChangeHouseData = null;
        if (observe != null)
        {
            Destroy(observe.gameObject);
        }
    }

    /// <summary>
    /// Runs once per frame and checks whether a drag should move the magnifier.
    /// </summary>
    public override void OnUpdateDo()
    {
        CheckOnDragObserve();
    }
    /// <summary>
    /// Stores the state first so that the helpers called below see the new mode. The listener is
    /// invoked last, whatever branch ran.
    /// </summary>
    public void SetState(Custom2DState state)
    {
        drawstate = state;
        switch (drawstate)
        {
            // Line, shape and cut tools start with no selection, so an edit does not apply to
            // objects chosen earlier.
            case Custom2DState.drawline_2d:
            case Custom2DState.drawrect_2d:
            case Custom2DState.draw_L:
            case Custom2DState.draw_tu:
            case Custom2DState.draw_ao:
            case Custom2DState.draw_sjx:
            case Custom2DState.cut_regular_pol:
            case Custom2DState.cut_offset:
            case Custom2DState.cut_horizontal:
            case Custom2DState.cut_vertical:
                ClearChooseObj();
                break;
            // Box selection resets both the committed selection and the temporary box-hit list
            // before the user drags a new box.
            case Custom2DState.kuangxuan:
                OnChangeKuangXuanDo();
                AddCurentChoose(null);
                temp_choose.Clear();
                break;
            // Whole-shape and pattern-shape tools also throw away any half-drawn temporary
            // geometry.
            case Custom2DState.draw_Rect_whole:
            case Custom2DState.draw_ellipse_whole:
            case Custom2DState.draw_WJX_whole:
                ClearChooseObj();
                ClearCurDrawTemp();
                break;
            // Custom polygon drawing needs its own set-up step after the clean-up.
            case Custom2DState.draw_aotu_tex:
                ClearChooseObj();
                ClearCurDrawTemp();
                OnSetStateDrawCustomPolygon();
                break;
            case Custom2DState.draw_line_px:
                ClearChooseObj();
                break;
            case Custom2DState.draw_polygon_rect_px:
            case Custom2DState.draw_polygon_ellipse_px:
            case Custom2DState.draw_polygon_wjx_px:
                ClearChooseObj();
                ClearCurDrawTemp();
                break;
            // Free mode and the four grid-line move modes keep the current selection and temporary
            // drawing unchanged.
            case Custom2DState.free:
                break;
            case Custom2DState.move_jgg_top_line:
                break;
            case Custom2DState.move_jgg_bottom_line:
                break;
            case Custom2DState.move_jgg_left_line:
                break;
            case Custom2DState.move_jgg_right_line:
                break;
        }
        if (null != OnActionChangeState)
            OnActionChangeState(drawstate);
    }
    bool b_on_fill_screen_click;
    public void SetTempDrawLinesMM(List<LineOpen> _temp_draw_line_mm)
    {
        temp_draw_line_mm = _temp_draw_line_mm;
    }
    public void ClearChooseObj()
    {
        AddCurentChoose(null);
    }
    public void SetParent(CustomWallController p)
    {
        parent = p;
    }
    Vector2 temp_down_draw_pol;
    System.Type t_kuangxuan;
    bool b_drag = false;
    /// <summary>
    /// Resets editing defaults. It creates the selection and temporary line lists but no object
    /// lists, because InitObj builds those.
    /// </summary>
    public override void InitVariable()
    {
        drawstate = Custom2DState.free;
        curent_choose = new List<DrawObj2Dnew>();
        temp_draw_line_mm = new List<LineOpen>();
        cur_temp_draw_line_mm = new List<LineOpen>();
        b_adsorption_x = false;
        b_adsorption_y = false;
        regular_num = 5;
        offset_magin = 150;
        offset_line_magin = 600;
        b_label = false;
        b_show_point = false;
    }

    /// <summary>
    /// Rebuilds every drawing object from the parent. The order matters: InitCustomPoints fills
    /// zdy_point, which InitCustomLieLine and InitCustomHangLine group, and their sorted results
    /// feed InitCustomLie and InitCustomHang.
    /// </summary>
    public override void InitObj()
    {
        if (parent == null)
        {
            return;
        }
        InitCustomLines();
        InitPXCloseLines();
        InitPXOpenLines();
        InitCustomAreas();
        InitSbuPlanes();
        InitAreaZhenlieItems();
        InitPXZhenlieItems();
        InitCustomPoints();
        InitPXOpenLinePoints();
        // Row and column guides and the bands between them are built only when the parent belongs
        // to a wall. Otherwise those four lists stay as they were.
        if (parent.b_isbelong_wall)
        {
            InitCustomLieLine();
            InitCustomHangLine();
            InitCustomLie();
            InitCustomHang();
        }
        InitJGGObj();
    }

    /// <summary>
    /// Makes one CustomLine2D for each non-null kit line. The list is cleared rather than replaced,
    /// so any reference to it held elsewhere stays valid.
    /// </summary>
    private void InitCustomLines()
    {
        if (parent == null)
        {
            return;
        }
        if (zdy_lines == null)
        {
            zdy_lines = new List<CustomLine2D>();
        }
        else
        {
            zdy_lines.Clear();
        }
        if (parent.kit == null || parent.kit.lines == null)
        {
            return;
        }
        for (int i = 0; i < parent.kit.lines.Count; i++)
        {
            if (parent.kit.lines[i] == null)
            {
                continue;
            }
            var clone = new CustomLine2D(parent.kit.lines[i]);
            zdy_lines.Add(clone);
        }
    }
    //闭合区间
    private void InitPXCloseLines()
    {
        if (parent == null)
        {
            return;
        }
        if (px_close_line == null)
        {
            px_close_line = new List<CustomPXLineClose2D>();
        }
        else
        {
            px_close_line.Clear();
        }
        if (parent.kit == null || parent.kit.pxs == null)
        {
            return;
        }
        for (int i = 0; i < parent.kit.pxs.Count; i++)
        {
            if (parent.kit.pxs[i] == null || parent.kit.pxs[i].info == null)
            {
                continue;
            }
            var planeCustomPXOpenLineInfo = parent.kit.pxs[i].info.lineinfo as PlaneCustomPXCloseLineInfo;
            if (planeCustomPXOpenLineInfo == null)
            {
                continue;
            }
            var clone = new CustomPXLineClose2D(planeCustomPXOpenLineInfo, parent.kit.pxs[i]);
            px_close_line.Add(clone);
        }
    }
    //带开口拼斜线
    private void InitPXOpenLines()
    {
        if (parent == null)
        {
            return;
        }
        if (px_open_line == null)
        {
            px_open_line = new List<CustomPXLineOpen2D>();
        }
        else
        {
            px_open_line.Clear();
        }
        if (parent.kit == null || parent.kit.pxs == null)
        {
            return;
        }
        for (int i = 0; i < parent.kit.pxs.Count; i++)
        {
            if (parent.kit.pxs[i] == null || parent.kit.pxs[i].info == null)
            {
                continue;
            }
            var planeCustomPXOpenLineInfo = parent.kit.pxs[i].info.lineinfo as PlaneCustomPXOpenLineInfo;
            if (planeCustomPXOpenLineInfo == null || planeCustomPXOpenLineInfo.lines == null)
            {
                continue;
            }
            for (int j = 0; j < planeCustomPXOpenLineInfo.lines.Count; j++)
            {
                var group = planeCustomPXOpenLineInfo.lines[j];
                if (group == null || group.lines == null)
                {
                    continue;
                }
                for (int k = 0; k < group.lines.Count; k++)
                {
                    var line = group.lines[k];
                    if (line == null)
                    {
                        continue;
                    }
                    var clone = new CustomPXLineOpen2D(line, parent.kit.pxs[i]);
                    px_open_line.Add(clone);
                }
            }

        }
    }
    /// <summary>
    /// The result lists closed areas first, then cut areas together with the root area. Each part
    /// is sorted by ascending area.
    /// </summary>
    private void InitCustomAreas()
    {
        if (parent == null)
        {
            return;
        }
        if (zdy_areas == null)
        {
            zdy_areas = new List<CustomArea2D>();
        }
        else
        {
            zdy_areas.Clear();
        }
        if (parent.kit == null)
        {
            return;
        }
        List<CustomArea2D> cut_areas = new List<CustomArea2D>();

        if (parent.kit.zdys_cut != null)
        {
            for (int i = 0; i < parent.kit.zdys_cut.Count; i++)
            {
                if (parent.kit.zdys_cut[i] == null)
                {
                    continue;
                }
                var clone = new CustomArea2D(parent.kit.zdys_cut[i]);
                cut_areas.Add(clone);
            }
        }
        // The root area is always added, even when there are no cut areas, so a kit that passed
        // the null check yields at least one area.
        CustomArea2D root_zdy = new CustomArea2D(parent.kit.root);
        cut_areas.Add(root_zdy);
        // Sorting after the root is added puts the root among the cut areas by size. With cut
        // areas of 10 and 50 and a root of 100, the order is 10, 50, 100.
        cut_areas = cut_areas.OrderBy(x => x.area).ToList();
        List<CustomArea2D> close_areas = new List<CustomArea2D>();
        if (parent.kit.zdys_close != null)
        {
            for (int i = 0; i < parent.kit.zdys_close.Count; i++)
            {
                if (parent.kit.zdys_close[i] == null)
                {
                    continue;
                }
                var clone = new CustomArea2D(parent.kit.zdys_close[i]);

                close_areas.Add(clone);
            }
        }
        close_areas = close_areas.OrderBy(x => x.area).ToList();

        zdy_areas.AddRange(close_areas);
        zdy_areas.AddRange(cut_areas);

    }

    /// <summary>
    /// Makes one sub-plane object for each non-null sub kit.
    /// </summary>
    private void InitSbuPlanes()
    {
        if (parent == null)
        {
            return;
        }
        if (sub_planes == null)
        {
            sub_planes = new List<CustomSubPlane2D>();
        }
        else
        {
            sub_planes.Clear();
        }
        if (parent.kit == null)
        {
            return;
        }
        if (parent.kit.subs_kits != null)
        {
            for (int i = 0; i < parent.kit.subs_kits.Count; i++)
            {
                if (parent.kit.subs_kits[i] == null)
                {
                    continue;
                }
                var clone = new CustomSubPlane2D(parent.kit.subs_kits[i]);
                sub_planes.Add(clone);
            }
        }
    }
    /// <summary>
    /// Makes one array item for each entry of each closed area's array. The shared array settings
    /// go in, and the last argument true marks the item as coming from an area.
    /// </summary>
    void InitAreaZhenlieItems()
    {
        if (parent == null)
        {
            return;
        }
        if (area_zhenlie_items == null)
        {
            area_zhenlie_items = new List<PlateHoleZhenLieItem2D>();
        }
        else
        {
            area_zhenlie_items.Clear();
        }
        if (parent.kit == null)
        {
            return;
        }
        if (parent.kit.zdys_close == null)
        {
            return;
        }
        for (int q = 0; q < parent.kit.zdys_close.Count; q++)
        {
            if (parent.kit.zdys_close[q] == null || parent.kit.zdys_close[q].info == null || parent.kit.zdys_close[q].info.zhenlie == null || parent.kit.zdys_close[q].info.zhenlie.items == null)
            {
                continue;
            }
            for (int i = 0; i < parent.kit.zdys_close[q].info.zhenlie.items.Count; i++)
            {
                var clone = new PlateHoleZhenLieItem2D(parent.kit.zdys_close[q].info.zhenlie.zl, parent.kit.zdys_close[q].info.zhenlie.items[i], true);
                area_zhenlie_items.Add(clone);
            }
        }
    }
    /// <summary>
    /// Same as the area version for patterns, with false as the source flag.
    /// </summary>
    void InitPXZhenlieItems()
    {
        if (parent == null)
        {
            return;
        }
        if (px_zhenlie_items == null)
        {
            px_zhenlie_items = new List<PlateHoleZhenLieItem2D>();
        }
        else
        {
            px_zhenlie_items.Clear();
        }
        if (parent.kit == null)
        {
            return;
        }
        if (parent.kit.pxs == null)
        {
            return;
        }
        for (int q = 0; q < parent.kit.pxs.Count; q++)
        {
            if (parent.kit.pxs[q] == null || parent.kit.pxs[q].info == null || parent.kit.pxs[q].info.zhenlie == null || parent.kit.pxs[q].info.zhenlie.items == null)
            {
                continue;
            }
            for (int i = 0; i < parent.kit.pxs[q].info.zhenlie.items.Count; i++)
            {
                var clone = new PlateHoleZhenLieItem2D(parent.kit.pxs[q].info.zhenlie.zl, parent.kit.pxs[q].info.zhenlie.items[i], false);
                px_zhenlie_items.Add(clone);
            }
        }
    }
    /// <summary>
    /// Makes one point object for each distinct line endpoint. Each point lists the ids of every
    /// cut line that ends there.
    /// </summary>
    void InitCustomPoints()
    {
        if (parent == null)
        {
            return;
        }
        if (zdy_point == null)
        {
            zdy_point = new List<CustomPoint2D>();
        }
        else
        {
            zdy_point.Clear();
        }
        if (parent.data == null || parent.data.data == null)
        {
            return;
        }
        Dictionary<Data.Common.DPoint2, List<int>> cache = new Dictionary<Data.Common.DPoint2, List<int>>();
        for (int i = 0; i < parent.data.data.ls.Count; i++)
        {
            var data = parent.data.data.ls[i];
            if (data == null)
            {
                continue;
            }
            var slAct = data.line;
            if (slAct == null)
            {
                continue;
            }
            // Lines whose type is above 1000 give no endpoints.
            if (slAct.type > 1000)
            {
                continue;
            }
            AddPointToMap(data, slAct.start, cache);
            AddPointToMap(data, slAct.end, cache);
        }
        // The first endpoint found in each group is the point's position.
        foreach (var a in cache)
        {
            var clone = new CustomPoint2D(parent.kit, a.Key.ToVector2(), a.Value);
            zdy_point.Add(clone);
        }
    }
    /// <summary>
    /// Groups open-line pattern endpoints by position rounded to whole units, so every point lists
    /// the single lines that meet there.
    /// </summary>
    private void InitPXOpenLinePoints()
    {
        if (parent == null)
        {
            return;
        }
        if (px_point == null)
        {
            px_point = new List<PXOpenLinePoint2D>();
        }
        else
        {
            px_point.Clear();
        }
        if (parent.data == null || parent.data.data == null)
        {
            return;
        }

        Dictionary<string, List<PlaneCustomPXSingeOpenLineInfo>> cache = new Dictionary<string, List<PlaneCustomPXSingeOpenLineInfo>>();

        // Without a kit or a pattern list there are no open-line points to collect.
        if (parent.kit == null || parent.kit.pxs == null)
        {
            return;
        }
        for (int i = 0; i < parent.kit.pxs.Count; i++)
        {
            if (parent.kit.pxs[i] == null)
            {
                continue;
            }
            if (parent.kit.pxs[i].info == null)
            {
                continue;
            }
            var planeCustomPXOpenLineInfo = parent.kit.pxs[i].info.lineinfo as PlaneCustomPXOpenLineInfo;
            if (planeCustomPXOpenLineInfo == null)
            {
                continue;
            }
            if (planeCustomPXOpenLineInfo.lines == null)
            {
                continue;
            }


            for (int j = 0; j < planeCustomPXOpenLineInfo.lines.Count; j++)
            {
                if (planeCustomPXOpenLineInfo.lines[j] == null)
                {
                    continue;
                }
                if (planeCustomPXOpenLineInfo.lines[j].lines == null)
                {
                    continue;
                }
                for (int k = 0; k < planeCustomPXOpenLineInfo.lines[j].lines.Count; k++)
                {
                    if (planeCustomPXOpenLineInfo.lines[j].lines[k] == null)
                    {
                        continue;
                    }
                    var slAct = planeCustomPXOpenLineInfo.lines[j].lines[k].line;
                    if (slAct == null)
                    {
                        continue;
                    }


                    var p1 = slAct.start;
                    var p2 = slAct.end;

                    // Rounding merges nearby endpoints: (100.4, 200.6) and (99.6, 201.2) both give
                    // the key x=100,y=201.
                    string key_p1 = "x=" + Mathf.RoundToInt(p1.x).ToString() + ",y=" + Mathf.RoundToInt(p1.y).ToString();
                    string key_p2 = "x=" + Mathf.RoundToInt(p2.x).ToString() + ",y=" + Mathf.RoundToInt(p2.y).ToString();
                    if (cache.ContainsKey(key_p1))
                    {
                        cache[key_p1].Add(planeCustomPXOpenLineInfo.lines[j].lines[k]);
                    }
                    else
                    {
                        cache.Add(key_p1, new List<PlaneCustomPXSingeOpenLineInfo>() { planeCustomPXOpenLineInfo.lines[j].lines[k] });
                    }
                    if (cache.ContainsKey(key_p2))
                    {
                        cache[key_p2].Add(planeCustomPXOpenLineInfo.lines[j].lines[k]);
                    }
                    else
                    {
                        cache.Add(key_p2, new List<PlaneCustomPXSingeOpenLineInfo>() { planeCustomPXOpenLineInfo.lines[j].lines[k] });
                    }

                }
            }

        }
        // The key text is parsed back into coordinates. Only keys that split into exactly two
        // entries make a point, and a value that fails to parse leaves that coordinate at 0.
        foreach (var v in cache)
        {
            var maps = StringHelper.GetMaps(v.Key);

            if (maps.Count == 2)
            {
                int x = 0;
                int y = 0;
                foreach (var smap in maps)
                {
                    if (smap.Key == "x")
                    {
                        int.TryParse(smap.Value, out x);
                    }
                    else if (smap.Key == "y")
                    {
                        int.TryParse(smap.Value, out y);
                    }
                }
                maps.Clear();
                var clone = new PXOpenLinePoint2D(parent.kit, new Vector2(x, y), v.Value);
                px_point.Add(clone);
            }
        }
        cache.Clear();
    }
    /// <summary>
    /// Makes one column guide for each rounded x shared by points for which CheckHaveLineHV is
    /// true. Points at x = 99.7 and 100.2 share the column 100.
    /// </summary>
    void InitCustomLieLine()
    {
        if (parent == null)
        {
            return;
        }
        if (zdy_lie_line == null)
        {
            zdy_lie_line = new List<CustomLieLine>();
        }
        else
        {
            zdy_lie_line.Clear();
        }
        // Columns start bc_magin below the parent's start_y.
        int start_y = parent.start_y - bc_magin;
        Dictionary<int, List<CustomPoint2D>> cache = new Dictionary<int, List<CustomPoint2D>>();
        for (int i = 0; i < zdy_point.Count; i++)
        {
            var pntAct = zdy_point[i];
            if (!pntAct.CheckHaveLineHV())
            {
                continue;
            }
            int x = Mathf.RoundToInt(pntAct.point.x);
            if (cache.ContainsKey(x))
            {
                cache[x].Add(pntAct);
            }
            else
            {
                cache.Add(x, new List<CustomPoint2D>() { pntAct });
            }
        }

        foreach (var a in cache)
        {
            var clone = new CustomLieLine(a.Key, start_y, a.Value);
            zdy_lie_line.Add(clone);

        }
        // Sorting by x makes neighbouring entries adjacent columns, which InitCustomLie depends
        // on.
        zdy_lie_line = zdy_lie_line.OrderBy(a => a.x).ToList();
    }

    /// <summary>
    /// Row counterpart of InitCustomLieLine: points are grouped by rounded y, rows start bc_magin
    /// left of start_x, and the list is sorted by y.
    /// </summary>
    void InitCustomHangLine()
    {
        if (parent == null)
        {
            return;
        }
        if (zdy_hang_line == null)
        {
            zdy_hang_line = new List<CustomHangLine>();
        }
        else
        {
            zdy_hang_line.Clear();
        }
        int start_x = parent.start_x - bc_magin;
        Dictionary<int, List<CustomPoint2D>> cache = new Dictionary<int, List<CustomPoint2D>>();
        for (int i = 0; i < zdy_point.Count; i++)
        {
            var pntAct = zdy_point[i];
            if (!pntAct.CheckHaveLineHV())
            {
                continue;
            }
            int y = Mathf.RoundToInt(pntAct.point.y);
            if (cache.ContainsKey(y))
            {
                cache[y].Add(pntAct);
            }
            else
            {
                cache.Add(y, new List<CustomPoint2D>() { pntAct });
            }
        }

        foreach (var a in cache)
        {
            var clone = new CustomHangLine(a.Key, start_x, a.Value);
            zdy_hang_line.Add(clone);

        }
        zdy_hang_line = zdy_hang_line.OrderBy(a => a.y).ToList();
    }
    /// <summary>
    /// Makes one band for each pair of neighbouring sorted columns, so n columns give n - 1 bands.
    /// Fewer than two columns leave the list empty.
    /// </summary>
    void InitCustomLie()
    {
        if (zdy_lie == null)
        {
            zdy_lie = new List<CustomLie>();
        }
        else
        {
            zdy_lie.Clear();
        }
        if (zdy_lie_line.Count >= 2)
        {
            for (int i = 0; i < zdy_lie_line.Count - 1; i++)
            {
                var ax = zdy_lie_line[i];
                var bx = zdy_lie_line[i + 1];

                var clone = new CustomLie(ax, bx);
                zdy_lie.Add(clone);
            }
        }
    }
    /// <summary>
    /// Row counterpart of InitCustomLie: n sorted rows give n - 1 bands.
    /// </summary>
    void InitCustomHang()
    {
        if (zdy_hang == null)
        {
            zdy_hang = new List<CustomHang>();
        }
        else
        {
            zdy_hang.Clear();
        }
        if (zdy_hang_line.Count >= 2)
        {
            for (int i = 0; i < zdy_hang_line.Count - 1; i++)
            {
                var ax = zdy_hang_line[i];
                var bx = zdy_hang_line[i + 1];
                var clone = new CustomHang(ax, bx);
                zdy_hang.Add(clone);
            }
        }
    }
    /// <summary>
    /// Keys are compared with DPoint2.CheckEqual instead of a dictionary lookup, so the match
    /// follows CheckEqual's rule for equal points. A match adds the line id to the existing key.
    /// Otherwise the endpoint becomes a new key. A null endpoint is ignored.
    /// </summary>
    void AddPointToMap(Data.House.Client.CPlaneCustomCutLine sl, Data.Common.DPoint2 p, Dictionary<Data.Common.DPoint2, List<int>> dic)
    {
        if (p == null)
        {
            return;
        }
        Data.Common.DPoint2 member = null;
        foreach (var a in dic)
        {
            if (Data.Common.DPoint2.CheckEqual(a.Key, p))
            {
                member = a.Key;
                break;
            }
        }
        if (member != null)
        {
            dic[member].Add(sl.cut_line_id);
            return;
        }
        dic.Add(p, new List<int>() { sl.cut_line_id });
    }
    /// <summary>
    /// Only creates or empties the grid list, and adds nothing to it.
    /// </summary>
    void InitJGGObj()
    {
        if (jgg == null)
        {
            jgg = new List<PlaneJGG>();
        }
        else
        {
            jgg.Clear();
        }
    }
    void InitEvent()
    {

    }
    /// <summary>
    /// Places the magnifier under the pointer. In the listed drag and handle-move states the raw
    /// pointer position is used. Every other state passes it through CheckOrthographicScreenPoint
    /// first.
    /// </summary>
    void LoopTakeObserve()
    {
        if (camera23D == null | observe == null)
        {
            return;
        }
        Vector2 screen = new Vector2(mousePosition.x, mousePosition.y);
        if (drawstate != Custom2DState.move_custom_lie_line
            && drawstate != Custom2DState.cut_vertical
            && drawstate != Custom2DState.move_custom_hang_line
            && drawstate != Custom2DState.cut_horizontal
            && drawstate != Custom2DState.on_move_arc_node
            && drawstate != Custom2DState.on_move_sin_node
            && drawstate != Custom2DState.on_move_bse_node1
            && drawstate != Custom2DState.on_move_bse_node2
            && drawstate != Custom2DState.on_ctrl_close_area_anchor
            && drawstate != Custom2DState.on_ctrl_close_area_width
            && drawstate != Custom2DState.on_ctrl_close_area_length
            && drawstate != Custom2DState.on_ctrl_close_area_jx_o
            && drawstate != Custom2DState.on_move_close_area
            && drawstate != Custom2DState.on_ctrl_close_area_rotate
            && drawstate != Custom2DState.move_area_start_uv
            && drawstate != Custom2DState.on_ctrl_close_px_anchor
            && drawstate != Custom2DState.on_ctrl_close_px_width
            && drawstate != Custom2DState.on_ctrl_close_px_length
            && drawstate != Custom2DState.on_ctrl_close_px_jx_o
            && drawstate != Custom2DState.on_move_close_px
            && drawstate != Custom2DState.on_ctrl_close_px_rotate
            )
        {
            screen = CheckOrthographicScreenPoint(screen);
        }

        // The magnifier uses half the main camera's orthographic size, up to 0.5. A size of 0.6
        // gives 0.3, and 2 gives 1, capped to 0.5.
        float camera_size = camera23D.orthographicSize * 0.5f;
        if (camera_size > 0.5f)
        {
            camera_size = 0.5f;
        }
        observe.SetCameraSize(camera_size);
        Vector2 worldpos = ScreenToWorldPoint_Orthographic(screen, 0);
        // The 2D position is scaled down by 1000. Its x becomes world x and its y becomes world z,
        // while the height is kept at the main camera's height.
        observe.transform.position = new Vector3(worldpos.x / 1000, camera23D.transform.position.y, worldpos.y / 1000);
    }
    /// <summary>
    /// Shows or hides the magnifier and its UI together, skipping whichever one is not assigned.
    /// </summary>
    void ShowObserve(bool b)
    {
        if (observe != null)
            observe.gameObject.SetActive(b);
        if (observe_ui != null)
            observe_ui.gameObject.SetActive(b);
    }
}
