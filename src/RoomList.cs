/*
 * Builds the lobby's scrollable list of rooms for the current currency and bet, and runs search
 * and quick match over the same rooms. RefreshRoom clears the old buttons, reads the group's rooms
 * from the SmartFox room manager into rooms, and CreateRoomList instantiates one ButtonRoom per
 * entry. RefreshRoom runs on enable, on ROOM_ADD, on resume and on an empty search; it also sets
 * sfs and groupId, which Onsearch and OnJoinQuickMatch read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Match;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities;

public class RoomList : MonoBehaviour 
{
	public List<GameObject> ButtonList = new List<GameObject>();

	public GameObject b_room;
	public GameObject content;
	private List<Room> rooms;
	private List<Room> roomList;

	public float _height;
	public float gap;

	public float contentHeight;
	private int minimumHeight = 800;

	public RectTransform mainContent;
	public RectTransform bgContent;
	public ScrollRect scrollRect;
	public Sprite bg_b_room0;
	public Sprite bg_b_room1;
	public Button b_search;
	public InputField search_txt;

	private string groupId;

	Sfs2X.SmartFox sfs;



	void Awake()
	{
		gap = 9;
		_height = b_room.GetComponent<RectTransform>().rect.height;

	}
		
	void Start ()
	{
		Messenger.AddListener (RoomEvents.ROOM_ADD, OnRoomAdd);
		// Start runs after Awake, so gap ends at 10, not 9.
		gap = 10.0f;
		_height = b_room.gameObject.GetComponent<RectTransform>().rect.height;
		UIHelper.AddTriggerButton (b_search, Onsearch);
		Messenger.AddListener(UserEvents.JOIN_QUICK_MATCH, OnJoinQuickMatch);
		search_txt.onEndEdit.AddListener((string value) => {
			Onsearch();
		});
	}

	void OnEnable()
	{
		RefreshRoom ();
	}

	void OnDisable()
	{
	}


	private void CreateRoomList()
	{
		// Height shrinks by gap per room and is floored at minimumHeight; e.g. 5 rooms of height
		// 120 with gap 10 give 600 - 50 = 550, raised to 800.
		contentHeight = rooms.Count * _height - (gap * rooms.Count);
		if (contentHeight < minimumHeight)
		{
			contentHeight = minimumHeight;
		}
		
		
		bgContent.sizeDelta = new Vector2(mainContent.sizeDelta.x, contentHeight);


		for (int i = 0; i < rooms.Count; ++i)
		{

			GameObject b = Instantiate(b_room);
			ButtonRoom roomButton = b.GetComponent<ButtonRoom>();
			RectTransform rect = b.gameObject.GetComponent<RectTransform>();
			roomButton.SetRoomOptional(rooms[i]);
			b.gameObject.transform.SetParent(this.transform);
			rect.transform.localPosition = Vector3.one;
			b.gameObject.transform.localScale = Vector3.one;
			// Rows alternate background sprites: even indices get bg_b_room0, odd ones bg_b_room1.
			if (i % 2 == 0)
			{
				b.gameObject.GetComponent<Image>().sprite = bg_b_room0;
			}
			else
			{
				b.gameObject.GetComponent<Image>().sprite = bg_b_room1;
			}
			ButtonList.Add(b);
		}

	}
	private void OnRoomAdd()
	{
		RefreshRoom ();
	}

	public void RefreshRoom()
	{


		ClearList ();

        bgContent.localPosition = Vector3.zero;

		sfs = SmartFoxConnection.Connection;
	
	    // Group id is the currency and bet joined as text, e.g. "CHIP" and 500 give "CHIP500".
	    groupId = GameManager.instance.currency + "" + GameManager.instance.betCount;
		rooms = sfs.RoomManager.GetRoomListFromGroup (groupId);

		CreateRoomList ();


	}

	void ClearList()
	{
		// Children are destroyed from the last index down; DetachChildren then empties the parent
		// at once, since Destroy only takes effect at the end of the frame.
		for (int i = content.GetComponent<RectTransform>().childCount-1; i >= 0; --i)
		{
			Destroy(content.GetComponent<RectTransform>().GetChild(i).gameObject);
		}

		content.GetComponent<RectTransform>().DetachChildren();
		ButtonList.Clear();
	}

	void OnJoinQuickMatch()
	{
		rooms = sfs.RoomManager.GetRoomListFromGroup (groupId);
	

		if (rooms.Count <= 0)
		{
			Messenger.Broadcast<string>(SingletonPopupEvent.OPEN_SPOPUP_OK, "ไม่พบห้องในlobby");
			return;
		}

		// Picks the first room in list order with fewer than five players.
		var quickRoom = rooms.Find(r => r.PlayerList.Count < 5);

		if (quickRoom == null)
		{
			Messenger.Broadcast<string>(SingletonPopupEvent.OPEN_SPOPUP_OK, "ไม่พบห้องในlobby");
			return;
		}

		Messenger.Broadcast<int> (UserEvents.REQUEST_JOIN_ROOM, quickRoom.Id);

	}

	void Onsearch()
	{
		if (search_txt.text.Length > 0) {

			int id = -1;
			// Input is first tried as a room id in the group, then as a room name; if neither
			// matches, the shown list stays unchanged.
			id = Utils.IntParseFast (search_txt.text);

			if (sfs.RoomManager.ContainsRoomInGroup (id, groupId)) {
				Room findId = sfs.GetRoomById (id);
				rooms.Clear ();
				rooms.Add (findId);
				ClearList ();
				CreateRoomList ();
				return;
			}
		
			if (sfs.RoomManager.ContainsRoomInGroup (search_txt.text, groupId)) {

				Room findname = sfs.GetRoomByName (search_txt.text);
				rooms.Clear ();
				rooms.Add (findname);
				ClearList ();
				CreateRoomList ();
			
			}

		} else {
			RefreshRoom ();

		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Resuming from pause (pauseStatus false) reloads the list.
		if (!pauseStatus)
		{
			RefreshRoom();
		}
	}
}
