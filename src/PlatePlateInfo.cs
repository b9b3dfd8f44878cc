/*
 * Shows a Plate2D's length, width and thickness, plus the chamfering of its left-down corner, in
 * input fields, and reports the user's edits through public Action fields. Show stores the plate
 * and rebuilds the panel in a fixed order: remove old listeners, fill the size fields, pick the
 * one chamfering parameter block matching the corner's type, attach listeners, then size the
 * panel. The edit handlers do not write to the plate. They parse the typed text and invoke the
 * matching action, so the subscriber applies the change.
 */
using UnityEngine;
using UnityEngine.UI;
using DrawObjs;
using Data.Common;

public class PlatePlateInfo : UIChooseInfoBase
{
    /// <summary>
    /// Raised when a size field finishes editing; the value is whatever the handler parsed, and it
    /// may be 0.
    /// </summary>
    public System.Action<int> ActionOnChangePlateLength;
    public System.Action<int> ActionOnChangePlateWidth;
    public System.Action<int> ActionOnChangePlateThickness;

    /// <summary>
    /// The type callback is handed straight to uIChamferingGroup; the eight numeric ones are raised
    /// by the OnEndEdit handlers below.
    /// </summary>
    public System.Action<ChamferingType> ActionOnChangeHoleChamferingType;
    public System.Action<int> ActionOnChangeHoleChamferingArcR;
    public System.Action<int> ActionOnChangeHoleChamferingArcNum;
    public System.Action<int> ActionOnChangeHoleChamferingUnArcR;
    public System.Action<int> ActionOnChangeHoleChamferingUnArcNum;
    public System.Action<int> ActionOnChangeHoleChamferingCutPL;
    public System.Action<int> ActionOnChangeHoleChamferingCutNL;
    public System.Action<int> ActionOnChangeHoleChamferingOrthogonalPL;
    public System.Action<int> ActionOnChangeHoleChamferingOrthogonalNL;
    
    /// <summary>
    /// Visibility is switched through alpha and raycast blocking, so the object stays active while
    /// hidden.
    /// </summary>
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private InputField input_length;
    [SerializeField]
    private InputField input_width;
    [SerializeField]
    private InputField input_thickness;

    #region chamfering

    [SerializeField]
    private UIChamferingGroup uIChamferingGroup;

    /// <summary>
    /// Only one of these four parameter blocks is turned on at a time, chosen by the corner's
    /// chamfering type in InitChamferingUI.
    /// </summary>
    [SerializeField]
    private GameObject obj_cham_pam_arc;
    [SerializeField]
    private GameObject obj_cham_pam_un_arc;
    [SerializeField]
    private GameObject obj_cham_pam_cut;
    [SerializeField]
    private GameObject obj_cham_pam_orthogonal; 

    /// <summary>
    /// The list and title are shown only when the plate reports that it can be chamfered.
    /// </summary>
    [SerializeField]
    private GameObject obj_cham_pam_list;
    [SerializeField]
    private GameObject obj_cham_pam_title;


    [SerializeField]
    private InputField input_arc_r;
    [SerializeField]
    private InputField input_arc_num;


    [SerializeField]
    private InputField input_un_arc_r;
    [SerializeField]
    private InputField input_un_arc_num;

    [SerializeField]
    private InputField input_cut_pl;
    [SerializeField]
    private InputField input_cut_nl;

    [SerializeField]
    private InputField input_orthogonal_pl;
    [SerializeField]
    private InputField input_orthogonal_nl;
    #endregion
       
    

    /// <summary>
    /// The plate currently shown, replaced on every Show call. Size values are read from
    /// mng.info.data and chamfering from info.
    /// </summary>
    private Plate2D _data;

    #region show hide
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
    #endregion

    /// <summary>
    /// A null plate is accepted: the guards in the Init steps skip the filling, so the panel
    /// appears with the chamfering blocks hidden.
    /// </summary>
    public void Show(Plate2D _data)
    {
        Show();
        this._data = _data;
        Init();
    }

