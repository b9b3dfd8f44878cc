/*
 * Drives a panel that edits a room's width, height and depth and snaps the selected area inside
 * the room against a wall or the centre. Open binds the panel to a room and an optional change
 * callback, and Close unbinds it. Each size field, once edited, is normalised and passed to
 * SetRoomSize, which resizes the room with its wall thicknesses added and then re-runs every lock
 * whose toggle is on. Each lock resets the room to its base pose and moves the selected area along
 * one axis. It then calls OnChangeEnd, which removes the area helper and invokes the callback
 * unless the isSet flag is raised.
 */
using Config;
using ZalreRen;
using Newtonsoft.Json;
using DrawCAD;
using DG.Tweening;
using CommFun;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RoomInfoWindow : MonoBehaviour
{
    public RectTransform rectLayout;

    public Toggle togLeftLock;
    public Toggle togRightLock;
    public Toggle togLRCenterLock;

    public Toggle togFrontLock;
    public Toggle togBackLock;
    public Toggle togFBCenterLock;

    public InputField inputWidth;
    public InputField inputHeight;
    public InputField inputDepth;

    public Button btnGoScene;

    public Button btnFitFCL;

    private ModelGroupCtl room;

    [HideInInspector]
    private RectTransform _thisRect;
    public RectTransform thisRect
    {
        get
        {
            // Uses Unity's overloaded null check on this, so once the component is destroyed the
            // getter yields null instead of reading transform.
            if (_thisRect == null)
            {
                if (this != null)
                {
                    _thisRect = transform as RectTransform;
                }
                else
                {
                    _thisRect = null;
                }
            }
            return _thisRect;
        }
    }

    [HideInInspector]
    public ModelGroupCtl selectAreaMGC;//标记编辑框

    void Start()
    {
        togLeftLock.onValueChanged.AddListener(LeftLock);
        togRightLock.onValueChanged.AddListener(RightLock);
        togLRCenterLock.onValueChanged.AddListener(CenterLRLock);

        togFrontLock.onValueChanged.AddListener(FrontLock);
        togBackLock.onValueChanged.AddListener(BackLock);
        togFBCenterLock.onValueChanged.AddListener(CenterFBLock);

        inputWidth.onEndEdit.AddListener((string str) =>
        {
            int w = CommFuns.InputValueRange(str, 640, 20000, 3000);
            // Writing the returned int back into the field matters: SetRoomSize parses all three
            // fields with int.Parse, so they must hold whole numbers.
            inputWidth.text = w.ToString();
            SetRoomSize();
        });
        inputHeight.onEndEdit.AddListener((string str) =>
        {
            int h = CommFuns.InputValueRange(str, 640, 10000, 3000);
            inputHeight.text = h.ToString();
            SetRoomSize();
        });
        inputDepth.onEndEdit.AddListener((string str) =>
        {
            int d = CommFuns.InputValueRange(str, 640, 20000, 3000);
            inputDepth.text = d.ToString();
            SetRoomSize();
        });
        btnGoScene.onClick.AddListener(() =>
        {
            // The design view is looked up in the UI cache at click time; if it isn't cached or
            // lacks the component, the click does nothing.
            var designView = UIMgr.Instance.GetCacheUI("FCLDesignView").instance?.GetComponent<FCLDesignView>();
            designView?.GoToScene();
        });
        btnFitFCL.onClick.AddListener(SetFitRoomSize);
    }

    //范围至少包住整个sku
    private void SetFitRoomSize()
    {
        var allFCLMGC = FCLDesignCrl.Instance.rootMgc.GetChildsComponent<ModelGroupCtl>();
        // An empty scene returns here and leaves the fields unchanged.
        if (allFCLMGC == null || allFCLMGC.Count == 0)
        {
            return;
        }
        var arkDic = FCLComm.DetachArk(allFCLMGC);
        Vector3? miniPoint = null;
        Vector3? maxPoint = null;
        // Folds every ark's corner points into one overall minimum and maximum, seeding each from
        // the first ark's own point.
        foreach (var item in arkDic)
        {
            if (miniPoint != null)
            {
                miniPoint = FCLComm.GetMiniAndMaxPoint(miniPoint.Value, item.Value.minPoint.Value)[0];
            }
            else
            {
                miniPoint = item.Value.minPoint;
            }
            if (maxPoint != null)
            {
                maxPoint = FCLComm.GetMiniAndMaxPoint(maxPoint.Value, item.Value.maxPoint.Value)[1];
            }
            else
            {
                maxPoint = item.Value.maxPoint;
            }

        }
        // Depth is twice the largest distance from z = 0, so a room centred on z = 0 covers items
        // on both sides: min z -400 and max z 250 give depth 800. Width is the plain x extent, and
        // height is left as it is.
        float maxZ = Mathf.Max(Mathf.Abs(miniPoint.Value.z), Mathf.Abs(maxPoint.Value.z));
        inputWidth.text = Mathf.RoundToInt((maxPoint.Value.x - miniPoint.Value.x)).ToString();
        inputDepth.text = Mathf.RoundToInt(maxZ * 2).ToString();
        SetRoomSize();
        Debug.Log(miniPoint.Value + "," + maxPoint.Value);
    }


    //前后中心锁定
    private void CenterFBLock(bool isOn)
    {
        if (isOn && room != null)
        {
            var allFCLMGC = FCLDesignCrl.Instance.rootMgc.GetChildsComponent<ModelGroupCtl>();
            selectAreaMGC = FCLComm.GetSelectAreaMGC(allFCLMGC, selectAreaMGC);
            // Every lock first puts the room back at the origin with no rotation, lowered by its
            // floor thickness scaled by 1/1000, so the area's target is computed in that fixed
            // frame.
            room.SetLocalPosition(new Vector3(0, -room.thickness_Down / 1000f, 0));
            room.SetLocalRotation(Vector3.zero);
            // Only z is zeroed; the area's x and y are kept.
            selectAreaMGC.SetLocalPosition(new Vector3
                (selectAreaMGC.GetLocalPositon().x,
                selectAreaMGC.GetLocalPositon().y
                , 0f));
            OnChangeEnd();
        }
    }

    //前后锁定
    private void BackLock(bool isOn)
    {
        if (isOn && FCLDesignCrl.Instance != null && room != null)
        {
            var allFCLMGC = FCLDesignCrl.Instance.rootMgc.GetChildsComponent<ModelGroupCtl>();
            selectAreaMGC = FCLComm.GetSelectAreaMGC(allFCLMGC, selectAreaMGC);
            room.SetLocalPosition(new Vector3(0, -room.thickness_Down / 1000f, 0));
            room.SetLocalRotation(Vector3.zero);
            // Places the area against the back wall at half the area depth minus half the room
            // depth, both scaled by 1/1000: room depth 3000 and area depth 600 give 0.3 - 1.5 =
            // -1.2.
            selectAreaMGC.SetLocalPosition(new Vector3
                (selectAreaMGC.GetLocalPositon().x,
                selectAreaMGC.GetLocalPositon().y,
                (selectAreaMGC.GetSize.z / 2000 - room.GetRoomSize(false).z / 2000)));
            OnChangeEnd();
        }
    }

    private void OnChangeEnd()
    {
        FCLComm.DeleteSelectAreaMGC(selectAreaMGC);
        // SetRoomSize raises isSet only while it re-runs the left, right and left-right centre
        // locks, so those calls don't invoke the callback. The front, back and front-back centre
        // calls that follow can invoke it.
        if (!isSet)
        {
            OnChange?.Invoke();
        }
    }

    //前后锁定
    private void FrontLock(bool isOn)
    {
        if (isOn && FCLDesignCrl.Instance != null && room != null)
        {
            var allFCLMGC = FCLDesignCrl.Instance.rootMgc.GetChildsComponent<ModelGroupCtl>();
            selectAreaMGC = FCLComm.GetSelectAreaMGC(allFCLMGC, selectAreaMGC);
            room.SetLocalPosition(new Vector3(0, -room.thickness_Down / 1000f, 0));
            room.SetLocalRotation(Vector3.zero);
            // Mirror of BackLock: room depth 3000 and area depth 600 give 1.5 - 0.3 = 1.2.
            selectAreaMGC.SetLocalPosition(new Vector3
                (selectAreaMGC.GetLocalPositon().x,
                selectAreaMGC.GetLocalPositon().y,
                (room.GetRoomSize(false).z / 2000 - selectAreaMGC.GetSize.z / 2000)));
            OnChangeEnd();
        }
    }

    //左右锁定
    public void LeftLock(bool isOn)
    {
        if (isOn && FCLDesignCrl.Instance != null && room != null)
        {
            var allFCLMGC = FCLDesignCrl.Instance.rootMgc.GetChildsComponent<ModelGroupCtl>();
            selectAreaMGC = FCLComm.GetSelectAreaMGC(allFCLMGC, selectAreaMGC);
            room.SetLocalPosition(new Vector3(0, -room.thickness_Down / 1000f, 0));
            room.SetLocalRotation(Vector3.zero);
            // Aligns the area's left edge with the room's left wall: room width 3000 and area
            // width 1000 give 0.5 - 1.5 = -1.0.
            selectAreaMGC.SetLocalPosition(new Vector3((selectAreaMGC.GetSize.x / 2000 - room.GetRoomSize(false).x / 2000), selectAreaMGC.GetLocalPositon().y, selectAreaMGC.GetLocalPositon().z));
            OnChangeEnd();
        }
    }

    public void RightLock(bool isOn)
    {
        if (isOn && FCLDesignCrl.Instance != null && room != null)
        {
            var allFCLMGC = FCLDesignCrl.Instance.rootMgc.GetChildsComponent<ModelGroupCtl>();
            selectAreaMGC = FCLComm.GetSelectAreaMGC(allFCLMGC, selectAreaMGC);
            room.SetLocalPosition(new Vector3(0, -room.thickness_Down / 1000f, 0));
            room.SetLocalRotation(Vector3.zero);
            // Mirror of LeftLock: the same sizes give 1.5 - 0.5 = 1.0.
            selectAreaMGC.SetLocalPosition(new Vector3((room.GetRoomSize(false).x / 2000 - selectAreaMGC.GetSize.x / 2000), selectAreaMGC.GetLocalPositon().y, selectAreaMGC.GetLocalPositon().z));
            OnChangeEnd();
        }
    }

    public void CenterLRLock(bool isOn)
    {
        if (isOn && room != null)
        {
            var allFCLMGC = FCLDesignCrl.Instance.rootMgc.GetChildsComponent<ModelGroupCtl>();
            selectAreaMGC = FCLComm.GetSelectAreaMGC(allFCLMGC, selectAreaMGC);
            room.SetLocalPosition(new Vector3(0, -room.thickness_Down / 1000f, 0));
            room.SetLocalRotation(Vector3.zero);
            // Only x is zeroed, centring the area between the side walls.
            selectAreaMGC.SetLocalPosition(new Vector3(0, selectAreaMGC.GetLocalPositon().y, selectAreaMGC.GetLocalPositon().z));
            OnChangeEnd();
        }
    }


    /// <summary>
    /// 打开
    /// </summary>
    public void Open(ModelGroupCtl _room, System.Action _OnChange = null)
    {
        room = _room;
        // Setting text from code doesn't fire onEndEdit, so filling the fields triggers no resize,
        // lock or callback.
        inputWidth.text = room.GetRoomSize(false).x.ToString();
        inputHeight.text = room.GetRoomSize(false).y.ToString();
        inputDepth.text = room.GetRoomSize(false).z.ToString();
        OnChange = _OnChange;
        gameObject.SetActive(true);

        var designView = UIMgr.Instance.GetCacheUI("FCLDesignView").instance?.GetComponent<FCLDesignView>();
        if (designView != null)
        {
            // The go-to-scene button is shown only when the design view has no scene data; if the
            // view isn't found, the button keeps its state.
            btnGoScene.gameObject.SetActive(designView._sceneData == null);
        }

        //刷新布局
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectLayout);

        // The layout is rebuilt first so its height is current; the panel height is that height
        // plus 40, and its width is kept.
        thisRect.sizeDelta = new Vector2(thisRect.rect.width, rectLayout.rect.height + 40f);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // Clearing room makes SetRoomSize and every lock ignore later input until Open is called
        // again.
        room = null;
        gameObject.SetActive(false);
    }

    private void SetRoomSize()
    {
        if (room != null)
        {
            // The fields hold the inner size, and each wall thickness is added on its axis: width
            // 3000 with 100 on each side is passed as 3200.
            FCLComm.SetModelGroupCtlInfo(room, null, int.Parse(inputWidth.text) + room.thickness_Left + room.thickness_Right, int.Parse(inputHeight.text) + room.thickness_Up + room.thickness_Down, int.Parse(inputDepth.text) + room.thickness_Front + room.thickness_Back);
            isSet = true;
            // Locks are re-applied after the resize so the area stays against the chosen wall of
            // the new room; toggles that are off return at once.
            LeftLock(togLeftLock.isOn);
            RightLock(togRightLock.isOn);
            CenterLRLock(togLRCenterLock.isOn);
            isSet = false;
            FrontLock(togFrontLock.isOn);
            BackLock(togBackLock.isOn);
            CenterFBLock(togFBCenterLock.isOn);
            ModelViewer.ActivateModelViewer.BooleanRTExe();
        }
    }

    private bool isSet = false;

    private System.Action OnChange;
}
