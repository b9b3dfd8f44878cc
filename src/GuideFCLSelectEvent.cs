/*
 * Runs one guide step that waits for the user to select certain scene objects. Open stores a
 * callback, subscribes ClickEvt to the active model viewer's selection-change event and calls
 * Init, which shows the step's text and gathers the step's target transforms. For a "Root" parent
 * the targets become the required ModelGroupCtl set and the mask highlights the first target; for
 * "HouseRoot" the mask frames either a wall's bounds or a scene model group. The delegate handed
 * to RefreshMask runs CallRefrechMask, which selects the model or passes the wall or door to the
 * cached EditorView. NextStep unsubscribes, hides the panel and invokes the stored callback; Close
 * does the same without the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideFCLSelectEvent : MonoBehaviour
{
    public Text guideContent;
    public GuideMask guideMask;

    [Header("编辑 当前执行步骤")]
    public GuideStep currGuideStep;

    /// <summary>
    /// Targets from the step's selectEvent; only index 0 drives the mask and CallRefrechMask.
    /// </summary>
    List<Transform> needSelectTrans = new List<Transform>();
    /// <summary>
    /// Distinct model groups that the viewer's selection must match; only the "Root" branch
    /// rebuilds this.
    /// </summary>
    List<ModelGroupCtl> needSelect = new List<ModelGroupCtl>();

    /// <summary>
    /// Set by Open and invoked only from NextStep, so Close ends the step without it.
    /// </summary>
    System.Action CallBack;

    /// <summary>
    /// Reset at the start of the "HouseRoot" branch so a target from an earlier step does not carry
    /// over into CallRefrechMask.
    /// </summary>
    private NewWallMng newWallMng;
    private ModelGroupCtl sceneMgc;

    private NoviceGuideView _noviceGuideView;
    /// <summary>
    /// Finds the view in the parents on first use and caches it; if none is found, the search runs
    /// again on every access.
    /// </summary>
    private NoviceGuideView GetNoviceGuideView
    {
        get
        {
            if (_noviceGuideView == null)
            {
                _noviceGuideView = gameObject.GetComponentInParent<NoviceGuideView>();
            }
            return _noviceGuideView;
        }
    }
    /// <summary>
    /// 点击跳过之类执行的事件
    /// </summary>
    void NextStep()
    {
        // Unsubscribing first stops later selection changes from calling NextStep a second time.
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= ClickEvt;
        }
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
        // The callback runs after the panel is hidden, so a callback that opens the next step does
        // not have its panel hidden afterwards.
        CallBack?.Invoke();
    }

    /// <summary>
    /// 关闭Panel事件
    /// </summary>
    public void Close()
    {
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds -= ClickEvt;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The event arguments are ignored; the whole current selection is compared with needSelect, so
    /// needSelect {A,B} with selection {B,A} advances, but {A} or {A,B,C} does not.
    /// </summary>
    private void ClickEvt(List<ModelAttrModifier> _selecteds, bool IsSelected)
    {
        if (IsSameList(ModelViewer.ActivateModelViewer.modelCtrl.GetSelectedModelGroups(), needSelect))
        {
            NextStep();

        }
    }

    /// <summary>
    /// Order-insensitive comparison: sorted copies are compared element by element, leaving both
    /// input lists unchanged.
    /// </summary>
    private bool IsSameList(List<ModelGroupCtl> list1, List<ModelGroupCtl> list2)
    {
        if (list1.Count != list2.Count)
        {
            return false;
        }
        List<ModelGroupCtl> sorted1 = new List<ModelGroupCtl>(list1);
        sorted1.Sort();
        List<ModelGroupCtl> sorted2 = new List<ModelGroupCtl>(list2);
        sorted2.Sort();
        for (int i = 0; i < list1.Count; i++)
        {
            if (sorted1[i] != sorted2[i])
            {
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// 打开Panel事件
    /// </summary>
    public void Open(GuideStep guideStep, System.Action _CallBack)
    {
        CallBack = _CallBack;
        gameObject.SetActive(true);
        // With no active viewer, nothing subscribes and only CallRefrechMask can advance the step.
        if (ModelViewer.ActivateModelViewer != null)
        {
            ModelViewer.ActivateModelViewer.modelCtrl.selectMgr.Evt_OnChangeSelecteds += ClickEvt;
        }
        Init(guideStep);
    }
    private void Init(GuideStep guideStep)
    {
        // A null step keeps the previous step's state, but the panel stays shown and subscribed.
        if (guideStep == null)
        {
            return;
        }
        currGuideStep = guideStep;
        if (guideContent != null)
        {
            if (!string.IsNullOrEmpty(currGuideStep.guideContent))
            {
                // Rebuilding the layout at once lets the text's new size apply in the same frame.
                guideContent.text = currGuideStep.GetGuideContent(true);
                LayoutRebuilder.ForceRebuildLayoutImmediate(guideContent.rectTransform);
            }
        }
        if (currGuideStep.selectEvent != null)
        {
            needSelectTrans = currGuideStep.selectEvent.GetSelect();
            switch (currGuideStep.selectEvent.parent)
            {
                case "Root":
                    // Transforms without a ModelGroupCtl and repeated groups are skipped.
                    needSelect.Clear();
                    foreach (Transform need in needSelectTrans)
                    {
                        ModelGroupCtl model = need.GetComponent<ModelGroupCtl>();
                        if (model != null && !needSelect.Contains(model))
                        {
                            needSelect.Add(model);
                        }
                    }
                    if (needSelectTrans != null && needSelectTrans.Count > 0)
                    {
                        if (guideMask != null && needSelectTrans[0] != null)
                        {
                            // The close button is positioned from the mask's rect once the mask
                            // targets the first transform.
                            guideMask.RefreshMask(needSelectTrans[0], delegate ()
                            {
                                CallRefrechMask();
                            });
                            GetNoviceGuideView.SetClosePotion(guideMask._rectTrans);
                            
                        }
                    }
                    break;
                case "HouseRoot":
                    newWallMng = null;
                    sceneMgc = null;
                    if (needSelectTrans.Count > 0 && needSelectTrans[0] != null)
                    {
                        newWallMng = needSelectTrans[0].GetComponent<NewWallMng>();
                        if (newWallMng != null && guideMask != null)
                        {
                            // 获取墙壁2D坐标 mm转m
                            List<Vector3> points= V32Helper.Vector2ToVector3UpDown(newWallMng.FindBoundsRectPoints(), 0);
                            // Each point is scaled in place, so a corner at 3200 becomes 3.2.
                            for (int i = 0; i < points.Count; i++)
                            {
                                points[i] /= 1000;

                            }
                            guideMask.RefreshMask(points, delegate ()
                            {
                                CallRefrechMask();
                            });
                            GetNoviceGuideView.SetClosePotion(guideMask._rectTrans);
                        }
                        else
                        {
                            // This branch runs when the target has no NewWallMng or there is no
                            // mask, and it tries the target as a door-like model group.
                            sceneMgc = needSelectTrans[0].GetComponent<ModelGroupCtl>();
                            if (sceneMgc != null && guideMask != null)
                            {
                                guideMask.RefreshMask(sceneMgc.transform, delegate ()
                                {
                                    CallRefrechMask();
                                });
                                GetNoviceGuideView.SetClosePotion(guideMask._rectTrans);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
           
        }
    }

    private void CallRefrechMask()
    {
        switch (currGuideStep.selectEvent.parent)
        {
            case "Root":
                // Selects the first target's model group in the viewer on the user's behalf.
                var model = needSelectTrans[0].GetComponent<ModelGroupCtl>();
                if (model != null)
                {
                    ModelViewer.ActivateModelViewer.modelCtrl.Select(model, true);
                }

                break;
            case "HouseRoot":

                if (newWallMng != null)
                {
                    // The step advances only if the cached EditorView exists; otherwise it stays
                    // open.
                    var cache = UIMgr.Instance.GetCacheUI("EditorView");
                    if (cache != null && cache.instance.GetComponent<EditorView>() != null)
                    {
                        cache.instance.GetComponent<EditorView>().GuideHouse_Set_2DChoose_NewWallMng(newWallMng);
                        NextStep();
                    }

                }
                if (sceneMgc != null)
                {
                    var cache = UIMgr.Instance.GetCacheUI("EditorView");
                    if (cache != null && cache.instance.GetComponent<EditorView>() != null)
                    {
                        // State 0 advances immediately, state 1 advances only when EditorView
                        // invokes the passed delegate, and any other state leaves the step open.
                        switch (currGuideStep.selectEvent.state)
                        {
                            case 0:
                                cache.instance.GetComponent<EditorView>().GuideHouse_Set_3DChoose_Door(sceneMgc);
                                NextStep();
                                break;
                            case 1:
                                cache.instance.GetComponent<EditorView>().GuideHouse_Ctrl_3DChoose_Door_ChangeOpenDoor(sceneMgc,delegate() 
                                {
                                    NextStep();
                                });
                                break;
                            default:
                                break;
                        }
                      
                    }
                }
                break;
            default:
                break;
        }
    }
}
