/*
 * Base for plate components that own a Unity mesh: Init adds MeshFilter, MeshRenderer,
 * MeshCollider and a ModelAttrModifier, then calls the subclass's InitAll. Subclasses pass
 * vertices in millimetres to InitMesh, which scales them to metres, fills the mesh and collider,
 * and keeps a millimetre copy of the vertices plus the triangles. The static FindMaterail and
 * FindMaterailLight apply a texture material or the default one and then call back. The virtual
 * setters return false here, so subclasses without data report no change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellPlateMeshBase : SpellPlateComBase
{
    protected float rotate;
    protected float u_start;
    protected float v_start;
    protected float u_zoom = 1f;
    protected float v_zoom = 1f;
    public MeshFilter meshf { get; protected set; }
    public MeshRenderer meshr { get; protected set; }
    public MeshCollider meshb { get; protected set; }
    public ModelAttrModifier modelAM { get; protected set; }
    public float length { get; protected set; }
    public float width { get; protected set; }
    public List<Vector3> vector3s_mm { get; private set; }
    public List<int> triangles { get; private set; }

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
    }
    public virtual void Init(Action callback = null)
    {
        // The components come first because InitAll's mesh and material steps read meshf, meshr
        // and meshb.
        InitComponent();
        InitModelScript();
        InitAll(callback);
    }
    protected void InitComponent()
    {
        // Each component is added only when its property is null, so a repeated Init reuses them.
        if (this.meshf == null)
        {
            this.meshf = this.gameObject.AddComponent<MeshFilter>();
        }
        if (this.meshr == null)
        {
            this.meshr = this.gameObject.AddComponent<MeshRenderer>();
        }
        if (this.meshb == null)
        {
            this.meshb = this.gameObject.AddComponent<MeshCollider>();
        }
    }
    void InitModelScript()
    {
        this.modelAM = this.gameObject.GetComponent<ModelAttrModifier>();
        if (this.modelAM == null)
        {
            // Registration with ModelViewer happens only when the modifier is newly added, so
            // later calls do not repeat it.
            this.modelAM = this.gameObject.AddComponent<ModelAttrModifier>();
            ModelViewer.ActivateModelViewer.AddModel(this.gameObject, this.transform, true, true);
        }
    }
    protected virtual void InitAll(Action callback = null) { }
    protected void InitMesh(List<Vector3> vs, List<int> ts, List<Vector2> uvs)
    {
        if (this.meshf.mesh == null)
        {
            this.meshf.mesh = new Mesh();
        }
        // Clearing first drops the old triangles, so assigning a smaller vertex array cannot leave
        // indices out of range.
        this.meshf.mesh.Clear();

        // The index format is set before the vertices: 16-bit indices address at most 65535
        // vertices; the switch at 65000 leaves headroom.
        if (vs.Count >= 65000)
        {
            this.meshf.mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
        }
        else
        {
            this.meshf.mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt16;
        }
        // The input is in millimetres; MMToMArray divides by 1000, so the mesh is in metres.
        this.meshf.mesh.vertices = this.MMToMArray(vs);
        this.meshf.mesh.triangles = ts.ToArray();
        this.meshf.mesh.uv = uvs.ToArray();
        // The collider shares the same mesh object, so collisions follow the rendered shape.
        this.meshb.sharedMesh = this.meshf.mesh;
        // Bounds, normals and tangents are recomputed after the triangles and UVs are set, since
        // tangents need both.
        this.meshf.mesh.RecalculateBounds();
        this.meshf.mesh.RecalculateNormals();
        this.meshf.mesh.RecalculateTangents();

        var comAtt = CustomLightMng.Add(this.meshf.gameObject);
        comAtt?.Init();

        this.ApplyCurvedMesh(new List<MeshFilter>() { meshf });

        this.vector3s_mm = new List<Vector3>();
        this.vector3s_mm.AddRange(this.meshf.mesh.vertices);
        // Scaling the metre vertices by 1000 gives back millimetres, e.g. 1.5 becomes 1500; it is
        // read after ApplyCurvedMesh, so it reflects any change made there.
        this.vector3s_mm = GeometryHelper.Zoom(this.vector3s_mm, 1000f);

        triangles = new List<int>();
        triangles.AddRange(this.meshf.mesh.triangles);
    }

    protected void InitMeshLight(Color curColor, int intensity)
    {
        // The light is sized by the mesh area, so the mesh must be built first.
        MeshFuns.MeshCustomLight.InitMeshLight(this.meshr, this.GetArea(), curColor, intensity);
    }

    protected void DestroyHighlightEffect()
    {
        MeshFuns.MeshCustomLight.ClearMeshLight(this.meshr);
    }

    protected void ApplyMaterialDefualt()
    {
        if (this.meshr == null)
        { return; }
        this.meshr.sharedMaterial = MaterialManager.Instance.WallTopMaterial;
    }


    /// <summary>
    /// Applies the default material and calls back; a null target only calls back.
    /// </summary>
    protected static void FindMaterailLight(SpellPlateMeshBase target, Action callback)
    {
        if (target == null)
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        target.ApplyMaterialDefualt();
        if (callback != null)
        {
            callback();
        }
    }

    protected static void FindMaterail(long? tid, string mat_name, SpellPlateMeshBase target, Action callback)
    {
        // The callback is invoked on every branch here, including the early exits, so a caller
        // waiting on it continues.
        if (target == null || target.meshr == null)
        {
            callback?.Invoke();
            return;
        }

        // A missing texture id or material name falls back to the default material.
        if (tid == null || string.IsNullOrEmpty(mat_name))
        {
            target.ApplyMaterialDefualt();
            callback?.Invoke();
            return;
        }

        // Only the first texture returned is used.
        SceneInterfaceFunHelper.GetTexture2D(tid.Value, (List<ZalrerenTexture2D> tex) =>
        {
            if (tex != null && tex.Count > 0)
            {
                ZalrerenTexture2D t = tex[0];
                if (t == null || t.texture == null)
                {
                    target.ApplyMaterialDefualt();
                }
                else
                {
                    int w = t.width;
                    int h = t.height;
                    // Non-positive sizes become 1000 so the mesh builder never gets a zero size; a
                    // 0 by 512 texture gives 1000 by 512.
                    if (w <= 0)
                    {
                        w = 1000;
                    }
                    if (h <= 0)
                    {
                        h = 1000;
                    }
                    // The size is stored before the callback so that the mesh built in it uses the
                    // texture's dimensions.
                    target.SetTextureLengthWidth(w, h);
                    if (target.modelAM != null)
                    {
                        target.modelAM.MaterName = mat_name;
                        target.modelAM.TextrueID = tid.Value;
                    }

                    target.meshr.sharedMaterial = SceneInterfaceFunHelper.GetMaterialPool(tid.Value, mat_name);
                    // The texture is rescaled in place, with App.Instance.textureMaxValue as both
                    // size limits, before it becomes the main texture.
                    TextureScale.BilinearScaleTextureToPower(ref t.texture, App.Instance.textureMaxValue, App.Instance.textureMaxValue);
                    target.meshr.sharedMaterial.mainTexture = t.texture;
                    SetNormalTex(target.meshr.sharedMaterial, t.normal, mat_name);
                }

                callback?.Invoke();
            }
            else
            {
                target.ApplyMaterialDefualt();
                callback?.Invoke();
            }
        });
    }

    static void SetNormalTex(Material mat, Texture2D normal, string mat_name)
    {
        if (mat == null)
        {
            return;
        }

        if (normal == null)
        {
            return;
        }

        // A normal map is set only when a material, a normal texture and MaterialManager all exist
        // and the manager allows it for this material name.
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

    protected void SetTextureLengthWidth(int l, int w)
    {
        this.length = l;
        this.width = w;
    }

    /// <summary>
    /// The base setters do nothing and return false; subclasses with data override them.
    /// </summary>
    public virtual bool SetTextureID(long tid)
    {
        return false;
    }
    public virtual bool SetMaterialName(string mat_name)
    {
        return false;
    }
    public virtual bool RotateUV45()
    {
        return false;
    }
    public virtual bool SetRoatate(float v)
    {
        return false;
    }
    public virtual bool SetStartU(float v)
    {
        return false;
    }
    public virtual bool SetStartV(float v)
    {
        return false;
    }

    public virtual bool SetZoomU(float v)
    {
        return false;
    }

    public virtual bool SetZoomV(float v)
    {
        return false;
    }

    public virtual bool SetCustomLightColor(Color c)
    {
        return false;
    }
    public virtual bool SetCustomLightIntensity(int i)
    {
        return false;
    }

    public virtual bool SetCustomLightRange(int i)
    {
        return false;
    }

    public virtual bool SetCloseLight()
    {
        return false;
    }
    public virtual bool SetOpenLight()
    {
        return false;
    }


    /// <summary>
    /// Sums the area of each triangle, taking three indices at a time, in mesh units, which are
    /// metres after InitMesh's scaling.
    /// </summary>
    public float GetArea()
    {
        float area = 0f;
        if (this.meshf != null && this.meshf.mesh != null)
        {
            Vector3[] v3s = this.meshf.mesh.vertices;
            int[] triangles = this.meshf.mesh.triangles;

            if (v3s == null || triangles == null)
            {
                return area;
            }

            for (int i = 0; i < triangles.Length; i += 3)
            {
                area += GeometryHelper.GetArea(v3s[triangles[i]], v3s[triangles[i + 1]], v3s[triangles[i + 2]]);
            }
        }

        return area;
    }

    public virtual float GetRoatate()
    {
        return 0f;
    }

    /// <summary>
    /// Divides each coordinate by 1000, e.g. (1500, 0, 250) becomes (1.5, 0, 0.25).
    /// </summary>
    protected List<Vector3> MMToMList(List<Vector3> target)
    {
        List<Vector3> mms = new List<Vector3>();
        for (int i = 0; i < target.Count; i++)
        {
            Vector3 m = target[i];
            mms.Add(new Vector3(m.x / 1000f, m.y / 1000f, m.z / 1000f));
        }
        return mms;
    }

    /// <summary>
    /// Same scaling as MMToMList, but into an array for Mesh.vertices.
    /// </summary>
    protected Vector3[] MMToMArray(List<Vector3> target)
    {
        Vector3[] mms = new Vector3[target.Count];
        for (int i = 0; i < target.Count; i++)
        {
            Vector3 m = target[i];
            mms[i] = new Vector3(m.x / 1000f, m.y / 1000f, m.z / 1000f);
        }
        return mms;
    }

    protected virtual void Not_UNITY_WEBGL_InitRenderCustomLight() { }
    protected void Not_UNITY_WEBGL_InitRenderCustomLight(Color color, int intensity)
    {
        if (this.meshr == null)
        {
            return;
        }

        // The emissive material replaces the current one only in render mode, with its strength
        // tied to the mesh area.
        if (this.CheckIsRenderModel())
        {
            float area = this.GetArea();
            this.meshr.sharedMaterial = MaterialManager.Instance.GetEmissiveMater(color, intensity, area);
        }
    }
}
