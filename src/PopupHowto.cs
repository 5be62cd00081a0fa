/*
 * Hides the how-to popup from its close button and broadcasts POPUP_OPEN with true.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupHowto : MonoBehaviour {
    public Button b_close;

    // Use this for initialization
    void Start () {
        b_close.onClick.AddListener(OnClose);
	}

    void OnClose()
    {
        this.gameObject.SetActive(false);
        Messenger.Broadcast<bool>("POPUP_OPEN", true);
    }
}
