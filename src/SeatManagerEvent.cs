/// <summary>
/// One compile-time key, SEND_ALL_CHIP_COMPLETE, whose value equals its constant name.
/// </summary>
public class SeatManagerEvent {
	public const string SEND_ALL_CHIP_COMPLETE = "SEND_ALL_CHIP_COMPLETE";

}
