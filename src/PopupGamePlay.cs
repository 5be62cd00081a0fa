/*
 * Opens the in-game profile popup for a seat broadcast with GAMEPLAY_OPEN_PROFILE, copying the
 * seat's name, avatar texture and ids into the popup before showing it.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class PopupGamePlay : MonoBehaviour
{
	
	public GameObject p_profile;
	public PopupProfileGamePlay profile;
	void Start ()
	{
		Messenger.AddListener<SeatButton> ("GAMEPLAY_OPEN_PROFILE", OpenProfile);
	}

	void OpenProfile (SeatButton data)
	{
		profile.name_txt.text = data.nameText.text;
		profile.playerName = data.playername;
		profile.avatarUrl = data.avatar;
		profile.rawImage.texture = data.rawImage.texture;
		profile.friend_id = data.user_id;
		profile.seat_id = data.id;
		p_profile.SetActive (true);
	}
}
