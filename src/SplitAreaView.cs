/*
 * Dialog that picks how many equal parts to split an area into along one axis, previews the cuts
 * and hands the chosen count to a callback on confirm. OnOpen wires the controls and adds the
 * aspect-ratio fitter and grid layout to the preview parent, so it must run before Init, which
 * uses them. Init stores the real size, axis and seam width, derives the upper bound and resets
 * the count to 2. Every later change goes through SetSplitNum, which clamps the value and writes
 * it back to the field, then calls SetInfo to refresh the labels and SetShow to rebuild the
 * preview.
 */
using CommFun;
using ZalreRen;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SplitAreaView: UIBase
{
    /// <summary>
    /// Receives the final part count from Confirm; null until Init sets it.
    /// </summary>
    private Action<int> CallBack=null;
    public Button btnConfirm;
    public Button btnClose;
    public Button btnAddNum;
    public Button btnSubNum;
    public InputField inputFieldSplitNum;
    public Text allWidthInfo;
    public Text allHighInfo;
    public Text widthInfo;
    public Text highInfo;
    //均分
    private int splitNumMin=2;
    /// <summary>
    /// Largest part count allowed so that each part keeps at least minSize plus one seam; set in
    /// Init and never below 2.
    /// </summary>
    private int splitNumMax=10;
    public RectTransform parentAverage;
    private UnityEngine.UI.AspectRatioFitter parentARF;
    private GridLayoutGroup averageGlg;
    public RectTransform averageTemp;
    private List<RectTransform> averageTemps = new List<RectTransform>();
    /// <summary>
    /// True while SetSplitNum writes the clamped text back into the field, so a re-entrant call
    /// returns at once.
    /// </summary>
    private bool isSet;
    private int minSize = 18;
    private Vector2 allSize;
    //拆分方向 1水平拆分 ，2垂向拆分
    private GridLayoutGroup.Axis axis;
    private int spacingValue;

    public override void OnOpen()
    {
        btnConfirm.onClick.AddListener(Confirm);
        btnClose.onClick.AddListener(Close);
        btnAddNum.onClick.AddListener(AddNum);
        btnSubNum.onClick.AddListener(SubNum);
        inputFieldSplitNum.onEndEdit.AddListener(SetSplitNum);
        averageTemp.gameObject.SetActive(false);
        parentARF = UITools.AddMissingComponent<UnityEngine.UI.AspectRatioFitter>(parentAverage);
        averageGlg = UITools.AddMissingComponent<GridLayoutGroup>(parentAverage);
    }
    //_axis要拆分的方向 1根据水平拆分的dropdown设置 2根据垂直拆分的dropdown设置 
    public void Init(Vector2 _allSize, GridLayoutGroup.Axis _axis, int _spacingValue, Action<int> _callBack,int _minSize=18)
    {
        allSize = _allSize; 
        minSize = _minSize;
        axis = _axis;
        spacingValue = _spacingValue;
        switch (axis)
        {
            //根据水平拆分的dropdown设置 可以拆分成数量
            case GridLayoutGroup.Axis.Horizontal:
                // The bound counts how many minimum parts plus one seam fit along the axis.
                // Example: width 1000, seam 10, minSize 18 gives floor(1000 / 28) = 35.
                splitNumMax = Mathf.FloorToInt(allSize.x / (spacingValue + minSize));
                break;
            //根据垂直拆分的dropdown设置 可以拆分成数量
            case GridLayoutGroup.Axis.Vertical:
                splitNumMax = Mathf.FloorToInt(allSize.y / (spacingValue + minSize));
                break;
        }
        // Keeps the maximum at 2 or more even when the area is too small for two minimum parts, so
        // the clamp in SetSplitNum never has a maximum below its minimum.
        if (splitNumMax < 2)
        {
            splitNumMax = 2;
        }
        CallBack = _callBack;
        // Reset because this field still holds the count chosen after a previous Init.
        splitNumMin=2;
        // The preview parent takes the real area's width-to-height ratio.
        parentARF.aspectRatio = allSize.x / allSize.y;
        SetSplitNum(splitNumMin.ToString());
    }

    private void SetSplitNum(string arg0)
    {
        if (isSet)
        {
            return;
        }
        if (string.IsNullOrEmpty(arg0))
        {
            arg0 = splitNumMin.ToString();
        }
        // CeilToInt rounds fractional input up, e.g. "2.3" becomes 3; the result is then kept
        // within 2..splitNumMax.
        int splitNumTmp = Mathf.CeilToInt(float.Parse(arg0));
        if (splitNumTmp < 2)
        {
            splitNumTmp = 2;
        }
        else if(splitNumTmp > splitNumMax)
        {
            splitNumTmp = splitNumMax;
        }
        isSet = true;
        inputFieldSplitNum.text = splitNumTmp.ToString();
        isSet = false;
        // From here on splitNumMin is the current part count read by SetInfo, SetShow, AddNum,
        // SubNum and Confirm.
        splitNumMin = splitNumTmp;
        SetInfo();
    }
    //设置分割数的信息
    private void SetInfo()
    {
        allWidthInfo.text = Mathf.RoundToInt(allSize.x).ToString();
        allHighInfo.text = Mathf.RoundToInt(allSize.y).ToString();
        switch (axis)
        {
            case GridLayoutGroup.Axis.Horizontal://y不变
                //平均横向
                widthInfo.text = Mathf.RoundToInt((allSize.x + spacingValue) / splitNumMin - spacingValue).ToString();
                highInfo.text = allHighInfo.text;
                break;
            case GridLayoutGroup.Axis.Vertical://x不变
                widthInfo.text = allWidthInfo.text;
                //平均纵向
                highInfo.text = Mathf.RoundToInt((allSize.y + spacingValue) / splitNumMin - spacingValue).ToString();
                break;
        }

        SetShow();
    }

    private void SubNum()
    {
        // Values below 2 or above splitNumMax are clamped by SetSplitNum.
        SetSplitNum((splitNumMin - 1).ToString());
    }

    private void AddNum()
    {
        SetSplitNum((splitNumMin + 1).ToString());
    }

    private void SetShow()
    {
        float k = 1;
        // k converts real units to preview pixels: the preview's width divided by the real width.
        k = parentAverage.rect.width / allSize.x;
        // Old clones are removed first so repeated calls do not pile them up.
        UITools.DestroyList(ref averageTemps);
        // One clone per seam, n - 1 of them for n parts.
        for (int i = 0; i < splitNumMin - 1; i++)
        {
            var obj = Instantiate(averageTemp, averageTemp.parent);
            obj.gameObject.SetActive(true);
            averageTemps.Add(obj);
        }
        switch (axis)
        {
            //根据水平拆分的dropdown设置平均，保留间隔
            case GridLayoutGroup.Axis.Horizontal:
                // Grid cells draw the seams at scaled seam width, and the grid spacing is one
                // scaled part width, so consecutive seams sit one part apart.
                averageGlg.cellSize = new Vector2(spacingValue * k, parentAverage.rect.height);
                averageGlg.spacing=new Vector2(((allSize.x + spacingValue) / splitNumMin - spacingValue)*k,0);
                averageGlg.startAxis = GridLayoutGroup.Axis.Horizontal;
                break;
            //根据垂直拆分的dropdown设置平均，保留间隔
            case GridLayoutGroup.Axis.Vertical:
                averageGlg.cellSize = new Vector2(parentAverage.rect.width, spacingValue * k);
                averageGlg.spacing = new Vector2(0,((allSize.y + spacingValue) / splitNumMin - spacingValue) * k);
                averageGlg.startAxis = GridLayoutGroup.Axis.Vertical;
                break;
        }
    }


    private void Confirm()
    {
        if (CallBack != null)
        {
            // The current count is sent before the view closes; with no callback the view only
            // closes.
            CallBack(splitNumMin);
        }
        Close();
    }

    private void Close()
    {
        UIMgr.Instance.Close("SplitAreaView");
    }
}
