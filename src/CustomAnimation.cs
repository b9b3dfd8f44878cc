/*
 * Plays a reveal animation that sweeps from an old texture to a new one across a group of meshes,
 * either as a growing sphere or as a plane moving along the x axis. The sweep type, glow color and
 * duration come from the Cig singleton, which mirrors them in PlayerPrefs. RunAnimation measures
 * the group's world bounds and fetches each mesh's new texture asynchronously. It then puts a
 * shader material from Mat on top of each renderer's materials and tweens one shader property with
 * DOTween. The static animations_mats table records these layers per mesh, and AnimationComplete
 * strips finished layers and resets a mesh once only its base material is left.
 */
using System;
using System.Collections.Generic;
using CommFun;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public static class CustomAnimation
{
    public enum AnimationType{
        none = 0,
        glossy_round = 1,
        glossy_line = 2,
    }
    public enum AnimationTexType{
        e_tex_style_1 = 1,
    }

    /// <summary>
    /// Holds the animation settings. Values saved in PlayerPrefs replace the defaults (none, white,
    /// 2 seconds) when the single instance is built, and each setter writes through to PlayerPrefs
    /// at once.
    /// </summary>
    public class Cig{

        private const string key_an_type = "key_nornenex_animation_type";
        private const string key_an_color_lg = "key_nornenex_animation_color_lg";
        private const string key_an_time = "key_nornenex_animation_time";

        public AnimationType an_type{get;private set;}
        public Color an_color_lg{get;private set;} = Color.white;
        public float an_time{get;private set;} = 2;

        private Cig(){
            if (PlayerPrefs.HasKey(key_an_type)){
                // The stored int is cast back without a range check, so a value outside the enum
                // reaches Mat.GetMaterial as an unmatched case and yields a null material.
                this.an_type = (AnimationType)PlayerPrefs.GetInt(key_an_type);
            }
            if (PlayerPrefs.HasKey(key_an_color_lg)){
                // The string must be in the format that CommColor.ColorToString writes in
                // SetAnimationColorLG, so the two conversions stay paired.
                this.an_color_lg = CommColor.StringToColor(PlayerPrefs.GetString(key_an_color_lg));
            }
            if (PlayerPrefs.HasKey(key_an_time)){
                this.an_time = PlayerPrefs.GetFloat(key_an_time);
            }
        }

        public void SetAnimationType(AnimationType t){
            this.an_type = t;
            PlayerPrefs.SetInt(key_an_type, (int)this.an_type);
        }
        public void SetAnimationColorLG(Color c){
            this.an_color_lg = c;
            PlayerPrefs.SetString(key_an_color_lg, CommColor.ColorToString(c));
        }
        public void SetAnimationTime(float t){
            this.an_time = t;
            PlayerPrefs.SetFloat(key_an_time, this.an_time);
        }

        private static Cig cig = null;
        /// <summary>
        /// Lazily creates the shared instance, so PlayerPrefs is read only on the first call; later
        /// changes are seen only if they go through the setters.
        /// </summary>
        public static Cig GetConfig(){
            if (cig == null){
                cig = new Cig();
            }
            return cig;
        }
    }

    

    /// <summary>
    /// Caches the sweep pattern texture loaded from Resources, so it is loaded again only while the
    /// cached value is null.
    /// </summary>
    private static class Tex{

        private static Texture tex_style_1;

        private static Texture AnimationStyleTex1(){
            if (tex_style_1 == null){
                tex_style_1 = Resources.Load("Texs/ShaderAnimation/tex_style_1") as Texture;
            }
            return tex_style_1;
        }

        /// <summary>
        /// Every texture type resolves to style 1: the explicit branch and the fallback both call
        /// the same loader.
        /// </summary>
        public static Texture AnimationStyleTex(AnimationTexType t){
            Texture tex = null;
            if (t == AnimationTexType.e_tex_style_1){
                tex = AnimationStyleTex1();
            }
            // Covers types without a branch; if the first load returned null, this tries the
            // resource load once more.
            if (tex == null){
                tex = AnimationStyleTex1();
            }
            return tex;
        }


    }

    /// <summary>
    /// One material layer on a mesh. b_animation is true while its tween runs, and false for the
    /// base material or a finished layer.
    /// </summary>
    private class MyMaterial{
        public bool b_animation;
        public Material mat;
        public MyMaterial(bool b_animation, Material mat){
            this.b_animation = b_animation;
            this.mat = mat;
        }
    }

    /// <summary>
    /// Builds the per-mesh shader material. Both variants set the same properties and differ only
    /// in the shader name, so each shader must expose all of them.
    /// </summary>
    private static class Mat{


        private static Material GetMaterialGlossyLineByWorldVertex(AnimationTexType textype, Texture oldtex, float length_old, float width_old, Texture newtex, float length_new, float width_new, float glossy_widtd, Color glossy_color, Vector3 center){
            Material mat = new Material(Shader.Find("NORNENEX/GlossyLineByWorldVertex"));
            mat.SetTexture("_TexStyle", Tex.AnimationStyleTex(textype));
            mat.SetTexture("_MainTex_old", oldtex);
            mat.SetTexture("_MainTex_new", newtex);
            mat.SetFloat("_Length_old", length_old);
            mat.SetFloat("_Width_old", width_old);
            mat.SetFloat("_Length_new", length_new);
            mat.SetFloat("_Width_new", width_new);
            mat.SetFloat("_Width_lg", glossy_widtd);
            mat.SetColor("_Color_lg", glossy_color);
            mat.SetVector("_Center", center);
            return mat;
        }
        private static Material GetMaterialGlossyRoundByWorldVertex(AnimationTexType textype, Texture oldtex, float length_old, float width_old, Texture newtex, float length_new, float width_new, float glossy_widtd, Color glossy_color, Vector3 center){
            Material mat = new Material(Shader.Find("NORNENEX/GlossyRoundByWorldVertex"));
            mat.SetTexture("_TexStyle", Tex.AnimationStyleTex(textype));
            mat.SetTexture("_MainTex_old", oldtex);
            mat.SetTexture("_MainTex_new", newtex);
            mat.SetFloat("_Length_old", length_old);
            mat.SetFloat("_Width_old", width_old);
            mat.SetFloat("_Length_new", length_new);
            mat.SetFloat("_Width_new", width_new);
            mat.SetFloat("_Width_lg", glossy_widtd);
            mat.SetColor("_Color_lg", glossy_color);
            mat.SetVector("_Center", center);
            return mat;
        }

        /// <summary>
        /// Returns null for none and for any value not in the enum, and RunAnimation treats null as
        /// "do not animate this mesh".
        /// </summary>
        public static Material GetMaterial(AnimationType type,AnimationTexType textype, Texture oldtex, float length_old, float width_old, Texture newtex, float length_new, float width_new, float glossy_widtd, Color glossy_color, Vector3 center){
            Material mat = null;
            switch(type){
                case AnimationType.glossy_round:
                    mat = GetMaterialGlossyRoundByWorldVertex(textype,oldtex,length_old,width_old,newtex,length_new,width_new,glossy_widtd,glossy_color,center);
                    break;
                case AnimationType.glossy_line:
                    mat = GetMaterialGlossyLineByWorldVertex(textype,oldtex,length_old,width_old,newtex,length_new,width_new,glossy_widtd,glossy_color,center);
                    break;
                case AnimationType.none:
                    break;
            }
            return mat;
        }
    }

    public static class Ani{

        /// <summary>
        /// The layer stack for each mesh. Index 0 is the material the mesh had before its first
        /// animation, and later entries are animation materials in the order they were added. An
        /// entry is removed once only the base is left.
        /// </summary>
        private static Dictionary<AnimationMesh, List<MyMaterial>> animations_mats = new Dictionary<AnimationMesh, List<MyMaterial>>();
        
        /// <summary>
        /// Matches by reference, so a second add of the same Material instance is caught, but a
        /// separate material with equal settings is not.
        /// </summary>
        private static MyMaterial Find(List<MyMaterial> list, Material mat){
            if (list == null){
                return null;
            }
            for (int i = 0; i < list.Count; i++){
                if (list[i] != null && list[i].mat == mat){
                    return list[i];
                }
            }
            return null;
        }

        private static Material[] ToMaterials(AnimationMesh m){
            if (!animations_mats.ContainsKey(m)){
                return null;
            }
            var list = animations_mats[m];
            if (list == null){
                return null;
            }
            return ToMaterials(list);
        }

        /// <summary>
        /// Skips null layers and null materials, so the array given to the renderer can be shorter
        /// than the list.
        /// </summary>
        private static Material[] ToMaterials(List<MyMaterial> list){

            if (list == null){
                return null;
            }
            var l = new List<Material>();
            for (int i = 0; i < list.Count; i++){
                var m = list[i];
                if (m != null && m.mat != null){
                    l.Add(m.mat);
                }
            }
            var mats = l.ToArray();
            l.Clear();
            l = null;
            return mats;
        }

        /// <summary>
        /// The first material registered for a mesh becomes its base, with the flag false; later
        /// ones are pushed as running layers.
        /// </summary>
        private static void AddAnimationMat(AnimationMesh m, Material mat){

            if (animations_mats.ContainsKey(m)){
                //先检查，如果存在就不添加
                if (Find(animations_mats[m], mat) != null){
                    return;
                }
                animations_mats[m].Add(new MyMaterial(true, mat));
                //根据层级 动态设置各个材质球的渲染队列
                for (int i = 2; i < animations_mats[m].Count; i++){
                    mat.renderQueue = animations_mats[m][1].mat.renderQueue + i;
                }
            } else {
                animations_mats.Add(m, new List<MyMaterial>() { new MyMaterial(false, mat) });
            }

            var r = m.GetMeshR();
            if (r == null){
                return;
            }
            // Reapplies the whole stack, so the renderer draws the base plus every layer still
            // listed.
            r.sharedMaterials = ToMaterials(m);
        }

        /// <summary>
        /// Removes finished layers from index 1 upward and always keeps the base. A finished layer
        /// is destroyed only if it is on top or the layer above it has also finished. Example:
        /// [base, A done, B running] keeps A. Once B finishes, A is removed, the i-- revisits the
        /// shifted slot, B is removed, and [base] remains.
        /// </summary>
        private static void CheckDestroy(List<MyMaterial> list){
            if (list == null){
                return;
            }
            for(int i = 1; i < list.Count; i++){
                //0 为 原始材质  1 为当前动画 最前端动画
                var mat = list[i];
                if (!mat.b_animation){
                    if (i == (list.Count - 1)){
                        UnityEngine.Object.Destroy(mat.mat);
                        list.RemoveAt(i);
                        i--;
                    } else {
                        if (!list[i + 1].b_animation){
                            UnityEngine.Object.Destroy(mat.mat);
                            list.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs from a tween's completion. It marks the layer finished, prunes the stack and pushes
        /// the rest to the renderer. A mesh with no entry, or a material not in its stack, is
        /// ignored.
        /// </summary>
        private static void AnimationComplete(AnimationMesh m, Material mat){

            if (!animations_mats.ContainsKey(m)){
                return;
            }
            var list = animations_mats[m];
            if (list == null || list.Count == 0){
                return;
            }

            var _mat = Find(list, mat);
            if (_mat == null){
                return;
            }

            _mat.b_animation = false;

            CheckDestroy(list);

            if (m != null){
                var mr = m.GetMeshR();
                if (mr != null){
                    mr.sharedMaterials = ToMaterials(list);
                }
            }

            // Only the base is left here, so the entry is dropped and Init is called on the mesh.
            if (list.Count == 1){
                list.Clear();
                animations_mats.Remove(m);
                if (m != null){
                    m.Init();
                }
            }
        }

        /// <summary>
        /// Reports (null, null) for a null mesh and (mesh, null) when the mesh has no product
        /// texture id. Otherwise it passes on whatever the helper returns, whenever the helper
        /// calls back.
        /// </summary>
        private static void GetTexture2D(AnimationMesh mesh, Action<AnimationMesh, List<ZalrerenTexture2D>> callback){

            if (mesh == null){
                callback?.Invoke(null, null);
                return;
            }
            var id = mesh.GetProductTextureID();
            if (!id.HasValue){
                callback?.Invoke(mesh, null);
                return;
            }

            SceneInterfaceFunHelper.GetTexture2D(id.Value, (tex) => {
                callback?.Invoke(mesh, tex);
            });

        }

        /// <summary>
        /// Widens the ref extents with each usable mesh's renderer bounds, which Unity reports as a
        /// world-space box. Meshes without a renderer, a filter or a mesh leave the extents
        /// unchanged.
        /// </summary>
        private static void FindBounds<T>(List<T> meshs, ref float minx, ref float maxx, ref float miny, ref float maxy, ref float minz, ref float maxz) where T:AnimationMesh{

            for (int i = 0; i < meshs.Count; i++){
                if (meshs[i] != null){
                    
                    var r = meshs[i].GetMeshR();
                    if (r == null){
                        continue;
                    }
                    var f = meshs[i].GetMeshF();
                    if (f == null){
                        continue;
                    }
                    // The filter is only checked for holding a mesh; the box itself comes from the
                    // renderer.
                    var m = f.mesh == null ? null : r;
                    if (m == null){
                        continue;
                    }

                    if (m.bounds.min.x < minx){
                        minx = m.bounds.min.x;
                    }
                    if (m.bounds.max.x > maxx){
                        maxx = m.bounds.max.x;
                    }
                    if (m.bounds.min.y < miny){
                        miny = m.bounds.min.y;
                    }
                    if (m.bounds.max.y > maxy){
                        maxy = m.bounds.max.y;
                    }
                    if (m.bounds.min.z < minz){
                        minz = m.bounds.min.z;
                    }
                    if (m.bounds.max.z > maxz){
                        maxz = m.bounds.max.z;
                    }
                }
            }

        }

        /// <summary>
        /// Fires callback once, after the last of the meshs.Count lookups reports back, in whatever
        /// order they return. Meshes with no texture are left out of the dictionary. Each mesh must
        /// appear only once in the list, since Add throws on a repeated key. An empty list never
        /// fires the callback.
        /// </summary>
        private static void FindNewZalrerenTexture2D<T>(List<T> meshs, Action<Dictionary<AnimationMesh, List<ZalrerenTexture2D>>> callback) where T : AnimationMesh{
            var dic = new Dictionary<AnimationMesh, List<ZalrerenTexture2D>>();
            int all = meshs.Count;
            int cur = 0;
            Action check = () => {
                if (all == ++cur){
                    callback?.Invoke(dic);
                }
            };
            for (int i = 0; i < meshs.Count; i++){
                GetTexture2D(meshs[i], (m, t) => {
                    if (m != null && t != null){
                        dic.Add(m, t);
                    }
                    check?.Invoke();
                } );
            }
        }

        /// <summary>
        /// Entry point. hitpos is the sweep origin in world space; when it is null, the centre of
        /// the combined bounds is used. Settings are read once here, so changes made while textures
        /// load do not affect this run.
        /// </summary>
        public static void RunAnimation<T>(List<T> meshs, Vector3? hitpos) where T : AnimationMesh{

            if (meshs == null || meshs.Count == 0){
                return;
            }

            var cig = Cig.GetConfig();
            float runtime = cig.an_time;
            Color an_color_lg = cig.an_color_lg;
            AnimationType type = cig.an_type;
            // Only one pattern texture type exists, so it is fixed here.
            AnimationTexType textype = AnimationTexType.e_tex_style_1;

            float minx = float.MaxValue;
            float maxx = float.MinValue;
            float miny = float.MaxValue;
            float maxy = float.MinValue;
            float minz = float.MaxValue;
            float maxz = float.MinValue;
            FindBounds(meshs, ref minx, ref maxx, ref miny, ref maxy, ref minz, ref maxz);

            if (!hitpos.HasValue){
                hitpos = new Vector3((minx + maxx) / 2, (miny + maxy) / 2, (minz + maxz) / 2);
            }

            // Example: with bounds of 0..2 on each axis and hitpos at the origin, the farthest
            // corner is (2,2,2), so length_r is about 3.46.
            float f1 = Vector3.Distance((Vector3)hitpos, new Vector3(minx, miny, minz));
            float f2 = Vector3.Distance((Vector3)hitpos, new Vector3(minx, miny, maxz));
            float f3 = Vector3.Distance((Vector3)hitpos, new Vector3(maxx, miny, maxz));
            float f4 = Vector3.Distance((Vector3)hitpos, new Vector3(maxx, miny, minz));
            float f5 = Vector3.Distance((Vector3)hitpos, new Vector3(minx, maxy, minz));
            float f6 = Vector3.Distance((Vector3)hitpos, new Vector3(minx, maxy, maxz));
            float f7 = Vector3.Distance((Vector3)hitpos, new Vector3(maxx, maxy, maxz));
            float f8 = Vector3.Distance((Vector3)hitpos, new Vector3(maxx, maxy, minz));

            //最大半径为离给点最远的某一个顶点
            float length_r = Mathf.Max(f1,f2,f3,f4,f5,f6,f7,f8);

            //发光线宽度
            float glossy_widtd = 0.1f;

            //查询每个物体上的贴图
            FindNewZalrerenTexture2D(meshs, (dic) => {

                var dic_mat = new Dictionary<AnimationMesh, Material>();

                foreach(var v in dic){
                    var m = v.Key;
                    var meshr = m.GetMeshR();
                    if (meshr == null){
                        continue;
                    }
                    var meshf = m.GetMeshF();
                    if (meshf == null){
                        continue;
                    }
                    var list = v.Value;
                    if (list == null || list.Count == 0 || list[0] == null ){
                        continue;
                    }

                    // The old texture and size come from the mesh's current state, and the new
                    // size comes from the first fetched texture's width and height.
                    var oldtex = meshr.material.mainTexture;
                    float length_old = m.GetLength();
                    float width_old = m.GetWidth();

                    var newtex = list[0].texture;
                    float length_new = list[0].width;
                    float width_new = list[0].height;

                    float glossy_widtd_m = glossy_widtd;

                    var mat_old = meshr.sharedMaterial;

                    var mat_animation = Mat.GetMaterial(type, textype, oldtex, length_old, width_old, newtex, length_new, width_new, glossy_widtd_m, an_color_lg, (Vector3)hitpos);

                    // Type none, or an unknown value, gives no material, so the mesh is reset with
                    // Init and left unanimated.
                    if (mat_animation == null){
                        m.Init();
                        continue;
                    }

                    // The current first material is registered before the animation layer, so on a
                    // mesh's first animation it becomes the base at index 0. If it is already in
                    // the stack, it is not added again.
                    AddAnimationMat(m, meshr.material);

                    AddAnimationMat(m, mat_animation);

                    // Only meshes that reach this line are tweened by Run.
                    dic_mat.Add(m, mat_animation);
                }


                // Runs once per call, after all texture lookups have returned, even when no mesh
                // qualified.
                Run(type, dic_mat, (Vector3)hitpos, minx, maxx, miny, maxy, minz, maxz, length_r, runtime);
            } );

            

        }

        /// <summary>
        /// Chooses the shader property to tween. The round sweep grows _R from 0 to the corner
        /// radius, and the line sweep moves _Pos_lg from minx to maxx. Any other type starts no
        /// tween.
        /// </summary>
        private static void Run(AnimationType type, Dictionary<AnimationMesh,Material> mat , Vector3 hitpos, float minx, float maxx, float miny, float maxy, float minz, float maxz, float r, float time){
            switch (type){
                default:
                    break;
                case AnimationType.glossy_round:
                    Run("_R", mat, 0, r, time);
                    break;
                case AnimationType.glossy_line:
                    Run("_Pos_lg", mat, minx, maxx, time);
                    break;
            }
        }

        /// <summary>
        /// Sets the start value on every material first, then starts one tween per mesh with the
        /// same target and duration.
        /// </summary>
        private static void Run(string key, Dictionary<AnimationMesh, Material> mat , float min, float max, float time){
            RunStart(key, mat, min);
            foreach(var v in mat){
                if (v.Key == null || v.Value == null){
                    continue;
                }
                RunEnd(key, v.Key, v.Value, max, time);
            }
        }

        private static void RunStart(string key, Dictionary<AnimationMesh, Material> mat , float start){
            foreach(var v in mat){
                if (v.Value == null){
                    continue;
                }
                v.Value.SetFloat(key, start);
            }
        }

        private static void RunEnd(string key, AnimationMesh m, Material mat , float end, float time){
            // Tweens one unit past the target over time seconds, for example to 4.46 for a radius
            // of 3.46. Completion hands the layer to AnimationComplete for cleanup.
            mat.DOFloat(end + 1f, key, time).OnComplete(() => {
                AnimationComplete(m, mat);
            });
        }






    }
}
