/*
 * Keeps one SmartFox client in a static field, with a host GameObject that pumps it every frame.
 * The Connection property creates the host on first use and returns the client, which stays null
 * until something assigns one. While a client is set, Update calls Connect whenever it is
 * disconnected and then processes its queued events. Pressing Escape broadcasts DEVICE_BACK.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Util;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Sfs2X.Exceptions;
using Sfs2X.Logging;
using brinenix;


public class SmartFoxConnection : MonoBehaviour
{
    [SerializeField]
    public static SmartFoxConnection mInstance;

    [SerializeField]
    public static SmartFox sfs;
    public bool isConnect;
    public static SeatInfo seatInfo;

    public bool isPause = false;
    public static SmartFox Connection {
	get {
	    if (mInstance == null) {
		mInstance = new GameObject ("SmartFoxConnection").AddComponent (typeof(SmartFoxConnection)) as SmartFoxConnection;
		DontDestroyOnLoad (mInstance);
	    }
	    return sfs;
	}
	set {
	    if (mInstance == null) {
		mInstance = new GameObject ("SmartFoxConnection").AddComponent (typeof(SmartFoxConnection)) as SmartFoxConnection;
	    }
	    sfs = value;
	}
    }

    void OnUserExitRoom (BaseEvent e)
    {
	sfs.Send (new LeaveRoomRequest ());

    }

    public static bool IsInitialized { get { return sfs != null; } }

    void Update ()
    {
	if (Input.GetKeyUp (KeyCode.Escape)) {
	    Messenger.Broadcast("DEVICE_BACK");
	}

	if (sfs != null) {
	    if (!sfs.IsConnected) {
		sfs.Connect ();
	    }
	    sfs.ProcessEvents ();
	}
    }

    void OnApplicationQuit ()
    {
	// On quit, leaves the room before disconnecting.
	if (sfs != null && sfs.IsConnected) {
	    sfs.Send (new LeaveRoomRequest ());
	    sfs.Disconnect ();
	}
    }
}
