/// <summary>
/// Completion keys that Chip broadcasts; Chip destroys itself after the user and jackpot ones.
/// </summary>
public class ChipEvent {

	public const string SEND_CHIP_COMPLETE = "SEND_CHIP_COMPLETE";
	public const string SEND_CHIP_JACKPOT_COMPLETE = "SEND_CHIP_JACKPOT_COMPLETE";
	public const string SEND_CHIP_USER_COMPLETE = "SEND_CHIP_USER_COMPLETE";
}
