/*
 * Chamfering option button. Its click passes the serialized ChamferingType to ActionOnClick.
 * SetChoose switches between the selected and unselected object sets depending on whether the
 * given type equals this one.
 */
using Data.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChamferingGroupItem : MonoBehaviour
{
    [SerializeField]
    private ChamferingType type;
    [SerializeField]
    private Button btn;
    [SerializeField, Header("selected 时显示的物体")]
    private List<GameObject> choose_obj;
    [SerializeField, Header("uncheck 时显示的物体")]
    private List<GameObject> un_choose_obj;

    public Action<ChamferingType> ActionOnClick;
    void Start()
    {
        InitEvent();
    }

    private void InitEvent()
    {
        // The listener is added once in Start and looks up ActionOnClick only when the button is
        // pressed.
        btn.onClick.AddListener(OnClick);
    }
    private void OnClick()
    {
        if (ActionOnClick != null)
            ActionOnClick(type);
    }

    /// <summary>
    /// Tolerates a null list and null entries so unassigned inspector slots are harmless.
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
    public void SetChoose(ChamferingType t)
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
