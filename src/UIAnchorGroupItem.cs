/*
 * One selectable button in an anchor group. A click reports its serialized type through
 * ActionOnClick. SetChoose shows the selected-state objects and hides the unselected ones when the
 * given type matches, and does the reverse otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data.Common;

public class UIAnchorGroupItem : MonoBehaviour
{
    [SerializeField]
    private AnchorGroupType type = AnchorGroupType.none;
    [SerializeField]
    private Button btn;
    [SerializeField, Header("selected 时显示的物体")]
    private List<GameObject> choose_obj;
    [SerializeField, Header("uncheck 时显示的物体")]
    private List<GameObject> un_choose_obj;

    public Action<AnchorGroupType> ActionOnClick;
    void Start()
    {
        InitEvent();
    }

    private void InitEvent()
    {
        // Registered once in Start; ActionOnClick is read at click time, so the group may assign
        // it before or after this runs.
        btn.onClick.AddListener(OnClick);
    }
    private void OnClick()
    {
        if (ActionOnClick != null)
            ActionOnClick(type);
    }

    /// <summary>
    /// Null lists and null entries are skipped, so empty slots in the inspector do not throw.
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
    public void SetChoose(AnchorGroupType t)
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
