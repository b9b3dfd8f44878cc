/*
 * Drives the cabinet design scene: toolbar and toggle handlers, adding cabinets and combined
 * cabinets, saving schemes, and the IAIScene hooks. The add paths read a component's JSON into a
 * model class and pass it to JsonConvertModel, whose callbacks fill willBeSelectModelGroupCtl and
 * willBeDeleteModelGroupCtl. Only after that do they call AddColumnArkOrComponentFinish. Placement
 * depends on selectColumnArks: with no selection the new cabinet goes at a fixed spot under
 * rootMgc; otherwise it replaces or adjoins each selected cabinet. Saving serialises rootMgc,
 * writes a thumbnail, and can then upload the result and record undo info.
 */
using DG.Tweening;
using ZalreRen;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    /// <summary>
    /// Target cabinets for adding. AddColumnArk replaces or adjoins each entry, and AddCombineArk
    /// fits the new group to their combined bounds. Null entries are skipped and left out of the
    /// completion count.
    /// </summary>
    public List<ModelGroupCtl> selectColumnArks = new List<ModelGroupCtl>();
    public Dictionary<Scheme.SchemeDirection, ModelGroupCtl> roots = new Dictionary<Scheme.SchemeDirection, ModelGroupCtl>();

    private int sizeMarklv = 2;

    [HideInInspector]
    public List<Toggle> selectList = new List<Toggle>();

    /// <summary>
    /// The current selection. The rotation handlers act on it, OpenDoorToggleEvent copies it, and
    /// IAIGetChooseModel filters it.
    /// </summary>
    public List<ModelGroupCtl> selectModelGroupCtls = new List<ModelGroupCtl>();

    /// <summary>
    /// Scratch lists that the add paths fill before calling AddColumnArkOrComponentFinish.
    /// AddColumnArk clears both at its start. AddCombineArk clears the select list in its callback,
    /// and clears the delete list only when there is a selection.
    /// </summary>
    private List<ModelGroupCtl> willBeSelectModelGroupCtl = new List<ModelGroupCtl>();
    private List<ModelGroupCtl> willBeDeleteModelGroupCtl = new List<ModelGroupCtl>();

    public UndoManager<string> undoManager = new UndoManager<string>();

    public Vector3 allFCLSize = Vector3.zero;

    /// <summary>
    /// Its componentIDs and textureIDs feed the component list view's current-used entries when the
    /// model or texture toggle turns on. It is checked for null because it is public and can be
    /// reassigned.
    /// </summary>
    public ModelClass.FCL currentFcl = new ModelClass.FCL();

    void ModelToggleChanged(bool isOn)
    {
        // Only switching on pushes the ID list; ModelFun runs in both states.
        if (isOn)
        {
            if (currentFcl != null)
                componentListView.AddCurrentUsed(currentFcl.componentIDs);
        }
        ModelFun(isOn);
    }

    void FCLInfoOpen()
    {

        // With no rootMgc, nothing happens.
        if (rootMgc != null)
        {
            List<ModelGroupCtl> mgcs = rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.外框, true, false);

            // If rootMgc has no 外框 children, the info window is not opened and hint "118" is shown
            // instead.
            if (mgcs.Count <= 0)
            {
                PopupWindowManage.Instance.HintInfoWindow("118");
                return;
            }
            fclInfoWindow.Open(rootMgc);
        }
    }

    void TextureToggleChanged(bool isOn)
    {
        if (isOn)
        {
            if (currentFcl != null)
                componentListView.AddCurrentUsed(currentFcl.textureIDs);
        }
        TextureFun(isOn);
    }
    void MaterialToggleChanged(bool isOn)
    {
        if (isOn)
        {
            // Unlike the model and texture toggles, no ID list from currentFcl is passed here.
            if (currentFcl != null)
                componentListView.AddCurrentUsed(null);
        }
        MaterialFun(isOn);
    }

    void ScaveCtl()
    {
        // Setting isOn fires the toggle's onValueChanged listeners when the value actually
        // changes.
        togScaveTools.isOn = false;
    }


    void GuiDisPlay(bool isOn)
    {
        // When isOn is true, the menu and function panels hide while the save tools and save frame
        // show; isOn false reverses this. The view toggles are switched off either way, with
        // callbacks sent.
        if (menuObj != null)
            menuObj.gameObject.SetActive(!isOn);
        viewGroup.SetAllTogglesOff(true);
        tranFunUI.gameObject.SetActive(!isOn);
        tranScaveTools.gameObject.SetActive(isOn);
        tranSaveFrame.gameObject.SetActive(isOn);
    }

    void SaveSchemeClick()
    {
        SaveScheme();
    }

    void SaveAsSchemeClick()
    {
        SaveAsScheme();
    }

    void FullScreenToggle(bool isOK)
    {
        FullScreen(isOK);
    }

    /// <summary>
    /// 打开所有柜体门事件
    /// </summary>
    void OpenDoorToggleEvent()
    {
        // Copies the selection into a separate list instead of keeping a reference to
        // selectModelGroupCtls.
        selectOpenDoor.Clear();
        selectOpenDoor.AddRange(selectModelGroupCtls);
        // Records that full screen was entered by this action, so OpenDoorSwith(false) leaves full
        // screen only in that case.
        isCloseFullScreen = true;
        togFullScreen.isOn = true;
        // Invoking the event runs the full-screen listeners even if the toggle was already on,
        // when setting isOn alone would fire nothing.
        togFullScreen.onValueChanged.Invoke(true);
        togOpenDoor_full.isOn = true;
    }

    void OpenDoorSwith(bool isopen)
    {
        // Closing leaves full screen only when OpenDoorToggleEvent turned it on. The flag is then
        // reset, so a later close keeps full screen; OpenDoor runs regardless.
        if (!isopen)
            if (isCloseFullScreen)
            {
                togFullScreen.isOn = false;
                togFullScreen.onValueChanged.Invoke(false);
                isCloseFullScreen = false;
            }
        OpenDoor(isopen, false);
    }

    void RotationFun_1()
    {
        // Each rotation handler does nothing while the selection is empty.
        if (selectModelGroupCtls.Count > 0)
            LeftRotate(selectModelGroupCtls);
    }

    void RotationFun_2()
    {
        if (selectModelGroupCtls.Count > 0)
            RightRotate(selectModelGroupCtls);
    }

    void RotationFun_3()
    {
        if (selectModelGroupCtls.Count > 0)
            UpRotate(selectModelGroupCtls);
    }

    void RotationFun_4()
    {
        if (selectModelGroupCtls.Count > 0)
            DownRotate(selectModelGroupCtls);
    }

    void ModelFun_UV_1()
    {

        ChangeUVDegree();
    }

    void ModelFun_UV_2()
    {
        ChangeZoomUV();
    }

    void ModelFun_UV_3()
    {
        ChangeRandomUV();
    }

    void SeparateObjectToggle(bool isSeparate)
    {
        OnSeparateObject(isSeparate);
    }


    void AddColumnArk(List<ModelGroupCtl> mgcs)
    {
        AddColumnArkOrComponentFinish(true);
    }

    void AddComponent(List<ModelGroupCtl> mgcs)
    {

        AddColumnArkOrComponentFinish(true);
    }


    List<ModelClass.ComponentType> types_V = new List<ModelClass.ComponentType>();
    List<ModelClass.ComponentType> types_H = new List<ModelClass.ComponentType>();
    List<ModelGroupCtl> selectOpenDoor = new List<ModelGroupCtl>();

    #region 横视图

    /// <summary>
    /// Each view passes a fixed Vector3 to UnSet. This one takes no toggle argument, so it applies
    /// on every call.
    /// </summary>
    void LeftHorizontalView()
    {
        UnSet(new Vector3(0, -30, 0));
    }

    void UpHorizontalView(bool isOn)
    {
        // The toggle-driven views act only when switched on; switching off leaves the view as it
        // is.
        if (isOn)
        {
            UnSet(new Vector3(0, 30, 0));
        }
    }

    void FrontHorizontalView(bool isOn)
    {
        if (isOn)
        {
            UnSet(new Vector3(0, 0, 0));
        }
    }

    void RightHorizontalView(bool isOn)
    {
        if (isOn)
        {
            UnSet(new Vector3(0, -30, 0));
        }
    }
    #endregion

    #region 竖视图
    /// <summary>
    /// The vertical views all use x = -30 and differ only in y.
    /// </summary>
    void LeftVerticalView(bool isOn)
    {
        if (isOn)
        {
            UnSet(new Vector3(-30, 30, 0));
        }
    }

    void UpVerticalView(bool isOn)
    {
        if (isOn)
        {
            UnSet(new Vector3(-30, 0, 0));
        }
    }

    void FrontVerticalView(bool isOn)
    {
        if (isOn)
        {
            UnSet(new Vector3(-30, -30, 0));
        }
    }

    #endregion

    /// <summary>
    /// 添加组合柜体
    /// </summary>
    private void AddCombineArk(BelraDor.BasicComponent config, RaycastHit? hit = null)
    {
        // A null result from reading or converting the JSON shows hint "160" for 3 seconds and
        // adds nothing.
        ModelClass.FCL fcl = ZalreRen.JsonHelper.ConvertClass<ModelClass.FCL>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(config, true))));
        if (fcl == null)
        {
            UIMgr.Instance.Open("HintInfoView", false, (obj) =>
            {
                obj.gameObject.GetComponent<HintInfoView>().SetInit(string.Format(MultilingualManage.Instance.GetLanguageValueForID("160")), 3f);
            });
            return;
        }
        // The loading view is closed as soon as AddFCL reports back, whether or not any groups
        // were created.
        JsonConvertModel.Instance.AddFCL(fcl, null, null, true, (_roots, _rootMgc, listMgcs) =>
        {
            UIMgr.Instance.Close("LoadingView");
            if (listMgcs != null)
            {
                // center starts as zero while size and rot start as null, so without a selection
                // the HasValue check below fails and the default placement branch runs.
                Vector3? center = Vector3.zero;
                Vector3? size = null;
                Vector3? rot = null;
                if (selectColumnArks != null && selectColumnArks.Count > 0)
                {
                    willBeDeleteModelGroupCtl.Clear();
                    willBeDeleteModelGroupCtl.AddRange(selectColumnArks);
                    // Bounds of all selected cabinets. For example, min (0,0,0) and max
                    // (1.2,2.4,0.6) give center (0.6,1.2,0.3) and size (1.2,2.4,0.6).
                    List<Vector3> minMax = FCLComm.GetMiniAndMaxPoint(selectColumnArks);
                    center = (minMax[0] + minMax[1]) / 2f;
                    size = minMax[1] - minMax[0];
                    // The size is re-expressed along the first selected cabinet's own axes. A 90°
                    // Y rotation turns (1.2,2.4,0.6) into about (-0.6,2.4,1.2), so Abs is needed
                    // to get a positive (0.6,2.4,1.2).
                    size = selectColumnArks[0].thisTran.InverseTransformVector(size.Value);
                    size = new Vector3(Mathf.Abs(size.Value.x), Mathf.Abs(size.Value.y), Mathf.Abs(size.Value.z));
                    rot = selectColumnArks[0].LocalEulerAngles;
                }
                willBeSelectModelGroupCtl.Clear();
                willBeSelectModelGroupCtl.AddRange(listMgcs);
                SetMenShow(togDoorSheet.isOn || togScene.isOn);
                // The finish step runs twice: first with false before SelectArea, then with true
                // once selectAreaMGC has its final position, size and rotation.
                AddColumnArkOrComponentFinish(false);
                SelectArea();
                if (center.HasValue && size.HasValue && rot.HasValue)
                {
                    selectAreaMGC.SetPosition(center.Value);
                    // Multiplied by 1000 to match SetSize's units; AddColumnArk goes the other way
                    // by dividing zoom sizes by 1000.
                    selectAreaMGC.SetSize(size.Value * 1000f, true, true);
                    selectAreaMGC.SetLocalRotation(rot.Value);
                }
                else
                {
                    // Raised by half of zoomHigh in scene units. For example, zoomHigh 2400 gives
                    // y = 1.2.
                    selectAreaMGC.SetPosition(new Vector3(0f, selectAreaMGC.zoomHigh / 2000f, 0f));
                    selectAreaMGC.SetLocalRotation(Vector3.zero);
                }
                AddColumnArkOrComponentFinish(true);
            }
        }, true, null, false, null, null);
    }

    /// <summary>
    /// 读取柜体数据 无选择柜体时确认后添加
    /// </summary>
    private void AddColumnArk(BelraDor.BasicComponent config, RaycastHit? hit = null)
    {
        // With no selection, the user must confirm message "88" before the cabinet is added under
        // rootMgc; declining adds nothing. With a selection, it is added at once.
        ModelClass.ColumnArk columnArk = ZalreRen.JsonHelper.ConvertClass<ModelClass.ColumnArk>(CommFun.CommFuns.ReadJson(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentPath(config, true))));
        if (selectColumnArks.Count <= 0)
        {
            UIMgr.Instance.Open("AffirmFrameView", false, (obj1) =>
            {
                obj1.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("88"), (isOK) =>
                {
                    if (isOK)
                    {
                        AddColumnArk(config, columnArk, rootMgc, hit);
                    }
                });
            });
            return;
        }
        AddColumnArk(config, columnArk, rootMgc, hit);
    }

    /// <summary>
    /// 根据左右柜内面 判断插入点
    /// </summary>
    public void AddColumnArk(BelraDor.BasicComponent config, ModelClass.ColumnArk columnArk, ModelGroupCtl root, RaycastHit? hit = null)
    {
        isSet = true;
        int num = 0;
        // The number of conversion callbacks to wait for before finishing; null selection entries
        // start no conversion, so they are not counted.
        int allNum = selectColumnArks.FindAll(m => m != null).Count;
        willBeSelectModelGroupCtl.Clear();
        willBeDeleteModelGroupCtl.Clear();
        // No target: one cabinet is created under root at the shell's own size.
        if (selectColumnArks.Count == 0)
        {
            Vector3 size = columnArk.shellComponent.GetSize;

            Vector3 pos = Vector3.zero;
            Vector3 rot = Vector3.zero;

            // For cid 160 the cabinet is turned 90° about X and raised by its depth: size.z 600
            // gives y = 0.6. Any other cid is placed 1 unit along -forward.
            if (config.cid == 160)
            {
                pos = Vector3.zero + Vector3.up * size.z / 1000f;
                rot = new Vector3(90, 0, 0);
            }
            else
            {
                pos = Vector3.zero - Vector3.forward * 1f;
            }

            JsonConvertModel.Instance.JsonConvertColumnArkForFCL(columnArk, root.transform, pos, size, rot, (mgc) =>
             {
                 if (mgc == null)
                 {
                     return;
                 }
                 List<ModelGroupCtl> childMgc = mgc.doors;
                 // 此物体存在柜体的门
                 if (childMgc.Count > 0)
                 {
                     foreach (var item in childMgc)
                     {
                         // Each door found on the new cabinet is attached to it through AddMen.
                         mgc.AddMen(item, false);
                     }
                 }
                 else if (mgc.GetYiMens().Count > 0)
                 {
                     mgc.SetChildMGCAddRetract(FCLComm.addAlidingRetract);
                     // 默认给予智能柜主体滑轨
                     AddSlidingRail(mgc);
                 }



                 // Only one conversion runs here, so finish is called directly from its callback.
                 // A null result returns without calling finish.
                 willBeSelectModelGroupCtl.Add(mgc);
                 AddColumnArkOrComponentFinish(true);

             }, true);

            return;
        }

        // If the first entry is null, nothing is inserted, even when later entries are not null.
        if (selectColumnArks[0] == null)
        {
            return;
        }
        int relation = 0;
        if (hit != null)
        {
            // The hit point is moved into the first cabinet's local space and scaled by 1000 so it
            // matches the scaled min/max rectangle. The comparison uses tolerance 5. Without a
            // hit, relation stays 0, meaning replace.
            Vector3 point = selectColumnArks[0].thisTran.InverseTransformPoint(((RaycastHit)hit).point) * 1000;
            List<Vector3> minMax = selectColumnArks[0].GetMinAndMaxPoint(true, true);
            relation = FCLComm.GetRelationForPointAndRectangle((Vector2)minMax[0] * 1000, (Vector2)minMax[1] * 1000, (Vector2)point, 5);
        }



        /*根据点击坐标 确实插入柜体位置*/
        for (int i = 0; i < selectColumnArks.Count; i++)
        {
            if (selectColumnArks[i] == null)
            {
                continue;
            }
            ModelGroupCtl oldMGC = selectColumnArks[i];

            Vector3 insPos = oldMGC.GetLocalPositon();

            Vector3 size = new Vector3((float)oldMGC.zoomWidth, (float)oldMGC.zoomHigh, (float)oldMGC.zoomThick);

            Vector3 oldRot = oldMGC.LocalEulerAngles;

            switch (relation)
            {
                case 0:
                    size = new Vector3((float)oldMGC.zoomWidth, (float)oldMGC.zoomHigh, (float)oldMGC.zoomThick);

                    // Replace in place: the old size and position are kept and the old cabinet is
                    // queued for deletion.
                    willBeDeleteModelGroupCtl.Add(oldMGC);
                    break;
                case 1:
                    //柜体左边插入
                    size.x = (float)columnArk.shellComponent.zoomWidth;
                    // For example, old width 600 and new width 450 give an offset of
                    // (600+450)/2000 = 0.525 along -right: half of each width, so the two sides
                    // meet. Height and depth are taken from the old cabinet.
                    insPos = oldMGC.GetLocalPositon() - oldMGC.thisTran.right * (float)(oldMGC.zoomWidth + columnArk.shellComponent.zoomWidth) / 2000f;
                    break;
                case 2:
                    //柜体右边插入
                    size.x = (float)columnArk.shellComponent.zoomWidth;
                    insPos = oldMGC.GetLocalPositon() + oldMGC.thisTran.right * (float)(oldMGC.zoomWidth + columnArk.shellComponent.zoomWidth) / 2000f;
                    break;
                case 3:
                    //柜子上插入
                    size.y = (float)columnArk.shellComponent.zoomHigh;
                    // Upward uses the old cabinet's height, e.g. 2000 gives 2.0, while downward
                    // below uses the new one's height. This stacks them when a cabinet's position
                    // marks its bottom.
                    insPos = oldMGC.GetLocalPositon() + oldMGC.thisTran.up * (float)oldMGC.zoomHigh / 1000f;
                    break;
                case 4:
                    //柜体下 插入
                    size.y = (float)columnArk.shellComponent.zoomHigh;
                    insPos = oldMGC.GetLocalPositon() - oldMGC.thisTran.up * (float)columnArk.shellComponent.zoomHigh / 1000f;
                    break;

            }
            // 获取数据并创建数据
            JsonConvertModel.Instance.JsonConvertColumnArkForFCL(columnArk, root.transform, insPos, size, oldRot, (mgc) =>
                                                        {
                                                            if (mgc == null)
                                                            {
                                                                // A cabinet that failed to convert is not replaced,
                                                                // so the old one stays.
                                                                willBeDeleteModelGroupCtl.Remove(oldMGC);
                                                                num++;
                                                                if (num == allNum)
                                                                {
                                                                    AddColumnArkOrComponentFinish(true);
                                                                }
                                                                return;
                                                            }

                                                            // Copying groupID places the new cabinet in the old
                                                            // one's group.
                                                            mgc.groupID = oldMGC.groupID;
                                                            // Doors and corner widths are carried over only for
                                                            // a replacement; adjoining cabinets keep what the
                                                            // conversion gave them.
                                                            if (relation == 0)
                                                            {
                                                                List<ModelGroupCtl> childMgc = mgc.doors;

                                                                if (childMgc.Count > 0)
                                                                {

                                                                    // The new cabinet brings its own doors, so the old
                                                                    // doors are queued for deletion and detached from
                                                                    // the old cabinet's list.
                                                                    if (oldMGC != null)
                                                                    {
                                                                        foreach (var item in oldMGC.doors)
                                                                        {
                                                                            willBeDeleteModelGroupCtl.Add(item);
                                                                        }
                                                                        oldMGC.doors.Clear();
                                                                    }

                                                                    foreach (var item in childMgc)
                                                                    {
                                                                        mgc.AddMen(item, false);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (oldMGC != null)
                                                                    {
                                                                        // The old doors move onto the new cabinet. Looping
                                                                        // over a copy keeps the loop valid if AddMen changes
                                                                        // oldMGC.doors.
                                                                        List<ModelGroupCtl> childList = new List<ModelGroupCtl>();
                                                                        foreach (var item in oldMGC.doors)
                                                                        {
                                                                            childList.Add(item);
                                                                        }
                                                                        foreach (var item in childList)
                                                                        {
                                                                            mgc.AddMen(item, false);

                                                                        }
                                                                    }

                                                                    if (mgc.GetYiMens().Count > 0)
                                                                    {
                                                                        mgc.SetChildMGCAddRetract(FCLComm.addAlidingRetract);
                                                                        // 默认给予智能柜主体滑轨
                                                                        AddSlidingRail(mgc);
                                                                    }

                                                                }

                                                                // Corner widths are copied only when both the old
                                                                // and new cabinets are corner cabinets.
                                                                if (oldMGC.IsCornerColumnArk() && mgc.IsCornerColumnArk())
                                                                {
                                                                    mgc.SetLeftCornerWidth(oldMGC.GetLeftCornerWidth());
                                                                    mgc.SetRightCornerWidth(oldMGC.GetRightCornerWidth());
                                                                }
                                                            }

                                                            willBeSelectModelGroupCtl.Add(mgc);
                                                            // The conversions complete asynchronously. The
                                                            // finish step runs once, when the callback count
                                                            // reaches the number of non-null selected entries.
                                                            // A null result also counts toward that total.
                                                            num++;
                                                            Debug.Log("num=" + num + " allNum= " + allNum);
                                                            if (num == allNum)
                                                            {
                                                                AddColumnArkOrComponentFinish(true);
                                                            }

                                                        }, true);
        }
    }

    /// <summary>
    /// 添加滑轨
    /// </summary>
    /// <param name="mgc"></param>
    public void AddSlidingRail(ModelGroupCtl mgc)
    {
        // 滑轨 
        BelraDor.BasicComponent data = ConfigDataManger.Instance.GetLocalComponentDicForID(800);
        // The component is looked up by ID 800. If it is missing, an error is logged and the
        // cabinet gets no rail.
        if (data != null)
        {
            List<ModelGroupCtl> clist = new List<ModelGroupCtl>();
            clist.Add(mgc);
            // The rail is added through AddComponent with a one-element target list.
            AddComponent(data, clist, null, null, null, null);
        }
        else
        {
            Debug.LogError("当前无滑轨物体");
        }
    }

    /// <summary>
    /// 保存方案
    /// </summary>
    public void SaveScheme(Action CallBack = null)
    {
        togScaveTools.isOn = false;

        // A null config or Normal mode saves as a new scheme. DefaultT overwrites directly. CopyT
        // overwrites only for the owner, after confirming "79"; any other case saves as new.
        // Declining the confirmation skips CallBack.
        if (fclConfig != null && fclConfig.mode != BelraDor.BasicComponent.NormalCodeT.Normal)
        {
            if (fclConfig.mode == BelraDor.BasicComponent.NormalCodeT.DefaultT)
            {
                ConfirmSave(fclConfig, null,CallBack);
            }
            else if (fclConfig.mode == BelraDor.BasicComponent.NormalCodeT.CopyT && fclConfig.owner)
            {
                UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
                {
                    obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("79"), (isOK) =>
                    {
                        if (isOK)
                        {
                            ConfirmSave(fclConfig, null, CallBack);
                        }
                    });
                });

            }
            else
            {

                SaveAsScheme(CallBack);
            }
        }
        else
        {
            SaveAsScheme(CallBack);
        }
    }


    /// <summary>
    /// 另存方案
    /// </summary>
    public void SaveAsScheme(Action CallBack = null)
    {
        togScaveTools.isOn = false;
        UIMgr.Instance.Open("SaveProjectView", false, (obj) =>
        {
            // The child groups are gathered when the view opens and handed to it.
            List<ModelGroupCtl> mgcs = rootMgc.GetChildsComponent<ModelGroupCtl>(false, true);

            obj.GetComponent<SaveProjectView>().InitView(null, ConfigDataManger.Instance.curFCLCatalogue, (info) =>
            {
                // A null config makes ConfirmSave build a new scheme from the entered info.
                ConfirmSave(null, info,CallBack);
            }, mgcs);
        });
    }

    /// <summary>
    /// 确认保存
    /// </summary>
    public void ConfirmSave(BelraDor.BasicComponent _fclConfig = null, BelraDor.ProjectInfo clientInfo = null, Action CallBack = null)
    {
        if (ARTog.isOn)
        {
            ARTog.isOn = false;
        }
        // The room toggle state is saved here and restored after the thumbnail capture.
        bool isOpenQiang = togRoom.isOn;
        togDoorSheet.interactable = false;
        togDoorSheet.isOn = true;
        togDoorSheet.interactable = true;

        // Doors are closed and the root size refreshed before FCLConvert, so the serialised scheme
        // reflects that state.
        OpenDoor(false, true);
        rootMgc.GetComponent<ModelGroupCtl>().SetRootSize();
        ModelGroupCtl ceilPanel = null;
        // Without a RoomCtrl instance, no ceiling panel is passed.
        if (PELDALIA.RoomScene.RoomCtrl.Instance != null)
        {
            ceilPanel = PELDALIA.RoomScene.RoomCtrl.Instance.mgc;
        }
        // fclConfig is replaced by the conversion result, which also becomes curBC and decides the
        // thumbnail path.
        fclConfig = ModelConvertJson.FCLConvert(rootMgc, true, ConfigDataManger.Instance.curFCLCatalogue, clientInfo, _fclConfig, ceilPanel);

        ConfigDataManger.Instance.curBC = fclConfig;

        // The UI canvases are hidden so the 512 thumbnail shows only the model camera; they are
        // shown again in the callback.
        UIMgr.Instance.SetCanvasGroup(0);
        UIDesignCtl.Instance.SetCanvasGroupActivate(false);
        CaptureScreenCtl.Instance.CameraScreenShotThumbnail(ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera, (_texture) =>
        {
            byte[] datasOfthumbnail = _texture.EncodeToPNG();
            // 缩略图
            CommFun.CommFuns.SaveFile(CommFun.CommFuns.GetFileLoadOutPath(CommFun.CommFuns.GetComponentThumbnailPath(fclConfig, true)), datasOfthumbnail);

            UIMgr.Instance.SetCanvasGroup(1);
            UIDesignCtl.Instance.SetCanvasGroupActivate(true);

            togRoom.isOn = isOpenQiang;
            if (togMenTransparent.isOn)
            {
                // Invoking with false runs the transparency listeners as if it were switched off,
                // while the toggle's isOn stays true.
                togMenTransparent.onValueChanged.Invoke(false);
            }

            isAmend = false;

            // In guide mode there is no upload prompt: undo info is saved first and CallBack runs
            // after it.
            if (GuideManager.Instance.IsGuide)
            {
                ModelConvertJson.SaveUndoInfo(fclConfig, roomScheme);

                CallBack?.Invoke();

                return;
            }
            UIMgr.Instance.Open("AffirmFrameView", false, (obj) =>
            {
                obj.GetComponent<AffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("81"), (isOK) =>
                {
                    if (isOK)
                    {
                        // On a successful upload, the returned info replaces fclConfig and curBC.
                        // CallBack and SaveUndoInfo run whatever the upload result, and also when
                        // the user declines "81".
                        ExUploadManager.instance.UpdataComponent(fclConfig, (isOK1, updateInfo) =>
                         {
                             if (isOK1)
                             {
                                 fclConfig = updateInfo;
                                 ConfigDataManger.Instance.curBC = fclConfig;
                             }
                             CallBack?.Invoke();
                             Debug.Log("fclConfig=" + fclConfig.id);
                             ModelConvertJson.SaveUndoInfo(fclConfig, roomScheme);
                         });
                    }
                    else
                    {
                        CallBack?.Invoke();
                        ModelConvertJson.SaveUndoInfo(fclConfig, roomScheme);
                    }
                });
            });
        }, 512);
    }

    #region IAI调用能力

    public bool IAICheckShowAI()
    {
        // Hidden when there is no config manager or no login; otherwise it follows this object's
        // active state.
        if (ConfigDataManger.Instance == null || !ConfigDataManger.Instance.isAlreadyLogin)
            return false;
        return gameObject.activeSelf;
    }

    public List<ModelGroupCtl> IAIGetChooseModel()
    {
        List<ModelGroupCtl> models = new List<ModelGroupCtl>();
        foreach (var item in selectModelGroupCtls)
        {
            // Only 外框 entries of the selection count as chosen models.
            if (item.componentType == ModelClass.ComponentType.外框)
            {
                models.Add(item);
            }
        }
        return models;
    }

    public void IAIShotScreenTex(Action<Texture2D> CallBack)
    {
        // If AIMng.instance is null, CallBack is never invoked.
        AIMng.instance?.IAIShotScreenTex(ModelViewer.ActivateModelViewer?.ModelCamera, (t) =>
        {
            CallBack?.Invoke(t);
        });
    }

    public void IAIShotGuiTiTex(Action<Texture2D, Texture2D, Texture2D> CallBack)
    {
        List<ModelGroupCtl> wardarbe = IAIGetChooseModel();
        // With nothing chosen, it returns without calling CallBack.
        if (wardarbe == null || wardarbe.Count == 0)
        {
            return;
        }

        // pres disables the free camera and separates the objects, and reset undoes both. Both go
        // to AIMng with the callback.
        Action pres = ()=> {
            ModelViewer.ActivateModelViewer.cameraCtrl.FreeCamera.enabled = false;
            OnSeparateObject(true);


        };
        Action reset = ()=> {
            ModelViewer.ActivateModelViewer.cameraCtrl.FreeCamera.enabled = true;
            OnSeparateObject(false);

        };
        AIMng.instance?.IAIShotGuiTiTex(ModelViewer.ActivateModelViewer?.ModelCamera, wardarbe, CallBack,pres,reset);
    }

    /// <summary>
    /// This scene reports no icon-to-scene click, no material ID and no single mode, and its click
    /// handler does nothing.
    /// </summary>
    public bool IAICheckIsClickIconToScene()
    {
        return false;
    }

    public void IAIClickIconToScene()
    {
    }

    public string IAIGetMaterialID()
    {
        return "";
    }

    public bool IAICheckIsSingle()
    {
        return false;
    }

    public Camera IAIGetCamera()
    {
        // Null when no ModelViewer is active.
        return ModelViewer.ActivateModelViewer?.ModelCamera;
    }
    #endregion
}
