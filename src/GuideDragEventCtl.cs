/*
 * Runs a drag-and-drop guide step. Open places the drag mask over the step's tagged UI item and
 * passes drag begin, drag and drag end from that mask to the item's UIEventItem events. It frames
 * the drop target with a second mask, using either a model group under "Root" or a wall under
 * "HouseRoot" from the step's dropEvent. The step finishes when a drag ends and the chosen wall
 * holds the door or window type named by the tag key. NextStep then hides this object and runs the
 * callback given to Open, which NoviceGuideView supplies for style 9.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuideDragEventCtl : MonoBehaviour
{
    public Text guideContent;
    public GuideMask dragMask;
    public GuideMask dropMask;

    public GuideStep currGuideStep;

    /// <summary>
    /// Stored by Open and invoked only from NextStep; Close hides the object without calling it.
    /// </summary>
    Action CallBack;

    NoviceGuideView _noviceGuideView;
    /// <summary>
    /// Looks up the enclosing NoviceGuideView on first use and caches it; the lookup is repeated
    /// only while the cached value is null.
    /// </summary>
    NoviceGuideView GetNoviceGuideView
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
    /// Assigned only in the "HouseRoot" branch of Init; OnEndDrag can finish the step only while it
    /// is non-null.
    /// </summary>
    NewWallMng newWallMng;

    void NextStep()
    {
        this.gameObject.SetActive(false);
        CallBack?.Invoke();
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the callback and activates this object before Init builds the masks; a null step
    /// leaves the object active with nothing refreshed.
    /// </summary>
    public void Open(GuideStep guideStep, Action _CallBack)
    {
        CallBack = _CallBack;
        this.gameObject.SetActive(true);
        Init(guideStep);
    }

    void Init(GuideStep guideStep)
    {
        if (guideStep == null)
        {
            return;
        }

        currGuideStep = guideStep;

        if (guideContent != null && !string.IsNullOrEmpty(currGuideStep.guideContent))
        {
            guideContent.text = currGuideStep.GetGuideContent(true);
            LayoutRebuilder.ForceRebuildLayoutImmediate(guideContent.rectTransform);
        }


        // Resolved once per Init; it is null when the manager is missing or the step has no tag
        // key, and the drag handlers then do nothing.
        guideTag = GuideManager.Instance?.GetGuideTag(currGuideStep);
        //从某个地方拉到某个地方
        if (!string.IsNullOrEmpty(guideStep.tagKey))
        {
            // Drag handlers are wired only when the step names a tag key; the close button is then
            // moved off the mask if the two overlap.
            dragMask.OnDrag = OnDrag;
            dragMask.OnBeginDrag = OnBeginDrag;
            dragMask.OnEndDrag = OnEndDrag;

            dragMask.RefreshMask(currGuideStep, () =>
            {
            });
            GetNoviceGuideView.SetClosePotion(dragMask._rectTrans);
        }
        //放到某个地方选中

        if (currGuideStep.dropEvent != null)
        {
            needSelectTrans = currGuideStep.dropEvent.GetSelect();
            string sParent= currGuideStep.dropEvent.parent;

            if (string.Equals(sParent, "Root"))
            {
                // Rebuilt on each "Root" Init, keeping each ModelGroupCtl found among the targets
                // once.
                needSelect.Clear();
                foreach (Transform item in needSelectTrans)
                {
                    ModelGroupCtl modelGroupCtl = item.GetComponent<ModelGroupCtl>();
                    if (modelGroupCtl != null && !needSelect.Contains(modelGroupCtl))
                    {
                        needSelect.Add(modelGroupCtl);
                    }
                }


                if (needSelectTrans != null && needSelectTrans.Count > 0 )
                {
                    if ( dropMask != null )
                    {
                        if (needSelectTrans[0] != null)
                        {
                            dropMask.RefreshMask(needSelectTrans[0], () =>
                            {
                            });
                            GetNoviceGuideView.SetClosePotion(dropMask._rectTrans);
                        }
                    }
                }
            }
            else if(string.Equals(sParent, "HouseRoot") )
            {
                // Cleared before the lookup so a wall from an earlier step is not reused when the
                // first target has no NewWallMng.
                newWallMng = null;
                if (needSelectTrans.Count>0&& needSelectTrans[0]!=null )
                {
                    newWallMng = needSelectTrans[0].GetComponent<NewWallMng>();
                }
                //蓝色选中框
                if (newWallMng != null && dropMask != null)
                {
                    // The wall's bounding points are lifted to 3D with 0 as the extra argument,
                    // then each is divided by 1000 in place before the list is given to the drop
                    // mask.
                    List<Vector3> listVector3 = V32Helper.Vector2ToVector3UpDown(newWallMng.FindBoundsRectPoints(), 0);
                    for (int i = 0; i < listVector3.Count; i++)
                    {
                        listVector3[i] /= 1000;
                    }
                    dropMask.RefreshMask(listVector3, () =>
                    {
                    });
                    GetNoviceGuideView.SetClosePotion(dropMask._rectTrans);
                }
            }

        }
    }

    private void OnDrop(BaseEventData obj)
    {
    }

    void OnEndDrag(BaseEventData obj)
    {
        //这里执行结束拖拽任务完成
        if (guideTag != null)
        {
            UIEventItem uIEventItem = guideTag.GetComponent<UIEventItem>();
            if (uIEventItem != null)
            {
                uIEventItem.OnEndDragIcon.Invoke();
            }
            if (newWallMng != null)
            {
                // Defaults to e_door_dk, so a tag key matching none of the four cases checks for
                // that type; a key equal to the second case checks e_win_ld, and the step advances
                // only if the wall already holds one.
                Data.House.Client.DWGJType eType = Data.House.Client.DWGJType.e_door_dk;
                //==单开门-落地窗-方形门洞-拱形门洞(-北) 
                switch (currGuideStep.tagKey)
                {
                    case "单开门":
                        eType = Data.House.Client.DWGJType.e_door_dk;
                        break;
                    case "落地窗":
                        eType = Data.House.Client.DWGJType.e_win_ld;
                        break;
                    case "方形门洞":
                        eType = Data.House.Client.DWGJType.e_door_hole_fx;
                        break;
                    case "拱形门洞":
                        eType = Data.House.Client.DWGJType.e_door_hole_gx;
                        break;
                }

                if (newWallMng.CheckWallHaveDWByType(eType))
                {
                    NextStep();
                }

            }
        }
    }

    void OnBeginDrag(BaseEventData obj)
    {
        if (guideTag != null)
        {
            UIEventItem uIEventItem = guideTag.GetComponent<UIEventItem>();
            if (uIEventItem != null)
            {
                uIEventItem.OnBeginDragIcon.Invoke();
            }
        }
    }

    void OnDrag(BaseEventData obj)
    {
        if (guideTag != null)
        {
            UIEventItem uIEventItem = guideTag.GetComponent<UIEventItem>();
            if (uIEventItem != null)
            {
                uIEventItem.OnDragIcon.Invoke();
            }
        }
    }


    List<Transform> needSelectTrans = new List<Transform>();
    List<ModelGroupCtl> needSelect = new List<ModelGroupCtl>();

    /// <summary>
    /// Acts on the first drop target. Under "Root" it selects that model group in the active model
    /// viewer without advancing. Under "HouseRoot" it gives the wall to the cached EditorView and
    /// then calls NextStep. It expects Init to have set a step with a dropEvent and at least one
    /// target.
    /// </summary>
    void CallRefrechMask()//回调刷新遮罩显示
    {
        string sParent = currGuideStep.dropEvent.parent;

        if (string.Equals(sParent, "Root"))
        {
            ModelGroupCtl model = needSelectTrans[0].GetComponent<ModelGroupCtl>();
            if (model != null)
            {
                ModelViewer.ActivateModelViewer.modelCtrl.Select(model, true);
            }
        }
        else if (string.Equals(sParent, "HouseRoot"))
        {
            if (newWallMng != null)
            {
                UICfg ui = UIMgr.Instance.GetCacheUI("EditorView");
                if (ui != null)
                {
                    if (ui.instance.GetComponent<EditorView>() != null)
                    {
                        ui.instance.GetComponent<EditorView>().GuideHouse_Set_2DChoose_NewWallMng(newWallMng);
                        NextStep();
                    }
                }
            }
        }
    }

    GuideTag guideTag;
}
