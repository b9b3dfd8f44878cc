using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one set of objects while the toggle is on and the other while it is off. Init applies
/// the current isOn at once, for code that sets isOn before the toggle's listeners run.
/// </summary>
[RequireComponent(typeof(Toggle))]
public class ToggleShowCtl : MonoBehaviour
{
    [Header("为真时显示的物体")] public List<GameObject> showForTrue = new List<GameObject>();
    [Header("为假时显示的物体")] public List<GameObject> showForFalse = new List<GameObject>();

    Toggle tog;

    private void Awake()
    {
        tog = GetComponent<Toggle>();
        tog.onValueChanged.AddListener(OnChange);
        OnChange(tog.isOn);
    }

    public void Init()
    {
        if (tog == null)
        {
            tog = GetComponent<Toggle>();
        }
        OnChange(tog.isOn);
    }

    void OnChange(bool isOn)
    {
        foreach (var item in showForTrue)
        {
            item.SetActive(isOn);
        }
        foreach (var item in showForFalse)
        {
            item.SetActive(!isOn);
        }
    }
}
