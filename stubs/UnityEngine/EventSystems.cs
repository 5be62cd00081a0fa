// Unity engine stand-in: the event system (EventSystem, input module, event data, handlers, ExecuteEvents, EventTrigger).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive () { return isActiveAndEnabled; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit (BaseEventData eventData); }

	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData (EventSystem eventSystem) { m_EventSystem = eventSystem; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData (EventSystem eventSystem) : base (eventSystem) { }
	}

	/// <summary>Each frame runs its input module's Process, as Unity's does.</summary>
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		void OnEnable () { current = this; }
		void OnDisable ()
		{
			if (current == this)
				current = null;
		}
		void Update ()
		{
			foreach (var m in GetComponents<BaseInputModule> ())
				if (m.IsActive ()) {
					Engine.Guard (m.Process);
					break;
				}
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		protected EventSystem eventSystem { get { return GetComponent<EventSystem> (); } }
		public abstract void Process ();
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1> (T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T> (BaseEventData data) where T : class
		{
			if (!(data is T))
				throw new ArgumentException (string.Format ("Invalid type: {0} passed to event expecting {1}", data?.GetType (), typeof (T)));
			return data as T;
		}

		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick (ValidateEventData<PointerEventData> (e));
		public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, e) => h.OnSubmit (e);

		/// <summary>Calls functor on each active and enabled handler of type T on target; an exception is logged. True when one was found.</summary>
		public static bool Execute<T> (GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null)
				return false;
			var found = false;
			foreach (var c in target.GetComponents<T> ())
				if (!(c is Behaviour b) || b.isActiveAndEnabled) {
					found = true;
					Engine.Guard (() => functor (c, eventData));
				}
			return found;
		}
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

	/// <summary>
	/// Unlike Unity's EventTrigger, which handles every event type listed in EventTriggerType, this
	/// stub implements only the click and submit handlers, so entries with any other eventID are
	/// never invoked.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerClickHandler, ISubmitHandler
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent ();
		}
		List<Entry> m_Delegates = new List<Entry> ();
		public List<Entry> triggers { get { return m_Delegates; } set { m_Delegates = value; } }

		void Execute (EventTriggerType id, BaseEventData eventData)
		{
			foreach (var e in m_Delegates.ToArray ())
				if (e.eventID == id)
					e.callback.Invoke (eventData);
		}
		public virtual void OnPointerClick (PointerEventData eventData) { Execute (EventTriggerType.PointerClick, eventData); }
		public virtual void OnSubmit (BaseEventData eventData) { Execute (EventTriggerType.Submit, eventData); }
	}
}
