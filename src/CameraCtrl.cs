/*
 * Relays move, rotate and pinch input from modelViewer.cameraEvents to a DoTweenFreeCamera on the
 * same object, and aims that camera at models. A focus call measures the renderer bounds of the
 * target objects. It moves a child named "direction" to the centre of those bounds and copies that
 * pose into the free camera's rotation point or position target, then calls SetLookAt. Distances
 * come from BestShow, which uses a pending one-shot value, a bounds-based fit or focusDistance.
 * Init must run before any method that reads freeCamera, and Awake calls it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// 只使用DOTween 相机跟随
public class CameraCtrl : MonoBehaviour
{
    /// <summary>
    /// A camera pose: a target position, its Euler angles and a distance. Serialize writes seven
    /// comma-separated values with four decimals in the invariant culture. For example, Position
    /// (1,2,3), Direction (0,90,0) and Distance 2.5 become
    /// "1.0000,2.0000,3.0000,0.0000,90.0000,0.0000,2.5000".
    /// </summary>
    public class LookPoint
    {
        public Vector3 Position;
        public Vector3 Direction;
        public float Distance;
        /// <summary>
        /// 序列化信息
        /// </summary>
        public string Serialize()
        {
            // The trailing comma on the position and rotation parts keeps all seven fields
            // separated once the three strings are joined.
            string posStr = string.Format(CultureInfo.InvariantCulture, "{0:f4},{1:f4},{2:f4},",Position.x, Position.y, Position.z);
            string rotStr = string.Format(CultureInfo.InvariantCulture, "{0:f4},{1:f4},{2:f4},", Direction.x, Direction.y, Direction.z);
            string dis = string.Format(CultureInfo.InvariantCulture, "{0:f4}", Distance);
            return posStr + rotStr + dis;
        }
        /// <summary>
        /// 反序列化信息
        /// </summary>
        /// <param name="serializeStr"></param>
        public void Deserialize(string serializeStr)
        {
            // Exactly seven fields are required; any other count is logged and leaves all three
            // fields unchanged.
            if (string.IsNullOrEmpty(serializeStr)
                || serializeStr.Split(',').Length != 7)
            {
                Debug.LogError("反串行化数据失败，请检查数据格式！");
                return;
            }
            string[] infos = serializeStr.Split(',');
            // float.Parse uses the invariant culture; a parse failure is only logged and may
            // leave Position set but Direction or Distance untouched.
            try
            {
                Position = new Vector3(float.Parse(infos[0], CultureInfo.InvariantCulture),
                float.Parse(infos[1], CultureInfo.InvariantCulture),
                float.Parse(infos[2], CultureInfo.InvariantCulture));

                Direction = new Vector3(float.Parse(infos[3], CultureInfo.InvariantCulture),
                    float.Parse(infos[4], CultureInfo.InvariantCulture),
                    float.Parse(infos[5], CultureInfo.InvariantCulture));
                Distance = float.Parse(infos[6], CultureInfo.InvariantCulture);

            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>
    /// Must be assigned in the inspector before Awake, which subscribes to its cameraEvents.
    /// </summary>
    public ModelViewer modelViewer;
    /// <summary>
    /// RestCameraTransform uses this as IdealDistance, and SetInitState overwrites it.
    /// </summary>
    public float defaultDistance = 2f;
    /// <summary>
    /// BestShow falls back to this when BestShowBounds has zero width.
    /// </summary>
    public float focusDistance = 1f;
    public Transform lookTarget;
    public Transform TargetParent;

    public bool isLimitMove = true;

    /// <summary>
    /// A one-shot distance override: LookAtTarget stores fixedDistance here, and BestShow returns a
    /// stored value once and then clears it.
    /// </summary>
    [NonSerialized]
    public float? bestShowDistance = null;
    public bool PlayAutomatically;

    public DoTweenFreeCamera FreeCamera { get => freeCamera;}

    /// <summary>
    /// The Camera on this object is looked up on first use and cached.
    /// </summary>
    public Camera ModelCamera
    {
        get
        {
            if (modelCamera == null)
            {
                modelCamera = GetComponent<Camera>();
            }
            return modelCamera;
        }
    }

    /// <summary>
    /// Null until CamerComponentInitialize runs, so every method that reads freeCamera needs Init
    /// to have run first.
    /// </summary>
    private DoTweenFreeCamera freeCamera;
    /// <summary>
    /// Set by SetRotateTarget and read by LimitMove. Until then it is a zero-size box at the
    /// origin.
    /// </summary>
    private Bounds LimitMoveBounds;
    /// <summary>
    /// Set by SetPositionTarget and read by BestShow and GetBestShowDistance.
    /// </summary>
    private Bounds BestShowBounds;
    private Camera modelCamera;

    /// <summary>
    /// Subscribing before Init lets input reach OnMove, OnRotate and OnPinch as soon as the free
    /// camera exists.
    /// </summary>
    private void Awake()
    {
        modelViewer.cameraEvents.ActionMove += Move;
        modelViewer.cameraEvents.ActionRotate += Rotate;
        modelViewer.cameraEvents.ActionPinch += Pinch;
        Init();
    }

    private void Move(Vector2 data)
    {
        // Only this object's own active flag is checked, so input is dropped while it is switched
        // off even though the handlers stay subscribed.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        FreeCamera.OnMove(data);
    }

    private void Rotate(Vector2 data)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        FreeCamera.OnRotate(data);
    }

    private void Pinch(float data)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        FreeCamera.OnPinch(data);
    }

    /// <summary>
    /// The component must be created first because OpenFun and FocusFuntion both use freeCamera.
    /// </summary>
    public void Init()
    {
        CamerComponentInitialize();
        // 开启展品控制功能
        FreeCamera.OpenFun();
        if (PlayAutomatically)
            FocusFuntion();
    }

    /// <summary>
    /// Removes exactly the three handlers added in Awake so the ModelViewer no longer holds a
    /// destroyed component.
    /// </summary>
    public void OnDestroy()
    {
        modelViewer.cameraEvents.ActionMove -= Move;
        modelViewer.cameraEvents.ActionRotate -= Rotate;
        modelViewer.cameraEvents.ActionPinch -= Pinch;
    }

    #region Reset Camera Transform
    /// <summary>
    /// 设置相机的初始状态，包括默认状态下的相机位置及聚焦位置
    /// </summary>
    /// <param name="distance">相机离兴趣点目标的初始距离</param>
    /// <param name="pointTarget">兴趣点初始位置</param>
    /// <param name="rotationPoint">旋转点初始位置</param>
    public void SetInitState(float distance, Vector3 pointTarget, Vector3 rotationPoint)
    {
        // Only stores values; nothing moves until a later look call, such as RestCameraTransform
        // reading defaultDistance.
        defaultDistance = distance;
        FreeCamera.targetForPosition.position = pointTarget;
        FreeCamera.rotationPoint.position = rotationPoint;
    }

    /// <summary>
    /// Places TargetForCamera at pos with rot, turns it 180° about its own up axis, then backs it
    /// off by distance along the new forward. For example, pos (0,0,0), rot (0,0,0) and distance 3
    /// give forward -Z, so the final position is (0,0,3), facing back toward pos.
    /// </summary>
    public void SetInitStateForCamera(float distance, Vector3 pos, Vector3 rot)
    {
        Debug.Log("distance=" + distance);
        FreeCamera.distance = distance;
        FreeCamera.TargetForCamera.position = pos;
        FreeCamera.TargetForCamera.eulerAngles = rot;
        Quaternion q = Quaternion.Euler(rot);
        // The up axis is read after the Euler angles were applied, so the half turn is about the
        // rotated up vector.
        Quaternion q2 = Quaternion.AngleAxis(180, FreeCamera.TargetForCamera.up) * q;
        FreeCamera.TargetForCamera.eulerAngles = q2.eulerAngles;
        FreeCamera.TargetForCamera.position = FreeCamera.TargetForCamera.position - FreeCamera.TargetForCamera.forward * distance;
    }

    #endregion

    #region 获取定位参数

    /// <summary>
    /// 限制展品位置
    /// </summary>
    /// <param name="_Value"></param>
    /// <param name="_camera"></param>
    /// <returns></returns>
    public Vector2 LimitMove(Vector2 _Value, Camera _camera)
    {
        // With limiting off, the offset passes through untouched; otherwise MoveLimitCtrl clamps
        // it against the last rotation-target bounds.
        if (!isLimitMove)
        {
            return _Value;
        }
        else
        {
            return MoveLimitCtrl.LimitMoveFun(_Value, _camera, LimitMoveBounds);
        }
    }

    /// <summary>
    /// Without dis, the distance comes from BestShow, which consumes a pending override or fits
    /// BestShowBounds from the last SetPositionTarget.
    /// </summary>
    public void SetBestLookPoint(Vector3 pos, Vector3 angle, float? dis = null, LookSpeed lookSpeed = LookSpeed.Smooth)
    {
        LookPoint newTransParms = new LookPoint();
        newTransParms.Position = pos;
        newTransParms.Direction = angle;
        if (!dis.HasValue)
        {
            newTransParms.Distance = BestShow(ModelCamera);
        }
        else
        {
            newTransParms.Distance = dis.Value;
        }

        LookAtPoint(newTransParms, lookSpeed, LookDirection.TargetDirection);
    }

    /// <summary>
    /// Computes straight from BestShowBounds and leaves bestShowDistance untouched, unlike
    /// BestShow.
    /// </summary>
    public float GetBestShowDistance()
    {
        return BestShowCtrl.FocusCameraOnGameObject(ModelCamera, BestShowBounds);
    }

    /// <summary>
    /// Returns a pending value once and clears it; otherwise it computes a distance and stores it.
    /// Consecutive calls therefore alternate: the first computes 3.2 and stores it, the second
    /// returns 3.2 and clears it, and the third computes again.
    /// </summary>
    public float BestShow(Camera _camera = null)
    {
        if (_camera == null)
        {
            _camera = ModelCamera;
        }

        if (bestShowDistance != null)
        {
            float value = bestShowDistance.Value;
            bestShowDistance = null;
            return value;
        }

        // A zero-width box, such as the default before any SetPositionTarget, cannot be fitted, so
        // focusDistance is used.
        if (BestShowBounds.size.x > 0.0f)
        {
            bestShowDistance = BestShowCtrl.FocusCameraOnGameObject(ModelCamera, BestShowBounds);
        }
        else
        {
            bestShowDistance = focusDistance;
        }
        return bestShowDistance.Value;
    }

    #endregion

    #region 相机控制功能

    /// <summary>
    /// 初始化变量，获取相机组件，添加相机控制组件（挂在展品子带相机上），并分发组件参数
    /// </summary>
    private void CamerComponentInitialize()
    {
        // Reuses an existing DoTweenFreeCamera, and sets the cameraCtrl back-reference only on one
        // added here.
        if ((freeCamera = gameObject.GetComponent<DoTweenFreeCamera>()) == null)
        {
            freeCamera = gameObject.AddComponent<DoTweenFreeCamera>();
            freeCamera.cameraCtrl = this;
        }
        freeCamera.Init(lookTarget);
        // Left disabled after Init; AutoRotateSwitch(true) is what enables it here.
        freeCamera.enabled = false;
    }

    /// <summary>
    /// Captures TargetForCamera's world position, local Euler angles and the current Distance; the
    /// result can go through Serialize.
    /// </summary>
    public LookPoint GetLookPoint()
    {
        LookPoint lookPoint = new LookPoint()
        {
            Position = freeCamera.TargetForCamera.position,
            Direction = freeCamera.TargetForCamera.localEulerAngles,
            Distance = freeCamera.Distance
        };
        return lookPoint;
    }

    public void SetDistance(float value)
    {
        freeCamera.Distance = value;
    }

    /// <summary>
    /// Writes the serialized pose to the log and returns nothing.
    /// </summary>
    public void GetLookPointString()
    {
        LookPoint lookPoint = new LookPoint()
        {
            Position = freeCamera.TargetForCamera.position,
            Direction = freeCamera.TargetForCamera.localEulerAngles,
            Distance = freeCamera.Distance
        };
        Debug.Log(lookPoint.Serialize());
    }

    /// <summary>
    /// 自动定位，根据参数适配展品
    /// </summary>
    /// <param name="lookAtPoint"></param>
    /// <param name="lookAtSpeed"></param>
    /// <param name="lookAtDirection"></param>
    public void LookAtPoint(LookPoint lookAtPoint, LookSpeed lookAtSpeed, LookDirection lookAtDirection, Action CallBack = null)
    {
        // Writes the pose straight into targetForPosition and sets isBestShow to false, where the
        // LookAtTarget overloads set it to true.
        freeCamera.targetForPosition.position = lookAtPoint.Position;
        freeCamera.targetForPosition.localEulerAngles = lookAtPoint.Direction;
        freeCamera.IdealDistance = lookAtPoint.Distance;
        freeCamera.lookAtSpeed = lookAtSpeed;
        freeCamera.lookAtDirection = lookAtDirection;
        freeCamera.isBestShow = false;
        freeCamera.SetLookAt(CallBack);


        // After the move starts, the rotation point and LimitMoveBounds are recomputed from the
        // bounds of modelParent.
        SetRotateTarget(modelViewer.modelParent.gameObject);
    }

    [Button("聚焦相机")]
    public void FocusFuntion()
    {
        // With nothing selected, the whole TargetParent is framed; otherwise the union of the
        // selected models is framed.
        if (modelViewer.modelCtrl.selectMgr.SelectList.Count == 0)
        {
            LookAtTarget(LookSpeed.Smooth, LookDirection.CameraDirection, TargetParent.gameObject);
        }
        else
        {
            LookAtTarget(LookSpeed.Smooth, LookDirection.CameraDirection, modelViewer.modelCtrl.selectMgr.SelectList);
        }
    }

    /// <summary>
    /// 设置相机跟随的值（指示相机旋转中心的定位点，在展品编辑界面如果使用兴趣点关联的定位，会改变旋转点，该点新的位置是包含子节点的整个位置集合中心点）
    /// </summary>
    /// <param name="_rotationPoint"></param>
    public void SetRotateTarget(GameObject _rotationPoint)
    {
        // LimitMoveBounds covers the active renderers under the object. Its "direction" child is
        // moved to their centre, and that pose is copied into rotationPoint.
        if (_rotationPoint != null)
        {
            LimitMoveBounds = GetAllModelBounds(_rotationPoint.transform);        //获取展品包围盒
        }
        // 根据传入的旋转目标，获取包围盒中心点
        Transform correctTarget = TranCorrectTarget(_rotationPoint.transform, LimitMoveBounds);
        SetTransformEqualForTarget(ref freeCamera.rotationPoint, correctTarget);
    }
    /// <summary>
    /// An empty list falls back to TargetParent. Otherwise the "direction" helper is placed under
    /// the first item at the centre of the combined bounds.
    /// </summary>
    public void SetRotateTarget(List<ModelAttrModifier> listModelAttr)
    {
        if (listModelAttr.Count == 0)
        {
            SetRotateTarget(TargetParent.gameObject);
            return;
        }
        LimitMoveBounds = GetAllModelBounds(listModelAttr);        //获取展品包围盒
        // 根据传入的旋转目标，获取包围盒中心点
        Transform correctTarget = TranCorrectTarget(listModelAttr[0].transform, LimitMoveBounds);
        SetTransformEqualForTarget(ref freeCamera.rotationPoint, correctTarget);
    }
    /// <summary>
    /// 设置相机位置目标的值
    /// </summary>
    /// <param name="_positionTarget"></param>
    public void SetPositionTarget(GameObject _positionTarget)
    {
        // BestShowBounds cover the renderers under the object, and targetForPosition moves to
        // their centre.
        BestShowBounds = GetAllModelBounds(_positionTarget.transform);
        Transform correctTarget = TranCorrectTarget(_positionTarget.transform, BestShowBounds);//修正值为包围盒中心
        SetTransformEqualForTarget(ref freeCamera.targetForPosition, correctTarget);
    }
    public void SetPositionTarget(List<ModelAttrModifier> listModelAttr)
    {

        // An empty list leaves BestShowBounds and targetForPosition as they were.
        if (listModelAttr.Count == 0)
        {
            return;
        }
        BestShowBounds = GetAllModelBounds(listModelAttr);
        Transform correctTarget = TranCorrectTarget(listModelAttr[0].transform, BestShowBounds);//修正值为包围盒中心
        SetTransformEqualForTarget(ref freeCamera.targetForPosition, correctTarget);
    }
    /// <summary>
    /// 调用目标展现
    /// </summary>
    /// <param name="lookAtSpeed"></param>
    /// <param name="lookAtDirection"></param>
    /// <param name="listTarget"></param>
    /// <param name="fixedDistance"></param>
    public void LookAtTarget(LookSpeed lookAtSpeed, LookDirection lookAtDirection, List<ModelAttrModifier> listTarget, float? fixedDistance = null)
    {
        // A null fixedDistance also clears any pending override, so BestShow will compute afresh.
        bestShowDistance = fixedDistance;
        freeCamera.isBestShow = true;
        freeCamera.lookAtSpeed = lookAtSpeed;              //相机移动速度
        freeCamera.lookAtDirection = lookAtDirection;      //相机移动模式
        // With an empty list, SetLookAt runs against whatever targets were set before.
        if (listTarget.Count > 0)
        {
            Debug.Log("listTarget="+listTarget.Count);
           SetRotateTarget(listTarget);            //获取相机旋转目标值
           SetPositionTarget(listTarget);          //获取相机位置目标值
            Debug.Log("freeCamera.targetForPosition=" + freeCamera.targetForPosition.position);
            Debug.Log("freeCamera.rotationPoint=" + freeCamera.rotationPoint.position);
        }
        freeCamera.SetLookAt();
    }


    /// <summary>
    /// 调用目标展现
    /// </summary>
    /// <param name="lookAtSpeed"></param>
    /// <param name="lookAtDirection"></param>
    /// <param name="_rotationPoint"></param>
    /// <param name="_positionTarget"></param>
    /// <param name="fixedDistance"></param>
    public void LookAtTarget(LookSpeed lookAtSpeed, LookDirection lookAtDirection, GameObject _rotationPoint = null, GameObject _positionTarget = null, float? fixedDistance = null)
    {
        // A missing rotation object becomes TargetParent. A missing position object defaults to
        // the rotation object, so both targets then share one bounds centre.
        bestShowDistance = fixedDistance;
        freeCamera.isBestShow = true;
        freeCamera.lookAtSpeed = lookAtSpeed;              //相机移动速度
        freeCamera.lookAtDirection = lookAtDirection;      //相机移动模式
        if (_rotationPoint == null)
        {
            SetRotateTarget(TargetParent.gameObject);            //获取相机旋转目标值
        }
        else
        {
            SetRotateTarget(_rotationPoint);            //获取相机旋转目标值
        }

        if (_positionTarget == null)
        {
            if (_rotationPoint == null)
            {
                SetPositionTarget(TargetParent.gameObject);
            }
            else
            {
                SetPositionTarget(_rotationPoint);          //获取相机位置目标值
            }
        }
        else
        {
            SetPositionTarget(_positionTarget);
        }
        freeCamera.SetLookAt();
    }

    /// <summary>
    /// 设置目标节点的position和rotation与传入的相应值统一
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="targetTrans"></param>
    private void SetTransformEqualForTarget(ref Transform trans, Transform targetTrans)
    {
        trans.position = targetTrans.position;
        trans.rotation = targetTrans.rotation;
    }

    /// <summary>
    /// 获取矫正目标值-将中心点归于展品包围盒中心
    /// </summary>
    /// <param name="ValueTran">展品相机跟随目标节点</param>
    /// <returns></returns>
    public Transform TranCorrectTarget(Transform ValueTran, Bounds bounds, bool isUseValueTranDir = false)
    {
        // Transform.Find searches direct children by name, so one helper per target is reused
        // across calls.
        Transform correctTarget = ValueTran.Find("direction");
        if (correctTarget == null)
            correctTarget = new GameObject("direction").transform;
        correctTarget.SetParent(ValueTran);
        correctTarget.position = bounds.center;
        if (isUseValueTranDir)
        {
            correctTarget.rotation = ValueTran.rotation;
        }
        return correctTarget;
    }


    #endregion

    #region 相机重置


    /// <summary>
    /// 重置相机跟随位置
    /// </summary>
    public void RestCameraTransform()
    {
        // The rotation point is reset to lookTarget's own pose, not to a bounds centre, and the
        // distance is reset to defaultDistance.
        freeCamera.isBestShow = false;
        freeCamera.lookAtSpeed = LookSpeed.Smooth;              //相机移动速度
        freeCamera.lookAtDirection = LookDirection.TargetDirection;      //相机移动模式
        SetTransformEqualForTarget(ref freeCamera.rotationPoint, lookTarget);
        freeCamera.IdealDistance = defaultDistance;
        freeCamera.SetLookAt();
    }

    #endregion

    #region 获取包围盒
    /// <summary>
    /// 获取展品包围盒
    /// </summary>
    /// <returns></returns>
    private Bounds GetAllModelBounds(Transform trans)
    {
        // A null transform, like a hierarchy with no active renderers, yields a unit cube at the
        // origin.
        if (trans == null)
        {
            Debug.LogError("trans is Null!");
            return new Bounds(Vector3.zero, Vector3.one);
        }
        Bounds combinedBounds = new Bounds();
        // Passing false skips renderers on inactive objects.
        Renderer[] renderers = trans.GetComponentsInChildren<Renderer>(false);
        if (renderers.Length == 0)
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }
        // Seeding with the first renderer's bounds keeps the origin out of the result; an empty
        // new Bounds() sits at the origin and Encapsulate would stretch to it.
        combinedBounds = renderers[0].bounds;
        foreach (Renderer render in renderers)
        {
            combinedBounds.Encapsulate(render.bounds);
        }
        return combinedBounds;
    }
    /// <summary>
    /// 获取展品包围盒
    /// </summary>
    /// <returns></returns>
    private Bounds GetAllModelBounds(List<ModelAttrModifier> listModel)
    {

        // Null entries are skipped. If every entry is null, the result is a zero-size box at the
        // origin.
        if (listModel.Count == 0)
        {
            Debug.LogError("trans is Null!");
            return new Bounds(Vector3.zero, Vector3.one);
        }
        // The seed is the mean of the renderer centres. It lies inside the union box, so it does
        // not enlarge it: centres (0,0,0) and (4,0,0) with size 2 give seed (2,0,0) and a union
        // spanning x from -1 to 5.
        Vector3 sumVector = Vector3.zero;
        List<ModelAttrModifier> list = new List<ModelAttrModifier>();
        foreach (var item in listModel)
        {
            if (item != null)
            {
                list.Add(item);
                sumVector += item.thisRenderer.bounds.center;
            }
        }
        if (list.Count > 0)
        {
            sumVector /= list.Count;
        }
        Bounds combinedBounds = new Bounds(sumVector, Vector3.zero);
        foreach (var item in list)
        {
            combinedBounds.Encapsulate(item.thisRenderer.bounds);
        }
        Debug.Log("bounds=" + combinedBounds.center + " " + combinedBounds.size);
        return combinedBounds;
    }
    #endregion  
    #region 开关
    /// <summary>
    /// Turning auto-rotate on also enables the free camera component.
    /// </summary>
    public void AutoRotateSwitch(bool isAutoRotate)
    {
        if (isAutoRotate)
        {
            freeCamera.enabled = true;
            freeCamera.isAutoRotate = true;
        }
        else
        {
            // Turning it off only clears the flag, and the component stays enabled.
            freeCamera.isAutoRotate = false;
        }
    }
    public void PinchSwitch(bool Open)
    {
        freeCamera.isPinchZoom = Open;
    }

    public void RotateSwitch(bool Open)
    {
        freeCamera.isRotate = Open;
    }

    public void MoveSwitch(bool Open)
    {
        freeCamera.isMove = Open;
    }
    #endregion
}
