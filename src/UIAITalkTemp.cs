/*
 * Talk panel offering two checkboxes that raise ActionChoosedHMBZ and ActionChoosedGuiTi. Init
 * stores the data and state. InitUI then hides every box and marker and shows a subset based on
 * the data's type. For type none it queries the scene's model list and records the result in
 * data.b_choose_model, which later decides the GuiTi box for the image type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAITalkTemp : MonoBehaviour
{
    public Action ActionChoosedHMBZ;
    public Action ActionChoosedGuiTi;
    [SerializeField]
    UIRectListSizeLockHCtrlY target_rect;
    [SerializeField]
    RectTransform rect;
    [SerializeField]
    UICheckBoxNew box_hmbz;
    [SerializeField]
    UICheckBoxNew box_guiti;
    [SerializeField]
    GameObject obj_hmbz;
    [SerializeField]
    GameObject obj_guiti;

    private UIAIContentTaskTemp.State state;
    private TempResultAIImageResultC data;

    private void Awake()
    {
        InitEvent();
    }

    private void OnDestroy()
    {
        ActionChoosedHMBZ = null;
        ActionChoosedGuiTi = null;
    }

    public void Init(TempResultAIImageResultC data, UIAIContentTaskTemp.State state)
    {
        this.data = data;
        this.state = state;

        InitUI();
    }

    /// <summary>
    /// Everything is reset first, so a re-run through NotifiedOnChooseChange starts from a hidden,
    /// unchecked panel. Null data returns before the layout rebuild.
    /// </summary>
    private void InitUI()
    {
        box_hmbz.Init(false);
        box_guiti.Init(false);

        box_hmbz.gameObject.SetActive(false);
        box_guiti.gameObject.SetActive(false);

        obj_hmbz.gameObject.SetActive(false);
        obj_guiti.gameObject.SetActive(false);

        if (data == null)
        {
            return;
        }

        var t = data.GetEType();
        if (t == BelraDor.RequestAIImagePromptC.EType.none)
        {
            var list = AIMng.instance?.GetIAIScene()?.IAIGetChooseModel();
            // A missing or empty model list shows only the HMBZ box and clears b_choose_model. A
            // non-empty list shows both boxes and sets the flag.
            if (list == null || list.Count == 0)
            {
                box_hmbz.gameObject.SetActive(true);
                data.b_choose_model = false;
            }
            else
            {
                box_hmbz.gameObject.SetActive(true);
                box_guiti.gameObject.SetActive(true);
                data.b_choose_model = true;
            }
        }
        else if (t == BelraDor.RequestAIImagePromptC.EType.image)
        {
            box_hmbz.gameObject.SetActive(true);
            // The GuiTi box reappears only if an earlier pass with type none found models.
            box_guiti.gameObject.SetActive(data.b_choose_model);

            obj_hmbz.gameObject.SetActive(true);
        }
        else
        {
            // Any other type, guiti included, shows both boxes and the GuiTi marker.
            box_hmbz.gameObject.SetActive(true);
            box_guiti.gameObject.SetActive(true);

            obj_guiti.gameObject.SetActive(true);
        }

        InitUISize();
    }

    private void InitUISize()
    {
        // target_rect is initialised before the forced rebuild of rect.
        target_rect.Init();
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }

    private void InitEvent()
    {
        box_hmbz.ActionClick = FunClickHMBZ;
        box_guiti.ActionClick = FunClickGuiTi;
    }

    private void FunClickHMBZ()
    {
        ActionChoosedHMBZ?.Invoke();
    }

    private void FunClickGuiTi()
    {
        ActionChoosedGuiTi?.Invoke();
    }

    /// <summary>
    /// Re-runs InitUI, so with type none the model list is queried again and b_choose_model is
    /// refreshed.
    /// </summary>
    public void NotifiedOnChooseChange()
    {
        InitUI();
    }
}
