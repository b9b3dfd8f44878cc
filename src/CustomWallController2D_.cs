/*
 * Drives a top-down orthographic 2D editing view of one custom wall or area. It builds
 * hit-testable line, area and, for walls, row and column objects from the parent's kit, frames and
 * clamps the camera, and turns pointer input into selection, panning and zooming. Pointer and
 * touch events enter through the Action overrides and are routed by drawstate to the free or
 * camera-control handlers; those either hit-test objects in world millimetres through CheckRayObj
 * or move and resize camera23D in units of 1000 mm. A press in the free state records the object
 * under it, any drag switches to ctrl_camera, and a release without a drag selects through
 * AddCurentChoose. SetParent must come before InitObj, InitCamera or input, since nearly every
 * path reads parent.kit.
 */
using DrawObjs;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomWallController2D_ : CustomWallControllerBase_
{
    /// <summary>
    /// Source of the kit geometry and data; most methods here return early or do nothing while it
    /// is null.
    /// </summary>
    public CustomWallController_ parent { get; private set; }
    public bool b_label { get; protected set; }
    /// <summary>
    /// When false, points are skipped entirely by CheckRayObj, so they can neither be hit nor take
    /// priority from a selected point.
    /// </summary>
    public bool b_show_point { get; protected set; }
    /// <summary>
    /// Both adsorption flags are reset to false at the start of each CheckRayPos and by
    /// ClearCurDrawTemp.
    /// </summary>
    public bool b_adsorption_x { get; private set; }
    public bool b_adsorption_y { get; private set; }

    public Custom2DState drawstate { get; protected set; }// 绘制状态
    public Vector2 adsorption_sp { get; private set; }// 吸附后坐标 屏幕
    public Vector2 adsorption_mm { get; private set; }// 吸附后坐标 世界
    public Vector2 raypos_mm { get; private set; }// raycast射线点
    public List<LineBase> temp_draw_line_mm { get; private set; }// 线条对齐间距 墙体世界毫米
    public List<LineBase> cur_temp_draw_line_mm { get; private set; }// 当前临时绘制线 世界毫米

    /// <summary>
    /// Hit-test pools filled by InitObj. Lines, areas and points exist after InitObj runs with a
    /// parent, while the four row and column lists are created only for walls and may be null,
    /// which is why their probes null-check them.
    /// </summary>
    public List<CustomLine2D> zdy_lines { get; private set; }
    public List<CustomArea2D> zdy_areas { get; private set; }
    public List<CustomPoint2D> zdy_point { get; private set; }
    public List<CustomLieLine> zdy_lie_line { get; private set; }
    public List<CustomHangLine> zdy_hang_line { get; private set; }
    public List<CustomLie> zdy_lie { get; private set; }
    public List<CustomHang> zdy_hang { get; private set; }
    /// <summary>
    /// Kept by AddCurentChoose so that every entry has the same runtime type, and a point, column
    /// line or row line is only ever selected alone.
    /// </summary>
    public List<DrawObj2D> curent_choose { get; private set; }


    /// <summary>
    /// Object under the pointer at release; compared by reference with down_obj and reset at the
    /// end of the same handler.
    /// </summary>
    private DrawObj2D up_obj;
    private CtlObjOrthographic ctlsub;
    /// <summary>
    /// OnActionChangeState fires from SetState, and OnActionChooseObj fires whenever
    /// AddCurentChoose or CheckChooseState changes the selection; every callback is cleared in
    /// OnDestroyDo.
    /// </summary>
    public System.Action<Custom2DState> OnActionChangeState;
    public System.Action<List<DrawObj2D>> OnActionChooseObj;
    public System.Action OnActionChangeHouseData;
    public System.Action OnActionChangeTexture;
    public System.Action OnActionChangeMaterial;
    public System.Action OnActionChangeLine;
    public System.Action OnActionChangeOffset;
    /// <summary>
    /// Defaults come from InitVariable; they change only through the setters at the end of the
    /// class.
    /// </summary>
    public int regular_num { get; private set; }
    public int offset_magin { get; private set; }
    public int offset_line_magin { get; private set; }
    public const int bc_magin = 200;
    public const int move_hang_lie_min_width = 50;
    public const float bc_show_mm_camera_size = 0.8f;
    private const int max_adsorption_dis = 30;
    private const float min_orthographicSize = 0.2f;
    /// <summary>
    /// CheckOrthographicCameraSize doubles this to get the 50-unit limit it places on the view's
    /// half-width or half-height.
    /// </summary>
    public const float canvas_width = 25f;
    public const float canvas_height = 25f;
    public const float canvas_width_max = 50f;
    public const float canvas_height_max = 50f;

    public override void OnAwakeDo()
    {
        InitEvent();
    }
    public override void OnDestroyDo()
    {
        // Drops all subscribers so the delegates no longer reference their listeners once this
        // controller is destroyed.
        OnActionChangeState = null;
        OnActionChooseObj = null;
        OnActionChangeHouseData = null;
        OnActionChangeTexture = null;
        OnActionChangeMaterial = null;
        OnActionChangeLine = null;
        OnActionChangeOffset = null;
    }
    public override void OnUpdateDo()
    {

    }
    public void SetState(Custom2DState state)
    {
        // Listeners are notified on every call, even when the new state equals the old one.
        drawstate = state;
        OnActionChangeState?.Invoke(drawstate);//状态发生变化时
    }
    public void SetTempDrawLinesMM(List<LineBase> _temp_draw_line_mm)
    {
        // Stores the caller's list itself, not a copy, so ClearCurDrawTemp later empties that same
        // list for the caller too.
        temp_draw_line_mm = _temp_draw_line_mm;
    }
   
    public void ClearChooseObj()
    {
        // Null takes the clear path in AddCurentChoose, because nothing in this class adds null to
        // the selection, and OnActionChooseObj still fires with the empty list.
        AddCurentChoose(null);
    }

    public void SetParent(CustomWallController_ p)
    {
        parent = p;
    }
    public override void InitVariable()
    {
        // Resets interaction state and creates fresh selection and temp-line lists; the zdy_ pools
        // are left to InitObj.
        drawstate = Custom2DState.free;
        curent_choose = new List<DrawObj2D>();
        temp_draw_line_mm = new List<LineBase>();
        cur_temp_draw_line_mm = new List<LineBase>();
        b_adsorption_x = false;
        b_adsorption_y = false;
        regular_num = 5;
        offset_magin = 150;
        offset_line_magin = 600;
        b_label = false;
        b_show_point = true;
    }

    public override void InitObj()
    {
        // Lines, areas and points are built for every parent; the four row and column pools are
        // built only when the parent belongs to a wall.
        if (parent == null)
            return;
        InitCustomLines();
        InitCustomAreas();
        InitCustomPoints();
        if (parent.b_isbelong_wall)
        {
            InitCustomLieLine();
            InitCustomHangLine();
            InitCustomLie();
            InitCustomHang();
        }
    }

    private void InitCustomLines()
    {
        if (parent == null)
            return;
        // An existing list is emptied rather than replaced, so anyone holding the zdy_lines
        // reference sees the rebuilt contents.
        if (zdy_lines == null)
        {
            zdy_lines = new List<DrawObjs.CustomLine2D>();
        }
        else
        {
            zdy_lines.Clear();
        }
        if (parent.kit == null)
            return;
        var obviousLine = parent.kit.lines;
        if (obviousLine == null)
            return;
        // Null kit lines are skipped, so zdy_lines can be shorter than kit.lines.
        for (int i = 0; i < parent.kit.lines.Count; i++)
        {
            if (parent.kit.lines[i] == null)
                continue;
            var aa = new CustomLine2D(parent.kit.lines[i]);
            zdy_lines.Add(aa);
        }
    }

    private void InitCustomAreas()
    {
        if (parent == null)
            return;
        if (zdy_areas == null)
        {
            zdy_areas = new List<CustomArea2D>();
        }
        else
        {
            zdy_areas.Clear();
        }
        if (parent.kit == null)
            return;
        // Returning here also skips the root area, so with no cut list the area pool stays empty.
        if (parent.kit.zdys_cut == null)
            return;
        for (int i = 0; i < parent.kit.zdys_cut.Count; i++)
        {
            if (parent.kit.zdys_cut[i] == null)
                continue;
            var aa = new CustomArea2D(parent.kit.zdys_cut[i]);
            zdy_areas.Add(aa);
        }
        // The root area is appended after every cut area, so CheckRayObjPlane tests the cuts first
        // and a point inside a cut resolves to the cut.
        var ee = new CustomArea2D(parent.kit.root);
        zdy_areas.Add(ee);
    }

    private void InitCustomPoints()
    {
        if (parent == null)
            return;
        if (zdy_point == null)
        {
            // Only creates or empties the list; no kit data is read for points.
            zdy_point = new List<CustomPoint2D>();
        }
        else
        {
            zdy_point.Clear();
        }
    }

    private void InitCustomLieLine()//列标线
    {
        if (parent == null)
            return;
        if (zdy_lie_line == null)
        {
            zdy_lie_line = new List<CustomLieLine>();
        }
        else
        {
            zdy_lie_line.Clear();
        }
    }

    private void InitCustomHangLine()//行标线
    {
        if (parent == null)
            return;
        if (zdy_hang_line == null)
        {
            zdy_hang_line = new List<CustomHangLine>();
        }
        else
        {
            zdy_hang_line.Clear();
        }
    }

    private void InitCustomLie()//列面
    {
        if (zdy_lie == null)
        {
            zdy_lie = new List<CustomLie>();
        }
        else
        {
            zdy_lie.Clear();
        }
    }

    private void InitCustomHang()//行面
    {
        if (zdy_hang == null)
        {
            zdy_hang = new List<CustomHang>();
        }
        else
        {
            zdy_hang.Clear();
        }
    }

    private void InitEvent()
    {
    }

    public void InitCamera()
    {
        // Any missing piece (parent, kit, outline or camera) leaves the camera untouched.
        if (parent == null)
        {
            return;
        }
        if (parent.kit == null)
        {
            return;
        }
        if (parent.kit.zoom_jgg_list2 == null)
            return;
        float minx = GeometryHelper.GetMinX(parent.kit.zoom_jgg_list2);
        float maxx = GeometryHelper.GetMaxX(parent.kit.zoom_jgg_list2);
        float minz = GeometryHelper.GetMinY(parent.kit.zoom_jgg_list2);
        float maxz = GeometryHelper.GetMaxY(parent.kit.zoom_jgg_list2);
        // Padding each span by 1000 mm leaves a 500 mm margin per side. Example: an outline
        // spanning x 0..4000 and y 0..3000 gives widths 5000 and 4000, so binggao = 5000 / 1000 *
        // 0.5 = 2.5 units.
        float x_width = maxx - minx + 1000;
        float z_height = maxz - minz + 1000;
        float binggao = Mathf.Max(x_width, z_height) / 1000 * 0.5f;
        // Falls back to an orthographic size of 5 when the computed size is zero.
        if (binggao == 0)
        {
            binggao = 5f;
        }
        // Millimetres become units by dividing by 1000. For the example outline the camera sits at
        // (2, 10, 1.5), centred over the shape and 10 units up.
        Vector3 campos = new Vector3((minx + maxx) * 0.5f, 10000, (minz + maxz) * 0.5f) / 1000;
        if (this.camera23D == null)
            return;
        if (this.camera23D.transform == null)
            return;
        this.camera23D.orthographic = true;
        // Detaching and resetting scale makes the position and size below plain world units,
        // unaffected by any former parent transform.
        this.camera23D.transform.parent = null;
        this.camera23D.transform.localScale = Vector3.one;
        this.camera23D.transform.position = campos;
        this.camera23D.orthographicSize = binggao;
        // A 90° rotation about x points the camera straight down -y with screen-up along world +z,
        // which is why the camera moves below map a screen delta (x, y) to world (x, 0, z).
        this.camera23D.transform.eulerAngles = new Vector3(90, 0, 0);
        // An orthographic camera accepts a negative near plane, so everything from 1000 units
        // behind the camera to 1000 units in front of it is drawn.
        this.camera23D.nearClipPlane = -1000;
        this.camera23D.farClipPlane = 1000;
    }

    public override void ToActiveView(System.Action callback)
    {
        InitCamera();
        // The callback is invoked unconditionally, so callers must pass a non-null delegate.
        callback.Invoke();
    }
    
    // 调整摄像机大小保持屏幕坐标处世界坐标不变
    private void ChangeCameraSizeAndKeepPointWorldPos(float f, Vector2 mpos)
    {
        // Zooms about a screen point. It records the world point under mpos, changes the size,
        // measures how far that world point drifted, then moves the camera back by the drift,
        // converted from millimetres to units, so the same spot stays under the cursor.
        Vector2 oldWorldPos = ScreenToWorldPoint_Orthographic(mpos, 0);
        // The new size is the current size minus f; OnScroll passes size * scroll, so a scroll of
        // 0.1 at size 4 gives 3.6.
        float dt_size = camera23D.orthographicSize - f;
        CheckSetOrthographicCameraSize(dt_size);
        Vector2 dt = (ScreenToWorldPoint_Orthographic(mpos, 0) - oldWorldPos) / 1000f;
        Vector3 fixV3 = new Vector3(dt.x, 0, dt.y);
        Vector3 newVec = camera23D.transform.position - fixV3;
        // Both the size and the position are clamped, so near the limits the point under the
        // cursor can still shift.
        CheckSetOrthographicCameraPosition(newVec);
    }

    protected void CheckSetOrthographicCameraSize(float size)
    {
        size = CheckOrthographicCameraSize(size);
        camera23D.orthographicSize = size;
    }

    protected void CheckSetOrthographicCameraPosition(Vector3 pos)
    {
        pos = CheckOrthographicCameraPosition(pos);
        camera23D.transform.position = pos;
    }

    /// <summary>
    /// Clamps the camera centre so the visible half-extents stay inside ±50 units. Example: at
    /// 1920×1080 with size 5 the half-width is 8.89, so x is held within ±41.11 and z within ±45.
    /// </summary>
    protected Vector3 CheckOrthographicCameraPosition(Vector3 pos)
    {
        float screen_w = Screen.width;
        float screen_h = Screen.height;
        float camera_h = camera23D.orthographicSize;
        float camera_w = screen_w / screen_h * camera_h;
        float fixedWidth = 50;
        float fixedHeight = 50;
        float limit_x = fixedWidth - camera_w;
        float limit_z = fixedHeight - camera_h;
        float x_bc = pos.x;
        float z_bc = pos.z;
        if (x_bc < -limit_x)
        {
            x_bc = -limit_x;
        }
        if (x_bc > limit_x)
        {
            x_bc = limit_x;
        }
        if (z_bc < -limit_z)
        {
            z_bc = -limit_z;
        }
        if (z_bc > limit_z)
        {
            z_bc = limit_z;
        }
        return new Vector3(x_bc, pos.y, z_bc);
    }

    /// <summary>
    /// Caps the size so that neither the half-width nor the half-height exceeds 50 units; at
    /// 1920×1080 the cap is 50 / 1.78 ≈ 28.1. With that cap the position limits in
    /// CheckOrthographicCameraPosition never go negative. A size below 0.2 is raised to 0.2.
    /// </summary>
    protected float CheckOrthographicCameraSize(float size)
    {
        float screen_w = Screen.width;
        float screen_h = Screen.height;
        float bc_max_size_w = canvas_width * 2;
        float bc_max_size_h = bc_max_size_w / (screen_w / screen_h);//固定高了
        float bc_max_size = Mathf.Min(bc_max_size_w, bc_max_size_h);
        if (size < min_orthographicSize)
        {
            size = min_orthographicSize;
        }
        else if (size > bc_max_size)
        {
            size = bc_max_size;
        }
        return size;
    }

    /// <summary>
    /// Keeps a screen point inside the outline projected to screen space. Points already inside,
    /// within a tolerance of 1, pass through unchanged. Otherwise the nearest crossing of a
    /// horizontal or vertical line through the point with an outline edge is used, falling back to
    /// the nearest vertex. Outlines with fewer than 3 points are not clamped.
    /// </summary>
    protected Vector2 CheckOrthographicScreenPoint(Vector2 mpos)
    {
        if (parent.kit == null)
        {
            return mpos;
        }
        if (parent.kit.zoom_jgg_list2 == null)
            return mpos;
        if (parent.kit.zoom_jgg_list2.Count < 3)
        {
            return mpos;
        }
        List<Vector2> sps = WorldToScreenPoint_Orthographic(parent.kit.zoom_jgg_list2);
        if (GeometryHelper.CheckInPolygon(sps, mpos, 1))
        {
            return mpos;
        }
        Vector2 maxp = Vector2.zero;
        float maxdt = float.MaxValue;
        // These two points define a horizontal and a vertical line through mpos; the offset of 100
        // only gives each line a direction.
        Vector2 maxpv2 = mpos + new Vector2(100, 0);
        Vector2 maxpv3 = mpos + new Vector2(0, 100);
        bool findmax = false;
        for (int i = 0; i < sps.Count; i++)
        {
            Vector2 now_p = sps[i];
            Vector2 now_p2 = sps[(i + 1) % sps.Count];
            Vector2 interp = Vector2.zero;
            // The intersection is found for the infinite lines and then kept only if it lies on
            // the edge. Example: for the square (0,0)-(100,100) and mpos (150,50), the horizontal
            // line hits the right edge at (100,50), distance 50, while the vertical line's
            // crossings (150,0) and (150,100) are off every edge, so the result is (100,50).
            if (GeometryHelper.CheckStraightIntersect(now_p, now_p2, maxpv2, mpos, ref interp, 0.01f))
            {
                if (GeometryHelper.CheckAtSegment(now_p, now_p2, interp, 1))
                {
                    float dt = Vector2.Distance(interp, mpos);
                    if (dt < maxdt)
                    {
                        maxp = interp;
                        maxdt = dt;
                        findmax = true;
                    }
                }
            }
            if (GeometryHelper.CheckStraightIntersect(now_p, now_p2, maxpv3, mpos, ref interp, 0.01f))
            {
                if (GeometryHelper.CheckAtSegment(now_p, now_p2, interp, 1))
                {
                    float dt = Vector2.Distance(interp, mpos);
                    if (dt < maxdt)
                    {
                        maxp = interp;
                        maxdt = dt;
                        findmax = true;
                    }
                }
            }
        }
        if (findmax)
        {
            return maxp;
        }
        // Reached only when no edge was crossed, so maxdt is still float.MaxValue and the nearest
        // outline vertex wins.
        for (int i = 0; i < sps.Count; i++)
        {
            Vector2 now_p = sps[i];
            float dt = Vector2.Distance(now_p, mpos);
            if (dt < maxdt)
            {
                maxp = now_p;
                maxdt = dt;
            }
        }
        return maxp;
    }

    // 调整摄像机位置保持屏幕坐标处世界坐标不变
    private void ChangeCameraPosAndKeepPointWorldPos()
    {
        // Drag-pan: the world delta in millimetres between the current and previous pointer is
        // converted to units and subtracted from the camera position, so the content follows the
        // pointer.
        Vector2 dt = ScreenToWorldPoint_Orthographic(new Vector2(mousePosition.x, mousePosition.y), 0) - ScreenToWorldPoint_Orthographic(new Vector2(old_mousePosition.x, old_mousePosition.y), 0);
        Vector3 fixV3 = new Vector3(dt.x / 1000, 0, dt.y / 1000);
        Vector3 newVec = camera23D.transform.position - fixV3;
        CheckSetOrthographicCameraPosition(newVec);
    }

    private void ChangeCameraSizeAndKeepPointWorldPos_Zoom(float f, Vector2 mpos)
    {
        Vector2 oldWorldPos = ScreenToWorldPoint_Orthographic(mpos, 0);
        // Unlike the scroll variant, f is a multiplier on the current size: 0.5 halves the visible
        // area's height and zooms in.
        float dt_size = camera23D.orthographicSize * f;
        CheckSetOrthographicCameraSize(dt_size);
        Vector2 dt = (ScreenToWorldPoint_Orthographic(mpos, 0) - oldWorldPos) / 1000f;
        Vector3 fixV3 = new Vector3(dt.x, 0, dt.y);
        Vector3 newVec = camera23D.transform.position - fixV3;
        CheckSetOrthographicCameraPosition(newVec);
    }

    /// <summary>
    /// Accepts world-millimetre points within ±25000 on both axes with 1 mm of tolerance; x = 25001
    /// passes and 25001.5 fails.
    /// </summary>
    public bool CheckPoint(Vector2 wp)
    {
        if (wp.x > 25000 + 1)
            return false;
        if (wp.x < -25000 - 1)
            return false;
        if (wp.y > 25000 + 1)
            return false;
        if (wp.y < -25000 - 1)
            return false;
        return true;
    }

    /// <summary>
    /// Touch and left mouse share the same three handlers, middle and right buttons are ignored,
    /// and scroll zooms.
    /// </summary>
    public override void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids) => OnPointerDownOne(touch_ids);
    public override void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids) => OnDragOne(touch_ids);
    public override void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids) => OnPointerUpOne(touch_ids);
    public override void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids) => OnPointerDownOne(touch_ids);
    public override void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids) => OnDragOne(touch_ids);
    public override void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids) => OnPointerUpOne(touch_ids);
    public override void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids) { }
    public override void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids) { }
    public override void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids) { }
    public override void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids) { }
    public override void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids) { }
    public override void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids) { }
    public override void ActionScroll(PointerEventData eventData) => OnScroll(eventData);

    // 单击按下
    private void OnPointerDownOne(List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
        // Presses with one or several touches dispatch the same way by drawstate; states other
        // than free and ctrl_camera ignore the press.
        bool b_two = touch_ids.Count >= 2;
        if (b_two == false)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    OnFreeDownOne();
                    break;
                case Custom2DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
            }
        }
        if (b_two == true)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    OnFreeDownOne();
                    break;
                case Custom2DState.ctrl_camera:
                    OnCtrlCameraDownOne();
                    break;
            }
        }
        // Handlers compare current with previous positions, so the previous positions are
        // refreshed only after dispatch.
        UpdateOldTouchPosition();
    }

    // 单击滑动
    private void OnDragOne(List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        // When a finger is added or lifted, this frame only resyncs the stored positions and
        // count, so positions from different finger sets are never compared and the view doesn't
        // jump.
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
            return;
        }
        bool b_two = touch_ids.Count >= 2;
        if (b_two == false)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    OnFreeDragOne();
                    break;
                case Custom2DState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
            }
        }
        if (b_two == true)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    OnFreeDragOne();
                    break;
                case Custom2DState.ctrl_camera:
                    OnCtrlCameraDragOne(touch_ids);
                    break;
            }
        }
        UpdateOldTouchPosition();
    }

    // 单击松开
    private void OnPointerUpOne(List<int> touch_ids)
    {
        UpdateCurOldTouchPosition(touch_ids);
        bool b_two = touch_ids.Count >= 2;
        if (b_two == false)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    OnFreeUpOne();
                    break;
                case Custom2DState.ctrl_camera:
                    // Releasing in ctrl_camera goes to OnCtrlCameraUpOne, which returns to free
                    // only once no touches remain.
                    OnCtrlCameraUpOne(touch_ids);
                    break;
            }
        }
        if (b_two == true)
        {
            switch (drawstate)
            {
                case Custom2DState.free:
                    OnFreeUpOne();
                    break;
                case Custom2DState.ctrl_camera:
                    OnCtrlCameraUpOne(touch_ids);
                    break;
            }
        }
        UpdateOldTouchPosition();
    }

    // 滚轮滑动
    private void OnScroll(PointerEventData eventData)
    {
        float scrollValue = Input.GetAxis("Mouse ScrollWheel");
        // The zoom is anchored at Input.mousePosition, not at eventData's position.
        ChangeCameraSizeAndKeepPointWorldPos(camera23D.orthographicSize * scrollValue, Input.mousePosition);
    }

    // 检测是否在墙体上放射线
    private void CheckRayPos(bool b_check_pos)
    {
        // Uses the stored pointer position; the overload below does the work.
        Vector2 mp = new Vector2(mousePosition.x, mousePosition.y);
        CheckRayPos(mp, b_check_pos);
    }

    // 检测是否在墙体上放射线
    private void CheckRayPos(Vector2 mp, bool b_check_pos, bool b_point = true, bool b_hv_inter = true, bool b_line = true, bool b_xy = true)
    {
        if (parent == null)
        {
            return;
        }
        if (parent.data == null)
        {
            return;
        }
        if (parent.kit == null)
        {
            return;
        }
        // The point is pulled onto the outline only when requested and the state is not one of the
        // three node-moving states, where the raw point is kept.
        if (b_check_pos)
        {
            if (drawstate != Custom2DState.on_move_arc_node)
            {
                if (drawstate != Custom2DState.on_move_bse_node1)
                {
                    if (drawstate != Custom2DState.on_move_bse_node2)
                    {
                        mp = CheckOrthographicScreenPoint(mp);
                    }
                }
            }
        }
        List<Vector2> points = new List<Vector2>();
        b_adsorption_x = false;
        b_adsorption_y = false;
        // The adsorption point is the possibly clamped input point itself, so adsorption_mm and
        // raypos_mm end up equal.
        float bestX = mp.x;
        float bestY = mp.y;
        adsorption_sp = new Vector2(bestX, bestY);
        adsorption_mm = ScreenToWorldPoint_Orthographic(adsorption_sp, 0);
        raypos_mm = ScreenToWorldPoint_Orthographic(mp, 0);
    }

    private CustomMesh RayMesh(Vector2 v, ref ModelAttrModifier fier)//包括小模型
    {
        // Physics ray from the screen point, up to 2000 units, limited to the model viewer's mask
        // layer.
        Vector3 mouse = new Vector3(v.x, v.y, 0);
        Ray ray = camera23D.ScreenPointToRay(mouse);
        if (Physics.Raycast(ray, out RaycastHit hit, 2000, (int)ModelViewer.ActivateModelViewer.maskLayer))
        {
            Transform chs = hit.transform;
            if (chs == null)
            {
                return null;
            }
            fier = chs.GetComponent<ModelAttrModifier>();
            // A hit model that belongs to a group with an ID is mapped to the custom area that
            // owns that group. If no area claims it the result is null, and hits outside any group
            // return the hit's own CustomMesh, if it has one.
            ModelGroupCtl mgc = fier != null ? fier.modelGroupCtl?.GetHaveIDModelGroupCtl() : null;
            if (mgc != null)
            {
                for (int i = 0; i < zdy_areas.Count; i++)
                {
                    CustomArea2D ca = zdy_areas[i];
                    if (ca != null)
                        if (ca.CheckIsMyModel(mgc))
                        {
                            return ca.mng;
                        }
                }
            }
            else
            {
                return chs.GetComponent<CustomMesh>();
            }
        }
        return null;
    }

    /// <summary>
    /// Picks one object under a world-millimetre point. The type of the first selected object is
    /// probed first, so repeated clicks keep picking within the current selection type, then the
    /// fixed order runs: column lines, row lines, columns, rows, points (if shown), lines, areas.
    /// </summary>
    private DrawObj2D CheckRayObj(Vector2 w_point_mm)
    {
        DrawObj2D drawObj2D = null;
        DrawObj2D now = null;
        if (curent_choose != null && curent_choose.Count > 0 && curent_choose[0] != null)
        {
            DrawObj2D now_first = curent_choose[0];
            if (now_first is CustomLieLine)
            {
                drawObj2D = CheckRayObjCustomLieLine(w_point_mm);
            }
            else if (now_first is CustomHangLine)
            {
                drawObj2D = CheckRayObjCustomHangLine(w_point_mm);
            }
            else if (now_first is CustomLie)
            {
                drawObj2D = CheckRayObjCustomLie(w_point_mm);
            }
            else if (now_first is CustomHang)
            {
                drawObj2D = CheckRayObjCustomHang(w_point_mm);
            }
            else if (b_show_point && now_first is CustomPoint2D)
            {
                drawObj2D = CheckRayObjPoint(w_point_mm);
            }
            else if (now_first is CustomLine2D)
            {
                drawObj2D = CheckRayObjLine(w_point_mm);
            }
            else if (now_first is CustomArea2D)
            {
                drawObj2D = CheckRayObjPlane(w_point_mm);
            }
        }
        // now is never assigned here, so each fallback probe runs whenever nothing has matched
        // yet.
        if (drawObj2D == null)
        {
            if (!(now is CustomLieLine))
            {
                drawObj2D = CheckRayObjCustomLieLine(w_point_mm);
            }
        }
        if (drawObj2D == null)
        {
            if (!(now is CustomHangLine))
            {
                drawObj2D = CheckRayObjCustomHangLine(w_point_mm);
            }
        }
        if (drawObj2D == null)
        {
            if (!(now is CustomLie))
            {
                drawObj2D = CheckRayObjCustomLie(w_point_mm);
            }
        }
        if (drawObj2D == null)
        {
            if (!(now is CustomHang))
            {
                drawObj2D = CheckRayObjCustomHang(w_point_mm);
            }
        }
        if (b_show_point && drawObj2D == null)
        {
            if (!(now is CustomPoint2D))
            {
                drawObj2D = CheckRayObjPoint(w_point_mm);
            }
        }
        if (drawObj2D == null)
        {
            if (!(now is CustomLine2D))
            {
                drawObj2D = CheckRayObjLine(w_point_mm);
            }
        }
        if (drawObj2D == null)
        {
            if (!(now is CustomArea2D))
            {
                drawObj2D = CheckRayObjPlane(w_point_mm);
            }
        }
        return drawObj2D;
    }

    private CustomLine2D CheckRayObjLine(Vector2 w_point_mm)
    {
        // Returns the first line in list order whose CheckRay accepts the point; zdy_lines must
        // already exist from InitObj.
        for (int i = 0; i < zdy_lines.Count; i++)
        {
            if (zdy_lines[i] != null)
            {
                bool bcon = zdy_lines[i].CheckRay(w_point_mm, this);
                if (bcon)
                {
                    return zdy_lines[i];
                }
            }
        }
        return null;
    }
    private CustomArea2D CheckRayObjPlane(Vector2 w_point_mm)
    {
        // Cut areas come before the root area in this list, so the root area is hit only where no
        // cut area accepts the point.
        for (int i = 0; i < zdy_areas.Count; i++)
        {
            if (zdy_areas[i] != null)
            {
                bool bcon = zdy_areas[i].CheckRay(w_point_mm, this);
                if (bcon)
                {
                    return zdy_areas[i];
                }
            }
        }
        return null;
    }
    private CustomPoint2D CheckRayObjPoint(Vector2 w_point_mm)
    {
        for (int i = 0; i < zdy_point.Count; i++)
        {
            if (zdy_point[i] != null)
            {
                bool bcon = zdy_point[i].CheckRay(w_point_mm, this);
                if (bcon)
                {
                    return zdy_point[i];
                }
            }
        }
        return null;
    }

    private CustomLieLine CheckRayObjCustomLieLine(Vector2 w_point_mm)
    {
        // These pools exist only for walls, so a null pool simply yields no hit.
        if (zdy_lie_line == null)
            return null;
        for (int i = 0; i < zdy_lie_line.Count; i++)
        {
            if (zdy_lie_line[i] != null)
            {
                bool bcon = zdy_lie_line[i].CheckRay(w_point_mm, this);
                if (bcon)
                {
                    return zdy_lie_line[i];
                }
            }
        }
        return null;
    }

    private CustomHangLine CheckRayObjCustomHangLine(Vector2 w_point_mm)
    {
        if (zdy_hang_line == null)
            return null;
        for (int i = 0; i < zdy_hang_line.Count; i++)
        {
            if (zdy_hang_line[i] != null)
            {
                bool bcon = zdy_hang_line[i].CheckRay(w_point_mm, this);
                if (bcon)
                {
                    return zdy_hang_line[i];
                }
            }
        }
        return null;
    }

    private CustomLie CheckRayObjCustomLie(Vector2 w_point_mm)
    {
        if (zdy_lie == null)
            return null;
        for (int i = 0; i < zdy_lie.Count; i++)
        {
            if (zdy_lie[i] != null)
            {
                bool bcon = zdy_lie[i].CheckRay(w_point_mm, this);
                if (bcon)
                {
                    return zdy_lie[i];
                }
            }
        }
        return null;
    }

    private CustomHang CheckRayObjCustomHang(Vector2 w_point_mm)
    {
        if (zdy_hang == null)
            return null;
        for (int i = 0; i < zdy_hang.Count; i++)
        {
            if (zdy_hang[i] != null)
            {
                bool bcon = zdy_hang[i].CheckRay(w_point_mm, this);
                if (bcon)
                {
                    return zdy_hang[i];
                }
            }
        }
        return null;
    }

    public DrawObj2D down_obj { get; private set; }

    private void OnFreeDownOne()
    {
        // Only records the object under the press; selection waits for the release so that a drag
        // can still become a pan.
        Vector2 mousePos = ScreenToWorldPoint_Orthographic(mousePosition, 0);
        down_obj = CheckRayObj(mousePos);
        ctlsub = null;
    }
    private void OnFreeDragOne()
    {
        // Every branch switches to camera control, so the first drag of a press turns it into a
        // pan or zoom. Clearing down_obj means that press can no longer select anything.
        if (ctlsub == null)
        {
            DrawObj2D now = null;
            if (curent_choose != null && curent_choose.Count > 0 && curent_choose[0] != null)
            {
                now = curent_choose[0];
            }
            if (down_obj != null)
            {
                if (now == down_obj)
                {
                    SetState(Custom2DState.ctrl_camera);
                }
                else
                {
                    SetState(Custom2DState.ctrl_camera);
                }
            }
            else
            {
                SetState(Custom2DState.ctrl_camera);
            }
            down_obj = null;
        }
    }

    /// <summary>
    /// An object is selected only when the press and release resolve to the same object. A press
    /// and release that both hit nothing also match, and that empty
    /// match clears the selection.
    /// </summary>
    private void OnFreeUpOne()
    {
        if (ctlsub == null)
        {
            Vector2 mousePos = ScreenToWorldPoint_Orthographic(mousePosition, 0);
            up_obj = CheckRayObj(mousePos);
            // Reference comparison: a click on empty space gives null == null and clears the
            // selection through AddCurentChoose.
            if (down_obj == up_obj)
            {
                AddCurentChoose(down_obj);
            }
            SetState(Custom2DState.free);
        }
        down_obj = null;
        up_obj = null;
    }

    private void OnCtrlCameraDownOne()
    {

    }
    private void OnCtrlCameraDragOne(List<int> touch_ids)
    {
        // No touches means mouse input, which pans with one button drag; a single touch does
        // nothing here.
        if (Input.touchCount == 0)
        {
            ChangeCameraPosAndKeepPointWorldPos();
        }
        else
        {
            if (touch_ids.Count != 1 && touch_ids.Count >= 2)
            {
                Vector2 oldPos1 = oldTouchPos1.Value;
                Vector2 oldPos2 = oldTouchPos2.Value;
                Vector2 newPos1 = curTouchPos1.Value;
                Vector2 newPos2 = curTouchPos2.Value;
                // These are the motion vectors of finger 1 and finger 2. If both fingers move the
                // same way the gesture pans, otherwise it pinches. A finger that stays still
                // normalizes to zero, so the dot is 0 and the gesture zooms.
                Vector2 oldTouchDir = newPos1 - oldPos1;
                Vector2 newTouchDir = newPos2 - oldPos2;
                float dot = Vector2.Dot(oldTouchDir.normalized, newTouchDir.normalized);
                if (dot > 0)
                {
                    OnMoveCamreaDragTwo();
                }
                else
                {
                    OnZoomCameraDragTwo();
                }
            }
        }
    }
    private void OnCtrlCameraUpOne(List<int> touch_ids)
    {
        // Lifting one of two fingers keeps camera control; only the last release returns to free.
        if (touch_ids.Count != 0)
            return;
        SetState(Custom2DState.free);
    }
    private void OnMoveCamreaDragTwo()
    {
        ChangeCameraPosAndKeepPointWorldPos();
    }
    private void OnZoomCameraDragTwo()
    {

        Vector2 oldPos1 = oldTouchPos1.Value;
        Vector2 oldPos2 = oldTouchPos2.Value;
        Vector2 newPos1 = curTouchPos1.Value;
        Vector2 newPos2 = curTouchPos2.Value;
        float f = Vector2.Distance(oldPos1, oldPos2);
        float f2 = Vector2.Distance(newPos1, newPos2);
        // Ratio of old to new finger spread: spreading from 100 px to 200 px gives 0.5 and halves
        // the size, zooming in around the midpoint of the fingers.
        float dt = f / f2;
        Vector2 oPos = (newPos1 + newPos2) * 0.5f;
        ChangeCameraSizeAndKeepPointWorldPos_Zoom(dt, oPos);
    }

    private void ClearCurDrawTemp()
    {
        // Empties the temp lists in place rather than replacing them, which also empties any list
        // passed to SetTempDrawLinesMM.
        if (temp_draw_line_mm != null)
            temp_draw_line_mm.Clear();
        if (cur_temp_draw_line_mm != null)
            cur_temp_draw_line_mm.Clear();
        b_adsorption_x = false;
        b_adsorption_y = false;
    }

    /// <summary>
    /// Toggle selection. Re-choosing a selected object removes it, and null clears everything. A
    /// new object is appended only if it has the same type as the first entry and is not a point,
    /// column line or row line; otherwise it replaces the selection. Example: line A, then line B
    /// gives [A, B], then area C gives [C], and B on [A, B] gives [A].
    /// </summary>
    private void AddCurentChoose(DrawObj2D obj)
    {
        if (curent_choose.Contains(obj))
        {
            curent_choose.Remove(obj);
        }
        else
        {
            if (obj == null)
            {
                curent_choose.Clear();
            }
            else
            {
                DrawObj2D frist = null;
                if (curent_choose != null && curent_choose.Count > 0)
                {
                    frist = curent_choose[0];
                }
                if (frist == null)
                {
                    curent_choose.Clear();
                    curent_choose.Add(obj);
                }
                else
                {
                    if (obj is CustomPoint2D || obj is CustomLieLine || obj is CustomHangLine)//点 列标行标 为单选物体
                    {
                        curent_choose.Clear();
                        curent_choose.Add(obj);
                    }
                    else if (frist.GetType() == obj.GetType())
                    {
                        curent_choose.Add(obj);
                    }
                    else
                    {
                        curent_choose.Clear();
                        curent_choose.Add(obj);
                    }
                }
            }
        }
        OnActionChooseObj?.Invoke(curent_choose);
    }

    /// <summary>
    /// Rebuilds the selection after the pools were rebuilt. Each selected line or area is replaced
    /// by the first current object of the same kind whose GetPrtObjs GeometryHelper.CheckContains
    /// reports as matching; unmatched entries and entries of other kinds are dropped.
    /// </summary>
    public void CheckChooseState()
    {
        List<DrawObj2D> new_list = new List<DrawObj2D>();
        if (curent_choose != null)
        {
            for (int i = 0; i < curent_choose.Count; i++)
            {
                DrawObj2D c_cho = curent_choose[i];
                if (c_cho != null)
                {
                    DrawObj2D f_cho = null;
                    if (c_cho is CustomLine2D)
                    {
                        var cc = c_cho as CustomLine2D;
                        if (cc != null)
                        {
                            List<object> cs = cc.GetPrtObjs();
                            for (int j = 0; j < zdy_lines.Count; j++)
                            {
                                var sc = zdy_lines[j];
                                if (sc != null)
                                {
                                    List<object> ss = sc.GetPrtObjs();
                                    bool bcon = GeometryHelper.CheckContains(cs, ss, true, true);
                                    if (bcon)
                                    {
                                        f_cho = sc;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (c_cho is CustomArea2D)
                    {
                        var cc = c_cho as CustomArea2D;
                        if (cc != null)
                        {
                            List<object> cs = cc.GetPrtObjs();
                            for (int j = 0; j < zdy_areas.Count; j++)
                            {
                                var sc = zdy_areas[j];
                                if (sc != null)
                                {
                                    List<object> ss = sc.GetPrtObjs();
                                    bool bcon = GeometryHelper.CheckContains(cs, ss, true, true);
                                    if (bcon)
                                    {
                                        f_cho = sc;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (f_cho != null)
                    {
                        new_list.Add(f_cho);
                    }
                }
            }
        }
        // The list is replaced rather than edited in place, so holders of the old reference keep
        // the stale list.
        curent_choose = new_list;
        OnActionChooseObj?.Invoke(curent_choose);
    }

    public void SetRegularNum(int num)
    {
        // The setters store values as given, without range checks.
        regular_num = num;
    }

    public void SetOffsetMagin(int magin)
    {
        offset_magin = magin;
    }
    public void SetOffsetLineMagin(int magin)
    {
        offset_line_magin = magin;
    }
    public void SetLableShow(bool b)
    {
        b_label = b;
    }
    public void SetShowPoint(bool b)
    {
        b_show_point = b;
    }
}
