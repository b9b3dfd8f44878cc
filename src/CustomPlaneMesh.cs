/*
 * Builds and manages one planar area of a surface as a Unity component: its shape and settings
 * live in a CustomAreaInfo (infobase), and 2D-to-3D placement goes through the owning PlaneMeshKit
 * (belong_). Init picks one of four build paths in a fixed priority: business model, custom light,
 * jigsaw, then plain. Each path does its own cleanup, asks for materials through a callback,
 * builds geometry inside that callback and then calls OnUpdateFinish. In the jigsaw path, gap
 * geometry goes into this object's own mesh, while each brick becomes a CustomPlaneBrickMesh;
 * bricks with the same product and pattern indices are then merged. Most public members forward to
 * infobase and fall back to null, zero, false or a caller-given default when it is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraDor;
using Data.House.Client;
using ModelClass;
using HouseUtils;
using Data.House;

/*面模型*/
public class CustomPlaneMesh : CustomMesh
{
    //模型组
    public Dictionary<CMeshModel, List<ModelGroupCtl>> models;

    //整理的信息
    public CustomAreaInfo infobase { get; protected set; }

    //归属面
    public PlaneMeshKit belong_ { get; protected set; }
    /// <summary>
    /// Start offset of the owning plane kit, or 0 when there is no owner. InitTri and InitPolTri
    /// add it to infobase.offset to lift vertices along the plane normal.
    /// </summary>
    public int plane_start_offset
    {
        get
        {
            if (belong_ == null)
            {
                return 0;
            }
            return belong_.plane_start_offset;
        }
    }

    //数据
    public CSingeMesh database
    {
        // Null until infobase is set. GetCSingeMesh, GetDataPrt, model creation and the area sum
        // all read the area data through this getter, so each of them checks for null first.
        get
        {
            if (infobase == null)
            {
                return null;
            }
            return infobase.database;
        }
    }

    //顶点
    public List<Vector2> template_outs
    {
        // Outline read by GetTemplateOuts; null while there is no infobase.
        get
        {
            if (infobase == null)
            {
                return null;
            }
            return infobase.template_outs;
        }
    }
    /// <summary>
    /// InitModelInfo uses this outline to centre and size a spawned model. Only its bounding box is
    /// used, rounded to whole units.
    /// </summary>
    public List<Vector2> zoom_jgg_outs
    {
        get
        {
            if (infobase == null)
            {
                return null;
            }
            return infobase.zoom_jgg_outs;
        }
    }
    /// <summary>
    /// Outer contours passed to the jigsaw layout and to the whole-area triangulation in
    /// InitMeshJigsawGap.
    /// </summary>
    public List<List<Vector2>> last_template_outs
    {
        get
        {
            if (infobase == null)
            {
                return null;
            }
            return infobase.last_template_outs;
        }
    }
    /// <summary>
    /// Hole contours. Every reader in this class first combines them with
    /// PlaneHelper.Cli.UnionEvenOdd, so holes are merged under the even-odd fill rule before any
    /// triangulation or layout uses them.
    /// </summary>
    public List<List<Vector2>> last_template_hole
    {
        get
        {
            if (infobase == null)
            {
                return null;
            }
            return infobase.last_template_hole;
        }
    }
    /// <summary>
    /// Distance of this area along the plane normal. It is added to plane_start_offset when gap
    /// vertices are lifted, for example 20 + 100 = 120 units.
    /// </summary>
    public int offset
    {
        get
        {
            if (infobase == null)
            {
                return 0;
            }
            return infobase.offset;
        }
    }
    /// <summary>
    /// This bound and the three below return 0 without infobase, so callers cannot tell a missing
    /// area from a box that touches the origin.
    /// </summary>
    public int template_minx
    {
        get
        {
            if (infobase == null)
            {
                return 0;
            }
            return infobase.template_minx;
        }
    }
    public int template_maxx
    {
        get
        {
            if (infobase == null)
            {
                return 0;
            }
            return infobase.template_maxx;
        }
    }
    public int template_miny
    {
        get
        {
            if (infobase == null)
            {
                return 0;
            }
            return infobase.template_miny;
        }
    }
    public int template_maxy
    {
        get
        {
            if (infobase == null)
            {
                return 0;
            }
            return infobase.template_maxy;
        }
    }
    /// <summary>
    /// The _zl getters read the separate template_*_zl members of infobase, not the plain template
    /// bounds above.
    /// </summary>
    public List<List<Vector2>> outs_zl
    {
        get
        {
            if (infobase == null)
            {
                return null;
            }
            return infobase.template_outs_zl;
        }
    }
    public int minx_zl
    {
        get
        {
            if (infobase == null)
            {
                return 0;
            }
            return infobase.template_minx_zl;
        }
    }
    public int maxx_zl
    {
        get
        {
            if (infobase == null)
            {
                return 0;
            }
            return infobase.template_maxx_zl;
        }
    }
    public int miny_zl
    {
        get
        {
            if (infobase == null)
            {
                return 0;
            }
            return infobase.template_miny_zl;
        }
    }
    public int maxy_zl
    {
        get
        {
            if (infobase == null)
            {
                return 0;
            }
            return infobase.template_maxy_zl;
        }
    }

    //标签位置
    public Vector2? lable_center { get; protected set; }

    //平摊三角形中心的点
    public List<Vector2> area_singe_points { get; protected set; }

    //平摊三角形中心的点 三角形
    public List<int> area_singe_ts { get; protected set; }

    //平摊砖
    public List<CustomPlaneBrickMesh> bricks { get; protected set; }

    /// <summary>
    /// Layout that InitCaseHaveJigsaw builds from the jigsaw type and parameters. The other build
    /// paths do not reset it, so it keeps the last layout built.
    /// </summary>
    public JigsawBase jigsaw { get; protected set; }

    /// <summary>
    /// Order matters: a business model wins over a custom light, and a custom light wins over a
    /// jigsaw. The plain path runs only when none of these apply. Each branch then removes what it
    /// needs removed before loading materials.
    /// </summary>
    public override void Init()
    {
        if (CheckHaveBusinessModel())
        {
            InitCaseHaveBusinessModel();
        }
        else if (CheckHaveCustomLight())
        {
            InitCaseHaveCustomLight();
        }
        else if (CheckIsJigsaw())
        {
            InitCaseHaveJigsaw();
        }
        else
        {
            InitCaseNoJigsaw();
        }
    }

