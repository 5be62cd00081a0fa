/// <summary>
/// Runtime-read sound keys for click, correct, wrong and board-opening cues.
/// </summary>
public class SoundEvent {
	public static readonly string CLICK = "Click";
	public static readonly string CORRECT = "Correct";
	public static readonly string WRONG = "Wrong";
	public static readonly string OPEN_BOARD = "Open_Board";
}
