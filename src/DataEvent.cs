/// <summary>
/// Runtime-read string keys for data updates and finished JSON loading.
/// </summary>
public class DataEvent {
	public static readonly string DATA_UPDATE = "DataUpdate";
	public static readonly string LOAD_JSON_COMPLETE = "LoadJsonComplete";
}
