/*
 * Runs quick actions on the current selection in the house editor. MngSaveGroupChoose saves one
 * model's group through a screenshot pass: it hides unrelated group controllers, moves camera23D,
 * and restores both afterwards. The MngTeXieChoose overloads bring the camera to a close-up pose
 * that FindLastInfo gets from the selected object, either as a tweened flight in 3D or by jumping
 * from 2D into the 3D view. FunActionCmd_Editor sorts a selection into the spell-plate, DZG or
 * plane editors. EditorSpellPlate slices nearby prisms with the plate's plane, chains the pieces
 * into polygons and hands them to a child editor as holes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GLDraw;
using ModelClass;
using Tool;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public partial class HouseEditorControlMng : EditorControlMng
{
    #region 保存组合

    /// <summary>
    /// Builds paired before and after actions and hands them to SaveScheme together with the group
    /// list and its size. Whatever the before actions change, the after actions put back: editor
    /// state, the mng object's visibility, each controller's active flag and the camera pose.
    /// </summary>
    public void MngSaveGroupChoose(List<GLDrawObj3DHouseModel> target, List<GLDrawObj3DHouseModel> all)
    {
        // Only a single selection is saved. A null list, an empty list or several selected objects
        // all return without doing anything.
        if (target == null || target.Count != 1)
        {
            return;
        }

        if (target[0] != null)
        {
            //检查组合里有物品的组合才允许保存整体
            //有组合
            //找到所有父组合和子组合都是它的组合形成字典
            GLDrawObj3DHouseModel m = target[0];

            if (m == null || m.list == null)
            {
                return;
            }

            // The model's own check must pass before anything is hidden or moved, so a refused
            // save leaves the scene untouched.
            if (!m.CheckCanSaveGroup())
            {
                return;
            }

            // Maps each group controller to its activeSelf value from before the save. This lets
            // modelsAfter restore exactly the visibility it found, rather than simply showing
            // everything again.
            Dictionary<ModelGroupCtl, bool> dic = new Dictionary<ModelGroupCtl, bool>();

            // Shows only the controllers that belong to the chosen model's list and hides every
            // other controller reachable through all, so only the group appears in the capture. If
            // all is null, nothing is recorded or hidden.
            Action modelsBefore = () =>
            {
                if (all != null)
                {
                    for (int i = 0; i < all.Count; i++)
                    {
                        GLDrawObj3DHouseModel it = all[i];
                        if (it != null && it.list != null)
                        {
                            for (int j = 0; j < it.list.Count; j++)
                            {
                                ModelGroupCtl c = it.list[j];
                                if (c == null)
                                {
                                    continue;
                                }

                                // A controller listed under two models is recorded and toggled
                                // only the first time it is seen. Without this check,
                                // Dictionary.Add would throw on the second sighting.
                                if (!dic.ContainsKey(c))
                                {
                                    dic.Add(c, c.gameObject.activeSelf);

                                    if (m.list.Contains(c))
                                    {
                                        c.gameObject.SetActive(true);
                                    }
                                    else
                                    {
                                        c.gameObject.SetActive(false);
                                    }
                                }
                            }
                        }
                    }
                }
            };
            // Writes each recorded flag back, skipping controllers destroyed in the meantime, then
            // clears the map. A second call therefore restores nothing.
            Action modelsAfter = () =>
            {
                foreach (KeyValuePair<ModelGroupCtl, bool> pair in dic)
                {
                    if (pair.Key != null)
                    {
                        pair.Key.gameObject.SetActive(pair.Value);
                    }
                }

                dic.Clear();
            };

            //摄像机位置旋转
            Vector3 old_pos = camera23D.transform.position;
            // Both values are captured when MngSaveGroupChoose runs, not when cameraBefore runs.
            // cameraAfter returns to the pose the camera had at the moment of the request.
            Vector3 old_eulerAngles = camera23D.transform.eulerAngles;
            // Looks down at a fixed 60 degree pitch with zero yaw. The camera sits above the box
            // centre in x and z, at half the zoom height, and backs off twice the largest zoom
            // size divided by 1000. Example: width 1200, high 2000, thick 600 gives box_max1 2000,
            // look_at y 1 and distance 4.
            Action cameraBefore = () =>
            {
                Vector3 box_center = m.box_center;
                float box_max1 = Mathf.Max(m.zoomWidth, m.zoomHigh, m.zoomThick);

                //随意找一个相机位置
                Vector3 look_at = new Vector3(box_center.x, m.zoomHigh * 0.5f / 1000, box_center.z);
                float distance = box_max1 / 1000f * 2;
                float l = 0;
                float b = 0;
                float a = 60;
                float s = 0;

                // The rotation has to be set first because the position below uses the new forward
                // vector. With l and b at zero, the right and up terms add nothing.
                camera23D.transform.eulerAngles = new Vector3(a, s, 0);
                camera23D.transform.position = look_at -
                                               camera23D.transform.forward * distance -
                                               camera23D.transform.right * l -
                                               camera23D.transform.up * b;
            };

            // Returns the camera to the pose captured when MngSaveGroupChoose was called.
            Action cameraAfter = () =>
            {
                camera23D.transform.position = old_pos;
                camera23D.transform.eulerAngles = old_eulerAngles;
            };

            // The editor is put into the screenshot state and mng is hidden before the models are
            // isolated and the camera is placed. editorAfter undoes the same four steps.
            Action editorBefore = () =>
            {
                SetEditorState(EditorState.screenshot);
                mng.gameObject.SetActive(false);
                modelsBefore();
                cameraBefore();
            };

            Action editorAfter = () =>
            {
                SetEditorState(EditorState.free);
                mng.gameObject.SetActive(true);
                modelsAfter();
                cameraAfter();
            };
            
            //设置一下截图框
            int width = m.zoomWidth;
            int high = m.zoomHigh;
            int thick = m.zoomThick;

            // The capture size comes from the model's zoom sizes. The per-item callback is empty,
            // so nothing happens per saved item beyond what SaveScheme does itself.
            UITool.SaveGroupModel.SaveScheme(
                camera23D,
                null,
                m.list,
                editorBefore,
                editorAfter,
                (c) => { },
                null,
                width,
                high,
                thick
            );
        }
    }

    #endregion

    #region 透写

    /// <summary>
    /// Fills the three ref values from the single target's GetCloseUp. Only the seven type branches
    /// below do this, and the first matching branch wins. It returns false, with the refs
    /// untouched, for a null list, a count other than one, or any other type.
    /// </summary>
    private static bool FindLastInfo<T>(List<T> target, ref Vector3 player_pos, ref Vector3 dir, ref Vector3 lookat_point)
        where T : GLDraw.GLDrawObj
    {
        if (target == null || target.Count != 1)
        {
            return false;
        }

        bool eq = false;
        if (target[0] is GLDraw.GLDrawObj3DHouseModel)
        {
            var m = target[0] as GLDraw.GLDrawObj3DHouseModel;
            if (m != null)
            {
                m.GetCloseUp(ref player_pos, ref dir, ref lookat_point);
                eq = true;
            }
        }
        else if (target[0] is GLDraw.GLDrawObj3DHouseDoor)
        {
            var m = target[0] as GLDraw.GLDrawObj3DHouseDoor;
            if (m != null)
            {
                m.GetCloseUp(ref player_pos, ref dir, ref lookat_point);
                eq = true;
            }
        }
        else if (target[0] is GLDraw.GLDrawObj3DHouseWindow)
        {
            var m = target[0] as GLDraw.GLDrawObj3DHouseWindow;
            if (m != null)
            {
                m.GetCloseUp(ref player_pos, ref dir, ref lookat_point);
                eq = true;
            }
        }
        else if (target[0] is GLDraw.GLDrawObj3DHousePC)
        {
            var m = target[0] as GLDraw.GLDrawObj3DHousePC;
            if (m != null)
            {
                m.GetCloseUp(ref player_pos, ref dir, ref lookat_point);
                eq = true;
            }
        }
        else if (target[0] is GLDraw.GLDrawObj3DHouseMesh)
        {
            var m = target[0] as GLDraw.GLDrawObj3DHouseMesh;
            if (m != null)
            {
                m.GetCloseUp(ref player_pos, ref dir, ref lookat_point);
                eq = true;
            }
        }
        else if (target[0] is GLDraw.GLDrawObj3DHouseKit)
        {
            var m = target[0] as GLDraw.GLDrawObj3DHouseKit;
            if (m != null)
            {
                m.GetCloseUp(ref player_pos, ref dir, ref lookat_point);
                eq = true;
            }
        }
        else if (target[0] is GLDraw.GLDrawObj3DHouseHQB)
        {
            var m = target[0] as GLDraw.GLDrawObj3DHouseHQB;
            if (m != null)
            {
                m.GetCloseUp(ref player_pos, ref dir, ref lookat_point);
                eq = true;
            }
        }

        return eq;
    }

    /// <summary>
    /// Flies the camera in two linear 0.3 second stages. First it turns in place to face
    /// lookat_point. Only when that finishes does it move to player_pos, turning every frame to
    /// keep lookat_point in view. The dir value from FindLastInfo is not used in this overload.
    /// </summary>
    public void MngTeXieChoose(List<GLDrawObj3D> target)
    {
        if (target == null || target.Count != 1)
        {
            return;
        }

        Vector3 player_pos = Vector3.zero;
        Vector3 dir = Vector3.forward;
        Vector3 lookat_point = Vector3.zero;
        bool eq = FindLastInfo(target, ref player_pos, ref dir, ref lookat_point);

        if (!eq)
        {
            return;
        }

        // The animation state is set before the tweens start. It returns to free only in the
        // OnComplete of the move stage.
        SetEditorState(EditorState.animation);

        //看向
        Vector3 lookdir = lookat_point - camera23D.transform.position;
        // Aims from the camera's current position at the look point, with world up. The move stage
        // recomputes this vector because the position keeps changing.
        Quaternion lookq = Quaternion.LookRotation(
            lookdir.normalized,
            Vector3.up);
        camera23D.transform.DORotate(lookq.eulerAngles, 0.3f).SetEase(Ease.Linear)
            .OnComplete(
                () =>
                {
                    var tweenner = camera23D.transform.DOMove(player_pos, 0.3f, false).SetEase(Ease.Linear);
                    // Setting eulerAngles on every update overrides any rotation left over from
                    // the move. The camera keeps facing lookat_point as player_pos gets closer.
                    tweenner.OnUpdate(() =>
                    {
                        lookdir = lookat_point - camera23D.transform.position;
                        lookq = Quaternion.LookRotation(
                            lookdir.normalized,
                            Vector3.up);
                        camera23D.transform.eulerAngles = lookq.eulerAngles;
                    });
                    // This is the only place the editor leaves the animation state after
                    // MngTeXieChoose.
                    tweenner.OnComplete(() => { SetEditorState(EditorState.free); });
                });
    }

    /// <summary>
    /// The 2D overload first maps the 2D selection to 3D objects, and the single-object rule is
    /// applied to that mapped list. Nothing is animated: the pose is written straight into the 3D
    /// camera and the view is switched.
    /// </summary>
    public void MngTeXieChoose(List<GLDrawObj2D> target2)
    {
        List<GLDrawObj3D> target = contrl3d.Find3DObjBy2D(target2);

        if (target == null || target.Count != 1)
        {
            return;
        }

        Vector3 player_pos = Vector3.zero;
        Vector3 dir = Vector3.forward;
        Vector3 lookat_point = Vector3.zero;
        bool eq = FindLastInfo(target, ref player_pos, ref dir, ref lookat_point);

        if (!eq)
        {
            return;
        }

        //看向
        Vector3 lookdir = dir;
        // Unlike the 3D overload, the orientation comes from the close-up direction dir, not from
        // a vector pointing at lookat_point.
        Quaternion lookq =
            Quaternion.LookRotation(
                lookdir.normalized,
                Vector3.up);

        //直接相机设置到3d相机
        contrl3d.SetCameraInfo(player_pos, lookq);

        //切换视角
        SetViewType(EditorViewType.e_3d);
        // The view type must be set before ApplyView so that the switch shows the 3D camera that
        // was just placed.
        ApplyView(null, false);
    }

    #endregion

    #region 方法

    public void FunActionCmd_Editor(List<GLDrawObj2D> target)
    {
    }

    /// <summary>
    /// 右下角快捷编辑
    /// </summary>
    /// <param name="choose"></param>
    public void FunActionCmd_Editor(List<GLDrawObj3D> choose, EditorControl con)
    {
        // The branch is chosen by the type of the first selected object. An empty or null
        // selection does nothing.
        if (choose == null || choose.Count == 0)
        {
            return;
        }

        var m = choose[0];
        if (m is GLDrawObj3DHouseHQB)
        {
            GLDrawObj3DHouseHQB m_hqb = m as GLDrawObj3DHouseHQB;
            if (m_hqb == null)
            {
                return;
            }

            // A non-spell-plate object switches to model mode and the given tab, pushes two
            // catalogue IDs to the UI and shows alert 185 instead of opening an editor.
            if (!m_hqb.CheckIsSpellPlate())
            {
                SetModelType(EditorModelType.e_model);
                if (con != null)
                {
                    con.SetTabType(EditorTabType.e_house_3d_yingzhuang);
                }

                long match_ceptionNumber = -4;
                long textrue_cne = 322;

                CallActionCallUI(EditorActionUIType.e_choose_catalogueID_long, new List<object>() {match_ceptionNumber});
                CallActionCallUI(EditorActionUIType.e_choose_catalogueID_long, new List<object>() {textrue_cne});
                SceneInterfaceFunHelper.UI.AlertText(185);
                return;
            }

            // The owning plane, the mesh model and the model group are all needed by
            // EditorSpellPlate. If any one is missing, the branch quietly returns.
            NewCustomPlaneMesh m_plane = m_hqb.belong;
            Data.House.Client.CMeshModel m_com = m_hqb.GetCMeshModel();
            ModelGroupCtl m_model = m_hqb.GetMoldel();

            if (m_plane == null || m_com == null || m_model == null)
            {
                return;
            }

            EditorSpellPlate(m_plane,
                m_model,
                m_com
            );
            return;
        }

        if (m is GLDrawObj3DHouseModel)
        {
            // Model editing needs exactly one selected object. Spell-plate takes priority over
            // DZG, and a model that is neither does nothing.
            if (choose.Count != 1)
            {
                return;
            }

            var m_hqb = m as GLDrawObj3DHouseModel;
            if (m_hqb == null || m_hqb.list == null || m_hqb.list.Count == 0)
            {
                return;
            }

            if (m_hqb.CheckIsSpellPlate())
            {
                ModelGroupCtl one = m_hqb.list[0];
                EditorSpellPlate(
                    this,
                    one
                );
            }
            else if (m_hqb.CheckIsDZG())
            {
                EditorDZG(
                    m_hqb
                );
            }
        }
        else if (m is GLDrawObj3DHouseKit)
        {
            // Collects the distinct owning kits of the selected objects. Objects that are not
            // kits, or have no owner, are skipped, so several pieces of the same kit count once.
            List<NewPlaneMeshKit> planes = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; i++)
            {
                GLDrawObj3DHouseKit each = choose[i] as GLDrawObj3DHouseKit;
                if (each == null || each.mng == null)
                {
                    continue;
                }

                NewPlaneMeshKit plane = each.mng;
                if (plane == null)
                {
                    return;
                }

                if (!planes.Contains(plane))
                {
                    planes.Add(plane);
                }
            }

            if (planes.Count == 0)
            {
                return;
            }

            // Drops every kit for which another selected kit's CheckIsChilds returns true.
            // Example: with [A, B] and A.CheckIsChilds(B) true, B is removed and [A] remains. The
            // i-- keeps the scan on the element that moved into the freed slot.
            for (int i = 0; i < planes.Count; i++)
            {
                NewPlaneMeshKit plane = planes[i];
                if (plane == null)
                {
                    continue;
                }

                bool r = false;
                for (int j = 0; j < planes.Count; j++)
                {
                    if (i != j)
                    {
                        NewPlaneMeshKit p2 = planes[j];
                        if (p2 == null)
                        {
                            continue;
                        }

                        if (p2.CheckIsChilds(plane))
                        {
                            r = true;
                            break;
                        }
                    }
                }

                if (r)
                {
                    planes.RemoveAt(i);
                    i--;
                }
            }

            if (planes.Count == 0)
            {
                return;
            }

            // Every remaining kit must fall into one category. Ceiling-like kits (3) and
            // ground-like kits (2) may come several at once. An other kit (1) must be alone, so
            // any second kit returns. Example: [ground, mks] gives 2, while [ground, ceiling]
            // returns at the second kit.
            byte type = 0; //0为空，1其他，2地面，3顶面
            for (int i = 0; i < planes.Count; i++)
            {
                NewPlaneMeshKit plane = planes[i];
                if (plane == null)
                {
                    continue;
                }

                var planetype = plane.GetPlaneType();
                if (planetype == PlaneType.ceiling ||
                    planetype == PlaneType.doorwindowtop ||
                    planetype == PlaneType.straightprism_down)
                {
                    if (type == 0)
                    {
                        type = 3;
                    }
                    else if (type == 3)
                    {
                        continue;
                    }
                    else
                    {
                        return;
                    }
                }
                else if (planetype == PlaneType.ground ||
                         planetype == PlaneType.mks ||
                         planetype == PlaneType.cts ||
                         planetype == PlaneType.straightprism_top)
                {
                    if (type == 0)
                    {
                        type = 2;
                    }
                    else if (type == 2)
                    {
                        continue;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (type == 0)
                    {
                        type = 1;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // Type 1 opens the single-plane editor, while types 2 and 3 pass the whole kit list to
            // the ground or ceiling editor.
            if (type == 0)
            {
                return;
            }
            else if (type == 1)
            {
                if (planes.Count != 1)
                {
                    return;
                }

                EditorOtherPlane(
                    planes[0]
                );
            }
            else if (type == 2)
            {
                EditorGroundPlane(
                    planes
                );
            }
            else if (type == 3)
            {
                EditorCeilingPlane(
                    planes
                );
            }
        }
    }


    //取得和台柱相交的三角形，透写需要
    private void GetIntersectionStraightPrismPolygon(Vector3 plane_normal, Vector3 plane_point_mm,
        ref Dictionary<object, List<List<Vector3>>> last_mm)
    {
        // Slices six kinds of prism managers taken from mng with the same plane. Each closed
        // section is stored in last_mm under its manager object.
        if (mng == null)
        {
            return;
        }

        GetIntersectionStraightPrismPolygon<NewZhuziMng>(plane_normal, plane_point_mm, mng.GetZhuzis(), ref last_mm);
        GetIntersectionStraightPrismPolygon<NewYanDaoMng>(plane_normal, plane_point_mm, mng.GetYanDaos(), ref last_mm);
        GetIntersectionStraightPrismPolygon<NewBaoGuanMng>(plane_normal, plane_point_mm, mng.GetBaoGuans(), ref last_mm);
        GetIntersectionStraightPrismPolygon<NewDiTaiMng>(plane_normal, plane_point_mm, mng.GetDiTais(), ref last_mm);
        GetIntersectionStraightPrismPolygon<NewHengLiangMng>(plane_normal, plane_point_mm, mng.GetHengLiangs(),
            ref last_mm);
        GetIntersectionStraightPrismPolygon<NewHalfWallMng>(plane_normal, plane_point_mm, mng.GetHalfWalls(),
            ref last_mm);
    }

    private static void GetIntersectionStraightPrismPolygon<T>(Vector3 plane_normal, Vector3 plane_point_mm,
        List<T> target,
        ref Dictionary<object, List<List<Vector3>>> last_mm) where T : NewStraightPrismMng
    {
        if (target == null)
        {
            return;
        }

        for (int i = 0; i < target.Count; i++)
        {
            GetIntersectionStraightPrismPolygon<T>(plane_normal, plane_point_mm, target[i],
                ref last_mm);
        }
    }

    /// <summary>
    /// Slices every active NewMeshBase under the prism's transform, including any on the prism
    /// itself, then chains the segments into polygons. A prism that yields no polygon adds no key.
    /// A manager passed twice would make Add throw on the repeated key.
    /// </summary>
    private static void GetIntersectionStraightPrismPolygon<T>(Vector3 plane_normal, Vector3 plane_point_mm,
        T target,
        ref Dictionary<object, List<List<Vector3>>> last_mm) where T : NewStraightPrismMng
    {
        if (target == null)
        {
            return;
        }

        NewMeshBase[] ms = target.transform.GetComponentsInChildren<NewMeshBase>();
        if (ms == null)
        {
            return;
        }

        List<List<Vector3>> inters_lines = new List<List<Vector3>>();
        for (int i = 0; i < ms.Length; i++)
        {
            if (ms[i] == null)
            {
                continue;
            }

            GetIntersTriangleByPlane(ms[i], plane_normal, plane_point_mm, ref inters_lines);
        }

        //找到首位点，排序
        List<List<Vector3>> ls = new List<List<Vector3>>();
        FindPolygon3(ref inters_lines, ref ls);

        if (ls.Count == 0)
        {
            return;
        }

        last_mm.Add(target, ls);
    }

    private static void GetIntersectionStraightPrismPolygon(string key,
        Vector3 plane_normal, Vector3 plane_point_mm,
        List<Vector3> vector3s_mm, List<int> triangles,
        ref Dictionary<object, List<List<Vector3>>> last_mm)
    {
        if (vector3s_mm == null || triangles == null)
        {
            return;
        }

        //求解和纵断面平面的相交的线段
        List<List<Vector3>> inters_lines = new List<List<Vector3>>();
        // Runs the same slice-and-chain steps as the prism overload, but on raw vertex and
        // triangle lists, and stores the result under a string key.
        GetIntersTriangleByPlane(vector3s_mm, triangles, plane_normal, plane_point_mm, ref inters_lines);

        //找到首位点，排序
        List<List<Vector3>> ls = new List<List<Vector3>>();
        FindPolygon3(ref inters_lines, ref ls);

        if (ls.Count == 0)
        {
            return;
        }

        last_mm.Add(key, ls);
    }

    //求解和纵断面平面的相交的线段
    private static void GetIntersTriangleByPlane(NewMeshBase mesh,
        Vector3 plane_normal, Vector3 plane_point,
        ref List<List<Vector3>> inters_lines)
    {
        if (mesh == null)
        {
            return;
        }

        GetIntersTriangleByPlane(mesh.vector3s_mm, mesh.triangles, plane_normal, plane_point, ref inters_lines);
    }

    /// <summary>
    /// Reads the triangles three indices at a time, so the index count is expected to be a multiple
    /// of three. A triangle is kept only when exactly two of its edges meet the plane, which gives
    /// one segment. Triangles that miss the plane add nothing.
    /// </summary>
    private static void GetIntersTriangleByPlane(List<Vector3> vector3s_mm, List<int> triangles,
        Vector3 plane_normal, Vector3 plane_point,
        ref List<List<Vector3>> inters_lines)
    {
        if (vector3s_mm == null || triangles == null)
        {
            return;
        }

        for (int j = 0; j < triangles.Count; j = j + 3)
        {
            List<Vector3> intersTriangleByPlane = GetIntersTriangleByPlane(plane_normal, plane_point,
                vector3s_mm[triangles[j]],
                vector3s_mm[triangles[j + 1]],
                vector3s_mm[triangles[j + 2]]);

            if (intersTriangleByPlane != null && intersTriangleByPlane.Count == 2)
            {
                inters_lines.Add(intersTriangleByPlane);
            }
        }
    }

    /// <summary>
    /// Tests the three edges in turn. The returned list holds every edge hit, which can be more or
    /// fewer than two.
    /// </summary>
    private static List<Vector3> GetIntersTriangleByPlane(Vector3 plane_normal, Vector3 plane_point, Vector3 p1,
        Vector3 p2, Vector3 p3)
    {
        List<Vector3> inters = new List<Vector3>();
        GetIntersTriangleByPlane(plane_normal, plane_point, p1, p2, ref inters);
        GetIntersTriangleByPlane(plane_normal, plane_point, p2, p3, ref inters);
        GetIntersTriangleByPlane(plane_normal, plane_point, p3, p1, ref inters);
        return inters;
    }

    /// <summary>
    /// Intersects the infinite line through p1 and p2 with the plane, then keeps the point only if
    /// it lies on the segment. The test is whether the distance from p1 to the point plus the
    /// distance from the point to p2 equals the segment length, within 2 units. Example: p1
    /// (0,0,0), p2 (10,0,0): a hit at (4,0,0) gives 4+6=10 and is kept, while (12,0,0) gives
    /// 12+2=14 and is rejected.
    /// </summary>
    private static void GetIntersTriangleByPlane(Vector3 plane_normal, Vector3 plane_point, Vector3 p1, Vector3 p2,
        ref List<Vector3> inters)
    {
        float max_add = 2;
        Vector3 p = Vector3.zero;
        bool eq1 = GeometryHelper.CalPlaneLineIntersectPoint(plane_normal, plane_point, p2 - p1, p1, ref p);
        if (eq1)
        {
            //判断是否在线段上
            float a = Vector3.Distance(p1, p2);
            float b = Vector3.Distance(p1, p);
            float c = Vector3.Distance(p, p2);
            if (Mathf.Abs(a - (b + c)) < max_add) //在线段上
            {
                inters.Add(p);
            }
        }
    }

    /// <summary>
    /// Each pass chains as many of the remaining segments as it can into one path and consumes
    /// them. Paths of three or more points become polygons, while a lone segment is consumed and
    /// dropped. The recursion ends when a pass finds no segments and returns an empty path.
    /// </summary>
    private static void FindPolygon3(
        ref List<List<Vector3>> lineSegments,
        ref List<List<Vector3>> pol3)
    {
        List<Vector3> resultPath =
            new List<Vector3>(); // This will be the final, ordered list of points forming the path

        FindPolygon3(ref lineSegments, ref resultPath);

        if (resultPath.Count >= 3)
        {
            //首尾重合时剔除重复点
            if (GeometryHelper.CheckEqual(resultPath[0], resultPath[resultPath.Count - 1], 1f))
            {
                resultPath.RemoveAt(resultPath.Count - 1);
            }

            pol3.Add(resultPath);
        }

        if (resultPath.Count != 0) //递归
        {
            FindPolygon3(ref lineSegments, ref pol3);
        }
    }

    //寻找规整的线段
    private static void FindPolygon3(
        ref List<List<Vector3>> lineSegments,
        ref List<Vector3> resultPath)
    {
        if (lineSegments == null || lineSegments.Count == 0)
        {
            return;
        }

        for (int i = 0; i < lineSegments.Count; i++)
        {
            List<Vector3> lineSegment = lineSegments[i];
            if (lineSegment == null || lineSegment.Count != 2)
            {
                // Malformed segments are removed from the shared list as the scan meets them, so
                // later passes do not check them again.
                lineSegments.RemoveAt(i);
                i--;
                continue; // Skip invalid segments
            }

            if (resultPath.Count == 0) //首次添加的时
            {
                resultPath.AddRange(lineSegment);
                lineSegments.RemoveAt(i);
                i--;
                continue;
            }

            // 找到了一个可以继续的线段
            Vector3 currentStart = resultPath[0];
            Vector3 currentEnd = resultPath[resultPath.Count - 1];
            Vector3 otherStart = lineSegment[0];
            Vector3 otherEnd = lineSegment[lineSegment.Count - 1];

            bool founded = false;
            if (GeometryHelper.CheckEqual(currentStart, otherStart, 1f))
            {
                resultPath.Insert(0, otherEnd);
                founded = true;
            }
            else if (GeometryHelper.CheckEqual(currentStart, otherEnd, 1f))
            {
                resultPath.Insert(0, otherStart);
                founded = true;
            }
            else if (GeometryHelper.CheckEqual(currentEnd, otherStart, 1f))
            {
                resultPath.Add(otherEnd);
                founded = true;
            }
            else if (GeometryHelper.CheckEqual(currentEnd, otherEnd, 1f))
            {
                resultPath.Add(otherStart);
                founded = true;
            }

            if (founded) //找到了一个，开始下一轮
            {
                lineSegments.RemoveAt(i); // Remove the used segment
                FindPolygon3(ref lineSegments, ref resultPath);
                return;
            }
        }
    }

    /// <summary>
    /// Opens a child spell-plate editor for the first plate-editable modifier on the model. It
    /// passes that modifier's plate data and the hole outlines of everything that crosses the
    /// plate. When the child reports OK, the plate is stored back on the modifier and the plane's
    /// mesh model is rebuilt.
    /// </summary>
    private void EditorSpellPlate(NewCustomPlaneMesh plane, ModelGroupCtl model, Data.House.Client.CMeshModel com)
    {
        if (plane == null || com == null || model == null || mng == null)
        {
            return;
        }

        List<ModelAttrModifier> mams = model.GetCanPlateEditor();
        // Only the first modifier is edited. A null or empty list leaves nothing to edit.
        ModelAttrModifier targetMAM = mams == null || mams.Count == 0 ? null : mams[0];
        if (targetMAM == null)
        {
            return;
        }

        //先求出旋转次数
        int angleCount = Mathf.RoundToInt(plane.GetRoatate()) / 90;

        //计算拼版流程
        Data.SpellPlate.CSpellPlate checkData = targetMAM.GetCSpellPlate();

        // With no stored plate, a new one is built from the modifier's texture, material and zoom
        // sizes. An existing plate is instead transformed with the ranges 0 to zoomWidth and 0 to
        // zoomHigh, so it matches the current size.
        if (checkData == null)
        {
            int total_Width = targetMAM.zoomWidth;
            int total_Height = targetMAM.zoomHigh;
            int total_Thick = targetMAM.zoomThick;

            checkData = Data.SpellPlate.CSpellPlate.Create(
                targetMAM.TextrueID,
                targetMAM.MaterName,
                Mathf.RoundToInt(total_Width),
                Mathf.RoundToInt(total_Height),
                Mathf.RoundToInt(total_Thick)
            );
        }
        else
        {
            checkData.DoTransform(0, targetMAM.zoomWidth, 0, targetMAM.zoomHigh);
        }

        //传递过来的数据
        Dictionary<object, List<List<Vector2>>> func_data = new Dictionary<object, List<List<Vector2>>>();

        ////找到参考线段
        //找到所有显示的引道、墙、条板
        ////把纵断面模型投放到这个平台
        Dictionary<object, List<List<Vector2>>> hs = plane.FindReferenceHoles();

        NewPlaneMeshKit plane_kit = plane.GetBelong<NewPlaneMeshKit>();
        List<Vector2> single_outs = plane.GetTemplateOuts2();

        // Prism sections are added only when the plane belongs to a kit and has a template
        // outline. Otherwise only the reference holes are used.
        if (plane_kit != null && single_outs != null && single_outs.Count > 0)
        {
            Dictionary<object, List<List<Vector3>>> last_mm = new Dictionary<object, List<List<Vector3>>>();

            //1，取得平面的所有相交的台柱多边形
            Vector3 plane_normal = plane_kit.GetForward();
            // The slicing plane faces along the kit's forward vector. It passes through the first
            // outline vertex in 3D, moved forward by the plane's offset, so it lies where the
            // plate sits rather than on the kit surface.
            Vector3 plane_point_mm = plane_kit.Vector2ToVector3(single_outs[0]) +
                                     plane_kit.GetForward() * plane.GetOffset();
            GetIntersectionStraightPrismPolygon(plane_normal, plane_point_mm, ref last_mm);

            //2，拼接数据
            List<List<Vector2>> single_outs2 = new List<List<Vector2>>() {single_outs};
            foreach (KeyValuePair<object, List<List<Vector3>>> pair in last_mm)
            {
                List<List<Vector3>> data_outs = pair.Value;

                //转化到传递数据
                List<List<Vector2>> two_outs = plane_kit.Vector3ToVector2(data_outs);

                // Each prism's section is clipped to the plate outline with even-odd filling. A
                // non-empty result is appended to the same key's holes if FindReferenceHoles
                // already supplied that key, and added as a new key if not.
                var result = PlaneHelper.Cli.IntersectionEvenOdd(single_outs2, two_outs);
                if (result != null && result.Count != 0)
                {
                    //拼接，3，intersection
                    if (hs.ContainsKey(pair.Key))
                    {
                        hs[pair.Key].AddRange(result);
                    }
                    else
                    {
                        hs.Add(pair.Key, result);
                    }
                }
            }
        }

        // A kit that faces straight down has its holes mirrored about the middle of the outline's
        // x range. Example: outline x from 0 to 3000 gives s_towdown 1500.
        bool checkIsTwoDown = plane_kit is NewPlaneMeshKitUpDown &&
                              GeometryHelper.CheckEqual(plane_kit.GetForward(), Vector3.down);
        float plane_min_x = GeometryHelper.GetMinX(single_outs);
        float plane_max_x = GeometryHelper.GetMaxX(single_outs);
        int s_towdown = Mathf.RoundToInt((plane_min_x + plane_max_x) / 2f);

        //坐标对齐
        if (hs != null)
        {
            // Moves the template's minimum corner to the origin. Example: minimums (-500, 200)
            // give offset (500, -200). The mirror is applied before this shift, so its axis stays
            // in the same coordinates that s_towdown was computed in.
            Vector2 offset = new Vector2(-plane.GetTemplateMinX(), -plane.GetTemplateMinY());

            foreach (KeyValuePair<object, List<List<Vector2>>> pair in hs)
            {
                object key = pair.Key;
                List<List<Vector2>> holes = pair.Value;
                if (holes == null || holes.Count == 0)
                {
                    continue;
                }

                //朝下的面做x轴镜像
                if (checkIsTwoDown)
                {
                    holes = GeometryHelper.MirrorX(holes, s_towdown);
                }

                //坐标转换
                holes = GeometryHelper.Add(holes, offset);

                // Keys with no holes were skipped above, so the child editor receives only
                // non-empty hole lists.
                func_data.Add(key, holes);
            }
        }

        EditorWhereInType type = EditorWhereInType.e_choose_editr;
        EditorEditorType editorType = EditorEditorType.e_editor;
        SpellPlateEditorControlMng childControl = SpellPlateEditorControlMng.CreateControl(
            this.gameObject, 
            effectdata.light_directional_2d, effectdata.light_directional_3dmy, label_parent,
            this, 
            checkData, null, func_data, 
            type, null, editorType
        );

        // The cut scene starts as soon as the child editor exists. CutSceneOut is called only from
        // the OK handler below.
        CutScene cs = new CutScene(this.camera23D, this.mng, plane, this, childControl);
        
        cs.CutSceneIn();
        
        // The results are applied inside the CutSceneOut callback, after the transition out. The
        // plate is stored on the modifier, the model is converted to a component, and a copy made
        // by CopyData is set on the plane. OnChangeData(false) then reports the change.
        childControl.ActionEditorOK = new Action<Data.SpellPlate.CSpellPlate>((Data.SpellPlate.CSpellPlate lastdata) =>
        {
            cs.CutSceneOut(() =>
            {
                targetMAM.SetCSpellPlate(lastdata, true);

                ModelClass.ComponentModel componentJson =
                    ModelConvertJson.ConvertComponent(model, false, null);
                plane.SetMeshModel(Tool.Copy.CopyData<ModelClass.ComponentModel>(componentJson));

                OnChangeData(false);
            });
        });
    }
    #endregion
}
