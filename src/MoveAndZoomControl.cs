/*
 * Keeps a UI frame's inner box (the RectTransform size minus twice intCorner[0] on each axis) in
 * sync with its child StretchTexture components, reports its center and size to Act_OnChange and
 * Act_OnEndChange, and shows the gaps from that box to a set of snap segments in four InputFields.
 * SetSpaceInfo measures the gaps with CalculateSpace and writes them into the fields and the line
 * rects. Editing a field calls one of UpSpace, DownSpace, LeftSpace or RightSpace, which pins the
 * opposite edge by moving the pivot, resizes, and refreshes the gaps through SetWidthAndHeightEnd.
 * The isSet flag is raised while the fields are written back, so the handlers ignore anything they
 * see during that write.
 */
using DG.Tweening;
using ZalreRen;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MoveAndZoomControl : MonoBehaviour
{
    public List<RawImage> listRawImage = new List<RawImage>();
    /// <summary>
    /// Direct children gathered in Awake; every entry must carry a StretchTexture, since each
    /// resize calls SetRectWH on it without a null check.
    /// </summary>
    private List<Transform> lst = new List<Transform>();

    public float intWidth;
    public float intHeight;
    /// <summary>
    /// Only index 0 sets the border subtracted on each side to get intWidth and intHeight, so the
    /// array must hold at least one element before any sizing method runs.
    /// </summary>
    public float[] intCorner;

    /// <summary>
    /// Each entry is a segment (x1, y1, x2, y2); CalculateSpace shifts both endpoints by offset
    /// before measuring against the inner box.
    /// </summary>
    public List<Vector4> adsorbVector4 = new List<Vector4>();

    public Vector2 minSize = new Vector2(50, 50);
    public Vector2 maxSize = new Vector2(1540, 1540);
    public bool isZoom_X = true;
    public bool isZoom_Y = true;
    /// <summary>
    /// Inner (border-free) minimum size used when a gap edit with zoom turned off must keep the box
    /// at a fixed size; minSize holds the same value plus the borders.
    /// </summary>
    private Vector2Int minSizeInside = new Vector2Int(0, 0);

    public Vector3 offset = Vector3.zero;

    public bool isActivateDrag = true;

    public bool isActivateScroll = true;
    public bool aXisLimit = true;
    [HideInInspector]
    public bool x_aXisMove = true;
    [HideInInspector]
    public bool y_aXisMove = true;

    private RectTransform _thisTran;
    [HideInInspector]
    public RectTransform thisTran
    {
        get {
            if (_thisTran == null) _thisTran = this.transform as RectTransform;
            return _thisTran;
        }
    }
    [HideInInspector]
    public RectTransform rectParentTranf;


    public bool boolScaleConstraint = true;

    public StretchTexture stretchTexture;


    [SerializeField]
    public System.Action<Vector2, Vector2> Act_OnChange;
    public System.Action<Vector2, Vector2> Act_OnEndChange;

    public System.Action OnClickCenter;
    public System.Action<PointerEventData> OnScroll;
    public System.Action<PointerEventData> OnDrag;
    public System.Action<PointerEventData> OnEndDrag;
    public System.Action<PointerEventData> OnBeginDrag;

    public RectTransform centerRect;

    public bool allowedOutX;
    public bool allowedOutY;

    /// <summary>
    /// True only while SetSpaceInfo writes the gap fields, so the four edit handlers return at once
    /// instead of resizing.
    /// </summary>
    private bool isSet;
    [Header("间距尺寸框")]
    private Vector4 spaceV4 = Vector4.zero;
    public InputField upInput;
    public InputField downInput;
    public InputField leftInput;
    public InputField rightInput;

    public RectTransform lineUp;
    public RectTransform lineDown;
    public RectTransform lineLeft;
    public RectTransform lineRight;

    public int adsorbValue = 10;
    private bool isShowSpace = false;

    private void Awake()
    {
        // The parent is cached first; SetWidthAndHeight runs before lst is filled, so this first
        // call updates no children.
        rectParentTranf = thisTran.parent as RectTransform;
        SetWidthAndHeight();
        foreach (Transform item in transform)
        {
            lst.Add(item);
        }

        if(upInput != null) upInput.onEndEdit.AddListener(UpSpace);
        if (downInput != null) downInput.onEndEdit.AddListener(DownSpace);
        if (leftInput != null) leftInput.onEndEdit.AddListener(LeftSpace);
        if (rightInput != null) rightInput.onEndEdit.AddListener(RightSpace);
        // The Billborad setup below runs only when all four fields exist, although each listener
        // above was added on its own.
        if (upInput == null || downInput == null || leftInput == null || rightInput == null) return;

        UITools.AddMissingComponent<Billborad>(upInput.gameObject).Init(Vector3Int.forward);
        UITools.AddMissingComponent<Billborad>(downInput.gameObject).Init(Vector3Int.forward);
        UITools.AddMissingComponent<Billborad>(leftInput.gameObject).Init(Vector3Int.forward);
        UITools.AddMissingComponent<Billborad>(rightInput.gameObject).Init(Vector3Int.forward);

        // Each field's parent may hold a sibling named "Info", which gets the same component when
        // present.
        Transform up = upInput.transform.parent.Find("Info");
        Transform down = downInput.transform.parent.Find("Info");
        Transform left = leftInput.transform.parent.Find("Info");
        Transform right = rightInput.transform.parent.Find("Info");

        if (up == null) ;
        else
        {
            UITools.AddMissingComponent<Billborad>(up).Init(Vector3Int.forward);
        }

        if (down == null) ;
        else
        {
            UITools.AddMissingComponent<Billborad>(down).Init(Vector3Int.forward);
        }
        if (left == null) ;
        else
        {
            UITools.AddMissingComponent<Billborad>(left).Init(Vector3Int.forward);
        }
        if (right == null) ;
        else
        {
            UITools.AddMissingComponent<Billborad>(right).Init(Vector3Int.forward);
        }
    }

    public void SetShowSpace(bool isShow)
    {
        upInput?.gameObject.SetActive(isShow);
        downInput?.gameObject.SetActive(isShow);
        leftInput?.gameObject.SetActive(isShow);
        rightInput?.gameObject.SetActive(isShow);
        isShowSpace = isShow;
        // Recomputes the gaps so the fields show current values as soon as they become visible.
        SetSpaceInfo();
    }
    private void SetSpaceInfo()
    {
        // Without all four fields the gaps are neither measured nor stored, so spaceV4 keeps its
        // last value.
        if (upInput == null || downInput == null || leftInput == null || rightInput == null) return;
        Vector4 insideV4 = Vector4.zero;
        // Turns the pivot-based anchored position into the box center by removing the pivot offset
        // across the full width and height including borders; with pivot (0.5, 0.5) the center is
        // the anchored position itself.
        Vector2 pivotPos = new Vector2(thisTran.anchoredPosition3D.x - (intWidth + intCorner[0] * 2) * (thisTran.pivot.x - 0.5f), thisTran.anchoredPosition3D.y - (intHeight + intCorner[0] * 2) * (thisTran.pivot.y - 0.5f));

        // Inner box as (top, bottom, left, right); a center of (100, 0) with intWidth 200 and
        // intHeight 100 gives (50, -50, 0, 200).
        insideV4 = new Vector4(
            pivotPos.y + intHeight / 2,
            pivotPos.y - intHeight / 2,
            pivotPos.x - intWidth / 2,
            pivotPos.x + intWidth / 2
            );

        spaceV4 = CalculateSpace(insideV4);
        int up = Mathf.RoundToInt(spaceV4.x);
        int down = Mathf.RoundToInt(spaceV4.y);
        int left = Mathf.RoundToInt(spaceV4.z);
        int right = Mathf.RoundToInt(spaceV4.w);

        // Stored rounded so the handlers compute against the same whole numbers the user sees in
        // the fields.
        spaceV4 = new Vector4(up, down, left, right);

        isSet = true;
        upInput.text = up.ToString();
        downInput.text = down.ToString();
        leftInput.text = left.ToString();
        rightInput.text = right.ToString();
        if (lineUp != null && lineDown != null && lineLeft != null && lineRight != null)
        {
            // Each guide line is a fixed 30 units thick and as long as its gap.
            lineUp.sizeDelta = new Vector2(30, up);
            lineDown.sizeDelta = new Vector2(30, down);
            lineLeft.sizeDelta = new Vector2(30, left);
            lineRight.sizeDelta = new Vector2(30, right);
        }
        isSet = false;
    }

    private Vector4 GetIntervalValue(Vector4 target)
    {
        Vector4 valueV4 = Vector4.zero;
        if (adsorbVector4 == null || adsorbVector4.Count == 0) return valueV4;
        float? upSpace = null, downSpace = null, leftSpace = null, rightSpace = null;
        List<Vector2> listV2Y = new List<Vector2>();
        List<Vector2> listV2X = new List<Vector2>();
        foreach (Vector4 item in adsorbVector4)
        {
            Vector4 itemV4 = new Vector4(item.x - offset.x, item.y - offset.y, item.z - offset.x, item.w - offset.y);
            if (!(target.x > itemV4.z || target.z < itemV4.x))
            {
                listV2Y.Add(new Vector2(itemV4.x, itemV4.y));
                listV2Y.Add(new Vector2(itemV4.z, itemV4.w));
            }
            if (!(target.y > itemV4.w || target.w < itemV4.y))
            {
                listV2X.Add(new Vector2(itemV4.x, itemV4.y));
                listV2X.Add(new Vector2(itemV4.z, itemV4.w));
            }
        }

        foreach (Vector2 item in listV2Y)
        {
            if (item.y > target.w)
            {
                if (upSpace == null || upSpace < (item.y - target.w)) upSpace = item.y - target.w;
            }
            if (target.y > item.y)
            {
                if (downSpace == null || downSpace < (target.y - item.y)) downSpace = target.y - item.y;
            }
        }

        foreach (Vector2 item in listV2X)
        {
            if (item.x > target.z)
            {
                if (rightSpace == null || rightSpace < (item.x - target.z)) rightSpace = item.x - target.z;
            }
            if (target.x > item.x)
            {
                if (leftSpace == null || leftSpace < (target.x - item.x)) leftSpace = target.x - item.x;
            }
        }

        if (upSpace == null) upSpace = 0;
        if (downSpace == null) downSpace = 0;
        if (leftSpace == null) leftSpace = 0;
        if (rightSpace == null) rightSpace = 0;
        valueV4 = new Vector4((float)upSpace, (float)downSpace, (float)leftSpace, (float)rightSpace);
        return valueV4;
    }
    private Vector4 CalculateSpace(Vector4 insideV4)
    {
        // Finds, per side, the nearest snap-segment endpoint lying beyond that side of the box;
        // when adsorbVector4 is empty every gap is 0.
        Vector4 valueV4 = Vector4.zero;
        float? upSpace = null, downSpace = null, leftSpace = null, rightSpace = null;
        // Box center as (x, y) from the (top, bottom, left, right) layout.
        Vector2 midV2 = new Vector2((insideV4.z + insideV4.w) / 2, (insideV4.x + insideV4.y) / 2);
        foreach (Vector4 item in adsorbVector4)
        {
            // A segment whose two endpoints coincide is skipped.
            if (item.x != item.z || item.y != item.w)
            {
                Vector2 linearBottomV2 = new Vector2(item.x, item.y) + new Vector2(offset.x, offset.y);
                Vector2 linearTopV2 = new Vector2(item.z, item.w) + new Vector2(offset.x, offset.y);
                Vector2 middle = (linearBottomV2 + linearTopV2) / 2;

                //纵向吸附
                if (Mathf.Abs(midV2.x - middle.x) < Mathf.Abs((insideV4.z - insideV4.w) / 2) || Mathf.Abs(midV2.x - middle.x) < Mathf.Abs((linearBottomV2.x - linearTopV2.x) / 2))
                {
                    // Measures each endpoint's height above the top edge and below the bottom
                    // edge, keeping the smallest; the -1 tolerance lets an endpoint up to one unit
                    // inside the edge still count, and negatives are clamped to 0 at the end.
                    if (linearBottomV2.y - insideV4.x >= -1)
                    {
                        if (downSpace == null || (linearBottomV2.y - insideV4.x) < downSpace)
                            downSpace = linearBottomV2.y - insideV4.x;
                    }
                    if (insideV4.y - linearBottomV2.y >= -1)
                    {

                        if (upSpace == null || (insideV4.y - linearBottomV2.y) < upSpace)
                            upSpace = insideV4.y - linearBottomV2.y;
                    }
                    if (linearTopV2.y - insideV4.x >= -1)
                    {

                        if (downSpace == null || (linearTopV2.y - insideV4.x) < downSpace)
                            downSpace = linearTopV2.y - insideV4.x;
                    }
                    if (insideV4.y - linearTopV2.y >= -1)
                    {
                        if (upSpace == null || (insideV4.y - linearTopV2.y) < upSpace)
                            upSpace = insideV4.y - linearTopV2.y;
                    }
                }

                //横向吸附
                if (Mathf.Abs(midV2.y - middle.y) < Mathf.Abs((insideV4.x - insideV4.y) / 2) || Mathf.Abs(midV2.y - middle.y) < Mathf.Abs((linearBottomV2.y - linearTopV2.y) / 2))
                {
                    if (insideV4.z - linearBottomV2.x >= -1)
                    {

                        if (leftSpace == null || (insideV4.z - linearBottomV2.x) < leftSpace)
                            leftSpace = insideV4.z - linearBottomV2.x;
                    }
                    if (linearBottomV2.x - insideV4.w >= -1)
                    {

                        if (rightSpace == null || (linearBottomV2.x - insideV4.w) < rightSpace)
                            rightSpace = linearBottomV2.x - insideV4.w;
                    }
                    if (insideV4.z - linearTopV2.x >= -1)
                    {
                        if (leftSpace == null || (insideV4.z - linearTopV2.x) < leftSpace) leftSpace = insideV4.z - linearTopV2.x;
                    }
                    if (linearTopV2.x - insideV4.w >= -1)
                    {
                        if (rightSpace == null || (linearTopV2.x - insideV4.w) < rightSpace) rightSpace = linearTopV2.x - insideV4.w;
                    }
                }
            }
        }

        if (leftSpace == null) leftSpace = 0; if (leftSpace < 0) leftSpace = 0;
        if (downSpace == null) downSpace = 0; if (downSpace < 0) downSpace = 0;
        if (rightSpace == null) rightSpace = 0; if (rightSpace < 0) rightSpace = 0;
        if (upSpace == null) upSpace = 0; if (upSpace < 0) upSpace = 0;
        // Returned in (above top, below bottom, left, right) order; a box top of 50 and an
        // endpoint at y 80 give 30 in the first slot, which SetSpaceInfo shows in upInput.
        return new Vector4((float)downSpace, (float)upSpace, (float)leftSpace, (float)rightSpace);
    }

    private void ChangePivot(float pivotX, float pivotY)//轴心点设置
    {
        Vector2 lastPivot = thisTran.pivot;
        thisTran.pivot = new Vector2(pivotX, pivotY);
        // Shifts the position by size times pivot change so the rect stays where it is; going from
        // pivot x 0.5 to 0 on a 300-wide rect moves localPosition by -150, onto the left edge.
        thisTran.localPosition += new Vector3(thisTran.rect.width * (thisTran.pivot - lastPivot).x, thisTran.rect.height * (thisTran.pivot - lastPivot).y);
    }

    private void RightSpace(string arg0)
    {
        if (isSet) return;
        if (CommFun.CommFuns.IsNumberForStr(arg0) == false) return;
        // With horizontal zoom off, a right gap larger than the box can absorb (current right gap
        // plus inner width minus the minimum) takes the excess from the left gap by rewriting
        // leftInput and running its handler, so the box moves left.
        if (Mathf.RoundToInt(spaceV4.w + intWidth - minSizeInside.x) < int.Parse(arg0) && isZoom_X == false)
        {
            leftInput.text = (int.Parse(leftInput.text) - (int.Parse(arg0) - (Mathf.RoundToInt(spaceV4.w + intWidth) - minSizeInside.x))).ToString();
            leftInput.onEndEdit.Invoke(leftInput.text);
        }
        // The entry is passed to CommFuns.InputValueRange with 0 and the width of both gaps plus
        // the box minus the minimum as bounds, and the current rounded right gap as the fourth
        // argument.
        int r = CommFun.CommFuns.InputValueRange(arg0, 0, Mathf.RoundToInt((spaceV4.w + intWidth) + (spaceV4.z) - minSizeInside.x), Mathf.RoundToInt(spaceV4.w), true);
        rightInput.text = r.ToString();
        // Pinning the left edge lets only the right edge move: with a right gap of 40, intWidth
        // 200, r 10 and border 5, the new sizeDelta.x is 40 + 200 - 10 + 10 = 240, an inner width
        // of 230.
        ChangePivot(0, 0.5f);
        thisTran.sizeDelta = new Vector2(spaceV4.w + intWidth - r + 2 * intCorner[0], thisTran.sizeDelta.y);
        SetWidthAndHeightEnd();
        ChangePivot(0.5f, 0.5f);
        // When zoom is off, the width is then set back to the minimum with the right edge pinned,
        // so the edit ends up moving the box rather than resizing it.
        if (isZoom_X == false && Mathf.RoundToInt(Mathf.Abs(intWidth - minSizeInside.x)) > 0)
        {
            ChangePivot(1, 0.5f);
            thisTran.sizeDelta = new Vector2(minSizeInside.x + 2 * intCorner[0], thisTran.sizeDelta.y);
            SetWidthAndHeightEnd();
            ChangePivot(0.5f, 0.5f);
        }
    }

    private void LeftSpace(string arg0)
    {
        if (isSet) return;
        if (CommFun.CommFuns.IsNumberForStr(arg0) == false) return;
        if (Mathf.RoundToInt(spaceV4.z + intWidth - minSizeInside.x) < int.Parse(arg0) && isZoom_X == false)
        {
            rightInput.text = (int.Parse(rightInput.text) - (int.Parse(arg0) - (Mathf.RoundToInt(spaceV4.z + intWidth) - minSizeInside.x))).ToString();
            rightInput.onEndEdit.Invoke(rightInput.text);
        }
        // Mirror of RightSpace with the gaps swapped: the bound spans both gaps plus the box, and
        // the right edge is pinned so only the left edge moves.
        int r = CommFun.CommFuns.InputValueRange(arg0, 0, Mathf.RoundToInt((spaceV4.z + intWidth) + (spaceV4.w) - minSizeInside.x), Mathf.RoundToInt(spaceV4.z), true);
        leftInput.text = r.ToString();
        ChangePivot(1, 0.5f);
        thisTran.sizeDelta = new Vector2(spaceV4.z + intWidth - r + 2 * intCorner[0], thisTran.sizeDelta.y);
        SetWidthAndHeightEnd();
        ChangePivot(0.5f, 0.5f);
        if (isZoom_X == false && Mathf.RoundToInt(Mathf.Abs(intWidth - minSizeInside.x)) > 0)
        {
            ChangePivot(0, 0.5f);
            thisTran.sizeDelta = new Vector2(minSizeInside.x + 2 * intCorner[0], thisTran.sizeDelta.y);
            SetWidthAndHeightEnd();
            ChangePivot(0.5f, 0.5f);
        }
    }

    /// <summary>
    /// 看起来方向设置反了，实际调整方向是正常的 无须修改
    /// </summary>
    private void DownSpace(string arg0)
    {
        if (isSet) return;
        if (CommFun.CommFuns.IsNumberForStr(arg0) == false) return;
        if (Mathf.RoundToInt(spaceV4.y + intHeight) - minSizeInside.y < int.Parse(arg0) && isZoom_Y == false)
        {
            upInput.text = (int.Parse(upInput.text) - (int.Parse(arg0) - (Mathf.RoundToInt(spaceV4.y + intHeight) - minSizeInside.y))).ToString();
            upInput.onEndEdit.Invoke(upInput.text);
        }
        // spaceV4.y is the gap below the bottom edge, so pinning the top (pivot y 1) lets the
        // bottom edge move by the difference between the old gap and the new one.
        int r = CommFun.CommFuns.InputValueRange(arg0, 0, Mathf.RoundToInt((spaceV4.y + intHeight) + (spaceV4.x) - minSizeInside.y), Mathf.RoundToInt(spaceV4.y), true);
        downInput.text = r.ToString();
        ChangePivot(0.5f, 1);
        thisTran.sizeDelta = new Vector2(thisTran.sizeDelta.x, spaceV4.y + intHeight - r + 2 * intCorner[0]);
        SetWidthAndHeightEnd();
        ChangePivot(0.5f, 0.5f);
        if (isZoom_Y == false && Mathf.RoundToInt(Mathf.Abs(intHeight - minSizeInside.y)) > 0)
        {
            // With vertical zoom off, the height is set back to the minimum with the bottom
            // pinned, leaving the box moved downward rather than taller.
            ChangePivot(0.5f, 0);
            thisTran.sizeDelta = new Vector2(thisTran.sizeDelta.x, minSizeInside.y + 2 * intCorner[0]);
            SetWidthAndHeightEnd();
            ChangePivot(0.5f, 0.5f);
        }
    }


    /// <summary>
    /// 看起来方向设置反了，实际调整方向是正常的 无须修改
    /// </summary>
    private void UpSpace(string arg0)
    {
        if (isSet) return;
        if (CommFun.CommFuns.IsNumberForStr(arg0) == false) return;
        if (Mathf.RoundToInt(spaceV4.x + intHeight) - minSizeInside.y < int.Parse(arg0) && isZoom_Y == false)
        {
            downInput.text = (int.Parse(downInput.text) - (int.Parse(arg0) - (Mathf.RoundToInt(spaceV4.x + intHeight) - minSizeInside.y))).ToString();
            downInput.onEndEdit.Invoke(downInput.text);
        }
        // spaceV4.x is the gap above the top edge, so the bottom is pinned (pivot y 0) and only
        // the top edge moves.
        int r = CommFun.CommFuns.InputValueRange(arg0, 0, Mathf.RoundToInt((spaceV4.x + intHeight) + (spaceV4.y) - minSizeInside.y), Mathf.RoundToInt(spaceV4.x), true);
        upInput.text = r.ToString();

        ChangePivot(0.5f, 0);
        thisTran.sizeDelta = new Vector2(thisTran.sizeDelta.x, spaceV4.x + intHeight - r + 2 * intCorner[0]);
        SetWidthAndHeightEnd();
        ChangePivot(0.5f, 0.5f);
        if (isZoom_Y == false && Mathf.RoundToInt(Mathf.Abs(intHeight - minSizeInside.y)) > 0)
        {
            // With vertical zoom off, the height is set back to the minimum with the top pinned,
            // turning the edit into a move.
            ChangePivot(0.5f, 1);
            thisTran.sizeDelta = new Vector2(thisTran.sizeDelta.x, minSizeInside.y + 2 * intCorner[0]);
            SetWidthAndHeightEnd();
            ChangePivot(0.5f, 0.5f);
        }
    }

    /// <summary>
    /// 单向缩放参数
    /// </summary>
    public void SetMinSizeX(int sizeX)
    {
        // minSizeInside keeps the inner value and minSize the outer value including both borders;
        // with border 5, a size of 100 gives an outer 110.
        minSizeInside = new Vector2Int(sizeX, minSizeInside.y);
        minSize = new Vector2(sizeX + intCorner[0] * 2, minSize.y);
    }
    /// <summary>
    /// 单向缩放参数
    /// </summary>
    public void SetMinSizeY(int sizeY)
    {
        minSizeInside = new Vector2Int(minSizeInside.x, sizeY);
        minSize = new Vector2(minSize.x, sizeY + intCorner[0] * 2);
    }

    public void SetCorner(float[] fValue)
    {
        // The first two entries are copied and each later one adds its value to the previous
        // result, so {4, 6, 3, 2} becomes {4, 6, 9, 11}; fValue must be at least as long as
        // intCorner.
        for (int i = 0; i < intCorner.Length; i++)
        {
            if (i < 2) intCorner[i] = fValue[i];
            else
                intCorner[i] = fValue[i] + intCorner[i - 1];
            Debug.Log(fValue[i] + " " + intCorner[i]);
        }
        // Re-derives the inner size because intCorner[0] may have changed.
        SetWidthAndHeight();
    }

    public void AddAdsorbPos(Vector4 v4)//吸附坐标点
    {
        Vector4 new_v4 = v4;
        // A vector already present (by exact component equality) is not added again.
        if (!adsorbVector4.Contains(new_v4))
        {
            adsorbVector4.Add(new_v4);
        }
    }

    #region 视图界面功能提示
    public void PromptFuniton()//视图界面功能相关提示
    {
        for (int i = 0; i < listRawImage.Count; i++)
        {
            // Forwards the call to the StretchTexture on each non-null image that has one.
            if (listRawImage[i] != null && listRawImage[i].gameObject.GetComponent<StretchTexture>() != null)
            {
                listRawImage[i].gameObject.GetComponent<StretchTexture>().PromptFuniton();
            }
        }
    }
    #endregion
    public void SetWidthAndHeight()
    {
        // Recomputes the inner size from the current sizeDelta, notifies children and
        // Act_OnChange, then refreshes the gaps; SetWidthAndHeightEnd does the same and also
        // raises Act_OnEndChange.
        intWidth = thisTran.sizeDelta.x - 2 * intCorner[0];
        intHeight = thisTran.sizeDelta.y - 2 * intCorner[0];
        for (int i = 0; i < lst.Count; i++)
        {
            lst[i].GetComponent<StretchTexture>().SetRectWH();
        }
        Vector2 allSize = new Vector2(intWidth, intHeight);
        // The reported position is the rect's geometric center whatever the pivot, taken from
        // GetCenterPostion.
        Vector2 pos = GetCenterPostion();
        if (Act_OnChange != null) Act_OnChange.Invoke(pos, allSize);
        SetSpaceInfo();
    }
    public void SetWidthAndHeightEnd()
    {
        intWidth = thisTran.sizeDelta.x - 2 * intCorner[0];
        intHeight = thisTran.sizeDelta.y - 2 * intCorner[0];
        for (int i = 0; i < lst.Count; i++)
        {
            lst[i].GetComponent<StretchTexture>().SetRectWH();
        }
        Vector2 allSize = new Vector2(intWidth, intHeight);
        Vector2 pos = GetCenterPostion();
        if (Act_OnChange != null) Act_OnChange.Invoke(pos, allSize);
        // Only this variant signals the end of a change, which is why the gap edit handlers call
        // it.
        if (Act_OnEndChange != null)
            Act_OnEndChange.Invoke(pos, allSize);
        SetSpaceInfo();
    }

    public void SetShowCanOperation(bool canMove = true, List<SpriteAlignment> canSpriteAlignment = null)
    {
        //中心点
        centerRect.GetComponent<RectDrag>().SetState(true, canMove);
        foreach (var item in listRawImage)
        {
            RectDrag rectDrag = item.GetComponent<RectDrag>();
            // Without a list, as by default, every handle can be used.
            if (canSpriteAlignment == null || canSpriteAlignment.Contains(rectDrag.spriteAlignment))
            {
                rectDrag.SetState(true, true);
            }
            else
            {
                rectDrag.SetState(false, false);
            }
        }
    }

    /// <summary>
    /// 设置设计图方切缩小倍数
    /// </summary>
    public void SetArrowZoom()
    {
        if (ModelViewer.ActivateModelViewer == null || ModelViewer.ActivateModelViewer.cameraCtrl == null || centerRect == null) return;
        // Scale grows with camera distance and field of view: at distance 2 and 60 degrees it is 2
        // × 1 × 0.6 = 1.2; at 30 degrees it is 0.6.
        float dis = Vector3.Distance(ModelViewer.ActivateModelViewer.cameraCtrl.transform.position, centerRect.transform.position) * (ModelViewer.ActivateModelViewer.cameraCtrl.ModelCamera.fieldOfView / 60) * 0.6f;
        // Lower bound, so a very close camera (distance 0.5 at 60 degrees gives 0.3) still uses
        // 0.5.
        if (dis < 0.5f) dis = 0.5f;
        foreach (var item in listRawImage)
        {
            RectDrag rectDrag = item.GetComponent<RectDrag>();
            // Only the four edge-center handles are scaled; corner handles keep their scale.
            if (rectDrag.spriteAlignment == SpriteAlignment.BottomCenter || rectDrag.spriteAlignment == SpriteAlignment.LeftCenter ||
                rectDrag.spriteAlignment == SpriteAlignment.RightCenter || rectDrag.spriteAlignment == SpriteAlignment.TopCenter)
            {
                item.rectTransform.localScale = Vector3.one * dis;
            }
        }
        // Guide lines get the inverse scale, so with dis 1.2 each line is scaled to about 0.83.
        if (lineUp != null) lineUp.localScale = Vector3.one / dis;
        if (lineDown != null) lineDown.localScale = Vector3.one / dis;
        if (lineLeft != null) lineLeft.localScale = Vector3.one / dis;
        if (lineRight != null) lineRight.localScale = Vector3.one / dis;


    }
    public void SetSize(float widthValue, float heightValue)
    {
        // Negative sizes are turned into their absolute values; unlike SetWidthAndHeight, this
        // neither raises the change callbacks nor refreshes the gaps.
        intWidth = Mathf.Abs(widthValue);
        intHeight = Mathf.Abs(heightValue);
        thisTran.sizeDelta = new Vector2(intWidth + 2 * intCorner[0], intHeight + 2 * intCorner[0]);
        for (int i = 0; i < lst.Count; i++)
        {
            lst[i].GetComponent<StretchTexture>().SetRectWH();
        }
    }

    public void SetPostion(Vector3 pos)
    {
        // Converts a center position into the anchored position for the current pivot, using the
        // inner size; with pivot (0, 0.5), intWidth 200, pos (100, 0) and zero offset the result
        // is (0, 0).
        Vector2 v2 = Vector2.one * 0.5f - thisTran.pivot;
        Vector2 v3 = new Vector2(intWidth, intHeight);

        // offset is added here, while GetCenterPostion returns the raw center without subtracting
        // it.
        thisTran.anchoredPosition3D = pos - new Vector3(v3.x * v2.x, v2.y * v3.y, 0) + offset;
    }

    public Vector2 GetCenterPostion()
    {
        Vector2 pivot = thisTran.pivot;
        // Moves from the pivot to the middle of the full rect, borders included; pivot x 0, width
        // 240 and anchored x 0 give a center x of 120.
        Vector2 v1 = thisTran.anchoredPosition + new Vector2(thisTran.rect.width * (0.5f - pivot.x), thisTran.rect.height * (0.5f - pivot.y));
        return v1;
    }
}
