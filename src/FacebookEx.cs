using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// The signed-in Facebook user.
/// </summary>
public class FBProfile
{
	public string fbuid;
	public string first_name;
	public string email;
}

/// <summary>
/// Facebook sign-in, share, app invite and screenshot post. A sign-in hands the profile to
/// UILoginManager (LOGIN_WITH_FACEBOOK), which logs the player in as that Facebook user; a cancelled
/// or failed one closes the loader.
/// </summary>
public class FacebookEx : MonoBehaviour
{
	static FacebookEx mInstance;

	public FBProfile fbProfile = new FBProfile ();
	/// <summary>
	/// True while a share or post runs, so that the pause it causes does not leave the table.
	/// </summary>
	public bool isShareDialog;
	public string shareUrl = "https://play.google.com/store/apps/details?id=com.weldenia.diamondplus";
	List<string> permissions = new List<string> { "public_profile", "email", "user_friends" };

	public static FacebookEx Instance {
		get {
			if (mInstance == null) {
				mInstance = new GameObject ("FacebookEx").AddComponent<FacebookEx> ();
				DontDestroyOnLoad (mInstance);
			}
			return mInstance;
		}
	}

	public void Login ()
	{
		Ready (OnInitComplete);
	}

	/// <summary>
	/// Runs the action once the SDK is set up. Its dialogs (share, invite) need no sign-in.
	/// </summary>
	void Ready (InitDelegate action)
	{
		if (FB.IsInitialized) {
			action ();
		} else {
			FB.Init (action);
		}
	}

	void OnInitComplete ()
	{
		FB.LogInWithReadPermissions (permissions, OnLogin);
	}

	void OnLogin (ILoginResult result)
	{
		if (!FB.IsLoggedIn || result.Cancelled || !string.IsNullOrEmpty (result.Error)) {
			Debug.Log ("Facebook login " + (result.Cancelled ? "cancelled" : "failed: " + result.Error));
			Messenger.Broadcast<bool> (PopupEvent.OPEN_GAME_LOADER, false);
			return;
		}
		FB.API ("me?fields=id,first_name,email", HttpMethod.GET, OnProfile);
	}

	void OnProfile (IGraphResult result)
	{
		if (!string.IsNullOrEmpty (result.Error)) {
			Debug.Log ("Facebook profile failed: " + result.Error);
			Messenger.Broadcast<bool> (PopupEvent.OPEN_GAME_LOADER, false);
			return;
		}
		fbProfile = new FBProfile ();
		fbProfile.fbuid = (string)result.ResultDictionary ["id"];
		fbProfile.first_name = (string)result.ResultDictionary ["first_name"];
		fbProfile.email = (string)result.ResultDictionary ["email"];
		// A user may keep the e-mail private; the account then goes by the Facebook id.
		if (string.IsNullOrEmpty (fbProfile.email)) {
			fbProfile.email = fbProfile.fbuid + "@players.example";
		}
		Messenger.Broadcast<FBProfile> (ServerEvent.LOGIN_WITH_FACEBOOK, fbProfile);
	}

	/// <summary>
	/// The profile stays: the sign-up that follows an unknown login still needs it.
	/// </summary>
	public void Logout ()
	{
		if (FB.IsLoggedIn) {
			FB.LogOut ();
		}
	}

	public void ShareFeed ()
	{
		isShareDialog = true;
		Ready (() => FB.ShareLink (new Uri (shareUrl), "Diamond", Player.Instance.display_name + " เล่น Diamond", null, OnShareResult));
	}

	/// <summary>
	/// Invited friends go on the player's invite list (ADD_INVITE_LIST).
	/// </summary>
	public void AppInvite ()
	{
		Ready (() => FB.AppRequest ("มาเล่น Diamond ด้วยกัน", null, "Diamond", OnInviteResult));
	}

	void OnInviteResult (IAppRequestResult result)
	{
		List<string> invited = new List<string> (result.To);
		if (string.IsNullOrEmpty (result.Error) && invited.Count > 0) {
			DBConnecter.instance.AddInvite (Player.Instance.user_id, invited.ToArray ());
		}
	}

	/// <summary>
	/// Posts the screen to the player's photos, which needs the Facebook sign-in: a sign-up or a
	/// logout of the game closes it, so it is opened again when needed.
	/// </summary>
	public void CaptureScreenshot ()
	{
		isShareDialog = true;
		Ready (() => {
			if (FB.IsLoggedIn) {
				StartCoroutine ("PostScreenshot");
			} else {
				FB.LogInWithReadPermissions (permissions, OnPostLogin);
			}
		});
	}

	void OnPostLogin (ILoginResult result)
	{
		if (FB.IsLoggedIn) {
			StartCoroutine ("PostScreenshot");
		} else {
			OnShareResult (result);
		}
	}

	IEnumerator PostScreenshot ()
	{
		yield return new WaitForEndOfFrame ();
		Texture2D shot = new Texture2D (Screen.width, Screen.height, TextureFormat.ARGB32, false);
		shot.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		shot.Apply ();
		WWWForm form = new WWWForm ();
		form.AddBinaryData ("image", shot.EncodeToPNG (), "screenshot.png");
		form.AddField ("message", Player.Instance.display_name + " ชนะใน Diamond");
		FB.API ("me/photos", HttpMethod.POST, OnShareResult, form);
	}

	void OnShareResult (IResult result)
	{
		isShareDialog = false;
		Debug.Log ("Facebook share " + (string.IsNullOrEmpty (result.Error) ? "done" : "failed: " + result.Error));
	}
}
