/*
 * Hosts the product catalogue on the editor's right side. After InitUI stores the controller, the
 * UISubMng created in Awake shows the UIEditorProductView sub UI under this transform. Its
 * callback wires the view's three events to this component's own events and then calls Show on it.
 * Later calls to AddCurrentUsed and FunActionCallUI pass straight through to that view.
 */
using Config;
using BelraDor;
using ModelClass;
using System.Collections.Generic;
using UnityEngine;
using uisub;

public class UIEditorRightCatalogue : MonoBehaviour
{
    public System.Action<EditorActionType, List<object>> ActionChangeData;
    public System.Action<bool> ActionUIActive;
    public System.Action<List<string>, string, System.Action<string>> ActionAIResult;

    [SerializeField]
    UIEditorProductView product;

    private UISubMng uimng;
    private EditorControlMng con;

    /// <summary>
    /// The sub UI manager is created here so it exists before InitUI can call Show.
    /// </summary>
    private void Awake()
    {
        uimng = UISubMng.Create();
    }

    private void OnDestroy()
    {
        ActionChangeData = null;
        ActionUIActive = null;
        ActionAIResult = null;
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    bool b_init_ok = true;
    private void InitUI()
    {
        b_init_ok = false;

        InitUIList();

        b_init_ok = true;
    }

    private void InitUIList()
    {
        if (con == null)
            return;

        // The forwarding lambdas read this component's events when they fire, not when they are
        // wired. Handlers that subscribe after InitUI still receive the view's events.
        uimng.Show<UIEditorProductView>(transform, SubUIName.UIEditorProductView, (t) =>
        {
            product = t;
            product.ActionChangeData = (a, b) =>
            {
                ActionChangeData?.Invoke(a, b);
            };
            product.ActionUIActive = (a) =>
            {
                ActionUIActive?.Invoke(a);
            };
            product.ActionAIResult = (a, b, c) =>
            {
                ActionAIResult?.Invoke(a, b, c);
            };
            product.Show(con);
        });
    }

    /// <summary>
    /// 添加最近使用
    /// </summary>
    public void AddCurrentUsed(EditorControlMng c)
    {
        // The call is dropped while no product view has been assigned.
        if (product == null)
        {
            return;
        }

        product.AddCurrentUsed(c);
    }

    /// <summary>
    /// The null-conditional makes this a no-op until a product view exists.
    /// </summary>
    public void FunActionCallUI(EditorActionUIType a, List<object> b)
    {
        product?.FunActionCallUI(a, b);
    }
}
