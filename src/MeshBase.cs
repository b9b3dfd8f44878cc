/*
 * Shared base for house mesh components. On awake it puts the object on the House layer and
 * attaches a filter, renderer and collider. Subclasses then pass millimetre vertex lists to
 * InitMesh, which stores them, converts them to metres and rebuilds the mesh and collider. Setting
 * the owner through SetBelong attaches the model-group and attribute-modifier scripts the first
 * time. The static FindMaterail overloads fetch textures for a texture ID asynchronously, bind
 * pooled materials and record the texture size in length and width, falling back to the wall-top
 * material when data is missing; MatName_TextureID picks a default material name and texture ID
 * from the mesh's type and its manager ancestors.
 */
using OpenCVForUnity.CoreModule;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using static UnityEngine.EventSystems.EventTrigger;

/// <summary>
/// 所有网格物体基类
/// </summary>
public class MeshBase : HouseComBase
{
    /// <summary>
    /// 窗帘盒旋转角度
    /// </summary>
    protected float rotate = 0;
    /// <summary>
    /// 底模起点，非纹理起点
    /// </summary>
    protected float u_start = 0;
    protected float v_start = 0;
    /// <summary>
    /// 给底模用的u_zoom v_zoom
    /// </summary>
    protected float u_zoom = 1;
    protected float v_zoom = 1;
    /// <summary>
    /// UVRect宽度
    /// </summary>
    public float length { get; protected set; } = 1000;
    /// <summary>
    /// UVRect长度
    /// </summary>
    public float width { get; protected set; } = 1000;

    /// <summary>
    /// Filled by InitComponent and null until OnAwakeDo has run. InitMesh uses meshf and meshb
    /// without a null check, so it must only run after awake.
    /// </summary>
    public MeshFilter meshf { get; protected set; }
    public MeshRenderer meshr { get; protected set; }
    public MeshCollider meshb { get; protected set; }

    /// <summary>
    /// Both are set by InitModelScript once belong is known. modelAM stays null while belong is
    /// null, and FindMaterail then skips recording the material name and texture ID.
    /// </summary>
    protected ModelGroupCtl modelGroup { get; set; }
    protected ModelAttrModifier modelAM { get; set; }

    /// <summary>
    /// 毫米单位的
    /// </summary>
    public List<Vector3> vector3s_mm { get; private set; }
    /// <summary>
    /// 三角形ID
    /// </summary>
    public List<int> triangles { get; private set; }
    /// <summary>
    /// UV
    /// </summary>
    public List<Vector2> uvs { get; private set; }

