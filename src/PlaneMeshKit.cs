/*
 * Builds the scene objects for one plane described by a PlaneInfo, keeps them matched to that
 * info, and passes editing, query and coordinate calls on to the info. SetData stores the info and
 * its owner. Init then matches the root mesh and each child list (cut lines, cut areas, closed
 * areas, PX meshes and nested kits) against the lists in info: it destroys managers whose info has
 * gone and creates managers for new entries. Most editing methods change info first and then call
 * Init, so the children are rebuilt from the data; the data-changing region instead flags the kit
 * through NotiUpdateTrue. The report methods walk the children to total areas per key, tile counts
 * and texture ids.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalreRen;
using static Mng.Plane;
using Data.House.Client;
using Data.House;
using OfferQuote.Systematic;
using System;

/// <summary>
/// A HouseComBase component that owns one PlaneInfo and a set of child components. Each child is
/// added to its own GameObject from CreateGameObject and tied back to this kit through
/// SetData(item, this).
/// </summary>
public class PlaneMeshKit : HouseComBase
{
    /// <summary>
    /// The plane's data model, set only through SetData. Every property below reads through it and
    /// falls back to null, Vector3.zero, 0 or PlaneType.other while it is unset, so a kit can be
    /// queried before it has data.
    /// </summary>
    public PlaneInfo info { get; protected set; }
    public CPlane data { get { if (info == null) { return null; } return info.data; } }
    public List<Vector3> list3 { get { if (info == null) { return null; } return info.zoom_jgg_list3; } }
    public List<Vector2> zoom_jgg_list2 { get { if (info == null) { return null; } return info.zoom_jgg_list2; } }
    public Dictionary<object, List<List<Vector2>>> dw_holes2
    { get { if (info == null) { return null; } return info.dw_holes2; } }
    public Vector3 forward { get { if (info == null) { return Vector3.zero; } return info.forward; } }
    public Vector3 back { get { if (info == null) { return Vector3.zero; } return info.back; } }
    public Vector3 up { get { if (info == null) { return Vector3.zero; } return info.up; } }
    public Vector3 down { get { if (info == null) { return Vector3.zero; } return info.down; } }
    public Vector3 left { get { if (info == null) { return Vector3.zero; } return info.left; } }
    public Vector3 right { get { if (info == null) { return Vector3.zero; } return info.right; } }
    public float zoom_jgg_minx { get { if (info == null) { return 0; } return info.zoom_jgg_minx; } }
    public float zoom_jgg_maxx { get { if (info == null) { return 0; } return info.zoom_jgg_maxx; } }
    public float zoom_jgg_miny { get { if (info == null) { return 0; } return info.zoom_jgg_miny; } }
    public float zoom_jgg_maxy { get { if (info == null) { return 0; } return info.zoom_jgg_maxy; } }
    public float minoffset { get { if (info == null) { return 0; } return info.minoffset; } }
    public float maxoffset { get { if (info == null) { return 0; } return info.maxoffset; } }
    /// <summary>
    /// Exposes info.plane_start_offset_of_root under a shorter name; it is 0 when there is no info.
    /// </summary>
    public int plane_start_offset
    {
        get { if (info == null) { return 0; } return info.plane_start_offset_of_root; }
    }
    /// <summary>
    /// With no info the kit reports PlaneType.other rather than failing.
    /// </summary>
    public PlaneType planetype
    {
        get { if (info == null) {
                return PlaneType.other;
            }
            return info.planetype; }
    }
    /// <summary>
    /// The single manager for info.rootinfo. InitRootMng replaces it when rootinfo becomes a
    /// different object.
    /// </summary>
    public CustomRootPlaneMesh root { get; protected set; }

    /// <summary>
    /// Managers for info.zdys_cut_info, matched to it one to one through each manager's info field.
    /// This list, like those below, stays null until Init or a Destroy helper creates it, and the
    /// CheckContainsAtMng overloads index it without a null check.
    /// </summary>
    public List<CustomCutLinePlaneMesh> zdys_cut { get; protected set; }
    /// <summary>
    /// Managers for info.lines_cut_info.
    /// </summary>
    public List<CustomCutLineMng> lines { get; protected set; }
    /// <summary>
    /// Managers for info.zdys_close_info.
    /// </summary>
    public List<CustomCloseLineAreaMesh> zdys_close { get; protected set; }
    /// <summary>
    /// Managers for info.pxs_info.
    /// </summary>
    public List<PlaneCustomPXMesh> pxs { get; protected set; }
    
    /// <summary>
    /// Nested kits for info.subs_kit_info. Each one holds its own PlaneInfo and its own children.
    /// </summary>
    public List<PlaneMeshKit> subs_kits { get; protected set; }

    /// <summary>
    /// Builds an Item holding two area maps keyed by long. jilus records kits already visited: a
    /// kit already in the list returns null, and otherwise it adds itself. A list shared across
    /// several kits therefore counts each kit once. Passing null turns this check off.
    /// </summary>
    public OfferQuote.Systematic.Item GetBaoJiaInfo(List<PlaneMeshKit> jilus)
    {
        if (jilus != null)
        {
            if (jilus.Contains(this))
            {
                return null;
            }
            else
            {
                jilus.Add(this);
            }
        }
        // The first map collects the surface area of everything GetProductSurfaceArea below
        // visits.
        Dictionary<long, float> all_SurfaceAreaDic = new Dictionary<long, float>();
        GetProductSurfaceArea(ref all_SurfaceAreaDic);
        // The second map takes only cut and closed areas whose offset is non-zero, so those areas
        // are counted in both maps. An area with offset 0 appears only in the first map.
        Dictionary<long, float> all_ModellingAreaDic = new Dictionary<long, float>();
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                if (zdys_cut[i] != null && zdys_cut[i].offset != 0)
                {
                    zdys_cut[i].GetProductSurfaceArea(ref all_ModellingAreaDic);
                }
            }
        }
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                if (zdys_close[i] != null && zdys_close[i].offset != 0)
                {
                    zdys_close[i].GetProductSurfaceArea(ref all_ModellingAreaDic);
                }
            }
        }
        OfferQuote.Systematic.Item yujia = new OfferQuote.Systematic.Item();
        yujia.All_SurfaceAreaDic = all_SurfaceAreaDic;
        yujia.All_ModellingAreaDic = all_ModellingAreaDic;
        return yujia;
    }
    /// <summary>
    /// Adds the area of the root, of each cut area, of each closed area and its line, and of each
    /// cut line into dic. dic is passed by ref, so all parts write into the one dictionary, and any
    /// entries it held on entry stay in it. Null list items are skipped, as are lists that were
    /// never created.
    /// </summary>
    public void GetProductSurfaceArea(ref Dictionary<long, float> dic)
    {
        if (root != null)
        {
            root.GetProductSurfaceArea(ref dic);
        }
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                if (zdys_cut[i] != null)
                {
                    zdys_cut[i].GetProductSurfaceArea(ref dic);
                }
            }
        }
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                if (zdys_close[i] != null)
                {
                    zdys_close[i].GetProductSurfaceArea(ref dic);
                    // A closed area's own line adds its area as well as the area itself.
                    if (zdys_close[i].line != null)
                    {
                        zdys_close[i].line.GetProductSurfaceArea(ref dic);
                    }
                }
            }
        }
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] != null)
                {
                    lines[i].GetProductSurfaceArea(ref dic);
                }
            }
        }
    }

    /// <summary>
    /// Only stores the info and the owner; nothing is built until Init runs.
    /// </summary>
    public void SetData(PlaneInfo _info, HouseComBase _belong)
    {
        this.info = _info;
        SetBelong(_belong);
    }
    /// <summary>
    /// Runs the base cleanup first, then destroys this kit's own child managers.
    /// </summary>
    protected override void ClearChildMng()
    {
        base.ClearChildMng();
        DestroyObjs();
    }
    /// <summary>
    /// When b_update_mng is set, every child is destroyed first, so the steps below create all
    /// managers afresh. Otherwise managers whose info is still present are kept and only
    /// re-initialised. The steps run in this fixed order and end with OnUpdateFinish.
    /// </summary>
    public override void Init()
    {
        if (this.b_update_mng)
        {
            ClearChildMng();
        }
        InitCutLineMngs();
        InitRootMng();
        InitZDYMngs();
        InitCloseZDYMngs();
        InitPXMngs();
        InitSubKits();
        OnUpdateFinish();
    }
    /// <summary>
    /// Every child list goes through the same three steps: drop stale managers, create missing
    /// ones, then Init every manager. Example: lines holds managers for infos A and B while
    /// info.lines_cut_info holds B and C. A's manager is destroyed, one is created for C, B's is
    /// kept, and then B and C are both initialised.
    /// </summary>
    private void InitCutLineMngs()
    {
        if (lines == null)
        {
            lines = new List<CustomCutLineMng>();
        }
        InitCutLinesRemoveOld();
        InitCutLinesCreateNew();
        InitCutLinesInit();
    }
    private void InitCutLinesRemoveOld()
    {
        // A null slot also counts as stale, because CheckContainsAtInfo returns false for null.
        // The i-- after RemoveAt keeps the loop on the element that shifted into slot i.
        for (int i = 0; i < lines.Count; i++)
        {
            CustomCutLineMng item = lines[i];
            if (!CheckContainsAtInfo(item))
            {
                if (item != null)
                {
                    item.Destroy();
                }
                lines.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitCutLinesCreateNew()
    {
        // Null entries are removed from info's own list, which changes the data. The i-- stops the
        // next entry from being skipped.
        for (int i = 0; i < info.lines_cut_info.Count; i++)
        {
            CustomCutLineInfo item = info.lines_cut_info[i];
            if (item != null)
            {
                if (!CheckContainsAtMng(item))
                {
                    // Each new manager gets a GameObject of its own before the component is added
                    // and bound to this kit.
                    CustomCutLineMng s = CreateGameObject().AddComponent<CustomCutLineMng>();
                    s.SetData(item, this);
                    lines.Add(s);
                }
            }
            else
            {
                info.lines_cut_info.RemoveAt(i);
                i--;
            }

        }
    }
    private void InitCutLinesInit()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            CustomCutLineMng item = lines[i];
            if (item != null)
            {
                item.Init();
            }
        }
    }
    /// <summary>
    /// With no info, the root is left as it is.
    /// </summary>
    private void InitRootMng()
    {
        if (info == null)
        {
            return;
        }
        // The root is rebuilt only when it is missing or bound to a different rootinfo object.
        // Otherwise the existing root is re-initialised in place, so its GameObject survives.
        if (root == null || root.info != info.rootinfo)
        {
            DestroyRoot();
            root = CreateGameObject().AddComponent<CustomRootPlaneMesh>();
            root.SetData(info.rootinfo, this);
            root.Init();
        }
        else
        {
            root.Init();
        }
    }
    private void InitZDYMngs()
    {
        if (zdys_cut == null)
        {
            zdys_cut = new List<CustomCutLinePlaneMesh>();
        }
        // The same three-step matching as the cut lines, this time against info.zdys_cut_info.
        InitZDYMngsRemoveOld();
        InitZDYMngsCreateNew();
        InitZDYMngsInit();
    }
    private void InitZDYMngsRemoveOld()
    {
        // A manager stays only while its info object is still in info.zdys_cut_info.
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            CustomCutLinePlaneMesh item = zdys_cut[i];
            if (!CheckContainsAtInfo(item))
            {
                if (item != null)
                {
                    item.Destroy();
                }
                zdys_cut.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitZDYMngsCreateNew()
    {
        // Null cut-area entries are dropped from the data list; each other entry without a manager
        // gets a new CustomCutLinePlaneMesh.
        for (int i = 0; i < info.zdys_cut_info.Count; i++)
        {
            CustomCutLineAreaInfo item = info.zdys_cut_info[i];
            if (item != null)
            {
                if (!CheckContainsAtMng(item))
                {
                    CustomCutLinePlaneMesh s = CreateGameObject().AddComponent<CustomCutLinePlaneMesh>();
                    s.SetData(item, this);
                    zdys_cut.Add(s);
                }
            }
            else
            {
                info.zdys_cut_info.RemoveAt(i);
                i--;
            }

        }
    }
    private void InitZDYMngsInit()
    {
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            CustomCutLinePlaneMesh item = zdys_cut[i];
            if (item != null)
            {
                item.Init();
            }
        }
    }

    private void InitCloseZDYMngs()
    {
        if (zdys_close == null)
        {
            zdys_close = new List<CustomCloseLineAreaMesh>();
        }
        // The same matching against info.zdys_close_info.
        InitCloseZDYMngsRemoveOld();
        InitCloseZDYMngsCreateNew();
        InitCloseZDYMngsInit();
    }
    private void InitCloseZDYMngsRemoveOld()
    {
        for (int i = 0; i < zdys_close.Count; i++)
        {
            CustomCloseLineAreaMesh item = zdys_close[i];
            if (!CheckContainsAtInfo(item))
            {
                if (item != null)
                {
                    item.Destroy();
                }
                zdys_close.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitCloseZDYMngsCreateNew()
    {
        // Null entries are removed from info.zdys_close_info; each unmatched entry gets a new
        // CustomCloseLineAreaMesh.
        for (int i = 0; i < info.zdys_close_info.Count; i++)
        {
            CustomCloseLineAreaInfo item = info.zdys_close_info[i];
            if (item != null)
            {
                if (!CheckContainsAtMng(item))
                {
                    CustomCloseLineAreaMesh s = CreateGameObject().AddComponent<CustomCloseLineAreaMesh>();
                    s.SetData(item, this);
                    zdys_close.Add(s);

                }
            }
            else
            {
                info.zdys_close_info.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitCloseZDYMngsInit()
    {
        for (int i = 0; i < zdys_close.Count; i++)
        {
            CustomCloseLineAreaMesh item = zdys_close[i];
            if (item != null)
            {
                item.Init();
            }
        }
    }
    private void InitPXMngs()
    {
        if (pxs == null)
        {
            pxs = new List<PlaneCustomPXMesh>();
        }
        // The same matching against info.pxs_info.
        InitPXMngsRemoveOld();
        InitPXMngsCreateNew();
        InitPXMngsInit();
    }
    private void InitPXMngsRemoveOld()
    {
        for (int i = 0; i < pxs.Count; i++)
        {
            PlaneCustomPXMesh item = pxs[i];
            if (!CheckContainsAtInfo(item))
            {
                if (item != null)
                {
                    item.Destroy();
                }
                pxs.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitPXMngsCreateNew()
    {
        // Null entries are removed from info.pxs_info; each unmatched entry gets a new
        // PlaneCustomPXMesh.
        for (int i = 0; i < info.pxs_info.Count; i++)
        {
            PlaneCustomPXInfo item = info.pxs_info[i];
            if (item != null)
            {
                if (!CheckContainsAtMng(item))
                {
                    PlaneCustomPXMesh s = CreateGameObject().AddComponent<PlaneCustomPXMesh>();
                    s.SetData(item, this);
                    pxs.Add(s);
                }
            }
            else
            {
                info.pxs_info.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitPXMngsInit()
    {
        for (int i = 0; i < pxs.Count; i++)
        {
            PlaneCustomPXMesh item = pxs[i];
            if (item != null)
            {
                item.Init();
            }
        }
    }
    private void InitSubKits()
    {
        if (subs_kits == null)
        {
            subs_kits = new List<PlaneMeshKit>();
        }
        // The same matching against info.subs_kit_info. Calling Init on a nested kit in the last
        // step makes it rebuild its own children in turn.
        InitSubKitMngsRemoveOld();
        InitSubKitMngsCreateNew();
        InitSubKitMngsInit();
    }
    private void InitSubKitMngsRemoveOld()
    {
        for (int i = 0; i < subs_kits.Count; i++)
        {
            PlaneMeshKit item = subs_kits[i];
            if (!CheckContainsAtInfo(item))
            {
                if (item != null)
                {
                    item.Destroy();
                }
                subs_kits.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitSubKitMngsCreateNew()
    {
        for (int i = 0; i < info.subs_kit_info.Count; i++)
        {
            PlaneInfo item = info.subs_kit_info[i];
            if (item != null)
            {
                if (!CheckContainsAtMng(item))
                {
                    // The kit type follows the info type, tested in this order with the first
                    // match winning. A PlaneInfo of any other type gets no kit, stays unmatched,
                    // and is tested again on every Init.
                    if (item is PlaneUpDownInfo)
                    {
                        PlaneMeshKitUpDown s = CreateGameObject().AddComponent<PlaneMeshKitUpDown>();
                        s.SetData(item, this);
                        subs_kits.Add(s);
                    }
                    else if (item is PlaneStraightInfo)
                    {
                        PlaneMeshKitStraight s = CreateGameObject().AddComponent<PlaneMeshKitStraight>();
                        s.SetData(item, this);
                        subs_kits.Add(s);
                    }
                }
            }
            else
            {
                info.subs_kit_info.RemoveAt(i);
                i--;
            }
        }
    }
    private void InitSubKitMngsInit()
    {
        for (int i = 0; i < subs_kits.Count; i++)
        {
            PlaneMeshKit item = subs_kits[i];
            if (item != null)
            {
                item.Init();
            }
        }
    }
    /// <summary>
    /// When the component is destroyed, its children are torn down the same way as in
    /// ClearChildMng.
    /// </summary>
    protected override void OnDestroyDo()
    {
        DestroyObjs();
    }
    /// <summary>
    /// Tears down the root and the four lists handled below.
    /// </summary>
    private void DestroyObjs()
    {
        DestroyRoot();
        DestroyCustoms();
        DestroyLines();
        DestroyCloseZDYs();
        DestroyPXs();
    }
    private void DestroyRoot()
    {
        if (root != null)
        {
            root.Destroy();
            root = null;
        }
    }
    /// <summary>
    /// Destroys each manager and empties the list, or creates an empty list if there was none.
    /// Either way the list is non-null afterwards, which the CheckContainsAtMng overloads rely on.
    /// </summary>
    private void DestroyCustoms()
    {
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                if (zdys_cut[i] != null)
                {
                    zdys_cut[i].Destroy();
                }
            }
            zdys_cut.Clear();
        }
        else
        {
            zdys_cut = new List<CustomCutLinePlaneMesh>();
        }

    }
    /// <summary>
    /// The same teardown for the cut-line managers.
    /// </summary>
    private void DestroyLines()
    {
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] != null)
                {
                    lines[i].Destroy();
                }
            }
            lines.Clear();
        }
        else
        {
            lines = new List<CustomCutLineMng>();
        }

    }

    /// <summary>
    /// The same teardown for the closed-area managers.
    /// </summary>
    private void DestroyCloseZDYs()
    {
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                if (zdys_close[i] != null)
                {
                    zdys_close[i].Destroy();
                }
            }
            zdys_close.Clear();
        }

        else
        {
            zdys_close = new List<CustomCloseLineAreaMesh>();
        }

    }
    /// <summary>
    /// The same teardown for the PX managers.
    /// </summary>
    private void DestroyPXs()
    {
        if (pxs != null)
        {
            for (int i = 0; i < pxs.Count; i++)
            {
                if (pxs[i] != null)
                {
                    pxs[i].Destroy();
                }
            }
            pxs.Clear();
        }

        else
        {
            pxs = new List<PlaneCustomPXMesh>();
        }

    }

    /// <summary>
    /// Returns Vector3.zero when no info is set; otherwise info computes the direction.
    /// </summary>
    public Vector3 GetForward()
    {
        if (info == null)
        {
            return Vector3.zero;
        }
        return info.GetForward();
    }

    //获得各品牌砖使用的数量 每片地块使用面积
    public CustomPlaneDrawInfo GetCustomPlaneDrawInfo()
    {
        // Fills three results: a tile count per texture id in dic_brick_use_num, area per
        // componentID in dic_hqb_model_area, and the distinct texture ids in texs. all_area is the
        // used area, capped at the plane outline.
        CustomPlaneDrawInfo dinfo = new CustomPlaneDrawInfo();
        Dictionary<long, CustomPlaneDrawBrickInfo> br_useinfo = new Dictionary<long, CustomPlaneDrawBrickInfo>();
        // Planes that own at least one brick mesh. The second pass skips these, so their texture
        // is not collected again from the plane itself.
        List<CustomPlaneMesh> containlist = new List<CustomPlaneMesh>();
        // GetComponentsInChildren with no arguments covers this GameObject and its descendants and
        // leaves out inactive objects.
        CustomPlaneBrickMesh[] ms = GetComponentsInChildren<CustomPlaneBrickMesh>();
        if (ms != null)
        {
            for (int i = 0; i < ms.Length; i++)
            {
                if (ms[i] != null)
                {
                    if (ms[i].belong_ != null && !containlist.Contains(ms[i].belong_)) containlist.Add(ms[i].belong_);
                    long? id = ms[i].GetProductTextureID();
                    if (id != null)
                    {
                        // One tile's area is length times width, each scaled by 0.001, and num is
                        // the brick mesh area divided by it. Example: length 600 and width 300
                        // give 0.6 × 0.3 = 0.18, and an area of 1.8 gives num 10. A zero length or
                        // width makes the division produce infinity or NaN.
                        float d_m_l = ms[i].length * 0.001f;
                        float d_m_w = ms[i].width * 0.001f;
                        float d_m_a = d_m_l * d_m_w;
                        float num = ms[i].GetArea() / d_m_a;
                        // Brick meshes with the same texture id add into one entry. The stored
                        // rounded length and width come from the first brick seen for that id.
                        if (br_useinfo.ContainsKey((long)id))
                        {
                            br_useinfo[(long)id].num += num;
                            br_useinfo[(long)id].unity_num += ms[i].GetBrickNum();
                        }
                        else
                        {
                            CustomPlaneDrawBrickInfo nbi = new CustomPlaneDrawBrickInfo(Mathf.RoundToInt(ms[i].length),
                                Mathf.RoundToInt(ms[i].width), num, ms[i].GetBrickNum());
                            br_useinfo.Add((long)id, nbi);
                        }
                    }

                }
            }
        }
        dinfo.dic_brick_use_num = br_useinfo;

        // Second pass over every CustomMesh child. A mesh that is not a CustomPlaneMesh is always
        // processed; a plane is processed only if it owns no bricks.
        CustomMesh[] ms2 = GetComponentsInChildren<CustomMesh>();
        if (ms2 != null)
        {
            for (int i = 0; i < ms2.Length; i++)
            {
                if (ms2[i] != null)
                {
                    CustomPlaneMesh plane = ms2[i] as CustomPlaneMesh;
                    if (plane == null || !containlist.Contains(plane))
                    {
                        float area = ms2[i].GetArea();
                        // A plane with a business model records its area under each model's parsed
                        // componentID and collects the textures of the model groups' children. Any
                        // other mesh contributes only its own texture id.
                        if (plane != null && plane.CheckHaveBusinessModel() && plane.models != null && plane.models.Count > 0)
                        {
                            foreach (var item in plane.models)
                            {
                                if (item.Key != null && item.Key.com != null)
                                {
                                    long COM = -1;
                                    // A componentID that does not parse as a long is skipped
                                    // entirely, textures included.
                                    if (long.TryParse(item.Key.com.componentID, out COM))
                                    {
                                        if (dinfo.dic_hqb_model_area.ContainsKey(COM))
                                        {
                                            dinfo.dic_hqb_model_area[COM] += area;
                                        }
                                        else
                                        {
                                            dinfo.dic_hqb_model_area.Add(COM, area);
                                        }
                                        if (item.Value != null)
                                        {
                                            for (int k = 0; k < item.Value.Count; k++)
                                            {
                                                ModelGroupCtl cm = item.Value[k];
                                                if (cm == null || cm.childMAMs == null)
                                                {
                                                    continue;
                                                }
                                                for (int j = 0; j < cm.childMAMs.Count; j++)
                                                {
                                                    // An area of at most 0.0002 adds no texture, and
                                                    // texs holds each id only once.
                                                    if (cm.childMAMs[j] != null && area > 0.0002f && !dinfo.texs.Contains(cm.childMAMs[j].TextrueID))
                                                    {
                                                        dinfo.texs.Add(cm.childMAMs[j].TextrueID);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            long? tex = ms2[i].GetProductTextureID();
                            if (tex != null && area > 0.0002f && !dinfo.texs.Contains((long)tex))
                            {
                                dinfo.texs.Add((long)tex);
                            }
                        }
                    }
                }
            }
        }
        // Used area is the sum over brick meshes plus every CustomPlaneMesh child, including
        // planes that own bricks. It is then capped at the area of info.template_list2. Example:
        // bricks 3.0 and planes 2.5 against a template of 4.0 give 4.0.
        float total = GeometryHelper.GetArea(info.template_list2);
        float all_area = 0;
        if (ms != null)
        {
            for (int i = 0; i < ms.Length; i++)
            {
                if (ms[i] != null)
                {
                    all_area += ms[i].GetArea();
                }
            }
        }
        CustomPlaneMesh[] ps = GetComponentsInChildren<CustomPlaneMesh>();
        if (ps != null)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                if (ps[i] != null)
                {
                    all_area += ps[i].GetArea();
                }
            }
        }
        if (all_area > total)
        {
            all_area = total;
        }
        dinfo.all_area = all_area;
        return dinfo;
    }


    /// <summary>
    /// These lookup helpers pass straight to info and return null when no info is set.
    /// </summary>
    public List<T> FindAllLines<T>() where T : LineBase
    {
        if (info == null)
        {
            return null;
        }
        return info.FindAllLines<T>();
    }
    public List<T> FindLinesByIDs<T>(List<int> ids) where T : LineBase
    {
        if (info == null)
        {
            return null;
        }
        return info.FindLinesByIDs<T>(ids);
    }
    public List<T> FindOtherLinesByIDs<T>(List<int> ids) where T : LineBase
    {
        if (info == null)
        {
            return null;
        }
        return info.FindOtherLinesByIDs<T>(ids);
    }
    public CPlaneCustomCutLine FindCCutLineByLineBase(LineOpen item)
    {
        if (info == null)
        {
            return null;
        }
        return info.FindCCutLineByLineBase(item);
    }
    /// <summary>
    /// rect_cut is optional and is forwarded as given.
    /// </summary>
    public CustomAreaInfo FindLastBelongCutArea(Vector2 c, CustomAreaInfo rect_cut = null)
    {
        if (info == null)
        {
            return null;
        }
        return info.FindLastBelongCutArea(c, rect_cut);
    }
    /// <summary>
    /// Maps the selected managers to their line infos. It stops if none remain; otherwise it
    /// deletes them from info and rebuilds the children with Init.
    /// </summary>
    public void DeleteLine(List<CustomCutLineMng> target)
    {
        if (info == null)
        {
            return;
        }
        List<CustomCutLineInfo> list3 = ToInfo1<CustomCutLineInfo, CustomCutLineMng>(target);

        if (list3.Count == 0)
        {
            return;
        }
        info.DeleteLine(list3);
        Init();
    }
    /// <summary>
    /// Deletes the infos behind the selected meshes. Returns false for a null or empty selection.
    /// </summary>
    public bool DeleteArea(List<CustomPlaneMesh> xgzdys)
    {
        if (xgzdys == null || xgzdys.Count == 0)
        {
            return false;
        }
        List<CustomCloseLineAreaInfo> closeinfos = new List<CustomCloseLineAreaInfo>();
        List<CustomCutLineAreaInfo> cutinfos = new List<CustomCutLineAreaInfo>();
        for (int i = 0; i < xgzdys.Count; i++)
        {
            if (xgzdys[i] != null && xgzdys[i].infobase != null)
            {
                // An infobase can be a closed-area info or a cut-area info; each distinct one is
                // collected once.
                if (xgzdys[i].infobase is CustomCloseLineAreaInfo)
                {
                    CustomCloseLineAreaInfo item = xgzdys[i].infobase as CustomCloseLineAreaInfo;
                    if (item == null || closeinfos.Contains(item))
                    {
                        continue;
                    }
                    closeinfos.Add(item);
                }
                if (xgzdys[i].infobase is CustomCutLineAreaInfo)
                {
                    CustomCutLineAreaInfo item = xgzdys[i].infobase as CustomCutLineAreaInfo;
                    if (item != null && !cutinfos.Contains(item))
                    {
                        cutinfos.Add(item);
                    }
                }
            }
        }
        // Closed areas are deleted one at a time through their data. Cut areas go to
        // info.DeleteArea as one list, and that call is made even when the list is empty.
        for (int i = 0; i < closeinfos.Count; i++)
        {
            if (closeinfos[i] != null && closeinfos[i].data != null)
            {
                info.Delete(closeinfos[i].data);
            }
        }
        bool b_delete_cut = info.DeleteArea(cutinfos);
        // Returns true when any closed area was collected or when the cut deletion reported true.
        // This method does not run Init.
        if ((closeinfos.Count > 0) | b_delete_cut)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Converts the selection to cut-area infos and stops when none remain. It then applies the
    /// change to info and runs Init so the managers follow the new data. JunFenAreaSP,
    /// JunFenAreaCZ, ChangeWidth and ChangeHeight follow the same steps.
    /// </summary>
    public void UnionArea(List<CustomCutLinePlaneMesh> target)
    {
        if (info == null)
        {
            return;
        }
        List<CustomCutLineAreaInfo> list3 = ToInfo<CustomCutLineAreaInfo, CustomCutLinePlaneMesh>(target);

        if (list3.Count == 0)
        {
            return;
        }
        info.UnionArea(list3);
        Init();
    }
    public void JunFenAreaSP(List<CustomCutLinePlaneMesh> target)
    {
        if (info == null)
        {
            return;
        }
        List<CustomCutLineAreaInfo> list3 = ToInfo<CustomCutLineAreaInfo, CustomCutLinePlaneMesh>(target);

        if (list3.Count == 0)
        {
            return;
        }
        info.JunFenAreaSP(list3);
        Init();
    }
    public void JunFenAreaCZ(List<CustomCutLinePlaneMesh> target)
    {
        if (info == null)
        {
            return;
        }
        List<CustomCutLineAreaInfo> list3 = ToInfo<CustomCutLineAreaInfo, CustomCutLinePlaneMesh>(target);

        if (list3.Count == 0)
        {
            return;
        }
        info.JunFenAreaCZ(list3);
        Init();
    }
    /// <summary>
    /// v and b_left are passed unchanged to info.ChangeWidth.
    /// </summary>
    public void ChangeWidth(List<CustomCutLinePlaneMesh> target, int v, bool b_left)
    {
        if (info == null)
        {
            return;
        }
        List<CustomCutLineAreaInfo> list3 = ToInfo<CustomCutLineAreaInfo, CustomCutLinePlaneMesh>(target);

        if (list3.Count == 0)
        {
            return;
        }
        info.ChangeWidth(list3, v, b_left);
        Init();
    }
    /// <summary>
    /// v and b_up are passed unchanged to info.ChangeHeight.
    /// </summary>
    public void ChangeHeight(List<CustomCutLinePlaneMesh> target, int v, bool b_up)
    {
        if (info == null)
        {
            return;
        }
        List<CustomCutLineAreaInfo> list3 = ToInfo<CustomCutLineAreaInfo, CustomCutLinePlaneMesh>(target);

        if (list3.Count == 0)
        {
            return;
        }
        info.ChangeHeight(list3, v, b_up);
        Init();
    }
    /// <summary>
    /// Mng.Plane.Split changes the data for this kit. The info is then flagged with NotiInitTrue
    /// and re-initialised before Init rebuilds the children, so the managers are built from the
    /// split data. The four SplitAreSize methods below repeat this sequence.
    /// </summary>
    public void SplitAreHangLie<T>(List<T> xgzdys, int row, int rank) where T : CustomPlaneMesh
    {
        Mng.Plane.Split.SplitAreHangLie<T>(this, xgzdys, row, rank);
        if (info != null)
        {
            info.NotiInitTrue();
            info.Init();
        }
        Init();
    }
    public void SplitAreSizeUp<T>(List<T> xgzdys, int row) where T : CustomPlaneMesh
    {
        Mng.Plane.Split.SplitAreSizeUp<T>(this, xgzdys, row);
        if (info != null)
        {
            info.NotiInitTrue();
            info.Init();
        }
        Init();
    }
    public void SplitAreSizeDown<T>(List<T> xgzdys, int row) where T : CustomPlaneMesh
    {
        Mng.Plane.Split.SplitAreSizeDown<T>(this, xgzdys, row);
        if (info != null)
        {
            info.NotiInitTrue();
            info.Init();
        }
        Init();
    }
    public void SplitAreSizeLeft<T>(List<T> xgzdys, int row) where T : CustomPlaneMesh
    {
        Mng.Plane.Split.SplitAreSizeLeft<T>(this, xgzdys, row);
        if (info != null)
        {
            info.NotiInitTrue();
            info.Init();
        }
        Init();
    }
    public void SplitAreSizeRight<T>(List<T> xgzdys, int row) where T : CustomPlaneMesh
    {
        Mng.Plane.Split.SplitAreSizeRight<T>(this, xgzdys, row);
        if (info != null)
        {
            info.NotiInitTrue();
            info.Init();
        }
        Init();
    }
    /// <summary>
    /// Copies the first mesh's business data and light info onto every other mesh in the list.
    /// Fewer than two meshes, a null first mesh, or a first mesh with no CSingeMesh leave
    /// everything unchanged.
    /// </summary>
    public void TongKuan<T>(List<T> meshs) where T : CustomMesh
    {
        if(meshs==null)
        {
            return;
        }
        if (meshs == null || meshs.Count < 2)
        {
            return;
        }
        CustomMesh m = meshs[0];
        if (m == null)
        {
            return;
        }
        CSingeMesh data0 = m.GetCSingeMesh();
        if (data0 == null)
        {
            return;
        }
        CMeshBusiness b = data0.GetCMeshBusiness();
        // When the source has no business data, each target is given null.
        if (b == null)
        {
            for (int i = 1; i < meshs.Count; i++)
            {
                if (meshs[i] != null)
                {
                    meshs[i].CopyCMeshBusiness(null);
                }
            }
        }
        else
        {
            // The business data is serialized to JSON once and parsed again for each target,
            // instead of handing b itself to every mesh.
            string str_business = ZalreRen.JsonHelper.ConvertJson<CMeshBusiness>(b);
            for (int i = 1; i < meshs.Count; i++)
            {
                if (meshs[i] != null)
                {
                    CMeshBusiness nb = ZalreRen.JsonHelper.ConvertClass<CMeshBusiness>(str_business);
                    meshs[i].CopyCMeshBusiness(nb);
                }
            }
        }
        // The same light value is passed to each target.
        ModelClass.LightZALREREN light = m.GetLightInfo();

        for (int i = 1; i < meshs.Count; i++)
        {
            if (meshs[i] != null)
            {
                meshs[i].SetLightInfo(light);
            }
        }
        // Rebuilds the info and then the children, as the split methods do.
        info.NotiInitTrue();
        info.Init();
        Init();
    }
    /// <summary>
    /// Mng.Plane.UV updates the meshes. Each mesh's info is then flagged with NotiInitTrue, so the
    /// following info.Init rebuilds it before Init refreshes the children.
    /// </summary>
    public void FillUVInfo(List<CustomPlaneMesh> meshs)
    {
        if(meshs==null)
        {
            return;
        }
        Mng.Plane.UV.FillUVInfo(meshs);
        for (int i = 0; i < meshs.Count; i++)
        {
            CustomPlaneMesh item = meshs[i];
            if (item != null && item.infobase != null)
            {
                item.infobase.NotiInitTrue();
            }
        }
        info.Init();
        Init();
    }
    /// <summary>
    /// The same sequence as FillUVInfo, using the default UV settings instead.
    /// </summary>
    public void DefaultUVInfo(List<CustomPlaneMesh> meshs)
    {
        if(meshs==null)
        {
            return;
        }
        Mng.Plane.UV.DefaultUVInfo(meshs);
        for (int i = 0; i < meshs.Count; i++)
        {
            CustomPlaneMesh item = meshs[i];
            if (item != null && item.infobase != null)
            {
                item.infobase.NotiInitTrue();
            }
        }
        info.Init();
        Init();
    }
    /// <summary>
    /// Runs the UV fill on each mesh list in the dictionary; the long keys are not read. Unlike the
    /// list overload, it also flags info itself with NotiInitTrue before re-initialising it.
    /// </summary>
    public void FillUVInfo(Dictionary<long,List<CustomPlaneMesh>> dic)
    {
        if(dic==null)
        {
            return;
        }
        foreach (var item in dic)
        {
            List<CustomPlaneMesh> meshs = item.Value;
            if (meshs != null)
            {
                Mng.Plane.UV.FillUVInfo(meshs);
                for (int i = 0; i < meshs.Count; i++)
                {
                    CustomPlaneMesh m = meshs[i];
                    if (m != null && m.infobase != null)
                    {
                        m.infobase.NotiInitTrue();
                    }
                }
            }
        }
        info.NotiInitTrue();
        info.Init();
        Init();
    }
    /// <summary>
    /// The dictionary form of DefaultUVInfo, with the same extra NotiInitTrue on info.
    /// </summary>
    public void DefaultUVInfo(Dictionary<long, List<CustomPlaneMesh>> dic)
    {
        if (dic == null)
        {
            return;
        }
        foreach (var item in dic)
        {
            List<CustomPlaneMesh> meshs = item.Value;
            if (meshs != null)
            {
                Mng.Plane.UV.DefaultUVInfo(meshs);
                for (int i = 0; i < meshs.Count; i++)
                {
                    CustomPlaneMesh m = meshs[i];
                    if (m != null && m.infobase != null)
                    {
                        m.infobase.NotiInitTrue();
                    }
                }
            }
        }
        info.NotiInitTrue();
        info.Init();
        Init();
    }
    /// <summary>
    /// Mirrors the data in info and then rebuilds the children.
    /// </summary>
    public void MirrorX()
    {
        if (info == null)
        {
            return;
        }
        info.MirrorX();
        Init();
    }
    public void MirrorY()
    {
        if (info == null)
        {
            return;
        }
        info.MirrorY();
        Init();

    }
    /// <summary>
    /// The same as MirrorX, but with center forwarded to info.
    /// </summary>
    public void MirrorX(int center)
    {
        if (info == null)
        {
            return;
        }
        info.MirrorX(center);
        Init();
    }
    public void MirrorY(int center)
    {
        if (info == null)
        {
            return;
        }
        info.MirrorY(center);
        Init();
    }

    /// <summary>
    /// Reports whether a manager in lines is bound to winfo, comparing each manager's info with ==.
    /// A null winfo always gives false.
    /// </summary>
    public bool CheckContainsAtMng(CustomCutLineInfo winfo)
    {
        if (winfo == null)
        {
            return false;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            CustomCutLineMng item = lines[i];
            if (item != null)
            {
                if (item.info == winfo)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// The same search, over zdys_cut.
    /// </summary>
    public bool CheckContainsAtMng(CustomCutLineAreaInfo winfo)
    {
        if (winfo == null)
        {
            return false;
        }
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            CustomCutLinePlaneMesh item = zdys_cut[i];
            if (item != null)
            {
                if (item.info == winfo)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// The same search, over zdys_close.
    /// </summary>
    public bool CheckContainsAtMng(CustomCloseLineAreaInfo winfo)
    {
        if (winfo == null)
        {
            return false;
        }
        for (int i = 0; i < zdys_close.Count; i++)
        {
            CustomCloseLineAreaMesh item = zdys_close[i];
            if (item != null)
            {
                if (item.info == winfo)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// The same search, over pxs.
    /// </summary>
    public bool CheckContainsAtMng(PlaneCustomPXInfo winfo)
    {
        if (winfo == null)
        {
            return false;
        }
        for (int i = 0; i < pxs.Count; i++)
        {
            PlaneCustomPXMesh item = pxs[i];
            if (item != null)
            {
                if (item.info == winfo)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// The same search, over subs_kits, comparing each nested kit's info.
    /// </summary>
    public bool CheckContainsAtMng(PlaneInfo winfo)
    {
        if (winfo == null)
        {
            return false;
        }
        for (int i = 0; i < subs_kits.Count; i++)
        {
            PlaneMeshKit item = subs_kits[i];
            if (item != null)
            {
                if (item.info == winfo)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// True only when the manager and its info are both set and that info is still in
    /// info.lines_cut_info. Any null along the way gives false, so the manager is then treated as
    /// stale.
    /// </summary>
    public bool CheckContainsAtInfo(CustomCutLineMng arg2)
    {
        if (info == null)
        {
            return false;
        }
        if (arg2 == null) return false;
        if (arg2.info == null) return false;
        if (info.lines_cut_info == null) return false;
        return info.lines_cut_info.Contains(arg2.info);
    }
    /// <summary>
    /// The same test against info.pxs_info.
    /// </summary>
    public bool CheckContainsAtInfo(PlaneCustomPXMesh arg2)
    {
        if (info == null)
        {
            return false;
        }
        if (arg2 == null) return false;
        if (arg2.info == null) return false;
        if (info.pxs_info == null) return false;
        return info.pxs_info.Contains(arg2.info);
    }
    /// <summary>
    /// The same test against info.subs_kit_info.
    /// </summary>
    public bool CheckContainsAtInfo(PlaneMeshKit arg2)
    {
        if (info == null)
        {
            return false;
        }
        if (arg2 == null) return false;
        if (arg2.info == null) return false;
        if (info.subs_kit_info == null) return false;
        return info.subs_kit_info.Contains(arg2.info);
    }
    /// <summary>
    /// The same test against info.zdys_cut_info.
    /// </summary>
    public bool CheckContainsAtInfo(CustomCutLinePlaneMesh arg2)
    {
        if (info == null)
        {
            return false;
        }
        if (arg2 == null) return false;
        if (arg2.info == null) return false;
        if (info.zdys_cut_info == null) return false;
        return info.zdys_cut_info.Contains(arg2.info);
    }
    /// <summary>
    /// The same test against info.zdys_close_info.
    /// </summary>
    public bool CheckContainsAtInfo(CustomCloseLineAreaMesh arg2)
    {
        if (info == null)
        {
            return false;
        }
        if (arg2 == null) return false;
        if (arg2.info == null) return false;
        if (info.zdys_close_info == null) return false;
        return info.zdys_close_info.Contains(arg2.info);
    }
    /// <summary>
    /// Returns false when no info is set; otherwise info answers.
    /// </summary>
    public bool CheckContain(LineOpen l)
    {
        if (info == null)
        {
            return false;
        }
        return info.CheckContain(l);
    }
    /// <summary>
    /// Returns false when no info is set; otherwise info answers.
    /// </summary>
    public bool CheckIsClear()
    {
        if (info == null)
        {
            return false;
        }
        return info.CheckIsClear();
    }
    /// <summary>
    /// Converts the selection to cut-area infos and lets info decide. Returns false when there is
    /// no info.
    /// </summary>
    public bool CheckHaveOneGroups(List<CustomCutLinePlaneMesh> target)
    {
        if (info==null)
        {
            return false;
        }
        List<CustomCutLineAreaInfo> list3 = ToInfo<CustomCutLineAreaInfo, CustomCutLinePlaneMesh>(target);
        return info.CheckHaveOneGroups(list3);
    }
    /// <summary>
    /// The conversion happens before the info check, and with no info the answer is true.
    /// </summary>
    public bool CheckAllNotHaveChildArea<T>(List<T> target) where T : CustomPlaneMesh
    {
        List<CustomAreaInfo> list3 = ToInfo<CustomAreaInfo, T>(target);
        if (info == null)
        {
            return true;
        }
        return info.CheckAllNotHaveChildArea<CustomAreaInfo>(list3);
    }
    /// <summary>
    /// Only counts the selection: two or more cut areas may be merged.
    /// </summary>
    public bool CheckCanUnion(List<CustomCutLinePlaneMesh> last)
    {
        if (last == null || last.Count < 2)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// A split needs the selection to pass CheckIsRect and CheckIsRectEqualSize, and none of its
    /// areas may have child areas. A null list gives false.
    /// </summary>
    public bool CheckCanSplit<T>(List<T> last) where T : CustomPlaneMesh
    {
        if (last == null)
        {
            return false;
        }
        if (!Mng.Plane.Check.CheckIsRect<T>(last))
        {
            return false;
        }
        if (!Mng.Plane.Check.CheckIsRectEqualSize<T>(last))
        {
            return false;
        }
        if (!CheckAllNotHaveChildArea<T>(last))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns 0 when the action is not allowed. Otherwise it needs at least two cut areas that
    /// pass CheckIsRect, with no child areas, and that form one group. If exactly one of
    /// CheckIsRectEqualX and CheckIsRectEqualY holds, it returns 1 for the Y case and 2 for the X
    /// case. If both hold, or neither, it returns 0.
    /// </summary>
    public int CheckCanJunFen(List<CustomCutLinePlaneMesh> last)
    {
        if (last == null)
        {
            return 0;
        }
        if (last.Count < 2)
        {
            return 0;
        }
        if (!Mng.Plane.Check.CheckIsRect<CustomCutLinePlaneMesh>(last))
        {
            return 0;
        }
        if (!CheckAllNotHaveChildArea<CustomCutLinePlaneMesh>(last))
        {
            return 0;
        }
        bool b1 = Mng.Plane.Check.CheckIsRectEqualX(last);
        bool b2 = Mng.Plane.Check.CheckIsRectEqualY(last);
        if (!b1 && !b2)
        {
            return 0;
        }
        if (b1 && b2)
        {
            return 0;
        }
        if(!CheckHaveOneGroups(last))
        {
            return 0;
        }
        if (b2)
        {
            return 1;
        }
        return 2;
    }
    /// <summary>
    /// The four flags are set by info. With no info they keep whatever values the caller passed in.
    /// </summary>
    public void CheckCanChangePlaneWH(List<CustomCutLinePlaneMesh> target, ref bool up, ref bool down, ref bool left, ref bool right)
    {
        List<CustomCutLineAreaInfo> list3 = ToInfo<CustomCutLineAreaInfo, CustomCutLinePlaneMesh>(target);

        if (info==null)
        {
            return;
        }
        info.CheckCanChangePlaneWH(list3, ref up, ref down, ref left, ref right);
    }
    /// <summary>
    /// True as soon as any non-null mesh reports a business model. A null or empty list gives
    /// false.
    /// </summary>
    public bool CheckOnePlaneMeshHaveModel(List<CustomPlaneMesh> last)
    {
        if (last == null)
        {
            return false;
        }
        bool haveobj = false;
        for (int i = 0; i < last.Count; i++)
        {
            if (last[i] != null)
            {
                if (last[i].CheckHaveBusinessModel())
                {
                    haveobj = true;
                    break;
                }
            }
        }
        return haveobj;
    }
    /// <summary>
    /// Collects the infobase of each non-null mesh, cast with as. An infobase that is not a T1 adds
    /// a null entry, and a null or empty input gives an empty list.
    /// </summary>
    public List<T1> ToInfo<T1, T2>(List<T2> target) where T1 : CustomAreaInfo where T2 : CustomPlaneMesh
    {
        List<T1> list1 = new List<T1>();
        if (target == null || target.Count == 0)
        {
            return list1;
        }
        for (int i = 0; i < target.Count; i++)
        {
            T2 item = target[i];
            if (item != null)
            {
                if (item.infobase != null)
                {
                    list1.Add(item.infobase as T1);
                }
            }
        }
        return list1;
    }
    /// <summary>
    /// The line form of ToInfo, used by DeleteLine.
    /// </summary>
    public List<T1> ToInfo1<T1, T2>(List<T2> target) where T1 : CustomLineInfo where T2 : CustomLineMng
    {
        List<T1> list1 = new List<T1>();
        if (target == null || target.Count == 0)
        {
            return list1;
        }
        for (int i = 0; i < target.Count; i++)
        {
            T2 item = target[i];
            if (item != null)
            {
                if (item.infobase != null)
                {
                    list1.Add(item.infobase as T1);
                }
            }
        }
        return list1;
    }
    #region 修改数据
    /// <summary>
    /// Returns false when no info is set; otherwise it returns info's own result.
    /// </summary>
    public bool Delete()
    {
        if (info == null)
        {
            return false;
        }
        return info.Delete();
    }
    /// <summary>
    /// The methods in this region change info and then flag the kit with NotiUpdateTrue instead of
    /// calling Init directly. Here the plane is replaced within the given data bounds.
    /// </summary>
    public void Replace(CPlane plane, int minx_data, int maxx_data,
        int miny_data, int maxy_data)
    {
        if (info == null)
        {
            return;
        }
        info.Replace(plane, minx_data, maxx_data, miny_data, maxy_data);
        NotiUpdateTrue();
    }
    /// <summary>
    /// Replaces the data with a sub-plane and flags the kit for update.
    /// </summary>
    public void Replace(CPlaneSub plane)
    {
        if (info == null)
        {
            return;
        }
        info.Replace(plane);
        NotiUpdateTrue();
    }
    /// <summary>
    /// Adds a closed-line custom area to info and flags the kit for update.
    /// </summary>
    public void AddCustomAreaCloseLine(LineClose l)
    {
        if (info == null)
        {
            return;
        }
        info.AddCustomAreaCloseLine(l);
        NotiUpdateTrue();
    }
    /// <summary>
    /// Adds a closed line to the PX data and flags the kit for update.
    /// </summary>
    public void AddPXCloseLine(LineClose l)
    {
        if (info == null)
        {
            return;
        }
        info.AddPXCloseLine(l);
        NotiUpdateTrue();
    }
    /// <summary>
    /// Adds groups of open lines to the PX data and flags the kit for update.
    /// </summary>
    public void AddPXOpenLines(List<List<LineOpen>> ls)
    {
        if (info == null)
        {
            return;
        }
        info.AddPXOpenLines(ls);
        NotiUpdateTrue();
    }
    /// <summary>
    /// The data bounds and the rect bounds are passed separately to info. The new sub-plane data is
    /// returned, or null when no info is set.
    /// </summary>
    public CPlaneSub AddSubPlane(CPlane sub, int minx_data, int maxx_data, int miny_data, int maxy_data, int minx_rect, int maxx_rect,
        int miny_rect, int maxy_rect)
    {
        if (info == null)
        {
            return null;
        }
        CPlaneSub cpsub = info.AddSubPlane(sub, minx_data, maxx_data, miny_data, maxy_data, minx_rect, maxx_rect,
        miny_rect, maxy_rect);
        NotiUpdateTrue();
        return cpsub;
    }
    /// <summary>
    /// The Copy overloads return the new data that info creates at the given offset, or null when
    /// no info is set. Each flags the kit for update.
    /// </summary>
    public CPlaneCustomCloseLineArea Copy(CPlaneCustomCloseLineArea target, Vector2 dpos)
    {
        if (info == null)
        {
            return null;
        }
        CPlaneCustomCloseLineArea newlcinfo = info.Copy(target, dpos);
        NotiUpdateTrue();
        return newlcinfo;
    }
    public CPlaneCustomPX Copy(CPlaneCustomPX target, Vector2 dpos)
    {
        if (info == null)
        {
            return null;
        }
        CPlaneCustomPX newlcinfo = info.Copy(target, dpos);
        NotiUpdateTrue();
        return newlcinfo;
    }
    public CPlaneSub Copy(CPlaneSub target, float d_bl_x, float d_bl_y)
    {
        if (info == null)
        {
            return null;
        }
        CPlaneSub newlcinfo = info.Copy(target, d_bl_x, d_bl_y);
        NotiUpdateTrue();
        return newlcinfo;
    }
    /// <summary>
    /// Clears the data in info and flags the kit for update.
    /// </summary>
    public void Clear()
    {
        if (info == null)
        {
            return;
        }
        info.Clear();
        NotiUpdateTrue();
    }
    #endregion
    #region 位置相关
    /// <summary>
    /// Coordinate conversions between 3D positions and the plane's 2D space are done by info. The
    /// single-value forms return a zero vector when no info is set.
    /// </summary>
    public Vector2 Vector3ToVector2(Vector3 target)
    {
        if (info == null)
        {
            return Vector2.zero;
        }
        return info.Vector3ToVector2(target);
    }
    /// <summary>
    /// The list forms return an empty list instead of null when no info is set.
    /// </summary>
    public List<Vector2> Vector3ToVector2(List<Vector3> target)
    {
        List<Vector2> a = new List<Vector2>();
        if (info == null)
        {
            return a;
        }
        a = info.Vector3ToVector2(target);
        return a;
    }
    public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
    {
        List<List<Vector2>> a = new List<List<Vector2>>();
        if (info == null)
        {
            return a;
        }
        a = info.Vector3ToVector2(target);
        return a;
    }
    public Vector3 Vector2ToVector3(Vector2 target)
    {
        if (info == null)
        {
            return Vector3.zero;
        }
        return info.Vector2ToVector3(target);
    }
    public List<Vector3> Vector2ToVector3(List<Vector2> target)
    {
        List<Vector3> a = new List<Vector3>();
        if (info == null)
        {
            return a;
        }
        a = info.Vector2ToVector3(target);
        return a;
    }
    public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target)
    {
        List<List<Vector3>> a = new List<List<Vector3>>();
        if (info == null)
        {
            return a;
        }
        a = info.Vector2ToVector3(target);
        return a;
    }
    /// <summary>
    /// The zoom_jgg outline in the parent's coordinates, or null when no info is set.
    /// </summary>
    public List<Vector2> GetZoomJGGList2AtParent()
    {
        if (info == null)
        {
            return null;
        }
        return info.GetZoomJGGList2AtParent();
    }
    /// <summary>
    /// The four rect bound getters return 0 when no info is set.
    /// </summary>
    public float GetRectBLMinX()
    {
        if (info == null)
        {
            return 0;
        }
        return info.GetRectBLMinX();
    }
    public float GetRectBLMaxX()
    {
        if (info == null)
        {
            return 0;
        }
        return info.GetRectBLMaxX();
    }
    public float GetRectBLMinY()
    {
        if (info == null)
        {
            return 0;
        }
        return info.GetRectBLMinY();
    }
    public float GetRectBLMaxY()
    {
        if (info == null)
        {
            return 0;
        }
        return info.GetRectBLMaxY();
    }
    #endregion
}
