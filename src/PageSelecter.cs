/// <summary>
/// Runtime-read keys for picking the login, register or forgot-password page.
/// </summary>
public class PageSelecter {
	public static readonly string WELDENIA_LOGIN = "WELDENIA_LOGIN";
	public static readonly string WELDENIA_REGISTER = "WELDENIA_REGISTER";
	public static readonly string FORGOT_PASSWORD = "FORGOT_PASSWORD";
}
