/// <summary>
/// The stakes of the bet page, read as (int).
/// </summary>
public class Bet {
	public const int HUNDRED = 100;
	public const int THOUSAND = 1000;
	public const int TEN_THOUSAND = 10000;
	public const int HUNDRED_THOUSAND = 100000;
}
