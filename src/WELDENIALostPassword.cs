/*
 * Listens for the signup-mode event and, when it fires, attaches a handler for extension responses
 * on the shared SmartFox connection. The handler shows any errorMessage in an OK popup and
 * otherwise only logs the response. OnRegister builds a sign-up object from the two input fields,
 * stores the email and password on Player, and sends it as the submit command. On disable the
 * handler is detached and the connection reference dropped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using System.Text.RegularExpressions;

public class WELDENIALostPassword : MonoBehaviour
{
	private const string CMD_SUBMIT = "$SignUp.Submit";
	private const string CMD_ACTIVATE = "$SignUp.Activate";
	private const string CMD_RECOVER = "$SignUp.Recover";
	public string loginZone = "Signup";
	public Button b_register;
	public InputField emailInput;
	public InputField passInput;

	private SmartFox sfs;

	// Use this for initialization
	void Awake () {
		Messenger.AddListener(Page.SIGNUP_WITH_WELDENIA_MODE, LoginSignupZone);
	}

	void OnDestroy(){
		Messenger.Cleanup ();
	}

	void Start() 
	{
	}

	void LoginSignupZone(){
		sfs = SmartFoxConnection.Connection;

		// The Signup login is WELDENIARegister's, which answers the same event and sends the recovery too.
		sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnSignupExtensionResponse);
	}

	void OnDisable(){
		if (sfs != null)
			sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnSignupExtensionResponse);
		// With sfs cleared, a later disable skips the removal; LoginSignupZone must run again to
		// reattach the handler.
		sfs = null;
		Debug.Log ("SFS "+sfs);
	}

	void OnSignupExtensionResponse(BaseEvent e)
	{
		Debug.Log("OnSignupExtensionResponse");
		Utils.CheckParam(e.Params);
		ISFSObject objIn = (ISFSObject)e.Params["params"];
		
		String errorMessage = objIn.GetUtfString("errorMessage");
		// A non-null errorMessage counts as failure and stops processing before the dump is
		// logged.
		if (errorMessage != null)
		{
			Messenger.Broadcast<string>(SingletonPopupEvent.OPEN_SPOPUP_OK, objIn.GetUtfString("errorMessage"));
			return;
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

		// Local time with a 24-hour clock, formatted year-month-day then hour:minute:second.
		string dataStamp = DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss");

		// The text before the first '@' becomes display_name: "name@host" gives "name".
		string[] vals = Regex.Split (email,"@");

		objOut.PutUtfString ("display_name", vals[0]);
		objOut.PutUtfString("password", passInput.text);
		objOut.PutUtfString("email", emailInput.text);
		objOut.PutUtfString ("avatar", "http://203.0.113.10:8080/game/avatar/avatar.png");
		objOut.PutUtfString ("device_id", SystemInfo.deviceUniqueIdentifier);
		objOut.PutUtfString ("datestamp", dataStamp);
		objOut.PutInt ("coint",50000);
		objOut.PutInt ("coint_gold",25000);
		objOut.PutUtfString("register_by", "normal");
		objOut.PutInt("status", 1);

		Debug.Log ("TOREGISTER");

		Debug.Log (dataStamp);
		Debug.Log (emailInput.text);
		Player.Instance.email = emailInput.text;
		Player.Instance.password = passInput.text;

		sfs.Send(new Sfs2X.Requests.ExtensionRequest(CMD_SUBMIT, objOut));
	}
}
