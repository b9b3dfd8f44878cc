/*
 * Runs editing commands on the 3D scene's selection. Most Ctrl methods read curent_choose, test
 * its concrete DrawObjs type with is/as, hand the work to that object, its manager or a helper,
 * and raise OnChangeModel or a CallActionOn… notification only when a change was reported. UV
 * rotation goes through CtrlRotate. Fill and unfill UV share one grouping step, GetFillUVMeshDic.
 * Group save and custom extraction pass start and finish callbacks to a saver; each finish
 * callback undoes camera and visibility state that its start callback records. Icon clicks and
 * drops are routed by ClassifyType and ignored while b_in_render is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommFun;
using DG.Tweening;
using BelraDor;
using Mng;
using static Mng.Plane;
using Newtonsoft.Json;
using Scheme;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using static DrawObjs.ModelObj3D;

public partial class SceneController3D : SceneControllerBase
{
    /// <summary>
    /// Picks a branch by the object's concrete type. With b_r_uv false, only the ModelObj3D branch
    /// acts, rotating the model through Rotate; the ModelDWObj3D and ModelPCObj3D branches then do
    /// nothing, and the MeshObj3D branch rotates mesh UVs whatever the flag is. With b_r_uv true,
    /// the ModelObj3D, ModelDWObj3D and ModelPCObj3D branches rotate texture UVs. fier, when given,
    /// narrows the work to that modifier's group instead of the whole object.
    /// </summary>
    void CtrlRotate(DrawObjs.DrawObjPerspective obj, ModelAttrModifier fier=null,bool b_r_uv = false)
    {
        if (obj == null)
        {
            return;
        }

        // The type tests run in a fixed order and only the first match runs, so an object matching
        // several types takes the earliest branch.
        if (obj is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D s_obj = obj as DrawObjs.ModelObj3D;

            if (s_obj != null)
            {

                if (b_r_uv)
                {
                    
                    // Collects the attribute modifiers whose UVs are rotated in one ChangUVRotate
                    // call.
                    List<ModelAttrModifier> list1 = new List<ModelAttrModifier>();


                    // A given modifier brings its whole group from GetMAMGroup. Without one, every
                    // child modifier of every non-null entry in list is used.
                    if (fier != null)
                    {
                        list1.AddRange(
                            fier.modelGroupCtl.GetMAMGroup(fier));
                    }
                    else
                    {
                        for (int i = 0; i < s_obj.list.Count; i++)
                        {
                            if (s_obj.list[i] == null)
                            {
                                continue;
                            }

                            list1.AddRange(
                                s_obj.list[i].childMAMs);
                        }
                    }


                    // OnChangeModel runs only when ChangUVRotate reports that something changed.
                    // An empty list1 is still passed on.
                    if (FCLComm.ChangUVRotate(list1))
                    {
                        OnChangeModel();
                    }

                }
                else
                {

                    // Geometry rotation path. The notification again depends on the returned flag.
                    if (s_obj.Rotate())
                    {
                        OnChangeModel();
                    }
                }
            }
        }
        else if (obj is DrawObjs.ModelDWObj3D)
        {
            DrawObjs.ModelDWObj3D s_obj = obj as DrawObjs.ModelDWObj3D;

            if (s_obj != null)
            {
                if (b_r_uv)
                {
                    // With a manager on the object itself, one call handles it, and the
                    // notification is raised from inside the callback only when the callback
                    // reports true.
                    if (s_obj.mng != null)
                    {
                        s_obj.mng.ChangeDoorWindowUVRotate(fier, (bool b) => {

                            if (b)
                            {
                                CallActionOnZoomDWModelUV();
                            }
                        });
                    }
                    else
                    {

                        // b and count are shared by every sub callback. The action fires once,
                        // from the callback that brings count up to the number of subs with an
                        // mng, and only if at least one sub reported a change.
                        bool b = false;
                        int count = 0;
                        // Example: subs [A with mng, null, B without mng, C with mng] give total
                        // 2. If A answers false and then C answers true, C's callback sees count 2
                        // and b true, and the action fires once.
                        int total = s_obj.subs.FindAll(s => s != null && s.mng != null).Count;

                        for (int i = 0; i < s_obj.subs.Count; i++)
                        {
                            // Subs that are null or lack an mng run no callback and are not
                            // counted in total.
                            if(s_obj.subs[i] != null && s_obj.subs[i].mng != null)
                                s_obj.subs[i].mng.ChangeDoorWindowUVRotate(fier, (bool b_r) => { 
                                    count++;
                                    if (b_r)
                                    {
                                        b = true;
                                    }

                                    // Firing waits for every sub that was asked to answer.
                                    if(b && count == total)
                                         CallActionOnZoomDWModelUV();
                                });

                        }
                    }
                }
            }
        }
        else if (obj is DrawObjs.ModelPCObj3D)
        {
            // Unlike the model branch, this branch collects a result flag across calls and raises
            // CallActionOnRotateDWModelUV once at the end.
            DrawObjs.ModelPCObj3D s_obj = obj as DrawObjs.ModelPCObj3D;

            if (s_obj != null)
            {
                if (b_r_uv)
                {
                    bool b = false;


                    if (s_obj.mng != null)
                    {
               

                        // Needs both a modifier and its group controller. The target is the group
                        // returned by GetHaveIDModelGroupCtl, rotated with the object's own
                        // index_bian, index and mng. Without a modifier or a group controller, b
                        // stays false and nothing is raised.
                        if (fier != null&& fier.modelGroupCtl != null)
                        {
                            b = ChangeDoorWindowUVRotate(s_obj.index_bian, s_obj.index, s_obj.mng,
                                                      fier.modelGroupCtl.GetHaveIDModelGroupCtl(),
                                                      fier);
                        }
                    }
                    else
                    {

                        // No manager on the object: each sub that has a manager contributes its
                        // start_model, its end_model and every non-null inner list of man_model
                        // and repair_model. A null outer list is skipped.
                        for (int i = 0; i < s_obj.subs.Count; i++)
                        {
                            // A fresh list is built for each sub, so groups from one sub are never
                            // rotated with another sub's indexes.
                            List<ModelGroupCtl> l_mg = new List<ModelGroupCtl>();
                            if (s_obj.subs[i] != null && s_obj.subs[i].mng != null)
                            {
                                if (s_obj.subs[i].mng.start_model != null)
                                {
                                    l_mg.AddRange(s_obj.subs[i].mng.start_model);
                                }

                                if (s_obj.subs[i].mng.end_model != null)
                                {
                                    l_mg.AddRange(s_obj.subs[i].mng.end_model);
                                }

                                if (s_obj.subs[i].mng.man_model != null)
                                {
                                    for (int j = 0; j < s_obj.subs[i].mng.man_model.Count; j++)
                                    {

                                        if (s_obj.subs[i].mng.man_model[j] != null)
                                        {

                                            l_mg.AddRange(s_obj.subs[i].mng.man_model[j]);
                                        }
                                    }
                                }

                                if (s_obj.subs[i].mng.repair_model != null)
                                {
                                    for (int j = 0; j < s_obj.subs[i].mng.repair_model.Count; j++)
                                    {

                                        if (s_obj.subs[i].mng.repair_model[j] != null)
                                        {

                                            l_mg.AddRange(s_obj.subs[i].mng.repair_model[j]);
                                        }
                                    }
                                }

                                for (int j = 0; j < l_mg.Count; j++)
                                {
                                    if (l_mg[j] == null)
                                    {
                                        continue;
                                    }

                                    // Each gathered group is rotated with its own sub's
                                    // index_bian, index and mng. b becomes true if any single call
                                    // reports a change.
                                    if (ChangeDoorWindowUVRotate(s_obj.subs[i].index_bian, s_obj.subs[i].index, s_obj.subs[i].mng,
                                                              l_mg[j],
                                                              fier))
                                    {
                                        b = true;
                                    }
                                }

                                l_mg.Clear();
                            }
                        }
                    }


                  // One notification covers the whole call, however many groups changed.
                  if (b)
                        CallActionOnRotateDWModelUV();
                }
            }
        }
        else if (obj is DrawObjs.MeshObj3D)
        {
            // This branch runs whatever b_r_uv is.
            bool b = false;
            // The is test above means this cast cannot yield null.
            DrawObjs.MeshObj3D s_obj = obj as DrawObjs.MeshObj3D;

            for (int i = 0; i < s_obj.meshs.Count; i++)
            {
                if (s_obj.meshs[i] != null)
                {
                    // For each non-null mesh, AddValueRotate, NotiUpdateTrue and Init run in that
                    // order. b is set without checking any result, so CallActionOnRotateMeshUV
                    // fires whenever at least one mesh is non-null.
                    s_obj.meshs[i].AddValueRotate();

                    s_obj.meshs[i].NotiUpdateTrue();
                    s_obj.meshs[i].Init();

                    b = true;
                }

               
            }

            if(b)
                CallActionOnRotateMeshUV();
        }

    }




    /// <summary>
    /// Runs OnFuWei only while b_active is true. No selection is needed.
    /// </summary>
    public override void CtrlFuWei()
    {
        if (!b_active)
        {
            return;
        }

        OnFuWei();
    }

    /// <summary>
    /// Only a ModelObj3D selection is handled; other types are ignored. OnChangeModel runs only
    /// when the object's CtrlMirror returns true.
    /// </summary>
    public override void CtrlMirror()
    {
        if (curent_choose == null)
        {
            return;
        }

        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D s_obj = curent_choose as DrawObjs.ModelObj3D;

            if (s_obj != null && s_obj.CtrlMirror())
            {
                OnChangeModel();
            }
        }
    }


    /// <summary>
    /// Copies the selected ModelObj3D and places the copy beside it, shifted along the original's
    /// right axis by its zoomWidth and turned to the original's facing.
    /// </summary>
    public override void CtrlCopy()
    {
        if (curent_choose == null)
        {
            return;
        }

        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D s_obj = curent_choose as DrawObjs.ModelObj3D;

            if (s_obj != null)
            {
                // The millimetre bounds center plus right times zoomWidth, divided by 1000, gives
                // the target in metres. Example: center (1000, 500, 0), right (1, 0, 0) and
                // zoomWidth 600 give p_pos (1.6, 0.5, 0).
                Vector3 p_pos = (s_obj.GetBoundsCenterMM() + s_obj.right * (float)s_obj.zoomWidth) / 1000;

                // Facing is stored as the Euler angles of a look rotation along forward with world
                // up, and is rebuilt with Quaternion.Euler inside the callback.
                Vector3 p_rot = Quaternion.LookRotation(s_obj.forward, Vector3.up).eulerAngles;

                // The copy is built from this FCL data, not from the scene objects themselves.
                ModelClass.FCL on_editor_dzg = s_obj.GetFCLOnEditorDZG();


                // The current timestamp is passed as groupID for the new content, and addRoom is
                // false.
                long n_time = CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
                JsonConvertModel.Instance.AddFCL
                                (on_editor_dzg, _offset: p_pos, callBack: new System.Action<Dictionary<SchemeDirection,
                                 ModelGroupCtl>, ModelGroupCtl, List<ModelGroupCtl>>((oldRoot, root,lists) =>
                {
                    // An empty result list means nothing was built, so the scene and the selection
                    // stay as they were.
                    if (lists.Count != 0)
                    {
                        FCLComm.SetComponentName(lists);

                        DrawObjs.ModelObj3D nobj = new DrawObjs.ModelObj3D(lists);

                        // Adsorption receives the copy's current center and the displacement from
                        // that center to p_pos, both in metres, together with the captured
                        // rotation.
                        Vector3 pos = nobj.GetBoundsCenterMM() / 1000;
                        nobj.Adsorption(pos, p_pos - pos, Quaternion.Euler(p_rot.x, p_rot.y, p_rot.z));

                        OnChangeModel();

                        // The copy becomes the selection after OnChangeModel, and CheckChooseState
                        // runs after that.
                        SetCurentChoose(nobj, true);

                        CheckChooseState();
                    }
                }), addRoom: false, groupID: n_time);
            }
        }
    }

    public override void CtrlClearCustom()
    {

        // Asks for confirmation first, showing the text for language ID "139". curent_choose is
        // read inside the answer callback, so the selection at answer time is cleared, not the one
        // at click time.
        UIMgr.Instance.Open("AffirmFrameView", false, (GameObject obj) =>
         {
             obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("139"), (bool b) =>
             {
                 if (b)
                 {
                     if (curent_choose == null)
                     {
                         return;
                     }

                     // Only a MeshObj3D selection is handled. On success the selection is emptied
                     // before CallActionOnClearPlaneCustom runs.
                     if (curent_choose is DrawObjs.MeshObj3D)
                     {
                         DrawObjs.MeshObj3D s_obj = curent_choose as DrawObjs.MeshObj3D;

                         if (s_obj != null && s_obj.CtrlClearCustom(info))
                         {
                             SetCurentChoose(null);

                             CallActionOnClearPlaneCustom();
                         }
                     }
                 }
             });

         });
    }




    /// <summary>
    /// Widens the selection. A MeshObj3D selects the draw objects of every brother mesh of its
    /// meshes. A ModelObj3D that passes CheckSinge selects every model sharing its first group's
    /// componentId. Other types and failed checks change nothing.
    /// </summary>
    public override void CtrlChooseAll()
    {
        if (curent_choose == null)
        {
            return;
        }

        if (curent_choose is DrawObjs.MeshObj3D)
        {
            DrawObjs.MeshObj3D s_obj = curent_choose as DrawObjs.MeshObj3D;
            if (s_obj != null)
            {
                // FindBortherMesh results from all meshes are merged without duplicates, so a mesh
                // shared by two lists is selected once.
                List<CustomMesh> l_meshs = new List<CustomMesh>();

                for (int i = 0; i < s_obj.meshs.Count; i++)
                {
                    CustomMesh current = s_obj.meshs[i];
                    if (current == null)
                    {
                        continue;
                    }

                    var l_bt = current.FindBortherMesh();

                    for (int j = 0; j < l_bt.Count; j++)
                    {
                        if (!l_meshs.Contains(l_bt[j]))
                            l_meshs.Add(l_bt[j]);
                    }
                }

                // The first object found is selected with true and the rest with false. b flips
                // only when a draw object is found, so null meshes or meshes without one do not
                // use up the true call.
                var b = true;
                for (int i = 0; i < l_meshs.Count; i++)
                {
                    if (l_meshs[i] == null)
                    {
                        continue;
                    }

                    // Meshes that have no draw object in doctrl are skipped.
                    var d = doctrl.FindDrawObj3D(l_meshs[i]);

                    if (d != null)
                    {
                        SetCurentChoose(d, b);

                        b = false;
                    }
                }
            }
        }
        else if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D s_obj = curent_choose as DrawObjs.ModelObj3D;
            if (s_obj != null)
            {
                if (s_obj.CheckSinge())
                {
                    if (s_obj.list != null && s_obj.list.Count > 0)
                    {
                        if (s_obj.list[0] != null)
                        {

                            // The lookup uses only the first group's componentId. A null or empty
                            // list, or a null first entry, ends the call with nothing selected.
                            long i = s_obj.list[0].componentId;

                            var drawobjs = doctrl.FindSingeModelByComponentID(i);

                            // Same first-true, then-false pattern as the mesh branch.
                            var b = true;

                            for (int j = 0; j < drawobjs.Count; j++)
                            {
                                if (drawobjs[j] != null)
                                {
                                    SetCurentChoose(drawobjs[j], b);

                                    b = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Passing null clears the selection.
    /// </summary>
    public override void CtrlCancel()
    {
        SetCurentChoose(null);
    }


    /// <summary>
    /// Groups the plane meshes of a MeshObj3D by owning PlaneMeshKit (belong_) and then by product
    /// texture ID, with no duplicate meshes. Example: m1 and m2 on kit K with texture 5, and m3 on
    /// K with texture 7, give {K: {5: [m1, m2], 7: [m3]}}. A null or non-MeshObj3D object returns
    /// null; an object with no qualifying mesh returns an empty dictionary.
    /// </summary>
    Dictionary<PlaneMeshKit,
    Dictionary<long,
    List<CustomPlaneMesh>>> GetFillUVMeshDic(DrawObjs.DrawObjPerspective obj)
    {
        if (obj == null)
        {
            return null;
        }

        DrawObjs.MeshObj3D s_obj = obj as DrawObjs.MeshObj3D;
        if (s_obj == null)
        {
            return null;
        }

        var plankitMatIDsmeshdic = new Dictionary<PlaneMeshKit, Dictionary<long, List<CustomPlaneMesh>>>();

        for (int i = 0; i < s_obj.meshs.Count; i++)
        {
            if (s_obj.meshs[i] == null)
                continue;

            // Only CustomPlaneMesh entries take part; other mesh kinds are skipped.
            if (!(s_obj.meshs[i] is CustomPlaneMesh))
                continue;

            var mesh = s_obj.meshs[i] as CustomPlaneMesh;

            if (mesh == null)
                continue;

            if (mesh.belong_ == null)
                continue;

            // 拼花不能设置uv
            if (mesh.CheckIsJigsaw())
            {
                continue;
            }

            var plankit = mesh.belong_;

            if (plankit == null)
                continue;

            // A mesh without a product texture ID has no key to be grouped under and is skipped.
            var matId = mesh.GetProductTextureID();


            if (!matId.HasValue)
                continue;

            long produ_textrue = matId.Value;

            if (plankitMatIDsmeshdic.ContainsKey(plankit))
            {
                if (plankitMatIDsmeshdic[plankit].ContainsKey(produ_textrue))
                {
                    if (!plankitMatIDsmeshdic[plankit][produ_textrue].Contains(mesh))
                    {
                        plankitMatIDsmeshdic[plankit][produ_textrue].Add(mesh);
                    }
                }
                else
                {
                    plankitMatIDsmeshdic[plankit].Add(produ_textrue, new List<CustomPlaneMesh>() { mesh });
                }
            }
            else
            {
                var dic = new Dictionary<long, List<CustomPlaneMesh>>();
                dic.Add(produ_textrue, new List<CustomPlaneMesh>() { mesh });
                plankitMatIDsmeshdic.Add(plankit, dic);
            }
        }

        return plankitMatIDsmeshdic;
    }
    public override void CtrlFillUV()
    {
        CtrlFillUV(curent_choose);
    }

    void CtrlFillUV(DrawObjs.DrawObjPerspective obj)
    {
        // CtrlFillUV passes each kit its texture-to-meshes map through FillUVInfo and then raises
        // CallActionOnZoomCustomMeshUV once.
        var plankitMatIDsmeshdic = GetFillUVMeshDic(obj);
        if (plankitMatIDsmeshdic == null)
        {
            return;
        }

        // An empty grouping returns here, so no notification is raised when no mesh qualified.
        if (plankitMatIDsmeshdic.Count == 0)
            return;

        foreach (var plankitMatIDsmesh in plankitMatIDsmeshdic)
        {
            var _plankit = plankitMatIDsmesh.Key;

            if (_plankit == null)
                continue;

            // Each kit receives only its own texture map, never the meshes of another kit.
            _plankit.FillUVInfo(plankitMatIDsmesh.Value);
        }

        CallActionOnZoomCustomMeshUV();
    }

    public override void CtrlUnFillUV()
    {
        CtrlUnFillUV(curent_choose);
    }

    void CtrlUnFillUV(DrawObjs.DrawObjPerspective obj)
    {

        // Mirrors CtrlFillUV but applies DefaultUVInfo instead of FillUVInfo, with the same early
        // returns and the same single notification.
        var plankitMatIDsmeshdic = GetFillUVMeshDic(obj);
        if (plankitMatIDsmeshdic == null)
        {
            return;
        }

        if (plankitMatIDsmeshdic.Count == 0)
            return;

        foreach (var plankitMatIDsmesh in plankitMatIDsmeshdic)
        {
            var _plankit = plankitMatIDsmesh.Key;

            if (_plankit == null)
                continue;

            _plankit.DefaultUVInfo(plankitMatIDsmesh.Value);
        }

        CallActionOnZoomCustomMeshUV();
    }



    public override void CtrlGroup()
    {
        if (curent_choose == null)
        {
            return;
        }

        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D s_obj = curent_choose as DrawObjs.ModelObj3D;

            if (s_obj != null)
            {
                // s_obj.list is read after CtrlGroup has run, so the draw objects removed are
                // those of the groups the selection holds after grouping.
                s_obj.CtrlGroup();

                doctrl.RemoveModelDrawObjs(s_obj);
                doctrl.RemoveModelDrawObjs(s_obj.list);

                OnChangeModel();
            }
        }
    }

    public override void CtrlUnGroup()
    {
        if (curent_choose == null)
        {
            return;
        }
        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D s_obj = curent_choose as DrawObjs.ModelObj3D;

            if (s_obj != null)
            {
                // Ungroups via CtrlUpGroup, then removes the same two sets of draw objects as
                // CtrlGroup before OnChangeModel.
                s_obj.CtrlUpGroup();

                doctrl.RemoveModelDrawObjs(s_obj);
                doctrl.RemoveModelDrawObjs(s_obj.list);

                OnChangeModel();
            }
        }
    }

    public override void CtrlSaveGroup(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (curent_choose == null)
        {
            return;
        }

        if (curent_choose is DrawObjs.ModelObj3D)
        {
            DrawObjs.ModelObj3D s_obj = curent_choose as DrawObjs.ModelObj3D;
            if (s_obj == null)
            {
                return;
            }

            // The save runs only for a ModelObj3D that CheckCanSaveGroup accepts.
            if(!s_obj.CheckCanSaveGroup())
            {
                return;
            }

            // Shared by both callbacks: startcallback records each model group's prior activeSelf
            // here, and callback restores those states and then empties the dictionary.
            var activeInHierarchyInfo = new  Dictionary<ModelGroupCtl,bool>();

            Action startcallback = () =>
            {
                // b_screenshots_ing stays true from the start callback until the finish callback.
                b_screenshots_ing = true;

                UICaptureScreenBefore?.Invoke();



                // Hides doctrl.mng and every model group outside the selection, so the capture
                // shows only the selected groups.
                if (doctrl != null)
                {
                    if (doctrl.mng != null)
                    {
                        doctrl.mng.gameObject.SetActive(false);
                    }

                    
                    for (int i = 0; i < doctrl.modelobjs3d.Count; i++)
                    {
                        if (doctrl.modelobjs3d[i] == null)
                        {
                            continue;
                        }

                        if (doctrl.modelobjs3d[i].list == null)
                        {
                            continue;
                        }

                        for (int j = 0; j < doctrl.modelobjs3d[i].list.Count; j++)
                        {
                            if (doctrl.modelobjs3d[i].list[j] == null)
                            {
                                continue;
                            }


                            // A group listed under several draw objects is recorded only once.
                            // This keeps its first, original state from being overwritten by the
                            // false set on an earlier pass.
                            if (activeInHierarchyInfo.ContainsKey(doctrl.modelobjs3d[i].list[j]))
                            {
                                continue;
                            }

                            activeInHierarchyInfo.Add(doctrl.modelobjs3d[i].list[j], doctrl.modelobjs3d[i].list[j].gameObject.activeSelf);


                            // Selected groups are forced active even if they were hidden before;
                            // callback later puts back their recorded state.
                            if (s_obj.list.Contains(doctrl.modelobjs3d[i].list[j]))
                            {
                                doctrl.modelobjs3d[i].list[j].gameObject.SetActive(true);
                            }
                            else
                            {
                                doctrl.modelobjs3d[i].list[j].gameObject.SetActive(false);
                            }
                        }
                    }
                }


                // Runs after the visibility changes and stores the camera pose before moving the
                // camera.
                this.TakeCameraOnSaveBeforeGroupModel(s_obj);
            };

            Action callback = () =>
            {

                b_screenshots_ing = false;

                UICaptureScreenAfter?.Invoke();

                // doctrl.mng is set active directly rather than restored from a recorded state.
                doctrl?.mng?.gameObject.SetActive(true);

                foreach (var activeInHierarchy in activeInHierarchyInfo)
                {
                    if (activeInHierarchy.Key == null)
                    {
                        continue;
                    }

                    activeInHierarchy.Key.gameObject.SetActive(activeInHierarchy.Value);
                }


                // Emptying the dictionary after the restore keeps a second run of callback from
                // applying the same states again.
                activeInHierarchyInfo.Clear();

                this.TakeCameraOnSaveAfterGroupModel();
            };

            // The selection's width, height and thickness go to SaveScheme as its last three
            // arguments. The per-component callback does nothing.
            int w = s_obj.zoomWidth;
            int h = s_obj.zoomHigh;
            int d = s_obj.zoomThick;


            UITool.SaveGroupModel.SaveScheme(this.camera23D, null,
                                             s_obj.list,
                                             startcallback,
                                             callback,
                                             (com) =>
                                             {
                                                 return;
                                             }, null,
                                             w, h, d);
        }
    }


    /// <summary>
    /// Stores the camera pose before any check, so TakeCameraOnSaveAfterGroupModel can restore it;
    /// a null m leaves the camera where it is. Otherwise the camera is pitched to 60 degrees with
    /// yaw 0 and backed away from a look point by twice the largest of the three dimensions.
    /// </summary>
    public void TakeCameraOnSaveBeforeGroupModel(DrawObjs.ModelObj3D m)
    {
        old_pos = this.camera23D.transform.position;
        old_eulerAngles = this.camera23D.transform.eulerAngles;
        if (m == null)
        {
            return;
        }

        // Only the x and z of box_center are used; the look point's y is half of zoomHigh,
        // converted from millimetres.
        Vector3 PosCenter = m.box_center;

        float fmax = Mathf.Max(new float[]{m.zoomWidth,
                                              m.zoomHigh,
                                              m.zoomThick });



        Vector3 bllookpos = new Vector3(PosCenter.x,
                                        m.zoomHigh * 0.5f / 1000,
                                        PosCenter.z);

        // Example: zoomWidth 2000, zoomHigh 2400 and zoomThick 600 give fmax 2400, a look point y
        // of 1.2, and fz = 2400 / 1000 * 2 = 4.8.
        float fz = fmax / 1000 * 2;

        // fright and dowm are zero, so only the forward offset moves the camera.
        float fright = 0;
        float dowm = 0;
        float addy = 60;

        float addx = 0;

        // Angles are set before the position because the position uses the new forward, right and
        // up vectors. A 60 degree x rotation tips forward to (0, -0.866, 0.5). With fz 4.8, the
        // camera lands at the look point plus (0, 4.157, -2.4), above the selection and on its -z
        // side.
        camera23D.transform.eulerAngles = new Vector3(addy, addx, 0);

        camera23D.transform.position = bllookpos - camera23D.transform.forward * fz -
                                                camera23D.transform.right * fright -
                                                camera23D.transform.up * dowm;
    }


    /// <summary>
    /// Puts back whatever old_pos and old_eulerAngles hold, which is the pose stored by the last
    /// TakeCameraOnSaveBeforeGroupModel call.
    /// </summary>
    public void TakeCameraOnSaveAfterGroupModel()
    {
        camera23D.transform.position = old_pos;
        camera23D.transform.eulerAngles = old_eulerAngles;
    }

    /// <summary>
    /// Saves the custom combination of the plane under the selected MeshObj3D, with a screenshot,
    /// as a wall type. The save runs only when all of these hold: subs is null or has exactly one
    /// entry, a first mesh is found, the root PlaneMeshKit has data with at least one custom, and
    /// zoom_jgg_list2 passes CheckIsRect with 4.
    /// </summary>
    public override void CtrlExtractCustom(Action UICaptureScreenBefore, Action UICaptureScreenAfter)
    {
        if (curent_choose == null)
        {
            return;
        }

        var s_obj = curent_choose as DrawObjs.MeshObj3D;

        if (s_obj == null)
        {
            return;
        }

        // The call goes ahead only when subs is null or holds exactly one entry; an empty list
        // returns here.
        if (!(s_obj.subs == null || s_obj.subs.Count == 1))
        {
            return;
        }

        Data.House.Client.CPlane p = null;

        CustomMesh mesh = null;

        // The mesh is the first entry of meshs, or failing that the first mesh of the first sub.
        if (s_obj.meshs != null && s_obj.meshs.Count > 0)
        {
            mesh = s_obj.meshs[0];
        }
        else if (s_obj.subs != null && s_obj.subs.Count > 0
                                    && s_obj.subs[0] != null
                                    && s_obj.subs[0].meshs != null && s_obj.subs[0].meshs.Count > 0)
        {
            mesh = s_obj.subs[0].meshs[0];
        }

        if (mesh == null)
        {
            return;
        }

        // The root kit of that mesh supplies both the plane data and the outline that is checked
        // and saved.
        var rootplanekit = mesh.GetRootPlaneMeshKit();
        if (rootplanekit != null)
        {
            if (rootplanekit.data != null)
            {
                if (rootplanekit.data.customs.Count > 0)
                {
                    p = rootplanekit.data;

                    if (p == null)
                    {
                        return;
                    }

                    if (Mng.Plane.Check.CheckIsRect(rootplanekit.zoom_jgg_list2, 4))
                    {
                        // The start and finish callbacks pair up UI hooks with
                        // TakeUIOnCaptureScreenBefore and TakeUIOnCaptureScreenAfter around the
                        // capture.
                        Action startcallback = () =>
                     {
                         //截图播放之前
                         UICaptureScreenBefore?.Invoke();

                         this.TakeUIOnCaptureScreenBefore(rootplanekit);
                     };

                        Action callback = () =>
                        {
                            UICaptureScreenAfter?.Invoke();

                            this.TakeUIOnCaptureScreenAfter();
                        };


                        // Width and height are the rounded extents of the zoom_jgg bounds, and
                        // depth is 0. Example: minx 120.4 and maxx 2520.6 give w_i =
                        // RoundToInt(2400.2) = 2400.
                        int w_i = Mathf.RoundToInt(rootplanekit.zoom_jgg_maxx - rootplanekit.zoom_jgg_minx);
                        int h_i = Mathf.RoundToInt(rootplanekit.zoom_jgg_maxy - rootplanekit.zoom_jgg_miny);

                        int d_i = 0;

                        // OnChangeIDCallBack is passed as the ID-change callback.
                        UITool.SaveCustomCombinationPlaneData.SaveScheme(this.camera23D, null,
                        rootplanekit.zoom_jgg_list2, CustomCombination.CustomCombinationBelongType.wall,
                        p, startcallback, callback, null,
                        this.OnChangeIDCallBack, w_i, h_i, d_i);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Takes newid first and oldid second, and passes them to ReplaceID in the reverse order, old
    /// then new. A null doctrl, mng, info or data ends the call without any change.
    /// </summary>
    void OnChangeIDCallBack(long newid, long oldid)
    {
        if (this.doctrl == null)
        {
            return;
        }

        if (this.doctrl.mng == null)
        {
            return;
        }



        if (doctrl.mng.info == null)
        {
            return;
        }

        var s_obj = doctrl.mng.info.data;
        if (s_obj == null)
        {
            return;
        }

        s_obj.ReplaceID(oldid, newid);
    }

    /// <summary>
    /// Applies the texture and component to each selected item of the active model viewer. An item
    /// is skipped when its ID-carrying group, or that group's parent, has componentType 移门框.
    /// Returns true if at least one item was changed.
    /// </summary>
    bool ChangTexture(ZalrerenTexture2D obj,BasicComponent tb)
    {
        bool b = false;
        foreach (var item in ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.SelectList)
        {
            if (item == null)
                continue;

            // The 移门框 check looks at the group returned by GetHaveIDModelGroupCtl, not the item's
            // own group.
            var m = item.modelGroupCtl.GetHaveIDModelGroupCtl();
            if (m.componentType == ModelClass.ComponentType.移门框)
                continue;

            if (m.parentModelGroupCtl != null && m.parentModelGroupCtl.componentType == ModelClass.ComponentType.移门框)
                continue;

            item.ChangeTextures(obj, tb);

            b = true;
        }

        return b;
    }

    /// <summary>
    /// Routes a clicked component to the replace routine for its ClassifyType, always acting on
    /// curent_choose. size is used only by the 整柜 case. A type with no case does nothing.
    /// </summary>
    public void OnClickIconCom(BasicComponent compontentConfig, ModelClass.ClassifyType classifyType, Vector3? size)
    {
        if (b_in_render)
        {
            return;
        }

        switch (classifyType)
        {
            case ModelClass.ClassifyType.纹理:
                // The 纹理 and 材质 cases pass the component first and the selection second; the other
                // cases pass the selection first.
                ReplaceTextrueClick(compontentConfig, curent_choose);
                break;

            case ModelClass.ClassifyType.模型:
                this.ReplaceModel(curent_choose, compontentConfig);
                break;

            case ModelClass.ClassifyType.整柜:
                this.ReplaceZDG(curent_choose, compontentConfig, size);
                break;

            case ModelClass.ClassifyType.材质:
                this.ReplaceMaterailClick(compontentConfig, curent_choose);
                break;

            case ModelClass.ClassifyType.规则:
                this.SetCustomCombinationData(compontentConfig, curent_choose);
                break;
            case ModelClass.ClassifyType.造型:
                this.ReplaceCustom(curent_choose, compontentConfig);
                break;

            case ModelClass.ClassifyType.模型组:
                this.ReplaceGroupModel(curent_choose, compontentConfig);
                break;

            case ModelClass.ClassifyType.线条_阴角线:
                this.ReplaceYJX(curent_choose, compontentConfig);
                break;

            case ModelClass.ClassifyType.线条_踢脚线:
                this.ReplaceTJX(curent_choose, compontentConfig);
                break;


            case ModelClass.ClassifyType.线条_平线:
                this.ReplacePX(curent_choose, compontentConfig);
                break;
        }
    }

    /// <summary>
    /// Drop counterpart of OnClickIconCom. It acts at position v instead of on the selection, and
    /// 模型 and 模型组 create new content rather than replacing.
    /// </summary>
    public void OnDragIconOkCom3D(BasicComponent compontentConfig, ModelClass.ClassifyType classifyType, Vector2 v,
                                  Vector3? size)
    {
        if (b_in_render)
        {
            return;
        }

        switch (classifyType)
        {
            case ModelClass.ClassifyType.纹理:
                this.ReplaceTextrueDrag(compontentConfig, v);
                break;

            case ModelClass.ClassifyType.模型:
                // When CreateModel returns false, the alert with ID 128 is shown; success needs no
                // further step.
                if (CreateModel(compontentConfig, v))
                {
                }
                else
                {
                    SceneInterfaceFunHelper.UI.AlertText(128, 2);
                }
                break;

            case ModelClass.ClassifyType.整柜:

                // 整柜 is the only drop case that uses size.
                this.CreateZDG(compontentConfig, v, size);
                break;

            case ModelClass.ClassifyType.材质:
                this.ReplaceMaterailDrag(compontentConfig, v);
                break;

            case ModelClass.ClassifyType.规则:
                this.SetCustomCombinationData(compontentConfig, v);
                break;

            case ModelClass.ClassifyType.造型:
                this.ReplaceCustom(compontentConfig, v);
                break;

            case ModelClass.ClassifyType.模型组:
                this.CreateGroupModel(compontentConfig, v);
                break;

            case ModelClass.ClassifyType.线条_阴角线:
                this.ReplaceYJXDrag(compontentConfig, v);
                break;

            case ModelClass.ClassifyType.线条_踢脚线:
                this.ReplaceTJXDrag(compontentConfig, v);
                break;


            case ModelClass.ClassifyType.线条_平线:
                this.ReplacePXDrag(compontentConfig, v);
                break;
        }
    }


    /// <summary>
    /// Rotates the current selection's UVs, with no modifier and b_r_uv true.
    /// </summary>
    public override void CtrlOnClickRotateUV()
    {
        if (curent_choose == null)
        {
            return;
        }

        this.CtrlOnClickRotateUV(curent_choose,null,true);
    }

    /// <summary>
    /// Forwards its arguments unchanged to CtrlRotate.
    /// </summary>
    void CtrlOnClickRotateUV(DrawObjs.DrawObjPerspective obj,ModelAttrModifier fier = null,bool b_r_uv = false)
    {
        this.CtrlRotate(obj,fier,b_r_uv);
    }

    /// <summary>
    /// Forwards the selection to the three-argument CtrlOnClickZoomUV overload with no modifier and
    /// true, and does nothing when there is no selection.
    /// </summary>
    public override void CtrlOnClickZoomUV()
    {
        if (curent_choose == null)
        {
            return;
        }

        this.CtrlOnClickZoomUV(curent_choose, null, true);
    }
}
