/// <summary>
/// Lobby keys; two of them share exact values with the same-named UIManagerEvent constants.
/// </summary>
public class UIMainLobbyEvent {
	public const string OPEN_LOBBY_MODE = "OPEN_LOBBY_MODE";
	public const string OPEN_CURRENCY_MODE = "OPEN_CURRENCY_MODE";
	public const string PAGE_CHANGE = "PAGE_CHANGE";
}
