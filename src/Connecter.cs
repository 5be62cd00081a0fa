/*
 * Manages the SmartFox client connection that one Unity scene uses to log in and to reach the
 * server's extension commands. Start picks one of three paths, depending on whether the player is
 * logged in and whether a shared connection exists in SmartFoxConnection.Connection; the sfs field
 * mirrors that shared instance. Two listener sets are wired: Messenger listeners let other code
 * request login, logout, room join and room creation, and SmartFox listeners handle connection,
 * login, messages, the buddy list and extension responses. Login is a chain: LoginGame sends a
 * LoginRequest, OnLogin stores the event and calls DBConnecter.LoadServerSetting, and the
 * "LOAD_SERVER_SETTING" extension response comes back through a Messenger broadcast to
 * OnLoadServerSetting. That handler then either submits a Facebook signup or requests user data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Util;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Requests.Game;
using Sfs2X.Entities.Match;
using Sfs2X.Entities.Invitation;
using Sfs2X.Requests.Mmo;
using Sfs2X.Protocol.Serialization;

public class Connecter : MonoBehaviour
{

	/// <summary>
	/// Extension command that SignUpWithFacebook sends; the server matches on this exact string.
	/// </summary>
	private const string CMD_SUBMIT = "$SignUp.Submit";

	public string hostInput;
	public string portinput;
	private string hostname = "Localhost";
	/// <summary>
	/// ServerIp and ServerPort are the values PrepareConnect copies into ConfigData for a fresh
	/// connection.
	/// </summary>
	public string ServerIp = "127.0.0.1";
	public int ServerPort = 9933;

	private int defaultTcpPort = 9933;
	private int defaultWsPort = 8080;

	/// <summary>
	/// Every LoginRequest from LoginGame targets loginZone. signUpZone is compared with the zone of
	/// a successful login to tell a signup-zone session apart.
	/// </summary>
	private string loginZone = "Roullete";
    private string signUpZone = "Signup";
    public bool serverWorkingWithme = true;

    /// <summary>
    /// Set from SmartFoxConnection.Connection in Start and SceneConnect, replaced by a new SmartFox
    /// in PrepareConnect, and nulled in OnConnectionLost just before reconnecting.
    /// </summary>
    public SmartFox sfs;
    public bool isConnect;
    private string username, password;
    private string loginMode;
    private int roomIdRequest;
    /// <summary>
    /// Holds the LOGIN event between OnLogin and the later server-settings reply, because
    /// OnLoadServerSetting needs its "zone" and "user" params. While it is still null, that handler
    /// only applies the settings.
    /// </summary>
    private BaseEvent playerLoginData;

    void OnDestroy(){
	}

	void Start ()
    {
        UnityEngine.Input.multiTouchEnabled = false;
		// Points the SmartFox serializer at this assembly so it can resolve class types when
		// mapping serialized objects.
		DefaultSFSDataSerializer.RunningAssembly = Assembly.GetExecutingAssembly();

        StoreManager.instance.Initilize();
        AssetManager.LoadAsset();
		// Logged in with a shared connection: reconnect if it dropped, otherwise go straight to
		// the lobby. Not logged in but a connection exists: reuse it. No connection:
		// PrepareConnect builds one.
		if (Player.Instance.isLogin && SmartFoxConnection.Connection != null) {
			if (!SmartFoxConnection.Connection.IsConnected) {
				sfs = SmartFoxConnection.Connection;
				// Listeners are attached before Connect so the resulting CONNECTION event reaches
				// OnConnection.
				AddMessengerListener();
				AddSmartfoxListener ();
				sfs.Connect ();
			} else {
				// The connection is already up, so no CONNECTION event will fire; SceneConnect and
				// these calls do the work that a connect would have triggered.
				SceneConnect ();
				Messenger.Broadcast(ServerEvent.CONNECT_COMPLETE);
				DBConnecter.instance.OnConnectComplete();
			}
		} else if (!Player.Instance.isLogin && SmartFoxConnection.Connection != null) {
			if (sfs == null) {
				sfs = SmartFoxConnection.Connection;
			}
			AddMessengerListener();
			AddSmartfoxListener ();
			// "LOGIN_TO_CURRENCY" resumes a pending login: the loader opens after half a second
			// through AdvancePreload while the player's login is loaded.
			if (Player.Instance.serverStatus == "LOGIN_TO_CURRENCY") {
				MenuAnimationController.instance.HideLoginMode ();
				DBConnecter.instance.OnConnectComplete();
				Messenger.Broadcast(ServerEvent.CONNECT_COMPLETE);
                // Started by name, so StopCoroutine("AdvancePreload") can cancel it before the 0.5
                // second delay ends.
                StartCoroutine("AdvancePreload");
                Player.Instance.LoadPlayerLogin ();
			} else {
				Messenger.Broadcast(ServerEvent.CONNECT_COMPLETE);
				DBConnecter.instance.OnConnectComplete();
			}
		} else {
			// Without a shared connection, no earlier login can still be valid, so the flag is
			// reset before connecting.
			Player.Instance.isLogin = false;
			PrepareConnect();
			RoomData.instance.Init();
			DBConnecter.instance.Init ();
			MenuAnimationController.instance.HideLoginMode();
		}
    }
	
    IEnumerator AdvancePreload() {
        yield return new WaitForSeconds(.5f);
        Messenger.Broadcast("OPEN_GAME_LOADER", true);
    }

	//::currency dealer connect server
	public void SceneConnect(){
		if (sfs == null) {
			// Adopts the shared connection only when this component has none of its own yet.
			sfs = SmartFoxConnection.Connection;
		}
		AddMessengerListener();
		AddSmartfoxListener ();
		Messenger.Broadcast ("OPEN_MAIN_UI_LOBBY_OPEN_LOBBY");
	}

	//First Connect To Server
	public void PrepareConnect(){
		// A new SmartFox is built only when none exists or it is disconnected. A connected
		// instance is instead stripped of every listener and disconnected, so OnConnectionLost,
		// which would call PrepareConnect again, is not attached for that disconnect.
		if(sfs == null || !sfs.IsConnected ){
			SmartFoxConnection.Connection = new SmartFox();
			sfs = SmartFoxConnection.Connection;
			// In thread-safe mode SmartFox queues events and dispatches them when ProcessEvents is
			// called, rather than on its network thread.
			sfs.ThreadSafeMode = true;	
			AddMessengerListener();
			AddSmartfoxListener ();
			ConfigData configData = new ConfigData();

			configData.Host = ServerIp;
			configData.Port = ServerPort;
			configData.Zone = loginZone;
			// Turns on the SmartFox client's own debug logging.
			configData.Debug = true;
			sfs.Connect(configData);
		} else {
			RemoveAllSmartfoxListner();
			RemoveMessengerListener ();
			sfs.Disconnect();
		}
	}

    public void ConnectZone(string zoneName)
    {
        if (!isConnect)
        {
            return;
        }
    }


    private void OnConfigLoadSuccess( BaseEvent e) {

    }

    private void OnConfigLoadFailed( BaseEvent e) {

    }

    private void OnConnectionLost( BaseEvent e) {
        // Player data is cleared and the UI is told about the loss before teardown. Because sfs is
        // then set to null, PrepareConnect takes its first branch and opens a fresh connection, so
        // every lost connection leads straight to a new connect attempt.
        Player.Instance.ClearData();
        Messenger.Broadcast ("CONNECTION_LOST");
        Messenger.Broadcast ("OPEN_GAME_LOADER", false);
		Messenger.Broadcast("OPEN_SPOPUP_OK", "ถูกตัดจาก server หรือ การเชื่อมต่อล้มเหลว");
		sfs.Disconnect ();
		RemoveAllSmartfoxListner ();
		RemoveMessengerListener ();
		sfs = null;
		PrepareConnect();
    }

    private void OnConnectionRetry( BaseEvent e) {
    }

    private void OnConnectionResume( BaseEvent e) {
    }

    private void OnConnection( BaseEvent e) {
        // The "success" param is a bool. On failure the library's "errorMessage" text is shown as
        // is in an OK popup.
        if ((bool)e.Params["success"])
        {
            
			if(!Player.Instance.isLogin){
				Player.Instance.LoadPlayerLogin();
			}
			// The login animation plays only when no loginMode is stored on the player; with a
			// stored mode the branch does nothing.
			if (Player.Instance.loginMode != string.Empty) {
			} else {
				MenuAnimationController.instance.AnimateLogin();
			}
			Messenger.Broadcast(ServerEvent.CONNECT_COMPLETE);
        }
        else
        {
            Messenger.Broadcast("OPEN_SPOPUP_OK", (string)e.Params["errorMessage"]);
        }
    }

	private void LoadServerSetting(){
		DBConnecter.instance.LoadServerSetting ();
	}

    private void GotoMainUILobby()
    {
        Messenger.Broadcast("OPEN_MAIN_UI_LOBBY");
    }

	private void PreloadScene(int roomId){
		// The room id goes to both this field and GameManager before the preload broadcast. After
		// that, every SmartFox listener is removed, so this component stops handling connection
		// events until its listeners are added again.
		roomIdRequest = roomId;
        GameManager.instance.roomId = roomId;
        // OpenLoading
		Messenger.Broadcast (SceneEvent.PRELOAD_SCENE);
		RemoveAllSmartfoxListner();
	}

    private void OnLogout( BaseEvent e)
    {
        Player.Instance.Logout();
        // Marks the buddy manager as not initialised after logout.
        sfs.BuddyManager.Inited = false;
        Messenger.Broadcast("LOGOUT_COMPLETE");
        // Statuses not matched here get only the LOGOUT_COMPLETE broadcast. "BACK_TO_SIGNUP_PAGE"
        // only resets the status to "NONE" without showing the login UI.
        switch (Player.Instance.serverStatus)
        {
            case "LOGIN_WITH_WELDENIA":
                Messenger.Broadcast("LOGIN_WITH_WELDENIA");
                break;
            case "NONE":
                Messenger.Broadcast("OPEN_LOGIN_MODE");
                MenuAnimationController.instance.AnimateLogin();
            break;
            case "BACK_TO_SIGNUP_PAGE":
                Player.Instance.serverStatus = "NONE";
            break;
            case "LOGOUT_WITH_BUTTON":
                MenuAnimationController.instance.AnimateLogin();
            break;
        }
        
    }

    private void RequesLogout() {
        sfs.Send(new LogoutRequest());
    }

    /// <summary>
    /// The credentials and mode are stored in fields first. When disconnected, it shows an error,
    /// hides the loader, starts a reconnect and returns without logging in, so the caller must
    /// request login again once connected.
    /// </summary>
    public void LoginGame(string _username, string _password, string mode)
    {
        username = _username;
        password = _password;
        loginMode = mode;
        if (!sfs.IsConnected) {
            Messenger.Broadcast("OPEN_SPOPUP_OK", "ไม่สามารถติดต่อกับ Server ได้ ");
            Messenger.Broadcast("OPEN_GAME_LOADER", false);
            sfs.Connect();
			return;
        }
        if (sfs.IsConnected)
        {
            // Removing before adding keeps exactly one OnLogin subscription, however often
            // LoginGame is called. A failed login leaves it attached, because only OnLogin removes
            // it.
            sfs.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
            // The login always targets loginZone, whatever the mode argument was.
            sfs.Send(new LoginRequest(username, password, loginZone));
        }
        else
        {
            sfs.Connect();
        }
    }

    private void OnLogin(BaseEvent e) {
		// OnLogin unsubscribes itself, so a later LOGIN event is handled only after another
		// LoginGame, or after OnLoginError's Facebook fallback while this subscription is still in
		// place.
		sfs.RemoveEventListener (SFSEvent.LOGIN, OnLogin);
		playerLoginData = e;
        // Login handling continues in OnLoadServerSetting once the server settings arrive.
        LoadServerSetting();
        
    }

    private void OnLoadServerSetting(ISFSObject objIn) {
        // Settings are applied before the signup branch, so SignUpWithFacebook reads
        // newMember_reward from this response.
        GameManager.instance.loadServerSetting(objIn);
		if(playerLoginData!=null){
			// A signup-zone login comes from OnLoginError's Facebook fallback. It triggers the
			// signup submit only while the status is still "LOGIN_WITH_FACEBOOK".
			if (playerLoginData.Params["zone"].ToString() == signUpZone){
				if (Player.Instance.serverStatus == "LOGIN_WITH_FACEBOOK") {
					SignUpWithFacebook();
				}
			}
			else{
				Player.Instance.user = (SFSUser)playerLoginData.Params["user"];
				// Runs only for a player not yet logged in: the status resets to "NONE", and
				// REQUEST_USER_DATA goes out with an empty object. OnExtensionResponse passes the
				// reply to Player.SetPlayer.
				if(!Player.Instance.isLogin){
						ISFSObject obj = new SFSObject ();
						Player.Instance.serverStatus = "NONE";
						Player.Instance.SetRequestUserData ();
						sfs.Send (new ExtensionRequest ("REQUEST_USER_DATA",obj ));
				}
			}
		}
    }

    private void OnLoginError( BaseEvent e) {
        string error = (string)e.Params["errorMessage"];
		// A failed Facebook login retries as an empty-credential login into the "Signup" zone.
		// OnLogin is still attached from LoginGame, so that success flows through
		// OnLoadServerSetting into SignUpWithFacebook.
		if (Player.Instance.serverStatus == "LOGIN_WITH_FACEBOOK") {
			sfs.Send (new LoginRequest(string.Empty, string.Empty, "Signup"));
		} else{
			Messenger.Broadcast("OPEN_SPOPUP_OK", error );
		}
        
        // An error containing "is not recognized" also clears player data and returns to the login
        // mode screen; the loader is hidden in every case.
        if (error.Contains("is not recognized"))
        {
            Player.Instance.ClearData();
            Messenger.Broadcast("OPEN_LOGIN_MODE");
            MenuAnimationController.instance.AnimateLogin();
        }
        Messenger.Broadcast("OPEN_GAME_LOADER", false);
    }

    void OnLoginWithNewSignup() {
        // Reached through the "LOGIN_WITH_WELDENIA" broadcast that OnLogout sends. It logs in
        // again with the email and password stored on Player.
        LoginGame(Player.Instance.email, Player.Instance.password, Player.Instance.loginMode);
    }

    public void RequestRoomCreate(string roomname) {
        RoomSettings settings = new RoomSettings(roomname);
        // Currency and betCount are concatenated with no separator; for example, 1 and 50 give
        // "150".
        settings.GroupId = "" + GameManager.instance.currency + "" + GameManager.instance.betCount;
        settings.IsGame = true;
        settings.MaxUsers = 50;
        settings.MaxVariables = 10;
        settings.Variables = AddRoomVariblesData();
        settings.Extension = new RoomExtension("__lib__", "brinenix.RoomExtension");

        // The second argument is autoJoin, so the creator is not joined to the room automatically.
        sfs.Send(new CreateRoomRequest(settings, false));
    }

    private List<RoomVariable> AddRoomVariblesData() {
        // Exactly ten variables are added here, which equals the MaxVariables of 10 set in
        // RequestRoomCreate, so adding one more would exceed that limit.
        List<RoomVariable> variables = new List<RoomVariable>();

        variables.Add(new SFSRoomVariable("gameStarted", false));
        variables.Add(new SFSRoomVariable("currency", GameManager.instance.currency));
        variables.Add(new SFSRoomVariable("jackpot", 0));
        variables.Add(new SFSRoomVariable("bet", GameManager.instance.betCount));

        variables.Add(new SFSRoomVariable("currentBet", 0));
        variables.Add(new SFSRoomVariable("currentJackpot", 0));
        variables.Add(new SFSRoomVariable("SERVICE_CHRAGE", GameManager.instance.service_charge));

        variables.Add(new SFSRoomVariable("correct", -1));
        variables.Add(new SFSRoomVariable("status", RoomVariableEvents.STATUS_WAITING_PLAYER));
        variables.Add(new SFSRoomVariable("players", 0));

        for (int i = 0; i < variables.Count; i++ )
        {
            // Marked private so other users in the room cannot overwrite these values.
            variables[i].IsPrivate = true;
        }

        return variables;
    }

    private void OnRoomAdd( BaseEvent e) {
        Messenger.Broadcast(RoomEvents.ROOM_ADD);
        Debug.Log("Room Add");
    }

    private void OnLoobyAddRoom() {

    }
    private void OnRoomJoin( BaseEvent e) {
        // RoomData receives the joined Room before ROOM_JOIN is broadcast.
        // RemoveAllSmartfoxListner then detaches this component from the shared connection.
        RoomData.instance.RoomSetting((Room)e.Params["room"]);
        sfs.RemoveEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
        sfs.RemoveEventListener(SFSEvent.ROOM_ADD, OnRoomAdd);
        Messenger.Broadcast(RoomEvents.ROOM_JOIN);
        RemoveAllSmartfoxListner();
    }
    

	public void AddMessengerListener(){
		// Subscribes this component's handlers to Messenger events. PLAYER_REQUEST_LOGIN,
		// "LOGIN_REQUEST" and "FACEBOOK_LOGIN_REQUEST" all route to LoginGame with username,
		// password and mode.
		Messenger.AddListener<int>("REQUEST_JOIN_ROOM", PreloadScene);
		Messenger.AddListener<string>("REQUEST_CREATE_ROOM", RequestRoomCreate);
		Messenger.AddListener<ISFSObject> ("PLAYERS_ONLINE", OnPlayersOnline);
        Messenger.AddListener(PlayerEvent.PLAYER_LOGIN_COMPLETED, GotoMainUILobby);
        Messenger.AddListener("REQUEST_LOGOUT", RequesLogout);
        
        Messenger.AddListener(RoomEvents.ROOM_ADD, OnLoobyAddRoom);
        
        Messenger.AddListener<string, string, string>(PlayerEvent.PLAYER_REQUEST_LOGIN ,LoginGame);
        Messenger.AddListener<string, string, string>("LOGIN_REQUEST", LoginGame);
        Messenger.AddListener<string, string, string>("FACEBOOK_LOGIN_REQUEST", LoginGame);
        

        Messenger.AddListener("LOGIN_WITH_WELDENIA", OnLoginWithNewSignup);
		// The extension reply "LOAD_SERVER_SETTING" is rebroadcast by OnExtensionResponse and
		// comes back in here, which completes the login chain.
		Messenger.AddListener<ISFSObject> ("LOAD_SERVER_SETTING", OnLoadServerSetting);
		

		Messenger.AddListener("ATEST", OnAtest);
		Messenger.Broadcast("ATEST");
    }

    public void RemoveMessengerListener() {

		// Mirrors AddMessengerListener. OnConnectionLost and PrepareConnect's disconnect branch
		// call it before any new subscription is made.
		Messenger.RemoveListener<int>("REQUEST_JOIN_ROOM", PreloadScene);
		Messenger.RemoveListener<string>("REQUEST_CREATE_ROOM", RequestRoomCreate);
		Messenger.RemoveListener<ISFSObject> ("PLAYERS_ONLINE", OnPlayersOnline);
        Messenger.RemoveListener(PlayerEvent.PLAYER_LOGIN_COMPLETED, GotoMainUILobby);
        Messenger.RemoveListener("REQUEST_LOGOUT", RequesLogout);

        Messenger.RemoveListener(RoomEvents.ROOM_ADD, OnLoobyAddRoom);

        Messenger.RemoveListener<string, string, string>("FACEBOOK_LOGIN_REQUEST", LoginGame);
		Messenger.RemoveListener<string, string, string>(PlayerEvent.PLAYER_REQUEST_LOGIN ,LoginGame);
        Messenger.RemoveListener<string, string, string>("LOGIN_REQUEST", LoginGame);


        Messenger.RemoveListener("LOGIN_WITH_WELDENIA", OnLoginWithNewSignup);
		Messenger.RemoveListener<ISFSObject> ("LOAD_SERVER_SETTING", OnLoadServerSetting);
        Messenger.RemoveListener("ATEST", OnAtest);
		
    }

	void OnAtest(){
	}

    public void AddSmartfoxListener() {
		//Default Listener
		sfs.AddEventListener (SFSEvent.CONNECTION, OnConnection);
		sfs.AddEventListener (SFSEvent.CONNECTION_LOST, OnConnectionLost);
		sfs.AddEventListener (SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
		sfs.AddEventListener (SFSEvent.CONNECTION_RESUME, OnConnectionResume);
		sfs.AddEventListener (SFSEvent.CONFIG_LOAD_SUCCESS, OnConfigLoadSuccess);
		sfs.AddEventListener (SFSEvent.CONFIG_LOAD_FAILURE, OnConfigLoadFailed);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
		sfs.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

        sfs.AddEventListener(SFSEvent.ROOM_ADD, OnRoomAdd);

        sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);

		sfs.AddEventListener(SFSEvent.ADMIN_MESSAGE, OnAdminMessage);
		sfs.AddEventListener(SFSEvent.MODERATOR_MESSAGE, OnModeratorMessage);

		//Buddy List
		sfs.AddEventListener(SFSBuddyEvent.BUDDY_LIST_INIT, OnBuddyInit);
		sfs.AddEventListener(SFSBuddyEvent.BUDDY_REMOVE, OnBuddyRemove);
		sfs.AddEventListener(SFSBuddyEvent.BUDDY_ERROR, onBuddyError);
    }

    public void RemoveSmartfoxListener() {
        // Mirrors AddSmartfoxListener and also detaches OnLogin.
        sfs.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
        sfs.RemoveEventListener(SFSEvent.CONFIG_LOAD_SUCCESS, OnConfigLoadSuccess);
        sfs.RemoveEventListener(SFSEvent.CONFIG_LOAD_FAILURE, OnConfigLoadFailed);
        sfs.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.RemoveEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

        sfs.RemoveEventListener(SFSEvent.ROOM_ADD, OnRoomAdd);
        sfs.RemoveEventListener(SFSEvent.LOGOUT, OnLogout);

		sfs.RemoveEventListener(SFSEvent.ADMIN_MESSAGE, OnAdminMessage);
		sfs.RemoveEventListener(SFSEvent.MODERATOR_MESSAGE, OnModeratorMessage);
        //Buddy List
        sfs.RemoveEventListener(SFSBuddyEvent.BUDDY_LIST_INIT, OnBuddyInit);
        sfs.RemoveEventListener(SFSBuddyEvent.BUDDY_REMOVE, OnBuddyRemove);
        sfs.RemoveEventListener(SFSBuddyEvent.BUDDY_ERROR, onBuddyError);
    }

	public void RemoveAllSmartfoxListner(){
		// RemoveAllEventListeners clears every listener on the shared SmartFox instance, not only
		// those this class added.
		sfs.RemoveAllEventListeners ();
	}

	#region player online event
	private void OnPlayersOnline(ISFSObject objIn) {
		
	}
	#endregion

	//////////---------------------fb signup-----------------////

	private void SignUpWithFacebook() {

		// Local time in "yyyy-MM-dd HH:mm:ss" form, sent as the signup datestamp.
		var date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		ISFSObject obj = new SFSObject ();
		obj.PutUtfString ("fbuid", FacebookEx.Instance.fbProfile.fbuid);
		obj.PutUtfString ("display_name", FacebookEx.Instance.fbProfile.first_name);
		// The Facebook uid doubles as the password and is also stored on Player.password. A later
		// LoginGame that uses Player credentials therefore logs in with it.
		obj.PutUtfString ("password", FacebookEx.Instance.fbProfile.fbuid);
		obj.PutUtfString ("email", FacebookEx.Instance.fbProfile.email);
		obj.PutUtfString ("avatar", "https://graph.facebook.com/" + FacebookEx.Instance.fbProfile.fbuid + "/picture?type=large");
		obj.PutUtfString ("device_id", SystemInfo.deviceUniqueIdentifier);
		obj.PutUtfString ("datestamp", date);
		obj.PutInt ("coint", GameManager.instance.newMember_reward);
		obj.PutInt ("coint_gold", 0);
		obj.PutUtfString ("register_by", "facebook");
		obj.PutInt ("status", 1);
		Player.Instance.email = FacebookEx.Instance.fbProfile.email;
		Player.Instance.password = FacebookEx.Instance.fbProfile.fbuid;
		// Sent while the session is logged into the signup zone, since this runs only from that
		// branch of OnLoadServerSetting.
		sfs.Send (new ExtensionRequest (CMD_SUBMIT, obj));
		Player.Instance.isNewMember = true;
	}

	//Buddy List
	void OnBuddyInit (BaseEvent evt)
	{
		// Publishes nickname, avatar and id as buddy variables. Names starting with "$" are kept
		// by SmartFox while the user is offline, which is why "$avatar" is looked for among
		// offline variables.
		List<BuddyVariable> vars = new List<BuddyVariable>();
		vars.Add(new SFSBuddyVariable(ReservedBuddyVariables.BV_NICKNAME, Player.Instance.display_name));
		vars.Add(new SFSBuddyVariable("$avatar", Player.Instance.avatar));
		vars.Add(new SFSBuddyVariable("$id", Player.Instance.user_id));
		sfs.Send(new Sfs2X.Requests.Buddylist.SetBuddyVariablesRequest( vars ));
		OnBuddyListUpdate(evt);
	}

	void OnBuddyListUpdate (BaseEvent evt)
	{
		// Walks each buddy's offline and online variable lists.
		foreach (Buddy buddy in sfs.BuddyManager.BuddyList)
		{
			List<BuddyVariable> offlineVars = buddy.GetOfflineVariables();
			List<BuddyVariable> onlineVars = buddy.GetOnlineVariables();

			foreach (BuddyVariable var in offlineVars)
			{
				if(var.Name == "$avatar"){
				}
			}
			foreach (BuddyVariable var in onlineVars)
			{
			}

		}
	}

	void OnBuddyRemove(BaseEvent e){
	}

	void onBuddyError(BaseEvent e){
	}

	void OnAdminMessage(BaseEvent e){
		string textHeader = (string)e.Params ["message"];
		// Only a message containing this fixed phrase also hides the loader. Every admin message
		// is then forwarded as "ADMIN_MESSAGE".
		if (textHeader.Contains ("มีการล๊อกอินระบบของท่านโดยผู้เล่นคนอื่น")) {
			Messenger.Broadcast("OPEN_GAME_LOADER", false);
		}
		Messenger.Broadcast("ADMIN_MESSAGE", (string)e.Params["message"]);
	}

	void OnModeratorMessage(BaseEvent e){
		string textHeader = (string)e.Params ["message"];
		if (textHeader.Contains ("มีการล๊อกอินระบบของท่านโดยผู้เล่นคนอื่น")) {
			Messenger.Broadcast ("OPEN_GAME_LOADER", false);
		}
		// Moderator messages are forwarded under the same "ADMIN_MESSAGE" name, so listeners
		// cannot tell them from admin messages.
		Messenger.Broadcast("ADMIN_MESSAGE", (string)e.Params["message"]);
	}

	void OnApplicationQuit(){
		// Sends a logout on quit through the current sfs instance.
		sfs.Send(new LogoutRequest());
	}

	//EXTENSION RESPONSE---------

	IEnumerator checkInternetConnection() {
		WWW www = new WWW("http://google.com");
		yield return www;
		ConnectionTesterStatus testInternet = Network.TestConnection();
		// Any request error hides the loader and raises the internet error screen.
		if (www.error != null)
		{
			Messenger.Broadcast("OPEN_GAME_LOADER" , false);
			Messenger.Broadcast("OPEN_INTERNET_ERROR" );
		}
	}

	IEnumerator checkInternetConnection(System.Action<bool> action) {
		WWW www = new WWW("http://google.com");
		yield return www;
		if (www.error != null)
		{
			Messenger.Broadcast("OPEN_SPOPUP_OK", "ท่านไม่ได้เชื่อมต่ออินเตอร์เน็ต" );
			Messenger.Broadcast("OPEN_GAME_LOADER" , false);
			// The callback receives false on a request error and true otherwise, exactly once per
			// run.
			action(false);
			yield return null;
		}  else {
			action(true);
		}
	}

    private void OnExtensionResponse(BaseEvent e) {
        // Dispatches on the command name. Most commands are rebroadcast with their payload under
        // the same name, and commands not listed are ignored.
        ISFSObject objIn = (SFSObject)e.Params["params"];
        string _cmd = (string)e.Params["cmd"];
        switch (_cmd)
        {
            case "REQUEST_USER_DATA":
				MenuAnimationController.instance.ClearSequence();
				// Unity's SendMessage calls SetPlayer by name on the Player's GameObject and
				// passes the payload.
				Player.Instance.SendMessage("SetPlayer", objIn);
                break;
			case "FACEBOOK_LOGIN_REQUEST":
				loginMode = Player.FACEBOOK;
				break;
            case "WELDENIA_SIGNUP_COMPLETE":
                if (objIn.GetBool("success"))
                {
                    Player.Instance.serverStatus = "LOGIN_WITH_WELDENIA";
                    // The logout reaches OnLogout, which sees "LOGIN_WITH_WELDENIA" and broadcasts
                    // it. OnLoginWithNewSignup then logs in again with the new account.
                    sfs.Send(new LogoutRequest());
                }
                break;
            case "OWNER_JOIN_ROOM":
                // Becomes a local join request, handled by PreloadScene with the room id read as
                // an int.
                Messenger.Broadcast("REQUEST_JOIN_ROOM", objIn.GetInt("roomId"));
                break;
            case "ADD_ITEM":
                Messenger.Broadcast("ADD_ITEM", objIn);
                break;
            case "FORCE_LOGOUT":
                break;
            case "REQUEST_ACTIVITY":
                Messenger.Broadcast("REQUEST_ACTIVITY", objIn);
                break;
            case "REQUEST_ACCESSORY_ITEM":
                Messenger.Broadcast("REQUEST_ACCESSORY_ITEM", objIn);
                break;
			case "REQUEST_MY_ITEM":
				Messenger.Broadcast("REQUEST_MY_ITEM", objIn);
				break;
            case "REQUEST_HISTORY":
                Messenger.Broadcast("REQUEST_HISTORY", objIn);
                break;
			case "USE_ITEM":
				// Stores the in-use item id directly on Player instead of broadcasting.
				Player.Instance.item_id_in_use = objIn.GetInt("item_id");
				break;
			case "QUERY_FAILED":
				Messenger.Broadcast("QUERY_FAILED", objIn);
				break;
			case "REMOVE_HISTORY_ITEM":
				Messenger.Broadcast("REMOVE_HISTORY_ITEM", objIn);
				break;
			case "REMOVE_MAIL_SEND_TRANFER":
				Messenger.Broadcast("REMOVE_MAIL_SEND_TRANFER", objIn);
				break;
			case "REMOVE_MAIL_RECEIVE_TRANFER":
				Messenger.Broadcast("REMOVE_MAIL_RECEIVE_TRANFER", objIn);
				break;
			case "REMOVE_MAIL_FRIEND":
				Messenger.Broadcast("REMOVE_MAIL_FRIEND", objIn);
				break;
			case "REMOVE_MAIL_SYSTEM":
				Messenger.Broadcast("REMOVE_MAIL_SYSTEM", objIn);
				break;
			case "REQUEST_USER_PROFILE":
				Messenger.Broadcast("REQUEST_USER_PROFILE", objIn);
				break;
			case "REQUEST_BUY_CHIP":
				Messenger.Broadcast("REQUEST_BUY_CHIP", objIn);
				break;
			case "REQUEST_RANKING_FRIENDS":
				Messenger.Broadcast("REQUEST_RANKING_FRIENDS", objIn);
				break;
			case "REQUEST_MAIL":
				Messenger.Broadcast("REQUEST_MAIL", objIn);
				break;
			case "SEND_PROBLEM":
				Messenger.Broadcast("SEND_PROBLEM", objIn);
				break;
			case "REQUEST_INFO":
				Messenger.Broadcast("REQUEST_INFO", objIn);
				break;
            case "PLAYERS_ONLINE":
				Messenger.Broadcast("PLAYERS_ONLINE", objIn);
                break;
            case "LOAD_SERVER_SETTING":
                // OnLoadServerSetting in this class is among the receivers of this broadcast.
                Messenger.Broadcast("LOAD_SERVER_SETTING", objIn);
                break;
			case "SEND_REWARD_CHIP":
				Messenger.Broadcast ("SEND_REWARD_CHIP", objIn);
				break;
			case "REQUEST_INVITE_FRIEND":
				Messenger.Broadcast ("REQUEST_INVITE_FRIEND" , objIn);
				break;
			case "UPDATE_REWARD_CHIP":
				Player.Instance.SendMessage ("OnUpdateRewardChip", objIn);
				break;
			case "REQUEST_FIND_PLAYERID":
				Messenger.Broadcast ("REQUEST_FIND_PLAYERID" , objIn);
				break;
			case "REQUEST_TRANFER_CHIP":
				Messenger.Broadcast ("REQUEST_TRANFER_CHIP" , objIn);
				break;
			case "REQUEST_MAIL_RECEIVE_TRANFER":
				Messenger.Broadcast ("REQUEST_MAIL_RECEIVE_TRANFER" , objIn);
				break;
			case "REQUEST_MAIL_SEND_TRANFER":
				Messenger.Broadcast ("REQUEST_MAIL_SEND_TRANFER" , objIn);
				break;


        }
    }



}
