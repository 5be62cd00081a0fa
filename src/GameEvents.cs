/// <summary>
/// Compile-time string keys for game-flow messages such as card timing, roulette spins and stops,
/// seating, diamond animation and checks, new games and rewards. Each value equals its constant
/// name, and RANDOM_DIAMOND has the same value as UserEvents.RANDOM_DIAMOND, so the two keys can't
/// be told apart.
/// </summary>
public class GameEvents {
	public const string TIME_CHOOSE_CARD = "TIME_CHOOSE_CARD";
	public const string TIME_OUT = "TIME_OUT";
	public const string SPIN_ROULETTE = "SPIN_ROULETTE";
	public const string SEAT_SITTING_IN = "SEAT_SITTING_IN";
	public const string SEAT_SITTING_OUT = "SEAT_SITTING_OUT";
	public const string ANIMATON_DIAMOND = "ANIMATON_DIAMOND";
	public const string RANDOM_DIAMOND = "RANDOM_DIAMOND";
	public const string CHECK_DIAMOND = "CHECK_DIAMOND";
	public const string ROULETTE_STOP = "ROULETTE_STOP";
	public const string NEW_GAME = "NEW_GAME";
	public const string RETURN_DIAMOND = "RETURN_DIAMOND";
	public const string GAME_START = "GAME_START";
	public const string SHOW_CONGREAT = "SHOW_CONGREAT";
	public const string TESTTESTTEST = "TESTTESTTEST";
	public const string MENU_SLIDER = "MENU_SLIDER";
	public const string SEND_REWARD_CHIP = "SEND_REWARD_CHIP";
}
