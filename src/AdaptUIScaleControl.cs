/*
 * Sets this object's local scale uniformly to ScreenAdaptEvent.Instance.fUIScaleValue on every
 * ratio change, through the ChangeScreenRatio subscription made in OnEnable and removed in
 * OnDisable.
 */
using static ScreenAdapt;
using UnityEngine;
using UnityEngine.UI;

public class AdaptUIScaleControl : MonoBehaviour
{

  private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform =transform as RectTransform;
    }

    private void OnDisable()
    {
        ScreenAdaptEvent.Instance.ChangeScreenRatio -= ChangeScreenSize;
    }

    private void OnEnable()
    {
        Debug.Log("1111");
        ScreenAdaptEvent.Instance.ChangeScreenRatio += ChangeScreenSize;

    }

    /// <summary>
    /// The ratio argument is not consulted here; with fUIScaleValue at its initial 1, the scale
    /// becomes (1, 1, 1).
    /// </summary>
    public void ChangeScreenSize(ScreenAdapt.ScreenRatioEnum ratioEnum)
    {
        Debug.Log(ScreenAdaptEvent.Instance.fUIScaleValue);
        rectTransform.localScale = new Vector3(ScreenAdaptEvent.Instance.fUIScaleValue, ScreenAdaptEvent.Instance.fUIScaleValue, ScreenAdaptEvent.Instance.fUIScaleValue);
    }
}
