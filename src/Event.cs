/*
 * Defines a custom UI event: a handler interface, an event-data type carrying one string, and the
 * EventFunction that ExecuteEvents uses to call OnCustomCode on each handler it finds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ICustomHandler : IEventSystemHandler
{
	void OnCustomCode(CustomEventData eventData);
}

public class CustomEventData : BaseEventData
{
	public string m_CustomData;
	public CustomEventData(EventSystem eventSystem,string customData) : base(eventSystem)
	{
		m_CustomData = customData;

	}
}

public static class MyCustomEvents
{
	private static void Execute(ICustomHandler handler, BaseEventData eventData)
	{
		// ValidateEventData casts the base event data to CustomEventData before the handler sees
		// it.
		handler.OnCustomCode(ExecuteEvents.ValidateEventData<CustomEventData>(eventData));
	}

	public static ExecuteEvents.EventFunction<ICustomHandler> customEventHandler
	{
		get { return Execute; }
	}
}
