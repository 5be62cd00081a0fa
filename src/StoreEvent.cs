/// <summary>
/// Runtime-read keys for store initialization and taking an example.
/// </summary>
public class StoreEvent {
	public static readonly string STORE_INITIALIZED = "StoreInitialized";
	public static readonly string TAKE_EXAMPLE = "TakeExample";
}
