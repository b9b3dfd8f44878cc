/*
 * Orbit camera driven by a pivot transform. Rotate, move and pinch input edit the pivot's
 * rotation, its position and the distance field. LateUpdate then places the camera distance units
 * along the pivot's forward axis and aims it back at the pivot. Init must run first because it
 * creates the pivot plus the rotation-centre and reset-pose transforms beside the camera. OpenFun
 * rebuilds the pivot from the camera's current pose and enables the component. SetLookAt returns
 * the pivot to the saved reset pose, either at once or through DOTween, with the distance taken
 * from cameraCtrl.BestShow or IdealDistance.
 */
using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// 轨道球形摄像机，
/// </summary>
public class DoTweenFreeCamera : MonoBehaviour {
    public CameraCtrl cameraCtrl;
    #region lookAt子模块::
    public LookSpeed lookAtSpeed = LookSpeed.Smooth;
    public LookDirection lookAtDirection = LookDirection.TargetDirection;
    public Ease ease = Ease.Linear;
    public float lookAtSmoothSpeed = 0.6f;
    public bool isBestShow = true;
    #endregion
    /// <summary>
    /// Centre used by RotateAround when isFixedTarget is set. If unassigned, Init creates it at the
    /// pivot's starting pose.
    /// </summary>
    public Transform rotationPoint; 
    
    public Transform TargetForCamera {
        get {
            return targetForCamera;
        }
    }

    private Transform targetForCamera;          //实际摄像机位置和方向决定点。(不会受摄像机其他特性影响)
    public Transform targetForPosition;         //用于视角重置的位置Transform

    //距离
    public bool isPinchZoom = true;
    private float idealDistance;
    public float distance = 3;
    public float minDistance = 0.1f;
    public float maxDistance = 10;
    public float IdealDistance {
        get {
            return idealDistance;
        }

        set {
            // Always clamped to [minDistance, maxDistance], whatever isPinchZoom is.
            idealDistance = Mathf.Clamp( value , minDistance , maxDistance );
        }
    }
    
    public float Distance {
        get {
            return distance;
        }

        set {
            // Clamped only while isPinchZoom is on; otherwise any value is stored as given.
            distance = isPinchZoom ? Mathf.Clamp(value, minDistance, maxDistance) : value;
        }
    }
    
    public bool isFixedPinchZoom = true;
    //sensitivity for touch
    public float pinchZoomSensitivity = 5;

    public bool isRotate = true;
    public bool isFixedTarget = true;
    //sensitivity for touch
    private float yawSensitivity = 1.5f;
    private float pitchSensitivity = 0.5f;

    public bool clampYawAngle;
    //camera angle min and max
    public float minYaw = -75;
    public float maxYaw = 75;
    public bool clampPitchAngle = true;
    public float minPitch = -89;
    public float maxPitch = 89;


    public bool isMove = true;




    private Vector3 idealRotation = Vector3.zero;
    public Vector3 IdealRotation {
        get {
            return idealRotation;
        }

        set {
            // Z is forced to 0, so any roll is dropped. Pitch and yaw are wrapped into [-180, 180]
            // before clamping because Unity returns euler angles in [0, 360).
            idealRotation = new Vector3(
                clampPitchAngle ? ClampAngle( value.x , minPitch , maxPitch ) : value.x ,
                clampYawAngle ? ClampAngle( value.y , minYaw , maxYaw ) : value.y ,
                0 );
        }
    }

    //AutoRotate
    [Header("AutoRotate")]
    public bool isAutoRotate;
    public float fAutoRotateSensitivity = 2;
    /// <summary>
    /// Static scratch vector shared by OnRotate calls; every call overwrites all three components.
    /// </summary>
    private static Vector3 rotateSpeed = new Vector3(1, 1, 0);
   
    private Camera thisCamera;






    public void OpenFun() {
        //提取轨道球中心。
        //转换位置
        SetTargetForCamera();

        //设置距离(确定位置)
        distance = Distance = distance;

        // LateUpdate only runs while the component is enabled, so the camera is not repositioned
        // before this point.
        enabled = true;
    }

    public void CloseFun() {
        enabled = false;
    }

