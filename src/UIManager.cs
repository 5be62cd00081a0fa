/*
 * Switches the lobby scene between its UI modes (login, currency, lobby and bet) in response to
 * Messenger events registered in Start, and loads the GamePlay scene on request. Awake sets a
 * static instance for other scripts. Mode switches toggle GameObjects and hand animation to
 * MenuAnimationController. Player.Instance.serverStatus decides which branch runs after logout or
 * login. Destroying this object calls Messenger.Cleanup.
 */
using UnityEngine;
using System.Collections;
using Sfs2X;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
	int fadeAlpha;
	Image imgFader;
	public static UIManager instance;

	public GameObject Profile;
	public GameObject Login;
	public GameObject UILobby;
	public GameObject UIGamePlay;
	public GameObject LoginScene;
	
	public GameObject Lobby;
	
	
	//new mode
	public GameObject mode_Currency;
	public GameObject mode_Lobby;
	public GameObject mode_login;
	public GameObject mode_bet;
	
	public GameObject UI_main_Lobby;
	public Connecter connecter;

	
	
	
	
	
	private float timeFade = 1;
	void Awake(){
		instance = this;
	}

	
	// Use this for initialization
	void Start () {
		Messenger.AddListener (SceneEvent.PRELOAD_SCENE, OnLoadScene);
		Messenger.AddListener ("OPEN_LOGIN_MODE", OpenLoginMode);
		Messenger.AddListener ("OPEN_MAIN_UI_LOBBY", OpenMainUiLobbyMode);
		Messenger.AddListener ("OPEN_MAIN_UI_LOBBY_OPEN_LOBBY", OpenMainUILobbyAndOpenLobby);
		Messenger.AddListener ("LOGOUT_COMPLETE", OnLogoutComplete);
		Messenger.AddListener ("CONNECTION_LOST", OnConnectionLost);
		Messenger.AddListener<bool> ("POPUP_OPEN", OnPopupOpen);
	}
	
	void OnEnable()
	{
		// DEVICE_BACK is registered in OnEnable and removed in OnDisable, so only an enabled
		// manager receives it.
		Messenger.AddListener ("DEVICE_BACK", OnDeviceBack);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener ("DEVICE_BACK", OnDeviceBack);
	}

	void OnDeviceBack ()
	{
		
	}
	
	void OnDestroy() 
	{
		Messenger.Cleanup ();	
	}
	
	void OnLogoutComplete ()
	{
		// Only a logout started by the button plays the login animation; other logouts leave the
		// screen as it is.
		if ("LOGOUT_WITH_BUTTON" == Player.Instance.serverStatus)
		{

			MenuAnimationController.instance.AnimateLogin ();
		}
	}
	
	public void OpenProfile(bool isOpen)
	{
		Profile.SetActive(isOpen);
	}

	

	void OnLoadScene(){
		StartCoroutine ("LoadScene");
	}

	IEnumerator LoadScene(){
		Application.LoadLevel ("GamePlay");
		// The wait is a fixed second rather than a check of the load, so LOAD_COMPLETE fires on
		// elapsed time.
		yield return new WaitForSeconds (1f);
		Messenger.Broadcast (SceneEvent.LOAD_COMPLETE);
	}

	public void OpenGamePlay(bool isOpen){
		Application.LoadLevel ("GamePlay");
	}
	
	void OnConnectionLost()
	{
		OpenLoginMode();
	}
	
	void OpenLoginMode()
	{
		Debug.Log ("LoginMode");
		mode_login.SetActive (true);
		mode_Currency.SetActive(false);
		UI_main_Lobby.SetActive (false);
		
		
	}
	
	void OpenLobbyMode()
	{
		UI_main_Lobby.SetActive (true);
		mode_Lobby.SetActive (true);
		mode_Currency.SetActive(false);
		MenuAnimationController.instance.FadeDownObject (mode_Lobby);
		
	}

	void OpenMainUiLobbyMode()
	{
		UI_main_Lobby.SetActive (true);
		UI_main_Lobby.GetComponent<UIMainLobbyManager> ().Open ();
				
		mode_Currency.SetActive(true);
		mode_login.SetActive (false);
		MenuAnimationController.instance.AnimateCurrency ();
	}
	
	void OpenMainUILobbyAndOpenLobby()
	{
		UI_main_Lobby.SetActive (true);
		UI_main_Lobby.GetComponent<UIMainLobbyManager> ().OpenCurrencyMode ();

		// Coming from login to the currency screen keeps currency mode; any other status also
		// opens the lobby. The status is then reset to "NONE", so it applies only once.
		if(Player.Instance.serverStatus!="LOGIN_TO_CURRENCY")
		{
			UI_main_Lobby.GetComponent<UIMainLobbyManager>().OpenLobbyMode();
		}
		Player.Instance.serverStatus="NONE";


		mode_login.SetActive (false);
	}
	
	void OnPopupOpen(bool isOpen)
	{
		//disable popkup ui-main when login
		if (mode_login.activeSelf) {
			return;
		}
		// Otherwise the main UI follows isOpen, and the first active mode, checked in the order
		// currency, lobby, then bet, replays its entry animation.
		UI_main_Lobby.SetActive (isOpen);
		if (mode_Currency.activeSelf) {
			MenuAnimationController.instance.AnimateCurrency ();
		} else if (mode_Lobby.activeSelf) {
			MenuAnimationController.instance.FadeDownObject (mode_Lobby);
		} else if (mode_bet.activeSelf) {
			MenuAnimationController.instance.FadeDownObject (mode_bet);
		}
		
	}
}
