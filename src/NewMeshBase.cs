/*
 * Builds and dresses a single mesh inside a manager hierarchy. InitBase moves the object to the
 * House layer and adds a filter, renderer and collider. SetBelong, called once an owner is known,
 * sets shadow casting and the model-viewer scripts. InitMesh takes vertices in millimetres, scales
 * them down by 1000, fills the Unity mesh and collider, lets curved ancestors bend it, and caches
 * the final geometry. The static FindMaterail overloads fetch textures asynchronously and assign
 * pooled materials. MatName_TextureID picks a default material name and texture id from the mesh's
 * type and its ancestor managers.
 */
using ZalreRen;
using HelperClass;
using MeshFuns;
using ModelClass;
using System;
using System.Collections.Generic;
using System.Linq;
using static ModelViewer;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using DG.Tweening;

public class NewMeshBase : NewMngBase, IMngInit
{
    /// <summary>
    /// Texture size used for tiling. FindMaterail overwrites it with the loaded texture's width and
    /// height, and 1000 stands in where a size is missing.
    /// </summary>
    public float length { get; protected set; } = 1000;
    public float width { get; protected set; } = 1000;
    protected float u_zoom = 1f;
    protected float v_zoom = 1f;

    protected float rotate = 0;
    protected float u_start = 0;
    protected float v_start = 0;

    public MeshFilter meshf { get; protected set; }
    public MeshRenderer meshr { get; protected set; }
    public MeshCollider meshb { get; protected set; }

    protected ModelGroupCtl modelGroup { get; set; }
    protected ModelAttrModifier modelAM { get; set; }

    /// <summary>
    /// Set only by InitMesh, after curving, so these copies match the final mesh rather than the
    /// caller's input lists. They stay null until the first InitMesh call.
    /// </summary>
    public List<Vector3> vector3s_mm { get; private set; }
    public List<int> triangles { get; private set; }
    public List<Vector2> uvs { get; private set; }

    /// <summary>
    /// Unity calls OnBecameVisible and OnBecameInvisible when the renderer enters or leaves the
    /// view of any camera. This flag mirrors that state.
    /// </summary>
    public bool IsRenderInScreen { get; private set; }

    void OnBecameVisible()
    {
        IsRenderInScreen = true;
    }

    void OnBecameInvisible()
    {
        IsRenderInScreen = false;
    }

    /// <summary>
    /// The order matters: the base class records the owner first, because InitCastShadows and
    /// InitModelScript both look it up. meshr must already exist, which InitBase ensures.
    /// </summary>
    public override void SetBelong(NewMngBase belong)
    {
        base.SetBelong(belong);
        InitCollider();
        InitCastShadows();
        InitModelScript();
    }

    protected void SetTextureLengthWidth(int l, int w)
    {
        length = l;
        width = w;
    }

    private bool b_temp_new;
    public virtual void Init()
    {
    }

    protected override void InitBase()
    {
        base.InitBase();
        gameObject.layer = LayerMask.NameToLayer("House");
        InitComponent();
    }

