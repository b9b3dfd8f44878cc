/*
 * A single chamfer-type button that reports its serialized type when clicked and swaps between two
 * sets of objects to show whether that type is the chosen one.
 */
using System;
using System.Collections.Generic;
using Data.Common;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorChamTypeGroupItem : MonoBehaviour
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

    void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionOnClick = null;
    }

    void InitEvent()
    {
        btn.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Sends this item's own type, so the group learns which button was pressed without tracking
    /// indexes.
    /// </summary>
    private void OnClick()
    {
        if (ActionOnClick != null)
        {
            ActionOnClick.Invoke(this.type);
        }
    }

    void SetShowHide(List<GameObject> obj, bool b)
    {
        // A missing list is skipped, and null entries inside a list are passed over one by one.
        if (obj == null)
        {
            return;
        }
        for (int i = 0; i < obj.Count; i++)
        {
            obj[i]?.SetActive(b);
        }
    }

    public void SetChoose(ChamferingType t)
    {
        // Exactly one of the two object lists is shown. For example, an item of type T given T
        // shows choose_obj; given any other type it shows un_choose_obj.
        if (this.type == t)
        {
            this.SetShowHide(this.choose_obj, true);
            this.SetShowHide(this.un_choose_obj, false);
        }
        else
        {
            this.SetShowHide(this.choose_obj, false);
            this.SetShowHide(this.un_choose_obj, true);
        }
    }
}
