/// <summary>
/// Keys for server connection, login, signup, logout, reconnection, room joining, profile data and
/// admin messages. CONNECT_COMPLETE and GUEST_LOGIN are static readonly, so they are read at run
/// time and can't be switch case labels. The rest are constants that get copied into callers at
/// compile time. NONE is an ordinary key whose value is "NONE".
/// </summary>
public class ServerEvent {
	public static readonly string CONNECT_COMPLETE = "CONNECT_COMPLETE";
	public static readonly string GUEST_LOGIN = "GUEST_LOGIN";
	public const string SIGNUP_WITH_WELDENIA = "SIGNUP_WITH_WELDENIA";
	public const string SIGNUP_COMPLETE = "SIGNUP_COMPLETE";
	public const string NONE = "NONE";
	public const string BACK_TO_SIGNUP_PAGE = "BACK_TO_SIGNUP_PAGE";
	public const string PROFILE_USER_DATA = "PROFILE_USER_DATA";
	public const string OWNER_JOIN_ROOM = "OWNER_JOIN_ROOM";
	public const string LOGIN_WITH_FACEBOOK = "LOGIN_WITH_FACEBOOK";
	public const string LOGIN_WITH_WELDENIA = "LOGIN_WITH_WELDENIA";
	public const string LOGOUT_COMPLETE = "LOGOUT_COMPLETE";
	public const string LOGOUT_WITH_BUTTON = "LOGOUT_WITH_BUTTON";
	public const string CONNECTION_LOST = "CONNECTION_LOST";
	public const string FORCE_RECONNECT = "FORCE_RECONNECT";
	public const string LOGIN_TO_CURRENCY = "LOGIN_TO_CURRENCY";
	public const string ADMIN_MESSAGE = "ADMIN_MESSAGE";
}
