using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named events between the game's parts. The scene holds one EventManager; the static methods
/// reach that scene's instance, so a scene built anew starts with no listeners.
/// </summary>
public class EventManager : MonoBehaviour
{
	public class BaseEventArgs
	{
	}

	private Dictionary<string, System.Action<BaseEventArgs>> eventDictionary;

	private static EventManager eventManager;

	public static EventManager instance
	{
		get
		{
			if (!eventManager)
			{
				eventManager = FindObjectOfType<EventManager>();

				if (!eventManager)
				{
					Debug.LogError("There needs to be one active EventManager script on a GameObject in your scene.");
				}
				else
				{
					eventManager.Init();
				}
			}

			return eventManager;
		}
	}

	void Init()
	{
		if (eventDictionary == null)
		{
			eventDictionary = new Dictionary<string, System.Action<BaseEventArgs>>();
		}
	}

	public static void StartListening(string eventName, System.Action<BaseEventArgs> listener)
	{
		if (instance == null) return;

		System.Action<BaseEventArgs> thisEvent;
		instance.eventDictionary.TryGetValue(eventName, out thisEvent);
		// A listener is added once; adding it again changes nothing.
		if (thisEvent != null && System.Array.IndexOf(thisEvent.GetInvocationList(), listener) >= 0) return;
		instance.eventDictionary[eventName] = thisEvent + listener;
	}

	public static void StopListening(string eventName, System.Action<BaseEventArgs> listener)
	{
		if (eventManager == null) return;

		System.Action<BaseEventArgs> thisEvent;
		if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
		{
			instance.eventDictionary[eventName] = thisEvent - listener;
		}
	}

	// A delegate is invoked as it stood when the event fired, so listeners added or removed by a
	// handler count from the next trigger.
	public static void TriggerEvent(string eventName, BaseEventArgs args)
	{
		if (instance == null) return;

		System.Action<BaseEventArgs> thisEvent;
		if (instance.eventDictionary.TryGetValue(eventName, out thisEvent) && thisEvent != null)
		{
			thisEvent(args);
		}
	}
}
