/// <summary>
/// One compile-time key, BET_CHIP_RECEIVE_COMPLETE, whose value equals its constant name.
/// </summary>
public class TextLooperEvent {
	public const string BET_CHIP_RECEIVE_COMPLETE = "BET_CHIP_RECEIVE_COMPLETE";
}
