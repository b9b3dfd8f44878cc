/*
 * Builds and keeps the runtime info objects for one floor from its COneLayerHouse data: walls from
 * center lines, rooms, and the other element kinds (columns, flues, pipe casings, platforms,
 * beams, half walls). Init runs in a fixed order. It computes the floor bounds, then syncs each
 * non-wall kind by dropping stale infos, adding missing ones and initializing them. It then builds
 * walls in staged passes over every wall, finds closed center-line areas and writes the matching
 * rooms back into data.rooms, builds room infos from that list, and finally collects the exterior
 * walls. That order matters: rooms depend on wall center lines, and the exterior wall list depends
 * on both last_outs and the room line sets. Editing, rotating, mirroring, lookup and add/delete
 * methods all work against the same data object and the same child lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BLL;
using Data.Common;
using Data.House.Client;

/// <summary>
/// 层信息
/// </summary>
public class LayerInfo : HouseInfoBase
{
    /// <summary>
    /// Source data for this floor; every child list is synced against its lists by reference, and
    /// ChangeData swaps it before rebuilding.
    /// </summary>
    public COneLayerHouse data { get; private set; }

    /// <summary>
    /// One WallInfo per non-null CCenterLine in data.lines, matched by reference to its data in
    /// CheckContainsAtInfo, so the create pass never adds a second info for the same line.
    /// </summary>
    public List<WallInfo> walls { get; private set; }
    /// <summary>
    /// One RoomInfo per CRoom in data.rooms; that list is rewritten by GetCloseCenter before
    /// InitRooms reads it.
    /// </summary>
    public List<RoomInfo> rooms { get; private set; }

    /// <summary>
    /// Each of these lists mirrors one list in data and is kept in step by its own remove, create
    /// and init pass during Init.
    /// </summary>
    public List<ZhuziInfo> zhuzis { get; private set; }
    public List<YanDaoInfo> yandaos { get; private set; }
    public List<BaoGuanInfo> baoguans { get; private set; }
    public List<DiTaiInfo> ditais { get; private set; }
    public List<HengLiangInfo> hengliangs { get; private set; }
    public List<HalfWallInfo> halfwalls { get; private set; }

    /// <summary>
    /// Set to 0 by InitLayerStartHigh on each Init and returned by GetLayerStartHigh.
    /// </summary>
    public int start_height { get; private set; }

    /// <summary>
    /// Midpoint of the bounding box of all center line endpoints; it is the pivot for
    /// CtrlRotateHouse and, after rounding, the mirror axes for the two flip methods.
    /// </summary>
    public Vector2 center { get; private set; }
    /// <summary>
    /// Width and height of the same bounding box; zero when data has no usable lines.
    /// </summary>
    public Vector2 size { get; private set; }

    /// <summary>
    /// Outermost closed areas, each a list of center lines, produced by GetLastParentAndChild;
    /// replaced on each GetCloseCenter and read by InitLastOutWallInfos.
    /// </summary>
    public List<List<LineOpen>> last_outs { get; private set; }
    /// <summary>
    /// Walls whose center line lies on an outermost area, plus walls whose center line is in no
    /// room's line sets; rebuilt from scratch by InitLastOutWallInfos.
    /// </summary>
    public List<WallInfo> last_outs_Or_outsinge_wallinfos { get; private set; }

    private string datastring = "";

    /// <summary>
    /// Only creates empty lists and zero bounds; nothing is filled until Init or ChangeData runs.
    /// </summary>
    public LayerInfo(COneLayerHouse _data)
    {
        data = _data;
        walls = new List<WallInfo>();
        rooms = new List<RoomInfo>();
        zhuzis = new List<ZhuziInfo>();
        yandaos = new List<YanDaoInfo>();
        baoguans = new List<BaoGuanInfo>();
        ditais = new List<DiTaiInfo>();
        hengliangs = new List<HengLiangInfo>();
        halfwalls = new List<HalfWallInfo>();
        last_outs = new List<List<LineOpen>>();
        last_outs_Or_outsinge_wallinfos = new List<WallInfo>();

        center = Vector2.zero;
        size = Vector2.zero;
    }

    /// <summary>
    /// Replaces the data and rebuilds at once; the remove passes in Init then drop every info whose
    /// data object is not in the new data.
    /// </summary>
    public void ChangeData(COneLayerHouse _data)
    {
        data = _data;
        Init();
    }

    /// <summary>
    /// Empties the eight child lists after the base cleanup; last_outs and the exterior wall list
    /// are not touched here, since GetCloseCenter replaces the first and InitLastOutWallInfos
    /// clears the second.
    /// </summary>
    protected override void ClearChildsInfo()
    {
        base.ClearChildsInfo();
        walls.Clear();
        rooms.Clear();
        zhuzis.Clear();
        yandaos.Clear();
        baoguans.Clear();
        ditais.Clear();
        hengliangs.Clear();
        halfwalls.Clear();
    }

    /// <summary>
    /// Returns true only when every child list is null or empty; it inspects the info lists, not
    /// data, so a floor whose data has content but has not been initialized still counts as empty.
    /// </summary>
    public bool CheckIsEmpty()
    {
        if (walls != null && walls.Count > 0)
        {
            return false;
        }
        if (rooms != null && rooms.Count > 0)
        {
            return false;
        }
        if (zhuzis != null && zhuzis.Count > 0)
        {
            return false;
        }
        if (yandaos != null && yandaos.Count > 0)
        {
            return false;
        }
        if (baoguans != null && baoguans.Count > 0)
        {
            return false;
        }
        if (ditais != null && ditais.Count > 0)
        {
            return false;
        }
        if (hengliangs != null && hengliangs.Count > 0)
        {
            return false;
        }
        if (halfwalls != null && halfwalls.Count > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns false for a null item, null data or a null data.lines; otherwise the answer comes
    /// from List.Contains on data.lines, and the remove passes use it to spot infos whose data was
    /// taken out.
    /// </summary>
    public bool CheckContainsAtData(CCenterLine item)
    {
        if (item == null)
        {
            return false;
        }
        if (data == null)
        {
            return false;
        }
        if (data.lines == null)
        {
            return false;
        }
        return data.lines.Contains(item);
    }

    /// <summary>
    /// Linear scan comparing each wall info's data with the item by ==; the create pass uses it so
    /// a center line that already has an info gets no duplicate.
    /// </summary>
    public bool CheckContainsAtInfo(CCenterLine item)
    {
        if (item == null)
        {
            return false;
        }
        if (walls == null)
        {
            return false;
        }
        for (int i = 0; i < walls.Count; ++i)
        {
            if (walls[i] != null && walls[i].data == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same null guards and List.Contains test as the center line overload, against data.rooms.
    /// </summary>
    public bool CheckContainsAtData(CRoom item)
    {
        if (item == null)
        {
            return false;
        }
        if (data == null)
        {
            return false;
        }
        if (data.rooms == null)
        {
            return false;
        }
        return data.rooms.Contains(item);
    }

    /// <summary>
    /// Same reference scan as for walls, against the room infos.
    /// </summary>
    public bool CheckContainsAtInfo(CRoom item)
    {
        if (item == null)
        {
            return false;
        }
        if (rooms == null)
        {
            return false;
        }
        for (int i = 0; i < rooms.Count; ++i)
        {
            if (rooms[i] != null && rooms[i].data == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Column overload of the data-side membership test, against data.zhuzis.
    /// </summary>
    public bool CheckContainsAtData(CZhuZi item)
    {
        if (item == null)
        {
            return false;
        }
        if (data == null)
        {
            return false;
        }
        if (data.zhuzis == null)
        {
            return false;
        }
        return data.zhuzis.Contains(item);
    }

    /// <summary>
    /// Column overload of the info-side test, comparing each ZhuziInfo's data with the item.
    /// </summary>
    public bool CheckContainsAtInfo(CZhuZi item)
    {
        if (item == null)
        {
            return false;
        }
        if (zhuzis == null)
        {
            return false;
        }
        for (int i = 0; i < zhuzis.Count; ++i)
        {
            if (zhuzis[i] != null && zhuzis[i].data == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Flue overload of the data-side test, against data.yandaos.
    /// </summary>
    public bool CheckContainsAtData(CYanDao item)
    {
        if (item == null)
        {
            return false;
        }
        if (data == null)
        {
            return false;
        }
        if (data.yandaos == null)
        {
            return false;
        }
        return data.yandaos.Contains(item);
    }

    public bool CheckContainsAtInfo(CYanDao item)
    {
        if (item == null)
        {
            return false;
        }
        if (yandaos == null)
        {
            return false;
        }
        for (int i = 0; i < yandaos.Count; ++i)
        {
            if (yandaos[i] != null && yandaos[i].data == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Pipe casing overload of the data-side test, against data.baoguans.
    /// </summary>
    public bool CheckContainsAtData(CBaoGuan item)
    {
        if (item == null)
        {
            return false;
        }
        if (data == null)
        {
            return false;
        }
        if (data.baoguans == null)
        {
            return false;
        }
        return data.baoguans.Contains(item);
    }

    public bool CheckContainsAtInfo(CBaoGuan item)
    {
        if (item == null)
        {
            return false;
        }
        if (baoguans == null)
        {
            return false;
        }
        for (int i = 0; i < baoguans.Count; ++i)
        {
            if (baoguans[i] != null && baoguans[i].data == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Platform overload of the data-side test, against data.ditais.
    /// </summary>
    public bool CheckContainsAtData(CDiTai item)
    {
        if (item == null)
        {
            return false;
        }
        if (data == null)
        {
            return false;
        }
        if (data.ditais == null)
        {
            return false;
        }
        return data.ditais.Contains(item);
    }

    public bool CheckContainsAtInfo(CDiTai item)
    {
        if (item == null)
        {
            return false;
        }
        if (ditais == null)
        {
            return false;
        }
        for (int i = 0; i < ditais.Count; ++i)
        {
            if (ditais[i] != null && ditais[i].data == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Beam overload of the data-side test; the data list is the singular-named data.hengliang.
    /// </summary>
    public bool CheckContainsAtData(CHengLiang item)
    {
        if (item == null)
        {
            return false;
        }
        if (data == null)
        {
            return false;
        }
        if (data.hengliang == null)
        {
            return false;
        }
        return data.hengliang.Contains(item);
    }

    public bool CheckContainsAtInfo(CHengLiang item)
    {
        if (item == null)
        {
            return false;
        }
        if (hengliangs == null)
        {
            return false;
        }
        for (int i = 0; i < hengliangs.Count; ++i)
        {
            if (hengliangs[i] != null && hengliangs[i].data == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Half wall overload of the data-side test, against data.halfwalls.
    /// </summary>
    public bool CheckContainsAtData(CHalfWall item)
    {
        if (item == null)
        {
            return false;
        }
        if (data == null)
        {
            return false;
        }
        if (data.halfwalls == null)
        {
            return false;
        }
        return data.halfwalls.Contains(item);
    }

    public bool CheckContainsAtInfo(CHalfWall item)
    {
        if (item == null)
        {
            return false;
        }
        if (halfwalls == null)
        {
            return false;
        }
        for (int i = 0; i < halfwalls.Count; ++i)
        {
            if (halfwalls[i] != null && halfwalls[i].data == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // When the layer is flagged for rebuild, every child list is emptied so all infos are
        // recreated; otherwise existing infos survive and only flagged or orphaned ones are
        // replaced.
        if (b_need_init)
        {
            ClearChildsInfo();
        }
        // Bounds and start height come first; the non-wall kinds are independent of walls and
        // rooms and are synced before them.
        InitLayerStartHigh();
        // Refreshes center and size from the current center lines.
        InitRoomSpaceInfo();
        InitZhuzis();
        InitYanDaos();
        InitBaoGuans();
        InitDiTais();
        InitHengLiangs();
        InitHalfWalls();
        //计算墙体
        InitWalls();
        // 得到中心梁的闭合区域并初始化
        GetCloseCenter();
        //创建房间并初始化
        InitRooms();
        //计算室外包络
        InitLastOutWallInfos();

        // Runs only after rooms and the exterior wall list exist, so it sees a fully built floor.
        OnInitFinish();
    }

    /// <summary>初始化层起始高度</summary>
    private void InitLayerStartHigh()
    {
        // The start height is fixed at zero here on every Init.
        start_height = 0;
    }

    /// <summary>初始化层空间信息</summary>
    private void InitRoomSpaceInfo()
    {
        // With no data the previous center and size are kept unchanged.
        if (data == null)
        {
            return;
        }
        List<Vector2> ps = new List<Vector2>();
        // Gathers both endpoints of each line whose segment is present; lines with a null segment
        // add nothing to the bounds.
        for (int i = 0; i < data.lines.Count; ++i)
        {
            if (data.lines[i] != null && data.lines[i].line != null)
            {
                ps.Add(data.lines[i].line.start.ToVector2());
                ps.Add(data.lines[i].line.end.ToVector2());
            }
        }
        // Example: lines (0,0)-(4000,0) and (4000,0)-(4000,3000) give minx 0, maxx 4000, miny 0,
        // maxy 3000, so size is (4000,3000) and center is (2000,1500).
        float minx, maxx, miny, maxy;
        minx = 0;
        maxx = 0;
        miny = 0;
        maxy = 0;
        // Without points all four bounds stay 0, which makes both size and center zero.
        if (ps.Count > 0)
        {
            minx = GeometryHelper.GetMinX(ps);
            maxx = GeometryHelper.GetMaxX(ps);
            miny = GeometryHelper.GetMinY(ps);
            maxy = GeometryHelper.GetMaxY(ps);
        }
        size = new Vector2(maxx - minx, maxy - miny);
        center = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
        ps.Clear();
    }

    /// <summary> 初始化墙体信息 </summary>
    private void InitWalls()
    {
        // Stale infos go first so the create pass rebuilds them, then every wall runs the staged
        // init.
        InitWallsRemoveOldInfo();
        InitWallsCreateNewInfo();
        InitWallsInit();
    }

    /// <summary>处理墙体信息删除</summary>
    private void InitWallsRemoveOldInfo()
    {
        // Removes infos flagged for rebuild or whose line left data.lines; i is decremented after
        // RemoveAt so the element shifted into slot i is not skipped.
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo child = walls[i];
            if (child != null)
            {
                if (child.b_need_init || (!CheckContainsAtData(child.data)))
                {
                    walls.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    /// <summary>处理墙体信息添加</summary>
    private void InitWallsCreateNewInfo()
    {
        // Without data or a line list no new wall infos are created, and the remaining list is
        // still initialized.
        if (data == null)
        {
            return;
        }
        if (data.lines == null)
        {
            return;
        }
        // Each non-null line without an info gets a new WallInfo owned by this layer; lines that
        // already have one keep their existing object.
        for (int i = 0; i < data.lines.Count; ++i)
        {
            CCenterLine child = data.lines[i];
            if (child != null)
            {
                if (CheckContainsAtInfo(child) == false)
                {
                    WallInfo newinfo = new WallInfo(child, this);
                    walls.Add(newinfo);
                }
            }
        }
    }

    /// <summary>初始化Wall对象并计算Wall结构 保证全局的线段计算正确</summary>
    private void InitWallsInit()
    {
        // Each stage runs over every wall before the next stage starts, so whenever a wall runs a
        // stage, all walls have finished the earlier ones.
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.InitClear();
            }
        }
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.InitCheckData();
            }
        }
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.InitLines();
            }
        }

        // Doors and windows are set up only after every wall has its lines.
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.InitDoorWindow();
            }
        }

        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.InitWindowPC();
            }
        }
        // Plane infos are created for all walls before their lines and repair steps run.
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.CreatePlaneInfo();
            }
        }
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.InitPlaneInfoInitLines();
            }
        }
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.InitPlaneInfoInitRepairWall();
            }
        }
        //找到直墙中重叠部分，用于不显示图片
        InitWallsUnion();

        // Consumes the create data that InitWallsUnion set through SetCreateDataUp and
        // SetCreateDataDown.
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.InitPlaneInfoInitUnionLastShowPlaneInfo();
            }
        }
        // Top-down outline, top and bottom info are built together for each wall.
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.InitTopDownPol();
                r.InitWallTopInfo();
                r.InitWallBottomInfo();
            }
        }
        // Final step for each wall once all shared results exist.
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo r = walls[i];
            if (r != null)
            {
                r.InitOK();
            }
        }
    }

    /// <summary>每一个内部墙板与其他直墙的相交信息</summary>
    private void InitWallsUnion()
    {
        // d maps each face plane of a straight wall that has a closed line to 0 for its up side or
        // 1 for its down side, so later code knows which setter to call.
        Dictionary<WallPlaneInfo, byte> d = new Dictionary<WallPlaneInfo, byte>();
        for (int i = 0; i < walls.Count; ++i)
        {
            WallInfo n = walls[i];
            if (n != null && n.l_center != null && n.l_center.type == EnumLineType.straight)
            {
                if (n.upinfo != null && n.upinfo.line_close != null)
                {
                    d.Add(n.upinfo, 0);
                }
                if (n.downinfo != null && n.downinfo.line_close != null)
                {
                    d.Add(n.downinfo, 1);
                }
            }
        }
        // oks is checked before chaining but nothing adds to it in this method.
        List<WallPlaneInfo> oks = new List<WallPlaneInfo>();
        // Snapshot of the keys so the loops can index planes by position.
        List<WallPlaneInfo> alright = d.Keys.ToList();
        for (int i = 0; i < alright.Count; ++i)
        {
            WallPlaneInfo t = alright[i];
            if (t != null && t.line_close != null && oks.Contains(t) == false)
            {
                // tslist collects t and every face found to lie in line with it; start and end
                // track the segment that grows as faces are chained on.
                List<WallPlaneInfo> tslist = new List<WallPlaneInfo>();
                tslist.Add(t);
                WallPlaneInfo dlist_c = t;
                Vector2 start = t.line_close.start;
                Vector2 end = t.line_close.end;
                // Scans all other faces; whenever one extends the segment j is reset to -1, so the
                // scan restarts from index 0 with the longer segment and stops only after a full
                // pass adds nothing.
                for (int j = 0; j < alright.Count; ++j)
                {
                    if (i == j)
                    {
                        //忽略自身
                        continue;
                    }
                    WallPlaneInfo c = alright[j];
                    if (d.ContainsKey(c) == false)
                    {
                        continue;
                    }
                    if (c == null)
                    {
                        continue;
                    }
                    if (c.line_close == null)
                    {
                        continue;
                    }
                    if (t == c)
                    {
                        continue;
                    }
                    // Faces already in the chain are skipped, so each face is added at most once
                    // and the restarting scan ends.
                    if (tslist.Contains(c))
                    {
                        continue;
                    }
                    // Example: t runs (0,0)-(3000,0) and c runs (3000,0)-(5000,0); c's start
                    // equals end, so the third branch runs and, if CheckAtSegment accepts c's far
                    // point, end becomes (5000,0) and c joins tslist.
                    if (UnionWallsGetLinesGX(c, tslist, ref start, ref end, ref dlist_c))
                    {
                        j = -1;
                    }
                }
                //找到重叠信息
                if (t.parent != null)
                {
                    // A chain of one means no face lines up with t, so its create data is reset
                    // with nulls on the matching side.
                    if (tslist.Count == 1)
                    {
                        //不重叠
                        if (tslist[0] != null && d.ContainsKey(tslist[0]))
                        {
                            // 0 marks an up face and any other value a down face, as set when d
                            // was filled.
                            if (d[tslist[0]] == 0)
                            {
                                tslist[0].parent.SetCreateDataUp(null, null);
                            }
                            else
                            {
                                tslist[0].parent.SetCreateDataDown(null, null);
                            }
                        }
                    }
                    else
                    {
                        //重叠
                        for (int j = 0; j < tslist.Count; ++j)
                        {
                            if (tslist[j] == null)
                            {
                                continue;
                            }
                            if (tslist[j].parent == null)
                            {
                                continue;
                            }
                            if (d.ContainsKey(tslist[j]) == false)
                            {
                                continue;
                            }
                            if (d.ContainsKey(tslist[j]) == false)
                            {
                                continue;
                            }
                            // The side byte decides whether the up or the down create data is set.
                            byte type = d[tslist[j]];
                            tslist[j].parent.NotiInitTrue();//需要重新计算结构
                            if (type == 0)
                            {
                                tslist[j].parent.SetCreateDataUp(dlist_c, tslist);
                            }
                            else
                            {
                                tslist[j].parent.SetCreateDataDown(dlist_c, tslist);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>UnionWallsGetLines当前信息的线段是否在需要延长的线段方向上</summary>
    /// <param name="target">当前信息的线段</param>
    /// <param name="start">输入（start，end）组成的线段是需要延长的线段(需要延长的线段会改变) 输出可以不理会</param>
    private bool UnionWallsGetLinesGX(WallPlaneInfo target, List<WallPlaneInfo> data_create, ref Vector2 start, ref Vector2 end, ref WallPlaneInfo data_create_c)
    {
        // Returns false for a null target; otherwise it tests the target's closed line against the
        // working segment with a tolerance of 1.
        if (target == null)
        {
            return false;
        }
        // The four branches are an else-if chain, so only the first endpoint match is tried: if
        // the target's start meets start but the segment test fails, the other endpoint cases are
        // not tested.
        LineOpen cl = target.line_close;
        // Target start on the segment start: start moves to the target's far end and the target
        // becomes data_create_c.
        if (GeometryHelper.CheckEqual(cl.start, start, 1))
        {
            if (GeometryHelper.CheckAtSegment(cl.end, end, start, 1))
            {
                start = cl.end;
                data_create.Add(target);
                data_create_c = target;
                return true;
            }
        }
        else if (GeometryHelper.CheckEqual(cl.end, start, 1))
        {
            if (GeometryHelper.CheckAtSegment(cl.start, end, start, 1))
            {
                start = cl.start;
                data_create.Add(target);
                data_create_c = target;
                return true;
            }
        }
        else if (GeometryHelper.CheckEqual(cl.start, end, 1))
        {
            if (GeometryHelper.CheckAtSegment(cl.end, start, end, 1))
            {
                end = cl.end;
                data_create.Add(target);
                return true;
            }
        }
        else if (GeometryHelper.CheckEqual(cl.end, end, 1))
        {
            if (GeometryHelper.CheckAtSegment(cl.start, start, end, 1))
            {
                end = cl.start;
                data_create.Add(target);
                return true;
            }
        }
        // Nothing lined up, so the segment and chain are left unchanged and the caller keeps
        // scanning.
        return false;
    }

    /// <summary> 得到所有Close区域 </summary>
    private void GetCloseCenter()
    {
        // Without data no areas are computed, so last_outs and data.rooms keep their previous
        // contents.
        if (this.data == null)
        {
            return;
        }
        List<WallInfo> ls = this.walls;
        Dictionary<LineOpen, WallInfo> dic_temp = new Dictionary<LineOpen, WallInfo>();
        List<LineOpen> center_lines = new List<LineOpen>();
        // Collects every wall's center line and maps each line back to its wall.
        for (int i = 0; i < ls.Count; ++i)
        {
            WallInfo n = ls[i];
            if (n != null)
            {
                LineOpen l = n.l_center;
                center_lines.Add(l);
                dic_temp.Add(l, n);
            }
        }
        // Closed areas, each a list of center lines, found from all wall center lines.
        List<List<LineOpen>> center_all = CloseAreaHelper.GetAreaList(center_lines);
        Dictionary<List<LineOpen>, List<Vector2>> center_poss_all = new Dictionary<List<LineOpen>, List<Vector2>>();
        // Each area gets one polygon, keyed by the list object; the ContainsKey check skips an
        // area list that appears twice.
        for (int i = 0; i < center_all.Count; ++i)
        {
            var t = center_all[i];
            if (t != null && !center_poss_all.ContainsKey(t))
            {
                var pos = GeometryHelper.ToPolygon(t);
                center_poss_all.Add(t, pos);
            }
        }
        List<List<LineOpen>> best_c = new List<List<LineOpen>>();
        List<List<LineOpen>> no_c = new List<List<LineOpen>>();
        List<List<LineOpen>> outs = new List<List<LineOpen>>();
        //获取包含式的分组信息
        GetLastParentAndChild(center_all, ref best_c, ref no_c, ref outs, center_poss_all);
        // Every outermost area is kept here, including ones that GetLastParentAndChild moved to
        // no_c.
        last_outs = outs;
        //包含结构关联房间信息
        List<CRoom> rooms = new List<CRoom>();
        // Each room-candidate area is turned into the distinct ids of the wall data around it.
        for (int i = 0; i < no_c.Count; ++i)
        {
            if (no_c[i] != null)
            {
                List<int> tss = new List<int>();
                for (int j = 0; j < no_c[i].Count; ++j)
                {
                    if (no_c[i][j] != null)
                    {
                        WallInfo wi = BLL.Find.FindWallInfoByLineOpen(this, no_c[i][j]);
                        // Ids are added once each, so a wall found through two lines of the same
                        // area counts once.
                        if (wi != null && wi.data != null && tss.Contains(wi.data.id) == false)
                        {
                            tss.Add(wi.data.id);
                        }
                    }
                }
                // An existing room is reused when MatchSRoom matches the id set; otherwise a new
                // room is created at the zero position and added to the data through
                // DAL.House.Add.
                CRoom r = BLL.Match.MatchSRoom(this, tss, this.data.rooms);
                if (r == null)
                {
                    r = CRoom.Create(tss, Vector2.zero);
                    DAL.House.Add(this.data, r);
                }
                rooms.Add(r);
            }
        }
        // data.rooms is replaced by exactly the matched or created rooms, so rooms that matched no
        // area leave the data, and InitRoomsRemoveOldInfo later drops their infos.
        this.data.rooms = rooms;
    }
    /// <summary>得到最外层的最大闭合区域组/被包括区域组/最大最外层的闭合区域组</summary>
    /// <param name="_last_outs">返回最外层的闭合区域组</param>
    private void GetLastParentAndChild(List<List<LineOpen>> target, ref List<List<LineOpen>> parents, ref List<List<LineOpen>> childs, ref List<List<LineOpen>> _last_outs, Dictionary<List<LineOpen>, List<Vector2>> dicpos)
    {
        // First pass: each area that CheckIsLastParent reports as outermost goes into temp and
        // _last_outs; all other areas become childs.
        List<List<LineOpen>> temp = new List<List<LineOpen>>();
        for (int i = 0; i < target.Count; ++i)
        {
            if (CheckIsLastParent(target, target[i], dicpos))
            {
                temp.Add(target[i]);
                _last_outs.Add(target[i]);
            }
            else
            {
                childs.Add(target[i]);
            }
        }
        // Second pass: an outermost area stays a parent only if some child area shares a center
        // line with it and lies inside its polygon; otherwise it is moved to childs and becomes a
        // room candidate.
        for (int i = 0; i < temp.Count; ++i)
        {
            if (temp[i] != null)
            {
                // Example: a single rectangular room with no inner walls is one area that is
                // outermost and has no children, so it is moved to childs and becomes a room while
                // also staying in _last_outs.
                bool ss = false;
                for (int j = 0; j < childs.Count; ++j)
                {
                    if (childs[j] != null)
                    {
                        // An outermost area without a polygon can never keep a child, so it always
                        // ends up in childs.
                        if (dicpos.ContainsKey(temp[i]))
                        {
                            bool c = CheckSharingCenterLine(childs[j], temp[i]);
                            if (c)
                            {
                                // Tests the child's polygon points against the parent polygon with
                                // a tolerance of 1.
                                if (GeometryHelper.CheckInPolygon(dicpos[temp[i]], dicpos[childs[j]], 1))
                                {
                                    ss = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (ss == false)
                {
                    childs.Add(temp[i]);
                    // The area is removed from temp after joining childs, and i is decremented so
                    // the next area is not skipped.
                    temp.RemoveAt(i);
                    --i;
                }
            }
        }
        // Hands back the remaining parents through the ref argument.
        parents = temp;
    }

    /// <summary>是否是最外面的区域</summary>
    private bool CheckIsLastParent(List<List<LineOpen>> list, List<LineOpen> target, Dictionary<List<LineOpen>, List<Vector2>> dicpos)
    {
        // A missing dictionary or a target without a polygon counts as not outermost, so that area
        // becomes a child.
        if (dicpos == null)
        {
            return false;
        }
        if (dicpos.ContainsKey(target) == false)
        {
            return false;
        }
        List<Vector2> tps = dicpos[target];
        // The target is outermost unless CheckInPolygon reports it against another area's polygon;
        // the list itself is skipped by reference comparison.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != target && dicpos.ContainsKey(list[i]))
            {
                if (GeometryHelper.CheckInPolygon(dicpos[list[i]], tps, 1))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>other和target是否共享中心线</summary>
    private bool CheckSharingCenterLine(List<LineOpen> other, List<LineOpen> target)
    {
        // Returns false for a null first list; otherwise true as soon as any line of other matches
        // a line of target within tolerance 1.
        if (other == null)
        {
            return false;
        }
        List<LineOpen> cs = new List<LineOpen>();
        cs.AddRange(other);
        List<LineOpen> cs1 = new List<LineOpen>();
        cs1.AddRange(target);
        for (int i = 0; i < cs.Count; ++i)
        {
            if (CheckSharingCenterLine(cs1, cs[i]))
            {
                cs.Clear();
                cs1.Clear();
                return true;
            }
        }
        cs.Clear();
        cs1.Clear();
        return false;
    }

    /// <summary>target信息是否在数据块list连续容器中</summary>
    private bool CheckSharingCenterLine(List<LineOpen> list, LineOpen l)
    {
        // Compares with LineOpen.CheckEqual at tolerance 1 rather than by reference, so separately
        // built but coincident lines count as shared.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].CheckEqual(l, 1))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary> 初始化房间 </summary>
    private void InitRooms()
    {
        // Runs after GetCloseCenter, so the remove and create passes see the rewritten data.rooms.
        InitRoomsRemoveOldInfo();
        InitRoomsCreateNewInfo();
        InitRoomsInit();
    }

    /// <summary>处理房间信息删除</summary>
    private void InitRoomsRemoveOldInfo()
    {
        // Drops room infos flagged for rebuild or whose CRoom was removed from data.rooms,
        // decrementing i after each removal.
        for (int i = 0; i < rooms.Count; ++i)
        {
            RoomInfo child = rooms[i];
            if (child != null)
            {
                if (child.b_need_init || (!CheckContainsAtData(child.data)))
                {
                    rooms.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    /// <summary>处理房间信息添加</summary>
    private void InitRoomsCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.rooms == null)
        {
            return;
        }
        // Adds a RoomInfo for each non-null room that has none yet.
        for (int i = 0; i < data.rooms.Count; ++i)
        {
            CRoom child = data.rooms[i];
            if (child != null)
            {
                if (CheckContainsAtInfo(child) == false)
                {
                    RoomInfo newinfo = new RoomInfo(child, this);
                    rooms.Add(newinfo);
                }
            }
        }
    }

    /// <summary>初始化Room对象并计算Room结构保证全局的线段计算正确</summary>
    private void InitRoomsInit()
    {
        // Initializes every room info, then reconciles data.rooms with the info list.
        for (int i = 0; i < rooms.Count; ++i)
        {
            RoomInfo r = rooms[i];
            if (r != null)
            {
                r.Init();
            }
        }
        CheckRooms();
    }

    /// <summary>结构信息生成后，需要检查信息正确性，检查错误</summary>
    private void CheckRooms()
    {
        // Removes from data.rooms each room that has no info in rooms, for example a null entry,
        // for which the create pass makes no info; i is decremented after each removal.
        if (data == null)
        {
            return;
        }
        if (data.rooms == null)
        {
            return;
        }
        for (int i = 0; i < data.rooms.Count; i++)
        {
            bool f = false;
            for (int j = 0; j < rooms.Count; ++j)
            {
                var t = rooms[j];
                if (t != null && data.rooms[i] == t.data)
                {
                    f = true;
                    break;
                }
            }
            if (!f)
            {
                data.rooms.RemoveAt(i);
                --i;
            }
        }
    }

    /// <summary> 初始化柱子 </summary>
    private void InitZhuzis()
    {
        // Columns follow the same remove, create and init pattern as walls, against data.zhuzis.
        InitZhuziRemoveOldInfo();
        InitZhuzisCreateNewInfo();
        InitZhuzisInit();
    }

    /// <summary>处理柱子信息删除</summary>
    private void InitZhuziRemoveOldInfo()
    {
        // Drops column infos flagged for rebuild or whose data left data.zhuzis.
        for (int i = 0; i < zhuzis.Count; ++i)
        {
            ZhuziInfo child = zhuzis[i];
            if (child != null)
            {
                if (child.b_need_init || (!CheckContainsAtData(child.data)))
                {
                    zhuzis.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    /// <summary>处理柱子信息添加</summary>
    private void InitZhuzisCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.zhuzis == null)
        {
            return;
        }
        // Adds a ZhuziInfo for each non-null column without one.
        for (int i = 0; i < data.zhuzis.Count; ++i)
        {
            CZhuZi child = data.zhuzis[i];
            if (child != null)
            {
                if (CheckContainsAtInfo(child) == false)
                {
                    ZhuziInfo newinfo = new ZhuziInfo(child, this);
                    zhuzis.Add(newinfo);
                }
            }
        }
    }

    /// <summary>初始化Zhuzi对象并计算Zhuzi结构保证全局的线段计算正确</summary>
    private void InitZhuzisInit()
    {
        // Each column info is initialized on its own; no ordering between columns is needed here.
        for (int i = 0; i < zhuzis.Count; ++i)
        {
            ZhuziInfo r = zhuzis[i];
            if (r != null)
            {
                r.Init();
            }
        }
    }

    /// <summary> 初始化烟道 </summary>
    private void InitYanDaos()
    {
        // Flues use the same three passes against data.yandaos.
        InitYanDaoRemoveOldInfo();
        InitYanDaoCreateNewInfo();
        InitYanDaoInit();
    }

    /// <summary>处理烟道信息删除</summary>
    private void InitYanDaoRemoveOldInfo()
    {
        // Drops flue infos flagged for rebuild or whose data left data.yandaos, decrementing i
        // after each removal.
        for (int i = 0; i < yandaos.Count; ++i)
        {
            YanDaoInfo child = yandaos[i];
            if (child != null)
            {
                if (child.b_need_init || (!CheckContainsAtData(child.data)))
                {
                    yandaos.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    /// <summary>处理烟道信息添加</summary>
    private void InitYanDaoCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.yandaos == null)
        {
            return;
        }
        // Adds a YanDaoInfo for each non-null flue without one.
        for (int i = 0; i < data.yandaos.Count; ++i)
        {
            CYanDao child = data.yandaos[i];
            if (child != null)
            {
                if (CheckContainsAtInfo(child) == false)
                {
                    YanDaoInfo newinfo = new YanDaoInfo(child, this);
                    yandaos.Add(newinfo);
                }
            }
        }
    }

    /// <summary>初始化YanDao对象并计算YanDao结构保证全局的线段计算正确</summary>
    private void InitYanDaoInit()
    {
        for (int i = 0; i < yandaos.Count; ++i)
        {
            YanDaoInfo r = yandaos[i];
            if (r != null)
            {
                r.Init();
            }
        }
    }

    /// <summary> 初始化包管 </summary>
    private void InitBaoGuans()
    {
        // Pipe casings use the same three passes against data.baoguans.
        InitBaoGuanRemoveOldInfo();
        InitBaoGuanCreateNewInfo();
        InitBaoGuanInit();
    }

    /// <summary>处理包管信息删除</summary>
    private void InitBaoGuanRemoveOldInfo()
    {
        // Drops pipe casing infos flagged for rebuild or no longer in the data.
        for (int i = 0; i < baoguans.Count; ++i)
        {
            BaoGuanInfo child = baoguans[i];
            if (child != null)
            {
                if (child.b_need_init || (!CheckContainsAtData(child.data)))
                {
                    baoguans.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    /// <summary>处理包管信息添加</summary>
    private void InitBaoGuanCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.baoguans == null)
        {
            return;
        }
        // Adds a BaoGuanInfo for each non-null pipe casing without one.
        for (int i = 0; i < data.baoguans.Count; ++i)
        {
            CBaoGuan child = data.baoguans[i];
            if (child != null)
            {
                if (CheckContainsAtInfo(child) == false)
                {
                    BaoGuanInfo newinfo = new BaoGuanInfo(child, this);
                    baoguans.Add(newinfo);
                }
            }
        }
    }

    /// <summary>初始化BaoGuan对象并计算BaoGuan结构保证全局的线段计算正确</summary>
    private void InitBaoGuanInit()
    {
        for (int i = 0; i < baoguans.Count; ++i)
        {
            BaoGuanInfo r = baoguans[i];
            if (r != null)
            {
                r.Init();
            }
        }
    }

    /// <summary> 初始化地台 </summary>
    private void InitDiTais()
    {
        // Platforms use the same three passes against data.ditais.
        InitDiTaisRemoveOldInfo();
        InitDiTaisCreateNewInfo();
        InitDiTaisInit();
    }

    /// <summary>处理地台信息删除</summary>
    private void InitDiTaisRemoveOldInfo()
    {
        // Drops platform infos flagged for rebuild or no longer in the data.
        for (int i = 0; i < ditais.Count; ++i)
        {
            DiTaiInfo child = ditais[i];
            if (child != null)
            {
                if (child.b_need_init || (!CheckContainsAtData(child.data)))
                {
                    ditais.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    /// <summary>处理地台信息添加</summary>
    private void InitDiTaisCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.ditais == null)
        {
            return;
        }
        // Adds a DiTaiInfo for each non-null platform without one.
        for (int i = 0; i < data.ditais.Count; ++i)
        {
            CDiTai child = data.ditais[i];
            if (child != null)
            {
                if (CheckContainsAtInfo(child) == false)
                {
                    DiTaiInfo newinfo = new DiTaiInfo(child, this);
                    ditais.Add(newinfo);
                }
            }
        }
    }

    /// <summary>初始化DiTai对象并计算DiTai结构保证全局的线段计算正确</summary>
    private void InitDiTaisInit()
    {
        for (int i = 0; i < ditais.Count; ++i)
        {
            DiTaiInfo r = ditais[i];
            if (r != null)
            {
                r.Init();
            }
        }
    }

    /// <summary> 初始化横梁 </summary>
    private void InitHengLiangs()
    {
        // Beams use the same three passes against the data.hengliang list.
        InitHengLiangsRemoveOldInfo();
        InitHengLiangsCreateNewInfo();
        InitHengLiangsInit();
    }

    /// <summary>处理横梁信息删除</summary>
    private void InitHengLiangsRemoveOldInfo()
    {
        // Drops beam infos flagged for rebuild or no longer in the data.
        for (int i = 0; i < hengliangs.Count; ++i)
        {
            HengLiangInfo child = hengliangs[i];
            if (child != null)
            {
                if (child.b_need_init || (!CheckContainsAtData(child.data)))
                {
                    hengliangs.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    /// <summary>处理横梁信息添加</summary>
    private void InitHengLiangsCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.hengliang == null)
        {
            return;
        }
        // Adds a HengLiangInfo for each non-null beam without one.
        for (int i = 0; i < data.hengliang.Count; ++i)
        {
            CHengLiang child = data.hengliang[i];
            if (child != null)
            {
                if (CheckContainsAtInfo(child) == false)
                {
                    HengLiangInfo newinfo = new HengLiangInfo(child, this);
                    hengliangs.Add(newinfo);
                }
            }
        }
    }

    /// <summary>初始化HengLiang对象并计算HengLiang结构保证全局的线段计算正确</summary>
    private void InitHengLiangsInit()
    {
        for (int i = 0; i < hengliangs.Count; ++i)
        {
            HengLiangInfo r = hengliangs[i];
            if (r != null)
            {
                r.Init();
            }
        }
    }

    /// <summary> 初始化半墙 </summary>
    private void InitHalfWalls()
    {
        // Half walls use the same three passes against data.halfwalls.
        InitHalfWallsRemoveOldInfo();
        InitHalfWallsCreateNewInfo();
        InitHalfWallsInit();
    }

    /// <summary>处理半墙信息删除</summary>
    private void InitHalfWallsRemoveOldInfo()
    {
        // Drops half wall infos flagged for rebuild or no longer in the data.
        for (int i = 0; i < halfwalls.Count; ++i)
        {
            HalfWallInfo child = halfwalls[i];
            if (child != null)
            {
                if (child.b_need_init || (!CheckContainsAtData(child.data)))
                {
                    halfwalls.RemoveAt(i);
                    --i;
                }
            }
        }
    }

    /// <summary>处理半墙信息添加</summary>
    private void InitHalfWallsCreateNewInfo()
    {
        if (data == null)
        {
            return;
        }
        if (data.halfwalls == null)
        {
            return;
        }
        // Adds a HalfWallInfo for each non-null half wall without one.
        for (int i = 0; i < data.halfwalls.Count; ++i)
        {
            CHalfWall child = data.halfwalls[i];
            if (child != null)
            {
                if (CheckContainsAtInfo(child) == false)
                {
                    HalfWallInfo newinfo = new HalfWallInfo(child, this);
                    halfwalls.Add(newinfo);
                }
            }
        }
    }

    /// <summary>初始化HalfWall对象并计算HalfWall结构保证全局的线段计算正确</summary>
    private void InitHalfWallsInit()
    {
        for (int i = 0; i < halfwalls.Count; ++i)
        {
            HalfWallInfo r = halfwalls[i];
            if (r != null)
            {
                r.Init();
            }
        }
    }


    /// <summary> 初始化外面包络墙信息 </summary>
    private void InitLastOutWallInfos()
    {
        // The list is emptied at the start, so the result reflects only the current last_outs and
        // rooms.
        if (last_outs_Or_outsinge_wallinfos == null)
        {
            last_outs_Or_outsinge_wallinfos = new List<WallInfo>();
        }
        else
        {
            last_outs_Or_outsinge_wallinfos.Clear();
        }
        // Without outermost areas no wall is added and the list stays empty.
        if (last_outs == null)
        {
            return;
        }
        // openall holds each distinct center line of all outermost areas.
        var openall = new List<LineOpen>();
        for (int i = 0; i < last_outs.Count; ++i)
        {
            //遍历外面包络区域
            if (last_outs[i] != null)
            {
                for (int j = 0; j < last_outs[i].Count; ++j)
                {
                    //遍历信息
                    if (last_outs[i][j] != null)
                    {
                        if (!openall.Contains(last_outs[i][j]))
                        {
                            openall.Add(last_outs[i][j]);
                        }
                    }
                }
            }
        }
        // A wall counts as exterior when its center line is in openall, or when no room lists that
        // line in center_pol_line, center_line_ins or center_line_xl; a freestanding wall outside
        // every room therefore lands here too.
        for (int i = 0; i < walls.Count; ++i)
        {
            //遍历包含信息
            if (walls[i] != null)
            {
                // Skips a wall already added, so a wall listed twice is kept once.
                if (last_outs_Or_outsinge_wallinfos.Contains(walls[i]) == false)
                {
                    if (walls[i].l_center != null)
                    {
                        // Membership is an exact List.Contains match on the line object, not the
                        // tolerance comparison used in CheckSharingCenterLine.
                        if (openall.Contains(walls[i].l_center))
                        {
                            last_outs_Or_outsinge_wallinfos.Add(walls[i]);
                        }
                        else
                        {
                            Boolean f = false;
                            //判断是否是在房间内部区域中
                            for (int h = 0; h < rooms.Count; ++h)
                            {
                                if (rooms[h] != null)
                                {
                                    if (rooms[h].center_pol_line.Contains(walls[i].l_center))
                                    {
                                        f = true;
                                        break;
                                    }
                                    if (rooms[h].center_line_ins.Contains(walls[i].l_center))
                                    {
                                        f = true;
                                        break;
                                    }
                                    if (rooms[h].center_line_xl.Contains(walls[i].l_center))
                                    {
                                        f = true;
                                        break;
                                    }
                                }
                            }
                            if (f == false)
                            {
                                last_outs_Or_outsinge_wallinfos.Add(walls[i]);
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>得到当前层使用空间信息</summary>
    public List<ModelClass.SpaceInfo> GetSpaceInfos()
    {
        // Room space infos come first, then the space info of each item in every wall's pcs list;
        // null entries are skipped.
        List<ModelClass.SpaceInfo> result = new List<ModelClass.SpaceInfo>();
        for (int i = 0; i < rooms.Count; ++i)
        {
            if (rooms[i] != null && rooms[i].spaceInfo != null)
            {
                result.Add(rooms[i].spaceInfo);
            }
        }
        for (int i = 0; i < walls.Count; ++i)
        {
            if (walls[i] != null)
            {
                for (int j = 0; j < walls[i].pcs.Count; ++j)
                {
                    if (walls[i].pcs[j] != null && walls[i].pcs[j].spaceInfo != null)
                    {
                        result.Add(walls[i].pcs[j].spaceInfo);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Picks the start position of the room with the largest area; the strict comparison keeps the
    /// first of equal rooms, and rooms with zero or negative area are never chosen.
    /// </summary>
    public Vector2 GetPlayerStartPos()
    {
        // Example: areas 12, 20 and 20 select the second room; with no rooms the zero vector is
        // returned.
        Vector2 point = Vector2.zero;
        float area = 0;
        for (int i = 0; i < rooms.Count; ++i)
        {
            if (rooms[i] != null && rooms[i].area > area)
            {
                area = rooms[i].area;
                point = rooms[i].player_start_pos;
            }
        }
        return point;
    }

    /// <summary>
    /// Uses the height stored in the data, or the base value when there is no data.
    /// </summary>
    public override int GetLayerHeight()
    {
        if (this.data == null)
        {
            return base.GetLayerHeight();
        }
        return this.data.height;
    }

    /// <summary>
    /// Returns the value Init sets, which is zero.
    /// </summary>
    public override int GetLayerStartHigh()
    {
        return this.start_height;
    }

    #region CLayer操作

    /// <summary>创建线段数据</summary>
    /// <param name="list">线段集合</param>
    /// <param name="thickness">中心线厚度，注意：创建集合中第一条线的厚度</param>
    public void AddCenterLinesData(List<LineOpen> list, int thickness)
    {
        // The BLL call does the data change; this method itself only refreshes center and size
        // afterwards.
        BLL.House.AddCenterLinesData(this, list, thickness);
        InitRoomSpaceInfo();
    }

    /// <summary>删除当前层与当前集合相同的线</summary>
    public void DeleteCenterLinesData(List<LineOpen> list)
    {
        // Bounds are refreshed after the lines are removed from the data.
        BLL.House.DeleteCenterLinesData(this, list);
        InitRoomSpaceInfo();
    }

    /// <summary>删除房间</summary>
    public bool DeleteRoomData(RoomInfo r)
    {
        // Bounds are refreshed only when the BLL call reports success, and that result is passed
        // back.
        bool f = BLL.House.DeleteRoomData(this, r);
        if (f)
        {
            InitRoomSpaceInfo();
        }
        return f;
    }

    /// <summary>删除点相交的信息</summary>
    public bool DeletePointMergeWall(Vector2 point, List<WallInfo> walls)
    {
        // Same pattern: bounds are refreshed only when the merge succeeds.
        bool f = BLL.House.DeletePointMergeWall(this, point, walls);
        if (f)
        {
            InitRoomSpaceInfo();
        }
        return f;
    }

    /// <summary>删除所有CenterLine信息</summary>
    public void DeleteAllCenterLineData()
    {
        BLL.House.DeleteAllCenterLineData(this);
        InitRoomSpaceInfo();
    }

    /// <summary>修改属性关联信息</summary>
    public void ChangeLines(Dictionary<LineOpen, CCenterLine> dic)
    {
        // dic pairs each geometry with the center line it updates.
        BLL.House.ChangeLines(this, dic);
        InitRoomSpaceInfo();
    }

    /// <summary>打断属性关联信息</summary>
    public void InterruptLine(Dictionary<CCenterLine, List<Vector2>> dic)
    {
        BLL.House.InterruptLine(this, dic);
        InitRoomSpaceInfo();
    }

    /// <summary>更改门属性信息</summary>
    public void ChangeDW(CDoorWindow dw, WallInfo old_belong, WallInfo cur_belong)
    {
        // Door and window edits go straight to the BLL layer without a bounds refresh.
        BLL.House.ChangeDW(this, dw, old_belong, cur_belong);
    }

    /// <summary>更改窗\洞属性信息</summary>
    public void ChangeDW(CWindowPC dw, WallInfo old_belong, WallInfo cur_belong)
    {
        BLL.House.ChangeDW(this, dw, old_belong, cur_belong);
    }

    /// <summary>删除门属性信息</summary>
    public void DeleteDW(CDoorWindow dw, WallInfo belong)
    {
        BLL.House.DeleteDW(this, dw, belong);
    }

    /// <summary>删除窗\洞属性信息</summary>
    public void DeleteDW(CWindowPC dw, WallInfo belong)
    {
        BLL.House.DeleteDW(this, dw, belong);
    }

    /// <summary>修改当前层的信息(delete_ls：需要删除的信息  newls：需要添加的信息(第一个字段是删除段的ID))</summary>
    public void ChangeComprehensive(List<CCenterLine> delete_ls, Dictionary<int, List<LineOpen>> newls,
        Dictionary<LineOpen, CCenterLine> dic_change, List<CCenterLine> updates)
    {
        // Per its summary, newls is keyed by the id of the deleted segment each new line list
        // replaces.
        BLL.House.ChangeComprehensive(this, delete_ls, newls,
            dic_change, updates);
        InitRoomSpaceInfo();
    }

    /// <summary>当前层的高度</summary>
    /// <param name="layer_height">层的高度</param>
    public void ChangeLayerHeight(int layer_height)
    {
        // The BLL call changes the stored height, after which the bounds are refreshed.
        BLL.House.ChangeLayerHeight(this, layer_height);
        InitRoomSpaceInfo();
    }

    #endregion

    #region 层全局事件

    /// <summary> 以中心点为中心顺时针旋转90度 </summary>
    public void CtrlRotateHouse()
    {
        // The pivot is read once before any child moves; size is not refreshed here and keeps its
        // old values until InitRoomSpaceInfo runs again.
        Vector2 chJ = this.center;
        if (walls != null)
        {
            // Every kind of child rotates 90 degrees about the same pivot so their relative
            // positions are kept.
            for (int i = 0; i < walls.Count; ++i)
            {
                if (walls[i] != null)
                {
                    walls[i].CtrlRotateHouse(chJ, 90);
                }
            }
        }
        if (rooms != null)
        {
            for (int i = 0; i < rooms.Count; ++i)
            {
                if (rooms[i] != null)
                {
                    rooms[i].CtrlRotateHouse(chJ, 90);
                }
            }
        }
        if (zhuzis != null)
        {
            for (int i = 0; i < zhuzis.Count; ++i)
            {
                if (zhuzis[i] != null)
                {
                    zhuzis[i].CtrlRotateHouse(chJ, 90);
                }
            }
        }
        if (yandaos != null)
        {
            for (int i = 0; i < yandaos.Count; ++i)
            {
                if (yandaos[i] != null)
                {
                    yandaos[i].CtrlRotateHouse(chJ, 90);
                }
            }
        }
        if (baoguans != null)
        {
            for (int i = 0; i < baoguans.Count; ++i)
            {
                if (baoguans[i] != null)
                {
                    baoguans[i].CtrlRotateHouse(chJ, 90);
                }
            }
        }
        if (ditais != null)
        {
            for (int i = 0; i < ditais.Count; ++i)
            {
                if (ditais[i] != null)
                {
                    ditais[i].CtrlRotateHouse(chJ, 90);
                }
            }
        }
        if (hengliangs != null)
        {
            for (int i = 0; i < hengliangs.Count; ++i)
            {
                if (hengliangs[i] != null)
                {
                    hengliangs[i].CtrlRotateHouse(chJ, 90);
                }
            }
        }
        if (halfwalls != null)
        {
            for (int i = 0; i < halfwalls.Count; ++i)
            {
                if (halfwalls[i] != null)
                {
                    halfwalls[i].CtrlRotateHouse(chJ, 90);
                }
            }
        }
        // Called once after all children have moved.
        NotiInitTrue();
    }

    /// <summary> 垂直旋转 </summary>
    public void CtrlMirrorHouse()
    {
        if (this.data == null)
        {
            return;
        }
        // The mirror axis is the center's x rounded to an int, e.g. 1999.6 becomes 2000.
        int chJ = Mathf.RoundToInt(this.center.x);
        // Each child kind is mirrored with CtrlMirrorXHouse about that axis.
        if (walls != null)
        {
            for (int i = 0; i < walls.Count; ++i)
            {
                if (walls[i] != null)
                {
                    walls[i].CtrlMirrorXHouse(chJ);
                }
            }
        }
        if (rooms != null)
        {
            for (int i = 0; i < rooms.Count; ++i)
            {
                if (rooms[i] != null)
                {
                    rooms[i].CtrlMirrorXHouse(chJ);
                }
            }
        }
        if (zhuzis != null)
        {
            for (int i = 0; i < zhuzis.Count; ++i)
            {
                if (zhuzis[i] != null)
                {
                    zhuzis[i].CtrlMirrorXHouse(chJ);
                }
            }
        }
        if (yandaos != null)
        {
            for (int i = 0; i < yandaos.Count; ++i)
            {
                if (yandaos[i] != null)
                {
                    yandaos[i].CtrlMirrorXHouse(chJ);
                }
            }
        }
        if (baoguans != null)
        {
            for (int i = 0; i < baoguans.Count; ++i)
            {
                if (baoguans[i] != null)
                {
                    baoguans[i].CtrlMirrorXHouse(chJ);
                }
            }
        }
        if (ditais != null)
        {
            for (int i = 0; i < ditais.Count; ++i)
            {
                if (ditais[i] != null)
                {
                    ditais[i].CtrlMirrorXHouse(chJ);
                }
            }
        }
        if (hengliangs != null)
        {
            for (int i = 0; i < hengliangs.Count; ++i)
            {
                if (hengliangs[i] != null)
                {
                    hengliangs[i].CtrlMirrorXHouse(chJ);
                }
            }
        }
        if (halfwalls != null)
        {
            for (int i = 0; i < halfwalls.Count; ++i)
            {
                if (halfwalls[i] != null)
                {
                    halfwalls[i].CtrlMirrorXHouse(chJ);
                }
            }
        }
        // Called once after all children have been mirrored.
        NotiInitTrue();
    }

    /// <summary> 翻转 </summary>
    public void CtrlFanZhuanHouse()
    {
        if (this.data == null)
        {
            return;
        }
        // The flip axis is the center's y rounded to an int, and each child uses CtrlMirrorYHouse.
        int chJ = Mathf.RoundToInt(this.center.y);
        if (walls != null)
        {
            for (int i = 0; i < walls.Count; ++i)
            {
                if (walls[i] != null)
                {
                    walls[i].CtrlMirrorYHouse(chJ);
                }
            }
        }
        if (rooms != null)
        {
            for (int i = 0; i < rooms.Count; ++i)
            {
                if (rooms[i] != null)
                {
                    rooms[i].CtrlMirrorYHouse(chJ);
                }
            }
        }
        if (zhuzis != null)
        {
            for (int i = 0; i < zhuzis.Count; ++i)
            {
                if (zhuzis[i] != null)
                {
                    zhuzis[i].CtrlMirrorYHouse(chJ);
                }
            }
        }
        if (yandaos != null)
        {
            for (int i = 0; i < yandaos.Count; ++i)
            {
                if (yandaos[i] != null)
                {
                    yandaos[i].CtrlMirrorYHouse(chJ);
                }
            }
        }
        if (baoguans != null)
        {
            for (int i = 0; i < baoguans.Count; ++i)
            {
                if (baoguans[i] != null)
                {
                    baoguans[i].CtrlMirrorYHouse(chJ);
                }
            }
        }
        if (ditais != null)
        {
            for (int i = 0; i < ditais.Count; ++i)
            {
                if (ditais[i] != null)
                {
                    ditais[i].CtrlMirrorYHouse(chJ);
                }
            }
        }
        if (hengliangs != null)
        {
            for (int i = 0; i < hengliangs.Count; ++i)
            {
                if (hengliangs[i] != null)
                {
                    hengliangs[i].CtrlMirrorYHouse(chJ);
                }
            }
        }
        if (halfwalls != null)
        {
            for (int i = 0; i < halfwalls.Count; ++i)
            {
                if (halfwalls[i] != null)
                {
                    halfwalls[i].CtrlMirrorYHouse(chJ);
                }
            }
        }
        // Called once after all children have been flipped.
        NotiInitTrue();
    }
    #endregion

    #region 查找信息

    /// <summary>通过中心线得到信息</summary>
    public WallInfo FindWallInfoByCCenterLine(CCenterLine l)
    {
        // Returns the first wall info whose data is this exact center line, or null for a null
        // line, a null list or no match.
        if (l == null)
        {
            return null;
        }
        if (walls == null)
        {
            return null;
        }
        for (int i = 0; i < walls.Count; ++i)
        {
            if (walls[i] != null && walls[i].data == l)
            {
                return walls[i];
            }
        }
        return null;
    }

    /// <summary> 通过数据查找对象 </summary>
    public ZhuziInfo Find(CZhuZi target)
    {
        // Returns the first column info whose data is the target by reference, or null; AddNew
        // uses it to avoid a second info.
        if (target == null)
        {
            return null;
        }
        if (zhuzis == null)
        {
            return null;
        }
        for (int i = 0; i < zhuzis.Count; ++i)
        {
            if (zhuzis[i] != null && zhuzis[i].data == target)
            {
                return zhuzis[i];
            }
        }
        return null;
    }

    /// <summary> 通过数据查找对象 </summary>
    public YanDaoInfo Find(CYanDao target)
    {
        // Same lookup for flues.
        if (target == null)
        {
            return null;
        }
        if (yandaos == null)
        {
            return null;
        }
        for (int i = 0; i < yandaos.Count; ++i)
        {
            if (yandaos[i] != null && yandaos[i].data == target)
            {
                return yandaos[i];
            }
        }
        return null;
    }

    /// <summary> 通过数据查找对象 </summary>
    public BaoGuanInfo Find(CBaoGuan target)
    {
        // Same lookup for pipe casings.
        if (target == null)
        {
            return null;
        }
        if (baoguans == null)
        {
            return null;
        }
        for (int i = 0; i < baoguans.Count; ++i)
        {
            if (baoguans[i] != null && baoguans[i].data == target)
            {
                return baoguans[i];
            }
        }
        return null;
    }

    /// <summary> 通过数据查找对象 </summary>
    public DiTaiInfo Find(CDiTai target)
    {
        // Same lookup for platforms.
        if (target == null)
        {
            return null;
        }
        if (ditais == null)
        {
            return null;
        }
        for (int i = 0; i < ditais.Count; ++i)
        {
            if (ditais[i] != null && ditais[i].data == target)
            {
                return ditais[i];
            }
        }
        return null;
    }

    /// <summary> 通过数据查找对象 </summary>
    public HengLiangInfo Find(CHengLiang target)
    {
        // Same lookup for beams.
        if (target == null)
        {
            return null;
        }
        if (hengliangs == null)
        {
            return null;
        }
        for (int i = 0; i < hengliangs.Count; ++i)
        {
            if (hengliangs[i] != null && hengliangs[i].data == target)
            {
                return hengliangs[i];
            }
        }
        return null;
    }

    /// <summary> 通过数据查找对象 </summary>
    public HalfWallInfo Find(CHalfWall target)
    {
        // Same lookup for half walls.
        if (target == null)
        {
            return null;
        }
        if (halfwalls == null)
        {
            return null;
        }
        for (int i = 0; i < halfwalls.Count; ++i)
        {
            if (halfwalls[i] != null && halfwalls[i].data == target)
            {
                return halfwalls[i];
            }
        }
        return null;
    }

    /// <summary>通过墙面点获取所在的哪个房间信息</summary>
    /// <param name="p_mm">单位毫米(需要在绘制坐标系则直接HouseDrawMgr.Instance.DrawPointToHousePoint()转换，整体是单位为米)</param>
    public RoomInfo FindInRoomByPoint(Vector2 p_mm)
    {
        // Returns the first room whose pol_in_vs polygon contains the point within tolerance 1, so
        // where rooms overlap the earlier one in the list wins; null when none does.
        if (rooms == null)
        {
            return null;
        }
        for (int i = 0; i < rooms.Count; ++i)
        {
            if (rooms[i] != null && GeometryHelper.CheckInPolygon(rooms[i].pol_in_vs, p_mm, 1))
            {
                return rooms[i];
            }
        }
        return null;
    }

    #endregion

    #region 添加 删除

    /// <summary> 创建新数据并保证结构同步 </summary>
    public ZhuziInfo AddNew(CZhuZi zz)
    {
        // Returns null without data; otherwise adds the column to the data, reuses an existing
        // info for it if there is one (without re-initializing it), and else creates, initializes
        // and appends a new one.
        if (this.data == null)
        {
            return null;
        }
        this.data.Add(zz);
        ZhuziInfo tobj = Find(zz);
        if (tobj != null)
        {
            return tobj;
        }
        tobj = new ZhuziInfo(zz, this);
        tobj.Init();
        zhuzis.Add(tobj);
        return tobj;
    }

    /// <summary> 创建新数据并保证结构同步 </summary>
    public YanDaoInfo AddNew(CYanDao zz)
    {
        // Same add-then-sync steps for flues.
        if (this.data == null)
        {
            return null;
        }
        this.data.Add(zz);
        YanDaoInfo tobj = Find(zz);
        if (tobj != null)
        {
            return tobj;
        }
        tobj = new YanDaoInfo(zz, this);
        tobj.Init();
        yandaos.Add(tobj);
        return tobj;
    }

    /// <summary> 创建新数据并保证结构同步 </summary>
    public BaoGuanInfo AddNew(CBaoGuan zz)
    {
        // Same add-then-sync steps for pipe casings.
        if (this.data == null)
        {
            return null;
        }
        this.data.Add(zz);
        BaoGuanInfo tobj = Find(zz);
        if (tobj != null)
        {
            return tobj;
        }
        tobj = new BaoGuanInfo(zz, this);
        tobj.Init();
        baoguans.Add(tobj);
        return tobj;
    }

    /// <summary> 创建新数据并保证结构同步 </summary>
    public DiTaiInfo AddNew(CDiTai zz)
    {
        // Same add-then-sync steps for platforms.
        if (this.data == null)
        {
            return null;
        }
        this.data.Add(zz);
        DiTaiInfo tobj = Find(zz);
        if (tobj != null)
        {
            return tobj;
        }
        tobj = new DiTaiInfo(zz, this);
        tobj.Init();
        ditais.Add(tobj);
        return tobj;
    }

    /// <summary> 创建新数据并保证结构同步 </summary>
    public HengLiangInfo AddNew(CHengLiang zz)
    {
        // Same add-then-sync steps for beams.
        if (this.data == null)
        {
            return null;
        }
        this.data.Add(zz);
        HengLiangInfo tobj = Find(zz);
        if (tobj != null)
        {
            return tobj;
        }
        tobj = new HengLiangInfo(zz, this);
        tobj.Init();
        hengliangs.Add(tobj);
        return tobj;
    }

    /// <summary> 创建新数据并保证结构同步 </summary>
    public HalfWallInfo AddNew(CHalfWall zz)
    {
        // Same add-then-sync steps for half walls.
        if (this.data == null)
        {
            return null;
        }
        this.data.Add(zz);
        HalfWallInfo tobj = Find(zz);
        if (tobj != null)
        {
            return tobj;
        }
        tobj = new HalfWallInfo(zz, this);
        tobj.Init();
        halfwalls.Add(tobj);
        return tobj;
    }

    /// <summary>删除数据</summary>
    public void Delete(ZhuziInfo target)
    {
        // Does nothing unless data, target and its data all exist; it removes the data entry first
        // and then drops the info, without rebuilding any other child.
        if (this.data == null || target == null || target.data == null)
        {
            return;
        }
        this.data.Delete(target.data);
        if (zhuzis != null && zhuzis.Contains(target))
        {
            zhuzis.Remove(target);
        }
    }

    /// <summary>删除数据</summary>
    public void Delete(YanDaoInfo target)
    {
        // Same delete steps for flues.
        if (this.data == null || target == null || target.data == null)
        {
            return;
        }
        this.data.Delete(target.data);
        if (yandaos != null && yandaos.Contains(target))
        {
            yandaos.Remove(target);
        }
    }

    /// <summary>删除数据</summary>
    public void Delete(BaoGuanInfo target)
    {
        // Same delete steps for pipe casings.
        if (this.data == null || target == null || target.data == null)
        {
            return;
        }
        this.data.Delete(target.data);
        if (baoguans != null && baoguans.Contains(target))
        {
            baoguans.Remove(target);
        }
    }

    /// <summary>删除数据</summary>
    public void Delete(DiTaiInfo target)
    {
        // Same delete steps for platforms.
        if (this.data == null || target == null || target.data == null)
        {
            return;
        }
        this.data.Delete(target.data);
        if (ditais != null && ditais.Contains(target))
        {
            ditais.Remove(target);
        }
    }

    /// <summary>删除数据</summary>
    public void Delete(HengLiangInfo target)
    {
        // Same delete steps for beams.
        if (this.data == null || target == null || target.data == null)
        {
            return;
        }
        this.data.Delete(target.data);
        if (hengliangs != null && hengliangs.Contains(target))
        {
            hengliangs.Remove(target);
        }
    }

    /// <summary>删除数据</summary>
    public void Delete(HalfWallInfo target)
    {
        // Same delete steps for half walls.
        if (this.data == null || target == null || target.data == null)
        {
            return;
        }
        this.data.Delete(target.data);
        if (halfwalls != null && halfwalls.Contains(target))
        {
            halfwalls.Remove(target);
        }
    }

    #endregion

    #region 让子对象重新计算数据

    /// <summary>
    /// Forwards NotiInitTrue to each given room and wall, skipping nulls and null lists; this
    /// overload does not call NotiInitTrue on the layer itself.
    /// </summary>
    public void NotiInitTrue(List<RoomInfo> xg_room, List<WallInfo> xg_walls)
    {
        if (xg_room != null)
        {
            for (int i = 0; i < xg_room.Count; ++i)
            {
                if (xg_room[i] != null)
                {
                    xg_room[i].NotiInitTrue();
                }
            }
        }

        if (xg_walls != null)
        {
            for (int i = 0; i < xg_walls.Count; ++i)
            {
                if (xg_walls[i] != null)
                {
                    xg_walls[i].NotiInitTrue();
                }
            }
        }
    }

    #endregion
}
