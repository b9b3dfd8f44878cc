/*
 * Base class for UI panels, with empty virtual hooks for opening, refreshing, stacking changes,
 * messages, animations and closing. Subclasses override only the hooks they need; the rest do
 * nothing.
 */
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public virtual void OnOpen()
    {
    }

    public virtual void OnRefresh()
    {
    }

    public virtual void OnBecomeTopUI(UIType uiType)
    {
    }

    public virtual void OnBecomeSecondaryUI(UIType topUIType, string topUIName)
    {
    }

    public virtual void OnMessage(string msgName, object msgData)
    {
    }
    public virtual void OnAfterPlayOpenAnimation()
    {
    }

    public virtual void OnBeforePlayCloseAnimation()
    {
    }

    public virtual void OnClose()
    {
    }

    public virtual void OnForceClose()
    {
    }
}
