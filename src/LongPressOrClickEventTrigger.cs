/*
 * Turns the pointer events of a UI element into click and long-press events. Pointer down starts a
 * timer that Update checks every frame, and pointer up picks onClick or OnEndLongPress by whether
 * the threshold was reached. All times come from Time.time, so they follow scaled game time.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 长按或点击: a press released before durationThreshold is a click; held that long it raises
/// onLongPress (again every repeatInterval while held when repeat is on) and OnEndLongPress on
/// release. Leaving the button cancels the press.
/// </summary>
public class LongPressOrClickEventTrigger : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [Header("长按判定时长")] public float durationThreshold = 1.0f;
    [Header("长按时重复触发")] public bool repeat;
    public float repeatInterval = 0.1f;

    public UnityEvent onClick = new UnityEvent();
    public UnityEvent onLongPress = new UnityEvent();
    public UnityEvent OnEndLongPress = new UnityEvent();

    bool isPointerDown;
    bool longPressTriggered;
    float timePressStarted;
    float timeLastRepeat;

    private void Update()
    {
        if (!isPointerDown)
        {
            return;
        }
        if (!longPressTriggered)
        {
            // Example: with a threshold of 1.0 and a press at 5.0, the event fires on the first
            // frame at or after 6.0. The repeat clock then starts from that frame.
            if (Time.time - timePressStarted >= durationThreshold)
            {
                longPressTriggered = true;
                timeLastRepeat = Time.time;
                onLongPress.Invoke();
            }
        }
        else if (repeat && Time.time - timeLastRepeat >= repeatInterval)
        {
            timeLastRepeat = Time.time;
            onLongPress.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        timePressStarted = Time.time;
        isPointerDown = true;
        longPressTriggered = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // An up that follows an exit was already handled by OnPointerExit, so it raises nothing,
        // not even a click.
        if (!isPointerDown)
        {
            return;
        }
        isPointerDown = false;
        if (longPressTriggered)
        {
            OnEndLongPress.Invoke();
        }
        else
        {
            onClick.Invoke();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (isPointerDown && longPressTriggered)
        {
            OnEndLongPress.Invoke();
        }
        isPointerDown = false;
    }
}
