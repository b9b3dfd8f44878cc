/*
 * Keeps the scene managers of one house layer in step with its COneLayerHouse data, and edits that
 * data. Setup runs either at once through Init() or spread over frames through InitIE. It first
 * syncs the six straight-prism manager lists, then runs the walls through a fixed series of
 * passes: planes, data checks, lines, the endpoint index, sub-line intersections, room loops from
 * SubLineAreas, polygons, plane unions, doors and windows, plane meshes and hide/show. Every wall
 * finishes one pass before the next begins. InitCloseCenterNew rewrites the house's room list
 * during the wall passes, so InitRooms must come after them. The edit methods split, join, add and
 * delete center lines through the DAL and BLL helpers, and the combined edit ends with CheckWalls.
 */
using Data.House.Client;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Tool;
using BLL;
using OfferQuote.Systematic;
using HelperClass;
using Data.House;
using ModelClass;

/// <summary>
/// Nearly every method reads the data fresh through GetDataRef&lt;COneLayerHouse&gt;(), and returns
/// early or returns a default such as null, false, zero or an empty list when it is absent.
/// GetComponentsInChildren is called on this instance, so the manager sits in the Unity scene
/// hierarchy.
/// </summary>
public class NewHouseOneLayerMng : NewDataMng, IMngInit,IMngInitIE, IDiTuHouse
{
    /// <summary>
    /// Each inner list is a chain of wall planes that continue one another in a straight line,
    /// ordered from previous to next. InitUnionWall rebuilds it, and FindUnion answers only for the
    /// plane at the head of a chain.
    /// </summary>
    private List<List<NewWallPlaneMng>> unions_wall_planes;
    /// <summary>
    /// Maps an endpoint key "x_y", built from the rounded coordinates, to those two integers. For
    /// example, an end at (1000.4, -199.6) gets the key "1000_-200" and the value [1000, -200].
    /// </summary>
    private Dictionary<string, List<int>> dic_points { get; set; }
    /// <summary>
    /// Lists the walls that have an end at each key. After InitPointsDic, each list is sorted by
    /// FindDirRightFromToAngle, and FindWallsByPoint hands that sorted list out directly.
    /// </summary>
    private Dictionary<string, List<NewWallMng>> dic_point_walls { get; set; }
    /// <summary>
    /// For each endpoint key and each wall ending there, holds true when the point is that wall's
    /// start and false when it is the wall's end. The flag is passed to FindDirRightFromToAngle
    /// when the walls at the point are sorted.
    /// </summary>
    private Dictionary<string, Dictionary<NewWallMng, bool>> dic_point_wall_isstart { get; set; }
    /// <summary>
    /// Maps each room's data to the closed loop of wall sub-lines that bounds it.
    /// InitCloseCenterNew refills it, and FindRoomPolygonAndHoleWallSubLines reads it.
    /// </summary>
    private Dictionary<CRoom, List<WallSubLine>> dic_wall_rooms_in;
    /// <summary>
    /// Stays null until InitCloseCenterNew creates it, so any method that uses it (removed-line
    /// checks, bounds, room loops, outer walls) needs the wall setup to have run first.
    /// </summary>
    private SubLineAreas polygon;
    /// <summary>
    /// These manager lists mirror the matching lists in COneLayerHouse.
    /// InitCreateDeleteDataMngByData creates or deletes entries so they match the data. Entries can
    /// be null, and every loop in this class skips them.
    /// </summary>
    private List<NewWallMng> walls;
    private List<NewRoomMng> rooms;
    private List<NewZhuziMng> zhuzis;
    private List<NewYanDaoMng> yandaos;
    private List<NewBaoGuanMng> baoguans;
    private List<NewDiTaiMng> ditais;
    private List<NewHengLiangMng> hengliangs;
    private List<NewHalfWallMng> halfwalls;

    /// <summary>
    /// With no MonoBehaviour to host a coroutine, nothing is built and callback_complete fires at
    /// once. Otherwise InitIE runs as a coroutine on mono, and callback_complete fires after its
    /// last step.
    /// </summary>
    public void Init(MonoBehaviour mono, Action callback_complete, Action<float> callback_progress)
    {
        if (mono == null)
        {
            callback_complete?.Invoke();
            return;
        }
        mono.StartCoroutine(InitIE(mono, callback_complete, callback_progress));
    }
    /// <summary>
    /// Follows the same order as Init(), but yields a frame between steps so the load spreads
    /// across frames. The prism lists come first and the rooms last, because the room data
    /// InitRooms reads is rewritten during the wall passes.
    /// </summary>
    public IEnumerator InitIE(MonoBehaviour mono, Action callback_complete, Action<float> callback_progress)
    {
        InitZhuZis();
        yield return null;
        InitYuanDaos();
        yield return null;
        InitBaoGuans();
        yield return null;
        InitDiTais();
        yield return null;
        InitHengLiangs();
        yield return null;
        InitHalfWalls();
        // Yielding a nested IEnumerator makes Unity run the whole wall setup, with its own frame
        // waits, before InitCloseCenter continues.
        yield return InitWallsIE(mono);
        InitCloseCenter();
        yield return null;
        InitRooms();
        yield return null;
        callback_complete?.Invoke();
    }

    /// <summary>
    /// Runs the same passes as InitWalls, except that it waits one frame before doors and windows
    /// and builds plane meshes one wall per frame. Each loop finishes over all walls before the
    /// next one starts, so a pass can read state that earlier passes set on other walls. mono is
    /// only null-checked here.
    /// </summary>
    private IEnumerator InitWallsIE(MonoBehaviour mono)
    {
        COneLayerHouse house = GetDataRef<COneLayerHouse>();
        if (mono == null || house == null)
        {
            yield break;
        }
        // Creates or deletes wall managers so that walls matches house.lines one to one.
        InitCreateDeleteDataMngByData<NewWallMng, CCenterLine>(this, ref walls, ref house.lines);
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitCreatePlanes();
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitCheckData();
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitLine();
        }