    /// <summary>
    /// Each component is added only while its property is null, so calling this again does not
    /// stack duplicate components.
    /// </summary>
    protected void InitComponent()
    {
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

    private void InitCollider()
    {
    }

    /// <summary>
    /// Meshes with a ceiling-plane manager among their ancestors are set not to cast shadows. All
    /// other meshes keep the renderer's default setting.
    /// </summary>
    private void InitCastShadows()
    {
        if (FindMngByParents<NewCeilingPlaneMng>() != null)
        {
            meshr.shadowCastingMode = ShadowCastingMode.Off;
        }
    }

    /// <summary>
    /// The group controller goes on the owner's object and the attribute modifier on this one. Both
    /// reuse an existing component when there is one.
    /// </summary>
    private void InitModelScript()
    {
        NewMngBase belong = GetBelong<NewMngBase>();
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
        modelAM = gameObject.GetComponent<ModelAttrModifier>();
        // Model-viewer registration happens only on the call that creates the modifier. A repeat
        // SetBelong finds the modifier already there and skips it.
        if (modelAM == null && belong != null)
        {
            modelAM = gameObject.AddComponent<ModelAttrModifier>();
            // Registration uses the owner's transform, so it waits until there is an owner.
            ActivateModelViewer.AddModel(gameObject, belong.transform, true, true);
        }

    }


    /// <summary>
    /// Gives each group of brick meshes a texture picked by its byte key, modulo the number of
    /// textures loaded. Example: with 3 textures, key 4 uses tex[1]. Each branch shown ends by
    /// invoking callback once: at once for an empty target or a missing id or name, otherwise
    /// inside the texture-load callback.
    /// </summary>
    protected static void FindMaterail(long? tid, string mat_name, Dictionary<byte, List<NewCustomPlaneBrickMesh>> target, Action callback)
    {
        if (target == null || target.Count == 0)
        {
            callback?.Invoke();
            return;
        }
        if (tid == null || string.IsNullOrEmpty(mat_name))
        {
            foreach (var item in target)
            {
                if (item.Value != null)
                {
                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        item.Value[i]?.ApplyMaterialDefualt();
                    }
                }
            }
            callback?.Invoke();
            return;
        }
        else
        {
            SceneInterfaceFunHelper.GetTexture2D(tid.Value, (tex) =>
            {
                if (tex != null && tex.Count > 0)
                {
                    foreach (var item in target)
                    {
                        if (item.Value != null)
                        {
                            byte index = item.Key;
                            // The modulo keeps any byte key within range whenever at least one
                            // texture loaded.
                            var t = tex[index % tex.Count];
                            for (int i = 0; i < item.Value.Count; i++)
                            {
                                if (item.Value[i] == null)
                                {
                                    continue;
                                }
                                if (item.Value[i].meshr == null)
                                {
                                    continue;
                                }

                                // The default material is applied per mesh here, so one empty
                                // texture slot does not stop the other groups from being textured.
                                if (t == null || t.texture == null)
                                {
                                    item.Value[i].ApplyMaterialDefualt();
                                    continue;
                                }
                                int width = t.width;
                                int height = t.height;
                                if (width <= 0)
                                {
                                    width = 1000;
                                }
                                if (height <= 0)
                                {
                                    height = 1000;
                                }
                                item.Value[i].SetTextureLengthWidth(width, height);

                                if (item.Value[i].modelAM != null)
                                {
                                    item.Value[i].modelAM.MaterName = mat_name;
                                    item.Value[i].modelAM.TextrueID = tid.Value;
                                }

                                // The pooled material is keyed by id, name and group index, and it
                                // is assigned before mainTexture is set. The texture and normal
                                // map therefore go on the shared pooled material, which every
                                // renderer using that pool entry also sees.
                                item.Value[i].meshr.sharedMaterial = SceneInterfaceFunHelper.GetMaterialPool(tid.Value, mat_name, index);
                                // The texture is rescaled in place through the ref, with
                                // App.Instance.textureMaxValue as both size limits. Because it
                                // runs inside the mesh loop, a shared texture is rescaled once for
                                // each mesh.
                                TextureScale.BilinearScaleTextureToPower(ref t.texture, App.Instance.textureMaxValue, App.Instance.textureMaxValue, true);
                                item.Value[i].meshr.sharedMaterial.mainTexture = t.texture;

                                SetNormalTex(item.Value[i].meshr.sharedMaterial, t.normal, mat_name);
                            }
                        }
                    }
                    callback?.Invoke();
                    return;
                }
                else
                {
                    foreach (var item in target)
                    {
                        if (item.Value != null)
                        {
                            for (int i = 0; i < item.Value.Count; i++)
                            {
                                item.Value[i]?.ApplyMaterialDefualt();
                            }
                        }
                    }
                    callback?.Invoke();
                    return;
                }

            });
        }
    }