    /// <summary>
    /// 初始化:基础模型
    /// </summary>
    protected virtual void InitCaseHaveBusinessModel()
    {
        // One product slot is enough for a single model. The jigsaw path asks the layout for its
        // count instead.
        CheckCreateProducts(1);

        DestroyHighlightEffect();
        DestroyBricks();

        // The mesh and the model are built inside the material callback, so OnUpdateFinish runs
        // only after both steps.
        FindMaterailDefault(this, () =>
        {
            InitMeshJigsawNone();
            // Respawns the model only when b_update_mng is set. Otherwise the models already
            // spawned stay as they are.
            InitModel();

            OnUpdateFinish();
        });


    }
    #region MyRegion

    /// <summary>
    /// The b_update_mng gate keeps a routine refresh from destroying and respawning the model.
    /// SetStartUV sets the flag before it calls Init.
    /// </summary>
    void InitModel()
    {
        if (!b_update_mng)
        {
            return;
        }
        DestroyModels();
        CreateModel();
    }

    /// <summary>
    /// Walks database, mb and coms level by level. It returns the first entry, or null if any level
    /// is missing or the list is empty.
    /// </summary>
    public CMeshModel GetFirstHQBData()
    {
        if (database == null)
        {
            return null;
        }
        if (database.mb == null)
        {
            return null;
        }
        if (database.mb.coms == null)
        {
            return null;
        }
        if (database.mb.coms.Count == 0)
        {
            return null;
        }

        return database.mb.coms[0];
    }

    /// <summary>
    /// Spawns a model only for the first entry of mb.coms, and only when infobase allows model
    /// creation. Any failed check ends the method with nothing spawned.
    /// </summary>
    void CreateModel()
    {
        if (infobase == null)
        {
            return;
        }
        if (!infobase.CheckCanCreateModel())
        {
            return;
        }
        if (database == null)
        {
            return;
        }
        if (database.mb == null)
        {
            return;
        }
        if (database.mb.coms == null)
        {
            return;
        }
        if (database.mb.coms.Count <= 0)
        {
            return;
        }

        var model = database.mb.coms[0];
        if (model == null || model.com == null)
        {
            return;
        }
        // componentID is stored as a string, so an id that does not parse as a number stops
        // creation quietly.
        long key = -1;
        if (!long.TryParse(model.com.componentID, out key))
        {
            return;
        }

        BasicComponent basicComponent = SceneInterfaceFunHelper.GetBasicComponent(key);
        if (basicComponent == null)
        {
            return;
        }

        //确定位置
        SceneInterfaceFunHelper.CreateModelDW(basicComponent, model.com, (_obj) =>
        {
            // Runs when CreateModelDW hands over the spawned object. The object is recorded in
            // models and placed only when it carries a ModelGroupCtl.
            if (_obj == null)
            {
                return;
            }
            //初始化位置信息
            var modelGroup = _obj.GetComponent<ModelGroupCtl>();
            if (modelGroup != null)
            {
                // Dictionary.Add throws on a key that is already present. The dictionary must
                // therefore have been cleared, as InitModel does by calling DestroyModels before
                // CreateModel.
                models.Add(model, new List<ModelGroupCtl>() { modelGroup });
                InitModelInfo(modelGroup);
            }
        }, transform);
    }

    /// <summary>
    /// Sets the rotation, position, size and parent of a spawned model so that it fills the
    /// bounding box of zoom_jgg_outs on the owning plane. It stops early when there is no owner
    /// kit, kit info, outline or area data.
    /// </summary>
    void InitModelInfo(ModelGroupCtl m)
    {
        if (m == null)
        {
            return;
        }
        if (this.belong == null)
        {
            return;
        }
        var p = this.belong as PlaneMeshKit;
        if (p == null || p.info == null)
        {
            return;
        }
        if (this.zoom_jgg_outs == null)
        {
            return;
        }
        // The box is rounded to whole units. For example, x spanning 10.4 to 1200.6 gives minx 10
        // and maxx 1201: a width of 1191 and a centre x of 605.5.
        var minx = (int)Mathf.RoundToInt(GeometryHelper.GetMinX(this.zoom_jgg_outs));
        var maxx = (int)Mathf.RoundToInt(GeometryHelper.GetMaxX(this.zoom_jgg_outs));
        var miny = (int)Mathf.RoundToInt(GeometryHelper.GetMinY(this.zoom_jgg_outs));
        var maxy = (int)Mathf.RoundToInt(GeometryHelper.GetMaxY(this.zoom_jgg_outs));
        var center = new Vector2((minx + maxx) * 0.5f, (miny + maxy) * 0.5f);

        // The owning kit maps the 2D centre into 3D space.
        var target = p.Vector2ToVector3(center);

        if (database == null)
        {
            return;
        }
        var singe = database as CPlaneArea;
        if (singe != null)
        {
            // Only CPlaneArea data carries an offset. The model is pushed along the plane's
            // forward by that offset plus the kit's start offset, for example 20 + 100 = 120
            // units.
            target += p.forward * (float)(singe.offset + p.plane_start_offset);
        }

        // The model faces against the plane's forward and keeps the plane's up as its up.
        var eula = Quaternion.LookRotation(-1 * p.forward, p.up).eulerAngles;
        m.transform.eulerAngles = eula;

        // Rotation in whole quarter turns through integer division. For example, 180 degrees gives
        // n = 2, and 135 rounds to 135 and gives n = 1. A spell-plate business model is always
        // left unrotated.
        int n = Mathf.RoundToInt(GetRoatate()) / 90;
        if (CheckHaveBusinessModelIsSpellPlate())
        {
            n = 0;
        }
        m.transform.eulerAngles = new Vector3(eula.x, eula.y, eula.z + n * 90);

        // Plane coordinates are divided by 1000 to get scene units. The sizes passed to SetSize
        // below are not divided.
        m.transform.position = target / 1000f;

        // An even number of quarter turns keeps the x extent as length. An odd number swaps them:
        // a 2000 by 600 box turned once gets SetSize(600, 2000, height).
        if (n % 2 == 0)
        {
            int length = maxx - minx;
            int width = maxy - miny;
            // Height comes from the model's own zoomThick, rounded, not from the plane.
            int height = Mathf.RoundToInt((float)(m.zoomThick));

            m.SetSize(new Vector3(length, width, height));
        }
        else
        {
            int width = maxx - minx;
            int length = maxy - miny;
            int height = Mathf.RoundToInt((float)(m.zoomThick));

            m.SetSize(new Vector3(length, width, height));
        }

        // Assigning Transform.parent keeps the world position and rotation by default, so the pose
        // set above survives the reparenting.
        m.transform.parent = transform;

    }

