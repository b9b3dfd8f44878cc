/*
 * Holds the derived model of one wall, built from a stored center-line record. From the record's
 * two thickness values it builds left and right offset lines, six side faces, a footprint polygon
 * with its triangulation, top and bottom caps, and info objects for the record's doors, windows
 * and AC units. The public Init and Create methods are separate steps that read each other's
 * results: InitLines needs the thickness fixed by InitCheckData, the per-face passes need the
 * faces from CreatePlaneInfo, and the caps use the polygon from InitTopDownPol. Rotate and mirror
 * edits write the changed line back into the record and re-flag the wall through NotiInitTrue.
 */
using Data.Common;
using Data.House.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 墙的信息
/// </summary>
public class WallInfo : HouseInfoBase
{
    /// <summary>
    /// Stored center-line record this wall is built from. Thickness, line geometry and the
    /// door/window and AC-unit lists are read from it, and rotate and mirror edits write back into
    /// it.
    /// </summary>
    public CCenterLine data
    {
        get;
        private set;
    }

    /// <summary>
    /// Owning layer. It supplies the sibling walls for the connection lookups, the rooms for
    /// FindRelateRooms, and the start height and layer height used for the caps.
    /// </summary>
    public LayerInfo parent
    {
        get;
        private set;
    }

    /// <summary>
    /// Face built from the record that DAL.Find.FindSWall returns for the up side. ClearChildsInfo
    /// nulls it and CreateUpInfo rebuilds it; the other five faces follow the same pattern.
    /// </summary>
    public WallPlaneInfo upinfo
    {
        get;
        private set;
    }

    public WallPlaneInfo downinfo
    {
        get;
        private set;
    }

    /// <summary>
    /// 左上方向
    /// </summary>
    public WallPlaneInfo leftupinfo
    {
        get;
        private set;
    }

    /// <summary>
    /// 左下方向
    /// </summary>
    public WallPlaneInfo leftdowninfo
    {
        get;
        private set;
    }

    /// <summary>
    /// 右上方向
    /// </summary>
    public WallPlaneInfo rightupinfo
    {
        get;
        private set;
    }

    /// <summary>
    /// 右下方向
    /// </summary>
    public WallPlaneInfo rightdowninfo
    {
        get;
        private set;
    }

    /// <summary>
    /// (墙顶)
    /// </summary>
    public PlaneUpDownInfo wallTopInfo
    {
        get;
        private set;
    }

    /// <summary>
    /// (墙底)
    /// </summary>
    public PlaneUpDownInfo wallBottomInfo
    {
        get;
        private set;
    }

    /// <summary>
    /// 门窗
    /// </summary>
    public List<DoorWindowInfo> dws
    {
        get;
        private set;
    }

    /// <summary>
    /// 空调机位
    /// </summary>
    public List<WindowPCInfo> pcs
    {
        get;
        private set;
    }

    /// <summary>
    /// 中心线
    /// </summary>
    public LineOpen l_center
    {
        get;
        private set;
    }

    /// <summary>
    /// 中心left线
    /// </summary>
    public LineOpen l_left
    {
        get;
        private set;
    }

    /// <summary>
    /// 中心right线
    /// </summary>
    public LineOpen l_right
    {
        get;
        private set;
    }

    /// <summary>
    /// 围合的polygon
    /// </summary>
    public List<Vector2> pol
    {
        get;
        private set;
    }

    /// <summary>
    /// 最上面底下的那个三角形
    /// </summary>
    public List<Vector2> top_down_vs
    {
        get;
        private set;
    }

    /// <summary>
    /// 最上面底下的那个三角形
    /// </summary>
    public List<int> top_down_ts
    {
        get;
        private set;
    }

    /// <summary>
    /// 生成方向面
    /// </summary>
    public WallPlaneInfo data_create_up
    {
        get;
        private set;
    }

    /// <summary>
    /// 生成方向面
    /// </summary>
    public WallPlaneInfo data_create_down
    {
        get;
        private set;
    }

    /// <summary>
    /// 生成方向面
    /// </summary>
    public List<WallPlaneInfo> data_create_ups
    {
        get;
        private set;
    }

    /// <summary>
    /// 生成方向面
    /// </summary>
    public List<WallPlaneInfo> data_create_downs
    {
        get;
        private set;
    }

    /// <summary>
    /// Stores the face and its group by reference. ClearChildsInfo later calls Clear on the stored
    /// list before dropping it, which also empties it for any other holder of the same list object.
    /// </summary>
    public void SetCreateDataUp(WallPlaneInfo w, List<WallPlaneInfo> data_creates)
    {
        this.data_create_up = w;
        this.data_create_ups = data_creates;
    }

    public void SetCreateDataDown(WallPlaneInfo w, List<WallPlaneInfo> data_creates)
    {
        this.data_create_down = w;
        this.data_create_downs = data_creates;
    }

    /// <summary>
    /// After the base flagging, the re-init is passed on to the parent of data_create_up when the
    /// group list contains this wall's own up face and data_create_up is a different face. The down
    /// side works the same way. If any reference is missing, or the creating face is this wall's
    /// own face, nothing else is notified.
    /// </summary>
    public override void NotiInitTrue()
    {
        base.NotiInitTrue();

        if (this.data_create_ups != null && this.data_create_up != null && this.data_create_up.parent != null &&
            this.data_create_ups.Contains(this.upinfo) && this.data_create_up != this.upinfo)
        {
            this.data_create_up.parent.NotiInitTrue_();
        }

        if (this.data_create_downs != null && this.data_create_down != null && this.data_create_down.parent != null &&
            this.data_create_downs.Contains(this.downinfo) && this.data_create_down != this.downinfo)
        {
            this.data_create_down.parent.NotiInitTrue_();
        }
    }

