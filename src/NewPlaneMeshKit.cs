/*
 * Keeps one editable plane in step with its CPlane data record. It owns managers for the root
 * area, the areas cut out by cut lines, the areas bounded by closed lines, the cut lines, the px
 * walls and any nested sub-plane kits. Init and InitIE rebuild all of them in a fixed order, but
 * only when the string from ToKey differs from the stored key. Editing methods such as adding
 * lines, moving points, stretching, merging, equal splitting, rotating, mirroring and applying
 * templates mostly change the CPlane data and its line lists, so they depend on a later Init to
 * rebuild the meshes. Conversion between the 2D template frame and 3D goes through virtual
 * Vector3ToVector2 and Vector2ToVector3, which return default here and are overridden in
 * subclasses. The chamfer interface methods at the end only forward to the CPlane record.
 */
using Data.Common;
using Data.House.Client;
using CommFun;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Chamfer;
using System;
using static Mng.Plane;
using BelraDor;

/// <summary>
/// Implements the init interfaces and acts as the point and chamfer owner that is handed to
/// PointObjs. GetDataRef, GetBelong, FindMngByParents and the key that Init compares against are
/// used here but not declared in this class.
/// </summary>
public class NewPlaneMeshKit : NewDataMng, IMngInit, IMngInitIE, IPointParent, IChamferMngBelong
{
    /// <summary>
    /// Root area manager. InitOffset, InitPolygon and InitAreaMesh call it without a null check, so
    /// InitCreate must have created it from CPlane data before those steps run.
    /// </summary>
    private NewCustomRootPlaneMesh root = null;//根
    /// <summary>
    /// Areas bounded by cut lines, created from CPlane.customs. The Init steps read .Count on this
    /// list without a null check, so the list is expected to exist once InitCreate has run.
    /// </summary>
    private List<NewCustomCutLinePlaneMesh> zdys_cut = null;//自定义区域
    /// <summary>
    /// Cut line managers, created from CPlane.ls. Most search helpers match these by the id from
    /// GetCutLineID or by the reference from GetTemplateLineOpen.
    /// </summary>
    private List<NewCustomCutLineMng> lines = null;//切分线
    /// <summary>
    /// Closed-line areas, created from CPlane.close. Each one also owns a line manager, reached
    /// through GetLineMng, which gets the round, info and mesh steps.
    /// </summary>
    private List<NewCustomCloseLineAreaMesh> zdys_close = null;//闭合线区域
    /// <summary>
    /// Px managers, created from CPlane.pxs. They are initialised after the line meshes and rotated
    /// or mirrored along with everything else.
    /// </summary>
    private List<NewPlaneCustomPXMesh> pxs = null;//pxs实体墙
    /// <summary>
    /// Nested kits, created from CPlane.subs. Each one carries CPlaneSub data, and InitSubKits
    /// gives it its base geometry before calling its Init.
    /// </summary>
    private List<NewPlaneMeshKit> subs_kits = null;//子平面
    /// <summary>
    /// Plane type. InitSubKits copies it onto each sub-kit.
    /// </summary>
    protected PlaneType planetype { get; set; }//类型
    /// <summary>
    /// The six direction vectors stay at zero until a subclass assigns them. forward is the one
    /// used here: InitSubKits compares its angle to down and up, and shifts straight sub-planes
    /// along it by their offset.
    /// </summary>
    protected Vector3 forward { get; set; } = Vector3.zero;// 朝向
    protected Vector3 back { get; set; } = Vector3.zero;// 朝向
    protected Vector3 up { get; set; } = Vector3.zero;// 朝向
    protected Vector3 down { get; set; } = Vector3.zero;// 朝向
    protected Vector3 left { get; set; } = Vector3.zero;// 朝向
    protected Vector3 right { get; set; } = Vector3.zero;// 朝向
    /// <summary>
    /// Recomputed by InitOffset as the smallest offset among cut areas. It starts at 0, so it never
    /// goes above 0. Offsets {5, -3, 8} give -3, and offsets {5, 8} give 0.
    /// </summary>
    protected int zdy_cut_min_offset { get; set; } = 0;//自定义区域切分向量的最小值
    /// <summary>
    /// Counterpart of the minimum: the largest cut-area offset, never below 0. Offsets {5, -3, 8}
    /// give 8, and offsets {-5, -3} give 0.
    /// </summary>
    protected int zdy_cut_max_offset { get; set; } = 0;//自定义区域切分向量的最大值
    /// <summary>
    /// Outline in template 2D coordinates, set by InitBounds. Mirroring, edge tests, rectangle
    /// checks and AddLines/RootOffset all work from this list.
    /// </summary>
    protected List<Vector2> template_outs2 { get; set; } = null;//实际的点集合 顶点坐标
    /// <summary>
    /// The same outline in 3D. GetWorldBoundSizeM measures it, and sub-kits that are not up-down
    /// hand it to their parent's InitSubKitHoles.
    /// </summary>
    protected List<Vector3> template_outs3 { get; set; } = null;//实际的点集合 顶点坐标
    /// <summary>
    /// The four bounds are cached by InitBounds from template_outs2. Rotate, Replace and the center
    /// getters read them, and they stay as they are until InitBounds runs again.
    /// </summary>
    protected float template_minx { get; set; } = 0;
    protected float template_maxx { get; set; } = 0;
    protected float template_miny { get; set; } = 0;
    protected float template_maxy { get; set; } = 0;
    /// <summary>
    /// 所有空洞肯总位置 包括本身的 默认可能具有None处理方案
    /// </summary>
    protected Dictionary<object, List<List<Vector2>>> holes_pols2_dic { get; set; } = null;
    /// <summary>
    /// 所有空洞肯总位置
    /// </summary>
    protected List<List<Vector2>> holes2 { get; set; } = null;
    /// <summary>
    /// 所有空洞合集
    /// </summary>
    protected List<List<Vector2>> holes2_union { get; set; } = null;
    /// <summary>
    /// 所有空洞合集 只包含子
    /// </summary>
    protected List<List<Vector2>> holes_union_sub { get; set; } = null;
    /// <summary>
    /// 点集合
    /// </summary>
    public PointObjs<NewCustomCutLineMng> points_cut { get; protected set; } = null;
    #region 初始化
    /// <summary>
    /// Starts a rebuild that can be spread over frames. Without a MonoBehaviour nothing is built,
    /// and only callback_complete is invoked.
    /// </summary>
    public void Init(MonoBehaviour mono, Action callback_complete, Action<float> callback_progress)
    {
        // With a null mono, the key is not checked and no step runs, so the kit keeps whatever it
        // built before.
        if (mono == null)
        {
            callback_complete?.Invoke();
        }
        else
        {
            // InitIE runs as a coroutine, so callback_complete fires only after the last yield has
            // resumed, several frames later.
            mono.StartCoroutine(InitIE(mono, callback_complete, callback_progress));
        }
    }
    /// <summary>
    /// 顺序不能变
    /// </summary>
    /// <returns></returns>
    public IEnumerator InitIE(MonoBehaviour mono, Action callback_complete, Action<float> callback_progress)
    {

        // Runs before the key check, so holes2 and holes2_union are refreshed on every call, even
        // when the rest of the rebuild is skipped.
        InitDWHole2Pols();//子掏洞数据
        // The key is a string snapshot from ToKey. Equal strings mean the stored meshes still
        // match the data, and nothing more is done.
        string new_key = ToKey();
        // If the key matches, nothing is rebuilt and callback_complete is invoked right away.
        if (new_key == key)
        {//不刷新
            callback_complete?.Invoke();
            yield break;
        }
        else
        {//刷新
            // The new key is stored before any rebuild step runs. A later call with the same data
            // therefore counts as up to date.
            key = new_key;

            

            //加载用特殊数据
            InitCheckRemoveAddChamCut();
            /***************************************/
            InitCreate();//自定义数据
            // From here on, each step relies on what the earlier steps produced. Lines are
            // initialised, then offsets, then polygons, then which areas each line borders, then
            // the point and chamfer set, and then the final edges and outlines. That is why the
            // existing note says the order must not change.
            InitLines();//切分线初始化
            // An empty step here. The point set is actually built by InitPointsCuts further down.
            InitPointsCut();//点集合
            // Offsets come before polygons, and the min and max cut offsets are computed at the
            // end of this step.
            InitOffset();//偏移信息
            // Area polygons are built after the offsets have been set.
            InitPolygon();//自定义区域坐标初始化
            // Each cut line looks up the areas on its two sides here. This happens before the
            // point set and the last edge polygons are built.
            InitBelongCutLinesCutArea();//归属信息
            // Rebuilds points_cut over the cut lines that have just been set up, and takes the
            // chamfers.
            InitPointsCuts();//点集合
            // Cut lines build their final closing edges from the chamfer data taken just before.
            InitLastEdgebarPolChamfer2();//最后的倒角边
            // Cut areas build their final outlines once every line has its last edge.
            InitLastPolygons();//外边线坐标
            //加载块
            yield return null;
            // Each sub-kit runs the synchronous Init, so the whole nested tree rebuilds inside
            // this one segment.
            InitSubKits();//子平面初始化
            //加载块
            yield return null;
            // Areas set their owning area only after the outlines and sub-kits are ready.
            InitBelong();//特殊归属信息
            // Round offsets and then full info are computed for both cut lines and closed-area
            // lines, before any line mesh is built from them.
            InitRoundDoffset();
            InitRoundAllInfo();
            // Line meshes come after the round info they depend on, and px managers come after
            // that.
            InitLineMesh();//线条
            InitPXs();//px
                      //加载块
            yield return null;
            // Area meshes are built last, after lines, pxs and sub-kits.
            InitAreaMesh();//区域网格
            /***************************************/
            callback_complete?.Invoke();
        }
    }
    /// <summary>
    /// Synchronous version of InitIE, with the same step order and no yields. InitSubKits calls
    /// this on each sub-kit, and the template helpers call it on each changed kit.
    /// </summary>
    public void Init()
    {
        // Hole lists are refreshed first, on every call, just as in InitIE.
        InitDWHole2Pols();//子掏洞数据
        string new_key = ToKey();
        // The same key check as InitIE. Nothing after this line runs when the data is unchanged.
        if (new_key == key)
        {//不刷新
            return;
        }
        else
        {//刷新
            // The new key is stored before the steps below run.
            key = new_key;

            //加载用特殊数据
            InitCheckRemoveAddChamCut();
            /***************************************/
            InitCreate();//自定义数据
            InitLines();//切分线初始化
            InitPointsCut();//点集合
            InitOffset();//偏移信息
            InitPolygon();//自定义区域坐标初始化
            InitBelongCutLinesCutArea();//归属信息
            InitPointsCuts();//点集合
            InitLastEdgebarPolChamfer2();//最后的倒角边
            InitLastPolygons();//外边线坐标
            // Here the sub-kits are rebuilt without a frame break, unlike in InitIE.
            InitSubKits();//子平面初始化
            InitBelong();//特殊归属信息
            InitRoundDoffset();
            InitRoundAllInfo();
            InitLineMesh();//线条
            InitPXs();//px
            InitAreaMesh();//区域网格
            /***************************************/
        }
    }
    /// <summary>
    /// 原始点的边界
    /// </summary>
    protected void InitBounds(List<Vector2> outs2, List<Vector3> outs3)
    {
        // Both lists are kept by reference, not copied. A caller that later changes them changes
        // this kit's outline, but the cached bounds stay the same.
        template_outs2 = outs2;
        template_outs3 = outs3;
        // The bounds use LINQ Min and Max on outs2 only, so outs2 must hold at least one point or
        // Min throws. For (0,0), (3000,0), (3000,2000) and (0,2000), the result is x 0..3000 and y
        // 0..2000.
        template_minx = outs2.Min(v => v.x);
        template_maxx = outs2.Max(v => v.x);
        template_miny = outs2.Min(v => v.y);
        template_maxy = outs2.Max(v => v.y);
    }
    /// <summary>
    /// 初始化点到空洞的换区
    /// </summary>
    private void InitDWHole2Pols()
    {
        // holes2 is a fresh list on every call, so hole polygons from earlier calls do not pile
        // up.
        holes2 = new List<List<Vector2>>();
        // A null dictionary leaves holes2 empty, and the union is then taken over an empty list.
        if (holes_pols2_dic != null)
        {
            foreach (var item in holes_pols2_dic)
            {
                var key = item.Key;
                var value = item.Value;
                // Entries with a null key or a null polygon list are left out. Every polygon of
                // the entries that remain goes into holes2.
                if (key != null && value != null)
                {
                    holes2.AddRange(value);
                }
            }
        }
        // holes2 keeps each hole polygon as it is. holes2_union holds the result of
        // PlaneHelper.Cli.UnionEvenOdd over all of them.
        holes2_union = PlaneHelper.Cli.UnionEvenOdd(holes2);
    }
    /// <summary>
    /// 自定义区域内部偏移对于面偏移的最小值
    /// </summary>
    private void InitCutZDYMinOffset()
    {
        // Reset to 0 first, so a null list or a list of positive offsets leaves the minimum at 0.
        zdy_cut_min_offset = 0;
        if (zdys_cut == null)
        {
            return;
        }
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            // Null entries are left out of the comparison.
            if (zdys_cut[i] == null)
            {
                continue;
            }
            var off = zdys_cut[i].GetOffset();
            if (off < zdy_cut_min_offset)
            {
                zdy_cut_min_offset = off;
            }
        }
    }
    /// <summary>
    /// 自定义区域内部偏移对于面偏移的最大值
    /// </summary>
    private void InitCutZDYMaxOffset()
    {
        // Reset to 0 first. Negative offsets alone leave the maximum at 0.
        zdy_cut_max_offset = 0;
        if (zdys_cut == null)
        {
            return;
        }
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            if (zdys_cut[i] == null)
            {
                continue;
            }
            var off = zdys_cut[i].GetOffset();
            if (off > zdy_cut_max_offset)
            {
                zdy_cut_max_offset = off;
            }
        }
    }
    /// <summary>
    /// 特殊加载
    /// </summary>
    private void InitCheckRemoveAddChamCut()
    {
        // Each data-backed step reads the CPlane through GetDataRef and does nothing when there is
        // none.
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        // Lets the CPlane adjust its chamfer cut data before any manager is created from it.
        data.CheckRemoveAddChamCut();
    }
    /// <summary>
    /// 刷新对象
    /// </summary>
    private void InitCreate()
    {
        // Without a CPlane, no manager is created or removed, and the lists keep their previous
        // contents.
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }

        //通用
        InitCreateDeleteDataMeshMngByData(this, ref root, data);
        InitCreateDeleteDataMeshMngByData(this, ref zdys_cut, ref data.customs);
        InitCreateDeleteDataMngByData(this, ref lines, ref data.ls);
        InitCreateDeleteDataMeshMngByData(this, ref zdys_close, ref data.close);
        // This loop has no null guard on the list, so the helper call above is expected to leave
        // zdys_close set.
        for (int i = 0; i < zdys_close.Count; i++)
        {
            if (zdys_close[i] == null)
            {
                continue;
            }
            // Each closed area creates or drops its own line manager here. Later steps reach that
            // manager through GetLineMng.
            zdys_close[i].InitCreateDeleteLineMng();
        }
        //特殊
        InitCreateDeleteDataMeshMngByData(this, ref pxs, ref data.pxs);
        InitCreateDeleteDataMngSubKitByData(this, ref subs_kits, ref data.subs);//如果kit子类存在不同的 删掉重来
    }
    /// <summary>
    /// 线的初始化
    /// </summary>
    private void InitLines()
    {
        // Cut lines are initialised first. Cut areas then pick up their lines, and closed areas
        // set up their own lines last.
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].InitLine();
        }
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            if (zdys_cut[i] == null)
            {
                continue;
            }
            // Cut areas take their cut lines only after every line has been initialised in the
            // loop above.
            zdys_cut[i].InitUseCutLines();
        }
        for (int i = 0; i < zdys_close.Count; i++)
        {
            if (zdys_close[i] == null)
            {
                continue;
            }
            zdys_close[i].InitLine();
        }
    }
    /// <summary>
    /// 初始化点
    /// </summary>
    private void InitPointsCut()
    {
    }
    /// <summary>
    /// 偏移
    /// </summary>
    private void InitOffset()
    {
        // The root goes first, then cut areas, then closed areas. The min and max are computed
        // after all of them.
        root.InitOffset();
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            if (zdys_cut[i] == null)
            {
                continue;
            }
            zdys_cut[i].InitOffset();
        }
        for (int i = 0; i < zdys_close.Count; i++)
        {
            if (zdys_close[i] == null)
            {
                continue;
            }
            zdys_close[i].InitOffset();
        }
        // Both extremes are read back through GetOffset only after every cut area has run
        // InitOffset, so they reflect the current data.
        InitCutZDYMinOffset();
        InitCutZDYMaxOffset();
    }
    /// <summary>
    /// 初始化坐标
    /// </summary>
    private void InitPolygon()
    {
        // Polygons are set in the same order as offsets: root, then cut areas, then closed areas.
        root.InitPolygon();
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            if (zdys_cut[i] == null)
            {
                continue;
            }
            zdys_cut[i].InitPolygon();
        }
        for (int i = 0; i < zdys_close.Count; i++)
        {
            if (zdys_close[i] == null)
            {
                continue;
            }
            zdys_close[i].InitPolygon();
        }
    }
    /// <summary>
    /// 子平面初始化 并且归属其子平面
    /// </summary>
    private void InitSubKits()
    {
        // The first pass gives each sub-kit its type and base geometry. A second pass below
        // initialises every sub-kit, including any that this pass skipped.
        for (int i = 0; i < subs_kits.Count; i++)
        {
            var kit_sub = subs_kits[i];
            if (kit_sub == null)
            {
                continue;
            }
            // A sub-kit without CPlaneSub data gets no base geometry, but it still runs Init in
            // the second loop.
            var s_data = kit_sub.GetDataRef<CPlaneSub>();
            if (s_data == null)
            {
                continue;
            }
            // belong_pol is the sub-plane's region in this kit's 2D frame. Fewer than 3 points
            // cannot form an area, so that sub-kit is skipped here.
            var pol = DPoint2.ToVector2(s_data.belong_pol);//实际多边形
            if (pol == null || pol.Count < 3)
            {
                continue;
            }
            // A sub-plane takes its parent's plane type.
            kit_sub.SetPlaneType(planetype);

            // Only up-down and straight parents set base data. A sub-kit of a different subclass
            // than its parent is skipped by the casts below.
            if (this is NewPlaneMeshKitUpDown)
            {
                /*******************************子平面为上下的情况***********************************/
                var kit = this as NewPlaneMeshKitUpDown;
                if (kit == null)
                {
                    continue;
                }
                var kit_sub_new = kit_sub as NewPlaneMeshKitUpDown;
                if (kit_sub_new == null)
                {
                    continue;
                }
                var holes = holes_pols2_dic;
                // h is the sub-plane's offset. Its sign is flipped when forward lies closer to
                // down than to up. With forward (0,-1,0), the angle to down is 0 and to up is 180,
                // so an offset of 50 becomes -50 and the base height is kit.y - 50.
                var h = s_data.offset;
                if (GeometryHelper.Angle(forward, Vector3.down) < GeometryHelper.Angle(forward, Vector3.up))
                {//得到的向量是反方向加投影了 取反
                    h *= -1;
                }
                // The sub-kit receives this kit's own hole dictionary instance, not a copy.
                kit_sub_new.SetDataBase(pol, kit.y + h, forward, holes);
                /*************************************************************************************/
            }
            else if (this is NewPlaneMeshKitStraight)
            {
                /*******************************子平面为直角的情况***********************************/
                var kit = this as NewPlaneMeshKitStraight;
                if (kit == null)
                {
                    continue;
                }
                var kit_sub_new = kit_sub as NewPlaneMeshKitStraight;
                if (kit_sub_new == null)
                {
                    continue;
                }


                // For straight parents, the sub-plane is rebuilt from the bounding box of
                // belong_pol. With x 100..900 and y 0..2400, the base runs from (100,0) to (900,0)
                // and is 2400 high.
                var min_x = pol.Min(v => v.x);
                var max_x = pol.Max(v => v.x);
                var min_y = pol.Min(v => v.y);
                var max_y = pol.Max(v => v.y);

                Vector2 start_pos_2 = new Vector2(min_x, min_y);
                Vector2 end_pos_2 = new Vector2(max_x, min_y);

                var forward3 = kit.GetBelongForward();
                // The base line is lifted into 3D and moved along this kit's forward by the
                // sub-plane offset. forward3 is only passed on as the sub-kit's facing.
                var start_pos_3 = Vector2ToVector3(start_pos_2) + forward * s_data.offset;
                var end_pos_3 = Vector2ToVector3(end_pos_2) + forward * s_data.offset;
                var h_mm = max_y - min_y;
                kit_sub_new.SetDataBase(forward3, start_pos_3, end_pos_3, h_mm);

                // Each hole list is converted from this kit's 2D frame to 3D and then into the
                // sub-kit's 2D frame, so the holes match the sub-kit's template coordinates.
                var holes = new Dictionary<object, List<List<Vector2>>>();
                if (holes_pols2_dic != null)
                {
                    foreach (var item in holes_pols2_dic)
                    {
                        var key = item.Key;
                        var value = item.Value;
                        // Empty or null hole lists, and lists that come out empty after
                        // conversion, are left out.
                        if (value == null || value.Count == 0)
                        {
                            continue;
                        }
                        var value3 = Vector2ToVector3(value);
                        var value2 = kit_sub_new.Vector3ToVector2(value3);
                        if (value2 == null || value2.Count == 0)
                        {
                            continue;
                        }
                        // Keys come from a dictionary, so no key repeats and Add cannot fail on a
                        // duplicate.
                        holes.Add(key, value2);
                    }
                }
                kit_sub_new.SetDataBase(holes);
                /*************************************************************************************/
            }
        }
        // Every sub-kit is initialised only after all of them have their base data, whether or not
        // the first pass set it.
        for (int i = 0; i < subs_kits.Count; i++)
        {
            if (subs_kits[i] == null)
            {
                continue;
            }
            subs_kits[i].Init();
        }
        // Runs after the sub-kits' Init, because it reads the outlines that their InitBounds has
        // just set.
        InitSubKitHoles();
    }
    /// <summary>
    /// 结算所有子平面挖洞
    /// </summary>
    private void InitSubKitHoles()
    {
        // The list is reused and cleared rather than replaced. It is then reassigned to the union
        // result at the end.
        if (holes_union_sub == null)
        {
            holes_union_sub = new List<List<Vector2>>();
        }
        else
        {
            holes_union_sub.Clear();
        }
        if (subs_kits == null)
        {
            return;
        }
        for (int i = 0; i < subs_kits.Count; i++)
        {
            var kit = subs_kits[i];
            if (kit == null)
            {
                continue;
            }
            // An up-down sub-kit's 2D outline is taken as it is. Any other sub-kit's 3D outline is
            // converted through this kit's Vector3ToVector2, so that every hole is in this kit's
            // frame.
            if (kit is NewPlaneMeshKitUpDown)
            {
                var outs = kit.GetTemplateOuts2();
                if (outs == null)
                {
                    continue;
                }
                holes_union_sub.Add(outs);
            }
            else
            {
                var outss = kit.GetTemplateOuts3();
                if (outss == null)
                {
                    continue;
                }
                var outs = Vector3ToVector2(outss);
                if (outs == null)
                {
                    continue;
                }
                holes_union_sub.Add(outs);
            }
        }
        // Overlapping sub-plane outlines are merged into one set of hole polygons for this kit.
        holes_union_sub = PlaneHelper.Cli.UnionEvenOdd(holes_union_sub);//所有子平面的洞
    }
    /// <summary>
    /// 初始化归属关系
    /// </summary>
    private void InitBelong()
    {
        // Cut areas and then closed areas look up their owning area. This runs after the sub-kits
        // are rebuilt.
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            if (zdys_cut[i] == null)
            {
                continue;
            }
            zdys_cut[i].InitBelongPlaneArea();
        }
        for (int i = 0; i < zdys_close.Count; i++)
        {
            if (zdys_close[i] == null)
            {
                continue;
            }
            zdys_close[i].InitBelongPlaneArea();
        }
    }
    /// <summary>
    /// 线的归属区域
    /// </summary>
    private void InitBelongCutLinesCutArea()
    {
        // Each cut line looks up the areas on its two sides. FindCutLineBelongAreas can answer
        // that from the areas' line lists.
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].InitBelongAreas();
        }
    }
    /// <summary>
    /// 添加的边线向外偏移量生成
    /// </summary>
    private void InitRoundDoffset()
    {

        // Cut lines and then closed-area lines compute their round offsets. Closed areas without a
        // line manager are skipped.
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].InitRoundDoffset();
        }
        for (int i = 0; i < zdys_close.Count; i++)
        {
            if (zdys_close[i] == null)
            {
                continue;
            }
            var line_close = zdys_close[i].GetLineMng();
            if (line_close == null)
            {
                continue;
            }
            line_close.InitRoundDoffset();
        }
    }
    /// <summary>
    /// 点集合
    /// </summary>
    private void InitPointsCuts()
    {
        // A new PointObjs over the current cut lines is built on every rebuild, with this kit
        // passed for two of its parameters. The previous set is dropped.
        points_cut = new PointObjs<NewCustomCutLineMng>(this, this, lines);
        // TakeCham runs right after construction, before the last edge polygons are built from it.
        points_cut.TakeCham();
    }
    /// <summary>
    /// 最后闭合成多边形的数据
    /// </summary>
    public void InitLastEdgebarPolChamfer2()
    {
        // Public, unlike the other steps. Every cut line builds its final edge polygon.
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].InitLastEdgebarPolChamfer2();
        }
    }
    /// <summary>
    /// 最后的所有有自定义的区域的外边线
    /// </summary>
    private void InitLastPolygons()
    {
        // Each cut area builds its final outline from its lines' last edges.
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            if (zdys_cut[i] == null)
            {
                continue;
            }
            zdys_cut[i].InitLastPolygons();
        }
    }
    /// <summary>
    /// 补充全信息
    /// </summary>
    private void InitRoundAllInfo()
    {
        // Cut lines and then closed-area lines fill in their full round info, after
        // InitRoundDoffset.
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].InitRoundAllInfo();
        }
        for (int i = 0; i < zdys_close.Count; i++)
        {
            if (zdys_close[i] == null)
            {
                continue;
            }
            var line_close = zdys_close[i].GetLineMng();
            if (line_close == null)
            {
                continue;
            }
            line_close.InitRoundAllInfo();
        }
    }
    /// <summary>
    /// 线条
    /// </summary>
    private void InitLineMesh()
    {
        // Line meshes for cut lines and for closed-area lines. Closed areas without a line manager
        // are skipped.
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            lines[i].InitLineMesh();
        }
        for (int i = 0; i < zdys_close.Count; i++)
        {
            if (zdys_close[i] == null)
            {
                continue;
            }
            var line_close = zdys_close[i].GetLineMng();
            if (line_close == null)
            {
                continue;
            }
            line_close.InitLineMesh();
        }
    }
    /// <summary>
    /// px对象
    /// </summary>
    private void InitPXs()
    {

        // Each px manager initialises. Null entries are skipped, but the list itself must exist.
        for (int i = 0; i < pxs.Count; i++)
        {
            if (pxs[i] == null)
            {
                continue;
            }
            pxs[i].Init();
        }
    }
    /// <summary>
    /// 区域网格
    /// </summary>
    private void InitAreaMesh()
    {
        // Area meshes are built for the root, then cut areas, then closed areas, each with a null
        // argument.
        root.InitMesh(null);
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            if (zdys_cut[i] == null)
            {
                continue;
            }
            zdys_cut[i].InitMesh(null);
        }
        for (int i = 0; i < zdys_close.Count; i++)
        {
            if (zdys_close[i] == null)
            {
                continue;
            }
            zdys_close[i].InitMesh(null);
        }
    }
    #endregion
    #region 自定义get
    /// <summary>
    /// The getters here return the internal lists themselves. Changing a returned list changes this
    /// kit's state until the next InitCreate.
    /// </summary>
    public NewCustomRootPlaneMesh GetZdyRoot()
    {
        return root;
    }
    public List<NewCustomCutLinePlaneMesh> GetZdyCut()
    {
        return zdys_cut;
    }
    public List<NewCustomCloseLineAreaMesh> GetZdyClose()
    {
        return zdys_close;
    }
    public List<NewCustomCutLineMng> GetCutLines()
    {
        return lines;
    }
    public List<NewPlaneCustomPXMesh> GetPXs()
    {
        return pxs;
    }
    public List<NewPlaneMeshKit> GetSubKit()
    {
        return subs_kits;
    }
    #endregion
    #region 属性get
    public PlaneType GetPlaneType()
    {
        return planetype;
    }
    public Vector3 GetForward()
    {
        return forward;
    }
    public Vector3 GetBack()
    {
        return back;
    }
    public Vector3 GetUp()
    {
        return up;
    }
    public Vector3 GetDown()
    {
        return down;
    }
    public Vector3 GetLeft()
    {
        return left;
    }
    public Vector3 GetRight()
    {
        return right;
    }
    /// <summary>
    /// Returns the values cached by the last InitOffset. FindMinOffset and FindMaxOffset recompute
    /// them from the areas instead.
    /// </summary>
    public int GetMinOffset()
    {
        return zdy_cut_min_offset;
    }
    public int GetMaxOffset()
    {
        return zdy_cut_max_offset;
    }
    /// <summary>
    /// Returns the stored outline reference set by InitBounds, not a copy.
    /// </summary>
    public List<Vector2> GetTemplateOuts2()
    {
        return template_outs2;
    }
    public List<Vector3> GetTemplateOuts3()
    {
        return template_outs3;
    }
    public float GetTemplateMinX()
    {
        return template_minx;
    }
    public float GetTemplateMaxX()
    {
        return template_maxx;
    }
    public float GetTemplateMinY()
    {
        return template_miny;
    }
    public float GetTemplateMaxY()
    {
        return template_maxy;
    }
    /// <summary>
    /// The raw hole dictionary. GetHoles2 and GetHoles2Union return the flattened list and the
    /// merged list built from it.
    /// </summary>
    public Dictionary<object, List<List<Vector2>>> GetDWHole2Dic()
    {
        return holes_pols2_dic;
    }
    public List<List<Vector2>> GetHoles2()
    {
        return holes2;
    }
    public List<List<Vector2>> GetHoles2Union()
    {
        return holes2_union;
    }
    /// <summary>
    /// Merged outlines of all sub-kits, as built by InitSubKitHoles.
    /// </summary>
    public List<List<Vector2>> GetSubKitUnionHoles()
    {
        return holes_union_sub;
    }
    /// <summary>
    /// The bounds corner converted by the virtual Vector2ToVector3. The base class returns the zero
    /// vector.
    /// </summary>
    public virtual Vector3 GetMinPointMM()
    {
        var pos = new Vector2(template_minx, template_miny);
        return Vector2ToVector3(pos);
    }
    public virtual Vector3 GetMaxPointMM()
    {
        var pos = new Vector2(template_maxx, template_maxy);
        return Vector2ToVector3(pos);
    }
    /// <summary>
    /// The bounding-box center is converted to 3D and then divided by 1000. Bounds x 0..3000 and y
    /// 0..2000 give center (1500,1000) before conversion.
    /// </summary>
    public virtual Vector3 GetCenter_M()
    {
        var pos = new Vector2(template_minx + template_maxx, template_miny + template_maxy) * 0.5f;
        return Vector2ToVector3(pos) / 1000f;
    }
    /// <summary>
    /// 世界边界的大小
    /// </summary>
    /// <returns></returns>
    public Vector3 GetWorldBoundSizeM()
    {
        // The axis-aligned extent of the 3D outline. A null outline gives zero, and an empty one
        // makes LINQ Min throw.
        if (template_outs3 == null)
        {
            return Vector3.zero;
        }
        var min_x = template_outs3.Min(v => v.x);
        var max_x = template_outs3.Max(v => v.x);
        var min_y = template_outs3.Min(v => v.y);
        var max_y = template_outs3.Max(v => v.y);
        var min_z = template_outs3.Min(v => v.z);
        var max_z = template_outs3.Max(v => v.z);
        return new Vector3(max_x - min_x, max_y - min_y, max_z - min_z);
    }
    #endregion
    #region set
    /// <summary>
    /// Only sets the field. Nothing is rebuilt.
    /// </summary>
    public void SetPlaneType(PlaneType t)
    {
        planetype = t;
    }
    #endregion
    #region 归属
    /// <summary>
    /// 获得ids的直线
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    public List<NewCustomCutLineMng> FindLines(List<int> ids)
    {
        // Matched ids are removed from the caller's list, so that list is changed by this call. A
        // repeated line id is matched only once, and the loop stops as soon as the list is empty.
        var ren = new List<NewCustomCutLineMng>();
        if (lines == null)
        {
            return ren;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i];
            if (line == null)
            {
                continue;
            }
            var id = line.GetCutLineID();
            if (ids.Contains(id))
            {
                ren.Add(line);
                ids.Remove(id);
                if (ids.Count == 0)
                {
                    break;
                }
            }
        }
        return ren;
    }
    /// <summary>
    /// 找到自定义区域的归属父
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public NewCustomPlaneMesh FindBelongPlaneArea(NewCustomPlaneMesh target)
    {
        // Finds the innermost area that contains the target's outline. Closed areas are also
        // searched only when the target is itself a closed area. With no container the result is
        // the root, and for the root itself it is null.
        if (target == null)
        {
            return null;
        }
        var o6 = target.GetTemplateOuts2();
        if (o6 == null)
        {
            return null;
        }
        NewCustomPlaneMesh m_parent = null;
        List<Vector2> m_outs = new List<Vector2>();

        //自定义区域切割区域里找
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                var area = zdys_cut[i];
                if (area == null)
                {
                    continue;
                }
                if (area == target)
                {
                    continue;
                }
                var outs = area.GetTemplateOuts2();
                if (outs == null)
                    continue;
                // CheckInPolygon(outer, inner) is called with the candidate first, so this asks
                // whether the target lies inside this area.
                if (GeometryHelper.CheckInPolygon(outs, o6))
                {
                    if (m_parent == null)
                    {
                        m_parent = area;
                        m_outs = outs;
                    }
                    else
                    {
                        // Keeps the smaller container. If B was found first and A lies inside B, A
                        // replaces B, so the deepest enclosing area wins whatever the list order.
                        if (GeometryHelper.CheckInPolygon(m_outs, outs))
                        {
                            m_parent = area;
                            m_outs = outs;
                        }
                    }
                }
            }
        }
        //闭合区域里找
        if (target is NewCustomCloseLineAreaMesh)
        {
            if (zdys_close != null)
            {
                for (int i = 0; i < zdys_close.Count; i++)
                {
                    var area = zdys_close[i];
                    if (area == null)
                    {
                        continue;
                    }
                    if (area == target)
                    {
                        continue;
                    }
                    var outs = area.GetTemplateOuts2();
                    if (outs == null)
                        continue;
                    if (GeometryHelper.CheckInPolygon(outs, o6))
                    {
                        if (m_parent == null)
                        {
                            m_parent = area;
                            m_outs = outs;
                        }
                        else
                        {
                            if (GeometryHelper.CheckInPolygon(m_outs, outs))
                            {
                                m_parent = area;
                                m_outs = outs;
                            }
                        }
                    }
                }
            }
        }
        // No containing area means the root owns the target.
        if (m_parent == null)
        {//都不是的话 还归root
            m_parent = root;
        }
        // The root has no owner, even though the fallback above assigned it.
        if(target is NewCustomRootPlaneMesh)
        {//当初始区域的时候 归属是没有的
            m_parent = null;
        }
        return m_parent;
    }
    /// <summary>
    /// 查找这个切分线其归属的区域
    /// </summary>
    /// <param name="target"></param>
    /// <param name="left"></param>
    /// <param name="right"></param>
    public void FindCutLineBelongAreas(NewCustomCutLineMng target, ref NewCustomCutLinePlaneMesh left, ref NewCustomCutLinePlaneMesh right)
    {
        // Fills left and right with the cut areas on either side of the line. An area's
        // GetLineWise entry for the line's LineOpen decides the side: true means left and false
        // means right.
        if (target == null)
        {
            return;
        }
        var open_line = target.GetTemplateLineOpen();
        if (open_line == null)
        {
            return;
        }
        for (int i = 0; i < zdys_cut.Count; i++)
        {
            var child = zdys_cut[i];
            if (child == null)
            {
                continue;
            }
            var child_lines = child.GetOutLines();
            if (child_lines == null)
            {
                continue;
            }
            if (child_lines.Contains(target))
            {
                // Areas that list the line but have no entry for its LineOpen leave left and right
                // as they were.
                var child_s = child.GetLineWise();
                if (child_s != null)
                {
                    if (child_s.ContainsKey(open_line))
                    {
                        if (child_s[open_line])
                        {
                            left = child;
                        }
                        else
                        {
                            right = child;
                        }
                        // Values the caller set before the call also count here, so the search can
                        // stop early.
                        if (left != null && right != null)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 找到一个区域自定义的子块
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public List<NewCustomCutLinePlaneMesh> FindDirectCutAreaChild(NewCustomPlaneMesh target)
    {
        // Direct children only: cut areas whose owning area is the target. Deeper descendants are
        // not included.
        var rens = new List<NewCustomCutLinePlaneMesh>();
        if (target == null)
        {
            return rens;
        }
        //节点二级就可以
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                var area = zdys_cut[i];
                if (area == null)
                {
                    continue;
                }
                if (area == target)
                {
                    continue;
                }
                var parent = area.GetBelongArea();
                if (parent != target)
                {
                    continue;
                }
                rens.Add(area);
            }
        }
        return rens;
    }
    /// <summary>
    /// 找到一个区域自定义的子块
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public List<NewCustomCloseLineAreaMesh> FindDirectCloseAreaChild(NewCustomPlaneMesh target)
    {
        // The same direct-child search over closed areas.
        var rens = new List<NewCustomCloseLineAreaMesh>();
        if (target == null)
        {
            return rens;
        }
        //节点二级就可以
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                var area = zdys_close[i];
                if (area == null)
                {
                    continue;
                }
                if (area == target)
                {
                    continue;
                }
                var parent = area.GetBelongArea();
                if (parent != target)
                {
                    continue;
                }
                rens.Add(area);
            }
        }
        return rens;
    }
    /// <summary>
    /// 找到一个区域自定义的子块 多边形
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public List<NewCustomPlaneMesh> FindDirectAreaChild(NewCustomPlaneMesh target)
    {
        // Closed children come first, then cut children, each only if its owning area is the
        // target.
        var rens = new List<NewCustomPlaneMesh>();
        if (target == null)
        {
            return rens;
        }
        //节点二级就可以
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                var area = zdys_close[i];
                if (area == null)
                {
                    continue;
                }
                if (area == target)
                {
                    continue;
                }
                var parent = area.GetBelongArea();
                if (parent != target)
                {
                    continue;
                }
                rens.Add(area);
            }
        }
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                var area = zdys_cut[i];
                if (area == null)
                {
                    continue;
                }
                if (area == target)
                {
                    continue;
                }
                var parent = area.GetBelongArea();
                if (parent != target)
                {
                    continue;
                }
                rens.Add(area);
            }
        }
        return rens;
    }
    /// <summary>
    /// 找到一个区域自定义的子块 多边形
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public List<List<Vector2>> FindDirectAreaChildPolygon(NewCustomPlaneMesh target)
    {
        // Outlines of the target's direct children. UpdataCustom subtracts them when it measures
        // overlap with a parent.
        var rens = new List<List<Vector2>>();
        var childs = FindDirectAreaChild(target);
        if (target == null)
        {
            return rens;
        }
        for (int i = 0; i < childs.Count; i++)
        {
            var child = childs[i];
            if (child == null)
            {
                continue;
            }
            var outs = child.GetTemplateOuts2();
            if (outs == null)
            {
                continue;
            }
            rens.Add(outs);
        }
        return rens;
    }
    /// <summary>
    /// 通过模版点查找在的自定义区域
    /// </summary>
    /// <param name="curent_point"></param>
    /// <returns></returns>
    public NewCustomPlaneMesh FindAtAreaByCurentPoint(Vector2 curent_point)
    {
        // Finds the innermost cut or closed area whose outline holds the point, with the same
        // narrowing rule as FindBelongPlaneArea. The root is returned when none holds it.
        NewCustomPlaneMesh m_area = null;
        List<Vector2> m_outs = new List<Vector2>();
        //在切分区域找
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                var area = zdys_cut[i];
                if (area == null)
                {
                    continue;
                }
                if (area == this)
                {
                    continue;
                }
                var outs = area.GetTemplateOuts2();
                if (outs == null)
                    continue;
                if (GeometryHelper.CheckInPolygon(outs, curent_point))
                {
                    if (m_area == null)
                    {
                        m_area = area;
                        m_outs = outs;
                    }
                    else
                    {
                        if (GeometryHelper.CheckInPolygon(m_outs, outs))
                        {
                            m_area = area;
                            m_outs = outs;
                        }
                    }
                }
            }
        }
        //在闭合区域里找
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                var area = zdys_close[i];
                if (area == null)
                {
                    continue;
                }
                if (area == this)
                {
                    continue;
                }
                var outs = area.GetTemplateOuts2();
                if (outs == null)
                    continue;
                if (GeometryHelper.CheckInPolygon(outs, curent_point))
                {
                    if (m_area == null)
                    {
                        m_area = area;
                        m_outs = outs;
                    }
                    else
                    {
                        if (GeometryHelper.CheckInPolygon(m_outs, outs))
                        {
                            m_area = area;
                            m_outs = outs;
                        }
                    }
                }
            }
        }
        if (m_area == null)
        {//都不是的话 还归root
            m_area = root;
        }
        return m_area;
    }
    /// <summary>
    /// 通过模版点查找在的自定义区域最后的
    /// </summary>
    /// <param name="curent_point"></param>
    /// <returns></returns>
    public NewPlaneMeshKit FindAtSubKitByCurentPointLast(Vector2 curent_point)
    {
        // Walks down the sub-kit tree. The point is lifted to 3D through this kit and projected
        // into each sub-kit's frame. The innermost sub-kit containing it is searched again, and
        // this kit is returned when none contains it.
        var curent_point3 = Vector2ToVector3(curent_point);
        NewPlaneMeshKit m_kit = null;
        List<Vector2> m_outs = new List<Vector2>();
        //在切分区域找
        if (subs_kits != null)
        {
            for (int i = 0; i < subs_kits.Count; i++)
            {
                var kit = subs_kits[i];
                if (kit == null)
                {
                    continue;
                }
                if (kit == this)
                {
                    continue;
                }
                var v2 = kit.Vector3ToVector2(curent_point3);
                var outs = kit.GetTemplateOuts2();
                if (outs == null)
                    continue;
                if (GeometryHelper.CheckInPolygon(outs, v2))
                {
                    if (m_kit == null)
                    {
                        m_kit = kit;
                        m_outs = outs;
                    }
                    else
                    {
                        // Among several sub-kits containing the point, one lying inside the
                        // current best replaces it, so the smallest one is kept.
                        if (GeometryHelper.CheckInPolygon(m_outs, outs))
                        {
                            m_kit = kit;
                            m_outs = outs;
                        }
                    }
                }
            }
        }
        if (m_kit != null)
        {
            // Passes the point in m_kit's own frame. Inside the call, m_kit lifts it back to 3D
            // with its own conversion.
            m_kit = m_kit.FindAtSubKitByCurentPointLast(m_kit.Vector3ToVector2(curent_point3));
        }
        else
        {
            m_kit = this;
        }
        return m_kit;
    }
    /// <summary>
    /// 通过模版点查找在的自定义区域
    /// </summary>
    /// <param name="template_point"></param>
    /// <returns></returns>
    public NewCustomPlaneMesh FindAtAreaByTemplatePoint(Vector2 template_point)
    {
        // The same innermost search as FindAtAreaByCurentPoint, over cut areas and then closed
        // areas, with the root as the fallback.
        NewCustomPlaneMesh m_area = null;
        List<Vector2> m_outs = new List<Vector2>();
        //在切分区域找
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                var area = zdys_cut[i];
                if (area == null)
                {
                    continue;
                }
                if (area == this)
                {
                    continue;
                }
                var outs = area.GetTemplateOuts2();
                if (outs == null)
                    continue;
                if (GeometryHelper.CheckInPolygon(outs, template_point))
                {
                    if (m_area == null)
                    {
                        m_area = area;
                        m_outs = outs;
                    }
                    else
                    {
                        if (GeometryHelper.CheckInPolygon(m_outs, outs))
                        {
                            m_area = area;
                            m_outs = outs;
                        }
                    }
                }
            }
        }
        //在闭合区域里找
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                var area = zdys_close[i];
                if (area == null)
                {
                    continue;
                }
                if (area == this)
                {
                    continue;
                }
                var outs = area.GetTemplateOuts2();
                if (outs == null)
                    continue;
                if (GeometryHelper.CheckInPolygon(outs, template_point))
                {
                    if (m_area == null)
                    {
                        m_area = area;
                        m_outs = outs;
                    }
                    else
                    {
                        if (GeometryHelper.CheckInPolygon(m_outs, outs))
                        {
                            m_area = area;
                            m_outs = outs;
                        }
                    }
                }
            }
        }
        if (m_area == null)
        {//都不是的话 还归root
            m_area = root;
        }
        return m_area;
    }
    /// <summary>
    /// 找到最小的偏移
    /// </summary>
    /// <returns></returns>
    public float FindMinOffset()
    {
        // Cut areas only, starting from 0, with the int result returned as float. Offsets {-20,
        // 10} give -20, and {10, 30} give 0.
        int min_offset = 0;
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                if (zdys_cut[i] == null)
                {
                    continue;
                }
                var off = zdys_cut[i].GetOffset();
                if (off < min_offset)
                {
                    min_offset = off;
                }
            }
        }
        return min_offset;
    }
    /// <summary>
    /// 找到最大的偏移
    /// </summary>
    /// <returns></returns>
    public float FindMaxOffset()
    {
        // Cut areas only, starting from 0. Offsets {-20, -10} give 0.
        int max_offset = 0;
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                if (zdys_cut[i] == null)
                {
                    continue;
                }
                var off = zdys_cut[i].GetOffset();
                if (off > max_offset)
                {
                    max_offset = off;
                }
            }
        }
        return max_offset;
    }
    /// <summary>
    /// 找到平面的那些偏移最小最大
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    public void FindPlanesMinMaxOffset(ref float min, ref float max)
    {
        // Starts from the root's offset rather than 0 and also covers closed areas. A root of 0,
        // cut areas {-20} and closed areas {15} give min -20 and max 15. A null root leaves min
        // and max unchanged.
        if (root == null)
        {
            return;
        }
        min = root.GetOffset();
        max = root.GetOffset();
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                if (zdys_cut[i] == null)
                {
                    continue;
                }
                var off = zdys_cut[i].GetOffset();
                if (off < min)
                {
                    min = off;
                }
                if (off > max)
                {
                    max = off;
                }
            }
        }
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                if (zdys_close[i] == null)
                {
                    continue;
                }
                var off = zdys_close[i].GetOffset();
                if (off < min)
                {
                    min = off;
                }
                if (off > max)
                {
                    max = off;
                }
            }
        }
    }
    /// <summary>
    /// 找到满足条件的线集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public List<T> FindAllLines<T>() where T : LineBase
    {
        // Returns null when there is no line list, and an empty list when no template line is of
        // type T.
        if (lines == null)
        {
            return null;
        }
        var rens = new List<T>();
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i];
            if (line == null)
            {
                continue;
            }
            var od = line.GetTemplateLineOpen();
            if (od == null)
            {
                continue;
            }
            var t = od as T;
            if (t == null)
            {
                continue;
            }
            rens.Add(t);
        }
        return rens;
    }
    /// <summary>
    /// 找到满足条件的线集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ids"></param>
    /// <returns></returns>
    public List<T> FindLinesByIDs<T>(List<int> ids) where T : LineBase
    {
        // Results follow the order of ids, with the first matching line per id. Ids without a
        // usable line are skipped, and a repeated id yields the same line twice.
        if (lines == null)
        {
            return null;
        }
        var rens = new List<T>();
        for (int i = 0; i < ids.Count; i++)
        {
            var idx = ids[i];
            for (int j = 0; j < lines.Count; j++)
            {
                var line = lines[j];
                if (line == null)
                {
                    continue;
                }
                var od = line.GetTemplateLineOpen();
                if (od == null)
                {
                    continue;
                }
                var id1 = line.GetCutLineID();
                if (id1 != idx)
                {
                    continue;
                }
                var t = od as T;
                if (t == null)
                {
                    continue;
                }
                rens.Add(t);
                break;
            }
        }
        return rens;
    }
    /// <summary>
    /// 找到满足条件的线集合
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ids"></param>
    /// <returns></returns>
    public List<T> FindOtherLinesByIDs<T>(List<int> ids) where T : LineBase
    {
        // Complement of FindLinesByIDs: every template line of type T whose cut line id is not in
        // ids, in list order.
        if (lines == null)
        {
            return null;
        }
        var rens = new List<T>();
        for (int j = 0; j < lines.Count; j++)
        {
            var line = lines[j];
            if (line == null)
            {
                continue;
            }
            var od = line.GetTemplateLineOpen();
            if (od == null)
            {
                continue;
            }
            var id1 = line.GetCutLineID();
            if (ids.Contains(id1))
            {
                continue;
            }
            var t = od as T;
            if (t == null)
            {
                continue;
            }
            rens.Add(t);
        }
        return rens;
    }
    /// <summary>
    /// 通过开放线数据得到来源数据
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public CPlaneCustomCutLine FindCCutLineByLineBase(LineOpen item)
    {
        // Matches by reference to the template LineOpen and returns that manager's
        // CPlaneCustomCutLine data.
        if (lines == null)
        {
            return null;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            var line = lines[i];
            if (line == null)
            {
                continue;
            }
            var od = line.GetTemplateLineOpen();
            if (od == null)
            {
                continue;
            }
            if (od == item)
            {
                return line.GetDataRef<CPlaneCustomCutLine>();
            }
        }
        return null;
    }
    /// <summary>
    /// 通过区域自定义信息得到所有的线
    /// </summary>
    /// <param name="gs"></param>
    /// <returns></returns>
    public List<LineOpen> FindLinesByCustomAreaInfo(List<NewCustomCutLinePlaneMesh> gs)
    {
        // Gathers the lines of each given area, with duplicates removed through List.Contains, so
        // a line shared by two areas appears once.
        List<LineOpen> rens = new List<LineOpen>();
        if (gs == null)
        {
            return rens;
        }
        for (int i = 0; i < gs.Count; i++)
        {
            var g = gs[i];
            if (g == null)
            {
                continue;
            }
            var ls = g.FindLines();
            if (ls == null)
            {
                continue;
            }
            for (int m = 0; m < ls.Count; m++)
            {
                if (ls[m] == null)
                {
                    continue;
                }
                if (rens.Contains(ls[m]))
                {
                    continue;
                }
                rens.Add(ls[m]);
            }
        }
        return rens;
    }
    /// <summary>
    /// 找到自己子平面的 兄弟平面
    /// </summary>
    public List<NewPlaneMeshKit> FindBortherKit()
    {
        // Lists the kits that sit next to this one. For a kit owned by another kit, that is the
        // owner's sub-kit list, including this kit. Otherwise the first matching ancestor type,
        // checked in the order below, decides where the kits come from.
        List<NewPlaneMeshKit> rens = new List<NewPlaneMeshKit>();
        var belong = GetBelong<NewPlaneMeshKit>();
        if (belong == null)
        {
            // Under a cut line, the kits attached to every cut line of the kit that owns that
            // line.
            var m_c = FindMngByParents<NewCustomCutLineMng>();
            if (m_c != null)
            {
                var m_kit = m_c.FindMngByParents<NewPlaneMeshKit>();
                if (m_kit == null)
                {
                    return rens;
                }
                var lines = m_kit.GetCutLines();
                if (lines == null)
                {
                    return null;
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    var line = lines[i];
                    if (line == null)
                    {
                        continue;
                    }
                    var kit = line.GetKit();
                    if (kit == null)
                    {
                        continue;
                    }
                    rens.Add(kit);
                }
                return rens;
            }
            // Under a straight-prism line, the kits attached to every line of the owning prism.
            var m_c_s = FindMngByParents<NewStraightPrismLineMng>();
            if (m_c_s != null)
            {
                var m_kit = m_c_s.FindMngByParents<NewStraightPrismMng>();
                if (m_kit == null)
                {
                    return rens;
                }
                var lines = m_kit.GetLinesMng();
                if (lines == null)
                {
                    return null;
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    var line = lines[i];
                    if (line == null)
                    {
                        continue;
                    }
                    var kit = line.GetKit();
                    if (kit == null)
                    {
                        continue;
                    }
                    rens.Add(kit);
                }
                return rens;
            }
            // Under a wall plane, the first room on the layer whose related walls include that
            // wall supplies the kits of all its walls.
            var m_wall = FindMngByParents<NewWallPlaneMng>();
            if (m_wall != null)
            {
                var m_ly1 = FindMngByParents<NewHouseOneLayerMng>();
                if (m_ly1 == null)
                {
                    return rens;
                }
                var m_rooms = m_ly1.GetRooms();
                if (m_rooms == null)
                {
                    return rens;
                }
                for (int i = 0; i < m_rooms.Count; i++)
                {
                    var room = m_rooms[i];
                    if (room == null)
                    {
                        continue;
                    }
                    var ms = room.GetRelateWallPlanes();
                    if (ms != null)
                    {
                        if (ms.Contains(m_wall))
                        {
                            for (int j = 0; j < ms.Count; j++)
                            {
                                var wall = ms[j];
                                if (wall == null)
                                {
                                    continue;
                                }
                                var kit = wall.GetKit();
                                if (kit == null)
                                {
                                    continue;
                                }
                                rens.Add(kit);
                            }
                            break;
                        }
                    }
                }
                return rens;
            }
            // Under a ground plane, the ground kits of every room on the same layer.
            var m_g = FindMngByParents<NewGroundPlaneMng>();
            if (m_g != null)
            {
                var m_ly1 = m_g.FindMngByParents<NewHouseOneLayerMng>();
                if (m_ly1 == null)
                {
                    return rens;
                }
                var m_rooms = m_ly1.GetRooms();
                if (m_rooms == null)
                {
                    return rens;
                }
                for (int i = 0; i < m_rooms.Count; i++)
                {
                    var room = m_rooms[i];
                    if (room == null)
                    {
                        continue;
                    }
                    var m_g2 = room.GetGroundPlaneMng();
                    if (m_g2 == null)
                    {
                        continue;
                    }
                    var kit = m_g2.GetKit();
                    if (kit == null)
                    {
                        continue;
                    }
                    rens.Add(kit);
                }
                return rens;
            }
            // Under a ceiling plane, the ceiling kits of every room on the same layer.
            var m_c2 = FindMngByParents<NewCeilingPlaneMng>();
            if (m_c2 != null)
            {
                var m_ly1 = m_c2.FindMngByParents<NewHouseOneLayerMng>();
                if (m_ly1 == null)
                {
                    return rens;
                }
                var m_rooms = m_ly1.GetRooms();
                if (m_rooms == null)
                {
                    return rens;
                }
                for (int i = 0; i < m_rooms.Count; i++)
                {
                    var room = m_rooms[i];
                    if (room == null)
                    {
                        continue;
                    }
                    var m_g2 = room.GetCeilingPlaneMng();
                    if (m_g2 == null)
                    {
                        continue;
                    }
                    var kit = m_g2.GetKit();
                    if (kit == null)
                    {
                        continue;
                    }
                    rens.Add(kit);
                }
                return rens;
            }
            // Under a door or window that also has a NewDWPlaneUpDownMng ancestor, a door collects
            // the down-plane kits of every door on every wall of its layer. Otherwise the item's
            // own down, left and right kits are used.
            var m_dw = FindMngByParents<NewDoorWindowMng>();
            if(m_dw != null)
            {
                var m_dw2 = FindMngByParents<NewDWPlaneUpDownMng>();
                if (m_dw2 != null)
                {
                    if (m_dw.CheckIsDoor())
                    {
                        var m_ly1 = FindMngByParents<NewHouseOneLayerMng>();
                        if (m_ly1 == null)
                        {
                            return rens;
                        }
                        var walls = m_ly1.GetWalls();
                        for (int i = 0; i < walls.Count; i++)
                        {
                            var wall = walls[i];
                            if(wall == null)
                            {
                                continue;
                            }
                            var dws = wall.GetDWMngs();
                            for (int j = 0; j < dws.Count; j++)
                            {
                                var dw = dws[j];
                                if(dw ==null)
                                {
                                    continue;
                                }
                                if(dw.CheckIsDoor()==false)
                                {
                                    continue;
                                }
                                var down = dw.GetDownMng();
                                if (down == null)
                                {
                                    continue;
                                }
                                var kit = down.GetKit();
                                if (kit== null)
                                {
                                    continue;
                                }
                                rens.Add(kit);
                            }
                        }
                        return rens;
                    }
                }
                var m_down = m_dw.GetDownMng();
                var m_left = m_dw.GetLeftMng();
                var m_right = m_dw.GetRightMng();
                if (m_down != null)
                {
                    var m_down2 = m_down.GetKit();
                    if (m_down2 != null)
                    {
                        rens.Add(m_down2);
                    }
                }
                if (m_left != null)
                {
                    var m_left2= m_left.GetKit();
                    if (m_left2 != null)
                    {
                        rens.Add(m_left2);
                    }
                }
                if (m_right != null)
                {
                    var m_right2 = m_right.GetKit();
                    if (m_right2 != null)
                    {
                        rens.Add(m_right2);
                    }
                }
                // The two door or window types that have an up manager add its kit as well.
                if (m_dw is NewDoorWindowDefualtMng)
                {
                    var d2 = m_dw as NewDoorWindowDefualtMng;
                    if (d2 != null)
                    {
                        var u_m = d2.GetUpMng();
                        if (u_m != null)
                        {
                            var u_m2 = u_m.GetKit();
                            if (u_m2 != null)
                            {
                                rens.Add(u_m2);
                            }
                        }
                    }
                }
                else if (m_dw is NewDoorWindowGongXingMng)
                {
                    var d2 = m_dw as NewDoorWindowGongXingMng;
                    if (d2 != null)
                    {
                        var u_m = d2.GetUpMng();
                        if (u_m != null)
                        {
                            var u_m2 = u_m.GetKit();
                            if (u_m2 != null)
                            {
                                rens.Add(u_m2);
                            }
                        }
                    }
                }
                return rens;
            }

            // Under a NewWindowPCMng, only the left and right kits are added.
            var m_window_pc = FindMngByParents<NewWindowPCMng>();
            if (m_window_pc != null)
            {
                var m_up = m_window_pc.GetUpMng();
                var m_down = m_window_pc.GetDownMng();
                var m_left = m_window_pc.GetLeftMng();
                var m_right = m_window_pc.GetRightMng();
                if (m_left != null)
                {
                    var m_left2 = m_left.GetKit();
                    if (m_left2 != null)
                    {
                        rens.Add(m_left2);
                    }
                }
                if (m_right != null)
                {
                    var m_right2 = m_right.GetKit();
                    if (m_right2 != null)
                    {
                        rens.Add(m_right2);
                    }
                }
                return rens;
            }
        }
        else
        {
            // A kit owned by another kit gets the owner's sub-kits, including itself.
            if (belong.subs_kits != null)
            {
                rens.AddRange(belong.subs_kits);
            }
        }
        return rens;
    }
    #endregion
    #region 判断
    /// <summary>
    /// True as soon as one cut area or closed area names the target as its owning area.
    /// </summary>
    public bool CheckHaveChildArea(NewCustomPlaneMesh target)
    {
        if (target == null)
        {
            return false;
        }
        //切分区域找
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                var area = zdys_cut[i];
                if (area == null)
                {
                    continue;
                }
                if (area == target)
                {
                    continue;
                }
                var parent = area.GetBelongArea();
                if (parent != target)
                {
                    continue;
                }
                return true;
            }
        }
        //闭合区域里找
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                var area = zdys_close[i];
                if (area == null)
                {
                    continue;
                }
                if (area == target)
                {
                    continue;
                }
                var parent = area.GetBelongArea();
                if (parent != target)
                {
                    continue;
                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Both clear checks forward to the CPlane and return false when there is no data.
    /// </summary>
    public bool CheckIsClear()
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.CheckIsClear();
    }
    public bool CheckIsClearChild()
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.CheckIsClearChild();
    }

    /// <summary>
    /// Tests every outline edge, including the closing edge from the last point back to the first
    /// through the modulo. A four-point outline checks edges 0-1, 1-2, 2-3 and 3-0 with a 0.1
    /// tolerance.
    /// </summary>
    public bool CheckIsAtRootOut(Vector2 v)
    {
        if (template_outs2 == null)
        {
            return false;
        }
        for (int i = 0; i < template_outs2.Count; i++)
        {
            Vector2 start_pos = template_outs2[i];
            Vector2 end_pos = template_outs2[(i + 1) % template_outs2.Count];
            if (GeometryHelper.CheckAtSegment(start_pos, end_pos, v, 0.1f)==true)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The same edge walk with CheckAtSegment's default tolerance. It also reports the matching
    /// edge's endpoints, leaving v1 and v2 untouched when no edge matches.
    /// </summary>
    public bool CheckIsAtRootOut(Vector2 v, ref Vector2 v1, ref Vector2 v2)
    {
        if (template_outs2 == null)
        {
            return false;
        }
        for (int i = 0; i < template_outs2.Count; i++)
        {
            Vector2 start_pos = template_outs2[i];
            Vector2 end_pos = template_outs2[(i + 1) % template_outs2.Count];
            if (GeometryHelper.CheckAtSegment(start_pos, end_pos, v))
            {
                v1 = start_pos;
                v2 = end_pos;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Compares by reference with each cut line's template LineOpen. UpdataCustom uses it to tell
    /// this kit's own lines from new ones.
    /// </summary>
    public bool CheckContain(LineOpen l)
    {
        //切分线判断
        if (lines == null)
        {
            return false;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i] == null)
            {
                continue;
            }
            var temp = lines[i].GetTemplateLineOpen();
            if (temp == null)
            {
                continue;
            }
            if (temp == l)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True when an ancestor of the manager this kit belongs to is itself a kit.
    /// </summary>
    public bool CheckHaveBelongKit()
    {
        var m_p = GetBelong<NewMngBase>();
        if (m_p == null)
        {
            return false;
        }
        var kit = m_p.FindMngByParents<NewPlaneMeshKit>();
        if (kit == null)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// A null outline counts as not rectangular. Otherwise Check.CheckIsRect is asked with 4.
    /// </summary>
    public bool CheckIsRect()//是否是矩形
    {
        var v2s = GetTemplateOuts2();
        if (v2s == null)
        {
            return false;
        }
        return Mng.Plane.Check.CheckIsRect(v2s, 4);
    }
    #endregion
    #region 变换
    /// <summary>
    /// 3维2维
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public virtual Vector2 Vector3ToVector2(Vector3 target)
    {
        // The base returns the zero vector. Subclasses supply the real projection, and the list
        // overloads below call it once per point.
        return default;
    }
    /// <summary>
    /// A null input gives an empty list, never null.
    /// </summary>
    public List<Vector2> Vector3ToVector2(List<Vector3> target)
    {
        var rens = new List<Vector2>();
        if (target == null)
        {
            return rens;
        }
        for (int i = 0; i < target.Count; i++)
        {
            rens.Add(Vector3ToVector2(target[i]));
        }
        return rens;
    }
    public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
    {
        var rens = new List<List<Vector2>>();
        if (target == null)
        {
            return rens;
        }
        for (int i = 0; i < target.Count; i++)
        {
            rens.Add(Vector3ToVector2(target[i]));
        }
        return rens;
    }
    /// <summary>
    /// 2维3维
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public virtual Vector3 Vector2ToVector3(Vector2 target)
    {
        // The base returns the zero vector. Subclasses supply the real lift into 3D.
        return default;
    }
    public List<Vector3> Vector2ToVector3(List<Vector2> target)
    {
        var rens = new List<Vector3>();
        if (target == null)
        {
            return rens;
        }
        for (int i = 0; i < target.Count; i++)
        {
            rens.Add(Vector2ToVector3(target[i]));
        }
        return rens;
    }
    public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target)
    {
        var rens = new List<List<Vector3>>();
        if (target == null)
        {
            return rens;
        }
        for (int i = 0; i < target.Count; i++)
        {
            rens.Add(Vector2ToVector3(target[i]));
        }
        return rens;
    }
    /// <summary>
    /// 清理
    /// </summary>
    /// <returns></returns>
    public bool Clear()
    {
        // Clears through the CPlane and returns false only when there is no data. Meshes are not
        // rebuilt here.
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        data.Clear();
        return true;
    }
    /// <summary>
    /// 删除gy
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool Delete(CPlaneCustomPX target)
    {
        // Each Delete overload forwards to CPlane.Delete and returns false when there is no data.
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.Delete(target);
    }
    /// <summary>
    /// 删除区域
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool Delete(CPlaneCustomCutArea target)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.Delete(target);
    }
    /// <summary>
    /// 删除闭合区域
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool Delete(CPlaneCustomCloseLineArea target)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.Delete(target);
    }
    #region 操作
    /// <summary>
    /// 周x轴翻转
    /// </summary>
    public void MirrorX()
    {
        // Mirrors about the outline's x midpoint, rounded to an int. With x 0..2999, (0+2999)/2 =
        // 1499.5, which Mathf.RoundToInt gives as 1500.
        if (template_outs2 == null)
        {
            return;
        }
        var minx = GeometryHelper.GetMinX(template_outs2);
        var maxx = GeometryHelper.GetMaxX(template_outs2);
        int coffset = Mathf.RoundToInt((minx + maxx) * 0.5f);
        MirrorX(coffset);
    }
    /// <summary>
    /// 周y轴翻转
    /// </summary>
    public void MirrorY()
    {
        // Mirrors about the outline's y midpoint, rounded the same way.
        if (template_outs2 == null)
        {
            return;
        }
        var miny = GeometryHelper.GetMinY(template_outs2);
        var maxy = GeometryHelper.GetMaxY(template_outs2);
        int coffset = Mathf.RoundToInt((miny + maxy) * 0.5f);
        MirrorY(coffset);
    }
    /// <summary>
    /// 旋转
    /// </summary>
    public void Rotate(bool keep_out_size)
    {
        // Rotates 90 degrees about the old bounds center. With keep_out_size, the data is then
        // mapped back into the old box. With x 0..4000 and y 0..2000, center (2000,1000), sx 2000
        // and sy 1000, the rotated box x 1000..3000, y -1000..3000 is stretched back to 0..4000 by
        // 0..2000.
        var minx_old = template_minx;
        var maxx_old = template_maxx;
        var miny_old = template_miny;
        var maxy_old = template_maxy;
        var cx_old = (minx_old + maxx_old) * 0.5f;
        var cy_old = (miny_old + maxy_old) * 0.5f;
        Vector2 c = new Vector2(cx_old, cy_old);
        // The cached bounds are read before this call, because rotating data does not update them
        // until the next Init.
        Rotate(c, 90);
        if (keep_out_size)
        {
            var sx = (maxx_old - minx_old) * 0.5f;
            var sy = (maxy_old - miny_old) * 0.5f;
            DoTransformData(cx_old - sy, cx_old + sy, cy_old - sx, cy_old + sx, minx_old, maxx_old, miny_old, maxy_old);
        }
    }
    /// <summary>
    /// 旋转
    /// </summary>
    public void Rotate()
    {
        // Rotates 90 degrees about the bounds center without fitting the result back into the old
        // box.
        var minx_old = template_minx;
        var maxx_old = template_maxx;
        var miny_old = template_miny;
        var maxy_old = template_maxy;
        var cx_old = (minx_old + maxx_old) * 0.5f;
        var cy_old = (miny_old + maxy_old) * 0.5f;
        Vector2 c = new Vector2(cx_old, cy_old);
        Rotate(c, 90);
    }
    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="angle"></param>
    public void Rotate(Vector2 c, int angle)
    {
        // Rotates cut lines, then the UVs and mesh models of the root and the areas. Closed areas
        // also have their geometry rotated, followed by pxs, sub-kits, the grid data and the
        // chamfer cuts. No mesh is rebuilt here.
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null)
                {
                    continue;
                }
                lines[i].Rotate(c, angle);
            }
        }
        if (root != null)
        {
            root.RotateUV(c, angle);
            root.RotateMeshModel();
        }
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                var area = zdys_cut[i];
                if (area == null)
                {
                    continue;
                }
                area.RotateUV(c, angle);
                area.RotateMeshModel();
            }
        }
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                var area = zdys_close[i];
                if (area == null)
                {
                    continue;
                }
                area.RotateUV(c, angle);
                area.Rotate(c, angle);
                area.RotateMeshModel();
            }
        }
        if (pxs != null)
        {
            for (int i = 0; i < pxs.Count; i++)
            {
                if (pxs[i] == null)
                {
                    continue;
                }
                pxs[i].Rotate(c, angle);
            }
        }
        if (subs_kits != null)
        {
            for (int i = 0; i < subs_kits.Count; i++)
            {
                var sub = subs_kits[i];
                if (sub == null)
                {
                    continue;
                }
                var data = sub.GetDataRef<CPlaneSub>();
                if (data == null)
                {
                    continue;
                }
                //kit的改变 需要重新刷新属性
                if (this is NewPlaneMeshKitStraight)
                {
                    sub.Rotate();
                }
                else
                {
                    sub.Rotate(c, angle);
                }
                data.RotateBelongRect(c, angle);
            }
        }
        // The jgg data and each chamfer cut stored on the CPlane follow the rotation.
        var data_plane = GetDataRef<CPlane>();
        if (data_plane != null)
        {
            if (data_plane.jgg != null)
            {
                data_plane.jgg.Rotate();
            }
            if (data_plane.chams_cut != null)
            {
                for (int i = 0; i < data_plane.chams_cut.Count; i++)
                {
                    var c_temp = data_plane.chams_cut[i];
                    if (c_temp == null)
                    {
                        continue;
                    }
                    c_temp.Rotate(c, angle);
                }
            }
        }
        // When this kit is itself a sub-plane, its own data rectangle is rotated as well.
        var data_sub = data_plane as CPlaneSub;
        if (data_sub != null)
        {
            data_sub.RotateDataRect(c, angle);
        }
    }
    /// <summary>
    /// 周x轴翻转
    /// </summary>
    /// <param name="center"></param>
    public void MirrorX(int center)
    {

        // Mirrors every part in the same order as Rotate, about the vertical line x = center. For
        // a straight parent, sub-kits mirror about their own centers.
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null)
                {
                    continue;
                }
                lines[i].MirrorX(center);
            }
        }
        if (root != null)
        {
            root.MirrorXUV(center);
            root.MirrorXMeshModel();
        }
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                var area = zdys_cut[i];
                if (area == null)
                {
                    continue;
                }
                area.MirrorXUV(center);
                area.MirrorXMeshModel();
            }
        }
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                var area = zdys_close[i];
                if (area == null)
                {
                    continue;
                }
                area.MirrorXUV(center);
                area.MirrorX(center);
                area.MirrorXMeshModel();
            }
        }
        if (pxs != null)
        {
            for (int i = 0; i < pxs.Count; i++)
            {
                if (pxs[i] == null)
                {
                    continue;
                }
                pxs[i].MirrorX(center);
            }
        }
        if (subs_kits != null)
        {
            for (int i = 0; i < subs_kits.Count; i++)
            {
                var sub = subs_kits[i];
                if (sub == null)
                {
                    continue;
                }
                var data = sub.GetDataRef<CPlaneSub>();
                if (data == null)
                {
                    continue;
                }
                //kit的改变 需要重新刷新属性
                if (this is NewPlaneMeshKitStraight)
                {
                    sub.MirrorX();
                }
                else
                {
                    sub.MirrorX(center);
                }
                // The sub-plane's belong rectangle in the parent data is mirrored with the same
                // center.
                data.MirrorXBelongRect(center);
            }
        }
        var data_plane = GetDataRef<CPlane>();
        if (data_plane != null)
        {
            if (data_plane.jgg != null)
            {
                data_plane.jgg.MirrorX();
            }
            if (data_plane.chams_cut != null)
            {
                for (int i = 0; i < data_plane.chams_cut.Count; i++)
                {
                    var c_temp = data_plane.chams_cut[i];
                    if (c_temp == null)
                    {
                        continue;
                    }
                    c_temp.MirrorX(center);
                }
            }
        }
        // When this kit is a sub-plane, its data rectangle is mirrored too.
        var data_sub = data_plane as CPlaneSub;
        if (data_sub != null)
        {
            data_sub.MirrorXDataRect(center);
        }
    }
    /// <summary>
    /// 周y轴翻转
    /// </summary>
    /// <param name="center"></param>
    public void MirrorY(int center)
    {
        // Mirrors every part in the same order as Rotate, about the horizontal line y = center.
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null)
                {
                    continue;
                }
                lines[i].MirrorY(center);
            }
        }
        if (root != null)
        {
            root.MirrorYUV(center);
            root.MirrorYMeshModel();
        }
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                var area = zdys_cut[i];
                if (area == null)
                {
                    continue;
                }
                area.MirrorYUV(center);
                area.MirrorYMeshModel();
            }
        }
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                var area = zdys_close[i];
                if (area == null)
                {
                    continue;
                }
                area.MirrorYUV(center);
                area.MirrorY(center);
                area.MirrorYMeshModel();
            }
        }
        if (pxs != null)
        {
            for (int i = 0; i < pxs.Count; i++)
            {
                if (pxs[i] == null)
                {
                    continue;
                }
                pxs[i].MirrorY(center);
            }
        }
        if (subs_kits != null)
        {
            for (int i = 0; i < subs_kits.Count; i++)
            {
                var sub = subs_kits[i];
                if (sub == null)
                {
                    continue;
                }
                var data = sub.GetDataRef<CPlaneSub>();
                if (data == null)
                {
                    continue;
                }
                //kit的改变 需要重新刷新属性
                if (this is NewPlaneMeshKitStraight)
                {
                    sub.MirrorY();
                }
                else
                {
                    sub.MirrorY(center);
                }
                // The sub-plane's belong rectangle in the parent data is mirrored with the same
                // center.
                data.MirrorYBelongRect(center);
            }
        }
        var data_plane = GetDataRef<CPlane>();
        if (data_plane != null)
        {
            if (data_plane.jgg != null)
            {
                data_plane.jgg.MirrorY();
            }
            if (data_plane.chams_cut != null)
            {
                for (int i = 0; i < data_plane.chams_cut.Count; i++)
                {
                    var c_temp = data_plane.chams_cut[i];
                    if (c_temp == null)
                    {
                        continue;
                    }
                    c_temp.MirrorY(center);
                }
            }
        }
        var data_sub = data_plane as CPlaneSub;
        if (data_sub != null)
        {
            data_sub.MirrorYDataRect(center);
        }
    }
    #endregion

    /// <summary>
    /// 删除废线
    /// </summary>
    public void DeleteNotUseCutLine()
    {
        // Forwards to the CPlane, which drops cut lines no longer used. No rebuild happens here.
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        data.DeleteNotUseCutLine();
    }
    /// <summary>
    /// 检查整理空区域 
    /// </summary>
    public void CheckRemoveRedundantArea()
    {
        //刷新
        var data = GetDataRef<CPlane>();
        // Without a CPlane the cleanup is skipped.
        if (data == null)
        {
            return;
        }
        data.CheckRemoveRedundantArea();
    }
    /// <summary>
    /// 删除一条切分线
    /// </summary>
    /// <param name="id"></param>
    protected void RemoveDataCustomLineByID(int id)
    {
        // Forwards the line id to the CPlane's removal of that id. UnionLine calls this before it
        // deletes the merged line data.
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        data.RemoveCutAreaLineByID(id);
    }
    /// <summary>
    /// 删除一个多边形内包含的区域
    /// </summary>
    /// <param name="pol"></param>
    public void DeleteAreaByPolygon(List<Vector2> pol)
    {
        // Deletes each cut area and closed area whose overlap with pol exceeds 10. A 5 by 3
        // overlap (15) is deleted, and a 2 by 4 overlap (8) is kept. Polygons under 3 points are
        // ignored.
        if (pol == null || pol.Count < 3)
        {
            return;
        }
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                if (zdys_cut[i] == null)
                {
                    continue;
                }
                var m_other = zdys_cut[i].GetTemplateOuts2();
                if (m_other == null)
                {
                    continue;
                }
                if (m_other.Count < 3)
                {
                    continue;
                }
                var m_intersect = ClipperHelper.Intersection(pol, m_other);
                var m_area = GeometryHelper.GetArea(m_intersect);//当相交数大于10平方mm 算有相交
                if (m_area > 10)
                {
                    zdys_cut[i].Delete();
                }
            }
        }
        // Cut lines left unused by the deleted cut areas are dropped before the closed areas are
        // checked.
        DeleteNotUseCutLine();
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                if (zdys_close[i] == null)
                {
                    continue;
                }
                var m_other = zdys_close[i].GetTemplateOuts2();
                if (m_other == null)
                {
                    continue;
                }
                if (m_other.Count < 3)
                {
                    continue;
                }
                var m_intersect = ClipperHelper.Intersection(pol, m_other);
                var m_area = GeometryHelper.GetArea(m_intersect);//当相交数大于10平方mm 算有相交
                if (m_area > 10)
                    zdys_close[i].Delete();
            }
        }
    }
    /// <summary>
    /// 在当前平面下复制
    /// </summary>
    /// <param name="target"></param>
    /// <param name="dpos"></param>
    /// <returns></returns>
    public CPlaneCustomCloseLineArea Copy(CPlaneCustomCloseLineArea target, Vector2 dpos)
    {
        // Both Copy overloads forward to the CPlane with the shift dpos, and return null when
        // there is no data.
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return null;
        }
        return data.Copy(target, dpos);
    }
    /// <summary>
    /// 在当前平面下复制
    /// </summary>
    /// <param name="target"></param>
    /// <param name="dpos"></param>
    /// <returns></returns>
    public CPlaneCustomPX Copy(CPlaneCustomPX target, Vector2 dpos)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return null;
        }
        return data.Copy(target, dpos);
    }

    /// <summary>
    /// 添加闭合线
    /// </summary>
    /// <param name="l"></param>
    public void AddCustomAreaCloseLine(LineClose l)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        // Adds the closed line to the CPlane with a second argument of 0.
        data.AddCustomAreaCloseLine(l, 0);
    }
    public void AddPXCloseLine(LineClose l)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        data.AddPXCloseLine(l);
    }
    public void AddPXOpenLines(List<List<LineOpen>> ls)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        data.AddPXOpenLines(ls);
    }
    /// <summary>
    /// kit加上一条线
    /// </summary>
    /// <param name="kit"></param>
    /// <param name="ls"></param>
    /// <param name="sh"></param>
    /// <param name="sv"></param>
    public static void AddLines(NewPlaneMeshKit kit, List<LineOpen> ls, int sh = 0, int sv = 0)
    {
        // Adds lines in two splits. First the new lines are cut where they meet the outline edges.
        // Then those pieces and the existing cut lines are split at their crossings, and
        // UpdataCustom rebuilds the areas from the result.
        if (ls == null)
        {
            return;
        }
        //1. 截取得到切分线
        if (kit == null || kit.template_outs2 == null)
        {
            return;
        }
        var lsw = ls;

        if (lsw != null && lsw.Count > 0)
        {
            // The outline is turned into open segments so that new lines can be split where they
            // meet the border.
            var lines3 = Tool.Line.ToLineOpens(kit.template_outs2);
            var dic = new Dictionary<LineOpen, List<Vector2>>();
            Tool.Line.GetSpirtPointsMaps(lsw, lines3, false, false, ref dic);
            // Builds the split new lines from the crossing points collected above.
            var news = Tool.Line.SpirtLines(dic);
            // The existing cut lines. Without a line list, nothing is added.
            var news2 = kit.FindAllLines<LineOpen>();
            if (news2 == null)
            {
                return;
            }
            var dic2 = new Dictionary<LineOpen, List<Vector2>>();
            // New pieces and existing lines are split against each other, and the split points are
            // handed to UpdataCustom.
            Tool.Line.GetSpirtPointsMaps(news, news2, false, false, ref dic2);
            UpdataCustom(kit, dic2);
        }
    }
    /// <summary>
    /// 使用父区域偏移
    /// </summary>
    /// <param name="kit"></param>
    public static void RootOffset(NewPlaneMeshKit kit)
    {
        // Treats the outline edges as cut lines. They are split against the existing cut lines and
        // the areas are rebuilt.
        if (kit == null || kit.template_outs2 == null)
        {
            return;
        }
        var lines = Tool.Line.ToLineOpens(kit.template_outs2);
        var news2 = kit.FindAllLines<LineOpen>();
        if (news2 == null)
        {
            return;
        }
        var dic2 = new Dictionary<LineOpen, List<Vector2>>();
        Tool.Line.GetSpirtPointsMaps(lines, news2, false, false, ref dic2);
        UpdataCustom(kit, dic2);
    }
    /// <summary>
    /// 使用父区域偏移
    /// </summary>
    /// <param name="kit"></param>
    /// <param name="offset"></param>
    public static List<DBase> RootOffset(NewPlaneMeshKit kit, int offset)
    {
        // Runs RootOffset and gives the offset to every cut area that did not exist before. If
        // customs held {A,B} before and {A,C,D} after, C and D get the offset and are returned.
        if (kit == null || kit.template_outs2 == null)
        {
            return null;
        }
        var data_plane = kit.GetDataRef<CPlane>();
        if (data_plane == null)
        {
            return null;
        }
        var rens = new List<DBase>();
        var temps = new List<CPlaneCustomCutArea>();
        // Snapshot of the current areas. UpdataCustom can reuse some of them, and only the others
        // count as new.
        temps.AddRange(data_plane.customs);
        RootOffset(kit);
        for (int i = 0; i < data_plane.customs.Count; i++)
        {
            var c = data_plane.customs[i];
            if (c == null)
            {
                continue;
            }
            if (temps.Contains(c))
            {
                continue;
            }
            c.SetOffset(offset);
            rens.Add(c);
        }
        return rens;
    }
    /// <summary>
    /// 移动自定义点
    /// </summary>
    /// <param name="kit"></param>
    /// <param name="point"></param>
    /// <param name="ids"></param>
    /// <param name="v_mm"></param>
    /// <returns></returns>
    public static bool MoveZDYPoint(NewPlaneMeshKit kit, Vector2 point, List<int> ids, Vector2 v_mm)
    {
        //1 检查非法值
        if (kit == null || ids == null || ids.Count == 0)
        {
            // A kit, a non-empty id list and a change of position are all required. Otherwise
            // false is returned with nothing changed.
            return false;
        }

        //2.获取点包含的所有线
        var v = v_mm;
        // Moving a point onto itself is a no-op that returns false.
        if (GeometryHelper.CheckEqual(point, v))
        {//相等直接跳过
            return false;
        }
        // lines1 are the lines attached to the moved point, and lines2 are all the others. Both
        // must be non-null.
        var lines1 = kit.FindLinesByIDs<LineOpen>(ids);
        var lines2 = kit.FindOtherLinesByIDs<LineOpen>(ids);
        if (lines1 == null)
        {
            return false;
        }
        if (lines2 == null)
        {
            return false;
        }

        //3. 对这些线修改start或end
        for (int i = 0; i < lines1.Count; i++)
        {
            LineOpen item = lines1[i];
            if (item == null)
            {
                continue;
            }
            // The endpoint nearer to point is moved. For a line from (0,0) to (1000,0) with point
            // (1000,0), length_s is 1000 and length_e is 0, so the end moves. A tie moves the end.
            var length_s = Vector2.Distance(item.start, point);
            var length_e = Vector2.Distance(item.end, point);
            var cutline = kit.FindCCutLineByLineBase(item);
            if (length_s < length_e)
            {
                item.SetStart(v);
                if (cutline != null && cutline.line != null)
                {
                    // The CPlaneCustomCutLine data is updated with the same value, so the template
                    // line and the saved line agree.
                    cutline.line.start = new DPoint2(v);
                }
            }
            else
            {
                item.SetEnd(v);
                if (cutline != null && cutline.line != null)
                {
                    cutline.line.end = new DPoint2(v);
                }
            }
        }
        //4.执行刷新
        var dic = new Dictionary<LineOpen, List<Vector2>>();
        // The moved lines are split against the rest, and the areas are rebuilt from that.
        Tool.Line.GetSpirtPointsMaps(lines1, lines2, false, false, ref dic);
        UpdataCustom(kit, dic);
        return true;
    }
    /// <summary>
    /// 特殊拉伸的逻辑
    /// </summary>
    /// <param name="kit"></param>
    /// <param name="lines"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <param name="dpos"></param>
    /// <returns></returns>
    public static bool StretchArea(NewPlaneMeshKit kit, List<NewCustomLineMng> lines, float min, float max, Vector2 dpos, int pos, bool b_close)
    {
        // Stretches lines toward one side. pos 0 is max y, 1 is min y, 2 is min x and 3 is max x.
        // Open lines also move the chamfers and the other lines' endpoints that touched them, then
        // the areas are rebuilt. Closed lines are only stretched.
        if (lines == null || kit == null)
        {
            return false;
        }

        if (b_close == false)
        {
            // Point keys are rounded "x_y" strings. cache maps an old key to the point the line
            // holds after its stretch, cache2 maps a key to its int coordinates, and cache3 maps
            // an old key to the new key.
            var cache = new Dictionary<string, Vector2>();
            var cache2 = new Dictionary<string, List<int>>();
            var cache3 = new Dictionary<string, string>();
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null)
                {
                    continue;
                }
                var line_cut = lines[i] as NewCustomCutLineMng;
                if (line_cut == null)
                {
                    continue;
                }
                var line_open = line_cut.GetTemplateLineOpen();
                if (line_open == null)
                {
                    continue;
                }
                var s0 = line_open.start;
                var e0 = line_open.end;
                // Rounding makes near-equal endpoints share a key, so (1000.4, 499.6) and (999.6,
                // 500.3) both give 1000_500.
                int s_x = Mathf.RoundToInt(s0.x);
                int s_y = Mathf.RoundToInt(s0.y);
                int e_x = Mathf.RoundToInt(e0.x);
                int e_y = Mathf.RoundToInt(e0.y);
                var key_start = s_x.ToString() + "_" + s_y.ToString();
                var key_end = e_x.ToString() + "_" + e_y.ToString();
                if (cache2.ContainsKey(key_start) == false)
                {
                    cache2.Add(key_start, new List<int>() { s_x, s_y });
                }
                if (cache2.ContainsKey(key_end) == false)
                {
                    cache2.Add(key_end, new List<int>() { e_x, e_y });
                }
                // Any other pos value stretches nothing, but the lookups and the rebuild still
                // run.
                if (pos == 0)
                {
                    lines[i].StretchMaxY(min, max, dpos.y);
                }
                else if (pos == 1)
                {
                    lines[i].StretchMinY(min, max, dpos.y);
                }
                else if (pos == 2)
                {
                    lines[i].StretchMinX(min, max, dpos.x);
                }
                else if (pos == 3)
                {
                    lines[i].StretchMaxX(min, max, dpos.x);
                }
                // Added after the stretch, so the value is the line's current point under the old
                // key. When several lines share a key, the first one added wins.
                if (cache.ContainsKey(key_start) == false)
                {
                    cache.Add(key_start, line_open.start);
                }
                if (cache.ContainsKey(key_end) == false)
                {
                    cache.Add(key_end, line_open.end);
                }
                var old_key_start = key_start;
                var old_key_end = key_end;
                // Endpoints are read again after the stretch to form the new keys.
                s0 = line_open.start;
                e0 = line_open.end;
                s_x = Mathf.RoundToInt(s0.x);
                s_y = Mathf.RoundToInt(s0.y);
                e_x = Mathf.RoundToInt(e0.x);
                e_y = Mathf.RoundToInt(e0.y);
                key_start = s_x.ToString() + "_" + s_y.ToString();
                key_end = e_x.ToString() + "_" + e_y.ToString();
                if (cache2.ContainsKey(key_start) == false)
                {
                    cache2.Add(key_start, new List<int>() { s_x, s_y });
                }
                if (cache2.ContainsKey(key_end) == false)
                {
                    cache2.Add(key_end, new List<int>() { e_x, e_y });
                }
                // One old-to-new key pair per distinct old point. Unmoved points map to
                // themselves.
                if (cache3.ContainsKey(old_key_start) == false)
                {
                    cache3.Add(old_key_start, key_start);
                }
                if (cache3.ContainsKey(old_key_end) == false)
                {
                    cache3.Add(old_key_end, key_end);
                }
            }
            foreach (var item in cache3)
            {
                var kk1 = item.Key;
                var kk2 = item.Value;
                if (cache2.ContainsKey(kk1) == false || cache2.ContainsKey(kk2) == false)
                {
                    continue;
                }
                if (cache2[kk1] == null || cache2[kk1].Count != 2)
                {
                    continue;
                }
                if (cache2[kk2] == null || cache2[kk2].Count != 2)
                {
                    continue;
                }
                // Each chamfer at an old rounded point is moved to the new rounded point,
                // including pairs where both points are the same.
                kit.IUpdatePointCham(cache2[kk1][0], cache2[kk1][1], cache2[kk2][0], cache2[kk2][1]);
            }


            // Distinct cut line ids of the stretched lines, skipping -1.
            var and = new List<int>();
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i] as NewCustomCutLineMng;
                if (line == null)
                {
                    continue;
                }
                if (line.GetTemplateLineOpen() == null)
                {
                    continue;
                }
                if (lines[i] == null)
                {
                    continue;
                }
                var id = line.GetCutLineID();
                if (id == -1)
                {
                    continue;
                }
                if (and.Contains(id))
                {
                    continue;
                }
                and.Add(id);
            }
            var lines1 = kit.FindLinesByIDs<LineOpen>(and);
            var lines2 = kit.FindOtherLinesByIDs<LineOpen>(and);
            if (lines1 == null)
            {
                return false;
            }
            if (lines2 == null)
            {
                return false;
            }
            // Other lines whose rounded endpoint matched a stretched line's old endpoint are moved
            // to the point stored for it, in both their data and their template line.
            for (int i = 0; i < lines2.Count; i++)
            {
                LineOpen item = lines2[i];
                if (item == null)
                {
                    continue;
                }
                var cutline = kit.FindCCutLineByLineBase(item);
                if (cutline == null)
                {
                    continue;
                }
                //取值
                var key_s = Mathf.RoundToInt(item.start.x) + "_" + Mathf.RoundToInt(item.start.y);
                var key_e = Mathf.RoundToInt(item.end.x) + "_" + Mathf.RoundToInt(item.end.y);
                if (cache.ContainsKey(key_s))
                {
                    var start_pos = cache[key_s];
                    cutline.ChangeStart(start_pos);
                    item.SetStart(start_pos);
                }
                if (cache.ContainsKey(key_e))
                {
                    var end_pos = cache[key_e];
                    cutline.ChangeEnd(end_pos);
                    item.SetEnd(end_pos);
                }
            }
            // The point cache is cleared once the other lines have been moved.
            cache.Clear();
            //4.执行刷新
            var dic = new Dictionary<LineOpen, List<Vector2>>();
            // The stretched lines and the rest are split against each other, and UpdataCustom
            // rebuilds the areas.
            Tool.Line.GetSpirtPointsMaps(lines1, lines2, false, false, ref dic);
            UpdataCustom(kit, dic);
        }
        else
        {
            // Closed lines are stretched without any chamfer, endpoint or area rebuild.
            for (int i = 0; i < lines.Count; i++)
            {
                if (lines[i] == null)
                {
                    continue;
                }
                if (pos == 0)
                {
                    lines[i].StretchMaxY(min, max, dpos.y);
                }
                else if (pos == 1)
                {
                    lines[i].StretchMinY(min, max, dpos.y);
                }
                else if (pos == 2)
                {
                    lines[i].StretchMinX(min, max, dpos.x);
                }
                else if (pos == 3)
                {
                    lines[i].StretchMaxX(min, max, dpos.x);
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Rebuilds cut lines and cut areas from a map of lines to split points. Lines are split, then
    /// closed loops are found. Each loop is matched to an old area or gets a new one, and new areas
    /// inherit settings from the old area that covers most of them.
    /// </summary>
    private static void UpdataCustom(NewPlaneMeshKit kit, Dictionary<LineOpen, List<Vector2>> l_spirts)
    {
        if (kit == null)
        {
            return;
        }
        var data_plane = kit.GetDataRef<CPlane>();
        if (data_plane == null)
        {
            return;
        }
        #region 更新正确的切分线数据
        //新切分线
        var l_news = Tool.Line.SpirtLinesDic(l_spirts);//新切分线
        // l_rens maps each source line to its pieces, and l_all collects every piece once.
        var l_rens = new Dictionary<LineOpen, List<LineOpen>>();//返回值
        var l_all = new List<LineOpen>();
        //将被使用的线条记录下来
        foreach (var item in l_news)
        {
            var item_old = item.Key;
            var item_news = item.Value;
            // This kit's own lines go first, so where a new piece overlaps an existing one, the
            // existing pieces are kept and the overlapping part of the new line is dropped by
            // GetDifference.
            if (kit.CheckContain(item_old) == false)
            {
                continue;
            }
            var item_news2 = Tool.Line.GetDifference(l_all, item_news);//找到插集
            Tool.Line.CheckLagel(item_news2);
            l_all.AddRange(item_news2);
            l_rens.Add(item_old, item_news2);
        }
        //将未被使用的线条记录下来
        foreach (var item in l_news)
        {
            var item_old = item.Key;
            var item_news = item.Value;
            // Lines not yet in the kit are handled after all existing ones.
            if (kit.CheckContain(item_old))
            {
                continue;
            }
            var item_news2 = Tool.Line.GetDifference(l_all, item_news);//找到插集
            Tool.Line.CheckLagel(item_news2);
            l_all.AddRange(item_news2);
            l_rens.Add(item_old, item_news2);
        }

        //4.填入新的闭合线
        var l_closes = BLL.Close.GetCustomLastAreaList(l_all);//闭合区域
        //特殊映射的数据
        var cut_line_temp = new Dictionary<CPlaneCustomCutLine, List<LineOpen>>();//修改了ids的源切分线
        // A source line's data copies, one per piece, are recorded here. cut_line_line maps each
        // piece back to its copy.
        var cut_line_news = new Dictionary<CPlaneCustomCutLine, List<CPlaneCustomCutLine>>();//被修改的源切分线对应的新的更改切分线
        var cut_line_line = new Dictionary<LineOpen, CPlaneCustomCutLine>();//类映射
        foreach (var item in l_rens)
        {
            var item_first = item.Key;
            var item_list = item.Value;
            // A single piece means the line was not split, so its data is left as it is.
            if (item_list.Count == 1)
            {//数量是1 没有添加切分线
                continue;
            }
            var mc = kit.FindCCutLineByLineBase(item_first);
            if (mc == null)
            {//找不到源切分线 跳过
                continue;
            }
            cut_line_temp.Add(mc, item_list);
            var cut_temps = new List<CPlaneCustomCutLine>();
            //反向复制修改的切分线
            for (int i = 0; i < item_list.Count; i++)
            {
                var item_a = item_list[i];
                if (item_a == null)
                {
                    continue;
                }
                // Each piece gets a copy of the source's data with a fresh id, so other settings
                // carry over while the geometry comes from the piece.
                var new_cc = Tool.Copy.CopyData<CPlaneCustomCutLine>(mc);
                data_plane.ls.Add(new_cc);
                new_cc.cut_line_id = DAL.ID.CreateCutLineID(data_plane);
                new_cc.line.type = (int)item_a.type;
                new_cc.line.start = new DPoint2(item_a.start);
                new_cc.line.end = new DPoint2(item_a.end);
                new_cc.line.par_string = item_a.par_str;
                cut_temps.Add(new_cc);
                cut_line_line.Add(item_a, new_cc);
            }
            cut_line_news.Add(mc, cut_temps);

        }
        //自定义mng管理类里找到填充进去
        foreach (var item in cut_line_temp)
        {
            // Split sources are removed from the line list once their copies exist.
            if (data_plane.ls.Contains(item.Key))
            {
                data_plane.ls.Remove(item.Key);
            }
        }
        var customs2 = new List<CPlaneCustomCutArea>();
        //有切分线memg映射关系的
        foreach (var item in cut_line_news)
        {
            var item_first = item.Key;
            var item_list = item.Value;
            if (item_first != null && item.Value != null)
            {
                // In each area, the first reference to the split source id is replaced by all of
                // the piece ids. Area lines [3,5,7] with 5 split into 11 and 12 become
                // [3,7,11,12].
                var od = item_first.cut_line_id;
                var ids = new List<int>();
                for (int i = 0; i < item_list.Count; i++)
                {
                    if (item_list[i] == null)
                    {
                        continue;
                    }
                    if (ids.Contains(item_list[i].cut_line_id))
                    {
                        continue;
                    }
                    ids.Add(item_list[i].cut_line_id);
                }
                for (int i = 0; i < data_plane.customs.Count; i++)
                {
                    var area = data_plane.customs[i];
                    if (area == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < area.lines.Count; j++)
                    {
                        if (area.lines[j] == null)
                        {
                            continue;
                        }
                        if (area.lines[j].line_id != od)
                        {
                            continue;
                        }
                        if (customs2.Contains(area) == false)
                        {
                            customs2.Add(area);
                        }
                        area.lines.RemoveAt(j);
                        for (int k = 0; k < ids.Count; k++)
                        {
                            area.lines.Add(new CCustomLine(ids[k]));
                        }
                        break;
                    }
                }
            }
        }
        //没有memg映射关系的
        var l_lines_news = new Dictionary<LineOpen, CPlaneCustomCutLine>();
        // customs maps each area kept or created below to its loop polygon. The old areas are kept
        // in customs1 while the list is rebuilt from the loops.
        var customs = new Dictionary<CPlaneCustomCutArea, List<Vector2>>();
        var customs1 = new List<CPlaneCustomCutArea>();
        customs1.AddRange(data_plane.customs);
        data_plane.customs.Clear();
        //添加新的切分线
        var all_new_lines = kit.FindAllLines<LineOpen>();
        // Each loop edge is resolved to a piece copy, an existing line, or a newly created line.
        // New lines are cached in l_lines_news, so an edge shared by two loops gets one data line.
        for (int i = 0; i < l_closes.Count; i++)
        {
            if (l_closes[i] != null)
            {
                var ls = new List<CPlaneCustomCutLine>();
                for (int j = 0; j < l_closes[i].Count; j++)
                {
                    LineOpen item_l = l_closes[i][j];
                    if (item_l == null)
                    {
                        continue;
                    }
                    bool bAdd = true;
                    if (cut_line_line.ContainsKey(item_l))
                    {
                        bAdd = false;
                        ls.Add(cut_line_line[item_l]);
                        continue;
                    }
                    //做特殊查找
                    if (bAdd)
                    {
                        if (all_new_lines.Contains(item_l))
                        {//这是已经有的数据 查出来用的
                            bAdd = false;//这是已经有的数据 查出来用的
                            var o = kit.FindCCutLineByLineBase(item_l);
                            if (o != null)
                            {
                                ls.Add(o);
                            }
                        }
                    }
                    if (bAdd)
                    {
                        if (l_lines_news.ContainsKey(item_l))
                        {
                            ls.Add(l_lines_news[item_l]);
                        }
                        else
                        {
                            var cut_line = DAL.Create.CreateSCutLine(data_plane, (int)item_l.type,
                                 new DPoint2(item_l.start), new DPoint2(item_l.end), item_l.par_str);
                            if (cut_line != null)
                            {
                                data_plane.ls.Add(cut_line);
                            }
                            ls.Add(cut_line);
                            l_lines_news.Add(item_l, cut_line);
                        }
                    }
                }
                // A loop with no resolved edges makes no area.
                if (ls.Count == 0)
                {
                    continue;
                }
                CPlaneCustomCutArea xg_ccc = null;
                //与原区域对应关系
                var ids = new List<int>();
                for (int k = 0; k < ls.Count; k++)
                {
                    if (ls[k] != null)
                    {
                        ids.Add(ls[k].cut_line_id);
                    }
                }
                // The first old area whose line ids satisfy CheckContains against this loop's ids
                // is reused with its settings.
                for (int k = 0; k < customs1.Count; k++)
                {
                    var xg_ccc_j = customs1[k];
                    if (xg_ccc_j == null)
                    {
                        continue;
                    }
                    var ids2 = xg_ccc_j.FindLineIDs();
                    if (GeometryHelper.CheckContains(ids2, ids) == false)
                    {//没有映射
                        continue;
                    }
                    xg_ccc = xg_ccc_j;
                    data_plane.customs.Add(xg_ccc);
                    break;
                }
                // With no matching old area, a new area is made from this loop's line ids.
                if (xg_ccc == null)
                {//在原切分线里面找不到
                    xg_ccc = DAL.Create.CreateSCustomAre(ids);
                    if (xg_ccc != null)
                    {
                        data_plane.customs.Add(xg_ccc);
                    }
                }
                customs.Add(xg_ccc, GeometryHelper.ToPolygon(l_closes[i]));
            }
        }
        //最后处理 原切分区域数据
        for (int i = 0; i < data_plane.customs.Count; i++)
        {
            var xg = data_plane.customs[i];
            if (xg == null)
            {
                continue;
            }
            if (customs1.Contains(xg))
            {//原来就有的 跳过后面处理
                continue;
            }
            if (customs.ContainsKey(xg) == false)
            {
                continue;
            }
            var xg_miss = customs[xg];
            var xg_area = GeometryHelper.GetArea(xg_miss);
            //寻找一个归属关系
            CPlaneCustomCutArea old = null;
            for (int j = 0; j < kit.zdys_cut.Count; j++)
            {
                var ctemp = kit.zdys_cut[j];
                if (ctemp == null)
                {
                    continue;
                }
                //找表现数据
                var ccc = ctemp.GetDataRef<CPlaneCustomCutArea>();
                if (ccc == null)
                {
                    continue;
                }
                var poly = ctemp.GetTemplateOuts2();
                if (poly == null)
                {
                    continue;
                }
                // A candidate area that does not contain the new polygon is skipped.
                if (GeometryHelper.CheckInPolygon(poly, xg_miss) == false)
                {
                    continue;
                }
                //判断面积是不是占大部分
                var divsion = ClipperHelper.Intersection(poly, xg_miss);
                // The direct children of that area are subtracted from the overlap, so a child
                // area does not count toward its parent's share.
                divsion = ClipperHelper.Difference(kit.FindDirectAreaChildPolygon(ctemp), divsion);//除去子
                var area_div = GeometryHelper.GetArea(divsion);
                // A new polygon of 4,000,000 with 2,500,000 left after subtraction passes the half
                // test (2,000,000), so it takes that area's type, offset, material and light.
                if (area_div > xg_area * 0.5f)
                {
                    old = ccc;
                    break;
                }
            }
            if (old != null)
            {
                xg.type = old.type;
                xg.offset = old.offset;
                xg.mb = Tool.Copy.CopyData(old.mb);
                xg.SetCustomLight(old.GetCustomLight());
            }
            else
            {
                xg.type = 0;
                xg.offset = 0;
                //贴图设计成父亲的
                xg.mb = Tool.Copy.CopyData(data_plane.mb);
                xg.SetCustomLight(data_plane.GetCustomLight());
            }
        }
        #endregion
        // The CPlane's cut lines are checked once all areas are settled.
        DAL.Plane.CheckCutLine(data_plane);
    }
    #region 归拢合并
    /// <summary>
    /// 联合选中的的自定义区域
    /// </summary>
    public void UnionArea(List<NewCustomCutLinePlaneMesh> xgzdys, List<int> fanweis_inds = null)
    {
        //1 查看选中的自定义区域的线是否可以组成一个多边形
        var groups = GetUnionAreaGroups(xgzdys, fanweis_inds);
        //去除只有一个的
        for (int i = 0; i < groups.Count; i++)
        {
            // Groups of a single area have nothing to merge with, so they are removed.
            if (groups[i].Count <= 1)
            {
                groups.RemoveAt(i);
                i--;
            }
        }
        if (groups.Count == 0)
        {
            return;
        }

        // A group is merged only when its lines form exactly one outer polygon. The first area
        // takes that polygon's line ids and the other areas are deleted.
        for (int i = 0; i < groups.Count; i++)
        {
            var group_array = groups[i];
            var area_first = group_array[0];
            if (area_first == null)
            {
                continue;
            }
            var xg_lines = FindLinesByCustomAreaInfo(group_array);
            var xg_polygons = BLL.Close.GetCustomOutAreaList(xg_lines);
            if (xg_polygons.Count == 1)
            {
                var temps = xg_polygons[0];
                var idx = new List<int>();
                //算取id
                for (int j = 0; j < temps.Count; j++)
                {
                    var cut_line = temps[j];
                    if (cut_line == null)
                    {
                        continue;
                    }
                    //找到 已经被切开的线中 与这个cut_line对应的cut_line
                    var cp = FindCCutLineByLineBase(cut_line);
                    if (cp == null)
                    {
                        continue;
                    }
                    if (idx.Contains(cp.cut_line_id))
                    {
                        continue;
                    }
                    idx.Add(cp.cut_line_id);
                }
                // Areas after the first are deleted through their CPlaneCustomCutArea data.
                for (int j = 1; j < group_array.Count; j++)
                {
                    var item_xg = group_array[j];
                    if (item_xg == null)
                    {
                        continue;
                    }
                    var temp1 = item_xg.GetDataRef<CPlaneCustomCutArea>();
                    if (temp1 == null)
                    {
                        continue;
                    }
                    Delete(temp1);
                }
                //修改第一个闭合区域数据
                area_first.ChangeLinesByIDs(idx);
            }
        }
        //刷新
        CheckRemoveRedundantArea();
        // Cleanup runs in order: redundant areas, then unused lines, then merging of lines made
        // collinear by the removed areas.
        DeleteNotUseCutLine();
        UnionLine();
    }
    /// <summary>
    /// 取得已经合并的组数
    /// </summary>
    /// <returns></returns>
    static List<List<NewCustomCutLinePlaneMesh>> GetUnionAreaGroups(List<NewCustomCutLinePlaneMesh> temp, List<int> fanweis_inds = null)
    {
        // Splits the areas into connected groups. It takes the first remaining area, then keeps
        // pulling in any remaining area adjacent to a group member, restarting the scan after each
        // addition. If A touches B and B touches C, the result is [A,B,C] and [D].
        var temp1 = new List<NewCustomCutLinePlaneMesh>();
        temp1.AddRange(temp);
        var temp2 = new List<List<NewCustomCutLinePlaneMesh>>();
        for (int i = 0; i < temp1.Count; i++)
        {
            var item = temp1[i];
            if (item == null)
            {
                continue;
            }
            var group = new List<NewCustomCutLinePlaneMesh>() { item };
            // The seed is removed from the working list. The i-- below then makes the next pass
            // start with the item that moved into its place.
            temp1.RemoveAt(i);
            for (int j = 0; j < temp1.Count; j++)
            {
                var item1 = temp1[j];
                if (item1 == null)
                {
                    continue;
                }
                bool bTemp = false;
                for (int k = 0; k < group.Count; k++)
                {
                    var item2 = group[k];
                    if (item2 == null)
                    {
                        continue;
                    }
                    if (CheckCustomAreaAdjacent(item2, item1, fanweis_inds) == false)
                    {
                        continue;
                    }
                    bTemp = true;
                    break;
                }
                if (bTemp == false)
                    continue;
                group.Add(item1);
                temp1.RemoveAt(j);
                // The scan restarts at the first remaining area, because a newly added member can
                // make earlier areas adjacent.
                j = -1;
                continue;
            }
            temp2.Add(group);
            i--;
        }
        return temp2;
    }
    /// <summary>
    /// 监测两个自定义区域是否相邻
    /// </summary>
    /// <param name="zdy1"></param>
    /// <param name="zdy2"></param>
    /// <returns></returns>
    private static bool CheckCustomAreaAdjacent(NewCustomCutLinePlaneMesh zdy1, NewCustomCutLinePlaneMesh zdy2, List<int> fanweis_inds = null)
    {
        // Two areas count as adjacent when they share a line id. When no id is shared, one outline
        // lying inside the other also counts.
        if (zdy1 == null)
        {
            return false;
        }
        if (zdy2 == null)
        {
            return false;
        }
        var m_old = zdy1.GetDataRef<CPlaneCustomCutArea>();
        if (m_old == null)
        {
            return false;
        }
        var m_new = zdy2.GetDataRef<CPlaneCustomCutArea>();
        if (m_new == null)
        {
            return false;
        }
        #region 自切分线id对比
        List<int> ids1 = m_old.FindLineIDs();
        List<int> ids2 = m_new.FindLineIDs();
        // When fanweis_inds is given, only shared ids in that list count, so DeleteLine limits
        // merging to the deleted lines.
        bool bAd = CheckCustomAreaAdjacentByIDS(ids1, ids2, fanweis_inds);
        #endregion
        #region 几何对比
        if (bAd == false)
        {
            if (zdy1.GetTemplateOuts2() != null && zdy2.GetTemplateOuts2() != null)
            {
                bAd = GeometryHelper.CheckInPolygon(zdy1.GetTemplateOuts2(), zdy2.GetTemplateOuts2()) ||
                  GeometryHelper.CheckInPolygon(zdy2.GetTemplateOuts2(), zdy1.GetTemplateOuts2());
            }
        }
        #endregion
        return bAd;
    }
    /// <summary>
    /// 监测两个id集合是否相邻
    /// </summary>
    /// <param name="ids1"></param>
    /// <param name="ids2"></param>
    /// <param name="fanweis_inds"></param>
    /// <returns></returns>
    private static bool CheckCustomAreaAdjacentByIDS(List<int> ids1, List<int> ids2, List<int> fanweis_inds = null)
    {
        #region 自切分线ids对比
        // With ids1 {1,2,3}, ids2 {3,4} and fanweis {3}, the result is true. With fanweis {4} it
        // is false, because 4 is not shared.
        for (int i = 0; i < ids1.Count; i++)
        {
            if (ids2.Contains(ids1[i]))
            {
                if (fanweis_inds == null || (fanweis_inds != null && fanweis_inds.Contains(ids1[i])))
                {
                    return true;
                }
            }
        }
        for (int i = 0; i < ids2.Count; i++)
        {
            if (ids1.Contains(ids2[i]))
            {
                if (fanweis_inds == null || (fanweis_inds != null && fanweis_inds.Contains(ids2[i])))
                {
                    return true;
                }
            }
        }
        #endregion
        return false;
    }
    /// <summary>
    /// 归拢线 删除废线
    /// </summary>
    private void UnionLine()
    {
        // Starts line merging with an empty record of changed lines.
        List<CPlaneCustomCutLine> xg_lines = new List<CPlaneCustomCutLine>();
        UnionLine(ref xg_lines);
    }
    /// <summary>
    /// 处理可以归拢的线
    /// </summary>
    private void UnionLine(ref List<CPlaneCustomCutLine> xg_lines)
    {
        // Merges straight cut lines end to end. Endpoints are grouped with DPoint2.CheckEqual.
        // Where exactly two lines meet and the shared point lies between their far ends, one line
        // is stretched over both and the other is deleted, then the pass repeats.
        var data_plane = GetDataRef<CPlane>();
        if (data_plane == null)
        {
            return;
        }
        if (data_plane.ls == null)
        {
            return;
        }
        //添加待归拢的线
        var c_lines = data_plane.ls;
        var lines = new List<List<CPlaneCustomCutLine>>();
        var cache = new Dictionary<DPoint2, List<CPlaneCustomCutLine>>();
        for (int i = 0; i < c_lines.Count; i++)
        {
            var item = c_lines[i];
            if (item == null)
            {
                continue;
            }
            var item2 = item;
            if (item2 == null || item2.line == null)
            {
                continue;
            }
            if (data_plane.ls.Contains(item2) == false)
            {
                continue;
            }
            //开始记录
            if (item2.line.start != null)
            {
                DPoint2 dp = null;
                // The lookup is linear, with the first stored key close enough to the point
                // reused, so near-equal points share one group.
                foreach (var item3 in cache)
                {
                    if (DPoint2.CheckEqual(item3.Key, item2.line.start))
                    {
                        dp = item3.Key;
                        break;
                    }
                }
                if (dp != null)
                {
                    cache[dp].Add(item2);
                }
                else
                {
                    //记录比较下用
                    var nline = new List<CPlaneCustomCutLine>() { item2 };
                    // lines holds the same list objects as the cache values, so replacing entries
                    // in it after a merge also updates the cache groups.
                    lines.Add(nline);
                    cache.Add(item2.line.start, nline);
                }
            }
            //结束点记录
            if (item2.line.end != null)
            {
                DPoint2 dp = null;
                foreach (var item3 in cache)
                {
                    if (DPoint2.CheckEqual(item3.Key, item2.line.end))
                    {
                        dp = item3.Key;
                        break;
                    }
                }
                if (dp != null)
                {
                    cache[dp].Add(item2);
                }
                else
                {
                    //记录比较下用
                    var nline = new List<CPlaneCustomCutLine>() { item2 };
                    lines.Add(nline);
                    cache.Add(item2.line.end, nline);
                }
            }
        }
        var is_union = false;
        foreach (var item in cache)
        {
            // Points with three or more lines, such as T junctions, and points with a single line
            // are not merged.
            if (item.Value != null && item.Value.Count == 2)
            {//在一个点上连接了2个线
                var m_line1 = item.Value[0];
                var m_line2 = item.Value[1];
                if (m_line1 != null && m_line2 != null)
                {
                    var m_new = m_line1;
                    var m_old = m_line2;
                    #region 替换线操作
                    if (m_new != m_old)
                    {
                        if (m_new != null && m_new.line != null && m_new.line.start != null && m_new.line.end != null &&
                            m_old != null && m_old.line != null && m_old.line.start != null && m_old.line.end != null &&
                            m_new.line.type == 1 && m_old.line.type == 1 //因为只有直线才会执行该操作 所以只处理直线
                            )
                        {
                            bool bDrong = false;
                            // Example: A (0,0)-(1000,0) and B (1000,0)-(2000,0) meet at A's end
                            // and B's start. (1000,0) lies between (0,0) and (2000,0), so A
                            // becomes (0,0)-(2000,0) and B is deleted.
                            if (DPoint2.CheckEqual(m_new.line.start, m_old.line.start))
                            {
                                // The shared point must lie on the segment between the two far
                                // ends. Otherwise the lines meet at an angle and are left alone.
                                if (GeometryHelper.CheckAtSegment(m_new.line.end.ToVector2(), m_old.line.end.ToVector2(), m_new.line.start.ToVector2()) == false)
                                {
                                    continue;
                                }
                                m_new.line.start = m_old.line.end;
                                // The merged line's id is removed from area references through the
                                // CPlane, and its data is deleted.
                                RemoveDataCustomLineByID(m_old.cut_line_id);
                                data_plane.Delete(m_old);
                                is_union = true;
                                bDrong = true;
                            }
                            else if (DPoint2.CheckEqual(m_new.line.start, m_old.line.end))
                            {
                                if (GeometryHelper.CheckAtSegment(m_new.line.end.ToVector2(), m_old.line.start.ToVector2(), m_new.line.start.ToVector2()) == false)
                                {
                                    continue;
                                }
                                m_new.line.start = m_old.line.start;
                                RemoveDataCustomLineByID(m_old.cut_line_id);
                                data_plane.Delete(m_old);
                                is_union = true;
                                bDrong = true;
                            }
                            else if (DPoint2.CheckEqual(m_new.line.end, m_old.line.start))
                            {
                                if (GeometryHelper.CheckAtSegment(m_new.line.start.ToVector2(), m_old.line.end.ToVector2(), m_new.line.end.ToVector2()) == false)
                                {
                                    continue;
                                }
                                m_new.line.end = m_old.line.end;
                                RemoveDataCustomLineByID(m_old.cut_line_id);
                                data_plane.Delete(m_old);
                                is_union = true;
                                bDrong = true;
                            }
                            else if (DPoint2.CheckEqual(m_new.line.end, m_old.line.end))
                            {
                                if (GeometryHelper.CheckAtSegment(m_new.line.start.ToVector2(), m_old.line.start.ToVector2(), m_new.line.end.ToVector2()) == false)
                                {
                                    continue;
                                }
                                m_new.line.end = m_old.line.start;
                                RemoveDataCustomLineByID(m_old.cut_line_id);
                                data_plane.Delete(m_old);
                                is_union = true;
                                bDrong = true;
                            }
                            if (bDrong)
                            {
                                //刷新缓存
                                if (m_new != null && xg_lines.Contains(m_new) == false)
                                {
                                    xg_lines.Add(m_new);
                                }
                                // Later groups that still point at the deleted line now point at
                                // the line that absorbed it.
                                for (int i = 0; i < lines.Count; i++)
                                {
                                    for (int j = 0; j < lines[i].Count; j++)
                                    {
                                        if (lines[i][j] == m_old)
                                        {
                                            lines[i][j] = m_new;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
        }
        //刷新递归
        if (is_union)
        {
            // Another full pass rebuilds the groups from the updated lines. It stops once a pass
            // merges nothing.
            UnionLine(ref xg_lines);
        }
    }
    #endregion

    #region 线条删除
    /// <summary>
    /// 删除线条区域
    /// </summary>
    /// <param name="ls"></param>
    public void DeleteLine(List<NewCustomCutLineMng> ls)
    {
        // A deleted line with areas on both sides collects both for merging. A line with an area
        // on one side only deletes that area.
        if (ls == null || ls.Count == 0)
        {
            return;
        }
        var idx = new List<int>();
        var xgs = new List<NewCustomCutLinePlaneMesh>();
        for (int i = 0; i < ls.Count; i++)
        {
            var item_line = ls[i];
            if (item_line == null)
            {
                continue;
            }
            var item_line2 = item_line.GetDataRef<CPlaneCustomCutLine>();
            if (item_line2 == null)
            {
                continue;
            }
            idx.Add(item_line2.cut_line_id);
            if (item_line.GetAreaLeft() != null && item_line.GetAreaRight() != null)
            {
                if (xgs.Contains(item_line.GetAreaLeft()) == false)
                {
                    xgs.Add(item_line.GetAreaLeft());
                }
                if (xgs.Contains(item_line.GetAreaRight()) == false)
                {
                    xgs.Add(item_line.GetAreaRight());
                }
            }
            else if (item_line.GetAreaLeft() != null)
            {
                item_line.GetAreaLeft().Delete();
            }
            else if (item_line.GetAreaRight() != null)
            {
                item_line.GetAreaRight().Delete();
            }
        }
        //只有一个
        if (xgs.Count < 2)
        {
            //刷新
            CheckRemoveRedundantArea();
            DeleteNotUseCutLine();
            UnionLine();
            return;
        }
        // Merging is limited to the deleted lines' ids, so areas become adjacent only through
        // those lines.
        UnionArea(xgs, idx);

    }
    #endregion
    #region 区域均分
    /// <summary>
    /// Sorts areas in place by the x midpoint of their outlines, using a bubble sort, and reports
    /// the overall x range. Midpoints 2500, 500 and 1500 end up in the order 500, 1500, 2500.
    /// </summary>
    static void SortX(List<NewCustomCutLinePlaneMesh> temp, ref float all_min, ref float all_max)
    {
        var all_outs = new List<Vector2>();
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] != null)
            {
                all_outs.AddRange(temp[i].GetTemplateOuts2());
            }
        }
        all_min = GeometryHelper.GetMinX(all_outs);
        all_max = GeometryHelper.GetMaxX(all_outs);

        var dic = new Dictionary<NewCustomCutLinePlaneMesh, float>();
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] == null)
            {
                continue;
            }
            if (dic.ContainsKey(temp[i]))
            {
                continue;
            }
            var minx = GeometryHelper.GetMinX(temp[i].GetTemplateOuts2());
            var maxx = GeometryHelper.GetMaxX(temp[i].GetTemplateOuts2());
            dic.Add(temp[i], (minx + maxx) * 0.5f);
        }
        // Pairs with a null or unmeasured entry are not swapped.
        for (int i = 0; i < temp.Count - 1; i++)
        {
            for (int j = 0; j < temp.Count - 1 - i; j++)
            {
                if (temp[j] == null)
                {
                    continue;
                }
                if (temp[j + 1] == null)
                {
                    continue;
                }
                if (dic.ContainsKey(temp[j]) == false)
                {
                    continue;
                }
                if (dic.ContainsKey(temp[j + 1]) == false)
                {
                    continue;
                }
                var t1 = dic[temp[j]];
                if (dic[temp[j + 1]] < t1)
                {
                    var temp1 = temp[j + 1];
                    temp[j + 1] = temp[j];
                    temp[j] = temp1;
                }
            }
        }
    }
    /// <summary>
    /// The same in-place sort on the y midpoint, reporting the overall y range.
    /// </summary>
    static void SortY(List<NewCustomCutLinePlaneMesh> temp, ref float all_min, ref float all_max)
    {
        var all_outs = new List<Vector2>();
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] != null)
            {
                all_outs.AddRange(temp[i].GetTemplateOuts2());
            }
        }
        all_min = GeometryHelper.GetMinY(all_outs);
        all_max = GeometryHelper.GetMaxY(all_outs);

        var dic = new Dictionary<NewCustomCutLinePlaneMesh, float>();
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i] == null)
            {
                continue;
            }
            if (dic.ContainsKey(temp[i]))
            {
                continue;
            }
            var minx = GeometryHelper.GetMinY(temp[i].GetTemplateOuts2());
            var maxx = GeometryHelper.GetMaxY(temp[i].GetTemplateOuts2());
            dic.Add(temp[i], (minx + maxx) * 0.5f);
        }
        for (int i = 0; i < temp.Count - 1; i++)
        {
            for (int j = 0; j < temp.Count - 1 - i; j++)
            {
                if (temp[j] == null)
                {
                    continue;
                }
                if (temp[j + 1] == null)
                {
                    continue;
                }
                if (dic.ContainsKey(temp[j]) == false)
                {
                    continue;
                }
                if (dic.ContainsKey(temp[j + 1]) == false)
                {
                    continue;
                }
                var t1 = dic[temp[j]];
                if (dic[temp[j + 1]] < t1)
                {
                    var temp1 = temp[j + 1];
                    temp[j + 1] = temp[j];
                    temp[j] = temp1;
                }
            }
        }
    }
    /// <summary>
    /// True only when the areas form exactly one connected group.
    /// </summary>
    public bool CheckHaveOneGroups(List<NewCustomCutLinePlaneMesh> temp)
    {
        var group = GetUnionAreaGroups(temp);
        if (group.Count == 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 以横向方式均分区域
    /// </summary>
    /// <param name="xgzdys"></param>
    public void JunFenAreaSP(List<NewCustomCutLinePlaneMesh> xgzdys)
    {
        // Splits two or more connected areas into equal side-by-side slots. The areas are sorted
        // by x, each area's copied lines are fitted to its slot, the areas are merged, and the
        // copied plane is applied back.
        var data_plane = GetDataRef<CPlane>();
        if (data_plane == null)
        {
            return;
        }
        if (xgzdys == null || xgzdys.Count < 2)
        {
            return;
        }
        //查重
        if (xgzdys[0] == null || xgzdys[0].GetTemplateOuts2() == null)
        {
            return;
        }
        // The slot height comes from the first selected area's y range only.
        float temp_min = GeometryHelper.GetMinY(xgzdys[0].GetTemplateOuts2());
        float temp_max = GeometryHelper.GetMaxY(xgzdys[0].GetTemplateOuts2());

        var temp2 = new List<NewCustomCutLinePlaneMesh>();
        temp2.AddRange(xgzdys);
        if (CheckHaveOneGroups(temp2) == false)
        {
            return;
        }
        float x_min = 0, x_max = 0;
        SortX(temp2, ref x_min, ref x_max);
        // Three areas spanning x 0..3000 give a width of 1000, so the slots are 0-1000, 1000-2000
        // and 2000-3000.
        var x_width = (x_max - x_min) / temp2.Count;
        var z_temps = new Dictionary<CPlaneCustomCutArea, List<CPlaneCustomCutLine>>();
        var z_lines = new List<CPlaneCustomCutLine>();
        var z_lines2 = new List<CPlaneCustomCutLine>();
        var z_areas = new List<CPlaneCustomCutArea>();
        for (int i = 0; i < temp2.Count; i++)
        {
            if (temp2[i] == null)
            {
                continue;
            }
            var c1 = temp2[i].GetDataRef<CPlaneCustomCutArea>();
            if (c1 == null)
            {
                continue;
            }
            z_areas.Add(c1);
            var temp2id = c1.FindLineIDs();
            List<CPlaneCustomCutLine> temp3 = data_plane.FindLinesByIDs(temp2id);
            // Lines already taken by an earlier area are removed, so a shared line is copied once.
            for (int j = 0; j < temp3.Count; j++)
            {
                if (temp3[j] == null || z_lines.Contains(temp3[j]))
                {
                    temp3.RemoveAt(j);
                    j--;
                    continue;
                }
            }
            z_lines.AddRange(temp3);
            // Only the copies are fitted to the slots. The original line data stays unchanged
            // until Apply.
            var temp4 = Tool.Copy.CopyData(temp3);
            z_lines2.AddRange(temp4);
            z_temps.Add(c1, temp4);
        }
        //均分做横向均分
        for (int i = 0; i < temp2.Count; i++)
        {
            if (temp2[i] == null)
            {
                continue;
            }
            var c1 = temp2[i].GetDataRef<CPlaneCustomCutArea>();
            if (c1 == null || z_temps.ContainsKey(c1) == false)
            {
                continue;
            }
            var temp5 = z_temps[c1];
            var orgin_outs = temp2[i].GetTemplateOuts2();
            float xx1 = x_min + i * x_width;
            float xx2 = xx1 + x_width;
            var new_outs = new List<Vector2>() { new Vector2(xx1, temp_min), new Vector2(xx1, temp_max), new Vector2(xx2, temp_max), new Vector2(xx2, temp_min) };
            // AdaptSize is given the area's copied lines, its slot rectangle and its current
            // outline.
            CustomCombination.Data.AdaptSize(temp5, new_outs, orgin_outs);
        }
        // A temporary plane holding the fitted line copies and copies of the selected areas.
        var temp = new CPlane();
        temp.ls = z_lines2;
        temp.customs = Tool.Copy.CopyData(z_areas);
        var b0 = new List<Vector2>() { new Vector2(x_min, temp_min), new Vector2(x_min, temp_max), new Vector2(x_max, temp_max), new Vector2(x_max, temp_min) };
        // The selected areas are merged into one before the fitted layout is applied, with the
        // first area and the full box b0 for both bounds.
        UnionArea(temp2);
        CustomCombination.Data.Apply(data_plane, z_areas[0], temp, b0, b0);
        UnionLine();
    }
    /// <summary>
    /// 以纵向方式均分区域
    /// </summary>
    /// <param name="xgzdys"></param>
    public void JunFenAreaCZ(List<NewCustomCutLinePlaneMesh> xgzdys)
    {
        // Vertical counterpart of JunFenAreaSP. Areas are sorted by y and stacked in equal-height
        // slots, with the slot width taken from the first area's x range.
        var data_plane = GetDataRef<CPlane>();
        if (data_plane == null)
        {
            return;
        }
        if (xgzdys == null || xgzdys.Count < 2)
        {
            return;
        }
        //查重
        if (xgzdys[0] == null || xgzdys[0].GetTemplateOuts2() == null)
        {
            return;
        }
        float temp_min = GeometryHelper.GetMinX(xgzdys[0].GetTemplateOuts2());
        float temp_max = GeometryHelper.GetMaxX(xgzdys[0].GetTemplateOuts2());

        var temp2 = new List<NewCustomCutLinePlaneMesh>();
        temp2.AddRange(xgzdys);
        if (CheckHaveOneGroups(temp2) == false)
        {
            return;
        }
        float y_min = 0, y_max = 0;
        SortY(temp2, ref y_min, ref y_max);
        // Three areas spanning y 0..1500 give a height of 500 for each slot.
        var y_width = (y_max - y_min) / temp2.Count;
        var z_temps = new Dictionary<CPlaneCustomCutArea, List<CPlaneCustomCutLine>>();
        var z_lines = new List<CPlaneCustomCutLine>();
        var z_lines2 = new List<CPlaneCustomCutLine>();
        var z_areas = new List<CPlaneCustomCutArea>();
        for (int i = 0; i < temp2.Count; i++)
        {
            if (temp2[i] == null)
            {
                continue;
            }
            var c1 = temp2[i].GetDataRef<CPlaneCustomCutArea>();
            if (c1 == null)
            {
                continue;
            }
            z_areas.Add(c1);
            var temp2id = c1.FindLineIDs();
            List<CPlaneCustomCutLine> temp3 = data_plane.FindLinesByIDs(temp2id);
            for (int j = 0; j < temp3.Count; j++)
            {
                if (temp3[j] == null || z_lines.Contains(temp3[j]))
                {
                    temp3.RemoveAt(j);
                    j--;
                    continue;
                }
            }
            z_lines.AddRange(temp3);
            var temp4 = Tool.Copy.CopyData(temp3);
            z_lines2.AddRange(temp4);
            z_temps.Add(c1, temp4);
        }
        //均分做纵向均分
        for (int i = 0; i < temp2.Count; i++)
        {
            if (temp2[i] == null)
            {
                continue;
            }
            var c1 = temp2[i].GetDataRef<CPlaneCustomCutArea>();
            if (c1 == null || z_temps.ContainsKey(c1) == false)
            {
                continue;
            }
            var temp5 = z_temps[c1];
            var orgin_outs = temp2[i].GetTemplateOuts2();
            float yy1 = y_min + i * y_width;
            float yy2 = yy1 + y_width;
            var new_outs = new List<Vector2>() { new Vector2(temp_min, yy1), new Vector2(temp_min, yy2), new Vector2(temp_max, yy2), new Vector2(temp_max, yy1) };
            CustomCombination.Data.AdaptSize(temp5, new_outs, orgin_outs);
        }
        var temp = new CPlane();
        temp.ls = z_lines2;
        temp.customs = Tool.Copy.CopyData(z_areas);
        var b0 = new List<Vector2>() { new Vector2(temp_min, y_min), new Vector2(temp_min, y_max), new Vector2(temp_max, y_max), new Vector2(temp_max, y_min) };
        UnionArea(temp2);
        CustomCombination.Data.Apply(data_plane, z_areas[0], temp, b0, b0);
        UnionLine();
    }
    #endregion
    #region 报价
    /// <summary>
    /// 获得报价信息
    /// </summary>
    /// <param name="jilus"></param>
    public OfferQuote.Systematic.Item GetBaoJiaInfo(List<NewPlaneMeshKit> jilus)
    {
        // jilus records kits already counted. A kit already in the list returns null, and a null
        // list turns the guard off.
        if (jilus != null)
        {
            if (jilus.Contains(this))
            {
                return null;
            }
            jilus.Add(this);
        }
        var item = new OfferQuote.Systematic.Item();
        var dic = new Dictionary<long, float>();//实际面积
        // dic collects surface area for every part, keyed by long ids.
        GetProductSurfaceArea(ref dic);
        // dic2 collects modelling area only for areas with a nonzero offset.
        var dic2 = new Dictionary<long, float>();//建模面积
        if (zdys_cut != null)
        {
            for (int j = 0; j < zdys_cut.Count; j++)
            {
                var c_zdy = zdys_cut[j];
                if (c_zdy == null)
                {
                    continue;
                }
                if (c_zdy.GetOffset() == 0)
                {//凸出部分建模
                    continue;
                }
                c_zdy.GetProductSurfaceArea(ref dic2);
            }
        }
        if (zdys_close != null)
        {
            for (int j = 0; j < zdys_close.Count; j++)
            {
                var c_zdy = zdys_close[j];
                if (c_zdy == null)
                {
                    continue;
                }
                if (c_zdy.GetOffset() == 0)
                {//凸出部分建模
                    continue;
                }
                c_zdy.GetProductSurfaceArea(ref dic2);
            }
        }
        item.All_SurfaceAreaDic = dic;
        item.All_ModellingAreaDic = dic2;
        return item;
    }
    /// <summary>
    /// 统计产品数据
    /// </summary>
    /// <param name="dic"></param>
    public void GetProductSurfaceArea(ref Dictionary<long, float> dic)
    {
        //总底
        if (root != null)
        {
            // Adds to the caller's dictionary rather than replacing it: root, cut areas, closed
            // areas with their line managers, then cut lines. Sub-kits are not included.
            root.GetProductSurfaceArea(ref dic);
        }
        if (zdys_cut != null)
        {
            for (int i = 0; i < zdys_cut.Count; i++)
            {
                zdys_cut[i]?.GetProductSurfaceArea(ref dic);
            }
        }
        if (zdys_close != null)
        {
            for (int i = 0; i < zdys_close.Count; i++)
            {
                if (zdys_close[i] == null)
                {
                    continue;
                }
                zdys_close[i].GetProductSurfaceArea(ref dic);
                var line_close = zdys_close[i].GetLineMng();
                if (line_close == null)
                {
                    continue;
                }
                line_close.GetProductSurfaceArea(ref dic);
            }
        }
        if (lines != null)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                lines[i]?.GetProductSurfaceArea(ref dic);
            }
        }
    }
    #endregion
    #region 其他
    /// <summary>
    /// 找到转换3维中心
    /// </summary>
    public Vector3 GetCenter3MM()
    {
        // Bounds center lifted to 3D without the division by 1000 that GetCenter_M applies.
        var min = new Vector2(template_minx, template_miny);
        var max = new Vector2(template_maxx, template_maxy);
        return Vector2ToVector3(((min + max) * 0.5f));
    }
    /// <summary>
    /// 从2d平面里面抽取产品图信息
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static CustomPlaneDrawInfo FindCustomPlaneDrawInfo(List<NewPlaneMeshKit> target)
    {
        // Totals brick counts, texture ids and area across the given kits. The total area is
        // capped at the sum of their outline areas.
        CustomPlaneDrawInfo info = new CustomPlaneDrawInfo();
        Dictionary<long, CustomPlaneDrawBrickInfo> dic_brick_use_num = new Dictionary<long, CustomPlaneDrawBrickInfo>();
        List<NewCustomPlaneMesh> complete_mesh = new List<NewCustomPlaneMesh>();
        if (target == null || target.Count == 0)
        {
            return info;
        }
        float all_plane_template_area = 0;
        for (int i = 0; i < target.Count; i++)
        {
            var plane = target[i];
            if (plane == null)
            {
                continue;
            }
            var o2s = plane.GetTemplateOuts2();//实际多边形
            if (o2s == null)
            {
                continue;
            }
            all_plane_template_area += GeometryHelper.GetArea(o2s);
        }

        float all_plane_area_real = 0;
        for (int i = 0; i < target.Count; i++)
        {
            var plane = target[i];
            if (plane == null)
            {
                continue;
            }
            //砖特殊
            var bricks = plane.GetComponentsInChildren<NewCustomPlaneBrickMesh>();
            if (bricks != null)
            {
                for (int j = 0; j < bricks.Length; j++)
                {
                    if (bricks[j] == null)
                    {
                        continue;
                    }
                    var pa2 = bricks[j].GetBelong<NewCustomPlaneMesh>();
                    if (pa2 != null)
                    {
                        if (complete_mesh.Contains(pa2) == false)
                        {
                            complete_mesh.Add(pa2);
                        }
                    }
                    var idx = bricks[j].GetProductTextureID();
                    if (idx != null)
                    {
                        var brick_len_mm = bricks[j].length;
                        var brick_wid_mm = bricks[j].width;
                        // A 600 by 300 brick gives 0.6 × 0.3 = 0.18, so a GetArea of 1.8 counts as
                        // 10 bricks.
                        var area_mm = brick_len_mm * 0.001f * brick_wid_mm * 0.001f;
                        var brick_count = bricks[j].GetArea() / area_mm;
                        if (dic_brick_use_num.ContainsKey(idx.Value))
                        {
                            dic_brick_use_num[idx.Value].num += brick_count;
                            dic_brick_use_num[idx.Value].unity_num += bricks[j].GetBrickNum();
                        }
                        else
                        {
                            var p = new CustomPlaneDrawBrickInfo(Mathf.RoundToInt(bricks[j].length), Mathf.RoundToInt(bricks[j].width), brick_count, bricks[j].GetBrickNum());
                            dic_brick_use_num.Add(idx.Value, p);
                        }
                    }
                }
            }
            info.dic_brick_use_num = dic_brick_use_num;
            //模型
            var ms = plane.GetComponentsInChildren<NewCustomMesh>();
            if (ms != null)
            {
                for (int j = 0; j < ms.Length; j++)
                {
                    if (ms[j] == null)
                    {
                        continue;
                    }
                    NewCustomPlaneMesh m = ms[j] as NewCustomPlaneMesh;
                    if (m != null && complete_mesh.Contains(m))
                    {
                        continue;
                    }
                    var area = ms[j].GetArea();
                    // Meshes with a business model add their area under each component id that
                    // parses as a long, and collect child texture ids. Ids that do not parse are
                    // skipped.
                    if (m != null && m.CheckHaveBusinessModel())
                    {
                        var models_all = m.GetModelsDic();
                        if (models_all != null)
                        {
                            foreach (var item in models_all)
                            {
                                if (item.Key == null || item.Key.com == null)
                                {
                                    continue;
                                }
                                long idx = -1;
                                if (long.TryParse(item.Key.com.componentID, out idx) == true)
                                {
                                    if (info.dic_hqb_model_area.ContainsKey(idx))
                                    {
                                        info.dic_hqb_model_area[idx] += area;
                                    }
                                    else
                                    {
                                        info.dic_hqb_model_area.Add(idx, area);
                                    }
                                    if (item.Value != null)
                                    {
                                        for (int z = 0; z < item.Value.Count; z++)
                                        {
                                            var gz = item.Value[z];
                                            if (gz == null || gz.childMAMs == null)
                                            {
                                                continue;
                                            }
                                            for (int gzi = 0; gzi < gz.childMAMs.Count; gzi++)
                                            {
                                                if (gz.childMAMs[gzi] == null)
                                                {
                                                    continue;
                                                }
                                                // Textures of meshes with an area of 0.0002 or less
                                                // are not listed.
                                                if (area <= 0.0002f)
                                                {//因取整不足0.5产生的误差
                                                    continue;
                                                }
                                                if (info.texs.Contains(gz.childMAMs[gzi].TextrueID) == false)
                                                {
                                                    info.texs.Add(gz.childMAMs[gzi].TextrueID);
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
                        // Meshes without a business model list their own texture id, if any.
                        var idx = ms[j].GetProductTextureID();
                        if (idx != null)
                        {
                            if (area <= 0.0002f)
                            {//因取整不足0.5产生的误差
                                continue;
                            }
                            if (info.texs.Contains(idx.Value) == false)
                            {
                                info.texs.Add(idx.Value);
                            }
                        }
                    }
                }
            }
            // Brick areas and plane mesh areas are added to the real total.
            if (bricks != null)
            {
                for (int j = 0; j < bricks.Length; j++)
                {
                    if (bricks[j] == null)
                    {
                        continue;
                    }
                    all_plane_area_real += bricks[j].GetArea();
                }
            }
            var planes = plane.GetComponentsInChildren<NewCustomPlaneMesh>();
            if (planes != null)
            {
                for (int j = 0; j < planes.Length; j++)
                {
                    if (planes[j] == null)
                    {
                        continue;
                    }
                    all_plane_area_real += planes[j].GetArea();
                }
            }
        }
        // The real total is capped at the outline total, so 5.3 against outlines summing to 5.0
        // reports 5.0.
        if (all_plane_area_real > all_plane_template_area)
        {
            all_plane_area_real = all_plane_template_area;
        }
        info.all_area = all_plane_area_real;
        return info;
    }
    /// <summary>
    /// 检查一级非矩形区域
    /// </summary>
    /// <param name="ks"></param>
    public static void CheckRemoveNoRect(ref List<NewPlaneMeshKit> ks)
    {
        // Removes in place every kit whose outline is not a 4-corner rectangle. Null entries stay.
        if (ks == null)
        {
            return;
        }
        for (int i = 0; i < ks.Count; i++)
        {
            var k = ks[i];
            if (k == null)
            {
                continue;
            }
            if (k.CheckIsRect())
            {
                continue;
            }
            ks.RemoveAt(i);
            i--;
        }
    }
    /// <summary>
    /// 检查二级非矩形区域
    /// </summary>
    /// <param name="planes"></param>
    public static void CheckRemoveNoRect(ref List<NewCustomPlaneMesh> planes)
    {
        // Removes in place every area whose outline is not rectangular. Null entries and areas
        // without an outline stay.
        if (planes == null)
        {
            return;
        }
        for (int i = 0; i < planes.Count; i++)
        {
            var k = planes[i];
            if (k == null)
            {
                continue;
            }
            var o6 = k.GetTemplateOuts2();
            if (o6 == null)
            {
                continue;
            }
            if (Mng.Plane.Check.CheckIsRect(o6, 4))
            {
                continue;
            }
            planes.RemoveAt(i);
            i--;
        }
    }
    /// <summary>
    /// 检查非矩形区域
    /// </summary>
    /// <param name="ks"></param>
    public static void CheckRemoveChildsKits(ref List<NewPlaneMeshKit> ks)
    {
        // Removes in place each kit that another kit in the list claims through CheckIsChilds. A
        // kit already removed no longer counts as a parent for later entries.
        if (ks == null)
        {
            return;
        }
        for (int i = 0; i < ks.Count; i++)
        {
            var k1 = ks[i];
            if (k1 == null)
            {
                continue;
            }
            bool bChild = false;
            for (int j = 0; j < ks.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }
                var k2 = ks[j];
                if (k2 == null)
                {
                    continue;
                }
                if (k2.CheckIsChilds(k1))
                {
                    bChild = true;
                    break;
                }
            }
            if (bChild == false)
            {
                continue;
            }
            ks.RemoveAt(i);
            i--;
        }
    }
    /// <summary>
    /// 检查除去梯身数
    /// </summary>
    /// <param name="planes"></param>
    public static void CheckRemoveChildsKits(ref List<NewCustomPlaneMesh> planes)
    {
        // The same in-place removal for area meshes that another listed area claims as a child.
        if (planes == null)
        {
            return;
        }
        for (int i = 0; i < planes.Count; i++)
        {
            var k1 = planes[i];
            if (k1 == null)
            {
                continue;
            }
            bool bChild = false;
            for (int j = 0; j < planes.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }
                var k2 = planes[j];
                if (k2 == null)
                {
                    continue;
                }
                if (k2.CheckIsChilds(k1))
                {
                    bChild = true;
                    break;
                }
            }
            if (bChild == false)
            {
                continue;
            }
            planes.RemoveAt(i);
            i--;
        }
    }
    /// <summary>
    /// 监测父
    /// </summary>
    /// <param name="planes"></param>
    /// <param name="ks"></param>
    public static void CheckRemoveChildsKits(ref List<NewCustomPlaneMesh> planes, List<NewPlaneMeshKit> ks)
    {
        // Removes areas that any of the given kits claims as a child. The kits themselves are left
        // as they are.
        if (planes == null)
        {
            return;
        }
        for (int i = 0; i < planes.Count; i++)
        {
            var k1 = planes[i];
            if (k1 == null)
            {
                continue;
            }
            bool bChild = false;
            for (int j = 0; j < ks.Count; j++)
            {
                var k2 = ks[j];
                if (k2 == null)
                {
                    continue;
                }
                if (k2.CheckIsChilds(k1))
                {
                    bChild = true;
                    break;
                }
            }
            if (bChild == false)
            {
                continue;
            }
            planes.RemoveAt(i);
            i--;
        }
    }
    /// <summary>
    /// 应用造型
    /// </summary>
    /// <param name="mb"></param>
    public static void AddComponentZaoXing(List<NewPlaneMeshKit> ks, CustomCombination.Data.CustomCombinationPlaneData mb, Action<bool, List<CPlane>> callback)
    {
        // Applies a template to rectangular top-level kits. Each kit's data is replaced and
        // rebuilt synchronously, then callback reports success and the distinct changed CPlanes.
        if (mb == null || mb.plane == null || mb.pol == null || mb.pol.Count < 3)
        {
            callback?.Invoke(false, null);
            return;
        }
        if (ks == null || ks.Count == 0)
        {
            callback?.Invoke(false, null);
            return;
        }
        // Both filters remove entries from the caller's own list object.
        CheckRemoveNoRect(ref ks);
        CheckRemoveChildsKits(ref ks);
        if (ks == null || ks.Count == 0)
        {
            callback?.Invoke(false, null);
            return;
        }
        var news = new List<CPlane>();
        for (int i = 0; i < ks.Count; i++)
        {
            var k = ks[i];
            if (k == null)
            {
                continue;
            }
            var mb_temp = k.Replace(mb);
            if (mb_temp != null)
            {
                if (news.Contains(mb_temp) == false)
                {
                    news.Add(mb_temp);
                }
            }
            // Every remaining kit is rebuilt, including any whose Replace returned null.
            k.Init();
        }
        callback?.Invoke(true, news);
    }
    public static void AddComponentZaoXing(List<NewPlaneMeshKit> ks, BasicComponent arg1, Action<bool, List<CPlane>> callback)
    {
        // Loads the template JSON from the component's path, converts it, and hands it to the
        // overload above.
        var data = CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(arg1, true)));
        var mb = ZalreRen.JsonHelper.ConvertClass<CustomCombination.Data.CustomCombinationPlaneData>(data);
        AddComponentZaoXing(ks, mb, callback);
    }
    /// <summary>
    /// 应用造型
    /// </summary>
    /// <param name="planes"></param>
    /// <param name="arg1"></param>
    /// <param name="callback"></param>
    public static void AddComponentZaoXing(List<NewCustomPlaneMesh> planes, BasicComponent arg1, Action<bool, List<CPlane>> callback)
    {
        //.0 参数数据准备
        var data = CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(arg1, true)));
        // The template is read before arg1 is null-checked below.
        var mb = ZalreRen.JsonHelper.ConvertClass<CustomCombination.Data.CustomCombinationPlaneData>(data);
        if (mb == null || mb.plane == null || mb.pol == null || mb.pol.Count < 3)
        {
            callback?.Invoke(false, null);
            return;
        }
        if (arg1 == null || planes == null || planes.Count == 0)
        {
            callback?.Invoke(false, null);
            return;
        }
        var ks = new List<NewPlaneMeshKit>();
        var otherp = new List<NewCustomPlaneMesh>();
        for (int i = 0; i < planes.Count; i++)
        {
            var p = planes[i];
            if (p == null)
            {
                continue;
            }
            // Selected root areas stand for whole kits. Any other area becomes the region for a
            // new sub-plane.
            if (p is NewCustomRootPlaneMesh)
            {
                var kk = p.GetBelong<NewPlaneMeshKit>();
                if (kk != null && ks.Contains(kk) == false)
                {
                    ks.Add(kk);
                }
            }
            else
            {
                otherp.Add(p);
            }
        }
        //排除掉 已经 自定义切出来的 但不是kit限定的
        CheckRemoveChildsKits(ref otherp, ks);
        //排除非矩形区域
        CheckRemoveNoRect(ref otherp);
        //排除梯身区域
        CheckRemoveChildsKits(ref otherp);
        // Whole-kit templates are applied first. Inside the callback, sub-planes are added for the
        // remaining areas.
        AddComponentZaoXing(ks, mb, (b, choose1) =>
        {
            var news = new List<CPlane>();
            bool b1 = false;
            if (b)
            {
                b1 = true;
                if (choose1 != null)
                {
                    news.AddRange(choose1);
                }
            }
            for (int i = 0; i < otherp.Count; i++)
            {
                var item = otherp[i];
                if (item == null)
                {
                    continue;
                }
                var o6 = item.GetTemplateOuts2();
                if (o6 == null)
                {
                    continue;
                }
                var k = item.GetBelong<NewPlaneMeshKit>();
                if (k == null)
                {
                    continue;
                }
                // The sub-plane takes the area's outline and offset. The owning kit rebuilds after
                // each area, so a kit with two selected areas rebuilds twice.
                var temp = k.AddSubPlane(mb, o6, item.GetOffset());
                if (temp != null)
                {
                    news.Add(temp);
                }
                k.Init();
                b1 = true;
            }
            // b1 is true when either the kit pass succeeded or at least one area was processed,
            // even if its AddSubPlane returned null.
            callback?.Invoke(b1, news);
        });

    }
    /// <summary>
    /// 跟随kit的第一个 所有的平面区域宽度统一
    /// </summary>
    /// <param name="ks"></param>
    public static List<NewPlaneMeshKit> TongKuan(List<NewPlaneMeshKit> ks)
    {
        // Makes the other kits match the first one. The result is the kits that were changed, or
        // null when nothing was done. None of them are rebuilt here.
        List<NewPlaneMeshKit> waits_kits = null;
        if (ks == null || ks.Count <= 1)
        {
            return waits_kits;
        }
        var k1 = ks[0];
        if (k1 == null)
        {
            return waits_kits;
        }
        // When the first kit's data is clear of children, each other kit is cleared and its root
        // is matched to the first root.
        if (k1.CheckIsClearChild())
        {
            //存可用数据以子为主
            NewPlaneMeshKit clear_kit = ks[0];
            if (k1 == null)
            {
                return waits_kits;
            }
            var root = clear_kit.GetZdyRoot();
            if (root == null)
            {
                return waits_kits;
            }
            //准备空元素返回
            waits_kits = new List<NewPlaneMeshKit>();
            for (int i = 1; i < ks.Count; i++)
            {
                var item = ks[i];
                if (item == null)
                {
                    continue;
                }
                var item_root = item.GetZdyRoot();
                if (item_root == null)
                {
                    continue;
                }
                item.Clear();
                item_root.TongKuan(root);
                waits_kits.Add(item);
            }
        }
        else
        {
            //剔除非子数据
            CheckRemoveChildsKits(ref ks);
            //剔除非矩形数据
            CheckRemoveNoRect(ref ks);
            if (ks == null || ks.Count <= 1)
            {
                return waits_kits;
            }
            //存可用数据以主为主
            if (k1.CheckIsRect())
            {
                var kit_first = ks[0];
                if (k1 == null)
                {
                    return waits_kits;
                }
                var o6 = kit_first.GetTemplateOuts2();
                if (o6 == null || o6.Count < 3)
                {
                    return waits_kits;
                }
                var data = kit_first.GetDataRef<CPlane>();
                if (data == null)
                {
                    return waits_kits;
                }
                //自己
                var o6_temp = Tool.Copy.CopyData(data);
                //准备空元素返回
                waits_kits = new List<NewPlaneMeshKit>();
                for (int i = 0; i < ks.Count; i++)
                {
                    var item = ks[i];
                    if (item == null)
                    {
                        continue;
                    }
                    if (item == k1)
                    {
                        continue;
                    }
                    // Each other kit gets the same copied data object together with the first
                    // kit's outline, so Replace fits that data to each kit's own bounds.
                    item.Replace(o6_temp, o6);
                    if (waits_kits.Contains(item) == false)
                    {
                        waits_kits.Add(item);
                    }
                }
            }
        }
        return waits_kits;
    }
    /// <summary>
    /// 按新旧边界变换数据
    /// </summary>
    public void DoTransformData(float template_minx, float template_maxx, float template_miny, float template_maxy, float new_minx, float new_maxx, float new_miny, float new_maxy)
    {
        // The parameters shadow the cached bounds. Whether this kit is a straight kit is passed on
        // to the CPlane.
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        data.DoTransformData(template_minx, template_maxx, template_miny, template_maxy, new_minx, new_maxx, new_miny, new_maxy, this is NewPlaneMeshKitStraight);
    }
    /// <summary>
    /// 替换为新的造型
    /// </summary>
    /// <param name="mb"></param>
    /// <returns></returns>
    public CPlane Replace(CustomCombination.Data.CustomCombinationPlaneData mb)
    {
        // Converts the template polygon and replaces with the template's plane.
        if (mb == null)
        {
            return null;
        }
        var pol = FPoint2.Conversion(mb.pol);
        return Replace(mb.plane, pol);
    }
    /// <summary>
    /// 替换为新的造型
    /// </summary>
    /// <param name="mb_plane"></param>
    /// <param name="mb_pol"></param>
    /// <returns></returns>
    public CPlane Replace(CPlane mb_plane, List<Vector2> mb_pol)
    {
        // Replaces the data with the template, then maps it from the template polygon's bounds to
        // this kit's cached bounds. A template at 0..1000 by 0..1000 on a kit at 0..3000 by
        // 0..2000 is passed those two boxes.
        if (mb_plane == null || mb_pol == null || mb_pol.Count < 3)
        {
            return null;
        }
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return null;
        }
        data.Replace(mb_plane);
        float mb_template_minx = mb_pol.Min(v => v.x);
        float mb_template_maxx = mb_pol.Max(v => v.x);
        float mb_template_miny = mb_pol.Min(v => v.y);
        float mb_template_maxy = mb_pol.Max(v => v.y);
        float new_minx = template_minx;
        float new_maxx = template_maxx;
        float new_miny = template_miny;
        float new_maxy = template_maxy;
        DoTransformData(mb_template_minx, mb_template_maxx, mb_template_miny, mb_template_maxy, new_minx, new_maxx, new_miny, new_maxy);
        return data;
    }
    /// <summary>
    /// 添加子平面
    /// </summary>
    /// <param name="mb"></param>
    /// <param name="rectpol"></param>
    /// <returns></returns>
    public CPlaneSub AddSubPlane(CustomCombination.Data.CustomCombinationPlaneData mb, List<Vector2> rectpol, int offset)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return null;
        }
        // The CPlane is also told whether this kit is a straight kit.
        return data.AddSubPlane(mb, rectpol, offset, this is NewPlaneMeshKitStraight);
    }
    /// <summary>
    /// 删除子面
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool Delete(CPlaneSub target)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.Delete(target);
    }
    /// <summary>
    /// 删除子面积
    /// </summary>
    /// <returns></returns>
    public bool Delete()
    {
        // For a sub-kit, asks the owning kit to delete this kit's CPlaneSub. It returns false when
        // this is not a sub-kit or has no owner.
        var C_sub = GetDataRef<CPlaneSub>();
        if (C_sub == null)
        {
            return false;
        }
        var plane = GetBelong<NewPlaneMeshKit>();
        if (plane == null)
        {
            return false;
        }
        return plane.Delete(C_sub);
    }
    #endregion
    #endregion
    #region 倒角接口
    /// <summary>
    /// Null until the first rebuild has created points_cut.
    /// </summary>
    public List<PointObj<NewCustomCutLineMng>> FindPointObjsByPoints(List<Vector2> points)
    {
        if (points_cut == null)
        {
            return null;
        }
        return points_cut.FindPointObjsByPoints(points);
    }
    /// <summary>
    /// Each chamfer method reads the CPlane and forwards the point. With no data, queries return
    /// fallbacks: false, null or none, except ICheckIsNone, which returns true.
    /// </summary>
    public CPlaneChamfer IFindCham(Vector2 p)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return null;
        }
        return data.FindCutCham(p);
    }
    public void ICheckRemoveAddCham()
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        data.CheckRemoveAddChamCut();
    }
    public void IUpdatePointCham(Vector2 old_p, Vector2 new_p)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        data.UpdatePointChamCut(old_p, new_p);
    }
    /// <summary>
    /// The int overload that StretchArea calls with rounded old and new coordinates.
    /// </summary>
    public void IUpdatePointCham(int oldx, int oldy, int newx, int newy)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        data.UpdatePointChamCut(oldx, oldy, newx, newy);
    }
    public void ISetChamParameterString(Vector2 p, string s)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return;
        }
        data.SetChamParameterString(p, s);
    }
    public bool IChangeChamferingType(Vector2 p, ChamferingType t)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingTypeCut(p, t);
    }
    public bool IChangeChamferingArcR(Vector2 p, int i)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingArcRCut(p, i);
    }
    public bool IChangeChamferingArcNum(Vector2 p, int i)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingArcNumCut(p, i);
    }
    public bool IChangeChamferingUnArcR(Vector2 p, int i)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingUnArcRCut(p, i);
    }
    public bool IChangeChamferingUnArcNum(Vector2 p, int i)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingUnArcNumCut(p, i);
    }
    public bool IChangeChamferingCutPL(Vector2 p, int i)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingCutPLCut(p, i);
    }
    public bool IChangeChamferingCutNL(Vector2 p, int i)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingCutNLCut(p, i);
    }
    public bool IChangeChamferingOrthogonalPL(Vector2 p, int i)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingOrthogonalPLCut(p, i);
    }
    public bool IChangeChamferingOrthogonalNL(Vector2 p, int i)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.ChangeChamferingOrthogonalNLCut(p, i);
    }
    public ChamferingType IGetChamType(Vector2 p)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return ChamferingType.none;
        }
        return data.GetChamType(p);
    }
    public string IGetChamParameterString(Vector2 p)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return null;
        }
        return data.GetChamParameterString(p);
    }
    /// <summary>
    /// Returns true when there is no data, so a kit without data reports no chamfer at any point.
    /// </summary>
    public bool ICheckIsNone(Vector2 p)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return true;
        }
        return data.CheckIsNone(p);
    }
    public bool ICheckIsArc(Vector2 p)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.CheckIsArc(p);
    }
    public bool ICheckIsUnArc(Vector2 p)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.CheckIsUnArc(p);
    }
    public bool ICheckIsCut(Vector2 p)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.CheckIsCut(p);
    }
    public bool ICheckIsOrthogonal(Vector2 p)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.CheckIsOrthogonal(p);
    }
    public bool ICheckHaveCham(Vector2 p)
    {
        var data = GetDataRef<CPlane>();
        if (data == null)
        {
            return false;
        }
        return data.CheckHaveCham(p);
    }
    #endregion

    /// <summary>
    /// 检查合并: drops areas and cut lines left unused after a change and merges the lines that can be merged.
    /// </summary>
    public void TitlCheckMerge()
    {
        // The same cleanup sequence that ends UnionArea, run on its own.
        CheckRemoveRedundantArea();
        DeleteNotUseCutLine();
        UnionLine();
    }
}
