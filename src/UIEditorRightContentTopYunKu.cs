/*
 * Holds two outward callbacks and three serialized event items. Show and Hide change the active
 * state only when it differs, and OnDestroy clears both callbacks so the destroyed object keeps no
 * references to its subscribers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightContentTopYunKu : MonoBehaviour
{
    public System.Action<EditorActionType, List<object>> ActionChangeData;
    public System.Action ActionInitContentUI;
    [SerializeField] private UIEventItem event_model;
    [SerializeField] private UIEventItem event_tex;
    [SerializeField] private UIEventItem event_fangan;
    private EditorControlMng con;
    private bool b_init_ok = true;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
        ActionInitContentUI = null;
    }

    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