    /// <summary>
    /// Destroys the game object of every tracked model, skipping null lists and null entries, then
    /// empties the dictionary. The dictionary object itself is kept, so later Add calls reuse it.
    /// </summary>
    protected void DestroyModels()
    {
        if (models != null)
        {
            foreach (KeyValuePair<CMeshModel, List<ModelGroupCtl>> pair in models)
            {
                if (pair.Value != null)
                {
                    for (int i = 0; i < pair.Value.Count; i++)
                    {
                        if (pair.Value[i] == null)
                        {
                            continue;
                        }
                        // DestroyImmediate removes the object at once rather than at the end of
                        // the frame, so a replacement spawned right after never shares the scene
                        // with it.
                        DestroyImmediate(pair.Value[i].gameObject);
                    }
                }
            }
            models.Clear();
        }
    }
    #endregion
    /// <summary>
    /// 初始化:特殊灯光
    /// </summary>
    protected virtual void InitCaseHaveCustomLight()
    {
        // The light path uses a single product.
        CheckCreateProducts(1);

        DestroyModels();
        DestroyBricks();

        // Render models take the Not_UNITY_WEBGL light path with no material lookup and no
        // waiting. Otherwise the light material is loaded first and the mesh is built in its
        // callback.
        if (CheckIsRenderModel())
        {
            DestroyHighlightEffect();
            InitMeshJigsawNone();

            Not_UNITY_WEBGL_InitRenderCustomLight();

            OnUpdateFinish();
        }
        else
        {
            FindMaterailLight(this, () =>
            {
                // length and width feed the UV computation. Here both are forced to 1000 before
                // the light mesh is built.
                this.length = (float)1000.0;
                this.width = (float)1000.0;
                InitMeshJigsawNone();
                InitMeshLight();
                OnUpdateFinish();
            });
        }
    }

    /// <summary>
    /// Colour and intensity come from infobase, falling back to the ConstCfg plane defaults. Range
    /// is not passed on to the mesh.
    /// </summary>
    protected void InitMeshLight()
    {
        if (infobase == null)
        {
            return;
        }
        Color c = infobase.GetCustomLightPlaneColor(ConstCfg.default_color_plane);
        int i = infobase.GetCustomLightPlaneIntensity(ConstCfg.default_intensity_plane);
        InitMeshLight(c, i);
    }

    /// <summary>
    /// 初始化:带有拼花类型
    /// </summary>
    protected virtual void InitCaseHaveJigsaw()
    {
        DestroyBricks();
        // The layout must exist before products are created, because the layout supplies the
        // product count. The rotation and start UV are read again later, in the callback.
        jigsaw = JigsawBase.Get((JigsawType)GetJigsawType(), GetJigsawPar());
        CheckCreateProducts(jigsaw.GetNeedProductNum());

        DestroyModels();
        DestroyHighlightEffect();

        // The gap product and its material are prepared first. The callback then builds the gaps
        // into this mesh and spawns the bricks.
        CheckCreateGapProduct();
        FindMaterailGap(this, () =>
        {
            List<JigsawBase.JigsawInfo> infos = new List<JigsawBase.JigsawInfo>();
            if (jigsaw != null)
            {
                // Holes are merged with the even-odd rule before the layout cuts bricks. The
                // layout receives the outer contours, merged holes, start UV and rotation.
                var holelist = PlaneHelper.Cli.UnionEvenOdd(last_template_hole);
                JigsawBase.JigsawInfo info = jigsaw.GetJigsawBricks(last_template_outs, holelist, GetStartUV(), GetRoatate());
                infos.Add(info);
            }

            InitMeshJigsawGap(infos);
            // The merge into one brick per group runs only after every product's brick materials
            // have reported back through the callback.
            InitMeshJigsawBricks(infos, (List<List<CustomPlaneBrickMesh>> lists) =>
            {
                InitMeshJigsawBricksUnio(lists);
            });
            OnUpdateFinish();
        });
    }

    /// <summary>
    /// Fills shared vertex, index and UV lists with straight gap strips (InitTri) and with
    /// triangulated gap polygons (InitPolTri), then builds one mesh from them. It separately
    /// triangulates the whole outline with its holes to get the points and triangles that
    /// GetLableCenter uses for the label.
    /// </summary>
    protected void InitMeshJigsawGap(List<JigsawBase.JigsawInfo> jss)
    {
        List<Vector3> last_vss = new List<Vector3>();
        List<int> last_tss = new List<int>();
        List<Vector2> last_uvss = new List<Vector2>();

        InitTri(jss, last_vss, last_tss, last_uvss);
        InitPolTri(jss, last_vss, last_tss, last_uvss);

        // Both kinds of gap geometry end up in this single mesh.
        InitMesh(last_vss, last_tss, last_uvss);

        var holelist = PlaneHelper.Cli.UnionEvenOdd(last_template_hole);
        // This triangulation covers the whole area, not the gaps. Its points and triangles are
        // kept for later use.
        var singe_t = PlaneHelper.p2t.GetTrianglesNew(last_template_outs, new List<List<List<Vector2>>>() { holelist });

        area_singe_points = singe_t.points;
        area_singe_ts = singe_t.triangles;
        lable_center = GeometryHelper.GetLableCenter(area_singe_points, area_singe_ts);

    }
    
    /// <summary>
    /// Concatenates the point lists of all gaps and numbers the points in order, so each gap's
    /// points are read directly as consecutive triangles. Each gap's point count should therefore
    /// be a multiple of three: 6 points give indices 0 to 5, which are two triangles.
    /// </summary>
    private void InitTri(List<JigsawBase.JigsawInfo> jss, List<Vector3> last_vss, List<int> last_tss,
        List<Vector2> last_uvss)
    {
        List<Vector2> triPoints = new List<Vector2>();
        List<int> triIndexs = new List<int>();
        //三角形计算
        if (jss != null)
        {
            for (int i = 0; i < jss.Count; i++)
            {
                JigsawBase.JigsawInfo info = jss[i];
                if (info == null || info.gaps == null)
                {
                    continue;
                }

                for (int j = 0; j < info.gaps.Count; j++)
                {
                    JigsawBase.BrickGap gap = info.gaps[j];
                    if (gap == null || gap.points == null)
                    {
                        continue;
                    }
                    List<Vector2> ps = gap.points;
                    List<int> _ts = new List<int>();
                    for (int _i = 0; _i < gap.points.Count; _i++)
                    {
                        // _ts.Count equals _i at this point, so the list becomes 0, 1, 2 and so
                        // on.
                        _ts.Add(_ts.Count);
                    }
                    
                    int start = triPoints.Count;
                    triPoints.AddRange(ps);
                    // Local indices are shifted by the points already gathered. A second gap after
                    // 6 points gets 6, 7, 8 and so on.
                    triIndexs.AddRange(GeometryHelper.AddNumber(_ts, start));
                }
            }
        }
        
        var vss = Vector2ToVector3(triPoints);
        // Vertices are lifted along the normal by the kit offset plus the area offset. With no
        // owner, GetForward is zero and nothing moves.
        GeometryHelper.Move(GetForward() * (plane_start_offset + offset), vss);
        // UVs come from the flat 2D points, using this mesh's length, width, zoom, rotation and
        // start values.
        var uvs = PlaneHelper.Plane.GetUV(triPoints, length, width,
            GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV());

        // The forward here is taken from belong_ directly rather than through GetForward, so this
        // step needs an owner kit.
        PlaneHelper.Plane.TakePlaneTrianglesSort(vss, belong_.GetForward(), ref triIndexs);

        // Indices are rebased by the vertices already in the shared lists, so strips and polygons
        // can live in one mesh.
        int ptsNumLast = last_vss.Count;
        last_vss.AddRange(vss);
        last_tss.AddRange(GeometryHelper.AddNumber(triIndexs, ptsNumLast));
        last_uvss.AddRange(uvs);
    }

