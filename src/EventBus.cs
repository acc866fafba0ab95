using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using Pelnevia.Framework;
using Pelnevia.Framework.EventSystem;

/// <summary>
/// Event bus. A class that we use for event handling.
/// This class is a singleton. It's instantiated on first use and its listeners
/// are cleared when a new level is loaded.
/// </summary>
public class EventBus
{
	const int MAX_EVENTS_PER_FRAME = 16;

	/// <summary>
	/// Starting at -1 makes the first Trigger always reset the per-frame counter.
	/// </summary>
	static int m_frameEventsCounter = -1;
	static int m_eventsThisFrame = 0;

	private static EventBus s_instance;

	Dictionary<int, UnityEvent> m_eventDictionary;


	private EventBus()
	{
		m_eventDictionary = new Dictionary<int, UnityEvent>();
	}

	private static EventBus Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new EventBus();
				// On creation the instance subscribes its own clear to OnNewLevelLoaded, so
				// listeners are dropped when a level loads.
				AddListener(CoreEventType.OnNewLevelLoaded, s_instance.ClearAllListenersInstance);
			}
			return s_instance;
		}
	}

	// ========
	// TRIGGERS
	// ========
	// There are overloads for this method to support all different enum-types
	// we have.

	public static void Trigger(CoreEventType ev)
	{
		Trigger((int)ev);
	}

	public static void Trigger(FeedbackStatus ev)
	{
		Trigger((int)ev);
	}

	public static void Trigger(AudioEventType ev)
	{
		Trigger((int)ev);
	}

	public static void Trigger(NavigationTarget ev)
	{
		Trigger((int)ev);
	}

	public static void Trigger(NetworkEventType ev)
	{
		Trigger((int)ev);
	}

	public static void Trigger(EventType_ScreenState ev)
	{
		Trigger((int)ev);
	}

	public static void Trigger(EventType_Analytics ev)
	{
		Trigger((int)ev);
	}

	public static void Trigger(int ev)
	{
		// Clear counter if last event was in another frame
		if (m_frameEventsCounter < Time.frameCount)
		{
			m_eventsThisFrame = 0;
			m_frameEventsCounter = Time.frameCount;
		}

		m_eventsThisFrame++;
		// The 17th trigger in a frame throws before any listener runs. The counter only resets on
		// a later frame, so every further trigger in that frame throws too.
		if (m_eventsThisFrame > MAX_EVENTS_PER_FRAME)
		{
			throw new StackOverflowException("Too many events triggered this frame - all further events will be skipped!"
			   + "\nWanted to trigger: " + GetEventName(ev));
		}

		UnityEvent thisEvent;
		if (Instance.m_eventDictionary.TryGetValue(ev, out thisEvent))
		{
			GameLog.Log(LogCategory.Events, "Trigger: {0}", GetEventName(ev));
			thisEvent.Invoke();
		}
		else
		{
			GameLog.Log(LogCategory.Events, "No listener for event: {0}", GetEventName(ev));
		}
	}

	// ===========
	// ADD LISTENER
	// ===========

	public static void AddListener(CoreEventType ev, UnityAction listener)
	{
		AddListener((int)ev, listener);
	}

	public static void AddListener(FeedbackStatus ev, UnityAction listener)
	{
		AddListener((int)ev, listener);
	}

	public static void AddListener(AudioEventType ev, UnityAction listener)
	{
		AddListener((int)ev, listener);
	}

	public static void AddListener(NavigationTarget ev, UnityAction listener)
	{
		AddListener((int)ev, listener);
	}

	public static void AddListener(NetworkEventType ev, UnityAction listener)
	{
		AddListener((int)ev, listener);
	}

	public static void AddListener(EventType_ScreenState ev, UnityAction listener)
	{
		AddListener((int)ev, listener);
	}

	public static void AddListener(EventType_Analytics ev, UnityAction listener)
	{
		AddListener((int)ev, listener);
	}

	private static void AddListener(int ev, UnityAction listener)
	{
		UnityEvent thisEvent;
		if (Instance.m_eventDictionary.TryGetValue(ev, out thisEvent))
		{
			// Removing before adding means a listener registered twice is still invoked only once.
			thisEvent.RemoveListener(listener);
			thisEvent.AddListener(listener);
		}
		else
		{
			// Create a new event, add the listener and add it to our dictionary
			thisEvent = new UnityEvent();
			thisEvent.AddListener(listener);
			// Keys are plain ints shared by every enum type. Values of different enums must not
			// overlap, or they would share one event.
			Instance.m_eventDictionary.Add(ev, thisEvent);
		}
	}

	// ==============
	// REMOVE LISTENER
	// ==============
	// There are overloads for this method to support all different enum-types
	// we have.

	public static void RemoveListener(CoreEventType ev, UnityAction listener)
	{
		RemoveListener((int)ev, listener);
	}

	public static void RemoveListener(FeedbackStatus ev, UnityAction listener)
	{
		RemoveListener((int)ev, listener);
	}

	public static void RemoveListener(AudioEventType ev, UnityAction listener)
	{
		RemoveListener((int)ev, listener);
	}

	public static void RemoveListener(NavigationTarget ev, UnityAction listener)
	{
		RemoveListener((int)ev, listener);
	}

	public static void RemoveListener(NetworkEventType ev, UnityAction listener)
	{
		RemoveListener((int)ev, listener);
	}

	public static void RemoveListener(EventType_ScreenState ev, UnityAction listener)
	{
		RemoveListener((int)ev, listener);
	}

	public static void RemoveListener(EventType_Analytics ev, UnityAction listener)
	{
		RemoveListener((int)ev, listener);
	}

	private static void RemoveListener(int ev, UnityAction listener)
	{
		UnityEvent thisEvent;
		if (Instance.m_eventDictionary.TryGetValue(ev, out thisEvent))
		{
			thisEvent.RemoveListener(listener);
		}
	}

	// ==============
	// CLEAR LISTENERS
	// ClearAll removes every listener. The instance version is subscribed
	// to our OnNewLevelLoaded-event, again after each clear. This is to make
	// sure we don't let any event listener remain after a scene has been swapped.
	// ==============

	public static void ClearAll()
	{
		var e = Instance.m_eventDictionary.GetEnumerator();
		while(e.MoveNext())
		{
			// Listeners are removed from each event before the dictionary is emptied, so a
			// UnityEvent reference held elsewhere also stops firing.
			e.Current.Value.RemoveAllListeners();
		}
		Instance.m_eventDictionary.Clear();
		AddListener(CoreEventType.OnNewLevelLoaded, s_instance.ClearAllListenersInstance);
	}

	// Instance version
	void ClearAllListenersInstance()
	{
		// Only the dictionary is dropped here; the UnityEvent objects themselves keep their
		// listeners.
		m_eventDictionary.Clear();
		AddListener(CoreEventType.OnNewLevelLoaded, ClearAllListenersInstance);
	}

	// ==============
	// TO STRING
	// Convert event value to string for debugging
	// ==============

	public static string GetEventName(int ev)
	{
		// The name lookup assumes fixed ranges: CoreEventType 0-999, FeedbackStatus 1000-1999,
		// AudioEventType 2000-3999, NavigationTarget 4000-5999, NetworkEventType 6000-8999,
		// EventType_ScreenState 9000-9999, EventType_Analytics 10000-10999.
		if (ev < 0) { return "Unknown event (out of range)"; }
		if (ev < 1000) { return GetEnumName(ev, typeof(CoreEventType)); }
		if (ev < 2000) { return GetEnumName(ev, typeof(FeedbackStatus)); }
		if (ev < 4000) { return GetEnumName(ev, typeof(AudioEventType)); }
		if (ev < 6000) { return GetEnumName(ev, typeof(NavigationTarget)); }
		if (ev < 9000) { return GetEnumName(ev, typeof(NetworkEventType)); }
		if (ev < 10000) { return GetEnumName(ev, typeof(EventType_ScreenState)); }
		if (ev < 11000) { return GetEnumName(ev, typeof(EventType_Analytics)); }
		return "Unknown event (out of range)";
	}

	static string GetEnumName(int ev, Type enumType)
	{
		string name = Enum.GetName(enumType, ev);
		// A value inside a range but not defined in that enum is reported as "Unknown" plus the
		// enum name.
		if (String.IsNullOrEmpty(name)) { return "Unknown " + enumType.Name; }
		return name;
	}
}
