/*
 * Builds and tears down the meshes for a custom cut line lying on a plane kit, and passes edits of
 * the line's profile and light data on to its info object. CustomCutLineMng.SetData supplies the
 * info and owning kit. Init then clears any old children when b_update_mng is set, and builds in
 * order: the main mesh (either a round/roundlight pair or a straight plane kit), the horny line
 * meshes, and the edge bar mesh, all from info.paths. When the owning plane is a ceiling, a
 * door/window top or a downward prism, every path is reversed and the previous/next neighbour data
 * swapped before being handed on. CustomLineMng holds the shared child meshes, forwards edits to
 * infobase, and re-runs the light mesh Init after each light setter. EdgeBarMesh sweeps an edge
 * bar profile along its paths and gathers the sibling edge bars on the same kit or closed-line
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Data.House;
using UnityEngine.Events;
using DG.Tweening;
using Data.House.Client;
using ZalreRen;

/// <summary>
/// Cut-line manager: a line placed on a PlaneMeshKit that owns at most one main mesh, a list of
/// horny line meshes and one edge bar, and rebuilds them from its CustomCutLineInfo.
/// </summary>
public class CustomCutLineMng : CustomLineMng
{
    /// <summary>
    /// Typed view of the same object stored in infobase, so the cut-line methods can use members
    /// the base info type may not expose.
    /// </summary>
    public CustomCutLineInfo info { get; protected set; }

    /// <summary>
    /// Kit this line lies on; its plane type selects path reversal, and its forward and
    /// plane_start_offset shift the straight segment.
    /// </summary>
    public PlaneMeshKit belong_ { get; protected set; }
    /// <summary>
    /// Straight plane kit made by InitMain's straight branch; InitMain builds either this or round,
    /// never both in one pass.
    /// </summary>
    public PlaneMeshKit kit
    {
        get;
        protected set;
    }

    /// <summary>
    /// Returns 0 when no owning kit is set; EdgeBarMesh reads this value through its owner.
    /// </summary>
    public override int plane_start_offset
    {
        get
        {
            if (belong_ == null)
                return 0;
            return belong_.plane_start_offset;
        }
    }



    /// <summary>
    /// Must run before Init, since every Init step reads info and belong_; SetBelong registers the
    /// kit with the base class while belong_ keeps the typed reference.
    /// </summary>
    public void SetData(CustomCutLineInfo info, PlaneMeshKit kit)
    {
        this.infobase = info;
        this.info = info;
        SetBelong(kit);
        belong_ = kit;
    }



    /// <summary>
    /// Each Init* step returns early if its object already exists, so ClearChildMng (which destroys
    /// them through DestroyObjs) is what lets a second Init rebuild; without b_update_mng the
    /// existing meshes are kept.
    /// </summary>
    public override void Init()
    {
        if (b_update_mng)
            ClearChildMng();
        InitMain();

        InitHornyLineMesh();

        InitEdgeBarMesh();

        OnUpdateFinish();
    }

    /// <summary>
    /// True only for ceiling, doorwindowtop and straightprism_down planes, false when there is no
    /// owning kit; each caller reverses the point order and swaps prev/next neighbours together
    /// when it is true.
    /// </summary>
    private bool CheckIsReverse()
    {
        if (belong_ == null)
            return false;

        switch (belong_.planetype)
        {
            case PlaneType.ceiling:
            case PlaneType.doorwindowtop:
            case PlaneType.straightprism_down:
                return true;
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// Runs only while neither kit nor round exists, so repeated calls do nothing until DestroyMain
    /// has nulled them.
    /// </summary>
    private void InitMain()
    {
        if (kit == null && round == null)
        {
            if (info == null || info.data == null || info.data.round == null || info.data.line == null || info.parent == null)
                return;
            // A zero d_offset means no main mesh; InitEdgeBarMesh requires exactly that zero, so a
            // line gets either a main mesh or an edge bar, never both.
            if (info.d_offset == 0)
                return;

            var paths = info.paths;
            if (paths == null || paths.Count < 1 || paths[0].Count < 2)
                return;
            // The same profile feeds both round and roundlight; the straight branch does not use
            // it.
            var profile = RoundMeshProfileBase.Get((RoundMeshProfileType)info.data.round.type, info.d_offset, info.data.round.par_string);
            // The straight kit is chosen only when round type is not 1, line type is 1 and there
            // is exactly one path; e.g. round type 0, line type 1 and one path goes straight,
            // while the same with two paths builds a round mesh.
            if (info.data.round.type == 1 || info.data.line.type != 1 || paths.Count != 1)
            {
                round = CreateGameObject().AddComponent<RoundMesh>();
                if (CheckIsReverse())
                {
                    // Each path's points are added to a new list before Reverse, so the lists in
                    // info.paths keep their order for the horny and edge bar steps that follow.
                    var _paths = new List<List<Vector3>>();
                    for (int i = 0; i < paths.Count; i++)
                    {
                        List<Vector3> reversedDoorPoints = new List<Vector3>();
                        reversedDoorPoints.AddRange(paths[i]);
                        reversedDoorPoints.Reverse();
                        _paths.Add(reversedDoorPoints);
                    }
                    // next_round and prve_round are passed in swapped order here, in step with the
                    // reversed points, so the neighbour data still meets the matching end of the
                    // line.
                    round.SetData(info.data, this, _paths, info.parent.forward, profile, info.next_round, info.prve_round);
                }
                else
                    round.SetData(info.data, this, paths, info.parent.forward, profile, info.prve_round, info.next_round);
                round.Init();

                roundlight = CreateGameObject().AddComponent<RoundLightMesh>();
                if (CheckIsReverse())
                {
                    var _paths = new List<List<Vector3>>();
                    for (int i = 0; i < paths.Count; i++)
                    {
                        List<Vector3> reversedDoorPoints = new List<Vector3>();
                        reversedDoorPoints.AddRange(paths[i]);
                        reversedDoorPoints.Reverse();
                        _paths.Add(reversedDoorPoints);
                    }
                    roundlight.SetData(info.data, this, _paths, info.parent.forward, info.d_offset, info.next_round, info.prve_round, profile);
                }
                else
                    roundlight.SetData(info.data, this, paths, info.parent.forward, info.d_offset, info.prve_round, info.next_round, profile);
                roundlight.Init();

                // The round route has no straight plane info, so any value recorded by an earlier
                // straight build is cleared.
                info.SetDiGuiPlaneInfo(null);
            }
            else
            {
                // Only the first two points of the first path are used: the straight kit is a
                // single segment from p to p1.
                var p = paths[0][0];
                var p1 = paths[0][1];
                kit = CreateGameObject().AddComponent<PlaneMeshKitStraight>();
                var dicHole = new Dictionary<object, List<Hole>>();
                var pt = PlaneType.other;
                {
                    // Both endpoints move along the owning kit's forward by plane_start_offset;
                    // e.g. an offset of 20 with forward (0,0,1) moves p and p1 by 20 along z.
                    p += belong_.forward * plane_start_offset;
                    p1 += belong_.forward * plane_start_offset;
                }
                if (CheckIsReverse())
                {
                    // On reversed planes the endpoints are passed as p1 then p, the same flip the
                    // round branch gets by reversing its paths.
                    var info2 = new PlaneStraightInfo(info.data.round.plane, info, pt, info.parent.forward, p1, p, info.d_offset, dicHole);
                    info2.Init();
                    kit.SetData(info2, this);
                    kit.Init();
                    // The straight plane info built here is stored back on info, the counterpart
                    // of the null set in the round branch.
                    info.SetDiGuiPlaneInfo(info2);
                }
                else
                {
                    var info2 = new PlaneStraightInfo(info.data.round.plane, info, pt, info.parent.forward, p, p1, info.d_offset, dicHole);
                    info2.Init();
                    kit.SetData(info2, this);
                    kit.Init();
                    info.SetDiGuiPlaneInfo(info2);
                }
            }
        }
    }

    /// <summary>
    /// The list is created before the data checks, so even when they fail hornys is non-null and
    /// later calls return at once until DestroyHornyLineMesh sets it back to null.
    /// </summary>
    private void InitHornyLineMesh()
    {
        if (hornys != null)
            return;
        hornys = new List<HornyLineMesh>();


        if (info == null || info.data == null || info.data.round == null || info.data.round.hornys == null || info.parent == null)
            return;
        var paths = info.paths;
        if (paths == null || paths.Count < 1 || paths[0].Count < 2)
            return;

        var profile = RoundMeshProfileBase.Get((RoundMeshProfileType)info.data.round.type, info.d_offset, info.data.round.par_string);

        // One HornyLineMesh per non-null entry, all sharing the main mesh's profile; null entries
        // are skipped.
        for (int i = 0; i < info.data.round.hornys.Count; i++)
        {
            var horny = info.data.round.hornys[i];
            if (horny != null)
            {
                // pos 0 uses the yinjiao neighbour data, and every other pos value uses the
                // yangjiao neighbour data.
                if (horny.pos == 0)
                {
                    var min = CreateGameObject().AddComponent<HornyLineMesh>();
                    if (CheckIsReverse())
                    { 
                        var _paths = new List<List<Vector3>>();
                        for (int j = 0; j < paths.Count; j++)
                        {
                            List<Vector3> reversedDoorPoints = new List<Vector3>();
                            reversedDoorPoints.AddRange(paths[j]);
                            reversedDoorPoints.Reverse();
                            _paths.Add(reversedDoorPoints);
                        }
                        // As in InitMain, reversed paths come with next and previous neighbours
                        // swapped.
                        min.SetData(horny, this, _paths, info.parent.forward, info.next_yinjiao, info.prve_yinjiao, profile);
                    }
                    else
                        min.SetData(horny, this, info.paths, info.parent.forward, info.prve_yinjiao, info.next_yinjiao, profile);
                    min.Init();
                    hornys.Add(min);
                }
                else
                {
                    var jiao = CreateGameObject().AddComponent<HornyLineMesh>();
                    if (CheckIsReverse())
                    {
                        var _paths = new List<List<Vector3>>();
                        for (int j = 0; j < paths.Count; j++)
                        {
                            List<Vector3> reversedDoorPoints = new List<Vector3>();
                            reversedDoorPoints.AddRange(paths[j]);
                            reversedDoorPoints.Reverse();
                            _paths.Add(reversedDoorPoints);
                        }
                        jiao.SetData(horny, this, _paths, info.parent.forward, info.next_yangjiao, info.prve_yangjiao, profile);
                    }
                    else
                        jiao.SetData(horny, this, info.paths, info.parent.forward, info.prve_yangjiao, info.next_yangjiao, profile);
                    jiao.Init();
                    hornys.Add(jiao);
                }
            }
        }
    }

    /// <summary>
    /// Built at most once, and only when d_offset is zero, the case InitMain skips.
    /// </summary>
    private void InitEdgeBarMesh()
    {
        if (ebline != null)
            return;
        if (info == null || info.data == null || info.data.round == null || info.data.round.ebline == null || info.parent == null)
            return;
        // A non-zero offset gives the line a main mesh instead, so no edge bar is made.
        if (info.d_offset != 0)
            return;
        var paths = info.paths;
        if (paths == null || paths.Count < 1 || paths[0].Count < 2)
            return;
        ebline = CreateGameObject().AddComponent<EdgeBarMesh>();
        if (CheckIsReverse())
        {
            var _paths = new List<List<Vector3>>();
            for (int j = 0; j < paths.Count; j++)
            {
                List<Vector3> reversedDoorPoints = new List<Vector3>();
                reversedDoorPoints.AddRange(paths[j]);
                reversedDoorPoints.Reverse();
                _paths.Add(reversedDoorPoints);
            }
            ebline.SetData(info.data.round.ebline, this, _paths, info.parent.forward, info.next_ebline, info.prve_ebline);
        }
        else
            ebline.SetData(info.data.round.ebline, this, info.paths, info.parent.forward, info.prve_ebline, info.next_ebline);
        // EdgeBarMesh.Init picks its light route from the owner's custom light data, so that data
        // should be set before this runs.
        ebline.Init();
    }

    /// <summary>
    /// 修改弧形线上node点绝对位置
    /// </summary>
    public void ChangeArcLineNode(Vector2 node)
    {
        // The node setters only update info; no mesh is rebuilt here, so a rebuild needs a later
        // Init.
        if (info == null)
            return;
        info.ChangeArcLineNode(node);
    }

    public void ChangeSinLineNode(Vector2 node)
    {
        if (info == null)
            return;
        info.ChangeSinLineNode(node);
    }

    /// <summary>
    /// 修改贝塞尔曲线上node点1绝对位置
    /// </summary>
    public void ChangeBezierLineNode1(Vector2 node)
    {
        if (info == null) return;
        info.ChangeBezierLineNode1(node);
    }
    /// <summary>
    /// 修改贝塞尔曲线上node点2绝对位置
    /// </summary>
    public void ChangeBezierLineNode2(Vector2 node)
    {
        if (info == null) return;
        info.ChangeBezierLineNode2(node);
    }

    /// <summary>
    /// 寻找相连的线
    /// </summary>
    public List<CustomCutLineMng> FindConnectedLines()
    {
        // Starts with an empty list so the private overload seeds it with this line and grows it
        // by flood fill.
        var ls = new List<CustomCutLineMng>();
        FindConnectedLines(ref ls);
        return ls;
    }

    /// <summary>
    /// Adds every line on the same kit that is linked, directly or through a chain, to a line
    /// already in ls; e.g. A(n1,n2), B(n2,n3), C(n3,n4), D(n5,n6) from A yields A, B, C, and D is
    /// left out.
    /// </summary>
    private void FindConnectedLines(ref List<CustomCutLineMng> ls)
    {
        // ls is reassigned only when null, so callers passing a list see their own list filled.
        if (ls == null)
            ls = new List<CustomCutLineMng>();
        // Seeds the search with this line only on the first call; recursive calls find the list
        // already non-empty.
        if (ls.Count == 0)
            ls.Add(this);
        if (belong_ == null)
            return;
        // Scans the owning kit's lines for one not yet collected whose left or right endpoint
        // equals either endpoint of any collected line.
        for (int i = 0; i < belong_.lines.Count; i++)
        {
            var line = belong_.lines[i];
            if (line == null)
                continue;
            if (line.info == null)
                continue;
            // Skipping lines already in ls keeps the recursion from re-adding lines and ensures it
            // ends.
            if (ls.Contains(line))
                continue;
            bool find = false;
            for (int j = 0; j < ls.Count; j++)
            {
                if (ls[j] == null)
                    continue;
                if (ls[j].info == null)
                    continue;
                // left is compared first, then right, so a line joined through either end is found.
                if (line.info.left != null)
                {
                    if (line.info.left == ls[j].info.left)
                    {
                        find = true;
                        break;
                    }
                    else if (line.info.left == ls[j].info.right)
                    {
                        find = true;
                        break;
                    }
                }
                if (line.info.right != null)
                {
                    if (line.info.right == ls[j].info.left)
                    {
                        find = true;
                        break;
                    }
                    else if (line.info.right == ls[j].info.right)
                    {
                        find = true;
                        break;
                    }
                }
            }
            // After one match the line is added, the recursion restarts the scan from the first
            // kit line, and this loop stops; the search ends when a full scan adds nothing, and
            // recursion depth grows with the number of connected lines.
            if (find)
            {
                ls.Add(line);
                FindConnectedLines(ref ls);
                break;
            }
        }
    }

    /// <summary>
    /// Destroying the component also destroys all child meshes it built.
    /// </summary>
    protected override void OnDestroyDo()
    {
        DestroyObjs();
    }

    /// <summary>
    /// Called by Init when b_update_mng is set, so the early-return guards in each Init* step let a
    /// fresh build through.
    /// </summary>
    protected override void ClearChildMng()
    {
        base.ClearChildMng();
        DestroyObjs();
    }
    private void DestroyObjs()
    {
        DestroyMain();
        DestroyHornyLineMesh();
        DestroyEdgeBarMesh();
    }

    /// <summary>
    /// Each reference is nulled after Destroy, which reopens InitMain's kit == null &amp;&amp;
    /// round == null guard.
    /// </summary>
    private void DestroyMain()
    {
        if (kit != null)
        {
            kit.Destroy();
            kit = null;
        }
        if (round != null)
        {
            round.Destroy();
            round = null;
        }
        if (roundlight != null)
        {
            roundlight.Destroy();
            roundlight = null;
        }
    }

    private void DestroyHornyLineMesh()
    {
        if (hornys == null)
            return;
        for (int i = 0; i < hornys.Count; i++)
            if (hornys[i] != null)
            {
                hornys[i].Destroy();
            }
        // Setting the list to null, not clearing it, is what lets InitHornyLineMesh build again.
        hornys = null;
    }

    private void DestroyEdgeBarMesh()
    {
        if (ebline != null)
        {
            ebline.Destroy();
            ebline = null;
        }
    }

    /// <summary>
    /// Hands both lists to info; when info is null they are left unchanged.
    /// </summary>
    public void CheckHaveCustomLightLDD(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (info == null)
            return;
        info.CheckHaveLightWith(ref haves, ref nones);
    }

    public void CheckHaveCustomLightEdgeBar(ref List<CustomCutLineInfo> haves, ref List<CustomCutLineInfo> nones)
    {
        if (info == null)
            return;
        info.CheckHaveCustomLightEdgeBar(ref haves, ref nones);
    }

    /// <summary>
    /// 是否有线段的某端点在外轮廓的线的节点上
    /// </summary>
    public bool CheckIsAtRootOut()
    {
        if (info == null)
            return false;
        return info.CheckIsAtRootOut();
    }

    /// <summary>
    /// 线段开始端点是否在外轮廓的线的节点上
    /// </summary>
    public bool CheckStartIsAtRootOut()
    {
        if (info == null)
            return false;
        return info.CheckStartIsAtRootOut();
    }

    /// <summary>
    /// 线段结束端点是否在外轮廓的线的节点上
    /// </summary>
    public bool CheckEndIsAtRootOut()
    {
        if (info == null)
            return false;
        return info.CheckEndIsAtRootOut();
    }

    /// <summary>
    /// The base adds the round mesh's area; the straight kit, when present, adds its own to the
    /// same dictionary.
    /// </summary>
    public override void GetProductSurfaceArea(ref Dictionary<long, float> dic)
    {
        base.GetProductSurfaceArea(ref dic);

        if (kit != null)
            kit.GetProductSurfaceArea(ref dic);
    }

    /// <summary>
    /// Returns null when no info is set; GetPaths below does the same.
    /// </summary>
    public LineOpen GetLineOpen()
    {
        if (info == null)
            return null;
        return info.GetLineOpen();
    }

    public List<Vector2> GetPaths()
    {
        if (info == null)
            return null;
        return info.GetPaths();
    }
}


/// <summary>
/// Base line manager holding the child meshes a line can own and forwarding profile and light edits
/// to infobase; each call does nothing, or returns the given default or null, when infobase is
/// missing.
/// </summary>
public class CustomLineMng : HouseComBase
{
    public CustomLineInfo infobase { get; protected set; }

    /// <summary>
    /// 圆形面
    /// </summary>
    public RoundMesh round
    {
        get;
        protected set;
    }

    public RoundLightMesh roundlight
    {
        get;
        protected set;
    }

    /// <summary>
    /// 角边条和阳角角线
    /// </summary>
    public List<HornyLineMesh> hornys
    {
        get;
        protected set;
    }

    /// <summary>
    /// 线条
    /// </summary>
    public EdgeBarMesh ebline
    {
        get;
        protected set;
    }

    /// <summary>
    /// Base lines have no start offset; CustomCutLineMng overrides this with its kit's value.
    /// </summary>
    public virtual int plane_start_offset
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// 初始化边条异形灯光
    /// </summary>
    public void InitEdgeBarLight()
    {
        // Re-running the edge bar's Init rebuilds it and re-reads the light data, which is how the
        // light setters below make their change visible.
        if (ebline == null)
            return;
        ebline.Init();
    }

    /// <summary>
    /// 初始化圆形或者阴角线异形灯光
    /// </summary>
    public void InitLDDLight()
    {
        // Re-inits the round light mesh, if any, so new light data takes effect.
        if (roundlight == null)
            return;
        roundlight.Init();
    }

    /// <summary>
    /// 复位阴角线到默认大小
    /// </summary>
    public void AddYinJiao()
    {
        if (infobase == null)
            return;
        // The corner-line add, delete and size edits only change infobase; none of them rebuilds a
        // mesh here.
        infobase.AddYinJiao();
    }

    /// <summary>
    /// 复位阳角线到默认大小
    /// </summary>
    public void AddYangJiao()
    {
        if (infobase == null)
            return;
        infobase.AddYangJiao();
    }

    /// <summary>
    /// 删除阴角线
    /// </summary>
    public void DeleteYinJiao()
    {
        if (infobase == null)
            return;
        infobase.DeleteYinJiao();
    }

    /// <summary>
    /// 删除阳角线
    /// </summary>
    public void DeleteYangJiao()
    {
        if (infobase == null)
            return;
        infobase.DeleteYangJiao();
    }

    /// <summary>
    /// 添加异形灯带
    /// </summary>
    public void AddLightWith(string _color, int _intensity, int _range)
    {
        if (infobase == null)
            return;
        infobase.AddLightWith(_color, _intensity, _range);
    }

    /// <summary>
    /// 修改阴角线宽度绝对位置
    /// </summary>
    public void ChangeYinJiaoWidth(int v)
    {
        if (infobase == null)
            return;
        infobase.ChangeYinJiaoWidth(v);
    }


    /// <summary>
    /// 修改阳角线宽度绝对位置
    /// </summary>
    public void ChangeYangJiaoWidth(int v)
    {
        if (infobase == null)
            return;
        infobase.ChangeYangJiaoWidth(v);
    }



    /// <summary>
    /// 修改阴角线高度绝对位置
    /// </summary>
    public void ChangeYinJiaoHeight(int v)
    {
        if (infobase == null)
            return;
        infobase.ChangeYinJiaoHeight(v);
    }


    /// <summary>
    /// 修改阳角线高度绝对位置
    /// </summary>
    public void ChangeYangJiaoHeight(int v)
    {
        if (infobase == null)
            return;
        infobase.ChangeYangJiaoHeight(v);
    }

    /// <summary>
    /// 删除异形灯带
    /// </summary>
    public void DeleteLightWith()
    {
        if (infobase == null)
            return;
        infobase.DeleteLightWith();
    }

    /// <summary>
    /// 设置线条宽度
    /// </summary>
    public void ChangeEdgeBarWidth(int v)
    {
        if (infobase == null)
            return;
        infobase.ChangeEdgeBarWidth(v);
    }

    /// <summary>
    /// 设置线条高度
    /// </summary>
    public void ChangeEdgeBarHight(int v)
    {
        if (infobase == null)
            return;
        infobase.ChangeEdgeBarHight(v);
    }

    /// <summary>
    /// 设置线条类型
    /// </summary>
    public void ChangeEdgeBarType(EdgeBarProfileType t)
    {
        if (infobase == null)
            return;
        infobase.ChangeEdgeBarType(t);
    }

    /// <summary>
    /// 设置线条类型
    /// </summary>
    public void ChangeLineType(Data.Common.EnumLineType t)
    {
        if (infobase == null)
            return;
        infobase.ChangeLineType(t);
    }

    /// <summary>
    /// 是否有异形灯带数据
    /// </summary>
    public bool CheckHaveCustomLightLDD()
    {
        if (infobase == null)
            return false;
        return infobase.CheckHaveLightWith();
    }

    /// <summary>
    /// 设置异形灯带数据
    /// </summary>
    public void SetCustomLightLDD(string _color, int _intensity, int _range)
    {
        if (infobase == null)
            return;
        // Light data is written first and InitLDDLight runs afterwards, so the rebuilt light reads
        // the new values; every light setter below keeps this order.
        infobase.SetLightWith(_color, _intensity, _range);
        InitLDDLight();
    }
    /// <summary>
    /// 设置异形灯带数据
    /// </summary>
    public void SetCustomLightLDD()
    {
        if (infobase == null)
            return;
        infobase.SetLightWith();
        InitLDDLight();
    }
    /// <summary>
    /// 修改异形灯带颜色
    /// </summary>
    public void SetCustomLightLDDColor(Color c)
    {
        if (infobase == null)
            return;
        infobase.SetLightWithColor(c);
        InitLDDLight();
    }

    /// <summary>
    /// 修改异形灯带亮度
    /// </summary>
    public void SetCustomLightLDDIntensity(int i)
    {
        if (infobase == null)
            return;
        infobase.SetLightWithIntensity(i);
        InitLDDLight();
    }

    /// <summary>
    /// 修改异形灯带范围
    /// </summary>
    public void SetCustomLightLDDRange(int i)
    {
        if (infobase == null)
            return;
        infobase.SetLightWithRange(i);
        InitLDDLight();
    }

    /// <summary>
    /// 获取异形灯带数据颜色
    /// </summary>
    public Color GetCustomLightLDDColor(Color default_v)
    {
        // The caller's default is returned when there is no infobase; EdgeBarMesh passes ConstCfg
        // defaults here.
        if (infobase == null)
            return default_v;
        return infobase.GetLightWithColor(default_v);
    }
    /// <summary>
    /// 获取异形灯带数据亮度
    /// </summary>
    public int GetCustomLightLDDIntensity(int default_v)
    {
        if (infobase == null)
            return default_v;
        return infobase.GetLightWithIntensity(default_v);
    }

    /// <summary>
    /// 获取异形灯带数据范围
    /// </summary>
    public int GetCustomLightLDDRange(int default_v)
    {
        if (infobase == null)
            return default_v;
        return infobase.GetLightWithRange(default_v);
    }

    /// <summary>
    /// 获取异形灯带数据
    /// </summary>
    public ModelClass.LightZALREREN GetCustomLightLDD()
    {
        if (infobase == null)
            return null;
        return infobase.GetLightWith();
    }

    /// <summary>
    /// 是否有边条异形灯光
    /// </summary>
    public bool CheckHaveCustomLightEdgeBar()
    {
        if (infobase == null)
            return false;
        return infobase.CheckHaveCustomLightEdgeBar();
    }

    /// <summary>
    /// 设置边条异形灯光数据
    /// </summary>
    public void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {
        if (infobase == null)
            return;
        // Same order as the light-strip setters: write the edge bar light data, then re-init the
        // edge bar so it is rebuilt with it.
        infobase.SetCustomLightEdgeBar(_color, _intensity, _range);
        InitEdgeBarLight();
    }
    /// <summary>
    /// 设置边条异形灯光数据
    /// </summary>
    public void SetCustomLightEdgeBar()
    {
        if (infobase == null)
            return;
        infobase.SetCustomLightEdgeBar();
        InitEdgeBarLight();
    }
    /// <summary>
    /// 修改边条异形灯光颜色
    /// </summary>
    public void SetCustomLightEdgeBarColor(Color c)
    {
        if (infobase == null)
            return;
        infobase.SetCustomLightEdgeBarColor(c);
        InitEdgeBarLight();
    }

    /// <summary>
    /// 修改边条异形灯光亮度
    /// </summary>
    public void SetCustomLightEdgeBarIntensity(int i)
    {
        if (infobase == null)
            return;
        infobase.SetCustomLightEdgeBarIntensity(i);
        InitEdgeBarLight();
    }

    /// <summary>
    /// 修改边条异形灯光范围
    /// </summary>
    public void SetCustomLightEdgeBarRange(int i)
    {
        if (infobase == null)
            return;
        infobase.SetCustomLightEdgeBarRange(i);
        InitEdgeBarLight();
    }

    /// <summary>
    /// 获取边条异形灯光颜色
    /// </summary>
    public Color GetCustomLightEdgeBarColor(Color default_v)
    {
        if (infobase == null)
            return default_v;
        return infobase.GetCustomLightEdgeBarColor(default_v);
    }
    /// <summary>
    /// 获取边条异形灯光亮度
    /// </summary>
    public int GetCustomLightEdgeBarIntensity(int default_v)
    {
        if (infobase == null)
            return default_v;
        return infobase.GetCustomLightEdgeBarIntensity(default_v);
    }

    /// <summary>
    /// 获取边条异形灯光范围
    /// </summary>
    public int GetCustomLightEdgeBarRange(int default_v)
    {
        if (infobase == null)
            return default_v;
        return infobase.GetCustomLightEdgeBarRange(default_v);
    }

    /// <summary>
    /// 获取边条异形灯光数据
    /// </summary>
    public ModelClass.LightZALREREN GetCustomLightEdgeBar()
    {
        if (infobase == null)
            return null;
        return infobase.GetCustomLightEdgeBar();
    }



    /// <summary>
    /// Only the round mesh adds area at this level.
    /// </summary>
    public virtual void GetProductSurfaceArea(ref Dictionary<long, float> dic)
    {
        if (round != null)
            round.GetProductSurfaceArea(ref dic);
    }
}



/// <summary>
/// Mesh sweeping an edge bar profile along the owner's paths, with neighbour paths at each end and
/// an optional custom light.
/// </summary>
public class EdgeBarMesh : PlanePathMesh
{
    public CEdgeBar data { get; private set; }
    public CustomLineMng _belong { get; private set; }
    /// <summary>
    /// Taken from the owning line manager, 0 when there is none.
    /// </summary>
    public override int plane_start_offset
    {
        get
        {
            if (_belong == null)
                return 0;
            return _belong.plane_start_offset;
        }
    }
    /// <summary>
    /// Neighbour paths before and after this bar, used at the ends of the sweep.
    /// </summary>
    protected List<Vector3> prve { get; private set; }
    protected List<Vector3> next { get; private set; }
    /// <summary>
    /// Paths as received from the owner, which has already reversed them on reversed planes.
    /// </summary>
    protected List<List<Vector3>> singe_paths { get; private set; }

    public EdgeBarProfileBase profile { get; private set; }

    /// <summary>
    /// Must be called before Init; forward comes from the owner's parent, not from this object.
    /// </summary>
    public void SetData(CEdgeBar data, CustomLineMng _belong, List<List<Vector3>> paths, Vector3 belong_forward, List<Vector3> prve, List<Vector3> next)
    {
        this.data = data;
        SetBelong(_belong);
        this._belong = _belong;
        this.singe_paths = paths;

        forward = belong_forward;
        this.prve = prve;
        this.next = next;
    }

    /// <summary>
    /// Three routes: custom light on a render model clears the old light and renders a custom one;
    /// custom light otherwise builds the mesh and applies a mesh light; with no custom light it
    /// clears the light, then builds the mesh only in the callback of the default-material lookup.
    /// </summary>
    public override void Init()
    {
        if (data == null)
            return;

        if (CheckHaveCustomLight())
        {
            if (CheckIsRenderModel())
            {
                MeshFuns.MeshCustomLight.ClearMeshLight(meshr);
                InitMesh();

                Not_UNITY_WEBGL_InitRenderCustomLight();

                OnUpdateFinish();
            }
            else
            {
                InitMesh();
                InitMeshLight();
                OnUpdateFinish();
            }
        }
        else
        {
            MeshFuns.MeshCustomLight.ClearMeshLight(meshr);
            CheckCreateProducts(1);
            // InitMesh and OnUpdateFinish run inside this callback, so on this route the mesh is
            // built only once the callback is invoked.
            CustomMesh.FindMaterailDefault(this, () =>
            {
                InitMesh();
                OnUpdateFinish();
            });
        }
    }

    /// <summary>
    /// Builds nothing unless b_update_mng is set and data, paths and owner are all present.
    /// </summary>
    protected void InitMesh()
    {
        if (!b_update_mng)
            return;
        if (data == null)
            return;
        if (singe_paths == null)
            return;
        if (belong == null)
            return;

        // The profile gives both the open cross-section paths and closed-polygon paths, both
        // passed to the sweep.
        profile = EdgeBarProfileBase.Get((EdgeBarProfileType)data.type, data.par_string);
        var paths = profile.GetPaths();
        var inertPaths = profile.GetPathsClosePol();

        // Every path is reversed here whatever the plane type, so on reversed planes, which the
        // owner already reversed, the two reversals cancel and the original order is used.
        var _paths = new List<List<Vector3>>();
        for (int i = 0; i < singe_paths.Count; i++)
        {
            List<Vector3> reversedPath = new List<Vector3>();
            reversedPath.AddRange(singe_paths[i]);
            reversedPath.Reverse();
            _paths.Add(reversedPath);
        }

        // next is passed ahead of prve in the call below, matching the reversed point order.
        var _next = next;
        var _prve = prve;
        InitMesh(_paths, paths, inertPaths, _next, _prve);
    }

    /// <summary>
    /// Applies the default material, ensures a HighlightEffect component exists, then sets the mesh
    /// light from the owner's color and intensity, using ConstCfg defaults when the owner has none.
    /// </summary>
    protected void InitMeshLight()
    {
        if (_belong == null)
            return;

        ApplyMaterialDefualt();

        ZalreRen.UITools.AddMissingComponent<HighlightPlus.HighlightEffect>(this.gameObject);
        var c = _belong.GetCustomLightEdgeBarColor(ConstCfg.default_color_gt);
        var i = _belong.GetCustomLightEdgeBarIntensity(ConstCfg.default_intensity_gt);
        MeshFuns.MeshCustomLight.InitMeshLight(meshr, GetArea(), c, i, null);
    }

    /// <summary>
    /// The edge bar data serves as both the single-mesh data and the data pointer.
    /// </summary>
    public override CSingeMesh GetCSingeMesh()
    {
        return data;
    }

    public override object GetDataPrt()
    {
        return data;
    }

    /// <summary>
    /// Gathers the edge bars of all lines sharing this bar's kit or closed-line set, including this
    /// bar itself.
    /// </summary>
    public override List<CustomMesh> FindBortherMesh()
    {
        if (belong != null && data != null)
        {
            List<CustomMesh> ls = new List<CustomMesh>();
            // For a cut line, siblings are the edge bars of every line on the same plane kit.
            if (belong is CustomCutLineMng)
            {
                CustomCutLineMng cline = (CustomCutLineMng)belong;
                if (cline != null && cline.belong_)
                {
                    for (int i = 0; i < cline.belong_.lines.Count; i++)
                    {
                        var l = cline.belong_.lines[i];
                        if (l == null)
                            continue;
                        if (l.ebline == null)
                            continue;
                        ls.Add(l.ebline);
                    }
                }
            }
            else if (belong is CustomCloseLineMng)
            {
                // For a closed line, siblings are the edge bars of every closed line in zdys_close
                // of the owner's owner.
                CustomCloseLineMng cline = (CustomCloseLineMng)belong;
                if (cline != null && cline.belong_ != null && cline.belong_.belong_ != null)
                {
                    for (int i = 0; i < cline.belong_.belong_.zdys_close.Count; i++)
                    {
                        var _cline = cline.belong_.belong_.zdys_close[i];
                        if (_cline == null)
                            continue;
                        if (_cline.line == null)
                            continue;
                        if (_cline.line.ebline == null)
                            continue;
                        ls.Add(_cline.line.ebline);
                    }
                }
            }
            // An owner of any other type yields an empty list; only a missing owner or data falls
            // through to the base result.
            return ls;
        }
        return base.FindBortherMesh();
    }

    /// <summary>
    /// Renders the custom light only when the owner reports edge bar light data, with ConstCfg
    /// fallbacks for color and intensity.
    /// </summary>
    protected override void Not_UNITY_WEBGL_InitRenderCustomLight()
    {
        if (_belong == null)
            return;
        if (_belong.CheckHaveCustomLightEdgeBar())
        {
            var c = _belong.GetCustomLightEdgeBarColor(ConstCfg.default_color_gt);
            var i = _belong.GetCustomLightEdgeBarIntensity(ConstCfg.default_intensity_gt);
            Not_UNITY_WEBGL_InitRenderCustomLight(c, i);
        }
    }
}

/// <summary>
/// Adds nothing to PlaneMeshKitStraight; all behaviour comes from the base class.
/// </summary>
public class OtherPlaneMeshKitStraight : PlaneMeshKitStraight
{

}

/// <summary>
/// Adds nothing to PlaneMeshKitUpDown; all behaviour comes from the base class.
/// </summary>
public class OtherPlaneMeshKitUpDown : PlaneMeshKitUpDown
{

}
