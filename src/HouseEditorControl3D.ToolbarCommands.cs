/*
 * Turns mouse drags into rotations of the selected house model about its own right, up or forward
 * axis, and implements the editor's toolbar commands. Each rotation has three steps. The down
 * handler passes the scaled anchor and axis to RotateXYZModelDown. Each drag frame intersects the
 * cursor ray with the plane through the anchor, rotates the model by the signed angle swept since
 * the previous hit point, and stores the new hit in mouse_down_ray_pos. The up handler reports the
 * change through controlmng.OnChangeData and returns the scene to Scene3DState.free. Most commands
 * forward curent_choose or GetLastCurentChoose() to controlmng. Belong, AllChoose and OtherChoose
 * build a new selection from the type of the first selected object and apply it through
 * SetCurentChoose.
 */
using Data.House;
using Data.House.Client;
using DG.Tweening;
using GLDraw;
using System.Collections.Generic;
using UnityEngine;

public partial class HouseEditorControl3D : EditorControl3D
{
    /// <summary>
    /// Rotates the selected model by the angle the cursor has swept around anchor, measured in the
    /// plane whose normal is axis. Callers pass the model anchor multiplied by 1000 and use t to
    /// name the axis for model.Rotate: 0x1 for right, 0x2 for up and 0x3 for forward.
    /// mouse_down_ray_pos must already hold the previous hit point in the same scaled space,
    /// because it is the start vector of the swept angle.
    /// </summary>
    private void RotateXYZModelDrag(Vector3 anchor,Vector3 axis,byte t)
    {
        GLDrawObj3DHouseModel model = this.ctrl_target as GLDrawObj3DHouseModel;
        if (model == null)
        {
            return;
        }
        Vector2 mouse_now_pos = Input.mousePosition;
        // The camera position is scaled by 1000 so that it shares one scale with the anchor, which
        // callers also multiply by 1000, and with the ScreenPoint3ToWorldPoint3MM result.
        Vector3 cam_pos = camera23D.transform.position * 1000.0f;
        // A z of 1 gives one point on the ray through the cursor, and the camera-to-point
        // difference on the next line is that ray's direction.
        Vector3 worldPoint = this.ScreenPoint3ToWorldPoint3MM(new Vector3(mouse_now_pos.x, mouse_now_pos.y, 1f));
        Vector3 dir = worldPoint - cam_pos;
        Vector3 result = Vector3.zero;
        // The ray is intersected with the plane through anchor whose normal is axis. result is
        // only meaningful when the call returns true, so a frame with no intersection leaves the
        // model and the stored hit point untouched.
        bool bIntersect = GeometryHelper.CalPlaneLineIntersectPoint(axis, anchor, dir, cam_pos, ref result);
        if (bIntersect)
        {
            Vector3 topos = result;
            // An unchanged hit point would make v1 and v2 identical, which gives no rotation and a
            // zero cross product, so the frame is skipped.
            if (topos == this.mouse_down_ray_pos)
            {
                return;
            }
            // 采用射线相交的方式，更加精准确定旋转的角度
            Vector3 v1 = this.mouse_down_ray_pos - anchor;
            Vector3 v2 = topos - anchor;
            // The direction of the cross product of the two unit vectors shows which way v1 turned
            // into v2 about the plane normal. For example, with axis +Z, v1 along +X and v2 along
            // +Y, n is +Z and the angle keeps its sign.
            Vector3 n = Vector3.Cross(v1.normalized, v2.normalized);
            float fAngle = GeometryHelper.Angle(v2,v1);
            // When n does not match axis within a tolerance of 1f, the turn is taken to run the
            // other way round the axis and the angle is negated. In the example above, an axis of
            // -Z would flip the sign.
            if(!GeometryHelper.CheckEqual(n, axis, 1f))
            {
                fAngle *= -1.0f;
            }
            // The reference point only advances when Rotate reports success. A rejected step is
            // therefore measured again from the old point on the next drag frame, rather than
            // being lost.
            bool ret = model.Rotate(axis,fAngle,t);
            if(ret)
            {
                this.mouse_down_ray_pos = topos;
            }
        }
    }

