/// <summary>
/// One compile-time key, DEVICE_BACK, whose value equals its constant name.
/// </summary>
public class AndroidEvent {
	public const string DEVICE_BACK = "DEVICE_BACK";
}
