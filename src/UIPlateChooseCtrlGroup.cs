/*
 * Shows a floating set of edit buttons for the current 2D selection and reports the pressed one
 * through OnClick as a HouseSceneCtrlGroupType. Each Init method makes the panel visible, hides
 * every button, then enables only those that fit the selected kind of item. Callers choose the
 * layout by calling the matching Init method. Hide fades the panel out and stops it catching
 * clicks without deactivating any button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPlateChooseCtrlGroup : MonoBehaviour
{
    public Action<HouseSceneCtrlGroupType> OnClick;

    [SerializeField]
    CanvasGroup canvasGroup;

    [SerializeField]
    Button btn_Delete;
    [SerializeField]
    Button btn_Rotate;
    [SerializeField]
    Button btn_Copy;
    [SerializeField]
    Button btn_uv_fill;
    [SerializeField]
    Button btn_un_uv_fill;
    [SerializeField]
    Button btn_zhenlie;
    [SerializeField]
    Button btn_zhenlie_dasan;
    [SerializeField]
    Button btn_zhenlie_delete;
    [SerializeField]
    Button btn_mirror;
    [SerializeField]
    Button btn_fanzhuan;
    [SerializeField]
    Button btn_daduan;

    /// <summary>
    /// Listeners are attached in Awake so they exist before any Init call; InitEvent uses every
    /// button field directly, so all must be assigned in the inspector.
    /// </summary>
    private void Awake()
    {
        InitEvent();
    }

    private void Start()
    {
    }

    /// <summary>
    /// Clears subscribers so no callback runs after this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        OnClick = null;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        // Alpha 0 with no raycast blocking hides the panel while its GameObject stays active.
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// 显示
    /// </summary>
    void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// Sets one button active or inactive, skipping unassigned buttons.
    /// </summary>
    void HideSinge(Button btn, bool b)
    {
        if (btn == null)
            return;

        btn.gameObject.SetActive(b);
    }

    void HideAll()
    {

        HideSinge(btn_Delete, false);
        HideSinge(btn_Rotate, false);
        HideSinge(btn_Copy, false);
        HideSinge(btn_uv_fill, false);
        HideSinge(btn_un_uv_fill, false);
        HideSinge(btn_zhenlie, false);
        HideSinge(btn_zhenlie_dasan, false);
        HideSinge(btn_zhenlie_delete, false);
        HideSinge(btn_mirror, false);
        HideSinge(btn_fanzhuan, false);
        HideSinge(btn_daduan, false);
    }

    void InitEvent()
    {
        btn_Delete.onClick.AddListener(OnClickDelete);
        btn_Rotate.onClick.AddListener(OnClickRotate);
        btn_Copy.onClick.AddListener(OnClickCopy);
        btn_uv_fill.onClick.AddListener(OnClickUVFill);
        btn_un_uv_fill.onClick.AddListener(OnClickUnUVFill);
        btn_zhenlie.onClick.AddListener(OnClickZhenlie);
        btn_zhenlie_dasan.onClick.AddListener(OnClickZhenlieDaSan);
        btn_zhenlie_delete.onClick.AddListener(OnClickZhenlieDelete);
        btn_mirror.onClick.AddListener(OnClickMirror);
        btn_fanzhuan.onClick.AddListener(OnClickFanZhuan);
        btn_daduan.onClick.AddListener(OnClickDaDuan);
    }

    private void OnClickDaDuan()
    {
        OnClickOne(HouseSceneCtrlGroupType.daduan);
    }

    private void OnClickMirror()
    {
        OnClickOne(HouseSceneCtrlGroupType.mirror);
    }

    private void OnClickFanZhuan()
    {
        OnClickOne(HouseSceneCtrlGroupType.fanzhuan);
    }

    private void OnClickZhenlieDaSan()
    {
        OnClickOne(HouseSceneCtrlGroupType.zhenlie_dasan);
    }
    private void OnClickZhenlieDelete()
    {
        OnClickOne(HouseSceneCtrlGroupType.zhenlie_delete);
    }
    private void OnClickZhenlie()
    {
        OnClickOne(HouseSceneCtrlGroupType.zhenlie);
    }

    private void OnClickUnUVFill()
    {
        OnClickOne(HouseSceneCtrlGroupType.un_uv_fill);
    }

    private void OnClickUVFill()
    {
        OnClickOne(HouseSceneCtrlGroupType.uv_fill);
    }

    private void OnClickDelete()
    {
        OnClickOne(HouseSceneCtrlGroupType.shanchu);
    }

    private void OnClickRotate()
    {
        OnClickOne(HouseSceneCtrlGroupType.rotate);
    }

    private void OnClickCopy()
    {
        OnClickOne(HouseSceneCtrlGroupType.copy);
    }

    /// <summary>
    /// Every button handler funnels here; a press with no subscriber does nothing.
    /// </summary>
    void OnClickOne(HouseSceneCtrlGroupType t)
    {
        if (OnClick != null)
        {
            OnClick(t);
        }
    }

    public void InitChoosePlate2D()
    {
        Show();
        // HideAll runs after Show so each layout starts with no visible buttons, whatever the
        // previous layout left on.
        HideAll();
        HideSinge(btn_Rotate, true);
    }

    /// <summary>
    /// The array-delete button appears only when b_have_zhenlie is true; the delete, rotate, copy,
    /// mirror and fanzhuan buttons always appear.
    /// </summary>
    public void InitPlateHole2D(bool b_have_zhenlie)
    {
        Show();
        HideAll();
        HideSinge(btn_Delete, true);
        HideSinge(btn_Rotate, true);
        HideSinge(btn_zhenlie_delete, b_have_zhenlie);
        HideSinge(btn_Copy, true);
        HideSinge(btn_mirror, true);
        HideSinge(btn_fanzhuan, true);
    }

    /// <summary>
    /// Enables the same buttons as InitPlateHole2D, with the array-delete button again depending on
    /// b_have_zhenlie.
    /// </summary>
    public void InitPlateHoleWhole2D(bool b_have_zhenlie)
    {
        Show();
        HideAll();

        HideSinge(btn_Delete, true);
        HideSinge(btn_Rotate, true);
        HideSinge(btn_zhenlie_delete, b_have_zhenlie);
        HideSinge(btn_Copy, true);
        HideSinge(btn_mirror, true);
        HideSinge(btn_fanzhuan, true);
    }

    public void InitPlateHoleZhenLieItem2D()
    {
        Show();
        HideAll();
        HideSinge(btn_Rotate, true);
    }

    /// <summary>
    /// Points get only the delete button.
    /// </summary>
    public void InitPlatePoint2D()
    {
        Show();
        HideAll();
        HideSinge(btn_Delete, true);
    }

    /// <summary>
    /// Lines get only the daduan button.
    /// </summary>
    public void InitPlateLine2D()
    {
        Show();
        HideAll();
        HideSinge(btn_daduan, true);
    }

}
