/*
 * Shows the chamfer settings of one plate point in a panel and reports the user's edits through
 * public callbacks. Show stores the data, makes the panel visible and runs InitUI, which drops old
 * listeners, fills the fields for the stored chamfer type, rewires listeners and sizes the panel.
 * Each input field's end-edit handler parses its text to an int and raises its own callback. The
 * panel only reports edits; it never writes them back to the stored data.
 */
using System;
using Data.Common;
using UnityEngine;
using UnityEngine.UI;

public class PlatePointInfo : UIChooseInfoBase
{
    /// <summary>
    /// Subscribers get each parsed value. A field whose text does not parse as an int raises
    /// nothing.
    /// </summary>
    public Action<ChamferingType> ActionOnChangeChamferingType;
    public Action<int> ActionOnChangeChamferingArcR;
    public Action<int> ActionOnChangeChamferingArcNum;
    public Action<int> ActionOnChangeChamferingUnArcR;
    public Action<int> ActionOnChangeChamferingUnArcNum;
    public Action<int> ActionOnChangeChamferingCutPL;
    public Action<int> ActionOnChangeChamferingCutNL;
    public Action<int> ActionOnChangeChamferingOrthogonalPL;
    public Action<int> ActionOnChangeChamferingOrthogonalNL;

    /// <summary>
    /// The panel is hidden and shown through alpha and raycast blocking, so the GameObject stays
    /// active while hidden.
    /// </summary>
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private UIChamferingGroup uIChamferingGroup;//倒角类型
    [SerializeField] private InputField input_arc_r;
    [SerializeField] private InputField input_arc_num;
    [SerializeField] private InputField input_un_arc_r;
    [SerializeField] private InputField input_un_arc_num;
    [SerializeField] private InputField input_cut_pl;
    [SerializeField] private InputField input_cut_nl;
    [SerializeField] private InputField input_orthogonal_pl;
    [SerializeField] private InputField input_orthogonal_nl;
    
    /// <summary>
    /// Set by Show(Plate.Cham). It is read only when the fields are filled.
    /// </summary>
    private Plate.Cham _data;
    
    /// <summary>
    /// Alpha 0 alone would leave the invisible panel catching clicks, so raycast blocking is turned
    /// off as well.
    /// </summary>
    public void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    private void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// Calling this again with new data is expected, because InitUI clears the previous listeners
    /// before adding new ones.
    /// </summary>
    public void Show(Plate.Cham _data)
    {
        Show();
        this._data = _data;
        Init();
    }

    private void Init()
    {
        InitUI();
    }

    /// <summary>
    /// ClearEvent must run before InitEvent. Otherwise every Show would add another copy of each
    /// listener, and one edit would raise its callback several times.
    /// </summary>
    private void InitUI()
    {
        ClearEvent();
        InitChamferingUI();
        InitEvent();
        InitSize();
    }

    /// <summary>
    /// 倒角UI修改
    /// </summary>
    private void InitChamferingUI()
    {
        // With no data the panel is left as it was, including the chamfer group selection and any
        // old field text.
        if (_data == null || _data.cham == null)
        {
            return;
        }
        // Only the pair of fields that matches this type is refreshed. The other fields keep
        // whatever text they had before.
        ChamferingType chamferingType = (ChamferingType)_data.cham.t;
        string chamferingValue = _data.cham.str;
        uIChamferingGroup.Init(_data.chamtype);
        switch (chamferingType)
        {
            case ChamferingType.arc:
                {
                    // Both values start at 0 because ref arguments must be assigned first. If the
                    // parser leaves them alone, the fields show "0". If it yields r=10 and num=4,
                    // they show "10" and "4".
                    int r = 0;
                    int num = 0;
                    ChamferingArc.ParsingString(chamferingValue, ref r, ref num);
                    input_arc_r.text = r.ToString();
                    input_arc_num.text = num.ToString();
                }
                break;
            case ChamferingType.arc_un:
                {
                    int r = 0;
                    int num = 0;
                    ChamferingArcUn.ParsingString(chamferingValue, ref r, ref num);
                    input_un_arc_r.text = r.ToString();
                    input_un_arc_num.text = num.ToString();
                }
                break;
            case ChamferingType.cut:
                {
                    int pl = 0;
                    int nl = 0;
                    ChamferingCut.ParsingString(chamferingValue, ref pl, ref nl);
                    input_cut_pl.text = pl.ToString();
                    input_cut_nl.text = nl.ToString();
                }
                break;
            case ChamferingType.orthogonal:
                {
                    int pl = 0;
                    int nl = 0;
                    ChamferingOrthogonal.ParsingString(chamferingValue, ref pl, ref nl);
                    input_orthogonal_pl.text = pl.ToString();
                    input_orthogonal_nl.text = nl.ToString();
                }
                break;
            // The none type fills no fields.
            case ChamferingType.none:
                break;
        }
    }

