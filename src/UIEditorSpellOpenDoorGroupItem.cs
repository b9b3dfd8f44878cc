/*
 * A selectable button bound to one door function type set in the Inspector. Awake hooks the button
 * so a click reports that type through ActionOnClick. SetChoose shows choose_obj and hides
 * un_choose_obj when the given type matches, and does the opposite when it differs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorSpellOpenDoorGroupItem : MonoBehaviour
{
    [SerializeField] private SpellOpenDoorFunTypeTemp type = SpellOpenDoorFunTypeTemp.v_left_info;

    [SerializeField] private Button btn;

    [SerializeField] [Header("selected 时显示的物体")]
    private List<GameObject> choose_obj;

    [SerializeField] [Header("uncheck 时显示的物体")]
    private List<GameObject> un_choose_obj;

    public Action<SpellOpenDoorFunTypeTemp> ActionOnClick;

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
        // If no group has assigned a handler yet, the click is silently dropped.
        if (ActionOnClick != null)
            ActionOnClick(type);
    }

    private void SetShowHide(List<GameObject> obj, bool b)
    {
        // Null lists and null entries are skipped so that partly filled Inspector lists still
        // work.
        if (obj == null) return;
        for (var i = 0; i < obj.Count; i++)
            obj[i]?.SetActive(b);
    }

    public void SetChoose(SpellOpenDoorFunTypeTemp t)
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
