/*
 * Derives a room's geometry from its CRoom record and the walls of its LayerInfo. The results are
 * the centerline boundary polygon, interior wall lines split into those chained to the boundary
 * and free-standing ones, the inner floor outline, hole outlines, area, a label point, a 3D
 * bounding box and the wall planes facing the room. Init runs the steps in a fixed order because
 * each reads what earlier steps produced, and each step returns early when the base re-init flag
 * is off or its output already exists. The YJXInfo, TJXInfo, GroundInfo and CeilingInfo children
 * are built last with this room as parent, and the query and Ctrl methods read or push changes
 * through the cached results.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every derived field below stays null or zero until Init fills it, and most queries answer false
/// or 0 while their input is still null.
/// </summary>
public class RoomInfo : HouseInfoBase
{
    /// <summary>
    /// The room record: its cl_ids picks which layer walls bound the room, and its ground, ceiling,
    /// tjx and tilte feed the children and the room name.
    /// </summary>
    public CRoom data { get; private set; } = null;
    public LayerInfo parent { get; private set; } = null;

    public YJXInfo yjx { get; private set; } = null;
    public TJXInfo tjx { get; private set; } = null;

    public GroundInfo ground { get; private set; } = null;
    public CeilingInfo ceiling { get; private set; } = null;

    /// <summary>
    /// Center lines of the boundary walls, in parent.walls order without duplicates; center_pol is
    /// the polygon that GeometryHelper.ToPolygon builds from them.
    /// </summary>
    public List<LineOpen> center_pol_line { get; private set; } = null;
    public List<Vector2> center_pol { get; private set; } = null;
    /// <summary>
    /// center_line_xl holds interior lines chained to the boundary by shared endpoints;
    /// center_line_ins keeps the free-standing rest after TakeLineXLRoom moves lines across.
    /// </summary>
    public List<LineOpen> center_line_xl { get; private set; } = null;
    public List<LineOpen> center_line_ins { get; private set; } = null;

    /// <summary>
    /// _pol_walls holds only boundary walls, _relate_walls holds boundary plus chained walls, and
    /// _ins_walls holds the free-standing walls.
    /// </summary>
    public List<WallInfo> _pol_walls { get; private set; } = null;
    public List<WallInfo> _relate_walls { get; private set; } = null;
    public List<WallInfo> _ins_walls { get; private set; } = null;

    /// <summary>
    /// Split close lines of every related wall, the pool from which InitInPol picks the inner
    /// outline.
    /// </summary>
    public List<LineOpen> wall_show_line { get; private set; } = null;

    /// <summary>
    /// First closed loop of wall_show_line that lies inside center_pol; pol_in_vs is its polygon,
    /// used for area, the label point and point tests.
    /// </summary>
    public List<LineOpen> pol_in { get; private set; } = null;
    public List<Vector2> pol_in_vs { get; private set; } = null;

    /// <summary>
    /// Filled under the single key set in InitHoles; holes carries the same outlines as
    /// holes_pols2, lifted to Vector3 at height 0.
    /// </summary>
    public Dictionary<object, List<Hole>> holes { get; private set; } = null;

    public Dictionary<object, List<List<Vector2>>> holes_pols2 { get; private set; } = null;

    /// <summary>
    /// Outlines of the free-standing walls as returned by BLL.Close.GetCustomOutAreaList, also used
    /// to select those walls' planes.
    /// </summary>
    public List<List<LineOpen>> holes_pol_in { get; private set; } = null;

    /// <summary>
    /// Ids of the boundary walls that BLL.Find resolves, in center_pol_line order.
    /// </summary>
    public List<int> cl_ids { get; private set; } = null;

    public Vector2 lable_center { get; private set; } = new Vector2();
    public float area { get; private set; } = 0;

    /// <summary>
    /// Set to the same value as lable_center by InitRoomSpaceInfo.
    /// </summary>
    public Vector2 player_start_pos { get; private set; } = new Vector2();

    public ModelClass.SpaceInfo spaceInfo { get; private set; } = null;

    /// <summary>
    /// Wall planes facing the room or its holes; the TJX and YJX checks and switches act on this
    /// list.
    /// </summary>
    public List<WallPlaneInfo> room_wallplanes { get; private set; } = null;

    public RoomInfo(CRoom _data, LayerInfo _parent)
    {
        data = _data;
        parent = _parent;
    }

    /// <summary>
    /// holes_pol_in and room_wallplanes are not reset here, but InitHoles reassigns both whenever
    /// it runs past its guard; area, lable_center and player_start_pos keep their old values until
    /// InitRoomSpaceInfo writes them.
    /// </summary>
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();

        yjx = null;
        tjx = null;

        ground = null;
        ceiling = null;

        center_pol_line = null;
        center_pol = null;
        center_line_xl = null;
        center_line_ins = null;

        _pol_walls = null;
        _relate_walls = null;
        _ins_walls = null;

        wall_show_line = null;

        pol_in = null;
        pol_in_vs = null;

        holes = null;
        holes_pols2 = null;

        cl_ids = null;

        spaceInfo = null;
    }

    #region 预加载信息

    /// <summary>
    /// 按照step依次预加载信息（方便统一计算，方便后期处理）
    /// </summary>
    public void Init()
    {
        // Clearing first is what lets each step pass its own non-null guard and recompute.
        if (b_need_init)
        {
            ClearChildsInfo();
        }

        // The center line steps must come before the wall lists, and InitRelateWallsShowLine
        // before InitInPol. InitHoles needs pol_in and all three wall lists, and InitRoomSpaceInfo
        // iterates holes_pols2, which InitHoles creates.
        InitRoomWallCenterLines();
        InitLineInRoom();
        InitLineXLRoom();

        InitRelateWalls();
        InitRelateWallsShowLine();

        InitInPol();
        InitInWalls();
        InitHoles();
        InitRoomSpaceInfo();

        InitCIDs();

        // The children come after the geometry because TJXInfo.InitData walks room_wallplanes
        // through its parent reference.
        InitYJXInfo();
        InitTJXInfo();

        InitGroundInfo();
        InitCeilingInfo();

        OnInitFinish();
    }

    private void InitRoomWallCenterLines()
    {
        if (!b_need_init)
        {
            return;
        }

        if (center_pol_line != null)
        {
            return;
        }
        // The list is created before the parent and data checks, so later steps see an empty list
        // rather than null; center_pol then stays null.
        center_pol_line = new List<LineOpen>();
        if (parent == null)
        {
            return;
        }
        if (data == null)
        {
            return;
        }

        // A line is taken once even when several walls share it, and only when its wall's id
        // appears in data.cl_ids.
        for (int i = 0; i < parent.walls.Count; ++i)
        {
            if (parent.walls[i] != null && parent.walls[i].data != null && parent.walls[i].l_center != null)
            {
                if (!center_pol_line.Contains(parent.walls[i].l_center))
                {
                    int id = parent.walls[i].data.id;
                    if (data.cl_ids.Contains(id))
                    {
                        center_pol_line.Add(parent.walls[i].l_center);
                    }
                }
            }
        }

        center_pol = GeometryHelper.ToPolygon(center_pol_line);
    }

    private void InitLineInRoom()
    {
        if (!b_need_init)
        {
            return;
        }

        if (center_line_ins != null)
        {
            return;
        }
        center_line_ins = new List<LineOpen>();
        if (parent == null)
        {
            return;
        }

        // Gathers every distinct wall center line of the layer. The second loop then keeps those
        // that are not on the boundary and whose paths pass CheckInPolygon against center_pol with
        // tolerance 1.
        List<LineOpen> total = new List<LineOpen>();
        for (int i = 0; i < parent.walls.Count; ++i)
        {
            if (parent.walls[i] != null && parent.walls[i].data != null && parent.walls[i].l_center != null)
            {
                if (!total.Contains(parent.walls[i].l_center))
                {
                    total.Add(parent.walls[i].l_center);
                }
            }
        }

        for (int i = 0; i < total.Count; ++i)
        {
            LineOpen lineopen = total[i];
            if (lineopen != null && !center_pol_line.Contains(lineopen))
            {
                List<Vector2> paths = lineopen.GetPaths();
                if (GeometryHelper.CheckInPolygon(center_pol, paths, 1f))
                {
                    center_line_ins.Add(lineopen);
                }
            }
        }
    }

    private void InitLineXLRoom()
    {
        if (!b_need_init)
        {
            return;
        }

        if (center_line_xl != null)
        {
            return;
        }
        center_line_xl = new List<LineOpen>();

        TakeLineXLRoom();
    }

    /// <summary>
    /// Moves one line at a time from center_line_ins to center_line_xl and restarts by recursion.
    /// It first looks for a line touching the boundary, then one touching a line already moved, and
    /// stops when a full pass moves nothing. Example: if wall A meets the boundary at (0,0) and
    /// wall B starts at A's far end, the first call moves A, the second moves B through the xl
    /// check, and a wall touching neither stays in center_line_ins.
    /// </summary>
    private void TakeLineXLRoom()
    {
        if (center_line_ins == null)
        {
            return;
        }

        if (center_line_ins.Count == 0)
        {
            return;
        }

        for (int i = 0; i < center_line_ins.Count; ++i)
        {
            if (CheckXL(center_pol_line, center_line_ins[i]))
            {
                center_line_xl.Add(center_line_ins[i]);
                // Returning right after the recursive call means the loop never continues over the
                // indexes that RemoveAt shifted.
                center_line_ins.RemoveAt(i);
                TakeLineXLRoom();
                return;
            }
        }

        for (int i = 0; i < center_line_ins.Count; ++i)
        {
            if (CheckXL(center_line_xl, center_line_ins[i]))
            {
                center_line_xl.Add(center_line_ins[i]);
                center_line_ins.RemoveAt(i);
                TakeLineXLRoom();
                return;
            }
        }
    }

    public void InitRelateWalls()
    {
        if (!b_need_init)
        {
            return;
        }

        // Both lists are rebuilt unless both already exist; each line's wall is looked up through
        // BLL.Find and skipped when none is found.
        if (_pol_walls != null && _relate_walls != null)
        {
            return;
        }
        _pol_walls = new List<WallInfo>();
        _relate_walls = new List<WallInfo>();

        for (int i = 0; i < center_pol_line.Count; ++i)
        {
            LineOpen l = center_pol_line[i];
            if (l != null)
            {
                WallInfo wall = BLL.Find.FindWallInfoByLineOpen(parent, l);
                if (wall != null)
                {
                    _relate_walls.Add(wall);
                    _pol_walls.Add(wall);
                }
            }
        }

        // Chained lines add their walls to _relate_walls only, so _pol_walls remains the boundary
        // set.
        for (int i = 0; i < center_line_xl.Count; ++i)
        {
            LineOpen l = center_line_xl[i];
            if (l != null)
            {
                WallInfo wall = BLL.Find.FindWallInfoByLineOpen(parent, l);
                if (wall != null)
                {
                    _relate_walls.Add(wall);
                }
            }
        }
    }

    private void InitRelateWallsShowLine()
    {
        if (!b_need_init)
        {
            return;
        }

        if (wall_show_line != null)
        {
            return;
        }
        wall_show_line = new List<LineOpen>();
        for (int i = 0; i < _relate_walls.Count; ++i)
        {
            WallInfo wall = _relate_walls[i];
            if (wall != null)
            {
                wall_show_line.AddRange(wall.GetAllCloseLinesSplit());
            }
        }
    }

    private void InitInPol()
    {
        if (!b_need_init)
        {
            return;
        }

        if (pol_in != null)
        {
            return;
        }
        pol_in = new List<LineOpen>();
        // GetAreaList returns closed loops of lines; a loop is dropped when any endpoint of any of
        // its lines falls outside center_pol with tolerance 1.
        List<List<LineOpen>> list = CloseAreaHelper.GetAreaList(wall_show_line);

        for (int j = 0; j < list.Count; ++j)
        {
            for (int i = 0; i < list[j].Count; ++i)
            {
                if (!GeometryHelper.CheckInPolygon(center_pol, list[j][i].start, 1f)
                    || !GeometryHelper.CheckInPolygon(center_pol, list[j][i].end, 1f))
                {
                    // After RemoveAt the next loop shifts into index j, so j is decremented and
                    // the inner scan is broken off to recheck that slot.
                    list.RemoveAt(j);
                    j--;
                    break;
                }
            }
        }

        // With no loop left, pol_in stays the empty list; otherwise the first surviving loop is
        // used and any others are ignored.
        if (list.Count == 0)
        {
            return;
        }

        pol_in = list[0];
    }

    private void InitCIDs()
    {
        if (!b_need_init)
        {
            return;
        }

        if (cl_ids != null)
        {
            return;
        }
        cl_ids = new List<int>();
        // Unlike data.cl_ids, this list holds only the ids of boundary lines whose wall BLL.Find
        // could resolve.
        for (int i = 0; i < center_pol_line.Count; ++i)
        {
            LineOpen l = center_pol_line[i];
            if (l != null)
            {
                WallInfo wall = BLL.Find.FindWallInfoByLineOpen(parent, l);
                if (wall != null && wall.data != null)
                {
                    cl_ids.Add(wall.data.id);
                }
            }
        }
    }

    private void InitInWalls()
    {
        if (!b_need_init)
        {
            return;
        }

        if (_ins_walls != null)
        {
            return;
        }
        _ins_walls = new List<WallInfo>();
        // Runs after TakeLineXLRoom has shrunk center_line_ins, so only free-standing walls are
        // collected.
        for (int i = 0; i < center_line_ins.Count; ++i)
        {
            LineOpen l = center_line_ins[i];
            if (l != null)
            {
                WallInfo wall = BLL.Find.FindWallInfoByLineOpen(parent, l);
                if (wall != null)
                {
                    _ins_walls.Add(wall);
                }
            }
        }
    }

    private void InitHoles()
    {
        if (!b_need_init)
        {
            return;
        }

        if (holes != null)
        {
            return;
        }
        holes = new Dictionary<object, List<Hole>>();

        List<LineOpen> total = new List<LineOpen>();
        for (int i = 0; i < _ins_walls.Count; ++i)
        {
            if (_ins_walls[i] != null)
            {
                total.AddRange(_ins_walls[i].GetAllCloseLinesSplit());
            }
        }
        // Each list of lines returned here is one hole outline.
        List<List<LineOpen>> result = BLL.Close.GetCustomOutAreaList(total);
        holes_pol_in = result;  //保存一个室内的孔洞信息

        //存储有多孔洞的信息
        holes_pols2 = new Dictionary<object, List<List<Vector2>>>();

        //墙体
        string cs = "墙体";
        // Every outline goes under the one key cs, so holes_pols2 ends up with either no entry or
        // a single entry holding all outlines.
        for (int i = 0; i < result.Count; ++i)
        {
            if (result[i] != null)
            {
                List<Vector2> l = GeometryHelper.ToPolygon(result[i]);
                if (holes_pols2.ContainsKey(cs))
                {
                    holes_pols2[cs].Add(l);
                }
                else
                {
                    holes_pols2.Add(cs, new List<List<Vector2>> { l });
                }
            }
        }

        foreach (KeyValuePair<object, List<List<Vector2>>> item in holes_pols2)
        {
            object key = item.Key;
            List<List<Vector2>> value = item.Value;
            if (key != null && value != null)
            {
                List<Hole> list = new List<Hole>();
                for (int i = 0; i < item.Value.Count; ++i)
                {
                    Hole hole = new Hole();
                    for (int j = 0; j < item.Value[i].Count; ++j)
                    {
                        // Plan points become Vector3 with height 0 and plan y as z; for example,
                        // (1200, 300) becomes (1200, 0, 300).
                        hole.list.Add(new Vector3(item.Value[i][j].x, 0f, item.Value[i][j].y));
                    }
                    list.Add(hole);
                }
                holes.Add(key, list);
            }
        }

        // A free-standing wall's plane is kept when its line_close lies in a hole outline, and a
        // related or boundary wall's plane when it lies in pol_in. The _pol_walls pass adds
        // nothing new, because those walls were already tried in the _relate_walls pass and
        // sps.Contains rejects repeats.
        room_wallplanes = new List<WallPlaneInfo>();
        AddContains(room_wallplanes, _ins_walls, result);
        List<List<LineOpen>> list1 = new List<List<LineOpen>> { pol_in };
        AddContains(room_wallplanes, _relate_walls, list1);
        AddContains(room_wallplanes, _pol_walls, list1);
    }

    /// <summary>
    /// Passes each wall of target to the per-wall overload; a null sps or null list does nothing.
    /// </summary>
    private static void AddContains(List<WallPlaneInfo> sps, List<WallInfo> target, List<List<LineOpen>> list)
    {
        if (sps == null)
        {
            return;
        }
        if (target == null)
        {
            return;
        }
        //遍历目标
        for (int i = 0; i < target.Count; ++i)
        {
            AddContains(sps, target[i], list);
        }
    }

    private static void AddContains(List<WallPlaneInfo> sps, WallInfo target, List<List<LineOpen>> list)
    {
        if (sps == null)
        {
            return;
        }
        // Tries the wall's six plane slots in a fixed order; the per-plane overload skips null
        // slots.
        AddContains(sps, target.upinfo, list);
        AddContains(sps, target.downinfo, list);
        AddContains(sps, target.leftupinfo, list);
        AddContains(sps, target.leftdowninfo, list);
        AddContains(sps, target.rightupinfo, list);
        AddContains(sps, target.rightdowninfo, list);
    }

    private static void AddContains(List<WallPlaneInfo> sps, WallPlaneInfo target, List<List<LineOpen>> list)
    {
        if (sps == null)
        {
            return;
        }
        if (target == null)
        {
            return;
        }
        // A plane is added only when it is new to sps and CheckContains finds its line_close in
        // one of the outlines.
        if (sps.Contains(target))
        {
            return;
        }
        if (CheckContains(target, list))
        {
            sps.Add(target);
        }
    }

    /// <summary>
    /// Returns true when any non-null outline contains target.line_close by List.Contains, and
    /// false for a null list, plane or line.
    /// </summary>
    private static bool CheckContains(WallPlaneInfo target, List<List<LineOpen>> list)
    {
        if (list == null)
        {
            return false;
        }
        if (target == null || target.line_close == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].Contains(target.line_close))
            {
                return true;
            }
        }
        return false;
    }

    private void InitYJXInfo()
    {
        // A fresh YJXInfo is built when none exists or the current one is flagged for re-init;
        // otherwise Init is called again on the existing one.
        if (yjx == null || yjx.b_need_init)
        {
            yjx = new YJXInfo(this);
            yjx.Init();
        }
        else
        {
            yjx.Init();
        }
    }

    private void InitTJXInfo()
    {
        if (tjx == null || tjx.b_need_init)
        {
            tjx = new TJXInfo(this);
            tjx.Init();
        }
        else
        {
            tjx.Init();
        }
    }

    private void InitGroundInfo()
    {
        // When data is null the ground is left as it was; otherwise it follows the same
        // rebuild-or-reinit rule as the YJX child.
        if (data == null)
        {
            return;
        }
        if (ground == null || ground.b_need_init)
        {
            ground = new GroundInfo(data.ground, this);
            ground.Init();
        }
        else
        {
            ground.Init();
        }
    }

    private void InitCeilingInfo()
    {
        if (data == null)
        {
            return;
        }
        if (ceiling == null || ceiling.b_need_init)
        {
            ceiling = new CeilingInfo(data.ceiling, this);
            ceiling.Init();
        }
        else
        {
            ceiling.Init();
        }
    }

    private void InitRoomSpaceInfo()
    {
        if (!b_need_init)
        {
            return;
        }

        // The guard keys on pol_in_vs, which ClearChildsInfo resets along with the other fields.
        if (pol_in_vs != null)
        {
            return;
        }
        pol_in_vs = GeometryHelper.ToPolygon(pol_in);

        area = GeometryHelper.GetArea(pol_in_vs);
        // Hole polygons from every key are passed to GetLableCenter alongside the outline.
        List<List<Vector2>> holes_v2 = new List<List<Vector2>>();
        foreach (KeyValuePair<object, List<List<Vector2>>> item in holes_pols2)
        {
            if (item.Value != null)
            {
                holes_v2.AddRange(item.Value);
            }
        }
        lable_center = GeometryHelper.GetLableCenter(pol_in_vs, holes_v2);
        player_start_pos = lable_center;

        //获取房间对应的空间信息
        if (parent != null && parent.data != null)
        {
            // The box is taken from center_pol rather than pol_in_vs, so its sides run along the
            // wall center lines.
            float minX = GeometryHelper.GetMinX(center_pol);
            float maxX = GeometryHelper.GetMaxX(center_pol);
            float minY = GeometryHelper.GetMinY(center_pol);
            float maxY = GeometryHelper.GetMaxY(center_pol);

            int layer_start_height = parent.start_height;
            int height = parent.data.height;
            // Plan coordinates and heights are divided by 1000 to get the space bounds. For
            // example, maxX 4500 gives 4.5. The bottom is the layer start height and the top the
            // layer start plus the layer height.
            Vector3 a = new Vector3(minX, layer_start_height, minY) / 1000f;
            Vector3 b = new Vector3(maxX, layer_start_height + height, maxY) / 1000f;
            spaceInfo = new ModelClass.SpaceInfo(a, b);
        }
    }
    #endregion

    #region 获取房间信息

    /// <summary>
    /// 检查墙是不是在房间墙体中
    /// </summary>
    public bool CheckIsInWall(CCenterLine l)
    {
        // Compares by reference against the data of free-standing walls only, so a boundary or
        // chained wall gives false.
        if (_ins_walls == null)
        {
            return false;
        }
        for (int i = 0; i < _ins_walls.Count; ++i)
        {
            WallInfo wall = _ins_walls[i];
            if (wall != null && wall.data == l)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查墙是不是在房间墙体中
    /// </summary>
    public bool CheckIsInWall(LineOpen l)
    {
        // Same test as the overload above, matched against each free-standing wall's l_center.
        if (_ins_walls == null)
        {
            return false;
        }
        for (int i = 0; i < _ins_walls.Count; ++i)
        {
            WallInfo wall = _ins_walls[i];
            if (wall != null && wall.l_center == l)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查多边形是否包含线的端点
    /// </summary>
    public bool CheckPolygonInLinePoint(LineOpen l)
    {
        // True when either endpoint lies in pol_in_vs under tolerance 1; false for a null line or
        // before InitRoomSpaceInfo has set pol_in_vs.
        if (l == null)
        {
            return false;
        }

        if (pol_in_vs == null)
        {
            return false;
        }

        if (GeometryHelper.CheckInPolygon(pol_in_vs, l.start, 1f)
            || GeometryHelper.CheckInPolygon(pol_in_vs, l.end, 1f))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True as soon as one line has an endpoint inside; a null or empty list gives false.
    /// </summary>
    public bool CheckPolygonInLinePoint(List<LineOpen> l)
    {
        if (l == null)
        {
            return false;
        }
        for (int i = 0; i < l.Count; ++i)
        {
            if (CheckPolygonInLinePoint(l[i]))
            {
                return true;
            }
        }
        return false;
    }

    private bool CheckXL(List<LineOpen> list, LineOpen l)
    {
        // True when either endpoint of l is within tolerance 1 of either endpoint of any non-null
        // line in list.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null)
            {
                if (GeometryHelper.CheckEqual(list[i].start, l.start, 1f)
                    || GeometryHelper.CheckEqual(list[i].end, l.start, 1f))
                {
                    return true;
                }
                if (GeometryHelper.CheckEqual(list[i].start, l.end, 1f)
                    || GeometryHelper.CheckEqual(list[i].end, l.end, 1f))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 遍历检查所有墙上是否有踢脚线开关打开
    /// </summary>
    /// <returns>0正常开关关闭，1正常开关打开，2两个状态都有</returns>
    public int CheckHaveTJX()
    {
        if (room_wallplanes == null)
        {
            return 0;
        }
        bool bTrue = false;
        bool bFalse = false;
        // Null planes are skipped, and the loop stops once both states have been seen; an empty
        // list gives 0. Example: planes on, off, on return 2, and the scan stops after the second
        // plane.
        for (int i = 0; i < room_wallplanes.Count; ++i)
        {
            if (room_wallplanes[i] != null)
            {
                if (room_wallplanes[i].CheckHaveTJX())
                {
                    bTrue = true;
                }
                else
                {
                    bFalse = true;
                }

                if (bTrue && bFalse)
                {
                    break;
                }
            }
        }
        if (bTrue && bFalse)
        {
            return 2;
        }
        else if (bTrue)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// 遍历检查所有墙上是否有阳角线开关打开
    /// </summary>
    /// <returns>0正常开关关闭，1正常开关打开，2两个状态都有</returns>
    public int CheckHaveYJX()
    {
        if (room_wallplanes == null)
        {
            return 0;
        }
        bool bTrue = false;
        bool bFalse = false;
        // Same tri-state scan as CheckHaveTJX, over each plane's YJX switch.
        for (int i = 0; i < room_wallplanes.Count; ++i)
        {
            if (room_wallplanes[i] != null)
            {
                if (room_wallplanes[i].CheckHaveYJX())
                {
                    bTrue = true;
                }
                else
                {
                    bFalse = true;
                }
                if (bTrue && bFalse)
                {
                    break;
                }
            }
        }
        if (bTrue && bFalse)
        {
            return 2;
        }
        else if (bTrue)
        {
            return 1;
        }
        return 0;
    }

    public int GetXiaDiao()
    {
        // Finds the first ceiling cut line whose midpoint lies on an edge of pol_in_vs, then
        // returns the offset of the first custom cut area listing that line's cut_line_id. It
        // returns 0 when there is no ceiling, no such line or no matching area.
        int offset = 0;
        if (ceiling != null && ceiling.data != null)
        {
            CPlaneCustomCutLine l = null;
            for (int i = 0; i < ceiling.data.ls.Count; ++i)
            {
                CPlaneCustomCutLine _l = ceiling.data.ls[i];
                if (_l != null)
                {
                    // Example: a cut line from (0,0) to (3000,0) has midpoint (1500,0), which lies
                    // on an inner edge from (0,0) to (4000,0).
                    Vector2 center = (_l.line.start.ToVector2() + _l.line.end.ToVector2()) * 0.5f;
                    for (int j = 0; j < pol_in_vs.Count; ++j)
                    {
                        Vector2 p1 = pol_in_vs[j];
                        // The modulo wraps the last vertex back to the first, so the closing edge
                        // is tested too.
                        Vector2 p2 = pol_in_vs[(j + 1) % pol_in_vs.Count];

                        if (GeometryHelper.CheckAtSegment(p1, p2, center, 1f))
                        {
                            l = _l;
                            break;
                        }
                    }
                    if (l != null)
                    {
                        break;
                    }
                }
            }
            //寻找到这条切线
            if (l != null)
            {
                bool bFind = false;
                //对所有自定义切面进行遍历
                for (int j = 0; j < ceiling.data.customs.Count; ++j)
                {
                    CPlaneCustomCutArea a = ceiling.data.customs[j];
                    if (a != null)
                    {
                        for (int k = 0; k < a.lines.Count; ++k)
                        {
                            CCustomLine aL = a.lines[k];
                            //如果查找到对应的线
                            if (aL != null && aL.line_id == l.cut_line_id)
                            {
                                bFind = true;
                                offset = a.offset;
                                break;
                            }
                        }
                        if (bFind)
                        {
                            break;
                        }
                    }
                }
            }
        }
        return offset;
    }

    /// <summary>
    /// 获取房间的名称
    /// </summary>
    public string GetRoomName()
    {
        // Returns an empty string when data or its tilte is missing. A custom type uses its own
        // label, falling back to the fixed custom label when that is empty, and every other type
        // maps through GetLableByType.
        if (data == null)
        {
            return "";
        }
        if (data.tilte == null)
        {
            return "";
        }
        ///自定义
        if (data.tilte.type == (int)RoomLableType.custom)
        {
            string s = data.tilte.label;
            if (s == string.Empty || s == null || s == "")
            {
                s = GetLableByType((RoomLableType)data.tilte.type);
            }
            return s;
        }
        else
        {
            return GetLableByType((RoomLableType)data.tilte.type);
        }
    }

    /// <summary>
    /// Any enum value outside the listed cases, such as an unlisted integer cast to the enum, gets
    /// the default label.
    /// </summary>
    public static string GetLableByType(RoomLableType t)
    {
        string s = "";
        switch (t)
        {
            case RoomLableType.custom:
                s = "自定义";
                break;
            case RoomLableType.xg:
                s = "玄关";
                break;
            case RoomLableType.kct:
                s = "客餐厅";
                break;
            case RoomLableType.kt:
                s = "客厅";
                break;
            case RoomLableType.ct:
                s = "餐厅";
                break;
            case RoomLableType.zw:
                s = "主卧";
                break;
            case RoomLableType.cw:
                s = "次卧";
                break;
            case RoomLableType.cf:
                s = "厨房";
                break;
            case RoomLableType.wsj:
                s = "卫生间";
                break;
            case RoomLableType.yt:
                s = "阳台";
                break;
            case RoomLableType.ymj:
                s = "衣帽间";
                break;
            case RoomLableType.sf:
                s = "书房";
                break;
            default:
                s = "未知";
                break;
        }
        return s;
    }

    public override int GetLayerHeight()
    {
        // Heights come from the parent layer, falling back to the base implementation when there
        // is no parent.
        if (parent == null)
        {
            return base.GetLayerHeight();
        }
        return parent.GetLayerHeight();
    }

    public override int GetLayerStartHigh()
    {
        if (parent == null)
        {
            return base.GetLayerStartHigh();
        }
        return parent.GetLayerStartHigh();
    }

    #endregion

    #region 增删改步骤

    public void ChangeRoomTitleName(string s)
    {
        // Forwards the title to data without calling NotiInitTrue; none of the cached geometry
        // here reads the name.
        if (data == null)
        {
            return;
        }
        data.ChangeRoomTitleName(s);
    }

    public void CtrlHaveYJX(bool b)
    {
        // Sets the switch on every room plane, then flags yjx with NotiInitTrue and runs its Init.
        // With no plane list, nothing is touched, yjx included.
        if (room_wallplanes == null)
        {
            return;
        }
        for (int i = 0; i < room_wallplanes.Count; ++i)
        {
            if (room_wallplanes[i] != null)
            {
                room_wallplanes[i].CtrlHaveYJX(b);
            }
        }

        if (yjx != null)
        {
            yjx.NotiInitTrue();
            yjx.Init();
        }
    }

    public void CtrlHaveTJX(bool b)
    {
        // Same pattern as CtrlHaveYJX, for the TJX planes and the tjx child.
        if (room_wallplanes == null)
        {
            return;
        }
        for (int i = 0; i < room_wallplanes.Count; ++i)
        {
            if (room_wallplanes[i] != null)
            {
                room_wallplanes[i].CtrlHaveTJX(b);
            }
        }
        if (tjx != null)
        {
            tjx.NotiInitTrue();
            tjx.Init();
        }
    }

    #endregion

    #region 空间信息
    public void CtrlRotateHouse(Vector2 c, int angle)
    {
        // The rotation is forwarded to the ceiling and ground children, then this room is flagged
        // with NotiInitTrue; its cached lines and polygons are not recomputed here.
        if (ceiling != null)
        {
            ceiling.CtrlRotateHouse(c, angle);
        }
        if (ground != null)
        {
            ground.CtrlRotateHouse(c, angle);
        }

        NotiInitTrue();
    }

    public void CtrlMirrorXHouse(int c)
    {
        // The mirror variants follow the same forward-then-flag order as CtrlRotateHouse.
        if (ceiling != null)
        {
            ceiling.CtrlMirrorXHouse(c);
        }
        if (ground != null)
        {
            ground.CtrlMirrorXHouse(c);
        }
        NotiInitTrue();
    }

    public void CtrlMirrorYHouse(int c)
    {
        if (ceiling != null)
        {
            ceiling.CtrlMirrorYHouse(c);
        }
        if (ground != null)
        {
            ground.CtrlMirrorYHouse(c);
        }

        NotiInitTrue();
    }
    #endregion


}
