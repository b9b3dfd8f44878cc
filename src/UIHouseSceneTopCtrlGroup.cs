/*
 * Runs a toolbar of fifteen control items and funnels their button and toggle events into one
 * OnClick and one OnClick_tog. OnView2D, OnView3D and OnViewMY choose which items are visible for
 * each view mode. The undo and redo buttons are enabled from a DrawObjCtrl's checks. The flag
 * b_init_ok gates forwarding: methods that change item state from code clear it around the change,
 * so events raised by that change are not passed on as user actions.
 */
using UnityEngine;

public class UIHouseSceneTopCtrlGroup : MonoBehaviour
{
    [SerializeField] UIHouseSceneCtrlGroupItem btn_Quality;
    [SerializeField] UIHouseSceneCtrlGroupItem btn_set;
    [SerializeField] UIHouseSceneCtrlGroupItem btn_jietu;
    [SerializeField] UIHouseSceneCtrlGroupItem btn_fuwei;
    [SerializeField] UIHouseSceneCtrlGroupItem btn_chexiao;
    [SerializeField] UIHouseSceneCtrlGroupItem btn_huanyuan;
    [SerializeField] UIHouseSceneCtrlGroupItem tog_biaochi;
    [SerializeField] UIHouseSceneCtrlGroupItem tog_animatioin;
    [SerializeField] UIHouseSceneCtrlGroupItem tog_opendoor;
    [SerializeField] UIHouseSceneCtrlGroupItem tog_show;
    [SerializeField] UIHouseSceneCtrlGroupItem btn_render;
    [SerializeField] UIHouseSceneCtrlGroupItem btn_rotate;
    [SerializeField] UIHouseSceneCtrlGroupItem btn_mirror;
    [SerializeField] UIHouseSceneCtrlGroupItem btn_fanzhuan;
    [SerializeField] UIHouseSceneCtrlGroupItem btn_ditu;

    public System.Action<HouseSceneCtrlGroupType> OnClick;
    public System.Action<HouseSceneCtrlGroupType, bool> OnClick_tog;

    /// <summary>
    /// True except while a method here changes item state from code. Both forwarders drop every
    /// event raised while it is false.
    /// </summary>
    private bool b_init_ok = true;
    void Awake()
    {
        // Wiring in Awake sets the items' callbacks before any Start runs; the items attach their
        // control listeners in their own Start.
        InitEvent();
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        OnClick = null;
        OnClick_tog = null;
    }

    void InitEvent()
    {
        // Every item field is used here without a null check, so all fifteen must be assigned;
        // HideSinge, by contrast, skips null items.
        btn_set.OnClick = OnClickOneButton;
        btn_jietu.OnClick = OnClickOneButton;
        btn_fuwei.OnClick = OnClickOneButton;
        btn_chexiao.OnClick = OnClickOneButton;
        btn_huanyuan.OnClick = OnClickOneButton;
        tog_biaochi.OnClick = OnClickOneButton;
        tog_animatioin.OnClick = OnClickOneButton;
        tog_opendoor.OnClick = OnClickOneButton;
        btn_Quality.OnClick = OnClickOneButton;
        tog_show.OnClick = OnClickOneButton;
        btn_render.OnClick = OnClickOneButton;
        btn_rotate.OnClick = OnClickOneButton;
        btn_mirror.OnClick = OnClickOneButton;
        btn_fanzhuan.OnClick = OnClickOneButton;
        btn_ditu.OnClick = OnClickOneButton;

        // Every item gets both callbacks; which one fires depends on whether that item has a
        // Button, a Toggle or both.
        btn_set.OnClick_tog = OnClickOneToggle;
        btn_jietu.OnClick_tog = OnClickOneToggle;
        btn_fuwei.OnClick_tog = OnClickOneToggle;
        btn_chexiao.OnClick_tog = OnClickOneToggle;
        btn_huanyuan.OnClick_tog = OnClickOneToggle;
        tog_biaochi.OnClick_tog = OnClickOneToggle;
        tog_animatioin.OnClick_tog = OnClickOneToggle;
        tog_opendoor.OnClick_tog = OnClickOneToggle;
        btn_Quality.OnClick_tog = OnClickOneToggle;
        tog_show.OnClick_tog = OnClickOneToggle;
        btn_render.OnClick_tog = OnClickOneToggle;
        btn_rotate.OnClick_tog = OnClickOneToggle;
        btn_mirror.OnClick_tog = OnClickOneToggle;
        btn_fanzhuan.OnClick_tog = OnClickOneToggle;
        btn_ditu.OnClick_tog = OnClickOneToggle;

    }

