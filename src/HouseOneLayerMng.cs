/*
 * Keeps one layer of a house plan in step with its data. A LayerInfo holds lists of walls, rooms,
 * zhuzis, yandaos, baoguans, ditais, hengliangs and halfwalls, and this component keeps one
 * manager for each non-null entry in each of those lists. SetData stores the info and starts every
 * manager list empty. Init or InitIE then runs three passes for each kind: a remove pass drops
 * managers whose data has left the info, a create pass adds managers for data that has none, and
 * an Init pass initialises every manager. When b_update_mng is set, every list is destroyed and
 * emptied first, so the passes rebuild everything instead of comparing old against new. Later
 * edits go through AddNew, Copy and Delete one manager at a time, and GetBaoJiaInfo collects quote
 * items from the managers that exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Data.House;
using Data.House.Client;
using OfferQuote.Systematic;

/// <summary>
/// 一个户型
/// </summary>
public class HouseOneLayerMng : HouseComBase
{
    /// <summary>
    /// The data this layer mirrors. Every create pass reads its lists, and the null-guarded getters
    /// return null or 0 when it is unset.
    /// </summary>
    public LayerInfo info { get; private set; }
    /// <summary>
    /// Manager lists, one for each element kind. Each manager wraps one entry of the matching info
    /// list, and entries are matched to managers by comparing with ==.
    /// </summary>
    public List<WallMng> walls { get; private set; }
    public List<RoomMng> rooms { get; private set; }
    public List<ZhuziMng> zhuzis { get; private set; }
    public List<YanDaoMng> yandaos { get; private set; }
    public List<BaoGuanMng> baoguans { get; private set; }
    public List<DiTaiMng> ditais { get; private set; }
    public List<HengLiangMng> hengliangs { get; private set; }
    public List<HalfWallMng> halfwalls { get; private set; }
    /// <summary>
    /// The managers in walls whose info appears in info.last_outs_Or_outsinge_wallinfos.
    /// InitSingeWalls refills it from walls, and DestroyObjs does not clear it.
    /// </summary>
    public List<WallMng> singe_walls { get; private set; }
    /// <summary>
    /// Must run before Init or InitIE. The create passes read info's lists directly, the remove
    /// passes index the manager lists, and neither checks them for null. Each call starts every
    /// manager list empty, so the next Init creates a manager for every data entry.
    /// </summary>
    public void SetData(LayerInfo _info)
    {
        this.info = _info;
        this.SetBelong(null);
        this.walls = new List<WallMng>();
        this.rooms = new List<RoomMng>();
        this.zhuzis = new List<ZhuziMng>();
        this.yandaos = new List<YanDaoMng>();
        this.baoguans = new List<BaoGuanMng>();
        this.ditais = new List<DiTaiMng>();
        this.hengliangs = new List<HengLiangMng>();
        this.halfwalls = new List<HalfWallMng>();
        this.singe_walls = new List<WallMng>();
    }
    /// <summary>
    /// Runs the base cleanup, then destroys and empties every typed manager list. The Init that
    /// called it then finds nothing to remove and creates a fresh manager for every data entry.
    /// </summary>
    protected override void ClearChildMng()
    {
        base.ClearChildMng();
        this.DestroyObjs();
    }
    /// <summary>
    /// Starts InitIE on the given MonoBehaviour so the build is spread over frames. With no mono,
    /// callback_complete fires at once and nothing is built, so the callback alone does not show
    /// whether a build took place.
    /// </summary>
    public void Init(MonoBehaviour mono, System.Action callback_complete, System.Action<float> callback_progress)
    {
        if (mono == null)
        {
            callback_complete?.Invoke();
            return;
        }
        mono.StartCoroutine(InitIE(mono, callback_complete, callback_progress));
    }

    /// <summary>
    /// Runs the same stages in the same order as the synchronous Init. Walls are initialised one
    /// per frame, and one frame passes after each of the eight later stages. OnUpdateFinish and
    /// callback_complete run only after the last of those waits.
    /// </summary>
    public IEnumerator InitIE(MonoBehaviour mono, System.Action callback_complete, System.Action<float> callback_progress)
    {
        // With b_update_mng set, every typed list is destroyed and emptied first, so the passes
        // below rebuild from scratch. Otherwise they keep managers whose data still exists and add
        // only what is new.
        if (this.b_update_mng)
        {
            this.ClearChildMng();
        }

        // Walls go first because InitSingeWalls, a few stages later, picks its subset from the
        // walls list.
        yield return InitWallsIE(mono);
        this.InitRoomMngs();
        yield return null;
        this.InitSingeWalls();
        yield return null;
        this.InitZhuziMngs();
        yield return null;
        this.InitYanDaoMngs();
        yield return null;
        this.InitBaoGuanMngs();
        yield return null;
        this.InitDiTaiMngs();
        yield return null;
        this.InitHengLiangMngs();
        yield return null;
        this.InitHalfWallMngs();
        yield return null;
        // The completion callback runs after OnUpdateFinish, so a caller sees the layer in its
        // finished state.
        this.OnUpdateFinish();
        callback_complete?.Invoke();
    }
    /// <summary>
    /// Removes stale wall managers and creates missing ones the same way InitWallMngs does. Instead
    /// of calling InitWallMngsInit, it passes the wall Init calls to InitSingeWall so they are
    /// spread over frames.
    /// </summary>
    IEnumerator InitWallsIE(MonoBehaviour mono)
    {
        if (this.walls == null)
        {
            this.walls = new List<WallMng>();
        }
        this.InitWallMngsRemoveOld();
        this.InitWallMngsCreateNew();

        yield return InitSingeWall(0);
    }
    /// <summary>
    /// Calls Init on walls[index], waits one frame, then yields a nested coroutine for index+1,
    /// until the index passes the end of the list. Null entries are skipped without a frame wait.
    /// Example: walls [W0, null, W2] gives W0.Init, one frame, W2.Init, one frame, and then the
    /// chain ends. Each wall adds one level of nesting.
    /// </summary>
    IEnumerator InitSingeWall(int index)
    {
        if (walls.Count <= index) yield break;
        var one = walls[index];
        if (one != null)
        {
            one.Init();
            yield return null;
        }

        yield return InitSingeWall(++index);
    }
    /// <summary>
    /// Synchronous form of InitIE. It runs the same passes in the same order, all within this one
    /// call, and then calls OnUpdateFinish.
    /// </summary>
    public override void Init()
    {
        if (this.b_update_mng)
        {
            this.ClearChildMng();
        }

        this.InitWallMngs();
        this.InitRoomMngs();
        this.InitSingeWalls();
        this.InitZhuziMngs();
        this.InitYanDaoMngs();
        this.InitBaoGuanMngs();
        this.InitDiTaiMngs();
        this.InitHengLiangMngs();
        this.InitHalfWallMngs();
        this.OnUpdateFinish();
    }
    /// <summary>
    /// 初始化墙壁
    /// </summary>
    private void InitWallMngs()
    {
        // Here walls is allowed to be null and is recreated. The other kinds rely on SetData
        // having made their lists.
        if (this.walls == null)
        {
            this.walls = new List<WallMng>();
        }
        // The Init pass runs last and covers the whole list, so managers that were kept and
        // managers just created are both initialised.
        this.InitWallMngsRemoveOld();
        this.InitWallMngsCreateNew();
        this.InitWallMngsInit();
    }
    /// <summary>
    /// Drops every manager that CheckContainsAtInfo rejects. This covers managers whose data left
    /// info.walls, null slots, and managers with null info. Non-null ones are destroyed before they
    /// are removed.
    /// </summary>
    private void InitWallMngsRemoveOld()
    {
        //将willmng 移除，然后再都创建，统一初始化
        for (int i = 0; i < this.walls.Count; i++)
        {
            var wall = this.walls[i];
            if (!this.CheckContainsAtInfo(wall))
            {
                if (wall != null)
                {
                    wall.Destroy();
                }
                // Stepping i back makes the loop check the element that shifted into this slot.
                // For [A, B, C] with B stale, B is removed at i=1, i returns to 0, and the next
                // round checks C at i=1.
                this.walls.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// 创建新的wallmng
    /// </summary>
    private void InitWallMngsCreateNew()
    {
        // Walks info.walls in order and appends a manager for each entry that no manager holds
        // yet, so new managers follow the kept ones, in info order. If the same WallInfo appears
        // twice, the second check finds the manager made for the first and adds nothing.
        for (int i = 0; i < this.info.walls.Count; i++)
        {
            var wall_info = this.info.walls[i];
            if (wall_info != null)
            {
                if (!this.CheckContainsAtMng(wall_info))
                {
                    var wall_mng = this.CreateMng(wall_info);
                    this.walls.Add(wall_mng);
                }
            }
            else
            {
                // Null entries are removed from info.walls itself, so the data is changed here. i
                // steps back so the next entry is not skipped.
                this.info.walls.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Initialises every wall manager in list order and skips null slots.
    /// </summary>
    private void InitWallMngsInit()
    {
        for (int i = 0; i < this.walls.Count; i++)
        {
            var wall = this.walls[i];
            if (wall == null)
                continue;
            wall.Init();
        }
    }

    /// <summary>
    /// Rooms go through the same remove, create and init cycle as walls. Their managers come from
    /// CreateRoomMng rather than from a CreateMng overload.
    /// </summary>
    private void InitRoomMngs()
    {
        this.InitRoomMngsRemoveOld();
        this.InitRoomMngsCreateNew();
        this.InitRoomMngsInit();
    }
    /// <summary>
    /// Uses the same index-stepping removal as the walls. A manager that is null, has null info, or
    /// whose info has left info.rooms is destroyed if non-null and then dropped.
    /// </summary>
    private void InitRoomMngsRemoveOld()
    {
        //将willmng 移除，然后再都创建，统一初始化
        for (int i = 0; i < this.rooms.Count; i++)
        {
            var room = this.rooms[i];
            if (!this.CheckContainsAtInfo(room))
            {
                if (room != null)
                {
                    room.Destroy();
                }
                this.rooms.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// 创建新的roommng
    /// </summary>
    private void InitRoomMngsCreateNew()
    {
        // Null entries are deleted from info.rooms, and entries already held by a room manager are
        // skipped. A duplicate reference therefore still gets only one manager.
        for (int i = 0; i < this.info.rooms.Count; i++)
        {
            var room_info = this.info.rooms[i];
            if (room_info != null)
            {
                if (!this.CheckContainsAtMng(room_info))
                {
                    var room_mng = this.CreateRoomMng(room_info);
                    this.rooms.Add(room_mng);
                }
            }
            else
            {
                this.info.rooms.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Initialises each non-null room manager once the list matches info.rooms.
    /// </summary>
    private void InitRoomMngsInit()
    {
        for (int i = 0; i < this.rooms.Count; i++)
        {
            var room = this.rooms[i];
            if (room == null)
                continue;
            room.Init();
        }
    }
    /// <summary>
    /// 独立的墙
    /// </summary>
    void InitSingeWalls()
    {
        if (this.singe_walls == null)
        {
            this.singe_walls = new List<WallMng>();
        }
        else
        {
            this.singe_walls.Clear();
        }
        // Returns with the list left empty when info or its last_outs_Or_outsinge_wallinfos is
        // missing, so no wall is picked.
        if (this.info == null || this.info.last_outs_Or_outsinge_wallinfos == null) return;
        // Keeps the order of walls and picks each manager with non-null info that the collection
        // contains. This runs after the wall passes, so only current managers can be picked.
        for (int i = 0; i < walls.Count; i++)
        {
            var wall = this.walls[i];
            if (wall != null && wall.info != null)
            {
                if (this.info.last_outs_Or_outsinge_wallinfos.Contains(wall.info))
                {
                    this.singe_walls.Add(wall);
                }
            }
        }
    }
    /// <summary>
    /// Zhuzis follow the same remove, create and init cycle as walls. The kinds after it repeat the
    /// cycle with their own lists and CreateMng overloads.
    /// </summary>
    private void InitZhuziMngs()
    {
        this.InitZhuziMngsRemoveOld();
        this.InitZhuziMngsCreateNew();
        this.InitZhuziMngsInit();
    }
    /// <summary>
    /// Drops zhuzi managers that fail CheckContainsAtInfo, destroying the non-null ones. i steps
    /// back after each RemoveAt.
    /// </summary>
    private void InitZhuziMngsRemoveOld()
    {
        //将willmng 移除，然后再都创建，统一初始化
        for (int i = 0; i < this.zhuzis.Count; i++)
        {
            var zhuzi = this.zhuzis[i];
            if (!this.CheckContainsAtInfo(zhuzi))
            {
                if (zhuzi != null)
                {
                    zhuzi.Destroy();
                }
                this.zhuzis.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// 创建新的zhuzimng
    /// </summary>
    private void InitZhuziMngsCreateNew()
    {
        // Null zhuzi entries are deleted from info.zhuzis. Entries already held by a manager get
        // no second one.
        for (int i = 0; i < this.info.zhuzis.Count; i++)
        {
            var zhuzi_info = this.info.zhuzis[i];
            if (zhuzi_info != null)
            {
                if (!this.CheckContainsAtMng(zhuzi_info))
                {
                    var zhuzi_mng = this.CreateMng(zhuzi_info);
                    this.zhuzis.Add(zhuzi_mng);
                }
            }
            else
            {
                this.info.zhuzis.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// Initialises every non-null zhuzi manager after the list has been brought up to date.
    /// </summary>
    private void InitZhuziMngsInit()
    {
        for (int i = 0; i < this.zhuzis.Count; i++)
        {
            if (this.zhuzis[i] == null)
                continue;
            this.zhuzis[i].Init();
        }
    }
    /// <summary>
    /// Yandao managers go through the same three passes, in the same order.
    /// </summary>
    private void InitYanDaoMngs()
    {
        this.InitYanDaoMngsRemoveOld();
        this.InitYanDaoMngsCreateNew();
        this.InitYanDaoMngsInit();
    }
    /// <summary>
    /// Removes yandao managers whose data is no longer listed, along with null slots, and steps
    /// back after each removal.
    /// </summary>
    private void InitYanDaoMngsRemoveOld()
    {
        //将willmng 移除，然后再都创建，统一初始化
        for (int i = 0; i < this.yandaos.Count; i++)
        {
            var yandao = this.yandaos[i];
            if (!this.CheckContainsAtInfo(yandao))
            {
                if (yandao != null)
                {
                    yandao.Destroy();
                }
                this.yandaos.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// 创建新的yandaomng
    /// </summary>
    private void InitYanDaoMngsCreateNew()
    {
        // Creates managers for new yandao entries and deletes null entries from info.yandaos.
        for (int i = 0; i < this.info.yandaos.Count; i++)
        {
            var yandao_info = this.info.yandaos[i];
            if (yandao_info != null)
            {
                if (!this.CheckContainsAtMng(yandao_info))
                {
                    var yandao_mng = this.CreateMng(yandao_info);
                    this.yandaos.Add(yandao_mng);
                }
            }
            else
            {
                this.info.yandaos.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitYanDaoMngsInit()
    {
        for (int i = 0; i < this.yandaos.Count; i++)
        {
            if (this.yandaos[i] == null)
                continue;
            this.yandaos[i].Init();
        }
    }
    /// <summary>
    /// Baoguan managers go through the same three passes, in the same order.
    /// </summary>
    private void InitBaoGuanMngs()
    {
        this.InitBaoGuanMngsRemoveOld();
        this.InitBaoGuanMngsCreateNew();
        this.InitBaoGuanMngsInit();
    }
    /// <summary>
    /// Removes baoguan managers whose data is no longer listed, along with null slots, and steps
    /// back after each removal.
    /// </summary>
    private void InitBaoGuanMngsRemoveOld()
    {
        //将willmng 移除，然后再都创建，统一初始化
        for (int i = 0; i < this.baoguans.Count; i++)
        {
            var baoguan = this.baoguans[i];
            if (!this.CheckContainsAtInfo(baoguan))
            {
                if (baoguan != null)
                {
                    baoguan.Destroy();
                }
                this.baoguans.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// 创建新的baoguanmng
    /// </summary>
    private void InitBaoGuanMngsCreateNew()
    {
        // Creates managers for new baoguan entries and deletes null entries from info.baoguans.
        for (int i = 0; i < this.info.baoguans.Count; i++)
        {
            var baoguan_info = this.info.baoguans[i];
            if (baoguan_info != null)
            {
                if (!this.CheckContainsAtMng(baoguan_info))
                {
                    var baoguan_mng = this.CreateMng(baoguan_info);
                    this.baoguans.Add(baoguan_mng);
                }
            }
            else
            {
                this.info.baoguans.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitBaoGuanMngsInit()
    {
        for (int i = 0; i < this.baoguans.Count; i++)
        {
            if (this.baoguans[i] == null)
                continue;
            this.baoguans[i].Init();
        }
    }
    /// <summary>
    /// Ditai managers go through the same three passes, in the same order.
    /// </summary>
    private void InitDiTaiMngs()
    {
        this.InitDiTaiMngsRemoveOld();
        this.InitDiTaiMngsCreateNew();
        this.InitDiTaiMngsInit();
    }
    /// <summary>
    /// Removes ditai managers whose data is no longer listed, along with null slots, and steps back
    /// after each removal.
    /// </summary>
    private void InitDiTaiMngsRemoveOld()
    {
        //将willmng 移除，然后再都创建，统一初始化
        for (int i = 0; i < this.ditais.Count; i++)
        {
            var ditai = this.ditais[i];
            if (!this.CheckContainsAtInfo(ditai))
            {
                if (ditai != null)
                {
                    ditai.Destroy();
                }
                this.ditais.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// 创建新的ditaimng
    /// </summary>
    private void InitDiTaiMngsCreateNew()
    {
        // Creates managers for new ditai entries and deletes null entries from info.ditais.
        for (int i = 0; i < this.info.ditais.Count; i++)
        {
            var ditai_info = this.info.ditais[i];
            if (ditai_info != null)
            {
                if (!this.CheckContainsAtMng(ditai_info))
                {
                    var ditai_mng = this.CreateMng(ditai_info);
                    this.ditais.Add(ditai_mng);
                }
            }
            else
            {
                this.info.ditais.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitDiTaiMngsInit()
    {
        for (int i = 0; i < this.ditais.Count; i++)
        {
            if (this.ditais[i] == null)
                continue;
            this.ditais[i].Init();
        }
    }
    /// <summary>
    /// Hengliang managers go through the same three passes, in the same order.
    /// </summary>
    private void InitHengLiangMngs()
    {
        this.InitHengLiangMngsRemoveOld();
        this.InitHengLiangMngsCreateNew();
        this.InitHengLiangMngsInit();
    }
    /// <summary>
    /// Removes hengliang managers whose data is no longer listed, along with null slots, and steps
    /// back after each removal.
    /// </summary>
    private void InitHengLiangMngsRemoveOld()
    {
        //将willmng 移除，然后再都创建，统一初始化
        for (int i = 0; i < this.hengliangs.Count; i++)
        {
            var hengliang = this.hengliangs[i];
            if (!this.CheckContainsAtInfo(hengliang))
            {
                if (hengliang != null)
                {
                    hengliang.Destroy();
                }
                this.hengliangs.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// 创建新的hengliangmng
    /// </summary>
    private void InitHengLiangMngsCreateNew()
    {
        // Creates managers for new hengliang entries and deletes null entries from
        // info.hengliangs.
        for (int i = 0; i < this.info.hengliangs.Count; i++)
        {
            var hengliang_info = this.info.hengliangs[i];
            if (hengliang_info != null)
            {
                if (!this.CheckContainsAtMng(hengliang_info))
                {
                    var hengliang_mng = this.CreateMng(hengliang_info);
                    this.hengliangs.Add(hengliang_mng);
                }
            }
            else
            {
                this.info.hengliangs.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitHengLiangMngsInit()
    {
        for (int i = 0; i < this.hengliangs.Count; i++)
        {
            if (this.hengliangs[i] == null)
                continue;
            this.hengliangs[i].Init();
        }
    }
    /// <summary>
    /// Halfwall managers form the last cycle before OnUpdateFinish.
    /// </summary>
    private void InitHalfWallMngs()
    {
        this.InitHalfWallMngsRemoveOld();
        this.InitHalfWallMngsCreateNew();
        this.InitHalfWallMngsInit();
    }
    /// <summary>
    /// Removes halfwall managers whose data is no longer listed, along with null slots, and steps
    /// back after each removal.
    /// </summary>
    private void InitHalfWallMngsRemoveOld()
    {
        //将willmng 移除，然后再都创建，统一初始化
        for (int i = 0; i < this.halfwalls.Count; i++)
        {
            var halfwall = this.halfwalls[i];
            if (!this.CheckContainsAtInfo(halfwall))
            {
                if (halfwall != null)
                {
                    halfwall.Destroy();
                }
                this.halfwalls.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// 创建新的halfwallmng
    /// </summary>
    private void InitHalfWallMngsCreateNew()
    {
        // Creates managers for new halfwall entries and deletes null entries from info.halfwalls.
        for (int i = 0; i < this.info.halfwalls.Count; i++)
        {
            var halfwall_info = this.info.halfwalls[i];
            if (halfwall_info != null)
            {
                if (!this.CheckContainsAtMng(halfwall_info))
                {
                    var halfwall_mng = this.CreateMng(halfwall_info);
                    this.halfwalls.Add(halfwall_mng);
                }
            }
            else
            {
                this.info.halfwalls.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitHalfWallMngsInit()
    {
        for (int i = 0; i < this.halfwalls.Count; i++)
        {
            if (this.halfwalls[i] == null)
                continue;
            this.halfwalls[i].Init();
        }
    }
    /// <summary>
    /// When this component is destroyed, every typed manager is destroyed and its list emptied.
    /// This is the same teardown that ClearChildMng uses.
    /// </summary>
    protected override void OnDestroyDo()
    {
        this.DestroyObjs();
    }

    /// <summary>
    /// Returns info.data, or null when no info is set.
    /// </summary>
    public override object GetDataPrt()
    {
        if (this.info == null) return null;
        return this.info.data;
    }
    /// <summary>
    /// Start height is read straight from info, and is 0 when info is missing.
    /// </summary>
    public override int GetLayerStartHigh()
    {
        if (this.info == null) return 0;
        return this.info.start_height;
    }
    /// <summary>
    /// Height is read from info.data. If either info or info.data is null, the result is 0 rather
    /// than an exception.
    /// </summary>
    public override int GetLayerHigh()
    {
        if (this.info == null) return 0;
        if (this.info.data == null) return 0;
        return this.info.data.height;
    }
    #region 创建
    /// <summary>
    /// Each CreateMng overload makes a new GameObject through CreateGameObject, adds the matching
    /// manager component and calls SetData with this layer as the owner. A null item returns null
    /// before any object is made; the Init passes never pass null because they filter nulls out
    /// first. The caller has to add the result to the right list and call Init on it.
    /// </summary>
    private WallMng CreateMng(WallInfo item)
    {
        if (item == null) return null;
        var obj = this.CreateGameObject();
        var mng = obj.AddComponent<WallMng>();
        mng.SetData(item, this);
        return mng;
    }
    /// <summary>
    /// Works like the CreateMng overloads but for rooms. It has its own name, where the other kinds
    /// share the CreateMng overload name.
    /// </summary>
    private RoomMng CreateRoomMng(RoomInfo item)
    {
        if (item == null) return null;
        var obj = this.CreateGameObject();
        var mng = obj.AddComponent<RoomMng>();
        mng.SetData(item, this);
        return mng;
    }
    private ZhuziMng CreateMng(ZhuziInfo item)
    {
        if (item == null) return null;
        var obj = this.CreateGameObject();
        var mng = obj.AddComponent<ZhuziMng>();
        mng.SetData(item, this);
        return mng;
    }
    private YanDaoMng CreateMng(YanDaoInfo item)
    {
        if (item == null) return null;
        var obj = this.CreateGameObject();
        var mng = obj.AddComponent<YanDaoMng>();
        mng.SetData(item, this);
        return mng;
    }
    private BaoGuanMng CreateMng(BaoGuanInfo item)
    {
        if (item == null) return null;
        var obj = this.CreateGameObject();
        var mng = obj.AddComponent<BaoGuanMng>();
        mng.SetData(item, this);
        return mng;
    }
    private DiTaiMng CreateMng(DiTaiInfo item)
    {
        if (item == null) return null;
        var obj = this.CreateGameObject();
        var mng = obj.AddComponent<DiTaiMng>();
        mng.SetData(item, this);
        return mng;
    }
    private HengLiangMng CreateMng(HengLiangInfo item)
    {
        if (item == null) return null;
        var obj = this.CreateGameObject();
        var mng = obj.AddComponent<HengLiangMng>();
        mng.SetData(item, this);
        return mng;
    }
    private HalfWallMng CreateMng(HalfWallInfo item)
    {
        if (item == null) return null;
        var obj = this.CreateGameObject();
        var mng = obj.AddComponent<HalfWallMng>();
        mng.SetData(item, this);
        return mng;
    }
    #endregion
    #region 是否有数据
    /// <summary>
    /// A layer with no info counts as empty; otherwise info decides.
    /// </summary>
    public bool CheckIsEmpty()
    {
        if (info == null)
            return true;
        return info.CheckIsEmpty();
    }
    #endregion
    #region 检测是否包含元素
    /// <summary>
    /// 检测是否包含这个墙体
    /// </summary>
    public bool CheckContainsAtMng(WallInfo winfo)
    {
        if (winfo == null) return false;
        for (int i = 0; i < this.walls.Count; i++)
        {
            var one = this.walls[i];
            if (one == null)
                continue;
            if (one.info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The reverse check. It returns true only when info, info.walls, arg2 and arg2.info are all
    /// non-null and info.walls contains arg2.info. Any false result makes the remove pass drop the
    /// manager.
    /// </summary>
    public bool CheckContainsAtInfo(WallMng arg2)
    {
        if (info == null)
            return false;
        if (arg2 == null)
            return false;
        if (arg2.info == null)
            return false;
        if (info.walls == null)
            return false;
        return info.walls.Contains(arg2.info);
    }
    /// <summary>
    /// 检测是否包含这个房间
    /// </summary>
    public bool CheckContainsAtMng(RoomInfo winfo)
    {
        if (winfo == null) return false;
        for (int i = 0; i < this.rooms.Count; i++)
        {
            var one = this.rooms[i];
            if (one == null)
                continue;
            if (one.info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True only when every link from info to arg2.info is non-null and info.rooms contains it.
    /// Anything else gets the room manager removed.
    /// </summary>
    public bool CheckContainsAtInfo(RoomMng arg2)
    {
        if (info == null)
            return false;
        if (arg2 == null)
            return false;
        if (arg2.info == null)
            return false;
        if (info.rooms == null)
            return false;
        return info.rooms.Contains(arg2.info);
    }
    /// <summary>
    /// 检测是否包含这个柱子
    /// </summary>
    public bool CheckContainsAtMng(ZhuziInfo winfo)
    {
        if (winfo == null) return false;
        for (int i = 0; i < this.zhuzis.Count; i++)
        {
            var one = this.zhuzis[i];
            if (one == null)
                continue;
            if (one.info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Zhuzi reverse check. Any null along the way returns false, which marks the manager as stale.
    /// </summary>
    public bool CheckContainsAtInfo(ZhuziMng arg2)
    {
        if (info == null)
            return false;
        if (arg2 == null)
            return false;
        if (arg2.info == null)
            return false;
        if (info.zhuzis == null)
            return false;
        return info.zhuzis.Contains(arg2.info);
    }
    /// <summary>
    /// 检测是否包含这个烟道
    /// </summary>
    public bool CheckContainsAtMng(YanDaoInfo winfo)
    {
        if (winfo == null) return false;
        for (int i = 0; i < this.yandaos.Count; i++)
        {
            var one = this.yandaos[i];
            if (one == null)
                continue;
            if (one.info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Yandao reverse check. A false result from any null or missing entry marks the manager as
    /// stale.
    /// </summary>
    public bool CheckContainsAtInfo(YanDaoMng arg2)
    {
        if (info == null)
            return false;
        if (arg2 == null)
            return false;
        if (arg2.info == null)
            return false;
        if (info.yandaos == null)
            return false;
        return info.yandaos.Contains(arg2.info);
    }
    /// <summary>
    /// 检测是否包含这个包管
    /// </summary>
    public bool CheckContainsAtMng(BaoGuanInfo winfo)
    {
        if (winfo == null) return false;
        for (int i = 0; i < this.baoguans.Count; i++)
        {
            var one = this.baoguans[i];
            if (one == null)
                continue;
            if (one.info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Baoguan reverse check, with the same null rules as the others.
    /// </summary>
    public bool CheckContainsAtInfo(BaoGuanMng arg2)
    {
        if (info == null)
            return false;
        if (arg2 == null)
            return false;
        if (arg2.info == null)
            return false;
        if (info.baoguans == null)
            return false;
        return info.baoguans.Contains(arg2.info);
    }
    /// <summary>
    /// 检测是否包含这个地台
    /// </summary>
    public bool CheckContainsAtMng(DiTaiInfo winfo)
    {
        if (winfo == null) return false;
        for (int i = 0; i < this.ditais.Count; i++)
        {
            var one = this.ditais[i];
            if (one == null)
                continue;
            if (one.info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Ditai reverse check, with the same null rules as the others.
    /// </summary>
    public bool CheckContainsAtInfo(DiTaiMng arg2)
    {
        if (info == null)
            return false;
        if (arg2 == null)
            return false;
        if (arg2.info == null)
            return false;
        if (info.ditais == null)
            return false;
        return info.ditais.Contains(arg2.info);
    }
    /// <summary>
    /// 检测是否包含这个横梁
    /// </summary>
    public bool CheckContainsAtMng(HengLiangInfo winfo)
    {
        if (winfo == null) return false;
        for (int i = 0; i < this.hengliangs.Count; i++)
        {
            var one = this.hengliangs[i];
            if (one == null)
                continue;
            if (one.info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Hengliang reverse check, with the same null rules as the others.
    /// </summary>
    public bool CheckContainsAtInfo(HengLiangMng arg2)
    {
        if (info == null)
            return false;
        if (arg2 == null)
            return false;
        if (arg2.info == null)
            return false;
        if (info.hengliangs == null)
            return false;
        return info.hengliangs.Contains(arg2.info);
    }
    /// <summary>
    /// 检测是否包含这个矮墙
    /// </summary>
    public bool CheckContainsAtMng(HalfWallInfo winfo)
    {
        if (winfo == null) return false;
        for (int i = 0; i < this.halfwalls.Count; i++)
        {
            var one = this.halfwalls[i];
            if (one == null)
                continue;
            if (one.info == winfo)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Halfwall reverse check, with the same null rules as the others.
    /// </summary>
    public bool CheckContainsAtInfo(HalfWallMng arg2)
    {
        if (info == null)
            return false;
        if (arg2 == null)
            return false;
        if (arg2.info == null)
            return false;
        if (info.halfwalls == null)
            return false;
        return info.halfwalls.Contains(arg2.info);
    }
    #endregion
    #region 销毁
    /// <summary>
    /// Destroys every non-null manager in the eight typed lists and clears each list. singe_walls
    /// is left as it is until InitSingeWalls refills it. The lists are indexed without null checks,
    /// so this depends on SetData having created them.
    /// </summary>
    void DestroyObjs()
    {
        for (int i = 0; i < this.walls.Count; i++)
        {
            if (this.walls[i] != null)
            {
                this.walls[i].Destroy();
            }
        }
        this.walls.Clear();
        for (int i = 0; i < this.rooms.Count; i++)
        {
            if (this.rooms[i] != null)
            {
                this.rooms[i].Destroy();
            }
        }
        this.rooms.Clear();

        for (int i = 0; i < this.zhuzis.Count; i++)
        {
            if (this.zhuzis[i] != null)
            {
                this.zhuzis[i].Destroy();
            }
        }
        this.zhuzis.Clear();

        for (int i = 0; i < this.yandaos.Count; i++)
        {
            if (this.yandaos[i] != null)
            {
                this.yandaos[i].Destroy();
            }
        }
        this.yandaos.Clear();

        for (int i = 0; i < this.baoguans.Count; i++)
        {
            if (this.baoguans[i] != null)
            {
                this.baoguans[i].Destroy();
            }
        }
        this.baoguans.Clear();

        for (int i = 0; i < this.ditais.Count; i++)
        {
            if (this.ditais[i] != null)
            {
                this.ditais[i].Destroy();
            }
        }
        this.ditais.Clear();

        for (int i = 0; i < this.hengliangs.Count; i++)
        {
            if (this.hengliangs[i] != null)
            {
                this.hengliangs[i].Destroy();
            }
        }
        this.hengliangs.Clear();
        for (int i = 0; i < this.halfwalls.Count; i++)
        {
            if (this.halfwalls[i] != null)
            {
                this.halfwalls[i].Destroy();
            }
        }
        this.halfwalls.Clear();
    }
    #endregion
    #region 查找设计对象的mng
    /// <summary>
    /// Returns the first room manager whose info == r. It returns null for a null argument, a null
    /// list, or no match.
    /// </summary>
    public RoomMng FindRoomMng(RoomInfo r)
    {
        if (this.rooms == null)
            return null;
        if (r == null)
            return null;
        for (int i = 0; i < this.rooms.Count; i++)
        {
            if (this.rooms[i] == null)
                continue;
            if (this.rooms[i].info == r)
                return this.rooms[i];
        }
        return null;
    }
    /// <summary>
    /// Returns the first wall manager whose info == wall, with the same null rules as FindRoomMng.
    /// </summary>
    public WallMng FindWallMng(WallInfo wall)
    {
        if (this.walls == null)
            return null;
        if (wall == null)
            return null;
        for (int i = 0; i < this.walls.Count; i++)
        {
            if (this.walls[i] == null)
                continue;
            if (this.walls[i].info == wall)
                return this.walls[i];
        }
        return null;
    }
    #endregion
    #region 智能家具
    #region 查找
    /// <summary>
    /// Each Find overload returns the first manager whose info == target. It returns null when the
    /// target or the list is null, or when nothing matches. AddNew uses these lookups to reuse an
    /// existing manager.
    /// </summary>
    public ZhuziMng Find(ZhuziInfo target)
    {
        if (target == null)
            return null;
        if (this.zhuzis == null)
            return null;
        for (int i = 0; i < this.zhuzis.Count; i++)
        {
            if (this.zhuzis[i] == null)
                continue;
            if (this.zhuzis[i].info == target)
                return this.zhuzis[i];
        }
        return null;
    }
    public YanDaoMng Find(YanDaoInfo target)
    {
        if (target == null)
            return null;
        if (this.yandaos == null)
            return null;
        for (int i = 0; i < this.yandaos.Count; i++)
        {
            if (this.yandaos[i] == null)
                continue;
            if (this.yandaos[i].info == target)
                return this.yandaos[i];
        }
        return null;
    }
    public BaoGuanMng Find(BaoGuanInfo target)
    {
        if (target == null)
            return null;
        if (this.baoguans == null)
            return null;
        for (int i = 0; i < this.baoguans.Count; i++)
        {
            if (this.baoguans[i] == null)
                continue;
            if (this.baoguans[i].info == target)
                return this.baoguans[i];
        }
        return null;
    }
    public DiTaiMng Find(DiTaiInfo target)
    {
        if (target == null)
            return null;
        if (this.ditais == null)
            return null;
        for (int i = 0; i < this.ditais.Count; i++)
        {
            if (this.ditais[i] == null)
                continue;
            if (this.ditais[i].info == target)
                return this.ditais[i];
        }
        return null;
    }
    public HengLiangMng Find(HengLiangInfo target)
    {
        if (target == null)
            return null;
        if (this.hengliangs == null)
            return null;
        for (int i = 0; i < this.hengliangs.Count; i++)
        {
            if (this.hengliangs[i] == null)
                continue;
            if (this.hengliangs[i].info == target)
                return this.hengliangs[i];
        }
        return null;
    }
    public HalfWallMng Find(HalfWallInfo target)
    {
        if (target == null)
            return null;
        if (this.halfwalls == null)
            return null;
        for (int i = 0; i < this.halfwalls.Count; i++)
        {
            if (this.halfwalls[i] == null)
                continue;
            if (this.halfwalls[i].info == target)
                return this.halfwalls[i];
        }
        return null;
    }
    #endregion
    #region 复制
    /// <summary>
    /// Places a copy of zz on this layer, shifted by dpos. dpos.x becomes the x offset, dpos.y
    /// becomes the z offset, and the y offset stays 0, each rounded to an int. Example: dpos (12.6,
    /// -3.4) moves the copy by (13, 0, -3). The copy is added to info, given its own manager,
    /// appended and initialised at once, so no full Init is needed.
    /// </summary>
    public ZhuziMng Copy(CZhuZi zz, Vector2 dpos)
    {
        if (this.info == null)
            return null;
        if (zz == null)
            return null;
        int mx = Mathf.RoundToInt(dpos.x);
        int my = 0;
        int mz = Mathf.RoundToInt(dpos.y);
        // Move is applied to the value returned by CopyData, not to zz itself.
        CZhuZi copy_data = Tool.Copy.CopyData(zz);
        copy_data.Move(mx, my, mz);
        // There is no Find step here, unlike AddNew, so every call adds a new element.
        ZhuziInfo cit = this.info.AddNew(copy_data);
        ZhuziMng ci = this.CreateMng(cit);
        if (this.zhuzis == null)
        {
            this.zhuzis = new List<ZhuziMng>();
        }
        this.zhuzis.Add(ci);
        ci.Init();
        return ci;
    }
    /// <summary>
    /// Same steps as the zhuzi Copy, applied to yandaos: rounded x/z offset, add to info, new
    /// manager, immediate Init.
    /// </summary>
    public YanDaoMng Copy(CYanDao zz, Vector2 dpos)
    {
        if (this.info == null)
            return null;
        if (zz == null)
            return null;
        int mx = Mathf.RoundToInt(dpos.x);
        int my = 0;
        int mz = Mathf.RoundToInt(dpos.y);
        CYanDao copy_data = Tool.Copy.CopyData(zz);
        copy_data.Move(mx, my, mz);
        YanDaoInfo cit = this.info.AddNew(copy_data);
        YanDaoMng ci = this.CreateMng(cit);
        if (this.yandaos == null)
        {
            this.yandaos = new List<YanDaoMng>();
        }
        this.yandaos.Add(ci);
        ci.Init();
        return ci;
    }
    /// <summary>
    /// Same steps as the zhuzi Copy, applied to baoguans.
    /// </summary>
    public BaoGuanMng Copy(CBaoGuan zz, Vector2 dpos)
    {
        if (this.info == null)
            return null;
        if (zz == null)
            return null;
        int mx = Mathf.RoundToInt(dpos.x);
        int my = 0;
        int mz = Mathf.RoundToInt(dpos.y);
        CBaoGuan copy_data = Tool.Copy.CopyData(zz);
        copy_data.Move(mx, my, mz);
        BaoGuanInfo cit = this.info.AddNew(copy_data);
        BaoGuanMng ci = this.CreateMng(cit);
        if (this.baoguans == null)
        {
            this.baoguans = new List<BaoGuanMng>();
        }
        this.baoguans.Add(ci);
        ci.Init();
        return ci;
    }
    /// <summary>
    /// Same steps as the zhuzi Copy, applied to ditais.
    /// </summary>
    public DiTaiMng Copy(CDiTai zz, Vector2 dpos)
    {
        if (this.info == null)
            return null;
        if (zz == null)
            return null;
        int mx = Mathf.RoundToInt(dpos.x);
        int my = 0;
        int mz = Mathf.RoundToInt(dpos.y);
        CDiTai copy_data = Tool.Copy.CopyData(zz);
        copy_data.Move(mx, my, mz);
        DiTaiInfo cit = this.info.AddNew(copy_data);
        DiTaiMng ci = this.CreateMng(cit);
        if (this.ditais == null)
        {
            this.ditais = new List<DiTaiMng>();
        }
        this.ditais.Add(ci);
        ci.Init();
        return ci;
    }
    /// <summary>
    /// Same steps as the zhuzi Copy, applied to hengliangs.
    /// </summary>
    public HengLiangMng Copy(CHengLiang zz, Vector2 dpos)
    {
        if (this.info == null)
            return null;
        if (zz == null)
            return null;
        int mx = Mathf.RoundToInt(dpos.x);
        int my = 0;
        int mz = Mathf.RoundToInt(dpos.y);
        CHengLiang copy_data = Tool.Copy.CopyData(zz);
        copy_data.Move(mx, my, mz);
        HengLiangInfo cit = this.info.AddNew(copy_data);
        HengLiangMng ci = this.CreateMng(cit);
        if (this.hengliangs == null)
        {
            this.hengliangs = new List<HengLiangMng>();
        }
        this.hengliangs.Add(ci);
        ci.Init();
        return ci;
    }
    /// <summary>
    /// Same steps as the zhuzi Copy, applied to halfwalls.
    /// </summary>
    public HalfWallMng Copy(CHalfWall zz, Vector2 dpos)
    {
        if (this.info == null)
            return null;
        if (zz == null)
            return null;
        int mx = Mathf.RoundToInt(dpos.x);
        int my = 0;
        int mz = Mathf.RoundToInt(dpos.y);
        CHalfWall copy_data = Tool.Copy.CopyData(zz);
        copy_data.Move(mx, my, mz);
        HalfWallInfo cit = this.info.AddNew(copy_data);
        HalfWallMng ci = this.CreateMng(cit);
        if (this.halfwalls == null)
        {
            this.halfwalls = new List<HalfWallMng>();
        }
        this.halfwalls.Add(ci);
        ci.Init();
        return ci;
    }
    #endregion
    #region 新添加
    /// <summary>
    /// Reuses info's entry for zz when info.Find returns one, and adds zz otherwise. It then
    /// returns the existing manager for that entry if there is one. A manager is created, appended
    /// and initialised only when none exists, so calling twice with the same zz returns the same
    /// manager.
    /// </summary>
    public ZhuziMng AddNew(CZhuZi zz)
    {
        if (this.info == null)
            return null;
        ZhuziInfo zz_info = this.info.Find(zz);
        if (zz_info == null)
        {
            zz_info = this.info.AddNew(zz);
        }
        var zm = this.Find(zz_info);
        if (zm != null)
        {
            return zm;
        }
        zm = this.CreateMng(zz_info);
        if (this.zhuzis == null)
        {
            this.zhuzis = new List<ZhuziMng>();
        }
        this.zhuzis.Add(zm);
        zm.Init();
        return zm;
    }
    /// <summary>
    /// Yandao version of the find-or-add. An existing manager is returned unchanged and is not
    /// initialised again.
    /// </summary>
    public YanDaoMng AddNew(CYanDao zz)
    {
        if (this.info == null)
            return null;
        YanDaoInfo zz_info = this.info.Find(zz);
        if (zz_info == null)
        {
            zz_info = this.info.AddNew(zz);
        }
        var zm = this.Find(zz_info);
        if (zm != null)
        {
            return zm;
        }
        zm = this.CreateMng(zz_info);
        if (this.yandaos == null)
        {
            this.yandaos = new List<YanDaoMng>();
        }
        this.yandaos.Add(zm);
        zm.Init();
        return zm;
    }
    /// <summary>
    /// Baoguan version of the find-or-add. Init runs only on a manager that was just created.
    /// </summary>
    public BaoGuanMng AddNew(CBaoGuan zz)
    {
        if (this.info == null)
            return null;
        BaoGuanInfo zz_info = this.info.Find(zz);
        if (zz_info == null)
        {
            zz_info = this.info.AddNew(zz);
        }
        var zm = this.Find(zz_info);
        if (zm != null)
        {
            return zm;
        }
        zm = this.CreateMng(zz_info);
        if (this.baoguans == null)
        {
            this.baoguans = new List<BaoGuanMng>();
        }
        this.baoguans.Add(zm);
        zm.Init();
        return zm;
    }
    /// <summary>
    /// Ditai version of the find-or-add, with the same return rules.
    /// </summary>
    public DiTaiMng AddNew(CDiTai zz)
    {
        if (this.info == null)
            return null;
        DiTaiInfo zz_info = this.info.Find(zz);
        if (zz_info == null)
        {
            zz_info = this.info.AddNew(zz);
        }
        var zm = this.Find(zz_info);
        if (zm != null)
        {
            return zm;
        }
        zm = this.CreateMng(zz_info);
        if (this.ditais == null)
        {
            this.ditais = new List<DiTaiMng>();
        }
        this.ditais.Add(zm);
        zm.Init();
        return zm;
    }
    /// <summary>
    /// Hengliang version of the find-or-add, with the same return rules.
    /// </summary>
    public HengLiangMng AddNew(CHengLiang zz)
    {
        if (this.info == null)
            return null;
        HengLiangInfo zz_info = this.info.Find(zz);
        if (zz_info == null)
        {
            zz_info = this.info.AddNew(zz);
        }
        var zm = this.Find(zz_info);
        if (zm != null)
        {
            return zm;
        }
        zm = this.CreateMng(zz_info);
        if (this.hengliangs == null)
        {
            this.hengliangs = new List<HengLiangMng>();
        }
        this.hengliangs.Add(zm);
        zm.Init();
        return zm;
    }
    /// <summary>
    /// Halfwall version of the find-or-add, with the same return rules.
    /// </summary>
    public HalfWallMng AddNew(CHalfWall zz)
    {
        if (this.info == null)
            return null;
        HalfWallInfo zz_info = this.info.Find(zz);
        if (zz_info == null)
        {
            zz_info = this.info.AddNew(zz);
        }
        var zm = this.Find(zz_info);
        if (zm != null)
        {
            return zm;
        }
        zm = this.CreateMng(zz_info);
        if (this.halfwalls == null)
        {
            this.halfwalls = new List<HalfWallMng>();
        }
        this.halfwalls.Add(zm);
        zm.Init();
        return zm;
    }
    #endregion
    #region 删除
    /// <summary>
    /// Removes target from zhuzis when it is present and destroys it either way. The matching entry
    /// in info is not changed here. target must be non-null because Destroy is called on it
    /// unconditionally.
    /// </summary>
    public void Delete(ZhuziMng target)
    {
        if (this.zhuzis != null && this.zhuzis.Contains(target))
        {
            this.zhuzis.Remove(target);
        }
        target.Destroy();
    }
    /// <summary>
    /// Yandao delete. It touches only the manager list, not info.yandaos.
    /// </summary>
    public void Delete(YanDaoMng target)
    {
        if (this.yandaos != null && this.yandaos.Contains(target))
        {
            this.yandaos.Remove(target);
        }
        target.Destroy();
    }
    /// <summary>
    /// Baoguan delete. It touches only the manager list, not info.baoguans.
    /// </summary>
    public void Delete(BaoGuanMng target)
    {
        if (this.baoguans != null && this.baoguans.Contains(target))
        {
            this.baoguans.Remove(target);
        }
        target.Destroy();
    }
    /// <summary>
    /// Ditai delete. It touches only the manager list, not info.ditais.
    /// </summary>
    public void Delete(DiTaiMng target)
    {
        if (this.ditais != null && this.ditais.Contains(target))
        {
            this.ditais.Remove(target);
        }
        target.Destroy();
    }
    /// <summary>
    /// Hengliang delete. It touches only the manager list, not info.hengliangs.
    /// </summary>
    public void Delete(HengLiangMng target)
    {
        if (this.hengliangs != null && this.hengliangs.Contains(target))
        {
            this.hengliangs.Remove(target);
        }
        target.Destroy();
    }
    /// <summary>
    /// Halfwall delete. It touches only the manager list, not info.halfwalls.
    /// </summary>
    public void Delete(HalfWallMng target)
    {
        if (this.halfwalls != null && this.halfwalls.Contains(target))
        {
            this.halfwalls.Remove(target);
        }
        target.Destroy();
    }
    #endregion
    #endregion

    /// <summary>
    /// 设置门窗碰撞盒子
    /// </summary>
    public void SetDoorWindowColliderLayer(int layer)
    {
        // Finds every DoorWindowDefualtMng under this object and passes each door's model
        // GameObject to SceneInterfaceFunHelper.SetColliderLayer with the given layer.
        // GetComponentsInChildren without an argument leaves out inactive objects, so those keep
        // their previous layer. Doors without a model are skipped.
        var doors = this.GetComponentsInChildren<DoorWindowDefualtMng>();
        DoorWindowDefualtMng a;
        for (int i = 0; i < doors.Length; i++)
        {
            a = doors[i];
            if (a == null)
                continue;
            if (a.model == null)
                continue;
            SceneInterfaceFunHelper.SetColliderLayer(a.model.gameObject, layer, false);
        }
        // Each window has four fields, start_model, end_model, man_model and repair_model, and
        // each is passed separately with the same layer.
        var windows = this.GetComponentsInChildren<WindowPCMng>();
        WindowPCMng b;
        for (int i = 0; i < windows.Length; i++)
        {
            b = windows[i];
            if (b == null)
                continue;
            SceneInterfaceFunHelper.SetColliderLayer(b.start_model, layer, false);
            SceneInterfaceFunHelper.SetColliderLayer(b.end_model, layer, false);
            SceneInterfaceFunHelper.SetColliderLayer(b.man_model, layer, false);
            SceneInterfaceFunHelper.SetColliderLayer(b.repair_model, layer, false);
        }
    }
    #region 设计的控制
    /// <summary>
    /// 清空墙垛数据
    /// </summary>
    public void CtrlClearHouse()
    {
        // Each Ctrl method in this region changes only info and then calls NotiUpdateTrue. With no
        // info it returns without doing anything. No manager is rebuilt inside these methods.
        if (info == null)
            return;
        info.DeleteAllCenterLineData();
        this.NotiUpdateTrue();
    }
    /// <summary>
    /// 旋转整个户型
    /// </summary>
    public void CtrlRotateHouse()
    {
        if (info == null)
            return;
        // The rotation is carried out by info. Managers keep their state until a later rebuild
        // reads the changed data.
        info.CtrlRotateHouse();
        this.NotiUpdateTrue();
    }
    /// <summary>
    /// 镜像户型
    /// </summary>
    public void CtrlMirrorHouse()
    {
        if (info == null)
            return;
        // Mirroring is done by info, followed by the same update notice.
        info.CtrlMirrorHouse();
        NotiUpdateTrue();
    }
    /// <summary>
    /// 翻转户型
    /// </summary>
    public void CtrlFanZhuanHouse()
    {
        if (info == null)
            return;
        // Flipping is done by info, followed by the same update notice.
        info.CtrlFanZhuanHouse();
        NotiUpdateTrue();
    }
    #endregion

    #region 报价
    /// <summary>
    /// Builds a quote Decoration from the rooms, hengliangs, zhuzis and baoguans managers, in that
    /// order; yandaos, ditais and halfwalls add nothing here. A Decoration list is created whenever
    /// its source list is non-null, even if that list is empty, and a null source leaves it unset.
    /// Null managers and null results are skipped.
    /// </summary>
    public Decoration GetBaoJiaInfo()
    {
        Decoration de = new Decoration();

        // The same pmks list is passed to every GetBaoJiaInfo call in turn, so each later call
        // sees the list as the earlier ones left it. Reordering the four blocks changes what each
        // call receives.
        List<PlaneMeshKit> pmks = new List<PlaneMeshKit>();//一层hs所有面分块，共享

        if (this.rooms != null)
        {
            de.Rooms = new List<Room>();
            for (int i = 0; i < this.rooms.Count; i++)
            {
                if (this.rooms[i] != null)
                {
                    var a = this.rooms[i].GetBaoJiaInfo(pmks);
                    if (a != null)
                    {
                        de.Rooms.Add(a);
                    }
                }
            }
        }
        if (this.hengliangs != null)
        {
            de.Beam = new List<Item>();
            for (int i = 0; i < this.hengliangs.Count; i++)
            {
                if (this.hengliangs[i] != null)
                {
                    var a = this.hengliangs[i].GetBaoJiaInfo(pmks);
                    if (a != null)
                    {
                        de.Beam.Add(a);
                    }
                }
            }
        }
        if (this.zhuzis != null)
        {
            de.Column = new List<Item>();
            for (int i = 0; i < this.zhuzis.Count; i++)
            {
                if (this.zhuzis[i] != null)
                {
                    var a = this.zhuzis[i].GetBaoJiaInfo(pmks);
                    if (a != null)
                    {
                        de.Column.Add(a);
                    }
                }
            }
        }
        if (this.baoguans != null)
        {
            de.Pipeline = new List<Item>();
            for (int i = 0; i < this.baoguans.Count; i++)
            {
                if (this.baoguans[i] != null)
                {
                    var a = this.baoguans[i].GetBaoJiaInfo(pmks);
                    if (a != null)
                    {
                        de.Pipeline.Add(a);
                    }
                }
            }
        }
        return de;
    }
    #endregion
}
