/// <summary>
/// A user variable name key whose value matches RoomVariableEvents.CURRENCY.
/// </summary>
public class UserVariableEvents {
	public const string CURRENCY = "currency";
}
