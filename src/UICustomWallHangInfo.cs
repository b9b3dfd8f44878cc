/*
 * Drives a panel that shows the vertical distance between a hang's two lines and passes a typed
 * integer to the height callback given to Show. The value comes from the first item with both
 * lines present; Hide clears the callback.
 */
using System.Collections.Generic;
using DrawObjs;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICustomWallHangInfo : UIChooseInfoBase
{
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private InputField input_h;
    private List<CustomHang> data;
    private System.Action<int> ActionChangeHeight;
    private bool b_init_ok = false;

    void OnDestroy()
    {
        ActionChangeHeight = null;
    }

    void Awake()
    {
        InitEvent();
    }

    /// <summary>
    /// 显示.
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="ActionChangeHeight"></param>
    public void Show(List<CustomHang> _data, System.Action<int> ActionChangeHeight)
    {
        Show();

        data = _data;
        this.ActionChangeHeight = ActionChangeHeight;
        Init();
    }

    /// <summary>
    /// 隐藏.
    /// </summary>
    public void Hide()
    {
        ActionChangeHeight = null;
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// 显示.
    /// </summary>
    void Show()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// 初始化.
    /// </summary>
    void Init()
    {
        // Init keeps b_init_ok false while the field is filled, then activates the panel's
        // GameObject.
        b_init_ok = false;
        InitUI();
        b_init_ok = true;

        gameObject.SetActive(true);
    }

    void InitEvent()
    {
        input_h.onEndEdit.AddListener(OnInputChangeH);
    }

    void InitUI()
    {
        if (data == null)
            return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomHang d_line = data[i];
            if (d_line != null &&
                d_line.line1 != null &&
                d_line.line2 != null)
            {
                // Uses the first complete item. For example, line1.y 200 and line2.y 650 give 450;
                // the result is negative when line2 is lower.
                int h = d_line.line2.y - d_line.line1.y;
                input_h.text = h.ToString();
                break;
            }
        }
        // If no item has both lines, the field keeps its previous text.
        InitSize();
    }

    void OnInputChangeH(string s)
    {
        if (!b_init_ok)
            return;

        if (data == null)
            return;
        int num = 0;
        // Any integer is passed on unclamped, including 0 or negative values. Text that does not
        // parse is ignored.
        if (!int.TryParse(s, out num))
            return;
        if (ActionChangeHeight != null)
            ActionChangeHeight(num);

    }

}
