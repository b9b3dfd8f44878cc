/*
 * Fills an info view with the entry returned by con.GetLiuLanIconInfo and forwards clicks on its
 * input event as ActionClick. Init leaves the view unchanged when con or that entry is null. The
 * click is forwarded whether or not Init has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorLeftIcon : MonoBehaviour
{
    public Action ActionClick;

    [SerializeField] UIInputEvent uievent;
    [SerializeField] InfoView uiinfo;
    EditorControlMng con;
    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionClick = null;
    }

    public void Init(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }
    void InitUI()
    {
        if (con == null)
        {
            return;
        }
        var info = con.GetLiuLanIconInfo();
        if (info == null)
        {
            return;
        }
        uiinfo.Init(info.fullname, info.store_phone, info.address, info.avatar);
    }
    void InitEvent()
    {
        uievent.ActionClick = FunActionClick;
    }
    void FunActionClick()
    {
        ActionClick?.Invoke();
    }
}
