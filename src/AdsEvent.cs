/// <summary>
/// String keys for three ad outcomes: complete, skip and fail.
/// </summary>
public class AdsEvent {
	public static readonly string ADS_COMPLETE = "AdsComplete";
	public static readonly string ADS_SKIP = "AdsSkip";
	public static readonly string ADS_FAIL = "AdsFail";

}
