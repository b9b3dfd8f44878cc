/*
 * Side sub-window that lists sky components in a scroller. Init stores the editor controller and a
 * rect listener, subscribes to the listener's rect changes and shows the window. Showing fills the
 * scroller from a component list loaded once through ConfigDataManger, then fits the box height.
 * Item edits are forwarded through ActionChangeData and the list is rebuilt. A backdrop click
 * hides the window, which fires ActionOnClose first.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 场景环境左侧tab天空编辑子窗口
/// </summary>
public class ObjInfo_EnvironmentEditWindowSky : UISubViewBase, IPointerClickHandler
{
    /// <summary>
    /// 修改数据
    /// </summary>
    public System.Action<EditorActionType, System.Collections.Generic.List<System.Object>> ActionChangeData;
    /// <summary>
    /// 关闭窗口
    /// </summary>
    public System.Action ActionOnClose;

    #region

    [SerializeField]
    private RectTransform rect_box;
    [SerializeField]
    private RectTransform rect_content;

    #endregion

    [SerializeField]
    private UIMultiScroller uiScroller;


    private UIListenerRectChange uilisten;


    private EditorControlMng con;

    private System.Collections.Generic.List<BelraDor.BasicComponent> list;

    #region 继承
    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
    }

    protected override void OnDestroyDo()
    {
        base.OnDestroyDo();
    }

    protected override void OnShowDo()
    {
        base.OnShowDo();
        InitUI();
    }

    protected override void OnHideDo()
    {
        base.OnHideDo();
        // Both callbacks are cleared on hide, so the caller must assign them again before the next
        // show.
        ActionChangeData = null;
        ActionOnClose = null;
    }
    #endregion
    public override void Hide()
    {
        ActionOnClose?.Invoke();
        base.Hide();
    }


    public void Init(EditorControlMng con, UIListenerRectChange uilisten)
    {
        this.con = con;
        this.uilisten = uilisten;
        // Init has to run before the window shows, because InitUIHeight reads uilisten.
        this.uilisten.ActionRectChange += FunActionRectChange;
        Show();
    }


    //初始化UI
    private void InitUI()
    {
        if (list == null)
        {
            list = ConfigDataManger.Instance.GetLocalComponentForCID(674);
        }
        // The scroller asks for each visible item by index, and the item is bound to list[num]
        // with this window's change handler.
        uiScroller.ACT_Add = (obj, num) =>
        {
            BelraDor.BasicComponent basic = list[num];
            UIEditorLeftSkyItem view = obj.GetComponent<UIEditorLeftSkyItem>();
            view.Init(con, basic);
            view.ActionChangeData = FunActionChangeData;
        };
        uiScroller.Init(list.Count);
        InitUIHeight();
    }


    //改变数据
    private void FunActionChangeData(EditorActionType a, System.Collections.Generic.List<System.Object> b)
    {
        ActionChangeData?.Invoke(a, b);
        // The whole list is rebuilt after each change so every item reflects the new state.
        InitUI();
    }
    //刷新物体矩阵
    private void FunActionRectChange(Rect rect)
    {
        InitUIHeight();
    }

    private void InitUIHeight()
    {
        Vector2 v = rect_box.sizeDelta;
        float height = rect_content.rect.height;
        // Height is the content height plus 20, capped by the listener's height. Example: content
        // 300 and a cap of 250 give 250.
        rect_box.sizeDelta = new Vector2(v.x, Mathf.Min(height + 20, uilisten.GetRectHeight()));
    }

    //点击灰色背景关闭
    public void OnPointerClick(PointerEventData eventData)
    {
        Hide();
    }

}