    /// <summary>
    /// Each gap outline with its holes is triangulated separately and appended. Unlike InitTri, the
    /// points here are polygon outlines, not ready-made triangles.
    /// </summary>
    private void InitPolTri(List<JigsawBase.JigsawInfo> jss, List<Vector3> last_vss, List<int> last_tss,
        List<Vector2> last_uvss)
    {
        if (jss != null)
        {
            for (int i = 0; i < jss.Count; i++)
            {
                JigsawBase.JigsawInfo info = jss[i];
                if (info == null || info.gaps == null)
                {
                    continue;
                }

                for (int j = 0; j < info.gaps.Count; j++)
                {
                    JigsawBase.BrickGap gap = info.gaps[j];
                    if (gap == null || gap.use_outs_list_gap == null)
                    {
                        continue;
                    }
                    var t_ = PlaneHelper.p2t.GetTrianglesNew(gap.use_outs_list_gap, new List<List<List<Vector2>>>
                        { gap.use_holes_list_gap });
                    var ts = t_.triangles;
                    var pts = t_.points;

                    // UVs are taken from the flat points before the lift. The lift and the sort
                    // use GetForward, which is zero when there is no owner.
                    var bvss = Vector2ToVector3(pts);
                    var uvs = PlaneHelper.Plane.GetUV(pts, length, width,
                        GetZoomU(), GetZoomV(), GetRoatate(), GetStartU(), GetStartV());
                    
                    GeometryHelper.Move(GetForward() * (plane_start_offset + offset), bvss);
                    PlaneHelper.Plane.TakePlaneTrianglesSort(bvss, GetForward(), ref ts);

                    int ptsNumLast = last_vss.Count;
                    last_vss.AddRange(bvss);
                    last_tss.AddRange(GeometryHelper.AddNumber(ts, ptsNumLast));
                    last_uvss.AddRange(uvs);
                }
            }
        }
    }

    /// <summary>
    /// Creates one CustomPlaneBrickMesh per brick, groups the bricks by product and pattern index,
    /// and runs one material lookup per product. Each brick is initialised when its product's
    /// materials arrive. callback fires once, with the groups, after the last product lookup
    /// finishes. With no bricks, dic_bs stays empty and callback never fires.
    /// </summary>
    protected void InitMeshJigsawBricks(List<JigsawBase.JigsawInfo> jss, System.Action<List<List<CustomPlaneBrickMesh>>> callback)
    {
        List<List<CustomPlaneBrickMesh>> lists = new List<List<CustomPlaneBrickMesh>>();

        //创建CustomPlaneBrickMesh
        if (jss != null)
        {
            for (int i = 0; i < jss.Count; i++)
            {
                JigsawBase.JigsawInfo info = jss[i];

                if (info == null || info.bricks == null)
                {
                    continue;
                }

                for (int j = 0; j < info.bricks.Count; j++)
                {
                    JigsawBase.Brick b = info.bricks[j];
                    if (b == null)
                    {
                        continue;
                    }

                    //创建
                    CustomPlaneBrickMesh cb = CreateGameObject().AddComponent<CustomPlaneBrickMesh>();
                    // Each brick starts with a one-brick data list and this surface as its owner.
                    cb.SetData(b.product_index, b.huawen_index, new List<JigsawBase.Brick>() { b }, this);
                    // The brick is recorded right away, so DestroyBricks can remove it even if the
                    // merge never runs.
                    bricks.Add(cb);
                    //合并
                    bool save = false;
                    // Linear search for a group with the same product and pattern indices. Bricks
                    // (1,0), (2,0), (1,0) end up as two groups: [first, third] and [second].
                    for (int k = 0; k < lists.Count; k++)
                    {
                        var _l = lists[k];
                        if (_l == null || _l.Count == 0 || _l[0] == null)
                        {

                        }
                        else if (_l[0].product_index == b.product_index && _l[0].huawen_index == b.huawen_index)
                        {
                            _l.Add(cb);
                            save = true;
                            break;
                        }
                    }
                    if (!save)
                    {
                        lists.Add(new List<CustomPlaneBrickMesh>() { cb });
                    }
                }
            }
        }

        //创建材质
        int complete_num = 0;
        // Groups are nested by product index and then pattern index. The outer key is the unit of
        // one material lookup.
        Dictionary<byte, Dictionary<byte, List<CustomPlaneBrickMesh>>> dic_bs = new Dictionary<byte, Dictionary<byte, List<CustomPlaneBrickMesh>>>();
        for (int i = 0; i < lists.Count; i++)
        {
            var _l = lists[i];
            if (_l == null || _l.Count == 0 || _l[0] == null)
            {
                continue;
            }

            byte p = _l[0].product_index;
            byte h = _l[0].huawen_index;
            if (dic_bs.ContainsKey(p))
            {
                var sub_dic = dic_bs[p];
                if (!sub_dic.ContainsKey(h))
                {
                    sub_dic.Add(h, _l);
                }
            }
            else
            {
                var sub_dic = new Dictionary<byte, List<CustomPlaneBrickMesh>>();
                sub_dic.Add(h, _l);
                dic_bs.Add(p, sub_dic);
            }
        }
        foreach (var _b in dic_bs)
        {
            var p = _b.Key;
            var dic = _b.Value;
            // One lookup per product. complete_num is shared by all the callbacks and counts
            // finished lookups.
            CustomMesh.FindMaterailBrick(this, p, dic, () =>
            {
                complete_num++;
                //初始化数据
                foreach (var _dic in dic)
                {
                    if (_dic.Value != null)
                    {
                        for (int i = 0; i < _dic.Value.Count; i++)
                        {
                            if (_dic.Value[i] == null)
                            {
                                continue;
                                
                            }
                            // Each brick in this product's groups is built now that its materials
                            // are ready.
                            _dic.Value[i].Init();
                        }
                    }
                }
                // Only the callback that brings the count up to the number of products passes the
                // groups on, so callback runs once.
                if (complete_num == dic_bs.Count)
                {
                    callback?.Invoke(lists);
                }
            });
        }
    }

