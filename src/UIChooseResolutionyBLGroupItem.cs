/*
 * One resolution-type option button that reports its serialized type to ActionOnClick when
 * clicked, and shows either its chosen or its unchosen objects in SetChoose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseResolutionyBLGroupItem : MonoBehaviour
{
    [SerializeField] private Render.ResolutionyBLType type = Render.ResolutionyBLType.e_equipment;
    [SerializeField] private Button btn;
    [SerializeField][Header("selected 时显示的物体")] private List<GameObject> choose_obj;
    [SerializeField][Header("uncheck 时显示的物体")] private List<GameObject> un_choose_obj;

    public Action<Render.ResolutionyBLType> ActionOnClick;

    void Start()
    {
        this.InitEvent();
    }

    private void InitEvent()
    {
        btn.onClick.AddListener(this.OnClick);
    }

    private void OnClick()
    {
        if (ActionOnClick != null)
        {
            ActionOnClick(this.type);
        }
    }

    void SetShowHide(List<GameObject> obj, bool b)
    {
        if (obj == null)
            return;

        for (int i = 0; i < obj.Count; i++)
        {
            obj[i]?.SetActive(b);
        }
    }

    /// <summary>
    /// Exactly one of the two object lists is shown: the chosen list when t equals this item's
    /// type, otherwise the unchosen list.
    /// </summary>
    public void SetChoose(Render.ResolutionyBLType t)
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
