using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ModelInfoWindow_WoodDoor : MonoBehaviour {

    public WoodDoorEditView woodDoorEditView;

    public Text titleName;

    public Toggle togLeftLock;
    public InputField inputWidth;
    public Toggle togRightLock;


    public Toggle togUpLock;
    public InputField inputHeight;
    public Toggle togDownLock;


    public Toggle togFrontLock;
    public InputField inputDepth;
    public Toggle togBackLock;

    public Button btnPerX;
    public InputField inputX;

    public Button btnPerY;
    public InputField inputY;

    public Button btnPerZ;
    public InputField inputZ;

    public InputField inputRetreat;

    const string differentChar = "-";

    List<ModelGroupCtl> targets = new List<ModelGroupCtl>();

    void Awake() {
        inputWidth.onEndEdit.AddListener(SetWidth);
        inputHeight.onEndEdit.AddListener(SetHeight);
        inputDepth.onEndEdit.AddListener(SetDepth);
        inputX.onEndEdit.AddListener(SetX);
        inputX.onValueChanged.AddListener(SetXChanged);
        inputY.onEndEdit.AddListener(SetY);
        inputY.onValueChanged.AddListener(SetYChanged);
        inputZ.onEndEdit.AddListener(SetZ);
        inputZ.onValueChanged.AddListener(SetZChanged);
        inputRetreat.onEndEdit.AddListener(SetRetreat);
#if UNITY_IOS || UNITY_ANDROID
        btnPerX?.onClick.AddListener(SetPerX);
        btnPerY?.onClick.AddListener(SetPerY);
        btnPerZ?.onClick.AddListener(SetPerZ);
        btnPerX?.gameObject.SetActive(false);
        btnPerY?.gameObject.SetActive(false);
        btnPerZ?.gameObject.SetActive(false);
#endif
    }

    void SetPerZ()
    {
        if(targets.Count == 1)
        {
            if(targets[0].parentModelGroupCtl != null && targets[0].parentModelGroupCtl.componentId > 0)
            {
                int per = Mathf.CeilToInt((targets[0].GetLP.z + targets[0].parentModelGroupCtl.GetCenterOffset().z + 
                    targets[0].parentModelGroupCtl.zoomThick / 2f - targets[0].parentModelGroupCtl.thickness_Back) * 100f / targets[0].parentModelGroupCtl.GetRoomSize(false).z);
                UIMgr.Instance.Open("PercentageView"
                    , false
                    , (obj) =>
                    {
                        obj.GetComponent<PercentageView>().SetInit(per, (value) =>
                        {
                            int zValue = Mathf.RoundToInt(value / 100f 
                            * targets[0].parentModelGroupCtl.GetRoomSize(false).z + targets[0].parentModelGroupCtl.thickness_Back 
                            - targets[0].parentModelGroupCtl.GetCenterOffset().z - targets[0].parentModelGroupCtl.zoomThick / 2f);
                            this.inputZ.text = zValue.ToString();
                        }, (valueEnd) =>
                        {
                            this.inputZ.onEndEdit.Invoke(this.inputZ.text);
                        }
                        , 0
                        , 100);
                    });
            }
        }
    }

    void SetPerY()
    {
        if(targets.Count == 1)
        {
            if(targets[0].parentModelGroupCtl != null && targets[0].parentModelGroupCtl.componentId > 0)
            {
                int per = Mathf.CeilToInt((targets[0].GetLP.y + targets[0].parentModelGroupCtl.GetCenterOffset().y 
                    + targets[0].parentModelGroupCtl.zoomHigh / 2f - targets[0].parentModelGroupCtl.thickness_Down) * 100f / targets[0].parentModelGroupCtl.GetRoomSize(false).y);
                UIMgr.Instance.Open("PercentageView"
                    , false
                    , (obj) =>
                    {
                        obj.GetComponent<PercentageView>().SetInit(per, (value) =>
                        {
                            Debug.Log("valueY=" + value);
                            int yValue = Mathf.RoundToInt(value / 100f 
                            * targets[0].parentModelGroupCtl.GetRoomSize(false).y + targets[0].parentModelGroupCtl.thickness_Down 
                            - targets[0].parentModelGroupCtl.GetCenterOffset().y - targets[0].parentModelGroupCtl.zoomHigh / 2f);
                            this.inputY.text = yValue.ToString();
                        }, (valueEnd) =>
                        {
                            this.inputY.onEndEdit.Invoke(this.inputY.text);
                        }
                        , 0
                        , 100);
                    });
            }
        }
    }

    void SetPerX()
    {
        if(targets.Count == 1)
        {
            if(targets[0].parentModelGroupCtl != null && targets[0].parentModelGroupCtl.componentId > 0)
            {
                int per = Mathf.CeilToInt((targets[0].GetLP.x + targets[0].parentModelGroupCtl.GetCenterOffset().x 
                    + targets[0].parentModelGroupCtl.zoomWidth / 2f - targets[0].parentModelGroupCtl.thickness_Left) * 100f / targets[0].parentModelGroupCtl.GetRoomSize(false).x);
                UIMgr.Instance.Open("PercentageView"
                    , false
                    , (obj) =>
                    {
                        obj.GetComponent<PercentageView>().SetInit(per, (value) =>
                        {
                            int xValue = Mathf.RoundToInt(value / 100f 
                            * targets[0].parentModelGroupCtl.GetRoomSize(false).x + targets[0].parentModelGroupCtl.thickness_Left 
                            - targets[0].parentModelGroupCtl.GetCenterOffset().x - targets[0].parentModelGroupCtl.zoomWidth / 2f);
                            this.inputX.text = xValue.ToString();
                        }, (valueEnd) =>
                        {
                            this.inputX.onEndEdit.Invoke(this.inputX.text);
                        }
                        , 0
                        , 100);
                    });
            }
        }
    }

    void SetRetreat(string arg0) {
        if (woodDoorEditView.isSet) { return; }
        if(targets.Count == 0) { return; }
        if(arg0 == differentChar) { return;}

        int zValue = Mathf.CeilToInt(float.Parse(arg0));
        foreach (var modelGroupCtl in targets)
        {
            if(modelGroupCtl.parentModelGroupCtl != null)
            {
                if(zValue >= modelGroupCtl.parentModelGroupCtl.zoomThick - modelGroupCtl.parentModelGroupCtl.thickness_Front)
                {
                    zValue = modelGroupCtl.parentModelGroupCtl.zoomThick - modelGroupCtl.parentModelGroupCtl.thickness_Front - 1;
                }
            }
            else
            {
                if(zValue >= modelGroupCtl.zoomThick)
                {
                    zValue = modelGroupCtl.zoomThick - 1;
                }
            }
            FCLComm.SetModelGroupCtlInfo(modelGroupCtl, default, default, default, default, zValue, false);
        }

        this.woodDoorEditView.isSet = true;
        this.inputRetreat.text = zValue.ToString();
        this.woodDoorEditView.isSet = false;
        this.woodDoorEditView.SetMoveAndZoom();
        this.InitInfoValue(this.targets);
        this.woodDoorEditView.RecordUndo();
    }

    void SetZChanged(string arg0)
    {
        if (woodDoorEditView.isSet) { return; }
        if(targets.Count == 0) { return; }
        if(arg0 == differentChar || string.IsNullOrEmpty(arg0)) { return;}

        int zValue = Mathf.CeilToInt(float.Parse(arg0));
        this.woodDoorEditView.isSet = true;
        this.inputZ.text = zValue.ToString();
        this.woodDoorEditView.isSet = false;
        foreach (var targetModel in targets)
        {
            var toTran = targetModel;

            Vector3 pos = new Vector3(toTran.GetLocalPositon().x, toTran.GetLocalPositon().y, zValue / 1000f);
            FCLComm.SetModelGroupCtlInfo(toTran, pos, default, default, default, default, true);
        }
        this.woodDoorEditView.SetMoveAndZoom();
        this.InitInfoValue(this.targets);
    }
    void SetZ(string arg0)
    {
        SetZChanged(arg0);
        this.woodDoorEditView.RecordUndo();
    }

    void SetYChanged(string arg0) {
        if (woodDoorEditView.isSet) { return; }
        if(targets.Count == 0) { return; }
        if(arg0 == differentChar || string.IsNullOrEmpty(arg0)) { return;}

        int yValue = Mathf.CeilToInt(float.Parse(arg0));
        this.woodDoorEditView.isSet = true;
        this.inputY.text = yValue.ToString();
        this.woodDoorEditView.isSet = false;
        foreach (var targetModel in targets)
        {
            var toTran = targetModel;

            Vector3 pos = new Vector3(toTran.thisTran.localPosition.x, yValue / 1000f, toTran.thisTran.localPosition.z);
            FCLComm.SetModelGroupCtlInfo(toTran, pos, default, default, default, default, true);
        }
        this.woodDoorEditView.SetMoveAndZoom();
        this.InitInfoValue(this.targets);
    }
    void SetY(string arg0) {
        SetYChanged(arg0);
        this.woodDoorEditView.RecordUndo();
    }

    void SetXChanged(string arg0) {
        if(targets.Count == 0) { return; }
        if(arg0 == differentChar || string.IsNullOrEmpty(arg0)) { return;}
        if (woodDoorEditView.isSet) { return; }

        int xValue = Mathf.CeilToInt(float.Parse(arg0));
        this.woodDoorEditView.isSet = true;
        this.inputX.text = xValue.ToString();
        this.woodDoorEditView.isSet = false;
        foreach (var targetModel in targets)
        {
            var toTran = targetModel;

            Vector3 pos = new Vector3(xValue / 1000f, toTran.GetLocalPositon().y, toTran.GetLocalPositon().z);
            FCLComm.SetModelGroupCtlInfo(toTran, pos, default, default, default, default, true);
        }
        this.woodDoorEditView.SetMoveAndZoom();
        this.InitInfoValue(this.targets);
    }
    void SetX(string arg0) {
        SetXChanged(arg0);
        this.woodDoorEditView.RecordUndo();
    }

    void SetDepth(string arg0) {
        if (woodDoorEditView.isSet) { return; }
        if(targets.Count == 0) { return; }
        if(arg0 == differentChar) { return;}

        foreach (var toModelCtl in targets)
        {
            int depth = toModelCtl.zoomThick;
            int depthValue = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0)));
            if (depthValue == 0) depthValue = 1;
            this.woodDoorEditView.isSet = true;
            this.inputDepth.text = depthValue.ToString();
            this.woodDoorEditView.isSet = false;
            FCLComm.SetModelGroupCtlInfo(toModelCtl, default, default, default, depthValue, default, false);

            int depthOffset = depthValue - depth;
            Debug.Log("DepthOffset=" + depthOffset);
            if (togFrontLock.isOn)
            {
                var pos = Vector3.zero;
                pos = toModelCtl.GetLocalPositon() + Vector3.forward * depthOffset * (0.5f - toModelCtl.GetCenterOffset().z / toModelCtl.zoomThick) / 1000f;
                FCLComm.SetModelGroupCtlInfo(toModelCtl, pos, default, default, default, default, true);
            }
            else if (togBackLock.isOn)
            {
                var pos = Vector3.zero;
                pos = toModelCtl.GetLocalPositon() - Vector3.forward * depthOffset * (0.5f + toModelCtl.GetCenterOffset().z / toModelCtl.zoomThick) / 1000f;
                FCLComm.SetModelGroupCtlInfo(toModelCtl, pos, default, default, default, default, true);
            }
            else
            {
                var pos = Vector3.zero;
                pos = toModelCtl.GetLocalPositon() - Vector3.forward * depthOffset * (toModelCtl.GetCenterOffset().z / toModelCtl.zoomThick) / 1000f;
                FCLComm.SetModelGroupCtlInfo(toModelCtl, pos, default, default, default, default, true);
            }
        }
        this.woodDoorEditView.SetMoveAndZoom();
        this.InitInfoValue(this.targets);
        this.woodDoorEditView.RecordUndo();
    }

    void SetHeight(string arg0) {
        if (woodDoorEditView.isSet) { return; }
        if(targets.Count == 0) { return; }
        if(arg0 == differentChar) { return;}

        foreach (var toModelCtl in targets)
        {
            int height = toModelCtl.zoomHigh;
            int heightValue = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0)));
            if (heightValue == 0) heightValue = 1;
            this.woodDoorEditView.isSet = true;
            this.inputHeight.text = heightValue.ToString();
            this.woodDoorEditView.isSet = false;
            FCLComm.SetModelGroupCtlInfo(toModelCtl, default, default, heightValue, default, default, false);

            int heightOffset = heightValue - height;
            if (togUpLock.isOn)
            {
                var pos = Vector3.zero;
                pos = toModelCtl.GetLocalPositon() - Vector3.up * heightOffset * (0.5f + toModelCtl.GetCenterOffset().y / toModelCtl.zoomHigh) / 1000f;
                FCLComm.SetModelGroupCtlInfo(toModelCtl, pos, default, default, default, default, true);
            }
            else if (togDownLock.isOn)
            {
                var pos = Vector3.zero;
                pos = toModelCtl.GetLocalPositon() + Vector3.up * heightOffset * (0.5f - toModelCtl.GetCenterOffset().y / toModelCtl.zoomHigh) / 1000f;
                FCLComm.SetModelGroupCtlInfo(toModelCtl, pos, default, default, default, default, true);
            }
            else
            {
                var pos = Vector3.zero;
                pos = toModelCtl.GetLocalPositon() - Vector3.up * heightOffset * (toModelCtl.GetCenterOffset().y / toModelCtl.zoomHigh) / 1000f;
                FCLComm.SetModelGroupCtlInfo(toModelCtl, pos, default, default, default, default, true);
            }
        }
        this.woodDoorEditView.SetMoveAndZoom();
        this.InitInfoValue(this.targets);
        this.woodDoorEditView.RecordUndo();
    }

    void SetWidth(string arg0) {
        if (woodDoorEditView.isSet) { return; }
        if(targets.Count == 0) { return; }
        if(arg0 == differentChar) { return;}

        foreach (var toModelCtl in targets)
        {
            int width = toModelCtl.zoomWidth;
            int widthValue = Mathf.Abs(Mathf.CeilToInt(float.Parse(arg0)));
            if(widthValue == 0) widthValue = 1;
            this.woodDoorEditView.isSet = true;
            this.inputWidth.text = widthValue.ToString();
            this.woodDoorEditView.isSet = false;
            FCLComm.SetModelGroupCtlInfo(toModelCtl, default, widthValue, default, default, default, false);

            int widthOffset = widthValue - width;
            if (togLeftLock.isOn)
            {
                var pos = Vector3.zero;
                pos = toModelCtl.GetLocalPositon() + Vector3.right * widthOffset * (0.5f - toModelCtl.GetCenterOffset().x / toModelCtl.zoomWidth) / 1000f;
                FCLComm.SetModelGroupCtlInfo(toModelCtl, pos, default, default, default, default, true);
            }
            else if (togRightLock.isOn)
            {
                var pos = Vector3.zero;
                pos = toModelCtl.GetLocalPositon() - Vector3.right * widthOffset * (0.5f + toModelCtl.GetCenterOffset().x / toModelCtl.zoomWidth) / 1000f;
                FCLComm.SetModelGroupCtlInfo(toModelCtl, pos, default, default, default, default, true);
            }
            else
            {
                var pos = Vector3.zero;
                pos = toModelCtl.GetLocalPositon() - Vector3.right * widthOffset * (toModelCtl.GetCenterOffset().x / toModelCtl.zoomWidth) / 1000f;
                FCLComm.SetModelGroupCtlInfo(toModelCtl, pos, default, default, default, default, true);
            }
        }
        this.woodDoorEditView.SetMoveAndZoom();
        this.InitInfoValue(this.targets);
        this.woodDoorEditView.RecordUndo();
    }

    string GetZoomWidth(List<ModelGroupCtl> _modelGroupCtl) {
        int? zoomWidth = null;
        foreach (var item in _modelGroupCtl)
        {
            if(!zoomWidth.HasValue)
                zoomWidth = item.zoomWidth;
            else if(zoomWidth.Value != item.zoomWidth)
            {
                return differentChar;
            }
        }
        return zoomWidth.ToString();
    }
    string GetZoomHigh(List<ModelGroupCtl> _modelGroupCtl) {
        int? zoomHigh = null;
        foreach (var item in _modelGroupCtl)
        {
            if(!zoomHigh.HasValue)
                zoomHigh = item.zoomHigh;
            else if(zoomHigh.Value != item.zoomHigh)
            {
                return differentChar;
            }
        }
        return zoomHigh.ToString();
    }
    string GetZoomThick(List<ModelGroupCtl> _modelGroupCtl) {
        int? zoomThick = null;
        foreach (var item in _modelGroupCtl)
        {
            if(!zoomThick.HasValue)
                zoomThick = item.zoomThick;
            else if(zoomThick.Value != item.zoomThick)
            {
                return differentChar;
            }
        }
        return zoomThick.ToString();
    }
    string GetX(List<ModelGroupCtl> _modelGroupCtl)
    {
        int? nX = null;
        foreach (var item in _modelGroupCtl)
        {
            if(!nX.HasValue)
                nX = item.GetLP_X;
            else if(nX.Value != item.GetLP_X)
            {
                return differentChar;
            }
        }
        return nX.ToString();
    }
    string GetY(List<ModelGroupCtl> _modelGroupCtl) {
        int? nY = null;
        foreach (var item in _modelGroupCtl)
        {
            if(!nY.HasValue)
                nY = item.GetLP_Y;
            else if(nY.Value != item.GetLP_Y)
            {
                return differentChar;
            }
        }
        return nY.ToString();
    }
    string GetZ(List<ModelGroupCtl> _modelGroupCtl) {
        int? nZ = null;
        foreach (var item in _modelGroupCtl)
        {
            if(!nZ.HasValue)
                nZ = item.GetLP_Z;
            else if(nZ.Value != item.GetLP_Z)
            {
                return differentChar;
            }
        }
        return nZ.ToString();
    }

    public void InitInfoValue(ModelGroupCtl _modelGroupCtl, bool activate = true) {
        List<ModelGroupCtl> listModelGroupCtl = new List<ModelGroupCtl>();
        listModelGroupCtl.Add(_modelGroupCtl);
        this.InitInfoValue(listModelGroupCtl, activate);
    }

    public void InitInfoValue(List<ModelGroupCtl> _modelGroupCtl, bool activate = true) {
        if(_modelGroupCtl.Count == 0){
            if(titleName != null)
            {
                titleName.text = "";
            }
            Debug.LogError("_modelGroupCtl is Zero!");
            return;
        }
        if(titleName != null)
        {
            titleName.text = _modelGroupCtl[0].ComponentName;
        }
        this.targets = _modelGroupCtl;

        if(targets.Count == 1)
        {
            if(targets[0].parentModelGroupCtl != null && targets[0].parentModelGroupCtl.componentId > 0)
            {
      #if UNITY_IOS || UNITY_ANDROID
                btnPerX?.gameObject.SetActive(targets[0].componentType == ModelClass.ComponentType.竖条);
                btnPerY?.gameObject.SetActive(targets[0].componentType == ModelClass.ComponentType.横条);
                btnPerZ?.gameObject.SetActive(false);
      #else
                btnPerX?.gameObject.SetActive(false);
                btnPerY?.gameObject.SetActive(false);
                btnPerZ?.gameObject.SetActive(false);
      #endif
            }
            else
            {
                btnPerX?.gameObject.SetActive(false);
                btnPerY?.gameObject.SetActive(false);
                btnPerZ?.gameObject.SetActive(false);
            }
        }
        else
        {
            btnPerX?.gameObject.SetActive(false);
            btnPerY?.gameObject.SetActive(false);
            btnPerZ?.gameObject.SetActive(false);
        }
        this.gameObject.SetActive(true);
        this.woodDoorEditView.isSet = true;
        this.inputWidth.text = GetZoomWidth(_modelGroupCtl);
        this.inputWidth.interactable = activate && _modelGroupCtl[0].isStretch_X;
        this.inputHeight.text = GetZoomHigh(_modelGroupCtl);
        this.inputHeight.interactable = activate && _modelGroupCtl[0].isStretch_Y;
        this.inputDepth.text = GetZoomThick(_modelGroupCtl);
        this.inputDepth.interactable = activate && _modelGroupCtl[0].isStretch_Z;
        this.inputX.text = GetX(_modelGroupCtl);
        this.inputX.interactable = activate;
        this.inputY.text = GetY(_modelGroupCtl);
        this.inputY.interactable = activate;
        this.inputZ.text = GetZ(_modelGroupCtl);
        this.inputZ.interactable = activate;

        if(targets[0].GetCoumnArk() == targets[0])
        {
            this.inputRetreat.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.inputRetreat.transform.parent.gameObject.SetActive(true);
        }
        this.inputRetreat.text = GetZ(_modelGroupCtl);
        this.inputRetreat.interactable = activate;
        this.woodDoorEditView.isSet = false;
    }

    public void Open() {
        this.gameObject.SetActive(true);
    }

    public void Close() {
        this.gameObject.SetActive(false);
    }
}