    void OnClickOneButton(HouseSceneCtrlGroupType t)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (OnClick != null)
        {
            OnClick(t);
        }
    }

    void OnClickOneToggle(HouseSceneCtrlGroupType t, bool b)
    {
        if (!b_init_ok)
        {
            return;
        }

        if (OnClick_tog != null)
        {
            OnClick_tog(t, b);
        }
    }

    void HideSinge(UIHouseSceneCtrlGroupItem item, bool b)
    {
        if (item == null)
        {
            return;
        }
        // b is the active state to set, so passing true shows the item.
        item.gameObject.SetActive(b);
    }
    void HideAll()
    {
        HideSinge(btn_Quality, false);
        HideSinge(btn_set, false);
        HideSinge(btn_jietu, false);
        HideSinge(btn_fuwei, false);
        HideSinge(btn_chexiao, false);
        HideSinge(btn_huanyuan, false);
        HideSinge(tog_biaochi, false);
        HideSinge(tog_animatioin, false);
        HideSinge(tog_opendoor, false);
        HideSinge(tog_show, false);
        HideSinge(btn_render, false);
        HideSinge(btn_rotate, false);
        HideSinge(btn_mirror, false);
        HideSinge(btn_fanzhuan, false);
        HideSinge(btn_ditu, false);
    }

    public void OnView2D(bool b_fill_screen)
    {
        // Every item is hidden first and then only the set for the mode is shown, so the result
        // does not depend on the previous view. Example: full-screen 2D leaves only btn_jietu and
        // tog_biaochi visible. Forwarding is paused throughout.
        b_init_ok = false;
        HideAll();
        if (b_fill_screen)
        {
            HideSinge(btn_jietu, true);
            HideSinge(tog_biaochi, true);
        }
        else
        {
            HideSinge(btn_set, true);
            HideSinge(btn_jietu, true);
            HideSinge(btn_fuwei, true);
            HideSinge(btn_chexiao, true);
            HideSinge(btn_huanyuan, true);
            HideSinge(tog_biaochi, true);
            HideSinge(tog_show, true);
            HideSinge(btn_rotate, true);
            HideSinge(btn_mirror, true);
            HideSinge(btn_fanzhuan, true);
            HideSinge(btn_ditu, true);
        }
        b_init_ok = true;
    }

    public void OnView3D(bool b_fill_screen)
    {
        // Full-screen 3D shows btn_jietu, tog_animatioin, tog_opendoor and btn_Quality. Otherwise
        // tog_biaochi, tog_animatioin, tog_opendoor and btn_ditu stay hidden, and btn_render is
        // shown.
        b_init_ok = false;
        HideAll();
        if (b_fill_screen)
        {
            HideSinge(btn_jietu, true);
            HideSinge(tog_animatioin, true);
            HideSinge(tog_opendoor, true);
            HideSinge(btn_Quality, true);
        }
        else
        {
            HideSinge(btn_Quality, true);
            HideSinge(btn_set, true);
            HideSinge(btn_jietu, true);
            HideSinge(btn_fuwei, true);
            HideSinge(btn_chexiao, true);
            HideSinge(btn_huanyuan, true);
            HideSinge(tog_show, true);
            HideSinge(btn_render, true);
            HideSinge(btn_rotate, true);
            HideSinge(btn_mirror, true);
            HideSinge(btn_fanzhuan, true);
        }
        b_init_ok = true;
    }
    public void OnViewMY(bool b_fill_screen)
    {
        // b_fill_screen is not read, so the same five items show in both cases.
        b_init_ok = false;
        HideAll();
        HideSinge(btn_Quality, true);
        HideSinge(btn_jietu, true);
        HideSinge(tog_opendoor, true);
        HideSinge(tog_animatioin, true);
        HideSinge(btn_render, true);
        b_init_ok = true;
    }

    public void SetTogOpenDoorIsOn(bool b, bool b_action)
    {
        if (tog_opendoor == null)
        {
            return;
        }
        // b_action decides whether the change is reported. If it is true, the toggle's event
        // reaches OnClick_tog when the value actually changes. If it is false, forwarding is
        // paused, so only the toggle's state changes.
        if (b_action)
        {
            tog_opendoor.SetIsOn(b);
        }
        else
        {
            b_init_ok = false;
            tog_opendoor.SetIsOn(b);
            b_init_ok = true;
        }
    }

    public void SetTogAnimationIsOn(bool b, bool b_action)
    {
        if (tog_animatioin == null)
        {
            return;
        }
        if (b_action)
        {
            tog_animatioin.SetIsOn(b);
        }
        else
        {
            b_init_ok = false;
            tog_animatioin.SetIsOn(b);
            b_init_ok = true;
        }
    }

    //隐藏UI
    public void NitiUIShow(bool b)
    {
        // Always a silent update: forwarding is paused, so OnClick_tog hears nothing. tog_show is
        // used without a null check.
        b_init_ok = false;
        tog_show.SetIsOn(b);
        b_init_ok = true;
    }

    /// <summary>
    /// Enables the undo and redo buttons from the given DrawObjCtrl's CheckCanChexiao and
    /// CheckCanHuanyuan. A null doc leaves both buttons unchanged.
    /// </summary>
    public void UpdateUndoRedu(DrawObjCtrl doc)
    {
        UpdateChexiaoState(doc);
        UpdateHuanyuanState(doc);
    }

    void UpdateChexiaoState(DrawObjCtrl doc)
    {
        if (doc == null)
        {
            return;
        }
        bool b=doc.CheckCanChexiao();
        btn_chexiao.SetBtnInteractable(b);
    }

    void UpdateHuanyuanState(DrawObjCtrl doc)
    {
        if (doc == null)
        {
            return;
        }
        bool b = doc.CheckCanHuanyuan();
        btn_huanyuan.SetBtnInteractable(b);
    }

}
