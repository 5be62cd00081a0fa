/*
 * Singleton that holds the current room's name, id, group, Room object and jackpot, and pushes
 * some of them to the gameplay UI. RoomSetting copies the fields from a Room, shows the id in
 * UIGamePlay and passes the Room to GameManager. GetRoomVariableData shows whatever jackpot holds
 * when it is called.
 */
using Sfs2X;
using Sfs2X.Util;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using UnityEngine;

public class RoomData : MonoBehaviour
{
    private static RoomData _instance;
    public static RoomData instance {
	get {
	    // Created on first access and kept across scene loads.
	    if (_instance == null) {
		_instance = new GameObject ("RoomData").AddComponent<RoomData> ();
		DontDestroyOnLoad (_instance);
	    }
	    return _instance;

	}
    }
    public string roomName;
    public int roomId;
    public string groupId;
    public Room room;

    public  int jackpot;

    private SmartFox sfs;
    //=============================================
    //Init
    //=============================================
    public void Init ()
    {
    }
    //=============================================
    //=============================================
    //=============================================
    //Get
    //=============================================
    public void GetRoomData ()
    { 
	sfs = SmartFoxConnection.Connection;
	Room roomdata = sfs.GetRoomByName (roomName);
    }
    //=============================================
    //=============================================
    //Set
    //=============================================
    public void RoomSetting (Room roomdata)
    {
	// Expects a non-null Room and existing UIGamePlay and GameManager instances.
	room = roomdata;
	roomName  = roomdata.Name;
	roomId = roomdata.Id;
	groupId = roomdata.GroupId;
	UIGamePlay.instance.room_id_txt.text = "ห้อง : " + roomId.ToString ();
	GameManager.instance.setRoomdata (roomdata);
    }
    public void GetRoomVariableData ()
    {
	UIGamePlay.instance.jackpot_txt.text = jackpot.ToString ();
    }
    //=============================================
    //=============================================
    //=============================================
}
