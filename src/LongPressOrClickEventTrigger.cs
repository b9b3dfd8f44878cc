using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Tells a click from a long press: held past durationThreshold it raises onLongPress once, and
/// OnEndLongPress on release; released earlier it raises onClick. Leaving the control cancels.
/// </summary>
public class LongPressOrClickEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public float durationThreshold = 0.5f;

    public UnityEvent onClick = new UnityEvent();
    public UnityEvent onLongPress = new UnityEvent();
    public UnityEvent OnEndLongPress = new UnityEvent();

    private bool isPointerDown = false;
    private bool longPressTriggered = false;
    private float timePressStarted;

    private void Update()
    {
        if (isPointerDown && !longPressTriggered && Time.time - timePressStarted > durationThreshold)
        {
            longPressTriggered = true;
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
