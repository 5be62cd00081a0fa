/*
 * Coordinates the lobby's popup panels. Start connects each button and several Messenger events to
 * an open handler. Most handlers activate one panel, close the main sibling panels, broadcast
 * POPUP_OPEN false through CheckAllActive and request a fade from MenuAnimationController. The
 * problem and info panels act as overlays that leave the other panels open, and the device-back
 * handler closes those overlays first, one per press, before closing everything else. A friend's
 * profile panel is filled from a Friend payload before it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : MonoBehaviour
{
	public GameObject p_profile;
	public GameObject p_shop;
	public GameObject p_setting;
	public GameObject p_friends;
	public GameObject p_ranking;
	public GameObject p_activity;
	public GameObject p_mail;
	public GameObject p_problem;
	public GameObject p_info;
	public GameObject p_howto;
	public GameObject p_profileFriend;
	public GameObject p_tranfer;
	public Button b_shop;
	public Button b_profile;
	public Button b_setting;
	public Button b_friens;
	public Button b_ranking;
	public Button b_activity;
	public Button b_mail;
	public Button b_problem;
	public Button b_info;
	public Button b_howto;
	public Button b_tranfer;
	/// <summary>
	/// Remembers which list panel OnProfileOpen hid, so the matching close call can bring that
	/// panel back.
	/// </summary>
	GameObject tempPageFromProfile;


	void OnEnable()
	{
	}

	void OnDeviceBack()
	{
		// Each back press closes only one overlay, info before problem, before any full close
		// happens.
		if (p_info.activeSelf) {
			p_info.SetActive (false);
			return;
		}
		if (p_problem.activeSelf) {
			p_problem.SetActive (false);
			return;
		}
		// Reaching this point closes all twelve panels, including howto and the friend profile,
		// which logout leaves open.
		p_profile.SetActive(false);
		p_shop.SetActive(false);
		p_setting.SetActive(false);
		p_friends.SetActive(false);
		p_ranking.SetActive(false);
		p_activity.SetActive(false);
		p_mail.SetActive(false);
		p_problem.SetActive(false);
		p_info.SetActive(false);
		p_howto.SetActive(false);
		p_profileFriend.SetActive(false);
		p_tranfer.SetActive(false);

		if (
			p_profile.activeSelf==
			p_shop.activeSelf==
			p_setting.activeSelf==
			p_friends.activeSelf==
			p_ranking.activeSelf==
			p_activity.activeSelf==
			p_activity.activeSelf==
			p_mail.activeSelf==
			p_problem.activeSelf==
			p_info.activeSelf==
			p_howto.activeSelf==
			p_profileFriend.activeSelf!=
			p_tranfer)
			{
			return;
		}
		Messenger.Broadcast<bool> ("POPUP_OPEN", true);

	}

	/// <summary>
	/// Listeners are added in Start, so this class handles no messages sent before this object's
	/// first frame.
	/// </summary>
	void Start () 
	{
		// ------- add event click listenner ----//
		b_profile.onClick.AddListener (OpenProfile);
		b_shop.onClick.AddListener (OpenShop);
		b_setting.onClick.AddListener (OpenSetting);
		b_friens.onClick.AddListener (OpenFriends);
		b_ranking.onClick.AddListener (OpenRanking);
		b_activity.onClick.AddListener (OpenActivity);
		b_mail.onClick.AddListener (OpenMail);
		b_problem.onClick.AddListener (OpenProblem);
		b_info.onClick.AddListener (OpenInfo);
		b_howto.onClick.AddListener (OpenHowto);
		b_tranfer.onClick.AddListener (OpenTranfer);

		// ----------- add listenter for popup messege ---//
		Messenger.AddListener ("LOGOUT_COMPLETE",OnLogout);
		Messenger.AddListener ("CONNECTION_LOST",OnLogout);
		Messenger.AddListener ("OPEN_PROFILE",OpenProfile);
		Messenger.AddListener<Friend> ("OPEN_PROFILE_FRIEND",OpenProfileFriend);

		// Back handling is driven by the DEVICE_BACK message; this class does not poll input
		// itself.
		Messenger.AddListener ("DEVICE_BACK",OnDeviceBack);
	}

	/// <summary>
	/// Closes ten panels; howto and the friend profile keep their current state.
	/// </summary>
	void OnLogout()
	{
		p_mail.SetActive(false);
		p_ranking.SetActive(false);
		p_friends.SetActive(false);
		p_setting.SetActive(false);
		p_profile.SetActive(false);
		p_shop.SetActive(false);
		p_activity.SetActive(false);
		p_problem.SetActive(false);
		p_info.SetActive(false);
		p_tranfer.SetActive (false);
	}

	void OpenHowto()
	{
		// Both branches of the conditional evaluate to true, so this call always opens the panel,
		// and a repeated click leaves it open instead of toggling it.
		p_howto.SetActive(p_howto.activeSelf ? p_howto.activeSelf : !p_howto.activeSelf );
		CheckAllActive (p_howto.activeSelf);
		p_ranking.SetActive(false);
		p_friends.SetActive(false);
		p_setting.SetActive(false);
		p_profile.SetActive(false);
		p_shop.SetActive(false);
		p_activity.SetActive(false);
		p_problem.SetActive(false);
		p_info.SetActive(false);
		p_mail.SetActive(false);
		MenuAnimationController.instance.FadeDownObject (p_howto);
	}

	void OpenMail()
	{
		// Uses the same always-open pattern as OpenHowto; the other Open handlers differ only in
		// which sibling panels they close.
		p_mail.SetActive(p_mail.activeSelf ? p_mail.activeSelf : !p_mail.activeSelf );
		CheckAllActive (p_mail.activeSelf);
		p_ranking.SetActive(false);
		p_friends.SetActive(false);
		p_setting.SetActive(false);
		p_profile.SetActive(false);
		p_shop.SetActive(false);
		p_activity.SetActive(false);
		p_problem.SetActive(false);
		p_info.SetActive(false);
		p_howto.SetActive(false);
		MenuAnimationController.instance.FadeDownObject (p_mail);
	}
	void OpenActivity()
	{
		p_activity.SetActive(p_activity.activeSelf ? p_activity.activeSelf : !p_activity.activeSelf );
		CheckAllActive (p_activity.activeSelf ); 
		p_ranking.SetActive(false);
		p_friends.SetActive(false);
		p_setting.SetActive(false);
		p_profile.SetActive(false);
		p_shop.SetActive(false);
		p_mail.SetActive(false);
		p_problem.SetActive(false);
		p_info.SetActive(false);
		p_howto.SetActive(false);
		MenuAnimationController.instance.FadeDownObject (p_activity);
	}
	void OpenRanking()
	{
		// The tab resets to 0 only while the ranking panel is closed, and before the panel is
		// activated. Reopening the panel therefore starts on the first tab, while a click on an
		// already open panel keeps the chosen tab.
		if (!p_ranking.activeSelf) {
			p_ranking.GetComponent<PopupRanking>().tabindex=0;
		}
		p_ranking.SetActive(p_ranking.activeSelf ? p_ranking.activeSelf : !p_ranking.activeSelf );
		CheckAllActive ( p_ranking.activeSelf );
		p_activity.SetActive(false);
		p_friends.SetActive(false);
		p_setting.SetActive(false);
		p_profile.SetActive(false);
		p_shop.SetActive(false);
		p_mail.SetActive(false);
		p_problem.SetActive(false);
		p_info.SetActive(false);
		p_howto.SetActive(false);
		MenuAnimationController.instance.FadeDownObject (p_ranking);
	}
	void OpenFriends()
	{
		p_friends.SetActive(p_friends.activeSelf ? p_friends.activeSelf : !p_friends.activeSelf );
		CheckAllActive (  p_friends.activeSelf );
		p_activity.SetActive(false);
		p_ranking.SetActive(false);
		p_setting.SetActive(false);
		p_profile.SetActive(false);
		p_shop.SetActive(false);
		p_mail.SetActive(false);
		p_problem.SetActive(false);
		p_info.SetActive(false);
		p_howto.SetActive(false);
		MenuAnimationController.instance.FadeDownObject (p_friends);
	}
	void OpenSetting()
	{
		p_setting.SetActive(p_setting.activeSelf ? p_setting.activeSelf : !p_setting.activeSelf );
		CheckAllActive (p_setting.activeSelf);
		p_activity.SetActive(false);
		p_ranking.SetActive(false);
		p_friends.SetActive(false);
		p_profile.SetActive(false);
		p_shop.SetActive(false);
		p_mail.SetActive(false);
		p_problem.SetActive(false);
		p_info.SetActive(false);
		p_howto.SetActive(false);
		MenuAnimationController.instance.FadeDownObject (p_setting);
	}

	void OpenProblem()
	{
		// Opens without closing any other panel, so the problem popup stacks over whatever is
		// already showing.
		p_problem.SetActive(p_problem.activeSelf ? p_problem.activeSelf : !p_problem.activeSelf );
		CheckAllActive (p_problem.activeSelf);

		MenuAnimationController.instance.FadeDownObject (p_problem);
	}

	void OpenInfo()
	{
		// Unlike the other handlers, this one toggles: a click on an open info panel closes it,
		// and the fade is still requested on the now inactive object.
		p_info.SetActive (p_info.activeSelf ? false : true);
		CheckAllActive (p_info.activeSelf);
		MenuAnimationController.instance.FadeDownObject (p_info);
	}

	void OpenProfileFriend(Friend friend)
	{
		// Copies the friend's id, display name, avatar texture, player name and avatar URL into
		// the popup, then activates it. No sibling panels are closed and no POPUP_OPEN message is
		// sent.
		p_profileFriend.GetComponent<PopupProfileGamePlay> ().friend_id = friend.id;
		p_profileFriend.GetComponent<PopupProfileGamePlay> ().name_txt.text = friend.display_name;
		p_profileFriend.GetComponent<PopupProfileGamePlay> ().rawImage.texture = friend.texture;
		p_profileFriend.GetComponent<PopupProfileGamePlay> ().playerName = friend.playerName;
		p_profileFriend.GetComponent<PopupProfileGamePlay> ().avatarUrl = friend.imgUrl;
		p_profileFriend.SetActive (true);
	}

	void OpenProfile()
	{
		// --- exec click event popup --
		p_profile.SetActive (p_profile.activeSelf ? p_profile.activeSelf : !p_profile.activeSelf);
		CheckAllActive (p_profile.activeSelf);
		p_activity.SetActive(false);
		p_ranking.SetActive(false);
		p_friends.SetActive(false);
		p_setting.SetActive(false);
		p_shop.SetActive(false);
		p_mail.SetActive(false);
		p_problem.SetActive(false);
		p_info.SetActive(false);
		p_howto.SetActive(false);
		MenuAnimationController.instance.FadeDownObject (p_profile);
	}
	
	void OpenShop()
	{
		p_shop.SetActive (p_shop.activeSelf ? p_shop.activeSelf : !p_shop.activeSelf);
		CheckAllActive (p_shop.activeSelf);
		p_activity.SetActive(false);
		p_ranking.SetActive(false);
		p_friends.SetActive(false);
		p_setting.SetActive(false);
		p_profile.SetActive(false);
		p_mail.SetActive(false);
		p_problem.SetActive(false);
		p_info.SetActive (false);
		p_howto.SetActive(false);
		MenuAnimationController.instance.FadeDownObject (p_shop);
		// --- end exec click event popup --
	}

	void OpenTranfer()
	{
		// Opens on top of the other panels; profile is the only panel this handler closes.
		p_tranfer.SetActive(p_tranfer.activeSelf ? p_tranfer.activeSelf : !p_tranfer.activeSelf);
		CheckAllActive (p_tranfer.activeSelf);
		p_profile.SetActive(false);
		MenuAnimationController.instance.FadeDownObject (p_tranfer);
	}


	// -------- this method for control open popup from popup messege --//
	void CheckAllActive(bool currentActive)
	{
		Messenger.Broadcast<bool> ("POPUP_OPEN",false);
	}

	void OnProfileOpen(bool isOpen)
	{
		// Hides the active list panel and keeps it for restoring; when both friends and ranking
		// are active, ranking wins because it is checked last.
		if (isOpen) {
			if (p_friends.activeSelf) {
				tempPageFromProfile = p_friends;
			}
			if (p_ranking.activeSelf) {
				tempPageFromProfile = p_ranking;
			}
			// Needs friends or ranking to be active, or a value left over from an earlier open,
			// because tempPageFromProfile is otherwise null here.
			tempPageFromProfile.SetActive (false);
		} else {
			// Restores the hidden panel and clears the reference, so each close must follow an
			// open.
			tempPageFromProfile.SetActive (true);
			tempPageFromProfile = null;
		}
	}


}
