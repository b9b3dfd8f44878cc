/*
 * Opens the debug window when this UI element gets two clicks less than Interval (0.5 s) apart,
 * timed with real time so time scale has no effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DubugOpenCtl : MonoBehaviour, IPointerClickHandler{
    private float Interval = 0.5f;
    private float firstClicked = 0.0f;
    private float secondClicked = 0.0f;

    public void OnPointerClick(PointerEventData eventData)
    {
        secondClicked = Time.realtimeSinceStartup;

        if (secondClicked - firstClicked < Interval)
        {
            App.Instance.SetDebugWindows(true);
        }
        else
        {
            firstClicked = secondClicked;
        }
    }
}
