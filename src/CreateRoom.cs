/*
 * Hides the panel after broadcasting a room-creation request once its buttons are wired in Start,
 * using the typed name or a random one.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class CreateRoom : MonoBehaviour {

	public InputField nameroom_txt;
	public Button b_close, b_create;

	// Use this for initialization
	void Start () {
		b_create.onClick.AddListener(OnCreateRoom);
		b_close.onClick.AddListener(OnClose);
	}

	void OnClose()
	{
		this.gameObject.SetActive(false);
	}

	void OnCreateRoom()
	{
		// An empty field gives "Room_" plus a number from 0 to 9999.
		string room_name = nameroom_txt.text.Length <= 0 ? "Room_" + Random.Range(0, 10000) : nameroom_txt.text;
		Messenger.Broadcast<string>("REQUEST_CREATE_ROOM", room_name);
		OnClose();
	}
}
