using System;
using System.Collections.Generic;

public delegate void Callback ();
public delegate void Callback<T> (T arg1);
public delegate void Callback<T, U> (T arg1, U arg2);
public delegate void Callback<T, U, V> (T arg1, U arg2, V arg3);

/// <summary>
/// Static events by name. A broadcast reaches every listener added under that name with the same
/// signature; a broadcast nobody listens to does nothing. Listeners may add or remove listeners
/// while a broadcast runs: that broadcast still calls the ones it started with.
/// MessengerHelper calls Cleanup on every level load.
/// </summary>
public static class Messenger
{
	static Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>> ();

	public static void AddListener (string eventType, Callback handler) { Add (eventType, handler); }
	public static void AddListener<T> (string eventType, Callback<T> handler) { Add (eventType, handler); }
	public static void AddListener<T, U> (string eventType, Callback<T, U> handler) { Add (eventType, handler); }
	public static void AddListener<T, U, V> (string eventType, Callback<T, U, V> handler) { Add (eventType, handler); }

	public static void RemoveListener (string eventType, Callback handler) { Remove (eventType, handler); }
	public static void RemoveListener<T> (string eventType, Callback<T> handler) { Remove (eventType, handler); }
	public static void RemoveListener<T, U> (string eventType, Callback<T, U> handler) { Remove (eventType, handler); }
	public static void RemoveListener<T, U, V> (string eventType, Callback<T, U, V> handler) { Remove (eventType, handler); }

	public static void Broadcast (string eventType)
	{
		foreach (Delegate d in Listeners (eventType)) {
			Callback callback = d as Callback;
			if (callback != null) callback ();
		}
	}

	public static void Broadcast<T> (string eventType, T arg1)
	{
		foreach (Delegate d in Listeners (eventType)) {
			Callback<T> callback = d as Callback<T>;
			if (callback != null) callback (arg1);
		}
	}

	public static void Broadcast<T, U> (string eventType, T arg1, U arg2)
	{
		foreach (Delegate d in Listeners (eventType)) {
			Callback<T, U> callback = d as Callback<T, U>;
			if (callback != null) callback (arg1, arg2);
		}
	}

	public static void Broadcast<T, U, V> (string eventType, T arg1, U arg2, V arg3)
	{
		foreach (Delegate d in Listeners (eventType)) {
			Callback<T, U, V> callback = d as Callback<T, U, V>;
			if (callback != null) callback (arg1, arg2, arg3);
		}
	}

	/// <summary>
	/// Drops every listener.
	/// </summary>
	public static void Cleanup ()
	{
		eventTable.Clear ();
	}

	static void Add (string eventType, Delegate handler)
	{
		List<Delegate> list;
		if (!eventTable.TryGetValue (eventType, out list)) {
			list = new List<Delegate> ();
			eventTable.Add (eventType, list);
		}
		list.Add (handler);
	}

	/// <summary>
	/// Removing a listener that was never added does nothing.
	/// </summary>
	static void Remove (string eventType, Delegate handler)
	{
		List<Delegate> list;
		if (eventTable.TryGetValue (eventType, out list)) {
			list.Remove (handler);
			if (list.Count == 0) eventTable.Remove (eventType);
		}
	}

	// A copy, so the listeners that a broadcast calls can change the table.
	static Delegate[] Listeners (string eventType)
	{
		List<Delegate> list;
		return eventTable.TryGetValue (eventType, out list) ? list.ToArray () : new Delegate[0];
	}
}
