/*
 * Light on/off switch with an edit toggle that opens an editor for the light's colour, intensity
 * and range. Clicks are ignored until Init has run, and clicks on either box only toggle them
 * here. The owner learns of the new on/off state through ActionLightState and supplies the editor
 * through CallOpenLightSubWindowMesh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 光源开关
/// </summary>
public class UICheckBoxLight : MonoBehaviour
{
    public Action<bool> ActionLightState;
    /// <summary>
    /// Receives the current colour, intensity and range, a callback that applies an edited colour,
    /// and a callback for when the editor window closes.
    /// </summary>
    public Action<Color, int, int, Action<Color>, Action> CallOpenLightSubWindowMesh;//窗口打开

    [SerializeField]
    protected UICheckBox checkbox_light;
    [SerializeField]
    protected Image image_light_logo;
    [SerializeField]
    protected UICheckBox tog_light_editor;

    private int intensity;
    private int range;
    /// <summary>
    /// False until Init has set the state, and cleared again during InitUI, so clicks before setup
    /// are ignored.
    /// </summary>
    private bool b_init_ok = false;

    private void Awake()
    {
        tog_light_editor.Init(CheckBoxType.uncheck);
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionLightState = null;
        CallOpenLightSubWindowMesh = null;
    }

    private void InitEvent()
    {
        checkbox_light.ActionClick = FunActionClickState;
        tog_light_editor.ActionClick = FunActionClickEditorState;
    }
    // 光源状态 开启关闭
    private void FunActionClickState()
    {
        // A click before Init does nothing, so the checkbox cannot drift from the stored state
        // before setup.
        if (!b_init_ok)
        {
            return;
        }

        checkbox_light.Click();
        // Reports the checkbox's new state; the private state field keeps the value given to Init.
        ActionLightState?.Invoke(checkbox_light.CheckSelected());
    }
    //光源编辑
    private void FunActionClickEditorState()
    {
        if (!b_init_ok)
        {
            return;
        }
        tog_light_editor.Click();

        //打开编辑窗口
        if (tog_light_editor.CheckSelected())
        {
            // The colour callback updates the stored colour and the logo, but does not report it
            // through ActionLightState.
            CallOpenLightSubWindowMesh?.Invoke(color, intensity, range, (c)=> {
                color = c;
                image_light_logo.color = color;
              }, ()=> {
                  // When the editor closes, the edit toggle is unchecked so the next click opens
                  // the editor again.
                  tog_light_editor.Init(CheckBoxType.uncheck);
              });
        }
        else
        {
            // Clicking the toggle while it is selected just unchecks it; nothing is sent to the
            // owner.
            tog_light_editor.Init(CheckBoxType.uncheck);
        }
    }
    #region 初始化
    private CheckBoxType state = CheckBoxType.uncheck;
    private Color color = Color.white;

    public void Init(CheckBoxType state, Color color, int intensity, int range)
    {
        this.state = state;
        this.color = color;
        this.intensity = intensity;
        this.range = range;
        InitUI();
    }

    private void InitUI()
    {
        b_init_ok = false;
        checkbox_light.Init(state);
        if (state == CheckBoxType.uncheck)
        {
            // An unchecked light dims the logo to 0.6 of white (alpha included) and hides the edit
            // toggle; otherwise the logo shows the light colour.
            image_light_logo.color = Color.white * 0.6f;
            tog_light_editor.gameObject.SetActive(false);
        }
        else
        {
            image_light_logo.color = color;
            tog_light_editor.gameObject.SetActive(true);
        }
        b_init_ok = true;
    }
    #endregion
}