    /// <summary>
    /// The single-mesh form of the overload above: it always uses the first texture and pool index
    /// 0. A null target or renderer still gets the callback.
    /// </summary>
    protected static void FindMaterail(long? tid, string mat_name, NewMeshBase target, Action callback)
    {
        if (target == null || target.meshr == null)
        {
            callback?.Invoke();
            return;
        }
        // Renderers with more than one material are left as they are. The callback still runs so
        // the caller can continue.
        if (target.meshr.sharedMaterials != null && target.meshr.sharedMaterials.Length > 1)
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
        else
        {
            SceneInterfaceFunHelper.GetTexture2D(tid.Value, (tex) =>
            {
                if (tex != null && tex.Count > 0)
                {
                    var t = tex[0];

                    if (t == null || t.texture == null)
                    {
                        target.ApplyMaterialDefualt();
                        callback?.Invoke();
                        return;
                    }
                    int width = t.width;
                    int height = t.height;
                    if (width <= 0)
                    {
                        width = 1000;
                    }
                    if (height <= 0)
                    {
                        height = 1000;
                    }
                    target.SetTextureLengthWidth(width, height);

                    if (target.modelAM != null)
                    {
                        target.modelAM.MaterName = mat_name;
                        target.modelAM.TextrueID = tid.Value;
                    }

                    target.meshr.sharedMaterial = SceneInterfaceFunHelper.GetMaterialPool(tid.Value, mat_name, 0);
                    TextureScale.BilinearScaleTextureToPower(ref t.texture, App.Instance.textureMaxValue, App.Instance.textureMaxValue, true);
                    target.meshr.sharedMaterial.mainTexture = t.texture;

                    SetNormalTex(target.meshr.sharedMaterial, t.normal, mat_name);

                    callback?.Invoke();
                    return;
                }
                else
                {
                    target.ApplyMaterialDefualt();
                    callback?.Invoke();
                    return;
                }

            });
        }
    }

    /// <summary>
    /// Adds a normal map only when a material, a normal texture and a MaterialManager exist, and
    /// the manager allows normals for this material name. _NORMALMAP is the keyword that turns on
    /// bump mapping in shaders using the _BumpMap property.
    /// </summary>
    static void SetNormalTex(Material mat, Texture2D normal, string mat_name)
    {
        if (mat == null || normal == null)
        {
            return;
        }
        if (MaterialManager.Instance == null)
        {
            return;
        }
        if (!MaterialManager.Instance.CanChangeNor(mat_name))
        {
            return;
        }
        mat.EnableKeyword("_NORMALMAP");
        mat.SetTexture("_BumpMap", normal);
    }

    /// <summary>
    /// The mesh area from GetArea is passed to the light setup along with the color and intensity,
    /// so the mesh must be built first.
    /// </summary>
    protected void InitMeshLight(Color curColor, int intensity)
    {
        MeshCustomLight.InitMeshLight(meshr, GetArea(), curColor, intensity);
    }

    protected void DestroyHighlightEffect()
    {
        MeshCustomLight.ClearMeshLight(meshr);
    }

    /// <summary>
    /// Does nothing if there is no renderer. Otherwise it swaps in the manager's WallTopMaterial as
    /// the fallback material.
    /// </summary>
    public void ApplyMaterialDefualt()
    {
        if (meshr == null)
        {
            return;
        }
        meshr.sharedMaterial = MaterialManager.Instance.WallTopMaterial;
    }

    /// <summary>
    /// vs are in millimetres and ts index into vs in groups of three. uvs may be null, and the mesh
    /// is then left without uv data. Set b_apply_curved to false to keep the raw, unbent geometry.
    /// </summary>
    public void InitMesh(List<Vector3> vs, List<int> ts, List<Vector2> uvs, bool b_apply_curved = true)
    {
        // Unity's overloaded equality makes this true for a destroyed component, so calls on a
        // destroyed mesh object do nothing.
        if (this == null)
        {
            return;
        }
        if (meshf.mesh == null)
        {
            meshf.mesh = new Mesh();
        }
        meshf.mesh.Clear();
        // 16-bit indices reach only 65535 vertices, so larger meshes switch to 32-bit. Example:
        // 70000 vertices use UInt32, and 40000 stay on UInt16.
        if (vs.Count >= 65000)
        {
            meshf.mesh.indexFormat = IndexFormat.UInt32;
        }
        else
        {
            meshf.mesh.indexFormat = IndexFormat.UInt16;
        }
        meshf.mesh.vertices = MMToMArray(vs);
        meshf.mesh.triangles = ts.ToArray();
        if (uvs != null)
        {
            meshf.mesh.uv = uvs.ToArray();
        }

        // The collider shares the render mesh rather than a copy, so it takes the same geometry.
        meshb.sharedMesh = meshf.mesh;

        meshf.mesh.RecalculateBounds();
        meshf.mesh.RecalculateNormals();
        meshf.mesh.RecalculateTangents();

        CustomLightMng.Add(meshf.gameObject)?.Init();

        if (b_apply_curved)
        {
            ApplyCurvedMesh(new List<MeshFilter>() { meshf });
        }
        // The caches are read back from the mesh after curving and scaled with a factor of 1000
        // through GeometryHelper.Zoom. They therefore hold the bent geometry, not the lists passed
        // in.
        vector3s_mm = new List<Vector3>();
        vector3s_mm.AddRange(meshf.mesh.vertices);
        vector3s_mm = GeometryHelper.Zoom(vector3s_mm, 1000);
        triangles = new List<int>();
        triangles.AddRange(meshf.mesh.triangles);
        this.uvs = new List<Vector2>();
        this.uvs.AddRange(meshf.mesh.uv);
    }

