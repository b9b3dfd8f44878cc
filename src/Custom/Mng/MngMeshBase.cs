/*
 * Mesh-carrying manager: on creation it moves its object to the House layer and adds MeshFilter,
 * MeshRenderer and MeshCollider. On SetBelong it attaches model helper components to itself and to
 * its owner. InitMesh stores the given points, triangle indices and UVs, builds the filter's mesh
 * from points divided by 1000, and shares that mesh with the collider. FindMaterail loads a
 * texture by id and applies a pooled material, falling back to the default material when the id,
 * name or texture is missing. GetArea sums triangle areas of the built mesh or of supplied 2D
 * points.
 */
using System.Collections.Generic;
using UnityEngine;
using Custom.Data;
using System;

namespace Custom.Mng
{
    /// <summary>
    /// 带Mesh的管理基类
    /// </summary>
    public class MngMeshBase : MngBase
    {
        /// <summary>
        /// Set from the applied texture's pixel size by FindMaterail, and they stay at 1000 until a
        /// texture is applied.
        /// </summary>
        public float length { get; protected set; } = 1000f;
        public float width { get; protected set; } = 1000f;
        protected float u_zoom = 1f;
        protected float v_zoom = 1f;
        protected float rotate = 0f;
        protected float u_start = 0f;
        protected float v_start = 0f;
        //MeshFilter组件的实例
        public MeshFilter meshf { get; protected set; }
        //MeshRenderer组件的实例
        public MeshRenderer meshr { get; protected set; }
        //MeshCollider组件的实例
        public MeshCollider meshb { get; protected set; }
        /// <summary>
        /// Lives on the owner's GameObject and is reused if already there, so mesh managers with
        /// the same owner share one.
        /// </summary>
        protected ModelGroupCtl modelGroup { get; set; }
        protected ModelAttrModifier modelAM { get; set; }
        //3D点的列表
        public List<Vector3> vector3s_mm { get; private set; }
        //3角坐标列表
        public List<int> triangles { get; private set; }
        //地图点列表
        public List<Vector2> uvs { get; private set; }
        /// <summary>
        /// InitModelScript runs after the owner is stored because it reads that owner through
        /// GetBelong.
        /// </summary>
        public override void SetBelong(MngBase belong)
        {
            base.SetBelong(belong);
            InitModelScript();
        }
        protected void SetTextureLengthWidth(int l, int w)
        {
            length = l;
            width = w;
        }
        /// <summary>
        /// Runs from the factory, so the mesh components exist before SetBelong or InitMesh touch
        /// them.
        /// </summary>
        protected override void InitBase()
        {
            base.InitBase();
            gameObject.layer = LayerMask.NameToLayer("House");
            InitComponent();
        }
        /// <summary>
        /// Adds each component only while its field is still null, so a second call on the same
        /// instance adds nothing.
        /// </summary>
        protected void InitComponent()
        {
            if (meshf == null)
                meshf = gameObject.AddComponent<MeshFilter>();
            if (meshr == null)
                meshr = gameObject.AddComponent<MeshRenderer>();
            if (meshb == null)
                meshb = gameObject.AddComponent<MeshCollider>();
        }
        /// <summary>
        /// ModelAttrModifier is added, and the object registered with ModelViewer, only when none
        /// exists yet, so a later SetBelong does not register it twice.
        /// </summary>
        void InitModelScript()
        {
            var belong = GetBelong<MngBase>();
            if (belong != null)
            {
                modelGroup = belong.gameObject.GetComponent<ModelGroupCtl>();
                if (modelGroup == null)
                    modelGroup = belong.gameObject.AddComponent<ModelGroupCtl>();
            }
            else
                Debug.Log("belong==null");

            modelAM = gameObject.GetComponent<ModelAttrModifier>();
            if (modelAM == null && belong != null)
            {
                modelAM = gameObject.AddComponent<ModelAttrModifier>();
                // Runs only once a parent is known, so belong.transform is always valid here.
                ModelViewer.ActivateModelViewer.AddModel(gameObject, belong.transform, true, true);
            }
        }
        /// <summary>
        /// Calls callback once on each path. It fires right away when the target or its renderer is
        /// missing, when there is more than one material, or when the id or name is missing;
        /// otherwise it fires from within the lambda passed to the texture lookup.
        /// </summary>
        protected static void FindMaterail(long?tid, string mat_name, MngMeshBase target,Action callback)
        {
            if (target == null || target.meshr == null)
            {
                callback?.Invoke();
                return;
            }
            // Objects with several materials are left as they are.
            if(target.meshr.sharedMaterials!=null && target.meshr.sharedMaterials.Length > 1)
            {
                callback?.Invoke();
                return;
            }
            if (!tid.HasValue || String.IsNullOrEmpty(mat_name))
            {
                target.ApplyMaterialDefualt();
                callback?.Invoke();
                return;
            }
            SceneInterfaceFunHelper.GetTexture2D(tid.Value, (tex) => {
                if (tex != null && tex.Count > 0)
                {
                    var t = tex[0];
                    if (t == null || t.texture == null)
                    {
                        target.ApplyMaterialDefualt();
                    }
                    else
                    {
                        // Non-positive sizes fall back to 1000, so a 512×0 texture gives length
                        // 512 and width 1000.
                        int w = t.width;
                        int h = t.height;
                        if (w <= 0)
                            w = 1000;
                        if (h <= 0)
                            h = 1000;
                        target.SetTextureLengthWidth(w, h);
                        if (target.modelAM != null)
                        {
                            target.modelAM.MaterName = mat_name;
                            target.modelAM.TextrueID = tid.Value;
                        }
                        // Writing through sharedMaterial changes the Material object itself rather
                        // than a per-renderer copy.
                        target.meshr.sharedMaterial = SceneInterfaceFunHelper.GetMaterialPool(tid.Value, mat_name, 0);
                        // The texture is rescaled in place through ref before it becomes the main
                        // texture.
                        TextureScale.BilinearScaleTextureToPower(ref t.texture, App.Instance.textureMaxValue, App.Instance.textureMaxValue,true);
                        target.meshr.sharedMaterial.mainTexture = t.texture;
                        SetNormalTex(target.meshr.sharedMaterial, t.normal, mat_name);
                    }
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
        /// <summary>
        /// Applies the normal map only when a MaterialManager instance exists and allows it for
        /// mat_name. Enabling _NORMALMAP lets shaders that use Unity's normal-map naming sample
        /// _BumpMap.
        /// </summary>
        static void SetNormalTex(Material mat,Texture2D normal ,string mat_name)
        {
            if (mat == null || normal == null)
                return;
            if (MaterialManager.Instance == null)
                return;
            if (!MaterialManager.Instance.CanChangeNor(mat_name))
                return;
            mat.EnableKeyword("_NORMALMAP");
            mat.SetTexture($"_BumpMap", normal);
        }
        public void ApplyMaterialDefualt()
        {
            if (meshr == null)
                return;
            meshr.sharedMaterial = MaterialManager.Instance.WallTopMaterial;
        }
        /// <summary>
        /// The lists are stored before the destroyed-object check, so they are kept even when no
        /// mesh is built. uvs may be null, leaving the mesh without UVs.
        /// </summary>
        public void InitMesh(List<Vector3> vector3s_mm, List<int> ts, List<Vector2> uvs)
        {
            this.vector3s_mm = vector3s_mm;
            triangles = ts;
            this.uvs = uvs;

            // Unity's null test catches a destroyed component, whose mesh components can no longer
            // be used.
            if (this == null)
                return;

            if (meshf.mesh == null)
                meshf.mesh = new Mesh();
            
            meshf.mesh.Clear();

            // UInt16 indices address at most 65535 vertices, so large meshes switch to UInt32; for
            // example, 70000 points take UInt32.
            if (this.vector3s_mm.Count >= 65000)
                meshf.mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
            else
                meshf.mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt16;
            meshf.mesh.vertices = MMToMArray(this.vector3s_mm);
            meshf.mesh.triangles = ts.ToArray();
            if (uvs != null)
                meshf.mesh.uv = uvs.ToArray();

            // The collider shares the filter's mesh rather than a copy. Normals are recalculated
            // before tangents because tangents are derived from normals and UVs.
            meshb.sharedMesh = meshf.mesh;
            meshf.mesh.RecalculateBounds();//重新计算边界
            meshf.mesh.RecalculateNormals();//重新计算法线
            meshf.mesh.RecalculateTangents();//重新计算切线
        }
        protected void ClearMesh()
        {
            if (meshf == null)
                return;
            if (meshf.mesh == null)
                return;
            meshf.mesh.Clear();
        }
        /// <summary>
        /// Reads the built mesh, so the area is in 1/1000-scaled units. Each consecutive index
        /// triple is one triangle passed to GeometryHelper.GetArea.
        /// </summary>
        public float GetArea()
        {
            float s = 0f;
            if(meshf != null && meshf.mesh != null)
            {
                var vs = meshf.mesh.vertices;
                var ts = meshf.mesh.triangles;
                if(vs == null || ts == null)
                    return s;
                for(var i = 0; i < ts.Length; i+=3)
                {
                    s += GeometryHelper.GetArea(vs[ts[i]], vs[ts[i+1]], vs[ts[i+2]]);
                }
            }
            return s;
        }
        /// <summary>
        /// Same triangle summation over caller-supplied 2D points, without scaling, and null inputs
        /// give 0.
        /// </summary>
        public static float GetArea(List<Vector2>vs,List<int>ts)
        {
            float s = 0f;
            if (vs == null || ts == null)
                return s;
            for (var i = 0; i < ts.Count; i += 3)
            {
                s += GeometryHelper.GetArea(vs[ts[i]], vs[ts[i + 1]], vs[ts[i + 2]]);
            }
            return s;
        }
        /// <summary>
        /// Divides each coordinate by 1000, so (2500, 0, 1200) becomes (2.5, 0, 1.2).
        /// </summary>
        protected Vector3[] MMToMArray(List<Vector3> target)
        {
            Vector3[] temp = new Vector3[target.Count];
            for(int i = 0; i < target.Count; i++)
            {
                Vector3 t = target[i];
                temp[i] = new Vector3(t.x / 1000, t.y / 1000, t.z / 1000);
            }
            return temp;
        }
    }
}