    /// <summary>
    /// Starts a rotation about the model's right axis. The anchor is scaled by 1000 so that the
    /// drag handler works on the same scale.
    /// </summary>
    private void OnRotateXModelDownOne()
    {
        GLDrawObj3DHouseModel model = this.ctrl_target as GLDrawObj3DHouseModel;
        if (model == null)
        {
            return;
        }
        this.RotateXYZModelDown(((model.anchor_m * 1000.0f)), model.right);
    }

    /// <summary>
    /// Each drag frame rotates about model.right with axis code 0x1, using the same scaled anchor
    /// as the down handler.
    /// </summary>
    private void OnRotateXModelDragOne()
    {
        GLDrawObj3DHouseModel model = this.ctrl_target as GLDrawObj3DHouseModel;
        if (model == null)
        {
            return;
        }
        this.RotateXYZModelDrag(model.anchor_m * 1000.0f, model.right, 0x1);
    }

    /// <summary>
    /// Normalises an angle in degrees to the range 0..360, then snaps it to a right angle when it
    /// lies within 20 degrees of one. Negative input gains 360 and input above 360 is reduced
    /// modulo 360, each recursively until in range. Traces: -30 becomes 330 and stays 330 because
    /// it is 30 away from 360. 350 snaps to 0, and exactly 360 also gives 0. 100 snaps to 90, and
    /// 720 reduces to 0. Only 360 is tested for the snap to 0, so values from 0 up to 20 are
    /// returned unchanged, for example 10 stays 10.
    /// </summary>
    private float GetLastAngel(float f)
    {
        if(f < 0.0f)
        {
            f += 360.0f;
            return this.GetLastAngel(f);
        }
        if (f > 360.0f)
        {
            f = f % 360.0f;
            return this.GetLastAngel(f);
        }
        float limit = 20.0f;
        if (Mathf.Abs(f - 90.0f) < limit)
        {
            f = 90.0f;
        }
        else if (Mathf.Abs(f - 180.0f) < limit)
        {
            f = 180.0f;
        }
        else if (Mathf.Abs(f - 270.0f) < limit)
        {
            f = 270.0f;
        }
        else if(Mathf.Abs(f - 360.0f) < limit)
        {
            f = 0.0f;
        }

        return f;
    }

    /// <summary>
    /// Ends an X rotation: the state goes back to free first, and then controlmng is notified with
    /// the flags (false, false, true). The Y and Z handlers make the same two calls in the reverse
    /// order.
    /// </summary>
    private void OnRotateXModelUpOne()
    {
        this.SetState(Scene3DState.free);
        this.controlmng.OnChangeData(false,false,true);
    }

    /// <summary>
    /// Starts a rotation about model.up, with the anchor scaled to match the Y drag handler.
    /// </summary>
    private void OnRotateYModelDownOneOne()
    {
        GLDrawObj3DHouseModel model = this.ctrl_target as GLDrawObj3DHouseModel;
        if (model == null)
        {
            return;
        }
        this.RotateXYZModelDown((model.anchor_m * 1000.0f), model.up);
    }

    /// <summary>
    /// Each drag frame rotates about model.up with axis code 0x2.
    /// </summary>
    private void OnRotateYModelDragOne()
    {
        GLDrawObj3DHouseModel model = this.ctrl_target as GLDrawObj3DHouseModel;
        if (model == null)
        {
            return;
        }
        this.RotateXYZModelDrag(model.anchor_m * 1000.0f, model.up, 0x2);
    }

    /// <summary>
    /// Ends a Y rotation: the change is reported to controlmng before the state returns to free.
    /// </summary>
    private void OnRotateYModelUpOne()
    {
        this.controlmng.OnChangeData(false,false,true);
        this.SetState(Scene3DState.free);
    }

    /// <summary>
    /// Starts a rotation about model.forward, with the anchor scaled to match the Z drag handler.
    /// </summary>
    private void OnRotateZModelDown()
    {
        GLDrawObj3DHouseModel model = this.ctrl_target as GLDrawObj3DHouseModel;
        if (model == null)
        {
            return;
        }
        this.RotateXYZModelDown((model.anchor_m * 1000.0f), model.forward);
    }

    /// <summary>
    /// Each drag frame rotates about model.forward with axis code 0x3.
    /// </summary>
    private void OnRotateZModelDragOne()
    {
        GLDrawObj3DHouseModel model = this.ctrl_target as GLDrawObj3DHouseModel;
        if (model == null)
        {
            return;
        }
        this.RotateXYZModelDrag(model.anchor_m * 1000.0f, model.forward, 0x3);
    }

