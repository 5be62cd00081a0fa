/// <summary>
/// Compile-time UI keys for login, lobby, currency, main lobby and popup screens. OPEN_LOBBY_MODE
/// and OPEN_CURRENCY_MODE have the same values as UIMainLobbyEvent's same-named keys.
/// </summary>
public class UIManagerEvent {
	public const string OPEN_LOGIN_MODE = "OPEN_LOGIN_MODE";
	public const string OPEN_LOBBY_MODE = "OPEN_LOBBY_MODE";
	public const string OPEN_CURRENCY_MODE = "OPEN_CURRENCY_MODE";
	public const string OPEN_MAIN_UI_LOBBY = "OPEN_MAIN_UI_LOBBY";
	public const string OPEN_MAIN_UI_LOBBY_OPEN_LOBBY = "OPEN_MAIN_UI_LOBBY_OPEN_LOBBY";
	public const string POPUP_OPEN = "POPUP_OPEN";
}
