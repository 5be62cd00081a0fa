/// <summary>
/// One compile-time key, TRANFER_COMPLETE, whose value equals its constant name.
/// </summary>
public class TranferEvent {
    public const string TRANFER_COMPLETE = "TRANFER_COMPLETE";
    }