    private WallInfo() : base()
    {

    }


    /// <summary>
    /// Allocates the collections but leaves the lines, faces and caps null; they appear only once
    /// the Init and Create steps run.
    /// </summary>
    public WallInfo(CCenterLine _data, LayerInfo _parent)
    {
        this.data = _data;
        this.parent = _parent;
        this.dws = new List<DoorWindowInfo>();
        this.pcs = new List<WindowPCInfo>();
        this.pol = new List<Vector2>();
        this.top_down_vs = new List<Vector2>();
        this.top_down_ts = new List<int>();
    }

    /// <summary>
    /// 子物体清空
    /// </summary>
    protected override void ClearChildsInfo()
    {
        // Lines and faces are nulled so that the null guards in InitLines and the Create*Info
        // methods rebuild them. The dws and pcs lists are emptied in place, while pol and the
        // triangle lists become null until InitTopDownPol allocates new ones.
        base.ClearChildsInfo();

        this.l_center = null;
        this.l_left = null;
        this.l_right = null;

        this.upinfo = null;
        this.downinfo = null;
        this.leftupinfo = null;
        this.leftdowninfo = null;
        this.rightupinfo = null;
        this.rightdowninfo = null;
        this.wallTopInfo = null;
        this.wallBottomInfo = null;

        this.dws.Clear();
        this.pcs.Clear();

        this.data_create_up = null;
        this.data_create_down = null;
        if (this.data_create_ups != null)
        {
            this.data_create_ups.Clear();
            this.data_create_ups = null;
        }
        if (this.data_create_downs != null)
        {
            this.data_create_downs.Clear();
            this.data_create_downs = null;
        }

        this.pol = null;
        this.top_down_vs = null;
        this.top_down_ts = null;
    }

    /// <summary>
    /// 基础数据中是否包含DoorWindow
    /// </summary>
    public bool CheckContainsAtData(CDoorWindow item)
    {
        // Looks in the stored record, not in the built info objects. Returns false for a null
        // item, a null record or a null list.
        if (item == null)
        {
            return false;
        }
        if (this.data == null)
        {
            return false;
        }
        if (this.data.dws == null)
        {
            return false;
        }
        return this.data.dws.Contains(item);
    }

