/*
 * Wraps one house-editor mesh as a selectable 3D object for the perspective editor view. The
 * constructor stores the camera and mesh, caches the mesh's CSingeMesh data, and then InitInfo
 * builds fill geometry from the mesh and from any brick sub-meshes. Centre, forward and bounds
 * queries read the mesh renderer or the NewPlaneMeshKit that owns the mesh. The YJX and TJX
 * getters and setters pass a flag to whichever manager the mesh belongs to: a prism line, a wall,
 * the lines of a prism, or a room's walls. GetCloseUp picks a camera pose using raycasts, and
 * Delete hands removal to the business model or to the specific mesh subtype.
 */
using Data.House.Client;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace GLDraw
{
    public class GLDrawObj3DHouseMesh : GLDrawObj3D, IGLDrawObjChooseInfoPlane
    {
        /// <summary>
        /// Data record taken from the mesh when it is constructed. It stays null when no mesh is
        /// given, and GetPrtObjs then returns an empty list.
        /// </summary>
        public CSingeMesh data { get; protected set; } = null;
        public NewCustomMesh mesh { get; protected set; } = null;

        /// <summary>
        /// InitInfo runs even when mesh is null. In that case only the base initialisation happens
        /// and no fill geometry is added.
        /// </summary>
        public GLDrawObj3DHouseMesh(EditorControlPerspective cam, NewCustomMesh mesh)
        {
            this.cam = cam;
            this.mesh = mesh;
            if (this.mesh != null)
            {
                data = this.mesh.GetDataRef<CSingeMesh>();
            }
            InitInfo();
        }
        /// <summary>
        /// Uses the renderer's bounds, so the centre is in world space. Returns null when either
        /// the mesh or its renderer is missing.
        /// </summary>
        public override Vector3? GetObjCenterM()
        {
            if (mesh == null || mesh.meshr == null)
            {
                return null;
            }
            return mesh.meshr.bounds.center;
        }
        /// <summary>
        /// Faces opposite the owning kit's forward vector. With no kit, it falls back to a fixed
        /// diagonal halfway between forward and down, about (0, -0.707, 0.707) after normalising.
        /// </summary>
        public override Vector3? GetObjForward()
        {
            if (mesh == null)
            {
                return null;
            }
            NewPlaneMeshKit kit = mesh.FindMngByParents<NewPlaneMeshKit>();
            if (kit != null)
            {
                return (-kit.GetForward());
            }
            return (Vector3.forward + Vector3.down).normalized;
        }
        /// <summary>
        /// Returns only two corners, the min and max of the renderer bounds, not all eight box
        /// corners.
        /// </summary>
        public override List<Vector3> GetObjBoundsPointsM()
        {
            if (mesh == null || mesh.meshr == null)
            {
                return null;
            }
            return new List<Vector3> { mesh.meshr.bounds.min, mesh.meshr.bounds.max };
        }
        public NewPlaneMeshKit GetKit()
        {
            if (mesh == null)
            {
                return null;
            }
            return mesh.FindMngByParents<NewPlaneMeshKit>();
        }
        /// <summary>
        /// Reports the YJX flag of the owner as a three-state value: 1 means set, 0 means not set,
        /// 2 means mixed across several owned lines or walls. It returns null when no owning
        /// manager is found. The order of the checks matters because a kit may report several
        /// owners. A round prism mesh is handled first, and after that wall, line, prism-top and
        /// ceiling owners are tried in that order.
        /// </summary>
        public int? GetHaveYJX()
        {
            if (mesh == null)
            {
                return null;
            }
            // Round prism meshes are tied directly to one prism line, so no kit lookup is needed
            // for them.
            if (mesh is NewRoundMeshStraightPrism)
            {
                NewRoundMeshStraightPrism rd = mesh as NewRoundMeshStraightPrism;
                if (rd != null)
                {
                    NewStraightPrismLineMng mng = rd.GetBelong<NewStraightPrismLineMng>();
                    if (mng != null)
                    {
                        if (mng.CheckHaveYJX())
                        {
                            return 1;
                        }
                        return 0;
                    }
                    return null;
                }
                return null;
            }
            NewPlaneMeshKit kit = mesh.FindMngByParents<NewPlaneMeshKit>();
            if (kit != null)
            {
                // All four possible owners are looked up at the start, but only the first non-null
                // one in the order below decides the result.
                NewWallPlaneMng wallm = kit.GetBelong<NewWallPlaneMng>();
                NewStraightPrismLineMng linem = kit.GetBelong<NewStraightPrismLineMng>();
                NewStraightPrismMng m = kit.GetBelong<NewStraightPrismMng>();
                NewCeilingPlaneMng cm = kit.GetBelong<NewCeilingPlaneMng>();
                if (wallm != null)
                {
                    if (wallm.CheckHaveYJX())
                    {
                        return 1;
                    }
                    return 0;
                }
                if (linem != null)
                {
                    if (linem.CheckHaveYJX())
                    {
                        return 1;
                    }
                    return 0;
                }
                // A prism counts only when this kit is its upper kit (GetMngUp). A prism's other
                // kits fall through to the ceiling check, and return null if that also fails.
                if (m != null && kit == m.GetMngUp())
                {
                    List<NewStraightPrismLineMng> list = m.GetLinesMng();
                    if (list != null)
                    {
                        // isy records that at least one line has the flag and isn records that at
                        // least one lacks it. Null entries are skipped. Once both are true the
                        // answer is already 2, so the loop stops early. For example, [true, null,
                        // false] gives isy, then a skip, then isn, then a break, and returns 2. An
                        // empty list returns 0.
                        bool isy = false;
                        bool isn = false;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == null)
                            {
                                continue;
                            }
                            if (list[i].CheckHaveYJX())
                            {
                                isy = true;
                            }
                            else
                            {
                                isn = true;
                            }
                            if (isy && isn)
                            {
                                break;
                            }
                        }
                        if (isy && isn)
                        {
                            return 2;
                        }
                        if (isy)
                        {
                            return 1;
                        }
                        return 0;
                    }
                    return 0;
                }
                // A ceiling takes its answer from all walls of the room it belongs to. The same
                // mixed-state rule as for prism lines applies, and a ceiling with no room returns
                // 0.
                if (cm != null)
                {
                    NewRoomMng roomm = cm.GetBelong<NewRoomMng>();
                    if (roomm == null)
                    {
                        return 0;
                    }
                    List<NewWallPlaneMng> list = roomm.GetRelateWallPlanes();
                    if (list != null)
                    {
                        bool isy = false;
                        bool isn = false;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == null)
                            {
                                continue;
                            }
                            if (list[i].CheckHaveYJX())
                            {
                                isy = true;
                            }
                            else
                            {
                                isn = true;
                            }
                            if (isy && isn)
                            {
                                break;
                            }
                        }
                        if (isy && isn)
                        {
                            return 2;
                        }
                        if (isy)
                        {
                            return 1;
                        }
                        return 0;
                    }
                    return 0;
                }
                return null;
            }
            return null;
        }
        /// <summary>
        /// Works the same way as GetHaveYJX, with two differences: a prism counts only through its
        /// lower kit (GetMngDown), and a ground plane takes the place of the ceiling. Both resolve
        /// to the walls of their room.
        /// </summary>
        public int? GetHaveTJX()
        {
            if (mesh == null)
            {
                return null;
            }
            if (mesh is NewRoundMeshStraightPrism)
            {
                NewRoundMeshStraightPrism rd = mesh as NewRoundMeshStraightPrism;
                if (rd != null)
                {
                    NewStraightPrismLineMng mng = rd.GetBelong<NewStraightPrismLineMng>();
                    if (mng != null)
                    {
                        if (mng.CheckHaveTJX())
                        {
                            return 1;
                        }
                        return 0;
                    }
                    return null;
                }
                return null;
            }
            NewPlaneMeshKit kit = mesh.FindMngByParents<NewPlaneMeshKit>();
            if (kit != null)
            {
                NewWallPlaneMng wallm = kit.GetBelong<NewWallPlaneMng>();
                NewStraightPrismLineMng linem = kit.GetBelong<NewStraightPrismLineMng>();
                NewStraightPrismMng m = kit.GetBelong<NewStraightPrismMng>();
                NewGroundPlaneMng gm = kit.GetBelong<NewGroundPlaneMng>();
                if (wallm != null)
                {
                    if (wallm.CheckHaveTJX())
                    {
                        return 1;
                    }
                    return 0;
                }
                if (linem != null)
                {
                    if (linem.CheckHaveTJX())
                    {
                        return 1;
                    }
                    return 0;
                }
                // The lower kit is checked here, where the YJX path checks the upper kit.
                if (m != null && kit == m.GetMngDown())
                {
                    List<NewStraightPrismLineMng> list = m.GetLinesMng();
                    if (list != null)
                    {
                        bool isy = false;
                        bool isn = false;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == null)
                            {
                                continue;
                            }
                            if (list[i].CheckHaveTJX())
                            {
                                isy = true;
                            }
                            else
                            {
                                isn = true;
                            }
                            if (isy && isn)
                            {
                                break;
                            }
                        }
                        if (isy && isn)
                        {
                            return 2;
                        }
                        if (isy)
                        {
                            return 1;
                        }
                        return 0;
                    }
                    return 0;
                }
                if (gm != null)
                {
                    NewRoomMng roomm = gm.GetBelong<NewRoomMng>();
                    if (roomm == null)
                    {
                        return 0;
                    }
                    List<NewWallPlaneMng> list = roomm.GetRelateWallPlanes();
                    if (list != null)
                    {
                        bool isy = false;
                        bool isn = false;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == null)
                            {
                                continue;
                            }
                            if (list[i].CheckHaveTJX())
                            {
                                isy = true;
                            }
                            else
                            {
                                isn = true;
                            }
                            if (isy && isn)
                            {
                                break;
                            }
                        }
                        if (isy && isn)
                        {
                            return 2;
                        }
                        if (isy)
                        {
                            return 1;
                        }
                        return 0;
                    }
                    return 0;
                }
                return null;
            }
            return null;
        }
        /// <summary>
        /// Uses the same owner order as GetHaveYJX, so a flag read through a getter is written back
        /// to the same managers. When several lines or walls are involved, each non-null one gets
        /// the same value, so a mixed state (2) becomes uniform. Returns silently when no owner is
        /// found.
        /// </summary>
        public void SetHaveYJX(bool b)
        {
            if (mesh == null)
            {
                return;
            }
            if (mesh is NewRoundMeshStraightPrism)
            {
                NewRoundMeshStraightPrism rd = mesh as NewRoundMeshStraightPrism;
                if (rd == null)
                {
                    return;
                }
                NewStraightPrismLineMng mng = rd.GetBelong<NewStraightPrismLineMng>();
                if (mng == null)
                {
                    return;
                }
                mng.SetHaveYJX(b);
                return;
            }
            NewPlaneMeshKit kit = mesh.FindMngByParents<NewPlaneMeshKit>();
            if (kit == null)
            {
                return;
            }
            NewWallPlaneMng wallm = kit.GetBelong<NewWallPlaneMng>();
            NewStraightPrismLineMng linem = kit.GetBelong<NewStraightPrismLineMng>();
            NewStraightPrismMng m = kit.GetBelong<NewStraightPrismMng>();
            NewCeilingPlaneMng cm = kit.GetBelong<NewCeilingPlaneMng>();
            if (wallm != null)
            {
                wallm.SetHaveYJX(b);
                return;
            }
            if (linem != null)
            {
                linem.SetHaveYJX(b);
                return;
            }
            if (m != null && kit == m.GetMngUp())
            {
                List<NewStraightPrismLineMng> list = m.GetLinesMng();
                if (list == null)
                {
                    return;
                }
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null)
                    {
                        continue;
                    }
                    list[i].SetHaveYJX(b);
                }
                return;
            }
            if (cm != null)
            {
                NewRoomMng roomm = cm.GetBelong<NewRoomMng>();
                if (roomm == null)
                {
                    return;
                }
                List<NewWallPlaneMng> list = roomm.GetRelateWallPlanes();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null)
                        {
                            continue;
                        }
                        list[i].SetHaveYJX(b);
                    }
                }
                return;
            }
        }
        /// <summary>
        /// Mirror of SetHaveYJX for the TJX flag. It goes through a prism's lower kit or a ground
        /// plane's room walls.
        /// </summary>
        public void SetHaveTJX(bool b)
        {
            if (mesh == null)
            {
                return;
            }
            if (mesh is NewRoundMeshStraightPrism)
            {
                NewRoundMeshStraightPrism rd = mesh as NewRoundMeshStraightPrism;
                if (rd == null)
                {
                    return;
                }
                NewStraightPrismLineMng mng = rd.GetBelong<NewStraightPrismLineMng>();
                if (mng == null)
                {
                    return;
                }
                mng.SetHaveTJX(b);
                return;
            }
            NewPlaneMeshKit kit = mesh.FindMngByParents<NewPlaneMeshKit>();
            if (kit == null)
            {
                return;
            }
            NewWallPlaneMng wallm = kit.GetBelong<NewWallPlaneMng>();
            NewStraightPrismLineMng linem = kit.GetBelong<NewStraightPrismLineMng>();
            NewStraightPrismMng m = kit.GetBelong<NewStraightPrismMng>();
            NewGroundPlaneMng gm = kit.GetBelong<NewGroundPlaneMng>();
            if (wallm != null)
            {
                wallm.SetHaveTJX(b);
                return;
            }
            if (linem != null)
            {
                linem.SetHaveTJX(b);
                return;
            }
            if (m != null && kit == m.GetMngDown())
            {
                List<NewStraightPrismLineMng> list = m.GetLinesMng();
                if (list == null)
                {
                    return;
                }
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null)
                    {
                        continue;
                    }
                    list[i].SetHaveTJX(b);
                }
                return;
            }
            if (gm != null)
            {
                NewRoomMng roomm = gm.GetBelong<NewRoomMng>();
                if (roomm == null)
                {
                    return;
                }
                List<NewWallPlaneMng> list = roomm.GetRelateWallPlanes();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null)
                        {
                            continue;
                        }
                        list[i].SetHaveTJX(b);
                    }
                }
                return;
            }
        }
        /// <summary>
        /// A new list is built on every call, so callers may modify it without affecting this
        /// object.
        /// </summary>
        public override List<object> GetPrtObjs()
        {
            List<object> list = new List<object>();
            if (data == null)
            {
                return list;
            }
            list.Add(data);
            return list;
        }

        /// <summary>
        /// True when the transform is the mesh itself. For plane meshes, it is also true when
        /// CheckSelfOrChild matches the transform against any non-null brick. Other children of the
        /// mesh are not checked here.
        /// </summary>
        public override bool CheckSelf(Transform m)
        {
            if (m == null || mesh == null)
            {
                return false;
            }
            if (m == mesh.transform)
            {
                return true;
            }
            NewCustomPlaneMesh cpm = mesh as NewCustomPlaneMesh;
            if (cpm != null)
            {
                List<NewCustomPlaneBrickMesh> list = cpm.GetBricks();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null)
                        {
                            continue;
                        }
                        if (CheckSelfOrChild(m.transform, list[i].transform))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// base.InitInfo runs before any fills are added. The main mesh is added first and its
        /// bricks after it, all with the same colour type, using millimetre vertices.
        /// </summary>
        public override void InitInfo()
        {
            base.InitInfo();
            if (mesh == null)
            {
                return;
            }
            List<NewCustomPlaneBrickMesh> list = null;
            NewCustomPlaneMesh cpm = mesh as NewCustomPlaneMesh;
            if (cpm != null)
            {
                // Called before GetBricks and its return value is discarded. Keep this order if
                // the calls are rearranged.
                cpm.GetModelsDic();
                list = cpm.GetBricks();
            }
            AddFill3D(mesh.vector3s_mm, mesh.triangles, null, GLDrawObjColorType.e_color_white_change);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] == null)
                    {
                        continue;
                    }
                    AddFill3D(list[i].vector3s_mm, list[i].triangles, null, GLDrawObjColorType.e_color_white_change);
                }
            }
        }
        /// <summary>
        /// Leaves all three ref values unchanged when the mesh filter or its mesh is missing.
        /// Otherwise it first sets a default pose: the camera sits 3 units back from the centre
        /// along dir, where dir is the negated kit forward or straight down. It then tries to
        /// improve the pose with the candidate search below.
        /// </summary>
        public void GetCloseUp(ref Vector3 pos, ref Vector3 dir, ref Vector3 lookpoint)
        {
            if (mesh == null || mesh.meshf == null || mesh.meshf.mesh == null)
            {
                return;
            }
            // Unlike GetObjCenterM, this reads the MeshFilter mesh's own bounds rather than the
            // renderer's.
            lookpoint = mesh.meshf.mesh.bounds.center;
            NewPlaneMeshKit kit = mesh.FindMngByParents<NewPlaneMeshKit>();
            if (kit == null)
            {
                dir = -Vector3.up;
            }
            else
            {
                dir = -kit.GetForward();
            }
            // dir points from the camera toward lookpoint, so pos + dir * 3 gives lookpoint again.
            // The candidate poses below keep the same relation.
            pos = lookpoint - dir * 3f;

            Vector3 forward = dir;//正前方

            // Eighteen candidate view directions, not normalised: the forward and backward axes,
            // each combined with every up/right offset. Each is normalised where it is used.
            Vector3 bm = Vector3.forward;
            Vector3 up = Vector3.up, right = Vector3.right;
            //同一平面
            Vector3 a01 = bm;
            Vector3 a02 = bm + up;
            Vector3 a03 = bm - up;
            Vector3 a04 = bm + up + right;
            Vector3 a05 = bm + right;
            Vector3 a06 = bm - up + right;
            Vector3 a07 = bm + up - right;
            Vector3 a08 = bm - right;
            Vector3 a09 = bm - up - right;
            //反同一平面
            Vector3 a10 = -bm;
            Vector3 a11 = -bm + up;
            Vector3 a12 = -bm - up;
            Vector3 a13 = -bm + up + right;
            Vector3 a14 = -bm + right;
            Vector3 a15 = -bm - up + right;
            Vector3 a16 = -bm + up - right;
            Vector3 a17 = -bm - right;
            Vector3 a18 = -bm - up - right;

            // maxmin is the largest side of the mesh's bounding box and sets the scale for the
            // acceptable camera distances.
            float minz = mesh.meshf.mesh.bounds.size.z;
            float minx = mesh.meshf.mesh.bounds.size.x;
            float miny = mesh.meshf.mesh.bounds.size.y;
            float maxmin = Mathf.Max(minz, minx, miny);

            // Example with maxmin = 2. mindis = GetDis(1) ≈ 0.866 and maxdis = GetDis(3) ≈ 2.598.
            // Hits closer than 0.866 are rejected, and anything at 2.598 or farther counts as a
            // perfect fit.
            float mindis = GetDis((maxmin * 0.5f));
            float maxdis = GetDis((maxmin * 1.5f));
            List<Vector3> list = new List<Vector3>
            {
                a01,a02,a03,a04,a05,a06,a07,a08,a09
                ,a10,a11,a12,a13,a14,a15,a16,a17,a18
            };
            // mind holds the best score so far, which is the gap between a candidate's clamped
            // free distance and maxdis. Smaller is better.
            float mind = float.MaxValue;
            for (int i = 0; i < list.Count; i++)
            {
                // Only candidates whose angle to the current forward is under 46 are tried.
                if (GeometryHelper.Angle(list[i], forward) < 46f)
                {
                    // The ray measures free space from the centre back along the candidate, toward
                    // the camera side, up to 1000 units. A candidate with no hit is skipped
                    // entirely, so open directions never win.
                    if (Physics.Raycast(lookpoint, -list[i].normalized, out RaycastHit rh, 1000))
                    {
                        float dis = rh.distance;
                        // Too little free space in this direction to frame the object, so this
                        // candidate is skipped.
                        if (dis < mindis)
                        {
                            continue;
                        }
                        // Clamping makes every direction with at least maxdis of free space score
                        // 0. The strict < below then keeps the first such candidate in list order.
                        if (dis > maxdis)
                        {
                            dis = maxdis;
                        }
                        float f = Mathf.Abs(dis - maxdis);
                        // When no candidate reaches maxdis, the one with the most free space wins.
                        // When no candidate passes at all, the default pose set earlier stays.
                        if (f < mind)
                        {
                            mind = f;
                            pos = lookpoint - list[i].normalized * dis;
                            dir = list[i].normalized;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the distance at which a span f fits a 60-degree view angle: half the span
        /// divided by tan 30°. For example, f = 3 gives 1.5 / 0.577 ≈ 2.598.
        /// </summary>
        float GetDis(float f)
        {
            f *= 0.5f;
            return f / Mathf.Tan(30 * Mathf.Deg2Rad);
        }
        /// <summary>
        /// A business model attached to the mesh takes precedence and decides the result. If there
        /// is none, only the cut-line plane and close-line area subtypes can delete themselves. Any
        /// other mesh, or a null mesh, returns false.
        /// </summary>
        public bool Delete()
        {
            if (mesh == null)
            {
                return false;
            }
            if (mesh.CheckHaveBusinessModel())
            {
                return mesh.DeleteBusinessModel();
            }
            //墙面线敏感区
            if (mesh is NewCustomCutLinePlaneMesh)
            {
                NewCustomCutLinePlaneMesh cm = mesh as NewCustomCutLinePlaneMesh;
                if (cm == null)
                {
                    return false;
                }
                return cm.Delete();
            }
            //对象边线敏感区
            if (mesh is NewCustomCloseLineAreaMesh)
            {
                NewCustomCloseLineAreaMesh cm = mesh as NewCustomCloseLineAreaMesh;
                if (cm == null)
                {
                    return false;
                }
                return cm.Delete();
            }
            return false;
        }
    }
}