    protected void ClearMesh()
    {
        if (meshf == null)
        {
            return;
        }
        if (meshf.mesh == null)
        {
            return;
        }
        meshf.mesh.Clear();
    }

    /// <summary>
    /// Adds up the area of each triangle of the current mesh, in the mesh's own scaled units.
    /// Without a mesh the result is 0.
    /// </summary>
    public float GetArea()
    {
        float area = 0f;
        if (meshf != null && meshf.mesh != null)
        {
            Vector3[] vs = meshf.mesh.vertices;
            int[] ts = meshf.mesh.triangles;
            if (vs == null || ts == null)
            {
                return area;
            }
            for (int i = 0; i < ts.Length; i += 3)
            {
                area += GeometryHelper.GetArea(vs[ts[i]], vs[ts[i + 1]], vs[ts[i + 2]]);
            }
        }
        return area;
    }

    /// <summary>
    /// The 2D form of the sum above. It expects ts to hold whole triangles, in groups of three
    /// indices.
    /// </summary>
    public static float GetArea(List<Vector2> vs, List<int> ts)
    {
        float area = 0f;
        if (vs == null || ts == null)
        {
            return area;
        }
        for (int i = 0; i < ts.Count; i += 3)
        {
            area += GeometryHelper.GetArea(vs[ts[i]], vs[ts[i + 1]], vs[ts[i + 2]]);
        }
        return area;
    }

    /// <summary>
    /// Returns the centre of the mesh's local-space bounds, which InitMesh recalculates. Returns
    /// zero when there is no mesh.
    /// </summary>
    public Vector3 GetMeshBoundCenterM()
    {
        if (meshf == null || meshf.mesh == null)
        {
            return Vector3.zero;
        }

        return meshf.mesh.bounds.center;
    }

