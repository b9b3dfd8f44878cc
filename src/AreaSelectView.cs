/*
 * Lets the user pick an area from config data. The user can scroll a list grouped by key, using a
 * side menu of group names, or type a search term to get a flat list of matches. Init stores the
 * callback, hides the templates, and builds both the menu and the grouped list. Search switches
 * between the grouped list and the flat list. Both lists are built from template clones kept in
 * rectList, so each rebuild first destroys the previous one. Picking an area or "no limit" goes
 * through SelectArea, which then closes the view.
 */
using Config;
using ZalreRen;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AreaSelectView : UIBase
{
    public Button btnClose;
    public Button btnNoLimit;
    public ScrollRect scrollRectMenu;
    public ScrollRect scrollRectAreas;
    public Button btnMenuTemp;
    public RectTransform rectTitleTemp;
    public RectTransform rectListParentTemp;

    /// <summary>
    /// Holds every title and list-parent clone currently shown, so InitAreaList and InitSearchArea
    /// can destroy the old list before building a new one.
    /// </summary>
    private List<RectTransform> rectList = new List<RectTransform>();

    private Action<AreaData> callBack;

    public InputField inputSearch;
    public Button btnCloseSearch;
    public override void OnOpen()
    {
        inputSearch.onValueChanged.AddListener(Search);
        btnCloseSearch.onClick.AddListener(() => { inputSearch.text = ""; });
        btnClose.onClick.AddListener(() =>
        {
            Close();
        });
        btnNoLimit.onClick.AddListener(() =>
        {
            SelectArea(null);
        });
    }

    private void Search(string arg0)
    {
        // Clearing the search brings the menu back and rebuilds the grouped list from
        // dicAreaDatas.
        if (string.IsNullOrEmpty(arg0))
        {
            scrollRectMenu.gameObject.SetActive(true);
            InitAreaList(ConfigDataManger.Instance.dicAreaDatas);
            return;
        }
        scrollRectMenu.gameObject.SetActive(false);
        InitSearchArea(FilterArea(arg0));
    }

    private List<AreaData> FilterArea(string value)
    {
        List<AreaData> newAreaDatas = new List<AreaData>();
        foreach (AreaData area in ConfigDataManger.Instance.allAreaDatas)
        {
            // A plain, case-sensitive substring test on the display name. For example, "an"
            // matches any name that contains "an" anywhere.
            if (area.name.Contains(value))
            {
                // Skips an area that was already added, so an area listed twice in allAreaDatas
                // shows up once.
                if (!newAreaDatas.Contains(area))
                {
                    newAreaDatas.Add(area);
                }    
            }
        }
        return newAreaDatas;
    }

    public void Init(Action<AreaData> _callBack)
    {
        callBack = _callBack;
        // The templates stay hidden so that only their clones are visible.
        btnMenuTemp.gameObject.SetActive(false);
        rectTitleTemp.gameObject.SetActive(false);
        rectListParentTemp.gameObject.SetActive(false);

        InitMenuList(ConfigDataManger.Instance.dicAreaDatas);
        InitAreaList(ConfigDataManger.Instance.dicAreaDatas);
    }

    private void InitMenuList(Dictionary<string, List<AreaData>> datas)
    {
        foreach (KeyValuePair<string, List<AreaData>> item in datas)
        {
            // Adds one menu button per group key, cloned next to the template.
            Button btn = GameObject.Instantiate(btnMenuTemp.gameObject, btnMenuTemp.transform.parent).GetComponent<Button>();
            Text text = btn.gameObject.GetComponent<Text>();
            btn.gameObject.SetActive(true);
            text.text = item.Key;
            btn.onClick.AddListener(() =>
            {
                // InitAreaList names each title clone after its key, so this lookup finds the
                // group's title while the grouped list is shown.
                RectTransform rectTran = scrollRectAreas.content.Find(item.Key) as RectTransform;
                // GetPoint.y is the title's fraction down the scroll range, while
                // verticalNormalizedPosition is 1 at the top, so the value is flipped.
                scrollRectAreas.verticalNormalizedPosition = 1 - GetPoint(rectTran).y;
            });
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRectMenu.content);
    }
    // target需要进入视野的UI，包含要进入视野的content，bg是ScrollRect的viewport
    private Vector2 GetPoint(RectTransform target)
    {
        // Works per axis: the offset between the viewport and target corners, divided by how far
        // the content can scroll, clamped to 0..1. For example, content height 1000 and viewport
        // height 400 give 600 of scroll, so an offset of 300 gives 0.5 and an offset of 900 clamps
        // to 1.
        RectTransform bg = scrollRectAreas.viewport;

        // 获取目标相对于标杆的位置
        Vector3 offset = Clear_Pivot_Offset(bg) - Clear_Pivot_Offset(target);

        // 得到卷动方向上的差值
        float height = scrollRectAreas.content.rect.height - bg.rect.height;
        float width = scrollRectAreas.content.rect.width - bg.rect.width;

        float pageX = offset.x / width;
        float pageY = offset.y / height;
        return new Vector2(Mathf.Clamp01(pageX), Mathf.Clamp01(pageY));
    }
    private Vector3 Clear_Pivot_Offset(RectTransform rec)
    {
        // Adds the distance from the pivot to the rect's top-right corner, so rects with different
        // pivots are compared by that corner. A 200x100 rect with pivot (0.5, 0.5) gets (100, 50)
        // added.
        Vector3 offset = new Vector3((1 - rec.pivot.x) * rec.rect.width, (1 - rec.pivot.y) * rec.rect.height);
        return rec.anchoredPosition3D + offset;
    }

    private void InitSearchArea(List<AreaData> datas)
    {
        ZalreRen.UITools.DestroyList(ref rectList);

        // All search results share one list-parent clone. Its "Temp" child is the row template and
        // stays hidden.
        RectTransform rectTran = GameObject.Instantiate(rectListParentTemp.gameObject, rectListParentTemp.transform.parent).GetComponent<RectTransform>();
        rectTran.gameObject.SetActive(true);
        RectTransform temp = rectTran.Find("Temp").GetComponent<RectTransform>();
        temp.gameObject.SetActive(false);
        rectList.Add(rectTran);

        // With no matches, the result is an empty list parent and no rows.
        if (datas != null && datas.Count > 0)
        {
            foreach (var area in datas)
            {
                RectTransform areaTran = GameObject.Instantiate(temp.gameObject, temp.transform.parent).GetComponent<RectTransform>();
                areaTran.gameObject.SetActive(true);
                Text text = areaTran.Find("Text").gameObject.GetComponent<Text>();
                // Result rows are named by sname, while the label shows name.
                areaTran.name = area.sname;
                text.text = area.name;

                areaTran.GetComponent<Button>().onClick.AddListener(() =>
                {
                    SelectArea(area);
                });
            }
        }
        // Rebuilds the layout immediately so the content size is up to date for scrolling in the
        // same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRectAreas.content);

    }

    private void InitAreaList(Dictionary<string, List<AreaData>> datas)
    {
        ZalreRen.UITools.DestroyList(ref rectList);

        foreach (KeyValuePair<string, List<AreaData>> item in datas)
        {
            RectTransform rectTran = GameObject.Instantiate(rectTitleTemp.gameObject, rectTitleTemp.transform.parent).GetComponent<RectTransform>();
            Text text = rectTran.Find("Text").gameObject.GetComponent<Text>();
            rectTran.name = item.Key;
            rectTran.gameObject.SetActive(true);
            text.text = item.Key;
            rectList.Add(rectTran);
            // A group with no areas gets a title but no list parent.
            if (item.Value.Count > 0)
            {
                RectTransform rectListParent = GameObject.Instantiate(rectListParentTemp.gameObject, rectListParentTemp.transform.parent).GetComponent<RectTransform>();
                rectListParent.gameObject.SetActive(true);
                RectTransform temp = rectListParent.Find("Temp").GetComponent<RectTransform>();
                temp.gameObject.SetActive(false);
                rectList.Add(rectListParent);

                foreach (var area in item.Value)
                {
                    RectTransform areaTran = GameObject.Instantiate(temp.gameObject, temp.transform.parent).GetComponent<RectTransform>();
                    areaTran.gameObject.SetActive(true);
                    Text txt = areaTran.Find("Text").gameObject.GetComponent<Text>();
                    rectTran.name = item.Key;
                    areaTran.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        SelectArea(area);
                    });
                    txt.text = area.name;
                }
            }
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(scrollRectAreas.content);
    }

    private void SelectArea(AreaData area)
    {
        // A null area means "no limit". It is passed to the callback but not saved to the search
        // history.
        if (area != null)
        {
            ConfigDataManger.Instance.SaveAreaSearchHistory(area);
        }
        if (callBack != null)
        {
            callBack(area);
        }
        Close();
    }

    public override void OnClose()
    {
    }

    private void Close()
    {
        UIMgr.Instance.Close(nameof(AreaSelectView));
    }
}
