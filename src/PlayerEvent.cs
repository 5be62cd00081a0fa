/// <summary>
/// Player message keys. Unlike the constants, the two static readonly ones can't serve as switch
/// case labels.
/// </summary>
public class PlayerEvent {
    public static readonly string PLAYER_LOGIN_COMPLETED = "Player_Login_Completed";
	public static readonly string PLAYER_REQUEST_LOGIN = "PLAYER_REQUEST_LOGIN";

	public const string UPDATE_PROFILE = "UPDATE_PROFILE";
	public const string UPDATE_RANKING = "UPDATE_RANKING";
	public const string REQUEST_USER_DATA = "REQUEST_USER_DATA";

}
