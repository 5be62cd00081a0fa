/*
 * Keeps the signed-in player's profile and balances in one Player object, created the first time
 * Instance is read and kept across scene loads. Login data arrives as an ISFSObject on the
 * REQUEST_USER_DATA message. SetPlayer handles it only while onListenerAdd shows the listener is
 * attached. SetPlayer fills the fields, saves credentials to PlayerPrefs, requests buddy and
 * chip-reward data and schedules a device ID upload. Balance changes recompute the level through
 * Utils and go to the server through the SmartFox connection captured in SetPlayer. The logout
 * methods differ in which fields, saved keys and listeners they clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;  // For ISFSObject
using Sfs2X.Requests;
using Sfs2X.Requests.Buddylist;
using Sfs2X.Requests.Game;

public class Player : MonoBehaviour
{
	public SFSUser user;
	public string fbuid;
	public int user_id;
	public string username;
	public int chip;
	public int gold;
	public int currencyAmount;
	public string email;
	public string password;
	public string avatar;
	public string display_name;
	public int status;
	public int item_id_in_use;
	public bool isLogin;
	public string register_by;
	public int level;
	public int betTotal;
	public float progressLv;
	static Player mInstance;
	public bool isNewMember;
	InitNotification notification;
	SmartFox sfs;
	ISFSObject objOut;
	public Texture avatarTexture;
    /// <summary>
    /// Login-mode tags, saved under the PlayerPrefs key "loginmode" and compared by SetPlayer and
    /// LoadPlayerLogin.
    /// </summary>
    public static string WELDENIA = "WELDENIA";
    public static string FACEBOOK = "FACEBOOK";

    /// <summary>
    /// The Player object is created here on the first read and passed to DontDestroyOnLoad, so the
    /// same component survives scene changes.
    /// </summary>
    public static Player Instance {
		get {
			if (mInstance == null) 
			{
				mInstance = new GameObject ("Player").AddComponent<Player> ();
				DontDestroyOnLoad (mInstance);
			}
			return mInstance;
		}
	}

	/// <summary>
	/// LogoutByGamePlay and LogoutByForceLogout reset this to "NONE".
	/// </summary>
	public string serverStatus = "NONE";

	void Awake ()
	{
		
	}

	void OnDestroy ()
	{
		
	}
	void OnEnable()
	{
		
	}

	void OnDiable()
	{
		
    }

	void Start () {
        Messenger.AddListener(ServerEvent.CONNECTION_LOST, OnConnectionLost);
		AddRequestDataListener ();
	}

    void OnConnectionLost()
    {
        LogoutByGamePlay();
    }

	public string loginMode = string.Empty;
	public string itemURL = string.Empty;

    /// <summary>
    /// Re-attaches SetPlayer after a logout path has detached it, so the next REQUEST_USER_DATA
    /// message is handled.
    /// </summary>
    public void SetRequestUserData()
    {
        if (!onListenerAdd)
        {
            AddRequestDataListener();
        }
    }

    /*Update user data*/
    public void SetPlayer(ISFSObject sfsObject)
	{
        // Only the first element of the userData array is read.
        ISFSObject userDataObj = sfsObject.GetSFSArray("userData").GetSFSObject(0);
        if (loginMode == FACEBOOK)
        {
            fbuid = FacebookEx.Instance.fbProfile.fbuid;
        }
        else
        {
            fbuid = "nobotid";
        }
        fbuid = userDataObj.GetUtfString("fbuid");
        user_id = userDataObj.GetInt("user_id");
        email = userDataObj.GetUtfString("email");
        // The server keys "coint" and "coint_gold" hold the chip and gold balances.
        chip = userDataObj.GetInt("coint");
        gold = userDataObj.GetInt("coint_gold");
        avatar = userDataObj.GetUtfString("avatar");
        display_name = userDataObj.GetUtfString("display_name");
        status = userDataObj.GetInt("status");
        register_by = userDataObj.GetUtfString("register_by");
        item_id_in_use = userDataObj.GetInt("item_id_in_use");
        password = userDataObj.GetUtfString("password");
        isLogin = true;
        level = Utils.CalculateLevel(chip, gold);
        progressLv = Utils.CalculateProgressLv(level, chip, gold);
        // The saved mode follows the fbuid the server returned. An empty fbuid saves WELDENIA
        // credentials; any other value saves FACEBOOK and forces loginMode to FACEBOOK.
        if (string.IsNullOrEmpty(fbuid))
        {
            SavePlayerLogin(email, password, WELDENIA);
        }
        else
        {
            SavePlayerLogin(email, password, FACEBOOK);
            loginMode = FACEBOOK;
        }
        // Sets the selected currency to CHIP, so SetCurrenctAmount and UpdateCurrencyAmount work
        // on chip until it is changed.
        GameManager.instance.currency = "CHIP";

		// sfs is assigned only here. UpdateDatabaseCurrency and AddBuddy use it, so SetPlayer must
		// run before either of them.
		sfs = SmartFoxConnection.Connection;

        if (!sfs.BuddyManager.Inited)
        {
            sfs.Send(new InitBuddyListRequest());
        }

        // OnGetRewardChip removes itself on its first call, so each Facebook login credits at most
        // one login reward.
        if (loginMode == FACEBOOK)
            Messenger.AddListener<ISFSObject>(GameEvents.SEND_REWARD_CHIP, OnGetRewardChip);
        // For Facebook logins both branches call SendChipReward; the flag is 1 for a new member
        // and 0 otherwise.
        if (isNewMember)
        {
            Messenger.Broadcast<string>(ServerEvent.ADMIN_MESSAGE, "สมัครสมาชิกใหม่ ได้รับ " + GameManager.instance.newMember_reward + " ชิป");
            if(loginMode == FACEBOOK)
            {
                DBConnecter.instance.SendChipReward(fbuid, isNewMember ? 1 : 0);
            }
        }
        else
        {
            if(loginMode == FACEBOOK)
            {
                DBConnecter.instance.SendChipReward(fbuid, isNewMember ? 1 : 0);
            }
        }
        // Cleared so a later SetPlayer call does not repeat the new-member greeting.
        isNewMember = false;
        // The device ID upload waits 3 seconds and is skipped if the ID is null or empty.
        StartCoroutine(DelaySendToServer(user_id, InitNotification.instance.GetDeviceID()));
        DBConnecter.instance.UpdateRewardChip(user_id);
        Messenger.Broadcast(PopupEvent.OPEN_GAME_LOADER, false);
    }

    /// <summary>
    /// Adds each entry's "bet" to chip when isGold is 0 and to gold otherwise. It then saves the
    /// totals, announces login completion and detaches SetPlayer.
    /// </summary>
    void OnUpdateRewardChip(ISFSObject objIn)
    {
        ISFSArray list = objIn.GetSFSArray("data");
        ISFSObject data;
        int isGold, points;
        for (int i = 0; i < list.Size(); i++)
        {
            data = list.GetSFSObject(i);
            isGold = data.GetInt("isGold");
            points = data.GetInt("bet");
            if (isGold == 0)
            {
                chip += points;
            }else
            {
                gold += points;
            }
        }
        UpdateDatabaseCurrency();
        Messenger.Broadcast(PlayerEvent.PLAYER_LOGIN_COMPLETED);
        RemoveRequestDataListener();
    }

    /*Public method*/
    public void SetCurrenctAmount()
    {
        if (GameManager.instance.currency == "CHIP")
        {
            currencyAmount = chip;
        }
        else
        {
            currencyAmount = gold;
        }
    }

    /*Update current currency*/
	public void UpdateCurrencyAmount(int amount)
	{
		currencyAmount += amount;
		if (GameManager.instance.currency == "CHIP")
		{
			chip = currencyAmount;
		}
		else
		{
			gold = currencyAmount;
		}
		UpdateDatabaseCurrency();
    }

    /// <summary>
    /// Any currency string other than "CHIP" is credited to gold. The profile and ranking views are
    /// then told to refresh.
    /// </summary>
    public void AddCurrenyFormBuyChip(string currency, int amount)
    {
        if(currency == "CHIP")
        {
            chip += amount;
        }
        else
        {
            gold += amount;
        }
        CalculateLevel();
        UpdateDatabaseCurrency();
        Messenger.Broadcast(PlayerEvent.UPDATE_PROFILE);
        Messenger.Broadcast(PlayerEvent.UPDATE_RANKING);
    }

	/*update currency amount to database*/
	public void UpdateDatabaseCurrency()
	{
        // The level is recomputed first so the level sent matches the chip and gold values in the
        // same request.
        CalculateLevel();
		objOut = new SFSObject();
		objOut.PutInt("chip", chip);
		objOut.PutInt("gold", gold);
        objOut.PutInt("level", level);
        objOut.PutInt("user_id", user_id);
        sfs.Send(new ExtensionRequest("REQUEST_UPDATE_CURRENCY", objOut));
    }

	public void AddBuddy()
	{
		sfs.Send(new AddBuddyRequest("name"));
	}

    void CalculateLevel()
    {
        level = Utils.CalculateLevel(chip, gold);
        progressLv = Utils.CalculateProgressLv(level, chip, gold);
    }

    /*is player won: true or lose: false*/
    public void RecordStatistics(bool isWin, int bet)
    {
        // Sends result 1 for a win and 0 for a loss, and type 0 for CHIP and 1 for any other
        // currency.
        int result = (isWin) ? 1 : 0;
        int type = (GameManager.instance.currency == "CHIP") ? 0 : 1;
        DBConnecter.instance.RecordPlayer(user_id, 1, result, type, bet);
    } 
    /// <summary>
    /// Auto-login from saved PlayerPrefs; GetString returns an empty string for missing keys. An
    /// empty mode does nothing and FACEBOOK starts the Facebook login. Any other mode broadcasts a
    /// login request, but only if both the stored username and password are non-empty.
    /// </summary>
    public void LoadPlayerLogin()
    {
        username = PlayerPrefs.GetString("username");
        password = PlayerPrefs.GetString("password");
        loginMode = PlayerPrefs.GetString("loginmode");

        if(loginMode == string.Empty)
            return;

        if (loginMode == FACEBOOK)        
            FacebookEx.Instance.Login();        
        else
        {
            if (username != string.Empty && password != string.Empty)
            {
                Messenger.Broadcast(PlayerEvent.PLAYER_REQUEST_LOGIN, username, password, loginMode);
            }
        }
    }

    /// <summary>
    /// Writes the three keys that LoadPlayerLogin reads back.
    /// </summary>
    public void SavePlayerLogin(string _username, string _password, string _mode)
    {
        PlayerPrefs.SetString("username", _username);
        PlayerPrefs.SetString("password", _password);
        PlayerPrefs.SetString("loginmode", _mode);
    }
    /*Use for logout*/
    public void ConnectionLost()
    {
        LogoutByGamePlay();
    }
    /// <summary>
    /// Deletes every PlayerPrefs key, not just the login keys, and re-attaches SetPlayer for the
    /// next login.
    /// </summary>
    public void Logout()
    {
        loginMode = string.Empty;
        isLogin = false;
        FacebookEx.Instance.Logout();
        AddRequestDataListener();
        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// Detaches SetPlayer but keeps the saved credentials. SetRequestUserData or a scene load
    /// re-attaches it.
    /// </summary>
    public void LogoutByGamePlay()
    {
        loginMode = string.Empty;
        isLogin = false;
        serverStatus = "NONE";
        FacebookEx.Instance.Logout();
        Messenger.RemoveListener<ISFSObject>(PlayerEvent.REQUEST_USER_DATA, SetPlayer);
        onListenerAdd = false;

    }
    /// <summary>
    /// Changes only the login flag and the listener; loginMode and the saved credentials stay.
    /// </summary>
    public void LogoutByLeaveRoom()
    {
        isLogin = false;
        Messenger.RemoveListener<ISFSObject>(PlayerEvent.REQUEST_USER_DATA, SetPlayer);
        onListenerAdd = false;
    }
    /// <summary>
    /// Wipes the profile fields and saved login keys, leaves loginMode set to WELDENIA, and
    /// detaches SetPlayer.
    /// </summary>
    public void LogoutByForceLogout()
    {
        loginMode = string.Empty;
        isLogin = false;
        itemURL = fbuid = avatar = display_name = register_by = string.Empty;
        user_id = chip = gold = status = 0;
        loginMode = WELDENIA;
        serverStatus = "NONE";
        PlayerPrefs.DeleteKey("username");
        PlayerPrefs.DeleteKey("password");
        PlayerPrefs.DeleteKey("loginmode");
        FacebookEx.Instance.Logout();
        Messenger.RemoveListener<ISFSObject>(PlayerEvent.REQUEST_USER_DATA, SetPlayer);
        onListenerAdd = false;
    }
	/// <summary>
	/// Like LogoutByForceLogout, but it re-attaches SetPlayer instead of detaching it and drops the
	/// notification reference.
	/// </summary>
	public void ClearData()
	{
		isLogin = false;
        itemURL = fbuid = avatar = display_name = register_by = string.Empty;
        user_id = chip = gold = status = 0;
		loginMode = WELDENIA;
		AddRequestDataListener ();
		
		PlayerPrefs.DeleteKey("username");
		PlayerPrefs.DeleteKey("password");
		PlayerPrefs.DeleteKey("loginmode");
		FacebookEx.Instance.Logout();
        notification = null;
	}
    /// <summary>
    /// Clears the profile fields and saved login keys. It leaves loginMode, listeners and the
    /// Facebook session unchanged.
    /// </summary>
    public void RemoveSave()
    {
        isLogin = false;
        itemURL = fbuid = avatar = display_name = register_by = string.Empty;
        user_id = chip = gold = status = 0;
        PlayerPrefs.DeleteKey("username");
        PlayerPrefs.DeleteKey("password");
        PlayerPrefs.DeleteKey("loginmode");
    }
    /// <summary>
    /// In scene index 0, a logged-in player detaches SetPlayer and a logged-out one attaches it.
    /// Every other scene attaches it.
    /// </summary>
    public void OnLevelWasLoaded(int unused)
    {
        if (unused == 0)
        {
            if (isLogin)
            {
                RemoveRequestDataListener();
            }
            else
            {
                AddRequestDataListener();
            }
        }
        else
        {
            AddRequestDataListener ();
		}
    }
    public void AddRequestDataListener()
    {
        if (!onListenerAdd)
        {
            Messenger.AddListener<ISFSObject>(PlayerEvent.REQUEST_USER_DATA, SetPlayer);
            onListenerAdd = true;
        }
       
    }
    void RemoveRequestDataListener()
    {
        if (onListenerAdd)
        {
            Messenger.RemoveListener<ISFSObject>(PlayerEvent.REQUEST_USER_DATA, SetPlayer);
            onListenerAdd = false;
        }
    }
    /// <summary>
    /// Tracks whether SetPlayer is subscribed, so AddRequestDataListener and
    /// RemoveRequestDataListener subscribe it at most once and only remove an existing
    /// subscription.
    /// </summary>
    [SerializeField]
    bool onListenerAdd;

    void OnGetRewardChip(ISFSObject ObjIn)
    {
        Messenger.RemoveListener<ISFSObject>(GameEvents.SEND_REWARD_CHIP, OnGetRewardChip);
        int isMember = ObjIn.GetInt("isMember");
        // The message is shown only when isMember is 0, but login_reward is credited to the
        // selected currency in every case.
        if(isMember == 0)
        {
            Messenger.Broadcast<string>(ServerEvent.ADMIN_MESSAGE, "ได้รับ " + GameManager.instance.login_reward + " ชิป");
        }
        UpdateCurrencyAmount(GameManager.instance.login_reward);
    }

    private void NotificationService_DidFinishRegisterForRemoteNotificationEvent(string _deviceToken, string _error)
    {
        StartCoroutine(DelaySendToServer(user_id, _deviceToken));
    }

    IEnumerator DelaySendToServer(int _user_id, string device_id)
    {
        yield return new WaitForSeconds(3);
        if (!string.IsNullOrEmpty(device_id))
        {
            DBConnecter.instance.UpdateDeviceId(_user_id, device_id);
        }
    }
}
