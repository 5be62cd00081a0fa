/// <summary>
/// String keys for two ad modes, AdsSkipGame and AdsGetRewardShop.
/// </summary>
public class AdsMode {
	public static readonly string ADS_SKIPGAME = "AdsSkipGame";
	public static readonly string ADS_GETREWARDSHOP = "AdsGetRewardShop";
}
