/*
 * Holds session-wide game state in a singleton that is created on first access and survives scene
 * loads: room identity, currency and bet, disconnect counters, and reward values read from the
 * server. Other components read GameManager.instance, and changing the currency through its
 * property also refreshes the player's displayed amount.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using UnityEngine;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Other classes here compare against the literal "CHIP", which matches this constant.
	/// </summary>
	public const string CURRENCY_CHIP = "CHIP";
	public const string CURRENCY_GOLD = "GOLD";
	private static GameManager _instance;
	public bool isDelete = false;
	//--- variable ---
	public bool isGameStart = false;
	public bool gameEnd = false;
	public Room room;
	public string roomName;
	public int roomId;
	public int disconnectCount;
	public int maxDisconnect = 3;
	public string _currency = "CHIP";
	public int betCount = Bet.HUNDRED;
	public bool winIsMe;
	//--- reward ---
	public int newMember_reward;
	public int service_charge;
	public int share_reward;
	public int login_reward;
	public int new_member_login_reward;

	public string config_ip;
	public string config_zone_sigup;
	public string config_zone_game;
	public bool isPurchase;

	public string currency
	{
		get { return _currency; }
		// Writing _currency directly skips the Player.Instance.SetCurrenctAmount refresh, so use
		// this setter to keep the display in step.
		set {
			_currency = value;
			Player.Instance.SetCurrenctAmount ();
		}
	}

	public static GameManager instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new GameObject( "GameManager" ).AddComponent<GameManager>();
				// _instance is already set at this point, so reading instance returns it instead
				// of creating a second object.
				DontDestroyOnLoad(instance);
			}
			return _instance;
		}
	}

	public void setRoomdata(Room roomData)
	{
		room = roomData;
		roomId = room.Id;
		roomName = room.Name;
	}

	public void loadServerSetting(ISFSObject objIn)
	{
		// Reads only the first entry of the "data" array.
		ISFSArray data = objIn.GetSFSArray ("data");
		ISFSObject d = data.GetSFSObject (0);
		newMember_reward = d.GetInt ("new_member_reward");
		service_charge = d.GetInt ("service_charge");
		share_reward = d.GetInt ("share_reward");
		login_reward = d.GetInt ("login_reward");
		new_member_login_reward = d.GetInt ("new_member_login_reward");
	}
}
