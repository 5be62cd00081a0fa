/*
 * Shows a chat line in a bubble and deactivates the bubble five seconds after the latest message;
 * each new message restarts the countdown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BubbleChat : MonoBehaviour {

	public Text message;
	int time = 5;
	void OnEnable () {
	



	}

	public void AddMessage (string msg)
	{
		message.text = msg;
		StopAllCoroutines ();
		StartCoroutine ("DelayToClose");
	}

	
	IEnumerator DelayToClose ()
	{
		yield return new WaitForSeconds (time);
		gameObject.SetActive(false);
	}

}
