/*
 * Fills the editor's other right-hand panel with one of two views, chosen from the controller's
 * state. In texture mode, when the controller reports a chosen blendent model, a BlendentView is
 * shown for that model. Otherwise, when the current tab is e_AI, the controller is asked for
 * AI-found components. The result is filtered by editor mode, reordered into capped type groups,
 * and shown in a DownComponentListView. Clicks, drags and model changes from either view are
 * passed up through ActionChangeData.
 */
using Config;
using DG.Tweening;
using BelraDor;
using ModelClass;
using Operation;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEditorRightCatalogueOther : MonoBehaviour
{
    public System.Action<EditorActionType, List<object>> ActionChangeData;

    [SerializeField]
    DownComponentListView product_AI;

    [SerializeField]
    BlendentView product_blendent;
    private EditorControlMng con;

    private void OnDestroy()
    {
        ActionChangeData = null;
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        InitUI();
    }

    bool b_init_ok = true;
    private void InitUI()
    {
        // The flag is false while the panel rebuilds, so the drag and click handlers ignore input
        // until setup ends.
        b_init_ok = false;

        InitUIList();

        b_init_ok = true;
    }

    private void InitUIList()
    {
        // Both views are reset before choosing, so the view that is not picked does not keep stale
        // content.
        if (product_AI != null)
        {
            product_AI.Close();
        }

        if (product_blendent != null)
        {
            product_blendent.Init(null, false, null);
        }

        if (con == null)
            return;

        ModelGroupCtl target = null;
        // The blendent check runs only in e_tex mode, and it fills target through the ref
        // argument.
        if (con.m_type == EditorModelType.e_tex && con.AICheckChooseModelIsBlendentData(ref target))
        {
            InitUIListBlendentData(target);
        }
        else
        {
            InitUIListAI();
        }
    }

    private void InitUIListBlendentData(ModelGroupCtl target)
    {
        if (con == null)
            return;
        // The prefab is loaded from Resources only when no view is assigned. Later calls reuse the
        // instance created here.
        if (product_blendent == null)
        {
            GameObject cube = Instantiate(Resources.Load(string.Format("UIDesign/{0}", "BlendentView")) as GameObject, Vector3.zero, Quaternion.Euler(Vector3.zero));
            cube.transform.SetParent(gameObject.transform, false);
            cube.transform.localScale = Vector3.one;
            cube.transform.localPosition = Vector2.zero;
            product_blendent = cube.GetComponent<BlendentView>();
        }
        if (product_blendent == null)
            return;
        product_blendent.Init(target,false,FunChangedModel);
    }

    private void InitUIListAI()
    {
        // The AI list is built only while the controller's other-tab is e_AI.
        if (con == null || con.curent_control.tab_type_other != EditorTabType.e_AI)
            return;

        if (product_AI == null)
        {
            GameObject cube = Instantiate(Resources.Load(string.Format("UIDesign/{0}", "DownComponentListView")) as GameObject, Vector3.zero, Quaternion.Euler(Vector3.zero));
            cube.transform.SetParent(gameObject.transform, false);
            cube.transform.localScale = Vector3.one;
            cube.transform.localPosition = Vector2.zero;
            product_AI = cube.GetComponent<DownComponentListView>();
        }
        if (product_AI == null)
            return;

        con.AIProductFindItemsOther((catalogue, flag, coms)=> {
            // A null or empty result closes the list instead of showing it empty.
            if (coms == null || coms.Count == 0) {
                product_AI.Close();
                return;
            }

            // Mode filtering runs first, so the grouping below only caps components that fit the
            // current mode.
            TakeComByTab(ref coms);
            TakeComs(ref coms);

             product_AI.Init(coms, ClickComponent, DragEndComponent, DragComponent);
        });
    }

    /// <summary>
    /// 根据tab装配组件
    /// </summary>
    private void TakeComByTab(ref List<BasicComponent> coms)
    {
        if (coms == null)
            return;
        if (con == null)
            return;
        // Null entries are skipped and kept. After each removal, i is decremented so the element
        // that shifted into slot i is still checked. In e_model mode 纹理 and 材质 are removed, e_tex
        // keeps only 纹理, and e_mat keeps only 材质. Any other mode leaves the list unchanged.
        EditorModelType et = con.m_type;
        for (int i = 0; i < coms.Count; i++) {
            var c = coms[i];
            if (c == null)
                continue;
            ClassifyType type = c.GetClassifyType();
            if(et == EditorModelType.e_model) {
                if(type == ClassifyType.纹理 || type == ClassifyType.材质) {
                    coms.RemoveAt(i);
                    i--;
                }
            }
            else if (et == EditorModelType.e_tex) {
                if (type != ClassifyType.纹理) {
                    coms.RemoveAt(i);
                    i--;
                }
            } else if(et == EditorModelType.e_mat) {
                if (type != ClassifyType.材质) {
                    coms.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// 装配
    /// </summary>
    private void TakeComs(ref List<BasicComponent> coms)
    {
        if (coms == null)
            return;
        // Each pass moves matching items to the slot at index, which is always at or before i. The
        // items in between shift right by one, so the next unchecked item stays at i+1. Up to six
        // items of other types come first, then up to six 模型, then up to six 纹理. Everything else
        // keeps its relative order after them. For example, [模型, 纹理, A, B] becomes [A, B, 模型, 纹理]
        // with index ending at 4.
        int max_count_per_type = 6;
        int index = 0;
        int count = 0;
        for (int i = 0;i < coms.Count;i++)
        {
            var c = coms[i];
            if (c == null)
                continue;
            ClassifyType type = c.GetClassifyType();
            if (type != ClassifyType.模型 && type != ClassifyType.纹理 && type != ClassifyType.材质) {
                coms.RemoveAt(i);
                coms.Insert(index, c);
                index++;
                count++;
                if (count == max_count_per_type)
                    break;
            }
        }

        count = 0;
        // Later passes start at index, so items already placed in a group are never moved again.
        for (int i = index; i < coms.Count; i++)
        {
            var c = coms[i];
            if (c == null)
                continue;
            ClassifyType type = c.GetClassifyType();
            if (type == ClassifyType.模型) {
                coms.RemoveAt(i);
                coms.Insert(index, c);
                index++;
                count++;
                if (count == max_count_per_type)
                    break;
            }
        }

        count = 0;
        for (int i = index; i < coms.Count; i++)
        {
            var c = coms[i];
            if (c == null)
                continue;
            ClassifyType type = c.GetClassifyType();
            if (type == ClassifyType.纹理) {
                coms.RemoveAt(i);
                coms.Insert(index, c);
                index++;
                count++;
                if (count == max_count_per_type)
                    break;
            }
        }
    }

    private void DragComponent(BasicComponent arg1, ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        // Drag positions are only forwarded, and the use record is left to the drag end and click
        // handlers.
        if (!b_init_ok)
            return;

        // The payload order is component, classify type, position, size, and listeners read the
        // list in that order.
        ActionChangeData?.Invoke(EditorActionType.e_common_drag_component, new List<System.Object>() { arg1, arg2, arg3, size });
    }

    private void DragEndComponent(BasicComponent arg1, ClassifyType arg2, Vector2 arg3, Vector3? size)
    {
        if (!b_init_ok)
            return;


        if (arg1 != null)
        {
           // A finished drag records the component id as used, but only when a component is
           // present.
           Operation.OperationDataManage.Instance.AddUseComponent(arg1.id);
        }
        ActionChangeData?.Invoke(EditorActionType.e_common_drag_end_component, new List<System.Object>() { arg1, arg2, arg3, size });
    }

    private void ClickComponent(BasicComponent arg1, ClassifyType arg2, Vector3? size)
    {
        if (!b_init_ok)
            return;

        if (arg1 != null)
        {
            Operation.OperationDataManage.Instance.AddUseComponent(arg1.id);
        }

        // A click payload has no position: component, classify type, size.
        ActionChangeData?.Invoke(EditorActionType.e_common_click_component, new List<object>() { arg1, arg2, size });
    }


    public void AddCurrentUsed()
    {
       

        if (product_AI == null)
        {
            return;
        }
    }


    private void FunChangedModel()
    {
         // This handler is passed to the blendent view. It sends a null payload, so listeners of
         // e_common_changed_model must handle a null list.
         ActionChangeData?.Invoke(EditorActionType.e_common_changed_model, null);
    }
}
