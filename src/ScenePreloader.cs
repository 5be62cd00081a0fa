/*
 * Loads the login scene one second after this object starts.
 */
using UnityEngine;
using System.Collections;

public class ScenePreloader : MonoBehaviour {

	// Use this for initialization
	void Start () {

		StartCoroutine ("LoadScene");
	}

	IEnumerator LoadScene ()
	{
		yield return new WaitForSeconds (1f);
		Application.LoadLevel ("login");
	}
}
