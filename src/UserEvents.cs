/// <summary>
/// Compile-time keys for user requests: seating, creating, joining, changing and leaving rooms,
/// sitting in or out, rewards, quick match, login and logout, images and activity. Each value
/// equals its constant name, and RANDOM_DIAMOND shares its value with GameEvents.RANDOM_DIAMOND.
/// </summary>
public class UserEvents {
	public const string REQUEST_SEAT = "REQUEST_SEAT";
	public const string REQUEST_CREATE_ROOM = "REQUEST_CREATE_ROOM";
	public const string REQUEST_JOIN_ROOM = "REQUEST_JOIN_ROOM";
	public const string REQUEST_SITTING_IN = "REQUEST_SITTING_IN";
	public const string REQUEST_SITTING_OUT = "REQUEST_SITTING_OUT";
	public const string REQUEST_CHANGE_ROOM = "REQUEST_CHANGE_ROOM";
	public const string GET_REWARD = "GET_REWARD";
	public const string RANDOM_DIAMOND = "RANDOM_DIAMOND";
	public const string JOIN_QUICK_MATCH = "JOIN_QUICK_MATCH";
	public const string USER_LEAVE_ROOM = "USER_LEAVE_ROOM";
	public const string REQUEST_LOGOUT = "REQUEST_LOGOUT";
	public const string FORCE_LOGOUT = "FORCE_LOGOUT";
	public const string LOGIN_REQUEST = "LOGIN_REQUEST";
	public const string REQUEST_IMAGE_ITEM = "REQUEST_IMAGE_ITEM";
	public const string REQUEST_ACTIVITY = "REQUEST_ACTIVITY";
}