    /// <summary>
    /// 当前Info中是否有DoorWindow
    /// </summary>
    public bool CheckContainsAtInfo(CDoorWindow item)
    {
        // Matches by reference to the wrapped record and skips null entries. The create step uses
        // it so that it does not build a second info object for the same CDoorWindow.
        if (item == null)
        {
            return false;
        }
        if (this.dws == null)
        {
            return false;
        }
        for (int i = 0; i < this.dws.Count; i++)
        {
            if (this.dws[i] != null && this.dws[i].data == item)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// 基础数据中是否包含WindowPC
    /// </summary>
    public bool CheckContainsAtData(CWindowPC item)
    {
        // Same record-side test as the door/window overload, against data.pcs.
        if (item == null)
        {
            return false;
        }
        if (this.data == null)
        {
            return false;
        }
        if (this.data.pcs == null)
        {
            return false;
        }
        return this.data.pcs.Contains(item);
    }

    /// <summary>
    /// 当前Info中是否有WindowPC
    /// </summary>
    public bool CheckContainsAtInfo(CWindowPC item)
    {
        // Same reference test as the door/window overload, run over pcs.
        if (item == null)
        {
            return false;
        }
        if (this.pcs == null)
        {
            return false;
        }
        for (int i = 0; i < this.pcs.Count; i++)
        {
            if (this.pcs[i] != null && this.pcs[i].data == item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// l是否有点在中心线上
    /// </summary>
    public bool CheckCenterLineXL(LineOpen l)
    {
        // Only endpoints are compared, across all four start/end pairings, with tolerance 1f. A
        // line that touches the center line only in its interior returns false.
        if (l == null)
        {
            return false;
        }
        if (this.l_center == null)
        {
            return false;
        }
        if (GeometryHelper.CheckEqual(l.start, this.l_center.start, 1f) ||
            GeometryHelper.CheckEqual(l.start, this.l_center.end, 1f) ||
            GeometryHelper.CheckEqual(l.end, this.l_center.start, 1f) ||
            GeometryHelper.CheckEqual(l.end, this.l_center.end, 1f))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// l有任何一个点在中心线上
    /// </summary>
    public bool CheckCenterLineXL(List<LineOpen> l)
    {
        // Returns true at the first line that shares an endpoint with l_center. An empty list
        // returns false.
        if (l == null)
        {
            return false;
        }
        for (int i = 0; i < l.Count; i++)
        {
            if (this.CheckCenterLineXL(l[i]))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// l的点是否在输入的线上
    /// </summary>
    public bool CheckCenterLineAtTargetLine(LineOpen l)
    {
        // This is the reverse of the endpoint check above: l is treated as the segment, and
        // l_center's endpoints are tested for lying on it within 1f. A wall that ends somewhere
        // along l therefore counts.
        if (l == null)
        {
            return false;
        }
        if (this.l_center == null)
        {
            return false;
        }
        if (GeometryHelper.CheckAtSegment(l.start, l.end, this.l_center.start, 1f) ||
            GeometryHelper.CheckAtSegment(l.start, l.end, this.l_center.end, 1f))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// l的点是否在输入的线上
    /// </summary>
    public bool CheckCenterLineAtTargetLine(List<LineOpen> l)
    {
        if (l == null)
        {
            return false;
        }
        // Stops at the first line that matches; an empty list returns false.
        for (int i = 0; i < l.Count; i++)
        {
            if (this.CheckCenterLineAtTargetLine(l[i]))
            {
                return true;
            }
        }
        return false;
    }



    /// <summary>
    /// 门窗数据初始化
    /// </summary>
    public void InitDoorWindow()
    {
        // Order matters. Stale wrappers are removed first, so the create step sees their records
        // as unwrapped and builds fresh ones. Then every kept and new wrapper is initialised.
        this.InitDoorWindowRemoveOldInfo();
        this.InitDoorWindowCreateNewInfo();
        this.InitDoorWindowInit();
    }

    /// <summary>
    /// 门窗数据初始化 先清空过期信息
    /// </summary>
    private void InitDoorWindowRemoveOldInfo()
    {
        // An entry is stale when it is flagged for re-init or its record is no longer in the
        // stored list. After RemoveAt the index steps back: with five entries and index 2 removed,
        // the old index 3 is checked next at index 2. Null entries stay in place.
        for (int i = 0; i < this.dws.Count; i++)
        {
            DoorWindowInfo item = this.dws[i];
            if (item != null)
            {
                //过期信息
                if (item.b_need_init || !this.CheckContainsAtData(item.data))
                {
                    this.dws.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// 门窗数据初始化 新数据加入
    /// </summary>
    private void InitDoorWindowCreateNewInfo()
    {
        if (this == null)
        {
            return;
        }
        if (this.data == null)
        {
            return;
        }
        if (this.data.dws == null)
        {
            return;
        }
        // Records already wrapped in dws, matched by reference, are skipped, so repeated calls do
        // not duplicate wrappers.
        for (int i = 0; i < this.data.dws.Count; i++)
        {
            CDoorWindow w = this.data.dws[i];
            if (w != null)
            {
                //是不是生成过
                if (!this.CheckContainsAtInfo(w))
                {
                    // The record's numeric type picks the wrapper. e_door_hole_gx gets
                    // DoorWindowGongXingInfo and the listed types share DoorWindowDefualtInfo. Any
                    // other type value gets no wrapper, so it never reaches dws and contributes no
                    // holes in GetHoles.
                    DWGJType type = (DWGJType)(w.type);
                    switch (type)
                    {
                        case DWGJType.e_Nor:
                        case DWGJType.e_Jz:
                        case DWGJType.e_Jlc:
                        case DWGJType.e_jdb:
                        case DWGJType.e_EX:
                        case DWGJType.e_Other:
                        case DWGJType.e_yangan:
                        case DWGJType.e_door_hole_normal:
                        case DWGJType.e_window_hole_2:
                            {
                                //添加包含墙洞的门窗
                                DoorWindowDefualtInfo dinfo = new DoorWindowDefualtInfo(w, this);
                                this.dws.Add(dinfo);
                            }
                            break;
                        case DWGJType.e_door_hole_gx:
                            {
                                DoorWindowGongXingInfo dinfo = new DoorWindowGongXingInfo(w, this);
                                this.dws.Add(dinfo);
                            }
                            break;
                        default: break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 门窗数据初始化 init方法
    /// </summary>
    private void InitDoorWindowInit()
    {
        // Init is called on every non-null wrapper, including ones kept from an earlier pass.
        for (int i = 0; i < this.dws.Count; i++)
        {
            DoorWindowInfo item = this.dws[i];
            if (item != null)
            {
                item.Init();
            }
        }
    }




    /// <summary>
    /// 窗户数据初始化
    /// </summary>
    public void InitWindowPC()
    {
        // Same remove, create and init sequence as InitDoorWindow, here for AC-unit records. Every
        // CWindowPC gets a WindowPCInfo whatever its type.
        this.InitWindowPCRemoveOldInfo();
        this.InitWindowPCCreateNewInfo();
        this.InitWindowPCInit();
    }

    /// <summary>
    /// 窗户数据初始化 先清空过期信息
    /// </summary>
    private void InitWindowPCRemoveOldInfo()
    {
        // Same staleness rule and index step-back as the door/window pass.
        for (int i = 0; i < this.pcs.Count; i++)
        {
            WindowPCInfo item = this.pcs[i];
            if (item != null)
            {
                //过期信息
                if (item.b_need_init || !this.CheckContainsAtData(item.data))
                {
                    this.pcs.RemoveAt(i);
                    i--;
                }
            }
        }
    }
    /// <summary>
    /// 窗户数据初始化 新数据加入
    /// </summary>
    private void InitWindowPCCreateNewInfo()
    {
        if (this.data == null)
        {
            return;
        }
        if (this.data.pcs == null)
        {
            return;
        }
        // Each record not yet wrapped in pcs, matched by reference, gets one new wrapper.
        for (int i = 0; i < this.data.pcs.Count; i++)
        {
            CWindowPC w = this.data.pcs[i];
            if (w != null)
            {
                //是不是生成过
                if (!this.CheckContainsAtInfo(w))
                {
                    WindowPCInfo dinfo = new WindowPCInfo(w, this);
                    this.pcs.Add(dinfo);
                }
            }
        }
    }
    /// <summary>
    /// 窗户数据初始化 init方法
    /// </summary>
    private void InitWindowPCInit()
    {
        for (int i = 0; i < this.pcs.Count; i++)
        {
            WindowPCInfo item = this.pcs[i];
            if (item != null)
            {
                item.Init();
            }
        }
    }

    /// <summary>
    /// 初始化检查一下数据
    /// </summary>
    public void InitCheckData()
    {
        // A non-positive lower thickness is replaced by thickness, so a record with thickness 240
        // and thickness_down 0 ends up 240 on both sides. InitLines reads thickness_down, so if
        // this has not run first, a zero value leaves l_right on the center line.
        if (!this.b_need_init)
        {
            return;
        }
        if (this.data == null)
        {
            return;
        }
        if (this.data.thickness_down <= 0)
        {
            this.data.thickness_down = this.data.thickness;
        }
    }
    /// <summary>
    /// 初始化相关线
    /// </summary>
    public void InitLines()
    {
        // Runs only while the wall is flagged and l_center is null, as after ClearChildsInfo.
        // Otherwise the existing lines are kept.
        if (!this.b_need_init)
        {
            return;
        }
        if (this.l_center != null)
        {
            return;
        }
        // l_left is offset by half of thickness and l_right by half of thickness_down. With
        // thickness 240 and thickness_down 200 the offsets are 120 and 100, so the two sides can
        // differ in width.
        this.l_center = LineOpen.Get((EnumLineType)this.data.line.type, this.data.line.start.ToVector2(), this.data.line.end.ToVector2(), this.data.line.par_string);
        this.l_left = l_center.OffsetLeft(this.data.thickness / 2);
        this.l_right = l_center.OffsetRight(this.data.thickness_down / 2);
    }
    /// <summary>
    /// 创建各个面的信息
    /// </summary>
    public void CreatePlaneInfo()
    {
        // Faces are built in a fixed order. Each Create step keeps an existing face unless it is
        // null or flagged for re-init.
        this.CreateUpInfo();
        this.CreateDownInfo();
        this.CreateLeftUpInfo();
        this.CreateLeftDownInfo();
        this.CreateRightUpInfo();
        this.CreateRightDownInfo();
    }

    private void CreateUpInfo()
    {
        if (this.upinfo != null && !this.upinfo.b_need_init)
        {
            return;
        }

        // Looks up the stored side record for this center line and builds the face with this wall
        // as parent, whatever the lookup returns.
        CWall w = DAL.Find.FindSWall(this.data, WallRoundPlaneType.up);
        this.upinfo = new WallPlaneInfo(w, this);
    }

    private void CreateDownInfo()
    {
        if (this.downinfo != null && !this.downinfo.b_need_init)
        {
            return;
        }

        CWall w = DAL.Find.FindSWall(this.data, WallRoundPlaneType.down);
        this.downinfo = new WallPlaneInfo(w, this);
    }

    private void CreateLeftUpInfo()
    {
        if (this.leftupinfo != null && !this.leftupinfo.b_need_init)
        {
            return;
        }

        CWall w = DAL.Find.FindSWall(this.data, WallRoundPlaneType.leftup);
        this.leftupinfo = new WallPlaneInfo(w, this);
    }

    private void CreateLeftDownInfo()
    {
        if (this.leftdowninfo != null && !this.leftdowninfo.b_need_init)
        {
            return;
        }

        CWall w = DAL.Find.FindSWall(this.data, WallRoundPlaneType.leftdown);
        this.leftdowninfo = new WallPlaneInfo(w, this);
    }

    private void CreateRightUpInfo()
    {
        if (this.rightupinfo != null && !this.rightupinfo.b_need_init)
        {
            return;
        }

        CWall w = DAL.Find.FindSWall(this.data, WallRoundPlaneType.rightup);
        this.rightupinfo = new WallPlaneInfo(w, this);
    }

    private void CreateRightDownInfo()
    {
        if (this.rightdowninfo != null && !this.rightdowninfo.b_need_init)
        {
            return;
        }

        CWall w = DAL.Find.FindSWall(this.data, WallRoundPlaneType.rightdown);
        this.rightdowninfo = new WallPlaneInfo(w, this);
    }

    /// <summary>
    /// 面的initLine统一初始化
    /// </summary>
    public void InitPlaneInfoInitLines()
    {
        // Calls InitLines on each face that exists, in the order up, down, leftup, leftdown,
        // rightup, rightdown; missing faces are skipped.
        this.InitUpInfoInitLines();
        this.InitDownInitLines();
        this.InitLeftUpInitLines();
        this.InitLeftDownInitLines();
        this.InitRightUpInitLines();
        this.InitRightDownInitLines();
    }

    private void InitUpInfoInitLines()
    {
        if (this.upinfo == null)
        {
            return;
        }
        this.upinfo.InitLines();
    }

    private void InitDownInitLines()
    {
        if (this.downinfo == null)
        {
            return;
        }
        this.downinfo.InitLines();
    }

    private void InitLeftUpInitLines()
    {
        if (this.leftupinfo == null)
        {
            return;
        }
        this.leftupinfo.InitLines();
    }

    private void InitLeftDownInitLines()
    {
        if (this.leftdowninfo == null)
        {
            return;
        }
        this.leftdowninfo.InitLines();
    }

    private void InitRightUpInitLines()
    {
        if (this.rightupinfo == null)
        {
            return;
        }
        this.rightupinfo.InitLines();
    }

    private void InitRightDownInitLines()
    {
        if (this.rightdowninfo == null)
        {
            return;
        }
        this.rightdowninfo.InitLines();
    }

    /// <summary>
    /// 面的修补数据，统一初始化
    /// </summary>
    public void InitPlaneInfoInitRepairWall()
    {
        // Same per-face delegation and null skipping, for InitRepairWall.
        this.InitUpInfoInitRepairWall();
        this.InitDownInitRepairWall();
        this.InitLeftUpInitRepairWall();
        this.InitLeftDownInitRepairWall();
        this.InitRightUpInitRepairWall();
        this.InitRightDownInitRepairWall();
    }

    private void InitUpInfoInitRepairWall()
    {
        if (this.upinfo == null)
        {
            return;
        }
        this.upinfo.InitRepairWall();
    }

    private void InitDownInitRepairWall()
    {
        if (this.downinfo == null)
        {
            return;
        }
        this.downinfo.InitRepairWall();
    }

    private void InitLeftUpInitRepairWall()
    {
        if (this.leftupinfo == null)
        {
            return;
        }
        this.leftupinfo.InitRepairWall();
    }

    private void InitLeftDownInitRepairWall()
    {
        if (this.leftdowninfo == null)
        {
            return;
        }
        this.leftdowninfo.InitRepairWall();
    }

    private void InitRightUpInitRepairWall()
    {
        if (this.rightupinfo == null)
        {
            return;
        }
        this.rightupinfo.InitRepairWall();
    }

    private void InitRightDownInitRepairWall()
    {
        if (this.rightdowninfo == null)
        {
            return;
        }
        this.rightdowninfo.InitRepairWall();
    }

    /// <summary>
    /// 面的everytime数据，统一初始化
    /// </summary>
    public void InitPlaneInfoInitUnionLastShowPlaneInfo()
    {
        // For each existing face, InitOtherPlaneInfo runs before InitLastShowPlaneInfo.
        this.InitUpInfoInitLastShowPlaneInfo();
        this.InitDownInitLastShowPlaneInfo();
        this.InitLeftUpInitLastShowPlaneInfo();
        this.InitLeftDownInitLastShowPlaneInfol();
        this.InitRightUpInitLastShowPlaneInfo();
        this.InitRightDownInitLastShowPlaneInfo();
    }

    private void InitUpInfoInitLastShowPlaneInfo()
    {
        if (this.upinfo == null)
        {
            return;
        }
        this.upinfo.InitOtherPlaneInfo();
        this.upinfo.InitLastShowPlaneInfo();
    }

    private void InitDownInitLastShowPlaneInfo()
    {
        if (this.downinfo == null)
        {
            return;
        }
        this.downinfo.InitOtherPlaneInfo();
        this.downinfo.InitLastShowPlaneInfo();
    }

    private void InitLeftUpInitLastShowPlaneInfo()
    {
        if (this.leftupinfo == null)
        {
            return;
        }
        this.leftupinfo.InitOtherPlaneInfo();
        this.leftupinfo.InitLastShowPlaneInfo();
    }

    private void InitLeftDownInitLastShowPlaneInfol()
    {
        if (this.leftdowninfo == null)
        {
            return;
        }
        this.leftdowninfo.InitOtherPlaneInfo();
        this.leftdowninfo.InitLastShowPlaneInfo();
    }


    private void InitRightUpInitLastShowPlaneInfo()
    {
        if (this.rightupinfo == null)
        {
            return;
        }
        this.rightupinfo.InitOtherPlaneInfo();
        this.rightupinfo.InitLastShowPlaneInfo();
    }

    private void InitRightDownInitLastShowPlaneInfo()
    {
        if (this.rightdowninfo == null)
        {
            return;
        }
        this.rightdowninfo.InitOtherPlaneInfo();
        this.rightdowninfo.InitLastShowPlaneInfo();
    }





    /// <summary>
    /// 墙方向的多边形的polygon
    /// </summary>
    public void InitTopDownPol()
    {
        // Skipped entirely when the wall is not flagged, so pol and the triangle lists keep their
        // last values.
        if (!this.b_need_init)
        {
            return;
        }
        // Fresh lists are allocated before the face check, so a wall missing any of its six faces
        // ends with an empty polygon and no triangles rather than null lists.
        this.pol = new List<Vector2>();
        this.top_down_vs = new List<Vector2>();
        this.top_down_ts = new List<int>();
        if (this.upinfo == null || this.downinfo == null || this.leftupinfo == null || this.leftdowninfo == null || this.rightupinfo == null || this.rightdowninfo == null)
        {
            return;
        }

        // The cut lines are passed in this fixed loop order (leftdown, down, rightdown, rightup,
        // up, leftup) for ToPolygon to join into the footprint outline.
        this.pol.AddRange(GeometryHelper.ToPolygon(new List<LineOpen>()
        {

            this.leftdowninfo.line_cut,
            this.downinfo.line_cut,
            this.rightdowninfo.line_cut,

            this.rightupinfo.line_cut,
            this.upinfo.line_cut,
            this.leftupinfo.line_cut,
        }));


        // No holes are passed, so the outline is triangulated as a solid footprint. The points and
        // triangle indices are taken from the result.
        List<List<Vector2>> holes = new List<List<Vector2>>();
        TriangleInfo tri = P2tHelper.GetTriangles(this.pol, holes, 1f);
        this.top_down_vs = tri.points;
        this.top_down_ts = tri.triangles;
    }

    /// <summary>
    /// 整面墙的顶的那个面
    /// </summary>
    public void InitWallTopInfo()
    {
        // A cap is rebuilt only when it is missing or flagged; otherwise the existing one is
        // initialised again. The top sits at layer start plus layer height, so a start of 3000 and
        // a height of 2800 give 5800, facing up, with no holes and the current pol.
        if (this.wallTopInfo == null || this.wallTopInfo.b_need_init)
        {

            int starthigh = this.GetLayerStartHigh();
            int layerh = this.GetLayerHeight();
            this.wallTopInfo = new PlaneUpDownInfo(this, PlaneType.other, this.pol, starthigh + layerh, Vector3.up, new Dictionary<object, List<Hole>>());
            this.wallTopInfo.Init();
        }
        else
        {
            this.wallTopInfo.Init();
        }
    }

    /// <summary>
    /// 整面墙的底的那个面
    /// </summary>
    public void InitWallBottomInfo()
    {
        // The bottom cap faces down at 0.005 below the layer start, so a start of 3000 puts it at
        // 2999.995. It takes whatever pol holds at the time, so it depends on InitTopDownPol
        // having filled it.
        if (this.wallBottomInfo == null || this.wallBottomInfo.b_need_init)
        {
            int starthigh = this.GetLayerStartHigh();
            this.wallBottomInfo = new PlaneUpDownInfo(this, PlaneType.other, this.pol, starthigh - 0.005f, Vector3.down, new Dictionary<object, List<Hole>>());
            this.wallBottomInfo.Init();
        }
        else
        {
            this.wallBottomInfo.Init();
        }
    }

    public void InitClear()
    {
        // Only flagged walls are cleared, which lets the gated Init steps rebuild what was
        // dropped. Walls that are not flagged keep their state.
        if (this.b_need_init)
        {
            this.ClearChildsInfo();
        }
    }

    public void InitOK()
    {
        // Calls the base class finish hook.
        this.OnInitFinish();
    }

    /// <summary>
    /// 查找和这面墙相关的房间
    /// </summary>
    public List<RoomInfo> FindRelateRooms()
    {
        // Returns an empty list, not null, when there is no layer or no room list.
        List<RoomInfo> rooms = new List<RoomInfo>();
        if (this.parent == null)
        {
            return rooms;
        }
        if (this.parent.rooms == null)
        {
            return rooms;
        }
        LineOpen line = this.l_center;
        for (int i = 0; i < this.parent.rooms.Count; i++)
        {
            RoomInfo room = this.parent.rooms[i];
            if (room != null && !rooms.Contains(room))
            {
                // A room matches when it holds l_center in either center_pol_line or
                // center_line_xl. The earlier rooms.Contains check stops a room that appears twice
                // in the layer from being added twice.
                if (room.center_pol_line.Contains(line))
                {
                    rooms.Add(room);
                }
                else if (room.center_line_xl.Contains(line))
                {
                    rooms.Add(room);
                }
            }
        }
        return rooms;
    }

    /// <summary>
    /// 墙的平均厚度
    /// </summary>
    public int GetWallThickness()
    {
        // Mean of the two thicknesses with integer division: 240 and 200 give 220, and 241 and 200
        // also give 220. Returns 0 when there is no record.
        if (this.data == null)
        {
            return 0;
        }
        return (this.data.thickness + this.data.thickness_down) / 2;
    }

    /// <summary>
    /// 和起点相连的墙
    /// </summary>
    public List<WallInfo> GetWallsConnectionStart()
    {
        // Scans every wall of the layer and keeps those whose center line has its start or end
        // within 1f of this wall's start. This wall is left out by comparing records. A neighbour
        // that touches both ends appears in both this result and GetWallsConnectionEnd.
        List<WallInfo> result = new List<WallInfo>();
        if (this.data == null)
        {
            return result;
        }
        if (this.parent == null)
        {
            return result;
        }
        List<WallInfo> walls = this.parent.walls;
        if (walls == null)
        {
            return result;
        }
        for (int i = 0; i < walls.Count; i++)
        {
            WallInfo wall = walls[i];
            if (wall != null)
            {
                CCenterLine cl = wall.data;
                if (cl != this.data && cl != null && cl.line != null)
                {
                    if (GeometryHelper.CheckEqual(cl.line.start.ToVector2(), this.data.line.start.ToVector2(), 1f) ||
                        GeometryHelper.CheckEqual(cl.line.end.ToVector2(), this.data.line.start.ToVector2(), 1f))
                    {
                        result.Add(wall);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 和终点相连的墙
    /// </summary>
    public List<WallInfo> GetWallsConnectionEnd()
    {
        // Same scan as GetWallsConnectionStart, tested against this wall's end point.
        List<WallInfo> result = new List<WallInfo>();
        if (this.data == null)
        {
            return result;
        }
        if (this.parent == null)
        {
            return result;
        }
        List<WallInfo> walls = this.parent.walls;
        if (walls == null)
        {
            return result;
        }
        for (int i = 0; i < walls.Count; i++)
        {
            WallInfo wall = walls[i];
            if (wall != null)
            {
                CCenterLine cl = wall.data;
                if (cl != this.data && cl != null && cl.line != null)
                {
                    if (GeometryHelper.CheckEqual(cl.line.start.ToVector2(), this.data.line.end.ToVector2(), 1f) ||
                        GeometryHelper.CheckEqual(cl.line.end.ToVector2(), this.data.line.end.ToVector2(), 1f))
                    {
                        result.Add(wall);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 所有面的显示线
    /// </summary>
    public List<LineOpen> GetAllCloseLinesSplit()
    {
        // Gathers each existing face's line_close in the order up, down, leftup, leftdown,
        // rightup, rightdown, so the list holds zero to six lines.
        List<LineOpen> lines = new List<LineOpen>();
        if (this.upinfo != null && this.upinfo.line_close != null)
        {
            lines.Add(this.upinfo.line_close);
        }
        if (this.downinfo != null && this.downinfo.line_close != null)
        {
            lines.Add(this.downinfo.line_close);
        }
        if (this.leftupinfo != null && this.leftupinfo.line_close != null)
        {
            lines.Add(this.leftupinfo.line_close);
        }
        if (this.leftdowninfo != null && this.leftdowninfo.line_close != null)
        {
            lines.Add(this.leftdowninfo.line_close);
        }
        if (this.rightupinfo != null && this.rightupinfo.line_close != null)
        {
            lines.Add(this.rightupinfo.line_close);
        }
        if (this.rightdowninfo != null && this.rightdowninfo.line_close != null)
        {
            lines.Add(this.rightdowninfo.line_close);
        }
        return lines;
    }

    /// <summary>
    /// This getter and the other cut and show getters below each return null when the face is
    /// missing, and otherwise that face's line_cut or line_close.
    /// </summary>
    public LineOpen GetCutLineUp()
    {
        if (this.upinfo == null)
        {
            return null;
        }
        return this.upinfo.line_cut;
    }

    public LineOpen GetCutLineDown()
    {
        if (this.downinfo == null)
        {
            return null;
        }
        return this.downinfo.line_cut;
    }

    public LineOpen GetCutLineLeftUp()
    {
        if (this.leftupinfo == null)
        {
            return null;
        }
        return this.leftupinfo.line_cut;
    }

    public LineOpen GetCutLineLeftDown()
    {
        if (this.leftdowninfo == null)
        {
            return null;
        }
        return this.leftdowninfo.line_cut;
    }

    public LineOpen GetCutLineRightUp()
    {
        if (this.rightupinfo == null)
        {
            return null;
        }
        return this.rightupinfo.line_cut;
    }

    public LineOpen GetCutLineRightDown()
    {
        if (this.rightdowninfo == null)
        {
            return null;
        }
        return this.rightdowninfo.line_cut;
    }

    public LineOpen GetShowLineUp()
    {
        if (this.upinfo == null)
        {
            return null;
        }
        return this.upinfo.line_close;
    }

    public LineOpen GetShowLineDown()
    {
        if (this.downinfo == null)
        {
            return null;
        }
        return this.downinfo.line_close;
    }

    public LineOpen GetShowLineLeftUp()
    {
        if (this.leftupinfo == null)
        {
            return null;
        }
        return this.leftupinfo.line_close;
    }

    public LineOpen GetShowLineLeftDown()
    {
        if (this.leftdowninfo == null)
        {
            return null;
        }
        return this.leftdowninfo.line_close;
    }

    public LineOpen GetShowLineRightUp()
    {
        if (this.rightupinfo == null)
        {
            return null;
        }
        return this.rightupinfo.line_close;
    }

    public LineOpen GetShowLineRightDown()
    {
        if (this.rightdowninfo == null)
        {
            return null;
        }
        return this.rightdowninfo.line_close;
    }

    /// <summary>
    /// 墙面上的洞(门窗、空调机位，以及相连墙上的空调机位)
    /// </summary>
    public Dictionary<object, List<Hole>> GetHoles(WallRoundPlaneType wallt)
    {
        // Holes are grouped by their source record, a CDoorWindow or a CWindowPC. Every item is
        // asked for holes against this wall and the requested face, so AC units on walls joined at
        // the start or end also cut holes here. A record met more than once, such as one on a
        // neighbour joined at both ends, has its hole lists appended under the same key.
        Dictionary<object, List<Hole>> holes = new Dictionary<object, List<Hole>>();
        List<WallInfo> starts = this.GetWallsConnectionStart();
        List<WallInfo> ends = this.GetWallsConnectionEnd();
        // This wall's own doors and windows come first, then its own AC units, then those on start
        // neighbours and end neighbours.
        for (int i = 0; i < this.dws.Count; i++)
        {
            DoorWindowInfo item = this.dws[i];
            if (item != null && item.data != null)
            {
                if (holes.ContainsKey(item.data))
                {
                    holes[item.data].AddRange(item.GetHoles(this, wallt));
                }
                else
                {
                    holes.Add(item.data, item.GetHoles(this, wallt));
                }
            }
        }
        for (int i = 0; i < this.pcs.Count; i++)
        {
            WindowPCInfo item = this.pcs[i];
            if (item != null && item.data != null)
            {
                if (holes.ContainsKey(item.data))
                {
                    holes[item.data].AddRange(item.GetHoles(this, wallt));
                }
                else
                {
                    holes.Add(item.data, item.GetHoles(this, wallt));
                }
            }
        }
        // Neighbour AC units are queried with this wall as the host, not their own wall.
        for (int i = 0; i < starts.Count; i++)
        {
            if (starts[i] != null)
            {
                for (int j = 0; j < starts[i].pcs.Count; j++)
                {
                    WindowPCInfo item = starts[i].pcs[j];
                    if (item != null && item.data != null)
                    {
                        if (holes.ContainsKey(item.data))
                        {
                            holes[item.data].AddRange(item.GetHoles(this, wallt));
                        }
                        else
                        {
                            holes.Add(item.data, item.GetHoles(this, wallt));
                        }
                    }
                }
            }
        }
        for (int i = 0; i < ends.Count; i++)
        {
            if (ends[i] != null)
            {
                for (int j = 0; j < ends[i].pcs.Count; j++)
                {
                    WindowPCInfo item = ends[i].pcs[j];
                    if (item != null && item.data != null)
                    {
                        if (holes.ContainsKey(item.data))
                        {
                            holes[item.data].AddRange(item.GetHoles(this, wallt));
                        }
                        else
                        {
                            holes.Add(item.data, item.GetHoles(this, wallt));
                        }
                    }
                }
            }
        }
        return holes;
    }

    /// <summary>
    /// 离地高度不超过ld_h的门窗
    /// </summary>
    public List<DoorWindowInfo> GetDoorWindownLiDi(float ld_h)
    {
        // The test is inclusive: a door or window with start_high equal to ld_h is returned. Null
        // entries and entries without a record are skipped.
        List<DoorWindowInfo> result = new List<DoorWindowInfo>();
        for (int i = 0; i < this.dws.Count; i++)
        {
            DoorWindowInfo item = this.dws[i];
            if (item != null)
            {
                CDoorWindow dw = item.data;
                if (dw != null && dw.start_high <= ld_h)
                {
                    result.Add(item);
                }
            }
        }
        return result;
    }

    public string GetLableByType()
    {
        if (this.data == null)
        {
            return "";
        }
        // The record's numeric type is cast to WallType before the label lookup; with no record
        // the label is empty.
        return GetLableByType((WallType)this.data.type);
    }

    public static string GetLableByType(WallType t)
    {
        // The labels are ordinary wall, half wall and load-bearing wall. Any other value returns
        // an empty string.
        string label = "";
        switch (t)
        {
            case WallType.ordinary:
                label = "普通墙";
                break;
            case WallType.half:
                label = "半墙";
                break;
            case WallType.weighing:
                label = "承重墙";
                break;
        }
        return label;
    }

    public override int GetLayerHeight()
    {
        // Height comes from the owning layer; the base value is used only when there is no layer.
        // GetLayerStartHigh follows the same rule.
        if (this.parent == null)
        {
            return base.GetLayerHeight();
        }
        return this.parent.GetLayerHeight();
    }

    public override int GetLayerStartHigh()
    {
        if (this.parent == null)
        {
            return base.GetLayerStartHigh();
        }
        return this.parent.GetLayerStartHigh();
    }

    /// <summary>
    /// 旋转
    /// </summary>
    public void CtrlRotateHouse(Vector2 c, int angle)
    {
        // Rotates l_center in place about c, then copies its start, end and parameter string back
        // into the record so the rebuild uses the new position. NotiInitTrue runs even when there
        // is no center line.
        if (this.l_center != null)
        {
            this.l_center.Rotate(c, angle);
            if (this.data != null)
            {
                this.data.ChangeStart(this.l_center.start);
                this.data.ChangeEnd(this.l_center.end);
                this.data.ChangeParString(this.l_center.par_str);
            }
        }
        this.NotiInitTrue();
    }

    /// <summary>
    /// X方向镜像
    /// </summary>
    public void CtrlMirrorXHouse(int c)
    {
        if (this.l_center != null)
        {
            // The mirrored end is written as the record's start and the mirrored start as its end,
            // so the stored line runs reversed relative to l_center.
            this.l_center.MirrorX(c);
            if (this.data != null)
            {
                this.data.ChangeStart(this.l_center.end);
                this.data.ChangeEnd(this.l_center.start);
                this.data.ChangeParString(this.l_center.par_str);
            }
        }
        // Face styles are mirrored with MirrorX for both the X and the Y mirror.
        this.MirrorPlaneStyles();
        // The center line's path length is rounded to an int, so 3600.4 gives 3600. This value is
        // handed to the mirror call of each door/window and AC-unit info.
        int len = Mathf.RoundToInt(GeometryHelper.GetPathLength(this.l_center.GetPaths()));
        if (this.dws != null)
        {
            for (int i = 0; i < this.dws.Count; i++)
            {
                if (this.dws[i] != null)
                {
                    this.dws[i].CtrlMirrorXHouse(len);
                }
            }
        }
        if (this.pcs != null)
        {
            for (int i = 0; i < this.pcs.Count; i++)
            {
                if (this.pcs[i] != null)
                {
                    this.pcs[i].CtrlMirrorXHouse(len);
                }
            }
        }
        this.NotiInitTrue();
    }

    /// <summary>
    /// Y方向镜像
    /// </summary>
    public void CtrlMirrorYHouse(int c)
    {
        if (this.l_center != null)
        {
            // Same start/end reversal when writing back as in the X mirror.
            this.l_center.MirrorY(c);
            if (this.data != null)
            {
                this.data.ChangeStart(this.l_center.end);
                this.data.ChangeEnd(this.l_center.start);
                this.data.ChangeParString(this.l_center.par_str);
            }
        }
        this.MirrorPlaneStyles();
        // Same rounded path length as in the X mirror, passed to each child's Y mirror.
        int len = Mathf.RoundToInt(GeometryHelper.GetPathLength(this.l_center.GetPaths()));
        if (this.dws != null)
        {
            for (int i = 0; i < this.dws.Count; i++)
            {
                if (this.dws[i] != null)
                {
                    this.dws[i].CtrlMirrorYHouse(len);
                }
            }
        }
        if (this.pcs != null)
        {
            for (int i = 0; i < this.pcs.Count; i++)
            {
                if (this.pcs[i] != null)
                {
                    this.pcs[i].CtrlMirrorYHouse(len);
                }
            }
        }
        this.NotiInitTrue();
    }

    private void MirrorPlaneStyles()
    {
        // Each existing face that has a style gets it mirrored; null faces or styles are skipped.
        if (this.upinfo != null && this.upinfo.s_info != null)
        {
            this.upinfo.s_info.MirrorX();
        }
        if (this.downinfo != null && this.downinfo.s_info != null)
        {
            this.downinfo.s_info.MirrorX();
        }
        if (this.leftupinfo != null && this.leftupinfo.s_info != null)
        {
            this.leftupinfo.s_info.MirrorX();
        }
        if (this.leftdowninfo != null && this.leftdowninfo.s_info != null)
        {
            this.leftdowninfo.s_info.MirrorX();
        }
        if (this.rightupinfo != null && this.rightupinfo.s_info != null)
        {
            this.rightupinfo.s_info.MirrorX();
        }
        if (this.rightdowninfo != null && this.rightdowninfo.s_info != null)
        {
            this.rightdowninfo.s_info.MirrorX();
        }
    }

}