    /// <summary>
    /// tranf supplies the starting pivot position. The pivot's forward is set opposite to the
    /// camera's, so LateUpdate, which places the camera along the pivot's forward axis, keeps the
    /// camera on its current side.
    /// </summary>
    public void Init( Transform tranf ) {
        if( rotationPoint == null ) {
            rotationPoint = new GameObject("rotationPoint").transform;
            rotationPoint.SetParent( transform.parent );
        }

        if( targetForCamera == null ) {
            targetForCamera = new GameObject("targetForCamera").transform;
            targetForCamera.SetParent(transform.parent);
        }
        if( targetForPosition == null ) {
            targetForPosition = new GameObject("targetForPosition").transform;
            targetForPosition.SetParent(transform.parent);
        }

        thisCamera = gameObject.GetComponent<Camera>();

        targetForCamera.forward = -transform.forward;
        targetForCamera.position = tranf.position;

        // 保存当前距离、
        Distance = Vector3.Distance(transform.position, targetForCamera.position);

        // 保存当前位置旋转信息
        SetTransformEqualForTarget(rotationPoint, targetForCamera);
        // rotationPoint and targetForPosition both start as copies of the pivot's pose.
        // targetForPosition is the pose SetLookAt returns to.
        SetTransformEqualForTarget(targetForPosition, targetForCamera);
    }

    private void SetTransformEqualForTarget(Transform trans, Transform targetTrans) {
        trans.position = targetTrans.position;
        trans.rotation = targetTrans.rotation;
    }

    /// <summary>
    /// Rebuilds the pivot from the camera's current pose. The distance is measured to
    /// rotationPoint, and the pivot is placed that far straight ahead of the camera with its
    /// forward reversed. LateUpdate's formula then lands the camera exactly where it already is, so
    /// the view does not jump.
    /// </summary>
    public void SetTargetForCamera() {
        targetForCamera.forward = -transform.forward;
        // 保存当前距离、
        Distance = Vector3.Distance(transform.position, rotationPoint.position);
        targetForCamera.position = transform.forward * Distance + transform.position;
    }

    public void OnRotate( Vector2  Value) {
        if(isRotate) {
            if (!targetForCamera)
            {
                return;
            }
            // Converts the pixel delta to degrees as a fraction of screen size. A 100 px
            // horizontal drag on a 1920 px wide screen gives 100 × 1.5 / 1920 × 360 = 28.125° of
            // yaw; vertical drag drives pitch.
            rotateSpeed.x = Value.y * pitchSensitivity / Screen.height * 360;
            rotateSpeed.y = Value.x * yawSensitivity / Screen.width * 360;
            rotateSpeed.z = 0; 
            // Example: an euler x of 350 plus 5 gives 355, which the setter wraps to -5 before
            // applying the pitch limits.
            IdealRotation = targetForCamera.rotation.eulerAngles + rotateSpeed;
            if (isFixedTarget)
            {
                // This is the angle actually applied after clamping. The pivot orbits
                // rotationPoint by it, pitching about its own right axis and yawing about
                // rotationPoint's up axis. Its rotation is then set outright, so only the position
                // change from RotateAround is kept.
                Vector3 v = IdealRotation - targetForCamera.rotation.eulerAngles;
                targetForCamera.RotateAround(rotationPoint.position, targetForCamera.right, v.x);
                targetForCamera.RotateAround(rotationPoint.position, rotationPoint.up, v.y);
            }
            targetForCamera.rotation = Quaternion.Euler( IdealRotation);
        }
    }


    public void OnMove( Vector2  Value ) {
        if( isMove ) {
            Vector2 vValue = cameraCtrl.LimitMove(Value ,thisCamera);

           // 计算原始模型绝对位置
            Vector3 originalPosTemp = GetClipPlanePosForScreenPos(Vector3.zero, thisCamera, Distance);
            // Both screen points are projected onto the plane Distance in front of the camera.
            // Their difference is the world offset that matches the screen delta at that depth.
            Vector3 moveposTemp = GetClipPlanePosForScreenPos(new Vector3(vValue.x, vValue.y, 0), thisCamera, Distance);

            // 计算目标需要跟随的移动距离。
            Vector3 moveDis = moveposTemp - originalPosTemp;
            // Subtracting moves the pivot, and so the camera, against the drag, which makes the
            // scene appear to follow the pointer.
            targetForCamera.position -= moveDis;   
        }
    }



