using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One activity row of PopupActivity; its click opens the activity's detail image.
/// </summary>
public class ButtonActivity : MonoBehaviour
{
	public Text detail_txt;
	public string imgURL;
	public Button b_detail;

	void Start ()
	{
		b_detail.onClick.AddListener (OpenDetail);
	}

	void OpenDetail ()
	{
		SoundManager.Instance.Play (SoundManager.FX_PRESS);
		Messenger.Broadcast<string> (PopupEvent.ACTIVITY_DETAIL, imgURL);
	}
}
