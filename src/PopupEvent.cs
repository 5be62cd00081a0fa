/// <summary>
/// Popup keys: OPEN and CLOSE are read at run time as PopupOpen and PopupClose, while the profile,
/// loader and activity keys are constants.
/// </summary>
public class PopupEvent {
	public static readonly string OPEN = "PopupOpen";
	public static readonly string CLOSE = "PopupClose";
	public const string OPEN_PROFILE = "OPEN_PROFILE";
	public const string OPEN_PROFILE_FRIEND= "OPEN_PROFILE_FRIEND";
	public const string OPEN_GAME_LOADER = "OPEN_GAME_LOADER";
	public const string ACTIVITY_DETAIL = "ACTIVITY_DETAIL";
}
