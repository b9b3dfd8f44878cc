/*
 * Edits a group of selected array-item holes through a panel. Show stores the list, sets a
 * tri-state show/hide checkbox from the items' hide flags, fills the fields from the first item
 * only and then binds the listeners. Each edit is parsed, clamped and sent out through the Action
 * fields. The whole group is described by one value per field, even if its items differ. b_init_ok
 * ignores checkbox clicks until the rebuild has finished.
 */
using DG.Tweening;
using DrawObjs;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlateHoleZhenLieItemInfo : UIChooseInfoBase
{
    [SerializeField]
    CanvasGroup canvasGroup;
    [SerializeField]
    protected UICheckBox checkbox_showHole;
    [SerializeField]
    InputField input_posx;
    [SerializeField]
    InputField input_posy;
    [SerializeField]
    InputField input_angel;
    [SerializeField]
    InputField input_zoom;

    /// <summary>
    /// Receives true only when the checkbox ends up selected after a click.
    /// </summary>
    public Action<bool> ActionOnChangeHoleZhenLieItemHide;

    public Action<int> ActionOnChangeHoleZhenLieItemPosX;
    public Action<int> ActionOnChangeHoleZhenLieItemPosY;
    public Action<int> ActionOnChangeHoleZhenLieItemAngle;
    public Action<int> ActionOnChangeHoleZhenLieItemZoom;
    private void Awake()
    {
    }
    public void Hide()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }
    void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }
    List<PlateHoleZhenLieItem2D> _data;
    public void Show(List<PlateHoleZhenLieItem2D> _data)
    {
        Show();
        this._data = _data;
        Init();
    }
    void Init()
    {
        InitUI();
    }
    /// <summary>
    /// Is false while InitUI rebuilds the panel, so OnClcikShowHide ignores clicks until the
    /// listeners are bound again.
    /// </summary>
    bool b_init_ok = false;
    void InitUI()
    {
        b_init_ok = false;
        ClearEvent();
        InitUIBase();
        InitEvent();
        b_init_ok = true;
        InitSize();
    }

    void InitUIBase()
    {
        if(_data==null)
        {
            return;
        }
        InitUIShowHide();
        InitUIParmeters();
    }
    /// <summary>
    /// Finds the tri-state: all items hidden gives selected, none hidden gives uncheck, and a mix
    /// gives Part_of_the_selected. Null items are skipped, and the loop stops as soon as both kinds
    /// are seen. An empty list gives uncheck.
    /// </summary>
    void InitUIShowHide()
    {
        bool b_hide = false;
        bool b_show = false;
        if (checkbox_showHole == null)
        {
            return;
        }
        CheckBoxType type = CheckBoxType.uncheck;
        if (_data != null)
        {
            for(int i =0;i< _data.Count;i++)
            {
                if(_data[i] != null)
                {
                    if(_data[i].GetHide())
                    {
                        b_hide = true;
                    }
                    else
                    {
                        b_show = true;
                    }
                    if(b_hide&&b_show)
                    {
                        break;
                    }
                }
            }
            if(!b_hide)
            {
                type = CheckBoxType.uncheck;
            }
            else if (b_show)
            {
                type = CheckBoxType.Part_of_the_selected;
            }
            else
            {
                type = CheckBoxType.selected;
            }
        }
        checkbox_showHole.SetState(type);
    }
    /// <summary>
    /// Fills the fields from the first item. When the list is empty or its first item is null, the
    /// fields show 0, 0, 0 and a zoom of 1.
    /// </summary>
    void InitUIParmeters()
    {
        PlateHoleZhenLieItem2D t = null;
        if(_data != null)
        {
            if(_data.Count>0)
            {
                t = _data[0];
            }
        }
        if(t == null)
        {
            input_posx.text = 0 + "";
            input_posy.text = 0 + "";
            input_angel.text = 0 + "";
            input_zoom.text = 1 + "";
        }
        else
        {
            input_posx.text = t.GetDposX() + "";
            input_posy.text = t.GetDposY() + "";
            input_angel.text = t.GetAngel() + "";
            input_zoom.text = t.GetZoom() + "";
        }
    }
    void InitEvent()
    {
        input_posx.onEndEdit.AddListener(OnEndEditPosX);
        input_posy.onEndEdit.AddListener(OnEndEditPosY);
        input_angel.onEndEdit.AddListener(OnEndEditAngle);
        input_zoom.onEndEdit.AddListener(OnEndEditZoom);

        checkbox_showHole.btn.onClick.AddListener(OnClcikShowHide);
    }
    void ClearEvent()
    {
        input_posx.onEndEdit.RemoveAllListeners();
        input_posy.onEndEdit.RemoveAllListeners();
        input_angel.onEndEdit.RemoveAllListeners();
        input_zoom.onEndEdit.RemoveAllListeners();

        checkbox_showHole.btn.onClick.RemoveAllListeners();
    }
    /// <summary>
    /// Reads the type after Click, so the action receives the state the click produced. Any state
    /// other than selected sends false.
    /// </summary>
    void OnClcikShowHide()
    {
        if(!b_init_ok) { return; }
        checkbox_showHole.Click();
        bool b = false;
        if (checkbox_showHole.type == CheckBoxType.selected)
        {
            b = true;
        }
        else
        {
            b = false;
        }
        if(ActionOnChangeHoleZhenLieItemHide != null)
        {
            ActionOnChangeHoleZhenLieItemHide(b);
        }
    }
    /// <summary>
    /// The value is parsed as an int, so "12.5" is rejected and nothing is sent. It is clamped to
    /// ±5000, and RoundToInt leaves it unchanged.
    /// </summary>
    void OnEndEditPosX(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        if (i < -5000)
        {
            i = -5000;
        }
        if (i > 5000)
        {
            i = 5000;
        }
        if (ActionOnChangeHoleZhenLieItemPosX != null)
        {
            ActionOnChangeHoleZhenLieItemPosX(Mathf.RoundToInt(i));
        }
    }
    void OnEndEditPosY(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        if (i < -5000)
        {
            i = -5000;
        }
        if (i > 5000)
        {
            i = 5000;
        }
        if (ActionOnChangeHoleZhenLieItemPosY != null)
        {
            ActionOnChangeHoleZhenLieItemPosY(Mathf.RoundToInt(i));
        }
    }
    /// <summary>
    /// The angle is not clamped, so any integer that parses is passed on.
    /// </summary>
    void OnEndEditAngle(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        if (ActionOnChangeHoleZhenLieItemAngle != null)
        {
            ActionOnChangeHoleZhenLieItemAngle(i);
        }
    }
    /// <summary>
    /// The sign is dropped and the zoom is clamped to 1–1000; for example, "0" becomes 1.
    /// </summary>
    void OnEndEditZoom(string s)
    {
        StringHelper.SubString(ref s, 5);
        int i = 0;
        if (!int.TryParse(s, out i))
        {
            return;
        }
        i = Mathf.Abs(i);
        if (i < 1)
        {
            i = 1;
        }
        if (i > 1000)
        {
            i = 1000;
        }
        if (ActionOnChangeHoleZhenLieItemZoom != null)
        {
            ActionOnChangeHoleZhenLieItemZoom(i);
        }
    }
}