    /// <summary>
    /// Ends a Z rotation by reporting the change and then freeing the state.
    /// </summary>
    private void OnRotateZModelUpOne()
    {
        this.controlmng.OnChangeData(false, false, true);
        this.SetState(Scene3DState.free);
    }

    protected override void FunActionCmd_New(List<object> pars)
    {
        
    }

    /// <summary>
    /// Clear, MirrorX, MirrorY, TeXie and AlignmeshtGap pass the whole curent_choose list, while
    /// most other commands pass GetLastCurentChoose(). With a null controlmng the ?. operator skips
    /// the call, including the evaluation of its arguments.
    /// </summary>
    protected override void FunActionCmd_Clear(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Clear(this.curent_choose);
    }

    protected override void FunActionCmd_MirrorX(List<object> pars)
    {
        this.controlmng?.FunActionCmd_MirrorX(this.curent_choose);
    }

    protected override void FunActionCmd_MirrorY(List<object> pars)
    {
        this.controlmng?.FunActionCmd_MirrorY(this.curent_choose);
    }

    protected override void FunActionCmd_KuangXuan(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_Cancel(List<object> pars)
    {
        this.AddCurentChoose(null);
    }

    /// <summary>
    /// Replaces the selection with every draw object of the kits that own the selected items. The
    /// branch is picked from the type of the first item alone. Items of any other type fail the
    /// cast and are skipped, and each kit is added once even when several items share it.
    /// </summary>
    protected override void FunActionCmd_Belong(List<object> pars)
    {
        List<GLDrawObj3D> choose = this.curent_choose;
        if(choose == null || choose.Count == 0)
        {
            return;
        }
        GLDrawObj3D o = choose[0];
        if (o == null)
        {
            return;
        }
        if (o is GLDrawObj3DHouseHQB)
        {
            // HQB objects report their owning kit directly through GetKit.
            List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
            for(int i=0;i< choose.Count; ++i)
            {
                GLDrawObj3DHouseHQB curent = choose[i] as GLDrawObj3DHouseHQB;
                if (curent != null)
                {
                    NewPlaneMeshKit kit = curent.GetKit();
                    if (kit != null && !kits.Contains(kit))
                    {
                        kits.Add(kit);
                    }
                }
            }
            List<GLDrawObj3D> list = this.FindDrawObj3DKits(kits);
            this.SetCurentChoose(list, true);
        }
        else if(o is GLDrawObj3DHouseMesh)
        {
            // Mesh objects are handled the same way as HQB objects, each kit being taken from
            // GetKit.
            List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseMesh curent = choose[i] as GLDrawObj3DHouseMesh;
                if (curent != null)
                {
                    NewPlaneMeshKit kit = curent.GetKit();
                    if (kit != null && !kits.Contains(kit))
                    {
                        kits.Add(kit);
                    }
                }
            }
            List<GLDrawObj3D> list = this.FindDrawObj3DKits(kits);
            this.SetCurentChoose(list, true);
        }
        else if (o is GLDrawObj3DHouseKit)
        {
            List<NewPlaneMeshKit> kits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseKit curent = choose[i] as GLDrawObj3DHouseKit;
                if (curent != null && curent.mng != null)
                {
                    // For a kit object, the owning NewMngBase is looked up first, then the nearest
                    // NewPlaneMeshKit among its parents. If there is no such parent, the kit's own
                    // mng is used. If GetBelong returns null, the item contributes nothing.
                    NewMngBase mng = curent.mng.GetBelong<NewMngBase>();
                    if (mng != null)
                    {
                        NewPlaneMeshKit kit = mng.FindMngByParents<NewPlaneMeshKit>();
                        if (kit == null)
                        {
                            kit = curent.mng;
                        }
                        if (kit != null && !kits.Contains(kit))
                        {
                            kits.Add(kit);
                        }
                    }
                }
            }
            List<GLDrawObj3D> list = this.FindDrawObj3DKits(kits);
            this.SetCurentChoose(list, true);
        }
    }

    protected override void FunActionCmd_TiQu(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_TongKuan(List<object> pars)
    {
        this.controlmng?.FunActionCmd_TongKuan(this.GetLastCurentChoose());
    }

    protected override void FunActionCmd_FillUV(List<object> pars)
    {
        this.controlmng?.MngUVFillChoose(this.GetLastCurentChoose());
    }

    protected override void FunActionCmd_UnFillUV(List<object> pars)
    {
        this.controlmng?.MngUnUVFillChoose(this.GetLastCurentChoose());
    }

    /// <summary>
    /// Extends the selection to all objects of the same category as the first selected item. The
    /// existing selection is kept at the front of the new list, and new objects are appended after
    /// it. When the first item matches none of the listed types, the selection is left as it is.
    /// </summary>
    protected override void FunActionCmd_AllChoose(List<object> pars)
    {
        List<GLDrawObj3D> choose = this.curent_choose;
        if (choose == null || choose.Count == 0)
        {
            return;
        }
        GLDrawObj3D o = choose[0];
        if (o == null)
        {
            return;
        }
        if (o is GLDrawObj3DHouseModel)
        {
            // Records whether the selection contains models for which CheckIsDZG is true, false,
            // or both. The scan stops early once both kinds have been seen, because nothing more
            // can change.
            bool bHaveDZG = false;
            bool bHaveNotDzg = false;
            for(int i = 0; i < choose.Count; ++i )
            {
                GLDrawObj3DHouseModel m = choose[i] as GLDrawObj3DHouseModel;
                if (m != null)
                {
                    if (m.CheckIsDZG())
                    {
                        bHaveDZG = true;
                    }
                    else
                    {
                        bHaveNotDzg = true;
                    }
                }
                if (bHaveDZG && bHaveNotDzg)
                {
                    break;
                }
            }
            List<GLDrawObj3D> all = new List<GLDrawObj3D>();
            all.AddRange(choose);
            // A model from gl_models is added only when its CheckIsDZG result matches a kind
            // already present in the selection. If only DZG models are selected, only DZG models
            // are added; a mixed selection pulls in every non-null model.
            for (int i=0;i< gl_models.Count; ++i)
            {
                GLDrawObj3DHouseModel m = gl_models[i];
                if(m != null && !all.Contains(m))
                {
                    bool ret = m.CheckIsDZG();
                    if (bHaveNotDzg && !ret)
                    {
                        all.Add(m);
                        continue;
                    }
                    if (bHaveDZG && ret)
                    {
                        all.Add(m);
                        continue;
                    }
                }
            }
            this.SetCurentChoose(all, true);
        }
        else if(o is GLDrawObj3DHouseDoor)
        {
            // Doors, windows and PCs take every non-null entry of gl_doors, gl_windows or gl_pcs
            // that is not already in the list, with no further filter.
            List<GLDrawObj3D> all = new List<GLDrawObj3D>();
            all.AddRange(choose);
            for (int i = 0; i < gl_doors.Count; ++i)
            {
                GLDrawObj3DHouseDoor d = gl_doors[i];
                if (d != null && !all.Contains(d))
                {
                    all.Add(d);
                }
            }
            this.SetCurentChoose(all, true);
        }
        else if(o is GLDrawObj3DHouseWindow)
        {
            List<GLDrawObj3D> all = new List<GLDrawObj3D>();
            all.AddRange(choose);
            for (int i = 0; i < gl_windows.Count; ++i)
            {
                GLDrawObj3DHouseWindow d = gl_windows[i];
                if (d != null && !all.Contains(d))
                {
                    all.Add(d);
                }
            }
            this.SetCurentChoose(all, true);
        }
        else if (o is GLDrawObj3DHousePC)
        {
            List<GLDrawObj3D> all = new List<GLDrawObj3D>();
            all.AddRange(choose);
            for (int i = 0; i < gl_pcs.Count; ++i)
            {
                GLDrawObj3DHousePC d = gl_pcs[i];
                if (d != null && !all.Contains(d))
                {
                    all.Add(d);
                }
            }
            this.SetCurentChoose(all, true);
        }
        else if (o is GLDrawObj3DHouseMesh)
        {
            // The draw objects of the selected meshes come first, and the draw objects of their
            // sibling meshes from FindBortherMesh are appended after them.
            List<NewCustomMesh> allmeshes = new List<NewCustomMesh>();
            for(int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseMesh m = choose[i] as GLDrawObj3DHouseMesh;
                if(m != null && m.mesh != null)
                {
                    allmeshes.Add(m.mesh);
                }
            }
            List<GLDrawObj3D> bc = this.FindDrawObj3DMesh(allmeshes);
            List<NewCustomMesh> borthers = new List<NewCustomMesh>();
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseMesh m = choose[i] as GLDrawObj3DHouseMesh;
                if (m != null && m.mesh != null)
                {
                    borthers.AddRange(m.mesh.FindBortherMesh());
                }
            }
            // Removes null siblings and siblings that are themselves selected. i is decremented
            // after RemoveAt so that the element shifted into slot i is still checked.
            for (int i = 0; i < borthers.Count; ++i)
            {
                if(borthers[i] == null || allmeshes.Contains(borthers[i]))
                {
                    borthers.RemoveAt(i);
                    i--;
                }
            }
            bc.AddRange(this.FindDrawObj3DMesh(borthers));
            //release
            allmeshes.Clear();
            borthers.Clear();
            allmeshes = null;
            borthers = null;
            this.SetCurentChoose(bc, true);
        }
        else if(o is GLDrawObj3DHouseKit)
        {
            // Kits follow the same pattern as meshes: the draw objects of the selected kits, then
            // those of their FindBortherKit siblings, minus nulls and kits already selected.
            List<NewPlaneMeshKit> allkits = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseKit m = choose[i] as GLDrawObj3DHouseKit;
                if (m != null && m.mng != null)
                {
                    allkits.Add(m.mng);
                }
            }
            List<GLDrawObj3D> bc = this.FindDrawObj3DKits(allkits);
            List<NewPlaneMeshKit> borthers = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseKit m = choose[i] as GLDrawObj3DHouseKit;
                if (m != null && m.mng != null)
                {
                    borthers.AddRange(m.mng.FindBortherKit());
                }
            }
            for (int i = 0; i < borthers.Count; ++i)
            {
                if (borthers[i] == null || allkits.Contains(borthers[i]))
                {
                    borthers.RemoveAt(i);
                    i--;
                }
            }
            bc.AddRange(this.FindDrawObj3DKits(borthers));
            //release
            allkits.Clear();
            borthers.Clear();
            allkits = null;
            borthers = null;
            this.SetCurentChoose(bc, true);
        }
        else if(o is GLDrawObj3DHouseHQB)
        {
            // For HQB objects, the owning meshes (belong) and their siblings are gathered without
            // duplicates, together with each selected object's own CMeshModel.
            List<NewCustomMesh> allmeshes = new List<NewCustomMesh>();
            List<CMeshModel> cmeshmodels = new List<CMeshModel>();
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseHQB m = choose[i] as GLDrawObj3DHouseHQB;
                if (m != null && m.belong != null)
                {
                    allmeshes.Add(m.belong);
                    cmeshmodels.Add(m.GetCMeshModel());
                    List<NewCustomMesh> borthers = m.belong.FindBortherMesh();
                    if (borthers != null)
                    {
                        for (int j = 0; j < borthers.Count; ++j)
                        {
                            if (borthers[j] != null && !allmeshes.Contains(borthers[j]))
                            {
                                allmeshes.Add(borthers[j]);
                            }
                        }
                    }
                }
            }
            // 把hdz的cmesh模型找出来
            for(int i=0;i< allmeshes.Count; ++i)
            {
                // 需要找到对应的hqb模型id，需要吧all meshes取出来后再次匹配
                NewCustomPlaneMesh pc = allmeshes[i] as NewCustomPlaneMesh;
                // Only meshes that cast to NewCustomPlaneMesh carry a model dictionary. Each key
                // not yet collected is added, so the selection grows to every CMeshModel placed on
                // the owning meshes and their siblings.
                if (pc != null)
                {
                    Dictionary<CMeshModel, List<ModelGroupCtl>> models = pc.GetModelsDic();
                    if (models != null)
                    {
                        foreach (var item in models)
                        {
                            if (item.Key != null && !cmeshmodels.Contains(item.Key))
                            {
                                cmeshmodels.Add(item.Key);
                            }
                        }
                    }
                }
            }
            // FindDrawObj3DHQB maps the collected CMeshModel set back to draw objects, and that
            // result becomes the new selection.
            List<GLDrawObj3D> bc = this.FindDrawObj3DHQB(cmeshmodels);
            //release
            allmeshes.Clear();
            cmeshmodels.Clear();
            allmeshes = null;
            cmeshmodels = null;
            this.SetCurentChoose(bc, true);
        }
    }

    /// <summary>
    /// Selects the complement of the current selection within the same category. The lists are
    /// built the same way as in FunActionCmd_AllChoose, but objects that are already selected are
    /// excluded instead of kept. When the first item matches none of the listed types, nothing
    /// changes.
    /// </summary>
    protected override void FunActionCmd_OtherChoose(List<object> pars)
    {
        List<GLDrawObj3D> choose = this.curent_choose;
        if (choose == null || choose.Count == 0)
        {
            return;
        }
        GLDrawObj3D o = choose[0];
        if(o == null)
        {
            return;
        }
        if (o is GLDrawObj3DHouseModel)
        {
            // The DZG and non-DZG flags are gathered exactly as in FunActionCmd_AllChoose, so only
            // models of a kind already present in the selection can be picked.
            bool bHaveDZG = false;
            bool bHaveNotDzg = false;
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseModel m = choose[i] as GLDrawObj3DHouseModel;
                if (m != null)
                {
                    if (m.CheckIsDZG())
                    {
                        bHaveDZG = true;
                    }
                    else
                    {
                        bHaveNotDzg = true;
                    }
                }
                if (bHaveDZG && bHaveNotDzg)
                {
                    break;
                }
            }
            List<GLDrawObj3D> all = new List<GLDrawObj3D>();
            for (int i = 0; i < gl_models.Count; ++i)
            {
                GLDrawObj3DHouseModel m = gl_models[i];
                // Checking choose keeps the selected models out of the result. Checking all stops
                // a model that appears twice in gl_models from being added twice.
                if (m != null && !all.Contains(m) && !choose.Contains(m))
                {
                    bool ret = m.CheckIsDZG();
                    if (bHaveNotDzg && !ret)
                    {
                        all.Add(m);
                        continue;
                    }
                    if (bHaveDZG && ret)
                    {
                        all.Add(m);
                        continue;
                    }
                }
            }
            this.SetCurentChoose(all, true);
        }
        else if (o is GLDrawObj3DHouseDoor)
        {
            List<GLDrawObj3D> all = new List<GLDrawObj3D>();
            for (int i = 0; i < gl_doors.Count; ++i)
            {
                GLDrawObj3DHouseDoor d = gl_doors[i];
                if (d != null && !all.Contains(d) && !choose.Contains(d))
                {
                    all.Add(d);
                }
            }
            this.SetCurentChoose(all, true);
        }
        else if (o is GLDrawObj3DHouseWindow)
        {
            List<GLDrawObj3D> all = new List<GLDrawObj3D>();
            for (int i = 0; i < gl_windows.Count; ++i)
            {
                GLDrawObj3DHouseWindow d = gl_windows[i];
                if (d != null && !all.Contains(d) && !choose.Contains(d))
                {
                    all.Add(d);
                }
            }
            this.SetCurentChoose(all, true);
        }
        else if (o is GLDrawObj3DHousePC)
        {
            List<GLDrawObj3D> all = new List<GLDrawObj3D>();
            for (int i = 0; i < gl_pcs.Count; ++i)
            {
                GLDrawObj3DHousePC d = gl_pcs[i];
                if (d != null && !all.Contains(d) && !choose.Contains(d))
                {
                    all.Add(d);
                }
            }
            this.SetCurentChoose(all, true);
        }
        else if (o is GLDrawObj3DHouseMesh)
        {
            // For meshes, the result contains only the non-null siblings of the selected meshes;
            // the selected meshes themselves never reach FindDrawObj3DMesh.
            List<NewCustomMesh> allmeshes = new List<NewCustomMesh>();
            List<NewCustomMesh> allmehsbortherTemp = new List<NewCustomMesh>();
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseMesh m = choose[i] as GLDrawObj3DHouseMesh;
                if (m != null && m.mesh != null)
                {
                    allmeshes.Add(m.mesh);
                }
            }
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseMesh m = choose[i] as GLDrawObj3DHouseMesh;
                if (m != null && m.mesh != null)
                {
                    allmehsbortherTemp.AddRange(m.mesh.FindBortherMesh());
                }
            }
            // The same backwards-step removal as in FunActionCmd_AllChoose drops null siblings and
            // siblings that are themselves selected.
            for (int i = 0; i < allmehsbortherTemp.Count; ++i)
            {
                if (allmehsbortherTemp[i] == null || allmeshes.Contains(allmehsbortherTemp[i]))
                {
                    allmehsbortherTemp.RemoveAt(i);
                    i--;
                }
            }
            List<GLDrawObj3D> bc = this.FindDrawObj3DMesh(allmehsbortherTemp);
            //release
            allmeshes.Clear();
            allmehsbortherTemp.Clear();
            allmeshes = null;
            allmehsbortherTemp = null;
            this.SetCurentChoose(bc, true);
        }
        else if (o is GLDrawObj3DHouseKit)
        {
            // For kits, the result contains only the sibling kits that are not themselves
            // selected, found through FindBortherKit.
            List<NewPlaneMeshKit> allkits = new List<NewPlaneMeshKit>();
            List<NewPlaneMeshKit> allkitsbortherTemp = new List<NewPlaneMeshKit>();
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseKit m = choose[i] as GLDrawObj3DHouseKit;
                if (m != null && m.mng != null)
                {
                    allkits.Add(m.mng);
                }
            }
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseKit m = choose[i] as GLDrawObj3DHouseKit;
                if (m != null && m.mng != null)
                {
                    allkitsbortherTemp.AddRange(m.mng.FindBortherKit());
                }
            }
            for (int i = 0; i < allkitsbortherTemp.Count; ++i)
            {
                if (allkitsbortherTemp[i] == null || allkits.Contains(allkitsbortherTemp[i]))
                {
                    allkitsbortherTemp.RemoveAt(i);
                    i--;
                }
            }
            List<GLDrawObj3D> bc = this.FindDrawObj3DKits(allkitsbortherTemp);
            //release
            allkits.Clear();
            allkitsbortherTemp.Clear();
            allkits = null;
            allkitsbortherTemp = null;
            this.SetCurentChoose(bc, true);
        }
        else if (o is GLDrawObj3DHouseHQB)
        {
            // This gathers the same owning meshes and sibling meshes as the HQB branch of
            // FunActionCmd_AllChoose. The selected objects' own models are kept in cmeshmodels
            // only so that they can be excluded below.
            List<NewCustomMesh> allmeshes = new List<NewCustomMesh>();
            List<CMeshModel> cmeshmodels = new List<CMeshModel>();
            for (int i = 0; i < choose.Count; ++i)
            {
                GLDrawObj3DHouseHQB m = choose[i] as GLDrawObj3DHouseHQB;
                if (m != null && m.belong != null)
                {
                    allmeshes.Add(m.belong);
                    cmeshmodels.Add(m.GetCMeshModel());
                    List<NewCustomMesh> borthers = m.belong.FindBortherMesh();
                    if (borthers != null)
                    {
                        for (int j = 0; j < borthers.Count; ++j)
                        {
                            if (borthers[j] != null && !allmeshes.Contains(borthers[j]))
                            {
                                allmeshes.Add(borthers[j]);
                            }
                        }
                    }
                }
            }
            // 把hdz的cmesh模型找出来

            List<CMeshModel> cmeshmodelstemp = new List<CMeshModel>();
            // Models found on the plane meshes go into a separate list unless they belong to the
            // selected HQB objects. The result therefore contains only the models that are not
            // selected.
            for (int i = 0; i < allmeshes.Count; ++i)
            {
                // 需要找到对应的hqb模型id，需要吧all meshes取出来后再次匹配
                NewCustomPlaneMesh pc = allmeshes[i] as NewCustomPlaneMesh;
                if (pc != null)
                {
                    Dictionary<CMeshModel, List<ModelGroupCtl>> models = pc.GetModelsDic();
                    if (models != null)
                    {
                        foreach (var item in models)
                        {
                            if (item.Key != null && !cmeshmodels.Contains(item.Key))
                            {
                                cmeshmodelstemp.Add(item.Key);
                            }
                        }
                    }
                }
            }
            // The excluded models never reach FindDrawObj3DHQB, so the new selection holds only
            // the other models on those meshes.
            List<GLDrawObj3D> bc = this.FindDrawObj3DHQB(cmeshmodelstemp);
            //release
            allmeshes.Clear();
            cmeshmodels.Clear();
            cmeshmodelstemp.Clear();
            allmeshes = null;
            cmeshmodels = null;
            cmeshmodelstemp = null;
            this.SetCurentChoose(bc, true);
        }
    }

    protected override void FunActionCmd_LieFill(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_HangFill(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_Union(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_Split(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_JunFenH(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_JunFenV(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_Delete(List<object> pars)
    {
        this.controlmng?.MngDeleteChoose(this.GetLastCurentChoose());
    }

    protected override void FunActionCmd_Rotate(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Rotate(this.GetLastCurentChoose());
    }

    protected override void FunActionCmd_Copy(List<object> pars)
    {
        // The callback receives the copied objects, makes them the new selection, and refreshes
        // the choose state with CheckChooseState(true).
        this.controlmng?.MngCopyChoose(this.GetLastCurentChoose(), (List<GLDrawObj3D> objs) => {
            this.SetCurentChoose(objs, true);
            this.CheckChooseState(true);
        });
    }

    protected override void FunActionCmd_Quality(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Quality();
    }

    protected override void FunActionCmd_Set(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Set();
    }

    protected override void FunActionCmd_Render(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Render();
    }

    protected override void FunActionCmd_DiTu(List<object> pars)
    {
        this.controlmng?.FunActionCmd_DiTu();
    }

    protected override void FunActionCmd_Editor(List<object> pars)
    {
        this.controlmng?.FunActionCmd_Editor(this.GetLastCurentChoose(), this);
    }

    protected override void FunActionCmd_JuZhong(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_DaDuan(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_CaoXiang(List<object> pars)
    {
        this.controlmng?.MngChangeForwardChoose(this.GetLastCurentChoose());
    }

    protected override void FunActionCmd_Group(List<object> pars)
    {
        // The callback assigns the returned list straight to curent_choose rather than going
        // through SetCurentChoose as FunActionCmd_Copy does.
        this.controlmng?.MngGroupChoose(this.GetLastCurentChoose(),(List<GLDrawObj3D> objs)=> {
            this.curent_choose = objs;
        });
    }

    protected override void FunActionCmd_UnGroup(List<object> pars)
    {
        this.controlmng?.MngUnGroupChoose(this.GetLastCurentChoose(), (List<GLDrawObj3D> objs) => {
            this.curent_choose = objs;
        });
    }

    protected override void FunActionCmd_SaveGroup(List<object> pars)
    {
        // Only the selected models are passed to MngSaveGroupChoose, together with the full
        // gl_models list.
        this.controlmng?.MngSaveGroupChoose(this.FindChoose<GLDrawObj3DHouseModel>(), this.gl_models);
    }

    protected override void FunActionCmd_TeXie(List<object> pars)
    {
        this.controlmng?.MngTeXieChoose(this.curent_choose);
    }

    protected override void FunActionCmd_AlignmeshtGap(List<object> pars)
    {
        this.controlmng?.FunActionCmd_AlignmeshtGap(this.curent_choose);
    }

    protected override void FunActionCmd_Record(List<object> pars)
    {
        // Switches controlmng to the e_record editor type; the current selection is not used.
        this.controlmng?.SetEditorEditorType(EditorEditorType.e_record);
    }

    protected override void FunActionCmd_ShowLable(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_ShowPoint(List<object> pars)
    {
        
    }

    protected override void FunActionCmd_Animation(List<object> pars)
    {
        // An empty or missing parameter list means nothing happens.
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        // The first parameter is unboxed straight to bool, so a non-bool value there throws
        // InvalidCastException. The call always passes true as its second argument.
        bool b = (bool)pars[0];
        this.controlmng?.FunActionTopAnimationHouse(b,true);
    }

    protected override void FunActionCmd_OpenDoor(List<object> pars)
    {
        // An empty or missing parameter list means nothing happens.
        if (pars == null || pars.Count == 0)
        {
            return;
        }
        // As in FunActionCmd_Animation, the first parameter must be a boxed bool, and true is
        // always passed as the second argument.
        bool b = (bool)pars[0];
        this.controlmng?.FunActionTopOpenDoorHouse(b,true);
    }
}
