/*
 * Toggles raycast blocking on its canvas group around a drag: OnDrag turns it on and OnDragEnd
 * turns it off. As an ICustomHandler it also logs custom event strings.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class VerticalSnap : MonoBehaviour,  ICustomHandler
{

	public CanvasGroup canvasGroup;


	private bool _startDrag=true;




	public void OnDrag()
	{
		OnDragStart ();
		_startDrag = true;
	}

	public void OnDragEnd(){

		Debug.Log ("OnDragEnd");
		OnDragStop ();
		_startDrag = false;
	}


	void OnDragStart(){
		canvasGroup.blocksRaycasts = true;
	}

	void OnDragStop(){

		canvasGroup.blocksRaycasts = false;

	
	}





	public void OnCustomCode(CustomEventData eventData)
	{
		Debug.Log(eventData.m_CustomData);
	}
}