    /// <summary>
    /// Collapses each group into its first brick. The brick data, vertices, triangles and UVs of
    /// all members are concatenated into that brick, and the other members' objects are destroyed.
    /// bricks is then replaced by the survivors, one per group.
    /// </summary>
    protected void InitMeshJigsawBricksUnio(List<List<CustomPlaneBrickMesh>> lists)
    {
        if (lists == null)
        {
            return;
        }
        List<CustomPlaneBrickMesh> new_bricks = new List<CustomPlaneBrickMesh>();
        for (int i = 0; i < lists.Count; i++)
        {
            var _l = lists[i];
            if (_l == null)
            {
                continue;
            }
            if (_l.Count == 0)
            {
                continue;
            }

            CustomPlaneBrickMesh m_m = _l[0];
            if (m_m == null)
            {
                continue;
            }

            List<Vector3> all_vss = new List<Vector3>();
            List<int> all_tcc = new List<int>();
            List<Vector2> all_uvs = new List<Vector2>();
            List<JigsawBase.Brick> all_bs = new List<JigsawBase.Brick>();
            for (int k = 0; k < _l.Count; k++)
            {
                CustomPlaneBrickMesh k_i = _l[k];
                if (k_i == null)
                {

                }
                else
                {
                    if (k_i.data != null && k_i.data.Count > 0)
                    {
                        for (int l = 0; l < k_i.data.Count; l++)
                        {
                            // Contains keeps a brick listed once even if several members share it.
                            if (!all_bs.Contains(k_i.data[l]))
                            {
                                all_bs.Add(k_i.data[l]);
                            }
                        }
                    }

                    // Triangle indices are rebased by the vertices already gathered. For a second
                    // brick after 4 vertices, index 0 becomes 4.
                    int num_vss = all_vss.Count;
                    all_vss.AddRange(k_i.vector3s_mm);
                    all_tcc.AddRange(GeometryHelper.AddNumber(k_i.triangles, num_vss));
                    all_uvs.AddRange(k_i.uvs);

                    if (k_i != m_m)
                    {
                        // Destroy defers removal to the end of the frame. The member's mesh data
                        // has already been copied above.
                        Destroy(k_i.gameObject);
                    }
                }
            }

            //设置数据
            m_m.SetData(all_bs, this, all_vss, all_tcc, all_uvs);
            new_bricks.Add(m_m);
        }

        // The old list still referenced the destroyed members. Replacing it leaves only the merged
        // bricks.
        this.bricks = new_bricks;
    }

    /// <summary>
    /// Creates the list when it is missing, so code that runs afterwards can add to bricks without
    /// a null check. The list is emptied after the objects are destroyed.
    /// </summary>
    protected void DestroyBricks()
    {
        if (this.bricks == null)
        {
            this.bricks = new List<CustomPlaneBrickMesh>();
        }
        for (int i = 0; i < this.bricks.Count; i++)
        {
            if (this.bricks[i] == null)
            {
                continue;
            }
            // Destroy, unlike DestroyImmediate, leaves the objects in place until the end of the
            // frame.
            Destroy(this.bricks[i].gameObject);
        }
        this.bricks.Clear();

    }

    /// <summary>
    /// 初始化:无特殊类型
    /// </summary>
    protected virtual void InitCaseNoJigsaw()
    {
        // Plain path: one product, full cleanup, default material, and then the overridable mesh
        // build.
        CheckCreateProducts(1);

        DestroyModels();
        DestroyHighlightEffect();
        DestroyBricks();

        FindMaterailDefault(this, () =>
        {
            InitMeshJigsawNone();
            OnUpdateFinish();
        });


    }
    /// <summary>
    /// Empty here. Subclasses supply the mesh for the plain, model and light paths.
    /// </summary>
    protected virtual void InitMeshJigsawNone()
    {
    }

    //工具
    public Vector3 GetForward()
    {
        // Returns the zero vector without an owner, so offsets multiplied by it leave vertices
        // where they are.
        if (belong_ == null)
        {
            return Vector3.zero;
        }
        return belong_.GetForward();
    }

    //搜索
    public override CSingeMesh GetCSingeMesh()
    {
        return database;
    }

    //数据
    public override System.Object GetDataPrt()
    {
        // Returns the same area data object as GetCSingeMesh.
        return database;
    }


    //轮廓
    public List<CustomLineInfo> GetLineInfos()
    {
        if (infobase == null)
        {
            return null;
        }
        return infobase.GetLineInfos();
    }

    //模型
    public List<ModelGroupCtl> GetModelsHQB()
    {
        // Flattens every tracked model list into a new list. It returns an empty list, not null,
        // when models is null, and null entries inside a list are copied through.
        List<ModelGroupCtl> _output = new List<ModelGroupCtl>();
        if (models == null)
        {
            return _output;
        }
        foreach (KeyValuePair<CMeshModel, List<ModelGroupCtl>> pair in models)
        {
            if (pair.Value != null)
            {
                _output.AddRange(pair.Value);
            }
        }
        return _output;
    }


    #region

    //特殊标记
    //是否有边条
    public bool CheckEdgebar()
    {
        // This flag check and the ones that follow return false without infobase, so a missing
        // area reads as having no such feature.
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckEdgebar();
    }

