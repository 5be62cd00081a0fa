/// <summary>
/// Names of room variables such as players, currency, money, jackpot, status and bet, plus integer
/// STATUS_ codes. The codes run from 0 to 5 in order: waiting for players, waiting for a new game,
/// game started, receiving data, game ended and sending reward.
/// </summary>
public class RoomVariableEvents {
	public const string PLAYERS = "players";
	public const string GAME_STARTED = "gameStarted";
	public const string CURRENCY = "currency";
	public const string MONEY = "money";
	public const string CURRENT_JACKPOT = "currentJackpot";
	public const string JACKPOT = "jackpot";
	public const string STATUS = "status";
	public const string BET = "bet";
	public const string CURRENTBET = "currentBet";
	public const string DIAMOND_CORRECT = "correct";
	public const string GAME_END = "gameEnd";
	public const string SERVICE_CHRAGE = "SERVICE_CHRAGE";

	public const int STATUS_WAITING_PLAYER = 0;
	public const int STATUS_WAIT_NEW_GAME = 1;
	public const int STATUS_GAMESTART = 2;
	public const int STATUS_RECEIVEDATA = 3;
	public const int STATUS_GAMEEND = 4;
	public const int STATUS_SENDREWARD = 5;
}
