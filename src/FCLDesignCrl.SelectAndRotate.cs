/*
 * Edits a cabinet design held under rootMgc. It splits boards and door parts where they cross the
 * selected component, and it widens the selection to an area, door frames, all parts of one type
 * or whole column arks. It saves one or several arks with a thumbnail, adds and removes sliding
 * doors, and rotates selections by reparenting them through a temporary "point" pivot. Every
 * operation starts from selectModelGroupCtls, which must be filled first. Most edits end with
 * RecordUndo; Interrupt defers that to InterruptComplete, which runs it once after the last
 * candidate finishes.
 */
using CommFun;
using BelraDor;
using DrawCAD;
using Newtonsoft.Json.Linq;
using Config;
using ModelClass;
using PELDALIA.RoomScene;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    /// <summary>
    /// 打断
    /// </summary>
    private void Interrupt()
    {
       
        // Only the first selected component's type picks the candidate kinds. Each candidate that
        // FCLComm.CanInterrupt accepts is replaced by one copy per AreaInfo that
        // FCLComm.GetAreaInfoForInterrupt returns, and the original is then deleted.
        if (selectModelGroupCtls.Count < 1)
            return;
        List<ComponentType> ts = new List<ComponentType>();
        List<AreaInfo> areas = new List<AreaInfo>();
        int topValue = 0;
        Vector3 sPoint = Vector3.zero;
        // Maps the selected type to the types it can cut: 横板 cuts 竖板 and 平竖, 竖板 cuts 横板 and 平竖, 平竖
        // cuts 竖板 and 横板, and 免拉手 cuts 平开门, 内抽 and 外抽. Any other type leaves ts empty.
        switch (selectModelGroupCtls[0].componentType)
        {
            case ComponentType.横板:
                ts.Add(ComponentType.竖板);
                ts.Add(ComponentType.平竖);
                break;
            case ComponentType.竖板:
                ts.Add(ComponentType.横板);
                ts.Add(ComponentType.平竖);
                break;
            case ComponentType.平竖:
                ts.Add(ComponentType.竖板);
                ts.Add(ComponentType.横板);
                break;
            case ComponentType.免拉手:
                ts.Add(ComponentType.平开门);
                ts.Add(ComponentType.内抽);
                ts.Add(ComponentType.外抽);
                break;
            default:
                break;
        }
        // Candidates are searched only inside the column ark of the first selected component, not
        // in the whole design.
        List<ModelGroupCtl> mgcs = selectModelGroupCtls[0].GetCoumnArk().GetMGCsForChildOnType(ts);
        if (mgcs.Count == 0)
        {
            // With no candidates, hint "124" is shown and nothing changes, so no undo step is
            // recorded.
            UIMgr.Instance.Open("HintInfoView", false, obj => obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("124"), 1.5f));
            return;
        }

        // allNum counts candidates not yet finished and is decremented by InterruptComplete.
        // amendNum counts candidates accepted by CanInterrupt so far and decides which hint ends
        // the run.
        int allNum = mgcs.Count;
        int amendNum = 0;
        foreach (ModelGroupCtl temp in mgcs)
        {
            if (FCLComm.CanInterrupt(temp, selectModelGroupCtls))
            {
                amendNum++;
                areas = FCLComm.GetAreaInfoForInterrupt(temp, selectModelGroupCtls);
                if (null != areas && areas.Count > 0)
                {
                    // topValue holds the number of copies still pending. Each copy callback
                    // decrements it, and the callback that brings it to zero deletes the original
                    // and reports completion, so the original is removed only after its last piece
                    // has been set up.
                    topValue = areas.Count;
                    switch (temp.componentType)
                    {
                        // These types produce no copies and do not call InterruptComplete.
                        case ComponentType.叉框:
                        case ComponentType.移门:
                        case ComponentType.外框:
                            break;
                        case ComponentType.横板:
                            Vector3 lp = temp.GetLP;
                            // sPoint is the left end of the board. With GetLP.x = 1000 and
                            // zoomWidth = 800, sPoint.x = 600; an area with minPoint.x = 100 and
                            // Size.x = 300 puts the piece's centre at 600 + 100 + 150 = 850, which
                            // becomes 0.85 after the divide by 1000.
                            sPoint = lp - new Vector3(temp.zoomWidth / 2f, 0, 0);
                            foreach (AreaInfo area in areas)
                            {
                                CopyComponent(temp, false, (mgc) =>
                                {
                                    FCLComm.SetComponentName(mgc);
                                    // For 横板 the area's x runs along the width and its y along z,
                                    // so Size.y becomes the thickness. The whole vector, including
                                    // the y copied from lp, is divided by 1000 before it is passed
                                    // as a local position.
                                    Vector3 newLp = new Vector3(sPoint.x + area.minPoint.x + area.Size.x / 2, lp.y, sPoint.z + area.minPoint.y) / 1000;

                                    FCLComm.SetModelGroupCtlInfo(mgc, pos: newLp,
                                                   width: Mathf.RoundToInt(area.Size.x), high: temp.zoomHigh, thick: Mathf.RoundToInt(area.Size.y), isLocal: true);

                                    topValue--;
                                    if (topValue == 0)
                                    {
                                        DeleteComponent(temp);
                                        InterruptComplete(ref allNum, amendNum);
                                    }
                                });
                            }
                            break;
                        case ComponentType.竖板:

                            // For 竖板, sPoint is the bottom of the board. The area's y runs along
                            // the height and its x along z, so Size.x becomes the thickness and
                            // the width is kept.
                            sPoint = temp.GetLP - new Vector3(0, temp.zoomHigh / 2f, 0);
                            foreach (AreaInfo area in areas)
                            {
                                CopyComponent(temp, false, (mgc) =>
                                {
                                    FCLComm.SetComponentName(mgc);
                                    // Worked case: GetLP.y = 1200 and zoomHigh = 800 give sPoint.y
                                    // = 800; an area with minPoint.y = 0 and Size.y = 400 centres
                                    // the piece at y = 1000, which becomes 1.0 after the divide.
                                    Vector3 lp = new Vector3(temp.GetLP.x, sPoint.y + area.minPoint.y + area.Size.y / 2, sPoint.z + area.minPoint.x) / 1000;

                                    FCLComm.SetModelGroupCtlInfo(mgc, pos:
                                                   lp, width: temp.zoomWidth, high: Mathf.RoundToInt(area.Size.y), thick: Mathf.RoundToInt(area.Size.x), isLocal: true);

                                    topValue--;
                                    if (topValue == 0)
                                    {
                                        DeleteComponent(temp);
                                        InterruptComplete(ref allNum, amendNum);
                                    }
                                });
                            }
                            break;
                        case ComponentType.平竖:
                            // For 平竖, sPoint is the lower-left corner. The area maps to x and y
                            // directly, z stays at the original's, and the original thickness is
                            // kept.
                            sPoint = temp.GetLP - new Vector3(temp.zoomWidth / 2f, temp.zoomHigh / 2f, 0);
                            foreach (AreaInfo area in areas)
                            {
                                CopyComponent(temp, false, (mgc) =>
                                {
                                    FCLComm.SetComponentName(mgc);
                                    Vector3 lp = new Vector3(sPoint.x + area.minPoint.x + area.Size.x / 2, sPoint.y + area.minPoint.y + area.Size.y / 2, temp.GetLP.z) / 1000;
                                    FCLComm.SetModelGroupCtlInfo(mgc, pos:
                                                    lp, width: Mathf.RoundToInt(area.Size.x), high: Mathf.RoundToInt(area.Size.y), thick: temp.zoomThick, isLocal: true);

                                    topValue--;
                                    if (topValue == 0)
                                    {
                                        DeleteComponent(temp);
                                        InterruptComplete(ref allNum, amendNum);
                                    }
                                });
                            }
                            break;                        
                        case ComponentType.平开门:
                        case ComponentType.外抽:
                        case ComponentType.内抽:
                            // Door and drawer parts are cut the same way as 平竖: the area's x and y
                            // give the width, height and centre, and z and the thickness are kept.
                            sPoint = temp.GetLP - new Vector3(temp.zoomWidth / 2f, temp.zoomHigh / 2f, 0);
                            foreach (AreaInfo area in areas)
                            {
                                CopyComponent(temp, false, (mgc) =>
                                {
                                    FCLComm.SetComponentName(mgc);
                                    Vector3 lp = new Vector3(sPoint.x + area.minPoint.x + area.Size.x / 2, sPoint.y + area.minPoint.y + area.Size.y / 2, temp.GetLP.z) / 1000;
                                    FCLComm.SetModelGroupCtlInfo(mgc, pos:
                                                   lp, width: Mathf.RoundToInt(area.Size.x), high: Mathf.RoundToInt(area.Size.y), thick: temp.zoomThick, isLocal: true);

                                    topValue--;
                                    if (topValue == 0)
                                    {
                                        DeleteComponent(temp);
                                        InterruptComplete(ref allNum, amendNum);
                                    }
                                });
                            }
                            break;                      
                    }
                }
                else
                {
                    // A candidate that is accepted but yields no areas still counts as finished,
                    // and amendNum has already been incremented for it.
                    InterruptComplete(ref allNum, amendNum);
                }
            }
            else
            {
                // A rejected candidate is finished at once, so allNum can reach zero.
                InterruptComplete(ref allNum, amendNum);
            }
        }
    }
    /// <summary>
    /// 打断一根完成后
    /// </summary>
    private void InterruptComplete(ref int allNum, int AmendNum)
    {
        // Example: with 3 candidates, the third completion brings allNum to 0. If any was
        // accepted, hint "123" is shown and one undo step is recorded for the whole run; otherwise
        // hint "124" is shown.
        allNum--;
        if(allNum == 0)
        {
            if (AmendNum > 0)
            {
                UIMgr.Instance.Open("HintInfoView", false, obj => obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("123"), 1.5f));
                RecordUndo();
            }
            else
            {
                UIMgr.Instance.Open("HintInfoView", false, obj => obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("124"), 1.5f));
            }
        }
    }
    /// <summary>
    /// 选区
    /// </summary>
    private void SelectArea()
    {
        // Runs SelectGroup before reading the selection, so selectModelGroupCtls may have changed
        // by the time it is read.
        if (selectModelGroupCtls.Count < 1 || selectModelGroupCtls[0] == null) return;
        SelectGroup();
        // sare refers to the same list object that was passed to GetSelectAreaMGC, and it is used
        // below to deselect those components.
        List<ModelGroupCtl> sare = selectModelGroupCtls;
        // The previous selectAreaMGC is passed in, so FCLComm.GetSelectAreaMGC can reuse or
        // replace it.
        selectAreaMGC = FCLComm.GetSelectAreaMGC(selectModelGroupCtls, selectAreaMGC);
        // Selects the area object first and then deselects the components it was built from,
        // leaving the area as the active selection.
        ModelViewer.ActivateModelViewer.modelCtrl.Select(selectAreaMGC, true);
        ModelViewer.ActivateModelViewer.modelCtrl.Select(sare, false);
        selectAreaMGC.ChangeState(true);
    }
    /// <summary>
    /// 保存组合柜
    /// </summary>
    private void SaveCombineArk(List<ModelGroupCtl> arks)
    {
        // Fetches the catalogue list with the flag true, unlike SaveColumnArk, which calls it
        // without an argument.
        List<Catalogue> catalogues = ConfigDataManger.Instance.GetColumnArkCatalogue(true);
        UIMgr.Instance.Open("SaveColumnArkView", false, ca => {
            // Every ModelGroupCtl under rootMgc is handed to the save view, not only the arks.
            List<ModelGroupCtl> mgcs = rootMgc.GetChildsComponent<ModelGroupCtl>();
            ca.gameObject.GetComponent<SaveColumnArkView>().Init(catalogues, null, (catalogue, str, isFixedColor, tags) =>
            {
                Debug.Log("当前选择的目录是：" + catalogue.GetName()+" 名称="+str);
                // Before capturing, AR is turned off, the door sheet toggle is switched on and
                // OpenDoor(false, true) is called. The toggle is made non-interactable while it is
                // changed and is enabled again right after.
                if (ARTog.isOn)
                {
                    ARTog.isOn = false;
                }
                togDoorSheet.interactable = false;
                togDoorSheet.isOn = true;
                togDoorSheet.interactable = true;
                OpenDoor(false, true);
                ModelGroupCtl currRootModelGroupCtl = rootMgc.GetComponent<ModelGroupCtl>();
                List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
                foreach (var item in arks)
                {                   
                    mams.AddRange(item.childMAMs);
                }
                // Frames the camera on every child of every ark, so the thumbnail shows the whole
                // combination.
                ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Immediately, LookDirection.CameraDirection, mams);
                ProjectInfo pinfo = new ProjectInfo();
                pinfo.projectName = str;
                pinfo.lables = tags;

                // Converts the whole rootMgc rather than the arks list. The ProjectInfo carries
                // the name and tags entered in the save view.
                BasicComponent columnArkConfig = ModelConvertJson.FCLConvert(rootMgc, false, catalogue, pinfo, null, null);
                // The room toggle and both UI canvas groups are hidden for the screenshot and
                // restored inside the capture callback.
                bool isOpenQiang = togRoom.isOn;
                togRoom.isOn = false;
                UIMgr.Instance.SetCanvasGroup(0);
                UIDesignCtl.Instance.SetCanvasGroupActivate(false);
                // The thumbnail is captured from ModelCamera at size 512, encoded as PNG and
                // written to the path derived from columnArkConfig.thumbnail.
                CaptureScreenCtl.Instance.CameraScreenShotThumbnail(ModelViewer.ActivateModelViewer.ModelCamera, texture2D =>
                {
                    byte[] bytes = texture2D.EncodeToPNG();
                    CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(columnArkConfig.thumbnail), bytes);
                    UIMgr.Instance.SetCanvasGroup();
                    UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                    togRoom.isOn = isOpenQiang;
                    UIMgr.Instance.Open("HintInfoView", false, obj => obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3f));
                    if (togMenTransparent.isOn)
                    {
                        // Invoking onValueChanged runs the toggle's listeners with false but
                        // leaves isOn unchanged.
                        togMenTransparent.onValueChanged.Invoke(false);
                    }
                    // After the local save, dialog "81" asks for confirmation. Only on OK is the
                    // converted config passed to ExUploadManager, and that upload's result
                    // callback is empty.
                    UIMgr.Instance.Open("AffirmFrameView", false, obj =>
                    {
                        obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("81"),
                            (isOK) =>
                            {
                                if (isOK)
                                {
                                    ExUploadManager.instance.UpdataComponent(columnArkConfig, (isOK1, updateInfo) =>
                                    {

                                    });
                                }
                            });
                    });
                    return;

                }, 512);

            }, false,mgcs);

       
        });
    }
    /// <summary>
    /// 保存
    /// </summary>
    public void SaveArk()
    {
        // Collects the direct ModelGroupCtl children of rootMgc that are column arks. Zero arks
        // saves nothing, one goes to SaveColumnArk, and more than one goes to SaveCombineArk.
        if (rootMgc == null) return;
        List<ModelGroupCtl> mgcs = rootMgc.GetChildsComponent<ModelGroupCtl>();
        List<ModelGroupCtl> arks = new List<ModelGroupCtl>();
        foreach (ModelGroupCtl mgc in mgcs)
        {
            if (mgc.IsColumnArk)
            {
                arks.Add(mgc);
            }
        }
        if (arks.Count == 0)
        {
            return;
        }
        if (arks.Count == 1)
        {
            SaveColumnArk(arks);
        }
        else
        {
            SaveCombineArk(arks);
        }
    }
    /// <summary>
    /// 保存
    /// </summary>
    private void SaveColumnArk(List<ModelGroupCtl> ark)
    {
        // Single-ark save: it follows the same capture sequence as SaveCombineArk but converts
        // only ark[0] and has no upload step.
        List<Catalogue> catalogues = ConfigDataManger.Instance.GetColumnArkCatalogue();

        UIMgr.Instance.Open("SaveColumnArkView", false, ca => {
            ca.gameObject.GetComponent<SaveColumnArkView>().Init(catalogues, null, (catalogue, str, isFixedColor, tags) =>
            {
                Debug.Log("当前选择的目录是：" + catalogue.GetName() + " 名称=" + str);
                // Frames only ark[0]'s children before the capture.
                ModelViewer.ActivateModelViewer.cameraCtrl.LookAtTarget(LookSpeed.Immediately, LookDirection.CameraDirection, ark[0].childMAMs);
                // Converts ark[0] with ModelConvertJson.ColumnArkConvert using the entered name,
                // catalogue and tags.
                BasicComponent columnArkConfig = ModelConvertJson.ColumnArkConvert(ark[0], str, catalogue, null, 6, tags);
                // The room toggle state is saved here and restored after the screenshot.
                bool isOpenQiang = togRoom.isOn;
                togRoom.isOn = false;
                UIMgr.Instance.SetCanvasGroup(0);
                UIDesignCtl.Instance.SetCanvasGroupActivate(false);
                CaptureScreenCtl.Instance.CameraScreenShotThumbnail(ModelViewer.ActivateModelViewer.ModelCamera, texture2D =>
                {
                    byte[] bytes = texture2D.EncodeToPNG();
                    CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(columnArkConfig.thumbnail), bytes);
                    UIMgr.Instance.SetCanvasGroup();
                    UIDesignCtl.Instance.SetCanvasGroupActivate(true);
                    togRoom.isOn = isOpenQiang;
                    UIMgr.Instance.Open("HintInfoView", false, obj => obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("9"), 3f));
                    if (togMenTransparent.isOn)
                    {
                        togMenTransparent.onValueChanged.Invoke(false);
                    }
                    return;

                }, 512);

            }, false,ark);



        });
    }

    private void SubSlidingDoor()
    {
        //对被点击的那一个做的操作
        if (selectModelGroupCtls.Count > 0)
        {
            // Removes the first selected door from its ark's doors list before deleting it.
            ModelGroupCtl ark = selectModelGroupCtls[0].GetCoumnArk(null);
            if (ark.doors.Contains(selectModelGroupCtls[0]))
            {
                ark.doors.Remove(selectModelGroupCtls[0]);
            }
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(selectModelGroupCtls[0]);
            // FCLComm.SetSlidingDoor runs after the removal and deletion, so it works on the ark
            // without that door.
            FCLComm.SetSlidingDoor(ark);
            RecordUndo();
        }

    }
    private void AddSlidingDoor()
    {
        if (selectModelGroupCtls.Count > 0)
        {
            // Copies the first selected door. The copy is queued in willBeSelectModelGroupCtl, the
            // ark's sliding doors are recomputed, and the selection is cleared before
            // AddColumnArkOrComponentFinish runs.
            CopyComponent(selectModelGroupCtls[0], true, (mgc) =>
            {
                willBeSelectModelGroupCtl.Add(mgc);
                FCLComm.SetSlidingDoor(selectModelGroupCtls[0].GetCoumnArk(null));
                ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
                AddColumnArkOrComponentFinish();
            });
        }
    }

    /// <summary>
    /// 选框柜
    /// </summary>
    private void SelectDoorArk()
    {
        // Replaces the selection with the distinct parents of type 移门框 or 套装门. Selected components
        // without such a parent are dropped; if none have one, the selection is left as it was.
        if (selectModelGroupCtls.Count == 0)
            return;
        List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
        foreach (ModelGroupCtl mgc in selectModelGroupCtls)
        {
            ModelGroupCtl parentMGC = mgc.parentModelGroupCtl;
            if (parentMGC != null)
            {
                if (parentMGC.componentType == ComponentType.移门框 || parentMGC.componentType == ComponentType.套装门)
                {
                    if (!mgcs.Contains(parentMGC))
                    {
                        mgcs.Add(parentMGC);
                    }
                }
            }
        }
        if (mgcs.Count > 0)
        {
            List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
            foreach (ModelGroupCtl mgc in mgcs)
            {
                mams.AddRange(mgc.selectChildMAMs);
            }
            ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
            ModelViewer.ActivateModelViewer.modelCtrl.Select(mams, true);
        }
    }
    /// <summary>
    /// 全选
    /// </summary>
    private void SelectAll()
    {
        // Acts only when every selected component has the same type, as checked by
        // FCLComm.IsSameComponentType; a mixed selection leaves the selection unchanged.
        if (selectModelGroupCtls == null || selectModelGroupCtls.Count == 0) return;
        if (FCLComm.IsSameComponentType(selectModelGroupCtls))
        {
            ComponentType type = selectModelGroupCtls[0].componentType;
            //如果是外框，全选当前内部的
            if (type == ComponentType.外框)
            {
                if (selectModelGroupCtls.Count == 1)
                {
                    if (UIDesignCtl.Instance.activateScheme != null)
                    {
                        // With a single 外框 selected, it selects the components of the FCL page for
                        // that frame's ark that are active in the scene, and only when a scheme is
                        // active.
                        var fclPage = UIDesignCtl.Instance.GetFCLPageForArk(selectModelGroupCtls[0].GetCoumnArk());
                        if (null != fclPage && fclPage.mgcs.Count > 0)
                        {
                            List<ModelGroupCtl> maes = new List<ModelGroupCtl>();
                            foreach (var item in fclPage.mgcs)
                            {
                                if (item.gameObject.activeSelf)
                                {
                                    maes.Add(item);
                                }
                            }
                            ModelViewer.ActivateModelViewer.modelCtrl.Select(maes, true);
                        }
                    }
                }
                else
                {
                    // With several 外框 selected, it selects every ModelGroupCtl under rootMgc.
                    if (rootMgc != null)
                    {
                        List<ModelGroupCtl> maes = rootMgc.GetChildsComponent<ModelGroupCtl>();
                        ModelViewer.ActivateModelViewer.modelCtrl.Select(maes, true);
                    }
                }
                return;
            }
            // For any other type, it selects every component of that type under rootMgc.
            List<ModelGroupCtl> mgcs = rootMgc.GetMGCsForChildOnType(type, true);
            if (mgcs != null && mgcs.Count > 0)
            {

                ModelViewer.ActivateModelViewer.modelCtrl.Select(mgcs, true);

            }
        }
    }
    /// <summary>
    /// 选列柜
    /// </summary>
    private void SelectColumnArk()
    {
        if (selectModelGroupCtls.Count == 0)
            return;
        // Collects the distinct column arks that own the selected components.
        List<ModelGroupCtl> arks = new List<ModelGroupCtl>();
        foreach (var t in selectModelGroupCtls)
        {
            ModelGroupCtl ark = t.GetCoumnArk();
            if (!arks.Contains(ark))
            {
                arks.Add(ark);
            }

        }
        if (arks.Count > 0)
        {
            List<ModelGroupCtl> mgcs = new List<ModelGroupCtl>();
            foreach (ModelGroupCtl mgc in arks)
            {
                if (mgc == null) continue;
                //组合柜
                if (mgc.groupID != 0)
                {
                    // An ark with a non-zero groupID is expanded to every child of its parent that
                    // has the same groupID. Example: arks A and B under one parent, both with
                    // groupID 5, are selected together when a part of A is selected. An ark with
                    // groupID 0 is added alone.
                    ModelGroupCtl pmgc = mgc.parentModelGroupCtl;
                    if (pmgc != null)
                    {
                        //获取父节点的所有子节点
                        List<ModelGroupCtl> childMGCs = pmgc.GetChildsComponent<ModelGroupCtl>(false, true);
                        foreach (ModelGroupCtl c_mgc in childMGCs)
                        {
                            if (c_mgc.groupID == mgc.groupID)
                            {
                                if (!mgcs.Contains(c_mgc))
                                {
                                    mgcs.Add(c_mgc);
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (!mgcs.Contains(mgc))
                    {
                        mgcs.Add(mgc);
                    }
                }
            }

            // Clears the old selection so that only the resolved arks remain selected.
            ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
            ModelViewer.ActivateModelViewer.modelCtrl.Select(mgcs, true);

        }


    }
    /// <summary>
    /// 面板
    /// </summary>
    private void PanelModel(bool ison)
    {
        // Clears the selection and then sets the selector's group mode: when ison is true, isGroup
        // is false.
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();
        ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.isGroup = !ison;
    }

    private void UnSet(Vector3 angle)
    {
        // Moves the camera smoothly to focus at the given angle.
        ModelViewer.ActivateModelViewer.CameraFocus(angle, LookSpeed.Smooth);
    }

    private void SetAnimate(bool arg0)
    {
        // Sets the "Play" bool on the Animator of every model group. Groups without an Animator,
        // or with one that is inactive in the hierarchy, are skipped.
        List<ModelGroupCtl> mgcs = ModelViewer.ActivateModelViewer.modelCtrl.GetAllModelGroups();
        foreach (ModelGroupCtl mgc in mgcs)
        {
            Animator animator = mgc.GetComponent<Animator>();
            if (animator != null && animator.gameObject.activeInHierarchy)
                animator.SetBool("Play", arg0);
        }
    }
    /// <summary>
    /// 旋转到
    /// </summary>
    private void RotateTo(ModelGroupCtl rootNew, List<ModelGroupCtl> targets)
    {
        // Moves targets under rootNew and turns them as one block about the centre of their
        // bounds. After the turn, targets[0]'s rotation relative to rootNew is zero, provided it
        // sits directly under rootNew.thisTran. Other targets keep their rotation and position
        // relative to targets[0].
        if (rootNew == null)
            return;
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected();

        //父节点
        foreach (ModelGroupCtl mgc in targets)
        {
            // Reparents each target under rootNew before the pivot is built, so targets[0]'s local
            // angles are read relative to rootNew.
            mgc.ChangeParent(mgc.parentModelGroupCtl, rootNew); ;
        }

        // Creates a temporary "point" object under rootNew at the centre of the targets' combined
        // bounds, rotated like targets[0].
        GameObject parent = new GameObject("point");
        parent.transform.SetParent(rootNew.thisTran);
        Bounds? size = FCLComm.GetBounds(targets);
        parent.transform.position = size.Value.center;
        parent.transform.localRotation = Quaternion.Euler(targets[0].thisTran.localEulerAngles);
        foreach (ModelGroupCtl mgc in targets)
        {
            // SetParent keeps world poses, so each target's rotation relative to the pivot starts
            // out equal to its rotation relative to targets[0].
            mgc.transform.SetParent(parent.transform);
        }

        // Zeroing the pivot's rotation turns every child by the inverse of targets[0]'s angles,
        // about the bounds centre.
        parent.transform.localRotation = Quaternion.Euler(Vector3.zero);
        foreach (ModelGroupCtl mgc in targets)
        {
            // Moves the targets back under rootNew.thisTran with their new world poses before the
            // pivot is destroyed.
            mgc.transform.SetParent(rootNew.thisTran);
        }
        Destroy(parent);
        // JudgeSelect runs once the reparenting is complete.
        JudgeSelect();
    }
    /// <summary>
    /// 上旋转
    /// </summary>
    private void UpRotate(List<ModelGroupCtl> targets)
    {
        // Uses the node that the ark returns from GetUpNode for targets[0]. If there is none,
        // nothing changes and no undo step is recorded; targets must not be empty.
        ModelGroupCtl newModelGroupCtl = targets[0].GetCoumnArk().GetUpNode(targets[0]);
        if (null == newModelGroupCtl)
            return;
        RotateTo(newModelGroupCtl, targets);
        List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
        foreach (ModelGroupCtl mgc in targets)
        {
            mams.AddRange(mgc.selectChildMAMs);
        }
        // Selects the targets again after the turn and records one undo step.
        ModelViewer.ActivateModelViewer.modelCtrl.Select(mams, true);
        RecordUndo();
    }
    /// <summary>
    /// 下旋转
    /// </summary>
    private void DownRotate(List<ModelGroupCtl> targets)
    {
        // Same as UpRotate, but takes the node from GetDownNode.
        ModelGroupCtl newModelGroupCtl = targets[0].GetCoumnArk().GetDownNode(targets[0]);
        if (null == newModelGroupCtl)
            return;

        RotateTo(newModelGroupCtl, targets);
        List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
        foreach (ModelGroupCtl mgc in targets)
        {
            mams.AddRange(mgc.selectChildMAMs);
        }
        ModelViewer.ActivateModelViewer.modelCtrl.Select(mams, true);
        RecordUndo();
    }
    /// <summary>
    /// 右旋转
    /// </summary>
    private void RightRotate(List<ModelGroupCtl> targets)
    {
        // Right turn. Components of the room's own mgc each turn -90° about their own local Y.
        // Arks, independent components and 选框 turn as one group about their shared bounds centre
        // under rootMgc. Any other component is aligned to the ark's right node through RotateTo.
        if (targets.Count < 1)
            return;
        if (targets[0].GetCoumnArk() == PELDALIA.RoomScene.RoomCtrl.Instance?.mgc)
        {
            foreach (ModelGroupCtl mgc in targets)
            {
                // Each target turns about its own origin, so their positions relative to each
                // other are not kept.
                mgc.transform.localRotation = Quaternion.Euler(mgc.thisTran.localEulerAngles - (Vector3.up * 90));
            }
        }
        else if (targets[0].IsColumnArk || targets[0].IsIndependent || targets[0].componentType == ComponentType.选框)
        {
            // Pivot under rootMgc at the bounds centre, with zero local rotation, so the targets
            // keep their world poses when attached to it.
            GameObject parent = new GameObject("point");
            parent.transform.SetParent(rootMgc.thisTran);
            Bounds? size = FCLComm.GetBounds(targets);
            parent.transform.position = size.Value.center;
            parent.transform.localRotation = Quaternion.Euler(Vector3.zero);
            foreach (ModelGroupCtl mgc in targets)
            {
                mgc.transform.SetParent(parent.transform);
            }

            // Setting the pivot to -90° about Y turns the whole group. A target 1 unit along +x
            // from the centre ends 1 unit along +z, in rootMgc's frame.
            parent.transform.localRotation = Quaternion.Euler(-Vector3.up * 90);
            foreach (ModelGroupCtl mgc in targets)
            {
                mgc.transform.SetParent(rootMgc.thisTran);
            }
            Destroy(parent);
        }
        else
        {
            // If the ark has no right node for targets[0], the method returns before the refresh
            // and undo steps.
            ModelGroupCtl newModelGroupCtl = targets[0].GetCoumnArk().GetRightNode(targets[0]);
            if (null == newModelGroupCtl)
                return;
            RotateTo(newModelGroupCtl, targets);
        }
        // Refreshes the column ark list, reselects the targets, redraws the size marks according
        // to togSizeMark, and records one undo step.
        UIDesignCtl.Instance.SetColumnArks();
        List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
        foreach (ModelGroupCtl mgc in targets)
        {
            mams.AddRange(mgc.selectChildMAMs);
        }
        ModelViewer.ActivateModelViewer.modelCtrl.Select(mams, true);
        SetSizeMark(togSizeMark.isOn);
        RecordUndo();
    }
    /// <summary>
    /// 左旋转
    /// </summary>
    private void LeftRotate(List<ModelGroupCtl> targets)
    {

        // Mirror of RightRotate with +90° about Y and GetLeftNode in place of GetRightNode.
        if (targets.Count < 1)
            return;
        if (targets[0].GetCoumnArk() == PELDALIA.RoomScene.RoomCtrl.Instance?.mgc)
        {
            foreach (ModelGroupCtl mgc in targets)
            {
                // Each room component turns +90° about its own origin.
                mgc.transform.localRotation = Quaternion.Euler(mgc.thisTran.localEulerAngles + (Vector3.up * 90));
            }
        }
        else if (targets[0].IsColumnArk || targets[0].IsIndependent || targets[0].componentType == ComponentType.选框)
        {
            
         
            GameObject parent = new GameObject("point");
            parent.transform.SetParent(rootMgc.thisTran);
            Bounds? size = FCLComm.GetBounds(targets);
            parent.transform.position = size.Value.center;
            parent.transform.localRotation = Quaternion.Euler(Vector3.zero);
            foreach (ModelGroupCtl mgc in targets)
            {
                mgc.transform.SetParent(parent.transform);
            }

            // A +90° turn moves a target 1 unit along +x from the centre to 1 unit along -z, in
            // rootMgc's frame.
            parent.transform.localRotation = Quaternion.Euler(Vector3.up * 90);
            foreach (ModelGroupCtl mgc in targets)
            {
                mgc.transform.SetParent(rootMgc.thisTran);
            }
            Destroy(parent);
        }
        else
        {
            // If the ark has no left node for targets[0], the method returns without refreshing
            // the ark list or recording undo.
            ModelGroupCtl newModelGroupCtl = targets[0].GetCoumnArk().GetLeftNode(targets[0]);
            if (null == newModelGroupCtl)
                return;
            RotateTo(newModelGroupCtl, targets);
        }
        // Refreshes the column ark list, reselects the targets, redraws the size marks and records
        // one undo step.
        UIDesignCtl.Instance.SetColumnArks();
        List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
        foreach (ModelGroupCtl mgc in targets)
        {
            mams.AddRange(mgc.selectChildMAMs);
        }
        ModelViewer.ActivateModelViewer.modelCtrl.Select(mams, true);
        SetSizeMark(togSizeMark.isOn);
        RecordUndo();
    }
}
