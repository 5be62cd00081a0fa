/// <summary>
/// The kinds of mail row.
/// </summary>
public enum MailType {
	friend,
	system,
	Send_Tranfer,
	Receive_Tranfer
}
