/// <summary>
/// Compile-time page mode keys for currency, bet, lobby, login, signup and lost-password screens;
/// each value equals its constant name.
/// </summary>
public class Page {
	public const string CURRENCY_MODE = "CURRENCY_MODE";
	public const string BET_MODE = "BET_MODE";
	public const string LOBBY_MODE = "LOBBY_MODE";
	public const string LOGIN_WITH_WELDENIA_MODE = "LOGIN_WITH_WELDENIA_MODE";
	public const string SIGNUP_WITH_WELDENIA_MODE = "SIGNUP_WITH_WELDENIA_MODE";
	public const string LOST_PASSWORD_MODE = "LOST_PASSWORD_MODE";
}
