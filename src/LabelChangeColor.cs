/*
 * Recolors a Toggle's child text named "Label" whenever the toggle changes. First-level UI uses
 * black when on and white when off; second-level UI uses an orange (1, 0.45, 0) when on and white
 * when off.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelChangeColor : MonoBehaviour
{
    public enum UIType
    {
        Type_Primely,   // 一级UI
        Type_Secondary, // 二级UI
    }
    [SerializeField] public UIType curType;
    Toggle tog;
    Text text;

    private void Awake()
    {
        tog = GetComponent<Toggle>();
        text = transform.Find("Label").GetComponent<Text>();
        Init();
    }

    public void Init()
    {
        // Colors change only on change events, so the label keeps its authored color until the
        // first toggle.
        tog.onValueChanged.AddListener(OnChange);
    }
    private void OnChange(bool isOn)
    {
        switch (curType)
        {
            case UIType.Type_Primely:
                {
                    text.color = isOn ? new Color(0, 0, 0) : new Color(1, 1, 1);
                }
                break;
            case UIType.Type_Secondary:
                {
                    text.color = isOn ? new Color(1, 0.45f, 0) : new Color(1, 1, 1);
                }
                break;
        }
    }
}
