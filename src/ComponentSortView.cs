/*
 * Shows a list of components as a grid of tiles the user can reorder by dragging, and reports the
 * outcome through the callback given to Init. Init sizes the grid cells, then InitList clones one
 * tile per component. A long press makes a tile draggable, and the up and down arrows are visible
 * while it is dragged. OnEnterUp and OnEnterDown keep the list scrolling until KillItween stops
 * them at drag end or on close. Save reads the tiles back in their current order; Cancel reports
 * false with no list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ZalreRen;
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
 
public class ComponentSortView : UIBase
{
    private List<CatalogComItem> items = new List<CatalogComItem>();
    private List<BasicComponent> currBC = new List<BasicComponent>();
    private Action<bool, List<BasicComponent>> CallBack;
    public Button btnCancel;
    public Button btnSave;
    public ScrollRect scrollRect;
    public RectTransform item;
    public RectTransform rectRowUp;
    public RectTransform rectRowDown;
    
    /// <summary>
    /// Only the ratio of these two numbers is used (452/490 ≈ 0.922 width over height), so cells
    /// keep one aspect whatever their size.
    /// </summary>
    public Vector2Int rectSize = new Vector2Int(452, 490);
    public int maxPerLine = 4;

    private GridLayoutGroup _layoutGroup;

    /// <summary>
    /// Looked up on the scroll content and cached; if the content has no GridLayoutGroup it stays
    /// null and the lookup is retried on the next access.
    /// </summary>
    private GridLayoutGroup layoutGroup
    {
        get
        {
            if (_layoutGroup == null)
            {
                _layoutGroup = scrollRect?.content?.GetComponent<GridLayoutGroup>();
            }

            return _layoutGroup;
        }
    }

    public void Start()
    {
        item.gameObject.SetActive(false);
        btnSave.onClick.AddListener(OnSave);
        btnCancel.onClick.AddListener(OnCancel);
    }

    private Tween itweenUp;
    private Tween itweenDown;

    /// <summary>
    /// Tweens toward the top (normalized 1) and calls itself again on completion, so scrolling
    /// continues one step per second until KillItween stops it.
    /// </summary>
    public void OnEnterUp()
    {
        float ypos = scrollRect.verticalNormalizedPosition;
        // Converts a fixed 1000 pixels into normalized units: with content 3000 and viewport 1000
        // high, move is 0.5, so from 0.6 the target clamps to 1, and later steps stay at 1.
        float move = 1000f / (scrollRect.content.rect.height - scrollRect.viewport.rect.height); //1000 表示滚动速度
        ypos += move;
        if (ypos >= 1f)
        {
            ypos = 1f;
        }

        itweenUp = scrollRect.DOVerticalNormalizedPos(ypos, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            OnEnterUp();
        });
    }

    public void OnEnterDown()
    {
        float ypos = scrollRect.verticalNormalizedPosition;
        float move = 1000f / (scrollRect.content.rect.height - scrollRect.viewport.rect.height); //1000 表示滚动速度
        ypos -= move;
        if (ypos <= 0f)
        {
            ypos = 0f;
        }

        itweenDown = scrollRect.DOVerticalNormalizedPos(ypos, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            OnEnterDown();
        });
    }


    /// <summary>
    /// Stops both repeating scroll tweens; a plain Kill does not fire OnComplete, so the
    /// self-calling loop ends here.
    /// </summary>
    public void KillItween()
    {
        if (itweenUp != null)
        {
            itweenUp.Kill();
        }

        if (itweenDown != null)
        {
            itweenDown.Kill();
        }
    }

    private void Close()
    {
        KillItween();
        UIMgr.Instance.Close(nameof(ComponentSortView));
    }

    /// <summary>
    /// The view closes before the callback runs; false with a null list means nothing was saved.
    /// </summary>
    private void OnCancel()
    {
        Close();
        CallBack?.Invoke(false, null);
    }

    private void OnSave()
    {
        var list = new List<BasicComponent>();
        // Walks the content's children in their current sibling order, so the list follows the
        // arrangement left after dragging; children with no CatalogComItem or no data are skipped.
        for (int i = 0; i < scrollRect.content.childCount; i++)
        {
            CatalogComItem comItem = scrollRect.content.GetChild(i).GetComponent<CatalogComItem>();
            if (comItem != null && comItem.currBC != null)
            {
                list.Add(comItem.currBC);
            }
        }

        Close();
        CallBack?.Invoke(true, list);
    }


    public void Init(List<BasicComponent> list, Vector2 postion, Action<bool, List<BasicComponent>> _CallBack = null)
    {
        CallBack = _CallBack;
        rectRowUp?.gameObject.SetActive(false);
        rectRowDown?.gameObject.SetActive(false);
        
        currBC = list;
        // Cell sizing runs only once the viewport has a positive size; otherwise the grid keeps
        // its previous cellSize.
        if (scrollRect.viewport.rect.height > 0)
        {
            if (scrollRect.viewport.rect.width > 0)
            {
                float sx = rectSize.x * 1f / rectSize.y;
                Vector2Int v2;
                //竖向循环
                if (scrollRect.horizontal)
                {
                    // Cells fill the viewport height. For example, height 1000, padding 20 and 20,
                    // spacing 10 and 4 per line leave 930; integer division gives 232, so the cell
                    // is round(232 × 0.922) = 214 wide.
                    var ww = scrollRect.viewport.rect.height - layoutGroup.padding.top - layoutGroup.padding.bottom -
                             layoutGroup.spacing.y * (maxPerLine - 1);
                    int width = Mathf.FloorToInt(ww) / maxPerLine;
                    v2 = new Vector2Int(Mathf.RoundToInt(width * sx), width);
                }
                else //横向循环
                {
                    // Here the content width sets the cell width and the height follows the ratio:
                    // the same numbers give 232 wide and round(232 / 0.922) = 252 high.
                    var hh = scrollRect.content.rect.width - layoutGroup.padding.left - layoutGroup.padding.right -
                             layoutGroup.spacing.x * (maxPerLine - 1);
                    int high = Mathf.FloorToInt(hh) / maxPerLine;
                    v2 = new Vector2Int(high, Mathf.RoundToInt(high / sx));
                }

                layoutGroup.cellSize = v2;
            }
        }

        InitList(list, postion);
    }

    /// <summary>
    /// Destroys the previous tiles first, so a null list leaves the grid empty. Clones go under the
    /// template's parent, and OnSave reads them back from scrollRect.content.
    /// </summary>
    private void InitList(List<BasicComponent> list, Vector2 postion)
    {
        UITools.DestroyList(ref items);
        if (list == null)
        {
            return;
        }

        foreach (var item in list)
        {
            //实例化一个节点
            var obj = Instantiate(this.item, this.item.transform.parent);
            obj.gameObject.SetActive(true);

            CatalogComItem ccItem = obj.GetComponent<CatalogComItem>();
            //创建成功
            if (ccItem != null)
            {
                ccItem.Init(item, null, null, null, null, null, null, true, null);
                // Dragging stays off until a long press turns it on. The long press also disables
                // the scroll rect, so the drag moves the tile instead of the list.
                ccItem.dragMe.canDrag = false;
                ccItem.ActLongPress = () =>
                {
                    if (ccItem.dragMe != null)
                    {
                        ccItem.dragMe.canDrag = true;
                        scrollRect.enabled = false;
                    }

                    ccItem.transform.DOScale(Vector3.one * 0.9f, 0.2f).SetEase(Ease.Linear);
                };
                ccItem.ActEndLongPress = () => { ccItem.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.Linear); };
                
                // The second callback hides the tile's image and shows the arrows. The first
                // restores full alpha, turns dragging off, re-enables scrolling, stops arrow
                // scrolling and hides the arrows.
                ccItem.InitDragMe((DragMe dragMe) =>
                {
                    if (ccItem.dragMe != null)
                    {
                        ccItem.dragMe.canDrag = false;
                    }
                    
                    var color1 = ccItem.GetComponent<Image>().color;
                    ccItem.GetComponent<Image>().color = new Color(color1.r, color1.g, color1.b, 1);
                    scrollRect.enabled = true;
                    KillItween();
                    DragTarget(dragMe);
                }, () =>
                {
                    var color1 = ccItem.GetComponent<Image>().color;
                    ccItem.GetComponent<Image>().color = new Color(color1.r, color1.g, color1.b, 0);
                    StartDrag();
                });

                
                ccItem.dragMe.InitDrag(scrollRect.OnBeginDrag, scrollRect.OnDrag, scrollRect.OnEndDrag);
                items.Add(ccItem);
            }
        }

        // Restores the requested scroll position after the tiles exist; only postion.y is used.
        scrollRect.verticalNormalizedPosition = postion.y;
        
        App.Instance.UnloadUnusedAssets();
    }

    private void StartDrag()
    {
        rectRowUp?.gameObject.SetActive(true);
        rectRowDown?.gameObject.SetActive(true);
    }

    private void DragTarget(DragMe dragMe)
    {
        rectRowUp?.gameObject.SetActive(false); 
        rectRowDown?.gameObject.SetActive(false);
    }

    public override void OnOpen()
    {
    }
    public override void OnClose()
    {
    }
}
