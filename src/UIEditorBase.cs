/*
 * Base for editor panels that exposes two change callbacks and routes Unity's Awake and OnDestroy
 * into hooks that subclasses can override.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIEditorBase : MonoBehaviour
{
    public System.Action<EditorActionType, List<object>> ActionChangeData;
    public System.Action<EditorActionType, List<object>> ActionChangeTemp;

    private void Awake()
    {
        OnAwakeDo();
    }

    private void OnDestroy()
    {
        OnDestroyDo();
    }

    protected virtual void OnAwakeDo()
    {
    }

    /// <summary>
    /// Overrides should call base so that both callbacks are released when the panel is destroyed.
    /// </summary>
    protected virtual void OnDestroyDo()
    {
        ActionChangeData = null;
        ActionChangeTemp = null;
    }

}
