/*
 * Turns the plane managers held by the editor control manager into lists of 2D GL draw objects,
 * and saves or restores editor state to history data. Init must run first: it casts the manager to
 * PlaneEditorControlMng, and every builder and coordinate helper returns an empty or zero result
 * while that cast value is null. RefreshDrawObjs clears and refills every list in a fixed order.
 * The row and column builders read zdy_point, so InitCustomPoints must run before them, and the
 * between-line builders pair the sorted row and column lists. ToHistoryData and ParsingHistoryData
 * round-trip the draw state and the temporary lines through a PlaneData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 2D面料编辑
/// </summary>
public partial class PlaneEditorControl2D : EditorControl2D
{
    /// <summary>
    /// 2D面板编辑相关的控制指令
    /// </summary>
    private PlaneEditorControlMng controlmng { get; set; }
    /// <summary>
    /// 2D显示状态
    /// </summary>
    public Custom2DState drawstate { get; protected set; }
    /// <summary>
    /// 多边形边数
    /// </summary>
    public int regular_num { get; private set; }
    /// <summary>
    /// 偏移距离
    /// </summary>
    public int offset_magin { get; private set; }
    /// <summary>
    /// 偏移线的偏移距离
    /// </summary>
    public int offset_line_magin { get; private set; }
    /// <summary>
    /// 组合按钮按下时是否再空白区域点击了鼠标
    /// </summary>
    bool b_on_fill_screen_click;
    /// <summary>
    /// 临时偏移线
    /// </summary>
    private List<LineOpen> ls_temp_offset_line;
    /// <summary>
    /// 边包尺寸，上下左右
    /// </summary>
    public const int bc_magin = 200;
    /// <summary>
    /// 移动行列线到离开后的最小距离
    /// </summary>
    public const int move_hang_lie_min_width = 50;
    /// <summary>
    /// 拆解状态下相机大小的系数
    /// </summary>
    public const float bc_show_mm_camera_size = 0.8f;
    /// <summary>
    /// Sets the starting defaults after the base awake logic: free draw state, five polygon sides,
    /// offset distances of 150 and 600, and the cut tab as the active tab.
    /// </summary>
    protected override void OnAwakeDo()
    {
        // The base call runs first, so the values assigned below replace anything the base may
        // have set for the shared tab_type.
        base.OnAwakeDo();

        drawstate = Custom2DState.free;

        regular_num = 5;
        offset_magin = 150;
        offset_line_magin = 600;

        //默认为剪切板模式
        tab_type = EditorTabType.e_plane_cut;
    }
    /// <summary>
    /// Adds nothing to the base destroy behavior.
    /// </summary>
    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }
    /// <summary>
    /// Adds nothing to the base per-frame update.
    /// </summary>
    protected override void OnUpdateDo()
    {
        base.OnUpdateDo();
    }
    /// <summary>
    /// Adds nothing to the base post-render step.
    /// </summary>
    protected override void OnPostRenderDo()
    {
        base.OnPostRenderDo();
    }
    /// <summary>
    /// 设置管理器
    /// </summary>
    /// <param name="p"></param>
    public override void Init(EditorControlMng p)
    {
        base.Init(p);
        // The cast uses 'as', so a manager of another type gives null instead of an exception.
        // After that, every Init builder leaves its list empty and both coordinate helpers return
        // zero.
        controlmng = p as PlaneEditorControlMng;
    }
    /// <summary>
    /// 面料编辑专用的世界坐标到世界坐标
    /// </summary>
    /// <param name="pp_mm"></param>
    /// <returns></returns>
    public Vector3 PlaneWorldToWorld3(Vector2 pp_mm)
    {
        // Vector2.zero converts implicitly to a Vector3 of (0,0,0), which is what callers get when
        // no plane manager is set.
        if (controlmng == null) { return Vector2.zero; }
        return controlmng.Vector2ToVector3(pp_mm);
    }
    /// <summary>
    /// 屏幕转换世界坐标
    /// </summary>
    /// <param name="sp"></param>
    public Vector3 ScreenToWorld3(Vector2 sp)
    {
        // The conversion itself does not use controlmng, but this guard still returns zero
        // whenever no plane manager is set, so callers get no conversion before Init.
        if (controlmng == null) { return Vector2.zero; }
        Vector3 pp_px = new Vector3(sp.x, sp.y, 0);
        var ll_mm = ScreenPoint3ToWorldPoint3MM(pp_px);
        return ll_mm;
    }
    /// <summary>
    /// 写入历史数据
    /// </summary>
    /// <param name="m_type"></param>
    public PlaneData ToHistoryData(EditorModelType m_type, PlaneData data)
    {
        if (data == null) { return data; }
        data.m_type = m_type;
        data.tab_type = tab_type;
        // The enum is stored as its int value. ParsingHistoryData casts it back, so the numbering
        // of Custom2DState must not change between save and restore.
        data.drawstate = (int)drawstate;

        //临时线
        data.templines = CPTLine.ToLine(temp_draw_line_mm);
        return data;
    }
    /// <summary>
    /// 解析历史数据
    /// </summary>
    public void ParsingHistoryData(PlaneData data)
    {
        if (data == null) { return; }
        // The int is cast straight back to Custom2DState with no range check, so any stored number
        // is passed to SetState.
        SetState((Custom2DState)data.drawstate);
        // Replaces the temporary line list as a whole instead of merging into the current one.
        temp_draw_line_mm = CPTLine.ToLine(data.templines);
    }

    //2D显示数据--------------------------------------------------------start
    /// <summary>
    /// 自定义线
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneLineCut> zdy_lines { get; private set; }
    /// <summary>
    /// 封闭px
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneCloseLinePX> px_close_line { get; private set; }
    /// <summary>
    /// 开口px
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneOpenLinePX> px_open_line { get; private set; }
    /// <summary>
    /// 自定义区域
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneAre> zdy_areas { get; private set; }
    /// <summary>
    /// 选择附加片
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneSub> sub_planes { get; private set; }
    /// <summary>
    /// 自定义切点
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlanePointCut> zdy_point { get; private set; }
    /// <summary>
    /// px切点
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlanePointPX> px_point { get; private set; }
    /// <summary>
    /// 自定义竖线
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneLieLine> zdy_lie_line { get; private set; }
    /// <summary>
    /// 自定义横线
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneHangLine> zdy_hang_line { get; private set; }
    /// <summary>
    /// 自定义竖线中间点
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneLieLineBetween> zdy_lie { get; private set; }
    /// <summary>
    /// 自定义横线中间点
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneHangLineBetween> zdy_hang { get; private set; }
    /// <summary>
    /// 区域针列
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneAreaZhenLieItem> area_zhenlie_items { get; private set; }
    /// <summary>
    /// px针列
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlanePXZhenLieItem> px_zhenlie_items { get; private set; }
    /// <summary>
    /// 中封面板工艺
    /// </summary>
    public List<GLDraw.GLDrawObj2DPlaneJGG> jgg { get; private set; }
    /// <summary>
    /// 直接计算数据
    /// </summary>
    public override void RefreshDrawObjs()
    {
        InitCustomLines();
        InitPXCloseLines();
        InitPXOpenLines();
        InitCustomAreas();
        InitSbuPlanes();
        InitAreaZhenlieItems();
        InitPXZhenlieItems();
        // Must come before the two row and column builders below, which group the points it
        // produces.
        InitCustomPoints();
        InitPXOpenLinePoints();
        InitCustomLieLine();
        InitCustomHangLine();
        InitCustomLie();
        InitCustomHang();
        InitPlaneJGG();
    }
    /// <summary>
    /// One cut-line draw object for each non-null cut line of each non-null kit. Like every builder
    /// here, it clears or creates the list before checking the manager, so the list is never null
    /// after a refresh and is empty when there is nothing to draw.
    /// </summary>
    private void InitCustomLines()
    {
        // Clearing the existing list keeps the same list instance, but callers should not hold a
        // reference, because several other builders replace their list with a new sorted one.
        if (zdy_lines == null) { zdy_lines = new List<GLDraw.GLDrawObj2DPlaneLineCut>(); } else { zdy_lines.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var kit = controlmng.mngs[i];
            if (kit == null) { continue; }
            var clss = kit.GetCutLines();
            if (clss != null)
            {
                for (int j = 0; j < clss.Count; j++)
                {
                    var xyx = clss[j];
                    if (xyx == null) { continue; }
                    var obj = new GLDraw.GLDrawObj2DPlaneLineCut(this, xyx);
                    zdy_lines.Add(obj);
                }
            }
        }
    }
    /// <summary>
    /// One draw object per PX whose line manager is a closed-line manager. Each object wraps the PX
    /// itself, not its individual lines.
    /// </summary>
    private void InitPXCloseLines()
    {
        if (px_close_line == null) { px_close_line = new List<GLDraw.GLDrawObj2DPlaneCloseLinePX>(); } else { px_close_line.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var kit = controlmng.mngs[i];
            if (kit == null) { continue; }
            var pxs = kit.GetPXs();
            if (pxs != null)
            {
                for (int j = 0; j < pxs.Count; j++)
                {
                    var px = pxs[j];
                    if (px == null) { continue; }
                    var lineMng = px.GetLineMng();
                    // An 'is' test is used here, so a null line manager also fails and the PX is
                    // skipped.
                    if (!(lineMng is NewPlaneCustomPXCloseLineMng)) { continue; }
                    var obj = new GLDraw.GLDrawObj2DPlaneCloseLinePX(this, px);
                    px_close_line.Add(obj);
                }
            }
        }
    }
    /// <summary>
    /// Walks four levels from kit to PX, to open-line manager, to line group, to line, and adds one
    /// draw object per non-null leaf line. A null at any level skips only that branch.
    /// </summary>
    private void InitPXOpenLines()
    {
        if (px_open_line == null) { px_open_line = new List<GLDraw.GLDrawObj2DPlaneOpenLinePX>(); } else { px_open_line.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var kit = controlmng.mngs[i];
            if (kit == null) { continue; }
            var pxs = kit.GetPXs();
            if (pxs != null)
            {
                for (int j = 0; j < pxs.Count; j++)
                {
                    var px = pxs[j];
                    if (px == null) { continue; }
                    var lineMng = px.GetLineMng() as NewPlaneCustomPXOpenLineMng;
                    if (lineMng == null) { continue; }
                    var clss = lineMng.GetLines();
                    if (clss != null)
                    {
                        for (int z = 0; z < clss.Count; z++)
                        {
                            var cls = clss[z];
                            if (cls == null) { continue; }
                            var objs = cls.GetLines();
                            if (objs != null)
                            {
                                for (int k = 0; k < objs.Count; k++)
                                {
                                    var xyx = objs[k];
                                    if (xyx == null) { continue; }
                                    var obj = new GLDraw.GLDrawObj2DPlaneOpenLinePX(this, xyx);
                                    px_open_line.Add(obj);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds the area list kit by kit. Within a kit, closed areas come first, sorted by ascending
    /// area, then cut areas together with the root area, also sorted by ascending area. Kits are
    /// appended in manager order with no sort across kits. Example: cut areas 300, root 1000, and
    /// closed areas 50 and 20 give the order 20, 50, 300, 1000.
    /// </summary>
    private void InitCustomAreas()
    {
        if (zdy_areas == null) { zdy_areas = new List<GLDraw.GLDrawObj2DPlaneAre>(); } else { zdy_areas.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        List<GLDraw.GLDrawObj2DPlaneAre> temp_lt_01 = new List<GLDraw.GLDrawObj2DPlaneAre>();
        List<GLDraw.GLDrawObj2DPlaneAre> temp_lt_02 = new List<GLDraw.GLDrawObj2DPlaneAre>();
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var kit = controlmng.mngs[i];
            if (kit == null) { continue; }
            // The temp lists are reused for each kit. After OrderBy they refer to new lists whose
            // items were already copied out by AddRange, so clearing them here does not touch
            // zdy_areas.
            temp_lt_01.Clear();
            temp_lt_02.Clear();
            var cuts = kit.GetZdyCut();
            if (cuts != null)
            {
                for (int j = 0; j < cuts.Count; j++)
                {
                    if (cuts[j] == null) { continue; }
                    var obj = new GLDraw.GLDrawObj2DPlaneAre(this, cuts[j]);
                    temp_lt_01.Add(obj);
                }
            }
            // The root area joins the cut areas before sorting, so it can land anywhere in that
            // group depending on its size.
            var cut = kit.GetZdyRoot();
            if (cut != null)
            {
                var obj = new GLDraw.GLDrawObj2DPlaneAre(this, cut);
                temp_lt_01.Add(obj);
            }
            temp_lt_01 = temp_lt_01.OrderBy(x => x.area).ToList();
            var close = kit.GetZdyClose();
            if (close != null)
            {
                for (int j = 0; j < close.Count; j++)
                {
                    if (close[j] == null) { continue; }
                    var obj = new GLDraw.GLDrawObj2DPlaneAre(this, close[j]);
                    temp_lt_02.Add(obj);
                }
            }
            temp_lt_02 = temp_lt_02.OrderBy(x => x.area).ToList();
            // Closed areas are added before cut areas. Any code that relies on the list order,
            // such as drawing or hit testing, sees closed areas first within each kit.
            zdy_areas.AddRange(temp_lt_02);
            zdy_areas.AddRange(temp_lt_01);
        }
    }
    /// <summary>
    /// Collects sub-plane draw objects from every kit, then sorts all of them together by ascending
    /// bounds area. Unlike the area list, the order here is global, not per kit.
    /// </summary>
    private void InitSbuPlanes()
    {
        if (sub_planes == null) { sub_planes = new List<GLDraw.GLDrawObj2DPlaneSub>(); } else { sub_planes.Clear(); }
        // No Count check is needed, because an empty manager list just skips the loop and leaves
        // the list empty.
        if (controlmng == null || controlmng.mngs == null) { return; }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var kit = controlmng.mngs[i];
            if (kit == null) { continue; }
            var subkits = kit.GetSubKit();
            if (subkits != null)
            {
                for (int j = 0; j < subkits.Count; j++)
                {
                    var subkit = subkits[j];
                    if (subkit == null) { continue; }
                    var obj = new GLDraw.GLDrawObj2DPlaneSub(this, subkit);
                    sub_planes.Add(obj);
                }
            }
        }
        // The sort returns a new list, so sub_planes is not the instance that was cleared above.
        sub_planes = sub_planes.OrderBy(v => v.GetBoundsArea()).ToList();
    }
    /// <summary>
    /// Adds one draw object per needle-row item of each closed area. Each object holds the shared
    /// zl, its own item, and the closed area that owns it.
    /// </summary>
    private void InitAreaZhenlieItems()
    {
        if (area_zhenlie_items == null) { area_zhenlie_items = new List<GLDraw.GLDrawObj2DPlaneAreaZhenLieItem>(); } else { area_zhenlie_items.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var kit = controlmng.mngs[i];
            if (kit == null) { continue; }
            var closes = kit.GetZdyClose();
            if (closes != null)
            {
                for (int j = 0; j < closes.Count; j++)
                {
                    var close = closes[j];
                    if (close == null) { continue; }
                    var line = close.GetLineMng();
                    if (line == null) { continue; }
                    var zhenlie = line.GetZhenLieInfo();
                    // A missing zl skips every item of that area, even when items is not empty.
                    if (zhenlie == null || zhenlie.zl == null) { continue; }
                    if (zhenlie.items == null) { continue; }
                    for (int k = 0; k < zhenlie.items.Count; k++)
                    {
                        var item = zhenlie.items[k];
                        if (item == null) { continue; }
                        var obj = new GLDraw.GLDrawObj2DPlaneAreaZhenLieItem(this, zhenlie.zl, item, close);
                        area_zhenlie_items.Add(obj);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same shape as the closed-area version, but it reads the needle-row info from each PX and
    /// passes the PX as the owner.
    /// </summary>
    private void InitPXZhenlieItems()
    {
        if (px_zhenlie_items == null) { px_zhenlie_items = new List<GLDraw.GLDrawObj2DPlanePXZhenLieItem>(); } else { px_zhenlie_items.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var kit = controlmng.mngs[i];
            if (kit == null) { continue; }
            var pxs = kit.GetPXs();
            if (pxs != null)
            {
                for (int j = 0; j < pxs.Count; j++)
                {
                    var px = pxs[j];
                    if (px == null) { continue; }
                    var zhenlie = px.GetZhenLieInfo();
                    if (zhenlie == null || zhenlie.zl == null) { continue; }
                    if (zhenlie.items == null) { continue; }
                    for (int k = 0; k < zhenlie.items.Count; k++)
                    {
                        var item = zhenlie.items[k];
                        if (item == null) { continue; }
                        var obj = new GLDraw.GLDrawObj2DPlanePXZhenLieItem(this, zhenlie.zl, item, px);
                        px_zhenlie_items.Add(obj);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds one point draw object per entry in each kit's cut-point dictionary. Each object gets
    /// the IDs of the cut lines that meet at that point. The output order follows the dictionary's
    /// enumeration order.
    /// </summary>
    private void InitCustomPoints()
    {
        if (zdy_point == null) { zdy_point = new List<GLDraw.GLDrawObj2DPlanePointCut>(); } else { zdy_point.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var kit = controlmng.mngs[i];
            if (kit == null) { continue; }
            var points = kit.points_cut;
            if (points != null && points.dic_points != null)
            {
                foreach (var obj in points.dic_points)
                {
                    var v = obj.Value;
                    if (v == null) { continue; }
                    var lineMngs = v.GetLines();
                    // A point whose line list is null gets no draw object at all. A point with an
                    // empty line list still gets one, with no IDs.
                    if (lineMngs != null)
                    {
                        List<int> ids = new List<int>();
                        for (int j = 0; j < lineMngs.Count; j++)
                        {
                            var lineMng = lineMngs[j];
                            if (lineMng == null) { continue; }
                            // Null line managers inside the list are skipped, so the ID list can
                            // be shorter than the line list.
                            var line_id = lineMng.GetCutLineID();
                            ids.Add(line_id);
                        }
                        var obj_gl = new GLDraw.GLDrawObj2DPlanePointCut(this, kit, v.GetPoint(), ids, v);
                        zdy_point.Add(obj_gl);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds one draw object per cut point on each open line of each PX with an open-line manager.
    /// Unlike the custom points, it passes the line-manager list itself, which may be null, instead
    /// of extracting IDs.
    /// </summary>
    private void InitPXOpenLinePoints()
    {
        if (px_point == null) { px_point = new List<GLDraw.GLDrawObj2DPlanePointPX>(); } else { px_point.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        for (int i = 0; i < controlmng.mngs.Count; i++)
        {
            var kit = controlmng.mngs[i];
            if (kit == null) { continue; }
            var pxs = kit.GetPXs();
            if (pxs != null)
            {
                for (int j = 0; j < pxs.Count; j++)
                {
                    var px = pxs[j];
                    if (px == null) { continue; }
                    var lineMng = px.GetLineMng() as NewPlaneCustomPXOpenLineMng;
                    if (lineMng == null) { continue; }
                    var lines = lineMng.GetLines();
                    if (lines != null)
                    {
                        for (int z = 0; z < lines.Count; z++)
                        {
                            var line = lines[z];
                            if (line == null) { continue; }
                            if (line.points_cut == null) { continue; }
                            var points = line.points_cut;
                            if (points != null && points.dic_points != null)
                            {
                                foreach (var obj in points.dic_points)
                                {
                                    var v = obj.Value;
                                    if (v == null) { continue; }
                                    var lineMngs = v.GetLines();
                                    if (pxs != null)
                                    {
                                        var obj_gl = new GLDraw.GLDrawObj2DPlanePointPX(this, kit, v.GetPoint(), lineMngs, v);
                                        px_point.Add(obj_gl);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Runs only when the manager's CheckIsSingeRect test passes, and reads the template bounds of
    /// the first kit only. It groups the points from zdy_point that report a connection through
    /// CheckHaveLineHV by their rounded x, and makes one column line per distinct x.
    /// </summary>
    private void InitCustomLieLine()
    {
        if (zdy_lie_line == null) { zdy_lie_line = new List<GLDraw.GLDrawObj2DPlaneLieLine>(); } else { zdy_lie_line.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        // If the single-rect test fails, the list stays empty, so InitCustomLie also produces
        // nothing.
        if (!controlmng.CheckIsSingeRect()) { return; }//切片不符合直接产品逻辑
        var kit = controlmng.mngs[0];
        if (kit == null) { return; }
        int minx = Mathf.RoundToInt(kit.GetTemplateMinX());
        int maxx = Mathf.RoundToInt(kit.GetTemplateMaxX());
        int miny = Mathf.RoundToInt(kit.GetTemplateMinY());
        int maxy = Mathf.RoundToInt(kit.GetTemplateMaxY());
        // Puts the top of the column lines bc_magin (200) beyond the template's minimum y. For
        // example, a miny of 0 gives -200.
        int shangbian = miny - bc_magin;
        //小于面板的切点开始放到行列线集合中
        Dictionary<int, List<GLDraw.GLDrawObj2DPlanePointCut>> dic_lien_line = new Dictionary<int, List<GLDraw.GLDrawObj2DPlanePointCut>>();
        //整理横竖线的切点相连
        for (int i = 0; i < zdy_point.Count; i++)
        {
            var point = zdy_point[i];
            //判断是否连接竖线
            bool b_lie_line = point.CheckHaveLineHV();
            if (b_lie_line)
            {
                // Rounding merges points whose x values are nearly equal. For example, 99.6 and
                // 100.4 both map to key 100, so they share one column line.
                int key = Mathf.RoundToInt(point.point.x);
                if (dic_lien_line.ContainsKey(key))
                {
                    dic_lien_line[key].Add(point);
                }
                else
                {
                    dic_lien_line.Add(key, new List<GLDraw.GLDrawObj2DPlanePointCut>() { point });
                }
            }
        }

        foreach (var v in dic_lien_line)
        {
            var gl_obj = new GLDraw.GLDrawObj2DPlaneLieLine(this, v.Key, shangbian, v.Value);
            zdy_lie_line.Add(gl_obj);
        }

        // Sorting by x makes neighbouring entries adjacent columns, which InitCustomLie depends on
        // when it pairs index i with index i+1.
        zdy_lie_line = zdy_lie_line.OrderBy(a => a.x).ToList();//根据横坐标排序
    }
    /// <summary>
    /// Mirror of InitCustomLieLine for rows. It groups connected points by rounded y and starts
    /// each row line bc_magin to the left of the template's minimum x.
    /// </summary>
    private void InitCustomHangLine()
    {
        if (zdy_hang_line == null) { zdy_hang_line = new List<GLDraw.GLDrawObj2DPlaneHangLine>(); } else { zdy_hang_line.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        if (!controlmng.CheckIsSingeRect()) { return; }//切片不符合直接产品逻辑
        var kit = controlmng.mngs[0];
        if (kit == null) { return; }
        int minx = Mathf.RoundToInt(kit.GetTemplateMinX());
        int maxx = Mathf.RoundToInt(kit.GetTemplateMaxX());
        int miny = Mathf.RoundToInt(kit.GetTemplateMinY());
        int maxy = Mathf.RoundToInt(kit.GetTemplateMaxY());
        // For example, a minx of 0 gives a starting x of -200.
        int zuobian = minx - bc_magin;
        //小于面板的切点开始放到行列线集合中
        Dictionary<int, List<GLDraw.GLDrawObj2DPlanePointCut>> dic_hang_line = new Dictionary<int, List<GLDraw.GLDrawObj2DPlanePointCut>>();
        //整理横竖线的切点相连
        for (int i = 0; i < zdy_point.Count; i++)
        {
            var point = zdy_point[i];
            //判断是否连接横竖线
            bool b_lie_line = point.CheckHaveLineHV();
            if (b_lie_line)
            {
                // Points whose y values round to the same integer share one row line.
                int key = Mathf.RoundToInt(point.point.y);
                if (dic_hang_line.ContainsKey(key))
                {
                    dic_hang_line[key].Add(point);
                }
                else
                {
                    dic_hang_line.Add(key, new List<GLDraw.GLDrawObj2DPlanePointCut>() { point });
                }
            }
        }

        foreach (var v in dic_hang_line)
        {
            var gl_obj = new GLDraw.GLDrawObj2DPlaneHangLine(this, v.Key, zuobian, v.Value);
            zdy_hang_line.Add(gl_obj);
        }

        // Sorting by y puts adjacent rows next to each other for InitCustomHang.
        zdy_hang_line = zdy_hang_line.OrderBy(a => a.y).ToList();//根据纵坐标排序
    }
    /// <summary>
    /// Makes one between object for each neighbouring pair of sorted column lines, so n columns
    /// give n-1 objects. For example, columns at x 0, 400 and 900 give the pairs (0,400) and
    /// (400,900).
    /// </summary>
    private void InitCustomLie()
    {
        if (zdy_lie == null) { zdy_lie = new List<GLDraw.GLDrawObj2DPlaneLieLineBetween>(); } else { zdy_lie.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        if (!controlmng.CheckIsSingeRect()) { return; }//切片不符合直接产品逻辑
        var kit = controlmng.mngs[0];
        if (kit == null) { return; }
        // With fewer than two columns there is no pair, so the list stays empty.
        if (zdy_lie_line.Count >= 2)
        {
            for (int i = 0; i < zdy_lie_line.Count - 1; i++)
            {
                var line01 = zdy_lie_line[i];
                var line02 = zdy_lie_line[i + 1];
                var obj = new GLDraw.GLDrawObj2DPlaneLieLineBetween(this, line01, line02);
                zdy_lie.Add(obj);
            }
        }
    }
    /// <summary>
    /// Row version of InitCustomLie. It pairs each sorted row line with the next one, so n rows
    /// give n-1 objects.
    /// </summary>
    private void InitCustomHang()
    {
        if (zdy_hang == null) { zdy_hang = new List<GLDraw.GLDrawObj2DPlaneHangLineBetween>(); } else { zdy_hang.Clear(); }
        if (controlmng == null || controlmng.mngs == null || controlmng.mngs.Count == 0) { return; }
        if (!controlmng.CheckIsSingeRect()) { return; }//切片不符合直接产品逻辑
        var kit = controlmng.mngs[0];
        if (kit == null) { return; }
        // Fewer than two row lines leave the list empty.
        if (zdy_hang_line.Count >= 2)
        {
            for (int i = 0; i < zdy_hang_line.Count - 1; i++)
            {
                var line01 = zdy_hang_line[i];
                var line02 = zdy_hang_line[i + 1];
                var obj = new GLDraw.GLDrawObj2DPlaneHangLineBetween(this, line01, line02);
                zdy_hang.Add(obj);
            }
        }
    }
    /// <summary>
    /// Holds at most one object. When the single-rect test passes, it adds one draw object built
    /// from the first kit, plus a flag saying whether the manager is the ceiling type.
    /// </summary>
    private void InitPlaneJGG()
    {
        if (jgg == null) { jgg = new List<GLDraw.GLDrawObj2DPlaneJGG>(); } else { jgg.Clear(); }
        if (controlmng == null || controlmng.mngs == null) return;
        if (!controlmng.CheckIsSingeRect()) { return; }//切片不符合直接产品逻辑
        // The ceiling flag comes from the runtime type of the manager, so the same draw object
        // class serves both the ceiling manager and other plane managers.
        jgg.Add(new GLDraw.GLDrawObj2DPlaneJGG(this, 
            controlmng.mngs[0], 
            controlmng is PlaneEditorControlCeilingMng));
    }
    //2D显示数据--------------------------------------------------------end
}
