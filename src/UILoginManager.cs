/*
 * Switches the login screen between its main page and the sign-in, register and forgot-password
 * panels, reacting to Messenger events subscribed in Start. page_index records where back leads:
 * from the sign-in panel to the main page, and from the register or forgot-password panel to a
 * logout request and the sign-in panel again. Each page opener toggles the same panels and the
 * back button, then asks MenuAnimationController to animate the panel it shows. The Facebook,
 * sign-in and forgot-password buttons get listeners only once the connection completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

public class UILoginManager : MonoBehaviour {
	/// <summary>
	/// Values of page_index; OpenMainPage sets zero, which matches no case in OnbackPage, so back
	/// does nothing there.
	/// </summary>
	public const int MAIN_PAGE = 1;
	public const int WELDENIA_LOGIN_PAGE = 2;
	public const int FORGOT_PASSWORD_PAGE = 3;
	private const string CMD_SUBMIT = "$SignUp.Submit";
	public Button b_facebook;
	public Button b_signIn;
	public Button b_forgot_pass;

	public GameObject mainObject;
	public GameObject p_signIn;
	public GameObject p_login;
	public GameObject p_register;
	public GameObject p_forgot_pass;
	public GameObject signupObject;
	public Button b_back;

	private string loginZone = "Roullete";
	private string signUpZone = "Signup";
	private string email;
	private int page_index;
	private SmartFox sfs;

	// Use this for initialization
	void Awake () {
	}

	void Start () 
	{
		Messenger.AddListener(ServerEvent.CONNECT_COMPLETE,OnConnectionComplete);
		Messenger.AddListener(PlayerEvent.PLAYER_LOGIN_COMPLETED, OnLoginComplete);
		Messenger.AddListener (ServerEvent.LOGOUT_COMPLETE, OnLogoutComplete);
		Messenger.AddListener ("CONNECTION_LOST", OpenMainPage);
		Messenger.AddListener (PageSelecter.WELDENIA_REGISTER, OpenPageRegister);
		UIHelper.AddTriggerButton (b_back, OnbackPage);
		Messenger.AddListener (AndroidEvent.DEVICE_BACK,OnDeviceBack);
		Messenger.AddListener<FBProfile> (ServerEvent.LOGIN_WITH_FACEBOOK, FacebookLoginRequest);
	}

	void OnDestroy() 
	{
		Messenger.Cleanup();
	}

	void OnEnable(){
	}

	void OnDisable()
	{
		// The back key stays listened to from Start (after a logout too): OnDeviceBack checks b_back.
	}

	void OnDeviceBack()
	{
		// Ignores the device back key while the back button is hidden or disabled, as on the main
		// page.
		if(b_back.isActiveAndEnabled)
		OnbackPage ();
	}

	void LoginFacebook () 
	{
		FacebookEx.Instance.Login ();
		Messenger.Broadcast<bool>(PopupEvent.OPEN_GAME_LOADER,true);
	}

	void OnLogoutComplete(){
		if (p_signIn.activeInHierarchy == true)
		{
		}
	}

	void OpenMainPage(){
		p_login.SetActive (true);
		p_signIn.SetActive (false);
		p_register.SetActive (false);
		p_forgot_pass.SetActive (false);
		b_back.gameObject.SetActive (false);
		page_index = 0;
		MenuAnimationController.instance.AnimateLogin ();
	}

	void OpenPageWELDENIALogin(){
		Player.Instance.serverStatus = "NONE";
		p_login.SetActive (false);
		p_signIn.SetActive (true);
		p_register.SetActive (false);
		p_forgot_pass.SetActive (false);
		b_back.gameObject.SetActive (true);
		signupObject.gameObject.SetActive (false);
		// Stores MAIN_PAGE so that back from the sign-in panel returns to the main page.
		page_index = MAIN_PAGE;
		MenuAnimationController.instance.FadeDownObject (p_signIn);
	}
	
	public void ManagePageToDefault(){
		// Forcing MAIN_PAGE makes the OnbackPage call that follows open the main page, whatever
		// panel is shown.
		page_index = MAIN_PAGE;
		OnbackPage ();
	}

	void OpenPageRegister(){
		p_login.SetActive (false);
		p_signIn.SetActive (false);
		signupObject.gameObject.SetActive (true);
		p_register.SetActive (true);
		p_forgot_pass.SetActive (false);
		b_back.gameObject.SetActive (true);
		page_index = WELDENIA_LOGIN_PAGE;
		Player.Instance.serverStatus = "SIGNUP_WITH_WELDENIA";
		// Listeners of this event, WELDENIARegister and WELDENIALostPassword among them, log in to
		// the Signup zone and attach their response handlers.
		Messenger.Broadcast (Page.SIGNUP_WITH_WELDENIA_MODE);
		MenuAnimationController.instance.FadeDownObject (p_register);
	}	
	
	void OpenPageForgotPassword(){
		p_login.SetActive (false);
		p_signIn.SetActive (false);
		p_register.SetActive (false);
		signupObject.gameObject.SetActive (true);
		p_forgot_pass.SetActive (true);
		b_back.gameObject.SetActive (true);
		page_index = FORGOT_PASSWORD_PAGE;
		Player.Instance.serverStatus = "SIGNUP_WITH_WELDENIA";
		Messenger.Broadcast (Page.SIGNUP_WITH_WELDENIA_MODE);
		MenuAnimationController.instance.FadeDownObject (p_forgot_pass);
	}

	void OnbackPage(){
		switch (page_index) {
				case MAIN_PAGE :
						OpenMainPage ();
						break;
				case WELDENIA_LOGIN_PAGE :
						// Leaving the register or forgot-password page logs out of the signup
						// session before the sign-in panel reopens.
						Player.Instance.serverStatus = "BACK_TO_SIGNUP_PAGE";
						Messenger.Broadcast (UserEvents.REQUEST_LOGOUT);
						OpenPageWELDENIALogin ();
						break;

				case FORGOT_PASSWORD_PAGE :
						Player.Instance.serverStatus = "BACK_TO_SIGNUP_PAGE";
						Messenger.Broadcast (UserEvents.REQUEST_LOGOUT);
						OpenPageWELDENIALogin ();
						break;
		}
	}

	void OnLoginComplete(){
		// Resets to the main page first, then hides the whole login UI.
		ManagePageToDefault ();
		mainObject.SetActive (false);
	}

	// Login with WELDENIA

	void OnConnectionComplete(){
		// Removing before adding keeps each button at one listener when the connection completes
		// more than once.
		b_facebook.onClick.RemoveListener(LoginFacebook);
		b_signIn.onClick.RemoveListener (OpenPageWELDENIALogin);
		b_forgot_pass.onClick.RemoveListener (OpenPageForgotPassword);
		b_facebook.onClick.AddListener(LoginFacebook);
		b_signIn.onClick.AddListener (OpenPageWELDENIALogin);
		b_forgot_pass.onClick.AddListener (OpenPageForgotPassword);
	}

	void FacebookLoginRequest(FBProfile profile){
		Player.Instance.serverStatus = "LOGIN_WITH_FACEBOOK";
		email = profile.email;
		// Forwards the email, the Facebook id and the FACEBOOK login type to the handler of the
		// request event.
		Messenger.Broadcast<string, string, string>("FACEBOOK_LOGIN_REQUEST", email, profile.fbuid, Player.FACEBOOK);
	}
}
