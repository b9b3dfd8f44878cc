/*
 * A selectable button bound to one line type set in the Inspector. Awake registers the button
 * click, which reports that type through ActionOnClick. SetChoose shows choose_obj and hides
 * un_choose_obj when the given type matches, and does the reverse otherwise.
 */
using System;
using System.Collections.Generic;
using Data.Common;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorLineTypeGroupItem : MonoBehaviour
{
    [SerializeField] private Button btn;

    [SerializeField] private EnumLineType type = EnumLineType.lineclose_rect;

    [SerializeField] [Header("selected 时显示的物体")]
    private List<GameObject> choose_obj;

    [SerializeField] [Header("uncheck 时显示的物体")]
    private List<GameObject> un_choose_obj;

    public Action<EnumLineType> ActionOnClick;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionOnClick = null;
    }

    private void InitEvent()
    {
        btn.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        // Until a group assigns a handler, clicks are ignored.
        if (ActionOnClick != null)
            ActionOnClick(type);
    }

    private void SetShowHide(List<GameObject> obj, bool b)
    {
        // A null list or null entries are skipped, so unassigned visuals don't throw.
        if (obj == null) return;
        for (var i = 0; i < obj.Count; i++)
            obj[i]?.SetActive(b);
    }

    public void SetChoose(EnumLineType t)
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