    public void OnPinch(float CentimeterValue) {
        if( isPinchZoom ) {
            // Spreading fingers give a positive value, which lowers the distance, i.e. zooms in.
            float DisetanceValue = -CentimeterValue * pinchZoomSensitivity;
            // Trims the step so Distance + step stays within the limits. For example, Distance
            // 9.5, step 1 and max 10 give a step of 0.5.
            DisetanceValue = DistanceOffsetClamp(DisetanceValue, minDistance, maxDistance, Distance);

            Vector3? tempFingerCenterPos = GetFingerCenterPositionForScreen();
            // Without two touches or an active scroll wheel there is no zoom centre, and the whole
            // pinch is dropped, including the distance change.
            if(tempFingerCenterPos==null) {
                return;
            }
            Vector3 fingerCenterPos = tempFingerCenterPos.Value;
            Vector3 fingerCenterPosToWordPoint = GetClipPlanePosForScreenPos(fingerCenterPos ,thisCamera ,Distance);  //用屏幕点计算出放缩平面方向偏移量
            Vector3 targetForCameraToWordPoint = GetClipPlanePosForWorldPos(targetForCamera.position,thisCamera,Distance);
            // Vector on the zoom plane from the point under the fingers to the point under the
            // pivot.
            Vector3 fingerCenterPosToWordPointDistanceNormal = targetForCameraToWordPoint - fingerCenterPosToWordPoint;  //预算出计算出放缩平面方向偏移量
            if(isFixedPinchZoom) {
                //FixedPinchZoom 移动作者偏移量
                float distance = Vector3.Distance(targetForCamera.position,thisCamera.transform.position);
                // If the pivot sits on the camera, the division below would be by zero, so the
                // pinch is skipped.
                if( distance < 0.0000001f ) {
                    return;
                }
                // Scaling by step divided by the camera-to-pivot distance shifts the pivot toward
                // the finger point when zooming in (negative step) and away from it when zooming
                // out.
                Vector3 offsetTarget = fingerCenterPosToWordPointDistanceNormal*(DisetanceValue)/distance;
                targetForCamera.position += offsetTarget; //设置作者偏移量，
                
                

            }
            float tDistance = Distance + DisetanceValue;
            Distance = tDistance;
        }
    }

    /// <summary>
    /// Tweens over lookAtSmoothSpeed seconds with the chosen ease. The distance tween starts from
    /// the field's current value and writes through Distance, and CallBack runs when it completes.
    /// CameraDirection moves the pivot but keeps its rotation, and TargetReverseDirection adds 180°
    /// of yaw to the saved rotation.
    /// </summary>
    private void SmoothLookAt(Action CallBack = null) {
        switch( lookAtDirection ) {
            case LookDirection.CameraDirection:
            targetForCamera.DOMove(targetForPosition.position, lookAtSmoothSpeed).SetEase(ease);
            DOVirtual.Float(distance, isBestShow ? Mathf.Clamp(cameraCtrl.BestShow(thisCamera), minDistance, maxDistance) : IdealDistance, lookAtSmoothSpeed, (t) => {
                Distance = t;
            }).SetEase(ease).OnComplete(() => {
                if(CallBack!=null) CallBack();
            });
            break;
            case LookDirection.TargetDirection:
            targetForCamera.DORotate(targetForPosition.rotation.eulerAngles, lookAtSmoothSpeed).SetEase(ease);
            targetForCamera.DOMove(targetForPosition.position, lookAtSmoothSpeed).SetEase(ease);
            DOVirtual.Float(distance, isBestShow ? Mathf.Clamp(cameraCtrl.BestShow(thisCamera), minDistance, maxDistance) : IdealDistance, lookAtSmoothSpeed, (t) => {
                Distance = t;
            }).SetEase(ease).OnComplete(() => {
                if (CallBack != null) CallBack();
            });
            break;
            case LookDirection.TargetReverseDirection:
            targetForCamera.DORotate(targetForPosition.rotation.eulerAngles + Vector3.up * 180f, lookAtSmoothSpeed).SetEase(ease);
            targetForCamera.DOMove(targetForPosition.position, lookAtSmoothSpeed).SetEase(ease);
            DOVirtual.Float(distance, isBestShow ? Mathf.Clamp(cameraCtrl.BestShow(thisCamera), minDistance, maxDistance) : IdealDistance, lookAtSmoothSpeed, (t) => {
                Distance = t;
            }).SetEase(ease).OnComplete(() => {
                if (CallBack != null) CallBack();
            });
            break;
            default:
            Debug.LogError("未设置正确的注视方向！");
            break;
        }
    }

    /// <summary>
    /// Applies the same targets as SmoothLookAt in a single step.
    /// </summary>
    private void ImmediatelyLookAt() {
        switch( lookAtDirection ) {
            case LookDirection.CameraDirection:
            targetForCamera.position = targetForPosition.position;
            Distance = isBestShow ? Mathf.Clamp(cameraCtrl.BestShow(thisCamera), minDistance, maxDistance) : IdealDistance;
            break;
            case LookDirection.TargetDirection:
            targetForCamera.position = targetForPosition.position;
            targetForCamera.eulerAngles = targetForPosition.eulerAngles;
            Distance = isBestShow ? Mathf.Clamp(cameraCtrl.BestShow(thisCamera), minDistance, maxDistance) : IdealDistance;
            break;
            case LookDirection.TargetReverseDirection:
            targetForCamera.position = targetForPosition.position;
            targetForCamera.eulerAngles = targetForPosition.eulerAngles + Vector3.up * 180f; ;
            Distance = isBestShow ? Mathf.Clamp(cameraCtrl.BestShow(thisCamera), minDistance, maxDistance) : IdealDistance;
            break;
            default:
            Debug.LogError("未设置正确的注视方向！");
            break;
        }
    }

