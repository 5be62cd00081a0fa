/// <summary>
/// Compile-time seat keys; NEW_MEMBER and SET_ALL_USER carry a SEAT_ prefix that their constant
/// names lack.
/// </summary>
public class SeatEvents {
	public const string NEW_MEMBER = "SEAT_NEW_MEMBER";
	public const string SET_ALL_USER = "SEAT_SET_ALL_USER";
	public const string SITTING_OUT = "SITTING_OUT";
	public const string SEAT_BET = "SEAT_BET";
	public const string BET_COUNT = "BET_COUNT";
	public const string BUBBLE_MESSAGE = "BUBBLE_MESSAGE";
}
