/*
 * Shows a share button on the win panel to players who logged in with Facebook and won, and starts
 * a screenshot capture when the button is pressed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerWin : MonoBehaviour {

	public Button b_share;

	// Use this for initialization
	void Start () {
		b_share.onClick.AddListener (OnShareImageFB);
	}

	void OnEnable()
	{
		if (Player.Instance.loginMode == Player.FACEBOOK && GameManager.instance.winIsMe) {
			b_share.gameObject.SetActive (true);
		} else {
			b_share.gameObject.SetActive (false);
		}
	}

	void OnShareImageFB()
	{
		// The button is hidden at once so it cannot be pressed again; OnEnable decides its
		// visibility again the next time the panel opens.
		b_share.gameObject.SetActive (false);
		FacebookEx.Instance.CaptureScreenshot ();
	}
}
