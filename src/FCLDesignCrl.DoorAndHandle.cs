/*
 * Adds door-type and handle-type components, and free-standing custom models, to the cabinet
 * design. For each component, a prefab is instantiated, attached under a parent through
 * ModelViewer, and set up by JsonConvertModel, either from a ready ComponentModel or from a
 * BasicComponent config. When a callback is given, each method takes a short path and passes the
 * new ModelGroupCtl to it. Otherwise they work on the selected column cabinets in
 * selectColumnArks. Replaced parts are queued in willBeDeleteModelGroupCtl and new ones in
 * willBeSelectModelGroupCtl, to be handled later by JudgeSelect or AddColumnArkOrComponentFinish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIClass;
using ModelClass;

public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    /// <summary>
    /// Either creates a fresh set of ComponentType.移门 parts for a column, or swaps every existing
    /// 移门 / 移门框 part for a new instance of _obj in the same place. The root and hit parameters are
    /// not read here.
    /// </summary>
    private void AddComponent_YiMen(object _obj, BelraDor.BasicComponent componentModel, List<ModelGroupCtl> targetMgc, ModelGroupCtl root, Action<ModelGroupCtl> Call = null, ComponentModel cm = null, RaycastHit? hit = null)
    {
        // Callback path: adds at most one part, and only when the column found from targetMgc[0]
        // is itself of type ComponentType.外框; otherwise it returns without calling Call.
        if (Call != null)
        {
            ModelGroupCtl mgc = targetMgc[0].GetCoumnArk();
            if (mgc.componentType == ComponentType.外框)
            {
                GameObject targetModel = Instantiate(_obj as GameObject);
                ModelGroupCtl temp = targetModel.GetComponent<ModelGroupCtl>();
                ModelViewer.ActivateModelViewer.AddModel(targetModel, mgc.transform, true, true);
                if (cm != null)
                {
                    JsonConvertModel.Instance.ModelGroupInit(targetModel, cm, true);
                }
                else
                    JsonConvertModel.Instance.ModelGroupInit(targetModel, componentModel, mgc);
                // The part is registered with the column of that column, not merely parented under
                // it, so later GetYiMens-style lookups can find it.
                mgc.GetCoumnArk().AddMen(temp);
                Call(temp);
            }
            return;
        }
        // ctnum counts the columns handled so far, so that JudgeSelect also runs once the last
        // column is reached.
        int ctnum = 0;
        for (int i = 0; i < selectColumnArks.Count; i++)
        {
            ModelGroupCtl selectModelGroup = selectColumnArks[i];
            List<ModelGroupCtl> AllDoor = selectModelGroup.doors;
            // cts gathers the column's 平开门 and 抽面 parts; ctram gathers its 移门 parts.
            List<ModelGroupCtl> cts = selectModelGroup.GetPingKais();
            cts.AddRange(selectModelGroup.GetChouMians());
            List<ModelGroupCtl> ctram = selectModelGroup.GetYiMens();
            // A column that already holds 平开门 or 抽面 parts but no 移门 parts gets hint text id "60"
            // and is skipped.
            if (cts.Count > 0 && ctram.Count == 0)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    HintInfoView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("60"), 3f);
                });
                continue;
            }
            // No 移门 parts yet: build a fresh set sized from the room width instead of replacing
            // existing ones.
            if (selectModelGroup.GetYiMens().Count == 0)
            {
                // The room width is rounded to whole units before lookup, e.g. 1799.6 becomes
                // 1800. The first entry of the returned list is the number of panels to create.
                List<int> suitRangeStandardList = ConfigDataManger.Instance.GetSlidingRangeStandard(Mathf.RoundToInt(selectModelGroup.GetRoomSize().x));
                if (suitRangeStandardList == null || suitRangeStandardList.Count == 0)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                    {
                        obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("56"), 3f);
                    });
                }
                else if (suitRangeStandardList.Count > 0 && suitRangeStandardList[0] > 1)
                {
                    // A new set is built only when that first entry is greater than 1; a value of
                    // 0 or 1 adds nothing, but the column still counts toward ctnum.
                    Vector3 sizur = FCLComm.GetSlidingSize(selectModelGroup, suitRangeStandardList[0]);
                    Vector3 startpos = FCLComm.GetSlidingStartPos(selectModelGroup);
                    // curpos starts at the centre of the first panel: with sizur (900, 2400) it is
                    // startpos + (0.45, 1.2, 0), dividing millimetres by 1000 into scene units.
                    Vector3 curpos = new Vector3(sizur.x / 2, sizur.y / 2, 0) / 1000f + startpos;
                    for (int n = 0; n < suitRangeStandardList[0]; n++)
                    {
                        GameObject targetModel = Instantiate(_obj as GameObject);
                        ModelGroupCtl temp = targetModel.GetComponent<ModelGroupCtl>();
                        ModelViewer.ActivateModelViewer.AddModel(targetModel, selectModelGroup.thisTran, true, true);
                        // Even-indexed panels sit at depth realThick + 5 and odd ones at realThick
                        // + realThick + 12. With realThick 20 that gives 0.025 and 0.052, so
                        // neighbouring panels lie on two separate tracks.
                        int val = 5;
                        if (n % 2 == 1)
                        {
                            val = Mathf.RoundToInt(temp.realThick * (n % 2) + 12);
                        }
                        Vector3 pos = Vector3.zero;
                        pos = curpos + Vector3.forward * (temp.realThick + val) / 1000f;
                        Debug.Log("pos=" + (pos * 1000f));
                        // Each panel's depth is taken from the thickness of its own prefab, not
                        // from the looked-up size.
                        sizur.z = temp.realThick;
                        Debug.Log("size=" + sizur);

                        // The shared cm is changed in place for every panel, so it ends with the
                        // values of the last panel built.
                        if (cm != null)
                        {
                            cm.SetSize(sizur);
                            cm.SetPos(pos * 1000f);
                            JsonConvertModel.Instance.ModelGroupInit(targetModel, cm, true);
                        }
                        else
                            JsonConvertModel.Instance.ModelGroupInit(targetModel, componentModel, selectModelGroup, pos, sizur);

                        selectModelGroup.GetCoumnArk().AddMen(temp);
                        // The next centre moves right by the panel width minus
                        // FCLComm.slidingShieldSize millimetres, e.g. 900 − slidingShieldSize.
                        curpos += new Vector3(sizur.x - FCLComm.slidingShieldSize, 0, 0) / 1000f;
                    }
                    // The retract and the rail are added only after every panel exists.
                    selectModelGroup.SetChildMGCAddRetract(FCLComm.addAlidingRetract);
                    AddSlidingRail(selectModelGroup);
                }

                if (ctnum == selectColumnArks.Count - 1)
                {
                    JudgeSelect();
                }
                ctnum++;
                continue;
            }
            // Replacement path: doors is rebuilt in its original order, with each 移门 / 移门框 entry
            // swapped for its new instance.
            List<ModelGroupCtl> newAllDoor = new List<ModelGroupCtl>();
            // isCopy is true when the column itself is not among targetMgc. In that case, if
            // targetMgc is non-empty, only the doors listed in targetMgc are replaced.
            bool isCopy = !targetMgc.Contains(selectModelGroup);
            Debug.Log("创建移门！·1111");
            for (int j = 0; j < AllDoor.Count; j++)
            {
                ModelGroupCtl child_mgc = AllDoor[j];
                bool isAdd = false;

                if (isCopy && targetMgc.Count > 0 && !targetMgc.Contains(child_mgc))
                {
                    newAllDoor.Add(child_mgc);
                    continue;
                }
                // isAdd marks a door the user picked, so its replacement is queued for selection.
                if (targetMgc.Count > 0 && targetMgc.Contains(child_mgc))
                {
                    isAdd = true;
                }

                
                if (child_mgc.componentType == ComponentType.移门 || child_mgc.componentType == ComponentType.移门框)
                {
                    Debug.Log("创建移门！");
                    GameObject targetModel = Instantiate(_obj as GameObject);
                    ModelGroupCtl temp = targetModel.GetComponent<ModelGroupCtl>();
                    ModelViewer.ActivateModelViewer.AddModel(targetModel, selectModelGroup.thisTran, true, true);
                    Vector3 sz = new Vector3(child_mgc.zoomWidth, child_mgc.zoomHigh, child_mgc.zoomThick);
                    // Size, local position, rotation and X mirror all come from the old door, so
                    // the new one keeps the old layout.
                    int mirx = child_mgc.mirrorXValue;

                    if (cm != null)
                    {
                        cm.SetSize(sz);
                        cm.SetPos(child_mgc.GetLocalPositon() * 1000f);
                        cm.SetRot(child_mgc.transform.localEulerAngles);
                        cm.mirror_x = mirx;
                        JsonConvertModel.Instance.ModelGroupInit(targetModel, cm, true);
                    }
                    else
                        JsonConvertModel.Instance.ModelGroupInit(targetModel, componentModel, selectModelGroup, child_mgc.GetLocalPositon(), sz, child_mgc.transform.localEulerAngles, mirx);
                    // Prefabs can differ in centre offset. The new part is shifted by the
                    // difference, in millimetres / 1000, so its centre lands where the old one's
                    // was.
                    Vector3 offsetCenter = (child_mgc.GetCenterOffset() - temp.GetCenterOffset()) / 1000f;
                    temp.SetLocalPosition(temp.GetLocalPositon() + offsetCenter);
                    
                    newAllDoor.Add(temp);
                    if (isAdd)
                    {
                        willBeSelectModelGroupCtl.Add(temp);
                    }
                    // The old door is only queued for deletion here; the swap in doors below is
                    // what removes it from the column's list at once.
                    willBeDeleteModelGroupCtl.Add(child_mgc);
                }
                else
                {
                    newAllDoor.Add(child_mgc);
                }
            }

            selectModelGroup.doors = newAllDoor;
            if (ctnum == selectColumnArks.Count - 1)
            {
                JudgeSelect();
            }
            ctnum++;
        }
        // JudgeSelect runs once more after the loop, even when the in-loop check has already
        // called it.
        JudgeSelect();
    }
    /// <summary>
    /// Puts a handle of ComponentType.拉手 on 平开门 and 抽面 parts, either replacing existing handles or
    /// adding new ones at a default spot. The hit parameter is not read.
    /// </summary>
    private void AddComponent_LaShou(object _obj, BelraDor.BasicComponent componentModel, List<ModelGroupCtl> targetMgc, Action<ModelGroupCtl> Call = null, ComponentModel cm = null, RaycastHit? hit = null)
    {

        if (Call != null)
        {
            // The callback path needs a target; with an empty list it only logs and returns
            // without calling Call.
            if (targetMgc.Count == 0)
            {
                Debug.Log("没有传拉手的数据，");
                return;
            }
            GameObject targetModel = Instantiate(_obj as GameObject);
            ModelGroupCtl temp = targetModel.GetComponent<ModelGroupCtl>();
            // The old handles are collected before the new one is attached, so the new one is not
            // in this list and survives the deletion below.
            List<ModelGroupCtl> oldMgcs = targetMgc[0].GetMGCsForChildOnType(ComponentType.拉手);
            // When the target is itself a handle, the new handle goes under that handle's parent,
            // beside it.
            if (targetMgc[0].componentType == ComponentType.拉手)
            {
                ModelViewer.ActivateModelViewer.AddModel(targetModel, targetMgc[0].parentModelGroupCtl.transform, true, true);
            }
            else
            {
                ModelViewer.ActivateModelViewer.AddModel(targetModel, targetMgc[0].thisTran, true, true);
            }
            if (cm != null)
            {
                JsonConvertModel.Instance.ModelGroupInit(targetModel, cm, true);
            }
            else
                JsonConvertModel.Instance.ModelGroupInit(targetModel, componentModel);
            if (oldMgcs.Count > 0)
            {
                // Old handles are deleted from the last to the first.
                for (int i = oldMgcs.Count - 1; i >= 0; i--)
                {
                    DeleteComponent(oldMgcs[i]);
                }
            }
            Call(temp);
            return;
        }
        // targetNum is overwritten for each column, so the hint check at the end reflects only the
        // last column visited, or the handle count in the other branch.
        int targetNum = 0;
        if (selectColumnArks.Count > 0)
        {
            for (int i = 0; i < selectColumnArks.Count; i++)
            {
                List<ModelGroupCtl> cts = new List<ModelGroupCtl>();
                cts.AddRange(selectColumnArks[i].GetPingKais());
                cts.AddRange(selectColumnArks[i].GetChouMians());
                targetNum = cts.Count;
                bool isNew = FCLComm.ModelGroupCtlContain(targetMgc, selectColumnArks[i].doors);
                if (cts.Count > 0)
                {
                    for (int j = 0; j < selectColumnArks[i].doors.Count; j++)
                    {
                        ModelGroupCtl child_mgc = selectColumnArks[i].doors[j];
                        if (child_mgc.componentType == ComponentType.平开门 || child_mgc.componentType == ComponentType.抽面)
                        {
                            // When isNew holds and targetMgc is non-empty, doors not listed in
                            // targetMgc are left untouched.
                            if (isNew && targetMgc.Count > 0)
                            {
                                if (!targetMgc.Contains(child_mgc))
                                {
                                    continue;
                                }
                            }
                            List<ModelGroupCtl> oldMgcs = new List<ModelGroupCtl>();
                            // Any existing handles under this door are found by type through its
                            // transform.
                            oldMgcs = GetModelGroupCtl(selectColumnArks[i].doors[j].transform, ComponentType.拉手);
                            if (oldMgcs.Count > 0)
                            {
                                foreach (var item in oldMgcs)
                                {
                                    GameObject targetModel = Instantiate(_obj as GameObject);
                                    ModelGroupCtl temp = targetModel.GetComponent<ModelGroupCtl>();
                                    ModelViewer.ActivateModelViewer.AddModel(targetModel, selectColumnArks[i].doors[j].transform, true, true);
                                    Vector3 sz = new Vector3(item.zoomWidth, item.zoomHigh, item.zoomThick);
                                    if (cm != null)
                                    {
                                        cm.SetSize(sz);
                                        cm.SetPos(item.GetLocalPositon() * 1000f);
                                        cm.SetRot(item.transform.localEulerAngles);
                                        JsonConvertModel.Instance.ModelGroupInit(targetModel, cm, true);
                                    }
                                    else
                                        JsonConvertModel.Instance.ModelGroupInit(targetModel, componentModel, selectColumnArks[i].doors[j], item.GetLocalPositon(), sz, item.transform.localEulerAngles);

                                    // The new handle copies the old one's size, pose and
                                    // MTransform setting. OnChangeScaleForParent(Vector3.one) then
                                    // applies them to its scale.
                                    temp.useMTransform = item.useMTransform;
                                    temp.MTransform = item.MTransform;
                                    temp.OnChangeScaleForParent(Vector3.one);
                                    willBeDeleteModelGroupCtl.Add(item);
                                    if (targetMgc.Count > 0 && targetMgc.Contains(item))
                                    {
                                        willBeSelectModelGroupCtl.Add(temp);
                                    }
                                }
                            }
                            else
                            {
                                // No handle yet: create one at zero position and rotation with the
                                // prefab's real size, then place it by door type.
                                GameObject targetModel = Instantiate(_obj as GameObject);
                                ModelGroupCtl temp = targetModel.GetComponent<ModelGroupCtl>();
                                temp.componentType = ComponentType.拉手;
                                ModelViewer.ActivateModelViewer.AddModel(targetModel, selectColumnArks[i].doors[j].transform, true, true);
                                Vector3 sz = Vector3.zero;
                                Vector3 po = Vector3.zero;
                                Vector3 rt = Vector3.zero;
                                sz = new Vector3(temp.realWidth, temp.realHigh, temp.realThick);
                                if (cm != null)
                                {
                                    cm.SetSize(sz);
                                    cm.SetPos(po * 1000f);
                                    cm.SetRot(rt);
                                    JsonConvertModel.Instance.ModelGroupInit(targetModel, cm, true);
                                }
                                else
                                    JsonConvertModel.Instance.ModelGroupInit(targetModel, componentModel, selectColumnArks[i].doors[j], po, sz, rt);
                                // Placement: a 平开门 opening LeftOrRight gets RightCenter. UpOrDown
                                // gets BottomCenter when mirrorYValue is 1, else TopCenter. A 抽面
                                // gets Center. Any other direction leaves the handle at zero.
                                switch (child_mgc.componentType)
                                {
                                    case ComponentType.平开门:
                                        DoorDirection openDoorDirection = selectColumnArks[i].doors[j].openDoorDirection;
                                        switch (openDoorDirection)
                                        {
                                            case DoorDirection.LeftOrRight:
                                                SetLaShouPos(SpriteAlignment.RightCenter, temp);
                                                break;
                                            case DoorDirection.UpOrDown:
                                                if (child_mgc.mirrorYValue == 1)
                                                {
                                                    SetLaShouPos(SpriteAlignment.BottomCenter, temp);
                                                }
                                                else
                                                {
                                                    SetLaShouPos(SpriteAlignment.TopCenter, temp);
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case ComponentType.抽面:
                                        SetLaShouPos(SpriteAlignment.Center, temp);
                                        break;
                                }
                            }
                            // A door with a deformed value re-applies its own size so its
                            // children, the new handle included, follow the deformation.
                            if (child_mgc != null && child_mgc.deformed != null)
                                child_mgc.OnChangeScale(child_mgc.GetSize);
                        }
                    }
                }
            }
        }
        else
        {
            // Without selected columns, only handles in targetMgc are replaced; duplicates and
            // null entries are dropped first.
            List<ModelGroupCtl> cts = new List<ModelGroupCtl>();
            for (int i = 0; i < targetMgc.Count; i++)
            {
                if (targetMgc[i] != null)
                {
                    if (targetMgc[i].componentType == ComponentType.拉手)
                    {
                        if (!cts.Contains(targetMgc[i]))
                        {
                            cts.Add(targetMgc[i]);
                        }
                    }
                }
            }
            targetNum = cts.Count;
            if (cts.Count > 0)
            {
                for (int i = 0; i < cts.Count; i++)
                {
                    // Each replacement is attached under the old handle's parent, whatever its
                    // type.
                    ModelGroupCtl choumian = cts[i].parentModelGroupCtl;
                    GameObject targetModel = Instantiate(_obj as GameObject);
                    ModelGroupCtl temp = targetModel.GetComponent<ModelGroupCtl>();
                    ModelViewer.ActivateModelViewer.AddModel(targetModel, choumian.transform, true, true);
                    Vector3 sz = new Vector3(cts[i].zoomWidth, cts[i].zoomHigh, cts[i].zoomThick);
                    if (cm != null)
                    {
                        cm.SetSize(sz);
                        cm.SetPos(cts[i].GetLocalPositon() * 1000f);
                        cm.SetRot(cts[i].transform.localEulerAngles);
                        JsonConvertModel.Instance.ModelGroupInit(targetModel, cm, true);
                    }
                    else
                        JsonConvertModel.Instance.ModelGroupInit(targetModel, componentModel, choumian, cts[i].GetLocalPositon(), sz, cts[i].transform.localEulerAngles);

                    temp.useMTransform = cts[i].useMTransform;
                    temp.MTransform = cts[i].MTransform;
                    temp.OnChangeScaleForParent(Vector3.one);
                    if (choumian != null && choumian.deformed != null)
                        choumian.OnChangeScale(choumian.GetSize);
                    willBeDeleteModelGroupCtl.Add(cts[i]);
                    if (targetMgc.Count > 0 && targetMgc.Contains(cts[i]))
                    {
                        willBeSelectModelGroupCtl.Add(temp);
                    }
                }
            }
        }

        // targetNum of 0 means no door or handle was found to work on. The user then sees hint
        // text id "43" in a frame view.
        if (targetNum == 0)
        {
            Debug.LogError("选择的列柜中还有列柜未添加柜体！请先添加柜体！");
            UIMgr.Instance.Open("HintFrameView", false, (obj) =>
            {
                HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("43"));
            });
        }
    }

    /// <summary>
    /// Places an existing GameObject, not a copy of it, under root, and sets it up from config.
    /// </summary>
    private void AddCustomModel(BelraDor.BasicComponent config, GameObject target, ModelGroupCtl root, RaycastHit? hit = null, Action<ModelGroupCtl> Call = null)
    {

        // Any missing argument makes the call a no-op, and Call is not invoked.
        if (target == null || root == null || config == null)
        {
            return;
        }
        ModelGroupCtl temp = target.GetComponent<ModelGroupCtl>();
        ModelViewer.ActivateModelViewer.AddModel(temp.gameObject, root.transform, true,true);
        JsonConvertModel.Instance.ModelGroupInit(temp.gameObject, config);
        Vector3 localPos = Vector3.zero;
        // Half the height in millimetres / 1000 is added upward, so the model's base sits on the
        // hit point. For example, a height of 600 lifts it 0.3 above the point, or above the
        // origin when there is no hit.
        if (hit != null)
        {
            localPos = hit.Value.point + Vector3.up * temp.zoomHigh / 2000f;
        }
        else
        {
            localPos = Vector3.up * temp.zoomHigh / 2000f;
        }
        temp.SetPosition(localPos);
        // With a callback, the caller takes over, and the model is neither queued for selection
        // nor finished here.
        if (Call != null)
        {
            Call(temp);
            return;
        }
        // Without a callback, the model is queued for selection before
        // AddColumnArkOrComponentFinish completes the add.
        willBeSelectModelGroupCtl.Add(temp);
        AddColumnArkOrComponentFinish();
    }
}