        // The endpoint index reads each wall's GetWallLineStart and GetWallLineEnd, so it is
        // rebuilt after every wall's InitLine and before the line ends are repaired.
        InitPointsDic();
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitRepairLineStartEnd();
        }
        // Pairwise sub-line intersection comes before InitCloseCenterNew, which builds the
        // SubLineAreas polygon and the room loops. InitPolygon, InitRepairWall and InitUnionWall
        // follow, and the union step reads polygon to skip removed sub-lines.
        InitWallSbuLinesIntersecting();
        InitCloseCenterNew();
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitPolygon();
        }
        InitRepairWall();
        InitUnionWall();
        // Waits one frame after the plane unions are built, before doors, windows and window PCs
        // are set up.
        yield return null;
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitDoorWindow();
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitWindowPC();
        }
        // Builds the plane meshes one wall per frame, then gives every wall its hide/show manager
        // once all planes exist.
        yield return InitSingeWall(0);
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitHideShowMng();
        }
    }
    /// <summary>
    /// Recursive coroutine. It builds the planes of walls[index], waits a frame, then continues
    /// with the next index until index reaches walls.Count. Null entries are skipped without a
    /// wait. For walls [A, null, B], A is built in one frame and B in the next, and the call for
    /// index 3 ends the chain.
    /// </summary>
    private IEnumerator InitSingeWall(int index)
    {
        if (walls.Count <= index)
        {
            yield break;
        }
        NewWallMng item = walls[index];
        if (item != null)
        {
            item.InitPlanes();
            yield return null;
        }
        yield return InitSingeWall(++index);
    }

    /// <summary>
    /// Synchronous form of InitIE, running the same steps in the same order within a single call.
    /// </summary>
    public void Init()
    {
        InitZhuZis();
        InitYuanDaos();
        InitBaoGuans();
        InitDiTais();
        InitHengLiangs();
        InitHalfWalls();
        InitWalls();
        InitCloseCenter();
        InitRooms();
    }
    /// <summary>
    /// Shared by the six straight-prism kinds. It syncs the manager list to the data list, then
    /// calls Init on each manager that is not null. Both lists are passed by ref so the helper can
    /// replace or fill them.
    /// </summary>
    private void InitStraightPrisms<T1, T2>(ref List<T1> mngs, ref List<T2> datas)
        where T1 : NewStraightPrismMng
        where T2 : CStraightPrism
    {

        InitCreateDeleteDataMngByData(this, ref mngs, ref datas);//创建或销毁
        for (int i = 0; i < mngs.Count; i++)
        {
            if (mngs[i] == null)
            {
                continue;
            }
            mngs[i].Init();
        }
    }
    /// <summary>
    /// Each of the six prism initialisers reads the house and returns without touching its manager
    /// list when there is no data.
    /// </summary>
    private void InitZhuZis()
    {
        COneLayerHouse data = GetDataRef<COneLayerHouse>();
        if (data == null)
        {
            return;
        }
        InitStraightPrisms(ref zhuzis, ref data.zhuzis);
    }
    private void InitYuanDaos()
    {
        COneLayerHouse data = GetDataRef<COneLayerHouse>();
        if (data == null)
        {
            return;
        }
        InitStraightPrisms(ref yandaos, ref data.yandaos);
    }
    private void InitBaoGuans()
    {
        COneLayerHouse data = GetDataRef<COneLayerHouse>();
        if (data == null)
        {
            return;
        }
        InitStraightPrisms(ref baoguans, ref data.baoguans);
    }
    private void InitDiTais()
    {
        COneLayerHouse data = GetDataRef<COneLayerHouse>();
        if (data == null)
        {
            return;
        }
        InitStraightPrisms(ref ditais, ref data.ditais);
    }
    private void InitHengLiangs()
    {
        COneLayerHouse data = GetDataRef<COneLayerHouse>();
        if (data == null)
        {
            return;
        }
        // The data list here is house.hengliang, while the manager list is hengliangs.
        InitStraightPrisms(ref hengliangs, ref data.hengliang);
    }
    private void InitHalfWalls()
    {
        COneLayerHouse data = GetDataRef<COneLayerHouse>();
        if (data == null)
        {
            return;
        }
        InitStraightPrisms(ref halfwalls, ref data.halfwalls);
    }

    /// <summary>
    /// Same wall passes as InitWallsIE, with no frame waits and with InitPlanes run for every wall
    /// in one loop.
    /// </summary>
    private void InitWalls()
    {
        COneLayerHouse house = GetDataRef<COneLayerHouse>();
        if (house == null)
        {
            return;
        }
        InitCreateDeleteDataMngByData<NewWallMng, CCenterLine>(this, ref walls, ref house.lines);
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitCreatePlanes();
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitCheckData();
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitLine();
        }
        InitPointsDic();
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitRepairLineStartEnd();
        }
        InitWallSbuLinesIntersecting();
        InitCloseCenterNew();
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitPolygon();
        }
        InitRepairWall();
        InitUnionWall();
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitDoorWindow();
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitWindowPC();
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitPlanes();
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            walls[i].InitHideShowMng();
        }
    }
    /// <summary>
    /// The inner loop starts at j = i, so each unordered pair of walls is visited once and each
    /// wall is also paired with itself. For three walls that gives six calls: (0,0) (0,1) (0,2)
    /// (1,1) (1,2) (2,2). A second loop then gives every wall its own single-wall pass.
    /// </summary>
    private void InitWallSbuLinesIntersecting()
    {
        if (walls == null)
        {
            return;
        }
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng w1 = walls[i];
            if (w1 == null)
            {
                continue;
            }
            for (int j = i; j < walls.Count; j++)
            {
                NewWallMng w2 = walls[j];
                if (w2 == null)
                {
                    continue;
                }
                w1.InitWallSbuLinesIntersecting(w2);
            }
        }
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng w = walls[i];
            if (w == null)
            {
                continue;
            }
            w.InitWallSbuLinesIntersecting();
        }
    }
    /// <summary>
    /// Rebuilds the three endpoint dictionaries from scratch, reusing the instances where they
    /// already exist. Both ends of every wall longer than one unit are indexed, and then the walls
    /// at each point are sorted.
    /// </summary>
    private void InitPointsDic()
    {
        if (dic_points == null)
        {
            dic_points = new Dictionary<string, List<int>>();
        }
        dic_points.Clear();
        if (dic_point_walls == null)
        {
            dic_point_walls = new Dictionary<string, List<NewWallMng>>();
        }
        dic_point_walls.Clear();
        if (dic_point_wall_isstart == null)
        {
            dic_point_wall_isstart = new Dictionary<string, Dictionary<NewWallMng, bool>>();
        }
        dic_point_wall_isstart.Clear();
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng w = walls[i];
            if (w == null)
            {
                continue;
            }
            Vector2 start = w.GetWallLineStart();
            Vector2 end = w.GetWallLineEnd();
            // Walls whose ends are one unit apart or closer are left out of the index completely,
            // so FindWallsByPoint and DeletePoint never see them.
            if (Vector2.Distance(start, end) <= 1)
            {
                continue;
            }
            {
                // Rounding to whole numbers merges ends that lie within half a unit of the same
                // integer point, so walls meeting at (99.6, 0) and (100.2, 0) both land under
                // "100_0".
                int x = Mathf.RoundToInt(start.x);
                int y = Mathf.RoundToInt(start.y);
                string key = x.ToString() + "_" + y.ToString();
                if (!dic_points.ContainsKey(key))
                {
                    dic_points.Add(key, new List<int>() { x, y });
                }
                if (!dic_point_walls.ContainsKey(key))
                {
                    dic_point_walls.Add(key, new List<NewWallMng>() { w });
                }
                else
                {
                    dic_point_walls[key].Add(w);
                }
                if (!dic_point_wall_isstart.ContainsKey(key))
                {
                    dic_point_wall_isstart.Add(key, new Dictionary<NewWallMng, bool>());
                }
                if (!dic_point_wall_isstart[key].ContainsKey(w))
                {
                    // true marks the start end. If both ends of a wall round to the same key, the
                    // wall is listed twice there and the end block below overwrites this flag with
                    // false.
                    dic_point_wall_isstart[key].Add(w, true);
                }
                else
                {
                    dic_point_wall_isstart[key][w] = true;
                }
            }
            {
                int x = Mathf.RoundToInt(end.x);
                int y = Mathf.RoundToInt(end.y);
                string key = x.ToString() + "_" + y.ToString();
                if (!dic_points.ContainsKey(key))
                {
                    dic_points.Add(key, new List<int>() { x, y });
                }
                if (!dic_point_walls.ContainsKey(key))
                {
                    dic_point_walls.Add(key, new List<NewWallMng>() { w });
                }
                else
                {
                    dic_point_walls[key].Add(w);
                }
                if (!dic_point_wall_isstart.ContainsKey(key))
                {
                    dic_point_wall_isstart.Add(key, new Dictionary<NewWallMng, bool>());
                }
                if (!dic_point_wall_isstart[key].ContainsKey(w))
                {
                    // false marks the end point of the wall at this key.
                    dic_point_wall_isstart[key].Add(w, false);
                }
                else
                {
                    dic_point_wall_isstart[key][w] = false;
                }
            }
        }

        {
            // Builds a new per-point list of walls, sorted in ascending order of
            // FindDirRightFromToAngle, with each wall's start/end flag at that point passed in.
            // The new dictionary then replaces dic_point_walls. OrderBy is stable, so walls with
            // equal angles keep their insertion order.
            Dictionary<string, List<NewWallMng>> dic_point_walls_news = new Dictionary<string, List<NewWallMng>>();
            foreach (var v in dic_point_walls)
            {
                string key = v.Key;
                List<NewWallMng> ls = v.Value;
                if (dic_points.ContainsKey(key) && dic_point_wall_isstart.ContainsKey(key))
                {
                    List<int> point_xys = dic_points[key];
                    if (point_xys != null && point_xys.Count == 2)
                    {
                        Vector2 p = new Vector2(point_xys[0], point_xys[1]);
                        Dictionary<NewWallMng, bool> l_is = dic_point_wall_isstart[key];
                        {
                            List<NewWallMng> t_ns = ls.OrderBy(w => w.FindDirRightFromToAngle(l_is[w])).ToList();
                            dic_point_walls_news.Add(key, t_ns);
                        }
                    }
                }
            }
            dic_point_walls.Clear();
            dic_point_walls = dic_point_walls_news;
        }
    }
    private void InitRepairWall()
    {
        if (dic_points == null || dic_point_walls == null)
        {
            return;
        }
    }
    /// <summary>
    /// Clears the old groups, then offers each of the six planes of every wall as the seed of a new
    /// chain. A plane already placed in a chain by an earlier seed is skipped.
    /// </summary>
    private void InitUnionWall()
    {
        if (unions_wall_planes == null)
        {
            unions_wall_planes = new List<List<NewWallPlaneMng>>();
        }
        else
        {
            unions_wall_planes.Clear();
        }
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng item = walls[i];
            if (item == null)
            {
                continue;
            }
            InitUnionWall(item, ref unions_wall_planes);
        }
    }
    /// <summary>
    /// Seeds in a fixed order: up, down, left-up, left-down, right-up, right-down. A plane that an
    /// earlier seed has already claimed does not start a chain of its own.
    /// </summary>
    private void InitUnionWall(NewWallMng item, ref List<List<NewWallPlaneMng>> unions)
    {
        InitUnionWall(item, item.GetPlaneUp(), ref unions);
        InitUnionWall(item, item.GetPlaneDown(), ref unions);
        InitUnionWall(item, item.GetPlaneLeftUp(), ref unions);
        InitUnionWall(item, item.GetPlaneLeftDown(), ref unions);
        InitUnionWall(item, item.GetPlaneRightUp(), ref unions);
        InitUnionWall(item, item.GetPlaneRightDown(), ref unions);
    }
    /// <summary>
    /// Each chain grows forward by appending and backward by inserting at the front, so it ends up
    /// ordered previous to next with the seed somewhere inside. CheckContains never finds a null
    /// plane, so a null plane is stored as its own one-item group.
    /// </summary>
    private void InitUnionWall(NewWallMng item, NewWallPlaneMng plane, ref List<List<NewWallPlaneMng>> unions)
    {
        if (CheckContains(plane, unions))
        {
            return;
        }
        List<NewWallPlaneMng> planes_union = new List<NewWallPlaneMng>() { plane };
        InitUnionWallNext(item, plane, ref planes_union);
        InitUnionWallPrve(item, plane, ref planes_union);
        unions.Add(planes_union);
    }
    /// <summary>
    /// Chooses the forward neighbour. On the same wall, left-up leads to left-down and right-down
    /// leads to right-up. Up and down planes ask FindUpDownWallPlanesGroupsNext, which may return a
    /// plane of another wall. Left-down and right-up get no neighbour here, so their chain ends.
    /// </summary>
    private void InitUnionWallNext(NewWallMng item, NewWallPlaneMng plane, ref List<NewWallPlaneMng> union)
    {
        if (item == null)
        {
            return;
        }
        if (plane == null)
        {
            return;
        }
        if (union == null)
        {
            return;
        }
        NewWallPlaneMng next = null;
        if (plane == item.GetPlaneLeftUp())
        {
            next = item.GetPlaneLeftDown();
        }
        else if (plane == item.GetPlaneRightDown())
        {
            next = item.GetPlaneRightUp();
        }
        else if (plane == item.GetPlaneUp())
        {
            next = plane.FindUpDownWallPlanesGroupsNext();
        }
        else if (plane == item.GetPlaneDown())
        {
            next = plane.FindUpDownWallPlanesGroupsNext();
        }
        InitUnionWallNext(item, plane, next, ref union);
    }
    /// <summary>
    /// Joins next onto the chain only if it meets the current plane end to end. The last sub-line
    /// of the current plane that is not removed must end on the same point key where the first kept
    /// sub-line of next starts, and the two directions must differ by under 2 degrees. After a
    /// join, the search recurses from next.
    /// </summary>
    private void InitUnionWallNext(NewWallMng item, NewWallPlaneMng plane, NewWallPlaneMng next, ref List<NewWallPlaneMng> union)
    {
        if (union == null)
        {
            return;
        }
        if (item == null)
        {
            return;
        }
        if (plane == null)
        {
            return;
        }
        if (next == null)
        {
            return;
        }
        NewWallMng next_wall = next.GetBelong<NewWallMng>();
        if (next_wall == null)
        {
            return;
        }
        //下一道墙不等于当前墙，当前墙跟下一堵墙都是直线墙
        if (next_wall != item)
        {
            if (!next_wall.CheckLineIsStraight() || !item.CheckLineIsStraight())
            {
                return;
            }
        }
        List<WallSubLine> pol_item = item.FindWallSubLineRepair(plane);
        if (pol_item == null)
        {
            return;
        }
        WallSubLine line_out = GetLastNoRemvoeLine(pol_item);
        if (line_out == null)
        {
            return;
        }
        List<WallSubLine> pol_next = next_wall.FindWallSubLineRepair(next);
        if (pol_next == null)
        {
            return;
        }
        WallSubLine line_in = GetFirstNoRemvoeLine(pol_next);
        if (line_in == null)
        {
            return;
        }
        // The angle test is on line directions. Out (1, 0) against in (1, 0.03) is about 1.72
        // degrees and joins, while (1, 0.04) is about 2.29 degrees and ends the chain.
        if (line_out.end.GetKey() == line_in.start.GetKey() && Vector2.Angle(line_out.GetDir(), line_in.GetDir()) < 2)
        {
            union.Add(next);
            InitUnionWallNext(next_wall, next, ref union);
        }
    }
    /// <summary>
    /// Mirror of InitUnionWallNext for the backward neighbour. Left-down steps back to left-up and
    /// right-up steps back to right-down on the same wall, while up and down planes ask
    /// FindUpDownWallPlanesGroupsPrve.
    /// </summary>
    private void InitUnionWallPrve(NewWallMng item, NewWallPlaneMng plane, ref List<NewWallPlaneMng> union)
    {
        if (item == null)
        {
            return;
        }
        if (plane == null)
        {
            return;
        }
        if (union == null)
        {
            return;
        }
        NewWallPlaneMng prve = null;
        if (plane == item.GetPlaneLeftDown())
        {
            prve = item.GetPlaneLeftUp();
        }
        else if (plane == item.GetPlaneRightUp())
        {
            prve = item.GetPlaneRightDown();
        }
        else if (plane == item.GetPlaneUp())
        {
            prve = plane.FindUpDownWallPlanesGroupsPrve();
        }
        else if (plane == item.GetPlaneDown())
        {
            prve = plane.FindUpDownWallPlanesGroupsPrve();
        }
        InitUnionWallPrve(item, plane, prve, ref union);
    }
    /// <summary>
    /// Same join test as the forward step with the roles swapped: the previous plane's last kept
    /// sub-line must end where the current plane's first kept sub-line starts, within 2 degrees.
    /// </summary>
    private void InitUnionWallPrve(NewWallMng item, NewWallPlaneMng plane, NewWallPlaneMng prve, ref List<NewWallPlaneMng> union)
    {
        if (item == null)
        {
            return;
        }
        if (plane == null)
        {
            return;
        }
        if (union == null)
        {
            return;
        }
        if (prve == null)
        {
            return;
        }
        NewWallMng prve_wall = prve.GetBelong<NewWallMng>();
        if (prve_wall == null)
        {
            return;
        }
        List<WallSubLine> pol_item = item.FindWallSubLineRepair(plane);
        if (pol_item == null)
        {
            return;
        }
        List<WallSubLine> pol_prev = prve_wall.FindWallSubLineRepair(prve);
        if (pol_prev == null)
        {
            return;
        }
        //上一道墙不等于当前墙，当前墙跟上一堵墙都是直线墙
        if (prve_wall != item)
        {
            if (!prve_wall.CheckLineIsStraight() || !item.CheckLineIsStraight())
            {
                return;
            }
        }
        WallSubLine line_in = GetFirstNoRemvoeLine(pol_item);
        if (line_in == null)
        {
            return;
        }
        WallSubLine line_out = GetLastNoRemvoeLine(pol_prev);
        if (line_out == null)
        {
            return;
        }
        if (line_in.start.GetKey() == line_out.end.GetKey() && Vector2.Angle(line_in.GetDir(), line_out.GetDir()) < 2)
        {
            // Inserting at index 0 keeps the chain ordered from previous to next while it grows
            // backward.
            union.Insert(0, prve);
            InitUnionWallPrve(prve_wall, prve, ref union);
        }
    }
    /// <summary>
    /// Returns the first sub-line that is not null and that polygon does not mark as removed, or
    /// null when every entry is skipped. polygon must already exist.
    /// </summary>
    private WallSubLine GetFirstNoRemvoeLine(List<WallSubLine> plane_lines)
    {
        if (plane_lines == null)
        {
            return null;
        }
        WallSubLine re = null;
        for (int i = 0; i < plane_lines.Count; i++)
        {
            WallSubLine en = plane_lines[i];
            if (en == null)
            {
                continue;
            }
            if (polygon.CheckIsRemvoeWallSubLine(en))
            {
                continue;
            }
            re = en;
            break;
        }
        return re;
    }
    /// <summary>
    /// Same as GetFirstNoRemvoeLine but scans from the back, giving the last sub-line that is not
    /// removed.
    /// </summary>
    private WallSubLine GetLastNoRemvoeLine(List<WallSubLine> plane_lines)
    {
        if (plane_lines == null)
        {
            return null;
        }
        WallSubLine re = null;
        for (int i = plane_lines.Count - 1; i >= 0; i--)
        {
            WallSubLine en = plane_lines[i];
            if (en == null)
            {
                continue;
            }
            if (polygon.CheckIsRemvoeWallSubLine(en))
            {
                continue;
            }
            re = en;
            break;
        }
        return re;
    }
    /// <summary>
    /// Linear search through every group with List.Contains. Each call costs the total number of
    /// stored planes, and it runs once per seed plane.
    /// </summary>
    private static bool CheckContains(NewWallPlaneMng plane, List<List<NewWallPlaneMng>> unions)
    {
        if (plane == null)
        {
            return false;
        }
        if (unions == null)
        {
            return false;
        }
        for (int i = 0; i < unions.Count; i++)
        {
            List<NewWallPlaneMng> en = unions[i];
            if (en == null)
            {
                continue;
            }
            if (en.Contains(plane))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Rebuilds polygon from the current walls and derives one room per inner loop from GetLinesIn.
    /// Each loop gathers the distinct center-line IDs of the walls that own its sub-lines and the
    /// center of its polygon. BLL.Match.MatchSRoom then picks an existing room for these, and a
    /// fresh CRoom is created when none matches. The house's room list is replaced with the result.
    /// </summary>
    public void InitCloseCenterNew()
    {
        if (dic_wall_rooms_in == null)
        {
            dic_wall_rooms_in = new Dictionary<CRoom, List<WallSubLine>>();
        }
        else
        {
            dic_wall_rooms_in.Clear();
        }
        polygon = new SubLineAreas(this);
        COneLayerHouse old_data = GetDataRef<COneLayerHouse>();
        List<CRoom> news = new List<CRoom>();

        List<List<WallSubLine>> list_in = polygon.GetLinesIn();
        Dictionary<List<WallSubLine>, List<Vector2>> dic_pols = polygon.GetLinesPolDic();
        for (int i = 0; i < list_in.Count; i++)
        {
            List<WallSubLine> item = list_in[i];
            if (item == null)
            {
                continue;
            }
            List<int> belong_ids = new List<int>();
            for (int f = 0; f < item.Count; f++)
            {
                WallSubLine ws = item[f];
                if (ws == null)
                {
                    continue;
                }
                // Sub-lines without an owner, or whose owner has no NewWallMng parent, add no ID
                // to the loop.
                if (ws.belong == null)
                {
                    continue;
                }
                NewWallMng w = ws.belong.FindMngByParents<NewWallMng>();
                if (w == null)
                {
                    continue;
                }
                int id = w.GetCenterLineID();
                if (!belong_ids.Contains(id))
                {
                    belong_ids.Add(id);
                }
            }
            // A loop with no entry in the polygon dictionary uses the origin as its center.
            Vector2 center = Vector2.zero;
            if (dic_pols.ContainsKey(item))
            {
                center = GeometryHelper.GetCenter(dic_pols[item]);
            }
            CRoom r = BLL.Match.MatchSRoom(belong_ids, old_data.rooms, center);

            // A room that an earlier loop already claimed is not reused. A second loop that
            // matches the same room gets a new CRoom, so every key added to dic_wall_rooms_in is
            // distinct.
            if (r == null || news.Contains(r))
            {
                r = CRoom.Create(belong_ids, center);
            }


            news.Add(r);
            dic_wall_rooms_in.Add(r, item);
        }
        if (old_data.rooms != null && news.Count > 0)
        {
            // Keeps surviving rooms in their old order. New rooms have IndexOf -1 and sort to the
            // front. With old [R1, R2] and matched [R2, N, R1], the keys are 1, -1 and 0, which
            // gives [N, R1, R2].
            news = news.OrderBy(r => old_data.rooms.IndexOf(r)).ToList();
        }
        old_data.rooms = news;
    }
    private void InitCloseCenter()
    {
    }
    /// <summary>
    /// Syncs the room managers with house.rooms, as just rewritten by InitCloseCenterNew, then
    /// initialises each one.
    /// </summary>
    private void InitRooms()
    {
        COneLayerHouse house = GetDataRef<COneLayerHouse>();
        if (house == null)
        {
            return;
        }
        InitCreateDeleteDataMngByData<NewRoomMng, CRoom>(this, ref rooms, ref house.rooms);
        for (int i = 0; i < rooms.Count; i++)
        {
            if (rooms[i] == null)
            {
                continue;
            }
            rooms[i].Init();
        }
    }

    /// <summary>
    /// Fills outs with the room's bounding loop and holes with the loops that polygon finds inside
    /// it. Both ref arguments are left unchanged when the room is null or was not produced by the
    /// last InitCloseCenterNew.
    /// </summary>
    public void FindRoomPolygonAndHoleWallSubLines(CRoom r, ref List<WallSubLine> outs, ref List<List<WallSubLine>> holes)
    {
        if (r == null)
        {
            return;
        }
        if (dic_wall_rooms_in == null || !dic_wall_rooms_in.ContainsKey(r))
        {
            return;
        }
        outs = dic_wall_rooms_in[r];
        holes = polygon.FindSubLinesPolygonHoles(outs);
    }
    public List<Vector2> FindWallSubLinePolygon(List<WallSubLine> target)
    {
        return polygon.FindSubLinePolygon(target);
    }

    /// <summary>
    /// Returns a group only when target is its first plane. A target found later inside a group
    /// returns null and stops the search, so each group is handed out once, from its head. With
    /// [[A, B, C]], FindUnion(A) gives the list and FindUnion(B) gives null.
    /// </summary>
    public List<NewWallPlaneMng> FindUnion(NewWallPlaneMng target)
    {
        if (unions_wall_planes == null || target == null)
        {
            return null;
        }

        for (int i = 0; i < unions_wall_planes.Count; i++)
        {
            List<NewWallPlaneMng> planes = unions_wall_planes[i];
            if (planes == null)
            {
                continue;
            }
            if (planes.Count == 0)
            {
                continue;
            }
            if (planes[0] == target)
            {
                return planes;
            }
            if (planes.Contains(target))
            {
                return null;
            }
        }
        return null;
    }
    /// <summary>
    /// Uses the same rounding as InitPointsDic, so (999.6, 0.4) finds the walls stored under
    /// "1000_0". The stored, angle-sorted list is returned directly, so changing it changes the
    /// index.
    /// </summary>
    public List<NewWallMng> FindWallsByPoint(Vector2 point)
    {
        if (dic_point_walls == null)
        {
            return null;
        }
        int x = Mathf.RoundToInt(point.x);
        int y = Mathf.RoundToInt(point.y);
        string key = x.ToString() + "_" + y.ToString();
        if (!dic_point_walls.ContainsKey(key))
        {
            return null;
        }
        return dic_point_walls[key];
    }
    /// <summary>
    /// Same key lookup, returning the start/end flags of the walls that meet at the point.
    /// </summary>
    public Dictionary<NewWallMng, bool> FindWallsIsStartByPoint(Vector2 point)
    {
        if (dic_point_wall_isstart == null)
        {
            return null;
        }
        int x = Mathf.RoundToInt(point.x);
        int y = Mathf.RoundToInt(point.y);
        string key = x.ToString() + "_" + y.ToString();
        if (!dic_point_wall_isstart.ContainsKey(key))
        {
            return null;
        }
        return dic_point_wall_isstart[key];
    }

    /// <summary>
    /// Returns an empty list, never null, for missing IDs. Every wall whose center-line ID is in
    /// cl_ids is collected, in wall order.
    /// </summary>
    public List<NewWallMng> FindWallsByIds(List<int> cl_ids)
    {
        List<NewWallMng> walls_re = new List<NewWallMng>();
        if (cl_ids == null || cl_ids.Count == 0)
        {
            return walls_re;
        }
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng item = walls[i];
            if (item == null)
            {
                continue;
            }
            if (cl_ids.Contains(item.GetCenterLineID()))
            {
                walls_re.Add(item);
            }
        }
        return walls_re;
    }
    /// <summary>
    /// Returns the first wall with this center-line ID, or null when none has it.
    /// </summary>
    public NewWallMng FindWallsById(int cl_id)
    {
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng item = walls[i];
            if (item == null)
            {

                continue;
            }
            if (cl_id == item.GetCenterLineID())
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects every room manager whose CheckUseWallID accepts the ID. CtrlDelete(CRoom) relies on
    /// the count to tell whether a wall is shared.
    /// </summary>
    public List<NewRoomMng> FindRoomsByID(int cl_id)
    {
        List<NewRoomMng> rooms_re = new List<NewRoomMng>();
        for (int i = 0; i < rooms.Count; i++)
        {
            NewRoomMng item = rooms[i];
            if (item == null)
            {
                continue;
            }
            if (item.CheckUseWallID(cl_id))
            {
                rooms_re.Add(item);
            }
        }
        return rooms_re;
    }

    /// <summary>
    /// Compares each wall's GetCenterLine() with == against cl. Edit methods keyed by LineOpen
    /// therefore work only with the LineOpen objects that walls themselves return.
    /// </summary>
    public NewWallMng FindWallMngByCenterLine(LineOpen cl)
    {
        if (cl == null)
        {
            return null;
        }
        if (walls == null)
        {
            return null;
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            if (walls[i].GetCenterLine() == cl)
            {
                return walls[i];
            }
        }
        return null;
    }
    public NewWallMng FindWallMngByData(CCenterLine cl)
    {
        if (cl == null)
        {
            return null;
        }
        if (walls == null)
        {
            return null;
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            if (walls[i].GetDataRef<CCenterLine>() == cl)
            {
                return walls[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first room whose polygon has at least three points and contains p_mm. With
    /// b_holes set, a room is passed over when the point falls in any of its holes, taken from
    /// every value list of GetHoles2Dic, and the search goes on to later rooms.
    /// </summary>
    public NewRoomMng FindInRoomByPoint(Vector2 p_mm, bool b_holes = false)
    {
        if (rooms == null)
        {
            return null;
        }
        for (int i = 0; i < rooms.Count; i++)
        {
            NewRoomMng r = rooms[i];
            if (r == null)
            {
                continue;
            }
            List<Vector2> pols = r.GetRoomPolygon();
            if (pols == null || pols.Count < 3)
            {
                continue;
            }
            if (GeometryHelper.CheckInPolygon(pols, p_mm))
            {
                if (!b_holes)
                {
                    return r;
                }
                List<List<Vector2>> hs = new List<List<Vector2>>();
                {
                    foreach (KeyValuePair<object, List<List<Vector2>>> v in r.GetHoles2Dic())
                    {
                        if (v.Value == null)
                        {
                            continue;
                        }
                        hs.AddRange(v.Value);
                    }
                }
                bool is_in_holes = false;
                for (int h = 0; h < hs.Count; h++)
                {
                    if (GeometryHelper.CheckInPolygon(hs[h], p_mm))
                    {
                        is_in_holes = true;
                        break;
                    }
                }
                if (!is_in_holes)
                {
                    return r;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Collects each wall's center line once, leaving out walls whose CCenterLine the house data no
    /// longer holds according to CheckHave. The result is the set of old lines that the add and
    /// change edits split against.
    /// </summary>
    public List<LineOpen> FindHouseAllCenterLines()
    {
        List<LineOpen> cls_hs = new List<LineOpen>();
        if (walls == null)
        {
            return cls_hs;
        }
        COneLayerHouse ref_house = GetDataRef<COneLayerHouse>();
        if (ref_house == null)
        {
            return cls_hs;
        }
        for (int i = 0; i < walls.Count; i++)
        {
            if (walls[i] == null)
            {
                continue;
            }
            LineOpen lo = walls[i].GetCenterLine();
            if (lo == null)
            {
                continue;
            }
            if (cls_hs.Contains(lo))
            {
                continue;
            }
            CCenterLine cl = walls[i].GetDataRef<CCenterLine>();
            if (cl == null)
            {
                continue;
            }
            if (!ref_house.CheckHave(cl))
            {
                continue;
            }
            cls_hs.Add(lo);
        }
        return cls_hs;
    }
    /// <summary>
    /// These getters return the live fields, not copies. They return null before the matching init
    /// step has run.
    /// </summary>
    public SubLineAreas GetPolygonAreas()
    {
        return polygon;
    }
    public List<List<NewWallPlaneMng>> GetUnionsWallPlanes()
    {
        return unions_wall_planes;
    }
    public Dictionary<string, List<int>> GetPointsDic()
    {
        return dic_points;
    }
    public Dictionary<string, Dictionary<NewWallMng, bool>> GetPointWallStartDic()
    {
        return dic_point_wall_isstart;
    }
    public int GetLayerStartHeight()
    {
        COneLayerHouse h = GetDataRef<COneLayerHouse>();
        if (h == null)
        {
            return 0;
        }
        return h.GetLayerStartHeight();
    }
    public int GetLayerHeight()
    {
        COneLayerHouse h = GetDataRef<COneLayerHouse>();
        if (h == null)
        {
            return 0;
        }
        return h.GetLayerHeight();
    }
    public List<NewWallMng> GetWalls()
    {
        return walls;
    }
    public List<NewRoomMng> GetRooms()
    {
        return rooms;
    }
    public List<NewZhuziMng> GetZhuzis()
    {
        return zhuzis;
    }
    public List<NewYanDaoMng> GetYanDaos()
    {
        return yandaos;
    }
    public List<NewBaoGuanMng> GetBaoGuans()
    {
        return baoguans;
    }
    public List<NewDiTaiMng> GetDiTais()
    {
        return ditais;
    }
    public List<NewHengLiangMng> GetHengLiangs()
    {
        return hengliangs;
    }
    public List<NewHalfWallMng> GetHalfWalls()
    {
        return halfwalls;
    }
    /// <summary>
    /// Delegates to polygon, so it needs the wall setup to have run.
    /// </summary>
    public List<List<NewWallMng>> GetLastOutWalls()
    {
        return polygon.FindLastOutsWallMng();
    }
    /// <summary>
    /// Lists room space infos first, then the space infos of every window PC manager, in wall
    /// order. Null managers and null infos are skipped.
    /// </summary>
    public List<SpaceInfo> GetSpaceInfos()
    {
        List<SpaceInfo> list = new List<SpaceInfo>();
        for (int i = 0; i < rooms.Count; i++)
        {
            if (rooms[i] == null)
            {
                continue;
            }
            SpaceInfo sp = rooms[i].GetSpaceInfo();
            if (sp == null)
            {
                continue;
            }
            list.Add(sp);
        }
        for (int i = 0; i < walls.Count; i++)
        {
            NewWallMng w = walls[i];
            if (w == null)
            {
                continue;
            }
             List < NewWindowPCMng > pcs = w.GetPCMngs();
            for (int j = 0; j < pcs.Count; j++)
            {
                NewWindowPCMng pc = pcs[j];
                if (pc == null)
                {
                    continue;
                }
                SpaceInfo sp = pc.GetSpaceInfo();
                if (sp == null)
                {
                    continue;
                }
                list.Add(sp);
            }
        }

        return list;
    }
    /// <summary>
    /// GetComponentsInChildren with no argument returns only components on active objects. Door and
    /// window models and all four window PC model groups are given the layer.
    /// </summary>
    public void SetDoorWindowColliderLayer(int layer)
    {
        {
            NewDoorWindowDefualtMng[] dws = GetComponentsInChildren<NewDoorWindowDefualtMng>();
            for (int i = 0; i < dws.Length; i++)
            {
                if (dws[i] == null)
                {
                    continue;
                }
                ModelGroupCtl item = dws[i].GetModel();
                if (item == null)
                {
                    continue;
                }
                SceneInterfaceFunHelper.SetColliderLayer(item.gameObject, layer, false);
            }
        }
        {
            NewWindowPCMng[] pcs = GetComponentsInChildren<NewWindowPCMng>();
            for (int i = 0; i < pcs.Length; i++)
            {
                if (pcs[i] == null)
                {
                    continue;
                }
                SceneInterfaceFunHelper.SetColliderLayer(pcs[i].GetStartModels(), layer, false);
                SceneInterfaceFunHelper.SetColliderLayer(pcs[i].GetEndModels(), layer, false);
                SceneInterfaceFunHelper.SetColliderLayer(pcs[i].GetManModels(), layer, false);
                SceneInterfaceFunHelper.SetColliderLayer(pcs[i].GetRepairModels(), layer, false);
            }
        }
    }
    /// <summary>
    /// Overwrites all four ref values. The bounds come from the points of every outer loop polygon,
    /// and all four stay 0 when there are no points. For an outer loop (0,0), (4000,0),
    /// (4000,3000), (0,3000) the result is x 0 to 4000 and y 0 to 3000.
    /// </summary>
    public void FindBoundsMM(
        ref float minx, ref float maxx,
        ref float miny, ref float maxy)
    {
        List<Vector2> ps = new List<Vector2>();
        List<List<WallSubLine>> lls = polygon.GetLinesOut();
        if (lls != null)
        {
            for (int i = 0; i < lls.Count; i++)
            {
                List<WallSubLine> li = lls[i];
                if (li == null)
                {
                    continue;
                }
                List<Vector2> pi = polygon.FindSubLinePolygon(li);
                if (pi == null)
                {
                    continue;
                }
                ps.AddRange(pi);
            }
        }
        minx = 0;
        maxx = 0;
        miny = 0;
        maxy = 0;
        if (ps.Count > 0)
        {
            minx = GeometryHelper.GetMinX(ps);
            maxx = GeometryHelper.GetMaxX(ps);
            miny = GeometryHelper.GetMinY(ps);
            maxy = GeometryHelper.GetMaxY(ps);
        }
        ps.Clear();
    }
    /// <summary>
    /// Center of the outer bounds. The example above gives (2000, 1500), and an empty house gives
    /// (0, 0).
    /// </summary>
    public Vector2 FindHouseCenterMM()
    {
        float minx = 0;
        float maxx = 0;
        float miny = 0;
        float maxy = 0;
        FindBoundsMM(ref minx, ref maxx, ref miny, ref maxy);
        return new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);
    }


    /// <summary>
    /// Returns the label position of the largest room. The comparison is strictly greater, so of
    /// two rooms with equal area the earlier wins, and (0, 0) comes back when no room has a
    /// positive area.
    /// </summary>
    public Vector2 GetPlayerStartPosMM()
    {
        Vector2 re = Vector2.zero;
        float max_area = 0;
        for (int i = 0; i < rooms.Count; i++)
        {
            if (rooms[i] == null)
            {

                continue;
            }
            if (rooms[i].GetArea() > max_area)
            {
                max_area = rooms[i].GetArea();
                re = rooms[i].GetLablePosMM();
            }
        }
        return re;
    }

    public bool CheckIsRemvoeWallSubLine(WallSubLine l)
    {
        return polygon.CheckIsRemvoeWallSubLine(l);
    }
    /// <summary>
    /// Returns false when there is no data. Otherwise the house's own CheckIsClear decides, and
    /// CheckIsEmpty gives the same answer.
    /// </summary>
    public bool CheckIsClear()
    {
        COneLayerHouse ref_house = GetDataRef<COneLayerHouse>();
        if (ref_house == null)
        {
            return false;
        }
        return ref_house.CheckIsClear();
    }
    public bool CheckIsEmpty()
    {
        return CheckIsClear();
    }
    /// <summary>
    /// Returns true when there is no data, no lines, or no door among the door/window entries of
    /// any line. The first door found returns false.
    /// </summary>
    public bool AI_CheckHouseIsNoDoor()
    {
        COneLayerHouse ref_house = GetDataRef<COneLayerHouse>();
        if (ref_house == null || ref_house.lines == null)
        {
            return true;
        }
        for (int i = 0; i < ref_house.lines.Count; i++)
        {
            CCenterLine line = ref_house.lines[i];
            if (line == null)
            {
                continue;
            }
            List<CDoorWindow> dws = line.dws;
            if (dws == null)
            {
                continue;
            }
            for (int d = 0; d < dws.Count; d++)
            {
                if (dws[d] == null)
                {
                    continue;
                }
                if (dws[d].CheckIsDoor())
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Returns false as soon as any door/window entry is not a door, so a house with only doors, or
    /// with none at all, reports true.
    /// </summary>
    public bool AI_CheckHouseIsNoWin()
    {
        COneLayerHouse ref_house = GetDataRef<COneLayerHouse>();
        if (ref_house == null || ref_house.lines == null)
        {
            return true;
        }
        for (int i = 0; i < ref_house.lines.Count; i++)
        {
            CCenterLine line = ref_house.lines[i];
            if (line == null)
            {
                continue;
            }
            List<CDoorWindow> dws = line.dws;
            if (dws == null)
            {
                continue;
            }
            for (int d = 0; d < dws.Count; d++)
            {
                if (dws[d] == null)
                {
                    continue;
                }
                if (!dws[d].CheckIsDoor())
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Returns false when any of the six prism data lists has an entry.
    /// </summary>
    public bool AI_CheckHouseIsNoGouJian()
    {
        COneLayerHouse ref_house = GetDataRef<COneLayerHouse>();
        if (ref_house == null)
        {
            return true;
        }
        if ((ref_house.zhuzis != null && ref_house.zhuzis.Count > 0)
            || (ref_house.yandaos != null && ref_house.yandaos.Count > 0)
            || (ref_house.baoguans != null && ref_house.baoguans.Count > 0)
            || (ref_house.ditais != null && ref_house.ditais.Count > 0)
            || (ref_house.hengliang != null && ref_house.hengliang.Count > 0)
            || (ref_house.halfwalls != null && ref_house.halfwalls.Count > 0))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns false as soon as any line has an entry in its pcs list.
    /// </summary>
    public bool AI_CheckHouseIsNoPC()
    {
        COneLayerHouse ref_house = GetDataRef<COneLayerHouse>();
        if (ref_house == null || ref_house.lines == null)
        {
            return true;
        }
        for (int i = 0; i < ref_house.lines.Count; i++)
        {
            CCenterLine line = ref_house.lines[i];
            if (line == null)
            {
                continue;
            }
            List<CWindowPC> pcs = line.pcs;
            if (pcs == null)
            {
                continue;
            }
            if (pcs.Count > 0)
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// Copies the prism data with Tool.Copy.CopyData and moves the copy by dpos, where plan x goes
    /// to x, plan y goes to z and the height offset is 0. For example, dpos (150.6, -20.4) gives
    /// Move(151, 0, -20). The copy is then added like new data, and the callback gets null on any
    /// failure.
    /// </summary>
    private void CopyNew_<T1, T2>(T2 target, Vector2 dpos, Action<T2> callback)
        where T1 : CStraightPrism
        where T2 : NewStraightPrismMng
    {
        if (GetDataRef<COneLayerHouse>() == null || target == null)
        {
            callback?.Invoke(null);
            return;
        }
        T1 data_ref = target.GetDataRef<T1>();
        if (data_ref == null)
        {
            callback?.Invoke(null);
            return;
        }
        int dx = Mathf.RoundToInt(dpos.x);
        int dy = 0;
        int dz = Mathf.RoundToInt(dpos.y);
        T1 data_new = Tool.Copy.CopyData<T1>(data_ref);
        data_new.Move(dx, dy, dz);
        AddNew_(data_new, callback);
    }
    /// <summary>
    /// Each overload fixes the data and manager types for one prism kind.
    /// </summary>
    public void CopyNew(NewZhuziMng target, Vector2 dpos, Action<NewZhuziMng> callback)
    {
        CopyNew_<CZhuZi, NewZhuziMng>(target, dpos, callback);
    }
    public void CopyNew(NewYanDaoMng target, Vector2 dpos, Action<NewYanDaoMng> callback)
    {
        CopyNew_<CYanDao, NewYanDaoMng>(target, dpos, callback);
    }
    public void CopyNew(NewBaoGuanMng target, Vector2 dpos, Action<NewBaoGuanMng> callback)
    {
        CopyNew_<CBaoGuan, NewBaoGuanMng>(target, dpos, callback);
    }
    public void CopyNew(NewDiTaiMng target, Vector2 dpos, Action<NewDiTaiMng> callback)
    {
        CopyNew_<CDiTai, NewDiTaiMng>(target, dpos, callback);
    }
    public void CopyNew(NewHengLiangMng target, Vector2 dpos, Action<NewHengLiangMng> callback)
    {
        CopyNew_<CHengLiang, NewHengLiangMng>(target, dpos, callback);
    }
    public void CopyNew(NewHalfWallMng target, Vector2 dpos, Action<NewHalfWallMng> callback)
    {
        CopyNew_<CHalfWall, NewHalfWallMng>(target, dpos, callback);
    }

    /// <summary>
    /// Adds the data to the house list that matches its runtime type, creates one manager for it,
    /// initialises it and appends it to the matching manager list. The callback then gets that
    /// manager. The manager lists must already exist, which the Init path ensures.
    /// </summary>
    private void AddNew_<T1, T2>(T1 data, Action<T2> callback) where T1 : CStraightPrism where T2 : NewStraightPrismMng
    {
        COneLayerHouse ref_house = GetDataRef<COneLayerHouse>();
        if (ref_house == null || data == null)
        {
            callback?.Invoke(null);
            return;
        }
        if (data is CZhuZi)
        {
            ref_house.Add(data as CZhuZi);
        }
        if (data is CYanDao)
        {
            ref_house.Add(data as CYanDao);
        }
        if (data is CBaoGuan)
        {
            ref_house.Add(data as CBaoGuan);
        }
        if (data is CDiTai)
        {
            ref_house.Add(data as CDiTai);
        }
        if (data is CHengLiang)
        {
            ref_house.Add(data as CHengLiang);
        }
        if (data is CHalfWall)
        {
            ref_house.Add(data as CHalfWall);
        }
        // Starts as null and is filled through ref by the single-item create helper.
        T2 ref_mng = null;
        InitCreateDeleteDataMngByData(this, ref ref_mng, data);
        ref_mng.Init();
        if (ref_mng is NewZhuziMng)
        {
            zhuzis.Add(ref_mng as NewZhuziMng);
        }
        if (ref_mng is NewYanDaoMng)
        {
            yandaos.Add(ref_mng as NewYanDaoMng);
        }
        if (ref_mng is NewBaoGuanMng)
        {
            baoguans.Add(ref_mng as NewBaoGuanMng);
        }
        if (ref_mng is NewDiTaiMng)
        {
            ditais.Add(ref_mng as NewDiTaiMng);
        }
        if (ref_mng is NewHengLiangMng)
        {
            hengliangs.Add(ref_mng as NewHengLiangMng);
        }
        if (ref_mng is NewHalfWallMng)
        {
            halfwalls.Add(ref_mng as NewHalfWallMng);
        }
        callback?.Invoke(ref_mng);


    }
    /// <summary>
    /// Typed entry points for adding new prism data of each kind.
    /// </summary>
    public void AddNew(CZhuZi data, Action<NewZhuziMng> callback)
    {
        AddNew_<CZhuZi, NewZhuziMng>(data, callback);
    }
    public void AddNew(CYanDao data, Action<NewYanDaoMng> callback)
    {
        AddNew_<CYanDao, NewYanDaoMng>(data, callback);
    }
    public void AddNew(CBaoGuan data, Action<NewBaoGuanMng> callback)
    {
        AddNew_<CBaoGuan, NewBaoGuanMng>(data, callback);
    }
    public void AddNew(CDiTai data, Action<NewDiTaiMng> callback)
    {
        AddNew_<CDiTai, NewDiTaiMng>(data, callback);
    }
    public void AddNew(CHengLiang data, Action<NewHengLiangMng> callback)
    {
        AddNew_<CHengLiang, NewHengLiangMng>(data, callback);
    }
    public void AddNew(CHalfWall data, Action<NewHalfWallMng> callback)
    {
        AddNew_<CHalfWall, NewHalfWallMng>(data, callback);
    }
    /// <summary>
    /// Re-initialises the YJX mesh of every room that has one.
    /// </summary>
    public void RefreshYJXS()
    {
        if (rooms == null)
        {
            return;
        }
        for (int i = 0; i < rooms.Count; i++)
        {
            NewRoomMng item = rooms[i];
            if (item == null)
            {
                continue;
            }
            NewYJXMesh mesh = item.GetYJXMesh();
            if (mesh == null)
            {
                continue;
            }
            mesh.Init();
        }
    }

    /// <summary>
    /// Re-initialises the TJX mesh of every room that has one.
    /// </summary>
    public void RefreshTJXS()
    {
        if (rooms == null)
        {
            return;
        }
        for (int i = 0; i < rooms.Count; i++)
        {
            NewRoomMng item = rooms[i];
            if (item == null)
            {
                continue;
            }
            NewTJXMesh mesh = item.GetTJXMesh();
            if (mesh == null)
            {
                continue;
            }
            mesh.Init();
        }
    }
    /// <summary>
    /// Returns false when there is no data, otherwise the result of the house's own Clear.
    /// </summary>
    public bool Clear()
    {
        COneLayerHouse ref_house = GetDataRef<COneLayerHouse>();
        if (ref_house == null)
        {
            return false;
        }
        return ref_house.Clear();
    }
    /// <summary>
    /// Splits the new lines and the current ones against each other, then turns the pieces into
    /// data. Old lines are handled before new ones, and each line keeps only its pieces that differ
    /// from the pieces gathered so far. A wall's line cut into several pieces is replaced by copies
    /// of its data, one per piece. A line with no wall becomes new CCenterLines.
    /// </summary>
    private static void OnlyAddLines(NewHouseOneLayerMng info, Dictionary<LineOpen, int> dic_lines)
    {
        if (info == null)
        {
            return;
        }
        if (dic_lines == null)
        {
            return;
        }
        List<LineOpen> lines_at = dic_lines.Keys.ToList();
        if (lines_at == null || lines_at.Count == 0)
        {
            return;
        }
        List<LineOpen> old_line_ls = info.FindHouseAllCenterLines();
        Dictionary<LineOpen, List<Vector2>> old_lines = new Dictionary<LineOpen, List<Vector2>>();
        {
            // old_lines gets a list of points for each line, from the current lines and the new
            // ones. SpirtLinesDic then turns each entry into a list of pieces.
            Tool.Line.GetSpirtPointsMaps(old_line_ls, lines_at, false, false, ref old_lines);
        }
        Dictionary<LineOpen, List<LineOpen>> spirt_lines_news = Tool.Line.SpirtLinesDic(old_lines);
        Dictionary<LineOpen, List<LineOpen>> re = new Dictionary<LineOpen, List<LineOpen>>();//差值

        List<LineOpen> alls_spirt = new List<LineOpen>();    //切分之后的线段
        {
            foreach (var v in spirt_lines_news)
            {
                LineOpen old_line = v.Key;
                List<LineOpen> splits_line = v.Value;
                // The first pass takes only the current lines, so where a new line overlaps an
                // existing one the existing line keeps its pieces and the new line gets only what
                // is left.
                if (old_line_ls.Contains(old_line))
                {
                    List<LineOpen> differences = Tool.Line.GetDifference(alls_spirt, splits_line);
                    Tool.Line.CheckLagel(differences);
                    alls_spirt.AddRange(differences);
                    re.Add(old_line, differences);
                }
            }
        }
        {
            foreach (var v in spirt_lines_news)
            {
                LineOpen old_line = v.Key;
                List<LineOpen> splits_line = v.Value;
                if (lines_at.Contains(old_line))
                {
                    List<LineOpen> differences = Tool.Line.GetDifference(alls_spirt, splits_line);
                    Tool.Line.CheckLagel(differences);
                    alls_spirt.AddRange(differences);
                    re.Add(old_line, differences);
                }
            }
        }
        //需要注意的是，此时旧的墙不能删除，因为以前的墙上放了不少东西
        //切分之后，多的墙需要创建
        {
            foreach (var v in re)
            {
                LineOpen old_LineOpen = v.Key;
                List<LineOpen> news_LineOpen = v.Value;
                NewWallMng wt = info.FindWallMngByCenterLine(old_LineOpen);
                if (wt != null && wt.GetDataRef<CCenterLine>() != null)
                {
                    // A line that stays in one piece keeps its wall as it is.
                    if (news_LineOpen.Count == 1)
                    {
                        continue;
                    }
                    else
                    {
                        CCenterLine old_new = wt.GetDataRef<CCenterLine>();
                        List<CCenterLine> news = new List<CCenterLine>();
                        for (int i = 0; i < news_LineOpen.Count; i++)
                        {
                            if (news_LineOpen[i] == null)
                            {
                                continue;
                            }
                            // Each piece copies the old wall's data onto the new geometry, and
                            // DAL.House.Replace then swaps the single old line for all the copies.
                            CCenterLine new_one = BLL.Copy.CopyData(old_new, news_LineOpen[i], true, true);
                            if (new_one == null)
                            {
                                continue;
                            }
                            news.Add(new_one);
                        }
                        DAL.House.Replace(info.GetDataRef<COneLayerHouse>(), old_new, news);
                    }
                }
                else
                {
                    // Thickness comes from the caller's per-line map. A line that has no wall and
                    // is not in that map falls back to 200.
                    int thickness = 200;
                    if (dic_lines.ContainsKey(old_LineOpen))
                    {
                        thickness = dic_lines[old_LineOpen];
                    }
                    List<CCenterLine> news = new List<CCenterLine>();
                    for (int i = 0; i < news_LineOpen.Count; i++)
                    {
                        if (news_LineOpen[i] == null)
                        {
                            continue;
                        }
                        CCenterLine new_one = DAL.Create.CreateCCenterLine(thickness, (int)news_LineOpen[i].type, new Data.Common.DPoint2(news_LineOpen[i].start), new Data.Common.DPoint2(news_LineOpen[i].end), news_LineOpen[i].par_str);
                        if (new_one == null)
                        {
                            continue;
                        }
                        news.Add(new_one);
                    }
                    DAL.House.Add(info.GetDataRef<COneLayerHouse>(), news);

                }
            }
        }
    }
    /// <summary>
    /// Maps the given lines to distinct wall managers and deletes those. Lines with no wall are
    /// skipped.
    /// </summary>
    private static void OnlyDeleteLines(NewHouseOneLayerMng info, List<LineOpen> list)
    {
        if (info == null)
        {
            return;
        }
        List<NewWallMng> wts = new List<NewWallMng>();
        for (int i = 0; i < list.Count; i++)
        {
            LineOpen item_del = list[i];
            if (item_del == null)
            {
                continue;
            }
            NewWallMng wt = info.FindWallMngByCenterLine(item_del);
            if (wt == null)
            {
                continue;
            }
            if (wts.Contains(wt))
            {
                continue;
            }
            wts.Add(wt);
        }
        OnlyDeleteLines(info, wts);
        wts.Clear();
    }

    /// <summary>
    /// Same as the LineOpen overload, but the walls are found through their CCenterLine data.
    /// </summary>
    private static void OnlyDeleteLines(NewHouseOneLayerMng info, List<CCenterLine> list)
    {
        if (info == null)
        {
            return;
        }
        List<NewWallMng> wts = new List<NewWallMng>();
        for (int i = 0; i < list.Count; i++)
        {
            CCenterLine item_del = list[i];
            if (item_del == null)
            {
                continue;
            }
            NewWallMng wt = info.FindWallMngByData(item_del);
            if (wt == null)
            {
                continue;
            }
            if (wts.Contains(wt))
            {
                continue;
            }
            wts.Add(wt);
        }
        OnlyDeleteLines(info, wts);
        wts.Clear();
    }
    /// <summary>
    /// Calls CtrlDelete on each wall manager in turn.
    /// </summary>
    private static void OnlyDeleteLines(NewHouseOneLayerMng info, List<NewWallMng> ws)
    {
        if (info == null)
        {
            return;
        }
        if (ws == null)
        {
            return;
        }
        for (int i = 0; i < ws.Count; i++)
        {
            NewWallMng item = ws[i];
            if (item == null)
            {
                continue;
            }
            item.CtrlDelete();
        }
    }
    /// <summary>
    /// Only the keys of change_dic are used: each must be a wall's own LineOpen, already moved. The
    /// moved lines are split against the untouched ones. A wall left in one piece gets the key's
    /// start and end written back into its data. A wall cut into several pieces is replaced by
    /// copies of its data, one per piece.
    /// </summary>
    private static void OnlyChangeLines(NewHouseOneLayerMng info, Dictionary<LineOpen, CCenterLine> change_dic)
    {
        if (info == null)
        {
            return;
        }
        List<LineOpen> old_line_ls = info.FindHouseAllCenterLines();
        List<LineOpen> lines_at = change_dic.Keys.ToList();
        List<LineOpen> lines_hs = new List<LineOpen>();
        for (int i = 0; i < old_line_ls.Count; i++)
        {
            if (old_line_ls[i] == null)
            {
                continue;
            }
            if (lines_at.Contains(old_line_ls[i]))
            {
                continue;
            }
            lines_hs.Add(old_line_ls[i]);
        }
        Dictionary<LineOpen, List<Vector2>> changes = new Dictionary<LineOpen, List<Vector2>>();
        {
            // The moved lines come first and the untouched ones second, unlike OnlyAddLines, which
            // puts the current lines first.
            Tool.Line.GetSpirtPointsMaps(lines_at, lines_hs, false, false, ref changes);
        }
        Dictionary<LineOpen, List<LineOpen>> spirt_lines_news = Tool.Line.SpirtLinesDic(changes);
        Dictionary<LineOpen, List<LineOpen>> re = new Dictionary<LineOpen, List<LineOpen>>();//差值

        List<LineOpen> alls_spirt = new List<LineOpen>();    //切分之后的线段
        {
            foreach (var v in spirt_lines_news)
            {
                LineOpen old_line = v.Key;
                List<LineOpen> splits_line = v.Value;
                List<LineOpen> differences = Tool.Line.GetDifference(alls_spirt, splits_line);
                Tool.Line.CheckLagel(differences);
                alls_spirt.AddRange(differences);
                re.Add(old_line, differences);
            }
        }
        //差值比较后的结果，可以进行再次处理，如果只有一条，那么就替换一下墙的引用；如果又多条，那么结果就创建多个新的墙，然后替换就旧墙
        //需要注意的是，此时旧的墙不能删除，因为以前的墙上放了不少东西
        //切分之后，多的墙需要创建
        {
            foreach (var v in re)
            {
                LineOpen old_LineOpen = v.Key;
                List<LineOpen> news_LineOpen = v.Value;
                NewWallMng wt = info.FindWallMngByCenterLine(old_LineOpen);

                if (wt != null && wt.GetDataRef<CCenterLine>() != null && wt.GetDataRef<CCenterLine>().line != null)
                {
                    if (news_LineOpen.Count == 1)
                    {
                        // The whole key line is written, not the single piece, so the data takes
                        // exactly the ends that were set on the LineOpen.
                        wt.GetDataRef<CCenterLine>().line.start = new Data.Common.DPoint2(old_LineOpen.start);
                        wt.GetDataRef<CCenterLine>().line.end = new Data.Common.DPoint2(old_LineOpen.end);
                        continue;
                    }
                    else
                    {
                        CCenterLine old_new = wt.GetDataRef<CCenterLine>();
                        List<CCenterLine> news = new List<CCenterLine>();
                        for (int i = 0; i < news_LineOpen.Count; i++)
                        {
                            if (news_LineOpen[i] == null)
                            {
                                continue;
                            }

                            CCenterLine new_one = BLL.Copy.CopyData(old_new, news_LineOpen[i], true, true);
                            if (new_one == null)
                            {
                                continue;
                            }
                            news.Add(new_one);

                        }
                        DAL.House.Replace(info.GetDataRef<COneLayerHouse>(), old_new, news);
                    }
                    continue;
                }
            }
        }
    }
    /// <summary>
    /// Cuts each given line at its listed points with Tool.Line.SpirtLines. When that yields at
    /// least two pieces, the line's data is replaced with one copy per piece. Lines that are null,
    /// have no points or have no wall are skipped.
    /// </summary>
    private static void OnlyInterruptLine(NewHouseOneLayerMng info, Dictionary<CCenterLine, List<Vector2>> dic)
    {
        if (info == null)
        {
            return;
        }
        List<WallInfo> walls_info = new List<WallInfo>();
        List<RoomInfo> rooms_del = new List<RoomInfo>();
        foreach (var v in dic)
        {
            CCenterLine wtd = v.Key;
            List<Vector2> changes = v.Value;
            if (wtd == null || wtd.line == null)
            {
                continue;
            }
            if (changes == null || changes.Count == 0)
            {
                continue;
            }
            NewWallMng wt = info.FindWallMngByData(wtd);
            if (wt == null)
            {
                continue;
            }

            List<LineOpen> spirts = Tool.Line.SpirtLines(LineOpen.Get((Data.Common.EnumLineType)wtd.line.type, wtd.line.start.ToVector2(), wtd.line.end.ToVector2(), wtd.line.par_string), changes);

            if (spirts == null || spirts.Count < 2)
            {
                continue;
            }



            List<CCenterLine> news = new List<CCenterLine>();
            for (int i = 0; i < spirts.Count; i++)
            {
                if (spirts[i] == null)
                {
                    continue;
                }
                CCenterLine new_one = BLL.Copy.CopyData(wtd, spirts[i], true, true);
                if (new_one == null)
                {
                    continue;
                }
                news.Add(new_one);
            }
            DAL.House.Replace(info.GetDataRef<COneLayerHouse>(), wtd, news);
        }
        for (int i = 0; i < walls_info.Count; i++)
        {
            WallInfo wi = walls_info[i];
            if (wi == null)
            {
                continue;
            }
            List<RoomInfo> rooms_item = wi.FindRelateRooms();
            rooms_del.AddRange(rooms_item);
        }
    }
    /// <summary>
    /// Gives every line the same thickness. Null and repeated lines are dropped before OnlyAddLines
    /// runs.
    /// </summary>
    private static void AddCenterLinesData(NewHouseOneLayerMng info, List<LineOpen> list, int thickness)
    {
        if (list == null)
        {
            return;
        }
        Dictionary<LineOpen, int> dic_lines = new Dictionary<LineOpen, int>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            if (dic_lines.ContainsKey(list[i]))
            {
                continue;
            }
            dic_lines.Add(list[i], thickness);
        }
        OnlyAddLines(info, dic_lines);
    }

    /// <summary>
    /// Deleting a point shared by exactly two walls joins them into one line when they continue
    /// each other in a straight line. wall_t is stretched over both, and wall_d is deleted. Returns
    /// false for any other count, when the walls do not meet end to end, or when they bend.
    /// </summary>
    private static bool DeletePointMergeWall(NewHouseOneLayerMng info, Vector2 point, List<NewWallMng> walls)
    {
        if (info == null)
        {
            return false;
        }
        if (walls == null)
        {
            return false;
        }
        if (walls.Count != 2)
        {
            return false;
        }

        NewWallMng wall_t = walls[0];
        NewWallMng wall_d = walls[1];
        if (wall_t == null || wall_d == null)
        {
            return false;
        }
        Vector2 start_t = wall_t.GetWallLineStart();
        Vector2 end_t = wall_t.GetWallLineEnd();
        Vector2 start_d = wall_d.GetWallLineStart();
        Vector2 end_d = wall_d.GetWallLineEnd();


        // The shared end is found by testing the end pairs start-start, start-end, end-start and
        // end-end in turn, and the first match wins. Walls at a shared start both point away from
        // it, so they continue each other when the angle is 180 within 2 degrees. For t from (0,0)
        // to (1000,0) and d from (0,0) to (-500,0), t grows to run from (-500,0) to (1000,0).
        if (GeometryHelper.CheckEqual(start_t, start_d))
        {
            Vector2 dir1 = end_t - start_t;
            Vector2 dir2 = end_d - start_d;
            if (Mathf.Abs(Vector2.Angle(dir1.normalized, dir2.normalized) - 180) > 2)
            {
                return false;
            }
            start_t = end_d;
        }
        else if (GeometryHelper.CheckEqual(start_t, end_d))
        {
            Vector2 dir1 = end_t - start_t;
            Vector2 dir2 = end_d - start_d;
            if (Mathf.Abs(Vector2.Angle(dir1.normalized, -dir2.normalized) - 180) > 2)
            {
                return false;
            }
            start_t = start_d;
        }
        else if (GeometryHelper.CheckEqual(end_t, start_d))
        {
            Vector2 dir1 = end_t - start_t;
            Vector2 dir2 = end_d - start_d;
            if (Mathf.Abs(Vector2.Angle(-dir1.normalized, dir2.normalized) - 180) > 2)
            {
                return false;
            }
            end_t = end_d;
        }
        else if (GeometryHelper.CheckEqual(end_t, end_d))
        {
            Vector2 dir1 = end_t - start_t;
            Vector2 dir2 = end_d - start_d;
            if (Mathf.Abs(Vector2.Angle(-dir1.normalized, -dir2.normalized) - 180) > 2)
            {
                return false;
            }
            end_t = start_d;
        }
        else
        {
            return false;
        }
        // Changes wall_t's own LineOpen in place. OnlyChangeLines finds the wall by that same
        // object and writes the new ends into its data, while wall_d's data goes on the delete
        // list.
        LineOpen lo = wall_t.GetCenterLine();
        lo.SetStartEnd(start_t, end_t);
        List<CCenterLine> delete_ls = new List<CCenterLine>();
        delete_ls.Add(wall_d.GetDataRef<CCenterLine>());
        Dictionary<LineOpen, CCenterLine> dic = new Dictionary<LineOpen, CCenterLine>();
        dic.Add(lo, wall_t.GetDataRef<CCenterLine>());
        ChangeComprehensive(info, delete_ls, new Dictionary<int, List<LineOpen>>(), dic, new List<CCenterLine>());
        return true;
    }
    /// <summary>
    /// Flattens newls, which maps a thickness to lines, into a map from each line to its thickness.
    /// A line listed under two thicknesses keeps the first one seen. The adds, deletes and moves
    /// then run in that order, and CheckWalls tidies the result.
    /// </summary>
    private static void ChangeComprehensive(NewHouseOneLayerMng info, List<CCenterLine> delete_ls, Dictionary<int, List<LineOpen>> newls, Dictionary<LineOpen, CCenterLine> dic, List<CCenterLine> updates)
    {
        if (info == null)
        {
            return;
        }

        Dictionary<LineOpen, int> dic_lines = new Dictionary<LineOpen, int>();
        foreach (var v in newls)
        {
            int thickness = v.Key;
            List<LineOpen> lines = v.Value;
            if (lines == null)
            {
                continue;
            }
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null)
                {
                    continue;
                }
                if (dic_lines.ContainsKey(lines[i]))
                {
                    continue;
                }
                dic_lines.Add(lines[i], thickness);
            }
        }
        OnlyAddLines(info, dic_lines);
        OnlyDeleteLines(info, delete_ls);
        OnlyChangeLines(info, dic);
        {
            CheckWalls(info);
        }
    }
    /// <summary>
    /// 当两个墙重合的时候，需要删除重合的墙并连接
    /// </summary>
    /// <param name="info"></param>
    private static void CheckWalls(NewHouseOneLayerMng info)
    {
        // Works on house.lines directly, removing entries with RemoveAt and adding split pieces
        // with DAL.House.Add, so new pieces land at the end of the list and are checked later in
        // the same loop.
        COneLayerHouse house = info.GetDataRef<COneLayerHouse>();
        if (house == null)
        {
            return;
        }
        for (int i = 0; i < house.lines.Count; i++)
        {

            CCenterLine ci = house.lines[i];
            if (ci == null || ci.line == null)
            {
                continue;
            }
            Vector2 ci_start = ci.line.start.ToVector2();
            Vector2 ci_end = ci.line.end.ToVector2();
            bool b_delete_ci = false;
            // Only later lines are compared, so of two identical lines, in either direction, the
            // earlier one is removed and the later one kept. After a removal, i-- rechecks the
            // line that shifted into slot i.
            for (int j = i; j < house.lines.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }
                CCenterLine cj = house.lines[j];
                if (cj == null || cj.line == null)
                {
                    continue;
                }
                Vector2 cj_start = cj.line.start.ToVector2();
                Vector2 cj_end = cj.line.end.ToVector2();

                if (GeometryHelper.CheckEqual(ci_start, cj_start)
                    && GeometryHelper.CheckEqual(ci_end, cj_end))
                {
                    b_delete_ci = true;
                    break;
                }
                else if (GeometryHelper.CheckEqual(ci_start, cj_end)
                    && GeometryHelper.CheckEqual(ci_end, cj_start))
                {
                    b_delete_ci = true;
                    break;
                }
            }
            if (b_delete_ci)
            {
                house.lines.RemoveAt(i);
                i--;
                continue;
            }
        }


        // Second pass: splits a line at another line's end that lies strictly inside it (a T
        // junction), or at a crossing point. Each split removes the line and adds the two pieces
        // from its ends to the split point, unless a line with those ends already exists.
        for (int i = 0; i < house.lines.Count; i++)
        {

            CCenterLine ci = house.lines[i];
            if (ci == null || ci.line == null)
            {
                continue;
            }
            Vector2 ci_start = ci.line.start.ToVector2();
            Vector2 ci_end = ci.line.end.ToVector2();
            bool b_delete_ci = false;
            Vector2 short_v = Vector2.zero;

            for (int j = i; j < house.lines.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }
                CCenterLine cj = house.lines[j];
                if (cj == null || cj.line == null)
                {
                    continue;
                }
                Vector2 cj_start = cj.line.start.ToVector2();
                Vector2 cj_end = cj.line.end.ToVector2();
                // Test for a T junction: cj's start lies on ci but is not one of ci's ends.
                if (GeometryHelper.CheckAtSegment(ci_start, ci_end, cj_start) && (!GeometryHelper.CheckEqual(ci_start, cj_start)) && (!GeometryHelper.CheckEqual(ci_end, cj_start)))
                {
                    short_v = cj_start;
                    b_delete_ci = true;
                    break;
                }
                else if (GeometryHelper.CheckAtSegment(ci_start, ci_end, cj_end) && (!GeometryHelper.CheckEqual(ci_start, cj_end)) && (!GeometryHelper.CheckEqual(ci_end, cj_end)))
                {
                    short_v = cj_end;
                    b_delete_ci = true;
                    break;
                }
                else
                {
                    Vector2 poinShort = Vector2.zero;
                    // For a crossing, cj is split when the point is strictly inside it, and ci is
                    // split when the point is strictly inside ci. For ci (0,0)-(1000,0) and cj
                    // (500,-500)-(500,500), the pieces are (500,-500)-(500,0), (500,500)-(500,0),
                    // (0,0)-(500,0) and (1000,0)-(500,0).
                    if (GeometryHelper.CheckSegmentIntersect(ci_start, ci_end, cj_start, cj_end, ref poinShort, 0.01f))
                    {
                        if (!GeometryHelper.CheckEqual(cj_start, poinShort) && (!GeometryHelper.CheckEqual(cj_end, poinShort)))
                        {
                            house.lines.RemoveAt(j);
                            if (!CheckContains(info, cj_start, poinShort))
                            {
                                DAL.House.Add(house, DAL.Create.CreateCCenterLine(cj.thickness, 1, new Data.Common.DPoint2(cj_start), new Data.Common.DPoint2(poinShort), ""));
                            }
                            if (!CheckContains(info, cj_end, poinShort))
                            {
                                DAL.House.Add(house, DAL.Create.CreateCCenterLine(cj.thickness, 1, new Data.Common.DPoint2(cj_end), new Data.Common.DPoint2(poinShort), ""));
                            }
                            // cj sits after ci, so removing it leaves index i as it is. j-- makes
                            // the inner loop look at the line that moved into cj's slot.
                            j--;
                        }
                        if (!GeometryHelper.CheckEqual(ci_start, poinShort) && (!GeometryHelper.CheckEqual(ci_end, poinShort)))
                        {
                            short_v = poinShort;
                            b_delete_ci = true;
                            break;
                        }
                    }
                }
            }
            if (b_delete_ci)
            {
                house.lines.RemoveAt(i);
                // The second piece runs from the far end to the split point, so its direction is
                // the reverse of the original line's.
                if (!CheckContains(info, ci_start, short_v))
                {
                    DAL.House.Add(house, DAL.Create.CreateCCenterLine(ci.thickness, 1, new Data.Common.DPoint2(ci_start), new Data.Common.DPoint2(short_v), ""));
                }
                if (!CheckContains(info, ci_end, short_v))
                {
                    DAL.House.Add(house, DAL.Create.CreateCCenterLine(ci.thickness, 1, new Data.Common.DPoint2(ci_end), new Data.Common.DPoint2(short_v), ""));
                }
                i--;
                continue;
            }
        }



    }

    /// <summary>
    /// Reports whether any current line already joins v1 and v2, in either direction. CheckWalls
    /// uses it so that splits do not add duplicate lines.
    /// </summary>
    private static bool CheckContains(NewHouseOneLayerMng info, Vector2 v1, Vector2 v2)
    {
        COneLayerHouse house = info.GetDataRef<COneLayerHouse>();
        if (house == null)
        {
            return false;
        }
        for (int i = 0; i < house.lines.Count; i++)
        {

            CCenterLine ci = house.lines[i];
            if (ci == null || ci.line == null)
            {
                continue;
            }
            Vector2 ci_start = ci.line.start.ToVector2();
            Vector2 ci_end = ci.line.end.ToVector2();
            if (GeometryHelper.CheckEqual(v1, ci_start) && GeometryHelper.CheckEqual(v2, ci_end))
            {
                return true;
            }
            else if (GeometryHelper.CheckEqual(v1, ci_end) && GeometryHelper.CheckEqual(v2, ci_start))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Finds the walls at the rounded point. Exactly two walls that continue each other in a
    /// straight line are merged. Otherwise every wall touching the point is deleted, so a corner of
    /// two perpendicular walls loses both walls. Returns false when no wall ends at the point.
    /// </summary>
    public bool DeletePoint(Vector2 point)
    {
        if (dic_point_walls == null)
        {
            return false;
        }
        int x = Mathf.RoundToInt(point.x);
        int y = Mathf.RoundToInt(point.y);
        string key = x.ToString() + "_" + y.ToString();
        if (!dic_point_walls.ContainsKey(key))
        {
            return false;
        }
        List<NewWallMng> ws = dic_point_walls[key];
        if (ws == null || ws.Count == 0)
        {
            return false;
        }
        if (DeletePointMergeWall(this, point, ws))
        {
            return true;
        }


        List<CCenterLine> delete_cls = new List<CCenterLine>();
        {
            for (int i = 0; i < ws.Count; i++)
            {
                if (ws[i] == null)
                {
                    continue;
                }
                CCenterLine item_del = ws[i].GetDataRef<CCenterLine>();
                if (item_del == null)
                {
                    continue;
                }
                delete_cls.Add(item_del);
            }
        }
        if (delete_cls.Count > 0)
        {
            OnlyDeleteLines(this, delete_cls);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Public form of the combined edit. It always reports true.
    /// </summary>
    public bool ChangeComprehensive(List<CCenterLine> delete_ls, Dictionary<int, List<LineOpen>> newls, Dictionary<LineOpen, CCenterLine> dic, List<CCenterLine> updates)
    {
        ChangeComprehensive(this, delete_ls, newls, dic, updates);
        return true;
    }
    /// <summary>
    /// Rejects an empty list. Otherwise the lines are added with a single thickness and split
    /// against the existing walls.
    /// </summary>
    public bool CtrlAddWallLine(List<LineOpen> newls, int thickness)
    {
        if (newls == null || newls.Count == 0)
        {
            return false;
        }
        AddCenterLinesData(this, newls, thickness);
        return true;
    }
    /// <summary>
    /// Always reports true, whatever OnlyChangeLines did.
    /// </summary>
    public bool CtrlChangeWall(Dictionary<LineOpen, CCenterLine> dic_change)
    {
        OnlyChangeLines(this, dic_change);
        return true;
    }

    /// <summary>
    /// The center is computed once, before anything moves, so walls, rooms and all prism kinds turn
    /// by 90 about the same point.
    /// </summary>
    public void CtrlRotateHouse()
    {
        Vector2 v2 = FindHouseCenterMM();
        if (walls != null)
        {
            for (int i = 0; i < walls.Count; i++)
            {
                if (walls[i] == null)
                {
                    continue;
                }
                walls[i].CtrlRotateHouse(v2, 90);
            }
        }
        if (rooms != null)
        {
            for (int i = 0; i < rooms.Count; i++)
            {
                if (rooms[i] == null)
                {
                    continue;
                }
                rooms[i].CtrlRotateHouse(v2, 90);
            }
        }
        {
            if (zhuzis != null)
            {
                for (int i = 0; i < zhuzis.Count; i++)
                {
                    if (zhuzis[i] == null)
                    {
                        continue;
                    }
                    zhuzis[i].CtrlRotate(v2, 90);
                }
            }
        }
        {
            if (yandaos != null)
            {
                for (int i = 0; i < yandaos.Count; i++)
                {
                    if (yandaos[i] == null)
                    {
                        continue;
                    }
                    yandaos[i].CtrlRotate(v2, 90);
                }
            }
        }
        {
            if (baoguans != null)
            {
                for (int i = 0; i < baoguans.Count; i++)
                {
                    if (baoguans[i] == null)
                    {
                        continue;
                    }
                    baoguans[i].CtrlRotate(v2, 90);
                }
            }
        }
        {
            if (ditais != null)
            {
                for (int i = 0; i < ditais.Count; i++)
                {
                    if (ditais[i] == null)
                    {
                        continue;
                    }
                    ditais[i].CtrlRotate(v2, 90);
                }
            }
        }
        {
            if (hengliangs != null)
            {
                for (int i = 0; i < hengliangs.Count; i++)
                {
                    if (hengliangs[i] == null)
                    {
                        continue;
                    }
                    hengliangs[i].CtrlRotate(v2, 90);
                }
            }
        }
        {
            if (halfwalls != null)
            {
                for (int i = 0; i < halfwalls.Count; i++)
                {
                    if (halfwalls[i] == null)
                    {
                        continue;
                    }
                    halfwalls[i].CtrlRotate(v2, 90);
                }
            }
        }
    }

    /// <summary>
    /// The axis is the bounds center x, rounded to an integer and taken before any part moves.
    /// Walls and rooms use CtrlMirrorHouse, and prisms use CtrlMirrorX.
    /// </summary>
    public void CtrlMirrorHouse()
    {
        int center_mm_x = Mathf.RoundToInt( FindHouseCenterMM().x);
        if (walls != null)
        {
            for (int i = 0; i < walls.Count; i++)
            {
                if (walls[i] == null)
                {
                    continue;
                }
                walls[i].CtrlMirrorHouse(center_mm_x);
            }
        }
        if (rooms != null)
        {
            for (int i = 0; i < rooms.Count; i++)
            {
                if (rooms[i] == null)
                {
                    continue;
                }
                rooms[i].CtrlMirrorHouse(center_mm_x);
            }
        }
        {
            if (zhuzis != null)
            {
                for (int i = 0; i < zhuzis.Count; i++)
                {
                    if (zhuzis[i] == null)
                    {
                        continue;
                    }
                    zhuzis[i].CtrlMirrorX(center_mm_x);
                }
            }
        }
        {
            if (yandaos != null)
            {
                for (int i = 0; i < yandaos.Count; i++)
                {
                    if (yandaos[i] == null)
                    {
                        continue;
                    }
                    yandaos[i].CtrlMirrorX(center_mm_x);
                }
            }
        }
        {
            if (baoguans != null)
            {
                for (int i = 0; i < baoguans.Count; i++)
                {
                    if (baoguans[i] == null)
                    {
                        continue;
                    }
                    baoguans[i].CtrlMirrorX(center_mm_x);
                }
            }
        }
        {
            if (ditais != null)
            {
                for (int i = 0; i < ditais.Count; i++)
                {
                    if (ditais[i] == null)
                    {
                        continue;
                    }
                    ditais[i].CtrlMirrorX(center_mm_x);
                }
            }
        }
        {
            if (hengliangs != null)
            {
                for (int i = 0; i < hengliangs.Count; i++)
                {
                    if (hengliangs[i] == null)
                    {
                        continue;
                    }
                    hengliangs[i].CtrlMirrorX(center_mm_x);
                }
            }
        }
        {
            if (halfwalls != null)
            {
                for (int i = 0; i < halfwalls.Count; i++)
                {
                    if (halfwalls[i] == null)
                    {
                        continue;
                    }
                    halfwalls[i].CtrlMirrorX(center_mm_x);
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as CtrlMirrorHouse about the rounded center y. Walls and rooms use
    /// CtrlFanZhuanHouse, and prisms use CtrlMirrorY.
    /// </summary>
    public void CtrlFanZhuanHouse()
    {
        int center_mm_y = Mathf.RoundToInt(FindHouseCenterMM().y);
        if (walls != null)
        {
            for (int i = 0; i < walls.Count; i++)
            {
                if (walls[i] == null)
                {
                    continue;
                }
                walls[i].CtrlFanZhuanHouse(center_mm_y);
            }
        }
        if (rooms != null)
        {
            for (int i = 0; i < rooms.Count; i++)
            {
                if (rooms[i] == null)
                {
                    continue;
                }
                rooms[i].CtrlFanZhuanHouse(center_mm_y);
            }
        }
        {
            if (zhuzis != null)
            {
                for (int i = 0; i < zhuzis.Count; i++)
                {
                    if (zhuzis[i] == null)
                    {
                        continue;
                    }
                    zhuzis[i].CtrlMirrorY(center_mm_y);
                }
            }
        }
        {
            if (yandaos != null)
            {
                for (int i = 0; i < yandaos.Count; i++)
                {
                    if (yandaos[i] == null)
                    {
                        continue;
                    }
                    yandaos[i].CtrlMirrorY(center_mm_y);
                }
            }
        }
        {
            if (baoguans != null)
            {
                for (int i = 0; i < baoguans.Count; i++)
                {
                    if (baoguans[i] == null)
                    {
                        continue;
                    }
                    baoguans[i].CtrlMirrorY(center_mm_y);
                }
            }
        }
        {
            if (ditais != null)
            {
                for (int i = 0; i < ditais.Count; i++)
                {
                    if (ditais[i] == null)
                    {
                        continue;
                    }
                    ditais[i].CtrlMirrorY(center_mm_y);
                }
            }
        }
        {
            if (hengliangs != null)
            {
                for (int i = 0; i < hengliangs.Count; i++)
                {
                    if (hengliangs[i] == null)
                    {
                        continue;
                    }
                    hengliangs[i].CtrlMirrorY(center_mm_y);
                }
            }
        }
        {
            if (halfwalls != null)
            {
                for (int i = 0; i < halfwalls.Count; i++)
                {
                    if (halfwalls[i] == null)
                    {
                        continue;
                    }
                    halfwalls[i].CtrlMirrorY(center_mm_y);
                }
            }
        }
    }


    public bool CtrlDelete(CCenterLine target)
    {
        if (target == null)
        {
            return false;
        }
        COneLayerHouse info = GetDataRef<COneLayerHouse>();
        if (info == null)
        {
            return false;
        }
        return info.Delete(target);
    }
    /// <summary>
    /// Dispatches on the runtime type to the matching Delete overload. Returns false for any other
    /// CStraightPrism type.
    /// </summary>
    public bool CtrlDelete(CStraightPrism target)
    {
        if (target == null)
        {
            return false;
        }
        COneLayerHouse info = GetDataRef<COneLayerHouse>();
        if (info == null)
        {
            return false;
        }
        if (target is CZhuZi)
        {
            return info.Delete(target as CZhuZi);
        }
        else if (target is CYanDao)
        {
            return info.Delete(target as CYanDao);
        }
        else if (target is CBaoGuan)
        {
            return info.Delete(target as CBaoGuan);
        }
        else if (target is CDiTai)
        {
            return info.Delete(target as CDiTai);
        }
        else if (target is CHengLiang)
        {
            return info.Delete(target as CHengLiang);
        }
        else if (target is CHalfWall)
        {
            return info.Delete(target as CHalfWall);
        }
        return false;
    }
    /// <summary>
    /// Deletes a wall of the room only when exactly one room manager uses its ID, so walls shared
    /// with a neighbour stay. The room data is deleted only if at least one wall went. A room with
    /// walls 1 to 4, where wall 4 is shared, loses walls 1 to 3 and is itself deleted.
    /// </summary>
    public bool CtrlDelete(CRoom target)
    {
        if (target == null)
        {
            return false;
        }
        COneLayerHouse info = GetDataRef<COneLayerHouse>();
        if (info == null)
        {
            return false;
        }
        List<int> cl_ids = target.cl_ids;
        if (cl_ids == null || cl_ids.Count == 0)
        {
            return false;
        }
        bool delete = false;
        for (int i = 0; i < cl_ids.Count; i++)
        {
            // This local list shadows the rooms field inside the loop.
            List<NewRoomMng> rooms = FindRoomsByID(cl_ids[i]);
            if (rooms != null && rooms.Count == 1)
            {
                CCenterLine cl = info.FindWallLineByID(cl_ids[i]);
                if (cl != null && info.Delete(cl))
                {
                    delete = true;
                }
            }
        }
        if (delete)
        {
            info.Delete(target);
        }

        return delete;
    }
    public bool CtrlChangeLayerHeight(int layer_height)
    {
        COneLayerHouse info = GetDataRef<COneLayerHouse>();
        if (info == null)
        {
            return false;
        }
        return info.SetLayerHeight(layer_height);
    }
    public bool CtrlChangeWallThickness(int thickness)
    {
        COneLayerHouse info = GetDataRef<COneLayerHouse>();
        if (info == null)
        {
            return false;
        }
        return info.SetWallThickness(thickness);
    }
    /// <summary>
    /// Builds the quote from four kinds only: rooms go to Rooms, hengliangs to Beam, zhuzis to
    /// Column and baoguans to Pipeline. One als list is handed to every call, in that order. A
    /// section stays at the Decoration default when its manager list is null.
    /// </summary>
    public Decoration GetBaoJiaInfo()
    {
        Decoration re = new Decoration();
        List<NewPlaneMeshKit> als = new List<NewPlaneMeshKit>();
        if (rooms != null)
        {
            re.Rooms = new List<OfferQuote.Systematic.Room>();
            for (int i = 0; i < rooms.Count; i++)
            {
                if (rooms[i] == null)
                {
                    continue;
                }
                OfferQuote.Systematic.Room room = rooms[i].GetBaoJiaInfo(als);
                if (room == null)
                {
                    continue;
                }
                re.Rooms.Add(room);
            }
        }

        if (hengliangs != null)
        {
            re.Beam = new List<Item>();
            for (int i = 0; i < hengliangs.Count; i++)
            {
                if (hengliangs[i] == null)
                {
                    continue;
                }
                Item it = hengliangs[i].GetBaoJiaInfo(als);
                if (it == null)
                {
                    continue;
                }
                re.Beam.Add(it);
            }
        }
        if (zhuzis != null)
        {
            re.Column = new List<Item>();
            for (int i = 0; i < zhuzis.Count; i++)
            {
                if (zhuzis[i] == null)
                {
                    continue;
                }
                Item it = zhuzis[i].GetBaoJiaInfo(als);
                if (it == null)
                {
                    continue;
                }
                re.Column.Add(it);
            }
        }
        if (baoguans != null)
        {
            re.Pipeline = new List<Item>();
            for (int i = 0; i < baoguans.Count; i++)
            {
                if (baoguans[i] == null)
                {
                    continue;
                }
                Item it = baoguans[i].GetBaoJiaInfo(als);
                if (it == null)
                {
                    continue;
                }
                re.Pipeline.Add(it);
            }
        }
        return re;
    }
}
