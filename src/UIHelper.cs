using UnityEngine;
using UnityEngine.UI;

public delegate void DelegateFunction ();

/// <summary>
/// Click wiring and amount texts shared by the UI scripts.
/// </summary>
public static class UIHelper
{
	public static void AddTriggerButton (Button button, DelegateFunction callback)
	{
		button.onClick.AddListener (() => callback ());
	}

	/// <summary>
	/// The value is handed to the callback on every click (PageBetAndCurrency: "CHIP", a Bet stake).
	/// </summary>
	public static void AddTriggerButton (Button button, Callback<object> callback, object value)
	{
		button.onClick.AddListener (() => callback (value));
	}

	/// <summary>
	/// A click on an object that has no button of its own: one is added to it.
	/// </summary>
	public static void AddTriggerGameObject (GameObject target, DelegateFunction callback)
	{
		Button button = target.GetComponent<Button> ();
		if (button == null) {
			button = target.AddComponent<Button> ();
		}
		AddTriggerButton (button, callback);
	}

	/// <summary>
	/// Thousands as K: 950 -> "950", 1500 -> "1.5K", 2000000 -> "2,000K".
	/// </summary>
	public static string SetCurrencyToK (int amount)
	{
		return SetCurrencyToK ((double)amount);
	}

	public static string SetCurrencyToK (float amount)
	{
		return SetCurrencyToK ((double)amount);
	}

	static string SetCurrencyToK (double amount)
	{
		if (System.Math.Abs (amount) < 1000) return ((long)amount).ToString (Culture);
		return (System.Math.Truncate (amount / 10) / 100).ToString ("#,0.##", Culture) + "K";
	}

	/// <summary>
	/// The whole amount with thousands separators: 2000000 -> "2,000,000".
	/// </summary>
	public static string SetCurrencyWithoutK (int amount)
	{
		return amount.ToString ("#,0", Culture);
	}

	public static string SetCurrencyWithoutK (float amount)
	{
		return ((long)amount).ToString ("#,0", Culture);
	}

	static System.Globalization.CultureInfo Culture = System.Globalization.CultureInfo.InvariantCulture;
}
