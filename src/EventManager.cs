/*
 * Keeps one lazily created EventManager that maps each event name to a combined delegate;
 * registering under an existing name chains the new listener after the ones already there.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Listeners by event name (EventSetting). A plain object, so listeners outlive scene changes.
/// </summary>
public class EventManager
{
    private static EventManager instance;
    public static EventManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EventManager();
            }
            return instance;
        }
    }

    private readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    public void AddEventLintener(string eventName, Action listener)
    {
        if (listeners.ContainsKey(eventName))
        {
            // Delegate += builds a multicast chain, so adding the same listener twice makes it run
            // twice.
            listeners[eventName] += listener;
        }
        else
        {
            listeners.Add(eventName, listener);
        }
    }
}
