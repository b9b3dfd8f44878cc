/*
 * Opens the per-surface sub-editors, switches single-room editing on and off, and carries out
 * several top-bar commands for the house editor. Each Editor* method gathers the surface's data,
 * its outline and the paths of objects that cut into it, then builds the matching editor control
 * inside a CutScene and calls CutSceneIn. It sets ActionEditorOK so that confirming cuts the scene
 * out and ends in OnChangeData. Single-room mode stores a HouseAloneData in data.alone, and
 * clearing it returns to the whole house; both directions then call OnChangeData(true). EditorDZG
 * hides this editor and hands the scene to GameManager, and EditorDZGOK restores the editor and
 * loads what comes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using DG.Tweening;
using Data.SpellPlate;
using Data.House.Client;

public partial class HouseEditorControlMng : EditorControlMng
{
    /// <summary>
    /// Works on the first modifier returned by GetCanPlateEditor and does nothing if there is none.
    /// It builds the plate's rectangle in 3D and 2D, clips the prism paths found on the plate's
    /// plane to that rectangle to get the holes, and opens SpellPlateEditorControlMng on them.
    /// </summary>
    void EditorSpellPlate(HouseEditorControlMng originator, ModelGroupCtl model) {
        if (model == null
            || originator == null
            || mng == null)
            return;

        ModelAttrModifier targetMAM = model.GetCanPlateEditor()?.FirstOrDefault();
        if (targetMAM == null)
            return;

        CSpellPlate cSpellPlate = targetMAM.GetCSpellPlate();
        // A modifier without a plate gets a new one sized from its rounded zoom values, for
        // example zoomWidth 1200.4 becomes 1200. An existing plate is instead refitted to the
        // modifier's current width and height.
        if (cSpellPlate == null)
        {
            cSpellPlate = CSpellPlate.Create(targetMAM.TextrueID,
            targetMAM.MaterName,
            Mathf.RoundToInt((float)targetMAM.zoomWidth),
            Mathf.RoundToInt((float)targetMAM.zoomHigh),
            Mathf.RoundToInt((float)targetMAM.zoomThick));
        }
        else
        {
            cSpellPlate.DoTransform(0f, (float)targetMAM.zoomWidth, 0f, (float)targetMAM.zoomHigh);
        }

        Dictionary<object, List<List<Vector2>>> d_hole = new Dictionary<object, List<List<Vector2>>>();
        Vector3 vForward = targetMAM.transform.forward;
        Vector3 vRight = targetMAM.transform.right;
        Vector3 vUp = targetMAM.transform.up;
        Vector3 normal = vForward;
        // The position is scaled by 1000 so it can be combined with the zoomWidth and zoomHigh
        // offsets added below. EditorDZGOK divides by 1000 to convert the other way.
        Vector3 vCenter = targetMAM.transform.position * 1000f;

        // Plate corners in 3D, in the order bottom-left, bottom-right, top-right, top-left, in the
        // plane spanned by right and up. For a width of 1000 and a height of 500, they lie at ±500
        // along right and ±250 along up from the center.
        List<Vector3> outs3 = new List<Vector3>
        {
            vCenter + vRight * (float)(-targetMAM.zoomWidth / 2) + vUp * (float)(-targetMAM.zoomHigh / 2),
            vCenter + vRight * (float)(targetMAM.zoomWidth / 2) + vUp * (float)(-targetMAM.zoomHigh / 2),
            vCenter + vRight * (float)(targetMAM.zoomWidth / 2) + vUp * (float)targetMAM.zoomHigh / 2f,
            vCenter + vRight * (float)(-targetMAM.zoomWidth / 2) + vUp * (float)targetMAM.zoomHigh / 2f
        };
        // The same four corners in the plate's own 2D frame, with the origin at the bottom-left:
        // (0,0), (1000,0), (1000,500), (0,500). Because the corners pair with outs3 by index,
        // V32Helper can map 3D paths into this frame.
        List<Vector2> outs2 = new List<Vector2>
        {
            new Vector2(0, 0),
            new Vector2((float)targetMAM.zoomWidth, 0),
            new Vector2((float)targetMAM.zoomWidth, (float)targetMAM.zoomHigh),
            new Vector2(0, (float)targetMAM.zoomHigh)
        };

        Dictionary<object, List<List<Vector3>>> reDic = new Dictionary<object, List<List<Vector3>>>();
        // The plate plane, given by the forward normal and the scaled center, is passed on, and
        // reDic comes back filled with 3D paths for each key object.
        GetIntersectionStraightPrismPolygon(normal, vCenter, ref reDic);

        // The single rectangle is wrapped as the clip subject, so every key is clipped against the
        // same plate outline.
        List<List<Vector2>> outsForPaths = new List<List<Vector2>> { outs2 };
        foreach (KeyValuePair<object, List<List<Vector3>>> item in reDic)
        {
            List<List<Vector3>> paths = item.Value;
            List<List<Vector2>> paths2 = V32Helper.Vector3ToVector2Other(outs3, outs2, paths);
            // Even-odd clipping keeps only the part of each key's paths that falls inside the
            // plate. A null or empty result means that object does not reach the plate, and it is
            // left out of the holes.
            List<List<Vector2>> dResult = PlaneHelper.Cli.IntersectionEvenOdd(outsForPaths, paths2);
            if (dResult != null && dResult.Count > 0)
            {
                // Merging under an existing key keeps Dictionary.Add from throwing on a repeated
                // key.
                if (d_hole.ContainsKey(item.Key))
                    d_hole[item.Key].AddRange(dResult);
                else
                    d_hole.Add(item.Key, dResult);
            }
        }

        // The CutScene receives the model as its subject and this manager as the control to return
        // to. The clipped holes go to the plate editor, together with the directional lights and
        // the label parent.
        CutScene cs = new CutScene(camera23D, mng, model, this, SpellPlateEditorControlMng.CreateControl(this.gameObject, effectdata.light_directional_2d, effectdata.light_directional_3dmy, this.label_parent, this, cSpellPlate, null, d_hole, EditorWhereInType.e_choose_editr));
        cs.CutSceneIn();

        ((SpellPlateEditorControlMng)cs.target_control).ActionEditorOK = (CSpellPlate lastdata) =>
        {
            // The plate is written back only after the cut-out finishes. It is stored on the same
            // modifier, then originator refreshes its data, and OnChangeData records the change
            // last.
            cs.CutSceneOut(() =>
            {
                targetMAM.SetCSpellPlate(lastdata, true);
                originator.EditorOKSpellPlateUpdateData();
                OnChangeData();
            });
        };
    }
    /// <summary>
    /// Copies every non-null hole entry from the kit's GetDWHole2Dic into dic. Nothing is copied
    /// when the kit's template outline is missing or empty in either 3D or 2D. A key already
    /// present in dic makes Add throw, so callers pass a fresh dictionary.
    /// </summary>
    void FindWallEditorInfo(NewPlaneMeshKit kit, ref Dictionary<object, List<List<Vector2>>> dic)
    {
        if (kit == null)
            return;

        List<Vector3> outs3 = kit.GetTemplateOuts3();
        if (outs3 == null || outs3.Count == 0)
            return;

        List<Vector2> outs2 = kit.GetTemplateOuts2();
        if (outs2 == null || outs2.Count == 0)
            return;

        Dictionary<object, List<List<Vector2>>> d_DW = kit.GetDWHole2Dic();
        if (d_DW != null)
        {
            foreach (KeyValuePair<object, List<List<Vector2>>> item in d_DW)
            {
                if (item.Value != null
                    && item.Value != null)
                {
                    dic.Add(item.Key, item.Value);
                }
            }
        }
    }
    /// <summary>
    /// Opens the wall-plane editor on the kit's CPlane and 2D outline, with the kit's holes
    /// gathered by FindWallEditorInfo. On OK, the kit's Init runs before the cut-out starts, and
    /// OnChangeData runs after it ends.
    /// </summary>
    void EditorOtherPlane(NewPlaneMeshKit kit)
    {
        if (kit == null)
            return;

        CPlane cplane = kit.GetDataRef<CPlane>();
        if (cplane == null)
            return;

        List<Vector2> outs2 = kit.GetTemplateOuts2();
        if (outs2 == null)
            return;

        Dictionary<object, List<List<Vector2>>> dHoleWalls = new Dictionary<object, List<List<Vector2>>>();
        this.FindWallEditorInfo(kit, ref dHoleWalls);

        EditorControlMng self = this;
        CutScene cs = new CutScene(camera23D, mng, kit, self, PlaneEditorControlWallMng.CreateControl(this.gameObject, effectdata.light_directional_2d, effectdata.light_directional_3dmy, this.label_parent, this, cplane, outs2, null, dHoleWalls, EditorWhereInType.e_choose_editr));
        cs.CutSceneIn();

        ((PlaneEditorControlWallMng)cs.target_control).ActionEditorOK = (PlaneData lastdata) =>
        {
            kit.Init();
            cs.CutSceneOut(() =>
            {
                OnChangeData();
            });
        };
    }
    /// <summary>
    /// For each non-null kit, merges its holes into dic. Its CPlane and outline are appended to
    /// data and list at the same index, so kits without either still give holes but no entry. Then
    /// each prism whose polygon overlaps the collected outlines is added to dic, keyed by its
    /// CStraightPrism, with that polygon as its only path. Because dic.Add is used, a key met twice
    /// throws.
    /// </summary>
    void FindGroundCeilingEditorInfo(List<NewPlaneMeshKit> kits, 
        ref List<CPlane> data, ref List<List<Vector2>> list, 
        ref Dictionary<object, List<List<Vector2>>> dic)
    {
        if (kits == null || kits.Count == 0)
            return;
        NewPlaneMeshKit kit;
        Dictionary<object, List<List<Vector2>>> dwOutPaths2Dic;
        CPlane cplane;
        List<Vector2> outs2;
        for (int i = 0; i < kits.Count; i++)
        {
            kit = kits[i];
            if (kit == null)
                continue;
            dwOutPaths2Dic = kit.GetDWHole2Dic();
            if (dwOutPaths2Dic != null)
            {
                foreach (KeyValuePair<object, List<List<Vector2>>> item in dwOutPaths2Dic)
                {
                    if (item.Value != null
                        && item.Value != null)
                    {
                        dic.Add(item.Key, item.Value);
                    }
                }
            }

            cplane = kit.GetDataRef<CPlane>();
            if (cplane == null)
                continue;

            outs2 = kit.GetTemplateOuts2();
            if (outs2 == null)
                continue;

            data.Add(cplane);
            list.Add(outs2);
        }

        List<NewStraightPrismMng> kits2 = new List<NewStraightPrismMng>();
        // Prisms from six manager lists are tested the same way, so the order of these calls only
        // decides the order in which keys are added.
        kits2.AddRange(mng.GetZhuzis());
        kits2.AddRange(mng.GetYanDaos());
        kits2.AddRange(mng.GetBaoGuans());
        kits2.AddRange(mng.GetHengLiangs());
        kits2.AddRange(mng.GetDiTais());
        kits2.AddRange(mng.GetHalfWalls());
        for (int i = 0; i < kits2.Count; i++)
        {
            if (kits2[i] == null)
                continue;

            CStraightPrism cStraightPrism = kits2[i].GetDataRef<CStraightPrism>();
            if (cStraightPrism == null)
                continue;

            List<Vector2> poly = kits2[i].GetPolygon();
            if (poly == null)
                continue;

            List<List<Vector2>> dolParent = new List<List<Vector2>> { poly };
            // A non-empty intersection with any collected outline means the prism stands on the
            // surface being edited.
            if (ClipperHelper.Intersection(list, dolParent).Count > 0)
            {
                dic.Add((object)cStraightPrism, dolParent);
            }
        }
    }

    /// <summary>
    /// The ceiling and ground editors share this setup. Everything is gathered from all kits at
    /// once, and the editor does not open when no kit supplies a plane or an outline.
    /// </summary>
    void EditorCeilingPlane(List<NewPlaneMeshKit> kits)
    {
        List<CPlane> datas = new List<CPlane>();
        List<List<Vector2>> paths2s = new List<List<Vector2>>();
        Dictionary<object, List<List<Vector2>>> dwOuts2Dic = new Dictionary<object, List<List<Vector2>>>();
        this.FindGroundCeilingEditorInfo(kits, ref datas, ref paths2s, ref dwOuts2Dic);

        if (datas.Count == 0)
            return;

        if (paths2s.Count == 0)
            return;

        EditorControlMng self = this;
        CutScene cs = new CutScene(camera23D, mng, kits, self, PlaneEditorControlCeilingMng.CreateControl(this.gameObject, effectdata.light_directional_2d, effectdata.light_directional_3dmy, this.label_parent, this, datas, paths2s, null, dwOuts2Dic, EditorWhereInType.e_choose_editr));
        cs.CutSceneIn();
        ((PlaneEditorControlCeilingMng)cs.target_control).ActionEditorOK = (PlaneData lastdata) =>
        {
            // On OK, every non-null kit is re-initialised before the cut-out. OnChangeData runs
            // only once the cut-out finishes.
            NewPlaneMeshKit kit;
            for (int i = 0; i < kits.Count; i++)
            {
                kit = kits[i];
                if (kit == null)
                    continue;

                kit.Init();
            }

            cs.CutSceneOut(() =>
            {
                OnChangeData();
            });
        };
    }
    /// <summary>
    /// Same flow as EditorCeilingPlane, but it opens PlaneEditorControlGroundMng instead.
    /// </summary>
    void EditorGroundPlane(List<NewPlaneMeshKit> kits)
    {
        List<CPlane> datas = new List<CPlane>();
        List<List<Vector2>> paths2s = new List<List<Vector2>>();
        Dictionary<object, List<List<Vector2>>> dwOuts2Dic = new Dictionary<object, List<List<Vector2>>>();
        this.FindGroundCeilingEditorInfo(kits, ref datas, ref paths2s, ref dwOuts2Dic);

        if (datas.Count == 0)
            return;

        if (paths2s.Count == 0)
            return;

        EditorControlMng self = this;
        CutScene cs = new CutScene(camera23D, mng, kits, self, PlaneEditorControlGroundMng.CreateControl(this.gameObject, effectdata.light_directional_2d, effectdata.light_directional_3dmy, this.label_parent, this, datas, paths2s, null, dwOuts2Dic, EditorWhereInType.e_choose_editr));
        cs.CutSceneIn();
        ((PlaneEditorControlGroundMng)cs.target_control).ActionEditorOK = (PlaneData lastdata) =>
        {
            NewPlaneMeshKit kit;
            for (int i = 0; i < kits.Count; i++)
            {
                kit = kits[i];
                if (kit == null)
                    continue;

                kit.Init();
            }

            cs.CutSceneOut(() =>
            {
                OnChangeData();
            });
        };
    }

    /// <summary>
    /// Takes a snapshot of the camera's position, forward direction and field of view. It passes
    /// the snapshot with the model list to GetFCLOnEditorDZGAndReset, then hides the editor and
    /// opens the result in GameManager. The returned scene comes back through EditorDZGOK.
    /// </summary>
    void EditorDZG(GLDraw.GLDrawObj3DHouseModel m)
    {
        if (m == null
            || m.list == null
            || m.list.Count == 0)
            return;

        ModelClass.CameraData camera_data = new ModelClass.CameraData();
        camera_data.pos.Set(camera23D.transform.position);
        camera_data.rot.Set(camera23D.transform.forward);
        camera_data.fov = camera23D.fieldOfView;

        ModelClass.FCL tarFCL = m.GetFCLOnEditorDZGAndReset(camera_data);
        // rot held a forward direction until here. LookRotation with world up turns it into Euler
        // angles, so forward (0,0,1) becomes (0,0,0) and forward (1,0,0) becomes (0,90,0).
        camera_data.rot.Set(Quaternion.LookRotation(camera_data.rot.Get(), Vector3.up).eulerAngles);

        // Scene state is written into the model data before data.ToSceneData is taken for the
        // hand-off.
        UpdateModelDataByScene(m.list);

        EditorDZGBefore();

        GameManager.Instance.OpenFCLForScene(tarFCL, data.ToSceneData(camera_info), this.com,
            (ModelClass.SceneData newdata, ModelClass.FCL addfcl, Vector3 _pos, Vector3 _rot, List<ModelGroupCtl> mgcs) =>
            {
                EditorDZGOK(newdata, addfcl, _pos, _rot, mgcs);
            }, camera_data, m.list);
    }
    /// <summary>
    /// EditorDZGBefore and EditorDZGOK mirror each other. They hide, then restore, the same page,
    /// target managers, game object, active flag, state, lights and choose effect.
    /// </summary>
    void EditorDZGBefore()
    {
        UIMgr.Instance.HidePage("EditorView");
        ShowHideTargetMng(false);
        this.gameObject.SetActive(false);
        b_active = false;
        state = EditorState.hide;
        light_mng.ShowHide(false);
        EffectChooseMng.Instance?.SetChooseActive(false);
    }
    void EditorDZGOK(ModelClass.SceneData olddata, ModelClass.FCL addfcl, Vector3 _pos, Vector3 _rot, List<ModelGroupCtl> mgcs)
    {
        UIMgr.Instance.ShowPage("EditorView");
        ShowHideTargetMng(true);
        this.gameObject.SetActive(true);
        b_active = true;
        state = EditorState.free;
        light_mng.ShowHide(true);

        CallActionResetEventUI();

        // The returned scene data is turned into a HouseDataClient, and its house values are
        // copied into the current data.house through ReplaceValue instead of replacing data.
        HouseDataClient newdata = new HouseDataClient(olddata);
        data.house.ReplaceValue(newdata.house);
        EffectChooseMng.Instance?.SetChooseActive(true);

        // The current timestamp is used as the group id, so every model added from this FCL shares
        // one group.
        long ticks = CommFun.CommFuns.GetTimeStampForDateTime(DateTime.Now);
        // The position comes back scaled by 1000, so it is divided by 1000 to give the scene
        // offset. Loading is synchronous.
        JsonConvertModel.Instance.AddFCL(addfcl, _offset: _pos / 1000f, useTexture: true, callBack: (oldRoot, root, lists) =>
        {
            // The loaded models are wrapped for drawing and snapped to the returned position and
            // rotation only when any were loaded. OnChangeData runs either way.
            if (lists.Count != 0)
            {
                GLDraw.GLDrawObj3DHouseModel draw_3dm = new GLDraw.GLDrawObj3DHouseModel(contrl3d, lists);
                draw_3dm.Adsorption(_pos / 1000f, Vector3.zero, Quaternion.Euler(_rot.x, _rot.y, _rot.z));
            }
            OnChangeData(false, false, true);
        }, addRoom: false, groupID: ticks, isAsync: false, fclmgcs: mgcs);
    }

    //房子动画
    public void FunActionTopAnimationHouse(bool b, bool b_by_hand)
    {
        // The editor state goes to animation and then back to free. When the action was started by
        // hand, the return to free waits 2 seconds.
        SetIsAnimationGongNengJian(b);
        SetEditorState(EditorState.animation);
        if (b_by_hand)//手动点击才延时打开可编辑状态
        {
            DOVirtual.DelayedCall(2f, () => { SetEditorState(EditorState.free); });
        }
        else
        {
            SetEditorState(EditorState.free);
        }

        // Every model group whose Animator has at least one parameter gets the Play bool set to b.
        // Animators with no parameters, and groups without an Animator, are skipped.
        List<ModelGroupCtl> mgcs = ModelViewer.ActivateModelViewer.modelCtrl.GetAllModelGroups();
        foreach (ModelGroupCtl item in mgcs)
        {
            Animator animator = item.GetComponent<Animator>();
            if (animator != null && animator.parameters.Length > 0)
            {
                animator.SetBool("Play", b);
            }
        }
    }
    /// <summary>
    /// 玄关柜的开关
    /// </summary>
    /// <param name="b"></param>
    public void FunActionTopOpenDoorHouse(bool b, bool b_by_hand)
    {
        SetIsOpenDoorDZG(b);
        SetEditorState(EditorState.animation);
        if (b_by_hand)//手动点击才延时打开可编辑状态
        {
            // After a click by hand, both controls' undo histories are cleared 2 seconds later,
            // before editing is allowed again.
            DOVirtual.DelayedCall(2f, () => { contrl3d?.RecordClearHisstory(); contrlmy?.RecordClearHisstory(); SetEditorState(EditorState.free); });
        }
        else
        {
            SetEditorState(EditorState.free);
        }

        // The animation flag is raised at once when opening. When closing, it is cleared only 2
        // seconds later, so the closing motion still counts as animating.
        if (b)
        {
            FCLComm.IsAnimation = true;
        }
        else
        {
            DOVirtual.DelayedCall(2f, () => { FCLComm.IsAnimation = false; });
        }

        ModelGroupCtl root = SceneInterfaceFunHelper.Model.GetModelRoot();
        List<ModelClass.ComponentType> target_types = new List<ModelClass.ComponentType>();
        target_types.Add(ModelClass.ComponentType.外框);
        target_types.Add(ModelClass.ComponentType.自定义模型);
        // Only children of the model root whose type is 外框 or 自定义模型 are passed to OpenDoor. The
        // last argument is true only when the call was not made by hand.
        FCLComm.OpenDoor(root.GetMGCsForChildOnType(target_types, true, false, true), b, !b_by_hand);
    }

    /// <summary>
    /// 命令执行--点击模式按钮单体
    /// </summary>
    /// <param name="target"></param>
    /// <param name="b">单体模式开关</param>
    public void FunActionCmd_Alone(List<GLDraw.GLDrawObj2D> target, bool b, Action action_alone_ok)
    {
        // b chooses the direction: true enters single-room mode for target, and false leaves it
        // whatever target holds.
        if (b)
            EnterAlone(target, action_alone_ok);
        else
            ExitAlone(action_alone_ok);
    }
    /// <summary>
    /// 命令执行--点击模式按钮单体
    /// </summary>
    /// <param name="target"></param>
    /// <param name="b">单体模式开关</param>
    public void FunActionCmd_Alone(List<GLDraw.GLDrawObj3D> target, bool b, Action action_alone_ok)
    {
        if (b)
            EnterAlone(target, action_alone_ok);
        else
            ExitAlone(action_alone_ok);
    }

    /// <summary>
    /// 进入单间: the chosen rooms of the plan become the single-room edit.
    /// </summary>
    void EnterAlone(List<GLDraw.GLDrawObj2D> target, Action action_alone_ok)
    {
        // Targets that are not plan rooms give null and are skipped, and each room is kept once. A
        // null target list gives no rooms, and the shared EnterAlone then returns at once.
        List<NewRoomMng> rooms = new List<NewRoomMng>();
        for (int i = 0; target != null && i < target.Count; i++)
        {
            NewRoomMng r = (target[i] as GLDraw.GLDrawObj2DHouseRoom)?.mng;
            if (r != null && !rooms.Contains(r)) rooms.Add(r);
        }
        EnterAlone(rooms, action_alone_ok);
    }

    /// <summary>
    /// 进入单间: the rooms holding the chosen surfaces and plane kits become the single-room edit.
    /// </summary>
    void EnterAlone(List<GLDraw.GLDrawObj3D> target, Action action_alone_ok)
    {
        List<NewRoomMng> rooms = new List<NewRoomMng>();
        for (int i = 0; target != null && i < target.Count; i++)
        {
            NewRoomMng r = null;
            // A 3D target is tied to a room through its owner chain, whether it is a house mesh or
            // a house kit. Other 3D types are ignored.
            if (target[i] is GLDraw.GLDrawObj3DHouseMesh mesh && mesh.mesh != null)
                r = mesh.mesh.FindBelongRoomByParents();
            else if (target[i] is GLDraw.GLDrawObj3DHouseKit kit && kit.mng != null)
                r = kit.mng.FindBelongRoomByParents();
            if (r != null && !rooms.Contains(r)) rooms.Add(r);
        }
        EnterAlone(rooms, action_alone_ok);
    }

    /// <summary>
    /// The rooms and the walls around them are edited alone; the pillars, pipes, flues, platforms,
    /// beams and half walls outside them are listed to be hidden, and the models outside them are
    /// left out by name. The change is recorded like any other, so it can be undone.
    /// </summary>
    void EnterAlone(List<NewRoomMng> rooms, Action action_alone_ok)
    {
        // With no rooms, or with no house data or manager, nothing changes and action_alone_ok is
        // not called.
        if (rooms.Count == 0 || data == null || data.house == null || mng == null) return;
        HouseAloneData alone = new HouseAloneData()
        {
            rooms_indexs = new List<int>(),
            walls_indexs = new List<int>(),
            models_exclude_names = new List<string>(),
        };
        for (int i = 0; i < rooms.Count; i++)
        {
            // Rooms and walls are stored as positions in data.house.rooms and data.house.lines. A
            // wall shared by two chosen rooms is listed once; for example, rooms A and B sharing
            // the wall at index 3 leave a single 3 in walls_indexs.
            int index = data.house.rooms == null ? -1 : data.house.rooms.IndexOf(rooms[i].GetDataRef<CRoom>());
            if (index >= 0 && !alone.rooms_indexs.Contains(index)) alone.rooms_indexs.Add(index);
            List<NewWallMng> walls = rooms[i].FindRelateWallMngs();
            for (int j = 0; j < walls.Count; j++)
            {
                int w = data.house.lines == null ? -1 : data.house.lines.IndexOf(walls[j].GetDataRef<CCenterLine>());
                if (w >= 0 && !alone.walls_indexs.Contains(w)) alone.walls_indexs.Add(w);
            }
        }
        alone.zhuzis_indexs = FindAloneHideIndexs<CZhuZi, NewZhuziMng>(rooms, data.house.zhuzis, mng.GetZhuzis());
        alone.baoguans_indexs = FindAloneHideIndexs<CBaoGuan, NewBaoGuanMng>(rooms, data.house.baoguans, mng.GetBaoGuans());
        alone.yandaos_indexs = FindAloneHideIndexs<CYanDao, NewYanDaoMng>(rooms, data.house.yandaos, mng.GetYanDaos());
        alone.ditais_indexs = FindAloneHideIndexs<CDiTai, NewDiTaiMng>(rooms, data.house.ditais, mng.GetDiTais());
        alone.hengliangs_indexs = FindAloneHideIndexs<CHengLiang, NewHengLiangMng>(rooms, data.house.hengliang, mng.GetHengLiangs());
        alone.halfwalls_indexs = FindAloneHideIndexs<CHalfWall, NewHalfWallMng>(rooms, data.house.halfwalls, mng.GetHalfWalls());
        // data.alone is assigned before the model pass below, because FindAloneModel reads it.
        data.alone = alone;

        // The models are split by the rooms just set: those outside them are named.
        for (int k = 0; k < 2; k++)
        {
            // FindAloneModel is called with false and then with true. The names from the outside
            // list of both passes are gathered, so a name can appear twice.
            FindAloneModel(k == 1, out List<GLDraw.GLDrawObj3DHouseModel> _, out List<GLDraw.GLDrawObj3DHouseModel> outs);
            for (int i = 0; i < outs.Count; i++)
            {
                for (int j = 0; j < outs[i].list.Count; j++)
                {
                    if (outs[i].list[j] != null) alone.models_exclude_names.Add(outs[i].list[j].transform.name);
                }
            }
        }

        // The new state is committed before the caller's callback runs.
        OnChangeData(true);
        action_alone_ok?.Invoke();
    }

    /// <summary>
    /// Indexes in datas of the items that lie outside every one of rooms.
    /// </summary>
    static List<int> FindAloneHideIndexs<TData, TMng>(List<NewRoomMng> rooms, List<TData> datas, List<TMng> mngs)
        where TData : Data.Common.DBase where TMng : NewStraightPrismMng
    {
        // The items inside are the union of each room's GetInRoomStraightPrismMng results. Every
        // other non-null manager contributes the index of its data in datas, and data not found in
        // datas is skipped. For mngs [p0, p1, p2] with only p1 inside a room, the result holds the
        // indexes of p0's and p2's data. Null lists give an empty result.
        List<int> indexs = new List<int>();
        if (datas == null || mngs == null) return indexs;
        List<TMng> ins = new List<TMng>();
        for (int i = 0; i < rooms.Count; i++)
        {
            List<TMng> l = rooms[i].GetInRoomStraightPrismMng(mngs);
            if (l != null) ins.AddRange(l);
        }
        for (int i = 0; i < mngs.Count; i++)
        {
            if (mngs[i] == null || ins.Contains(mngs[i])) continue;
            int index = datas.IndexOf(mngs[i].GetDataRef<TData>());
            if (index >= 0) indexs.Add(index);
        }
        return indexs;
    }

    /// <summary>
    /// 退出单间: the whole house is edited again.
    /// </summary>
    void ExitAlone(Action action_alone_ok = null)
    {
        // Outside single-room mode this does nothing, and the callback is not called.
        if (data == null || data.alone == null) return;
        data.alone = null;
        OnChangeData(true);
        action_alone_ok?.Invoke();
    }

    //对齐间拼板
    public void FunActionCmd_AlignmeshtGap(List<GLDraw.GLDrawObj3D> target)
    {
        // target[0] is the reference kit. Its largest jigsaw-capable mesh supplies a start point,
        // and each jigsaw mesh in the other targets gets that same point as its start UV,
        // expressed in its own kit's frame, so their patterns line up.
        if (target == null || target.Count == 0)
            return;

        GLDraw.GLDrawObj3D obj = target[0];
        if (obj == null)
            return;

        // Only a house kit as the first target is handled. Any other first target leaves
        // everything unchanged.
        if (obj is GLDraw.GLDrawObj3DHouseKit)
        {
            bool b_dirty = false;
            GLDraw.GLDrawObj3DHouseKit klp_custom = (GLDraw.GLDrawObj3DHouseKit)obj;
            if (klp_custom == null || klp_custom.mng == null)
                return;

            NewCustomPlaneMesh[] customs = klp_custom.mng.GetComponentsInChildren<NewCustomPlaneMesh>();
            if (customs == null || customs.Length == 0)
                return;

            NewCustomPlaneMesh custom_maxarea = null;//第一个材料面积最大的
            float area_max = 0;

            for (int i = 0; i < customs.Length; i++)
            {
                NewCustomPlaneMesh customplanemesh = customs[i];
                if (customplanemesh == null)
                    continue;

                if (customplanemesh.CheckIsJigsaw() == false)//过滤不可拼接面
                    continue;

                float area_temp = customplanemesh.GetArea();
                // The strict comparison keeps the first mesh when areas are equal. A mesh with
                // zero area is never picked, and if every candidate has zero area the method
                // returns.
                if (area_temp > area_max)
                {
                    custom_maxarea = customplanemesh;
                    area_max = area_temp;
                }
            }

            if (custom_maxarea == null)
                return;

            Vector2 start_uv_maxarea = custom_maxarea.GetStartUV();
            // The reference start UV is converted to a 3D point through the reference kit, so it
            // can be re-projected into other kits' 2D frames.
            Vector3 start_pos_maxarea = klp_custom.mng.Vector2ToVector3(start_uv_maxarea);

            for (int i = 1; i < target.Count; i++)
            {
                GLDraw.GLDrawObj3DHouseKit klp_target = target[i] as GLDraw.GLDrawObj3DHouseKit;
                if (klp_target == null || klp_target.mng == null)
                    continue;

                customs = klp_target.mng.GetComponentsInChildren<NewCustomPlaneMesh>();
                if (customs == null || customs.Length == 0)
                    continue;

                bool b_onedirty = false;

                for (int j = 0; j < customs.Length; j++)//同一KLP
                {
                    NewCustomPlaneMesh customplanemesh = customs[j];
                    if (customplanemesh == null || customplanemesh == custom_maxarea)
                        continue;

                    if (customplanemesh.CheckIsJigsaw() == false)//过滤不可拼接面
                        continue;

                    // Each mesh converts the point through the NewPlaneMeshKit that owns it, not
                    // through klp_target.mng.
                    NewPlaneMeshKit newplanemeshkit = customplanemesh.FindMngByParents<NewPlaneMeshKit>();
                    if (newplanemeshkit == null)
                        continue;

                    customplanemesh.SetStartUV(newplanemeshkit.Vector3ToVector2(start_pos_maxarea));
                    b_dirty = true;
                    b_onedirty = true;
                    customplanemesh.Init();
                }

                // TempClearKey runs once per target kit, and only when at least one of its meshes
                // was changed.
                if (b_onedirty)
                {
                    klp_target.mng.TempClearKey();
                }
            }

            if (b_dirty)
            {
                OnChangeData();
            }
        }
    }

    /// <summary>
    /// Walks up the owner chain, inserting at the front so ks ends up ordered from the outermost
    /// straight kit inward. The recursion continues from parentm, so every level of the chain is
    /// tested.
    /// </summary>
    static void FindParentKitStraights(NewMngBase m, ref List<NewPlaneMeshKitStraight> ks)
    {
        // m itself is not tested, only its owners. For a chain m → A (straight) → B → C
        // (straight), ks ends as [C, A].
        if(m == null)
            return;

        NewMngBase parentm = m.GetBelong<NewMngBase>();
        if (parentm == null)
            return;

        NewPlaneMeshKitStraight k_straight = parentm as NewPlaneMeshKitStraight;
        if (k_straight != null)
            ks.Insert(0, k_straight);

        FindParentKitStraights(parentm, ref ks);
    }

    /// <summary>
    /// 执行--模型质量
    /// </summary>
    public void FunActionCmd_Quality()
    {
        // Opens the settings view and initialises it with all three flags set to true.
        UIMgr.Instance.Open("SetToolView", false, (GameObject g) =>
        {
            if (g != null)
            {
                SetToolView setToolView = g.GetComponent<SetToolView>();
                if (setToolView != null)
                {
                    setToolView.InitShow(true, true, true);
                }
            }
        });
    }
    /// <summary>
    /// 执行 - 房屋数据设置
    /// </summary>
    public void FunActionCmd_Set()
    {
        UIMgr.Instance.Open("SetHouseInfoView", false, (obj1) =>
        {
            // The view starts from the current layer height. A null config leaves the house
            // unchanged, and a non-null one applies its storey height and refreshes the custom
            // items.
            obj1.GetComponent<SetHouseInfoView>().Init(mng.GetLayerHeight(), (BelraDor.SceneConfig cfg) =>
            {
                if (cfg == null)
                    return;

                mng.CtrlChangeLayerHeight(cfg.storeyHeight);
                OnChangeData(b_refresh_customs: true);
            });
        });
    }
    /// <summary>
    /// 执行 -- 渲染设计师介入模式
    /// </summary>
    public void FunActionCmd_Render()
    {
        // In e_my view, render mode opens only when mng exists and CheckIsClear is false;
        // otherwise alert 151 is shown. From any other view, the view is first switched to e_my,
        // and render mode opens only if the switch reports success.
        if (viewtype == EditorViewType.e_my)
        {
            if (mng == null)
                return;
            if (mng.CheckIsClear())
            {
                SceneInterfaceFunHelper.UI.AlertText(151, 2);
                return;
            }

            SetEditorEditorType(EditorEditorType.e_render);
        }
        else
        {
            FunActionChangeView(EditorViewType.e_my, (bool b) => 
            {
                if (b)
                {
                    SetEditorEditorType(EditorEditorType.e_render);
                }
            }, false);
        }
    }

    public Camera GetRectCamera()
    {
        // Under URP the ModelViewer's bjCamera is returned, and under any other pipeline
        // camera23D.
        if(App.Instance.renderingPipeline == ZalrerenRenderingPipeline.URP)
            return ModelViewer.ActivateModelViewer.bjCamera;
        else
            return camera23D;
    }
    public ModelClass.SceneData GetSceneData()
    {
        return (data == null) ? null : data.ToSceneData(camera_info);
    }

    public long GetCaseID()
    {
        // com.id is returned only when com is set, IsRelevancyPhoto is true and owner is true.
        // Every other case returns 0.
        long r_id = 0;
        if (com != null)
        {
            r_id = com.id;
            if (com.IsRelevancyPhoto() == false)
                r_id = 0;
            if (com.owner == false)
                r_id = 0;
        }
        return r_id;
    }

    void ApplyRenderView(EditorViewType t, BelraDor.BasicComponent com, Action callback)
    {
        // The outgoing control is kept before the view switch, so the transition overload can run
        // from it to the new curent_control. Once that finishes, the effect set for e_3d or e_my
        // is applied, and then callback runs.
        EditorControl tempecsheet = curent_control;
        SetViewType(t, false);
        InitView();
        ApplyRenderView(tempecsheet, curent_control, () =>
        {
            if (t == EditorViewType.e_3d)
            {
                RP_Effect.EffectMng.Instance.Effect3D(effectdata, true, true, true, true, true, true);
            }
            else if (t == EditorViewType.e_my)
            {
                RP_Effect.EffectMng.Instance.EffectMY(effectdata, true, true, true, true, true, true);
            }

            callback?.Invoke();

        }, false);
        return;
    }

    /// <summary>
    /// 行走模式 -- 设置相机高度
    /// </summary>
    /// <param name="v"></param>
    public void LC_ActionCameraHeight(float v)
    {
        // The camera height exists only on EditorControlMY. With any other current control, the
        // value is ignored.
        EditorControlMY mycontrl = curent_control as EditorControlMY;
        if (mycontrl != null)
        {
            mycontrl.SetPlayerHeight(v);
        }
    }
    /// <summary>
    /// 行走模式 -- 获取相机高度区间
    /// </summary>
    /// <param name="slider"></param>
    public void LC_ActionGetCameraHeightBL(Slider slider, Action<int> action)
    {
        EditorControlMY mycontrl = curent_control as EditorControlMY;
        if (mycontrl != null)
        {
            if (slider != null)
                slider.value = mycontrl.GetPlayerHeightBL();
            // The slider takes the height ratio, and the action takes the height times 1000,
            // rounded; for example, 1.65 becomes 1650.
            if (action != null)
                action(Mathf.RoundToInt(mycontrl.GetPlayerHeight() * 1000));
        }
    }
    /// <summary>
    /// 行走模式 -- 获取相机高度
    /// </summary>
    /// <param name="input"></param>
    public void LC_ActionGetCameraHeight(InputField input)
    {
        EditorControlMY mycontrl = curent_control as EditorControlMY;
        if (mycontrl != null && input != null)
        {
            // Shows the same ×1000 rounded height as LC_ActionGetCameraHeightBL, written as text.
            input.text = Mathf.RoundToInt(mycontrl.GetPlayerHeight() * 1000).ToString();
        }
    }

    /// <summary>
    /// 命令--进入地图模式（全景）
    /// </summary>
    public void FunActionCmd_DiTu()
    {
        // Map mode is refused while single-room mode is active.
        if (CheckIsAloneRoom())
            return;
        SetEditorEditorType(EditorEditorType.e_ditu);
    }
    /// <summary>
    /// 天空ID設定
    /// </summary>
    /// <param name="id"></param>
    public void FunActionCmd_House_ChangeSkyID(long id)
    {
        if (data == null)
            return;
        // History is recorded and the e_my effects refreshed only when ChangeSkyID reports a
        // change.
        if (data.ChangeSkyID(id))
        {
            OperationHistory(true);
            RP_Effect.EffectMng.Instance.EffectMY(effectdata, false, true, false, false, false, false);
        }
    }

    //got one model that was modified
    public void FunActionCmd_Common_ChangedModel()
    {
        OnChangeData(false, false, true);
    }

    public void TakeDWCollider()
    {
        // Door and window colliders go on the House layer only in e_my view outside render mode.
        // e_my with e_render, and every other view, use the Default layer.
        if (viewtype == EditorViewType.e_my)
        {
            if (editor_editor_type == EditorEditorType.e_render)
            {
                //只有C端游览的时候才关闭碰撞体
                TakeDWCollider(false);
            }
            else
            {
                TakeDWCollider(true);
            }
        }
        else
        {
            TakeDWCollider(false);
        }
    }
    private void TakeDWCollider(bool b)
    {
        if (mng == null)
            return;

        int layer;
        if (b)
        {
            layer = LayerMask.NameToLayer("House");
            mng.SetDoorWindowColliderLayer(layer);
        }
        else
        {
            layer = LayerMask.NameToLayer("Default");
            mng.SetDoorWindowColliderLayer(layer);
        }
    }
    /// <summary>
    /// These overloads show or hide a single behaviour, a list or a list of lists, skipping null at
    /// every level.
    /// </summary>
    static void ShowHide<T>(T list, bool b)
        where T : UnityEngine.Behaviour
    {
        if (list == null)
            return;
        list.gameObject.SetActive(b);
    }
    static void ShowHide<T>(List<T> list, bool b)
        where T : UnityEngine.Behaviour
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            ShowHide(list[i], b);
        }
    }
    static void ShowHide<T>(List<List<T>> list, bool b)
        where T : UnityEngine.Behaviour
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            ShowHide(list[i], b);
        }
    }
    /// <summary>
    /// Walks the whole hierarchy under list. Transforms with a NewCeilingPlaneMask leave their own
    /// renderer untouched but still have their children visited. When b is true, shadows are On and
    /// the collider is enabled. When b is false, the renderer switches to ShadowsOnly and the
    /// collider is disabled. The collider is changed only on objects that have a MeshRenderer.
    /// </summary>
    static void CastShadows<T>(T list, bool b)
       where T : UnityEngine.Transform
    {
        if (list == null)
            return;

        if(list.GetComponent<NewCeilingPlaneMask>() == null)
        {
            MeshRenderer mer = list.GetComponent<MeshRenderer>();
            if(mer != null)
            {
                if (b)
                {
                    mer.shadowCastingMode = ShadowCastingMode.On;
                }
                else
                {
                    mer.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
                }

                Collider collider = list.gameObject.GetComponent<Collider>();
                if(collider != null)
                {
                    collider.enabled = b;
                }
            }
        }

        for(int i = 0; i < list.transform.childCount; i++)
        {
            CastShadows(list.transform.GetChild(i), b);
        }
    }
}
