/// <summary>
/// Card and diamond result keys.
/// </summary>
public class CardEvents {


	/// <summary>
	/// The constant name differs from its value: "CARD_CHOOSE" is the value that is sent.
	/// </summary>
	public const string CHARD_CHOOSE = "CARD_CHOOSE";
	public const string CARD_ID = "CARD_ID";
	public const string CORRECT_DIAMOND = "CORRECT_DIAMOND";
	public const string UNCORRECT_DIAMOND = "UNCORRECT_DIAMOND";

}