    private void InitEvent()
    {
        // This copies the delegate as it is now. A callback assigned to
        // ActionOnChangeChamferingType after Show does not reach the group until the next Show.
        uIChamferingGroup.ActionOnChangeType = ActionOnChangeChamferingType;
        input_arc_r.onEndEdit.AddListener(OnEndEditArcR);
        input_arc_num.onEndEdit.AddListener(OnEndEditArcNum);
        input_un_arc_r.onEndEdit.AddListener(OnEndEditUnArcR);
        input_un_arc_num.onEndEdit.AddListener(OnEndEditUnArcNum);
        input_cut_pl.onEndEdit.AddListener(OnEndEditCutPL);
        input_cut_nl.onEndEdit.AddListener(OnEndEditCutNL);
        input_orthogonal_pl.onEndEdit.AddListener(OnEndEditOrthogonalPL);
        input_orthogonal_nl.onEndEdit.AddListener(OnEndEditOrthogonalNL);
    }

    /// <summary>
    /// The type callback is set to null, and all listeners on each field are removed. This includes
    /// any listeners added elsewhere.
    /// </summary>
    private void ClearEvent()
    {
        uIChamferingGroup.ActionOnChangeType = null;
        input_arc_r.onEndEdit.RemoveAllListeners();
        input_arc_num.onEndEdit.RemoveAllListeners();
        input_un_arc_r.onEndEdit.RemoveAllListeners();
        input_un_arc_num.onEndEdit.RemoveAllListeners();
        input_cut_pl.onEndEdit.RemoveAllListeners();
        input_cut_nl.onEndEdit.RemoveAllListeners();
        input_orthogonal_pl.onEndEdit.RemoveAllListeners();
        input_orthogonal_nl.onEndEdit.RemoveAllListeners();
    }

    #region 倒角事件

    /// <summary>
    /// Every handler follows the same steps: pass the text through StringHelper.SubString with 5,
    /// parse it, then raise its callback only when parsing succeeds.
    /// </summary>
    private void OnEndEditArcR(string s)
    {
        StringHelper.SubString(ref s, 5);
        int value = 0;
        // TryParse fails on empty text, letters or values outside the int range. For example, ""
        // or "abc" is dropped silently and the user's text stays in the field.
        bool isOk = int.TryParse(s, out value);
        if (isOk == false)
        {
            return;
        }
        // The null-conditional call lets the panel run with no subscriber attached.
        ActionOnChangeChamferingArcR?.Invoke(value);
    }
    private void OnEndEditArcNum(string s)
    {
        StringHelper.SubString(ref s, 5);
        int value = 0;
        bool isOk = int.TryParse(s, out value);
        if (isOk == false)
        {
            return;
        }
        ActionOnChangeChamferingArcNum?.Invoke(value);
    }
    private void OnEndEditUnArcR(string s)
    {
        StringHelper.SubString(ref s, 5);
        int value = 0;
        bool isOk = int.TryParse(s, out value);
        if (isOk == false)
        {
            return;
        }
        ActionOnChangeChamferingUnArcR?.Invoke(value);
    }
    private void OnEndEditUnArcNum(string s)
    {
        StringHelper.SubString(ref s, 5);
        int value = 0;
        bool isOk = int.TryParse(s, out value);
        if (isOk == false)
        {
            return;
        }
        ActionOnChangeChamferingUnArcNum?.Invoke(value);
    }
    private void OnEndEditCutPL(string s)
    {
        StringHelper.SubString(ref s, 5);
        int value = 0;
        bool isOk = int.TryParse(s, out value);
        if (isOk == false)
        {
            return;
        }
        ActionOnChangeChamferingCutPL?.Invoke(value);
    }
    private void OnEndEditCutNL(string s)
    {
        StringHelper.SubString(ref s, 5);
        int value = 0;
        bool isOk = int.TryParse(s, out value);
        if (isOk == false)
        {
            return;
        }
        ActionOnChangeChamferingCutNL?.Invoke(value);
    }
    private void OnEndEditOrthogonalPL(string s)
    {
        StringHelper.SubString(ref s, 5);
        int value = 0;
        bool isOk = int.TryParse(s, out value);
        if (isOk == false)
        {
            return;
        }
        ActionOnChangeChamferingOrthogonalPL?.Invoke(value);
    }
    /// <summary>
    /// This handler is the counterpart of OnEndEditOrthogonalPL for the second orthogonal field.
    /// </summary>
    private void OnEndEditOrthogonalNL(string s)
    {
        StringHelper.SubString(ref s, 5);
        int value = 0;
        bool isOk = int.TryParse(s, out value);
        if (isOk == false)
        {
            return;
        }
        ActionOnChangeChamferingOrthogonalNL?.Invoke(value);
    }

    #endregion
}
