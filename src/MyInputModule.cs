/*
 * An input module that, on each Process call from the EventSystem, sends a custom event carrying a
 * fixed string to every configured target object.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class MyInputModule:BaseInputModule 
{
	public GameObject[] m_TargetObjects;

	override public void Process()
	{

		if (m_TargetObjects == null || m_TargetObjects.Length == 0)
			return;

		foreach(GameObject target in m_TargetObjects)
		{
			// ExecuteEvents delivers the event to ICustomHandler components on the target object.
			ExecuteEvents.Execute<ICustomHandler>(target, new CustomEventData(eventSystem, "Custom Data"), MyCustomEvents.customEventHandler);
		}
	
	}  

}
