/// <summary>
/// Compile-time keys for an owner starting a game and a game becoming ready.
/// </summary>
public class OwnerEvents {
	public const string OWNER_START_GAME = "OWNER_START_GAME";
	public const string GAME_READY = "GAME_READY";
}