    //是否有阴角
    public bool CheckYinJiao()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckYinJiao();
    }

    //是否有阳角
    public bool CheckYangJiao()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckYangJiao();
    }

    public bool CheckIsRect()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckIsRect();
    }

    //是否有子物体面
    public bool CheckNotHaveChild()
    {
        // Also false without infobase, which is the same answer as an area that has children.
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckNotHaveChild();
    }

    //是否存在自定义灯光的面
    public bool CheckHaveCustomLightPlane()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckHaveCustomLightPlane();
    }

    public bool CheckHaveCustomLightLDD()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckHaveCustomLightLDD();
    }

    public bool CheckHaveCustomLightEdgeBar()
    {
        if (infobase == null)
        {
            return false;
        }
        return infobase.CheckHaveCustomLightEdgeBar();
    }

    // 是否从属于预置物
    public bool CheckHQBIsBelong(ModelGroupCtl modelGroupCtl)
    {
        // True when the given object appears in any tracked list, checked with List.Contains. Null
        // input or an empty dictionary gives false.
        if (modelGroupCtl == null)
        {
            return false;
        }
        if (models == null || models.Count == 0)
        {
            return false;
        }
        foreach (KeyValuePair<CMeshModel, List<ModelGroupCtl>> pair in models)
        {
            if (pair.Value == null)
            {
                continue;
            }
            if (!pair.Value.Contains(modelGroupCtl))
            {
                continue;
            }
            return true;
        }
        return false;
    }

    #endregion

    #region
    //改变数据:设置
    public void SetStartUV(Vector2 startuv)
    {
        // Setting the start UV marks infobase for re-initialisation and sets b_update_mng, so the
        // Init call below also respawns the business model through InitModel.
        if (infobase == null)
        {
            return;
        }
        infobase.SetStartUV(startuv);
        infobase.NotiInitTrue();
        b_update_mng = true;
        Init();
    }

    //改变数据：删除
    //改变数据
    public bool Delete()
    {
        if (infobase == null)
        {
            return false;
        }
        // Only the data is deleted here. The owner is then flagged for update so it can rebuild.
        // Returns false only when there is no infobase.
        infobase.Delete();

        if (this.belong != null)
        {
            this.belong.NotiUpdateTrue();
        }

        return true;
    }

    public void DeleteYinJiao()
    {
        if (infobase == null)
        {
            return;
        }
        // Unlike SetStartUV, this edit and the ones that follow only forward to infobase. They
        // neither call Init nor set b_update_mng here.
        infobase.DeleteYinJiao();
    }

    public void DeleteYangJiao()
    {
        if (infobase == null)
        {
            return;
        }
        infobase.DeleteYangJiao();
    }

    public void AddYinJiao()
    {
        if (infobase == null)
        {
            return;
        }
        infobase.AddYinJiao();
    }

    public void AddYangJiao()
    {
        if (infobase == null)
        {
            return;
        }
        infobase.AddYangJiao();
    }

    public void AddLightWith(string _color, int _intensity, int _range)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.AddLightWith(_color, _intensity, _range);
    }

    public void ChangeYinJiaoWidth(int v)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.ChangeYinJiaoWidth(v);
    }

    public void ChangeYangJiaoWidth(int v)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.ChangeYangJiaoWidth(v);
    }

    public void ChangeYinJiaoHight(int v)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.ChangeYinJiaoHeight(v);
    }

    public void ChangeYangJiaoHight(int v)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.ChangeYangJiaoHeight(v);
    }

    public void ChangeEdgeBarType(EdgeBarProfileType t)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.ChangeEdgeBarType(t);
    }

    public void DeleteLightWith()
    {
        if (infobase == null)
        {
            return;
        }
        infobase.DeleteLightWith();
    }

    public void ChangeEdgeBarWidth(int v)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.ChangeEdgeBarWidth(v);
    }

    public void ChangeEdgeBarHight(int v)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.ChangeEdgeBarHight(v);
    }

    /// <summary>
    /// infobase.offset is read by InitTri and InitPolTri on the next build, so the lift changes
    /// only after a rebuild.
    /// </summary>
    public void SetOffset(int v)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.SetOffset(v);
    }

    /// <summary>
    /// Moves the shown outline through infobase and shifts the texture start by the same delta. For
    /// example, dpos (50, -20) on start (0, 100) gives start (50, 80).
    /// </summary>
    public void Move(Vector2 dpos, List<Vector2> anchor_rect = null, Vector2? anchor_mm = null)
    {
        if (infobase == null)
        {
            return;
        }
        //显示数据
        infobase.Move(dpos, anchor_rect, anchor_mm);
        //实际数据
        this.SetStartU((float)(this.GetStartU() + dpos.x));
        this.SetStartV((float)(this.GetStartV() + dpos.y));
    }

    public void RotateByCtrlPoint(Vector2 w_point_mm)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.RotateByCtrlPoint(w_point_mm);
    }

    /// <summary>
    /// Replaces the first business model with another component. Every early failure calls
    /// calback(false) and returns false, including when the id already matches. true means creation
    /// was requested; calback(true) comes later, from the creation callback after Init.
    /// </summary>
    public bool ChangeMeshModel(long componentID, System.Action<bool> calback = null)
    {
        //检验参数
        if (infobase == null)
        {
            calback?.Invoke(false);
            return false;
        }
        if (!infobase.CheckCanCreateModel())
        {
            calback?.Invoke(false);
            return false;
        }
        if (database == null)
        {
            calback?.Invoke(false);
            return false;
        }

        //获得一个变量模型
        CMeshBusiness mb = database.GetCreateCMeshBusiness();
        if (mb == null)
        {
            calback?.Invoke(false);
            return false;
        }

        //获得原本的模型数据
        List<CMeshModel> hqbs = mb.GetCreateModels();
        if (hqbs == null)
        {
            calback?.Invoke(false);
            return false;
        }
        if (hqbs.Count == 0)
        {
            // An empty model list gets a blank entry, so the first slot can be read and compared.
            hqbs.Add(new CMeshModel());
        }
        if (hqbs[0] == null)
        {
            calback?.Invoke(false);
            return false;
        }

        ComponentModel hb_c = hqbs[0].GetComponentModel();
        if (hb_c == null)
        {
            calback?.Invoke(false);
            return false;
        }

        // Ids are compared as strings; a matching id counts as no change.
        if (hb_c.componentID == componentID.ToString())
        {
            calback?.Invoke(false);
            return false;
        }

        //生成新的模型数据和实体
        BasicComponent basicComponent = SceneInterfaceFunHelper.GetBasicComponent(componentID);
        if (basicComponent == null)
        {
            calback?.Invoke(false);
            return false;
        }

        //删除原本的模型:完成
        DestroyModels();

        //删除原本的模型数据:完成
        database.mb.coms.Clear();
        //确定位置
        if (database.mb.coms.Count == 0)
        {
            // The new CMeshModel is built from the spawned object and stored in both
            // database.mb.coms and models.
            SceneInterfaceFunHelper.CreateModelDW(basicComponent, (_obj) =>
            {
                if (_obj == null)
                {
                    return;
                }
                //初始化位置信息
                var modelGroup = _obj.GetComponent<ModelGroupCtl>();

                //关联数据
                CMeshModel cm = new CMeshModel();
                // The component data is generated from the spawned ModelGroupCtl, not copied from
                // basicComponent.
                cm.com = ModelConvertJson.ConvertComponent(modelGroup);
                database.mb.coms.Add(cm);

                models.Add(cm, new List<ModelGroupCtl>() { modelGroup });

                //通知状态改变
                NotiUpdateTrue();
                //通知刷新
                Init();
                // Init runs before the callback reports success. If b_update_mng is set, InitModel
                // destroys and respawns the model just recorded.
                calback?.Invoke(true);

            }
            , transform);

        }

        return true;
    }

    /// <summary>
    /// Works on the first dictionary entry whose list is not null. With a single entry, as
    /// CreateModel and ChangeMeshModel record it, that entry is the current model. On success, the
    /// component data is regenerated from the first object in the list.
    /// </summary>
    public void ChangeMeshModelTexture(BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
    {
        //数据
        List<ModelGroupCtl> _models = null;
        CMeshModel _cm = null;
        foreach (KeyValuePair<CMeshModel, List<ModelGroupCtl>> pair in models)
        {
            if (pair.Value != null)
            {
                _cm = pair.Key;
                _models = pair.Value;
                break;
            }
        }
        if (_models == null || _models.Count == 0 || _cm == null)
        {
            action?.Invoke(false);
            return;
        }

        HouseUtils.UModel.ChangeTexture(_models, fier, compontentConfig, (b) =>
        {
            if (b)
            {
                // Only the first object is written back into _cm.com.
                _cm.com = ModelConvertJson.ConvertComponent(_models[0]);
            }
            action?.Invoke(b);
        });
    }

    /// <summary>
    /// Same selection and write-back as ChangeMeshModelTexture, applied to materials instead of
    /// textures.
    /// </summary>
    public void ChangeMeshModelMaterial(BasicComponent compontentConfig, ModelAttrModifier fier, System.Action<bool> action)
    {
        //数据
        List<ModelGroupCtl> _models = null;
        CMeshModel _cm = null;
        foreach (KeyValuePair<CMeshModel, List<ModelGroupCtl>> pair in models)
        {
            if (pair.Value != null)
            {
                _cm = pair.Key;
                _models = pair.Value;
                break;
            }
        }
        if (_models == null || _models.Count == 0 || _cm == null)
        {
            action?.Invoke(false);
            return;
        }

        HouseUtils.UModel.ChangeMaterial(_models, fier, compontentConfig, (b) =>
        {
            if (b)
            {
                _cm.com = ModelConvertJson.ConvertComponent(_models[0]);
            }
            action?.Invoke(b);
        });
    }

    /// <summary>
    /// Empty here; subclasses may override it to mirror around center.
    /// </summary>
    public virtual void MirrorX(int center)
    {
        
    }
    public virtual void MirrorY(int center)
    {
        
    }
    #endregion



    #region 灯光
    //独特灯光
    public void SetCustomLightPlane(string _color, int _intensity, int _range)
    {
        // Each plane-light setter updates infobase and then rebuilds the light mesh with the
        // current colour and intensity.
        if (infobase == null)
        {
            return;
        }
        infobase.SetCustomLightPlane(_color, _intensity, _range);
        InitMeshLight();
    }
    public void SetCustomLightPlane()
    {
        if (infobase == null)
        {
            return;
        }
        infobase.SetCustomLightPlane();
        InitMeshLight();
    }
    public void SetCustomLightPlaneColor(Color c)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.SetCustomLightPlaneColor(c);
        InitMeshLight();
    }
    public void SetCustomLightPlaneIntensity(int i)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.SetCustomLightPlaneIntensity(i);
        InitMeshLight();
    }
    public void SetCustomLightPlaneRange(int i)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.SetCustomLightPlaneRange(i);
        InitMeshLight();
    }

    public Color GetCustomLightPlaneColor(Color default_v)
    {
        // Without infobase, the given default comes back unchanged. The other light getters in
        // this class behave the same way.
        if (infobase == null)
        {
            return default_v;
        }
        return infobase.GetCustomLightPlaneColor(default_v);
    }
    public int GetCustomLightPlaneIntensity(int default_v)
    {
        if (infobase == null)
        {
            return default_v;
        }

        return infobase.GetCustomLightPlaneIntensity(default_v);
    }
    public int GetCustomLightPlaneRange(int default_v)
    {
        if (infobase == null)
        {
            return default_v;
        }
        return infobase.GetCustomLightPlaneRange(default_v);
    }
    public LightZALREREN GetCustomLightPlane()
    {
        if (infobase == null)
        {
            return null;
        }
        return infobase.GetCustomLightPlane();
    }

    /// <summary>
    /// Empty here. The LDD setters call it after updating infobase so that subclasses can redraw.
    /// </summary>
    protected virtual void RefreshLDDLight()
    {
    }
    public void SetCustomLightLDD(string _color, int _intensity, int _range)
    {
        if (infobase == null)
        {
            return;
        }

        infobase.SetCustomLightLDD(_color, _intensity, _range);
        RefreshLDDLight();
    }

    public void SetCustomLightLDD()
    {
        if (infobase == null)
        {
            return;
        }
        infobase.SetCustomLightLDD();
        RefreshLDDLight();
    }
    public void SetCustomLightLDDColor(Color c)
    {
        if (infobase == null)
        {
            return;
        }

        infobase.SetCustomLightLDDColor(c);
        RefreshLDDLight();
    }
    public void SetCustomLightLDDIntensity(int i)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.SetCustomLightLDDIntensity(i);
        RefreshLDDLight();
    }
    public void SetCustomLightLDDRange(int i)
    {
        if (infobase == null)
        {
            return;
        }
        infobase.SetCustomLightLDDRange(i);
        RefreshLDDLight();
    }

    public Color GetCustomLightLDDColor(Color default_v)
    {
        if (infobase == null)
        {
            return default_v;
        }
        return infobase.GetCustomLightLDDColor(default_v);
    }
    public int GetCustomLightLDDIntensity(int default_v)
    {
        if (infobase == null)
        {
            return default_v;
        }
        return infobase.GetCustomLightLDDIntensity(default_v);
    }
    public int GetCustomLightLDDRange(int default_v)
    {
        if (infobase == null)
        {
            return default_v;
        }
        return infobase.GetCustomLightLDDRange(default_v);
    }
    public LightZALREREN GetCustomLightLDD()
    {
        if (infobase == null)
        {
            return null;
        }
        return infobase.GetCustomLightLDD();
    }


    /// <summary>
    /// Empty here. The edge-bar light setters call it after updating infobase.
    /// </summary>
    protected virtual void RefreshEdgeBarLight()
    {

    }
    public void SetCustomLightEdgeBar(string _color, int _intensity, int _range)
    {
        if (infobase == null)
        {
            return;
        }

        infobase.SetCustomLightEdgeBar(_color, _intensity, _range);
        RefreshEdgeBarLight();
    }

    public void SetCustomLightEdgeBar()
    {
        if (infobase == null)
        {
            return;
        }

        infobase.SetCustomLightEdgeBar();
        RefreshEdgeBarLight();
    }
    public void SetCustomLightEdgeBarColor(Color c)
    {
        if (infobase == null)
        {
            return;
        }

        infobase.SetCustomLightEdgeBarColor(c);
        RefreshEdgeBarLight();
    }
    public void SetCustomLightEdgeBarIntensity(int i)
    {
        if (infobase == null)
        {
            return;
        }

        infobase.SetCustomLightEdgeBarIntensity(i);
        RefreshEdgeBarLight();
    }
    public void SetCustomLightEdgeBarRange(int i)
    {
        if (infobase == null)
        {
            return;
        }

        infobase.SetCustomLightEdgeBarRange(i);
        RefreshEdgeBarLight();
    }

    public Color GetCustomLightEdgeBarColor(Color default_v)
    {
        if (infobase == null)
        {
            return default_v;
        }
        return infobase.GetCustomLightEdgeBarColor(default_v);
    }
    public int GetCustomLightEdgeBarIntensity(int default_v)
    {
        if (infobase == null)
        {
            return default_v;
        }
        return infobase.GetCustomLightEdgeBarIntensity(default_v);
    }
    public int GetCustomLightEdgeBarRange(int default_v)
    {
        if (infobase == null)
        {
            return default_v;
        }
        return infobase.GetCustomLightEdgeBarRange(default_v);
    }
    public LightZALREREN GetCustomLightEdgeBar()
    {
        if (infobase == null)
        {
            return null;
        }
        return infobase.GetCustomLightEdgeBar();
    }

    #endregion

    #region 生命周期
    protected override void OnDestroyDo()
    {
        // Base cleanup runs first. The model objects are then removed explicitly through
        // DestroyModels.
        base.OnDestroyDo();
        DestroyModels();
    }
    #endregion

    #region 原PlaneMesh的API
    public Vector2 Vector3ToVector2(Vector3 target)
    {
        // Every conversion goes through the owning kit. Without one, single values become zero and
        // lists come back new and empty, never null.
        if (belong_ == null)
        {
            return Vector2.zero;
        }
        return belong_.Vector3ToVector2(target);
    }
    public List<Vector2> Vector3ToVector2(List<Vector3> target)
    {
        List<Vector2> _target = new List<Vector2>();
        if (belong_ == null)
        {
            return _target;
        }
        _target = belong_.Vector3ToVector2(target);
        return _target;
    }
    public List<List<Vector2>> Vector3ToVector2(List<List<Vector3>> target)
    {
        List<List<Vector2>> _target = new List<List<Vector2>>();
        if (belong_ == null)
        {
            return _target;
        }
        _target = belong_.Vector3ToVector2(target);
        return _target;
    }

    public Vector3 Vector2ToVector3(Vector2 target)
    {
        if (belong_ == null)
        {
            return Vector3.zero;
        }
        return belong_.Vector2ToVector3(target);
    }
    public List<Vector3> Vector2ToVector3(List<Vector2> target)
    {
        List<Vector3> _target = new List<Vector3>();
        if (belong_ == null)
        {
            return _target;
        }
        _target = belong_.Vector2ToVector3(target);
        return _target;
    }
    public List<List<Vector3>> Vector2ToVector3(List<List<Vector2>> target)
    {
        List<List<Vector3>> _target = new List<List<Vector3>>();
        if (belong_ == null)
        {
            return _target;
        }
        _target = belong_.Vector2ToVector3(target);
        return _target;
    }
    #endregion
    #region ICalProductSurfaceArea
    /// <summary>
    /// Adds this surface's area plus every brick's area to the entry for the first product's p_id.
    /// For example, a surface of 2.5 with bricks of 1.0 and 0.5 adds 4.0. A null dic is replaced by
    /// a new dictionary and handed back through ref.
    /// </summary>
    public void GetProductSurfaceArea(ref Dictionary<long, float> dic)
    {
        if (database == null)
        {
            return;
        }
        if (database.mb == null)
        {
            return;
        }
        if (database.mb.products == null || database.mb.products.Count == 0)
        {
            return;
        }
        if (database.mb.products[0] == null)
        {
            return;
        }

        //获得计算使用的信息
        float v_area = this.GetArea();
        if (bricks != null)
        {
            for (int i = 0; i < bricks.Count; i++)
            {
                if (bricks[i] == null)
                {
                    continue;
                }
                v_area += bricks[i].GetArea();
            }
        }
        // Totals below 0.001 add nothing, so empty surfaces create no entries.
        if (v_area < 0.001f)
        {
            return;
        }
        if (dic == null)
        {
            dic = new Dictionary<long, float>();
        }

        long key = database.mb.products[0].p_id;
        if (dic.ContainsKey(key))
        {
            dic[key] += v_area;
        }
        else
        {
            dic.Add(key, v_area);
        }

        return;
    }


    #endregion



    /// <summary>
    /// Acts only when a plane light is set. Unset colour and intensity fall back to the ConstCfg
    /// plane defaults.
    /// </summary>
    protected override void Not_UNITY_WEBGL_InitRenderCustomLight()
    {
        if (infobase == null)
        {
            return;
        }
        if (infobase.CheckHaveCustomLightPlane())
        {
            Color c = infobase.GetCustomLightPlaneColor(ConstCfg.default_color_plane);
            int i = infobase.GetCustomLightPlaneIntensity(ConstCfg.default_intensity_plane);
            Not_UNITY_WEBGL_InitRenderCustomLight(c, i);
        }
    }

    public int GetTemplateX()
    {
        // These template getters return 0, or null for the outline, when there is no infobase.
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateX();
    }
    public int GetTemplateY()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateY();
    }
    public int GetTemplateMinX()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateMinX();
    }
    public int GetTemplateMaxX()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateMaxX();
    }
    public int GetTemplateMinY()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateMinY();
    }
    public int GetTemplateMaxY()
    {
        if (infobase == null)
        {
            return 0;
        }
        return infobase.GetTemplateMaxY();
    }
    public List<Vector2> GetTemplateOuts()
    {
        if (infobase == null)
        {
            return null;
        }
        return infobase.template_outs;
    }
}
