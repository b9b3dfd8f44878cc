/*
 * Edits ruler settings, the font size and label colour, on a private copy. Open deep-copies the
 * caller's data and shows the panel. Confirm passes the edited copy to the callback and hides the
 * panel, cancel just hides it, and reset replaces the copy with new default data.
 */
using BelraDor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SetRulerInfo : MonoBehaviour
{
    public Button btnSubFont;
    public InputField inputFont;
    public Button btnAddFont;

    public Button btnLabelColor;
    Image _imageLable;
    /// <summary>
    /// Looks up the button's Image on first use and caches it.
    /// </summary>
    Image GetImageLable
    {
        get
        {
            if (_imageLable == null)
            {
                _imageLable = btnLabelColor.GetComponent<Image>();
            }
            return _imageLable;
        }
    }

    public Button btnReset;
    public Button btnCancel;
    public Button btnAffirm;

    public CADRulerData rulerData = new CADRulerData();

    public Action<CADRulerData> CallBack;

    public void Awake()
    {
        btnCancel.onClick.AddListener(Close);
        btnAffirm.onClick.AddListener(Affirm);
        inputFont.onEndEdit.AddListener(SetFont);
        btnSubFont.onClick.AddListener(SubFont);
        btnAddFont.onClick.AddListener(AddFont);
        btnLabelColor.onClick.AddListener(LabelColor);

        btnReset.onClick.AddListener(ResetData);
    }

    void ResetData()
    {
        rulerData = new CADRulerData();
        Init();
    }

    void LabelColor()
    {
        UIMgr.Instance.Open("ColorPanelNewView", false, (obj) =>
        {
            obj.GetComponent<ColorPanelNewView>().Init(GetImageLable.color,
                (_color) =>
                {
                    // Unity's overloaded == is true for a destroyed component, so a colour
                    // callback that arrives after this panel is destroyed does nothing. The first
                    // callback applies each colour as it is picked; the second applies the final
                    // colour only when it changed.
                    if (this == null) return;
                    SetColor(_color);
                    rulerData.SetColor(_color);
                }, 
                (isChange, _color) =>
                {
                    if (this == null) return;
                    if (isChange)
                    {
                        SetColor(_color);
                        rulerData.SetColor(_color);
                    }
                });
        });
    }
    void SubFont()
    {
        // Goes through SetFont, so a step from the buttons passes the same InputValueRange check
        // as typed input.
        SetFont((rulerData.fontSize - 1).ToString());
    }

    void AddFont()
    {
        SetFont((rulerData.fontSize + 1).ToString());
    }

    /// <summary>
    /// Set while SetFont writes the field's text, so any end-edit event raised by that write
    /// returns at once instead of running SetFont again.
    /// </summary>
    bool isSet = false;
    void SetFont(string arg0)
    {
        if (isSet) return;

        int font = CommFun.CommFuns.InputValueRange(arg0, 10, 20, 14);

        rulerData.fontSize = font;

        isSet = true;
        inputFont.text = font.ToString();
        isSet = false;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Affirm()
    {
        CallBack?.Invoke(rulerData);
        Close();
    }

    public void Open(CADRulerData _rulerData, Action<CADRulerData> _CallBack)
    {
        // Works on a deep copy, so edits never touch the caller's object until Affirm hands it
        // back.
        rulerData = CommFun.CommFuns.DeepCopyJson(_rulerData);
        Init();

        CallBack = _CallBack;
        gameObject.SetActive(true);
    }

    void Init()
    {
        inputFont.text = rulerData.fontSize.ToString();
        SetColor(rulerData.GetColor());
    }

    void SetColor(Color color)
    {
        GetImageLable.color = color;
    }
}
