using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide events by EventID. A listener whose object has been destroyed is dropped instead of
/// called.
/// </summary>
public static class EventDispatcherExtension
{
    private static readonly Dictionary<EventID, Action<object>> listeners = new Dictionary<EventID, Action<object>>();

    public static void RegisterListener(this MonoBehaviour listener, EventID eventID, Action<object> callback)
    {
        Action<object> current;
        listeners.TryGetValue(eventID, out current);
        listeners[eventID] = current + callback;
    }

    public static void RemoveListener(this MonoBehaviour listener, EventID eventID, Action<object> callback)
    {
        Action<object> current;
        if (listeners.TryGetValue(eventID, out current))
        {
            listeners[eventID] = current - callback;
        }
    }

    public static void PostEvent(this MonoBehaviour sender, EventID eventID, object param)
    {
        Action<object> current;
        if (!listeners.TryGetValue(eventID, out current) || current == null)
        {
            return;
        }
        foreach (Action<object> callback in current.GetInvocationList())
        {
            var owner = callback.Target as UnityEngine.Object;
            if ((object)owner != null && owner == null)
            {
                sender.RemoveListener(eventID, callback);
            }
            else
            {
                callback(param);
            }
        }
    }
}
