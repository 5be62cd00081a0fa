/// <summary>
/// One compile-time key, CHOOSE_DIAMIND_ID, whose value equals its name.
/// </summary>
public class DiamondEvent {
	public const string CHOOSE_DIAMIND_ID = "CHOOSE_DIAMIND_ID";
}
