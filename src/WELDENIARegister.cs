/*
 * Handles registration and password recovery over the SmartFox Signup zone. The signup-mode event
 * triggers LoginSignupZone, which logs in to that zone with empty credentials and attaches the
 * extension-response handler; the register and lost-password buttons then send the submit and
 * recover commands on that connection. Responses carrying errorMessage open an OK popup, and
 * recover responses report success or failure the same way. The handler is detached on destroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using System.Text.RegularExpressions;

public class WELDENIARegister : MonoBehaviour
{
	private const string CMD_SUBMIT = "$SignUp.Submit";
	private const string CMD_ACTIVATE = "$SignUp.Activate";
	private const string CMD_RECOVER = "$SignUp.Recover";
	public string loginZone = "Signup";
	public Button b_register;
	public Button b_lostPass;
	public InputField emailInput;
	public InputField passInput;
	public InputField lostPassInput;

	private SmartFox sfs;

	// Use this for initialization
	void Awake () {
		Messenger.AddListener(Page.SIGNUP_WITH_WELDENIA_MODE, LoginSignupZone);
	}

	void OnDestroy(){
		Messenger.Cleanup ();
		if (sfs != null)
			sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnSignupExtensionResponse);
	}

	void Start() 
	{
		UIHelper.AddTriggerButton(b_register, OnRegister);
		b_lostPass.onClick.AddListener (SendLostPassword);
	}

	void OnEnable() {
		// Hides the game loader each time this panel is shown.
		Messenger.Broadcast<bool>(PopupEvent.OPEN_GAME_LOADER,false);
	}

	void LoginSignupZone(){
		sfs = SmartFoxConnection.Connection;

		sfs.Send(new LoginRequest(string.Empty, string.Empty, "Signup"));
		// Removing before adding keeps one handler when the signup event fires more than once.
		sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnSignupExtensionResponse);
		sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnSignupExtensionResponse);
	}

	void OnSignupExtensionResponse(BaseEvent e)
	{
		Utils.CheckParam(e.Params);
		ISFSObject objIn = (ISFSObject)e.Params["params"];
		String cmd = (String)e.Params["cmd"];
		String errorMessage = objIn.GetUtfString("errorMessage");
		if (errorMessage != null)
		{
			Messenger.Broadcast<string>(SingletonPopupEvent.OPEN_SPOPUP_OK, objIn.GetUtfString("errorMessage"));
			return;
		}


		// Only the recover command gets a user message here; a submit response without error is
		// only logged.
		if (cmd == CMD_RECOVER)
		{
			if (objIn.GetBool("success"))
			{
				Messenger.Broadcast<string>(SingletonPopupEvent.OPEN_SPOPUP_OK, "The password was sent to your email box");
			}
			else
			{
				Messenger.Broadcast<string>(SingletonPopupEvent.OPEN_SPOPUP_OK, "Password Recovery Error:" + objIn.GetUtfString("errorMessage"));
			}
		}
	

		Debug.Log(objIn.GetDump());
	
	}

	void OnRegister(){

		if (emailInput.text.Length <= 0 || passInput.text.Length <= 0)
		{
			Messenger.Broadcast<string>(SingletonPopupEvent.OPEN_SPOPUP_OK, "กรุณาใส่ข้อมูลให้ครบ");
			return;
		}

		ISFSObject objOut = new SFSObject();


		string email = emailInput.text;

		string dataStamp = DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss");

		string[] vals = Regex.Split (email,"@");

		// Display name is the text before '@'; an address with no '@' uses the whole text.
		objOut.PutUtfString ("display_name", vals[0]);
		objOut.PutUtfString("password", passInput.text);
		objOut.PutNull("fbuid");
		objOut.PutUtfString("email", emailInput.text);
		objOut.PutUtfString ("avatar", "http://avatars.example/project/gameroulette/avatar/avatar.png");
		objOut.PutUtfString ("device_id", SystemInfo.deviceUniqueIdentifier);
		objOut.PutUtfString ("datestamp", dataStamp);
		// New accounts get the coin amount from GameManager's newMember_reward and zero gold.
		objOut.PutInt ("coint",GameManager.instance.newMember_reward);
		objOut.PutInt ("coint_gold",0);
		objOut.PutUtfString("register_by", "normal");
		objOut.PutInt("status", 1);
		objOut.PutUtfString("mode", "signup");
		

		Player.Instance.email = emailInput.text;
		Player.Instance.password = passInput.text;


		sfs.Send(new Sfs2X.Requests.ExtensionRequest(CMD_SUBMIT, objOut));

		// Set as soon as the submit is sent, whatever the server answers.
		Player.Instance.isNewMember = true;
	}

	void SendLostPassword(){

		ISFSObject objOut = new SFSObject();
		string email = lostPassInput.text;
		string[] vals = Regex.Split (email,"@");
		
		objOut.PutUtfString ("display_name", vals[0]);
		
		// Only the display name taken from the address goes to the recover command, not the full
		// email.
		sfs.Send(new Sfs2X.Requests.ExtensionRequest(CMD_RECOVER, objOut));
	}
}
