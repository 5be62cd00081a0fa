/*
 * Handles the create-room and quick-match buttons in the lobby; both require a balance at least
 * equal to the current bet and otherwise show an OK popup naming the currency.
 */
using DG.Tweening;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.UI;

public class UIRoomList : MonoBehaviour 
{

	public Button b_create_Room;
	public Button b_quickMatch;
	public GameObject CreateRoomobj;
	// Use this for initialization
	void Start () 
	{
		
		UIHelper.AddTriggerButton (b_create_Room, CreateRoom);
		UIHelper.AddTriggerButton (b_quickMatch, QuickMatch);
	}

	void CreateRoom()
	{

		var currency= (GameManager.instance.currency == "CHIP")? "ชิป":"เหรียญ";
		if (Player.Instance.currencyAmount < GameManager.instance.betCount) {
			Messenger.Broadcast<string> (SingletonPopupEvent.OPEN_SPOPUP_OK, "คุณมี"+currency+"ไม่พอ");
		} 
		else 
		{
			CreateRoomobj.SetActive (true);	
		}


	}
	void QuickMatch()
	{
		
		var currency= (GameManager.instance.currency == "CHIP")? "ชิป":"เหรียญ";
		if (Player.Instance.currencyAmount < GameManager.instance.betCount) {
			Messenger.Broadcast<string> (SingletonPopupEvent.OPEN_SPOPUP_OK, "คุณมี"+currency+"ไม่พอ");
		} 
		else 
		{
			// RoomList listens for this event and picks a room with fewer than five players.
			Messenger.Broadcast (UserEvents.JOIN_QUICK_MATCH);
		}

	}
}
