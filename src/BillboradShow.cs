/*
 * Hides a UI element while the camera is behind it. Init fixes a world-space facing direction from
 * a local normal. Each OnCameraMove callback from ModelViewer.ActivateModelViewer then sets the
 * CanvasGroup alpha to 1 when the camera is on the front side and to 0 otherwise. A one-second
 * delayed call runs a first check against Camera.main. Until Init runs, CameraMove returns early
 * and the alpha is left alone.
 */
using DG.Tweening;
using UnityEngine;

public class BillboradShow : MonoBehaviour
{
    public Vector3 Normal = Vector3.up;
    private Vector3 direction;

    private Transform _thisTran;

    private Transform thisTran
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

    private float dotProduct;

    private CanvasGroup canvasGroup;

    private Quaternion q;

    private void Awake()
    {
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.OnCameraMove += CameraMove;
        }

        DOVirtual.DelayedCall(1, () =>
        {
            if (Camera.main != null)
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

    private bool isInit;
    public void Init(Vector3 _Normal)
    {
        canvasGroup = ZalreRen.UITools.AddMissingComponent<CanvasGroup>(this.thisTran.gameObject);
        this.Normal = _Normal;
        // The world direction is computed only here, so rotating the object afterwards does not
        // change which side counts as the front.
        this.direction = this.thisTran.TransformDirection(_Normal);
        isInit = true;
    }

    private void CameraMove(Vector3 pos)
    {
        if (isInit == false)
        {
            return;
        }

        // A positive dot product means the camera is in front of the plane through this position.
        // For example, direction (0,1,0) and camera offset (2,-3,0) give -3, so the element is
        // hidden; exactly zero also hides it.
        if (Vector3.Dot(direction, pos - thisTran.position) > 0)
        {
            SetShow(true);
            return;
        }

        SetShow(false);
    }

    private void SetShow(bool isShow)
    {
        if (isShow)
        {
            canvasGroup.alpha = 1;
            return;
        }

        canvasGroup.alpha = 0;

    }

}
