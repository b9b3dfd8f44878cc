/*
 * A list of sky choices with a collapse checkbox. InitUIList builds one UIEditorLeftSkyItem per
 * component loaded from ConfigDataManger, and the box toggles whether the content is visible. Item
 * events are re-raised through ActionChangeData, and an ActionChangeSkyID event rebuilds the whole
 * group afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEditorLeftSkyGroup : UIList
{
    public Action<EditorActionType, List<object>> ActionChangeData;
    [SerializeField] UICheckBox box;
    [SerializeField] GameObject obj_content;

    EditorControlMng con;
    List<BelraDor.BasicComponent> basics;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    protected void InitUI()
    {
        b_init_ok = false;
        InitUIList();
        InitUIBox();
        InitUIOpen();
        b_init_ok = true;
    }

    void InitUIList()
    {
        if (basics == null)
        {
            // The list is loaded only once and then cached. A null result gives a count of 0 and
            // an empty list.
            basics = ConfigDataManger.Instance.GetLocalComponentForCID(674);
        }
        int count = 0;
        if (basics != null)
        {
            count = basics.Count;
        }

        Init(count, (index, ui) =>
        {
            if (ui != null)
            {
                var t = ui.GetComponent<UIEditorLeftSkyItem>();
                if (t != null)
                {
                    t.Init(con, basics[index]);
                    t.ActionChangeData = FunActionChangeData;
                }
            }
        });
    }

    void InitUIBox()
    {
        box.Init(b_open ? CheckBoxType.Open : CheckBoxType.Close);
    }

    void InitUIOpen()
    {
        if (obj_content == null)
        {
            return;
        }
        obj_content.SetActive(b_open);
    }

    void InitEvent()
    {
        box.ActionClick = FunActionClick;
    }
    void FunActionClick()
    {
        if (!b_init_ok)
        {
            return;
        }
        // The box is toggled here and b_open is read back from it, so the open state survives
        // later InitUI calls that rebuild the list.
        box.Click();
        b_open = box.CheckSelected();
        InitUIOpen();
    }

    void FunActionChangeData(EditorActionType t, List<object> pars)
    {
        if (!b_init_ok)
        {
            return;
        }

        ActionChangeData?.Invoke(t, pars);
        // The rebuild runs after subscribers have handled the change. During it b_init_ok is
        // false, so item events raised while items re-initialize are dropped instead of recursing.
        if (t == EditorActionType.ActionChangeSkyID)
        {
            InitUI();
        }
    }
    bool b_init_ok = true;

    bool b_open = true;
}
