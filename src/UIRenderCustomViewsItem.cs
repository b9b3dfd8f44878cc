/*
 * One row of the custom view list. It shows a view's texture and editable name, and marks the row
 * when its view is the chosen one. Every button, and the end of a name edit, passes this row's
 * view to the matching callback set by the list; no state check happens here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UIRenderCustomViewsItem : MonoBehaviour
{
    public Action<UIRenderCustom.View,string> ActionChangeViewName;
    public Action<UIRenderCustom.View> ActionRefresh;
    public Action<UIRenderCustom.View> ActionDelete;
    public Action<UIRenderCustom.View> ActionChoose;
    [SerializeField] GameObject obj_choose;
    [SerializeField] Button btn_me;
    [SerializeField] Button btn_delete;
    [SerializeField] Button btn_refresh;
    [SerializeField] InputField text_name;
    [SerializeField] RawImage image;
    UIRenderCustom.View data;
    UIRenderCustom.View choose;
    bool b_init_ok = true;

    private void Awake()
    {
        InitEvent();
    }
    private void OnDestroy()
    {
        ActionChangeViewName = null;
        ActionDelete = null;
        ActionChoose = null;
        ActionRefresh = null;
    }

    public void Init(UIRenderCustom.View data, UIRenderCustom.View choose)
    {
        this.data = data;
        this.choose = choose;
        InitUI();
    }
    void InitUI()
    {
        b_init_ok = false;

        // With null data nothing is redrawn, so a reused row keeps its previous texture, name and
        // marker.
        if (data != null)
        {
            image.texture = data.tex;
            text_name.text = data.view_name;
            // Compared with == against the chosen view passed to Init.
            obj_choose.gameObject.SetActive(data == choose);
        }
        b_init_ok = true;
    }
    void InitEvent()
    {
        btn_refresh.onClick.AddListener(FunActionRefresh);
        btn_delete.onClick.AddListener(FunActionDelete);
        btn_me.onClick.AddListener(FunActionChoose);
        text_name.onEndEdit.AddListener(FunEndEditName);
    }
    void FunEndEditName(string s)
    {
        ActionChangeViewName?.Invoke(data, s);

    }
    void FunActionRefresh()
    {
        ActionRefresh?.Invoke(data);
    }
    void FunActionDelete()
    {
        ActionDelete?.Invoke(data);
    }
    void FunActionChoose()
    {
        ActionChoose?.Invoke(data);
    }
}
