/*
 * Drives a Toggle that has a third, mixed display state. Each value change shows the showForTrue
 * objects when on and the showForFalse objects when off, and hides the mixed indicator.
 * SetThreeState either shows the indicator and hides both lists, or restores the lists from the
 * toggle. The isSet flag keeps changes made by Awake, SetTogState and SetThreeState from reaching
 * the callback given to Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThreeStateToggleCtl : MonoBehaviour
{
    [HideInInspector] public Toggle tog;
    [Header("为真时显示的物体")] public List<GameObject> showForTrue;
    [Header("为假时显示的物体")] public List<GameObject> showForFalse;
    [Header("第三种状态时显示")] public GameObject threeStateShow;

    System.Action<bool> Act_OnChange;

    bool isSet;
    private void Awake()
    {
        isSet = true;
        tog = GetComponent<Toggle>();
        tog.onValueChanged.AddListener(OnChange);
        // Syncs the shown objects with the toggle's starting value.
        OnChange(tog.isOn);
        isSet = false;
    }
    public void SetTogState(bool isOn = false)
    {
        isSet = true;
        tog.isOn = isOn;
        isSet = false;
    }
    public void Init(System.Action<bool> _Act_OnChange)
    {
        Act_OnChange = _Act_OnChange;
    }

    void OnChange(bool isOn)
    {
        if (threeStateShow != null)
        {
            // Any change, including a user click, leaves the mixed state.
            threeStateShow.SetActive(false);
        }
        foreach (var item in showForTrue)
        {
            item.SetActive(isOn);
        }
        foreach (var item in showForFalse)
        {
            item.SetActive(!isOn);
        }
        if (!isSet)
        {
            Act_OnChange?.Invoke(isOn);
        }
    }

    public void SetThreeState(bool isThreeState)
    {
        isSet = true;
        threeStateShow.SetActive(isThreeState);
        if (isThreeState)
        {
            foreach (var item in showForTrue)
            {
                item.SetActive(false);
            }
            foreach (var item in showForFalse)
            {
                item.SetActive(false);
            }
        }
        else if (tog != null)
        {
            OnChange(tog.isOn);
        }
        isSet = false;
    }
}
