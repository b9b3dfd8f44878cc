/*
 * A catalogue list sub-view for the editor. Each time it is shown, it asks the EditorControlMng
 * passed to Show(con) for content that depends on the current tab: AI or search results, or model,
 * texture or material catalogues chosen by the model type. It fills the ComponentListView with
 * that content and reports the tab title through ActionAIResult. Clicks and drags in the list are
 * forwarded as EditorActionType events through ActionChangeData. While the list is being rebuilt,
 * b_init_ok makes them do nothing. The first show also marks the component and texture ids the
 * controller currently uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelraDor;
using Operation;
using Config;
using ModelClass;
using static UnityEngine.UI.CanvasScaler;

public class UIEditorProductView : UISubViewBase
{
    public Action<EditorActionType, List<object>> ActionChangeData;
    public Action<bool> ActionUIActive;
    public Action<List<string>, string, Action<string>> ActionAIResult;

    [SerializeField] ComponentListView self_listview;
    /// <summary>
    /// Makes AddCurrentUsed run on the first InitUI only.
    /// </summary>
    bool b_first = true;

    bool b_init_ok=false;
    EditorControlMng con;
    string temp_ai_key;

    protected override void OnAwakeDo()
    {
        base.OnAwakeDo();
        InitEvent();
    }
    protected override void OnDestroyDo()
    {
        ActionChangeData = null;
        ActionUIActive = null;
        ActionAIResult = null;
    }
    protected override void OnShowDo()
    {
        base.OnShowDo();
        InitUI();
    }
    protected override void OnHideDo()
    {
        base.OnHideDo();
    }
    public override void HideChilds()
    {
        base.HideChilds();
    }
    public void Show(EditorControlMng con)
    {
        this.con = con;
        Show();
    }
    private void InitUI()
    {
        b_init_ok = false;
        InitUIList();

        if (b_first)
        {
            b_first = false;
            AddCurrentUsed(this.con);
        }
        b_init_ok = true;
    }
    private void InitUIList()
    {
        // With no controller, the listener gets an all-null result and the list keeps whatever it
        // held.
        if (con==null)
        {
            ActionAIResult?.Invoke(null, null, null);
            return;
        }
        EditorTabType fistype = EditorTabType.none;
        EditorModelType etType=con.m_type;
        if (con.curent_control!=null)
        {
            fistype = con.curent_control.tab_type;
        }
        // On the AI tab, the title is sent only after the items arrive; on the search tab, it is
        // sent before the request.
        if (fistype == EditorTabType.e_AI)
        {
            con.AIProductFindItems((a, b, c) => {
                TakeComs(c);
                InitUICatalogue(c);
                ActionAIResult?.Invoke(null, con.GetTitleByCurrentTab(), null);
            });
        }else if(fistype == EditorTabType.e_search){
            ActionAIResult?.Invoke(null, con.GetTitleByCurrentTab(), null);
            con.AIProductFindItems((a, b, c) =>
            {
                TakeComs(c);
                InitUICatalogue(c);
            });
        }
        else
        {
            ActionAIResult?.Invoke(null, con.GetTitleByCurrentTab(), null);
            switch (etType)
            {
                case EditorModelType.e_model:
                    var cs2 = con.AIProductGetModelCatalogues(fistype);
                    InitUICatalogue(cs2);
                    break;
                case EditorModelType.e_tex:
                    InitUICatalogue(ConfigDataManger.Instance.textureCatalogue);
                    break;
                case EditorModelType.e_mat:
                    InitUICatalogue(ConfigDataManger.Instance.dicMaterialInfo);
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Reorders the list in place. Up to six items that are not 模型, 纹理 or 材质 go to the front, then
    /// up to six 模型, then up to six 纹理; other items keep their relative order. Example: [纹理 A, 模型
    /// B, other C] becomes [C, A, B] after the first pass with cursor 1, then [C, B, A] with cursor
    /// 2, and A stays put in the third pass.
    /// </summary>
    public void TakeComs(List<BasicComponent> coms)
    {
        if (coms==null) return;
        int topCount = 6;
        int cursor = 0;
        int takecount = 0;
        //找出置顶的成员
        for (int i = 0; i < coms.Count; i++)
        {
            BasicComponent nowTarget = coms[i];
            if (nowTarget == null) continue;
            var classify = nowTarget.GetClassifyType();
            if (classify != ClassifyType.模型 && classify != ClassifyType.纹理 && classify != ClassifyType.材质)
            {
                // Moving item i down to cursor shifts items cursor through i-1 up by one, so index
                // i now holds an item already checked, and i+1 is the next unchecked one.
                coms.RemoveAt(i);
                coms.Insert(cursor, nowTarget);
                cursor++;
                takecount++;
                if (takecount == topCount)
                {
                    break;
                }
            }
        }
        takecount = 0;
        // Each pass starts at cursor, so items already pulled forward are never moved again.
        for (int i = cursor; i < coms.Count; i++)
        {
            BasicComponent nowTarget = coms[i];
            if (nowTarget == null) continue;
            if (nowTarget.GetClassifyType() == ClassifyType.模型)
            {
                coms.RemoveAt(i);
                coms.Insert(cursor, nowTarget);
                cursor++;
                takecount++;
                if (takecount == topCount)
                {
                    break;
                }
            }
        }
        takecount = 0;
        for (int i = cursor; i < coms.Count; i++)
        {
            BasicComponent nowTarget = coms[i];
            if (nowTarget == null) continue;
            if (nowTarget.GetClassifyType() == ClassifyType.纹理)
            {
                coms.RemoveAt(i);
                coms.Insert(cursor, nowTarget);
                cursor++;
                takecount++;
                if (takecount == topCount)
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Groups components under the key from GetKey; a null list gives an empty dictionary.
    /// </summary>
    Dictionary<string, List<BasicComponent>> GetDic(List<BasicComponent> cas)
    {
        Dictionary<string, List<BasicComponent>> dic = new Dictionary<string, List<BasicComponent>>();
        if (cas == null)
            return dic;
        for (int i = 0; i < cas.Count; i++)
        {
            BasicComponent nowTarget = cas[i];
            AddDic(nowTarget, ref dic);
        }
        return dic;
    }
    void AddDic(BasicComponent c, ref Dictionary<string, List<BasicComponent>> dic)
    {
        if (c == null) return;
        string key = GetKey(c);
        // GetKey returns null only for a null component, so every other item lands in a group.
        if (key == null) return;
        if (dic.ContainsKey(key))
        {
            dic[key].Add(c);
        }
        else
        {
            dic.Add(key, new List<BasicComponent>() { c });
        }
    }
    string GetKey(BasicComponent c)
    {
        if (c == null) return null;
        if (c.GetClassifyType() == ClassifyType.模型)
            return "模型";
        if (c.GetClassifyType() == ClassifyType.纹理)
            return "纹理";
        if (c.GetClassifyType() == ClassifyType.材质)
            return "材质";
        // Every category other than the three named ones falls under "方案".
        return "方案";
    }
    private void InitUICatalogue(List<Catalogue> cas)
    {
        if (cas == null) cas = new List<Catalogue>();

        self_listview.Init(cas, ClickComponent, null, DragEndComponent, DragComponent);
        // Forces the layout to rebuild now, so the list's size is correct in this same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
    }
    private void InitUICatalogue(List<BasicComponent> cas)
    {
        if (cas == null) cas = new List<BasicComponent>();

        self_listview.Init(cas, ClickComponent, DragEndComponent, DragComponent);
        LayoutRebuilder.ForceRebuildLayoutImmediate(self_listview.thisRect);
    }
    public void InitEvent()
    {
    }

    private void DragComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        // Ignored while InitUI is rebuilding the list.
        if (!b_init_ok) return;
        ActionChangeData?.Invoke(EditorActionType.e_common_drag_component, new List<object>() { arg1, arg2, arg3, size });
    }

    private void DragEndComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        if (!b_init_ok) return;
        // The component's use is recorded before the drop is forwarded. The payload order is
        // component, category, screen position and optional size.
        if (arg1!=null)
            OperationDataManage.Instance.AddUseComponent(arg1.id);
        ActionChangeData?.Invoke(EditorActionType.e_common_drag_end_component, new List<object>() { arg1, arg2, arg3, size });
    }

    private void ClickComponent(BasicComponent arg1, ModelClass.ClassifyType arg2, Vector3? size)
    {
        if (!b_init_ok) return;
        // Records the use of the component, then forwards a payload with no position: component,
        // category and optional size.
        if (arg1 != null)
            OperationDataManage.Instance.AddUseComponent(arg1.id);
        ActionChangeData?.Invoke(EditorActionType.e_common_click_component, new List<object>() { arg1, arg2, size });
    }

    public void AddCurrentUsed(EditorControlMng c)
    {
        if (c == null || self_listview == null) return;

        var comid = c.GetComponentID();
        var texid = c.GetTextureID();
        // The pool is cleared for the component ids before the merged list of component ids, then
        // texture ids, is marked as in use.
        DataPool.Instance.Clear(comid);
        List<long> ls = new List<long>();
        if (comid != null)
            ls.AddRange(comid);
        if (texid != null)
            ls.AddRange(texid);

        self_listview.AddCurrentUsed(ls);
    }

    public void FunActionCallUI(EditorActionUIType a, List<object> b)
    {
        switch (a)
        {
            case EditorActionUIType.e_choose_catalogue:
                FunActionCallUIChooseCatalogue(b);
                break;
            default:
                break;
        }
    }

    private void FunActionCallUIChooseCatalogue(List<object> b)
    {
        // Needs exactly one element, and it must be a boxed long, because a boxed value of any
        // other type throws at the cast.
        if (b == null || b.Count != 1) return;
        long catalogueid= (long)b[0];
        self_listview?.SetSelectCatalogue(catalogueid);
    }
}
