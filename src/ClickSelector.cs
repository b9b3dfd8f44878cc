/*
 * Turns pointer clicks on 3D models into selection changes for a selection manager supplied
 * through Init. OnPointerDown clears a drag flag and OnDrag sets it, so a click that ends a drag
 * is ignored. A left click or first touch casts a ray from the event camera, filtered by a layer
 * mask. A hit on a selectable ModelAttrModifier toggles that model, or the set it belongs to,
 * through the inherited Select and UnSelect, and a miss clears the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickSelector : Selector
    , IPointerClickHandler,IPointerDownHandler,IDragHandler
{

    /// <summary>
    /// When false, every click is ignored, misses included, so the current selection is left as it
    /// is.
    /// </summary>
    public bool isOpen = true;
    private bool isDrag;
    /// <summary>
    /// Layers the click ray may hit; it stays 0 until Awake sets it, and a zero mask makes the
    /// raycast hit nothing.
    /// </summary>
    private LayerMask maskLayer = 0;
    /// <summary>
    /// Builds a mask of every layer except BooleanRT and BooleanRT_Wall, so objects on those two
    /// layers never stop the click ray. A later SetLayerMask call replaces this mask.
    /// </summary>
    public void Awake()
    {
        ///对象选择可以过滤不可选择的新对象，EXF墙体只做图片显示，不可以中不创建选择框
        maskLayer = ~(1 << LayerMask.NameToLayer("BooleanRT") | 1 << LayerMask.NameToLayer("BooleanRT_Wall"));
    }
    /// <summary>
    /// 也可以重置选择框的对象选择层
    /// </summary>
    /// <param name="_maskLayer"></param>
    public void SetLayerMask(LayerMask _maskLayer)
    {
        maskLayer = _maskLayer;
    }

    /// <summary>
    /// Must be called before clicks arrive: without a camera each click only logs an error, and the
    /// non-group branch reads the manager directly.
    /// </summary>
    public void Init(SelectControl.SelectManager<ModelAttrModifier> _selector, Camera _eventCamera)
    {
        selectorManager = _selector;
        eventCamera = _eventCamera;
    }
    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
    }
    /// <summary>
    /// Runs at the start of each press, before any drag or click from it, so every press starts
    /// with the flag cleared.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        isDrag = false;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isDrag || !isOpen)
            return;//拖拽时停止操作
        if (eventCamera == null)
        {
            Debug.LogError("eventCamera is Null!");
            return;
        }
        // Only pointer id -1 (left mouse button) and 0 (first touch) act; right and middle clicks
        // and further touches do nothing.
        if (eventData.pointerId == 0 || eventData.pointerId == -1)
        {
            RaycastHit hit;
            // The ray reaches 100 world units; anything farther counts as a miss and clears the
            // selection.
            if (Physics.Raycast(eventCamera.ScreenPointToRay(eventData.position), out hit, 100f, maskLayer.value))
            {
                Transform tr = hit.transform;
                if (tr != null)
                {

                    // The component is looked up only on the hit transform itself. A hit on a
                    // child collider without its own ModelAttrModifier returns without changing
                    // the selection.
                    ModelAttrModifier mam = tr.GetComponent<ModelAttrModifier>();
                    if (mam == null) return;

                    if (!mam.canSelector)
                        return;

                    if (mam != null)
                    {
                        // Group mode widens the click to a set of models, and the whole set
                        // follows the clicked model's state: if that model is selected the set is
                        // unselected, otherwise the set is selected.
                        if (selectorManager != null && selectorManager.isGroup)
                        {
                           
                            ModelGroupCtl mgc = mam.GetCanSelectMGC();
                            if (mgc != null)
                            {
                                List<ModelAttrModifier> mams = new List<ModelAttrModifier>();
                                // Gathers selectChildMAMs from each controller under the parent
                                // whose groupID matches; for example, two controllers with groupID
                                // 3 add both lists. With no parent, the list stays empty.
                                if (mgc.groupID != 0 && selectorManager.isSelectSameGroupID)
                                {
                                    ModelGroupCtl parentMgc = mgc.parentModelGroupCtl;
                                    if (parentMgc != null)
                                    {
                                        List<ModelGroupCtl> mgcsGet = parentMgc.GetChildsComponent<ModelGroupCtl>();
                                        foreach (var item in mgcsGet)
                                        {
                                            if (item.groupID == mgc.groupID)
                                            {
                                                mams.AddRange(item.selectChildMAMs);
                                            }
                                        }
                                    }
                                }
                                else if (mgc.selectChildMAMs.Contains(mam))
                                {
                                    // This is the controller's own list, not a copy, so Select and
                                    // UnSelect receive that same list instance.
                                    mams = mgc.selectChildMAMs;

                                }
                                else
                                {
                                    mams.Add(mam);
                                }


                                if (selectorManager.IsSelected(mam))
                                {
                                    UnSelect(mams);
                                }
                                else
                                {
                                    Select(mams);
                                }
        
                            }
                            else
                            {
                              

                                if (selectorManager.IsSelected(mam))
                                {
                                    UnSelect(mam);

                                }
                                else
                                {
                                    Select(mam);
                                }
                            }
                            return;
                        }

                        //没有控制器时
                        if (selectorManager.AllowSelectionCount == 1)
                        {
                            // Single-selection mode: clicking the one selected model unselects it,
                            // and any other click selects the clicked model.
                            if (selectorManager.SelectList.Count == 1)
                            {
                                if (selectorManager.SelectList[0] == mam)
                                {
                                    UnSelect(mam);
                                }
                                else
                                {
                                    Select(mam);
                                }
                            }
                            else
                            {
                                Select(mam);
                            }

                        }
                        else
                        {
                            // Multi-selection outside group mode: GetMAMGroup supplies the set,
                            // IsSelected with true decides its state, and the set is toggled as
                            // one.
                            ModelGroupCtl mgc = mam.GetCanSelectMGC();
                            if (mgc != null)
                            {
                               
                                List<ModelAttrModifier> mams = mgc.GetMAMGroup(mam);
                                if (selectorManager.IsSelected(mams, true))
                                {
                                    UnSelect(mams);
                                }
                                else
                                {
                                    Select(mams);
                                }
                            }
                            else
                            {
                                if (selectorManager.IsSelected(mam))
                                {
                                    UnSelect(mam);
                                }
                                else
                                {
                                    Select(mam);
                                }
                            }
                        }


                    }

                }
                else
                {
                    ClearSelect();
                }

            }
            else
            {
                ClearSelect();
            }

        }
    }

}