    /// <summary>
    /// InitComponent has to run before InitCastShadows, because the shadow setting writes to meshr,
    /// which exists only once the components are added.
    /// </summary>
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        gameObject.layer = LayerMask.NameToLayer("House");
        InitComponent();
        InitCastShadows();
    }
    /// <summary>
    /// 设置纹理长宽
    /// </summary>
    /// <param name="l">单位毫米</param>
    /// <param name="w"></param>
    protected void SetTextureLengthWidth(int l ,int w)
    {
        // The FindMaterail callers replace a non-positive size with 1000 before calling, so the
        // sizes they store here are positive.
        length = l;
        width = w;
    }
    /// <summary>
    /// 初始化组建
    /// </summary>
    protected void InitComponent()
    {
        // Each component is added only while its property is still null, so calling this again
        // adds no second copy.
        if (meshf == null)
        {
            meshf = gameObject.AddComponent<MeshFilter>();
        }
        if (meshr == null)
        {
            meshr = gameObject.AddComponent<MeshRenderer>();
        }
        if (meshb == null)
        {
            meshb = gameObject.AddComponent<MeshCollider>();
        }
    }
    /// <summary>
    /// 初始化阴影设置
    /// </summary>
    private void InitCastShadows()
    {
        // Meshes that have a CeilingPlaneMng among their ancestors cast no shadows. All others
        // keep the renderer's default mode.
        if (this.GetMngByParents<CeilingPlaneMng>() != null)
        {
            meshr.shadowCastingMode = ShadowCastingMode.Off;
        }
    }
    /// <summary>
    /// 初始化可操作脚本
    /// </summary>
    private void InitModelScript()
    {
        // The group controller lives on the owner's object. The first mesh with that owner adds
        // it, and later meshes reuse the same component.
        if (belong != null)
        {
            modelGroup = belong.gameObject.GetComponent<ModelGroupCtl>();
            if (modelGroup == null)
            {
                modelGroup = belong.gameObject.AddComponent<ModelGroupCtl>();
            }
        }
        else
        {
            Debug.Log("belong==null");
        }

        // ModelAttrModifier is added at most once per object, and only that first add registers
        // the object with the model viewer. That registration reads belong.transform, so it waits
        // until belong is set.
        modelAM = gameObject.GetComponent<ModelAttrModifier>();
        if (modelAM == null && belong != null)
        {
            modelAM = gameObject.AddComponent<ModelAttrModifier>();
            ModelViewer.ActivateModelViewer.AddModel(gameObject, belong.transform, true, true);
        }
    }
    /// <summary>
    /// 公共的查找材质并绑定，需要指定ID跟材质名称
    /// </summary>
    /// <param name="tid"></param>
    /// <param name="mat_name"></param>
    /// <param name="target"></param>
    /// <param name="callback"></param>
    protected static void FindMaterail(long? tid, string mat_name, Dictionary<byte, List<CustomPlaneBrickMesh>> target, Action callback)
    {
        // With nothing to texture, the callback runs at once and synchronously. Every other branch
        // also ends by invoking the callback once; in the texture case that happens only after the
        // asynchronous fetch returns.
        if (target == null || target.Count == 0)
        {
            callback?.Invoke();
            return;
        }
        // Without a texture ID or a material name, every mesh in every group falls back to the
        // default material.
        if (tid == null || string.IsNullOrEmpty(mat_name))
        {
            foreach (var kvs in target)
            {
                if (kvs.Value != null)
                {
                    for (int i = 0; i < kvs.Value.Count; i++)
                    {
                        kvs.Value[i]?.ApplyMaterialDefualt();
                    }
                }
            }
            callback?.Invoke();
            return;
        }
        SceneInterfaceFunHelper.GetTexture2D(tid.Value, (tex) =>
        {
            if (tex != null && tex.Count > 0)
            {
                foreach (var kvs in target)
                {
                    if (kvs.Value != null)
                    {
                        byte a = kvs.Key;
                        // Each key picks a texture by wrapping around the fetched list. With three
                        // textures, keys 0, 1, 2, 3 and 4 take textures 0, 1, 2, 0 and 1. The same
                        // key also selects the pooled material below.
                        ZalrerenTexture2D tex2D = tex[a % tex.Count];
                        for (int i = 0; i < kvs.Value.Count; i++)
                        {
                            // A mesh that is gone or has no renderer is skipped and gets no
                            // fallback material.
                            if (kvs.Value[i] == null || kvs.Value[i].meshr == null)
                            {
                                continue;
                            }
                            if (tex2D == null || tex2D.texture == null)
                            {
                                kvs.Value[i].ApplyMaterialDefualt();
                                continue;
                            }

                            // The texture's pixel size becomes the mesh's length and width. A zero
                            // or negative side becomes 1000, the same as the defaults; for
                            // example, a 0×512 texture gives 1000 and 512.
                            int w = tex2D.width;
                            int h = tex2D.height;
                            if (w <= 0)
                            {
                                w = 1000;
                            }
                            if (h <= 0)
                            {
                                h = 1000;
                            }
                            kvs.Value[i].SetTextureLengthWidth(w, h);

                            if (kvs.Value[i].modelAM != null)
                            {
                                kvs.Value[i].modelAM.MaterName = mat_name;
                                kvs.Value[i].modelAM.TextrueID = tid.Value;
                            }
                            // The renderer takes the pooled material as its shared material, so
                            // setting mainTexture below changes that material for every renderer
                            // using the same pool entry. The texture first goes through
                            // BilinearScaleTextureToPower with App.Instance.textureMaxValue as
                            // both bounds, and the ref may replace tex2D.texture.
                            kvs.Value[i].meshr.sharedMaterial = SceneInterfaceFunHelper.GetMaterialPool(tid.Value, mat_name, a);
                            TextureScale.BilinearScaleTextureToPower(ref tex2D.texture, App.Instance.textureMaxValue, App.Instance.textureMaxValue, true);
                            kvs.Value[i].meshr.sharedMaterial.mainTexture = tex2D.texture;
                        }
                    }
                }
            }
            else
            {
                // An empty or missing texture list also sends every mesh to the default material.
                foreach (var kvs in target)
                {
                    if (kvs.Value != null)
                    {
                        for (int i = 0; i < kvs.Value.Count; i++)
                        {
                            kvs.Value[i]?.ApplyMaterialDefualt();
                        }
                    }
                }
            }
            callback?.Invoke();
        });
    }
    /// <summary>
    /// 公共的查找材质并绑定，需要指定ID跟材质名称
    /// </summary>
    /// <param name="tid"></param>
    /// <param name="mat_name"></param>
    /// <param name="target"></param>
    /// <param name="callback"></param>
    protected static void FindMaterail(long? tid, string mat_name, MeshBase target, Action callback)
    {
        // Unlike the group overload, a mesh without a renderer gets no fallback here, and the
        // callback runs immediately.
        if (target == null || target.meshr == null)
        {
            callback?.Invoke();
            return;
        }
        if (tid == null || string.IsNullOrEmpty(mat_name))
        {
            target.ApplyMaterialDefualt();
            callback?.Invoke();
            return;
        }
        SceneInterfaceFunHelper.GetTexture2D(tid.Value, (tex) =>
        {
            if (tex != null && tex.Count > 0)
            {
                // Only the first fetched texture is used, and the material pool is asked for entry
                // 0, the same as key 0 in the group overload.
                ZalrerenTexture2D tex2D = tex[0];

                if (tex2D == null || tex2D.texture == null)
                {
                    target.ApplyMaterialDefualt();
                }
                else
                {
                    int w = tex2D.width;
                    int h = tex2D.height;
                    if (w <= 0)
                    {
                        w = 1000;
                    }
                    if (h <= 0)
                    {
                        h = 1000;
                    }
                    target.SetTextureLengthWidth(w, h);

                    if (target.modelAM != null)
                    {
                        target.modelAM.MaterName = mat_name;
                        target.modelAM.TextrueID = tid.Value;
                    }
                    target.meshr.sharedMaterial = SceneInterfaceFunHelper.GetMaterialPool(tid.Value, mat_name, 0);
                    TextureScale.BilinearScaleTextureToPower(ref tex2D.texture, App.Instance.textureMaxValue, App.Instance.textureMaxValue, true);
                    target.meshr.sharedMaterial.mainTexture = tex2D.texture;
                }
            }
            else
            {
                target.ApplyMaterialDefualt();
            }
            callback?.Invoke();
        });
    }
    /// <summary>
    /// 初始化Mesh
    /// </summary>
    /// <param name="vs"></param>
    /// <param name="ts"></param>
    /// <param name="uvs"></param>
    protected void InitMesh(List<Vector3> vs, List<int> ts, List<Vector2> uvs)
    {
        // The lists are kept by reference, not copied. Later changes by the caller show up in
        // vector3s_mm, triangles and uvs, but not in the built mesh.
        vector3s_mm = vs;
        triangles = ts;
        this.uvs = uvs;
        if (meshf.mesh == null)
        {
            meshf.mesh = new Mesh();
        }
        // Clearing first drops the old triangles, so a new vertex array that is shorter than the
        // old one is not checked against indices pointing past its end.
        meshf.mesh.Clear();
        // 16-bit indices reach only vertex 65535, so the mesh switches to 32-bit indices from
        // 65000 vertices on. For example, 70000 vertices use UInt32 and 1200 stay with UInt16.
        if (vs.Count >= 65000)
        {
            meshf.mesh.indexFormat = IndexFormat.UInt32;
        }
        else
        {
            meshf.mesh.indexFormat = IndexFormat.UInt16;
        }
        // Vertices arrive in millimetres and are stored in metres, so (1500, 0, 2500) becomes
        // (1.5, 0, 2.5). The uv list is used as given and needs one entry per vertex.
        meshf.mesh.vertices = MMToMArray(vs);
        meshf.mesh.triangles = ts.ToArray();
        meshf.mesh.uv = uvs.ToArray();
        // The collider gets the same mesh object as the filter, so it sees the new geometry
        // without a separate copy.
        meshb.sharedMesh = meshf.mesh;
        meshf.mesh.RecalculateBounds();
        meshf.mesh.RecalculateNormals();
        meshf.mesh.RecalculateTangents();

        //绑定渲染组件
        CustomLightMng.Add(meshf.gameObject)?.Init();
    }
    /// <summary>
    /// 初始化高亮效果
    /// </summary>
    /// <param name="curColor"></param>
    /// <param name="intensity"></param>
    protected void InitMeshLight(Color curColor, int intensity)
    {
        // The highlight is sized from GetArea, so it follows the mesh built by the last InitMesh.
        MeshFuns.MeshCustomLight.InitMeshLight(meshr, GetArea(), curColor, intensity, null);
    }
    protected void DestroyHighlightEffect()
    {
        MeshFuns.MeshCustomLight.ClearMeshLight(meshr);
    }
    /// <summary>
    /// Every fallback path in FindMaterail ends here. It binds the shared wall-top material and
    /// leaves length, width and modelAM unchanged.
    /// </summary>
    protected void ApplyMaterialDefualt()
    {
        if (meshr == null)
        {
            return;
        }
        meshr.sharedMaterial = MaterialManager.Instance.WallTopMaterial;
    }
    /// <summary>
    /// 设置归属体建的同时，初始化modelScript
    /// </summary>
    /// <param name="be"></param>
    protected override void SetBelong(HouseComBase be)
    {
        // base.SetBelong has to run first, because InitModelScript reads belong to find or create
        // the scripts.
        base.SetBelong(be);
        InitModelScript();
    }
    /// <summary>
    /// Sums the area of each triangle of the built mesh. InitMesh stores vertices in metres, so the
    /// result is in square metres: a 2000 × 1000 mm rectangle split into two triangles gives 2.
    /// Without a filter or mesh it returns 0.
    /// </summary>
    public float GetArea()
    {
        float ret = 0;
        if (meshf != null && meshf.mesh != null)
        {
            var m_data = meshf.mesh;
            var m_vs = m_data.vertices;
            var m_ts = m_data.triangles;
            if (m_vs != null && m_ts != null)
            {
                for (int i = 0; i < m_ts.Length; i += 3)
                {
                    ret += GeometryHelper.GetArea(m_vs[m_ts[i]], m_vs[m_ts[i + 1]], m_vs[m_ts[i + 2]]);
                }
            }
        }
        return ret;
    }
    /// <summary>
    /// Works on the points as given, with no unit change, so millimetre input gives square
    /// millimetres. The index list is read three at a time, and null input returns 0.
    /// </summary>
    public static float GetArea(List<Vector2> vs, List<int> ts)
    {
        float ret = 0;
        if (vs == null || ts == null)
        {
            return ret;
        }
        for (int i = 0; i < ts.Count; i += 3)
        {
            ret += GeometryHelper.GetArea(vs[ts[i]], vs[ts[i + 1]], vs[ts[i + 2]]);
        }
        return ret;
    }
    /// <summary>
    /// Returns a new list and leaves the input unchanged. MMToMArray does the same division by 1000
    /// into an array for Mesh.vertices.
    /// </summary>
    protected List<Vector3> MMToMList(List<Vector3> target)
    {
        List<Vector3> re = new List<Vector3>();
        for (int i = 0; i < target.Count; i++)
        {
            Vector3 curItem = target[i];
            re.Add(new Vector3(curItem.x / 1000, curItem.y / 1000, curItem.z / 1000));
        }
        return re;
    }

    protected Vector3[] MMToMArray(List<Vector3> target)
    {
        Vector3[] re = new Vector3[target.Count];
        for (int i = 0; i < target.Count; i++)
        {
            Vector3 curItem = target[i];
            re[i] = new Vector3(curItem.x / 1000, curItem.y / 1000, curItem.z / 1000);
        }
        return re;
    }

    private bool CheckIsYJX()
    {
        if (this is YJXMesh)
        {
            return true;
        }
        return false;
    }
    private bool CheckIsTJX()
    {
        if (this is TJXMesh)
        {
            return true;
        }
        return false;
    }
    private bool CheckIsEdgeBar()
    {
        if (this is EdgeBarMesh)
        {
            return true;
        }
        return false;
    }
    private bool CheckIsBrick()
    {
        if (this is CustomPlaneBrickMesh)
        {
            return true;
        }
        return false;
    }
    private bool CheckIsRound()
    {
        if (this is RoundMesh)
        {
            return true;
        }
        // A root plane counts as round only when the CustomCutLineMng found among its ancestors is
        // the same object as its owner's owner, belong.belong.
        if (this is CustomRootPlaneMesh)
        {
            CustomCutLineMng tmp = this.GetMngByParents<CustomCutLineMng>();
            if (tmp != null && tmp == belong.belong)
            {
                return true;
            }
        }
        return false;
    }
    private bool CheckIsHornyLine()
    {
        if (this is HornyLineMesh)
        {
            return true;
        }
        return false;
    }
    private bool CheckIsPX()
    {
        if (this is PlaneCustomPXMesh)
        {
            return true;
        }
        return false;
    }
    private bool CheckIsAreaWall()
    {
        // The area wall, ground and ceiling checks differ only in which PlaneMng subtype
        // GetMngByParents returns. A CustomPlaneMesh with no PlaneMng ancestor matches none of
        // them.
        if (this is CustomPlaneMesh curItem)
        {
            var temp = this.GetMngByParents<PlaneMng>();
            if (temp == null)
            {
                return false;
            }
            if (temp is WallPlaneMng curMng)
            {
                return true;
            }
        }
        return false;
    }
    private bool CheckIsTopWall()
    {
        if (this is CustomPlaneMesh curItem)
        {
            // The top and down wall checks need only the matching manager ancestor, not any
            // particular PlaneMng subtype.
            var temp = this.GetMngByParents<WallTopPlaneMng>();
            if (temp == null)
            {
                return false;
            }
            return true;
        }
        return false;
    }
    private bool CheckIsDownWall()
    {
        if (this is CustomPlaneMesh curItem)
        {
            var temp = this.GetMngByParents<WallDownPlaneMng>();
            if (temp == null)
            {
                return false;
            }
            return true;
        }
        return false;
    }
    private bool CheckIsAreaGround()
    {
        if (this is CustomPlaneMesh curItem)
        {
            var temp = this.GetMngByParents<PlaneMng>();
            if (temp == null)
            {
                return false;
            }
            if (temp is GroundPlaneMng curMng)
            {
                return true;
            }
        }
        return false;
    }
    private bool CheckIsAreaCeiling()
    {
        if (this is CustomPlaneMesh curItem)
        {
            var temp = this.GetMngByParents<PlaneMng>();
            if (temp == null)
            {
                return false;
            }
            if (temp is CeilingPlaneMng curMng)
            {
                return true;
            }
        }
        return false;
    }
    private bool CheckIsStraightPrism()
    {
        if (this is RoundMeshStraightPrism curItem)
        {
            return true;
        }
        // Any mesh type counts here, not only CustomPlaneMesh, as long as a StraightPrismMng is
        // among its ancestors.
        var temp = this.GetMngByParents<StraightPrismMng>();
        if (temp == null)
        {
            return false;
        }
        return true;
    }
    private bool CheckIsPC_CTS()
    {
        if (this is PCDownPlateMesh curItem)
        {
            return true;
        }
        return false;
    }
    private bool CheckIsPC_Up()
    {
        if (this is PCUpPlateMesh curItem)
        {
            return true;
        }
        return false;
    }
    private bool CheckIsPC_Other()
    {
        if (this is CustomPlaneMesh curItem)
        {
            var temp = this.GetMngByParents<PCPlaneStraightMng>();
            if (temp == null)
            {
                return false;
            }
            // A straight PC manager without a kit does not count.
            if (temp.kit == null)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    private bool CheckIsDW_MKS()
    {
        if (this is CustomPlaneMesh curItem)
        {
            var temp = this.GetMngByParents<DWPlaneUpDownMng>();
            if (temp == null)
            {
                return false;
            }
            if (temp.kit == null)
            {
                return false;
            }
            // The kit's plane type decides between the two door-window up/down cases; any other
            // plane type matches neither.
            if (temp.kit.planetype == PlaneType.mks)
            {
                return true;
            }
        }
        return false;
    }
    private bool CheckIsDW_CTS()
    {
        if (this is CustomPlaneMesh curItem)
        {
            var temp = this.GetMngByParents<DWPlaneUpDownMng>();
            if (temp == null)
            {
                return false;
            }
            if (temp.kit == null)
            {
                return false;
            }
            if (temp.kit.planetype == PlaneType.cts)
            {
                return true;
            }
        }
        return false;
    }
    private bool CheckIsDW_Other()
    {
        if (this is CustomPlaneMesh curItem)
        {
            var temp = this.GetMngByParents<DWPlaneStraightMng>();
            if (temp == null)
            {
                return false;
            }
            if (temp.kit == null)
            {
                return false;
            }
            return true;
        }
        if (this is DoorWindowGongXingMeshUp curItemGX)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the checks in order and stops at the first match, so order decides overlaps. A
    /// PCDownPlateMesh that also sits under a StraightPrismMng gets the ceramic defaults from the
    /// earlier branch and never reaches the stone lookup. Most branches, and the fallthrough at the
    /// end, set the same ceramic name and ID. Ground planes and mks door-window planes get the wood
    /// name and its ID, and edge bars keep the ceramic name with their own ID.
    /// </summary>
    protected void MatName_TextureID(ref string mat_name, ref long texture_id)
    {
        if (CheckIsYJX())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsTJX())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsEdgeBar())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 707;
            return;
        }
        else if (CheckIsRound() || CheckIsHornyLine() || CheckIsPX())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsTopWall() || CheckIsDownWall() || CheckIsAreaWall())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsAreaGround())
        {
            mat_name = "木纹_高光";
            texture_id = 2237;
            return;
        }
        else if (CheckIsAreaCeiling() || CheckIsStraightPrism())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsPC_CTS())
        {
            // The stone material's texture ID comes from MaterialManager. If no entry is found,
            // texture_id keeps the value the caller passed in.
            mat_name = "石材_亚光";
            var tmp = MaterialManager.Instance.GetDicMaterialToTexture(mat_name);
            if (tmp != null)
            {
                texture_id = tmp.textureId;
            }
            return;
        }
        else if (CheckIsPC_Up() || CheckIsPC_Other())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsDW_MKS())
        {
            mat_name = "木纹_高光";
            texture_id = 2237;
            return;
        }
        else if (CheckIsDW_CTS())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsDW_Other())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        mat_name = "陶瓷_亚光";
        texture_id = 5158;
    }


}
