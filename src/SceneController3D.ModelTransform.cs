/*
 * Turns mouse and touch down, drag and up events into actions on the 3D scene: moving and rotating
 * the selected model, switching fill-screen states, orbiting the camera, and changing which
 * objects are selected. Every gesture handler first returns while b_in_render is set, and most
 * then need curent_choose to be a ModelObj3D. Rotation runs as a down, drag, up sequence: down
 * stores where the mouse ray meets the rotation plane in mouse_down_ray_pos, each drag rotates by
 * the angle swept from that point, and up commits through OnChangeModel and returns the state to
 * free. SetCurentChoose and CheckChooseState keep the selection in curent_choose by putting one of
 * the reusable temp_choose_* containers there, and InitChooseObjCenter then moves rotate_center to
 * that selection's anchor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using DrawObjs;
using UnityEngine.Rendering.PostProcessing;

public partial class SceneController3D : SceneControllerBase
{
    #region 选中物体控制操作

    /// <summary>
    /// Y-axis move drag: passes the model's anchor type and its up vector as the first direction to
    /// OnMoveModelXYZDrag, followed by right and forward.
    /// </summary>
    void OnMoveModelYDragOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        // Only ModelObj3D selections can be moved this way; any other kind of selection ends the
        // handler here.
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        OnMoveModelXYZDrag(model_curent.anchor_type, model_curent.up, model_curent.right, model_curent.forward);
    }
    /// <summary>
    /// Ends a move: MoveModelDragUp handles the model's final placement, and then the rotate center
    /// is recomputed from the possibly moved anchor. The reset to the free state and the clearing
    /// of the three move labels run even when nothing is selected, so the gesture always ends back
    /// in free.
    /// </summary>
    void OnMoveModelYUpOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose != null)
        {
            ModelObj3D model_curent = curent_choose as ModelObj3D;
            if (model_curent != null)
            {
                MoveModelDragUp(model_curent);
            }
        }
        InitChooseObjCenter();
        OnChangeModel();
        SetState(Scene3DState.free);
        // The labels set by the down handler are cleared here, so the next move starts without
        // any.
        move_lable1 = null;
        move_lable2 = null;
        move_lable1_r = null;
    }

    /// <summary>
    /// Pointer down for a Z-axis move: records two guide points along the model's forward vector
    /// and passes the model's axes to OnMoveModelXYZDown.
    /// </summary>
    void OnMoveModelZDownOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        // The two points sit on either side of the bounds center along forward, each half of
        // zoomThick away. With center (0,0,0), forward (0,0,1) and zoomThick 2, move_lable1 is
        // (0,0,-1) and move_lable1_r is (0,0,1).
        move_lable1 = model_curent.bounds.Center() - model_curent.forward * model_curent.zoomThick * 0.5f;
        this.move_lable1_r = model_curent.bounds.Center() + model_curent.forward * model_curent.zoomThick * 0.5f;
        // The Z variant puts forward first, then up and right. The Y handlers put up first.
        OnMoveModelXYZDown(model_curent.anchor_type, model_curent.forward, model_curent.up, model_curent.right);
    }
    void OnMoveModelZDragOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        // Uses the same axis order as the Z down handler: forward, up, right.
        OnMoveModelXYZDrag(model_curent.anchor_type, model_curent.forward, model_curent.up, model_curent.right);
    }
    /// <summary>
    /// Same end-of-move sequence as OnMoveModelYUpOne: placement, recentering, then the free state
    /// with cleared labels, whether or not a model is selected.
    /// </summary>
    void OnMoveModelZUpOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose != null)
        {
            ModelObj3D model_curent = curent_choose as ModelObj3D;
            if (model_curent != null)
            {
                MoveModelDragUp(model_curent);
            }
        }
        InitChooseObjCenter();
        OnChangeModel();
        SetState(Scene3DState.free);
        move_lable1 = null;
        move_lable2 = null;
        move_lable1_r = null;
    }

    /// <summary>
    /// Each zoom handler only checks b_in_render and has no further effect.
    /// </summary>
    void OnZoomModelXDownOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    void OnZoomModelXDragOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    void OnZoomModelXUpOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    void OnZoomModelYDownOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    void OnZoomModelYDragOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    void OnZoomModelYUpOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    void OnZoomModelZDownOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    void OnZoomModelZDragOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    void OnZoomModelZUpOne()
    {
        if (b_in_render)
        {
            return;
        }
    }

    /// <summary>
    /// Records where the mouse ray first meets the rotation plane, which passes through anchor and
    /// has axis as its normal. The ray starts at the camera position multiplied by 1000, the same
    /// factor that callers apply to the anchor. It points toward ScreenToWorldPoint_Perspective of
    /// the mouse position with z set to 1. If CalPlaneLineIntersectPoint finds no intersection,
    /// mouse_down_ray_pos keeps its previous value.
    /// </summary>
    void RotateXYZModelDown(Vector3 anchor, Vector3 axis)
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        if (curent_choose_ctlsub == null)
        {
            return;
        }

        Vector3 v3_mousepos = Input.mousePosition;
        Vector3 camera_pos = camera23D.transform.position * 1000;
        Vector3 forward = (ScreenToWorldPoint_Perspective(new Vector3(v3_mousepos.x, v3_mousepos.y, 1)) - camera_pos);

        Vector3 pos = Vector3.zero;
        if (GeometryHelper.CalPlaneLineIntersectPoint(axis, anchor, forward, camera_pos, ref pos))
        {
            mouse_down_ray_pos = pos;
        }
    }
    /// <summary>
    /// Rotates the model by the angle the mouse has swept around anchor since the last reference
    /// point. The stored hit and the new hit are both taken relative to anchor.
    /// GeometryHelper.Angle gives the angle between them, and comparing their cross product with
    /// axis gives its sign. t is passed unchanged to model_curent.Rotate.
    /// </summary>
    void RotateXYZModelDrag(Vector3 anchor, Vector3 axis, byte t)
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        if (curent_choose_ctlsub == null)
        {
            return;
        }

        //圆盘所在面(方向 圆心)
        Vector3 v3_mousepos = Input.mousePosition;
        Vector3 camera_pos = camera23D.transform.position * 1000;
        Vector3 forward = (ScreenToWorldPoint_Perspective(new Vector3(v3_mousepos.x, v3_mousepos.y, 1)) - camera_pos);

        Vector3 pos = Vector3.zero;
        if (GeometryHelper.CalPlaneLineIntersectPoint(axis, anchor, forward, camera_pos, ref pos))
        {
            Vector3 new_pos = pos;
            // An unchanged hit point would give identical vectors and a zero cross product, so the
            // drag step ends here without rotating.
            if (new_pos == mouse_down_ray_pos)
            {
                return;
            }

            Vector3 v1 = mouse_down_ray_pos - anchor;
            Vector3 v2 = new_pos - anchor;
            Vector3 cross = Vector3.Cross(v1.normalized, v2.normalized);
            float r = GeometryHelper.Angle(v2, v1);

            // Sign rule: when CheckEqual does not match the normalized cross product to axis, r is
            // negated. Example with anchor at the origin and axis (0,1,0): v1 (1,0,0) and v2
            // (0,0,1) give cross (0,-1,0), so r is negated.
            if (!GeometryHelper.CheckEqual(cross, axis))
            {
                r *= -1;
            }
            // The reference point moves forward only when Rotate reports success, so each
            // successful step applies just the new increment. After a refused step, the next angle
            // is still measured from the older point.
            if (model_curent.Rotate(axis, r, t))
            {
                mouse_down_ray_pos = new_pos;
            }
        }
    }

    void OnRotateXModelDownOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        if (curent_choose_ctlsub == null)
        {
            return;
        }

        // Rotation about the model's right vector. The anchor is scaled by 1000 to match the
        // scaled camera position used in RotateXYZModelDown.
        RotateXYZModelDown(model_curent.anchor * 1000, model_curent.right);
    }
    void OnRotateXModelDragOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        if (curent_choose_ctlsub == null)
        {
            return;
        }
        // This X handler passes 1 to RotateXYZModelDrag; the Y and Z handlers pass 2 and 3.
        RotateXYZModelDrag(model_curent.anchor * 1000, model_curent.right, 1);
    }
    /// <summary>
    /// Wraps an angle into 0 to 360 and snaps it to a quarter turn when it lies within 20 of one.
    /// Each recursive call adds 360 to a negative value, so -750 becomes -390, then -30, then 330.
    /// A value above 360 takes the remainder, so 380 becomes 20. In the snapping step 100 becomes
    /// 90, and 355 and 360 both become 0. 330 and 20 are returned unchanged because each is at
    /// least 20 away from every tested target: 90, 180, 270 and 360.
    /// </summary>
    float GetLastAngel(float f)
    {
        if (f < 0)
        {
            f += 360;
            return GetLastAngel(f);
        }
        if (f > 360)
        {
            f = f % 360;
            return GetLastAngel(f);
        }
        float offset = 20;
        if (Mathf.Abs(f - 90) < offset)
        {
            f = 90;
        }
        else if (Mathf.Abs(f - 180) < offset)
        {
            f = 180;
        }
        else if (Mathf.Abs(f - 270) < offset)
        {
            f = 270;
        }
        else if (Mathf.Abs(f - 360) < offset)
        {
            f = 0;
        }
        return f;
    }
    /// <summary>
    /// Ends an X rotation. The rotation was already applied during the drag, so this only commits
    /// it through OnChangeModel and returns the state to free, without checking for a selection.
    /// </summary>
    void OnRotateXModelUpOne()
    {
        if (b_in_render)
        {
            return;
        }
        OnChangeModel();
        SetState(Scene3DState.free);
    }
    /// <summary>
    /// Starts a rotation about the model's up vector, using the same plane hit recording as the X
    /// handler.
    /// </summary>
    void OnRotateYModelDownOneOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        if (curent_choose_ctlsub == null)
        {
            return;
        }

        RotateXYZModelDown(model_curent.anchor * 1000, model_curent.up);
    }
    void OnRotateYModelDragOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        if (curent_choose_ctlsub == null)
        {
            return;
        }
        // Drags the rotation about the up vector, passing 2 through to Rotate.
        RotateXYZModelDrag(model_curent.anchor * 1000, model_curent.up, 2);
    }
    void OnRotateYModelUpOne()
    {
        if (b_in_render)
        {
            return;
        }
        OnChangeModel();
        SetState(Scene3DState.free);
    }
    /// <summary>
    /// Starts a rotation about the model's forward vector.
    /// </summary>
    void OnRotateZModelDown()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        if (curent_choose_ctlsub == null)
        {
            return;
        }
        RotateXYZModelDown(model_curent.anchor * 1000, model_curent.forward);
    }
    void OnRotateZModelDragOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (curent_choose == null)
        {
            return;
        }
        ModelObj3D model_curent = curent_choose as ModelObj3D;
        if (model_curent == null)
        {
            return;
        }
        if (curent_choose_ctlsub == null)
        {
            return;
        }
        // Drags the rotation about the forward vector, passing 3 through to Rotate.
        RotateXYZModelDrag(model_curent.anchor * 1000, model_curent.forward, 3);
    }
    void OnRotateZModelUpOne()
    {
        if (b_in_render)
        {
            return;
        }
        OnChangeModel();
        SetState(Scene3DState.free);
    }

    /// <summary>
    /// The DW move handlers only check b_in_render and have no further effect.
    /// </summary>
    void OnMoveDWDownOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    void OnMoveDWDragOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    void OnMoveDWUpOne()
    {
        if (b_in_render)
        {
            return;
        }
    }
    /// <summary>
    /// Tap-versus-drag detection for the UI fill-screen gesture. Pointer down arms
    /// b_on_fill_screen_click, any drag disarms it and moves the camera instead, and pointer up
    /// switches to fill_screen only if no drag happened in between.
    /// </summary>
    void OnFillScreenUIDownOne()
    {
        if (b_in_render)
        {
            return;
        }
        b_on_fill_screen_click = true;
    }
    void OnFillScreenUIDragOne(List<int> touch_ids)
    {
        if (b_in_render)
        {
            return;
        }
        b_on_fill_screen_click = false;
        OnCtrlCameraDragOne(touch_ids);
    }
    void OnFillScreenUIUpOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (b_on_fill_screen_click)
        {
            SetState(Scene3DState.fill_screen);
        }
    }

    /// <summary>
    /// Same tap-versus-drag detection as the UI handlers above, but a tap here leads to
    /// fill_screen_ui.
    /// </summary>
    void OnFillScreenDownOne()
    {
        if (b_in_render)
        {
            return;
        }
        b_on_fill_screen_click = true;
    }
    void OnFillScreenDragOne(List<int> touch_ids)
    {
        if (b_in_render)
        {
            return;
        }
        b_on_fill_screen_click = false;
        OnCtrlCameraDragOne(touch_ids);
    }
    void OnFillScreenUpOne()
    {
        if (b_in_render)
        {
            return;
        }
        if (b_on_fill_screen_click)
        {
            SetState(Scene3DState.fill_screen_ui);
        }
    }
    #endregion

    /// <summary>
    /// 物体选中操作
    /// </summary>
    public override void CheckChooseState()
    {
        if (curent_choose == null)
        {
            return;
        }
        // Widens the selection to every object of the same kind that shares at least one parent
        // object from GetPrtObjs with the chosen one. It merges their parts into the matching
        // temp_choose_* container and makes that container the selection. The chosen object is
        // picked up by its own scan whenever its parent list is not empty. If the scene holds no
        // objects of the chosen kind, the final else branch clears the selection instead.
        if (curent_choose is MeshObj3D && doctrl.meshobjs3d.Count > 0)
        {
            MeshObj3D mesh_choose = curent_choose as MeshObj3D;
            if (mesh_choose != null)
            {
                List<object> prts = mesh_choose.GetPrtObjs();
                List<MeshObj3D> objs = new List<MeshObj3D>();
                // meshobjs3d is read through its values. The Contains check stops an object from
                // being added twice if it appears under more than one key.
                foreach (var item in doctrl.meshobjs3d)
                {
                    MeshObj3D check = item.Value;
                    if (check != null)
                    {
                        if (!objs.Contains(check))
                        {
                            List<object> prts_chek = check.GetPrtObjs();
                            // One shared parent is enough, so break stops checking the rest.
                            // Example: the chosen parents are [P1, P2] and a candidate has [P3,
                            // P2]; the candidate is added on P2.
                            for (int i = 0; i < prts_chek.Count; i++)
                            {
                                if (prts.Contains(prts_chek[i]))
                                {
                                    objs.Add(check);
                                    break;
                                }
                            }
                        }
                    }
                }

                List<CustomMesh> li = new List<CustomMesh>();
                for (int i = 0; i < objs.Count; i++)
                {
                    if (objs[i] != null)
                    {
                        li.AddRange(objs[i].meshs);
                    }
                }

                // The same temp_choose_mesh instance is reused for every mesh group and becomes
                // curent_choose.
                temp_choose_mesh.SetData(li, objs);
                curent_choose = temp_choose_mesh;
                InitChooseObjCenter();
                if (OnActionChooseObj != null)
                {
                    OnActionChooseObj(curent_choose);
                }
            }
            SetState(Scene3DState.free);
        }
        else if (curent_choose is ModelObj3D && doctrl.modelobjs3d.Count > 0)
        {
            ModelObj3D model_choose = curent_choose as ModelObj3D;
            if (model_choose != null)
            {
                // The clicked model's three anchor settings are read here and applied to the group
                // container after SetData, so the group's anchor follows the clicked model.
                int left_righ = model_choose.anchor_left_right;
                int up_down = model_choose.anchor_up_down;
                int back_forward = model_choose.anchor_forward_back;
                List<object> prts = model_choose.GetPrtObjs();
                List<ModelObj3D> objs = new List<ModelObj3D>();
                for (int j = 0; j < doctrl.modelobjs3d.Count; j++)
                {
                    ModelObj3D check = doctrl.modelobjs3d[j];
                    if (check != null)
                    {
                        if (!objs.Contains(check))
                        {
                            List<object> prts_chek = check.GetPrtObjs();
                            for (int i = 0; i < prts_chek.Count; i++)
                            {
                                if (prts.Contains(prts_chek[i]))
                                {
                                    objs.Add(check);
                                    break;
                                }
                            }
                        }
                    }
                }

                List<ModelGroupCtl> li = new List<ModelGroupCtl>();
                for (int i = 0; i < objs.Count; i++)
                {
                    if (objs[i] != null)
                    {
                        li.AddRange(objs[i].list);
                    }
                }

                temp_choose_model.SetData(li, objs);
                temp_choose_model.SetAnchorLeftRight(left_righ);
                temp_choose_model.SetAnchorUpDown(up_down);
                temp_choose_model.SetAnchorForwardBack(back_forward);

                curent_choose = temp_choose_model;

                InitChooseObjCenter();
                if (OnActionChooseObj != null)
                {
                    OnActionChooseObj(curent_choose);
                }
            }
            SetState(Scene3DState.free);
        }
        else if (curent_choose is ModelDWObj3D && doctrl.modeldwobjs3d.Count > 0)
        {
            ModelDWObj3D dw_choose = curent_choose as ModelDWObj3D;
            if (dw_choose != null)
            {
                List<object> prts = dw_choose.GetPrtObjs();
                List<ModelDWObj3D> objs = new List<ModelDWObj3D>();
                foreach (var item in doctrl.modeldwobjs3d)
                {
                    ModelDWObj3D check = item.Value;
                    if (check != null)
                    {
                        if (!objs.Contains(check))
                        {
                            List<object> prts_chek = check.GetPrtObjs();
                            for (int i = 0; i < prts_chek.Count; i++)
                            {
                                if (prts.Contains(prts_chek[i]))
                                {
                                    objs.Add(check);
                                    break;
                                }
                            }
                        }
                    }
                }
                // DW and PC groups take only the objects themselves; no part list is gathered for
                // them.
                temp_choose_model_dw.SetData(objs);
                curent_choose = temp_choose_model_dw;
                InitChooseObjCenter();
                if (OnActionChooseObj != null)
                {
                    OnActionChooseObj(curent_choose);
                }
            }

            SetState(Scene3DState.free);
        }
        else if (curent_choose is ModelPCObj3D && doctrl.modelpcobjs3d.Count > 0)
        {
            ModelPCObj3D pc_choose = curent_choose as ModelPCObj3D;
            if (pc_choose != null)
            {
                List<object> prts = pc_choose.GetPrtObjs();
                List<ModelPCObj3D> objs = new List<ModelPCObj3D>();
                for (int j = 0; j < doctrl.modelpcobjs3d.Count; j++)
                {
                    ModelPCObj3D check = doctrl.modelpcobjs3d[j];
                    if (check != null)
                    {
                        if (!objs.Contains(check))
                        {
                            List<object> prts_chek = check.GetPrtObjs();
                            for (int i = 0; i < prts_chek.Count; i++)
                            {
                                if (prts.Contains(prts_chek[i]))
                                {
                                    objs.Add(check);
                                    break;
                                }
                            }
                        }
                    }
                }
                temp_choose_model_pc.SetData(objs);
                curent_choose = temp_choose_model_pc;
                InitChooseObjCenter();
                if (OnActionChooseObj != null)
                {
                    OnActionChooseObj(curent_choose);
                }
            }
            SetState(Scene3DState.free);
        }
        else
        {
            // Any other type, or a kind that has no objects in the scene, drops the selection.
            SetCurentChoose(null);
            SetState(Scene3DState.free);
        }
    }
    public override void ClearChooseObj()
    {
        SetCurentChoose(null);
    }
    /// <summary>
    /// Sets or toggles the selection. Null clears it. A first pick, or a pick of a different type,
    /// puts the object alone in its temp_choose_* container. A pick of the same type toggles the
    /// object in the container's subs list: an object already there is removed, otherwise it is
    /// added. Example: subs [A, B] plus a pick of B gives [A]; a further pick of A empties the list
    /// and the selection becomes null. With b_clear set, the old selection is dropped first, so a
    /// non-null obj always starts a new single selection.
    /// </summary>
    void SetCurentChoose(DrawObjPerspective obj, bool b_clear=false)
    {
        if (b_clear) {
            curent_choose = null;
        }
        if (obj == null)
        {
            curent_choose = null;
        }
        else if (curent_choose == null || obj.GetType() != curent_choose.GetType())
        {
            if (obj is ModelObj3D)
            {
                ModelObj3D tem = obj as ModelObj3D;
                temp_choose_model.SetData(tem.list, new List<ModelObj3D>() { tem });
                curent_choose = temp_choose_model;
            }
            else if (obj is MeshObj3D)
            {
                MeshObj3D tem = obj as MeshObj3D;
                temp_choose_mesh.SetData(tem.meshs, new List<MeshObj3D>() { tem });
                curent_choose = temp_choose_mesh;
            }
            else if (obj is ModelDWObj3D)
            {
                ModelDWObj3D tem = obj as ModelDWObj3D;
                temp_choose_model_dw.SetData(new List<ModelDWObj3D>() { tem });
                curent_choose = temp_choose_model_dw;
            }
            else if (obj is ModelPCObj3D)
            {
                ModelPCObj3D tem = obj as ModelPCObj3D;
                temp_choose_model_pc.SetData(new List<ModelPCObj3D>() { tem });
                curent_choose = temp_choose_model_pc;
            }
        }
        else
        {
            if (obj is ModelObj3D)
            {
                ModelObj3D tem = curent_choose as ModelObj3D;
                ModelObj3D current = obj as ModelObj3D;
                List<ModelObj3D> li = tem.subs;
                if (li == null) {
                    return;
                }
                if (tem != null)
                {
                    // When the container's CheckDraw reports false, its earlier members are
                    // discarded before the toggle, so this pick starts a new group holding only
                    // this object.
                    if (!tem.CheckDraw())
                    {
                        li.Clear();
                    }
                }                    
                if (li.Contains(current))
                {
                    li.Remove(current);
                }
                else
                {
                    li.Add(current);
                }
                if (li.Count != 0)
                {
                    List<ModelGroupCtl> lis = new List<ModelGroupCtl>();
                    for (int i = 0; i < li.Count; i++)
                    {
                        if (li[i] != null)
                        {
                            lis.AddRange(li[i].list);
                        }

                    }
                    tem.SetData(lis, li);
                    curent_choose = tem;
                }
                else
                {
                    curent_choose = null;
                }
            }
            else if (obj is MeshObj3D)
            {
                MeshObj3D tem = curent_choose as MeshObj3D;
                MeshObj3D current = obj as MeshObj3D;
                // The early returns in these branches also skip the recentering and the
                // OnActionChooseObj call at the end.
                if (tem==null || current == null) {
                    return;
                }
                List<MeshObj3D> li = tem.subs;
                if (li == null) {
                    return;
                }
                // The mesh branch has no CheckDraw reset, so existing mesh members stay in the
                // list through the toggle.
                if (li.Contains(current))
                {
                    li.Remove(current);
                }
                else
                {
                    li.Add(current);
                }
                if (li.Count != 0)
                {
                    List<CustomMesh> lis = new List<CustomMesh>();
                    for (int i = 0; i < li.Count; i++)
                    {
                        if (li[i] != null)
                        {
                            lis.AddRange(li[i].meshs);
                        }
                    }
                    tem.SetData(lis, li);
                    curent_choose = tem;
                }
                else
                {
                    curent_choose = null;
                }
            }
            else if (obj is ModelDWObj3D)
            {
                ModelDWObj3D tem = curent_choose as ModelDWObj3D;
                ModelDWObj3D current = obj as ModelDWObj3D;
                if (tem == null || current == null)
                {
                    return;
                }
                List<ModelDWObj3D> li = tem.subs;
                if (li == null)
                {
                    return;
                }
                if (tem != null)
                {
                    if (!tem.CheckDraw())
                    {
                        li.Clear();
                    }
                }
                if (li.Contains(current))
                {
                    li.Remove(current);
                }
                else
                {
                    li.Add(current);
                }
                if (li.Count != 0)
                {
                    tem.SetData(li);
                    curent_choose = tem;
                }
                else
                {
                    curent_choose = null;
                }
            }
            else if (obj is ModelPCObj3D)
            {
                ModelPCObj3D tem = curent_choose as ModelPCObj3D;
                ModelPCObj3D current = obj as ModelPCObj3D;
                if (tem == null || current == null)
                {
                    return;
                }
                List<ModelPCObj3D> li = tem.subs;
                if (li == null)
                {
                    return;
                }
                if (tem != null)
                {
                    if (!tem.CheckDraw())
                    {
                        li.Clear();
                    }
                }
                if (li.Contains(current))
                {
                    li.Remove(current);
                }
                else
                {
                    li.Add(current);
                }
                if (li.Count != 0)
                {
                    tem.SetData(li);
                    curent_choose = tem;
                }
                else
                {
                    curent_choose = null;
                }
            }
        }
        // Runs after every change that reaches here, including clearing. With nothing selected,
        // rotate_center falls back to house_center and listeners receive null.
        InitChooseObjCenter();
        if (OnActionChooseObj != null)
        {
            OnActionChooseObj(curent_choose);
        }
    }

    #region 模块管理-控制功能

    /// <summary>
    /// 家具模块管理方法-更新当前模块的子模块-通过UI
    /// </summary>
    public void OnChangeModelAnchorByUI()
    {
        // Recomputing the center is all that is needed to move the rotation pivot to the
        // selection's current anchor.
        InitChooseObjCenter();
    }

    /// <summary>
    /// 初始化选择物体的中心
    /// </summary>
    void InitChooseObjCenter()
    {
        if (curent_choose == null)
        {
            rotate_center = house_center;
        }
        else
        {
            rotate_center = curent_choose.GetAnchor();
        }

        // InitDiss follows every change of rotate_center.
        InitDiss();
    }
    #endregion

    #region 基础功能
    /// <summary>
    /// 设置自己的场景状态
    /// </summary>
    /// <param name="state"></param>
    public void SetState(Scene3DState state)
    {
        // The state is stored before the listener runs, so a handler that reads state sees the new
        // value.
        this.state = state;
        if (OnActionChangeState != null)
        {
            OnActionChangeState(this.state);
        }
    }
    #endregion

    #region 一指操作
    public override void ActionTouchOneDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
        // A touch down also refreshes the rotate-center distance; the left-mouse down path does
        // not.
        SetRotateCenterDis();
    }
    public override void ActionTouchOneDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }
    public override void ActionTouchOneUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }
    #endregion
    /// <summary>
    /// 左键鼠标操作
    /// </summary>
    /// <param name="eventData"></param>
    public override void ActionMouseLeftDown(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerDownOne(touch_ids);
    }
    public override void ActionMouseLeftDrag(PointerEventData eventData, List<int> touch_ids)
    {
        OnDragOne(touch_ids);
    }
    public override void ActionMouseLeftUp(PointerEventData eventData, List<int> touch_ids)
    {
        OnPointerUpOne(touch_ids);
    }

    /// <summary>
    /// 中间鼠标操作
    /// </summary>
    /// <param name="eventData"></param>
    public override void ActionMouseCenterDown(PointerEventData eventData, List<int> touch_ids)
    {
    }
    public override void ActionMouseCenterDrag(PointerEventData eventData, List<int> touch_ids)
    {
    }
    public override void ActionMouseCenterUp(PointerEventData eventData, List<int> touch_ids)
    {
    }

    /// <summary>
    /// 右键鼠标操作
    /// </summary>
    /// <param name="eventData"></param>
    public override void ActionMouseRightDown(PointerEventData eventData, List<int> touch_ids)
    {
        // Right-button drags orbit the camera. Down records the touch positions and refreshes the
        // rotate-center distance.
        UpdateCurOldTouchPosition(touch_ids);
        SetRotateCenterDis();
    }
    public override void ActionMouseRightDrag(PointerEventData eventData, List<int> touch_ids)
    {
        UpdateCurTouchPosition(touch_ids);
        // When the number of touches differs from the last step, only the stored positions are
        // resynced, so no rotation is computed from positions taken under a different touch count.
        // Otherwise the camera rotates by the change since the last step, the old positions are
        // updated, and view listeners are notified.
        if (old_touch_num != touch_ids.Count)
        {
            old_touch_num = touch_ids.Count;
            UpdateOldTouchPosition();
        }
        else
        {
            CameraRotate();
            UpdateOldTouchPosition();
            CallOnActionCameraView3DChange();
        }
    }
    public override void ActionMouseRightUp(PointerEventData eventData, List<int> touch_ids)
    {
    }

    public override void ActionScroll(PointerEventData eventData)
    {
        OnScroll(eventData);
    }

    public override void ChangeFillScreen()
    {
        // Acts only in four states: free and ctrl_camera switch to fill_screen, while fill_screen
        // and fill_screen_ui switch back to free. Any other state is left as it is.
        if (state != Scene3DState.free && state != Scene3DState.ctrl_camera && state != Scene3DState.fill_screen && state != Scene3DState.fill_screen_ui)
        {
            return;
        }
        if (state == Scene3DState.free || state == Scene3DState.ctrl_camera)
        {
            SetState(Scene3DState.fill_screen);
        }
        else
        {
            SetState(Scene3DState.free);
        }
    }
    public override void OnHistory()
    {
        // A history action drops the current selection through SetCurentChoose(null).
        ClearChooseObj();
    }

    public override void CtrlJuZhong()
    {
    }
    public override void CtrlChaoXiang()
    {

    }
    public override void CtrlShanChu()
    {
        if (curent_choose == null)
        {
            return;
        }
        // A model selection is deleted as a whole. The selection is cleared and listeners are
        // notified only if Delete reports success.
        if (curent_choose is ModelObj3D)
        {
            if (curent_choose.Delete())
            {
                SetCurentChoose(null);
                CallActionOnDeleteModel();
            }
        }
        else if (curent_choose is MeshObj3D)
        {

            MeshObj3D mesh_choose = curent_choose as MeshObj3D;
            if (mesh_choose == null) {
                return;
            }

            // Each mesh part is handled on its own. A part whose business model is removed is
            // re-initialized, and CallActionOnDeleteHQB fires once if at least one removal
            // succeeded. The mesh selection itself stays in place, and selections of other types
            // are left with no effect.
            bool b_de = false;
            for (int i = 0; i < mesh_choose.meshs.Count; i++)
            {
                if (mesh_choose.meshs[i] != null)
                {
                    if (mesh_choose.meshs[i].DeleteBusinessModel())
                    {
                        mesh_choose.meshs[i].Init();
                        b_de = true;
                    }
                }
            }
            if (b_de)
            {
                CallActionOnDeleteHQB();
            }
        }
    }
    public override void CtrlRotate()
    {
        // Passes the current selection to the CtrlRotate overload; it may be null or one of the
        // temp_choose_* containers.
        CtrlRotate( curent_choose);
    }
}