    /// <summary>
    /// Immediately mode calls CallBack synchronously, and Smooth mode calls it when the distance
    /// tween finishes. An unknown mode only logs an error and never calls it.
    /// </summary>
    public void SetLookAt( Action CallBack = null) {
        switch(lookAtSpeed) {
            case LookSpeed.Smooth:
            SmoothLookAt(CallBack);
            break;
            case LookSpeed.Immediately:
            ImmediatelyLookAt();
            if(CallBack != null) CallBack();
            break;
            default:
            Debug.LogError("无当前速度类型！");
            break;
        }
    }



    private void LateUpdate() {
        if( isAutoRotate ) {
            // Auto-rotate adds fAutoRotateSensitivity degrees of yaw per second, e.g. 2 × 0.0167 s
            // ≈ 0.033° per frame at 60 fps.
            IdealRotation = targetForCamera.rotation.eulerAngles + Vector3.up * fAutoRotateSensitivity*Time.deltaTime;
            if( isFixedTarget ) {
                Vector3 v = IdealRotation - targetForCamera.rotation.eulerAngles;
                targetForCamera.RotateAround( rotationPoint.position , targetForCamera.right , v.x );
                targetForCamera.RotateAround( rotationPoint.position , rotationPoint.up , v.y );
            }
            targetForCamera.rotation = Quaternion.Euler( IdealRotation );
        }
        // Runs after Update each frame, so the camera is placed from the pivot as it stands after
        // this frame's input, then aimed back at the pivot.
        transform.position = targetForCamera.forward * distance + targetForCamera.position;
        transform.LookAt( targetForCamera, Vector3.up );
    }

    /// <summary>
    /// Wraps once into [-180, 180] and then clamps. For example, 270 becomes -90 and then -89 with
    /// the default pitch limits.
    /// </summary>
    private static float ClampAngle( float angle , float min , float max ) {
        if( angle < -180 )
            angle += 360;
        if( angle > 180 )
            angle -= 360;
        return Mathf.Clamp( angle , min , max );
    }


    
    /// <summary>
    /// Returns the offset that keeps original + offset inside [min, max]. Landing exactly on a
    /// limit is also rewritten, which yields the same value.
    /// </summary>
    public float DistanceOffsetClamp( float _offset , float _minDistance , float _maxDistance , float _originalDistance )
    {
        if( _originalDistance + _offset >= _maxDistance ) {
            
            _offset = _maxDistance - _originalDistance;
        } else if( _originalDistance + _offset <= _minDistance ) {
            
            _offset = _minDistance - _originalDistance;
        }
        return _offset;
    }





    #region 获取选择平面中点矩阵
    /// <summary>
    /// Screen-space zoom centre: the midpoint of two touches, or the mouse position when there is
    /// no touch and the scroll wheel moved this frame; otherwise null.
    /// </summary>
    public Vector3? GetFingerCenterPositionForScreen() {
        Vector3 screenPoint = new Vector3();
        if( Input.touchCount == 2 ) {
            Vector3 p1 = ( Vector3 ) Input.GetTouch( 0 ).position;
            Vector3 p2 = ( Vector3 ) Input.GetTouch( 1 ).position;
            screenPoint.x = ( p2.x + p1.x ) / 2;
            screenPoint.y = ( p2.y + p1.y ) / 2;
            screenPoint.z = 0;
        } else if( Input.touchCount == 0 && Input.GetAxis( "Mouse ScrollWheel" ) != 0 ) {
            screenPoint = Input.mousePosition;
        } else {
            return null;
        }
        return screenPoint;
    }
    /// <summary>
    /// Projects a world point to the screen and back at depth _fDistance, giving where the same
    /// screen ray meets the plane at that distance.
    /// </summary>
    public Vector3 GetClipPlanePosForWorldPos( Vector3 _Value , Camera _Camera , float _fDistance ) {
        Vector3 newscreenPoint = _Camera.WorldToScreenPoint( _Value );
        newscreenPoint = GetClipPlanePosForScreenPos( newscreenPoint , _Camera , _fDistance );
        return newscreenPoint;
    }

    /// <summary>
    /// Screen pixels pass through viewport coordinates so that z can be replaced by the depth
    /// _fDistance before converting to world space.
    /// </summary>
    public Vector3 GetClipPlanePosForScreenPos( Vector3 _Value , Camera _Camera , float _fDistance ) {
        Vector3 newscreenPoint = _Camera.ScreenToViewportPoint( _Value );
        newscreenPoint = _Camera.ViewportToWorldPoint( new Vector3( newscreenPoint.x , newscreenPoint.y , _fDistance ) );
        return newscreenPoint;
    }
    #endregion

}
