/*
 * Base component for editor control panels. Awake calls the overridable InitEvent so subclasses
 * can wire their widgets, and both CallAction overloads forward an EditorActionType to whatever is
 * subscribed to ActionChangeData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIEditorCtrlGroup : MonoBehaviour
{
    
    public Action<EditorActionType, List<object>> ActionChangeData;

    void Awake()
    {
        InitEvent();
    }

    void OnDestroy()
    {
        ActionChangeData = null;
    }


    protected virtual void InitEvent() {

    }
    protected void CallAction(EditorActionType t, List<object> pars = null)
    {
        // Input is ignored while two or more fingers are on the screen.
        if (Input.touchCount >= 2) {
            return;
        }
        ActionChangeData?.Invoke(t, pars);
    }
    protected void CallAction(EditorActionType t, UICheckBox target) {
        if (Input.touchCount >= 2)
        {
            return;
        }
        // The box is toggled before it is read, so listeners get its state after the click.
        target.Click();
        ActionChangeData?.Invoke(t, new List<object> { target.CheckSelected() });
    }




}
