/*
 * Creates door and drawer-face parts on the wardrobe frame held in modelFrames. There are two
 * modes: a copy mode that hands the new controller to a callback, and a placement mode that queues
 * new parts in willBeSelectModelGroupCtl and replaced parts in willBeDeleteModelGroupCtl. Each
 * part is cloned from a prefab, parented through ActivateModelViewer.AddModel, sized and
 * positioned, initialised by JsonConvertModel, and registered with AddMen on its owning
 * controller. Initialisation uses either a ComponentModel, which receives positions multiplied by
 * 1000, or the BasicComponent overload, which receives them unscaled. The non-callback door path
 * always finishes with JudgeSelect. GetChouTi repeats the drawer lookup used by the drawer method.
 */
using System;
using System.Collections.Generic;
using BelraDor;
using UnityEngine;
using ModelClass;
using Newtonsoft.Json;
using Config;
using static ModelViewer;
using LitJson;
using Unity.Mathematics;
using System.Xml.XPath;

public partial class CoumnArkDesignCtl : MonoBehaviour
{
    #region 外部系列的拼接衣柜的操作方法

    /// <summary>
    /// Adds hinged-door parts. With Call set, it copies a door next to the first selected part and
    /// passes the new controller to Call. Otherwise it works on modelFrames and chooses a branch
    /// from hit, the frame's existing doors and its corner roots. When cm is given, the computed
    /// size, position and rotation are written into cm and cm drives initialisation. Otherwise the
    /// same values go to the BasicComponent overload of ModelGroupInit.
    /// </summary>
    private void AddComponent_PinKaiMen(object _obj, BasicComponent componentModel
        , Action<ModelGroupCtl> Call = null, ComponentModel cm = null, RaycastHit? hit = null)
    {
        // Copy path. It reads selectModelGroupCtls[0], so a selection must exist. If that
        // selection has no parent controller, nothing is created and Call is never invoked.
        if (Call != null)
        {
            ModelGroupCtl superParentModelgroupCtl = selectModelGroupCtls[0].parentModelGroupCtl;
            if (superParentModelgroupCtl != null)
            {
                // The clone is parented under the selection's parent. After initialisation it is
                // registered with the column ark reached from that parent, not with modelFrames.
                GameObject obj = Instantiate(_obj as GameObject);
                ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                ActivateModelViewer.AddModel(obj, superParentModelgroupCtl.transform);
                if (cm != null)
                {
                    JsonConvertModel.Instance.ModelGroupInit(obj, cm);
                }
                else
                {
                    JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, superParentModelgroupCtl);
                }
                superParentModelgroupCtl.GetCoumnArk().AddMen(mgc);
                Call(mgc);
            }
        }
        else
        {
            Config.Catalogue catalogue = componentModel.GetCatalogue();

            // Cleared first so that only parts added by this call are selected when JudgeSelect
            // runs.
            willBeSelectModelGroupCtl.Clear();
            ModelGroupCtl gameObject = this.modelFrames;
            List<ModelGroupCtl> pks = gameObject.GetPingKais();
            // A frame that already has parts from GetYiMens but no doors from GetPingKais is
            // refused. Message id 55 is shown for 3 seconds and nothing is queued.
            if (gameObject.GetYiMens().Count > 0 && pks.Count == 0)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj) =>
                {
                    HintInfoView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("55"), 3f);
                });
                return;
            }
            // With a raycast hit, every path inside this block ends in JudgeSelect and returns, so
            // the no-hit logic below never runs for it.
            if (hit != null)
            {
                // With an empty selection or a null first entry, nothing is placed and only
                // JudgeSelect runs.
                if (selectModelGroupCtls.Count > 0 && selectModelGroupCtls[0] != null)
                {
                    switch (selectModelGroupCtls[0].componentType)
                    {
                        case ComponentType.平开门: //更换门板
                            ModelGroupCtl parentModelGroupCtl = selectModelGroupCtls[0].parentModelGroupCtl;
                            GameObject obj = Instantiate(_obj as GameObject);
                            ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(obj, parentModelGroupCtl.transform);
                            // The replacement copies the old door's size, local position, rotation
                            // and both mirror flags, so it occupies the same slot under the same
                            // parent.
                            var doorSize = selectModelGroupCtls[0].GetSize;
                            var doorPos = selectModelGroupCtls[0].GetLocalPositon();
                            var doorRot = selectModelGroupCtls[0].LocalEulerAngles;
                            if (cm != null)
                            {
                                cm.SetSize(doorSize);
                                cm.SetPos(doorPos * 1000);
                                cm.SetRot(doorRot);
                                cm.mirror_x = selectModelGroupCtls[0].mirrorXValue;
                                cm.mirror_y = selectModelGroupCtls[0].mirrorYValue;
                                JsonConvertModel.Instance.ModelGroupInit(obj, cm);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, parentModelGroupCtl, doorPos, doorSize, doorRot
                                    ,selectModelGroupCtls[0].mirrorXValue, selectModelGroupCtls[0].mirrorYValue);
                            }
                            // ReplaceDoorPlank receives the new and old doors while both still
                            // exist. The old door is only queued for deletion here, not removed.
                            FCLComm.ReplaceDoorPlank(mgc, selectModelGroupCtls[0]);
                            gameObject.AddMen(mgc);
                            willBeDeleteModelGroupCtl.Add(selectModelGroupCtls[0]);
                            willBeSelectModelGroupCtl.Add(mgc);
                            JudgeSelect();
                            return;
                        case ComponentType.外框: //更换挡板
                            break;
                        // Any selected type other than 平开门 or 外框 ends the placement without adding
                        // anything.
                        default:
                            JudgeSelect();
                            return;
                    }
                    // Only a 外框 selection reaches this point. The hit point is taken into
                    // frame-local space and scaled by 1000, as are the frame's min and max
                    // corners. GetRelationForPointAndRectangle then classifies the point against
                    // that rectangle with a tolerance of 5. Code 0 searches for an interior gap.
                    // Codes 1 to 4 lead to LeftRoot, RightRoot, UpRoot and DownRoot respectively.
                    // Any other code adds nothing.
                    int relation = 0;
                    if (hit != null)
                    {
                        Vector3 vector = gameObject.thisTran.InverseTransformPoint((hit.Value.point)) * 1000;
                        List<Vector3> points = gameObject.GetMinAndMaxPoint(true, true);
                        relation = FCLComm.GetRelationForPointAndRectangle(points[0] * 1000, points[1] * 1000, vector, 5);
                    }

                    GameObject go = null;
                    ModelGroupCtl ctl = null;
                    Vector3 size = Vector3.zero;
                    Vector3 pos = Vector3.zero;
                    switch (relation)
                    {
                        case 0:
                            List<ComponentType> componentTypes = new List<ComponentType>();
                            componentTypes.Add(ComponentType.横板);
                            componentTypes.Add(ComponentType.竖板);
                            // The point is recomputed in the same frame-local millimetres for the
                            // gap search.
                            Vector3 vector = gameObject.thisTran.InverseTransformPoint((hit.Value.point)) * 1000;
                            // This looks for the gap bounded by 横板 and 竖板 parts around the point.
                            // If none is found, ctl stays null and nothing is added.
                            AreaInfo areaInfo = FCLComm.GetInterspaceForArk(gameObject, componentTypes, vector);
                            if (areaInfo != null)
                            {
                                go = Instantiate(_obj as GameObject);
                                ctl = go.GetComponent<ModelGroupCtl>();
                                ActivateModelViewer.AddModel(go, gameObject.thisTran);
                                // The panel grows by MinBoardThickness on each side in width and
                                // height. Its depth comes from the new prefab's realThick.
                                size = new Vector3(areaInfo.Size.x, areaInfo.Size.y, ctl.realThick) + new Vector3(FCLComm.MinBoardThickness, FCLComm.MinBoardThickness, 0f) * 2;
                                // The gap centre is shifted by thickness_Left and thickness_Down,
                                // and x is also recentred by half zoomWidth. For example, Center.x
                                // 300, thickness_Left 18 and zoomWidth 1000 give 300 + 18 − 500 =
                                // −182 mm, stored as −0.182.
                                pos = new Vector3(areaInfo.Center.x + gameObject.thickness_Left - gameObject.zoomWidth / 2, areaInfo.Center.y + gameObject.thickness_Down, 0) / 1000;
                                if (cm != null)
                                {
                                    cm.SetSize(size);
                                    cm.SetPos(pos * 1000);
                                    JsonConvertModel.Instance.ModelGroupInit(go, cm);
                                }
                                else
                                {
                                    JsonConvertModel.Instance.ModelGroupInit(go, componentModel, gameObject, pos, size);
                                }
                            }
                            break;
                        // Codes 1 to 4 share one pattern. The panel is parented under the matching
                        // root, takes that root's full GetSize, and is placed half the root's
                        // height up from the root's origin.
                        case 1:
                            go = Instantiate(_obj as GameObject);
                            ctl = go.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(go, gameObject.LeftRoot.thisTran);
                            size = gameObject.LeftRoot.GetSize;
                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(Vector3.up * size.y / 2);
                                JsonConvertModel.Instance.ModelGroupInit(go, cm);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(go, componentModel, gameObject, (Vector3.up * size.y/2) / 1000, size, Vector3.zero);
                            }
                            // Edge panels are locked. Panels placed into an interior gap (code 0)
                            // are left unlocked.
                            ctl.isLock = true;
                            break;
                        case 2:
                            go = Instantiate(_obj as GameObject);
                            ctl = go.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(go, gameObject.RightRoot.thisTran);
                            size = gameObject.RightRoot.GetSize;

                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(Vector3.up * size.y / 2);
                                JsonConvertModel.Instance.ModelGroupInit(go, cm);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(go, componentModel, gameObject, (Vector3.up * size.y / 2) / 1000, size, Vector3.zero);
                            }
                            ctl.isLock = true;
                            break;
                        case 3:
                            go = Instantiate(_obj as GameObject);
                            ctl = go.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(go, gameObject.UpRoot.thisTran);
                            size = gameObject.UpRoot.GetSize;
                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(Vector3.up * size.y / 2);
                                JsonConvertModel.Instance.ModelGroupInit(go, cm);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(go, componentModel, gameObject, (Vector3.up * size.y / 2) / 1000, size, Vector3.zero);
                            }
                            ctl.isLock = true;
                            break;
                        case 4:
                            go = Instantiate(_obj as GameObject);
                            ctl = go.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(go, gameObject.DownRoot.thisTran);
                            size = gameObject.DownRoot.GetSize;
                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(Vector3.up * size.y / 2);
                                JsonConvertModel.Instance.ModelGroupInit(go, cm);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(go, componentModel, gameObject, (Vector3.up * size.y / 2) / 1000, size, Vector3.zero);
                            }
                            ctl.isLock = true;
                            break;
                    }
                    // ctl is null when the gap search fails or relation is outside 0 to 4. In that
                    // case nothing is registered or selected.
                    if (ctl != null)
                    {
                        gameObject.AddMen(ctl);
                        // For catalogues under 147, a part whose GetPositon().y is below 1 and
                        // whose Y mirror is still 1 is flipped to −1. The same check recurs in the
                        // frame-filling and door-swapping paths below.
                        if (ConfigDataManger.Instance.IsChildCatalogue(catalogue, 147) && ctl.GetPositon().y < 1 && ctl.mirrorYValue == 1)
                        {
                            ctl.SetYMirror(-1);
                        }
                        willBeSelectModelGroupCtl.Add(ctl);
                    }
                }
                JudgeSelect();
                return;
            }
            // No hit and no existing doors: the whole frame, or its corner roots, gets new doors.
            if (pks.Count == 0)
            {
                //判断是否是转角类型，如果转角类型那么特殊处理
                if (gameObject.IsCornerColumnArk())
                {
                    // Front_CornerRoot takes precedence. When it exists, only it receives a door
                    // and the other two corner roots are ignored.
                    if (gameObject.Front_CornerRoot != null)
                    {
                        ModelGroupCtl superParentModelgroupCtl = gameObject.Front_CornerRoot;
                        GameObject obj = Instantiate(_obj as GameObject);
                        ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                        ActivateModelViewer.AddModel(obj, superParentModelgroupCtl.thisTran);

                        Vector3 size = new Vector3(superParentModelgroupCtl.zoomWidth, superParentModelgroupCtl.zoomHigh, mgc.realThick);
                        // y centres the door between the inner faces of the top and bottom boards.
                        // (H − up − down)/2 + down − H/2 reduces to (down − up)/2 plus the centre
                        // offset's y. For example, up 18 and down 25 give 3.5 + offset.y. z is the
                        // centre offset's z minus half of zoomThick.
                        Vector3 pos = new Vector3(0, (superParentModelgroupCtl.zoomHigh - superParentModelgroupCtl.thickness_Up - superParentModelgroupCtl.thickness_Down) / 2
                            + superParentModelgroupCtl.thickness_Down + superParentModelgroupCtl.GetCenterOffset().y - (superParentModelgroupCtl.zoomHigh / 2)
                            , superParentModelgroupCtl.GetCenterOffset().z - (superParentModelgroupCtl.zoomThick / 2)) / 1000;
                        if (cm != null)
                        {
                            cm.SetSize(size);
                            cm.SetPos(pos * 1000);
                            JsonConvertModel.Instance.ModelGroupInit(obj, cm);
                        }
                        else
                        {
                            JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, superParentModelgroupCtl, pos, size);
                        }
                        superParentModelgroupCtl.AddMen(mgc);
                        willBeSelectModelGroupCtl.Add(mgc);
                    }
                    else
                    {
                        // Without Front_CornerRoot, each of the two corner roots that exists gets
                        // its own door, so zero, one or two doors may be created.
                        if (gameObject.Front_LeftCornerRoot != null)
                        {
                            ModelGroupCtl superParentModelgroupCtl = gameObject.Front_LeftCornerRoot;
                            GameObject obj = Instantiate(_obj as GameObject);
                            ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(obj, superParentModelgroupCtl.thisTran);

                            // This door is 20 mm narrower and moved −10 mm in x. Its left edge
                            // therefore stays at −W/2 while its right edge sits 20 mm in. For
                            // example, W 800 gives width 780 centred at −10, spanning −400 to 380.
                            Vector3 size = new Vector3(superParentModelgroupCtl.zoomWidth - 20, superParentModelgroupCtl.zoomHigh, mgc.realThick);
                            Vector3 pos = new Vector3(-10, (superParentModelgroupCtl.zoomHigh - superParentModelgroupCtl.thickness_Up - superParentModelgroupCtl.thickness_Down) / 2
                                + superParentModelgroupCtl.thickness_Down + superParentModelgroupCtl.GetCenterOffset().y -  (superParentModelgroupCtl.zoomHigh / 2)
                                , superParentModelgroupCtl.GetCenterOffset().z - (superParentModelgroupCtl.zoomThick / 2)) / 1000;
                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(pos * 1000);
                                JsonConvertModel.Instance.ModelGroupInit(obj, cm);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, superParentModelgroupCtl, pos, size);
                            }
                            superParentModelgroupCtl.AddMen(mgc);
                            willBeSelectModelGroupCtl.Add(mgc);
                        }
                        if (gameObject.Left_RightCornerRoot  != null)
                        {
                            ModelGroupCtl superParentModelgroupCtl = gameObject.Left_RightCornerRoot;
                            GameObject obj = Instantiate(_obj as GameObject);
                            ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(obj, superParentModelgroupCtl.thisTran);

                            Vector3 size = new Vector3(superParentModelgroupCtl.zoomWidth, superParentModelgroupCtl.zoomHigh, mgc.realThick);
                            Vector3 pos = new Vector3(0, (superParentModelgroupCtl.zoomHigh - superParentModelgroupCtl.thickness_Up - superParentModelgroupCtl.thickness_Down) / 2
                                + superParentModelgroupCtl.thickness_Down + superParentModelgroupCtl.GetCenterOffset().y - (superParentModelgroupCtl.zoomHigh / 2)
                                , superParentModelgroupCtl.GetCenterOffset().z - (superParentModelgroupCtl.zoomThick / 2)) / 1000;
                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(pos * 1000);
                                JsonConvertModel.Instance.ModelGroupInit(obj, cm);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, superParentModelgroupCtl, pos, size);
                            }
                            superParentModelgroupCtl.AddMen(mgc);
                            willBeSelectModelGroupCtl.Add(mgc);
                        }
                    }
                }
                else
                {
                    // The frame width, rounded to an integer, selects a range standard. A null or
                    // empty result, or a first entry of 1, gives one door. Any other first entry
                    // gives two equal doors.
                    var standard = ConfigDataManger.Instance.GetRangeStandard(Mathf.RoundToInt(gameObject.zoomWidth));
                    if (standard == null || standard.Count == 0 || standard[0] == 1)
                    {
                        GameObject obj = Instantiate(_obj as GameObject);
                        ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                        ActivateModelViewer.AddModel(obj, gameObject.thisTran);

                        // The default height is the inner opening plus verticalHingedDoorThick at
                        // each end. When the frame is selectAreaMGC or has type 方向, the door spans
                        // the full zoomHigh instead.
                        Vector3 size = new Vector3(gameObject.zoomWidth, gameObject.zoomHigh - gameObject.thickness_Up - gameObject.thickness_Down + 2 * FCLComm.verticalHingedDoorThick, mgc.realThick);
                        if (gameObject == selectAreaMGC || gameObject.componentType == ComponentType.方向)
                        {
                            size = new Vector3(gameObject.zoomWidth, gameObject.zoomHigh, mgc.realThick);
                        }
                        Vector3 pos = new Vector3(0, (gameObject.zoomHigh - gameObject.thickness_Up - gameObject.thickness_Down) / 2
                            + gameObject.thickness_Down + gameObject.GetCenterOffset().y - (gameObject.zoomHigh / 2)
                            , gameObject.GetCenterOffset().z - (gameObject.zoomThick / 2)) / 1000;
                        if (cm != null)
                        {
                            cm.SetSize(size);
                            cm.SetPos(pos * 1000);
                            JsonConvertModel.Instance.ModelGroupInit(obj, cm);
                        }
                        else
                        {
                            JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, gameObject, pos, size);
                        }
                        gameObject.AddMen(mgc);
                        if (ConfigDataManger.Instance.IsChildCatalogue(catalogue, 147) && mgc.GetPositon().y < 1 && mgc.mirrorYValue == 1)
                        {
                            mgc.SetYMirror(-1);
                        }

                        willBeSelectModelGroupCtl.Add(mgc);
                    }
                    else
                    {
                        // This is the frame's left edge in metres, the starting point for laying
                        // two doors side by side.
                        Vector3 currentPos = -new Vector3(gameObject.zoomWidth / 1000f / 2, 0, 0);
                        for (int i = 0; i < 2; i++)
                        {
                            GameObject obj = Instantiate(_obj as GameObject);
                            ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(obj, gameObject.thisTran);
                            Vector3 size = new Vector3((float)gameObject.zoomWidth / 2, gameObject.zoomHigh - gameObject.thickness_Up - gameObject.thickness_Down + 2 * FCLComm.verticalHingedDoorThick, mgc.realThick);
                            if (gameObject == selectAreaMGC || gameObject.componentType == ComponentType.方向)
                            {
                                size = new Vector3((float)gameObject.zoomWidth / 2, gameObject.zoomHigh, mgc.realThick);
                            }
                            // x is worked out in millimetres as −W/2 + half a door + i door
                            // widths. For example, W 1000 gives doors 500 wide, centred at −250
                            // for i 0 and at 250 for i 1.
                            Vector3 pos = new Vector3(currentPos.x * 1000 + size.x / 2  + i * size.x, (gameObject.zoomHigh - gameObject.thickness_Up - gameObject.thickness_Down) / 2
                                + gameObject.thickness_Down + gameObject.GetCenterOffset().y - (gameObject.zoomHigh / 2)
                                , gameObject.GetCenterOffset().z - (gameObject.zoomThick / 2)) / 1000;
                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(pos * 1000);
                                JsonConvertModel.Instance.ModelGroupInit(obj, cm);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, gameObject, pos, size);
                            }
                            gameObject.AddMen(mgc);
                            // Only the second door is mirrored on X, after it is registered, so
                            // the pair is symmetric about the frame centre.
                            if (i == 1)
                            {
                                mgc.SetXMirror(-1);
                            }
                            if (ConfigDataManger.Instance.IsChildCatalogue(catalogue, 147) && mgc.GetPositon().y < 1 && mgc.mirrorYValue == 1)
                            {
                                mgc.SetYMirror(-1);
                            }
                            willBeSelectModelGroupCtl.Add(mgc);
                        }
                    }
                }
            }
            #region 平开门扩散波
            else
            {
                // Existing doors: replaced collects, in the original order, either each kept door
                // or its new replacement. It becomes the frame's doors list at the end.
                List<ModelGroupCtl> replaced = new List<ModelGroupCtl>();
                List<ModelGroupCtl> temp_doors = new List<ModelGroupCtl>();
                temp_doors.AddRange(gameObject.doors); //移除遍历所使用的列表中的指定项
                // allSelect is true when the frame itself is not selected. In that case only
                // selected doors are swapped. If the frame is selected, or nothing is selected,
                // every 平开门 door is swapped.
                bool allSelect = !selectModelGroupCtls.Contains(gameObject);
                for (int i = 0; i < temp_doors.Count; i++)
                {
                    ModelGroupCtl push = temp_doors[i];

                    if (push == null)
                        continue;
                    ModelGroupCtl parent = push.parentModelGroupCtl;
                    // A door without a parent controller is re-created under the frame.
                    if (parent == null)
                    {
                        parent = gameObject;
                    }
                    if (allSelect && selectModelGroupCtls.Count > 0 && !selectModelGroupCtls.Contains(push)) // 我只有一个柜子，但是选中的就是存在的，选中的就是我，那么所有的门都不进行选中替换
                    {
                        if (!replaced.Contains(push))
                            replaced.Add(push);
                    }
                    else
                    {
                        // Only 平开门 entries are replaced. Any other entry in doors is kept
                        // unchanged.
                        if (push.componentType == ComponentType.平开门)
                        {
                            GameObject obj = Instantiate(_obj as GameObject);
                            ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(obj, parent.thisTran);
                            // The old door's own zoomThick is kept, not the new prefab's
                            // realThick. Its position, rotation, mirror flags, lock state and
                            // openDoorDirection are carried over as well.
                            Vector3 size = new Vector3(push.zoomWidth, push.zoomHigh, push.zoomThick);
                            
                            int mirrorXValue = push.mirrorXValue;
                            int mirrorYValue = push.mirrorYValue;
                            mgc.isLock = push.isLock;
                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(push.GetLocalPositon() * 1000);
                                cm.SetRot(push.transform.localEulerAngles);
                                cm.mirror_x = mirrorXValue;
                                cm.mirror_y = mirrorYValue;
                                JsonConvertModel.Instance.ModelGroupInit(obj, cm);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, parent, push != null ? push.GetLocalPositon() : Vector3.zero, size, push.transform.localEulerAngles,mirrorXValue,mirrorYValue);
                            }
                            mgc.openDoorDirection = push.openDoorDirection;
                            FCLComm.ReplaceDoorPlank(mgc, push);
                            // The new door takes the old one's place in replaced, and the old one
                            // is queued for deletion.
                            if (!replaced.Contains(mgc))
                                replaced.Add(mgc);
                            willBeSelectModelGroupCtl.Add(mgc);
                            willBeDeleteModelGroupCtl.Add(push);
                            if (ConfigDataManger.Instance.IsChildCatalogue(catalogue, 147) && mgc.GetPositon().y < 1 && mgc.mirrorYValue == 1)
                            {
                                mgc.SetYMirror(-1);
                            }
                        }
                        else
                        {
                            if (!replaced.Contains(push))
                                replaced.Add(push);
                        }
                    }
                }
                gameObject.doors = replaced;
            }
            #endregion
            // This runs for every no-hit outcome, including those where no door was created.
            JudgeSelect();
        }
    }

    /// <summary>
    /// Adds drawer-face parts. With Call set, it copies a face for the first selection and passes
    /// it to Call. Otherwise it gives each 外抽 drawer of modelFrames a face, replacing any face
    /// already there. On that second path the new face is initialised from componentModel only.
    /// </summary>
    private void AddComponent_ChouMian(object _obj, BasicComponent componentModel
        , Action<ModelGroupCtl> Call = null, ComponentModel cm = null, RaycastHit? hit = null)
    {
        if (Call != null)
        {
            // The copy path needs a selection. Without one it logs and returns, and Call is not
            // invoked.
            if (selectModelGroupCtls == null || selectModelGroupCtls.Count == 0)
            {
                Debug.Log("未输入复制的对象！数据出错！");
                return;
            }
            ModelGroupCtl superParentModelgroupCtl = selectModelGroupCtls[0].GetCoumnArk();
            GameObject obj = Instantiate(_obj as GameObject);
            ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
            // A selected 抽面 gets its copy as a sibling under the same parent. Any other selected
            // part becomes the copy's parent. Either way the copy is registered with the
            // selection's column ark.
            if (selectModelGroupCtls[0].componentType == ComponentType.抽面)
            {
                ActivateModelViewer.AddModel(obj, selectModelGroupCtls[0].parentModelGroupCtl.thisTran);
            }
            else
            {
                ActivateModelViewer.AddModel(obj, selectModelGroupCtls[0].thisTran);
            }
            
            if (cm != null)
            {
                JsonConvertModel.Instance.ModelGroupInit(obj, cm);
            }
            else
            {
                JsonConvertModel.Instance.ModelGroupInit(obj, componentModel);
            }
            superParentModelgroupCtl.AddMen(mgc);
            Call(mgc);
        }
        else
        {
            List<ModelGroupCtl> aims = new List<ModelGroupCtl>();

            List<ComponentType> requestStandard = new List<ComponentType> { ComponentType.内抽, ComponentType.外抽 };
            // At least one 内抽 or 外抽 drawer must exist. With none, message id 13 is shown and
            // nothing is added.
            List<ModelGroupCtl> chouTi = this.modelFrames.GetMGCsForChildOnType(requestStandard, true, false, true); //所有抽屉

            if (chouTi.Count <= 0)
            {
                Debug.LogError("所选柜体中未添加抽屉，无法添加抽屉板!");
                UIMgr.Instance.Open("HintFrameView", false, (obj) =>
                {
                    HintFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("13"));
                });
                return;
            }

            // As with doors, a frame that has GetYiMens parts but no drawer faces yet is refused.
            // Message id 59 is shown for 3 seconds.
            if (this.modelFrames.GetYiMens().Count > 0 && this.modelFrames.GetChouMians().Count == 0)
            {
                UIMgr.Instance.Open("HintInfoView", false, (obj1) =>
                {
                    obj1.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("59"), 3f);
                });
                return;
            }

            // allSelect is true when modelFrames itself is not selected. In that case a drawer
            // gets a new face only if the drawer or its current face is selected.
            bool allSelect = !selectModelGroupCtls.Contains(this.modelFrames); //如果全部被选中分析一下 所有盒子是不是都包括选取的对象
            // Only 外抽 drawers are given faces. 内抽 drawers count toward the check above but are not
            // iterated here.
            List<ModelGroupCtl> outerRelease = this.modelFrames.GetMGCsForChildOnType(ComponentType.外抽, true, false);
            FCLComm.IsSameLPX(outerRelease);
            FCLComm.IsSameLPY(outerRelease);
            {
                foreach (var push in outerRelease)
                {
                    // innerRelease is the drawer's first 抽面 child, or null when the drawer has
                    // none.
                    ModelGroupCtl innerRelease = null;
                    List<ModelGroupCtl> mfs = push.GetMGCsForChildOnType(ComponentType.抽面, true, false); //当前外抽下的抽面
                    if (mfs.Count > 0)
                    {
                        innerRelease = mfs[0];
                    }
                    // When there is no face, Contains(null) is false, so only selecting the drawer
                    // itself lets it through.
                    if (allSelect && selectModelGroupCtls.Count > 0 && !selectModelGroupCtls.Contains(innerRelease) && !selectModelGroupCtls.Contains(push) )
                    {
                        continue;
                    }

                    GameObject obj = Instantiate(_obj as GameObject);
                    ModelGroupCtl mgc = obj.GetComponent<ModelGroupCtl>();
                    // The new face is parented under the drawer's transform but registered with
                    // modelFrames through AddMen.
                    ActivateModelViewer.AddModel(obj, push.transform);
                    if (innerRelease == null)
                    {
                        // A fresh face covers the drawer's width and height, takes the prefab's
                        // realThick as its depth, and is given a zero position.
                        Vector3 size = new Vector3(push.zoomWidth, push.zoomHigh, mgc.realThick);
                        Vector3 pos = Vector3.zero;

                        JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, this.modelFrames, pos, size);
                        this.modelFrames.AddMen(mgc);

                        willBeSelectModelGroupCtl.Add(mgc);
                    }
                    else
                    {
                        // Replacing keeps the old face's full size, including its zoomThick, and
                        // its local position. The old face is removed from modelFrames with
                        // RemoveMen before the new one is added, and it is also queued for
                        // deletion.
                        Vector3 size = new Vector3(innerRelease.zoomWidth, innerRelease.zoomHigh, innerRelease.zoomThick);
                        Vector3 pos = innerRelease.GetLocalPositon();

                        JsonConvertModel.Instance.ModelGroupInit(obj, componentModel, this.modelFrames, pos, size);
                        this.modelFrames.RemoveMen(innerRelease);
                        FCLComm.ReplaceDoorPlank(mgc, innerRelease);
                        willBeDeleteModelGroupCtl.Add(innerRelease);
                        this.modelFrames.AddMen(mgc);
                        willBeSelectModelGroupCtl.Add(mgc);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取可能存在的抽屉
    /// </summary>
    /// <returns></returns>
    private List<ModelGroupCtl> GetChouTi()
    {
        List<ModelGroupCtl> aims = new List<ModelGroupCtl>();
        // Runs the same 内抽 and 外抽 query with the same flags as AddComponent_ChouMian and returns
        // its result directly.
        List<ComponentType> requestStandard = new List<ComponentType> { ComponentType.内抽, ComponentType.外抽 };
        List<ModelGroupCtl> chouTi = this.modelFrames.GetMGCsForChildOnType(requestStandard, true, false,true); //所有抽屉
        return chouTi;
    }
    #endregion
}
