/*
 * Drives a panel that shows the horizontal distance between a column's two lines and passes a
 * typed integer to the width callback given to Show. The value comes from the first item with both
 * lines present; Hide clears the callback.
 */
using System.Collections.Generic;
using DrawObjs;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UICustomWallLieInfo : UIChooseInfoBase
{
    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private InputField input_w;
    private List<CustomLie> data;
    private System.Action<int> ActionChangeWidth;
    private bool b_init_ok = false;

    void OnDestroy()
    {
        ActionChangeWidth = null;
    }

    void Awake()
    {
        InitEvent();
    }

    /// <summary>
    /// 显示.
    /// </summary>
    /// <param name="_data"></param>
    /// <param name="ActionChangeWidth"></param>
    public void Show(List<CustomLie> _data, System.Action<int> ActionChangeWidth)
    {
        Show();

        data = _data;
        this.ActionChangeWidth = ActionChangeWidth;
        Init();
    }

    /// <summary>
    /// 隐藏.
    /// </summary>
    public void Hide()
    {
        ActionChangeWidth = null;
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
        // b_init_ok stays false while the field is filled, then the panel's GameObject is
        // activated.
        b_init_ok = false;
        InitUI();
        b_init_ok = true;

        gameObject.SetActive(true);
    }

    void InitEvent()
    {
        input_w.onEndEdit.AddListener(OnInputChangeW);
    }

    void InitUI()
    {
        if (data == null)
            return;

        for (int i = 0; i < data.Count; i++)
        {
            CustomLie d_line = data[i];
            if (d_line != null &&
                d_line.line1 != null &&
                d_line.line2 != null)
            {
                // Uses the first complete item. For example, line1.x 100 and line2.x 340 give 240;
                // the result is negative when line2 lies left of line1.
                int w = d_line.line2.x - d_line.line1.x;
                input_w.text = w.ToString();
                break;
            }
        }
        // If no item has both lines, the field keeps its previous text.
        InitSize();
    }

    void OnInputChangeW(string s)
    {
        StringHelper.SubString(ref s, 5);
        if (!b_init_ok)
            return;

        if (data == null)
            return;
        int num = 0;
        // Passed on unclamped, so 0 or negative widths reach the callback. Text that does not
        // parse is ignored.
        if (!int.TryParse(s, out num))
            return;
        if (ActionChangeWidth != null)
            ActionChangeWidth(num);

    }

}
