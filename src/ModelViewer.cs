/*
 * Registers each viewer in a static registry keyed by GameObject name and makes the one named
 * ModelViewer the active viewer. Awake sets up the event camera, the raycast mask and
 * registration; Start then initialises the camera and model controllers and switches to click
 * selection. Each frame, Update reports camera movement through OnCameraMove. Boolean operations
 * are kept in a list and re-executed, last added first, after model additions at most about once
 * per second, and the viewer also handles camera focus, selection mode and background.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ModelViewer : MonoBehaviour
{
    //全局静态字典
    private static Dictionary<string, ModelViewer> DicModelViewer = new Dictionary<string, ModelViewer>();

    //根据传入的key获得ModelViewer的引用
    public static ModelViewer GetModelViewer(string key)
    {
        // Keys are GameObject names registered in Awake; a missing key logs an error and returns
        // null instead of throwing.
        if (DicModelViewer.ContainsKey(key))
        {
            return DicModelViewer[key];
        }
        else
        {
            Debug.LogError("Is Not Have key=" + key + " DicModelViewer");
            return null;
        }
    }
    [SerializeField]
    public CameraEvents cameraEvents;
    public enum ModelSelectType
    {
        None,//无模型选择框
        Click,//有点击框
        Area,//有区域框
        Both,//有区域与顶点框
    }
    /// <summary>
    /// Shared by all instances; each Awake overwrites it with whichever viewer is registered as
    /// ModelViewer.
    /// </summary>
    private static ModelViewer activateModelViewer;
    public bool playAutoOpen = true;
    [SerializeField]
    private ModelSelectType modelSelectType = ModelSelectType.Both;
    public LayerMask maskLayer = 0;

    public Transform referModel;//参照模型
    public Transform referModelDir;//面方向
    public Transform modelParent;//模型父节点

    public Transform FclModelParentRoot;//定制衣柜父节点
    public Transform SceneModelParentRoot;//场景模型父节点
    private Camera _eventCamera;

    public ModelController modelCtrl;
    public CameraCtrl cameraCtrl;


    public Transform bjTran;
    public Canvas bjCanvas;
    public Camera bjCamera;//开启AR动态背景后自动创建
    public Image imageBJ;//开启背景色才会生效。


    private AspectRatioFitter arfDT;
    public RawImage imageDT;//开启AR动态背景后自动生成，如果开启了AR背景色的情况下，会先显示背景色，再显示UI的动态背景。
    public Action<Vector3> OnCameraMove;
    /// <summary>
    /// Nullable so the first active frame reports the position before there is anything to compare
    /// against.
    /// </summary>
    private Vector3? lastPos;


    public static ModelViewer ActivateModelViewer
    {
        get
        {
            // A destroyed viewer compares equal to null under Unity's overloaded ==, so this
            // branch hands callers a true null instead of the destroyed object.
            if (activateModelViewer == null)//只有一个这种情况
            {
                return null;
            }
            else
            {
                return activateModelViewer;
            }

        }
        set
        {
            activateModelViewer = value;
        }
    }
    public Camera eventCamera
    {
        get
        {
            return _eventCamera;
        }
    }
    public Camera ModelCamera
    {
        get
        {
            return cameraCtrl.ModelCamera;
        }
    }
    void Awake()
    {
        // Needs a child at Event/Camera with a Camera component; if the path is missing, Find
        // returns null and GetComponent throws.
        _eventCamera = transform.Find("Event/Camera").GetComponent<Camera>();
        arfDT = ZalreRen.UITools.AddMissingComponent<AspectRatioFitter>(imageDT.gameObject);
        // Builds a mask of every layer except the five named ones, by ORing their bits and
        // inverting the result; GetCameraRaycast uses this mask.
        maskLayer = ~(1 << LayerMask.NameToLayer("BooleanRT") | 1 << LayerMask.NameToLayer("BooleanRT_Wall") | 1 << LayerMask.NameToLayer("3DUI") | 1 << LayerMask.NameToLayer("UI") | 1 << LayerMask.NameToLayer("ARTarget"));
        // A second viewer with the same GameObject name is not registered; it only logs an error.
        if (!DicModelViewer.ContainsKey(transform.name))
        {
            DicModelViewer.Add(transform.name, this);
        }
        else
        {
            Debug.LogError("ModelViewer Add error!");
        }
        // Yields null, with a logged error, if no viewer named ModelViewer has registered yet.
        activateModelViewer = GetModelViewer("ModelViewer");
    }
    public void SetCameraEvents(bool isOpen)
    {
        cameraEvents.enabled = isOpen;
    }
    // Use this for initialization
    void Start()
    {
        cameraCtrl.Init();
        modelCtrl.Init();
        // Deactivation comes after both Init calls, so the controllers are initialised even when
        // the viewer starts hidden.
        if (!playAutoOpen)
        {
            gameObject.SetActive(false);
        }
        // Replaces the serialized default of Both with Click on every start.
        SetModelSelectType(ModelSelectType.Click);
    }
    /// <summary>
    /// 模型相机移动命令
    /// </summary>
    void Update()
    {
        if (ModelCamera != null && ModelCamera.gameObject.activeInHierarchy)
        {
            if (lastPos != null)
            {
                // Fires only when the camera is more than 0.001 units from the last reported
                // position; smaller moves do not update lastPos, so they add up until they pass
                // the threshold.
                if (Vector3.Distance(ModelCamera.transform.position, lastPos.Value) > 0.001f)
                {
                    lastPos = ModelCamera.transform.position;
                    OnCameraMove?.Invoke(lastPos.Value);
                }
            }
            else
            {
                lastPos = ModelCamera.transform.position;
                OnCameraMove?.Invoke(lastPos.Value);
            }
        }
    }
    /// <summary>
    /// Reports the current camera position whether or not it moved, and leaves lastPos unchanged.
    /// </summary>
    public void OnCameraMoveCall()
    {
        if (OnCameraMove != null)
        {
            OnCameraMove?.Invoke(ModelCamera.transform.position);
        }
    }
    public void SetCameraStack(List<Camera> cameraStacks = null)
    {
        #region 相机堆栈
        switch (App.Instance.renderingPipeline)
        {
            case ZalrerenRenderingPipeline.BRP:
                break;
            case ZalrerenRenderingPipeline.URP:
                break;
            case ZalrerenRenderingPipeline.HDRP:
                break;
        }
        #endregion 
    }


    #region 模型相机方位相关

    /// <summary>
    /// 根据模型包围盒相机自动调整相机注视方向
    /// </summary>
    public void CameraFocus(Vector3? offsetAngle = null, LookSpeed lookSpeed = LookSpeed.Smooth)
    {
        // Collects a min and a max corner. When FCLDesignCrl.Instance exists, they come from its
        // selected groups, or else from the bounds of rootMgc and its children; otherwise they
        // come from every ModelGroupCtl under modelParent.
        List<Vector3> temps = new List<Vector3>();

        Vector3 _offsetlangle = offsetAngle == null ? Vector3.zero : (Vector3)offsetAngle;
        if (FCLDesignCrl.Instance != null)
        {//有定制衣柜情况
            //是否有选择的模型
            if (FCLDesignCrl.Instance.selectModelGroupCtls.Count > 0)
            {
                temps = FCLComm.GetMiniAndMaxPoint(FCLDesignCrl.Instance.selectModelGroupCtls);
            }
            else
            {
                var tempBoudns = FCLComm.GetBoundsWithChildren(FCLDesignCrl.Instance.rootMgc.gameObject);
                temps.Add(tempBoudns.Value.min);
                temps.Add(tempBoudns.Value.max);
            }
        }
        else
        {
            List<ModelGroupCtl> _temp = new List<ModelGroupCtl>();
            modelParent.GetComponentsInChildren<ModelGroupCtl>(_temp);
            if (_temp != null && _temp.Count > 0)
            {
                List<Vector3> temp = FCLComm.GetMiniAndMaxPoint(_temp);
                temps.Add(temp[0]);
                temps.Add(temp[1]);
            }
        }
        // With fewer than two points, referModel keeps its previous placement, but the camera
        // still looks at it. Example: min (0,0,0) and max (2,1,0.6) place it at (1,0.5,0.3) with
        // scale (2,1,0.6).
        if (temps != null && temps.Count > 1)
        {
            Debug.Log("调用相机注视:" + temps[0].ToString() + ":" + temps[1].ToString());
            SetReferModel(
                (temps[0] + temps[1]) / 2f,
                temps[1] - temps[0],
                _offsetlangle
                );
        }
        cameraCtrl.LookAtTarget(lookSpeed, LookDirection.TargetDirection, referModel.gameObject);
    }

    /// <summary>
    /// 默认相机注视 无选择模型时按模型中点，有选择模型注视中点
    /// </summary>
    /// <param name="smooth">锁定平滑移动</param>
    public void DefaultSelectFocus(LookSpeed smooth = LookSpeed.Smooth)
    {
        // With nothing selected, the camera looks at referModel along the target's direction;
        // otherwise it frames the selected list and keeps the camera's direction.
        if (modelCtrl.selectMgr.SelectList.Count == 0)
        {
            cameraCtrl.LookAtTarget(smooth, LookDirection.TargetDirection, referModel.gameObject);
        }
        else
        {
            cameraCtrl.LookAtTarget(smooth, LookDirection.CameraDirection, modelCtrl.selectMgr.SelectList);
        }
    }
    /// <summary>
    /// Position and scale are local to referModel's parent, and the angle goes to the separate
    /// referModelDir transform.
    /// </summary>
    public void SetReferModel(Vector3 pointV3, Vector3 sizeV3, Vector3 angle)
    {
        referModel.localPosition = pointV3;
        referModel.localScale = sizeV3;
        referModelDir.localEulerAngles = angle + Vector3.up * 180;//夹角由于是从镜头方向看，所以180
    }
    #endregion

    #region 模型添加等等
    /// <summary>
    /// 添加模型
    /// </summary>
    /// <param name="model"></param>
    public void AddModel(GameObject model, Transform parent, bool canSelector = true, bool isActive = true)
    {
        modelCtrl.AddModel(model, parent, canSelector, isActive);
        // This re-run is throttled, so additions within a second of the previous run skip it.
        BooleanRTExe();
    }
    /// <summary>
    /// Holds no duplicates, because AddBooleanRT checks Contains first.
    /// </summary>
    private List<BooleanCSG> booleanRTs = new List<BooleanCSG>();
    /// <summary>
    /// 添加布尔运算
    /// </summary>
    /// <param name="booleanRT"></param>
    public void AddBooleanRT(BooleanCSG booleanRT)
    {
        if (!booleanRTs.Contains(booleanRT))
        {
            booleanRTs.Add(booleanRT);
            // A newly added operation executes at once, outside the throttle in BooleanRTExe.
            _BooleanRTExe(booleanRT);
        }
    }
    /// <summary>
    /// 移除布尔运算
    /// </summary>
    /// <param name="booleanRT"></param>
    public void RemoveBooleanRT(BooleanCSG booleanRT)
    {
        if (booleanRTs.Contains(booleanRT))
        {
            // The operation is executed one more time before it is dropped from the list.
            _BooleanRTExe(booleanRT);
            booleanRTs.Remove(booleanRT);
        }
    }
    public void ClearBooleanRT()
    {
        // Only forgets the operations; nothing is executed.
        booleanRTs.Clear();
    }
    /// <summary>
    /// 执行布尔运算
    /// </summary>
    public void BooleanRTExe()
    {
        // Returns before touching intervalTime, so after the animation flag clears, a call can run
        // at once if more than a second has passed.
        if (FCLComm.IsAnimation == true) return;

        // intervalTime starts at 0, so the first run happens once Time.time passes 1 second.
        if (Time.time - intervalTime > intervalUnloadUnusedAssetsTime)
        {
            intervalTime = Time.time;
            _BooleanRTExe();
        }

    }
    private int intervalUnloadUnusedAssetsTime = 1;
    private void _BooleanRTExe()
    {
        if (booleanRTs == null)
        {
            return;
        }

        //脚本添加顺序执行不满足要求
        for (int i = booleanRTs.Count - 1; i >= 0; i--)
        {
            _BooleanRTExe(booleanRTs[i]);
        }
    }
    private float intervalTime = 0;
    private void _BooleanRTExe(BooleanCSG _booleanRT)
    {
        // Null or destroyed entries fail Unity's overloaded null check and are removed instead of
        // executed.
        if (_booleanRT != null && _booleanRT.gameObject != null)
        {
            Debug.Log("执行布尔运算。");
            _booleanRT.Execute();
            ModelAttrModifier mam = _booleanRT.gameObject.GetComponent<ModelAttrModifier>();
            if (mam != null)
            {
                // After Execute, the model's ModelAttrModifier is re-initialised with its current
                // MaterName and TextrueID, then OnChangeScale is called with Vector3.one.
                mam.InitMaterial(mam.MaterName);
                mam.InitTexture(mam.TextrueID);
                mam.OnChangeScale(Vector3.one, true);
            }
        }
        else
        {
            booleanRTs.Remove(_booleanRT);
        }
    }


    /// <summary>
    /// 设置模型操作模式
    /// </summary>
    /// <param name="type"></param>
    public void SetModelSelectType(ModelSelectType type)
    {
        Debug.Log("当前选择模式:" + type.ToString());
        modelSelectType = type;
        // Each mode maps to an isOpen pair for AreaSelect and ClickSelect; any other value leaves
        // both as they were.
        switch (modelSelectType)
        {
            case ModelSelectType.None:
                modelCtrl.AreaSelect.isOpen = false;
                modelCtrl.ClickSelect.isOpen = false;
                break;
            case ModelSelectType.Click:
                modelCtrl.AreaSelect.isOpen = false;
                modelCtrl.ClickSelect.isOpen = true;
                break;
            case ModelSelectType.Area:
                modelCtrl.AreaSelect.isOpen = true;
                modelCtrl.ClickSelect.isOpen = false;
                break;
            case ModelSelectType.Both:
                modelCtrl.AreaSelect.isOpen = true;
                modelCtrl.ClickSelect.isOpen = true;
                break;
            default:
                break;
        }
    }
    #endregion

    #region 赋予UI外观

    /// <summary>
    /// 昼夜模式切换
    /// </summary>
    /// <param name="isNight"></param>
    public void SwitchDayOrNight(bool isNight)
    {
        if (!isNight)
        {
            // A light grey of 231/255 on each channel.
            ChangeBackground(new Color(0.90588236f, 0.90588236f, 0.90588236f));
        }
        else
        {
            ChangeBackground(new Color(0, 0, 0));
        }
    }
    public bool HasModelShow()
    {
        // Returns true at the first non-null entry whose own active flag is set, without checking
        // whether its parents are active.
        foreach (var nowM in modelCtrl.selectMgr.AllDataList)
        {
            if (nowM != null && nowM.gameObject.activeSelf)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 改变背景颜色
    /// </summary>
    /// <param name="color"></param>
    public void ChangeBackground(Color color)
    {
        // The theme effect is optional; the background image colour is set either way.
        if (RP_Effect.EffectMng.Instance != null)
        {
            RP_Effect.EffectMng.Instance.ChangeThemeDo(color);
        }
        imageBJ.color = color;
    }
    /// <summary>
    /// 改变动态背景
    /// </summary>
    /// <param name="texture">传null 则是关闭动态背景</param>
    public void ChangeDT(Texture texture = null, AspectRatioFitter.AspectMode aspectMode = AspectRatioFitter.AspectMode.FitInParent)
    {
        // A null texture clears and hides the image and leaves the fitter's settings untouched.
        if (texture == null)
        {
            imageDT.texture = null;
            imageDT.gameObject.SetActive(false);
            return;
        }
        imageDT.texture = texture;
        arfDT.aspectMode = aspectMode;
        // The 1f forces floating-point division, so 1920 × 1080 gives about 1.778 instead of
        // integer 1.
        arfDT.aspectRatio = texture.width * 1f / texture.height;
        imageDT.gameObject.SetActive(true);

    }

    #endregion
    /// <summary>
    /// 射线与Ray只有一个碰撞点时的结果
    /// </summary>
    public void GetCameraRaycast(Vector2 point, Action<RaycastHit> CallBack = null)
    {
        RaycastHit hit;
        // The ray is limited to 100 units and filtered by maskLayer; the callback runs only on a
        // hit and receives that hit.
        if (UnityEngine.Physics.Raycast(ModelCamera.ScreenPointToRay(point), out hit, 100, maskLayer))
        {
            if (CallBack != null)
                CallBack(hit);
        }
    }
}
