/*
 * Places a box-shaped overlay on the bounds of the selected models and shows the spacing on each
 * side through twelve UIDesignDirectionStyle markers grouped into three planes (v, h, z). OnOpen
 * binds each marker's edited text to one of six direction callbacks, resets the layout state and
 * calls RefreshInfo. While isOpen is set, RefreshInfo then reruns on every camera move.
 * RefreshInfo moves and sizes the overlay from the group bounds, shows only the plane on the side
 * facing the camera, and scales the markers by camera distance.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using TMPro;
using LeTai.TrueShadow;
using System.Collections.Generic;
using Newtonsoft.Json;

public class UIDesignSchemePanel : MonoBehaviour
{
    #region Data
   
    /// <summary>
    /// _thisTran
    /// </summary>
    RectTransform _thisTran;
    /// <summary>
    /// The RectTransform cast is cached on first access; `as` yields null if the transform is not a
    /// RectTransform.
    /// </summary>
    public RectTransform thisTran
    {
        get
        {
            if (_thisTran == null)
            {
                _thisTran = transform as RectTransform;
            }
            return _thisTran;
        }
    }

    public Action<string> CallFront;
    public Action<string> CallBack;
    public Action<string> CallLeft;
    public Action<string> CallRight;
    public Action<string> CallUp;
    public Action<string> CallDown;

    public RectTransform vRectTrans;
    public UIDesignDirectionStyle styleLV;
    public UIDesignDirectionStyle styleRV;
    public UIDesignDirectionStyle styleUV;
    public UIDesignDirectionStyle styleDV;

    public RectTransform hRectTrans;
    public UIDesignDirectionStyle styleFH;
    public UIDesignDirectionStyle styleBH;
    public UIDesignDirectionStyle styleLH;
    public UIDesignDirectionStyle styleRH;

    public RectTransform zRectTrans;
    public UIDesignDirectionStyle styleFZ;
    public UIDesignDirectionStyle styleBZ;
    public UIDesignDirectionStyle styleUZ;
    public UIDesignDirectionStyle styleDZ;

    /// <summary>
    /// _canvasGroup
    /// </summary>
    [HideInInspector]
    private CanvasGroup _canvasGroup;
    /// <summary>
    /// The group is fetched lazily so SetShow can already use it from Awake.
    /// </summary>
    public CanvasGroup canvasGroup
    {
        get
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = ZalreRen.UITools.AddMissingComponent<CanvasGroup>(thisTran);
            }
            return _canvasGroup;
        }
    }
    public bool isOpen;

    private bool isInit;

    #endregion

    #region Function  
    /// <summary>
    /// Hiding first keeps the panel invisible until OnOpen(true). The subscription needs
    /// ModelViewer.ActivateModelViewer to exist at Awake, and OnDestroy removes it.
    /// </summary>
    private void Awake()
    {
        SetShow(false);
        ModelViewer.ActivateModelViewer.OnCameraMove += CameraMove;
    }
    
    void CameraMove(Vector3 pos)
    {
        // Reuses the last list given to RefreshInfo so the overlay follows the view while open.
        if (isOpen && targetMAMs != null)
        {
            RefreshInfo(targetMAMs);
        }
    }

    void SetBack(string arg0)
    {
        // Each Set* method forwards to its matching public Call* delegate and does nothing when
        // that delegate is unassigned.
        if (CallBack != null)
        {
            CallBack(arg0);
        }
    }

    void SetFront(string arg0)
    {
        if (CallFront != null)
        {
            CallFront(arg0);
        }
    }

    void SetDown(string arg0)
    {
        if (CallDown != null)
        {
            CallDown(arg0);
        }
    }

    void SetUp(string arg0)
    {
        if (CallUp != null)
        {
            CallUp(arg0);
        }
    }

    void SetRight(string arg0)
    {
        if (CallRight != null)
        {
            CallRight(arg0);
        }
    }

    void SetLeft(string arg0)
    {
        if (CallLeft != null)
        {
            CallLeft(arg0);
        }
    }
    #endregion

    #region 外界接口
    /// <summary>
    /// The list starts empty, so RefreshInfo on it changes nothing.
    /// </summary>
    List<ModelAttrModifier> targetMAMs = new List<ModelAttrModifier>();

    /// <summary>
    /// 刷新显示的距离
    /// </summary>
    public void RefreshInfo(List<ModelAttrModifier> mams)
    {
        // The list is stored even when null or empty; in that case neither this call nor later
        // camera-driven calls change anything.
        targetMAMs = mams;
        if (mams != null && mams.Count > 0 && mams[0] != null)
        {
            ModelGroupCtl mgc;
            if (mams[0].modelGroupCtl != null)
            {
                // The group comes from the first modifier only, but the whole list is handed to
                // GetBounds.
                mgc = mams[0].modelGroupCtl.GetHaveIDModelGroupCtl(null);
            }
            else
            {
                mgc = null;
            }
            if (mgc != null)
            {
                Bounds? bounds = mgc.GetBounds(mams, false, false);
                if (bounds != null)
                {
                    transform.position = bounds.Value.center;
                    transform.eulerAngles = mgc.EulerAngles;
                    // The world extent is turned into local axes after the panel takes the group's
                    // rotation, then made positive. With unit scale and a 90° yaw, a world extent
                    // (2,1,4) becomes (-4,1,2), and Abs gives (4,1,2).
                    Vector3 size= thisTran.InverseTransformVector(
                        bounds.Value.max - bounds.Value.min);
                    Vector3 sizeA = new Vector3(
                        Mathf.Abs(size.x),Mathf.Abs(size.y),Mathf.Abs(size.z));
                    SetSize(sizeA);

                    // Picks the plane to show from where the camera sits relative to the group's
                    // own axes.
                    UIDesignCtl.MoveAndZoomDirection ad = SetActivateMoveAndZoom(mgc);
                    // Panels are repositioned only when the facing side or the size changes; OnOpen
                    // resets currentDir to none so the first refresh always lays them out.
                    if (ad != currentDir || sizeA != currentSize)
                    {
                        currentDir = ad;
                        currentSize = sizeA;
                        MoveAndZoomCtl(sizeA);
                    }
                }
            }

            // Marker scale grows with camera distance and with field of view relative to 60°:
            // distance 5 at FOV 60 gives 5*1*0.6 = 3. The floor of 0.5 takes over below a distance
            // of about 0.83 at FOV 60.
            float scaleV = Vector3.Distance(
                ModelViewer.ActivateModelViewer.cameraCtrl.transform.position,
                thisTran.transform.position) * 
                (ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView/60f) * 0.6f;
            if (scaleV < 0.5f)
            {
                scaleV = 0.5f;
            }
            // The markers update even when no group or bounds were found. Each side value is used
            // twice, once in each plane containing that direction; for example, space_Left feeds
            // styleLV and styleLH.
            styleLV.InitInfo(mams[0].space_Left, scaleV);
            styleRV.InitInfo(mams[0].space_Right, scaleV);
            styleUV.InitInfo(mams[0].space_Up, scaleV);
            styleDV.InitInfo(mams[0].space_Down, scaleV);

            styleFH.InitInfo(mams[0].space_Front, scaleV);
            styleBH.InitInfo(mams[0].space_Back, scaleV);
            styleLH.InitInfo(mams[0].space_Left, scaleV);
            styleRH.InitInfo(mams[0].space_Right, scaleV);

            styleFZ.InitInfo(mams[0].space_Front, scaleV);
            styleBZ.InitInfo(mams[0].space_Back, scaleV);
            styleUZ.InitInfo(mams[0].space_Up, scaleV);
            styleDZ.InitInfo(mams[0].space_Down, scaleV);
        }
    }

    /// <summary>
    /// 移动缩放
    /// </summary>
    /// <param name="size"></param>
    void MoveAndZoomCtl(Vector3 size)
    {
        // All planes are hidden first so at most one is active; with currentDir none, all stay
        // hidden.
        vRectTrans.gameObject.SetActive(false);
        hRectTrans.gameObject.SetActive(false);
        zRectTrans.gameObject.SetActive(false);
        switch (currentDir)
        {
            // Top and bottom views use the h plane (x by z), shifted half the height: height 2
            // puts it at y = ±1, on the face toward the camera.
            case UIDesignCtl.MoveAndZoomDirection.up:
                hRectTrans.gameObject.SetActive(true);
                hRectTrans.anchoredPosition3D = new Vector3(0f, size.y/2, 0f);
                break;
            case UIDesignCtl.MoveAndZoomDirection.down:
                hRectTrans.gameObject.SetActive(true);
                hRectTrans.anchoredPosition3D = new Vector3(0f, -size.y / 2, 0f);
                break;
            // Left and right views use the z plane (z by y), shifted half the width along x.
            case UIDesignCtl.MoveAndZoomDirection.left:
                zRectTrans.gameObject.SetActive(true);
                zRectTrans.anchoredPosition3D = new Vector3(-size.x / 2, 0f, 0f);
                break;
            case UIDesignCtl.MoveAndZoomDirection.right:
                zRectTrans.gameObject.SetActive(true);
                zRectTrans.anchoredPosition3D = new Vector3(size.x / 2, 0f, 0f);
                break;
            // Front sits at -z/2 and back at +z/2 because SetActivateMoveAndZoom maps the group's
            // forward axis to back, so the plane lands on the face nearest the camera.
            case UIDesignCtl.MoveAndZoomDirection.front:
                vRectTrans.gameObject.SetActive(true);
                vRectTrans.anchoredPosition3D = new Vector3(0f, 0f, -size.z / 2);
                break;
            case UIDesignCtl.MoveAndZoomDirection.back:
                vRectTrans.gameObject.SetActive(true);
                vRectTrans.anchoredPosition3D = new Vector3(0f, 0f, size.z / 2);
                break;
        }
    }

    /// <summary>
    /// 准备功能的初始化信息
    /// </summary>
    public void OnOpen(bool _isOpen,List<ModelAttrModifier> mams=null,
        Action<string> CallF = null, Action<string> CallB = null, Action<string> CallL = null,
        Action<string> CallR = null, Action<string> CallU = null, Action<string> CallD = null)
    {
        isOpen = _isOpen;
        currentDir = UIDesignCtl.MoveAndZoomDirection.none;
        RefreshInfo(mams);
        // Left and right callbacks go to both the v and h markers, up and down to v and z, and
        // front and back to h and z, the same pairing RefreshInfo uses for the values.
        styleLV.Init(CallL);
        styleRV.Init(CallR);
        styleUV.Init(CallU);
        styleDV.Init(CallD);
        styleFH.Init(CallF);
        styleBH.Init(CallB);
        styleLH.Init(CallL);
        styleRH.Init(CallR);
        styleFZ.Init(CallF);
        styleBZ.Init(CallB);
        styleUZ.Init(CallU);
        styleDZ.Init(CallD);

        // With false, only alpha drops to 0, and isOpen false also stops camera-driven refreshes.
        SetShow(isOpen);
    }

    private void OnDestroy()
    {
        // The active viewer may already be gone during teardown, so the unsubscribe is guarded.
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.OnCameraMove -= CameraMove;
        }
    }

    public void SetSize(Vector3 size)
    {
        // The box's local extents map onto each plane: the panel and the v plane span x by y, the
        // h plane x by z, and the z plane z by y.
        thisTran.sizeDelta = new Vector2(size.x, size.y);
        hRectTrans.sizeDelta = new Vector2(size.x, size.z);
        vRectTrans.sizeDelta = new Vector2(size.x, size.y);
        zRectTrans.sizeDelta = new Vector2(size.z, size.y);
    }

    public void SetShow(bool isShow)
    {
        if (isShow)
        {
            canvasGroup.alpha = 1;
        }
        else
        {
            canvasGroup.alpha = 0;
        }
    }

    /// <summary>
    /// 设置当前移动缩放的方向
    /// </summary>
    UIDesignCtl.MoveAndZoomDirection SetActivateMoveAndZoom(ModelGroupCtl mgc)
    {
        // Measures the angle between the vector from the group centre to the main camera and each
        // of the group's six local axis directions, then returns the side with the smallest angle.
        // Mapping: +forward gives back, -forward front, +right right, -right left, +up up, -up
        // down. A camera straight above gives angle 0 to up, and ties go to the first match in
        // this order.
        Vector3 centerPos = mgc.GetCenterPositon(true);
        Vector3 camearDir = Camera.main.transform.position;
        float angelPVU = Vector3.Angle(mgc.transform.forward, camearDir - centerPos);
        float angelNVD = Vector3.Angle(-mgc.transform.forward, camearDir - centerPos);
        float angelPHR = Vector3.Angle(mgc.transform.right, camearDir - centerPos);
        float angelNHL = Vector3.Angle(-mgc.transform.right, camearDir - centerPos);
        float angelPZF = Vector3.Angle(mgc.transform.up, camearDir - centerPos);
        float angelNZB = Vector3.Angle(-mgc.transform.up, camearDir - centerPos);

        float minValue = Mathf.Min(angelPVU, angelNVD);
        minValue = Mathf.Min(minValue, angelPHR);
        minValue = Mathf.Min(minValue, angelNHL);
        minValue = Mathf.Min(minValue, angelPZF);
        minValue = Mathf.Min(minValue, angelNZB);
        if (minValue == angelPVU)
        {
            return UIDesignCtl.MoveAndZoomDirection.back;
        }
        else if (minValue == angelNVD)
        {
            return UIDesignCtl.MoveAndZoomDirection.front;
        }
        else if (minValue == angelPHR)
        {
            return UIDesignCtl.MoveAndZoomDirection.right;
        }
        else if (minValue == angelNHL)
        {
            return UIDesignCtl.MoveAndZoomDirection.left;
        }
        else if (minValue == angelPZF)
        {
            return UIDesignCtl.MoveAndZoomDirection.up;
        }
        else if (minValue == angelNZB)
        {
            return UIDesignCtl.MoveAndZoomDirection.down;
        }
        return UIDesignCtl.MoveAndZoomDirection.front;
    }
    #endregion
    /// <summary>
    /// Holds none until the first layout. Together with currentSize, it lets RefreshInfo skip
    /// repositioning when neither the direction nor the size has changed.
    /// </summary>
    UIDesignCtl.MoveAndZoomDirection currentDir = UIDesignCtl.MoveAndZoomDirection.none;
    Vector3 currentSize;
}
