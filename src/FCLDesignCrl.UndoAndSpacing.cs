/*
 * Handles undo/redo and even spacing of panels for the design controller. RecordUndo saves the
 * current root model group and room as a JSON file named by timestamp under ConfigInfo.UndoPath,
 * pushes that name onto undoManager and deletes every pending redo file. Undo and ReverseUndo take
 * a name from the manager and pass it to Execute, which tears down the scene, waits a frame,
 * rebuilds from the file and restores roots and rootMgc in a callback. isExecute is true from the
 * start of Execute until that callback, and during that time new undo, redo and recording are
 * ignored. Most Average methods move panels to evenly spaced positions inside a frame or between
 * selected panels, then record an undo step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Config;
using CommFun;
using ZalreRen;
using static ModelViewer;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using Scheme;
using PELDALIA.RoomScene;
using ModelClass;
using System.Linq;


public partial class FCLDesignCrl : MonoBehaviour, IAIScene
{
    /// <summary>
    /// Runs after the design has loaded. With no room yet it creates the default room sized to the
    /// design, and CreateRoomBox records the first snapshot. With a room already present it records
    /// that snapshot here. Both paths pass isInit true, so isAmend is left unchanged.
    /// </summary>
    public void InitFinish()
    {
        allFCLSize = rootMgc.GetSize;
        RootManager.Instance.SetEventsCameras(1);

        if (null == RoomCtrl.Instance)
        {
            // A width of 100 or less is taken to mean the size has not been computed yet.
            // SetRootSize recalculates it and the size is read again.
            if (allFCLSize.x <= 100 && rootMgc != null)
            {
                rootMgc.SetRootSize();
                allFCLSize = rootMgc.GetSize;
            }
            AddRoomModel(new Vector3(allFCLSize.x,allFCLSize.y,allFCLSize.z));
        }
        else
        {
            RecordUndo(true);
        }

    }

    

    /// <summary>
    /// Returns at once if a room already exists, so only one room box is ever created. A
    /// componentID of 0 selects the default room config 2513. An unknown ID returns silently. The
    /// model comes from DataPool through a callback, so CreateRoomBox can run after this method
    /// returns, and a load failure is only logged.
    /// </summary>
    public void AddRoomModel(Vector3 size, long componentID = 0)
    {
        if (roomBox != null)
        {
            return;
        }
        GameObject goRoom = null;
        if (componentID == 0)
        {
            componentID = 2513; //默认房间
        }
        BasicComponent componentConfig = ConfigDataManger.Instance.GetLocalComponentDicForID(componentID);
        if (componentConfig == null)
        {
            return;
        }
        // 从数据池获取房间模型
        DataPool.Instance.GetData(componentConfig.id, (object _obj) =>
        {
            if (_obj == null)
            {
                Debug.LogError("加载失败：" + componentConfig.id);
                return;
            }
            goRoom = _obj as GameObject;
            CreateRoomBox(goRoom, size, componentConfig);
        });
    }
    /// <summary>
    /// Instantiates the room under the model parent, renames it "RoomBox" and adds a RoomCtrl if
    /// the prefab has none. It registers the model, then calls InitInfo, SetWallConfig, rc.Init and
    /// mgc.Init in that order, and only after that sizes the room.
    /// </summary>
    void CreateRoomBox(GameObject obj, Vector3 size, BasicComponent componentConfig)
    {
        roomBox = Instantiate(obj, Vector3.zero, Quaternion.identity, ActivateModelViewer.modelParent);
        Debug.Log($"房间或者模型尺寸:{size},房间name:{roomBox.name}");
        roomBox.name = "RoomBox";

        Vector3 pos = new Vector3(roomBox.transform.localPosition.x, roomBox.transform.localPosition.y - 0.04f, roomBox.transform.localPosition.z);
        ModelGroupCtl mgc = roomBox.GetComponent<ModelGroupCtl>();
        RoomCtrl rc = roomBox.GetComponent<RoomCtrl>();
        if (null == rc)
        {
            rc = roomBox.gameObject.AddComponent<RoomCtrl>();
        }

        Vector3 posBox = Vector3.zero;

        ModelViewer.ActivateModelViewer.AddModel(mgc.gameObject, ModelViewer.ActivateModelViewer.modelParent, true);
        mgc.InitInfo(componentConfig);
        rc.SetWallConfig();
        rc.Init(componentConfig.id);
        mgc.Init();

        // The room is lowered by 0.08 in local y before ResetPosition runs.
        this.roomBox.transform.localPosition = new Vector3(roomBox.transform.localPosition.x, roomBox.transform.localPosition.y - 0.08f, roomBox.transform.localPosition.z);
        rc.ResetPosition();
        // The requested size is the inner space, so the wall thicknesses on both sides are added
        // per axis. For example, x = 2000 with left and right thickness 20 each gives an outer
        // width of 2040.
        mgc.SetSize(new Vector3(size.x + mgc.thickness_Left + mgc.thickness_Right,
            size.y + mgc.thickness_Up + mgc.thickness_Down,
            size.z + mgc.thickness_Front + mgc.thickness_Back));
        
        // Applies the current room toggle to the new room before the initial snapshot is taken.
        OnRoomTogChanged(togRoom.isOn);
        RecordUndo(true);
    }

    /// <summary>
    /// Deletes the snapshot folder path and the Undojson file, then empties the in-memory stacks,
    /// so the file names and the stacks stay in step.
    /// </summary>
    public void ClearUndoManager()
    {
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath));
        CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.Undojson));
        undoManager.Clear();
    }

    /// <summary>
    /// Connects the manager's availability callbacks to the undo and redo buttons, so each button
    /// is enabled only when that action has a step.
    /// </summary>
    void InitUndoManager()
    {
        undoManager.UndoStateChanged = UndoStateChanged;
        undoManager.ReverseUndoStateChanged = ReverseUndoStateChanged;
    }

    /// <summary>
    /// Rebuilds the undo stack from snapshot files already on disk. The names are pushed in array
    /// order, so the last file in the array is the first one undone. The manager is created if
    /// missing, but its button callbacks are connected only by the parameterless overload.
    /// </summary>
    public void InitUndoManager(FileInfo[] files)
    {
        if (undoManager == null)
        {
            undoManager = new UndoManager<string>();
        }
        foreach (var item in files)
        {
            undoManager.Push(item.Name);
        }
    }

    private void ReverseUndoStateChanged(bool obj)
    {
        btnReverse.interactable = obj;
    }

    private void UndoStateChanged(bool obj)
    {
        btnUndo.interactable = obj;
    }
    /// <summary>
    /// Does nothing while a reload is running. If undoManager is null or returns no name, nothing
    /// happens. A returned value is a file name relative to UndoPath and is reloaded through
    /// Execute.
    /// </summary>
    void Undo()
    {
        if (isExecute)
        {
            return;
        }
        var name = undoManager?.Undo();
        Debug.Log("Undo path=" + name);
        if (!string.IsNullOrEmpty(name))
        {
            Execute(name);
        }
    }
    /// <summary>
    /// Redo counterpart of Undo, with the same guards, taking its name from the reverse stack.
    /// </summary>
    void ReverseUndo()
    {
        if (isExecute)
        {
            return;
        }
        var name = undoManager?.ReverseUndo();
        Debug.Log("ReverseUndo path=" + name);
        if (!string.IsNullOrEmpty(name))
        {
            Execute(name);
        }
    }

    /// <summary>
    /// path is a snapshot file name under UndoPath. Setting isExecute here blocks Undo, ReverseUndo
    /// and RecordUndo until the rebuild callback clears it. The current root is deleted, the design
    /// UI closed and Clear called before any loading starts.
    /// </summary>
    public void Execute(string path,bool isInit = false)
    {
        ActivateModelViewer.modelCtrl.ClearSelected(true);
        UIMgr.Instance.Open("LoadingView");
        isExecute = true;
        togSeparate.isOn = false;
        togSeparate.gameObject.SetActive(false);
        if (rootMgc != null)
        {
            ActivateModelViewer.modelCtrl.Delete(rootMgc);
        }
        UIDesignCtl.Instance.Close();
        Clear();
        Debug.Log("Path ison=" + CommFuns.GetFileLoadOutPath(path));
        // The file is read one frame later, so the deletions above have taken effect before the
        // snapshot is rebuilt.
        GameManager.Instance.WaitAFrame(() =>
        {
            // Replaces currentFcl with the snapshot and notifies ChangeFCL listeners before the UI
            // and room scheme are reinitialised.
            currentFcl = JsonHelper.ConvertClass<ModelClass.FCL>(CommFuns.ReadJson(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath + "/" + path)));
            ChangeFCL?.Invoke(currentFcl);
            UIDesignCtl.Instance.Init();
           
            if (roomScheme != null)
            {
                Init(roomScheme);
            }
            // Runs when AddFCL finishes building. It stores the new roots and rootMgc and closes
            // the loading view.
            JsonConvertModel.Instance.AddFCL(currentFcl, callBack: (Dictionary<SchemeDirection, ModelGroupCtl> _roots, ModelGroupCtl _rootMgc, List<ModelGroupCtl> listMgcs) =>
            {
                roots = _roots;
                rootMgc = _rootMgc;
                UIMgr.Instance.Close("LoadingView");
                // On an initial load AddFCLComplete replaces the UI refresh below. A reload done
                // by undo or redo refreshes column arks, room display, model list and size marks,
                // and sets isAmend.
                if (isInit)
                {
                    AddFCLComplete();
                }
                else
                {
                    UIDesignCtl.Instance.SetColumnArks();
                    OnRoomTogChanged(togRoom.isOn);
                    modelSelectView.InitModel();
                    SetSizeMark(togSizeMark.isOn);
                    isAmend = true;
                }
                
                SetMenShow(togDoorSheet.isOn || togScene.isOn);
                // isExecute is cleared only here. If AddFCL never calls back, undo, redo and
                // recording stay blocked.
                this.isExecute = false;

                EndOperation(currentFcl);
            });
        });




    }
    /// <summary>
    /// Skipped while a reload runs, while the AR toggle is on, with no root, or while selectAreaMGC
    /// is set, and logged if the manager is missing. Otherwise the snapshot is written before the
    /// manager is touched. isInit true records a step without setting isAmend.
    /// </summary>
    public void RecordUndo(bool isInit = false)
    {
        if (isExecute || ARTog.isOn|| rootMgc == null)
        {
            return;
        }
        if (undoManager == null)
        {
            Debug.LogError("未初始化！");
            return;
        }
        if (selectAreaMGC != null)
        {
            return;
        }
        ModelGroupCtl room = RoomCtrl.Instance != null ? RoomCtrl.Instance.mgc : null;
        // The null-guarded room value above is the one passed, so no room needs to be loaded
        // before recording.
        currentFcl = ModelConvertJson.FCLConvert(rootMgc, room);
        ChangeFCL?.Invoke(currentFcl);
        var json = JsonHelper.ConvertJson<ModelClass.FCL>(currentFcl);
        // The file name is the current time in milliseconds plus ".json". Only this name, not the
        // full path, is stored in the manager.
        var pathName = CommFuns.GetStringForTimeForMS() + ".json";
        CommFuns.SaveFile(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath + "/" + pathName), json);

        Debug.Log("保存撤销步骤！！" + pathName);

        // A new step ends the redo branch, so each name left on the reverse stack is popped and
        // its file deleted before the new name is pushed.
        while (undoManager.reverseStack.Count > 0)
        {
            var path = undoManager.reverseStack.Pop();
            CommFuns.DeleteFile(CommFuns.GetFileLoadOutPath(ConfigInfo.UndoPath + "/" + path));
        }

        undoManager.Push(pathName);
        EndOperation(currentFcl);
        if (!isInit)
        {
            isAmend = true;
        }
    }

    /// <summary>
    /// Passes the snapshot's component IDs to DataPool.Clear. The component list then shows the
    /// component IDs on the model tab, the texture IDs on the texture tab, or nothing on any other
    /// tab. The reflection probe is re-rendered last.
    /// </summary>
    void EndOperation(ModelClass.FCL fcl)
    {
        DataPool.Instance.Clear(fcl.componentIDs);
        if (togModel.isOn)
        {
            componentListView.AddCurrentUsed(fcl.componentIDs);
        }
        else if (togTexture.isOn)
        {
            componentListView.AddCurrentUsed(fcl.textureIDs);
        }
        else
        {
            componentListView.AddCurrentUsed(null);
        }
        QualityManage.Instance.RenderProbe();
    }
    /// <summary>
    /// The room info window opens only when both the room toggle and the scene toggle are on, and
    /// is closed otherwise. AI display is refreshed, and size marks are refreshed when their toggle
    /// is on.
    /// </summary>
    void OnRoomTogChanged(bool isOn)
    {
        SetRoomShow(isOn);
        if (isOn && togScene.isOn)
        {
            roomInfoWindow.Open(RoomCtrl.Instance.mgc, OnChangeExter);
        }
        else
        {
            roomInfoWindow.Close();
        }
        ShowAI(togAI.isOn);
        if (togSizeMark.isOn)
        {
            SetSizeMark(togSizeMark.isOn);
        }

    }
    /// <summary>
    /// Returns with no room. Showing the room fits the reflection probe to the room's min and max
    /// points, corners included. Hiding it resets the probe and deselects the room's child models,
    /// then deactivates the room object.
    /// </summary>
    void SetRoomShow(bool isShow)
    {
        if (RoomCtrl.Instance == null)
        {
            return;
        }
        if (isShow)
        {
            QualityManage.Instance.SetRefProbe(new SpaceInfo(RoomCtrl.Instance?.mgc.GetMinAndMaxPoint(false, includeCorner: true)));
        }
        else
        {
            QualityManage.Instance.SetRefProbe();
        }

        RoomCtrl.Instance?.CheckWall();
        RoomCtrl.Instance?.gameObject.SetActive(isShow);
        if (!isShow)
        {
            ActivateModelViewer.modelCtrl.Select(RoomCtrl.Instance?.mgc?.childMAMs, false);
        }
        modelSelectView.InitModel();
    }
    /// <summary>
    /// Needs at least two selected column arks to share the width. The step is recorded after
    /// UIDesignCtl rearranges them.
    /// </summary>
    void AverageUI()
    {
        if (selectColumnArks.Count <= 1)
        {
            return;
        }
        UIDesignCtl.Instance.AverageUI(selectColumnArks);
        RecordUndo();
    }
    /// <summary>
    /// Needs exactly one selected panel whose parent has componentType 外框. The panel's top edge,
    /// its local y plus height times pivot y, both scaled by 1/1000, is the lower bound. The
    /// parent's inner top is the upper bound. Children of types_V above that edge are spread evenly
    /// between the two bounds.
    /// </summary>
    void AverageUp()
    {
        if (selectModelGroupCtls.Count != 1 || null == selectModelGroupCtls[0]) return;
        ModelGroupCtl mgc= selectModelGroupCtls[0];
        ModelGroupCtl parent = mgc.parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.外框) return;
        // The /1000 puts size values on the local-position scale.
        float min = mgc.GetLocalPositon().y + mgc.ZoomHigh * mgc.GetLocalPivot().y / 1000;
        float max = parent.zoomHigh / 1000 - parent.thickness_Up / 1000;
        List<ModelGroupCtl> listChilds= parent.GetMGCsForChildOnType(types_V);
        List<ModelGroupCtl> listH= new List<ModelGroupCtl>();
        for (int i = 0; i < listChilds.Count; i++)
        {
            if (listChilds[i].GetLocalPositon().y > min)
            {
                listH.Add(listChilds[i]);
            }
        }
        if (listH.Count==0)return;
        // The gap splits the span into n+1 parts, and child i goes to min + gap*(i+1). For
        // example, min 0.5, max 2.0 and two children give a gap of 0.5 and heights 1.0 and 1.5.
        // Children are placed in list order, not sorted by height.
        float v = (max - min) / (listH.Count+1);
        for (int i = 0; i < listH.Count; i++)
        {
            Vector3 vector3 = Vector3.up * v * (i + 1) + new Vector3(listH[i].GetLocalPositon().x, min, listH[i].GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(listH[i], vector3);
        }
        SetMoveAndZoom();
        RecordUndo();
    }
    /// <summary>
    /// Mirror of AverageUp below the selected panel. The range runs from the parent's bottom
    /// thickness up to the panel's bottom edge, and types_V children below that edge are spaced
    /// evenly inside it.
    /// </summary>
    void AverageDown()
    {
        if (selectModelGroupCtls.Count != 1 || null == selectModelGroupCtls[0]) return;
        ModelGroupCtl mgc = selectModelGroupCtls[0];
        ModelGroupCtl parent = mgc.parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.外框) return;
        float min =  parent.thickness_Down / 1000;
        float max = mgc.GetLocalPositon().y - mgc.ZoomHigh * mgc.GetLocalPivot().y / 1000 ;
        List<ModelGroupCtl> listChilds = parent.GetMGCsForChildOnType(types_V);
        List<ModelGroupCtl> listH = new List<ModelGroupCtl>();
        for (int i = 0; i < listChilds.Count; i++)
        {
            if (listChilds[i].GetLocalPositon().y < max)
            {
                listH.Add(listChilds[i]);
            }
        }
        if (listH.Count == 0) return;
        // For example, min 0.02, max 0.62 and two children give a gap of 0.2 and heights 0.22 and
        // 0.42.
        float v = (max - min) / (listH.Count + 1);
        for (int i = 0; i < listH.Count; i++)
        {
            Vector3 vector3 = Vector3.up * v * (i + 1) + new Vector3(listH[i].GetLocalPositon().x, min, listH[i].GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(listH[i], vector3);
        }
        SetMoveAndZoom();
        RecordUndo();
    }


    /// <summary>
    /// Spreads the 竖板 children of a 外框 parent that lie left of the selected panel evenly between
    /// the inner left bound and the panel's x.
    /// </summary>
    void AverageLeft()
    {
        if (selectModelGroupCtls.Count != 1) return;
        ModelGroupCtl parent = selectModelGroupCtls[0].parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.外框) return;
        // For example, a parent width of 2000 with thickness_Left 20 gives min = -1 + 0.01 =
        // -0.99.
        float min = -parent.zoomWidth / 2000 + parent.thickness_Left/2000;
        float max = selectModelGroupCtls[0].GetLocalPositon().x;
        Debug.Log("min=" + min.ToString() + "maxX= "+ max.ToString());
        List<ModelGroupCtl> listChilds = parent.GetMGCsForChildOnType(ModelClass.ComponentType.竖板, true);
        List<ModelGroupCtl> listWidgets = new List<ModelGroupCtl>();
        for (int i = 0; i < listChilds.Count; i++)
        {
            if (listChilds[i].GetLocalPositon().x < max)
            {
                listWidgets.Add(listChilds[i]);
            }
        }
        if (listWidgets.Count == 0) return;
        // For example, min -0.99, max 0.01 and one child give a gap of 0.5 and place it at x =
        // -0.49.
        float v = (max - min) / (listWidgets.Count + 1);
        for (int i = 0; i < listWidgets.Count; i++)
        {
            Vector3 vector3 = Vector3.right * v * (i + 1) + new Vector3(min, listWidgets[i].GetLocalPositon().y, listWidgets[i].GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(listWidgets[i], vector3);
        }
        SetMoveAndZoom();
        RecordUndo();
    }
    /// <summary>
    /// Right-hand mirror of AverageLeft. It uses the 竖板 children right of the selected panel,
    /// bounded by the parent's half width less thickness_Right/2000.
    /// </summary>
    void AverageRight()
    {
        if (selectModelGroupCtls.Count != 1) return;
        ModelGroupCtl parent = selectModelGroupCtls[0].parentModelGroupCtl;
        if (parent.componentType != ModelClass.ComponentType.外框) return;
        float max = parent.zoomWidth / 2000 - parent.thickness_Right / 2000;
        float min = selectModelGroupCtls[0].GetLocalPositon().x  ;
        List<ModelGroupCtl> listChilds = parent.GetMGCsForChildOnType(ModelClass.ComponentType.竖板, true);
        List<ModelGroupCtl> listWidgets = new List<ModelGroupCtl>();
        for (int i = 0; i < listChilds.Count; i++)
        {
            if (listChilds[i].GetLocalPositon().x > min)
            {
                listWidgets.Add(listChilds[i]);
            }
        }
        if (listWidgets.Count == 0) return;
        float v = (max - min) / (listWidgets.Count + 1);
        for (int i = 0; i < listWidgets.Count; i++)
        {
            Vector3 vector3 = Vector3.right * v * (i + 1) + new Vector3(min, listWidgets[i].GetLocalPositon().y, listWidgets[i].GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(listWidgets[i], vector3);
        }
        SetMoveAndZoom();
        RecordUndo();
    }

    /// <summary>
    /// All selected panels must share a component type. One selected 外框 spreads its types_V
    /// children over the room height. One selected 横板 or 免拉手 opens a split dialog for the free gap
    /// around it. Two or more selected 横板 are spaced by height.
    /// </summary>
    void AverageV()
    {
        if (!FCLComm.IsSameComponentType(selectModelGroupCtls)) return;
        List<ModelGroupCtl> list = selectModelGroupCtls;
        if (list.Count == 1 && null != list[0])
        {
            switch (list[0].componentType)
            {
                case ModelClass.ComponentType.外框:
                    List<ModelGroupCtl> listTemp = list[0].GetMGCsForChildOnType(types_V,  false);
                    if (listTemp.Count > 0)
                    {
                        // The children are sorted from low to high, so index 0 is the lowest.
                        listTemp.Sort((ModelGroupCtl x, ModelGroupCtl y) => {
                            return x.GetLP_Y - y.GetLP_Y;
                        });
                        // Worked example: room height 2000, first child height 20 and three
                        // children give area = round(2020 / 4) = 505, and child i is placed at
                        // 505*(i+1)/1000 plus the offset.
                        int area = Mathf.RoundToInt((list[0].GetRoomSize().y + listTemp[0].zoomHigh) / (listTemp.Count +1));
                        // The offset starts the sequence at the inner bottom of the frame, half a
                        // panel lower, and corrects for the frame's centre offset. The result is
                        // scaled by 1/1000.
                        Vector3 offset = new Vector3(0, list[0].thickness_Down - listTemp[0].zoomHigh / 2 + (list[0].GetCenterOffset().y - list[0].zoomHigh / 2), 0) / 1000;
                        for (int i = 0; i < listTemp.Count; i++)
                        {
                            Vector3 vector3 = Vector3.up * area * (i + 1) / 1000 + new Vector3(listTemp[i].GetLocalPositon().x, 0, listTemp[i].GetLocalPositon().z) + offset;
                            FCLComm.SetModelGroupCtlInfo(listTemp[i], vector3);
                        }
                        RecordUndo();
                    }
                    break;
                case ModelClass.ComponentType.横板:
                case ModelClass.ComponentType.免拉手:
                    ModelGroupCtl column = list[0].GetCoumnArk();
                    if (column != null)
                    {
                        AreaInfo areaInfo = null;
                        Vector3 pos = Vector3.zero;
                        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();
                        types.Add(ModelClass.ComponentType.横板);
                        types.Add(ModelClass.ComponentType.竖板);
                        types.Add(ModelClass.ComponentType.叉框);
                        types.Add(ModelClass.ComponentType.免拉手);
                        // Finds the free space in the column around the selected panel, bounded by
                        // panels of the four listed types.
                        areaInfo = FCLComm.GetInterspaceForArk(column, types, list[0].GetLP, list[0]);
                        if (areaInfo == null)
                        {
                            // With no free space, text 141 is shown in a hint view for 3 seconds
                            // and nothing is moved.
                            UIMgr.Instance.Open("HintInfoView", (GameObject obj) =>
                            {
                                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("141"), 3f);
                                return;
                            });
                            return;
                        }
                       // The chosen count splits the free gap into that many shelves, which
                       // replace the selected one.
                       UIMgr.Instance.Open("SplitAreaView", new VerticalSplitDialog { areaInfo = areaInfo, result = new VerticalSplitResult { listModelGroup = list, owner = this } }.InitSplitView);
                    }
                    break;
            }
        }
        else
        {
            // With two selected 横板, the parent's types_V children strictly between their heights
            // are spaced evenly. For example, 0.4 and 1.6 with two children between give a gap of
            // 0.4 and heights 0.8 and 1.2.
            if (list.Count == 2)
            {
                ModelGroupCtl parent = list[0].parentModelGroupCtl;
                if (list[0].componentType == ModelClass.ComponentType.横板)
                {
                    float posmin = Mathf.Min(list[0].GetLocalPositon().y, list[1].GetLocalPositon().y);
                    float posmax = Mathf.Max(list[0].GetLocalPositon().y, list[1].GetLocalPositon().y);

                    List<ModelGroupCtl> listChilds = list[0].parentModelGroupCtl.GetMGCsForChildOnType(types_V);
                    List<ModelGroupCtl> listH = new List<ModelGroupCtl>();
                    for (int i = 0; i < listChilds.Count; i++)
                    {
                        if(listChilds[i].GetLocalPositon().y > posmin && listChilds[i].GetLocalPositon().y < posmax)
                        {
                            listH.Add(listChilds[i]);
                        }
                    }
                    if (listH.Count==0)return;
                    float v = (posmax - posmin) / (listH.Count + 1);
                    for (int i = 0; i < listH.Count; i++)
                    {
                        Vector3 vector3 = Vector3.up * v * (i + 1) + new Vector3(listH[i].GetLocalPositon().x, posmin, listH[i].GetLocalPositon().z);
                        FCLComm.SetModelGroupCtlInfo(listH[i], vector3);
                    }
                    RecordUndo();
                }
            }
            else if (list.Count > 2)
            {
                // With more than two selected, the lowest and highest keep their place and the
                // rest are spaced evenly between them. For example, heights 0, 0.3, 0.5 and 1.2
                // give v = 0.4 and move the middle two to 0.4 and 0.8.
                if (list[0].componentType == ModelClass.ComponentType.横板)
                {
                    // list refers to selectModelGroupCtls itself, so this sort also reorders the
                    // selection.
                    list.Sort((ModelGroupCtl x, ModelGroupCtl y) => {
                        return x.GetLP_Y - y.GetLP_Y;
                    });
                    float pos = list[0].GetLocalPositon().y;
                    float v = (list[list.Count - 1].GetLocalPositon().y - list[0].GetLocalPositon().y) / (list.Count - 1);
                    for (int i = 1; i < list.Count - 1; i++)
                    {
                        Vector3 vector3 = Vector3.up * v * (i) + new Vector3(list[i].GetLocalPositon().x, pos, list[i].GetLocalPositon().z);
                        FCLComm.SetModelGroupCtlInfo(list[i], vector3);
                    }
                    RecordUndo();
                }
            }
        }
    }
    /// <summary>
    /// Horizontal counterpart of AverageV. One selected 竖板 opens a split dialog for its free gap,
    /// found without 免拉手 as a bound. One selected 外框 spreads its 竖板 children across the room width.
    /// Two or more selected 竖板 are spaced by x.
    /// </summary>
    void AverageH()
    {
        if (!FCLComm.IsSameComponentType(selectModelGroupCtls)) return;
        List<ModelGroupCtl> list = selectModelGroupCtls;
        if (list.Count == 1)
        {
            switch (list[0].componentType)
            {
                case ModelClass.ComponentType.竖板:
                    ModelGroupCtl column = list[0].GetCoumnArk();
                    if (column != null)
                    {
                        AreaInfo areaInfo = null;
                        Vector3 pos = Vector3.zero;
                        List<ModelClass.ComponentType> types = new List<ModelClass.ComponentType>();
                        types.Add(ModelClass.ComponentType.横板);
                        types.Add(ModelClass.ComponentType.竖板);
                        types.Add(ModelClass.ComponentType.叉框);
                        areaInfo = FCLComm.GetInterspaceForArk(column, types, list[0].GetLP, list[0]);
                        if (areaInfo == null)
                        {
                            UIMgr.Instance.Open("HintInfoView", (GameObject obj) =>
                            {
                                obj.GetComponent<HintInfoView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("141"), 3f);
                                return;
                            });
                            return;
                        }
                        UIMgr.Instance.Open("SplitAreaView", new HorizontalSplitDialog { areaInfo = areaInfo, result = new HorizontalSplitResult { listModelGroup = list, owner = this } }.InitSplitView);
                    }
                    break;
                case ModelClass.ComponentType.外框:
                    List<ModelGroupCtl> listTemp = list[0].GetMGCsForChildOnType(ModelClass.ComponentType.竖板, false);
                    if (listTemp.Count > 0)
                    {
                        listTemp.Sort((ModelGroupCtl x, ModelGroupCtl y) => {
                            return x.GetLP_X - y.GetLP_X;
                        });
                        // For example, room width 1800, first child width 20 and two children give
                        // area = round(1820 / 3) = 607.
                        int area = Mathf.RoundToInt((list[0].GetRoomSize().x + listTemp[0].zoomWidth) / (listTemp.Count + 1));
                        // Starts the sequence at the frame's inner left edge, half a panel further
                        // left, scaled by 1/1000.
                        Vector3 posOffset = new Vector3(-list[0].zoomWidth/2 + list[0].thickness_Left  - listTemp[0].zoomWidth / 2 , 0, 0) / 1000;

                        for (int i = 0; i < listTemp.Count; i++)
                        {
                            Vector3 vector3 = Vector3.right * area * (i + 1) / 1000 + new Vector3(0, listTemp[i].GetLocalPositon().y, listTemp[i].GetLocalPositon().z) + posOffset;
                            FCLComm.SetModelGroupCtlInfo(listTemp[i], vector3);
                        }
                        RecordUndo();
                    }
                    break;
            }
        }
        else
        {
            // With two selected 竖板, every 竖板 child of the parent strictly between their x values
            // is spaced evenly between them.
            if (list.Count == 2)
            {
                ModelGroupCtl parent = list[0].parentModelGroupCtl;
                if (list[0].componentType == ModelClass.ComponentType.竖板)
                {
                    float posmin = Mathf.Min(list[0].GetLocalPositon().x, list[1].GetLocalPositon().x);
                    float posmax = Mathf.Max(list[0].GetLocalPositon().x, list[1].GetLocalPositon().x);

                    List<ModelGroupCtl> listChilds = list[0].parentModelGroupCtl.GetMGCsForChildOnType(ModelClass.ComponentType.竖板, true);
                    List<ModelGroupCtl> listH = new List<ModelGroupCtl>();
                    for (int i = 0; i < listChilds.Count; i++)
                    {
                        if (listChilds[i].GetLocalPositon().x > posmin && listChilds[i].GetLocalPositon().x < posmax)
                        {
                            listH.Add(listChilds[i]);
                        }
                    }
                    if (listH.Count == 0) return;
                    float v = (posmax - posmin) / (listH.Count + 1);
                    for (int i = 0; i < listH.Count; i++)
                    {
                        Vector3 vector3 = Vector3.right * v * (i + 1) + new Vector3(posmin, listH[i].GetLocalPositon().y, listH[i].GetLocalPositon().z);
                        FCLComm.SetModelGroupCtlInfo(listH[i], vector3);
                    }
                    RecordUndo();
                }
            }
            // With more than two selected, sorting by x keeps the leftmost and rightmost fixed,
            // and the inner panels are placed at equal steps of (last - first)/(count - 1).
            if (list.Count > 2)
            {
                if (list[0].componentType == ModelClass.ComponentType.竖板)
                {
                    list.Sort((ModelGroupCtl x, ModelGroupCtl y) => {
                        return x.GetLP_X - y.GetLP_X;
                    });
                    float pos = list[0].GetLocalPositon().x;
                    float v = (list[list.Count - 1].GetLocalPositon().x - list[0].GetLocalPositon().x) / (list.Count - 1);
                    for (int i = 1; i < list.Count - 1; i++)
                    {
                        Vector3 vector3 = Vector3.right * v * (i) + new Vector3(pos, list[i].GetLocalPositon().y, list[i].GetLocalPositon().z);
                        FCLComm.SetModelGroupCtlInfo(list[i], vector3);
                    }
                    RecordUndo();
                }
            }
        }
    }
}
