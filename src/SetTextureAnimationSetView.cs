/*
 * Settings panel for the custom animation and the AI robot switch. It mirrors CustomAnimation.Cig
 * into a toggle, a colour swatch and a duration slider, and writes each user change back to that
 * config. Change handlers save to the config and then mostly rebuild the controls with InitUI, so
 * the config decides what is shown. The colour picker opens as a separate page while this panel
 * ignores input.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SetTextureAnimationSetView : UIBase
{
    public Toggle togkg;
    public Button btn_color;
    public Image image_color;
    public Slider slider_time;
    public Button btn_add_time;
    public Button btn_sub_time;
    public Text text_time;
    public GameObject obj_color;
    public GameObject obj_time;
    public Button btn_ok;
    public CanvasGroup canvasgroup;
    public Image b_self;
    public Image b_color;
    public UICheckBoxNew box_ai;
    /// <summary>
    /// Duration bounds in seconds for the +/- buttons; the slider maps 0–1 onto the same 1–10
    /// range.
    /// </summary>
    const float mintime = 1;
    const float maxtime = 10;

    /// <summary>
    /// False while InitUI writes to the controls, so the change events those writes raise aren't
    /// treated as user input.
    /// </summary>
    bool b_init_ok = false;
    public override void OnOpen()
    {
        InitUI();
        InitEvent();
    }
    public override void OnClose()
    {
        base.OnClose();
    }
    /// <summary>
    /// Swaps which background image shows while the colour picker is open.
    /// </summary>
    void OnOpenShowColor(bool b_open)
    {
        b_self.gameObject.SetActive(!b_open);
        b_color.gameObject.SetActive(b_open);
    }

    void InitUI()
    {
        b_init_ok = false;
        CustomAnimation.Cig c = CustomAnimation.Cig.GetConfig();
        // Animation counts as on for any type other than none.
        if (c.an_type != CustomAnimation.AnimationType.none)
        {
            this.togkg.isOn = true;
        }
        else
        {
            this.togkg.isOn = false;
        }


        if (togkg.isOn)
        {
            obj_color.gameObject.SetActive(true);
            obj_time.gameObject.SetActive(true);
            image_color.color = c.an_color_lg;
            // Inverse of the slider handler's f*9+1: a time of 5.5 gives 0.5.
            slider_time.value = (c.an_time - 1) / 9.0f;
            text_time.text = c.an_time.ToString("f1");
        }
        else
        {
            obj_color.gameObject.SetActive(false);
            obj_time.gameObject.SetActive(false);
        }

        box_ai.Init(AIRobot.Cfg.GetConfig().GetAIEnable());


        b_init_ok = true;
    }

    void InitEvent()
    {
        togkg.onValueChanged.AddListener((b) =>
        {
            if (b_init_ok)
            {
                CustomAnimation.Cig c = CustomAnimation.Cig.GetConfig();
                if (b)
                {
                    // Turning the toggle on always selects glossy_round, whatever type was set
                    // before.
                    c.SetAnimationType(CustomAnimation.AnimationType.glossy_round);
                }
                else
                {
                    c.SetAnimationType(CustomAnimation.AnimationType.none);
                }
                InitUI();
            }
        });
        btn_color.onClick.AddListener(() =>
        {
            if (b_init_ok)
            {
                OnOpenShowColor(true);
                // Blocks clicks on this panel until the picker's close callback restores them.
                canvasgroup.blocksRaycasts = false;
                UIMgr.Instance.Open("ColorPanelNewView", false, (obj) =>
                {
                    CustomAnimation.Cig c = CustomAnimation.Cig.GetConfig();
                    obj.GetComponent<ColorPanelNewView>().Init(c.an_color_lg, (_color) =>
                    {
                        // Live preview only; the config is written in the close callback.
                        image_color.color = _color;
                    }, (isChange, _color) =>
                    {
                        OnOpenShowColor(false);
                        image_color.color = _color;
                        c.SetAnimationColorLG(_color);
                        canvasgroup.blocksRaycasts = true;
                    }, false);
                });
            }
        });

        slider_time.onValueChanged.AddListener((f) =>
        {
            if (b_init_ok)
            {
                CustomAnimation.Cig c = CustomAnimation.Cig.GetConfig();
                // Maps 0–1 to 1–10 seconds, so f = 0.25 gives 3.25; InitUI isn't called here, so
                // the slider keeps the user's position.
                c.SetAnimationTime(f * 9 + 1);
                text_time.text = c.an_time.ToString("f1");
            }
        });

        btn_add_time.onClick.AddListener(() =>
        {
            if (b_init_ok)
            {
                CustomAnimation.Cig c = CustomAnimation.Cig.GetConfig();
                float _t = c.an_time + 1;
                // Steps by one second and clamps, so 10 + 1 stays 10 and 1 - 1 stays 1.
                if (_t < mintime)
                {
                    _t = mintime;
                }
                if (_t > maxtime)
                {
                    _t = maxtime;
                }
                c.SetAnimationTime(_t);

                InitUI();
            }
        });

        btn_sub_time.onClick.AddListener(() =>
        {
            if (b_init_ok)
            {
                CustomAnimation.Cig c = CustomAnimation.Cig.GetConfig();

                float _t = c.an_time - 1;
                if (_t < mintime)
                {
                    _t = mintime;
                }
                if (_t > maxtime)
                {
                    _t = maxtime;
                }
                c.SetAnimationTime(_t);
                InitUI();
            }
        });
        btn_ok.onClick.AddListener(() =>
        {
            UIMgr.Instance.Close("SetTextureAnimationSetView");
        });
        box_ai.ActionClick = () =>
        {
            // Flips the stored AI flag, then redraws so the checkbox shows it.
            AIRobot.Cfg.GetConfig().SetAIEanble(!AIRobot.Cfg.GetConfig().GetAIEnable());
            InitUI();
        };
    }



}
