/*
 * Top toolbar of the house scene: it forwards clicks from ten button and toggle items to two
 * public callbacks and shows a different subset of items in each view. Awake wires every item to
 * the same two handlers, which pass the item's type on. While the code itself changes item
 * visibility or toggle states, b_init_ok is lowered, so any callbacks fired during those changes
 * are dropped instead of reaching OnClick or OnClick_tog.
 */
using System;
using UnityEngine;

public class UIHouseSceneTopGroup_ : MonoBehaviour
{
    #region UI

    [SerializeField]
    UIHouseSceneCtrlGroupItem btn_Quality;
    [SerializeField]
    UIHouseSceneCtrlGroupItem btn_set;
    [SerializeField]
    UIHouseSceneCtrlGroupItem btn_jietu;
    [SerializeField]
    UIHouseSceneCtrlGroupItem btn_fuwei;
    [SerializeField]
    UIHouseSceneCtrlGroupItem btn_chexiao;
    [SerializeField]
    UIHouseSceneCtrlGroupItem btn_huanyuan;

    [SerializeField]
    UIHouseSceneCtrlGroupItem tog_biaochi;
    [SerializeField]
    UIHouseSceneCtrlGroupItem tog_animatioin;
    [SerializeField]
    UIHouseSceneCtrlGroupItem tog_opendoor;
    [SerializeField]
    UIHouseSceneCtrlGroupItem tog_show;
    #endregion

    /// <summary>
    /// True except during internal updates; both handlers return early while it is false.
    /// </summary>
    bool b_init_ok = true;
    public Action<HouseSceneCtrlGroupType> OnClick;
    public Action<HouseSceneCtrlGroupType, bool> OnClick_tog;


    void Awake()
    {
        InitEvent();
    }

    void Start()
    {

    }

    /// <summary>
    /// Clearing the subscribers means no handler is held or called after the toolbar is destroyed.
    /// </summary>
    void OnDestroy()
    {
        OnClick = null;
        OnClick_tog = null;
    }

    #region init
    /// <summary>
    /// Both callbacks are set on all ten items, whether they are named btn_ or tog_.
    /// </summary>
    void InitEvent()
    {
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
    #endregion

    #region hide
    void HideSinge(UIHouseSceneCtrlGroupItem item, bool b)
    {
        if (item == null)
        {
            return;
        }
        item.gameObject.SetActive(b);
    }

    /// <summary>
    /// Each OnView method calls this first and then shows again only the items for its view.
    /// </summary>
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
    }

    /// <summary>
    /// Example: in the 2D view with b_fill_screen true, only btn_jietu and tog_biaochi stay
    /// visible; with it false, btn_fuwei and tog_show are shown as well.
    /// </summary>
    public void OnView2D(bool b_fill_screen)
    {
        b_init_ok = false;
        HideAll();
        if (b_fill_screen)
        {
            HideSinge(btn_jietu, true);
            HideSinge(tog_biaochi, true);
        }
        else
        {
            HideSinge(btn_jietu, true);
            HideSinge(btn_fuwei, true);
            HideSinge(tog_biaochi, true);
            HideSinge(tog_show, true);
        }
        b_init_ok = true;
    }

    /// <summary>
    /// In full screen the 3D view keeps btn_jietu and tog_animatioin; otherwise it shows
    /// btn_Quality, btn_jietu, btn_fuwei and tog_show.
    /// </summary>
    public void OnView3D(bool b_fill_screen)
    {
        b_init_ok = false;
        HideAll();
        if (b_fill_screen)
        {
            HideSinge(btn_jietu, true);
            HideSinge(tog_animatioin, true);
        }
        else
        {
            HideSinge(btn_Quality, true);
            HideSinge(btn_jietu, true);
            HideSinge(btn_fuwei, true);
            HideSinge(tog_show, true);
        }
        b_init_ok = true;
    }

    /// <summary>
    /// b_fill_screen is not used here; the MY view always shows the same four items.
    /// </summary>
    public void OnViewMY(bool b_fill_screen)
    {
        b_init_ok = false;
        HideAll();
        HideSinge(btn_Quality, true);
        HideSinge(btn_jietu, true);
        HideSinge(tog_opendoor, true);
        HideSinge(tog_animatioin, true);
        b_init_ok = true;
    }
    #endregion

    /// <summary>
    /// With b_action false the toggle is changed silently: b_init_ok is lowered around SetIsOn, so
    /// any callback it triggers does not reach OnClick_tog. With b_action true the change is
    /// reported like a user click.
    /// </summary>
    public void SetTogOpenDoorIsOn(bool b, bool b_action)
    {
        if (tog_opendoor == null)
        {
            return;
        }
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

    /// <summary>
    /// Always silent, like the other setters when b_action is false.
    /// </summary>
    public void NitiUIShow(bool b)
    {
        b_init_ok = false;
        tog_show.SetIsOn(b);
        b_init_ok = true;
    }


}
