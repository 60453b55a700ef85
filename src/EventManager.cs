using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Relays the game's events to every enabled SendMessageOnEvent listening for them. Listeners
/// join while enabled and leave when disabled or destroyed.
/// </summary>
public static class EventManager
{
	static readonly List<SendMessageOnEvent> listeners = new List<SendMessageOnEvent>();

	internal static void Register(SendMessageOnEvent listener)
	{
		if (!listeners.Contains(listener))
			listeners.Add(listener);
	}

	internal static void Unregister(SendMessageOnEvent listener)
	{
		listeners.Remove(listener);
	}

	/// <summary>
	/// Sends the event to its listeners. args is null (no payload), { value }, or
	/// { value, SendMessageOptions }.
	/// </summary>
	public static void Push(string evt, object[] args)
	{
		// Listeners that were destroyed without leaving (a world torn down at once) are dropped.
		listeners.RemoveAll(l => null == l);
		// A handler may add or remove listeners, so the list is copied first; one that leaves
		// during the push is skipped.
		foreach (SendMessageOnEvent listener in listeners.ToArray())
		{
			if (listener && listeners.Contains(listener) && evt == listener.EventName)
				listener.Deliver(args);
		}
	}
}
