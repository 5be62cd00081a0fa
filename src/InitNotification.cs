using UnityEngine;

/// <summary>
/// Push notifications: the id the server keeps to reach this device (UPDATE_DEVICE_ID).
/// </summary>
public class InitNotification : MonoBehaviour
{
	static InitNotification _instance;

	public static InitNotification instance {
		get {
			if (_instance == null) {
				_instance = new GameObject ("InitNotification").AddComponent<InitNotification> ();
				DontDestroyOnLoad (_instance);
			}
			return _instance;
		}
	}

	public string GetDeviceID ()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
}