    private void Init()
    {
        InitUI();
    }
    private void InitUI()
    {
        // Listeners are removed first because InitEvent adds them again on every Show; without
        // this, each edit would invoke the callback once for every earlier Show.
        ClearEvent();
        InitBaseUI();
        InitChamferingUI();
        InitEvent();
        // Runs last, after the chamfering blocks have been turned on or off.
        InitSize();
    }

    /// <summary>
    /// If any link in this chain is null, the three fields keep the text from the previously shown
    /// plate.
    /// </summary>
    private void InitBaseUI()
    {
        if (_data == null
            ||_data.mng == null
            ||_data.mng.info == null
            ||_data.mng.info.data == null)
            return;

        input_length.text = _data.mng.info.data.length.ToString();
        input_width.text = _data.mng.info.data.width.ToString();
        input_thickness.text = _data.mng.info.data.thickness.ToString();
    }
    /// <summary>
    /// Resets every chamfering block so that nothing from the previous plate stays visible.
    /// </summary>
    private void HideChamObjs()
    {
        obj_cham_pam_arc.gameObject.SetActive(false);
        obj_cham_pam_un_arc.gameObject.SetActive(false);
        obj_cham_pam_cut.gameObject.SetActive(false);
        obj_cham_pam_orthogonal.gameObject.SetActive(false);


        obj_cham_pam_list.gameObject.SetActive(false);
        obj_cham_pam_title.gameObject.SetActive(false);
    }


