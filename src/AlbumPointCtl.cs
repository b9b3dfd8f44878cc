/*
 * Places one label marker over an image at a position taken from its LabelData, and keeps its text
 * box on the side facing the centre. In display mode Update re-applies the LabelData position
 * every frame. In set mode the rectDrag handle is shown and reports moves through SetInfo, and
 * GetLabelData writes the handle's point back into the LabelData.
 */
using BelraDor;
using UnityEngine;
using UnityEngine.UI;
using CommFun;

public class AlbumPointCtl : MonoBehaviour
{
    public AlbumLabelDrag rectDrag;

    public RectTransform rectInfo;
    public Text texName;

    LabelData labelData;

    RectTransform _thisRect;
    /// <summary>
    /// Looked up once, on first access, and cached.
    /// </summary>
    public RectTransform thisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = GetComponent<RectTransform>();
            }
            return _thisRect;
        }
    }

    RectTransform _parentRect;
    public RectTransform parentRect
    {
        get
        {
            if (_parentRect == null)
            {
                _parentRect = GetComponentInParent<RectTransform>();
            }
            return _parentRect;
        }
    }

    /// <summary>
    /// Whether the marker is editable; chosen in Init and used by Update.
    /// </summary>
    bool isSet;

    /// <summary>
    /// Renames the GameObject and its text to the label name, then positions the marker at once
    /// rather than waiting for Update.
    /// </summary>
    public void Init(LabelData _labelData, bool _isSet = false)
    {
        isSet = _isSet;
        if (rectDrag != null)
        {
            rectDrag.gameObject.SetActive(isSet);
            rectDrag.Init((v2) =>
            {
                SetInfo(v2);
            });
        }
        labelData = _labelData;
        name = labelData.name;
        texName.text = labelData.name;
        SetPoint();
    }

    /// <summary>
    /// Writes the handle's current point into the held LabelData and returns that same object, so
    /// callers receive it changed in place.
    /// </summary>
    public LabelData GetLabelData()
    {
        labelData.SetPoint(rectDrag.GetPoint());
        return labelData;
    }

    /// <summary>
    /// For x below 0.5 the box's left edge sits 20 units right of the marker; otherwise its right
    /// edge sits 20 units left. Either way the text extends toward the middle.
    /// </summary>
    public void SetInfo(Vector2 point)
    {
        if (point.x < 0.5f)
        {
            rectInfo.pivot = new Vector2(0, 0.5f);
            rectInfo.anchorMin = Vector2.one * 0.5f;
            rectInfo.anchorMax = Vector2.one * 0.5f;
            rectInfo.anchoredPosition = new Vector2(20, 0);
        }
        else
        {
            rectInfo.pivot = new Vector2(1, 0.5f);
            rectInfo.anchorMin = Vector2.one * 0.5f;
            rectInfo.anchorMax = Vector2.one * 0.5f;
            rectInfo.anchoredPosition = new Vector2(-20, 0);
        }
    }

    Vector2 thisPos;
    Vector2 targetPos;

    /// <summary>
    /// Maps labelData x and y from the 0..1 range to offsets from the rect centre. With an 800x600
    /// rect, x 0.25 and y 0.75 give (-200, 150). Position and box side are written only when the
    /// target differs from the current position.
    /// </summary>
    public void SetPoint()
    {
        if (labelData != null)
        {
            thisPos = thisRect.anchoredPosition;
            targetPos = new Vector2(parentRect.rect.width * (labelData.x - 0.5f), parentRect.rect.height * (labelData.y - 0.5f));
            if (thisPos != targetPos)
            {
                thisRect.anchoredPosition = targetPos;
                SetInfo(labelData.GetPoint());
            }
        }
    }

    public void Update()
    {
        if (!isSet)
        {
            SetPoint();
        }
    }
}
