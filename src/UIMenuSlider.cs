/*
 * Runs the in-game side menu: a panel that slides open and closed, with buttons for sitting out,
 * returning to the lobby, changing room, shop, settings, info, problem report, transfer and a
 * Facebook share. Most handlers broadcast a messenger event or activate a panel; ChangeRoom picks
 * a new room from the SmartFox room list itself and stores it on GameManager before asking to
 * change.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Sfs2X;
using Sfs2X.Entities;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using System;
using UnityEngine.UI;
using System.Net.NetworkInformation;
using Sfs2X.Entities.Variables;

public class UIMenuSlider : MonoBehaviour 
{
	public GameObject p_shop;
	public GameObject p_setting;
	public GameObject p_info;
	public GameObject p_problem;
	public GameObject p_tranfer;
	public GameObject p_profile;

	public Button b_sittout;
	public Button b_lobby;
	public Button b_changeRoom;
	public Button b_slider;
	public Button b_censor;
	public Button b_shop;
	public Button b_shareFB;
	public Button b_setting;
	public Button b_info;
	public Button b_problem;
	public Button b_tranfer;

	private bool isopen = false;
	private int x_open = -10;
	private int x_close = 95;
	Animator anim;


	private Sfs2X.SmartFox sfs;
	private RectTransform rect;

	void Start()
	{
		anim = GetComponent<Animator> ();

		UIHelper.AddTriggerButton (b_sittout, Sitout);
		UIHelper.AddTriggerButton (b_lobby, ToLobby);
		UIHelper.AddTriggerButton (b_changeRoom, ChangeRoom);
		UIHelper.AddTriggerButton (b_slider, OpenSlider);
		UIHelper.AddTriggerButton (b_shop, OpenShop);
		UIHelper.AddTriggerButton (b_shareFB, ShareFacebook);

		b_setting.onClick.AddListener (OpenSetting);
		b_info.onClick.AddListener (OpenInfo);
		b_problem.onClick.AddListener (OpenProblem);
		b_censor.onClick.AddListener (OpenSlider);
		b_tranfer.onClick.AddListener (OpenTranfer);

		sfs = SmartFoxConnection.Connection;
		rect = gameObject.GetComponent<RectTransform> ();
	}

	void OpenTranfer()
	{
		p_tranfer.SetActive (p_tranfer.activeSelf ? true : true);
		p_profile.SetActive (false);
		MenuAnimationController.instance.FadeDownObject (p_tranfer);
	}

	void OpenInfo()
	{
		p_info.SetActive (p_problem.activeSelf ? true : true);
		MenuAnimationController.instance.FadeDownObject (p_info);
	}

	void OpenProblem()
	{
		p_problem.SetActive (p_problem.activeSelf ? true : true);
		MenuAnimationController.instance.FadeDownObject (p_problem);
	}

	void OpenSlider()
	{
		SoundManager.Instance.Play (SoundManager.FX_PRESS);
		isopen = !isopen;
		// Open slides the panel to x -430 and closed to x -128, over one second; b_censor is shown
		// and clickable only while open, and clicking it toggles the menu closed.
		var targetPosX = isopen ? -430 : -128;
		rect.DOAnchorPos (new Vector2 (targetPosX, rect.anchoredPosition.y), 1).SetEase (Ease.InOutBack).SetAutoKill (true);
		b_censor.image.enabled = isopen;
		b_censor.enabled = isopen;
		b_censor.interactable = isopen;
	}

	public void CloseSlider()
	{
		isopen = false;
		// isopen is false here, so the target is always -128.
		var targetPosX = isopen ? -430 : -128;
		rect.DOAnchorPos (new Vector2 (targetPosX, rect.anchoredPosition.y), 1).SetEase (Ease.InOutBack).SetAutoKill (true);
		b_censor.image.enabled = isopen;
		b_censor.enabled = isopen;
		b_censor.interactable = isopen;
	
	}

	void Sitout()
	{
		SoundManager.Instance.Play (SoundManager.FX_PRESS);
		Messenger.Broadcast (UserEvents.REQUEST_SITTING_OUT);
	}

	void ToLobby()
	{
		SoundManager.Instance.Play (SoundManager.FX_PRESS);
		Messenger.Broadcast(RoomEvents.LEAVE_ROOM);


		SoundManager.Instance.StopAllSound();
	}

	void ChangeRoom()
	{
		SoundManager.Instance.Play (SoundManager.FX_PRESS);
		var groupId = GameManager.instance.currency + "" + GameManager.instance.betCount;
		List<Room> rooms = sfs.RoomManager.GetRoomListFromGroup(groupId);
		// The current room is removed before choosing, so it is not picked; an empty remainder
		// shows the no-room popup.
		rooms.Remove(rooms.Find(r => r.Id == GameManager.instance.roomId));

		if (rooms.Count <= 0)
		{
			Messenger.Broadcast<string>(SingletonPopupEvent.OPEN_SPOPUP_OK, "ไม่พบห้องในlobby");
			return;
		}


		// After the shuffle, the first room with fewer than five players is a random one among
		// those with space.
		Shuffle<Room>(rooms);

		var quickRoom = rooms.Find(r => r.PlayerList.Count < 5);

		if (quickRoom == null || quickRoom.Id == GameManager.instance.roomId) {
			Messenger.Broadcast<string>(SingletonPopupEvent.OPEN_SPOPUP_OK, "ไม่พบห้องในlobby");
			return;
		}


		GameManager.instance.roomId = quickRoom.Id;

		Messenger.Broadcast (UserEvents.REQUEST_CHANGE_ROOM);

	}

	public void Shuffle<T>(IList<T> list)
	{
		// In-place Fisher–Yates shuffle: each step swaps the last unshuffled item with a random
		// one at or before it, e.g. with 3 items, n = 2 swaps index 2 with one of 0 to 2, then n =
		// 1 swaps index 1 with 0 or 1.
		System.Random rng = new System.Random ();

		int n = list.Count;
		while (n > 1)
		{
			n--;
			int k = rng.Next (n + 1);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	void OpenShop()
	{
		SoundManager.Instance.Play (SoundManager.FX_PRESS);
		p_shop.SetActive (true);
	}
		
	void ShareFacebook()
	{
		SoundManager.Instance.Play (SoundManager.FX_PRESS);
		// The menu closes first, and the share feed opens after the two-second wait in
		// ShareFAcebookWithFeed.
		CloseSlider ();
		StartCoroutine ("ShareFAcebookWithFeed");
	}

	IEnumerator ShareFAcebookWithFeed()
	{
		yield return new WaitForSeconds (2.0f);

		FacebookEx.Instance.ShareFeed ();
	}

	void OpenSetting()
	{
		SoundManager.Instance.Play (SoundManager.FX_PRESS);
		p_setting.SetActive (true);
		MenuAnimationController.instance.FadeDownObject (p_setting);
	}

	void Update()
	{
		// Escape toggles the slider, the same as the slider button.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OpenSlider ();
		}
	}
}
