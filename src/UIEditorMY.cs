/*
 * Relays the return button, height slider and on-screen rocker to ActionRetrurn,
 * ActionChangeHeight and ActionDragRocker, and drops them while InitUI runs. InitUI sets the
 * slider from the current control's player height ratio when that control is an EditorControlMY.
 * It shows the rocker only on touch devices and refreshes the AI icon. The icon is refreshed again
 * whenever UIAIIcon raises OnActionShowChange while this panel is enabled. Clicking the icon
 * forwards to UIAIIcon.instance.ActionClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 编辑器上下左右控制界面一部分根节点
/// (摇杆，滑动条)
/// </summary>
public class UIEditorMY : MonoBehaviour
{
    public Action ActionRetrurn;
    public Action<float> ActionChangeHeight;
    public Action<Vector2> ActionDragRocker;

    [SerializeField]
    private Button btn_return;
    [SerializeField]
    private Slider slider_height;
    [SerializeField]
    private UIEditorSceneHouseRocker HouseRocker;
    [SerializeField]
    private UICheckBoxNew ui_icon;

    private bool b_init_ok = true;
    private EditorControlMng con;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionRetrurn = null;
        ActionChangeHeight = null;
        ActionDragRocker = null;
    }

    private void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so the static event never
        // refreshes a disabled or destroyed panel.
        UIAIIcon.OnActionShowChange += FunOnActionShowChange;
    }

    private void OnDisable()
    {
        UIAIIcon.OnActionShowChange -= FunOnActionShowChange;
    }

    // Ai图标显隐变化监听方法
    private void FunOnActionShowChange(bool b)
    {
        InitUIAI();
    }

    private void InitEvent()
    {
        btn_return.onClick.AddListener(OnClickReturn);
        slider_height.onValueChanged.AddListener(OnChangeSliderHeight);
        HouseRocker.ActionDragRocker = OnDragRocker;
        ui_icon.ActionClick = ()=>{
            UIAIIcon.instance?.ActionClick?.Invoke();
        };
    }

    private void OnClickReturn()
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionRetrurn?.Invoke();
    }

    private void OnChangeSliderHeight(float f)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionChangeHeight?.Invoke(f);
    }

    private void OnDragRocker(Vector2 dir)
    {
        if (!b_init_ok)
        {
            return;
        }
        ActionDragRocker?.Invoke(dir);
    }

    public void InitUI(EditorControlMng con)
    {
        this.con = con;
        // Setting slider_height.value raises onValueChanged, so the flag stays false here to keep
        // that programmatic change from being sent out as a user height change.
        b_init_ok = false;
        InitUISlider(con);
        InitUIDragRocker();
        InitUIAI();
        b_init_ok = true;
    }

    /// <summary>
    /// 初始化ui滑动条
    /// </summary>
    /// <param name="con"></param>
    private void InitUISlider(EditorControlMng con)
    {
        if (con == null)
        {
            return;
        }
        // A current control of any other type leaves the slider at its previous value.
        EditorControlMY mycon = con.curent_control as EditorControlMY;
        if (mycon == null)
        {
            return;
        }
        slider_height.value = mycon.GetPlayerHeightBL();
    }

    private void InitUIDragRocker()
    {
        HouseRocker.gameObject.SetActive(App.Instance.isTouch);
    }

    private void InitUIAI()
    {
        bool show = false;
        // The icon shows only if the manager allows AI and the shared UIAIIcon exists and is
        // active in the hierarchy; otherwise it is hidden.
        if (con != null && con.IAICheckShowAI() && UIAIIcon.instance != null)
        {
            show = UIAIIcon.instance.gameObject.activeInHierarchy;
        }
        ui_icon.gameObject.SetActive(show);
    }
}
