/*
 * Dialog for choosing how to split a frame, in one of two modes picked by toggles: an even grid of
 * row rows by rank columns with horizontal and vertical seams, or a strip of a given size cut off
 * one side with a single seam. OnOpen must run before SetInit, because it adds the aspect-ratio
 * fitters and grid layout that SetShow uses. Each setter clamps its input against the frame size
 * and minSize, writes the clamped value back into its field while isSet blocks re-entry, and calls
 * SetInfo, which updates the size labels and then SetShow to redraw the preview. direction doubles
 * as the mode flag: None means grid mode, and Confirm sends different values for each mode.
 */
using CommFun;
using ZalreRen;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UIClass;

public class SplitSelectFrameView : UIBase
{
    /// <summary>
    /// Receives the result on Confirm: in grid mode (None, rows, columns, horizontal seam, vertical
    /// seam), in strip mode (side, strip size, 0, seam, seam).
    /// </summary>
    private Action<Direction,int,int,int,int> CallBack=null;
    /// <summary>
    /// Runs on every Close, including the one at the end of Confirm.
    /// </summary>
    private Action CallClose = null;
    /// <summary>
    /// Row count in grid mode; it divides the height in SetInfo.
    /// </summary>
    private int row = 1;
    /// <summary>
    /// Column count in grid mode; it divides the width in SetInfo.
    /// </summary>
    private int rank=1;
    private int minRow=1;
    private int maxRow=1;
    private int minRank=1;
    private int maxRank=1;
    /// <summary>
    /// Smallest piece allowed on either axis; SetInit overwrites it with its own argument.
    /// </summary>
    private int minSize=1;
    /// <summary>
    /// Largest strip size, recomputed whenever a side is chosen or the seam changes so the
    /// remaining part keeps at least minSize.
    /// </summary>
    private int maxSize=1;
    /// <summary>
    /// Strip thickness in frame units for strip mode.
    /// </summary>
    private int size = 150;
    public Button btnConfirm;
    public Button btnClose;
    /// <summary>
    /// None in grid mode, otherwise the side the strip is cut from.
    /// </summary>
    private Direction direction;
    private Vector2 allSize = Vector2.zero;
    /// <summary>
    /// Gap between columns (steamH) and between rows (steamV) in grid mode; steam below is the one
    /// gap in strip mode.
    /// </summary>
    private int steamH;
    private int steamV;
    private int steam;
    public Toggle togAverage;//均分
    public Toggle togDimension;//尺寸
    public Transform tranAverage;
    public Transform tranDimension;
    [Header("按均分")]
    public Button btnAddRow;
    public Button btnSubRow;
    public InputField inputFieldRow;
    public Button btnAddRank;
    public Button btnSubRank;
    public InputField inputFieldRank;
    public Text textSeamH;
    public Text textSeamV;
    public InputField inputFieldSeamH;
    public InputField inputFieldSeamV;
    public Text allWidthInfo;
    public Text allHighInfo;
    public Text widthInfo;
    public Text highInfo;
    [Header("按尺寸")]
    public Button btnAddSize;
    public Button btnSubSize;
    public InputField inputFieldSize;
    public Toggle togUp;
    public Toggle togDown;
    public Toggle togLeft;
    public Toggle togRight;
    public InputField inputSeam;
    public Dropdown dropSize;
    /// <summary>
    /// True while a setter writes clamped text back into a field, so a re-entrant call returns at
    /// once.
    /// </summary>
    private bool isSet;

