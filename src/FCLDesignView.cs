/*
 * Runs the Unity UI panel for the FCL design screen and offers three ways to leave it. OnOpen
 * enters model show and wires the buttons. Init stores the scene data, config and pose and swaps
 * the visible button from Close to Return. Return first groups any ungrouped 外框 components and
 * then reopens the layout scene with the stored values. GoToScene converts the design and room
 * into SceneData and opens EditorView one frame later behind a LoadingView. Close asks for
 * confirmation, and may save, before CloseAffirm tears down FCLDesignCrl and exits model show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommFun;
using BelraDor;
using MediationHouse;
using ServerData;
using Data.House.Client;
using Data.Common;

public class FCLDesignView : UIBase
{
    /// <summary>
    /// Shown only after Init; clicking it groups outer frames if needed and then goes back to the
    /// layout scene.
    /// </summary>
    public Button returnButton;
    public Button CloseButton;
    /// <summary>
    /// Set by Init and handed back to GameManager.OpenSceneForFCL in Return.
    /// </summary>
    public ModelClass.SceneData _sceneData;
    private BasicComponent _fclConfig;

    /// <summary>
    /// Pose passed to Init, kept only so Return can pass it back to OpenSceneForFCL.
    /// </summary>
    Vector3 pos;
    Vector3 rot;
    /// <summary>
    /// A forced close skips the confirmation dialogs and goes straight to the full teardown in
    /// CloseAffirm.
    /// </summary>
    public override void OnForceClose()
    {
        base.OnForceClose();

        CloseAffirm();
    }
    public override void OnOpen()
    {
        // Paired with App.Instance.ExitModelShow in CloseAffirm.
        App.Instance.EnterModelShow();
        returnButton.onClick.AddListener(() =>
        {
            // 如果有“外框”组件，任然没有放入ArkList，就重新分提一下
            List<ModelGroupCtl> arks = FCLDesignCrl.Instance.rootMgc.GetMGCsForChildOnType(ModelClass.ComponentType.外框);
            // Grouping must be complete before ReturnScene turns same-group selection back on, or
            // ungrouped pieces of one ark would select separately.
            if (!FCLComm.IsAllGrouped(arks))
            {
                AutoGroup(arks);
            }

            ReturnScene();
        });
        CloseButton.onClick.AddListener(Close);

        // Default state is Close visible and Return hidden; Init flips both.
        returnButton.gameObject.SetActive(false);
        CloseButton.gameObject.SetActive(true);

        RootManager.Instance.SetEventsCameras(0); // 设置用户输入

    }

    // 有组件没有分成一个ark，就搜集起来分整成一套
    void AutoGroup(List<ModelGroupCtl> arks)
    {
        // DetachArk splits the outer frames into arks, and every member of one ark receives the
        // same group ID.
        Dictionary<int, DrawCAD.FullFCL> fcls = FCLComm.DetachArk(arks);
        // New IDs start at the current timestamp and increase by one for each ark that has none,
        // so a timestamp T with three ungrouped arks gives T, T+1 and T+2.
        long nextID = long.Parse(CommFuns.GetTimeStampForDateTime(DateTime.Now).ToString());
        foreach(var kv in fcls)
        {
            // An ark that already has a grouped member keeps that member's ID, and all its other
            // members join it.
            long? gID = GetGroupID(kv.Value.mgcs);
            if (gID == null)
                gID = nextID++;
            // 每一个ark都应该是一个独立的组
            foreach (var mgc in kv.Value.mgcs)
            {
                // Null entries in an ark are skipped.
                mgc?.SetGroupID(gID);
            }
        }
    }
    /// <summary>
    /// Returns the first nonzero groupID in list order, treating zero as ungrouped; returns null
    /// for an empty list or when all IDs are zero.
    /// </summary>
    long? GetGroupID(List<ModelGroupCtl> arks)
    {
        foreach(var mgc in arks)
        {
            if (mgc.groupID != 0)
                return mgc.groupID;
        }
        return null;
    }
    void ReturnScene()
    {
        // Undoes the Init setting so selecting one member selects its whole group again.
        if (ModelViewer.ActivateModelViewer != null)
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.isSelectSameGroupID
                = true;

        // Return runs only when SetLookPoint invokes the callback, not immediately.
        FCLDesignCrl.Instance.SetLookPoint(() =>
        {
            Return();
        });
    }
    /// <summary>
    /// Turns off same-group selection while designing, so single components can be picked.
    /// </summary>
    public void Init(ModelClass.SceneData sceneData, BasicComponent fclConfig, Vector3 _pos, Vector3 _rot)
    {
        if (ModelViewer.ActivateModelViewer != null)
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.isSelectSameGroupID
                = false;

        pos = _pos;
        rot = _rot;
        _sceneData = sceneData;
        _fclConfig = fclConfig;

        //设计方案入口
        returnButton.gameObject.SetActive(true);
        CloseButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// With unsaved changes (isAmend), dialog text 175 offers a save. Yes saves and closes in the
    /// save callback, while no closes without saving. Otherwise dialog text 126 closes only on
    /// confirm.
    /// </summary>
    void Close()
    {
        if (FCLDesignCrl.Instance.isAmend)
        {
            UIMgr.Instance.Open("SaveAffirmFrameView", false, obj =>
            {
                obj.GetComponent<SaveAffirmFrameView>().SetInit(MultilingualManage.Instance.GetLanguageValueForID("175"), (isSucc) =>
                {
                    if (isSucc)
                    {
                        FCLDesignCrl.Instance.SaveScheme(() =>
                        {
                            CloseAffirm();
                        });
                    }
                    else
                    {
                        CloseAffirm();
                    }
                });
            });
            // Stops the plain confirmation dialog from also opening.
            return;
        }
        UIMgr.Instance.Open("AffirmFrameView", false, obj =>
        {
            AffirmFrameView.Instance.SetInit(MultilingualManage.Instance.GetLanguageValueForID("126"), (isSucc) =>
            {
                if (isSucc)
                {
                    CloseAffirm();
                }
            });
        });
    }

    /// <summary>
    /// Builds a type 1 SceneData holding the single current FCL and a one-layer house made from the
    /// room's walls, doors, windows, beams and columns.
    /// </summary>
    public ModelClass.SceneData ConvertSceneData()
    {
        ModelClass.FCL fcl = ModelConvertJson.FCLConvert(FCLDesignCrl.Instance.rootMgc);
        long time = CommFuns.GetTimeStampForDateTime(System.DateTime.Now);
        // Every non-null column ark's shell gets the same timestamp as its group ID.
        foreach (var arks in fcl.columnArks)
        {
            if (arks != null)
                if (arks.shellComponent != null)
                    arks.shellComponent.groupID = time;
        }

        Data.Common.DProduct p_DownTextrue = null;
        Data.Common.DProduct p_UpTextrue = null;

        p_DownTextrue = new Data.Common.DProduct();
        // Floor and ceiling materials come from the first child of the Down and Up wall sides. If
        // a side is missing, its DProduct stays empty.
        ModelAttrModifier mam = PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Down)?.childMAMs[0];
        if(mam != null)
        {
            p_DownTextrue.p_id = mam.TextrueID;
            p_DownTextrue.mat_name = mam.MaterName;
        }

        p_UpTextrue = new Data.Common.DProduct();
        mam = PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Up)?.childMAMs[0];
        if (mam != null)
        {
            p_UpTextrue.p_id = mam.TextrueID;
            p_UpTextrue.mat_name = mam.MaterName;
        }

        ModelClass.SceneData sceneData = new ModelClass.SceneData();
        sceneData.type = 1;
        sceneData.fcls = new List<ModelClass.FCL>() { fcl };
        // 转换样板间房屋信息
        sceneData.house = new ServerData.SOneLayerHouse();
        sceneData.house.layer = 0;
        ModelGroupCtl roomMGC = PELDALIA.RoomScene.RoomCtrl.Instance.mgc;
        // 墙体
        List<MWall> mWalls = new List<MWall>();
        // 门窗
        List<MDW> mDWs = new List<MDW>();
        // 柱子横梁
        List<MStraightPrism> mStraightPrisms = new List<MStraightPrism>(); 
        // Without a room MGC the wall, door and prism lists stay empty and the house height is
        // left unset.
        if (roomMGC != null)
        {
            // This one DProduct is reused for every wall and deep-copied into each MWall. A side
            // with no modifier therefore inherits the previous wall's material.
            DProduct pMaterial = new DProduct();
            mam = PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Front)?.childMAMs[0];
            if (mam != null)
            {
                pMaterial.p_id = mam.TextrueID;
                pMaterial.mat_name = mam.MaterName;
            }

            sceneData.house.height = Mathf.RoundToInt(roomMGC.GetRoomSize().y);
            // 围墙
            List<Vector3> points = roomMGC.GetInsideMinAndMaxPoint();
            // Example: inner x from 0 to 4 gives a front wall from x -100 to 4100 at thickness
            // 200.
            int thick = 200;
            // Front wall along the minimum z; the following three run along max x, max z and min
            // x, closing the loop corner to corner.
            MWall mWall = new MWall(
                thick,
                LineOpen.Get(EnumLineType.straight,
                new Vector2(points[0].x * 1000 - thick / 2, points[0].z * 1000 - thick / 2),
                new Vector2(points[1].x * 1000 + thick / 2, points[0].z * 1000 - thick / 2),""),
                CommFuns.DeepCopyJson<DProduct>(pMaterial));
            mWalls.Add(mWall);
            mam = PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Right)?.childMAMs[0];
            if (mam != null)
            {
                pMaterial.p_id = mam.TextrueID;
                pMaterial.mat_name = mam.MaterName;
            }
            mWall = new MWall(
                thick,
                LineOpen.Get(EnumLineType.straight,
                new Vector2(points[1].x * 1000 + thick / 2, points[0].z * 1000 - thick / 2),
                new Vector2(points[1].x * 1000 + thick / 2, points[1].z * 1000 + thick / 2), ""),
                CommFuns.DeepCopyJson<DProduct>(pMaterial));
            mWalls.Add(mWall);
            mam = PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Behind)?.childMAMs[0];
            if (mam != null)
            {
                pMaterial.p_id = mam.TextrueID;
                pMaterial.mat_name = mam.MaterName;
            }
            mWall = new MWall(
                thick,
                LineOpen.Get(EnumLineType.straight,
                new Vector2(points[1].x * 1000 + thick / 2, points[1].z * 1000 + thick / 2),
                new Vector2(points[0].x * 1000 - thick / 2, points[1].z * 1000 + thick / 2), ""),
                CommFuns.DeepCopyJson<DProduct>(pMaterial));
            mWalls.Add(mWall);
            mam = PELDALIA.RoomScene.RoomCtrl.Instance.GetWallSide(WallSide.Left)?.childMAMs[0];
            if (mam != null)
            {
                pMaterial.p_id = mam.TextrueID;
                pMaterial.mat_name = mam.MaterName;
            }
            mWall = new MWall(
                thick,
                LineOpen.Get(EnumLineType.straight,
                new Vector2(points[0].x * 1000 - thick / 2, points[1].z * 1000 + thick / 2),
                new Vector2(points[0].x * 1000 - thick / 2, points[0].z * 1000 - thick / 2), ""),
                CommFuns.DeepCopyJson<DProduct>(pMaterial));
            mWalls.Add(mWall);

            // 中间墙
            List<ModelGroupCtl> wallList = roomMGC.GetMGCsForChildOnType(ModelClass.ComponentType.墙体);
            // Each interior wall runs from its centre minus half its width along its right axis to
            // its centre plus that amount, using its own thickness.
            foreach(var wall in wallList)
            {
                thick = wall.zoomThick;
                mam = wall != null ? wall.childMAMs[0] : null;
                if (mam != null)
                {
                    pMaterial.p_id = mam.TextrueID;
                    pMaterial.mat_name = mam.MaterName;
                }
                Vector3 point1 = wall.GetP - wall.thisTran.right * wall.zoomWidth / 2;
                Vector3 point2 = wall.GetP + wall.thisTran.right * wall.zoomWidth / 2;
                mWall = new MWall(
                    thick,
                    LineOpen.Get(EnumLineType.straight,
                    new Vector2(point1.x, point1.z),
                    new Vector2(point2.x, point2.z), ""),
                    CommFuns.DeepCopyJson<DProduct>(pMaterial));
                mWalls.Add(mWall);
            }

            // 门窗
            List<ModelClass.ComponentType> componentTypes = new List<ModelClass.ComponentType>();
            // 查找有效门窗
            componentTypes.Add(ModelClass.ComponentType.套装门);
            componentTypes.Add(ModelClass.ComponentType.窗户);
            List<ModelGroupCtl> doorList = roomMGC.GetMGCsForChildOnType(componentTypes, true, false, true);
            foreach (var door in doorList)
            {
                if (door != null)
                {
                    Vector3 faceForward = door.transform.forward;
                    // The side direction flips with the mirror state, and both directions are
                    // captured before any mirroring change below.
                    Vector3 faceUp = door.mirrorXValue == -1 ? door.transform.right : -door.transform.right;

                    // Mirrored openings get SetXMirror called before ConvertComponent, so the
                    // serialized component reflects that call.
                    if (door.mirrorXValue == -1)
                        door.SetXMirror(-1, false, false);
                    ModelClass.ComponentModel cm = ModelConvertJson.ConvertComponent(door);
                    switch (door.componentType)
                    {
                        case ModelClass.ComponentType.套装门:
                            // Doors map to e_door_dk and windows to e_win_yz. Both use the plan
                            // position x,z, the zoom width and height, and the rounded y as
                            // elevation.
                            mDWs.Add(new MDW(DWGJType.e_door_dk, new Vector2(door.GetP.x, door.GetP.z), door.zoomWidth, door.zoomHigh, Mathf.RoundToInt(door.GetP.y),
                                cm, faceForward, faceUp));
                            break;
                        case ModelClass.ComponentType.窗户:
                            mDWs.Add(new MDW(DWGJType.e_win_yz, new Vector2(door.GetP.x, door.GetP.z), door.zoomWidth, door.zoomHigh, Mathf.RoundToInt(door.GetP.y),
                                cm, faceForward, faceUp));
                            break;
                    }
                }
            }

            // 柱梁
            componentTypes.Clear();
            // 查找有效柱梁
            componentTypes.Add(ModelClass.ComponentType.横梁);
            componentTypes.Add(ModelClass.ComponentType.柱子);
            List<ModelGroupCtl> columnList = roomMGC.GetMGCsForChildOnType(componentTypes, true, false, true);
            foreach (var col in columnList)
            {
                if (col != null)
                {
                    Data.Common.DProduct dp = new DProduct();
                    ModelAttrModifier mam1 = col != null ? col.childMAMs[0] : null;
                    if (mam1 != null)
                    {
                        dp.p_id = mam1.TextrueID;
                        dp.mat_name = mam1.MaterName;
                    }
                    // The footprint size is the bounding box's x and z extent, scaled by 1000.
                    List<Vector3> colPoints = col.GetMinAndMaxPoint(false, true);
                    MStraightPrism mStraightPrism = null;
                    switch (col.componentType)
                    {
                        case ModelClass.ComponentType.横梁:
                            mStraightPrism = new MStraightPrism(DWGJType.e_hengliang, Mathf.RoundToInt(col.GetP.y), col.zoomHigh,
                            new Vector2(col.GetP.x, col.GetP.z),
                            new Vector2(colPoints[1].x - colPoints[0].x, colPoints[1].z - colPoints[0].z) * 1000,
                            0f, dp);
                            break;
                        case ModelClass.ComponentType.柱子:
                            mStraightPrism = new MStraightPrism(DWGJType.e_zhuzi, Mathf.RoundToInt(col.GetP.y), col.zoomHigh,
                            new Vector2(col.GetP.x, col.GetP.z),
                            new Vector2(colPoints[1].x - colPoints[0].x, colPoints[1].z - colPoints[0].z) * 1000,
                            0f, dp);
                            break;
                    }
                    mStraightPrisms.Add(mStraightPrism);
                }
            }
        }
        MHouse mHouse = new MHouse(mWalls, mDWs, p_DownTextrue, p_UpTextrue, mStraightPrisms);
        // 如果是装修，把新的房屋尺寸替代进房屋模型里
        if (sceneData.house != null)
        {
            COneLayerHouse cHouse = DAL.Conversion.ToClient(sceneData.house);
            Help.HouseReplaceApply(cHouse, mHouse);
            sceneData.house = DAL.Conversion.ToServer(cHouse);
        }

        return sceneData;
    }

    /// <summary>
    /// ConvertSceneData reads FCLDesignCrl's root and the room, so it must run before
    /// FCLDesignCrl.Instance.Close.
    /// </summary>
    public void GoToScene() {
        FCLDesignCrl.Instance.isClose = true;
        if (FCLDesignCrl.Instance.ARTog.isOn)
        {
            Debug.Log("退出设计界面，关闭ar功能");
            FCLDesignCrl.Instance.ARMode(false);
        }
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected(true);
        // 转换数据
        ModelClass.SceneData sceneData = ConvertSceneData();
        FCLDesignCrl.Instance.Close();// 关闭FCLDesignCrl逻辑
        UIDesignCtl.Instance.Close();
        // 清空设计记录
        FCLDesignCrl.Instance.ClearUndoManager();
        //跳转到铺贴页面
        ModelViewer.ActivateModelViewer.cameraCtrl.gameObject.SetActive(false);
        // The panel swap runs one frame later, after the LoadingView has been opened.
        UIMgr.Instance.Open("LoadingView", false, obj =>
        {
            obj.GetComponent<LoadingView>().Init(MultilingualManage.Instance.GetLanguageValueForID("140"));
        });
        GameManager.Instance.WaitAFrame(() => {
            UIMgr.Instance.Close("FCLDesignView");
            UIMgr.Instance.Open("EditorView", false, obj1 =>
            {
                EditorView editorView = obj1.GetComponent<EditorView>();
                if (editorView != null)
                {
                    // Top UI elements are restored only when the editor closes.
                    editorView.ActionOnUIClose = () => {
                        UIMgr.Instance.ShowTopHide(true);
                    };
                    editorView.InitScene(sceneData, null);
                }
                   
            });

            UIMgr.Instance.Close("LoadingView");
        });
    }

    /// <summary>
    /// Converts the FCL and collects the root's child MGCs before ClearRoomBox and the panel close.
    /// It then hands them, with the values stored by Init, to OpenSceneForFCL. Unlike the other
    /// exits, it does not call FCLDesignCrl.Instance.Close.
    /// </summary>
    public void Return()
    {
        FCLDesignCrl.Instance.isClose = true;
        if (FCLDesignCrl.Instance.ARTog.isOn)
        {
            Debug.Log("退出设计界面，关闭ar功能");
            FCLDesignCrl.Instance.ARMode(false);
        }
        ModelViewer.ActivateModelViewer.modelCtrl.ClearSelected(true);
        // 关掉锁定选择
        if (FCLDesignCrl.Instance.selectAreaMGC != null)
        {
            // Clears an active locked selection area before conversion.
            FCLDesignCrl.Instance.InitSelectArea();
        }
        // 转换FCL
        ModelClass.FCL fcl = ModelConvertJson.FCLConvert(FCLDesignCrl.Instance.rootMgc);

        // 获取FCL原始数据
        List<ModelGroupCtl> fclOmgc = new List<ModelGroupCtl>();
        fclOmgc = FCLDesignCrl.Instance.rootMgc.GetChildsComponent<ModelGroupCtl>(false, true);

        FCLDesignCrl.Instance.ClearRoomBox();
        UIDesignCtl.Instance.Close();
        // 清空设计记录
        FCLDesignCrl.Instance.ClearUndoManager();
        // 跳转到布局页面
        ModelViewer.ActivateModelViewer.cameraCtrl.gameObject.SetActive(false);
        UIMgr.Instance.Close("FCLDesignView");
        // 进入布局设计界面
        GameManager.Instance.OpenSceneForFCL(_sceneData, fcl, _fclConfig, pos, rot, fclOmgc);
    }

    /// <summary>
    /// Shared teardown for the close dialogs and OnForceClose. It ends model show and restores top
    /// UI, matching what OnOpen entered.
    /// </summary>
    private void CloseAffirm()
    {
        FCLDesignCrl.Instance.isClose = true;
        if (FCLDesignCrl.Instance.ARTog.isOn)
        {
            Debug.Log("退出设计界面，关闭ar功能");
            FCLDesignCrl.Instance.ARMode(false);
        }
        Debug.Log("退出设计界面，关闭ar功能");
        FCLDesignCrl.Instance.Close();// 关闭FCLDesignCrl逻辑
        UIDesignCtl.Instance.Close();
        // 清空设计记录
        FCLDesignCrl.Instance.ClearUndoManager();
        UIMgr.Instance.Close("FCLDesignView");
        UIMgr.Instance.ShowTopHide(true);
        App.Instance.ExitModelShow();
    }

    /// <summary>
    /// This and the following UIBase hooks have no behavior in this panel.
    /// </summary>
    public override void OnBecomeTopUI(UIType uiType)
    {

    }

    public override void OnBecomeSecondaryUI(UIType topUIType, string topUIName)
    {

    }

    public override void OnMessage(string msgName, object msgData)
    {

    }

    public override void OnAfterPlayOpenAnimation()
    {

    }

    public override void OnBeforePlayCloseAnimation()
    {

    }

    public override void OnClose()
    {

    }
}
