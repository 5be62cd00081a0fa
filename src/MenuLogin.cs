/*
 * Login menu that wires two buttons and hands the typed credentials to other code through a
 * Messenger broadcast. Start binds the login button to GotoLogin and the money button to
 * OnRandomMoney, which only logs. OnLogin and OnExtensionResponse send a DB_CALL extension request
 * through the sfs field and log its reply.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine.UI;


public class MenuLogin : MonoBehaviour
{
    private SmartFox sfs;

    public Button b_login;
    public Button b_randMoney;
    public Button b_signup;

    public GameObject profile;
    public GameObject login;

    public Text money_txt;
    public Text user_name;
    public Text password;

    public InputField nameInput;
    public InputField passInput;

    // server set
    private string defaultHost = "192.168.1.33";
    private int defaultTcpPort = 9933;
    private int defaultWsPort = 8888;

    // server show
    private string hostname = "Localhost";
    private string zonename = "Roullete";

    private string loginZone = "Roullete";
    private string signUpZone = "Roullete";

    void Start()
    {
	    UIHelper.AddTriggerButton (b_login,new DelegateFunction (GotoLogin));
	    UIHelper.AddTriggerButton (b_randMoney, new DelegateFunction (OnRandomMoney));

    }
    void OnLogin (BaseEvent evt)
    {
	Debug.Log ("Onlogin " + evt);
	ISFSObject paramsRQ = new SFSObject ();
	paramsRQ.PutInt ("NumA", 1);
	sfs.Send (new ExtensionRequest ("DB_CALL", paramsRQ));


    }
    void OnExtensionResponse (BaseEvent e)
    {
	string cmd        = (string)e.Params ["cmd"];
	ISFSObject responseParams = (SFSObject)e.Params ["params"];

	if (cmd == "DB_CALL") {
	    Debug.Log ("Comming");
	    Debug.Log (responseParams.Size ());
	    Debug.Log (responseParams.GetUtfString ("cmd"));

	    // Reads entry 0 of chars before checking for errorMessage, so the reply is expected to
	    // carry at least one entry.
	    var chars = (SFSArray)responseParams.GetSFSArray ("chars");
	    Debug.Log (chars.GetDump ());
	    Debug.Log (chars.GetValue<SFSObject> (0).GetUtfString ("username"));

	    // errorMessage is checked before success, so a reply carrying both is logged as an error.
	    if (responseParams.ContainsKey ("errorMessage")) {
		Debug.Log ("DB CALL Error : " + responseParams.GetUtfString ("errorMessage"));
	    } else if (responseParams.ContainsKey ("success")) {
		Debug.Log ("DB CALL Successful");
	    }
	}

    }

    void GotoLogin ()
    {
	// Sends the raw input texts, with Player.WELDENIA as the third argument; no empty check is
	// made here.
	Messenger.Broadcast<string,string,string>("LOGIN_REQUEST",nameInput.text,passInput.text,Player.WELDENIA);
    

    }
    void OnRandomMoney(){
	Debug.Log ("RandomMoney");
    }
}
