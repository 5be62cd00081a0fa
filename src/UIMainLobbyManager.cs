/*
 * Switches the lobby between its currency, bet and lobby panels, with pageId holding 0, 1 and 2
 * for them. Page changes arrive over the messenger or from buttons; the back button and the device
 * back key step pageId down one, and stepping below zero closes the lobby and requests logout.
 * Logout and lost connection also close every panel and reset pageId to 0.
 */
using DG.Tweening;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

using UnityEngine;
using UnityEngine.UI;

public class UIMainLobbyManager : MonoBehaviour 
{
	public Button b_back;
	public Button b_diamond;

	public GameObject mode_currency;
	public GameObject mode_bet;
	public GameObject mode_lobby;
	public GameObject mode_profile;
	public GameObject footer;
	public Profile profile;

	public int pageId;

	// Use this for initialization
	void Start () 
	{
		Messenger.AddListener<int> (UIMainLobbyEvent.PAGE_CHANGE,ChangePage);
		Messenger.AddListener (UIMainLobbyEvent.OPEN_LOBBY_MODE,OpenLobbyMode);
		Messenger.AddListener (ServerEvent.LOGOUT_COMPLETE,OnLogoutComplete);
		Messenger.AddListener (ServerEvent.CONNECTION_LOST,OnConnectionLost);

		UIHelper.AddTriggerButton (b_back, OnBackPage);

		b_diamond.onClick.AddListener (ToCurrencyPage);
	}

	void ToCurrencyPage()
	{
		// Setting 1 and stepping back lands on page 0, the currency panel.
		pageId=1;
		OnBackPage ();
	}

	void OnDeviceBack()
	{
		if (b_back.isActiveAndEnabled) {
			OnBackPage ();

		}
	}

	void ChangePage(int indexpage)
	{
		pageId = indexpage;
		// Only page 2 opens a panel here; other values just update pageId.
		if (pageId == 2) {
			OpenLobbyMode ();
		}
	}

	void OnEnable()
	{
		mode_profile.SetActive(true);
		footer.SetActive (true);
		MenuAnimationController.instance.AnimateCurrency ();
		// The device back listener lives only while this object is enabled; OnDisable removes it.
		Messenger.AddListener (AndroidEvent.DEVICE_BACK,OnDeviceBack);
	}
	void OnDisable()
	{
		Messenger.RemoveListener (AndroidEvent.DEVICE_BACK,OnDeviceBack);
	}
		
	void OnBackPage()
	{
		
		// Steps back one page: 2 goes to bet, 1 to currency, and 0 to -1, which closes, logs out
		// and shows login; other results open nothing.
		pageId--;

		switch (pageId)
		{
			case -1:
				pageId = 0;
				Close ();
				Messenger.Broadcast (UserEvents.REQUEST_LOGOUT);
				MenuAnimationController.instance.AnimateLogin ();

				break;

			case 0:
				OpenCurrencyMode ();
				break;

			case 1:
				OpenBetMode ();
				break;

		}



	}

	void OnConnectionLost()
	{
		pageId = 0;
		Close ();
		MenuAnimationController.instance.AnimateLogin ();
	}

	void Close()
	{
		this.gameObject.SetActive (false);


		footer.SetActive (false);
		mode_profile.SetActive(false);
		mode_bet.SetActive(false);
		mode_lobby.SetActive(false);
		mode_currency.SetActive (false);
	}
		
	public void OpenCurrencyMode()
	{
		mode_bet.SetActive(false);
		mode_lobby.SetActive(false);
		mode_currency.SetActive (true);
		pageId = 0;
	
		MenuAnimationController.instance.AnimateCurrency ();
	}
    
	public void OpenBetMode()
	{
		mode_bet.SetActive(true);
		mode_lobby.SetActive(false);
		mode_currency.SetActive (false);
		pageId = 1;
	}

	public void OpenLobbyMode()
	{
		mode_bet.SetActive(false);
		mode_lobby.SetActive(true);
		mode_currency.SetActive (false);
		pageId = 2;

		MenuAnimationController.instance.FadeDownObject (mode_lobby);

	}

	public void Open()
	{
		// The Profile component is fetched once from mode_profile and reused.
		if (profile == null) {
			profile = mode_profile.GetComponent <Profile>();

		}
		profile.UpdateProfile();
	}

	void OnLogoutComplete(){
		pageId = 0;
		Close ();
	}

}
