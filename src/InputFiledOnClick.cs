/*
 * Lays an invisible button over an InputField and activates the field when that button is clicked.
 * Start builds a sibling object with the field's anchors, pivot, offsets and rotation, makes it
 * the last sibling so it draws above the field, and gives it a transparent Image and a Button
 * whose click handler calls OnPointerClick.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 输入框点击 按键盘问题
/// </summary>
[DisallowMultipleComponent]
public class InputFiledOnClick : MonoBehaviour
{
    private InputField inputF;
    private Button btnOnClick;
    private GameObject maskBtn;

    void Start()
    {
        inputF = gameObject.GetComponent<InputField>();
        RectTransform rt = transform.GetComponent<RectTransform>();

        if (maskBtn == null)
        {
            maskBtn = new GameObject("NumKeyMask");
        }
        RectTransform mrt = ZalreRen.UITools.AddMissingComponent<RectTransform>(maskBtn);
        maskBtn.transform.SetParent(transform.parent);
        mrt.pivot = rt.pivot;
        mrt.anchorMin = rt.anchorMin;
        mrt.anchorMax = rt.anchorMax;
        mrt.localRotation= rt.localRotation;
        mrt.localScale= Vector3.one;
        mrt.SetAsLastSibling();
        mrt.sizeDelta = new Vector2(rt.rect.width, rt.rect.height);
        mrt.anchoredPosition3D = rt.anchoredPosition3D;
        // The offsets are set last, so the final corners are fixed against the copied anchors and
        // the cover matches the field even when its anchors stretch.
        mrt.offsetMin = rt.offsetMin;
        mrt.offsetMax= rt.offsetMax;
        var mask = ZalreRen.UITools.AddMissingComponent<Image>(maskBtn);
        mask.color = new Color(1, 1, 1, 0);
        btnOnClick = ZalreRen.UITools.AddMissingComponent<Button>(maskBtn);
        btnOnClick.targetGraphic = mask;
        btnOnClick.onClick.AddListener(() =>
        {
            // The null-conditional compare is false when inputF is null, so a missing field is
            // never activated.
            if (inputF?.interactable == true)// 可点击
            {
                if (inputF?.enabled == true)// 开启模式
                {
                    OnPointerClick();
                }
            }
        });
    }
    public void OnPointerClick()
    {
        if (inputF != null)
        {
            inputF.ActivateInputField();
        }
    }
}
