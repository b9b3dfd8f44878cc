/*
 * Shows a bar's selection state through a CanvasGroup, added if missing, with alpha 0.6 when
 * chosen and 0.3 otherwise.
 */
using UnityEngine;

public class UIVideoRecordCenterDownTimeLineBGGroupItem : MonoBehaviour
{
    [SerializeField] private UnityEngine.UI.Image iamge;
    public void Init(bool b_choose)
    {
        CanvasGroup canvas = ZalreRen.UITools.AddMissingComponent<CanvasGroup>(gameObject);
        if(canvas != null)
        {
            canvas.alpha = b_choose ? 0.6f : 0.3f;
        }
    }
}
