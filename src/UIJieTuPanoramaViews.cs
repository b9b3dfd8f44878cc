/*
 * A list of saved views built through the UIList base. InitUI stores the JieTuView list, and
 * InitUIList asks the base for one row per entry and wires each row's delete and click to handlers
 * that forward non-null data to ActionDeleteData and ActionCameraJumpView. The add button opens
 * SaveViewView and forwards the name entered there to ActionAddData, and a pointer-down on this
 * object raises ActionPointDown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CommFun;
using BelraDor;
using static RenderView;

// 视图列表
public class UIJieTuPanoramaViews : UIList, IPointerDownHandler
{
    public Action<JieTuView> ActionDeleteData; // 删除列表中的截图
    public Action<string> ActionAddData; // 添加截图数据
    public Action ActionPointDown; // 点击事件
    public Action<JieTuView> ActionCameraJumpView; // 相机跳转事件
    [SerializeField] private Button btn_qjjz_add;    // 添加按钮
    /// <summary>
    /// Holds only the rows wired during the latest InitUIList, because that method clears it first.
    /// </summary>
    private List<UIJieTuPanoramaViewItem> templist = new List<UIJieTuPanoramaViewItem>();
    private List<JieTuView> jietu_views;
    /// <summary>
    /// False while the list is being rebuilt and true once rows and the add button are in place.
    /// </summary>
    protected bool b_init_ok;

    private void Awake()
    {
        this.InitEvent();
    }

    private void OnDestroy()
    {
        this.ActionDeleteData = null;
        ActionAddData = null;
        this.ActionPointDown = null;
        ActionCameraJumpView = null;
    }

    public void InitUI(List<JieTuView> jietu_views)
    {
        this.jietu_views = jietu_views;
        InitUIList();
    }

    private void InitUIList()
    {
        b_init_ok = false;
        // A null list counts as zero rows.
        int count = 0;
        if (jietu_views != null)
        {
            count = jietu_views.Count;
        }

        templist.Clear();
        InitUIList(count, (int index, RectTransform rt)=>
        {
            if (rt != null)
            {
                UIJieTuPanoramaViewItem item = rt.GetComponent<UIJieTuPanoramaViewItem>();
                if (item != null)
                {
                    templist.Add(item);
                    // Rows are rewired on every build, and plain assignment replaces any handler
                    // left from an earlier build.
                    item.ActionDelete = this.FunOnClickDelete;
                    item.ActionClick = this.FunOnClickItem;
                    item.Init(jietu_views[index]);
                }
            }
        });

        // 添加按钮排序到最后
        btn_qjjz_add.transform.SetSiblingIndex(btn_qjjz_add.transform.parent.childCount);
        b_init_ok = true;
    }

    void InitEvent()
    {
        btn_qjjz_add.onClick.AddListener(this.OnClickAdd);
    }

    void OnClickAdd()
    {
        // 点击添加按钮 打开保存视图界面
        UIMgr.Instance.Open("SaveViewView", false, delegate (GameObject g)
        {
            if (g != null)
            {
                SaveViewView view = g.GetComponent<SaveViewView>();
                if (view != null)
                {
                    // Seeds the save dialog with a preset name before showing it.
                    view.Init("δ����");
                    view.ActionCallName = delegate (string s)
                    {
                        ActionAddData?.Invoke(s);
                    };
                }
            }
        });
    }

    private void FunOnClickDelete(JieTuView data)
    {
        // Null data is ignored here, and in FunOnClickItem, so listeners never receive null.
        if (data == null)
            return;
        this.ActionDeleteData?.Invoke(data);
    }

    private void FunOnClickItem(JieTuView data)
    {
        if (data == null)
            return;
        this.ActionCameraJumpView?.Invoke(data);
    }

    /// <summary>
    /// Raised for any pointer-down on this object through IPointerDownHandler.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        this.ActionPointDown?.Invoke();
    }
}
