/*
 * Lets the user drag a screen rectangle to select models. A press records the start corner. Each
 * drag normalizes the rectangle, redraws a sliced UI image over it and reselects the visible
 * models whose bounds fall inside it. Release hides the image. The handlers act only between
 * OpenAreaSelect and CloseAreaSelect. Init must run first, since they use the image, its parent
 * rect and the base selector state it sets up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AreaSelector : Selector,IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public Action StartAreaSelect;
    /// <summary>
    /// Invoked on release only when a drag event came after the last press.
    /// </summary>
    public Action EndAreaSelect;
    /// <summary>
    /// Screen position of the press that began the selection, cleared on release; while null,
    /// OnDrag ignores movement.
    /// </summary>
    private Vector2? v2PointerDown;
    public Sprite sprite;

    private Image imageArea;
    private RectTransform rectImageArea;
    private RectTransform rectParent;

    public bool isOpen;
    /// <summary>
    /// Reset on every press and set on every drag, open or not, so EndAreaSelect is skipped for a
    /// plain click.
    /// </summary>
    private bool isDrag;

    //boolean运算判断是完全包含还是部分包含
    public bool IsComplete;

    /// <summary>
    /// The image is built only on the first call, and later calls just hide it again. The sprite
    /// field must be assigned beforehand because it is copied only at creation.
    /// </summary>
    public void Init(SelectControl.SelectManager<ModelAttrModifier> _selector, Camera _eventCamera, Transform SelectAreaParent)
    {
        Init(_selector, _eventCamera);

        if (imageArea == null)
        {
            GameObject objArea = new GameObject("SelectArea");
            rectImageArea = objArea.AddComponent<RectTransform>();
            imageArea = objArea.AddComponent<Image>();
            rectParent = SelectAreaParent.GetComponent<RectTransform>();


            objArea.transform.SetParent(SelectAreaParent);
            objArea.transform.SetAsFirstSibling();

            rectImageArea.anchoredPosition3D = Vector3.zero;
            rectImageArea.localScale = Vector3.one;
            imageArea.color = new Color(50 / 255f, 207 / 255f, 213 / 255f, 255 / 255f);
            imageArea.sprite = sprite;
            imageArea.type = Image.Type.Sliced;
        }    

        rectImageArea = imageArea.GetComponent<RectTransform>();

        rectImageArea.gameObject.SetActive(false);
    }

    public void OpenAreaSelect()
    {
        if (imageArea != null)
            imageArea.gameObject.SetActive(false);
        isOpen = true;
    }

    public void CloseAreaSelect()
    {
        isOpen = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isOpen)
        {
            // In Unity's EventSystem, -1 is the left mouse button and 0 is the first touch; other
            // buttons and touches are ignored.
            if (eventData.pointerId == -1 || eventData.pointerId == 0)
            {
                v2PointerDown = eventData.position;
                if (StartAreaSelect != null)
                    StartAreaSelect();
            }
        }

        isDrag = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isOpen)
        {
            if (eventData.pointerId == -1 || eventData.pointerId == 0)
            {
                // Hidden on every qualifying release, even a click; clearing the start point stops
                // a later drag without a new press.
                imageArea.gameObject.SetActive(false);

                if (EndAreaSelect != null && isDrag)
                    EndAreaSelect();
                v2PointerDown = null;
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isOpen)
        {
            if (eventData.pointerId == -1 || eventData.pointerId == 0)
            {
               if(v2PointerDown!=null)
               {
                SetSelectArea(v2PointerDown.Value, eventData.position);
                AreaSelectModel();
               }

            }
        }

        isDrag = true;
    }

    //判断物体包围盒是否在区域内
    private void AreaSelectModel()
    {
        // Starts from an empty selection on every drag event, then walks the full list; null and
        // hidden entries are skipped entirely.
        selectorManager.ClearSelected();
        foreach (ModelAttrModifier _selected in selectorManager.AllDataList)
        {

            if (_selected == null) continue;
            //隐藏对象不参与选中
            if (_selected.IsHided)
                continue;

            if (IsInside(_selected.bounds, eventCamera))
            {
                Select(_selected);
            }
            else
            {
                UnSelect(_selected);
            }
        }
    }

    /// <summary>
    /// Rectangle corners in screen pixels with z left at zero; written by CalculateArea and read by
    /// both the hit test and the drawing code.
    /// </summary>
    Vector3 v3LeftBottom = Vector3.zero;
    Vector3 v3RightTop = Vector3.zero;
    private void SetSelectArea(Vector2 start, Vector2 end)
    {
        CalculateArea(start, end);
        SetShowSelectArea();
    }

    private void CalculateArea(Vector2 start, Vector2 end)
    {
        // Normalizes the corners so the drag can go any direction; start (300, 100) and end (120,
        // 250) give bottom-left (120, 100) and top-right (300, 250).
        v3LeftBottom = new Vector3(Mathf.Min(start.x, end.x), Mathf.Min(start.y, end.y));
        v3RightTop = new Vector3(Mathf.Max(start.x, end.x), Mathf.Max(start.y, end.y));
    }

    public bool IsInside(Bounds targetBounds, Camera camera)
    {
        //计算bounds的屏幕坐标，有一个不在的就返回false
        List<Vector3> list = new List<Vector3>();
        // Nine points are tested, the center plus eight corners; depth from the projection is
        // dropped.
        list = GetBoundsPoint(targetBounds);
        //用于统计部分相交时在屏幕里的点数
        int counter = 0;
        foreach (Vector3 _temp in list)
        {
            //完全相交的情况下：判断所有点在不在屏幕内，任意一个在屏幕外就返回false
            if (IsComplete)
            {
                if (!IsInside(SwitchScreenPoint(camera, _temp)))
                    return false;
                else
                    counter++;
            }
            else//部分相交的情况下:判断所有点在不在屏幕内，任意一个在屏幕内就返回true
            {
                if (IsInside(SwitchScreenPoint(camera, _temp)))
                    return true;
            }

        }
        //如果是完全相交的情况下，所有点都在屏幕内，返回true
        if (IsComplete&& counter == list.Count)
            return true;
        return false;
    }

    /// <summary>
    /// 边界外的8个顶点
    /// </summary>
    /// <param name="_bounds"></param>
    /// <returns></returns>
    static List<Vector3> GetBoundsPoint(Bounds _bounds)
    {
        Vector3 max = _bounds.max;
        Vector3 min = _bounds.min;
        return new List<Vector3>() {
            _bounds.center,
            min,
            min+ new Vector3(max.x - min.x,0, 0),
            min+ new Vector3(max.x - min.x, 0, max.z - min.z),
            min+ new Vector3(0, 0, max.z - min.z),
            min+ new Vector3(0, max.y - min.y, 0),
            min+ new Vector3(max.x - min.x,max.y - min.y, 0),
            max,
            min+ new Vector3(0, max.y - min.y, max.z - min.z)
        };
    }

    /// <summary>
    /// 转化为屏幕坐标
    /// </summary>
    /// <param name="v3Point"></param>
    /// <returns></returns>
    private Vector2 SwitchScreenPoint(Camera camera, Vector3 v3Point)
    {
        Vector3 _ScreenPoint = camera.WorldToScreenPoint(v3Point);
        return new Vector2(_ScreenPoint.x, _ScreenPoint.y);
    }

    /// <summary>
    /// 判断是在矩形框内
    /// </summary>
    /// <param name="targetV2"></param>
    /// <returns></returns>
    private bool IsInside(Vector2 targetV2)
    {
        //如果目标点不在矩形框内则返回false
        if (targetV2.x < v3LeftBottom.x || targetV2.y < v3LeftBottom.y || targetV2.x > v3RightTop.x || targetV2.y > v3RightTop.y)
        {
            return false;
        }
        return true;
    }

    private void SetShowSelectArea()
    {
        if (rectImageArea == null) return;
        // With anchors and pivot at the parent's bottom-left, anchoredPosition is an offset from
        // that corner and sizeDelta is the full size.
        rectImageArea.anchorMin = Vector2.zero;
        rectImageArea.anchorMax = Vector2.zero;
        rectImageArea.pivot = Vector2.zero;

        Vector2 anchoredPosition_LB;
        // The parent must carry a Canvas; its worldCamera maps screen pixels into the parent's
        // local space.
        Camera press = rectParent.gameObject.GetComponent<Canvas>().worldCamera;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectParent, v3LeftBottom, press, out anchoredPosition_LB);
        Vector2 anchoredPosition_RT;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectParent, v3RightTop, press, out anchoredPosition_RT);

        // Converted points are relative to the parent's pivot, so the pivot offset shifts them to
        // the bottom-left origin; for a 1920x1080 parent with pivot (0.5, 0.5), local (-960, -540)
        // becomes (0, 0).
        rectImageArea.anchoredPosition = anchoredPosition_LB + new Vector2(rectParent.rect.width * rectParent.pivot.x, rectParent.rect.height * rectParent.pivot.y);
        rectImageArea.sizeDelta = anchoredPosition_RT - anchoredPosition_LB;

        imageArea.gameObject.SetActive(true);
    }
}
