/*
 * Creates hinged-door components for cabinet columns by instantiating a prefab, initialising it
 * from either a supplied ComponentModel or the BasicComponent, and registering it with the owning
 * column through AddMen. With a callback, one door is added under the first target's parent and
 * handed back. Otherwise each selected column is processed in turn: a clicked existing door is
 * replaced, a click on an outer frame places a door in the clicked gap or on an edge root, a
 * column without doors gets corner, single or double doors, and a column with doors has its hinged
 * doors swapped. New doors go into willBeSelectModelGroupCtl and replaced doors into
 * willBeDeleteModelGroupCtl, and JudgeSelect runs after the work.
 */
using System;
using System.Collections.Generic;
using BelraDor;
using ModelClass;
using static ModelViewer;
using UnityEngine;

public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    /// <summary>
    /// 添加平开门：替换已有平开门，或按点击位置、柜体宽度为所选柜体创建平开门
    /// </summary>
    private void AddComponent_PinKaiMen(object _obj, BasicComponent componentModel, List<ModelGroupCtl> targetMgc, ModelGroupCtl root, Action<ModelGroupCtl> Call = null, ModelClass.ComponentModel cm = null, RaycastHit? hit = null)
    {
        // The callback path handles a single door and returns early. If the first target has no
        // parent nothing is created and the callback is never called, because the else branch is
        // not taken.
        if (Call != null)
        {
            // targetMgc must hold at least one element here. The door is placed under that
            // element's parent.
            ModelGroupCtl doorParent = targetMgc[0].parentModelGroupCtl;
            if (doorParent != null)
            {
                // _obj must be a GameObject whose root carries a ModelGroupCtl, or the cast and
                // GetComponent lookups yield null. The same requirement holds for every
                // Instantiate call below.
                GameObject copy = Instantiate(_obj as GameObject);
                ModelGroupCtl newDoor = copy.GetComponent<ModelGroupCtl>();
                // The copy is attached under its parent before ModelGroupInit runs. Each creation
                // path below keeps this order.
                ActivateModelViewer.AddModel(copy, doorParent.transform, true, true);
                if (cm != null)
                {
                    // A supplied ComponentModel carries its own size, position and rotation.
                    // Without one, the BasicComponent is used with null position, size and
                    // rotation and mirror values of 1.
                    JsonConvertModel.Instance.ModelGroupInit(copy, cm, true);
                }
                else
                {
                    JsonConvertModel.Instance.ModelGroupInit(copy, componentModel, doorParent, null, null, null, 1, 1);
                }
                // The door is registered with the column returned by GetCoumnArk for the parent
                // before being handed to the callback.
                doorParent.GetCoumnArk(null).AddMen(newDoor, true);
                Call(newDoor);
                return;
            }
        }
        else
        {
            // finishedCount is only incremented in the branch for columns without doors.
            int finishedCount = 0;
            List<ModelGroupCtl> arks = new List<ModelGroupCtl>();
            arks = selectColumnArks;
            Config.Catalogue catalogue = componentModel.GetCatalogue();
            // The columns to process are the current column selection, plus the selected area when
            // its parent is an outer frame.
            if (selectAreaMGC != null && selectAreaMGC.parentModelGroupCtl.componentType == ComponentType.外框)
            {
                arks.Add(selectAreaMGC);
            }
            // With nothing to process, hint text 61 is shown for 3 seconds and nothing is created.
            if (arks.Count < 1)
            {
                UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
                {
                    obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("61"), 3f);
                });
                return;
            }

            // The selection list is cleared so that only doors made by this call are selected
            // afterwards. The delete list is not cleared here.
            willBeSelectModelGroupCtl.Clear();
            for (int i = 0; i < arks.Count; i++)
            {
                ModelGroupCtl ark = arks[i];
                List<ModelGroupCtl> doors = ark.GetPingKais();
                // For the selected area, its own doors list is used instead of the result of
                // GetPingKais.
                if (ark == selectAreaMGC)
                {
                    doors = ark.doors;
                }
                // A column that has GetYiMens entries but none of the doors found above gets hint
                // text 55 and is skipped.
                if (ark.GetYiMens().Count > 0 && doors.Count == 0)
                {
                    UIMgr.Instance.Open("HintInfoView", false, (GameObject obj) =>
                    {
                        HintInfoView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("55"), 3f);
                    });
                    continue;
                }

                // A click position lets the first target decide placement. Only hinged-door and
                // outer-frame targets are handled; any other type, or a failed placement, falls
                // through to the door-count branches below.
                if (hit.HasValue)
                {
                    AreaInfo interspace = null;
                    bool isCreated = false;
                    if (targetMgc.Count > 0 && targetMgc[0] != null)
                    {
                        switch (targetMgc[0].componentType)
                        {
                            // A clicked hinged door is replaced in place by a copy taking its
                            // size, local position, rotation and both mirror values.
                            case ComponentType.平开门:
                                {
                                    // 选中的是门本身，则替换
                                    ModelGroupCtl target = targetMgc[0];
                                    ModelGroupCtl targetParent = target.parentModelGroupCtl;
                                    GameObject copy = Instantiate(_obj as GameObject);
                                    ModelGroupCtl newDoor = copy.GetComponent<ModelGroupCtl>();
                                    ActivateModelViewer.AddModel(copy, targetParent.transform, true, true);
                                    Vector3 size = target.GetSize;
                                    Vector3 localPos = target.GetLocalPositon();
                                    Vector3 localRot = target.LocalEulerAngles;
                                    if (cm != null)
                                    {
                                        cm.SetSize(size);
                                        // ComponentModel positions are 1000 times the local scene
                                        // position. That is why the BasicComponent path below
                                        // passes localPos unscaled.
                                        cm.SetPos(localPos * 1000f);
                                        cm.SetRot(localRot);
                                        cm.mirror_x = target.mirrorXValue;
                                        cm.mirror_y = target.mirrorYValue;
                                        JsonConvertModel.Instance.ModelGroupInit(copy, cm, true);
                                    }
                                    else
                                    {
                                        JsonConvertModel.Instance.ModelGroupInit(copy, componentModel, targetParent, localPos, size, localRot, target.mirrorXValue, target.mirrorYValue);
                                    }
                                    // ReplaceDoorPlank receives the new and old door while the old
                                    // one still exists. The old door is only queued for deletion,
                                    // not destroyed here.
                                    FCLComm.ReplaceDoorPlank(newDoor, target);
                                    ark.AddMen(newDoor, true);
                                    willBeDeleteModelGroupCtl.Add(target);
                                    willBeSelectModelGroupCtl.Add(newDoor);
                                    isCreated = true;
                                }
                                break;
                            // An outer-frame click is located relative to the column rectangle,
                            // using GetMinAndMaxPoint in the column's local space at the same 1000
                            // scale.
                            case ComponentType.外框:
                                {
                                    // 按点击位置判断在柜体内部空隙或四周边框上创建
                                    int relation = 0;
                                    if (hit.HasValue)
                                    {
                                        Vector3 hitLocal = ark.thisTran.InverseTransformPoint(hit.Value.point) * 1000f;
                                        List<Vector3> minAndMax = ark.GetMinAndMaxPoint(true, true);
                                        // The relation is computed with a tolerance of 5. Relation
                                        // 0 creates a door inside a gap, 1 to 4 place it on an
                                        // edge root, and any other value creates nothing.
                                        relation = FCLComm.GetRelationForPointAndRectangle((Vector2)(minAndMax[0] * 1000f), (Vector2)(minAndMax[1] * 1000f), (Vector2)hitLocal, 5);
                                    }
                                    GameObject copy = null;
                                    ModelGroupCtl newDoor = null;
                                    Vector3 size = Vector3.zero;
                                    Vector3 pos = Vector3.zero;
                                    switch (relation)
                                    {
                                        case 0:
                                            {
                                                // Only these three board types bound the gap that is
                                                // searched around the click point.
                                                List<ComponentType> boardTypes = new List<ComponentType>();
                                                boardTypes.Add(ComponentType.横板);
                                                boardTypes.Add(ComponentType.竖板);
                                                boardTypes.Add(ComponentType.免拉手);
                                                Vector3 clickPoint = ark.thisTran.InverseTransformPoint(hit.Value.point) * 1000f;
                                                interspace = FCLComm.GetInterspaceForArk(ark, boardTypes, clickPoint, (ModelGroupCtl)null);
                                                // If no gap contains the click, newDoor stays null.
                                                // Nothing is registered, and processing continues
                                                // with the door-count branches.
                                                if (interspace != null)
                                                {
                                                    copy = Instantiate(_obj as GameObject);
                                                    newDoor = copy.GetComponent<ModelGroupCtl>();
                                                    ActivateModelViewer.AddModel(copy, ark.thisTran, true, true);
                                                    // The door covers the gap plus MinBoardThickness on
                                                    // each side in width and height, so it overlaps the
                                                    // surrounding boards. For a 600 by 800 gap and
                                                    // thickness t the size is 600+2t by 800+2t. The
                                                    // depth is the prefab's realThick.
                                                    size = new Vector3(interspace.Size.x, interspace.Size.y, newDoor.realThick) + new Vector3(FCLComm.MinBoardThickness, FCLComm.MinBoardThickness, 0f) * 2f;
                                                    // The gap centre is shifted into column-centred
                                                    // coordinates and divided by 1000. For example, with
                                                    // zoomWidth 1000, thickness_Left 18 and centre x
                                                    // 300, x becomes 300+18-500 = -182, giving -0.182.
                                                    pos = new Vector3(interspace.Center.x + ark.thickness_Left - ark.zoomWidth / 2, interspace.Center.y + ark.thickness_Down, 0f) / 1000f;
                                                    if (cm != null)
                                                    {
                                                        cm.SetSize(size);
                                                        cm.SetPos(pos * 1000f);
                                                        JsonConvertModel.Instance.ModelGroupInit(copy, cm, true);
                                                    }
                                                    else
                                                    {
                                                        JsonConvertModel.Instance.ModelGroupInit(copy, componentModel, ark, pos, size, null, 1, 1);
                                                    }
                                                }
                                            }
                                            break;
                                        case 1:
                                        case 2:
                                        case 3:
                                        case 4:
                                            {
                                                // 1 左 2 右 3 上 4 下
                                                ModelGroupCtl sideRoot = relation == 1 ? ark.LeftRoot : relation == 2 ? ark.RightRoot : relation == 3 ? ark.UpRoot : ark.DownRoot;
                                                // The door is parented to the chosen edge root and
                                                // sized to it.
                                                copy = Instantiate(_obj as GameObject);
                                                newDoor = copy.GetComponent<ModelGroupCtl>();
                                                ActivateModelViewer.AddModel(copy, sideRoot.thisTran, true, true);
                                                size = sideRoot.GetSize;
                                                if (cm != null)
                                                {
                                                    cm.SetSize(size);
                                                    // Both branches place the door half its height above
                                                    // the root origin. The ComponentModel path uses
                                                    // size.y/2 and the BasicComponent path uses
                                                    // size.y/2000, which is the same point at the 1000
                                                    // scale.
                                                    cm.SetPos(Vector3.up * size.y / 2f);
                                                    JsonConvertModel.Instance.ModelGroupInit(copy, cm, true);
                                                }
                                                else
                                                {
                                                    JsonConvertModel.Instance.ModelGroupInit(copy, componentModel, ark, Vector3.up * size.y / 2000f, size, Vector3.zero, 1, 1);
                                                }
                                                // Doors placed on an edge root are marked locked.
                                                newDoor.isLock = true;
                                            }
                                            break;
                                    }
                                    // Registration, the catalogue 147 mirror rule and selection
                                    // only happen when one of the cases above produced a door.
                                    if (newDoor != null)
                                    {
                                        ark.AddMen(newDoor, true);
                                        // Under catalogue 147, a door whose position y is below 1
                                        // and is not yet Y-mirrored is mirrored vertically. The
                                        // same rule is repeated after every other creation path
                                        // except the corner ones.
                                        if (ConfigDataManger.Instance.IsChildCatalogue(catalogue, 147L) && newDoor.GetPositon().y < 1f && newDoor.mirrorYValue == 1)
                                        {
                                            newDoor.SetYMirror(-1, false, false);
                                        }
                                        willBeSelectModelGroupCtl.Add(newDoor);
                                        isCreated = true;
                                    }
                                }
                                break;
                        }
                        // Once a door is created from the click, the loop over columns ends, so
                        // remaining columns are not processed. The final JudgeSelect still runs.
                        if (isCreated)
                        {
                            break;
                        }
                    }
                }

                // A column without doors gets new ones: corner columns use their corner roots, and
                // other columns use one or two doors chosen by width.
                if (doors.Count == 0)
                {
                    if (ark.IsCornerColumnArk())
                    {
                        // A front corner root, when present, takes precedence; the left and right
                        // corner roots are only used when it is missing.
                        if (ark.Front_CornerRoot != null)
                        {
                            ModelGroupCtl frontRoot = ark.Front_CornerRoot;
                            GameObject copy = Instantiate(_obj as GameObject);
                            ModelGroupCtl newDoor = copy.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(copy, frontRoot.thisTran, true, true);
                            Vector3 size = new Vector3(frontRoot.zoomWidth, frontRoot.zoomHigh, newDoor.realThick);
                            // The y value centres the door on the inner height and z puts it on
                            // the front face. For example, with zoomHigh 2000, thickness_Up 18,
                            // thickness_Down 100 and zero offset, y = 941+100-1000 = 41, giving
                            // 0.041.
                            Vector3 pos = new Vector3(0, ((frontRoot.zoomHigh - frontRoot.thickness_Up - frontRoot.thickness_Down) / 2 + frontRoot.thickness_Down + frontRoot.GetCenterOffset().y) - (frontRoot.zoomHigh / 2f), frontRoot.GetCenterOffset().z - frontRoot.zoomThick / 2f) / 1000;
                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(pos * 1000);
                                JsonConvertModel.Instance.ModelGroupInit(copy, cm, true);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(copy, componentModel, frontRoot, pos, size, null, 1, 1);
                            }
                            frontRoot.AddMen(newDoor, true);
                            willBeSelectModelGroupCtl.Add(newDoor);
                        }
                        else
                        {
                            if (ark.Front_LeftCornerRoot != null)
                            {
                                ModelGroupCtl frontRoot = ark.Front_LeftCornerRoot;
                                GameObject copy = Instantiate(_obj as GameObject);
                                ModelGroupCtl newDoor = copy.GetComponent<ModelGroupCtl>();
                                ActivateModelViewer.AddModel(copy, frontRoot.thisTran, true, true);
                                // The left corner door is 20 narrower and shifted left by 10. Its
                                // left edge stays at -W/2 while its right edge stops 20 short of
                                // the root's right edge.
                                Vector3 size = new Vector3(frontRoot.zoomWidth - 20, frontRoot.zoomHigh, newDoor.realThick);
                                Vector3 pos = new Vector3(-10, ((frontRoot.zoomHigh - frontRoot.thickness_Up - frontRoot.thickness_Down) / 2 + frontRoot.thickness_Down + frontRoot.GetCenterOffset().y) - (frontRoot.zoomHigh / 2f), frontRoot.GetCenterOffset().z - frontRoot.zoomThick / 2f) / 1000;
                                if (cm != null)
                                {
                                    cm.SetSize(size);
                                    cm.SetPos(pos * 1000);
                                    JsonConvertModel.Instance.ModelGroupInit(copy, cm, true);
                                }
                                else
                                {
                                    JsonConvertModel.Instance.ModelGroupInit(copy, componentModel, frontRoot, pos, size, null, 1, 1);
                                }
                                frontRoot.AddMen(newDoor, true);
                                willBeSelectModelGroupCtl.Add(newDoor);
                            }
                            // This is checked independently, so a corner column can receive both a
                            // left-corner and a right-corner door.
                            if (ark.Left_RightCornerRoot != null)
                            {
                                ModelGroupCtl frontRoot = ark.Left_RightCornerRoot;
                                GameObject copy = Instantiate(_obj as GameObject);
                                ModelGroupCtl newDoor = copy.GetComponent<ModelGroupCtl>();
                                ActivateModelViewer.AddModel(copy, frontRoot.thisTran, true, true);
                                Vector3 size = new Vector3(frontRoot.zoomWidth, frontRoot.zoomHigh, newDoor.realThick);
                                Vector3 pos = new Vector3(0, ((frontRoot.zoomHigh - frontRoot.thickness_Up - frontRoot.thickness_Down) / 2 + frontRoot.thickness_Down + frontRoot.GetCenterOffset().y) - (frontRoot.zoomHigh / 2f), frontRoot.GetCenterOffset().z - frontRoot.zoomThick / 2f) / 1000;
                                if (cm != null)
                                {
                                    cm.SetSize(size);
                                    cm.SetPos(pos * 1000);
                                    JsonConvertModel.Instance.ModelGroupInit(copy, cm, true);
                                }
                                else
                                {
                                    JsonConvertModel.Instance.ModelGroupInit(copy, componentModel, frontRoot, pos, size, null, 1, 1);
                                }
                                frontRoot.AddMen(newDoor, true);
                                willBeSelectModelGroupCtl.Add(newDoor);
                            }
                        }
                    }
                    else
                    {
                        // 按柜体宽度标准决定单门或双门
                        List<int> rangeStandard = ConfigDataManger.Instance.GetRangeStandard(Mathf.RoundToInt((float)ark.zoomWidth));
                        // Full-size doors span the whole zoomHigh. They are used for the selected
                        // area or for a column of type 方向.
                        bool isFullSize = ark == selectAreaMGC || ark.componentType == ComponentType.方向;
                        // A missing or empty standard, or a first entry of 1, means one door; any
                        // other first entry produces two.
                        if (rangeStandard == null || rangeStandard.Count == 0 || rangeStandard[0] == 1)
                        {
                            GameObject copy = Instantiate(_obj as GameObject);
                            ModelGroupCtl newDoor = copy.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(copy, ark.thisTran, true, true);
                            // The default height is the inner height plus verticalHingedDoorThick
                            // at the top and bottom, so the door overlaps both horizontal boards.
                            Vector3 size = new Vector3(ark.zoomWidth, ark.zoomHigh - ark.thickness_Up - ark.thickness_Down + 2 * FCLComm.verticalHingedDoorThick, newDoor.realThick);
                            if (isFullSize)
                            {
                                size = new Vector3(ark.zoomWidth, ark.zoomHigh, newDoor.realThick);
                            }
                            // The door is centred on the inner height and placed on the front
                            // face, using the same formula as the corner doors with x = 0.
                            Vector3 pos = new Vector3(0f, (ark.zoomHigh - ark.thickness_Up - ark.thickness_Down) / 2 + ark.thickness_Down + ark.GetCenterOffset().y - ark.zoomHigh / 2f, ark.GetCenterOffset().z - ark.zoomThick / 2f) / 1000f;
                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(pos * 1000f);
                                JsonConvertModel.Instance.ModelGroupInit(copy, cm, true);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(copy, componentModel, ark, pos, size, null, 1, 1);
                            }
                            ark.AddMen(newDoor, true);
                            if (ConfigDataManger.Instance.IsChildCatalogue(catalogue, 147L) && newDoor.GetPositon().y < 1f && newDoor.mirrorYValue == 1)
                            {
                                newDoor.SetYMirror(-1, false, false);
                            }
                            willBeSelectModelGroupCtl.Add(newDoor);
                        }
                        else
                        {
                            // leftEdge is the column's left edge in scene units. It is used to lay
                            // the two half-width doors side by side.
                            Vector3 leftEdge = -new Vector3(ark.zoomWidth / 2000f, 0f, 0f);
                            for (int n = 0; n < 2; n++)
                            {
                                GameObject copy = Instantiate(_obj as GameObject);
                                ModelGroupCtl newDoor = copy.GetComponent<ModelGroupCtl>();
                                ActivateModelViewer.AddModel(copy, ark.thisTran, true, true);
                                Vector3 size = new Vector3(ark.zoomWidth / 2f, ark.zoomHigh - ark.thickness_Up - ark.thickness_Down + 2f * FCLComm.verticalHingedDoorThick, newDoor.realThick);
                                if (isFullSize)
                                {
                                    size = new Vector3(ark.zoomWidth / 2f, ark.zoomHigh, newDoor.realThick);
                                }
                                // Each door's centre is leftEdge plus half a door plus n door
                                // widths. For width 1000 each door is 500 wide, so x is -250 for n
                                // = 0 and 250 for n = 1, then divided by 1000.
                                Vector3 pos = new Vector3(leftEdge.x * 1000f + size.x / 2f + n * size.x, (ark.zoomHigh - ark.thickness_Up - ark.thickness_Down) / 2 + ark.thickness_Down + ark.GetCenterOffset().y - ark.zoomHigh / 2f, ark.GetCenterOffset().z - ark.zoomThick / 2f) / 1000f;
                                if (cm != null)
                                {
                                    cm.SetSize(size);
                                    cm.SetPos(pos * 1000f);
                                    JsonConvertModel.Instance.ModelGroupInit(copy, cm, true);
                                }
                                else
                                {
                                    JsonConvertModel.Instance.ModelGroupInit(copy, componentModel, ark, pos, size, null, 1, 1);
                                }
                                ark.AddMen(newDoor, true);
                                if (n == 1)
                                {
                                    // The right-hand door of the pair is mirrored on X.
                                    newDoor.SetXMirror(-1, false, false);
                                }
                                if (ConfigDataManger.Instance.IsChildCatalogue(catalogue, 147L) && newDoor.GetPositon().y < 1f && newDoor.mirrorYValue == 1)
                                {
                                    newDoor.SetYMirror(-1, false, false);
                                }
                                willBeSelectModelGroupCtl.Add(newDoor);
                            }
                        }
                    }
                    // JudgeSelect runs here when finishedCount equals the last index of arks, i.e.
                    // when this branch has been counted for all earlier columns.
                    if (finishedCount == arks.Count - 1)
                    {
                        JudgeSelect();
                    }
                    finishedCount++;
                }
                else
                {
                    // 替换柜体已有的平开门
                    List<ModelGroupCtl> newDoors = new List<ModelGroupCtl>();
                    // The current doors are copied first because ark.doors is replaced by the
                    // rebuilt list afterwards.
                    List<ModelGroupCtl> oldDoors = new List<ModelGroupCtl>();
                    oldDoors.AddRange(ark.doors);
                    // When targets exist but do not include this column, only doors that are
                    // themselves targets are replaced. Every other door is carried over unchanged.
                    bool isArkNotTarget = !targetMgc.Contains(ark);
                    for (int j = 0; j < oldDoors.Count; j++)
                    {
                        ModelGroupCtl door = oldDoors[j];
                        // Null entries are dropped from the rebuilt list.
                        if (door == null) continue;
                        ModelGroupCtl doorParent = door.parentModelGroupCtl;
                        // A door without a parent is recreated under the column itself.
                        if (doorParent == null)
                        {
                            doorParent = ark;
                        }
                        if (isArkNotTarget && targetMgc.Count > 0 && !targetMgc.Contains(door))
                        {
                            if (!newDoors.Contains(door))
                            {
                                newDoors.Add(door);
                            }
                        }
                        else if (door.componentType == ComponentType.平开门)
                        {
                            GameObject copy = Instantiate(_obj as GameObject);
                            ModelGroupCtl newDoor = copy.GetComponent<ModelGroupCtl>();
                            ActivateModelViewer.AddModel(copy, doorParent.thisTran, true, true);
                            // The replacement takes the old door's size, local position, rotation,
                            // mirror values, lock flag and open direction, so it occupies the same
                            // place.
                            Vector3 size = new Vector3(door.zoomWidth, door.zoomHigh, door.zoomThick);
                            int mirrorX = door.mirrorXValue;
                            int mirrorY = door.mirrorYValue;
                            newDoor.isLock = door.isLock;
                            if (cm != null)
                            {
                                cm.SetSize(size);
                                cm.SetPos(door.GetLocalPositon() * 1000);
                                cm.SetRot(door.transform.localEulerAngles);
                                cm.mirror_x = mirrorX;
                                cm.mirror_y = mirrorY;
                                JsonConvertModel.Instance.ModelGroupInit(copy, cm, true);
                            }
                            else
                            {
                                JsonConvertModel.Instance.ModelGroupInit(copy, componentModel, doorParent, door.GetLocalPositon(), size, door.transform.localEulerAngles, mirrorX, mirrorY);
                            }
                            newDoor.openDoorDirection = door.openDoorDirection;
                            FCLComm.ReplaceDoorPlank(newDoor, door);
                            if (!newDoors.Contains(newDoor))
                            {
                                newDoors.Add(newDoor);
                            }
                            willBeSelectModelGroupCtl.Add(newDoor);
                            // The old door is queued for deletion, and its replacement takes its
                            // slot in the rebuilt list.
                            willBeDeleteModelGroupCtl.Add(door);
                            if (ConfigDataManger.Instance.IsChildCatalogue(catalogue, 147L) && newDoor.GetPositon().y < 1f && newDoor.mirrorYValue == 1)
                            {
                                newDoor.SetYMirror(-1, false, false);
                            }
                        }
                        else if (!newDoors.Contains(door))
                        {
                            newDoors.Add(door);
                        }
                    }
                    // The column's door list now holds the replacements in the old order, with
                    // untouched doors kept and duplicates and nulls removed.
                    ark.doors = newDoors;
                    JudgeSelect();
                }
            }
            // JudgeSelect is always called once more after the loop, including after an early
            // break from a clicked target.
            JudgeSelect();
        }
    }
}