    bool CheckIsYJX()//阳角线
    {
        return this is NewYJXMesh;
    }
    bool CheckIsTJX()//挑角线
    {
        return this is NewTJXMesh;
    }
    bool CheckIsEdgeBar()
    {
        return this is NewEdgeBarMesh;
    }
    /// <summary>
    /// Round meshes count here, and so does a root plane whose straight-kit owner itself belongs to
    /// a custom cut-line manager.
    /// </summary>
    bool CheckIsRound()
    {
        if (this is NewRoundMesh)
        {
            return true;
        }
        if (this is NewCustomRootPlaneMesh)
        {
            var mng = GetBelong<NewPlaneMeshKitStraight>();
            if (mng == null)
            {
                return false;
            }
            if (mng.GetBelong<NewCustomCutLineMng>() != null)
            {
                return true;
            }

        }
        return false;
    }
    bool CheckIsHornyLine()
    {
        return this is NewHornyLineMesh;
    }
    bool CheckIsPX()
    {
        return this is NewPlaneCustomPXMesh;
    }
    bool CheckIsAreaWall()
    {
        if (!(this is NewCustomPlaneMesh))
        {
            return false;
        }
        if (FindMngByParents<NewWallPlaneMng>() == null)
        {
            return false;
        }
        return true;
    }
    bool CheckIsAreaGround()
    {
        if (!(this is NewCustomPlaneMesh))
        {
            return false;
        }
        if (FindMngByParents<NewGroundPlaneMng>() == null)
        {
            return false;
        }
        return true;
    }
    bool CheckIsAreaCeiling()
    {
        if (!(this is NewCustomPlaneMesh))
        {
            return false;
        }
        if (FindMngByParents<NewCeilingPlaneMng>() == null)
        {
            return false;
        }
        return true;
    }
    bool CheckIsStraightPrism()
    {
        if (!(this is NewCustomPlaneMesh))
        {
            return false;
        }
        if (FindMngByParents<NewStraightPrismLineMng>() == null)
        {
            return false;
        }
        return true;
    }
    bool CheckIsPC_CTS()
    {
        return this is NewPCDownPlateMesh;
    }
    bool CheckIsPC_Up()
    {
        return this is NewPCUpPlateMesh;
    }
    bool CheckIsPC_Other()//外包板的其余部分
    {
        if (!(this is NewCustomPlaneMesh))
        {
            return false;
        }
        if (FindMngByParents<NewPCPlaneStraightMng>() == null)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// True only for a plane under the lower part of a door-window manager that reports itself as a
    /// door. The CTS check below is the same test for the non-door case.
    /// </summary>
    bool CheckIsDW_MKS()//门口石（门的下半部分）
    {
        if (!(this is NewCustomPlaneMesh))
        {
            return false;
        }
        var mng = FindMngByParents<NewDWPlaneUpDownMng>();
        if (mng == null)
        {
            return false;
        }
        var dw_mng = mng.GetBelong<NewDoorWindowMng>();
        if (dw_mng != null && dw_mng.GetDownMng() == mng && dw_mng.CheckIsDoor())
        {
            return true;
        }
        return false;
    }
    bool CheckIsDW_CTS()//窗台石（窗的下半部分）
    {
        if (!(this is NewCustomPlaneMesh))
        {
            return false;
        }
        var mng = FindMngByParents<NewDWPlaneUpDownMng>();
        if (mng == null)
        {
            return false;
        }
        var dw_mng = mng.GetBelong<NewDoorWindowMng>();
        if (dw_mng != null && dw_mng.GetDownMng() == mng && !dw_mng.CheckIsDoor())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Any mesh type with a door-window manager above it qualifies. Because the MKS and CTS checks
    /// run first in MatName_TextureID, this catches only the rest.
    /// </summary>
    bool CheckIsDW_Other()//门、窗的其余部分
    {
        if (FindMngByParents<NewDoorWindowMng>() == null)
        {
            return false;
        }
        return true;
    }
    //material
    protected void MatName_TextureID(ref string mat_name, ref long texture_id)
    {
        #region 横向
        if (CheckIsYJX())
        {
            //陶瓷_亚光
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        if (CheckIsTJX())
        {
            //陶瓷_亚光
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        if (CheckIsEdgeBar())
        {
            //陶瓷_亚光
            mat_name = "陶瓷_亚光";
            texture_id = 707;
            return;
        }
        if (CheckIsPX())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        if (CheckIsHornyLine())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }

        #endregion

        #region 纵向
        // The texture id comes from the material manager's lookup for the stone name. If the
        // lookup returns null, the caller's texture_id is kept.
        if (CheckIsPC_CTS())
        {
            mat_name = "石材_亚光";
            var toTexture = MaterialManager.Instance.GetDicMaterialToTexture(mat_name);
            if (toTexture != null)
            {
                texture_id = toTexture.textureId;
            }
            return;
        }
        else if (CheckIsPC_Up())
        {
            //陶瓷_亚光
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsRound())
        {
            //陶瓷_亚光
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsAreaWall())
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
        else if (CheckIsAreaCeiling())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsStraightPrism())
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsPC_Other())
        {
            //陶瓷_亚光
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
            //陶瓷_亚光
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else if (CheckIsDW_Other())
        {
            //陶瓷_亚光
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
            return;
        }
        else
        {
            mat_name = "陶瓷_亚光";
            texture_id = 5158;
        }
        #endregion
    }

    /// <summary>
    /// Divides each coordinate by 1000 into a new array. Example: (1500, 0, 250) becomes (1.5, 0,
    /// 0.25). The input list is not changed.
    /// </summary>
    protected Vector3[] MMToMArray(List<Vector3> target)
    {
        var vs_m = new Vector3[target.Count];

        for (int i = 0; i < target.Count; i++)
        {
            Vector3 item = target[i];
            vs_m[i] = new Vector3(item.x / 1000f, item.y / 1000f, item.z / 1000f);
        }

        return vs_m;
    }
}
