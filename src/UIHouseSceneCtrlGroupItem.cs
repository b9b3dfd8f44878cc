/*
 * Wraps one optional Button and one optional Toggle and forwards their events, tagged with this
 * item's serialized HouseSceneCtrlGroupType, to OnClick and OnClick_tog. Listeners are attached in
 * Start, and either control may be left unassigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIHouseSceneCtrlGroupItem : MonoBehaviour
{
    [SerializeField] Button btn;
    [SerializeField] Toggle tog;
    [SerializeField] HouseSceneCtrlGroupType type = HouseSceneCtrlGroupType.animation;
    public System.Action<HouseSceneCtrlGroupType> OnClick;
    public System.Action<HouseSceneCtrlGroupType, bool> OnClick_tog;

    void Start()
    {
        InitEvent();
    }

    void OnDestroy()
    {
        OnClick = null;
        OnClick_tog = null;
    }

    void InitEvent()
    {
        if (btn != null)
        {
            btn.onClick.AddListener(OnClickButtn);
        }
        if (tog != null)
        {
            tog.onValueChanged.AddListener(OnValueChanged);
        }
    }

    void OnClickButtn()
    {
        if (OnClick != null)
        {
            OnClick(type);
        }
    }

    void OnValueChanged(bool b)
    {
        if (OnClick_tog != null)
        {
            OnClick_tog(type, b);
        }
    }

    //外部调用
    public void SetBtnInteractable(bool b)
    {
        if (btn == null)
        {
            return;
        }
        btn.interactable = b;
    }

    /// <summary>
    /// Setting isOn from code raises the toggle's onValueChanged when the value changes, so
    /// OnClick_tog fires as well; a parent that must not react has to ignore it itself.
    /// </summary>
    public void SetIsOn(bool b)
    {
        if (tog == null)
        {
            return;
        }
        tog.isOn = b;
    }
}