    /// <summary>
    /// Each early return leaves the parameter blocks hidden.
    /// </summary>
    private void InitChamferingUI()
    {
        HideChamObjs();

        if (_data == null
            || _data.info == null)
            return;

        /////注意这里，防止原点类型处理错误进入，只有类型支持倒角才进入这个函数处理
        if (!_data.info.CheckCanChamfering())
            return;//无需处理

        // The list and title are turned on before the corner check, so a plate with no left-down
        // chamfer shows the title with no parameter block under it.
        obj_cham_pam_list.gameObject.SetActive(true);
        obj_cham_pam_title.gameObject.SetActive(true);

        // Only the left-down corner's chamfer is read and shown.
        if(_data.info.cham_leftdown == null
            || _data.info.cham_leftdown.cham == null)
            return;

        // cham.t is cast directly to the enum, and str holds the parameters, which the
        // type-specific ParsingString splits into two ints.
        ChamferingType t = (ChamferingType)_data.info.cham_leftdown.cham.t;
        string str = _data.info.cham_leftdown.cham.str;

        // The group is initialised before the switch, so it reflects the type even when no case
        // matches. For such a type every parameter block stays hidden.
        uIChamferingGroup.Init(t);
        switch (t)
        {
            case ChamferingType.arc:
                {
                    // Both values start at 0 because C# requires ref arguments to be assigned
                    // before the call.
                    int r = 0;
                    int n = 0;
                    ChamferingArc.ParsingString(str, ref r, ref n);
                    input_arc_r.text = r.ToString();
                    input_arc_num.text = n.ToString();
                    obj_cham_pam_arc.gameObject.SetActive(true);
                }
                break;
            case ChamferingType.arc_un:
                {
                    int r = 0;
                    int n = 0;
                    ChamferingArcUn.ParsingString(str, ref r, ref n);
                    input_un_arc_r.text = r.ToString();
                    input_un_arc_num.text = n.ToString();
                    obj_cham_pam_un_arc.gameObject.SetActive(true);
                }
                break;
            case ChamferingType.cut:
                {
                    int pl = 0;
                    int nl = 0;
                    ChamferingCut.ParsingString(str, ref pl, ref nl);
                    input_cut_pl.text = pl.ToString();
                    input_cut_nl.text = nl.ToString();
                    obj_cham_pam_cut.gameObject.SetActive(true);
                }
                break;
            case ChamferingType.orthogonal:
                {
                    int pl = 0;
                    int nl = 0;
                    ChamferingOrthogonal.ParsingString(str, ref pl, ref nl);
                    input_orthogonal_pl.text = pl.ToString();
                    input_orthogonal_nl.text = nl.ToString();
                    obj_cham_pam_orthogonal.gameObject.SetActive(true);
                }
                break;
        }
    }
    /// <summary>
    /// The type callback is assigned rather than added, so repeated Show calls replace it instead
    /// of stacking it.
    /// </summary>
    private void InitEvent()
    {
        input_length.onEndEdit.AddListener(OnEndEditLength);
        input_width.onEndEdit.AddListener(OnEndEditWidth);
        input_thickness.onEndEdit.AddListener(OnEndEditThicknessR);

        uIChamferingGroup.ActionOnChangeType = ActionOnChangeHoleChamferingType;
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
    /// Covers every input listener that InitEvent adds; uIChamferingGroup is left out because its
    /// callback is replaced by assignment.
    /// </summary>
    private void ClearEvent()
    {
        input_length.onEndEdit.RemoveAllListeners();
        input_width.onEndEdit.RemoveAllListeners();
        input_thickness.onEndEdit.RemoveAllListeners();
        input_arc_r.onEndEdit.RemoveAllListeners();
        input_arc_num.onEndEdit.RemoveAllListeners();
        input_un_arc_r.onEndEdit.RemoveAllListeners();
        input_un_arc_num.onEndEdit.RemoveAllListeners();
        input_cut_pl.onEndEdit.RemoveAllListeners();
        input_cut_nl.onEndEdit.RemoveAllListeners();
        input_orthogonal_pl.onEndEdit.RemoveAllListeners();
        input_orthogonal_nl.onEndEdit.RemoveAllListeners();
    }
    /// <summary>
    /// The TryParse result is ignored here: an empty or non-integer entry such as "" or "12.5"
    /// leaves num at 0, and 0 is still sent as the new length. The width and thickness handlers
    /// behave the same way.
    /// </summary>
    private void OnEndEditLength(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        int.TryParse(s, out num);

        ActionOnChangePlateLength?.Invoke(num);
    }
    private void OnEndEditWidth(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        int.TryParse(s, out num);

        ActionOnChangePlateWidth?.Invoke(num);
    }
    private void OnEndEditThicknessR(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        int.TryParse(s, out num);

        ActionOnChangePlateThickness?.Invoke(num);
    }
    /// <summary>
    /// Unlike the size handlers, a failed parse returns without invoking: "" or "abc" sends
    /// nothing, while "15" sends 15. The other seven chamfering handlers follow the same pattern.
    /// </summary>
    private void OnEndEditArcR(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        if (!int.TryParse(s, out num))
            return;

        ActionOnChangeHoleChamferingArcR?.Invoke(num);
    }
    private void OnEndEditArcNum(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        if (!int.TryParse(s, out num))
            return;

        ActionOnChangeHoleChamferingArcNum?.Invoke(num);
    }
    private void OnEndEditUnArcR(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        if (!int.TryParse(s, out num))
            return;

        ActionOnChangeHoleChamferingUnArcR?.Invoke(num);
    }
    private void OnEndEditUnArcNum(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        if (!int.TryParse(s, out num))
            return;

        ActionOnChangeHoleChamferingUnArcNum?.Invoke(num);
    }
    private void OnEndEditCutPL(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        if (!int.TryParse(s, out num))
            return;

        ActionOnChangeHoleChamferingCutPL?.Invoke(num);
    }
    private void OnEndEditCutNL(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        if (!int.TryParse(s, out num))
            return;

        ActionOnChangeHoleChamferingCutNL?.Invoke(num);
    }
    private void OnEndEditOrthogonalPL(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        if (!int.TryParse(s, out num))
            return;

        ActionOnChangeHoleChamferingOrthogonalPL?.Invoke(num);
    }
    private void OnEndEditOrthogonalNL(string s)
    {
        StringHelper.SubString(ref s, 5);
        int num = 0;
        if (!int.TryParse(s, out num))
            return;

        ActionOnChangeHoleChamferingOrthogonalNL?.Invoke(num);
    }
}
