/*
 * Keeps a tree of grouped models (frames, doors, boards and nested groups) sized in integers, with
 * 1000 size units per transform unit. Init gathers child boards and unnumbered child groups, then
 * hooks each group to its parent's AT_OnChangeScale event. A resize through OnChangeScale or
 * SetSize ends in ChangeSizeFinish, which passes size ratios down so each child refits in
 * OnChangeScaleForParent from its stored initScale ratios or its MTransform anchors. Pivot and
 * centre-offset tables turn sizes into bounds. Around this sit door bookkeeping with depth shifts,
 * mirroring, corner direction nodes, board-side classification, bending and light refresh.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using System.Runtime.CompilerServices;
using HelperClass;
using static HelperClass.Curved;
using Data.Plate;
using BelraDor;

[DisallowMultipleComponent]
public class ModelGroupCtl : ComponentBase
{
    /// <summary>
    /// When SetSize is called with compulsory set, these flags make the matching axis stretchable
    /// for that one resize even if its isStretch flag is off. SetSize puts the flags back
    /// afterwards.
    /// </summary>
    [Header("是否允许宽，高，深通过值修改仅不能拉伸时设置")]
    public bool canChangedWidth;
    public bool canChangedHigh;
    public bool canChangedThick;
    /// <summary>
    /// Inner insets on each side of a frame. GetRoomSize subtracts them to get the inner space.
    /// MatchingSize and SetInitScale size inside children against that space,
    /// GetInsideMinAndMaxPoint shrinks the box by them, and the Set*Thickness methods resize
    /// children that touched the old inset.
    /// </summary>
    [Header("如果是外框，此处填内部空间的缩进大小(各个方向上板子的厚度)")]
    public int thickness_Left;
    public int thickness_Right;
    public int thickness_Up;
    public int thickness_Down;
    public int thickness_Front;
    public int thickness_Back;

    /// <summary>
    /// Config entry stored by InitInfo. Its labels feed the tag queries near the end of the class.
    /// </summary>
    public BasicComponent component;
    /// <summary>
    /// A nonzero value marks a configured part. Many paths depend on it: Init runs board set-up
    /// only when it is positive, InitChild merges only id-0 children into this group, and the
    /// retract, mirror and thickness loops skip id-0 children.
    /// </summary>
    public long componentId;

    /// <summary>
    /// Hides the base ComponentName. InitInfo fills it from the config name, and CheckAbnormalFrame
    /// searches it for substrings.
    /// </summary>
    public new string ComponentName;

    [Header("组相关参数")]
    public bool isGroupRoot;

    public long groupBCID;

    /// <summary>
    /// Backing value for groupID. SetGroupID writes it and UnGroupID resets it to 0.
    /// </summary>
    [SerializeField] long _groupID;

    /// <summary>
    /// Set by Init from the nearest ancestor group, or by ChangeParent. GetRootMGC, GetCoumnArk and
    /// GetHaveIDModelGroupCtl walk this link rather than the transform parents, so it must be kept
    /// in step with reparenting.
    /// </summary>
    [SerializeField] ModelGroupCtl _parentModelGroupCtl;

    /// <summary>
    /// Raised by ChangeSizeFinish with the new-to-old size ratio per axis. Each child group adds
    /// its OnChangeScaleForParent here in Init or ChangeParent, and removes it in OnDestroy or when
    /// moved away.
    /// </summary>
    public Action<Vector3, bool> AT_OnChangeScale;
    /// <summary>
    /// Raised last in ChangeSizeFinish with GetSize, after the children have already been refit.
    /// </summary>
    public Action<Vector3> AT_OnChangeSize;

    /// <summary>
    /// This group's size as a fraction of the parent's inner or full size on each axis.
    /// SetInitScale computes it, and MatchingSize multiplies it back out when the parent resizes.
    /// </summary>
    [HideInInspector] public Vector3 initScale;
    [HideInInspector] public Vector3 initPosition;

    public ModelClass.ComponentType componentType;

    /// <summary>
    /// Invoked once near the end of Init, after boards, sides and materials are set up. It only
    /// runs for parts with a positive id or the 选框 type.
    /// </summary>
    public Action ActionInit;
    /// <summary>
    /// Becomes true once SetInside has run. From then on SetInitScale keeps the inside flags that
    /// SetInside set instead of recomputing them from size comparisons.
    /// </summary>
    private bool isSetInside;

    /// <summary>
    /// Corner parts. If any of the three is set, IsCornerColumnArk is true. The left part's
    /// zoomWidth widens GetSize and ZoomWidth, and the right part's zoomThick deepens GetSize and
    /// ZoomThick.
    /// </summary>
    [Header("转角设置")]
    public ModelGroupCtl leftModelGroupCtl;
    public ModelGroupCtl rightModelGroupCtl;
    public ModelGroupCtl middleModelGroupCtl;
    [HideInInspector]
    public Animator animator;
    /// <summary>
    /// 方向 nodes that InitAllNode creates around a numbered 外框 frame. GetLeftNode, GetRightNode,
    /// GetUpNode and GetDownNode step through them in fixed rings.
    /// </summary>
    [Header("列柜下其他方向上的节点")]
    [HideInInspector]
    public ModelGroupCtl UpRoot;
    [HideInInspector]
    public ModelGroupCtl LeftRoot;
    [HideInInspector]
    public ModelGroupCtl BackRoot;
    [HideInInspector]
    public ModelGroupCtl RightRoot;
    [HideInInspector]
    public ModelGroupCtl DownRoot;
    [HideInInspector]
    public ModelGroupCtl Front_RightCornerRoot;
    [HideInInspector]
    public ModelGroupCtl Left_RightCornerRoot;
    [HideInInspector]
    public ModelGroupCtl Front_LeftCornerRoot;
    [HideInInspector]
    public ModelGroupCtl Front_CornerRoot;

    /// <summary>
    /// Cached for the None type by GetCenterOffset. It holds the centre of the child boards' bounds
    /// divided by the size on each axis, so the offset scales with later resizes.
    /// </summary>
    private Vector3? centerOffset = null;
    /// <summary>
    /// Cached pivot for the None type. GetLocalPivot measures it once from the child boards and
    /// reuses it on later calls.
    /// </summary>
    private Vector3? localPivot = null;
    /// <summary>
    /// Stops Init from running twice. AfreshInitState clears it so the next Init rebuilds the child
    /// lists.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// Makes InitInfo a one-time call; a later config is ignored.
    /// </summary>
    private bool isInitInfo = false;
    public bool isLock = false;
    /// <summary>
    /// When this is not None, GetLocalPivot and GetCenterOffset take their values from the axis
    /// table and do not look at componentType.
    /// </summary>
    public ModelClass.AxisType axisType = ModelClass.AxisType.None;
    public bool canMirror = true;
    /// <summary>
    /// Either 1 or -1. SetXMirror multiplies it by the mirror value on each non-root group,
    /// GeiXMirror multiplies it up the parent chain, and SetEditable uses it to flip where the left
    /// and right parts go.
    /// </summary>
    public int mirrorXValue = 1;
    public int mirrorYValue = 1;
    public UIClass.DoorDirection openDoorDirection = UIClass.DoorDirection.LeftOrRight;
    /// <summary>
    /// Whether this child sits inside the parent's insets on each axis. It decides whether
    /// SetInitScale and MatchingSize use the parent's inner or full size, and whether
    /// OnChangeScaleForParent adds the inset shift.
    /// </summary>
    public bool insideX = true;
    public bool insideY = true;
    public bool insideZ = true;
    /// <summary>
    /// When false, InitAllNode adds a Front_CornerRoot over the middle corner part, and the corner
    /// width setters also resize that part.
    /// </summary>
    [Header("中间保持不变？")]
    public bool middleKeep = true;

    /// <summary>
    /// A subset of childMAMs. It holds the direct boards plus the boards of id-0 child groups that
    /// are not themselves selectable.
    /// </summary>
    [HideInInspector]
    public List<ModelAttrModifier> selectChildMAMs = new List<ModelAttrModifier>();
    /// <summary>
    /// Boards owned by this group, rebuilt by Init. It holds the direct child boards plus the
    /// direct boards of every id-0 child group, gathered recursively by InitChild. Boards under
    /// numbered child groups stay only in those groups' own lists.
    /// </summary>
    [HideInInspector]
    public List<ModelAttrModifier> childMAMs = new List<ModelAttrModifier>();

    /// <summary>
    /// The id-0 child groups that InitChild merged into this group.
    /// </summary>
    [HideInInspector]
    public List<ModelGroupCtl> childMGCs = new List<ModelGroupCtl>();

    /// <summary>
    /// With this set, adding a 抽面 hides canHideComponents entries whose names start with 抽面板 and
    /// shows those starting with 面板. Removing the 抽面 reverses this.
    /// </summary>
    [Header("能隐藏的物体是否互斥，只显示一个")]
    public bool IsHideMutual;

    /// <summary>
    /// Turns on the editable layout. Init finds the Center/Left/Right/Front/Back/Up/Down parts by
    /// child name, and every resize calls SetEditable to share the size among them using the
    /// space_* values.
    /// </summary>
    [Header("可编辑物体的参数，如吊顶确定左右前后的值，不随着父物体的缩放而发生改变")]
    public bool IsEditable;

    public ModelGroupCtl Center_Editable;
    public ModelGroupCtl Left_Editable;
    public ModelGroupCtl Right_Editable;
    public ModelGroupCtl Front_Editable;
    public ModelGroupCtl Back_Editable;
    public ModelGroupCtl Up_Editable;
    public ModelGroupCtl Down_Editable;
    /// <summary>
    /// Fixed part sizes for SetEditable. A value of 0 means the part is not fixed, and the unfixed
    /// parts share what the fixed ones leave.
    /// </summary>
    public int space_Left;
    public int space_CenterX;
    public int space_Right;
    public int space_Front;
    public int space_CenterZ;
    public int space_Back;
    public int space_Up;
    public int space_CenterY;
    public int space_Down;
    /// <summary>
    /// Doors and drawer fronts listed on the column frame. InitDoors and AddMen add to it, and
    /// RemoveMen, reached through DeleteComponent, takes them out.
    /// </summary>
    [Header("门板")]
    public List<ModelGroupCtl> doors = new List<ModelGroupCtl>();

    [Header("能隐藏的物体列表")]
    public List<ComponentBase> canHideComponents = new List<ComponentBase>();

    [SerializeField]
    public ModelClass.ShareInfo shareInfo = null;

    /// <summary>
    /// Bend data; null means the group is flat. SetBendPaths builds or clears it, ChangeSizeFinish
    /// passes new sizes to it, and CurvedFunction bends the meshes from it.
    /// </summary>
    [SerializeField]
    public ModelClass.Deformed deformed = null;
    /// <summary>
    /// Boards of a frame grouped by side. SetBoardDic fills it, and ContainBoard and
    /// GetBoardDirection read it. GetFrame returns a stored entry before classifying again, and
    /// SetXMirror swaps the left and right entries.
    /// </summary>
    public Dictionary<ModelClass.BoardDirection, List<ModelAttrModifier>> boardDic = new Dictionary<ModelClass.BoardDirection, List<ModelAttrModifier>>();
    public int openAngle = 85;

    /// <summary>
    /// Door and window animators, filled on the first read of GetDoorWindowAnimCtls and kept
    /// afterwards.
    /// </summary>
    private DoorWindowAnimCtl[] dwacs;

    public long groupID
    {
        get => _groupID;
        set { _groupID = value; }
    }

    /// <summary>
    /// Stores the id only when one is given and modelGroupCtl is set (Init sets it to this).
    /// Otherwise the old id stays.
    /// </summary>
    public void SetGroupID(long? thisGroupID = null)
    {
        if (thisGroupID != null && modelGroupCtl != null)
        {
            _groupID = thisGroupID.Value;
        }
    }

    public void UnGroupID()
    {
        _groupID = 0;
    }

    public ModelGroupCtl parentModelGroupCtl
    {
        get => _parentModelGroupCtl;
        set => _parentModelGroupCtl = value;
    }

    public bool IsDeformed()
    {
        return deformed != null;
    }

    /// <summary>
    /// 宽高方向弯曲
    /// </summary>
    /// <param name="paths"></param>
    /// <param name="right">宽高轴方向</param>
    public void SetBendPaths(List<Vector2> paths, Vector3Int? right = null, Vector3Int? up = null, Vector3Int? Foreword = null, float precision = 0.02f)
    {
        // A null path list removes the bend. OnChangeScale then reruns at the current size, so
        // ChangeSizeFinish and CurvedFunction refresh the flat meshes.
        if (paths == null)
        {
            deformed = null;
            OnChangeScale(GetSize, true);
            return;
        }
        var pathbend = new ModelClass.PathBend();
        List<ModelClass.ChamferPoint> chamferPoints = new List<ModelClass.ChamferPoint>();
        // Each path point becomes a ChamferPoint with the same fixed extra arguments. The whole
        // path is held in one BendPoint at 0 on a single Bend.
        foreach (var item in paths)
        {
            var cp = new ModelClass.ChamferPoint(new ModelClass.MVector2(item), 0, 100, 100, 100, 10);
            chamferPoints.Add(cp);
        }
        pathbend.paths = chamferPoints;
        var point = new ModelClass.BendPoint(0);
        point.path = pathbend;
        var newBend = new ModelClass.Bend();
        newBend.points = new List<ModelClass.BendPoint>();
        newBend.points.Add(point);
        newBend.precision = precision;
        // The start and end points are the first and last path entries, so the list needs at least
        // one point for paths[0] to exist.
        newBend.sP.Set(paths[0]);
        newBend.eP.Set(paths[paths.Count - 1]);
        // The axis picks which size is bent. An x axis uses zoomWidth and also records zoomThick,
        // a y axis uses zoomHigh, and any other axis uses zoomThick. With right null, size and
        // axial keep whatever the new Bend holds.
        if (right != null)
        {
            if (Mathf.Abs(right.Value.x) > 0.5f)
            {
                newBend.size = zoomWidth;
                newBend.thick = zoomThick;
            }
            else if (Mathf.Abs(right.Value.y) > .5f)
            {
                newBend.size = zoomHigh;
            }
            else
            {
                newBend.size = zoomThick;
            }
            newBend.axial = new ModelClass.MVector3Int(right.Value);
        }
        // Bend.Equals decides whether the data changed. An equal bend returns before the remesh,
        // so repeating a call with the same path does no work.
        if (deformed != null && deformed.bend.Equals(newBend))
        {
            Debug.Log("数据相同不执行弯曲！");
            return;
        }
        deformed = new ModelClass.Deformed(ModelClass.DeformedType.BEND, newBend);
        OnChangeScale(GetSize, true);
    }

    /// <summary>
    /// The outer size including corners. The left corner's zoomWidth adds to the width and the
    /// right corner's zoomThick adds to the depth. Example: zoomWidth 800 with a 400-wide left
    /// corner gives x = 1200.
    /// </summary>
    public override Vector3 GetSize
    {
        get
        {
            return new Vector3(zoomWidth + GetLeftCornerWidth(), zoomHigh, zoomThick + GetRightCornerWidth());
        }
    }

    /// <summary>
    /// Gives the bent length when the bend runs along x. Otherwise it gives ZoomWidth with corners.
    /// GetTrueHigh and GetTrueThick do the same on their own axes.
    /// </summary>
    public float GetTrueWidth
    {
        get
        {
            if (deformed == null || deformed.bend == null || deformed.bend.axial.x < 1)
                return ZoomWidth;
            return deformed.bend.GetBendSize();
        }
    }

    public float GetTrueHigh
    {
        get
        {
            if (deformed == null || deformed.bend == null || deformed.bend.axial.y < 1)
                return ZoomHigh;
            return deformed.bend.GetBendSize();
        }
    }

    public float GetTrueThick
    {
        get
        {
            if (deformed == null || deformed.bend == null || deformed.bend.axial.z < 1)
                return ZoomThick;
            return deformed.bend.GetBendSize();
        }
    }

    /// <summary>
    /// The same width and depth as GetSize, including corners. Lowercase zoomWidth and zoomThick
    /// are the part without corners.
    /// </summary>
    public int ZoomWidth
    {
        get => zoomWidth + GetLeftCornerWidth();
    }

    public int ZoomHigh => zoomHigh;

    public int ZoomThick
    {
        get => zoomThick + GetRightCornerWidth();
    }

    /// <summary>
    /// 整体挂件的厚度设置
    /// </summary>
    /// <returns></returns>
    public int GetPlateThickness
    {
        get
        {
            // Picks the thin axis of a panel. A height under 50 wins first, then a width under 50,
            // and otherwise depth is taken. The tests read the real sizes, but the returned values
            // are the zoom sizes. Example: realHigh 18 returns ZoomHigh.
            if (realHigh < 50)
            {
                return ZoomHigh;
            }
            else if (realWidth < 50)
            {
                return ZoomWidth;
            }
            else
            {
                return ZoomThick;
            }
        }
    }

    /// <summary>
    /// Uses the same order of axes, but depth is only set when realThick is also under 50. A part
    /// with no thin axis is left unchanged.
    /// </summary>
    public void SetPlateThickness(int Value, bool compulsory = true)
    {
        if (realHigh < 50)
        {
            SetHigh(Value, compulsory);
        }
        else if (realWidth < 50)
        {
            SetWidth(Value, compulsory);
        }
        else if (realThick < 50)
        {
            SetThick(Value, compulsory);
        }
    }

    /// <summary>
    /// The position is in size units (transform units times 1000) and is lowered by pivot y times
    /// height, so y gives the bottom edge rather than the pivot. Example: pivot y 0.5 with height
    /// 600 lowers it by 300. A given root converts into that root's frame; a nested part in
    /// non-local mode converts into the root group's frame.
    /// </summary>
    public UIClass.RectTransfromData GetRectTransfromData(bool isLocal = true, Transform root = null)
    {

        if (thisTran == null)
            return null;
        var result = new UIClass.RectTransfromData();
        if (root != null)
        {
            Vector3 uiPos = root.InverseTransformPoint(thisTran.position) * 1000;
            result.SetPos(uiPos - Vector3.up * GetLocalPivot().y * zoomHigh);
        }
        else if (parentModelGroupCtl != null && parentModelGroupCtl != GetRootMGC() && !isLocal)
        {
            var rootMgc = GetRootMGC();
            Vector3 uiPos = rootMgc.thisTran.InverseTransformPoint(thisTran.position) * 1000;
            result.SetPos(uiPos - thisTran.up * GetLocalPivot().y * zoomHigh);
        }
        else
        {
            result.SetPos(GetLP - thisTran.up * GetLocalPivot().y * zoomHigh);
        }
        result.SetSize(GetSize);


        return result;
    }

    /// <summary>
    /// Caches FCLComm.IsDefaultCeBaoDingArk on the first read; later reads reuse that result.
    /// </summary>
    private bool? _IsDefaultCeBaoDingArk;
    public bool IsDefaultCeBaoDingArk
    {
        get
        {
            if (_IsDefaultCeBaoDingArk == null)
            {
                this._IsDefaultCeBaoDingArk = FCLComm.IsDefaultCeBaoDingArk(this);
            }
            return this._IsDefaultCeBaoDingArk.Value;
        }
    }

    public ModelClass.BlendentData blendent;
    public bool IsBlendentData() => blendent != null;

    #region 移/平板物体
    public void InitDoors()
    {
        // Only the column frame with a positive id scans. It walks all descendants and appends
        // numbered 平开门, 移门, 抽面 and 移门框 parts to doors, skipping ones already present. doors is not
        // cleared first, so parts that leave must be removed through RemoveMen.
        if (!IsColumnArk || componentId <= 0) return;
        List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>(true);
        ModelGroupCtl frame = null;
        foreach (var item in childs)
        {
            if (item.componentId == 0) continue;
            if (item.componentType == ModelClass.ComponentType.平开门 ||
            item.componentType == ModelClass.ComponentType.移门 ||
            item.componentType == ModelClass.ComponentType.抽面 ||
            item.componentType == ModelClass.ComponentType.移门框)
            {
                if (item.componentType == ModelClass.ComponentType.抽面)
                {
                    // For a 抽面 whose parent frame hides mutually, the frame's 抽面板 items are hidden
                    // and its 面板 items shown. This is the same toggle AddMen applies.
                    frame = item.parentModelGroupCtl;
                    if (frame != null && frame.canHideComponents.Count > 0 && frame.IsHideMutual)
                    {
                        foreach (var tempItem in frame.canHideComponents)
                        {
                            if (tempItem.name.StartsWith("抽面板"))
                            {
                                tempItem.SetShow(false);
                            }
                            if (tempItem.name.StartsWith("面板"))
                            {
                                tempItem.SetShow(true);
                            }
                        }
                    }
                }
                if (!doors.Contains(item))
                {
                    doors.Add(item);
                }
            }
        }
    }

    #endregion

    public override void Awake()
    {
        // Sets Play to false when an animator with a controller exists. Groups without one skip
        // this.
        animator = GetComponent<Animator>();
        if (animator != null && animator.runtimeAnimatorController != null)
        {
            animator.SetBool("Play", false);
        }
    }

    /// <summary>
    /// True when GetCoumnArk resolves to this group: either a numbered 外框, or the top of a chain
    /// that has no such frame.
    /// </summary>
    public bool IsColumnArk
    {
        get
        {
            if (GetCoumnArk() == this)
            {
                return true;
            }
            return false;
        }
    }


    /// <summary>
    /// 是否是地柜
    /// </summary>
    public bool IsFloorCabinet
    {
        get
        {
            if (this == null)
            {
                return false;
            }
            // Uses the world box with corners from GetMinAndMaxPoint(false). A world minimum y
            // under 0.5 counts as floor standing.
            var ppls = GetMinAndMaxPoint(false);
            if (ppls[0].y < 0.5f)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 是否是整体橱柜
    /// </summary>
    public bool IsAmbryArk
    {
        get
        {
            // Looks up the catalogue for componentId and compares its id with a fixed value.
            var catalUlg = ConfigDataManger.Instance.GetCatalogueForComID(componentId);
            if (catalUlg != null && catalUlg.id == 476)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 是否独立零件
    /// </summary>
    public bool IsIndependent
    {
        get
        {
            // A numbered part sitting directly under the root group, other than the 外框 and 选框
            // types.
            if (GetRootMGC() == parentModelGroupCtl && componentType != ModelClass.ComponentType.外框 && componentType != ModelClass.ComponentType.选框 && componentId > 0)
            {
                return true;
            }
            return false;
        }
    }



    /// <summary>
    /// 是否超厚,计算不准确问题
    /// </summary>
    /// <returns></returns>
    public int DoorExceed()
    {
        // Scans numbered direct child 平开门 parts and keeps the smallest GetLP_Z minus zoomThick.
        // The running value starts at 0, so the result is 0 or negative. Example: a door at z 10
        // with depth 20 gives -10.
        int thick = 0;
        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();
        types.Add(ModelClass.ComponentType.平开门);

        List<ModelGroupCtl> children = GetMGCsForChildOnType(types, false);

        if (children.Count > 0)
        {
            foreach (var item in children)
            {
                thick = Mathf.Min(thick, item.GetLP_Z - item.zoomThick);
            }
        }
        return thick;
    }

    /// <summary>
    /// 得到显示中的子板件
    /// </summary>
    /// <returns></returns>
    public List<ModelAttrModifier> SelectMAMs()
    {
        // Filters childMAMs by isShow. Boards under numbered child groups are not in childMAMs, so
        // they never appear here.
        List<ModelAttrModifier> results = new List<ModelAttrModifier>();
        foreach (var item in childMAMs)
        {
            if (item.isShow)
            {
                results.Add(item);
            }
        }
        return results;
    }

    /// <summary>
    /// 设置子板件的碰撞
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="containHidden">是否包含隐藏的板件</param>
    public void SetCollision(bool isShow, bool containHidden = false)
    {
        // Without containHidden, only boards whose renderer is enabled and whose GameObject is
        // active have their collider switched. The colliders of hidden boards keep their state.
        foreach (var item in childMAMs)
        {
            if (containHidden || (item.thisRenderer.enabled && item.gameObject.activeSelf))
            {
                item.meshCollider.enabled = isShow;
            }
        }
    }

    public void ChangeLayer(string targetLayer, string currentLayer = null)
    {
        // NameToLayer returns -1 for an unknown name, so the method logs and changes nothing. When
        // currentLayer is given, only boards on that layer move, which lets a caller swap one
        // layer for another without touching the rest.
        int layer = LayerMask.NameToLayer(targetLayer);
        if (layer == -1)
        {
            Debug.Log("Layer中不存在,请手动添加LayerName");
            return;
        }
        foreach (var item in childMAMs)
        {
            if (item != null)
            {
                if (currentLayer == null || LayerMask.NameToLayer(currentLayer) == item.gameObject.layer)
                {
                    item.gameObject.layer = layer;
                }
            }
        }
    }

    /// <summary>
    /// Adds to the caller's list through each board's GetMater; the list is not cleared first.
    /// </summary>
    public void GetMaterialNames(ref List<string> materNames)
    {
        foreach (var item in childMAMs)
        {
            if (item != null)
            {
                item.GetMater(ref materNames);
            }
        }
    }

    /// <summary>
    /// Starts an empty list and fills it through the ref overload.
    /// </summary>
    public List<long> GetTextureIDs()
    {
        List<long> ids = new List<long>();
        GetTextureIDs(ref ids);
        return ids;
    }

    public void GetTextureIDs(ref List<long> ids)
    {
        foreach (var item in childMAMs)
        {
            if (item != null)
            {
                item.GetTextureIDs(ref ids);
            }
        }
    }

    /// <summary>
    /// Adds this group's id once, skipping 0 and duplicates, then lets each board add its own ids
    /// to the same list.
    /// </summary>
    public void GetComponentIDs(ref List<long> ids)
    {
        if (componentId != 0 && !ids.Contains(componentId))
        {
            ids.Add(componentId);
        }
        foreach (var item in childMAMs)
        {
            if (item != null)
            {
                item.GetComponentIDs(ref ids);
            }
        }
    }

    public void InitInfo(BasicComponent config)
    {
        // Copies config data only once. Later calls return at once, even with a different config.
        if (isInitInfo)
        {
            return;
        }
        if (config == null)
        {
            Debug.Log("config为空，组件丢失");
            return;
        }
        component = config;
        // The config axis is turned into AxisType through its string name. An unknown name logs
        // and leaves None.
        if (!Enum.TryParse(config.axis.ToString(), out axisType))
        {
            Debug.Log("config.id=" + config.id.ToString() + "当前组件未设置轴心");
            axisType = ModelClass.AxisType.None;
        }
        // A 自定义模型 with no axis gets 中心, so its pivot and centre offset come from the centre entry
        // of the axis table.
        if (axisType == ModelClass.AxisType.None && config.GetComponentType() == ModelClass.ComponentType.自定义模型)
        {
            axisType = ModelClass.AxisType.中心;
        }
        componentId = config.id;
        ComponentName = config.name;
        // componentType comes from ConfigDataManger. config.GetComponentType is only used above
        // for the axis default.
        componentType = ConfigDataManger.Instance.GetComponentType(component);
        isInitInfo = true;
    }

    public void AfreshInitState()
    {
        isInit = false;
    }

    public override void Init()
    {
        if (isInit)
        {
            return;
        }
        // base.Init runs first. modelGroupCtl is then set to this, which SetGroupID checks.
        base.Init();
        modelGroupCtl = this;
        // The lists are cleared, so an Init after AfreshInitState does not count boards twice.
        childMAMs.Clear();
        selectChildMAMs.Clear();
        childMGCs.Clear();
        // Only direct children are read here. Deeper levels come in through InitChild, and only
        // under id-0 groups.
        List<ModelAttrModifier> mams = GetChildsComponent<ModelAttrModifier>();
        List<ModelGroupCtl> mgcs = GetChildsComponent<ModelGroupCtl>();
        if (mams.Count > 0)
        {
            childMAMs.AddRange(mams);
            selectChildMAMs.AddRange(childMAMs);
        }
        for (int i = 0; i < mgcs.Count; i++)
        {
            InitChild(mgcs[i]);
        }
        // Board init, side classification, materials, ActionInit, the editable lookup and layer
        // set-up run only for parts with a positive id or the 选框 type. Plain groups skip straight
        // to parent linking.
        if (componentId > 0 || componentType == ModelClass.ComponentType.选框)
        {
            for (int i = 0; i < childMAMs.Count; i++)
            {
                // Boards are initialised before SetBoardDic, which reads their stretch flags,
                // positions and renderer bounds, and before materials are applied.
                childMAMs[i].Init();
            }
            if (componentType == ModelClass.ComponentType.外框)
            {
                //设置可以放置转角的标识
                InitAllNode();
            }
            // Only 外框, 叉框 and 切角 frames classify their boards by side.
            if (componentType == ModelClass.ComponentType.外框 || componentType == ModelClass.ComponentType.叉框 || componentType == ModelClass.ComponentType.切角)
            {
                SetBoardDic();
            }
            for (int i = 0; i < childMAMs.Count; i++)
            {
                childMAMs[i].InitMaterialAndTexture();
            }
            ActionInit?.Invoke();
            // Editable parts are found by the child names 中, 前, 后, 左, 右, 上 and 下, and only when
            // the field is still empty. The front and back parts seed space_Front and space_Back
            // from realThick; the left and right parts seed space_Left and space_Right from
            // realWidth.
            if (IsEditable)
            {
                if (Center_Editable == null && transform.Find("中") != null)
                {
                    Center_Editable = transform.Find("中").GetComponent<ModelGroupCtl>();
                }
                if (Front_Editable == null && transform.Find("前") != null)
                {
                    Front_Editable = transform.Find("前").GetComponent<ModelGroupCtl>();
                    if (Front_Editable != null)
                    {
                        space_Front = Front_Editable.realThick;
                    }
                }
                if (Back_Editable == null && transform.Find("后") != null)
                {
                    Back_Editable = transform.Find("后").GetComponent<ModelGroupCtl>();
                    if (Back_Editable != null)
                    {
                        space_Back = Back_Editable.realThick;
                    }
                }
                if (Left_Editable == null && transform.Find("左") != null)
                {
                    Left_Editable = transform.Find("左").GetComponent<ModelGroupCtl>();
                    if (Left_Editable != null)
                    {
                        space_Left = Left_Editable.realWidth;
                    }
                }
                if (Right_Editable == null && transform.Find("右") != null)
                {
                    Right_Editable = transform.Find("右").GetComponent<ModelGroupCtl>();
                    if (Right_Editable != null)
                    {
                        space_Right = Right_Editable.realWidth;
                    }
                }
                if (Up_Editable == null && transform.Find("上") != null)
                {
                    Up_Editable = transform.Find("上").GetComponent<ModelGroupCtl>();
                }
                if (Down_Editable == null && transform.Find("下") != null)
                {
                    Down_Editable = transform.Find("下").GetComponent<ModelGroupCtl>();
                }
            }
            // Boards of 墙体, 横梁 and 柱子 groups are moved to the Wall layer.
            if (componentType == ModelClass.ComponentType.墙体 || componentType == ModelClass.ComponentType.横梁 || componentType == ModelClass.ComponentType.柱子)
            {
                for (int i = 0; i < childMAMs.Count; i++)
                {
                    childMAMs[i].gameObject.layer = LayerMask.NameToLayer("Wall");
                }
            }
            // A 吊顶 gets a ModelStateCtl, added if not already present, and initialises it for the
            // Up wall side.
            if (componentType == ModelClass.ComponentType.吊顶)
            {
                ZalreRen.UITools.AddMissingComponent<ModelStateCtl>(thisTran.gameObject).Init(WallSide.Up);
            }
        }
        // Parent linking happens only while no parent group is set. The nearest ancestor group
        // found from the transform parent gets this group's OnChangeScaleForParent, and
        // SetInitScale records the size ratios against it. A result on this same transform is
        // rejected.
        if (thisTran.parent != null)
        {
            ModelGroupCtl parentMGC = ZalreRen.UITools.GetComponentForParent<ModelGroupCtl>(thisTran.parent);
            if (parentMGC != null && parentMGC.transform != thisTran && parentModelGroupCtl == null)
            {
                parentMGC.AT_OnChangeScale += OnChangeScaleForParent;
                parentModelGroupCtl = parentMGC;
                SetInitScale();
            }
        }
        // Every direct child BooleanRTCtl is initialised after the group's own set-up.
        foreach (var item in modelGroupCtl.GetChildsComponent<BooleanRTCtl>())
        {
            item.Init();
        }
        isInit = true;
    }

    /// <summary>
    /// 根节点的尺寸按照内部外框的范围计算
    /// </summary>
    public void SetRootSize()
    {
        // Only the Root type does this. It sizes itself to the world box spanning its direct 外框
        // children, then reparents its direct child groups to itself.
        if (componentType == ModelClass.ComponentType.Root)
        {
            List<ModelGroupCtl> frames = GetMGCsForChildOnType(ModelClass.ComponentType.外框, false, false);
            if (frames.Count > 0)
            {
                List<Vector3> points = FCLComm.GetMiniAndMaxPoint(frames);
                // The world span is brought into local space and multiplied by 1000 to get size
                // units. Abs undoes axis flips from rotation or negative scale. Example: a span of
                // 2.4 transform units gives 2400.
                Vector3 size = thisTran.InverseTransformVector(points[1] - points[0]) * 1000;
                size = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z));
                Debug.Log("size=" + size.ToString());
                List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>();
                zoomWidth = Mathf.RoundToInt(size.x);
                realWidth = Mathf.RoundToInt(size.x);
                zoomHigh = Mathf.RoundToInt(size.y);
                realHigh = Mathf.RoundToInt(size.y);
                zoomThick = Mathf.RoundToInt(size.z);
                realThick = Mathf.RoundToInt(size.z);
                foreach (var item in childs)
                {
                    // Passing this as both the old and the new parent removes and re-adds the
                    // handler and reruns InitDoors. Each child therefore ends with one
                    // subscription and a fresh defaultLocalPositon, and SetInside(false)
                    // recomputes its ratios.
                    item.ChangeParent(this, this, true, false);
                }
            }
        }
    }

    /// <summary>
    /// 是否存在可以打开的门或抽屉
    /// </summary>
    /// <returns></returns>
    public bool CanOnPenDoor()
    {
        if (this == null)
        {
            return false;
        }
        // True if any descendant, active or not, of types 平开门, 移门, 移门框, 内抽, 外抽 or 套装门 has a
        // positive id.
        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();
        types.Add(ModelClass.ComponentType.平开门);
        types.Add(ModelClass.ComponentType.移门);
        types.Add(ModelClass.ComponentType.移门框);
        types.Add(ModelClass.ComponentType.内抽);
        types.Add(ModelClass.ComponentType.外抽);
        types.Add(ModelClass.ComponentType.套装门);
        return GetMGCsForChildOnType(types, true, false, true).Count > 0;
    }

    public void ChangeState(bool isSelect)
    {
    }

    /// <summary>
    /// Keeps the boards that carry no BooleanRTCtl component.
    /// </summary>
    public List<ModelAttrModifier> GetCanPlateEditor()
    {
        List<ModelAttrModifier> results = new List<ModelAttrModifier>();
        for (int i = 0; i < childMAMs.Count; i++)
        {
            if (childMAMs[i].GetComponent<BooleanRTCtl>() == null)
            {
                results.Add(childMAMs[i]);
            }
        }
        return results;
    }

    /// <summary>
    /// Numbered children are skipped and keep their own lists. An id-0 child is initialised, marked
    /// as not inside, and has its direct boards merged here; its child groups are then visited in
    /// turn. Because the child runs Init first, the same boards also sit in the child's own lists.
    /// </summary>
    private void InitChild(ModelGroupCtl child)
    {
        if (child.componentId == 0)
        {
            if (!childMGCs.Contains(child))
            {
                childMGCs.Add(child);
            }
            child.Init();
            child.SetInside(false);
            List<ModelAttrModifier> mams = child.GetChildsComponent<ModelAttrModifier>();
            if (mams.Count > 0)
            {
                childMAMs.AddRange(mams);
                // Boards go to selectChildMAMs only when the child is not selectable itself, so a
                // 墙体 child's boards are left out of that list.
                if (!child.IsCanSelectMGC())
                {
                    selectChildMAMs.AddRange(mams);
                }
            }
            List<ModelGroupCtl> mgcs = child.GetChildsComponent<ModelGroupCtl>();
            for (int i = 0; i < mgcs.Count; i++)
            {
                InitChild(mgcs[i]);
            }
        }
    }

    /// <summary>
    /// Passes the fade to each board in childMAMs, skipping destroyed ones.
    /// </summary>
    public void Fade(float opacity = 0.5f, bool hideKeepTransparent = false)
    {
        for (int i = 0; i < childMAMs.Count; i++)
        {
            if (childMAMs[i] != null)
            {
                childMAMs[i].Fade(opacity, hideKeepTransparent);
            }
        }
    }

    /// <summary>
    /// 获取统一移门
    /// </summary>
    /// <returns></returns>
    public List<ModelGroupCtl> GetYiMens()
    {
        // Reads the column frame's doors list and keeps the 移门 and 移门框 entries. GetCoumnArk falls
        // back to the top group, so it never returns null.
        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
        var columnArk = GetCoumnArk();
        for (int i = 0; i < columnArk.doors.Count; i++)
        {
            if (columnArk.doors[i].componentType == ModelClass.ComponentType.移门 ||
                columnArk.doors[i].componentType == ModelClass.ComponentType.移门框)
            {
                children.Add(columnArk.doors[i]);
            }
        }

        return children;
    }

    /// <summary>
    /// 当前组件内是否存在平开门
    /// </summary>
    /// <returns></returns>
    public List<ModelGroupCtl> GetPingKais()
    {
        // Unlike GetYiMens, this scans the column frame's descendants directly, id-0 ones
        // included, instead of its doors list. GetChouMians below does the same for 抽面.
        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
        var columnArk = GetCoumnArk();
        if (columnArk != null)
        {
            children = columnArk.GetMGCsForChildOnType(ModelClass.ComponentType.平开门, true, true);
        }
        return children;
    }

    /// <summary>
    ///当前组件内是否存在抽面
    /// </summary>
    /// <returns></returns>
    public List<ModelGroupCtl> GetChouMians()
    {
        List<ModelGroupCtl> children = new List<ModelGroupCtl>();
        var columnArk = GetCoumnArk();
        if (columnArk != null)
        {
            children = columnArk.GetMGCsForChildOnType(ModelClass.ComponentType.抽面, true, true);
        }
        return children;
    }
    /// <summary>
    /// 当前墙体中是否存在移门
    /// </summary>
    /// <returns></returns>
    public List<ModelGroupCtl> GetArkHaveYiMenForRoot()
    {
        // Checks each direct child of the root group. Each child resolves its own column frame
        // inside GetYiMens.
        List<ModelGroupCtl> results = new List<ModelGroupCtl>();
        var cols = GetRootMGC().GetChildsComponent<ModelGroupCtl>();
        foreach (var item in cols)
        {
            if (item.GetYiMens().Count > 0)
            {
                results.Add(item);
            }
        }
        return results;
    }

    //当前墙体中是否存在平开门或抽面
    public List<ModelGroupCtl> GetArkHavePingKaiOrChouMian()
    {
        // Collects the direct root children whose column frame holds a 平开门 or 抽面 among its
        // descendants.
        List<ModelGroupCtl> results = new List<ModelGroupCtl>();
        var cols = GetRootMGC().GetChildsComponent<ModelGroupCtl>();
        foreach (var item in cols)
        {
            if (item.GetPingKais().Count > 0 || item.GetChouMians().Count > 0)
            {
                results.Add(item);
            }
        }
        return results;
    }

    /// <summary>
    /// Only parts listed in this group's own doors are passed on to RemoveMen.
    /// </summary>
    public void DeleteComponent(ModelGroupCtl mgc)
    {
        if (mgc == null)
        {
            return;
        }
        if (doors.Contains(mgc))
        {
            RemoveMen(mgc);
        }
    }

    public void AddMen(ModelGroupCtl mgc, bool isOperation = true)
    {
        if (mgc == null)
        {
            Debug.Log("添加的门板为空!");
            return;
        }
        // When the first sliding door appears in the whole root, every root child with a hinged
        // door or drawer front is shifted by FCLComm.verticalHingedDoorThick through AddRetract;
        // RemoveMen shifts them back when the last one goes. This test must run before the door is
        // added below, or GetYiMens would already count it.
        if (isOperation)
        {
            if (mgc.componentType == ModelClass.ComponentType.移门 || mgc.componentType == ModelClass.ComponentType.移门框)
            {
                //当前墙体中不存在移门而且内部组件中不存在移门
                if (GetArkHaveYiMenForRoot().Count == 0 && GetYiMens().Count == 0)
                {
                    //其他柜体需要向前推
                    var coloumeArks = GetArkHavePingKaiOrChouMian();
                    for (int i = 0; i < coloumeArks.Count; i++)
                    {
                        coloumeArks[i].AddRetract(FCLComm.verticalHingedDoorThick);
                    }
                }
            }
        }
        // The column frame resolved here is the list that ordinary groups register the door on.
        var columnArk = GetCoumnArk();
        if (mgc.componentType == ModelClass.ComponentType.抽面)
        {
            if (isOperation)
            {
                var frame = mgc.parentModelGroupCtl;//框体
                if (frame != null && frame.canHideComponents.Count > 0 && frame.IsHideMutual)
                {
                    foreach (var tempItem in frame.canHideComponents)
                    {
                        if (tempItem.name.StartsWith("抽面板"))
                        {
                            tempItem.SetShow(false);
                        }
                        if (tempItem.name.StartsWith("面板"))
                        {
                            tempItem.SetShow(true);
                        }
                    }
                }
            }
        }

        //同一个组件内部不做重复添加
        if (!columnArk.doors.Contains(mgc))
        {
            //不属于当前组件
            if (mgc.GetCoumnArk() != this && mgc.parentModelGroupCtl != null && mgc.parentModelGroupCtl.componentType != ModelClass.ComponentType.方向)
            {
                // A door that belongs to another column frame is first moved under this group,
                // unless its parent is a 方向 node.
                mgc.ChangeParent(mgc.parentModelGroupCtl, this, true);
            }
            // A 选框 keeps the door on its own list. Every other group registers it on the column
            // frame.
            if (componentType == ModelClass.ComponentType.选框 && !doors.Contains(mgc))
            {
                doors.Add(mgc);
            }
            else
            {
                if (!columnArk.doors.Contains(mgc))
                {
                    columnArk.doors.Add(mgc);
                }
            }
        }

        //虚拟门墙体内第一次添加平开门柜体需要全部柜体向前移动
        if (isOperation && doors.Count == 1)
        {
            // The count reads this group's own list, which is the list just added to when this
            // group is a 选框 or is its own column frame. If a sliding door already exists somewhere
            // in the root, the first hinged door or drawer front here shifts this group by the
            // same thickness.
            if (mgc.componentType == ModelClass.ComponentType.平开门 || mgc.componentType == ModelClass.ComponentType.抽面)
            {
                if (GetArkHaveYiMenForRoot().Count > 0)
                {
                    AddRetract(FCLComm.verticalHingedDoorThick);
                }
            }
        }
    }

    public void RemoveMen(ModelGroupCtl mgc)
    {
        if (mgc == null)
        {
            return;
        }
        if (doors.Contains(mgc))
        {
            doors.Remove(mgc);
            if (mgc.componentType == ModelClass.ComponentType.移门 || mgc.componentType == ModelClass.ComponentType.移门框)
            {
                // When the frame's last sliding door goes, numbered children are shifted back by
                // FCLComm.addAlidingRetract and the direct 滑轨 children are deleted.
                if (GetYiMens().Count == 0)
                {
                    SetChildMGCAddRetract(-FCLComm.addAlidingRetract);
                    DeleleSlidingRail();
                }
                // If no sliding door remains anywhere under the root, the groups with hinged doors
                // or drawer fronts get back the shift that AddMen gave them.
                if (GetArkHaveYiMenForRoot().Count == 0)
                {
                    //其他柜体需要向前推
                    var coloumeArks = GetArkHavePingKaiOrChouMian();
                    for (int i = 0; i < coloumeArks.Count; i++)
                    {
                        coloumeArks[i].AddRetract(-FCLComm.verticalHingedDoorThick);
                    }
                }
            }
            if (mgc.componentType == ModelClass.ComponentType.平开门 || mgc.componentType == ModelClass.ComponentType.抽面)
            {
                //当前墙体中没有平开门
                if (GetArkHaveYiMenForRoot().Count > 0 && GetPingKais().Count == 0 && GetChouMians().Count == 0)
                {
                    // When sliding doors remain in the root but this frame has no hinged door or
                    // drawer front left, this group undoes its own shift.
                    AddRetract(-FCLComm.verticalHingedDoorThick);
                }
            }
            // Reverses AddMen's 面板/抽面板 toggle. Null entries are skipped here.
            if (mgc.componentType == ModelClass.ComponentType.抽面)
            {
                var frame = mgc.parentModelGroupCtl;//框体
                if (frame != null && frame.canHideComponents.Count > 0 && frame.IsHideMutual)
                {
                    foreach (var tempItem in frame.canHideComponents)
                    {
                        if (tempItem != null)
                        {
                            if (tempItem.name.StartsWith("抽面板"))
                            {
                                tempItem.SetShow(true);
                            }
                            if (tempItem.name.StartsWith("面板"))
                            {
                                tempItem.SetShow(false);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// /删除滑轨
    /// </summary>
    public void DeleleSlidingRail()
    {
        // Checks direct children only. Each 滑轨 is handed to the active viewer's model controller
        // for deletion.
        List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>();
        for (int i = 0; i < childs.Count; i++)
        {
            if (childs[i].componentType == ModelClass.ComponentType.滑轨)
            {
                ModelViewer.ActivateModelViewer.modelCtrl.Delete(childs[i]);
            }
        }
    }
    #region 坐标处理

    /// <summary>
    /// The pivot is given as a fraction of the size on each axis, where 0 is the minimum side and 1
    /// the maximum. Example: pivot (0.5, 0, 0) on a box of 800×2000×600 places the transform at
    /// mid-width, at the bottom and on the minimum-z face.
    /// </summary>
    public Vector3 GetLocalPivot()
    {
        Vector3 localPivot = new Vector3(0.5f, 0.5f, 0);
        // A set axisType wins over componentType. The corner checks run first, but any listed axis
        // value in the switch replaces their result; they only last for axis values that fall to
        // the default branch.
        if (axisType != ModelClass.AxisType.None)
        {
            //在组里面可能是阴阳角
            if (FCLComm.IsCorner(this))
            {
                if (parentModelGroupCtl.rightModelGroupCtl == this)
                {
                    localPivot = new Vector3(0.5f, 0, 1);
                }
                if (parentModelGroupCtl.leftModelGroupCtl == this)
                {
                    localPivot = new Vector3(1, 0, 0);
                }
            }
            switch (axisType)
            {
                case ModelClass.AxisType.中心:
                    localPivot = new Vector3(0.5f, 0.5f, 0.5f);
                    break;
                case ModelClass.AxisType.前下:
                    localPivot = new Vector3(0.5f, 0, 0);
                    break;
                case ModelClass.AxisType.前中:
                    localPivot = new Vector3(0.5f, 0.5f, 0);
                    break;
                case ModelClass.AxisType.前上:
                    localPivot = new Vector3(0.5f, 1f, 0);
                    break;
                case ModelClass.AxisType.上中:
                    localPivot = new Vector3(0.5f, 1f, 0.5f);
                    break;
                case ModelClass.AxisType.后上:
                    localPivot = new Vector3(0.5f, 1f, 1f);
                    break;
                case ModelClass.AxisType.后中:
                    localPivot = new Vector3(0.5f, 0.5f, 1f);
                    break;
                case ModelClass.AxisType.后下:
                    localPivot = new Vector3(0.5f, 0, 1f);
                    break;
                case ModelClass.AxisType.下中:
                    localPivot = new Vector3(0.5f, 0, 0.5f);
                    break;
                default:
                    break;
            }
            return localPivot;
        }
        // With no axis set, the pivot comes from the component type. Corner 外框 and 方向 frames take
        // the pivot of the side they fill.
        switch (componentType)
        {
            case ModelClass.ComponentType.切角:
                localPivot = new Vector3(0.5f, 0.5f, 0);
                break;
            case ModelClass.ComponentType.方向:
            case ModelClass.ComponentType.外框:
                if (FCLComm.IsCorner(this))
                {
                    if (parentModelGroupCtl.rightModelGroupCtl == this)
                    {
                        localPivot = new Vector3(0.5f, 0, 1);
                    }
                    if (parentModelGroupCtl.leftModelGroupCtl == this)
                    {
                        localPivot = new Vector3(1, 0, 0);
                    }
                }
                else
                {
                    localPivot = new Vector3(0.5f, 0, 0);
                }
                break;
            case ModelClass.ComponentType.平开门:
            case ModelClass.ComponentType.移门:
            case ModelClass.ComponentType.拉手:
            case ModelClass.ComponentType.挂壁组件:
                localPivot = new Vector3(0.5f, 0.5f, 1f);
                break;
            case ModelClass.ComponentType.Root:
            case ModelClass.ComponentType.横梁:
            case ModelClass.ComponentType.柱子:
            case ModelClass.ComponentType.落地组件:
            case ModelClass.ComponentType.墙体:
            case ModelClass.ComponentType.套装门:
            case ModelClass.ComponentType.窗户:
                localPivot = new Vector3(0.5f, 0, 0.5f);
                break;
            case ModelClass.ComponentType.靠墙组件:
                localPivot = new Vector3(0.5f, 0, 1);
                break;
            case ModelClass.ComponentType.移门框:
            case ModelClass.ComponentType.芯板:
            case ModelClass.ComponentType.横条:
                localPivot = new Vector3(0.5f, 0.5f, 0.5f);
                break;
            case ModelClass.ComponentType.吊顶:
            case ModelClass.ComponentType.吊顶组件:
                localPivot = new Vector3(0.5f, 1f, 0.5f);
                break;
            case ModelClass.ComponentType.None:
                // For the None type the pivot is measured once from the centre of the board bounds
                // and then cached, which needs at least one shown board with a renderer. Example:
                // a centre at local x 100 in an 800-wide group gives 100/800 + 0.5 = 0.625.
                if (!this.localPivot.HasValue)
                {
                    var result = thisTran.InverseTransformPoint(GetBounds(childMAMs).Value.center) * 1000;
                    this.localPivot = new Vector3(result.x / zoomWidth + 0.5f, result.y / zoomHigh + 0.5f, result.z / zoomThick + 0.5f);
                    return this.localPivot.Value;
                }
                else
                {
                    return this.localPivot.Value;
                }
            case ModelClass.ComponentType.选框:
                localPivot = new Vector3(0.5f, 0.5f, 0f);
                break;
            case ModelClass.ComponentType.自定义模型:
                localPivot = new Vector3(0.5f, 0.5f, 0.5f);
                break;
            default:
                localPivot = new Vector3(0.5f, 0.5f, 0f);
                break;
        }
        return localPivot;
    }

    /// <summary>
    /// 如果是居中轴线，则不能拉高和拉低
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCenterOffset()
    {
        // Returns the vector from the transform origin to the box centre, in size units, chosen
        // from the same axis or type tables as GetLocalPivot. Example: 前下 on a box of 800×2000×600
        // gives (0, 1000, 300).
        Vector3 offset = Vector3.zero;
        if (axisType != ModelClass.AxisType.None)
        {
            //在组里面可能是阴阳角
            if (FCLComm.IsCorner(this))
            {
                if (parentModelGroupCtl.rightModelGroupCtl == this)
                {
                    offset = new Vector3(0, zoomHigh, -zoomThick) / 2;
                }
                if (parentModelGroupCtl.leftModelGroupCtl == this)
                {
                    offset = new Vector3(-zoomWidth, zoomHigh, 0) / 2;
                }
            }
            // As in GetLocalPivot, any listed axis value replaces the corner result worked out
            // just above.
            switch (axisType)
            {
                case ModelClass.AxisType.中心:
                    offset = new Vector3(0, 0, 0);
                    break;
                case ModelClass.AxisType.前下:
                    offset = new Vector3(0, zoomHigh, zoomThick) / 2;
                    break;
                case ModelClass.AxisType.前中:
                    offset = new Vector3(0, 0, zoomThick) / 2;
                    break;
                case ModelClass.AxisType.前上:
                    offset = new Vector3(0, -zoomHigh, zoomThick) / 2;
                    break;
                case ModelClass.AxisType.上中:
                    offset = new Vector3(0, -zoomHigh, 0) / 2;
                    break;
                case ModelClass.AxisType.后上:
                    offset = new Vector3(0, -zoomHigh, -zoomThick) / 2;
                    break;
                case ModelClass.AxisType.后中:
                    offset = new Vector3(0, 0, -zoomThick) / 2;
                    break;
                case ModelClass.AxisType.后下:
                    offset = new Vector3(0, zoomHigh, -zoomThick) / 2;
                    break;
                case ModelClass.AxisType.下中:
                    offset = new Vector3(0, zoomHigh, 0) / 2;
                    break;
                default:
                    break;
            }
            return offset;
        }
        switch (componentType)
        {
            case ModelClass.ComponentType.切角:
                offset = new Vector3(0, 0, zoomThick) / 2;
                break;
            case ModelClass.ComponentType.方向:
            case ModelClass.ComponentType.外框:
                if (FCLComm.IsCorner(this))
                {
                    if (parentModelGroupCtl.rightModelGroupCtl == this)
                    {
                        offset = new Vector3(0, zoomHigh, -zoomThick) / 2;
                    }
                    if (parentModelGroupCtl.leftModelGroupCtl == this)
                    {
                        offset = new Vector3(-zoomWidth, zoomHigh, 0) / 2;
                    }
                }
                else
                {
                    offset = new Vector3(0, zoomHigh, zoomThick) / 2;
                }
                break;
            case ModelClass.ComponentType.平开门:
            case ModelClass.ComponentType.移门:
            case ModelClass.ComponentType.拉手:
            case ModelClass.ComponentType.挂壁组件:
                offset = new Vector3(0, 0, -zoomThick) / 2;
                break;
            case ModelClass.ComponentType.靠墙组件:
                offset = new Vector3(0, zoomHigh, -zoomThick) / 2;
                break;
            case ModelClass.ComponentType.Root:
            case ModelClass.ComponentType.横梁:
            case ModelClass.ComponentType.柱子:
            case ModelClass.ComponentType.落地组件:
            case ModelClass.ComponentType.墙体:
            case ModelClass.ComponentType.套装门:
            case ModelClass.ComponentType.窗户:
                offset = new Vector3(0, zoomHigh, 0) / 2;
                break;
            case ModelClass.ComponentType.选框:
            case ModelClass.ComponentType.移门框:
            case ModelClass.ComponentType.芯板:
            case ModelClass.ComponentType.横条:
            case ModelClass.ComponentType.自定义模型:
                offset = new Vector3(0, 0, 0) / 2;
                break;
            case ModelClass.ComponentType.吊顶:
            case ModelClass.ComponentType.吊顶组件:
                offset = new Vector3(0, -zoomHigh, 0) / 2;
                break;
            case ModelClass.ComponentType.None:
                // For the None type, the board centre is cached as a fraction of the size so that
                // the offset follows later resizes. Without boards, the centre is taken at half
                // height and half depth.
                if (childMAMs.Count > 0)
                {
                    if (!centerOffset.HasValue)
                    {
                        var result = thisTran.InverseTransformPoint(GetBounds(childMAMs).Value.center) * 1000;
                        centerOffset = new Vector3(result.x / zoomWidth, result.y / zoomHigh, result.z / zoomThick);
                    }
                    offset = new Vector3(centerOffset.Value.x * zoomWidth, centerOffset.Value.y * zoomHigh, centerOffset.Value.z * zoomThick);
                }
                else
                {
                    offset = new Vector3(0, zoomHigh, zoomThick) / 2;
                }
                break;
            default:
                offset = new Vector3(0, 0, zoomThick) / 2;
                break;
        }
        return offset;
    }

    public Vector3 GetCenterPositon(bool containCorner = false)
    {
        // Unity's == treats a destroyed component as null, so a call on a stale reference returns
        // zero instead of throwing.
        if (this == null)
        {
            return Vector3.zero;
        }
        // The offset is converted from size units to transform units, and TransformPoint then
        // takes it into world space with the transform's scale and rotation.
        var offset = GetCenterOffset() / 1000;
        if (containCorner)
        {
            // The corners extend toward -x and -z, so the centre of the widened box moves half of
            // each corner width that way. Example: a 400-wide left corner moves it by 0.2 along
            // local -x.
            offset = offset - Vector3.right * GetLeftCornerWidth() / 2000 - Vector3.forward * GetRightCornerWidth() / 2000;
        }

        Vector3 center = Vector3.zero;
        if (thisTran != null)
        {
            center = thisTran.TransformPoint(offset);
        }
        return center;
    }

    public Vector3 GetPointForCenter(Vector3 centerPos)
    {
        if (IsCornerColumnArk())
        {
            // This is the reverse of the centre lookup: from a wanted world centre it returns
            // where the transform origin must go. Corner frames build the offset from half the
            // corner widths and depth instead of the table offset.
            Vector3 centerOffset = GetCenterOffset();
            Vector3 offset = GetLeftCornerWidth() * thisTran.right / 2 + (GetRightCornerWidth() - zoomThick) * thisTran.forward / 2 - thisTran.up * centerOffset.y;
            return centerPos + offset / 1000;
        }
        else
        {
            // Ordinary groups subtract the table offset along the transform's world axes,
            // converted from size units.
            var offset = GetCenterOffset();
            return centerPos - (thisTran.forward * offset.z + thisTran.right * offset.x + thisTran.up * offset.y) / 1000;
        }
    }

    public List<Vector3> GetInsideMinAndMaxPoint()
    {
        Vector3? minPoint = null;
        Vector3? maxPoint = null;

        List<Vector3> vector3s = new List<Vector3>();

        Vector3 center = GetCenterOffset();
        vector3s.Add(thisTran.TransformPoint(new Vector3(center.x - zoomWidth / 2f + thickness_Left, center.y - zoomHigh / 2f + thickness_Down, center.z - zoomThick / 2f + thickness_Back) / 1000));
        vector3s.Add(thisTran.TransformPoint(new Vector3(center.x + zoomWidth / 2f - thickness_Right, center.y - zoomHigh / 2f + thickness_Down, center.z - zoomThick / 2f + thickness_Back) / 1000));
        vector3s.Add(thisTran.TransformPoint(new Vector3(center.x + zoomWidth / 2f - thickness_Right, center.y - zoomHigh / 2f + thickness_Down, center.z + zoomThick / 2f - thickness_Front) / 1000));
        vector3s.Add(thisTran.TransformPoint(new Vector3(center.x - zoomWidth / 2f + thickness_Left, center.y - zoomHigh / 2f + thickness_Down, center.z + zoomThick / 2f - thickness_Front) / 1000));
        vector3s.Add(thisTran.TransformPoint(new Vector3(center.x - zoomWidth / 2f + thickness_Left, center.y + zoomHigh / 2f - thickness_Up, center.z - zoomThick / 2f + thickness_Back) / 1000));
        vector3s.Add(thisTran.TransformPoint(new Vector3(center.x + zoomWidth / 2f - thickness_Right, center.y + zoomHigh / 2f - thickness_Up, center.z - zoomThick / 2f + thickness_Back) / 1000));
        vector3s.Add(thisTran.TransformPoint(new Vector3(center.x + zoomWidth / 2f - thickness_Right, center.y + zoomHigh / 2f - thickness_Up, center.z + zoomThick / 2f - thickness_Front) / 1000));
        vector3s.Add(thisTran.TransformPoint(new Vector3(center.x - zoomWidth / 2f + thickness_Left, center.y + zoomHigh / 2f - thickness_Up, center.z + zoomThick / 2f - thickness_Front) / 1000));
        // The eight corners of the box, shrunk by the thickness_* insets, are transformed and
        // folded into per-axis world min and max, so rotation is handled. Example: width 800 with
        // left and right insets of 18 gives inner x from -382 to 382 around the centre.
        for (int i = 0; i < vector3s.Count; i++)
        {
            if (!minPoint.HasValue || !maxPoint.HasValue)
            {
                minPoint = vector3s[i];
                maxPoint = vector3s[i];
            }
            else
            {
                minPoint = new Vector3(Mathf.Min(minPoint.Value.x, vector3s[i].x)
                    , Mathf.Min(minPoint.Value.y, vector3s[i].y), Mathf.Min(minPoint.Value.z, vector3s[i].z));
                maxPoint = new Vector3(Mathf.Max(maxPoint.Value.x, vector3s[i].x)
                    , Mathf.Max(maxPoint.Value.y, vector3s[i].y), Mathf.Max(maxPoint.Value.z, vector3s[i].z));
            }
        }
        vector3s.Clear();
        vector3s.Add(minPoint.Value);
        vector3s.Add(maxPoint.Value);
        return vector3s;
    }



    //台面
    private List<Vector3> GetMinAndMaxPointForRender(bool convertLocal = false)
    {
        List<Vector3> vector3s = new List<Vector3>();
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        // The box starts with zero size at the transform position, so that point is always inside.
        // It then grows over the renderers of active children.
        var bounds = new Bounds(transform.position, Vector3.zero);
        foreach (var renderer in renderers)
        {
            bounds.Encapsulate(renderer.bounds);
        }
        Vector3? minPoint = null;
        Vector3? maxPoint = null;
        // In local mode only the two world corners are mapped into this transform's space.
        if (convertLocal)
        {
            minPoint = thisTran.InverseTransformPoint(bounds.min);
            maxPoint = thisTran.InverseTransformPoint(bounds.max);
        }
        else
        {
            minPoint = bounds.min;
            maxPoint = bounds.max;
        }
        vector3s.Add(minPoint.Value);
        vector3s.Add(maxPoint.Value);
        return vector3s;
    }
    /// <summary>
    /// 得到最大最小坐标点，第一个是最小，第二个是最大
    /// </summary>
    /// <param name="convertLocal">是世界坐标(false)还是局部坐标</param>
    /// <param name="includeCorner">是否包含转角</param>
    /// <returns></returns>
    public List<Vector3> GetMinAndMaxPoint(bool convertLocal = false, bool includeCorner = true)
    {
        if (this == null)
        {
            return null;
        }
        // 台面 uses renderer bounds instead of the stored sizes.
        if (componentType == ModelClass.ComponentType.台面)
        {
            return GetMinAndMaxPointForRender(convertLocal);
        }
        List<Vector3> vector3s = new List<Vector3>();
        if (!convertLocal)
        {
            Vector3 center = GetCenterPositon(includeCorner);

            Vector3? minPoint = null;
            Vector3? maxPoint = null;
            // Half extents in transform units. includeCorner switches between the corner-inclusive
            // and plain sizes. Example: width 800 gives 0.4.
            Vector3 pointDir = (Vector3.right * (includeCorner ? ZoomWidth : zoomWidth) + Vector3.forward * (includeCorner ? ZoomThick : zoomThick) + Vector3.up * (includeCorner ? ZoomHigh : zoomHigh)) / 2 / 1000;
            // The extents are divided by localScale because TransformVector applies the scale
            // again. Abs keeps them positive under mirrored scale.
            pointDir = new Vector3(Mathf.Abs(pointDir.x / thisTran.localScale.x), Mathf.Abs(pointDir.y / thisTran.localScale.y), Mathf.Abs(pointDir.z / thisTran.localScale.z));
            vector3s.Add(center + thisTran.TransformVector(new Vector3(pointDir.x, pointDir.y, pointDir.z)));
            vector3s.Add(center + thisTran.TransformVector(new Vector3(-pointDir.x, pointDir.y, pointDir.z)));
            vector3s.Add(center + thisTran.TransformVector(new Vector3(pointDir.x, -pointDir.y, pointDir.z)));
            vector3s.Add(center + thisTran.TransformVector(new Vector3(pointDir.x, pointDir.y, -pointDir.z)));
            vector3s.Add(center + thisTran.TransformVector(new Vector3(-pointDir.x, -pointDir.y, pointDir.z)));
            vector3s.Add(center + thisTran.TransformVector(new Vector3(-pointDir.x, pointDir.y, -pointDir.z)));
            vector3s.Add(center + thisTran.TransformVector(new Vector3(pointDir.x, -pointDir.y, -pointDir.z)));
            vector3s.Add(center + thisTran.TransformVector(new Vector3(-pointDir.x, -pointDir.y, -pointDir.z)));
            // The eight rotated corners are folded into an axis-aligned world min and max.
            for (int i = 0; i < vector3s.Count; i++)
            {
                if (!minPoint.HasValue || !maxPoint.HasValue)
                {
                    minPoint = vector3s[i];
                    maxPoint = vector3s[i];
                }
                else
                {
                    minPoint = new Vector3(Mathf.Min(minPoint.Value.x, vector3s[i].x), Mathf.Min(minPoint.Value.y, vector3s[i].y), Mathf.Min(minPoint.Value.z, vector3s[i].z));
                    maxPoint = new Vector3(Mathf.Max(maxPoint.Value.x, vector3s[i].x), Mathf.Max(maxPoint.Value.y, vector3s[i].y), Mathf.Max(maxPoint.Value.z, vector3s[i].z));
                }
            }
            vector3s.Clear();
            vector3s.Add(minPoint.Value);
            vector3s.Add(maxPoint.Value);
        }
        else
        {
            // In local mode the box is centred on the offset from the table, and its sizes always
            // include the corners.
            Vector3 center = GetCenterOffset() / 1000;
            vector3s.Add(center - new Vector3(ZoomWidth, ZoomHigh, ZoomThick) / 2000);
            vector3s.Add(center + new Vector3(ZoomWidth, ZoomHigh, ZoomThick) / 2000);
        }

        return vector3s;
    }
    #endregion


    /// <summary>
    /// Moves this group under newMGC and rewires it. The old column frame drops it from doors and
    /// rebuilds its list, the scale subscription moves from the old parent to the new one, and the
    /// new column frame rebuilds its door list. SetInside then recomputes initScale against the new
    /// parent, and defaultLocalPositon records the new place as the base for later parent resizes.
    /// </summary>
    public void ChangeParent(ModelGroupCtl oldMGC, ModelGroupCtl newMGC, bool isInside = true, bool refreshName = false)
    {
        if (thisTran == null || newMGC == null)
        {
            return;
        }
        // If a sibling already has this name, or refreshName is set, FCLComm.SetComponentName
        // renames the group. The single | evaluates both sides.
        if (newMGC.transform.Find(name) != null | refreshName)
        {

            FCLComm.SetComponentName(this);
        }
        // Transform.SetParent keeps the world position by default, so only the local position
        // changes to the new parent's frame.
        thisTran.SetParent(newMGC.thisTran);
        if (oldMGC != null)
        {
            var oldMc = oldMGC.GetCoumnArk();
            oldMc.DeleteComponent(this);
            oldMGC.AT_OnChangeScale -= OnChangeScaleForParent;
            oldMc.InitDoors();
        }

        if (newMGC != null)
        {
            newMGC.AT_OnChangeScale += OnChangeScaleForParent;
            this.parentModelGroupCtl = newMGC;
            newMGC.GetCoumnArk().InitDoors();
        }
        SetInside(isInside);
        defaultLocalPositon = thisTran.localPosition;
    }


    #region 转角


    /// <summary>
    /// Moves to the next node to the left of the node holding select. The ring is this, LeftRoot,
    /// BackRoot, RightRoot, then Front_RightCornerRoot (or this), Left_RightCornerRoot,
    /// Front_CornerRoot or Front_LeftCornerRoot, and back to LeftRoot. Null comes back when
    /// select's parent is in no branch or the next node is missing.
    /// </summary>
    public ModelGroupCtl GetLeftNode(ModelGroupCtl select)
    {
        if (select.parentModelGroupCtl == this && LeftRoot != null)
        {
            return LeftRoot;
        }
        else if (select.parentModelGroupCtl == LeftRoot && BackRoot != null)
        {
            return BackRoot;
        }
        else if (select.parentModelGroupCtl == BackRoot && RightRoot != null)
        {
            return RightRoot;
        }
        else if (select.parentModelGroupCtl == RightRoot)
        {
            if (Front_RightCornerRoot != null)
            {
                return Front_RightCornerRoot;
            }
            else
            {
                return this;
            }
        }
        else if (select.parentModelGroupCtl == Front_RightCornerRoot && Left_RightCornerRoot != null)
        {
            return Left_RightCornerRoot;
        }
        else if (select.parentModelGroupCtl == Left_RightCornerRoot && Front_LeftCornerRoot != null)
        {
            if (Front_CornerRoot != null)
            {
                return Front_CornerRoot;
            }
            else if (Front_LeftCornerRoot != null)
            {
                return Front_LeftCornerRoot;
            }
        }
        else if (select.parentModelGroupCtl == Front_CornerRoot && Front_LeftCornerRoot != null)
        {
            return Front_LeftCornerRoot;
        }
        else if (select.parentModelGroupCtl == Front_LeftCornerRoot && LeftRoot != null)
        {
            return LeftRoot;
        }
        return null;
    }

    /// <summary>
    /// Ring from this to DownRoot, then BackRoot, then UpRoot, and back to this. GetUpNode walks
    /// the same ring the other way.
    /// </summary>
    public ModelGroupCtl GetDownNode(ModelGroupCtl select)
    {
        if (select.parentModelGroupCtl == this && DownRoot != null)
        {
            return DownRoot;
        }
        else if (select.parentModelGroupCtl == DownRoot && BackRoot != null)
        {
            return BackRoot;
        }
        else if (select.parentModelGroupCtl == BackRoot && UpRoot != null)
        {
            return UpRoot;
        }
        else if (select.parentModelGroupCtl == UpRoot)
        {
            return this;
        }
        return null;
    }

    public ModelGroupCtl GetUpNode(ModelGroupCtl select)
    {
        if (select.parentModelGroupCtl == this && UpRoot != null)
        {
            return UpRoot;
        }
        else if (select.parentModelGroupCtl == UpRoot && BackRoot != null)
        {
            return BackRoot;
        }
        else if (select.parentModelGroupCtl == BackRoot && DownRoot != null)
        {
            return DownRoot;
        }
        else if (select.parentModelGroupCtl == DownRoot)
        {
            return this;
        }
        return null;
    }

    /// <summary>
    /// Ring in the opposite direction to GetLeftNode: this, Left_RightCornerRoot (or RightRoot),
    /// Front_RightCornerRoot, RightRoot, BackRoot, LeftRoot, Front_LeftCornerRoot (or this), then
    /// Front_CornerRoot or Left_RightCornerRoot.
    /// </summary>
    public ModelGroupCtl GetRightNode(ModelGroupCtl select)
    {
        if (select.parentModelGroupCtl == this)
        {
            if (Left_RightCornerRoot != null)
            {
                return Left_RightCornerRoot;
            }
            else if (RightRoot != null)
            {
                return RightRoot;
            }
            return null;
        }
        else if (select.parentModelGroupCtl == Left_RightCornerRoot && Front_RightCornerRoot != null)
        {
            return Front_RightCornerRoot;
        }
        else if (select.parentModelGroupCtl == Front_RightCornerRoot && RightRoot != null)
        {
            return RightRoot;
        }
        else if (select.parentModelGroupCtl == RightRoot && BackRoot != null)
        {
            return BackRoot;
        }
        else if (select.parentModelGroupCtl == BackRoot && LeftRoot != null)
        {
            return LeftRoot;
        }
        else if (select.parentModelGroupCtl == LeftRoot)
        {
            if (Front_LeftCornerRoot != null)
            {
                return Front_LeftCornerRoot;
            }
            return this;
        }
        else if (select.parentModelGroupCtl == Front_LeftCornerRoot)
        {
            if (Front_CornerRoot != null)
            {
                return Front_CornerRoot;
            }
            else if (Left_RightCornerRoot != null)
            {
                return Left_RightCornerRoot;
            }
        }
        else if (select.parentModelGroupCtl == Front_CornerRoot && Left_RightCornerRoot != null)
        {
            return Left_RightCornerRoot;
        }
        return null;
    }

    /// <summary>
    /// Builds or updates the 方向 nodes around a numbered frame. Existing nodes are passed back in,
    /// so calls after a resize only resize and move them. Positions are in transform units relative
    /// to the frame. Example: width 800 and depth 600 give a LeftRoot of size (600, H, 800) at
    /// (-0.4, 0, 0.3), turned 90° about y.
    /// </summary>
    private void InitAllNode()
    {
        if (componentId <= 0)
        {
            return;
        }
        // Corner frames widen the left, back and right nodes by the corner widths and add nodes
        // over the corner parts.
        if (IsCornerColumnArk())
        {
            LeftRoot = CreateDirectionNode("LeftRoot", new Vector3(zoomThick, zoomHigh, zoomWidth + GetLeftCornerWidth()), new Vector3(-zoomWidth / 2f - GetLeftCornerWidth(), 0, zoomThick / 2f) / 1000, new Vector3(0, 90, 0), LeftRoot);
            BackRoot = CreateDirectionNode("BackRoot", new Vector3(zoomWidth + GetLeftCornerWidth(), zoomHigh, zoomThick), new Vector3(-GetLeftCornerWidth() / 2f, 0, zoomThick) / 1000, new Vector3(0, 180, 0), BackRoot);
            RightRoot = CreateDirectionNode("RightRoot", new Vector3(zoomThick + GetRightCornerWidth(), zoomHigh, zoomWidth), new Vector3(zoomWidth / 2f, 0, (zoomThick - GetRightCornerWidth()) / 2f) / 1000, new Vector3(0, -90, 0), RightRoot);
            UpRoot = CreateDirectionNode("UpRoot", new Vector3(zoomWidth, zoomThick, zoomHigh), new Vector3(0, zoomHigh, 0) / 1000, new Vector3(90, 0, 0), UpRoot);
            DownRoot = CreateDirectionNode("DownRoot", new Vector3(zoomWidth, zoomThick, zoomHigh), new Vector3(0, 0, zoomThick) / 1000, new Vector3(-90, 0, 0), DownRoot);
            Front_RightCornerRoot = CreateDirectionNode("Front_RightCornerRoot", new Vector3(zoomWidth, zoomHigh, zoomThick + GetRightCornerWidth()), new Vector3(0, 0, -GetRightCornerWidth()) / 1000, new Vector3(0, 0, 0), Front_RightCornerRoot);
            Left_RightCornerRoot = CreateDirectionNode("Left_RightCornerRoot", new Vector3(GetRightCornerWidth(), zoomHigh, zoomWidth), new Vector3(-zoomWidth / 2f, 0, -GetRightCornerWidth() / 2f) / 1000, new Vector3(0, 90, 0), Left_RightCornerRoot);
            Front_LeftCornerRoot = CreateDirectionNode("Front_LeftCornerRoot", new Vector3(GetLeftCornerWidth(), zoomHigh, zoomThick), new Vector3(-(zoomWidth + GetLeftCornerWidth()) / 2f, 0, 0) / 1000, new Vector3(0, 0, 0), Front_LeftCornerRoot);
            if (middleModelGroupCtl != null && !middleKeep)
            {
                // The middle corner node spans the diagonal of the middle part. Example: 400 by
                // 300 gives sqrt(400² + 300²) = 500.
                var wid = Mathf.Sqrt(Mathf.Pow(middleModelGroupCtl.zoomWidth, 2) + Mathf.Pow(middleModelGroupCtl.zoomThick, 2));
                var ppss = new Vector3(-zoomWidth / 2f - middleModelGroupCtl.zoomWidth / 2f, 0, -middleModelGroupCtl.zoomThick / 2f) / 1000;
                float angle = 0;
                if (GetRightCornerWidth() == 0)
                {
                    angle = 0;
                }
                else
                {
                    // 57.29578 converts radians to degrees. Example: atan(300/400) gives about
                    // 36.87°. Without a right corner the angle stays 0.
                    angle = 57.29578f * Mathf.Atan((middleModelGroupCtl.zoomThick * 1.0f) / middleModelGroupCtl.zoomWidth);
                }
                Front_CornerRoot = CreateDirectionNode("Front_CornerRoot", new Vector3(wid, zoomHigh, zoomThick), ppss, Vector3.up * angle, Front_CornerRoot);
            }
        }
        else
        {
            // Plain frames get five nodes, one over each side, the top and the bottom.
            LeftRoot = CreateDirectionNode("LeftRoot", new Vector3(zoomThick, zoomHigh, zoomWidth), new Vector3(-zoomWidth / 2f, 0, zoomThick / 2f) / 1000, new Vector3(0, 90, 0), LeftRoot);
            BackRoot = CreateDirectionNode("BackRoot", new Vector3(zoomWidth, zoomHigh, zoomThick), new Vector3(0, 0, zoomThick) / 1000, new Vector3(0, 180, 0), BackRoot);
            RightRoot = CreateDirectionNode("RightRoot", new Vector3(zoomThick, zoomHigh, zoomWidth), new Vector3(zoomWidth / 2f, 0, zoomThick / 2f) / 1000, new Vector3(0, -90, 0), RightRoot);
            UpRoot = CreateDirectionNode("UpRoot", new Vector3(zoomWidth, zoomThick, zoomHigh), new Vector3(0, zoomHigh, 0) / 1000, new Vector3(90, 0, 0), UpRoot);
            DownRoot = CreateDirectionNode("DownRoot", new Vector3(zoomWidth, zoomThick, zoomHigh), new Vector3(0, 0, zoomThick) / 1000, new Vector3(-90, 0, 0), DownRoot);
        }
    }

    /// <summary>
    /// On the first call, creates the node with its real and zoom sizes set to size, stretchable on
    /// all axes. Its own OnChangeScaleForParent returns early for 方向, so parent resizes never move
    /// it; only this method resizes and places it.
    /// </summary>
    ModelGroupCtl CreateDirectionNode(string nameStr, Vector3 size, Vector3 positon, Vector3 rotation, ModelGroupCtl rootMGC = null)
    {
        bool isNew = false;
        if (rootMGC == null)
        {
            rootMGC = ZalreRen.UITools.AddMissingComponent<ModelGroupCtl>(new GameObject(nameStr));
            rootMGC.realWidth = Mathf.RoundToInt(size.x);
            rootMGC.realHigh = Mathf.RoundToInt(size.y);
            rootMGC.realThick = Mathf.RoundToInt(size.z);
            rootMGC.zoomWidth = Mathf.RoundToInt(size.x);
            rootMGC.zoomHigh = Mathf.RoundToInt(size.y);
            rootMGC.zoomThick = Mathf.RoundToInt(size.z);
            rootMGC.componentType = ModelClass.ComponentType.方向;
            rootMGC.isStretch_X = true;
            rootMGC.isStretch_Y = true;
            rootMGC.isStretch_Z = true;
            //当转角为空的情况下为其创建骨骼
            isNew = true;
        }
        rootMGC.name = nameStr;
        // The ratio is taken before the zoom values are replaced. Example: an old width 800 and a
        // new one of 1000 give x = 1.25; a new node gets 1 on each axis.
        var scaleValue = new Vector3(size.x / rootMGC.zoomWidth, size.y / rootMGC.zoomHigh, size.z / rootMGC.zoomThick);

        //当骨骼已存在的情况下，仅仅改变位置即可
        rootMGC.zoomWidth = Mathf.RoundToInt(size.x);
        rootMGC.zoomHigh = Mathf.RoundToInt(size.y);
        rootMGC.zoomThick = Mathf.RoundToInt(size.z);
        // A new node is registered with the active viewer under this frame and then initialised,
        // which links it to this frame's scale event.
        if (isNew)
        {
            ModelViewer.ActivateModelViewer.AddModel(rootMGC.gameObject, thisTran, true, true);
            rootMGC.Init();
        }
        rootMGC.SetLocalPosition(positon);
        rootMGC.SetLocalRotation(rotation);
        // Children of the node refit through its scale event, using the ratio taken above.
        rootMGC.AT_OnChangeScale?.Invoke(scaleValue, false);
        return rootMGC;
    }

    #region 边板
    /// <summary>
    /// 利用位置信息找方向
    /// </summary>
    private void SetBoardDic()
    {
        // The dictionary is cleared first because GetFrame returns any stored entry before
        // classifying. Sides are filled in a fixed order, and 封板 comes after 底脚板 and 前拉条 because
        // it skips boards already filed under those two.
        boardDic.Clear();
        //背板:正面横板
        List<ModelAttrModifier> frames = GetFrame(ModelClass.BoardDirection.背板);
        if (frames.Count > 0)
        {
            boardDic.Add(ModelClass.BoardDirection.背板, frames);
        }
        //后拉条1:背后面上拉条
        frames = GetFrame(ModelClass.BoardDirection.后拉条1);
        if (frames.Count > 0)
        {
            boardDic.Add(ModelClass.BoardDirection.后拉条1, frames);
        }
        //后拉条2:背后面下拉条
        frames = GetFrame(ModelClass.BoardDirection.后拉条2);
        if (frames.Count > 0)
        {
            boardDic.Add(ModelClass.BoardDirection.后拉条2, frames);
        }
        //左侧板
        frames = GetFrame(ModelClass.BoardDirection.左侧板);
        if (frames.Count > 0)
        {
            boardDic.Add(ModelClass.BoardDirection.左侧板, frames);
        }
        //右侧板
        frames = GetFrame(ModelClass.BoardDirection.右侧板);
        if (frames.Count > 0)
        {
            boardDic.Add(ModelClass.BoardDirection.右侧板, frames);
        }
        //顶板
        frames = GetFrame(ModelClass.BoardDirection.顶板);
        if (frames.Count > 0)
        {
            boardDic.Add(ModelClass.BoardDirection.顶板, frames);
        }
        //底板
        frames = GetFrame(ModelClass.BoardDirection.底板);
        if (frames.Count > 0)
        {
            boardDic.Add(ModelClass.BoardDirection.底板, frames);
        }
        //底脚板
        frames = GetFrame(ModelClass.BoardDirection.底脚板);
        if (frames.Count > 0)
        {
            boardDic.Add(ModelClass.BoardDirection.底脚板, frames);
        }
        //前拉条
        frames = GetFrame(ModelClass.BoardDirection.前拉条);
        if (frames.Count > 0)
        {
            boardDic.Add(ModelClass.BoardDirection.前拉条, frames);
        }
        //封板
        frames = GetFrame(ModelClass.BoardDirection.封板);
        if (frames.Count > 0)
        {
            boardDic.Add(ModelClass.BoardDirection.封板, frames);
        }
    }
    /// <summary>
    /// True when any stored board of that side belongs to a shown group and, unless
    /// includeInactive, is shown itself. A side missing from boardDic gives false without
    /// classifying again.
    /// </summary>
    public bool ContainBoard(ModelClass.BoardDirection board, bool includeInactive = false)
    {
        if (boardDic.ContainsKey(board))
        {
            //排除显示状态相关组件
            if (boardDic[board].Count > 0)
            {
                foreach (var item in boardDic[board])
                {
                    if (item.modelGroupCtl.isShow)
                    {
                        if (includeInactive)
                        {
                            return true;
                        }
                        else
                        {
                            if (item.isShow)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Goes through GetFrame, so a side missing from boardDic is classified on the fly from
    /// childMAMs without being stored.
    /// </summary>
    public List<ModelAttrModifier> GetBoardMAMs(ModelClass.BoardDirection board, bool includeInactive = false)
    {
        var frames = GetFrame(board);
        List<ModelAttrModifier> results = new List<ModelAttrModifier>();
        foreach (var item in frames)
        {
            if (item.modelGroupCtl.isShow)
            {
                if (includeInactive)
                {
                    results.Add(item);
                }
                else
                {
                    if (item.isShow)
                    {
                        results.Add(item);
                    }
                }
            }
        }
        return results;
    }
    /// <summary>
    /// 获取背侧机封板据坐标needconvertLocal为true则返回局部坐标，为false则返回世界坐标
    /// </summary>
    /// <returns></returns>
    public Bounds? GetBoardBounds(ModelClass.BoardDirection dir, bool convertLocal = false, bool includeInactive = false)
    {
        // Null when the side has no matching board. Otherwise it returns the bounds of those
        // boards, in world or local space.
        List<ModelAttrModifier> lst = GetBoardMAMs(dir, includeInactive);
        if (lst.Count == 0)
        {
            return null;
        }
        return GetBounds(lst, includeInactive, convertLocal);
    }

    /// <summary>
    /// 得到边板方向
    /// </summary>
    /// <param name="mam"></param>
    /// <returns></returns>
    public ModelClass.BoardDirection GetBoardDirection(ModelAttrModifier mam)
    {
        // The first side whose list holds the board wins. A board in no list gives None.
        if (boardDic != null && boardDic.Count > 0 && mam != null)
        {
            foreach (var item in boardDic)
            {
                if (item.Value.Contains(mam))
                {
                    return item.Key;
                }
            }
        }
        return ModelClass.BoardDirection.None;
    }
    /// <summary>
    /// 通过各个方向上板子的位置信息计算板件的方向
    /// </summary>
    /// <returns></returns>
    private List<ModelAttrModifier> GetFrame(ModelClass.BoardDirection dir)
    {
        // Classifies this group's boards by side from their stretch flags, their local positions
        // (GetLP, in size units) and their renderer-bounds centre in the board's own space,
        // multiplied by 1000. Each branch is a fixed set of thresholds.
        if (boardDic.ContainsKey(dir))
        {
            return boardDic[dir];
        }
        List<ModelAttrModifier> results = new List<ModelAttrModifier>();
        switch (dir)
        {
            // A board not stretched in y, with its mesh centre more than a third of its height
            // below its pivot and no thicker than FCLComm.MaxBoardThickness. Example: height 18
            // and centre at -9 passes, since 9 > 18/3 = 6 in integer division.
            case ModelClass.BoardDirection.顶板:
                foreach (var item in childMAMs)
                {
                    Vector3 meshPoint = (item.thisTran.InverseTransformPoint(item.thisRenderer.bounds.center));
                    if (!item.isStretch_Y && -meshPoint.y * 1000 > item.zoomHigh / 3 && item.realHigh <= FCLComm.MaxBoardThickness)
                    {
                        results.Add(item);
                    }
                }
                break;
            // The same test as 顶板, but with the mesh centre above the pivot.
            case ModelClass.BoardDirection.底板:
                foreach (var item in childMAMs)
                {
                    Vector3 meshPoint = (item.thisTran.InverseTransformPoint(item.thisRenderer.bounds.center));
                    if (!item.isStretch_Y && meshPoint.y * 1000 > item.zoomHigh / 3 && item.realHigh <= FCLComm.MaxBoardThickness)
                    {
                        results.Add(item);
                    }
                }
                break;
            // Side boards stretch in y and z but not in x. The sign of GetLP_X picks left or
            // right, so a board at x 0 counts as neither.
            case ModelClass.BoardDirection.左侧板:
                foreach (var item in childMAMs)
                {
                    Vector3 meshPoint = (item.thisTran.InverseTransformPoint(item.thisRenderer.bounds.center));
                    if (!item.isStretch_X && item.isStretch_Y && item.isStretch_Z && item.GetLP_X < 0)
                    {
                        results.Add(item);
                    }
                }
                break;
            case ModelClass.BoardDirection.右侧板:
                foreach (var item in childMAMs)
                {
                    Vector3 meshPoint = (item.thisTran.InverseTransformPoint(item.thisRenderer.bounds.center));
                    if (!item.isStretch_X && item.isStretch_Y && item.isStretch_Z && item.GetLP_X > 0)
                    {
                        results.Add(item);
                    }
                }
                break;
            // Skips boards already filed as 底脚板 or 前拉条. It then takes boards fixed in z that
            // stretch in x or are mitred, when they either sit in the lowest third of this group's
            // depth with a mesh centre under a third of their own depth, or have a mesh centre
            // beyond that third and are taller than half this group.
            case ModelClass.BoardDirection.封板:
                foreach (var item in childMAMs)
                {
                    if (boardDic.ContainsKey(ModelClass.BoardDirection.底脚板) && boardDic[ModelClass.BoardDirection.底脚板].Contains(item))
                    {
                        continue;
                    }
                    if (boardDic.ContainsKey(ModelClass.BoardDirection.前拉条) && boardDic[ModelClass.BoardDirection.前拉条].Contains(item))
                    {
                        continue;
                    }
                    Vector3 meshPoint = (item.thisTran.InverseTransformPoint(item.thisRenderer.bounds.center));
                    if (!item.isStretch_Z)
                    {
                        if (item.isStretch_X || item.diagonalType != ModelClass.DiagonalType.None)
                        {
                            if ((item.GetLP.z < zoomThick / 3 && meshPoint.z * 1000 < item.zoomThick / 3) || (meshPoint.z * 1000 > item.zoomThick / 3 && item.realHigh > realHigh / 2f))
                            {
                                results.Add(item);
                            }
                        }
                    }
                }
                break;
            // Fixed in z, stretching in x (or mitred) and in y, placed beyond a third of this
            // group's depth, and taller than 150.
            case ModelClass.BoardDirection.背板:
                foreach (var item in childMAMs)
                {
                    Vector3 meshPoint = (item.thisTran.InverseTransformPoint(item.thisRenderer.bounds.center));
                    if (!item.isStretch_Z)
                    {
                        if (item.isStretch_X || item.diagonalType != ModelClass.DiagonalType.None)
                        {
                            //如果是斜接，需要对y方向做要求
                            if (item.isStretch_Y && item.GetLP.z > zoomThick / 3 && item.realHigh > 150)
                            {
                                results.Add(item);
                            }
                        }
                    }
                }
                break;
            // A name starting with the side's enum name is taken at once. Otherwise: not stretched
            // in y, mesh centre above a third of its height but below thickness_Down, and height
            // above MaxBoardThickness.
            case ModelClass.BoardDirection.底脚板:
                foreach (var item in childMAMs)
                {
                    if (item.name.StartsWith(dir.ToString()))
                    {
                        results.Add(item);
                        continue;
                    }
                    Vector3 meshPoint = (item.thisTran.InverseTransformPoint(item.thisRenderer.bounds.center));
                    if (!item.isStretch_Y && meshPoint.y * 1000 > item.zoomHigh / 3 && meshPoint.y * 1000 < thickness_Down && item.zoomHigh > FCLComm.MaxBoardThickness)
                    {
                        results.Add(item);
                    }
                }
                break;
            // Name prefix first. Otherwise: fixed in z and stretching in x, mesh centre between a
            // third of and the full board depth, height at least 36 and under 150, depth at most
            // 36, and placed in the upper half of the height and the lower half of the depth.
            case ModelClass.BoardDirection.前拉条:
                foreach (var item in childMAMs)
                {
                    if (item.name.StartsWith(dir.ToString()))
                    {
                        results.Add(item);
                        continue;
                    }
                    Vector3 meshPoint = (item.thisTran.InverseTransformPoint(item.thisRenderer.bounds.center));
                    if (!item.isStretch_Z && item.isStretch_X && meshPoint.z * 1000 > item.zoomThick / 3 && meshPoint.z * 1000 < item.zoomThick && item.realHigh < 150 && item.realHigh >= 36 && item.realThick <= 36 && item.GetLP_Y > zoomHigh / 2.0f && item.GetLP_Z < zoomThick / 2.0f)
                    {
                        results.Add(item);
                    }
                }
                break;
            // Name prefix first. Otherwise: mesh centre behind the pivot by between a third of and
            // the full board depth, placed in the back half and upper half, height under 150. A
            // second check needs the world-space renderer bottom, multiplied by 1000, above half
            // this group's height, with the same 36 limits.
            case ModelClass.BoardDirection.后拉条1:
                foreach (var item in childMAMs)
                {
                    if (item.name.StartsWith(dir.ToString()))
                    {
                        results.Add(item);
                        continue;
                    }
                    Vector3 meshPoint = (item.thisTran.InverseTransformPoint(item.thisRenderer.bounds.center));
                    if (!item.isStretch_Z && item.isStretch_X && -meshPoint.z * 1000 > item.zoomThick / 3 && -meshPoint.z * 1000 < item.zoomThick && item.GetLP_Z > zoomThick / 2.0f && item.realHigh < 150 && item.GetLP_Y > zoomHigh / 2.0f)
                    {
                        if (item.thisRenderer.bounds.min.y * 1000 > zoomHigh / 2f && item.realHigh >= 36 && item.realThick <= 36)
                        {
                            results.Add(item);
                        }
                    }
                }
                break;
            // Like 后拉条1 but in the lower half. The world renderer bottom must be above 9 and the
            // top under half this group's height.
            case ModelClass.BoardDirection.后拉条2:
                foreach (var item in childMAMs)
                {
                    if (item.name.StartsWith(dir.ToString()))
                    {
                        results.Add(item);
                        continue;
                    }
                    Vector3 meshPoint = (item.thisTran.InverseTransformPoint(item.thisRenderer.bounds.center));
                    if (!item.isStretch_Z && item.isStretch_X && -meshPoint.z * 1000 > item.zoomThick / 3 && -meshPoint.z * 1000 < item.zoomThick && item.GetLP_Z > zoomThick / 2.0f && item.realHigh < 150 && item.GetLP_Y < zoomHigh / 2.0f)
                    {
                        if (item.thisRenderer.bounds.min.y * 1000 > 9)
                        {
                            if (item.thisRenderer.bounds.max.y * 1000 < zoomHigh / 2f && item.realHigh >= 36 && item.realThick <= 36)
                            {
                                results.Add(item);
                            }
                        }
                    }
                }
                break;
            default:
                break;
        }
        return results;
    }
    #endregion

    #endregion
    #region 处理组件函数

    /// <summary>
    /// A frame counts as a corner frame if any of the left, right or middle corner parts is set.
    /// </summary>
    public bool IsCornerColumnArk()
    {
        if (leftModelGroupCtl != null || rightModelGroupCtl != null || middleModelGroupCtl != null)
        {
            return true;
        }
        return false;
    }

    public bool IsCornerModelGroupCtl(ModelGroupCtl target)
    {
        if (target == null)
        {
            return false;
        }
        if (leftModelGroupCtl != null && target == leftModelGroupCtl)
        {
            return true;
        }
        if (rightModelGroupCtl != null && target == rightModelGroupCtl)
        {
            return true;
        }
        if (middleModelGroupCtl != null && target == middleModelGroupCtl)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Shifts each numbered direct child along depth through SetRetract, skipping types in
    /// FCLComm.YiMenDoNotRetract. The local list shadows the childMGCs field.
    /// </summary>
    public void SetChildMGCAddRetract(int Value)
    {
        List<ModelGroupCtl> childMGCs = GetChildsComponent<ModelGroupCtl>();
        Debug.Log("SetChildMGCAddRetract mgcs" + childMGCs.Count);
        for (int i = 0; i < childMGCs.Count; i++)
        {
            if (FCLComm.YiMenDoNotRetract.Contains(childMGCs[i].componentType) || childMGCs[i].componentId == 0)
            {
                continue;
            }
            int yiMenRetract = Value;
            //衣通需要减半
            if (childMGCs[i].componentType == ModelClass.ComponentType.衣通)
            {
                yiMenRetract = Mathf.RoundToInt(Value / 2.0f);
            }
            // A shift that would put the child's z below 0 is skipped. 衣通 moves half, rounded.
            // Example: Value -40 on a child at z 30 gives -10 and is skipped, while a 衣通 gets -20
            // and goes to 10.
            if (yiMenRetract + childMGCs[i].GetLP_Z >= 0)
            {
                childMGCs[i].SetRetract(yiMenRetract + childMGCs[i].GetLP_Z);
            }
        }
    }

    public void AddRetract(int Value)
    {
        // The column frame passes Value as a plain shift. Other groups pass Value plus the current
        // z, which SetRetract's first branch uses as an absolute z.
        if (GetCoumnArk() == this)
        {
            SetRetract(Value);
            return;
        }
        SetRetract(Value + GetLP_Z);
    }

    /// <summary>
    /// Works in two modes, both in size units.
    /// </summary>
    public void SetRetract(int Value)
    {
        int Depth = 0;
        // For an inside child below its column frame, Value is the absolute z. The child is placed
        // there, and its depth fills the parent's depth minus Value and the front inset. Example:
        // parent depth 600, front inset 18 and Value 40 give depth 542. SetThick only applies if z
        // is stretchable.
        if (parentModelGroupCtl != null && GetCoumnArk() != this && insideZ)
        {
            Depth = parentModelGroupCtl.zoomThick - Value - parentModelGroupCtl.thickness_Front;
            SetThick(Depth, false);
            SetLocalPosition(new Vector3(thisTran.localPosition.x, thisTran.localPosition.y, Value / 1000f));
        }
        else
        {
            // Otherwise Value shifts z from the current place, and a z-stretchable group loses the
            // same amount of depth.
            if (isStretch_Z)
            {
                Depth = zoomThick - Value;
                SetThick(Depth, false);
            }
            SetLocalPosition(new Vector3(thisTran.localPosition.x, thisTran.localPosition.y, (thisTran.localPosition.z + Value / 1000f)));
        }
    }

    /// <summary>
    /// 获取房间真实可占用的内部宽度,不包含台面
    /// </summary>
    /// <param name="ContainsCorner"></param>
    /// <returns></returns>
    public Vector3 GetRoomSize(bool ContainsCorner = false)
    {
        // The inner space is the size minus the insets on each axis. With ContainsCorner and both
        // corners present, the corner sizes minus the corner's own inset are added. Example: 800
        // wide with insets 18 and 18, plus a 400 left corner with inset 18, gives 764 + 382 =
        // 1146.
        if (!ContainsCorner || leftModelGroupCtl == null || rightModelGroupCtl == null)
        {
            return new Vector3(zoomWidth - thickness_Left - thickness_Right, zoomHigh - thickness_Up - thickness_Down, zoomThick - thickness_Front - thickness_Back);
        }
        return new Vector3(zoomWidth - thickness_Left - thickness_Right + GetLeftCornerWidth() - leftModelGroupCtl.thickness_Left, zoomHigh - thickness_Up - thickness_Down, zoomThick - thickness_Front - thickness_Back + GetRightCornerWidth() - rightModelGroupCtl.thickness_Back);
    }

    /// <summary>
    /// 得到本父元素下挂载的有模型id编号的模模型
    /// </summary>
    /// <param name="mgc"></param>
    /// <returns></returns>
    public ModelGroupCtl GetHaveIDModelGroupCtl(ModelGroupCtl mgc = null)
    {
        // Walks up from mgc, or from this, to the first group with a nonzero id. If none has one,
        // the top group comes back.
        if (mgc == null)
        {
            return GetHaveIDModelGroupCtl(this);
        }
        else
        {
            if (mgc.componentId != 0)
            {
                return mgc;
            }
            if (mgc.parentModelGroupCtl == null)
            {
                return mgc;
            }
            else
            {
                return GetHaveIDModelGroupCtl(mgc.parentModelGroupCtl);
            }
        }
    }


    /// <summary>
    /// 得到组合墙最外层的模模型
    /// </summary>
    /// <param name="mgc"></param>
    /// <returns></returns>
    public ModelGroupCtl GetCoumnArk(ModelGroupCtl mgc = null)
    {
        // Walks up the parent-group chain to the first numbered 外框. With an explicit argument a
        // numbered 套装门 also stops the walk, but the first step from this does not stop at a 套装门 on
        // this group itself. Without a match the top group is returned, so the result is never
        // null.
        if (mgc != null)
        {
            if ((mgc.componentType == ModelClass.ComponentType.外框 || mgc.componentType == ModelClass.ComponentType.套装门) && mgc.componentId != 0)
            {
                return mgc;
            }
            if (mgc.parentModelGroupCtl != null)
            {
                return GetCoumnArk(mgc.parentModelGroupCtl);
            }
            else
            {
                return mgc;
            }
        }
        else
        {
            if (componentType == ModelClass.ComponentType.外框 && componentId != 0)
            {
                return this;
            }
            if (parentModelGroupCtl != null)
            {
                return GetCoumnArk(parentModelGroupCtl);
            }
        }
        return this;
    }

    /// <summary>
    /// Returns the top of the parent-group chain, or this when there is no parent.
    /// </summary>
    public ModelGroupCtl GetRootMGC(ModelGroupCtl mgc = null)
    {
        if (mgc != null)
        {
            if (mgc.parentModelGroupCtl == null)
            {
                return mgc;
            }
            else
            {
                return GetRootMGC(mgc.parentModelGroupCtl);
            }
        }
        else
        {
            if (parentModelGroupCtl != null)
            {
                return GetRootMGC(parentModelGroupCtl);
            }
            return this;
        }
    }
    #endregion

    #region 尺寸

    /// <summary>
    /// 设置内部组件位置,因为每个组件初始状态大小都有区别，所以只能按照次序进行设置位置，比如说首先添加外框
    /// </summary>
    private void SetInitScale()
    {
        // Does nothing without a parent group. The ratios are rebuilt from zero on every call.
        if (parentModelGroupCtl == null)
        {
            return;
        }
        initScale = Vector3.zero;
        // Unless SetInside fixed them, the inside flags are recomputed. Each axis is matched to
        // the parallel parent axis, and the flag is true when this size is more than 5 under the
        // parent's size there. Example: depth 550 under a 600-deep parent gives true; 598 gives
        // false. Parts with id 0, 切角 parts, and 平开门 with z at most half their depth get all three
        // flags false.
        if (!isSetInside)
        {
            //芯抽方向为垂直抽
            if (componentId != 0 && componentType != ModelClass.ComponentType.切角 && (componentType != ModelClass.ComponentType.平开门 || GetLP_Z > zoomThick / 2f))
            {
                if (FCLComm.IsParallel(thisTran.forward, thisTran.parent.forward))
                {
                    insideZ = zoomThick < (parentModelGroupCtl.zoomThick - 5);
                }
                else if (FCLComm.IsParallel(thisTran.forward, thisTran.parent.up))
                {
                    insideZ = zoomThick < (parentModelGroupCtl.zoomHigh - 5);
                }
                else if (FCLComm.IsParallel(thisTran.forward, thisTran.parent.right))
                {
                    insideZ = zoomThick < (parentModelGroupCtl.zoomWidth - 5);
                }

                if (FCLComm.IsParallel(thisTran.up, thisTran.parent.up))
                {
                    insideY = zoomHigh < (parentModelGroupCtl.zoomHigh - 5);
                }
                else if (FCLComm.IsParallel(thisTran.up, thisTran.parent.forward))
                {
                    insideY = zoomHigh < (parentModelGroupCtl.zoomThick - 5);
                }
                else if (FCLComm.IsParallel(thisTran.up, thisTran.parent.right))
                {
                    insideY = (parentModelGroupCtl.zoomWidth - 5) > zoomHigh;
                }

                if (FCLComm.IsParallel(thisTran.right, thisTran.parent.right))
                {
                    insideX = (parentModelGroupCtl.zoomWidth - 5) > zoomWidth;
                }
                else if (FCLComm.IsParallel(thisTran.right, thisTran.parent.forward))
                {
                    insideX = (parentModelGroupCtl.zoomThick - 5) > zoomWidth;
                }
                else if (FCLComm.IsParallel(thisTran.right, thisTran.parent.up))
                {
                    insideX = (parentModelGroupCtl.zoomHigh - 5) > zoomWidth;
                }
            }
            else
            {
                insideX = false;
                insideY = false;
                insideZ = false;
            }
        }
        //父组件的内部尺寸计算
        var parentInnerSize = parentModelGroupCtl.GetRoomSize();
        // The inner size is clamped to at least 1, so the ratios below never divide by zero.
        parentInnerSize.x = Mathf.Max(parentInnerSize.x, 1);
        parentInnerSize.y = Mathf.Max(parentInnerSize.y, 1);
        parentInnerSize.z = Mathf.Max(parentInnerSize.z, 1);

        // Each ratio is this size over the parent's inner size on the matched axis when inside,
        // and over its full size otherwise. An axis that matches no parent axis keeps 0. Example:
        // width 764 inside an inner width of 764 gives x = 1, so the child keeps filling the inner
        // width on later resizes.
        if (FCLComm.IsParallel(thisTran.forward, thisTran.parent.forward))
        {
            if (insideZ)
            {
                initScale += new Vector3(0, 0, zoomThick * 1.0f / parentInnerSize.z);
            }
            else
            {
                initScale += new Vector3(0, 0, zoomThick * 1.0f / parentModelGroupCtl.zoomThick);
            }
        }
        else if (FCLComm.IsParallel(thisTran.forward, thisTran.parent.up))
        {
            if (insideZ)
            {
                initScale += new Vector3(0, 0, zoomThick * 1.0f / parentInnerSize.y);
            }
            else
            {
                initScale += new Vector3(0, 0, zoomThick * 1.0f / parentModelGroupCtl.zoomHigh);
            }
        }
        else if (FCLComm.IsParallel(thisTran.forward, thisTran.parent.right))
        {
            if (insideZ)
            {
                initScale += new Vector3(0, 0, zoomThick * 1.0f / parentInnerSize.x);
            }
            else
            {
                initScale += new Vector3(0, 0, zoomThick * 1.0f / parentModelGroupCtl.zoomWidth);
            }
        }

        if (FCLComm.IsParallel(thisTran.up, thisTran.parent.up))
        {
            if (insideY)
            {
                initScale += new Vector3(0, zoomHigh * 1.0f / parentInnerSize.y, 0);
            }
            else
            {
                initScale += new Vector3(0, zoomHigh * 1.0f / parentModelGroupCtl.zoomHigh, 0);
            }
        }
        else if (FCLComm.IsParallel(thisTran.up, thisTran.parent.forward))
        {
            if (insideY)
            {
                initScale += new Vector3(0, zoomHigh * 1.0f / parentInnerSize.z, 0);
            }
            else
            {
                initScale += new Vector3(0, zoomHigh * 1.0f / parentModelGroupCtl.zoomThick, 0);
            }
        }
        else if (FCLComm.IsParallel(thisTran.up, thisTran.parent.right))
        {
            if (insideY)
            {
                initScale += new Vector3(0, zoomHigh * 1.0f / parentInnerSize.x, 0);
            }
            else
            {
                initScale += new Vector3(0, zoomHigh * 1.0f / parentModelGroupCtl.zoomWidth, 0);
            }
        }

        if (FCLComm.IsParallel(thisTran.right, thisTran.parent.right))
        {
            if (insideX)
            {
                initScale += new Vector3(zoomWidth * 1.0f / parentInnerSize.x, 0, 0);
            }
            else
            {
                initScale += new Vector3(zoomWidth * 1.0f / parentModelGroupCtl.zoomWidth, 0, 0);
            }
        }
        else if (FCLComm.IsParallel(thisTran.right, thisTran.parent.forward))
        {
            if (insideX)
            {
                initScale += new Vector3(zoomWidth * 1.0f / parentInnerSize.z, 0, 0);
            }
            else
            {
                initScale += new Vector3(zoomWidth * 1.0f / parentModelGroupCtl.zoomThick, 0, 0);
            }
        }
        else if (FCLComm.IsParallel(thisTran.right, thisTran.parent.up))
        {
            if (insideX)
            {
                initScale += new Vector3(zoomWidth * 1.0f / parentInnerSize.y, 0, 0);
            }
            else
            {
                initScale += new Vector3(zoomWidth * 1.0f / parentModelGroupCtl.zoomHigh, 0, 0);
            }
        }
    }

    /// <summary>
    /// Removes the handler from the parent's scale event, so later resizes do not call into a
    /// destroyed child.
    /// </summary>
    public void OnDestroy()
    {
        if (parentModelGroupCtl != null && parentModelGroupCtl.transform != thisTran)
        {
            parentModelGroupCtl.AT_OnChangeScale -= OnChangeScaleForParent;
        }
    }

    /// <summary>
    /// 根据类型得到子mgc集合
    /// </summary>
    /// <param name="types"></param>
    /// <param name="allLayer">是否包含所有层级</param>
    /// <param name="includeNoID">是否包含没有组件id的mgc</param>
    /// <param name="containInactive"></param>
    /// <returns></returns>
    public List<ModelGroupCtl> GetMGCsForChildOnType(List<ModelClass.ComponentType> types, bool allLayer = true, bool includeNoID = false, bool containInactive = true)
    {
        // Filters children by type: all descendants or only direct children, and only ones with a
        // positive id unless includeNoID is set.
        List<ModelGroupCtl> results = new List<ModelGroupCtl>();
        List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>(allLayer, containInactive);
        for (int i = 0; i < childs.Count; i++)
        {
            ModelClass.ComponentType type = childs[i].componentType;
            if (types.Contains(type))
            {
                if (includeNoID || childs[i].componentId > 0)
                {
                    results.Add(childs[i]);
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Single-type form. It always includes inactive children.
    /// </summary>
    public List<ModelGroupCtl> GetMGCsForChildOnType(ModelClass.ComponentType type, bool allLayer = true, bool includeNoID = false)
    {
        List<ModelGroupCtl> results = new List<ModelGroupCtl>();
        List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>(allLayer, true);
        for (int i = 0; i < childs.Count; i++)
        {
            if (type == childs[i].componentType)
            {
                if (includeNoID || childs[i].componentId > 0)
                {
                    results.Add(childs[i]);
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Fixes all three inside flags and recomputes initScale. From then on SetInitScale keeps these
    /// flags.
    /// </summary>
    public void SetInside(bool isInside)
    {
        isSetInside = true;
        insideX = isInside;
        insideY = isInside;
        insideZ = isInside;
        SetInitScale();
    }


    /// <summary>
    /// 绕物体中心旋转
    /// </summary>
    /// <param name="angle"></param>
    public void RotationForCenter(Vector3 angle)
    {
        // Rotates the group about its box centre. A helper object is created under the same parent
        // at the centre, and this group is parented to it.
        GameObject pointGO = new GameObject("point");
        if (thisTran.parent != null)
        {
            pointGO.transform.SetParent(thisTran.parent);
        }
        var mmspoint = GetMinAndMaxPoint(false, false);
        pointGO.transform.position = (mmspoint[1] + mmspoint[0]) / 2;
        // The helper starts with zero local rotation, so the angle is applied in the original
        // parent's axes.
        pointGO.transform.localRotation = Quaternion.Euler(Vector3.zero);
        thisTran.SetParent(pointGO.transform);
        pointGO.transform.localRotation = Quaternion.Euler(angle);

        // Transform.SetParent keeps world placement, so the rotation stays when the group returns
        // to its parent. Destroy removes the helper at the end of the frame.
        thisTran.transform.SetParent(pointGO.transform.parent);
        GameObject.Destroy(pointGO);
    }
    #region 坐标偏移
    /// <summary>
    /// 得到物体持有者范围大小
    /// </summary>
    /// <param name="targets">指定包围盒对象</param>
    /// <param name="includeInactive">不可见物体是否也会纳入计算</param>
    /// <param name="convertLocal">是否以局部坐标计算</param>
    /// <returns></returns>
    public Bounds? GetBounds(List<ModelAttrModifier> targets, bool includeInactive = false, bool convertLocal = false)
    {
        // Null when the list is null or empty, or when no entry is shown (or includeInactive is
        // set) with a renderer.
        if (targets == null || targets.Count < 1)
            return null;
        Vector3 center = Vector3.zero;
        int medium = 0;
        for (int i = 0; i < targets.Count; ++i)
        {
            if (targets[i] != null)
            {
                if (targets[i].isShow || includeInactive)
                {
                    if (targets[i].thisRenderer != null)
                    {
                        center += targets[i].thisRenderer.bounds.center;
                        medium += 1;
                    }
                }
            }
        }
        if (medium == 0)
            return null;
        // The box starts at the mean centre of the chosen renderers rather than a default Bounds
        // at the world origin, which would otherwise be pulled into the box.
        center /= medium;
        Bounds bounds = new Bounds(center, Vector3.zero);
        for (int i = 0; i < targets.Count; ++i)
        {
            if (targets[i] != null)
            {
                if (targets[i].isShow || includeInactive)
                {
                    if (targets[i].thisRenderer != null)
                    {
                        bounds.Encapsulate(targets[i].thisRenderer.bounds);
                    }
                }
            }
        }
        // Local mode maps the size vector and the centre into this transform's space, using Abs
        // for mirrored axes.
        if (convertLocal)
        {
            var size = thisTran.InverseTransformVector(bounds.max - bounds.min);
            var pos = thisTran.InverseTransformPoint(bounds.center);
            var newSize = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z));
            bounds = new Bounds(pos, newSize);
        }
        return bounds;
    }
    #endregion

    /// <summary>
    /// Numbered parts and 墙体 groups are selectable.
    /// </summary>
    private bool IsCanSelectMGC()
    {
        if (componentId != 0 || componentType == ModelClass.ComponentType.墙体)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A group that is not selectable climbs to the nearest numbered ancestor, or to the top group.
    /// </summary>
    public ModelGroupCtl GetCanSelectMGC()
    {
        if (IsCanSelectMGC()) return this;
        return GetHaveIDModelGroupCtl();
    }

    /// <summary>
    /// Stores the anchor range and pivot in the MTransform data, then recomputes anchoredPosition
    /// from the current place.
    /// </summary>
    public void SetMTransform(Vector3 anchorMin, Vector3 anchorMax, Vector3 pivot)
    {
        MTransform.anchorMin.Set(anchorMin);
        MTransform.anchorMax.Set(anchorMax);
        MTransform.pivot.Set(pivot);
        SetMTransformAnchoredPosition();
    }

    /// <summary>
    /// anchoredPosition is GetLP plus the offset from this group's pivot to its MTransform pivot,
    /// minus the offset from the parent's pivot to anchorMax. OnChangeScaleForParentMTransform
    /// reverses this sum. Example: parent width 1000, pivot x 0.5 and anchorMax.x 0 give leftDown.x
    /// = -500.
    /// </summary>
    public void SetMTransformAnchoredPosition()
    {
        if (!useMTransform || parentModelGroupCtl == null) return;
        var parentPivot = parentModelGroupCtl.GetLocalPivot();
        var pivot = GetLocalPivot();
        // With IsVertical_Z set, only the z part of the MTransform pivot is used and x and y are
        // centred.
        var p = IsVertical_Z ? new Vector3(.5f, .5f, MTransform.pivot.Get().z) : MTransform.pivot.Get();
        Vector3 leftDown = new Vector3(parentModelGroupCtl.zoomWidth * (MTransform.anchorMax.x - parentPivot.x), parentModelGroupCtl.zoomHigh * (MTransform.anchorMax.y - parentPivot.y), parentModelGroupCtl.zoomThick * (MTransform.anchorMax.z - parentPivot.z));
        Vector3 rightUp = new Vector3(zoomWidth * (p.x - pivot.x), zoomHigh * (p.y - pivot.y), zoomThick * (p.z - pivot.z));
        MTransform.anchoredPosition.Set(GetLP + rightUp - leftDown);
    }

    /// <summary>
    /// Refits from anchors in the manner of UI layout. The size starts as GetSize and changes only
    /// on axes where the anchors span.
    /// </summary>
    private void OnChangeScaleForParentMTransform(ModelClass.MTransform mTransform, bool immediate = false)
    {
        if (parentModelGroupCtl == null) return;
        var scale = GetSize;
        var lengthOffset = mTransform.anchorMax.Get() - mTransform.anchorMin.Get();
        lengthOffset = new Vector3(Mathf.Abs(lengthOffset.x), Mathf.Abs(lengthOffset.y), Mathf.Abs(lengthOffset.z));
        var fmv = Vector3.zero;
        var parentPivot = parentModelGroupCtl.GetLocalPivot();
        var pivot = GetLocalPivot();

        // Where anchorMin and anchorMax differ on an axis, the size is the parent size times the
        // span, less both offsets. Example: span 1, parent width 1000 and offsets of 18 each give
        // 964. Where they match, the size stays and fmv adds the anchor's place relative to the
        // parent's pivot.
        if (Mathf.Abs(lengthOffset.x) > 0.00001f)
        {
            scale.x = parentModelGroupCtl.zoomWidth * lengthOffset.x - mTransform.offsetMax.x - mTransform.offsetMin.x;
        }
        else
        {
            fmv.x = (parentModelGroupCtl.zoomWidth * (mTransform.anchorMax.x - parentPivot.x)) / 1000;
        }
        if (Mathf.Abs(lengthOffset.y) > 0.00001f)
            scale.y = parentModelGroupCtl.zoomHigh * lengthOffset.y - mTransform.offsetMax.y - mTransform.offsetMin.y;
        else
        {
            fmv.y = (parentModelGroupCtl.zoomHigh * (mTransform.anchorMax.y - parentPivot.y)) / 1000;
        }
        if (Mathf.Abs(lengthOffset.z) > 0.00001f)
            scale.z = parentModelGroupCtl.zoomThick * lengthOffset.z - mTransform.offsetMax.z - mTransform.offsetMin.z;
        else
        {
            fmv.z = (parentModelGroupCtl.zoomThick * (mTransform.anchorMax.z - parentPivot.z)) / 1000;
        }
        // Computed before the zoom values are replaced, so children receive the real growth.
        Vector3 _localScale = new Vector3(scale.x / zoomWidth, scale.y / zoomHigh, scale.z / zoomThick);
        zoomWidth = Mathf.RoundToInt(scale.x);
        zoomHigh = Mathf.RoundToInt(scale.y);
        zoomThick = Mathf.RoundToInt(scale.z);
        var p = IsVertical_Z ? new Vector3(.5f, .5f, MTransform.pivot.Get().z) : mTransform.pivot.Get();
        // v is the offset from this group's pivot to its MTransform pivot at the new size.
        // Subtracting it from the anchor point places the pivot.
        Vector3 v = new Vector3(zoomWidth * (p.x - pivot.x), zoomHigh * (p.y - pivot.y), zoomThick * (p.z - pivot.z)) / 1000;
        Vector3 anchor = fmv + (mTransform.anchoredPosition.Get()) / 1000;
        thisTran.localPosition = anchor - v;
        ChangeSizeFinish(_localScale, immediate);
    }

    /// <summary>
    /// Runs through the parent's AT_OnChangeScale with the parent's size ratios. Otherwise the new
    /// size comes from MatchingSize and initScale, and the position from defaultLocalPositon scaled
    /// by the ratio.
    /// </summary>
    public void OnChangeScaleForParent(Vector3 scaleSize, bool immediate = false)
    {
        if (thisTran == null)
        {
            return;
        }
        // 方向 nodes ignore parent resizes; CreateDirectionNode places them.
        if (componentType == ModelClass.ComponentType.方向)
        {
            return;
        }
        // Anchor-based children take the MTransform path and skip the ratio logic below.
        if (useMTransform)
        {
            OnChangeScaleForParentMTransform(MTransform, immediate);
            return;
        }
        var scale = MatchingSize();
        if (scale.x < 0 || scale.y < 0 || scale.z < 0)
        {
            return;
        }
        // NaN ratios are logged and set to 0, so that axis of the position goes to 0 instead of
        // spreading NaN.
        if (float.IsNaN(scaleSize.x) || float.IsNaN(scaleSize.y) || float.IsNaN(scaleSize.z))
        {
            Debug.Log("b_NaN is NaN!");
            scaleSize = new Vector3(float.IsNaN(scaleSize.x) ? 0 : scaleSize.x, float.IsNaN(scaleSize.y) ? 0 : scaleSize.y, float.IsNaN(scaleSize.z) ? 0 : scaleSize.z);
        }
        var offset = Vector3.zero;
        // Numbered non-corner children move by half the difference of the parent's opposite insets
        // times the growth. Example: parent insets of 18 on the right and 0 on the left with ratio
        // 1.5 give x += 18/2 × 0.5 = 4.5, then divided by 1000.
        if (!parentModelGroupCtl.IsCornerModelGroupCtl(modelGroupCtl) && componentId != 0)
        {
            if (insideX)
            {
                offset += Vector3.right * (parentModelGroupCtl.thickness_Right - parentModelGroupCtl.thickness_Left) / 2 * (scaleSize.x - 1);
            }
            if (insideY)
            {
                offset += Vector3.up * (parentModelGroupCtl.thickness_Up - parentModelGroupCtl.thickness_Down) / 2 * (scaleSize.y - 1);
            }
            if (insideZ)
            {
                offset += Vector3.forward * (parentModelGroupCtl.thickness_Front - parentModelGroupCtl.thickness_Back) / 2 * (scaleSize.z - 1);
            }
            offset /= 1000;
        }
        // The position scales from defaultLocalPositon, which is then updated so the next ratio
        // applies to the current place.
        thisTran.localPosition = new Vector3(defaultLocalPositon.x * scaleSize.x, defaultLocalPositon.y * scaleSize.y, defaultLocalPositon.z * scaleSize.z) + offset;
        defaultLocalPositon = thisTran.localPosition;

        // The ratio of new to old size is taken before the zoom values change, and it is passed on
        // to this group's own children.
        Vector3 _localScale = new Vector3(scale.x / zoomWidth, scale.y / zoomHigh, scale.z / zoomThick);

        zoomWidth = Mathf.RoundToInt(scale.x);
        zoomHigh = Mathf.RoundToInt(scale.y);
        zoomThick = Mathf.RoundToInt(scale.z);
        ChangeSizeFinish(_localScale, immediate);
    }

    /// <summary>
    /// The shared tail of every resize. In order it refreshes the frame's direction nodes, passes
    /// the size to the bend, notifies the children, lays out editable parts, re-bends the meshes
    /// and relights, recomputes its own initScale, and reports the final size.
    /// </summary>
    private void ChangeSizeFinish(Vector3 _scaleValue, bool immediate = false)
    {
        if (componentType == ModelClass.ComponentType.外框)
        {
            //设置可以放置转角的标识
            InitAllNode();
        }
        if (deformed != null)
        {
            deformed.OnChangeSize(new Vector3Int(zoomWidth, zoomHigh, zoomThick), GetPlateThickness);
        }
        // Children refit here, before CurvedFunction, because CurvedFunction bends every
        // descendant board and needs their new sizes.
        AT_OnChangeScale?.Invoke(_scaleValue, immediate);
        if (IsEditable)
        {
            SetEditable();
        }
        CurvedFunction();
        SetInitScale();
        AT_OnChangeSize?.Invoke(GetSize);
    }

    /// <summary>
    /// Entry point for a new absolute size. NaN input is ignored, and exceptions are logged without
    /// being rethrown.
    /// </summary>
    public override void OnChangeScale(Vector3 scaleSize, bool immediate = false)
    {
        if (float.IsNaN(scaleSize.x) || float.IsNaN(scaleSize.y) || float.IsNaN(scaleSize.z))
        {
            return;
        }
        try
        {
            // A zero or negative axis keeps the current size. Example: (0, 2000, 0) only changes
            // the height.
            scaleSize = new Vector3(scaleSize.x <= 0 ? zoomWidth : scaleSize.x, scaleSize.y <= 0 ? zoomHigh : scaleSize.y, scaleSize.z <= 0 ? zoomThick : scaleSize.z);

            // The current place becomes the base that later parent-driven moves scale from.
            defaultLocalPositon = thisTran.localPosition;

            // Only stretchable axes change. The other axes get ratio 1, so children do not move on
            // them. Example: width from 800 to 1000 gives x = 1.25.
            Vector3 _localScale = new Vector3(isStretch_X ? scaleSize.x / zoomWidth : 1, isStretch_Y ? scaleSize.y / zoomHigh : 1, isStretch_Z ? scaleSize.z / zoomThick : 1);

            if (isStretch_X)
                zoomWidth = Mathf.Abs(Mathf.RoundToInt(scaleSize.x));
            if (isStretch_Y)
                zoomHigh = Mathf.Abs(Mathf.RoundToInt(scaleSize.y));
            if (isStretch_Z)
                zoomThick = Mathf.Abs(Mathf.RoundToInt(scaleSize.z));

            ChangeSizeFinish(_localScale, immediate);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

    }

    private void SetEditable()
    {
        Vector3 localPivot = GetLocalPivot();

        // Without a centre part, each pair splits its axis in two. A set space on one side fixes
        // that side and the other gets the rest; otherwise each gets half. Example: width 1200
        // with space_Left 400 gives left 400 and right 800.
        if (Center_Editable == null)
        {
            if (Left_Editable != null && Right_Editable != null)
            {
                // When both space_Left and space_Right are set, only space_Left is used.
                if (space_Left > 0)
                {
                    Left_Editable.SetSize(new Vector3(space_Left, Left_Editable.zoomHigh, Left_Editable.zoomThick), true, true);
                    // The left and right parts go to x = ∓width/2, flipped by mirrorXValue. Where
                    // each part's own pivot sits decides how it lines up at that edge.
                    Left_Editable.SetLocalPosition(new Vector3(-zoomWidth * mirrorXValue / 2f, Left_Editable.GetLP.y, Left_Editable.GetLP.z) / 1000);
                    Right_Editable.SetSize(new Vector3(zoomWidth - space_Left, Right_Editable.zoomHigh, Left_Editable.zoomThick), true, true);
                    Right_Editable.SetLocalPosition(new Vector3(zoomWidth * mirrorXValue / 2f, Right_Editable.GetLP.y, Right_Editable.GetLP.z) / 1000);
                }
                else if (space_Right > 0)
                {
                    Left_Editable.SetSize(new Vector3((zoomWidth - space_Right), Left_Editable.zoomHigh, Left_Editable.zoomThick), true, true);
                    Left_Editable.SetLocalPosition(new Vector3(-zoomWidth * mirrorXValue / 2f, Left_Editable.GetLP.y, Left_Editable.GetLP.z) / 1000);
                    Right_Editable.SetSize(new Vector3(space_Right, Right_Editable.zoomHigh, Left_Editable.zoomThick), true, true);
                    Right_Editable.SetLocalPosition(new Vector3(zoomWidth * mirrorXValue / 2f, Right_Editable.GetLP.y, Right_Editable.GetLP.z) / 1000);
                }
                else
                {
                    Left_Editable.SetSize(new Vector3(zoomWidth / 2f, Left_Editable.zoomHigh, Left_Editable.zoomThick), true, true);
                    Left_Editable.SetLocalPosition(new Vector3(-zoomWidth * mirrorXValue / 2f, Left_Editable.GetLP.y, Left_Editable.GetLP.z) / 1000);
                    Right_Editable.SetSize(new Vector3(zoomWidth / 2f, Right_Editable.zoomHigh, Left_Editable.zoomThick), true, true);
                    Right_Editable.SetLocalPosition(new Vector3(zoomWidth * mirrorXValue / 2f, Right_Editable.GetLP.y, Right_Editable.GetLP.z) / 1000);
                }
            }
            if (Front_Editable != null && Back_Editable != null)
            {
                if (space_Front > 0)
                {
                    Front_Editable.SetSize(new Vector3(zoomWidth, Front_Editable.zoomHigh, space_Front), true, true);
                    // The front part sits at the depth beyond the pivot and the back part at the
                    // depth before it, both taken from this group's pivot z.
                    Front_Editable.SetLocalPosition(new Vector3(Front_Editable.GetLP.x, Front_Editable.GetLP.y, zoomThick * (1 - localPivot.z)) / 1000);
                    Back_Editable.SetSize(new Vector3(zoomWidth, Back_Editable.zoomHigh, zoomThick - space_Front), true, true);
                    Back_Editable.SetLocalPosition(new Vector3(Back_Editable.GetLP.x, Back_Editable.GetLP.y, -zoomThick * localPivot.z) / 1000);
                }
                else if (space_Back > 0)
                {
                    Front_Editable.SetSize(new Vector3(zoomWidth, Front_Editable.zoomHigh, (zoomThick - space_Back)), true, true);
                    Front_Editable.SetLocalPosition(new Vector3(Front_Editable.GetLP.x, Front_Editable.GetLP.y, zoomThick * (1 - localPivot.z)) / 1000);
                    Back_Editable.SetSize(new Vector3(zoomWidth, Back_Editable.zoomHigh, space_Back), true, true);
                    Back_Editable.SetLocalPosition(new Vector3(Back_Editable.GetLP.x, Back_Editable.GetLP.y, -zoomThick * localPivot.z) / 1000);
                }
                else
                {
                    Front_Editable.SetSize(new Vector3(zoomWidth, Front_Editable.zoomHigh, zoomThick / 2f), true, true);
                    Front_Editable.SetLocalPosition(new Vector3(Front_Editable.GetLP.x, Front_Editable.GetLP.y, zoomThick * (1 - localPivot.z)) / 1000);
                    Back_Editable.SetSize(new Vector3(zoomWidth, Back_Editable.zoomHigh, zoomThick / 2f), true, true);
                    Back_Editable.SetLocalPosition(new Vector3(Back_Editable.GetLP.x, Back_Editable.GetLP.y, -zoomThick * localPivot.z) / 1000);

                }
            }
            if (Up_Editable != null && Down_Editable != null)
            {
                if (space_Up > 0)
                {
                    // The up and down parts get the width left after space_Left and space_Right.
                    Up_Editable.SetSize(new Vector3(zoomWidth - space_Left - space_Right, (space_Up), Up_Editable.zoomThick), true, true);
                    Up_Editable.SetLocalPosition(new Vector3(Up_Editable.GetLP.x, zoomHigh * mirrorYValue / 2f, Up_Editable.GetLP.z) / 1000);
                    Down_Editable.SetSize(new Vector3(zoomWidth - space_Left - space_Right, zoomHigh - space_Up, Down_Editable.zoomThick), true, true);
                    Down_Editable.SetLocalPosition(new Vector3(Down_Editable.GetLP.x, -zoomHigh * mirrorYValue / 2f, Down_Editable.GetLP.z) / 1000);
                }
                else if (space_Down > 0)
                {
                    Up_Editable.SetSize(new Vector3(zoomWidth - space_Left - space_Right, zoomHigh - space_Down, Up_Editable.zoomThick), true, true);
                    Up_Editable.SetLocalPosition(new Vector3(Up_Editable.GetLP.x, zoomHigh * mirrorYValue / 2f, Up_Editable.GetLP.z) / 1000);
                    Down_Editable.SetSize(new Vector3(zoomWidth - space_Left - space_Right, space_Down, Down_Editable.zoomThick), true, true);
                    Down_Editable.SetLocalPosition(new Vector3(Down_Editable.GetLP.x, -zoomHigh * mirrorYValue / 2f, Down_Editable.GetLP.z) / 1000);
                }
                else
                {
                    Up_Editable.SetSize(new Vector3(zoomWidth - space_Left - space_Right, zoomHigh / 2f, Up_Editable.zoomThick), true, true);
                    Up_Editable.SetLocalPosition(new Vector3(Up_Editable.GetLP.x, zoomHigh * mirrorYValue / 2f, Up_Editable.GetLP.z) / 1000);
                    Down_Editable.SetSize(new Vector3(zoomWidth - space_Left - space_Right, zoomHigh / 2f, Down_Editable.zoomThick), true, true);
                    Down_Editable.SetLocalPosition(new Vector3(Down_Editable.GetLP.x, -zoomHigh * mirrorYValue / 2f, Down_Editable.GetLP.z) / 1000);
                }
            }
        }
        else
        {
            if (Left_Editable != null && Right_Editable != null)
            {
                float leftSpace = space_Left;
                float centerSpace = space_CenterX;
                float rightSpace = space_Right;
                // With a centre part, 0 means unset. None set gives thirds, and all three set also
                // gives thirds. With one unset it takes the rest, and with two unset they share
                // the rest equally. Example: width 1200 with space_Left 300 and space_Right 300
                // gives a centre of 600.
                if (space_CenterX == 0 && space_Left == 0 && space_Right == 0)
                {
                    leftSpace = zoomWidth / 3f;
                    centerSpace = leftSpace;
                    rightSpace = leftSpace;
                }
                else if (space_CenterX == 0 && space_Left != 0 && space_Right != 0)
                {
                    centerSpace = zoomWidth - space_Left - space_Right;
                }
                else if (space_CenterX != 0 && space_Left == 0 && space_Right != 0)
                {
                    leftSpace = zoomWidth - space_CenterX - space_Right;
                }
                else if (space_CenterX != 0 && space_Left != 0 && space_Right == 0)
                {
                    rightSpace = zoomWidth - space_CenterX - space_Left;
                }
                else if (space_CenterX == 0 && space_Left == 0 && space_Right != 0)
                {
                    leftSpace = (zoomWidth - space_Right) / 2f;
                    centerSpace = leftSpace;
                }
                else if (space_CenterX == 0 && space_Left != 0 && space_Right == 0)
                {
                    rightSpace = (zoomWidth - space_Left) / 2f;
                    centerSpace = rightSpace;
                }
                else if (space_CenterX != 0 && space_Left == 0 && space_Right == 0)
                {
                    leftSpace = (zoomWidth - space_CenterX) / 2f;
                    rightSpace = leftSpace;
                }
                else if (space_CenterX != 0 && space_Left != 0 && space_Right != 0)
                {
                    leftSpace = zoomWidth / 3f;
                    centerSpace = leftSpace;
                    rightSpace = leftSpace;
                }
                Left_Editable.SetSize(new Vector3(leftSpace, zoomHigh, zoomThick), true, true);
                Left_Editable.SetLocalPosition(new Vector3(-zoomWidth * mirrorXValue / 2f, Left_Editable.GetLP.y, Left_Editable.GetLP.z) / 1000);
                Right_Editable.SetSize(new Vector3(rightSpace, zoomHigh, zoomThick), true, true);
                Right_Editable.SetLocalPosition(new Vector3(zoomWidth * mirrorXValue / 2f, Right_Editable.GetLP.y, Right_Editable.GetLP.z) / 1000);
                Center_Editable.SetSize(new Vector3(centerSpace, space_CenterY > 0 ? space_CenterY : zoomHigh - space_Up - space_Down, space_CenterZ > 0 ? space_CenterZ : zoomThick - space_Front - space_Back), true, true);
                // The centre x moves by half the difference of the side widths. Example: left 300
                // and right 500 give (300 - 500)/2 = -100, flipped by mirrorXValue.
                Center_Editable.SetLocalPosition(new Vector3((leftSpace - rightSpace) * mirrorXValue / 2, Center_Editable.GetLP.y, Center_Editable.GetLP.z) / 1000);
            }
            if (Up_Editable != null && Down_Editable != null)
            {
                float upSpace = space_Up;
                float centerSpace = space_CenterY;
                float downSpace = space_Down;
                if (space_CenterY == 0 && space_Up == 0 && space_Down == 0)
                {
                    upSpace = zoomHigh / 3f;
                    centerSpace = upSpace;
                    downSpace = upSpace;
                }
                else if (space_CenterY == 0 && space_Up != 0 && space_Down != 0)
                {
                    centerSpace = zoomHigh - space_Up - space_Down;
                }
                else if (space_CenterY != 0 && space_Up == 0 && space_Down != 0)
                {
                    upSpace = zoomHigh - space_CenterY - space_Down;
                }
                else if (space_CenterY != 0 && space_Up != 0 && space_Down == 0)
                {
                    downSpace = zoomHigh - space_CenterY - space_Up;
                }
                else if (space_CenterY == 0 && space_Up == 0 && space_Down != 0)
                {
                    upSpace = (zoomHigh - space_Down) / 2f;
                    centerSpace = upSpace;
                }
                else if (space_CenterY == 0 && space_Up != 0 && space_Down == 0)
                {
                    downSpace = (zoomHigh - space_Up) / 2f;
                    centerSpace = downSpace;
                }
                else if (space_CenterY != 0 && space_Up == 0 && space_Down == 0)
                {
                    upSpace = (zoomHigh - space_CenterY) / 2f;
                    downSpace = upSpace;
                }
                else if (space_CenterY != 0 && space_Up != 0 && space_Down != 0)
                {
                    upSpace = zoomHigh / 3f;
                    centerSpace = upSpace;
                    downSpace = upSpace;
                }
                Up_Editable.SetSize(new Vector3(zoomWidth, upSpace, zoomThick), true, true);
                // The up and down positions add (0.5 - pivot y) × height. Example: pivot y 1 with
                // height 600 moves both by -300.
                Up_Editable.SetLocalPosition(new Vector3(Up_Editable.GetLP.x, zoomHigh / 2f * mirrorYValue + (0.5f - localPivot.y) * zoomHigh, Up_Editable.GetLP.z) / 1000);
                Down_Editable.SetSize(new Vector3(zoomWidth, downSpace, zoomThick), true, true);
                Down_Editable.SetLocalPosition(new Vector3(Down_Editable.GetLP.x, -zoomHigh / 2f * mirrorYValue + (0.5f - localPivot.y) * zoomHigh, Down_Editable.GetLP.z) / 1000);
                Center_Editable.SetSize(new Vector3(space_CenterX > 0 ? space_CenterX : zoomWidth - space_Left - space_Right, centerSpace, space_CenterZ > 0 ? space_CenterZ : zoomThick - space_Front - space_Back), true, true);
                Center_Editable.SetLocalPosition(new Vector3(Center_Editable.GetLP.x, (downSpace - upSpace) * mirrorYValue / 2 + (0.5f - localPivot.y) * zoomHigh, Center_Editable.GetLP.z) / 1000);
            }
            if (Front_Editable != null && Back_Editable != null)
            {
                float frontSpace = space_Front;
                float centerSpace = space_CenterZ;
                float backSpace = space_Back;
                if (space_CenterZ == 0 && space_Front == 0 && space_Back == 0)
                {
                    frontSpace = zoomThick / 3f;
                    centerSpace = frontSpace;
                    backSpace = frontSpace;
                }
                else if (space_CenterZ == 0 && space_Front != 0 && space_Back != 0)
                {
                    centerSpace = zoomThick - space_Front - space_Back;
                }
                else if (space_CenterZ != 0 && space_Front == 0 && space_Back != 0)
                {
                    frontSpace = zoomThick - space_CenterZ - space_Back;
                }
                else if (space_CenterZ != 0 && space_Front != 0 && space_Back == 0)
                {
                    backSpace = zoomThick - space_CenterZ - space_Front;
                }
                else if (space_CenterZ == 0 && space_Front == 0 && space_Back != 0)
                {
                    frontSpace = (zoomThick - space_Back) / 2f;
                    centerSpace = frontSpace;
                }
                else if (space_CenterZ == 0 && space_Front != 0 && space_Back == 0)
                {
                    backSpace = (zoomThick - space_Front) / 2f;
                    centerSpace = backSpace;
                }
                else if (space_CenterZ != 0 && space_Front == 0 && space_Back == 0)
                {
                    frontSpace = (zoomThick - space_CenterZ) / 2f;
                    backSpace = frontSpace;
                }
                else if (space_CenterZ != 0 && space_Front != 0 && space_Back != 0)
                {
                    frontSpace = zoomThick / 3f;
                    centerSpace = frontSpace;
                    backSpace = frontSpace;
                }
                Front_Editable.SetSize(new Vector3(zoomWidth, zoomHigh, frontSpace), true, true);
                Front_Editable.SetLocalPosition(new Vector3(Front_Editable.GetLP.x, Front_Editable.GetLP.y, zoomThick * (1 - localPivot.z)) / 1000);
                Back_Editable.SetSize(new Vector3(zoomWidth, zoomHigh, backSpace), true, true);
                Back_Editable.SetLocalPosition(new Vector3(Back_Editable.GetLP.x, Back_Editable.GetLP.y, -zoomThick * localPivot.z) / 1000);
                Center_Editable.SetSize(new Vector3(space_CenterX > 0 ? space_CenterX : zoomWidth - space_Left - space_Right, space_CenterY > 0 ? space_CenterY : (zoomHigh - space_Up - space_Down), centerSpace), true, true);
                // The centre z is half of (back - front) plus the pivot-z correction, which keeps
                // it between the two depth parts.
                Center_Editable.SetLocalPosition(new Vector3(Center_Editable.GetLP.x, Center_Editable.GetLP.y, (backSpace - frontSpace) / 2 + (0.5f - localPivot.z) * zoomThick) / 1000);
            }
        }

    }

    public void SetSize(Vector3 size, bool compulsory = false, bool immediate = true)
    {
        var oldStretchX = isStretch_X;
        var oldStretchY = isStretch_Y;
        var oldStretchZ = isStretch_Z;
        // compulsory alone does not force stretching. An axis becomes stretchable here only if its
        // canChanged flag is set or it was stretchable already.
        if (compulsory)
        {
            if (canChangedHigh || isStretch_Y)
            {
                isStretch_Y = true;
            }
            if (canChangedThick || isStretch_Z)
            {
                isStretch_Z = true;
            }
            if (canChangedWidth || isStretch_X)
            {
                isStretch_X = true;
            }
        }
        OnChangeScale(size, immediate);
        // The old stretch flags are put back after each call, since OnChangeScale catches its own
        // exceptions.
        isStretch_X = oldStretchX;
        isStretch_Y = oldStretchY;
        isStretch_Z = oldStretchZ;
    }


    public Quaternion GetLocalRotation()
    {
        return thisTran.localRotation;
    }

    public void SetLocalRotation(Vector3 localR)
    {
        // Angles are reduced with C# %, which keeps the sign, so -450 becomes -90.
        Vector3 value = new Vector3(localR.x % 360, localR.y % 360, localR.z % 360);
        thisTran.localRotation = Quaternion.Euler(value);
        //修改位置和尺寸
        SetInitScale();
    }

    /// <summary>
    /// A non-stretchable width gets through this gate only with compulsory, and SetSize then still
    /// needs canChangedWidth. immediate is false. SetHigh and SetThick follow the same rules.
    /// </summary>
    public void SetWidth(int width, bool compulsory = false)
    {
        if (isStretch_X || compulsory)
        {
            SetSize(new Vector3(width, zoomHigh, zoomThick), compulsory, false);
        }
    }

    public void SetHigh(int high, bool compulsory = false)
    {
        if (isStretch_Y || compulsory)
        {
            SetSize(new Vector3(zoomWidth, high, zoomThick), compulsory, false);
        }
    }

    public void SetThick(int thick, bool compulsory = false)
    {
        if (isStretch_Z || compulsory)
        {
            SetSize(new Vector3(zoomWidth, zoomHigh, thick), compulsory, false);
        }
    }

    #endregion

    /// <summary>
    /// By default only components whose transform's parent is this transform are returned. isAll
    /// returns all descendants.
    /// </summary>
    public List<T> GetChildsComponent<T>(bool isAll = false, bool containInactive = true) where T : Component
    {
        List<T> results = new List<T>();
        if (thisTran != null)
        {
            var ooC = thisTran.GetComponentsInChildren<T>(containInactive);
            for (int i = 0; i < ooC.Length; i++)
            {
                // GetComponentsInChildren includes this object, so components on this object's own
                // transform are always left out.
                if (ooC[i].transform.parent == thisTran || isAll)
                {
                    if (ooC[i].transform != thisTran)
                    {
                        results.Add(ooC[i]);
                    }
                }
            }
        }
        return results;
    }

    public List<Vector3> GetVertex()
    {
        return new List<Vector3>();
    }

    #region 设置整体挂件的功能
    /// <summary>
    /// 沿父级链累计X方向的镜像值
    /// </summary>
    /// <returns></returns>
    public int GeiXMirror(ModelGroupCtl mgc, int mirror = 1)
    {
        // Multiplies mirrorXValue from mgc up to the top. A null mgc returns mirror as given.
        // Example: values -1, 1 and -1 up the chain give 1.
        if (mgc == null)
        {
            return mirror;
        }
        if (mgc.parentModelGroupCtl == null)
        {
            return mirror * mgc.mirrorXValue;
        }
        else
        {
            return GeiXMirror(mgc.parentModelGroupCtl, mirror * mgc.mirrorXValue);
        }
    }

    /// <summary>
    /// 通过结构信息设置关系
    /// </summary>
    /// <param name="mam"></param>
    /// <returns></returns>
    public List<ModelAttrModifier> GetMAMGroup(ModelAttrModifier mam)
    {
        // Frames return the whole side list that holds the board, or just the board when it is on
        // no side. Walls return just the board.
        List<ModelAttrModifier> results = new List<ModelAttrModifier>();
        if (mam == null)
        {
            return results;
        }
        results.Add(mam);
        switch (componentType)
        {
            case ModelClass.ComponentType.外框:
            case ModelClass.ComponentType.叉框:
                //边板和框体
                {
                    foreach (var item in boardDic)
                    {
                        if (item.Value.Contains(mam))
                        {
                            return item.Value;
                        }
                    }
                    return results;
                }
            case ModelClass.ComponentType.墙体:
                {
                    if (!results.Contains(mam))
                    {
                        results.Add(mam);
                    }
                    return results;
                }
            default:
                break;
        }
        // Other types collect the boards in childMAMs whose names start with the board's Prefix,
        // each listed once.
        string prefix = mam.Prefix;
        foreach (var item in childMAMs)
        {
            if (item != null)
            {
                if (item.name.StartsWith(prefix))
                {
                    //避免重复
                    if (!results.Contains(item))
                    {
                        results.Add(item);
                    }
                }
            }
        }
        return results;
    }

    /// <summary>
    /// Z方向镜像子组件
    /// </summary>
    /// <param name="_mirrorValue"></param>
    private void SetZMirror(int _mirrorValue)
    {
        // Only -1 acts. Each numbered direct child has its z negated and is then mirrored on x.
        if (_mirrorValue == -1)
        {
            List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>();
            foreach (var item in childs)
            {
                if (item.componentId != 0)
                {
                    Vector3 localP = item.GetLocalPositon();
                    item.SetLocalPosition(new Vector3(localP.x, localP.y, localP.z * _mirrorValue));
                    // The child's angle to the parent's right is doubled and added along this
                    // group's up to its Euler angles, unless this group's up is parallel to world
                    // right. Corner frames also turn a quarter turn about their centre.
                    float dirY = Vector3.Angle(parentModelGroupCtl.thisTran.right, item.transform.forward);
                    if (!FCLComm.IsParallel(thisTran.up, Vector3.right))
                    {
                        Vector3 euler = item.EulerAngles + thisTran.up * dirY * 2;
                        item.SetRotation(euler);
                    }
                    if (item.IsCornerColumnArk())
                    {
                        item.RotationForCenter(-thisTran.up * 90);
                    }
                    item.SetXMirror(_mirrorValue, false);
                }
            }
        }
    }

    public void SetXMirror(int _mirrorValue, bool onlyChild = false, bool isInit = false)
    {
        if (_mirrorValue == -1)
        {
            // Light directions on this object mirror first.
            SetXMirrorLight();
            // Corner frames are not mirrored. After the log, width and depth swap, the two corner
            // widths swap, and the frame moves back along its forward by half the old
            // width-minus-depth difference, converted into the parent's space.
            if (IsCornerColumnArk())
            {
                Debug.LogError("转角物体不能镜像！");
                // Example: width 1200 and depth 600 give a size of 600×H×1200 and a move of 300
                // along forward.
                float widthval = zoomWidth - zoomThick;//转角宽度差
                var temWid = zoomWidth;
                SetSize(new Vector3(zoomThick, zoomHigh, temWid));
                //交换转角方向
                var temVal = GetLeftCornerWidth();
                SetLeftCornerWidth(GetRightCornerWidth());
                SetRightCornerWidth(temVal);
                var moveSpace = parentModelGroupCtl.transform.InverseTransformVector(thisTran.forward * (widthval / 2));//以世界坐标向量转局部
                var oldPos = GetLP;
                SetLocalPosition((oldPos - moveSpace) / 1000);
                return;
            }
            // A group with canMirror false stops here, after its lights have already been
            // mirrored.
            if (!canMirror)
            {
                return;
            }
            List<ModelGroupCtl> childMGCs = GetChildsComponent<ModelGroupCtl>();
            int tempThickness_Left;
            // The top group swaps its left and right insets unless initialising.
            if (this == GetRootMGC() && !isInit)
            {
                tempThickness_Left = thickness_Left;
                thickness_Left = thickness_Right;
                thickness_Right = tempThickness_Left;
            }
            // A non-root group flips its own mirror sign and mirrors every direct board.
            if (!onlyChild && this != GetRootMGC())
            {
                mirrorXValue *= _mirrorValue;
                List<ModelAttrModifier> mams = GetChildsComponent<ModelAttrModifier>();
                for (int i = 0; i < mams.Count; ++i)
                {
                    mams[i].SetMirrorX(isInit);
                }
            }
            foreach (var item in childMGCs)
            {
                if (item.componentId != 0 || !onlyChild)
                {
                    // Anchor data is flipped as 1 - x, so anchor-based children mirror about the
                    // parent's middle. This is skipped during init.
                    if (!isInit && item.useMTransform)
                    {
                        item.MTransform.pivot.SetX(1 - item.MTransform.pivot.x);
                        item.MTransform.anchorMin.SetX(1 - item.MTransform.anchorMin.x);
                        item.MTransform.anchorMax.SetX(1 - item.MTransform.anchorMax.x);
                    }
                    var dataItemValue = item.GetLocalPositon();
                    // The child's forward and up are read in this group's space, their x is
                    // negated, and LookRotation builds the rotation with those mirrored
                    // directions.
                    Vector3 _forward = base.transform.InverseTransformDirection(item.thisTran.forward);
                    Vector3 _up = base.transform.InverseTransformDirection(item.thisTran.up);
                    _forward = new Vector3(-_forward.x, _forward.y, _forward.z);
                    _up = new Vector3(-_up.x, _up.y, _up.z);
                    item.thisTran.localRotation = Quaternion.LookRotation(_forward, _up);
                    // The position x is multiplied by the mirror value, and the child then mirrors
                    // its own children. Corner frames then turn a quarter turn about their centre.
                    item.SetLocalPosition(new Vector3(dataItemValue.x * _mirrorValue, dataItemValue.y, dataItemValue.z));
                    item.SetXMirror(_mirrorValue, onlyChild, isInit);
                    if (item.IsCornerColumnArk())
                    {
                        item.RotationForCenter(-Vector3.up * 90);
                    }
                }
            }
            // The bend data is mirrored and applied again through OnChangeScale at the current
            // size.
            if (!isInit && deformed != null)
            {
                deformed.SetXMirror(zoomStretch);
                OnChangeScale(GetSize, true);
            }

            // For a 外框, the left and right side lists swap. If only one exists, it moves to the
            // other key.
            if (componentType == ModelClass.ComponentType.外框)
            {
                //如果既有左侧板又有右侧板,否则就依次赋值
                if (boardDic.ContainsKey(ModelClass.BoardDirection.左侧板) && boardDic.ContainsKey(ModelClass.BoardDirection.右侧板))
                {
                    var temp = boardDic[ModelClass.BoardDirection.左侧板];
                    boardDic[ModelClass.BoardDirection.左侧板] = boardDic[ModelClass.BoardDirection.右侧板];
                    boardDic[ModelClass.BoardDirection.右侧板] = temp;
                }
                else if (boardDic.ContainsKey(ModelClass.BoardDirection.左侧板))
                {
                    boardDic[ModelClass.BoardDirection.右侧板] = boardDic[ModelClass.BoardDirection.左侧板];
                    boardDic.Remove(ModelClass.BoardDirection.左侧板);
                }
                else if (boardDic.ContainsKey(ModelClass.BoardDirection.右侧板))
                {
                    boardDic[ModelClass.BoardDirection.左侧板] = boardDic[ModelClass.BoardDirection.右侧板];
                    boardDic.Remove(ModelClass.BoardDirection.右侧板);
                }
                if (!isInit)
                {
                    // The XOR steps swap the two ints without a temporary. Equal values stay
                    // unchanged.
                    thickness_Left = thickness_Left ^ thickness_Right;
                    thickness_Right = thickness_Left ^ thickness_Right;
                    thickness_Left = thickness_Left ^ thickness_Right;
                }
                //设置节点坐标
                if (LeftRoot != null && RightRoot != null)
                {
                    // The left and right nodes swap, and InitAllNode then places every node again
                    // for the new layout.
                    ModelGroupCtl temp = LeftRoot;
                    LeftRoot = RightRoot;
                    RightRoot = temp;
                }
                InitAllNode();
            }
            // Lights are re-initialised after all children have moved.
            SetInitLight();
        }
    }

    public void SetYMirror(int _mirrorValue, bool onlyChild = false, bool isInit = false)
    {
        if (_mirrorValue == -1)
        {
            SetYMirrorLight();
            // Non-root groups flip mirrorYValue and mirror their direct boards on y.
            if (!onlyChild && this != GetRootMGC())
            {
                this.mirrorYValue *= _mirrorValue;
                var mams = GetChildsComponent<ModelAttrModifier>();
                for (int i = 0; i < mams.Count; ++i)
                {
                    mams[i].SetMirrorY(isInit);
                }
            }
            List<ModelGroupCtl> childMGCs = GetChildsComponent<ModelGroupCtl>();
            // The centre offset is read once before any child moves.
            Vector3 mgcCenter = GetCenterOffset();
            foreach (var item in childMGCs)
            {
                if (item.componentId != 0 || !onlyChild)
                {
                    if (!isInit && item.useMTransform)
                    {
                        item.MTransform.pivot.SetY(1 - item.MTransform.pivot.y);
                        item.MTransform.anchorMin.SetY(1 - item.MTransform.anchorMin.y);
                        item.MTransform.anchorMax.SetY(1 - item.MTransform.anchorMax.y);
                    }
                    var dataItemValue = item.GetLocalPositon();

                    // y is negated and then moved by twice the centre offset y (÷500) minus the
                    // up/down inset difference, which reflects about the centre height. Example: y
                    // 0.2 with centre offset y 1000 and equal insets gives -0.2 + 2 = 1.8.
                    item.SetLocalPosition(new Vector3(dataItemValue.x, dataItemValue.y * _mirrorValue + (mgcCenter.y / 500) - (thickness_Up - thickness_Down) / (1000f), dataItemValue.z));
                    // dir is this group's up in the child's space. A component above 0.9 picks the
                    // child axis to mirror on: x, then y, otherwise z.
                    var dir = item.thisTran.InverseTransformDirection(thisTran.up);
                    if (Mathf.Abs(dir.x) > 0.9f)
                    {
                        item.SetXMirror(_mirrorValue, onlyChild, isInit);
                    }
                    else if (Mathf.Abs(dir.y) > 0.9f)
                    {
                        item.SetYMirror(_mirrorValue, onlyChild, isInit);
                    }
                    else
                    {
                        item.SetZMirror(_mirrorValue);
                    }
                }
            }
            if (!isInit && deformed != null)
            {
                deformed.SetYMirror(zoomStretch);
                OnChangeScale(GetSize, true);
            }
            SetInitLight();
        }
    }

    /// <summary>
    /// 是否是收口、顶线或罗马柱这类异形框体
    /// </summary>
    /// <returns></returns>
    public bool CheckAbnormalFrame()
    {
        // Substring match on ComponentName: a name that contains any of the three words anywhere
        // counts.
        if (ComponentName.Contains("收口") || ComponentName.Contains("顶线") || ComponentName.Contains("罗马柱"))
        {
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Applies the plate data to the board, then runs CurvedFunction so the bend and lights are
    /// applied again.
    /// </summary>
    public void SetCPlate(ModelAttrModifier mam, CPlate sp, bool isChangeScale = true)
    {
        if (mam != null)
        {
            mam.SetCPlate(sp, isChangeScale);
        }
        CurvedFunction();
    }

    #region 门窗动画
    /// <summary>
    /// Filled with active child animators on the first read and kept. The two methods below read
    /// dwacs directly, which works because each first reads Length through this getter.
    /// </summary>
    private DoorWindowAnimCtl[] GetDoorWindowAnimCtls
    {
        get
        {
            if (dwacs == null)
            {
                dwacs = GetComponentsInChildren<DoorWindowAnimCtl>();
            }
            return dwacs;
        }
    }

    public void OpenDoorWindowAnim(bool isOpen, bool immediately = false, int openDoorCount = 0, float openPro = 1f)
    {
        if (GetDoorWindowAnimCtls.Length == 0)
        {
            return;
        }
        // The mode of the first animator decides the behaviour for the whole set.
        var mode = dwacs[0].doorWindowMode;
        if (mode == DoorWindowAnimCtl.DoorWindowMode.上滑 || mode == DoorWindowAnimCtl.DoorWindowMode.下滑 || mode == DoorWindowAnimCtl.DoorWindowMode.左滑 || mode == DoorWindowAnimCtl.DoorWindowMode.右滑)
        {
            //推拉类门窗按序号逐扇打开
            for (int i = 0; i < dwacs.Length; i++)
            {
                // Sliding modes open one leaf per call, chosen by openDoorCount modulo the number
                // of leaves, plus any marked isTogether. Example: three leaves and openDoorCount 4
                // open leaf 1.
                if (openDoorCount % dwacs.Length == i || dwacs[i].isTogether)
                {
                    dwacs[i].Open(isOpen, immediately, openPro);
                }
            }
            return;
        }
        foreach (var item in dwacs)
        {
            item.Open(isOpen, immediately, openPro);
        }
    }

    public void GetDoorWindowAnimTargetInfo(ref Vector3 center, ref Vector3 right, ref Vector3 front)
    {
        if (GetDoorWindowAnimCtls.Length == 0)
        {
            return;
        }
        Vector3 centerSum = Vector3.zero;
        Vector3 rightSum = Vector3.zero;
        Vector3 frontSum = Vector3.zero;
        for (int i = 0; i < dwacs.Length; i++)
        {
            DoorWindowAnimCtl dwac = dwacs[i];
            if (dwac != null && dwac.target != null)
            {
                Vector3 centerPoint = dwac.target.thisTran.position;
                // For each target, averages its centre, a point half its width to the right with
                // the sign taken from mirrorXValue, and a point its depth forward. Each point is
                // taken into this group's local space and adjusted by GetPointToVariant.
                Vector3 rightPoint = dwac.target.thisTran.position + dwac.target.thisTran.right * mirrorXValue * dwac.target.zoomWidth / 2000f;
                Vector3 frontPoint = dwac.target.thisTran.position + dwac.target.thisTran.forward * dwac.target.zoomThick / 1000f;
                centerPoint = thisTran.InverseTransformPoint(centerPoint);
                rightPoint = thisTran.InverseTransformPoint(rightPoint);
                frontPoint = thisTran.InverseTransformPoint(frontPoint);
                dwac.GetPointToVariant(ref centerPoint);
                dwac.GetPointToVariant(ref rightPoint);
                dwac.GetPointToVariant(ref frontPoint);
                centerSum += centerPoint;
                rightSum += rightPoint;
                frontSum += frontPoint;
            }
        }
        // The local averages are mapped back to world space.
        center = thisTran.TransformPoint(centerSum / dwacs.Length);
        right = thisTran.TransformPoint(rightSum / dwacs.Length);
        front = thisTran.TransformPoint(frontSum / dwacs.Length);
    }
    #endregion

    /// <summary>
    /// 得到斜接的板件
    /// </summary>
    /// <returns></returns>
    public List<ModelAttrModifier> GetTileMAM()
    {
        if (this == null)
        {
            return null;
        }
        // Returns the mitred boards, or null rather than an empty list when there are none.
        List<ModelAttrModifier> results = new List<ModelAttrModifier>();
        foreach (var item in childMAMs)
        {
            if (item.diagonalType != ModelClass.DiagonalType.None)
            {
                results.Add(item);
            }
        }
        if (results.Count > 0)
        {
            return results;
        }
        return null;
    }

    #region 板厚设置
    /// <summary>
    /// Changes the left inset and resizes numbered inside children whose left edge touched the old
    /// inner wall, within half of FCLComm.MinBoardThickness. Each change goes through
    /// FCLComm.SetModelGroupCtlInfo, size first and then position.
    /// </summary>
    public void SetLeftThickness(int value)
    {
        int oldValue = thickness_Left;
        thickness_Left = value;
        List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>();
        int offset = oldValue - value;
        foreach (var item in childs)
        {
            if (item.componentId != 0 && item.insideX && Mathf.Abs(item.GetLP_X - item.zoomWidth / 2f + (zoomWidth / 2f - oldValue)) < FCLComm.MinBoardThickness / 2f)
            {
                FCLComm.SetModelGroupCtlInfo(item, null, item.zoomWidth + offset, null, null, null, false, null, false, null);
                // Width grows by old minus new, and x shifts by that amount times (0.5 - offset x
                // / width). Example: inset 18 → 0 on a centred child: width +18 and x -9, so the
                // right edge stays. SetRightThickness mirrors this on the right edge.
                Vector3 pos = item.GetLocalPositon() - Vector3.right * offset * (0.5f - item.GetCenterOffset().x / item.zoomWidth) / 1000f;
                FCLComm.SetModelGroupCtlInfo(item, pos, null, null, null, null, true, null, false, null);
            }
        }
    }

    public void SetRightThickness(int value)
    {
        int oldValue = thickness_Right;
        thickness_Right = value;
        List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>();
        int offset = oldValue - value;
        foreach (var item in childs)
        {
            if (item.componentId != 0 && item.insideX && Mathf.Abs(item.GetLP_X + item.zoomWidth / 2f - (zoomWidth / 2f - oldValue)) < FCLComm.MinBoardThickness / 2f)
            {
                FCLComm.SetModelGroupCtlInfo(item, null, item.zoomWidth + offset, null, null, null, false, null, false, null);
                Vector3 pos = item.GetLocalPositon() + Vector3.right * offset * (0.5f - item.GetCenterOffset().x / item.zoomWidth) / 1000f;
                FCLComm.SetModelGroupCtlInfo(item, pos, null, null, null, null, true, null, false, null);
            }
        }
    }

    public void SetUpThickness(int value)
    {
        int oldValue = thickness_Up;
        thickness_Up = value;
        List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>();
        int offset = oldValue - value;
        foreach (var item in childs)
        {
            if (item.componentId != 0 && item.insideY)
            {
                // The touch test compares the top of the child's boards in this group's local
                // space with the old inner top at height minus the old inset.
                if (Mathf.Abs(GetBounds(item.childMAMs, true, true).Value.max.y * 1000f - (zoomHigh - oldValue)) < FCLComm.MinBoardThickness / 2f)
                {
                    Debug.Log("offset=" + offset.ToString());
                    FCLComm.SetModelGroupCtlInfo(item, null, null, item.zoomHigh + offset, null, null, false, null, false, null);
                    Vector3 pos = item.GetLocalPositon() + Vector3.up * offset * (0.5f - item.GetCenterOffset().y / item.zoomHigh) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(item, pos, null, null, null, null, true, null, false, null);
                }
            }
        }
    }

    public void SetDownThickness(int value)
    {
        int oldValue = thickness_Down;
        thickness_Down = value;
        List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>();
        int offset = oldValue - value;
        foreach (var item in childs)
        {
            if (item.componentId != 0 && item.insideY)
            {
                // The bottom test allows a gap of up to MaxBoardThickness from the old inset. The
                // position shift uses 0.5 plus the offset ratio because the change happens at the
                // bottom.
                if (Mathf.Abs(GetBounds(item.childMAMs, true, true).Value.min.y * 1000f - oldValue) <= FCLComm.MaxBoardThickness)
                {
                    Debug.Log("offset=" + offset.ToString());
                    FCLComm.SetModelGroupCtlInfo(item, null, null, item.zoomHigh + offset, null, null, false, null, false, null);
                    Vector3 pos = item.GetLocalPositon() - Vector3.up * offset * (0.5f + item.GetCenterOffset().y / item.zoomHigh) / 1000f;
                    FCLComm.SetModelGroupCtlInfo(item, pos, null, null, null, null, true, null, false, null);
                }
            }
        }
    }

    public void SetFrontThickness(int value)
    {
        int oldValue = thickness_Front;
        thickness_Front = value;
        List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>();
        int offset = oldValue - value;
        foreach (var item in childs)
        {
            // The front edge is taken as GetLP_Z plus depth, tested against the old inner front at
            // depth minus the old inset.
            if (item.componentId != 0 && item.insideZ && Mathf.Abs(item.GetLP_Z + item.zoomThick - (zoomThick - oldValue)) < FCLComm.MinBoardThickness / 2f)
            {
                Debug.Log("offset=" + offset.ToString());
                FCLComm.SetModelGroupCtlInfo(item, null, null, null, item.zoomThick + offset, null, false, null, false, null);
                Vector3 pos = item.GetLocalPositon() + Vector3.forward * offset * (0.5f - item.GetCenterOffset().z / item.zoomThick) / 1000f;
                FCLComm.SetModelGroupCtlInfo(item, pos, null, null, null, null, true, null, false, null);
            }
        }
    }

    public void SetBackThickness(int value)
    {
        int oldValue = thickness_Back;
        thickness_Back = value;
        List<ModelGroupCtl> childs = GetChildsComponent<ModelGroupCtl>();
        int offset = oldValue - value;
        foreach (var item in childs)
        {
            // The back edge is taken as GetLP_Z itself, tested against the old back inset.
            if (item.componentId != 0 && item.insideZ && Mathf.Abs(item.GetLP_Z - oldValue) < FCLComm.MinBoardThickness / 2f)
            {
                FCLComm.SetModelGroupCtlInfo(item, null, null, null, item.zoomThick + offset, null, false, null, false, null);
                Vector3 pos = item.GetLocalPositon() - Vector3.forward * offset * (0.5f + item.GetCenterOffset().z / item.zoomThick) / 1000f;
                FCLComm.SetModelGroupCtlInfo(item, pos, null, null, null, null, true, null, false, null);
            }
        }
    }
    #endregion


    #region 外部改变组件
    #region 转角设置

    /// <summary>
    /// 得到左边转角的mgc，仅仅外框才能有转角
    /// </summary>
    /// <returns></returns>
    public ModelGroupCtl GetLeftCorner()
    {
        return leftModelGroupCtl;
    }

    /// <summary>
    /// 得到右边转角的mgc，仅仅外框才能有转角
    /// </summary>
    /// <returns></returns>
    public ModelGroupCtl GetRightCorner()
    {
        return rightModelGroupCtl;
    }

    /// <summary>
    /// 得到左边转角的宽度，仅仅外框才能有转角
    /// </summary>
    /// <returns></returns>
    public int GetLeftCornerWidth()
    {
        // The left corner contributes its width. The right corner, which runs along z, contributes
        // its depth.
        if (leftModelGroupCtl != null)
        {
            return leftModelGroupCtl.zoomWidth;
        }
        return 0;
    }

    /// <summary>
    /// 得到右边转角的宽度，仅仅外框才能有转角
    /// </summary>
    /// <returns></returns>
    public int GetRightCornerWidth()
    {
        if (rightModelGroupCtl != null)
        {
            return rightModelGroupCtl.zoomThick;
        }
        return 0;
    }
    /// <summary>
    /// 设置左边转角的宽度，仅仅外框才能有转角
    /// </summary>
    /// <param name="Size"></param>
    public void SetLeftCornerWidth(int Size)
    {
        // val is the change in corner width, and it is passed to every child that has corners.
        int val = Size - GetLeftCornerWidth();
        if (leftModelGroupCtl != null)
        {
            leftModelGroupCtl.SetWidth(Size, true);
        }
        // Unless middleKeep is set, the middle part also resizes, less the width of the first left
        // side board when one is stored.
        if (middleModelGroupCtl != null && !middleKeep)
        {
            if (boardDic.ContainsKey(ModelClass.BoardDirection.左侧板) && boardDic[ModelClass.BoardDirection.左侧板].Count > 0)
            {
                middleModelGroupCtl.SetWidth(Size - boardDic[ModelClass.BoardDirection.左侧板][0].zoomWidth, true);
            }
            else
            {
                middleModelGroupCtl.SetWidth(Size, true);
            }
        }
        //查找当前所有子类存在转角的物体
        List<ModelGroupCtl> childMGCs = GetChildsComponent<ModelGroupCtl>();
        for (int i = 0; i < childMGCs.Count; i++)
        {
            if (childMGCs[i].leftModelGroupCtl != null || childMGCs[i].rightModelGroupCtl != null)
            {
                // Abs keeps a shrinking child's width positive. Example: a child corner of 380
                // with val 100 becomes 480; 50 with val -80 becomes 30.
                childMGCs[i].SetLeftCornerWidth(Mathf.Abs(childMGCs[i].GetLeftCornerWidth() + val));
            }
        }
        if (componentType == ModelClass.ComponentType.外框)
        {
            //设置可以放置转角的标识
            InitAllNode();
        }
    }

    /// <summary>
    /// 设置右边转角的宽度，仅仅外框才能有转角
    /// </summary>
    /// <param name="Size"></param>
    public void SetRightCornerWidth(int Size)
    {
        int val = Size - GetRightCornerWidth();
        if (rightModelGroupCtl != null)
        {
            rightModelGroupCtl.SetThick(Size, true);
        }
        // The right side mirrors this, using depth and subtracting the first 封板's depth for the
        // middle part.
        if (middleModelGroupCtl != null && !middleKeep)
        {
            if (boardDic.ContainsKey(ModelClass.BoardDirection.封板) && boardDic[ModelClass.BoardDirection.封板].Count > 0)
            {
                middleModelGroupCtl.SetThick(Size - boardDic[ModelClass.BoardDirection.封板][0].zoomThick, true);
            }
            else
            {
                middleModelGroupCtl.SetThick(Size, true);
            }
        }
        List<ModelGroupCtl> childMGCs = GetChildsComponent<ModelGroupCtl>();
        for (int i = 0; i < childMGCs.Count; i++)
        {
            if (childMGCs[i].leftModelGroupCtl != null || childMGCs[i].rightModelGroupCtl != null)
            {
                childMGCs[i].SetRightCornerWidth(Mathf.Abs(childMGCs[i].GetRightCornerWidth() + val));
            }
        }
        if (componentType == ModelClass.ComponentType.外框)
        {
            //设置可以放置转角的标识
            InitAllNode();
        }
    }
    #endregion

    /// <summary>
    /// The reverse of SetInitScale. For each of this group's axes it finds the parallel parent
    /// axis. A stretchable axis gets the parent size (inner when inside) times initScale; otherwise
    /// the current size stays. Example: initScale.x 1 inside a parent 1000 wide with insets of 18
    /// each gives 964.
    /// </summary>
    private Vector3 MatchingSize()
    {
        var result = Vector3.zero;
        //当前组件的z方向
        if (FCLComm.IsParallel(thisTran.forward, thisTran.parent.forward))
        {
            if (isStretch_Z)
            {
                if (insideZ)
                {
                    result += new Vector3(0, 0, (parentModelGroupCtl.zoomThick - parentModelGroupCtl.thickness_Front - parentModelGroupCtl.thickness_Back) * initScale.z);
                }
                else
                {
                    result += new Vector3(0, 0, (parentModelGroupCtl.zoomThick) * initScale.z);
                }
            }
            else
            {
                result += new Vector3(0, 0, zoomThick);
            }
        }
        else if (FCLComm.IsParallel(thisTran.forward, thisTran.parent.up))
        {
            if (isStretch_Z)
            {
                if (insideZ)
                {
                    result += new Vector3(0, 0, (parentModelGroupCtl.zoomHigh - parentModelGroupCtl.thickness_Up - parentModelGroupCtl.thickness_Down) * initScale.z);
                }
                else
                {
                    result += new Vector3(0, 0, (parentModelGroupCtl.zoomHigh) * initScale.z);
                }
            }
            else
            {
                result += new Vector3(0, 0, zoomThick);
            }
        }
        else if (FCLComm.IsParallel(thisTran.forward, thisTran.parent.right))
        {
            if (isStretch_Z)
            {
                if (insideZ)
                {
                    result += new Vector3(0, 0, (parentModelGroupCtl.zoomWidth - parentModelGroupCtl.thickness_Left - parentModelGroupCtl.thickness_Right) * initScale.z);
                }
                else
                {
                    result += new Vector3(0, 0, (parentModelGroupCtl.zoomWidth) * initScale.z);
                }
            }
            else
            {
                result += new Vector3(0, 0, zoomThick);
            }

        }
        else
        {
            result += new Vector3(0, 0, zoomThick);
        }

        //当前组件的y方向
        if (FCLComm.IsParallel(thisTran.up, thisTran.parent.up))
        {
            if (isStretch_Y)
            {
                if (insideY)
                {
                    result += new Vector3(0, (parentModelGroupCtl.zoomHigh - parentModelGroupCtl.thickness_Up - parentModelGroupCtl.thickness_Down) * initScale.y, 0);
                }
                else
                {
                    result += new Vector3(0, (parentModelGroupCtl.zoomHigh) * initScale.y, 0);
                }
            }
            else
            {
                result += new Vector3(0, zoomHigh, 0);
            }
        }
        else if (FCLComm.IsParallel(thisTran.up, thisTran.parent.forward))
        {
            if (isStretch_Y)
            {
                if (insideY)
                {
                    result += new Vector3(0, (parentModelGroupCtl.zoomThick - parentModelGroupCtl.thickness_Front - parentModelGroupCtl.thickness_Back) * initScale.y, 0);
                }
                else
                {
                    result += new Vector3(0, (parentModelGroupCtl.zoomThick) * initScale.y, 0);
                }
            }
            else
            {
                result += new Vector3(0, zoomHigh, 0);
            }
        }
        else if (FCLComm.IsParallel(thisTran.up, thisTran.parent.right))
        {
            if (isStretch_Y)
            {
                if (insideY)
                {
                    result += new Vector3(0, (parentModelGroupCtl.zoomWidth - parentModelGroupCtl.thickness_Left - parentModelGroupCtl.thickness_Right) * initScale.y, 0);
                }
                else
                {
                    result += new Vector3(0, (parentModelGroupCtl.zoomWidth) * initScale.y, 0);
                }
            }
            else
            {
                result += new Vector3(0, zoomHigh, 0);
            }
        }
        else
        {
            result += new Vector3(0, zoomHigh, 0);
        }

        //当前组件的x方向
        if (FCLComm.IsParallel(thisTran.right, thisTran.parent.right))
        {
            if (isStretch_X)
            {
                if (insideX)
                {
                    result += new Vector3((parentModelGroupCtl.zoomWidth - parentModelGroupCtl.thickness_Left - parentModelGroupCtl.thickness_Right) * initScale.x, 0, 0);
                }
                else
                {
                    result += new Vector3((parentModelGroupCtl.zoomWidth) * initScale.x, 0, 0);
                }
            }
            else
            {
                result += new Vector3(zoomWidth, 0, 0);
            }

        }
        else if (FCLComm.IsParallel(thisTran.right, thisTran.parent.forward))
        {
            if (isStretch_X)
            {
                if (insideX)
                {
                    result += new Vector3((parentModelGroupCtl.zoomThick - parentModelGroupCtl.thickness_Front - parentModelGroupCtl.thickness_Back) * initScale.x, 0, 0);
                }
                else
                {
                    result += new Vector3((parentModelGroupCtl.zoomThick) * initScale.x, 0, 0);
                }
            }
            else
            {
                result += new Vector3(zoomWidth, 0, 0);
            }

        }
        else if (FCLComm.IsParallel(thisTran.right, thisTran.parent.up))
        {
            if (isStretch_X)
            {
                if (insideX)
                {
                    result += new Vector3((parentModelGroupCtl.zoomHigh - parentModelGroupCtl.thickness_Down - parentModelGroupCtl.thickness_Up) * initScale.x, 0, 0);
                }
                else
                {
                    result += new Vector3((parentModelGroupCtl.zoomHigh) * initScale.x, 0, 0);
                }
            }
            else
            {
                result += new Vector3(zoomWidth, 0, 0);
            }

        }
        else
        {
            result += new Vector3(zoomWidth, 0, 0);
        }

        // Each axis is clamped to at least 1, so later ratios never divide by zero.
        result.x = Mathf.Max(1, result.x);
        result.y = Mathf.Max(1, result.y);
        result.z = Mathf.Max(1, result.z);
        return result;
    }
    #endregion


    #region 模型曲化

    /// <summary>
    /// Prepares each board's current mesh before bending.
    /// </summary>
    public void SetCurrMesh(List<ModelAttrModifier> mams)
    {
        foreach (var item in mams)
        {
            item.SetOldMF();
            item.OnChangeCurrMesh(true, null);
        }
    }

    /// <summary>
    /// Hands the callback to each active board in the hierarchy, skipping destroyed entries.
    /// </summary>
    public void CurveModel(Action<List<MeshFilter>> action_curve)
    {
        if (action_curve == null) return;
        ModelAttrModifier[] mams = GetComponentsInChildren<ModelAttrModifier>();
        if (mams == null || mams.Length == 0) return;
        for (var i = 0; i < mams.Length; i++)
        {
            if (mams[i] == null) continue;
            mams[i].CurveModel(action_curve);
        }
    }

    public void CurvedFunction()
    {
        if (thisTran != null)
        {
            // Bends only when the bend has at least one point. Lights are refreshed either way.
            if (deformed != null && deformed.bend != null && deformed.bend.points != null && deformed.bend.points.Count > 0)
            {
                var beId = deformed.bend;

                var forwardDir = Vector3.forward;
                var rightDir = Vector3.right;
                var upDir = Vector3.up;

                // The local box with corners gives the bend line. It runs from min to max along
                // the bend axis, through the middle of the other two axes.
                var max_Min = GetMinAndMaxPoint(true);
                Vector3 sP = Vector3.zero, eP = Vector3.zero;
                // The frame axes depend on which of zoomStretch's axes is below 1, checked in the
                // order shown.
                if (deformed.bend.axial.x > 0)
                {
                    if (zoomStretch.z < 1) { forwardDir = thisTran.forward; rightDir = thisTran.right; upDir = thisTran.up; }
                    else if (zoomStretch.x < 1) { forwardDir = thisTran.forward; rightDir = thisTran.right; upDir = thisTran.up; }
                    else { forwardDir = thisTran.up; rightDir = thisTran.right; upDir = -thisTran.forward; }
                    sP = new Vector3(max_Min[0].x, (max_Min[0].y + max_Min[1].y) / 2, (max_Min[0].z + max_Min[1].z) / 2);
                    eP = new Vector3(max_Min[1].x, (max_Min[0].y + max_Min[1].y) / 2, (max_Min[0].z + max_Min[1].z) / 2);
                }
                else if (deformed.bend.axial.y > 0)
                {
                    if (zoomStretch.z < 1) { forwardDir = thisTran.forward; rightDir = thisTran.up; upDir = -thisTran.right; }
                    else if (zoomStretch.y < 1) { forwardDir = thisTran.forward; rightDir = thisTran.right; upDir = thisTran.up; }
                    else { forwardDir = thisTran.right; rightDir = thisTran.up; upDir = thisTran.forward; }
                    sP = new Vector3((max_Min[0].x + max_Min[1].x) / 2, max_Min[0].y, (max_Min[0].z + max_Min[1].z) / 2);
                    eP = new Vector3((max_Min[0].x + max_Min[1].x) / 2, max_Min[1].y, (max_Min[0].z + max_Min[1].z) / 2);
                }
                else
                {
                    if (zoomStretch.z < 1) { forwardDir = thisTran.up; rightDir = thisTran.right; upDir = thisTran.forward; }
                    else if (zoomStretch.x < 1) { forwardDir = thisTran.right; rightDir = thisTran.forward; upDir = -thisTran.up; }
                    else { forwardDir = thisTran.up; rightDir = thisTran.forward; upDir = thisTran.right; }
                    sP = new Vector3((max_Min[0].x + max_Min[1].x) / 2, (max_Min[0].y + max_Min[1].y) / 2, max_Min[0].z);
                    eP = new Vector3((max_Min[0].x + max_Min[1].x) / 2, (max_Min[0].y + max_Min[1].y) / 2, max_Min[1].z);
                }
                // The path is sampled at 0.001 and applied to the current mesh of every active
                // descendant board.
                var sevenPCurved_paths = beId.GetBendPaths(0.001f);
                List<ModelAttrModifier> mams = new List<ModelAttrModifier>(gameObject.GetComponentsInChildren<ModelAttrModifier>());
                SetCurrMesh(mams);
                List<MeshFilter> meshFilters = new List<MeshFilter>();
                foreach (var item in mams)
                {
                    meshFilters.Add(item.currMF);
                }

                //局部坐标转世界坐标
                sP = thisTran.TransformPoint(sP);
                eP = thisTran.TransformPoint(eP);
                //设置数据
                CurvedData cvd = new CurvedData(forwardDir, rightDir, upDir, sP, eP, sevenPCurved_paths, deformed.bend.precision);
                // sP and eP have been converted to world space to match the world-space axis
                // vectors before CurvedData deforms the meshes.
                cvd.CurvedMesh(meshFilters);
            }
        }
        // Lights are refreshed after the bend, and also when there is no bend.
        SetInitLight();
    }
    #endregion


    #region 灯光
    /// <summary>
    /// 设置灯光状态
    /// </summary>
    /// <param name="enable"></param>
    public void SetLightEnable(bool enable)
    {
        // Passes enable with a fixed second argument to every light effect in the hierarchy.
        var lights = gameObject.GetComponentsInChildren<LightEffectBase>();
        if (lights.Length != 0)
        {
            foreach (var item in lights)
            {
                item.ChangeEnable(enable, -1);
            }
        }
    }
    /// <summary>
    /// 设置灯带X镜像
    /// </summary>
    private void SetXMirrorLight()
    {
        // Only light effects on this GameObject itself are mirrored. Each dirTran's forward and up
        // are reflected across this group's YZ plane, as children are in SetXMirror.
        var lights = gameObject.GetComponents<LightEffectBase>();
        if (lights.Length != 0)
        {
            foreach (var item in lights)
            {
                foreach (var light in item.lightDatas)
                {
                    if (light.dirTran != null)
                    {
                        Vector3 _rightDir = base.transform.InverseTransformDirection(light.dirTran.forward);
                        Vector3 _upDir = base.transform.InverseTransformDirection(light.dirTran.up);
                        _rightDir = new Vector3(-_rightDir.x, _rightDir.y, _rightDir.z);
                        _upDir = new Vector3(-_upDir.x, _upDir.y, _upDir.z);
                        light.dirTran.localRotation = Quaternion.LookRotation(_rightDir, _upDir);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 设置灯带Y镜像
    /// </summary>
    private void SetYMirrorLight()
    {
        // Negates the world-space y of each dirTran's forward; up is not set directly.
        var lights = gameObject.GetComponents<LightEffectBase>();
        if (lights.Length != 0)
        {
            foreach (var item in lights)
            {
                foreach (var light in item.lightDatas)
                {
                    if (light.dirTran != null)
                    {
                        Vector3 _upDir = light.dirTran.forward;
                        _upDir = new Vector3(_upDir.x, -_upDir.y, _upDir.z);
                        light.dirTran.forward = _upDir;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 灯光初始化
    /// </summary>
    public void SetInitLight()
    {
        // Re-initialises and refreshes every light effect in the hierarchy. The mirror and bend
        // paths call it at their end so lights follow the changed geometry.
        var lights = gameObject.GetComponentsInChildren<LightEffectBase>();
        if (lights.Length != 0)
        {
            foreach (var item in lights)
            {
                item.InitLight();
                item.RefreshLight();
            }
        }
    }
    #endregion

    /// <summary>
    /// 是否有灯光
    /// </summary>
    /// <returns></returns>
    public bool HaveLightEffect()
    {
        // Looks only at the group returned by GetModelGroup(true), and at a light effect on that
        // group's own object.
        ModelGroupCtl frame = GetModelGroup(true);
        if (frame == null)
        {
            return false;
        }
        LightEffectBase light = frame.gameObject.GetComponent<LightEffectBase>();
        if (light != null)
        {
            return true;
        }
        return false;
    }

    #region 使用标签判断某个子物品是否存在选项
    /// <summary>
    /// 根据传入的标签得出子mgc集合
    /// </summary>
    /// <param name="tags"></param>
    /// <returns></returns>
    public List<ModelGroupCtl> GetMgcsForChildOnTags(List<string> tags)
    {
        // Collects descendants whose config labels contain any of tags, each listed once.
        // Descendants without a config or labels are skipped.
        List<ModelGroupCtl> results = new List<ModelGroupCtl>();
        if (this == null || string.IsNullOrEmpty(tag))
        {
            return results;
        }
        var childs = GetChildsComponent<ModelGroupCtl>(true);
        if (childs.Count > 0)
        {
            foreach (var item in childs)
            {
                if (item.component != null && item.component.labels != null)
                {
                    foreach (var tagItem in tags)
                    {
                        if (item.component.labels.Contains(tagItem))
                        {
                            if (!results.Contains(item))
                            {
                                results.Add(item);
                            }
                            break;
                        }
                    }
                }
            }
        }
        return results;
    }

    /// <summary>
    /// 根据传入的tag得出mgc集合
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public List<ModelGroupCtl> GetMgcsForChildOnTag(string tag)
    {
        // Collects descendants whose config labels contain tag. A null or empty tag gives an empty
        // list.
        List<ModelGroupCtl> results = new List<ModelGroupCtl>();
        if (this == null || string.IsNullOrEmpty(tag))
        {
            return results;
        }
        var childs = GetChildsComponent<ModelGroupCtl>(true);
        if (childs.Count > 0)
        {
            foreach (var item in childs)
            {
                if (item.component != null && item.component.labels != null)
                {
                    if (item.component.labels.Contains(tag) && !results.Contains(item))
                    {
                        results.Add(item);
                    }
                }
            }
        }
        return results;
    }

    /// <summary>
    /// 得到数量判断
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public bool HaveTagComCount(string tag, int? count = null)
    {
        // With count given, the number of matches must equal it exactly. Without it, any match is
        // enough.
        if (this == null || string.IsNullOrEmpty(tag))
        {
            return false;
        }
        List<ModelGroupCtl> results = GetMgcsForChildOnTag(tag);
        if (count == null)
        {
            return results.Count > 0;
        }
        else
        {
            return results.Count == count.Value;
        }
    }

    /// <summary>
    /// 所有孩子结点中包含的tags
    /// </summary>
    /// <returns></returns>
    public List<string> haveTags(bool containChilds = true)
    {
        // Distinct labels of this group and its descendants, or its direct children when
        // containChilds is false, in the order first seen.
        List<string> results = new List<string>();
        if (this == null)
        {
            return results;
        }
        var childs = GetChildsComponent<ModelGroupCtl>(containChilds);
        childs.Add(this);
        if (childs.Count > 0)
        {
            foreach (var item in childs)
            {
                if (item.component != null && item.component.labels != null && item.component.labels.Count > 0)
                {
                    foreach (var labelItem in item.component.labels)
                    {
                        if (!results.Contains(labelItem))
                        {
                            results.Add(labelItem);
                        }
                    }
                }
            }
        }
        return results;
    }
    #endregion

    /// <summary>
    /// Puts a copy of the model group obj on target, at target's place, so that each target gets
    /// its own; null when either is missing or obj holds no model group.
    /// </summary>
    public static ModelGroupCtl AddModelsGroupCtlToObj(GameObject target, GameObject obj)
    {
        if (target == null || obj == null || obj.GetComponent<ModelGroupCtl>() == null)
        {
            return null;
        }
        // Passing false places the copy under target using obj's own local position, rotation and
        // scale.
        GameObject copy = Instantiate(obj, target.transform, false);
        return copy.GetComponent<ModelGroupCtl>();
    }
}
