/*
 * Turns an object toward the camera whenever ModelViewer reports a camera move. Awake subscribes
 * and OnDestroy unsubscribes. OnEnable waits 0.1 seconds with DOTween, calls Init with the
 * inspector Normal and then applies the main camera's position once. With LockShaft zero, the
 * object copies the camera's rotation offset by Normal; each nonzero LockShaft axis instead makes
 * it look at the camera with that local axis flattened.
 */
using UnityEngine;
using DG.Tweening;

public class Billborad : MonoBehaviour
{
    public Vector3Int Normal = Vector3Int.up;
    public Vector3Int LockShaft = Vector3Int.zero;

    [HideInInspector]
    public Camera m_Camera;

    Transform _thisTran;
    Transform thisTran
    {
        get
        {
            if (_thisTran == null)
            {
                _thisTran = transform;
            }
            return _thisTran;
        }
    }
    Vector3 up;
    Vector3 right;
    Vector3 forward;

    Quaternion direction;

    private void Awake()
    {
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.OnCameraMove += CameraMove;
        }
    }

    private void OnEnable()
    {
        DOVirtual.DelayedCall(0.1f, () =>
        {
            Init(Normal);
            if (ModelViewer.ActivateModelViewer != null)
            {
                CameraMove(Camera.main.transform.position);
            }
        });
    }

    private void OnDestroy()
    {
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.OnCameraMove -= CameraMove;
        }
    }

    /// <summary>
    ///给与公告牌一个面向
    /// </summary>
    /// <param name="_Normal"></param>
    public void Init(Vector3Int _Normal)
    {
        // These axes are cached once here, and the look rotations below keep using this up vector
        // even after the object has turned.
        up = thisTran.up;
        right = thisTran.right;
        forward = thisTran.forward;

        // With Normal up, direction turns +Z onto +Y, so the object's forward ends up along the
        // camera's up.
        Normal = _Normal;
        m_Camera = UnityEngine.Camera.main;
        //目标角度
        direction = Quaternion.FromToRotation(new Vector3(0, 0, 1), Normal);
        isInit = true;
    }

    bool isInit = false;
    Quaternion q;
    Vector3 xAxis;
    Vector3 yAxis;
    Vector3 zAxis;

    Vector3 dis;

    /// <summary>
    /// 相机角度偏移
    /// </summary>
    private void CameraMove(Vector3 pos)
    {
        // Skips moves that arrive before the delayed Init.
        if (!isInit)
        {
            return;
        }
        if (m_Camera == null)
        {
            return;
        }
        //朝向设置
        if (LockShaft == Vector3Int.zero)
        {
            q = m_Camera.transform.rotation * direction;
            if (q != thisTran.rotation)
            {
                thisTran.rotation = q;
            }
        }

        if (LockShaft.y != 0)
        {
            //Y轴
            dis = thisTran.InverseTransformPoint(pos);
            // A camera at local (3, 5, 4) is flattened to (3, 0, 4), so the object turns toward it
            // within its own XZ plane.
            dis.y = 0;
            dis = thisTran.TransformPoint(dis);
            thisTran.rotation = Quaternion.LookRotation(dis - thisTran.position, up);
        }

        // Several nonzero axes apply in the order Y, X, Z, each starting from the rotation the
        // previous one set.
        if (LockShaft.x != 0)
        {
            //X轴
            dis = thisTran.InverseTransformPoint(pos);
            dis.x = 0;
            dis = thisTran.TransformPoint(dis);
            thisTran.rotation = Quaternion.LookRotation(dis - thisTran.position, up);
        }

        if (LockShaft.z != 0)
        {
            //Z轴
            dis = thisTran.InverseTransformPoint(pos);
            dis.z = 0;
            dis = thisTran.TransformPoint(dis);
            thisTran.rotation = Quaternion.LookRotation(dis - thisTran.position, up);
        }
    }

}
