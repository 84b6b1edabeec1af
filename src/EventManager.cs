using System;
using System.Collections.Generic;

/// <summary>
/// Local events by name, on this machine only; the network goes through RPCs. Every handler takes the
/// arguments of the TriggerEvent that raised it.
/// </summary>
public static class EventManager
{
    static readonly Dictionary<string, Action<object[]>> events = new Dictionary<string, Action<object[]>>();

    public static void StartListening(string eventName, Action<object[]> listener)
    {
        Action<object[]> listeners;
        events.TryGetValue(eventName, out listeners);
        events[eventName] = listeners + listener;
    }

    public static void StopListening(string eventName, Action<object[]> listener)
    {
        Action<object[]> listeners;
        if (events.TryGetValue(eventName, out listeners))
        {
            events[eventName] = listeners - listener;
        }
    }

    /// <summary>
    /// Listeners get the arguments as given, so a lone null arrives as null. The listeners of a raise
    /// are those listening when it began: one that starts or stops listening meanwhile counts from the
    /// next raise.
    /// </summary>
    public static void TriggerEvent(string eventName, params object[] args)
    {
        Action<object[]> listeners;
        if (events.TryGetValue(eventName, out listeners) && listeners != null)
        {
            listeners(args);
        }
    }
}
