/*
 * Button for one AnchorPointGroupType in its group. A press forwards that type through
 * ActionOnClick. SetChoose activates choose_obj and deactivates un_choose_obj when the type passed
 * in equals this item's type, and swaps them when it does not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data.Common;

public class UIAnchorPointGroupItem : MonoBehaviour
{
    [SerializeField]
    private AnchorPointGroupType type;
    [SerializeField]
    private Button btn;
    [SerializeField, Header("selected 时显示的物体")]
    private List<GameObject> choose_obj;
    [SerializeField, Header("uncheck 时显示的物体")]
    private List<GameObject> un_choose_obj;

    public Action<AnchorPointGroupType> ActionOnClick;
    void Start()
    {
        InitEvent();
    }

    private void InitEvent()
    {
        // Added once in Start; because OnClick reads ActionOnClick when pressed, the group's
        // handler can be set at any time.
        btn.onClick.AddListener(OnClick);
    }
    private void OnClick()
    {
        if (ActionOnClick != null)
            ActionOnClick(type);
    }

    /// <summary>
    /// A missing list or a null GameObject entry is skipped rather than causing an error.
    /// </summary>
    private void SetShowHide(List<GameObject> obj, bool b)
    {
        if (obj == null)
            return;
        for (int i = 0; i < obj.Count; i++)
        {
            if (obj[i] == null)
                continue;
            obj[i].SetActive(b);
        }
    }
    public void SetChoose(AnchorPointGroupType t)
    {
        if (type == t)
        {
            SetShowHide(choose_obj, true);
            SetShowHide(un_choose_obj, false);
        }
        else
        {
            SetShowHide(choose_obj, false);
            SetShowHide(un_choose_obj, true);
        }
    }
}
