/*
 * Logs the string of each custom event it receives as an ICustomHandler.
 */
using UnityEngine;

public class MyCustomMB : MonoBehaviour,ICustomHandler
{
	public void OnCustomCode(CustomEventData eventData)
	{
		Debug.Log(eventData.m_CustomData);
	}
}
