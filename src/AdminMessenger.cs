/*
 * Slides an admin banner into view whenever an ADMIN_MESSAGE string is broadcast, then slides it
 * back out three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Sfs2X.Entities.Data;

public class AdminMessenger : MonoBehaviour 
{
	public Text message;


	// Use this for initialization
	void Start () 
	{
		gameObject.GetComponent<RectTransform> ().DOAnchorPos (new Vector2 (0, 100), 0.0f, true);
		Messenger.AddListener<string> ("ADMIN_MESSAGE", ShowMessage);
	}

	void OnDiable ()
	{
	}

	void ShowMessage (string msg)
	{
		// Cancels a pending hide so that the newest message also gets the full three seconds on
		// screen.
		StopAllCoroutines ();
		message.text = msg;
		gameObject.GetComponent<RectTransform> ().DOAnchorPos (new Vector2 (0, 0), 1.0f, true);
		StartCoroutine ( "DelayHide");
	}

	void HideMessage ()
	{
		gameObject.GetComponent<RectTransform> ().DOAnchorPos (new Vector2 (0, 100), 1.0f, true);
	}

	IEnumerator DelayHide ()
	{
		yield return new WaitForSeconds (3.0f);
		HideMessage();
	}
}
