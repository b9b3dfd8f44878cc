/*
 * Wraps a set of CustomMesh objects, plus optional child MeshObj3D objects, as one selectable
 * drawing object. Setting the data, through the constructor or SetData, collects each mesh's data
 * pointer. InitInfo then rebuilds choose geometry from the meshes, plane-mesh models and bricks,
 * and recurses into the children. The other methods push a texture, a material name or combination
 * offsets from a component config down to the meshes, or to the kit, room, ground and ceiling
 * managers found above them. They re-initialise what they changed and mostly return whether
 * anything was done.
 */
using System;
using System.Collections.Generic;
using BelraDor;
using Manager;
using UnityEngine;

namespace DrawObjs
{   public  class MeshObj3D:DrawObjPerspective
    {
        /// <summary>
        /// Holds the data pointers of the non-null meshes and is filled only by Init. For an object
        /// made with the parameterless constructor it stays null until SetData runs, so GetPrtObjs
        /// returns null until then.
        /// </summary>
        private List<object> obj;

        public List<CustomMesh> meshs { get; protected set; }
        public List<MeshObj3D> subs { get; protected set; }

        /// <summary>
        /// This leaves meshs, subs and obj unset; SetData fills them in.
        /// </summary>
        public MeshObj3D()
        {
        }

        public MeshObj3D(List<CustomMesh> data , List<MeshObj3D> subs = null)
        {
            meshs = data;
            this.subs = subs;
            Init();
        }

        private void Init()
        {
            // obj is rebuilt from scratch on every call, so SetData replaces the previous pointers
            // rather than appending to them.
            obj = new List<object>();

            if (meshs != null)
            {
                for (int i = 0; i < meshs.Count; i++)
                {
                    if (meshs[i] == null) continue;
                    obj.Add(meshs[i].GetDataPrt());
                }
            }

            InitInfo();
        }

        public override List<object> GetPrtObjs()
        {
            return obj;
        }

        public override bool CheckSelfOrChild(ModelGroupCtl m)
        {
            // Returns true when any non-null mesh's transform matches the group's transform under
            // the two-transform CheckSelfOrChild overload.
            if (m == null || m.transform == null) return false;
            for (int i = 0; i < meshs.Count; i++)
            {
                var mesh = meshs[i];
                if (mesh == null) continue;
                if (CheckSelfOrChild(m.transform, mesh.transform)) return true;
            }
            return false;
        }

        public override void InitInfo()
        {
            // Clear runs first and empties ray_control_3D along with whatever the base class
            // resets, so repeated calls do not pile up geometry.
            Clear();

            if (meshs == null) return;
            for (int i = 0; i < meshs.Count; i++)
            {
                if (meshs[i] == null) continue;
                CustomPlaneMesh planeMesh = meshs[i] as CustomPlaneMesh;
                if (planeMesh != null)
                {
                    bool b_IsModel = false;
                    if (planeMesh.models != null)
                        foreach (var vv in planeMesh.models)
                        {
                            if (vv.Value == null || vv.Value.Count == 0)
                            {
                                continue;
                            }
                            for (int j = 0; j < vv.Value.Count; j++)
                            {
                                var m = vv.Value[j];
                                if (m == null)
                                {
                                    continue;
                                }

                                // Each placed model gets a box built from its center multiplied by
                                // 1000. Its zoom width, height and thickness are each increased by
                                // 1, and the box is oriented along the model transform's right, up
                                // and forward axes.
                                Vector3 center = m.GetCenterPositon(false) * 1000f;
                                Vector3 size = new Vector3(m.zoomWidth + 1, m.zoomHigh + 1, m.zoomThick + 1);
                                
                                Vector3 v1 = Vector3.zero;
                                Vector3 v2 = Vector3.zero;
                                Vector3 v3 = Vector3.zero;
                                Vector3 v4 = Vector3.zero;

                                Vector3 v5 = Vector3.zero;
                                Vector3 v6 = Vector3.zero;
                                Vector3 v7 = Vector3.zero;
                                Vector3 v8 = Vector3.zero;

                                SceneInterfaceFunHelper.GetModelBoundsPoints(center , size, m.transform.right, m.transform.up, m.transform.forward , ref v1, ref v2, ref v3, ref v4, ref v5, ref v6, ref v7, ref v8);

                                // The 36 indices make 12 triangles, two for each of the six faces
                                // of the box whose corners v1 to v8 come from
                                // GetModelBoundsPoints.
                                AddDrawInfoToChoose(DrawColorType.color_white_change_a, new List<Vector3>() { v1, v2, v3, v4, v5, v6, v7, v8}, 
                                    new List<int>() { 0, 1, 5, 0, 5, 4, 1, 2, 6, 1, 6, 5, 2, 3, 7, 2, 7, 6, 3, 0, 4, 3, 4, 7, 4, 5, 6, 4, 6, 7, 0, 1, 2, 0, 2, 3 }, false);
                            }

                        }

                    if (!b_IsModel)
                    {
                        AddDrawInfoToChoose(DrawColorType.color_white_change_a, meshs[i].vector3s_mm, meshs[i].triangles, false);
                    }

                    // A plane mesh's bricks are added as separate choose geometry after the
                    // plane's own triangles.
                    if (planeMesh.bricks != null)
                    {
                        for (int j = 0; j < planeMesh.bricks.Count; j++)
                        {
                            if (planeMesh.bricks[j] == null) continue;
                            AddDrawInfoToChoose(DrawColorType.color_white_change_a, planeMesh.bricks[j].vector3s_mm, planeMesh.bricks[j].triangles, false);
                        }
                    }
                }
                else
                {
                    AddDrawInfoToChoose(DrawColorType.color_white_change_a, meshs[i].vector3s_mm, meshs[i].triangles, false);
                }
            }
            // Each child rebuilds its own choose data, and nothing from a child is added to this
            // object.
            if (subs != null)
            {
                for (int i = 0; i < subs.Count; i++)
                {
                    MeshObj3D obj = subs[i];
                    if (obj == null) continue;
                    obj.InitInfo();
                }
            }
        }

        override public Vector3 GetAnchor()
        {
            // The anchor comes only from the first mesh: it is the center of that mesh's meshr
            // bounds. It is the origin when the list, that mesh or its meshr is missing.
            if (meshs == null || meshs.Count == 0 || meshs[0] == null || meshs[0].meshr == null)
            {
                return Vector3.zero;
            }
            return meshs[0].meshr.bounds.center;
        }

        /// <summary>
        /// Works the same as the data constructor, replacing both lists and rebuilding obj and the
        /// choose data.
        /// </summary>
        public void SetData(List<CustomMesh> data, List<MeshObj3D> subs = null)
        {
            meshs = data;
            this.subs = subs;
            Init();
        }
        /// <summary>
        /// 设置纹理贴图
        /// </summary>
        public void SetTextureID(BasicComponent compontentConfig, ModelAttrModifier fier, Vector3? hitpos, Action<bool> callback)
        {
            // A missing config or missing meshes report false through the callback before anything
            // changes. The callback itself may be null.
            if (compontentConfig == null) { if (callback != null) callback(false); return; }
            if (meshs == null) { if (callback != null) callback(false); return; }

            // The component id is used as the texture id for every mesh this call touches.
            long id = compontentConfig.id;//Gap Texture Is Id
            CustomPlaneBrickMesh brickmesh = null;
            // If the modifier's game object carries a CustomPlaneBrickMesh, only that brick's
            // owning mesh is retextured and the mesh list is skipped.
            if (fier != null)
            {
                //合并截取 处理
                brickmesh = fier.gameObject.GetComponent<CustomPlaneBrickMesh>();
            }


            if (brickmesh == null)
            {
                List<CustomMesh> list = new List<CustomMesh>();
                for (int i = 0; i < meshs.Count; i++)
                {
                    CustomMesh meshObj = meshs[i];
                    if (meshObj == null) continue;
                    //处理地板和天花板还有墙体 的处理
                    CustomPlaneMesh planeMesh = meshObj as CustomPlaneMesh;
                    if (planeMesh != null)
                    {
                        // Planes with combined component data that can create models are
                        // retextured through ChangeMeshModelTexture, and they are left out of the
                        // animation list.
                        if(planeMesh.database != null && planeMesh.database.mb != null && planeMesh.database.mb.coms != null && planeMesh.database.mb.coms.Count > 0 &&  planeMesh.infobase.CheckCanCreateModel())
                        {
                            //合并组件mesh
                            planeMesh.ChangeMeshModelTexture(compontentConfig, fier , null);
                        }
                        else
                        {
                            // Jigsaw planes get a gap texture when a modifier is given and the
                            // normal texture otherwise. They are re-initialised at once and also
                            // skip the animation list.
                            if (planeMesh.CheckIsJigsaw())
                            {
                                if (fier != null)
                                {
                                    //非绘制平面的贴图
                                    planeMesh.SetGapTextureID(id);
                                    planeMesh.Init();
                                }
                                else
                                {
                                    planeMesh.SetTextureID(id);
                                    planeMesh.Init();
                                }
                                continue;
                            }

                            // Other planes, like non-plane meshes, only get the new id here. They
                            // are then collected for RunAnimation with hitpos rather than
                            // initialised.
                            planeMesh.SetTextureID(id);
                            list.Add(meshObj);
                        }
                    }
                    else
                    {
                        meshObj.SetTextureID(id);
                        list.Add(meshObj);
                    }
                }
                // The callback reports true before the animation starts, even when every entry was
                // null.
                if (callback != null) callback(true);

                CustomAnimation.Ani.RunAnimation(list, hitpos);
            }
            else
            {
                // On the brick path, the texture goes to the brick's owner, which is
                // re-initialised if it is present.
                brickmesh.SetBelongTextureID(id);
                brickmesh.belong_?.Init();
                if (callback != null) callback(true);
            }
        }

        /// <summary>
        /// Set 材质名字 返回是否修改成功
        /// </summary>
        public bool SetMaterialName(BasicComponent compontentConfig, ModelAttrModifier fier)
        {
            // Follows the same routing as SetTextureID, using the component name instead of its id
            // and running no animation, so every touched mesh is initialised immediately. b turns
            // true once any non-null mesh has been handled, or on the brick path.
            bool b = false;
            if (compontentConfig == null) { return b; }
            string name = compontentConfig.name;
            if (meshs == null) { return b; }

            CustomPlaneBrickMesh brickmesh = null;
            if (fier != null)
            {
                //合并截取 处理
                brickmesh = fier.gameObject.GetComponent<CustomPlaneBrickMesh>();
            }
            if (brickmesh == null)
            {
                for (int i = 0; i < meshs.Count; i++)
                {
                    CustomMesh meshObj = meshs[i];
                    if (meshObj == null) continue;

                    CustomPlaneMesh planeMesh = meshObj as CustomPlaneMesh;
                    if (planeMesh != null)
                    {
                        if (planeMesh.database != null && planeMesh.database.mb != null && planeMesh.database.mb.coms != null && planeMesh.database.mb.coms.Count > 0 && planeMesh.infobase.CheckCanCreateModel())
                        {
                            planeMesh.ChangeMeshModelMaterial(compontentConfig, fier, null);
                        }
                        else if (planeMesh.CheckIsJigsaw() && fier != null)
                        {
                            //非绘制平面的贴图
                            planeMesh.SetGapMaterialName(name);
                            planeMesh.Init();
                        }
                        else
                        {
                            // Jigsaw planes with no modifier also land here and get the normal
                            // material name, matching the texture case.
                            planeMesh.SetMaterialName(name);
                            planeMesh.Init();
                        }
                    }
                    else
                    {
                        meshObj.SetMaterialName(name);
                        meshObj.Init();
                    }
                    b = true;
                }
            }
            else
            {
                brickmesh.SetBelongMaterialName(name);
                brickmesh.belong_?.Init();
                b = true;
            }
            return b;
        }

        public bool CtrlClearCustom(LayerInfo info)
        {

            if (meshs == null)
            {
                return false;
            }
            // Distinct owners of the meshes are gathered. Each mesh contributes its root
            // PlaneMeshKit when one exists and is not yet listed, otherwise its ground manager,
            // otherwise its ceiling manager. A mesh whose kit is already listed therefore falls
            // through to the ground and ceiling checks.
            List<GroundPlaneMng> groundm = new List<GroundPlaneMng>(); 
            List<CeilingPlaneMng> ceilingm = new List<CeilingPlaneMng>();
            List<PlaneMeshKit> pml = new List<PlaneMeshKit>();


            for (int i = 0; i < meshs.Count; i++)
            {
                CustomMesh t = meshs[i];
                if (t == null) continue;
                t.GetMngByParents<WallPlaneMng>();
                GroundPlaneMng ground = t.GetMngByParents<GroundPlaneMng>();
                CeilingPlaneMng ceiling = t.GetMngByParents<CeilingPlaneMng>();

                PlaneMeshKit pm = t.GetRootPlaneMeshKit();
                if (pm != null && !pml.Contains(pm))
                {
                    pml.Add(pm);
                }
                else if (ground != null && ground.info != null && !groundm.Contains(ground))
                {
                    groundm.Add(ground);
                }
                else if (ceiling != null && ceiling.info != null && !ceilingm.Contains(ceiling))
                {
                    ceilingm.Add(ceiling);
                }

            }
            bool b = false;
            for(int i=0;i < pml.Count;i++)
            {
                var t = pml[i];
                if (t == null) continue;
                // For each kit, the custom data is cleared, then its info is flagged for init and
                // rebuilt, and only then is the kit itself initialised.
                t.data.Clear();
                t.info.NotiInitTrue();
                t.info.Init();
                t.Init();
                b = true;
            }
            for (int i = 0; i < groundm.Count; i++)
            {
                var t = groundm[i];
                if (t == null || t.info == null) continue;
                // Ground and ceiling managers are reset through their room. The RoomMng above them
                // re-initialises its info's ground, or its yjx and ceiling. b becomes true
                // whenever such a room is found, even when those parts are null.
                RoomMng rpm = t.GetMngByParents<RoomMng>();
                if (rpm != null && rpm.info != null)
                {
                    if (rpm.info.ground != null)
                    {
                        rpm.info.ground.NotiInitTrue();
                        rpm.info.ground.Init();
                    }
                    b = true;
                }
            }
            for (int i = 0; i < ceilingm.Count; i++)
            {
                var t = ceilingm[i];
                if (t == null || t.info == null) continue;
                RoomMng rpm = t.GetMngByParents<RoomMng>();
                if (rpm != null && rpm.info != null)
                {
                    if (rpm.info.yjx != null)
                    {
                        rpm.info.yjx.NotiInitTrue();
                        rpm.info.yjx.Init();
                    }
                    if (rpm.info.ceiling != null)
                    {
                        rpm.info.ceiling.NotiInitTrue();
                        rpm.info.ceiling.Init();
                    }
                    b = true;
                }
            }

            return b;
        }
        /// <summary>
        /// 获取自定义平面 和这个对象 的 整体拍边目标数据
        /// 并采用 set方法来配置
        /// </summary>
        public bool SetCustomCombinationData_Ceiling(LayerInfo info, CustomCombination.Rules.CustomCombinationDataOffset data)
        {

            if (meshs == null)
            {
                return false;
            }
            // Each room above the meshes is collected once, so a room shared by several meshes has
            // the offsets applied only a single time.
            List<RoomMng> m = new List<RoomMng>();
            for(int i =0;i < meshs.Count; i++)
            {
                CustomMesh t = meshs[i];
                if (t == null) continue;
                RoomMng rpm = t.GetMngByParents<RoomMng>();
                if (rpm != null && rpm.info != null)
                {
                    if (!m.Contains(rpm))
                        m.Add(rpm);
                }
            }

            bool b = false;
            for(int i = 0; i < m.Count; i++)
            {
                RoomMng rpm = m[i];
                if (rpm == null) continue;
                // The rules are applied to the room's ceiling data with the room's pol_in_vs
                // before any rebuild, so the Init calls that follow see the new values. After
                // that, the info parts are re-initialised, the yjx mesh is marked for update, and
                // the ceiling mesh is marked and initialised.
                CustomCombination.Rules.Apply(rpm.info.data.ceiling, data, rpm.info.pol_in_vs);
                if (rpm.info.yjx != null)
                {
                    rpm.info.yjx.NotiInitTrue();
                    rpm.info.yjx.Init();
                }
                if (rpm.info.ceiling != null)
                {
                    rpm.info.ceiling.NotiInitTrue();
                    rpm.info.ceiling.Init();
                }

                if (rpm.yjxmesh != null)
                {
                    rpm.yjxmesh.NotiUpdateTrue();
                }
                if (rpm.ceiling != null)
                {
                    rpm.ceiling.NotiUpdateTrue();
                    rpm.ceiling.Init();
                }
                b = true;
            }
                

            return b;
        }

        public bool SetCustomCombinationData_Ground(LayerInfo info, CustomCombination.Rules.CustomCombinationDataOffset data)
        {
            if (meshs == null)
            {
                return false;
            }
            // Follows the same flow as the ceiling version, applied to the room's ground data and
            // ground objects.
            List<RoomMng> m = new List<RoomMng>();
            for (int i = 0; i < meshs.Count; i++)
            {
                CustomMesh t = meshs[i];
                if (t == null) continue;
                RoomMng rpm = t.GetMngByParents<RoomMng>();
                if (rpm != null && rpm.info != null)
                {
                    if (!m.Contains(rpm))
                        m.Add(rpm);
                }
            }

            bool b = false;
            for (int i = 0; i < m.Count; i++)
            {
                RoomMng rpm = m[i];
                if (rpm == null) continue;
                CustomCombination.Rules.Apply(rpm.info.data.ground, data, rpm.info.pol_in_vs);
                if (rpm.info.ground != null)
                {
                    rpm.info.ground.NotiInitTrue();
                    rpm.info.ground.Init();
                }
                rpm.ground.NotiUpdateTrue();
                rpm.ground.Init();
                b = true;
            }

            return b;
        }
    }
}