    public RectTransform parentAverage;
    private UnityEngine.UI.AspectRatioFitter averageARF;
    private GridLayoutGroup averageGlg;
    public RectTransform averageTemp;
    private List<RectTransform> averageTemps = new List<RectTransform>();
    public RectTransform parentDimension;
    private UnityEngine.UI.AspectRatioFitter dimensionARF;
    /// <summary>
    /// In the strip preview, dimensionTemp is the cut strip and dimensionTemp1 is the remaining
    /// part.
    /// </summary>
    public RectTransform dimensionTemp;
    public RectTransform dimensionTemp1;
    public override void OnOpen()
    {
        // Both previews start hidden; SetShow turns on the one that matches the active mode
        // toggle.
        parentAverage.gameObject.SetActive(false);
        averageARF = UITools.AddMissingComponent<UnityEngine.UI.AspectRatioFitter>(parentAverage);
        averageGlg = UITools.AddMissingComponent<GridLayoutGroup>(parentAverage);
        parentDimension.gameObject.SetActive(false);
        dimensionARF = UITools.AddMissingComponent<UnityEngine.UI.AspectRatioFitter>(parentDimension);
        //均分
        togAverage.isOn = true;
        togDimension.isOn = false;
        togAverage.onValueChanged.AddListener(Average);
        togDimension.onValueChanged.AddListener(Dimension);        
        btnConfirm.onClick.AddListener(Confirm);
        btnClose.onClick.AddListener(Close);
        btnAddRow.onClick.AddListener(AddRow);
        btnSubRow.onClick.AddListener(SubRow);
        btnAddRank.onClick.AddListener(AddRank);
        btnSubRank.onClick.AddListener(SubRank);
        btnAddSize.onClick.AddListener(AddSize);
        btnSubSize.onClick.AddListener(SubSize);
        inputFieldRow.onEndEdit.AddListener(SetRow);
        inputFieldRank.onEndEdit.AddListener(SetRank);
        inputFieldSize.onEndEdit.AddListener(SetSize);
        inputFieldSeamH.onEndEdit.AddListener(SetSeamH);
        inputFieldSeamV.onEndEdit.AddListener(SetSeamV);
        //尺寸
        togUp.onValueChanged.AddListener((bool isOn) =>
        {
            // Each side toggle sets direction, recomputes maxSize along the axis it cuts, and
            // re-runs SetSize on the current text so the size is clamped to the new bound.
            // Example: height 600, minSize 18, seam 5 gives maxSize 577.
            if (isOn)
            {
                this.direction = Direction.Up;
                maxSize = Mathf.RoundToInt(allSize.y - minSize - steam);
                SetSize(inputFieldSize.text);                
            }
        });
        togDown.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                this.direction = Direction.Down;
                maxSize = Mathf.RoundToInt(allSize.y - minSize - steam);
                SetSize(inputFieldSize.text);

            }
        });
        togLeft.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                this.direction = Direction.Left;
                // Left and right cuts run across the width, so their bound uses allSize.x.
                maxSize = Mathf.RoundToInt(allSize.x - minSize - steam);
                SetSize(inputFieldSize.text);

            }
        });
        togRight.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                this.direction = Direction.Right;
                maxSize = Mathf.RoundToInt(allSize.x - minSize - steam);
                SetSize(inputFieldSize.text);
            }
        });
        inputSeam.onEndEdit.AddListener(SetSeam);
        dropSize.onValueChanged.AddListener(DropSetSize);
    }

    private void SetSeam(string arg0)
    {
        if (isSet)
        {
            return;
        }
        int steamTmp = 0;
        // The seam bound leaves room for the strip and a minSize remainder. Example: width 1000,
        // strip 150, minSize 18 allows 0..832.
        if (direction == Direction.Right || direction == Direction.Left)
        {
            steamTmp = CommFuns.InputValueRange(arg0, 0, Mathf.FloorToInt((allSize.x - size - minSize)), 0, true);
        }
        else
        {
            steamTmp = CommFuns.InputValueRange(arg0, 0, Mathf.FloorToInt((allSize.y - size - minSize)), 0, true);
        }
        isSet = true;
        inputSeam.text = steamTmp.ToString();
        isSet = false;
        this.steam = steamTmp;
        // maxSize follows the new seam so later SetSize calls keep the remainder at minSize or
        // more.
        if (direction == Direction.Right || direction == Direction.Left)
        {
            maxSize = Mathf.FloorToInt((allSize.x - minSize - steam));
        }
        else
        {
            maxSize = Mathf.FloorToInt((allSize.y - minSize - steam));
        }
        SetInfo();
    }
    private void SetInfo()
    {
        allWidthInfo.text = Mathf.RoundToInt(allSize.x).ToString();
        allHighInfo.text = Mathf.RoundToInt(allSize.y).ToString();
        // Column width = (width - (columns - 1) * horizontal seam) / columns, floored. Example:
        // width 1000, 3 columns, seam 10 gives 980 / 3 = 326.
        widthInfo.text = Mathf.FloorToInt((allSize.x - (rank - 1) * steamH) / rank).ToString();
        // Row height is derived the same way from the height, rows and vertical seam.
        highInfo.text = Mathf.FloorToInt((allSize.y - (row - 1) * steamV) / row).ToString();
        SetShow();
    }

    private void SetShow()
    {
        float k = 1;
        // Only the preview for the active mode toggle is shown.
        parentAverage.gameObject.SetActive(togAverage.isOn);
        parentDimension.gameObject.SetActive(togDimension.isOn);
        averageARF.aspectRatio = allSize.x / allSize.y;
        dimensionARF.aspectRatio = allSize.x / allSize.y;
        // k converts frame units to preview pixels using the grid preview's width; both previews
        // use it.
        k = parentAverage.rect.width / allSize.x;
        // The template stays hidden; only its clones are shown.
        averageTemp.gameObject.SetActive(false);
        if (togAverage.isOn)
        {
            UITools.DestroyList(ref averageTemps);
            // Cells use the same floored sizes as the labels, scaled by k, so the preview matches
            // widthInfo and highInfo.
            averageGlg.cellSize = new Vector2(Mathf.FloorToInt((allSize.x - (rank - 1) * steamH) / rank), Mathf.FloorToInt((allSize.y - (row - 1) * steamV) / row)) * k;
            averageGlg.spacing = new Vector2(steamH, steamV) * k;
            // One clone per cell, rows times columns.
            for (int i = 0; i < rank * row; i++)
            {
                var obj = Instantiate(averageTemp, averageTemp.parent);
                obj.gameObject.SetActive(true);
                averageTemps.Add(obj);
            }
        }
        else if (togDimension.isOn)
        {
            dimensionTemp.gameObject.SetActive(true);
            dimensionTemp1.gameObject.SetActive(true);

            // Each case pins the strip to the chosen edge and the remaining part to the opposite
            // edge through matching pivot and anchors, both spanning the full other axis; the gap
            // left between them is the seam.
            switch (direction)
            {
                case Direction.Up:
                    {
                        dimensionTemp.pivot = new Vector2(0.5f, 1);
                        dimensionTemp.anchorMin = new Vector2(0.5f, 1);
                        dimensionTemp.anchorMax = new Vector2(0.5f, 1);
                        dimensionTemp.anchoredPosition = Vector2.zero;
                        dimensionTemp.sizeDelta = new Vector2(parentDimension.rect.width, size * k);


                        dimensionTemp1.pivot = new Vector2(0.5f, 0);
                        dimensionTemp1.anchorMin = new Vector2(0.5f, 0);
                        dimensionTemp1.anchorMax = new Vector2(0.5f, 0);
                        dimensionTemp1.anchoredPosition = Vector2.zero;
                        // Remaining height = height - strip - seam, so strip, seam and remainder
                        // add up to the full height.
                        dimensionTemp1.sizeDelta = new Vector2(parentDimension.rect.width, (allSize.y - size - steam) * k);
                        break;
                    }

                case Direction.Down:
                    {
                        dimensionTemp.pivot = new Vector2(0.5f, 0);
                        dimensionTemp.anchorMin = new Vector2(0.5f, 0);
                        dimensionTemp.anchorMax = new Vector2(0.5f, 0);
                        dimensionTemp.anchoredPosition = Vector2.zero;
                        dimensionTemp.sizeDelta = new Vector2(parentDimension.rect.width, size * k);


                        dimensionTemp1.pivot = new Vector2(0.5f, 1);
                        dimensionTemp1.anchorMin = new Vector2(0.5f, 1);
                        dimensionTemp1.anchorMax = new Vector2(0.5f, 1);
                        dimensionTemp1.anchoredPosition = Vector2.zero;
                        dimensionTemp1.sizeDelta = new Vector2(parentDimension.rect.width, (allSize.y - size - steam) * k);
                        break;
                    }

                case Direction.Left:
                    {
                        dimensionTemp.pivot = new Vector2(0, 0.5f);
                        dimensionTemp.anchorMin = new Vector2(0, 0.5f);
                        dimensionTemp.anchorMax = new Vector2(0, 0.5f);
                        dimensionTemp.anchoredPosition = Vector2.zero;
                        dimensionTemp.sizeDelta = new Vector2(size * k, parentDimension.rect.height);


                        dimensionTemp1.pivot = new Vector2(1, 0.5f);
                        dimensionTemp1.anchorMin = new Vector2(1, 0.5f);
                        dimensionTemp1.anchorMax = new Vector2(1, 0.5f);
                        dimensionTemp1.anchoredPosition = Vector2.zero;
                        dimensionTemp1.sizeDelta = new Vector2((allSize.x - size - steam) * k, parentDimension.rect.height);
                        break;
                    }

                case Direction.Right:
                    {
                        dimensionTemp.pivot = new Vector2(1, 0.5f);
                        dimensionTemp.anchorMin = new Vector2(1, 0.5f);
                        dimensionTemp.anchorMax = new Vector2(1, 0.5f);
                        dimensionTemp.anchoredPosition = Vector2.zero;
                        dimensionTemp.sizeDelta = new Vector2(size * k, parentDimension.rect.height);

                        dimensionTemp1.pivot = new Vector2(0, 0.5f);
                        dimensionTemp1.anchorMin = new Vector2(0, 0.5f);
                        dimensionTemp1.anchorMax = new Vector2(0, 0.5f);
                        dimensionTemp1.anchoredPosition = Vector2.zero;
                        dimensionTemp1.sizeDelta = new Vector2((allSize.x - size - steam) * k, parentDimension.rect.height);
                        break;
                    }

            }



        }
    }
    private void DropSetSize(int arg0)
    {
        // The chosen option's label text is parsed as the size.
        SetSize(dropSize.options[arg0].text);
    }

    private void SetSize(string arg0)
    {
        if (isSet)
        {
            return;
        }
        // Empty text falls back to minSize; fractions round up and the value is then clamped to
        // minSize..maxSize. Example: "150.2" becomes 151.
        if (string.IsNullOrEmpty(arg0))
        {
            arg0 = minSize.ToString();
        }
        Debug.Log("arg0=" + arg0);
        int sizeTmp = Mathf.CeilToInt(float.Parse(arg0));
        if (sizeTmp < minSize)
        {
            sizeTmp = minSize;
        }
        else if (sizeTmp > maxSize)
        {
            sizeTmp = maxSize;
        }
        isSet = true;
        inputFieldSize.text = sizeTmp.ToString();
        isSet = false;
        this.size = sizeTmp;
        SetInfo();
    }

    private void SetSeamV(string arg0)
    {
        if (isSet)
        {
            return;
        }
        // The bound lets every row keep minSize: (height - rows * minSize) / (rows - 1). With one
        // row there is no seam, so the bound is 0, which also avoids dividing by zero. Example:
        // height 600, 3 rows, minSize 18 gives (600 - 54) / 2 = 273.
        int steamTmp = CommFuns.InputValueRange(arg0, 0, row < 2 ? 0 : Mathf.FloorToInt((allSize.y - row * minSize)/(row-1)), 0, true);
        isSet = true;
        inputFieldSeamV.text = steamTmp.ToString();
        isSet = false;
        this.steamV = steamTmp;
        SetInfo();
    }

    private void SetSeamH(string arg0)
    {
        if (isSet)
        {
            return;
        }
        // Same bound as the vertical seam, taken across the width with the column count.
        int steamTmp = CommFuns.InputValueRange(arg0, 0, rank < 2 ? 0 : Mathf.FloorToInt((allSize.x - rank * minSize) / (rank - 1)), 0, true);
        isSet = true;
        inputFieldSeamH.text = steamTmp.ToString();
        isSet = false;
        this.steamH = steamTmp;
        SetInfo();
    }

    private void SetRank(string arg0)
    {
        if (isSet)
        {
            return;
        }
        float rankIn;
        // Unreadable text counts as minRank only for computing the bound; InputValueRange still
        // receives the raw text.
        if (!float.TryParse(arg0, out rankIn))
        {
            rankIn = minRank;
        }
        // Largest column count at the current seam: (width - seam * (requested - 1)) / minSize,
        // floored. Example: width 1000, seam 10, request 5, minSize 18 gives 960 / 18 = 53.
        maxRank = Mathf.FloorToInt((allSize.x - steamH * (Mathf.CeilToInt(rankIn) - 1)) / minSize);
        int rankTmp = CommFuns.InputValueRange(arg0, minRank, maxRank, minRank, false);
        isSet = true;
        inputFieldRank.text = rankTmp.ToString();
        isSet = false;
        this.rank = rankTmp;
        SetInfo();
    }

    private void SetRow(string arg0)
    {
        if (isSet)
        {
            return;
        }
        float rowIn;
        if (!float.TryParse(arg0, out rowIn))
        {
            rowIn = minRow;
        }
        // Row counterpart of the column bound, using the height and the vertical seam.
        maxRow = Mathf.FloorToInt((allSize.y - steamV * (Mathf.CeilToInt(rowIn) - 1)) / minSize);
        int rowTmp = CommFuns.InputValueRange(arg0, minRow, maxRow, minRow, false);
        isSet = true;
        inputFieldRow.text = rowTmp.ToString();        
        isSet = false;
        this.row = rowTmp;
        SetInfo();
    }

    private void SubSize()
    {
        // Steps of 10 units; SetSize clamps the result.
        SetSize((size - 10).ToString());
    }

    private void AddSize()
    {
        SetSize((size + 10).ToString());
    }

    private void SubRank()
    {
        // SetRank clamps the result to minRank..maxRank.
        SetRank((rank - 1).ToString());
    }

    private void AddRank()
    {
        SetRank((rank + 1).ToString());
    }

    private void SubRow()
    {
        // SetRow clamps the result to minRow..maxRow.
        SetRow((row - 1).ToString());
    }

    private void AddRow()
    {
        SetRow((row + 1).ToString());
    }

    private void Dimension(bool arg0)
    {
        tranDimension.gameObject.SetActive(arg0);
        if (arg0)
        {//打开
         //4个方向都无选中,
            if (!togUp.isOn && !togDown.isOn && !togLeft.isOn && !togRight.isOn)
            {
                // With no side chosen yet, the top is preferred when the height exceeds two
                // minimum pieces, then the left when the width does; otherwise the frame only logs
                // that it cannot be split.
                if (allSize.y > minSize * 2)
                {
                    togUp.interactable = false;
                    togUp.isOn = true;
                    togUp.interactable = true;
                    // After the toggle is turned on, its handler is invoked directly so direction,
                    // maxSize and the size are updated.
                    togUp.onValueChanged.Invoke(true);
                }
                else
                {
                    if (allSize.x > minSize * 2)
                    {
                        togLeft.interactable = false;
                        togLeft.isOn = true;
                        togLeft.interactable = true;
                        togLeft.onValueChanged.Invoke(true);
                    }
                    else
                    {
                        Debug.Log("不能拆分！");
                    }
                }
            }
            // Recovers direction from the side toggles after grid mode cleared it; the checks run
            // in order, so a later toggle that is on wins.
            if (direction == Direction.None)
            {

                if (togUp.isOn)
                {
                    direction = Direction.Up;
                }
                if (togDown.isOn)
                {
                    direction = Direction.Down;
                }
                if (togLeft.isOn)
                {
                    direction = Direction.Left;
                }
                if (togRight.isOn)
                {
                    direction = Direction.Right;
                }
            }
            // A side can be chosen only if the frame spans at least two minimum pieces along the
            // axis that side cuts.
            togUp.interactable = allSize.y >= minSize * 2;
            togDown.interactable = allSize.y >= minSize * 2;
            togLeft.interactable = allSize.x >= minSize * 2;
            togRight.interactable = allSize.x >= minSize * 2;
            // Gives SetSize a starting value when the field is empty.
            if (string.IsNullOrEmpty(inputFieldSize.text))
            {
                inputFieldSize.text = minSize.ToString();
            }
            SetInfo();
        }
    }

    private void Average(bool arg0)
    {
        tranAverage.gameObject.SetActive(arg0);
        if (arg0)
        {
            // None marks grid mode; Confirm reads it to choose which values to send.
            direction = Direction.None;
            SetInfo();
        }
    }

    private void Close()
    {
        
        // The close callback runs before the view is closed.
        CallClose?.Invoke();
        UIMgr.Instance.Close("SplitSelectFrameView");
    }

    private void Confirm()
    {
        if (CallBack != null)
        {
            //依均分计算
            if (direction == Direction.None)
            {
                // Grid mode sends rows, columns and both seams.
                CallBack(direction, row, rank, steamH, steamV);
            }
            //依尺寸计算
            else
            {
                // Strip mode sends the side, the strip size, 0 in the column slot and the single
                // seam twice.
                CallBack(direction, size, 0, steam, steam);
            }
        }
        Close();
    }

    public void SetInit(Vector2 size, int recommendRow=1, int recommendRank=1,Action<Direction, int, int, int, int> _CallBack=null,bool IsSeam=false,int _minSize=18, string SeamName=null , Vector2Int? seamValue = null,Action _CallClose=null)
    {
        // allSize must be set before SetRow and SetRank, whose bounds depend on it.
        allSize = size;
        if (SeamName != null)
        {
            if(textSeamH != null)
            {
                textSeamH.text = SeamName;
            }
            if (textSeamV != null)
            {
                textSeamV.text = SeamName;
            }
        }
        inputFieldSeamH.interactable = IsSeam;
        inputFieldSeamV.interactable = IsSeam;
        inputSeam.interactable = IsSeam;
        // Also set before the row and column setters run, since their bounds divide by it.
        minSize = _minSize;
        CallBack = _CallBack;
        CallClose= _CallClose;
        // Each recommended count is written to its field and then passed through its setter so it
        // is clamped and written back.
        inputFieldRow.text = recommendRow.ToString();
        SetRow(inputFieldRow.text);
        inputFieldRank.text = recommendRank.ToString();
        SetRank(inputFieldRank.text);
        // Sets up or hides each panel according to the current state of its mode toggle.
        Average(togAverage.isOn);
        Dimension(togDimension.isOn);
        if (seamValue.HasValue)
        {
            // Given seams are written under isSet so no setter runs; the strip seam takes the
            // larger of the two, e.g. (4, 6) gives 6.
            isSet = true;
            steamH = seamValue.Value.x;
            inputFieldSeamH.text = steamH.ToString();
            steamV = seamValue.Value.y;
            inputFieldSeamV.text = steamV.ToString();
            steam = Mathf.Max(seamValue.Value.x,seamValue.Value.y);
            inputSeam.text = steam.ToString();
            isSet = false;
            SetInfo();
        }

    }

    public override void OnClose()
    {
        // Clearing the callback means a result is only delivered while the view is open.
        CallBack = null;
    }
}
