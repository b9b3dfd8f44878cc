/*
 * Shows the system touch keyboard when a selectable UI element on this object gains focus and
 * hides it when focus is lost, but only in the Windows player while App.Instance.isTouch is set.
 * OpenVirtualKeyboard forwards both calls to one shared static VirtualKeyboard.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFiledSelect : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public void OnDeselect(BaseEventData eventData)
    {
        Debug.Log($"Application.platform={Application.platform}" + $"App.Instance.isTouch= {App.Instance.isTouch}");
        if (Application.platform == RuntimePlatform.WindowsPlayer && App.Instance.isTouch)
        {
            OpenVirtualKeyboard.CloseKeyBoard();
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer && App.Instance.isTouch)
        {
            OpenVirtualKeyboard.OpenKeyBoard();
        }
    }
}

public class OpenVirtualKeyboard
{
    private static VirtualKeyboard vk = new VirtualKeyboard();
    public static void OpenKeyBoard()
    {
        vk.ShowTouchKeyboard();
    }

    public static void CloseKeyBoard()
    {
        vk.HideTouchKeyboard();
    }
}
