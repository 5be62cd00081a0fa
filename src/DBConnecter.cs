/*
 * Sends game requests to the server extension over the shared SmartFox client and turns its
 * replies into Messenger broadcasts. One lazily created instance persists across scenes. Every
 * request method first calls SFSConnection, which copies the current client from
 * SmartFoxConnection.Connection into the sfs field; if no client is set, the request is dropped
 * without notice. Each method packs its arguments into a new SFSObject under fixed keys and sends
 * it as an ExtensionRequest with a fixed command name. OnExtensionResponse routes replies, mostly
 * rebroadcasting them under the same command name with the reply object as argument.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using UnityEngine;

public class DBConnecter : MonoBehaviour
{
    /// <summary>
    /// Backing field for instance; it stays null until instance is first read.
    /// </summary>
    private static DBConnecter _instance;

    public static DBConnecter instance {
	get {
	    // Creates a GameObject carrying this component on first access and keeps it across scene
	    // loads, so every caller shares one object. The DontDestroyOnLoad call reads instance
	    // again, but _instance is already set by then, so it returns the same object.
	    if (_instance == null) {
		_instance = new GameObject ("DBConnecter").AddComponent<DBConnecter> ();
		DontDestroyOnLoad (instance);
	    }
	    return _instance;
	}
    }

    /// <summary>
    /// Client cached by SFSConnection; it holds the right value only just after that call returns
    /// true.
    /// </summary>
    private SmartFox sfs;
    //=============================================
    //Init
    //=============================================
    void Start ()
    {
	// Listens for the connect-complete event so that OnConnectComplete can pick up the client once
	// the connection is made.
	Messenger.AddListener (ServerEvent.CONNECT_COMPLETE, OnConnectComplete);
    }

    /// <summary>
    /// Has no body, so calling it does nothing beyond what reading instance already does.
    /// </summary>
    public void Init ()
    {
	
    }

    public void OnConnectComplete ()
    {
	// The branch is empty, so the only effect is that SFSConnection caches the client in sfs.
	if (SFSConnection ()) {
	    
	}
    }
    //============================================
    //============================================
    //============================================
    //============================================
    //============================================
    //============================================
    public void RequestPlayersOnline ()
    {
	if (SFSConnection ()) {
	    // No fields are sent; the request carries only its command name.
	    ISFSObject requestObject = new SFSObject ();
	    sfs.Send (new ExtensionRequest ("PLAYERS_ONLINE", requestObject));
	}
    }

    //============================================
    //Info
    public void RequestInfo ()
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    sfs.Send (new ExtensionRequest ("REQUEST_INFO", requestObject));
	}
    }

    //============================================
    //Mail
    public void RequestMail (int userId, string table, int isTableFriend)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);             
	    requestObject.PutUtfString ("table", table);
	    // isTableFriend is an int flag rather than a bool, and table is forwarded as given.
	    requestObject.PutInt ("isTableFriend", isTableFriend);
	    sfs.Send (new ExtensionRequest ("REQUEST_MAIL", requestObject));
	}
    }

    /// <summary>
    /// OnExtensionResponse has no case for REQUEST_MAIL_RECEIVE_TRANFER, so its reply is not
    /// rebroadcast by this class.
    /// </summary>
    public void RequestMailReceiveTranfer (int userId)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);             
	    sfs.Send (new ExtensionRequest ("REQUEST_MAIL_RECEIVE_TRANFER", requestObject));
	}
    }

    public void RequestMailSendTranfer (int userId)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);             
	    sfs.Send (new ExtensionRequest ("REQUEST_MAIL_SEND_TRANFER", requestObject));
	}
    }
    //============================================
    //Ranking
    public void RequestGlobalRanking ()
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    sfs.Send (new ExtensionRequest ("REQUEST_RANKING_GLOBAL", requestObject));
	}
    }

    /// <summary>
    /// The friends ranking sends the user id, while the global ranking above sends an empty object.
    /// </summary>
    public void RequestFriendsRanking (int userId)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);      
	    sfs.Send (new ExtensionRequest ("REQUEST_RANKING_FRIENDS", requestObject));
	}
    }

    //============================================
    //Add Buddy
    public void RequestAddBuddy (int userId, int friendId, string display_name)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    requestObject.PutInt ("friend_id", friendId);
	    requestObject.PutUtfString ("display_name", display_name);
	    sfs.Send (new ExtensionRequest ("ADD_BUDDY", requestObject));
	}
    }

    //============================================
    //Profile
    public void RequestProfile (int userId)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);      
	    sfs.Send (new ExtensionRequest ("REQUEST_USER_PROFILE", requestObject));
	}
    }

    //============================================
    //Record Win Loss
    public void RecordPlayer (int userId, int gameId, int isWin, int isGold, int bet)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    requestObject.PutInt ("game_id", gameId);
	    requestObject.PutInt ("isWin", isWin);
	    requestObject.PutInt ("isGold", isGold);
	    requestObject.PutInt ("bet", bet);
	    // isWin and isGold are int flags, and bet is forwarded without any range check, so zero or
	    // negative values reach the server as they are.
	    sfs.Send (new ExtensionRequest ("RECORD_PLAYER", requestObject));
	}
    }

    //============================================
    //History
    public void RemoveHistoryItem (int userId, int purchase_id)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    requestObject.PutInt ("purchase_id", purchase_id);      
	    sfs.Send (new ExtensionRequest ("REMOVE_HISTORY_ITEM", requestObject));
	}
    }

    /// <summary>
    /// id names the friend mail entry to delete; the reply is rebroadcast as REMOVE_MAIL_FRIEND.
    /// </summary>
    public void RemoveMailFriend (int userId, int id)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    requestObject.PutInt ("id", id);      
	    sfs.Send (new ExtensionRequest ("REMOVE_MAIL_FRIEND", requestObject));
	}
    }

    /// <summary>
    /// System mail is identified by play_id rather than id; the reply is rebroadcast as
    /// REMOVE_MAIL_SYSTEM.
    /// </summary>
    public void RemoveMailSystem (int userId, int play_id)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    requestObject.PutInt ("play_id", play_id);     
	    sfs.Send (new ExtensionRequest ("REMOVE_MAIL_SYSTEM", requestObject));
	}
    }
    //============================================
    //Mail Tranfer
    public void RemoveMailTranfer (int userId, int tranfer_id)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    requestObject.PutInt ("tranfer_id", tranfer_id);     
	    // This method sends REMOVE_MAIL_RECEIVE_TRANFER, while RemoveMailSendTranfer sends
	    // REMOVE_MAIL_SEND_TRANFER; both carry the same two keys.
	    sfs.Send (new ExtensionRequest ("REMOVE_MAIL_RECEIVE_TRANFER", requestObject));
	}
    }

    public void RemoveMailSendTranfer (int userId, int tranfer_id)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    requestObject.PutInt ("tranfer_id", tranfer_id);    
	    sfs.Send (new ExtensionRequest ("REMOVE_MAIL_SEND_TRANFER", requestObject));
	}
    }

    //============================================
    //Problem
    public void SendProblem (int userId, string detail)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    // detail is sent as free text with no length or empty check here.
	    requestObject.PutUtfString ("detail", detail);   
	    sfs.Send (new ExtensionRequest ("SEND_PROBLEM", requestObject));
	}
    }

    public void RequestHistory (int userId)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    sfs.Send (new ExtensionRequest ("REQUEST_HISTORY", requestObject));
	}
    }

    //============================================
    //Item
    public void RequestImageitem (int itemId, int userId, int seatId)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("item_id", itemId);
	    requestObject.PutInt ("user_id", userId);
	    requestObject.PutInt ("seat_id", seatId);
	    // OnExtensionResponse has no case for REQUEST_IMAGE_ITEM, so its reply is ignored by this
	    // class.
	    sfs.Send (new ExtensionRequest ("REQUEST_IMAGE_ITEM", requestObject));
	}
    }

    /// <summary>
    /// game_id defaults to 1 when the caller omits it. The reply is rebroadcast as
    /// REQUEST_BUY_CHIP.
    /// </summary>
    public void RequestBuyChip (int userId, int amount, int isGold, float dollar, int game_id = 1)
    {
	if (SFSConnection ()) {	
	    ISFSObject requestObject = new SFSObject ();
	    // Falls back to the fixed value WELDENIA when the player has no fbuid, so the fbuid key is
	    // filled either way.
	    var fbuid = Player.Instance.fbuid != null ? Player.Instance.fbuid : "WELDENIA";
	    requestObject.PutInt ("user_id", userId);
	    // amount goes under the key num, and dollar is the only float in these requests.
	    requestObject.PutInt ("num", amount);
	    requestObject.PutInt ("isGold", isGold);
	    requestObject.PutFloat ("dollar", dollar);
	    requestObject.PutInt ("game_id", game_id);
	    requestObject.PutUtfString ("fbuid", fbuid);

	    sfs.Send (new ExtensionRequest ("REQUEST_BUY_CHIP", requestObject));
	}
    }

    public void RequestItem (int userId)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    sfs.Send (new ExtensionRequest ("REQUEST_MY_ITEM", requestObject));
	}
    }

    /// <summary>
    /// Identifies the player by fbuid rather than user_id, and sends isNewMember under the key
    /// isMember.
    /// </summary>
    public void SendChipReward (string fbuid, int isNewMember)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutUtfString ("fbuid", fbuid);
	    requestObject.PutInt ("isMember", isNewMember);
	    sfs.Send (new ExtensionRequest ("SEND_REWARD_CHIP", requestObject));
	}
    }

    public void AddInvite (int userId, string[] inviteList)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", userId);
	    // The invite list is sent under the key udid_list as a UTF string array.
	    requestObject.PutUtfStringArray ("udid_list", inviteList);
	    sfs.Send (new ExtensionRequest ("ADD_INVITE_LIST", requestObject));
	}
    }

    public void AddItem (int gameId, int itemId, int userId, string url, int gold, int chip, int expire, int status)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("game_id", gameId);
	    requestObject.PutInt ("item_id", itemId);
	    requestObject.PutInt ("user_id", userId);
	    requestObject.PutUtfString ("url", url);
	    requestObject.PutInt ("gold", gold);
	    requestObject.PutInt ("chip", chip);
	    // expire is sent under the shorter key exp.
	    requestObject.PutInt ("exp", expire);
	    requestObject.PutInt ("status", status);
	    sfs.Send (new ExtensionRequest ("ADD_ITEM", requestObject));
	}
    }

    public void UseItem (int itemId, int user_id)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("item_id", itemId);
	    requestObject.PutInt ("user_id", user_id);
	    // The reply is not broadcast. OnExtensionResponse stores its item_id as the player's item
	    // in use.
	    sfs.Send (new ExtensionRequest ("USE_ITEM", requestObject));
	}
    }

    public void UpdateRewardChip (int user_id)
    {
	if (SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", user_id);      
	    // OnExtensionResponse does not broadcast the reply; it forwards it to Player through
	    // SendMessage as OnUpdateRewardChip.
	    sfs.Send (new ExtensionRequest ("UPDATE_REWARD_CHIP", requestObject));
	}
    }

    public void UpdateDeviceId (int user_id, string deviceId)
    {
	// Returns before any connection check when the device id is null or empty, so nothing is sent
	// and sfs is not refreshed.
	if (string.IsNullOrEmpty (deviceId)) {
	    return;
	}

	if (SFSConnection ()) {
	    // The operating system value is fixed and does not depend on the platform the code runs
	    // on.
	    string user_os = "android";
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", user_id);
	    requestObject.PutUtfString ("device_id", deviceId);
	    requestObject.PutUtfString ("user_os", user_os);
	    sfs.Send (new ExtensionRequest ("UPDATE_DEVICE_ID", requestObject));
	}
    }

    public void RequestInviteFriends ()
    {
	// Sends only when the player logged in through Facebook, using the user id stored on Player
	// instead of a parameter. Because && stops at the first false, SFSConnection is not called in
	// other login modes and sfs keeps its old value.
	if (Player.Instance.loginMode == Player.FACEBOOK && SFSConnection ()) {
	    ISFSObject requestObject = new SFSObject ();
	    requestObject.PutInt ("user_id", Player.Instance.user_id);      
	    sfs.Send (new ExtensionRequest ("REQUEST_INVITE_FRIEND", requestObject));
	}
    }

    public void CallActivity ()
    {
	if (SFSConnection ()) {
	    // Sends an empty parameter object; the reply is rebroadcast as REQUEST_ACTIVITY.
	    sfs.Send (new ExtensionRequest ("REQUEST_ACTIVITY", new SFSObject ()));
	}
    }

    public void CallAcessory ()
    {
	if (SFSConnection ()) {
	    sfs.Send (new ExtensionRequest ("REQUEST_ACCESSORY_ITEM", new SFSObject ()));
	}
    }

    public void Request_Search_Id (string id)
    {
	if (SFSConnection ()) {
	    ISFSObject requestParams = new SFSObject ();
	    // Here user_id is sent as a string, unlike the int user_id in the other requests.
	    requestParams.PutUtfString ("user_id", id);
	    sfs.Send (new ExtensionRequest ("REQUEST_FIND_PLAYERID", requestParams));
	}
    }

    public void RequestTranferMoney (string sender, string receiver, int amount, bool isGold)
    {
	if (SFSConnection ()) {
	    ISFSObject requestParams = new SFSObject ();
	    requestParams.PutInt ("amount", amount);
	    // isGold is a real bool here, while the other requests send such flags as ints.
	    requestParams.PutBool ("isGold", isGold);
	    requestParams.PutUtfString ("sender", sender);
	    requestParams.PutUtfString ("receiver", receiver);
	    sfs.Send (new ExtensionRequest ("REQUEST_TRANFER_CHIP", requestParams));
	}
    }

    public void LoadServerSetting ()
    {
	if (SFSConnection ()) {
	    sfs.Send (new ExtensionRequest ("LOAD_SERVER_SETTING", new SFSObject ()));
	}
    }

    //============================================
    //============================================

    bool SFSConnection ()
    {
	// Reading SmartFoxConnection.Connection also creates that component's GameObject if it does
	// not exist yet. The check returns false while no client is assigned there, which makes every
	// caller skip its send.
	if (SmartFoxConnection.Connection != null) {
	    sfs = SmartFoxConnection.Connection;
	    return true;
	}
	return false;
    }

    /// <summary>
    /// Dispatches a server reply by its cmd string. Most commands are rebroadcast with the reply
    /// object; USE_ITEM and UPDATE_REWARD_CHIP are handled directly, and any cmd not listed is
    /// ignored.
    /// </summary>
    private void OnExtensionResponse (BaseEvent e)
    {
	string cmd        = (string)e.Params ["cmd"];
	// The params value is cast to SFSObject and passed on typed as ISFSObject.
	ISFSObject data = (SFSObject)e.Params ["params"];

	switch (cmd) {
	case "REQUEST_ACTIVITY":
	    Messenger.Broadcast<ISFSObject> ("REQUEST_ACTIVITY", data);
	    break;
	case "REQUEST_ACCESSORY_ITEM":
	    Messenger.Broadcast<ISFSObject> ("REQUEST_ACCESSORY_ITEM", data);
	    break;
	case "REQUEST_MY_ITEM":
	    Messenger.Broadcast<ISFSObject> ("REQUEST_MY_ITEM", data);
	    break;
	case "REQUEST_HISTORY":
	    Messenger.Broadcast<ISFSObject> ("REQUEST_HISTORY", data);
	    break;
	case "USE_ITEM":
	    // Reads item_id from the reply into Player; nothing is broadcast for this command.
	    Player.Instance.item_id_in_use = data.GetInt ("item_id");
	    break;
	case "QUERY_FAILED":
	    Messenger.Broadcast<ISFSObject> ("QUERY_FAILED", data);
	    break;
	case "REMOVE_HISTORY_ITEM":
	    Messenger.Broadcast<ISFSObject> ("REMOVE_HISTORY_ITEM", data);
	    break;
	case "REMOVE_MAIL_FRIEND":
	    Messenger.Broadcast<ISFSObject> ("REMOVE_MAIL_FRIEND", data);
	    break;
	case "REMOVE_MAIL_SYSTEM":
	    Messenger.Broadcast<ISFSObject> ("REMOVE_MAIL_SYSTEM", data);
	    break;
	case "REQUEST_USER_PROFILE":
	    Messenger.Broadcast<ISFSObject> ("REQUEST_USER_PROFILE", data);
	    break;
	case "REQUEST_BUY_CHIP":
	    Messenger.Broadcast<ISFSObject> ("REQUEST_BUY_CHIP", data);
	    break;
	case "REQUEST_RANKING_FRIENDS":
	    Messenger.Broadcast<ISFSObject> ("REQUEST_RANKING_FRIENDS", data);
	    break;
	case "REQUEST_MAIL":
	    Messenger.Broadcast<ISFSObject> ("REQUEST_MAIL", data);
	    break;
	case "SEND_PROBLEM":
	    Messenger.Broadcast<ISFSObject> ("SEND_PROBLEM", data);
	    break;
	case "REQUEST_INFO":
	    Messenger.Broadcast<ISFSObject> ("REQUEST_INFO", data);
	    break;
	case "PLAYERS_ONLINE":
	    Messenger.Broadcast<ISFSObject> ("PLAYERS_ONLINE", data);
	    break;
	case "LOAD_SERVER_SETTING":
	    Messenger.Broadcast<ISFSObject> ("LOAD_SERVER_SETTING", data);
	    break;
	case "SEND_REWARD_CHIP":
	    Messenger.Broadcast<ISFSObject> ("SEND_REWARD_CHIP", data);
	    break;
	case "REQUEST_INVITE_FRIEND":
	    Messenger.Broadcast<ISFSObject> ("REQUEST_INVITE_FRIEND", data);
	    break;
	case "UPDATE_REWARD_CHIP":
	    // Calls OnUpdateRewardChip on the Player object through Unity's SendMessage instead of a
	    // Messenger broadcast.
	    Player.Instance.SendMessage ("OnUpdateRewardChip", data);
	    break;
	}
    }
    //============================================

    public void OnLevelWasLoaded (int unused)
    {
    }
}
