/*
 * Registers an account with its own SmartFox client. It logs in to zoneName with an empty name and
 * password, then sends the sign-up extension command. Start wires the listeners and connects;
 * OnConnection sends the login, OnLogin sends username, password and email, and
 * OnExtensionResponse logs the outcome. Update must run every frame, because with ThreadSafeMode
 * on the client fires these handlers only from ProcessEvents.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Util;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Sfs2X.Exceptions;
using Sfs2X.Logging;
using Sfs2X.Entities;



public class Signup : MonoBehaviour
{
    public int coin;
    public int gold;
    private SmartFox sfs;

    public string ServerIp = "127.0.0.1";
    public int ServerPort = 9933;
    public string fbuid = string.Empty;
    public string username = string.Empty;
    public string password = string.Empty;
    public string email = string.Empty;
    public string zoneName = "BasicExamples";

    /// <summary>
    /// Command name used both to send the sign-up and to match its reply.
    /// </summary>
    private string CMD_Signup = "$SignUp.Submit";


    void Start()
    {
	sfs = new SmartFox();
	sfs.ThreadSafeMode = true;

	sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
	sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
	sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
	sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	sfs.Connect(ServerIp, ServerPort);
    }

    void OnConnection(BaseEvent e)
    {
	if (((bool)e.Params["success"]))
	{
	    Debug.Log("Successfull Connected");
	    sfs.Send(new LoginRequest(string.Empty, string.Empty, zoneName));
	}
	else
	{
	    Debug.Log("connection Failed");
	}
    }

    void OnLogin(BaseEvent e)
    {
	Debug.Log("Log In: " + e.Params["user"]);

	ISFSObject obj = new SFSObject();
	obj.PutUtfString("username", username);
	obj.PutUtfString("password", password);
	obj.PutUtfString("email", email);

	// Only username, password and email are sent; fbuid, coin and gold are not part of the
	// request.
	sfs.Send(new ExtensionRequest(CMD_Signup, obj));
    }

    void OnLoginError(BaseEvent e)
    {
	Debug.Log("Login Error : " + e.Params["errorcode"] + " " + e.Params["errorMessage"]);
    }

    void OnExtensionResponse(BaseEvent e)
    {
	string cmd = (string)e.Params["cmd"];
	Debug.Log("cmd >> " + cmd);
	ISFSObject obj = (SFSObject)e.Params["params"];

	//if cmd is CMD_Signup
	if (cmd == CMD_Signup)
	{
	    // errorMessage is checked before success, so a reply with both counts as an error.
	    if (obj.ContainsKey("errorMessage"))
	    {
		Debug.Log("Signup Error : " + obj.GetUtfString("errorMessage"));
	    }
	    else if (obj.ContainsKey("success"))
	    {
		Debug.Log("Signup Successful");
	    }
	}

    }

    void Update()
    {
	sfs.ProcessEvents();
    }

}
