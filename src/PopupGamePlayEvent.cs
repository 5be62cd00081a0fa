/// <summary>
/// One compile-time key for opening a profile during gameplay.
/// </summary>
public class PopupGamePlayEvent {
	public const string GAMEPLAY_OPEN_PROFILE = "GAMEPLAY_OPEN_PROFILE";
}
