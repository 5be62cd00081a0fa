/// <summary>
/// Compile-time string keys for choosing a card and for correct or uncorrect diamond messages.
/// </summary>
public class CardEvents {


	public const string CARD_CHOOSE = "CARD_CHOOSE";
	public const string CARD_ID = "CARD_ID";
	public const string CORRECT_DIAMOND = "CORRECT_DIAMOND";
	public const string UNCORRECT_DIAMOND = "UNCORRECT_DIAMOND";

}
