/*
 * Popup whose accept action returns the player to the login scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectionLost : PopupAccept {

	public string detailMessage = "Connection Lost!";
	public override void Accept ()
	{
		Application.LoadLevel ("login");
	}
}
