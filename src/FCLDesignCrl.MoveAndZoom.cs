/*
 * Wires the furniture design screen's toggles, selection events and move-and-zoom gizmo to the
 * selected model groups. SetMoveAndZoom sets isSet while InitMoveAndZoom either binds the
 * OnChangeV/H/Z and OnEndChange handlers for a single movable selection or hides the gizmo, so any
 * handler call raised during that setup returns at once. During a drag each handler writes rounded
 * sizes and then a recentred position into the first selected group through
 * FCLComm.SetModelGroupCtlInfo and sets isDrag. When the gizmo is next hidden, isDrag turns the
 * drag into one undo record. ClickEvt refreshes selectModelGroupCtls from the active ModelViewer,
 * and Clear and Close destroy the built roots.
 */
using DG.Tweening;
using BelraDor;
using static ModelViewer;
using Newtonsoft.Json;
using Scheme;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class FCLDesignCrl : MonoBehaviour,IAIScene
{
    /// <summary>
    /// arg0 shows or hides the model picker and fills componentListView from the catalogue of each
    /// tab toggle that is on; the toggles are checked in a fixed order, so if several were on, the
    /// last matching Init call would win.
    /// </summary>
    private void ModelFun(bool arg0)
    {
        if (arg0)
        {
            modelSelectView.Open(false, false, false, true, false, false, false);
        }
        btnPlateEdit.gameObject.SetActive(arg0);
        rectModelSelectWindow.gameObject.SetActive(arg0);
        if (arg0)
        {
            if (togSellevel.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.sellevelCatalogueRoot.GetChildren(false), AddComponent, null, DragAddComponent);
            }
            if (togComponent.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.dicJCForFCLComponent, AddComponent, null, DragAddComponent);
            }
            if (togColumnArk.isOn)
            {
                // Only the column-ark tab passes a third argument: the catalogue whose ID is the
                // pid of the current FCL catalogue.
                componentListView.Init(ConfigDataManger.Instance.columnArkCatalogue, AddComponent, ConfigDataManger.Instance.GetCatalogueForID(ConfigDataManger.Instance.curFCLCatalogue.pid), DragAddComponent);
            }
            if (togHardware.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.dicHardware, AddComponent, null, DragAddComponent);
            }
            if (togDoorSheet.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.dicDoor, AddComponent, null, DragAddComponent);
            }
            if (togFinishedProduct.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.dicFinishedProducts, AddComponent, null, DragAddComponent);
            }
            if (togScene.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.roomSceneList, AddComponent, null, DragAddComponent);
            }
            if (togJiaDian.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.jiaDians, AddComponent, null, DragAddComponent);
            }
            if (togShiPin.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.shiPins, AddComponent, null, DragAddComponent);
            }
            else
            {
                // This else belongs only to the decoration toggle, so the accessory button is
                // hidden whenever that tab is off, whichever other tab is chosen.
                btnAddAccessory.gameObject.SetActive(false);
            }
            if (togQiTa.isOn)
            {
                componentListView.Init(ConfigDataManger.Instance.customizeModelCatalogueRoot.children, AddComponent, null, DragAddComponent);
            }
            modelSelectView.InitModel(null);
            ShowAI(togAI.isOn);
        }
        else
        {
            btnAddAccessory.gameObject.SetActive(false);
        }

        // Runs whether arg0 is true or false: the info button shows only with no selection, the
        // scene tab off and a root group present.
        if (selectModelGroupCtls.Count == 0&&!togScene.isOn&&rootMgc!=null)
        {
            btnFCLInfo.gameObject.SetActive(true);
        }
        else
        {
            btnFCLInfo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Used by the V view of the gizmo: arg1 is the drag point in rectMoveAndZoomV's local space,
    /// arg2.x is the width and arg2.y goes to the fourth size argument. The size is applied before
    /// the position, so the recentring uses the new size.
    /// </summary>
    private void OnChangeV(Vector2 arg1, Vector2 arg2)
    {
        if (isSet) return;

        if (selectModelGroupCtls.Count > 0)
        {
            if (selectModelGroupCtls[0].IsCornerColumnArk())
            {
                if (selectModelGroupCtls[0].leftModelGroupCtl != null)
                {
                    // For a corner cabinet the width drag becomes a delta on the left wing: arg2.x
                    // 812.6 rounds to 813, and with zoomWidth 800 that gives
                    // SetLeftCornerWidth(13).
                    selectModelGroupCtls[0].SetLeftCornerWidth(Mathf.RoundToInt(arg2.x) - selectModelGroupCtls[0].zoomWidth);
                }
                FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, null, Mathf.RoundToInt(arg2.y), null, null, false, linkageMGCs);
            }
            else
            {
                FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, Mathf.RoundToInt(arg2.x), Mathf.RoundToInt(arg2.y), null, null, false, linkageMGCs);
            }
            // Converts the gizmo-local point to world space. GetPointForCenter then turns it into
            // the position that is passed to SetModelGroupCtlInfo.
            Vector3 vector3 = UIDesignCtl.Instance.activateScheme.rectMoveAndZoomV.TransformPoint(new Vector3(arg1.x, arg1.y, 0));
            Vector3 v1 = selectModelGroupCtls[0].GetPointForCenter(vector3);
            FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], v1, null, null, null, null, false, linkageMGCs);
            modelInfoWindow.InitInfoValue(selectModelGroupCtls[0], true);
            isDrag = true;
        }
    }
    /// <summary>
    /// In the H view, arg2.x is compared with zoomWidth and arg2.y with zoomThick. Corner cabinets
    /// only get their left and right wing deltas here, with no direct size call.
    /// </summary>
    private void OnChangeH(Vector2 arg1, Vector2 arg2)
    {
        if (isSet) return;

        if (selectModelGroupCtls.Count > 0)
        {
            if (selectModelGroupCtls[0].IsCornerColumnArk())
            {
                if (selectModelGroupCtls[0].leftModelGroupCtl != null)
                {
                    selectModelGroupCtls[0].SetLeftCornerWidth(Mathf.RoundToInt(arg2.x) - selectModelGroupCtls[0].zoomWidth);
                }
                if (selectModelGroupCtls[0].rightModelGroupCtl != null)
                {
                    selectModelGroupCtls[0].SetRightCornerWidth(Mathf.RoundToInt(arg2.y) - selectModelGroupCtls[0].zoomThick);
                }
            }
            else
            {
                // arg2.y fills the fifth argument, the slot that the corner branch measures
                // against zoomThick.
                FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, Mathf.RoundToInt(arg2.x), null, Mathf.RoundToInt(arg2.y));
            }

            Vector3 vector3 = UIDesignCtl.Instance.activateScheme.rectMoveAndZoomH.TransformPoint(new Vector3(arg1.x, arg1.y, 0));
            Vector3 v1 = selectModelGroupCtls[0].GetPointForCenter(vector3);
            FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], v1, null, null, null, null, false, linkageMGCs);
            modelInfoWindow.InitInfoValue(selectModelGroupCtls[0], true);
            isDrag = true;
        }
    }
    /// <summary>
    /// In the Z view, arg2.x is compared with zoomThick for the right wing and arg2.y always sets
    /// the fourth size argument, for corner and plain groups alike.
    /// </summary>
    private void OnChangeZ(Vector2 arg1, Vector2 arg2)
    {
        if (isSet) return;

        if (selectModelGroupCtls.Count > 0)
        {
            if (selectModelGroupCtls[0].IsCornerColumnArk())
            {
                if (selectModelGroupCtls[0].rightModelGroupCtl != null)
                {
                    selectModelGroupCtls[0].SetRightCornerWidth(Mathf.RoundToInt(arg2.x) - selectModelGroupCtls[0].zoomThick);
                }
                FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, null, Mathf.RoundToInt(arg2.y));
            }
            else
            {
                FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], null, null, Mathf.RoundToInt(arg2.y), Mathf.RoundToInt(arg2.x));
            }

            Vector3 vector3 = UIDesignCtl.Instance.activateScheme.rectMoveAndZoomZ.TransformPoint(new Vector3(arg1.x, arg1.y, 0));
            Vector3 v1 = selectModelGroupCtls[0].GetPointForCenter(vector3);
            FCLComm.SetModelGroupCtlInfo(selectModelGroupCtls[0], v1, null, null, null, null, false, linkageMGCs);
            modelInfoWindow.InitInfoValue(selectModelGroupCtls[0], true);

            isDrag = true;
        }
    }

    /// <summary>
    /// Runs once a gizmo drag ends. It refreshes the info window and raises the group's size
    /// callback with its final size. The AI view and ModelViewer's BooleanRTExe run even when
    /// nothing is selected.
    /// </summary>
    private void OnEndChange(Vector2 arg1, Vector2 arg2)
    {
        if (isSet) return;

        if (selectModelGroupCtls.Count > 0 && selectModelGroupCtls[0] != null)
        {
            modelInfoWindow.InitInfoValue(selectModelGroupCtls[0], true);
            selectModelGroupCtls[0].AT_OnChangeSize?.Invoke(selectModelGroupCtls[0].GetSize);
        }
        ShowAI(togAI.isOn);
        ModelViewer.ActivateModelViewer.BooleanRTExe();
    }

    /// <summary>
    /// isSet is true only for the span of this call. The gizmo is bound to a group only when
    /// exactly one is selected and FCLComm allows it, and is hidden otherwise.
    /// </summary>
    public void SetMoveAndZoom()
    {
        isSet = true;
        if (selectModelGroupCtls.Count == 1 && FCLComm.CanMoveAndZoomForFCL(selectModelGroupCtls[0]))
        {
            InitMoveAndZoom(selectModelGroupCtls[0]);
        }
        else
        {
            InitMoveAndZoom();
        }
        isSet = false;
    }

    /// <summary>
    /// 设置选中模型对应的移动缩放框
    /// </summary>
    private void InitMoveAndZoom(ModelGroupCtl target = null)
    {
        Debug.Log("设置移动缩放框！");
        // A group gets the gizmo when panel mode is off, or when the group has no boards in
        // boardDic; any other case, including a null target, takes the hide branch.
        if (target != null && (!btnPanelModel.isOn || target.boardDic.Count == 0))
        {
            // The linked groups are captured once here and passed to every size and position
            // update during the drag.
            linkageMGCs = FCLComm.GetLinkageMGCs(target);
            isDrag = false;
            UIDesignCtl.Instance?.SetPanelCtl(false);
            // Light strips get only the horizontal handler, so only the H view can change them.
            if (target.componentType == ModelClass.ComponentType.灯带)
            {
                UIDesignCtl.Instance?.SetMoveAndZoomCtl(true, target, null, OnChangeH, null, OnEndChange);
            }
            else
            {
                UIDesignCtl.Instance?.SetMoveAndZoomCtl(true, target, OnChangeV, OnChangeH, OnChangeZ, OnEndChange);
            }
            // Event cameras are switched to index 0 while the gizmo is shown and back to 1 when it
            // is hidden.
            RootManager.Instance.SetEventsCameras(0);
        }
        else
        {
            linkageMGCs = null;
            if (UIDesignCtl.Instance != null)
            {
                UIDesignCtl.Instance.SetMoveAndZoomCtl(false);
            }
            RootManager.Instance.SetEventsCameras(1);
            // isDrag is set only by the change handlers, so hiding the gizmo records undo and
            // refreshes size marks once per drag. It is then reset so that a second hide records
            // nothing.
            if (isDrag)
            {
                RecordUndo();
                SetSizeMark(togSizeMark.isOn);
                isDrag = false;
            }
        }
    }
    /// <summary>
    /// Destroys each stored root object and rootMgc, then empties roots. The room scene's group is
    /// removed through the model controller only when a RoomCtrl instance exists.
    /// </summary>
    public void Clear()
    {
        foreach (var item in roots)
        {
            if (item.Value != null)
            {
                Destroy(item.Value.gameObject);
            }
        }
        if (rootMgc!=null)
        {
            Destroy(rootMgc.gameObject);
        }
        roots.Clear();
        if (null != PELDALIA.RoomScene.RoomCtrl.Instance)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.Delete(PELDALIA.RoomScene.RoomCtrl.Instance.mgc);
        }
    }
    public void Close()
    {
        Clear();
        ClearRoomBox();
    }
    /// <summary>
    /// Nulling roomBox after Destroy makes repeated calls do nothing.
    /// </summary>
    public void ClearRoomBox()
    {
        if (roomBox != null)
        {
            Destroy(roomBox.gameObject);
            roomBox = null;
        }
    }
    /// <summary>
    /// -1 lifts the selection limit and 1 restricts it to a single model. JudgeSelect then
    /// re-evaluates the current selection under the new limit.
    /// </summary>
    private void MultiSelect(bool arg0)
    {
        if (arg0)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.AllowSelectionCount = -1;
        }
        else
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.AllowSelectionCount = 1;
        }
        JudgeSelect();
    }

    /// <summary>
    /// The parameters are not read: the selection is always reloaded from the active model
    /// controller. While isClose is set, the only effect is closing the info window.
    /// </summary>
    private void ClickEvt(List<ModelAttrModifier> _selecteds, bool IsSelected)
    {
        if (isClose)
        {
            modelInfoWindow.Close();
            return;
        }

        selectModelGroupCtls = ModelViewer.ActivateModelViewer.modelCtrl.GetSelectedModelGroups();
        JudgeSelect();
        ShowAI(togAI.isOn);
        AIMng.instance?.NotifiedOnChooseChange();
    }
    /// <summary>
    /// The colour panel receives a group only when exactly one non-null group is selected and the
    /// texture toggle is on. Every other case initialises it with null.
    /// </summary>
    private void SetBlendentView()
    {
        Debug.Log("SetBlendentView");
        if (selectModelGroupCtls.Count == 1 && selectModelGroupCtls[0] != null)
        {
            if (togTexture.isOn)
            {
                blendentView?.Init(selectModelGroupCtls[0], false);
            }
            else
            {
                blendentView?.Init(null, false);
            }
        }
        else
        {
            blendentView?.Init(null, false);
        }
    }
}
