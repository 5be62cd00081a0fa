/*
 * Static helpers for the game. They map balances to levels, format millisecond timestamps and
 * parse digit strings. They also search users and Hashtables, write collections to the log and
 * capture the screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Requests.Game;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class Utils : MonoBehaviour {

	/// <summary>
	/// Level thresholds. lv applies to chip, and goldLv applies whenever gold is above zero.
	/// </summary>
	static int[] lv = new int[] {0, 2000000, 3000000, 4000000, 5000000, 6000000, 7000000, 8000000, 9000000, 10000000};
	static int[] goldLv = new int[] {1, 40000, 60000, 80000, 100000, 120000, 140000, 160000, 180000, 200000};
	private static Texture2D screenShot;
	/// <summary>
	/// Screenshot capture. TakeScreenshot must run before GetScreenshot, which encodes the texture
	/// stored here.
	/// </summary>
	public static void TakeScreenshot()
	{
		screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, true);
		Rect rect = new Rect(0, 0, Screen.width, Screen.height);
		screenShot.ReadPixels(rect,0,0);
		screenShot.Apply();
	}

	public static void GetScreenshot()
	{
		byte[] bytes = screenShot.EncodeToPNG();
		WWWForm form = new WWWForm();
		form.AddBinaryData("image",bytes,"screenshot.png");
	}

	public static bool CheckNameIsGuest(string name)
	{
		// The length check keeps Substring in range. The match is a case-sensitive "Guest" prefix.
		if(name.Length >= 5 && name.Substring(0, 5) == "Guest")
		{
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Returns the first user whose PlayerId matches, or null if none does.
	/// </summary>
	public static User GetUserByPlayerId (int playerId, List<User> list)
	{
		foreach (User u1 in list) {
			if (u1.PlayerId == playerId) {
				return u1;
			}
		}
		return null;
	}
	public static object FindKey(object Value, Hashtable HT)
	{
		object key = null;
		IDictionaryEnumerator e = HT.GetEnumerator();
		Debug.Log("Findkey .................................");
		// The loop does not stop at a match, so the key returned is the last matching one; it is
		// null if there is none.
		while (e.MoveNext())
		{
			
			Debug.Log("e.Value : " + e.Value);
			Debug.Log("Value " + Value);
			if (e.Value.Equals(Value))
			{
				key = e.Key;
				Debug.Log("Key is " + e.Key);
			}
		}
		return key;
	}

	public static void CheckParam (IDictionary dic) 
	{
		//Enter each item in the table to the console and display keys and values.
		foreach (DictionaryEntry de in dic)
		{
			Debug.Log (String.Format ("Key : {0} , Value : {1}", de.Key, de.Value));
		}
	}

	public static void CheckArrayList (ArrayList list) 
	{
		for (int i = 0; i < list.Count; i++)
		{
			Debug.Log (list[i]);
		}
	}

	public static void CheckList (List<object> list) 
	{
		for (int i = 0; i < list.Count; i++)
		{
			Debug.Log (list[i]);
		}
	}
	
	/// <summary>
	/// Assumes every character is a decimal digit and subtracts 48 from each. For example, "123"
	/// builds 1, then 12, then 123.
	/// </summary>
	public static int IntParseFast(string value){
		int result = 0;
		for (int i = 0 ; i < value.Length ; i++)
		{
			char letter = value[i];
			result = 10*result +  (letter - 48);
		}
		return result;
	}

	/// <summary>
	/// Takes unixDate in milliseconds since the epoch in UTC, converts it to local time, adds exp
	/// days and measures the time left from now. Under one whole day it shows hours: 5 hours left
	/// gives 5 with the hour suffix. A time 1 day 5 hours away gives 1 with the day suffix.
	/// </summary>
	public static string ConvertTotalDate(long unixDate,int exp)
	{
		DateTime nowunix = System.DateTime.Now;
        DateTime stime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        DateTime dt = stime.AddMilliseconds(unixDate).ToLocalTime();
		dt = dt.AddDays(exp);
        TimeSpan ts = dt - nowunix;
		string resulttxt;
		if(ts.Days <= 0)
		{
			resulttxt = ts.Hours+ " ชม.";
		}else{
			resulttxt = ts.Days+ " วัน";
		}
		return resulttxt;
	}

	public static string ConvertTimeStampTodate(long unixDate)
	{
        DateTime stime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        DateTime dt = stime.AddMilliseconds(unixDate).ToLocalTime();
		return dt.ToString("G");
	}

	/// <summary>
	/// Gold takes precedence: any gold above zero uses goldLv and adds 10, whatever the chip
	/// balance. For example, gold 50000 lies between 40000 and 60000, giving level 2 plus 10, so
	/// 12. With gold 0, chip 2500000 gives level 2.
	/// </summary>
	public static int CalculateLevel(int chip, int gold)
	{
		int[] level;
		int currentCurrency;
		int indexGold = 1;
		if (gold > 0)
		{
			level = goldLv;
			currentCurrency = gold;
			indexGold = 10;
		}
		else
		{
			level = lv;
			currentCurrency = chip;
			indexGold = 0;
		}
		int currentLv = 1;
		if (currentCurrency < level[1])
		{
			currentLv = 1;
		}
		else if (currentCurrency >= level[1] && currentCurrency < level[2])
		{
			currentLv = 2;
		}
		else if (currentCurrency >= level[2] && currentCurrency < level[3])
		{
			currentLv = 3;
		}
		else if (currentCurrency >= level[3] && currentCurrency < level[4])
		{
			currentLv = 4;
		}
		else if (currentCurrency >= level[4] && currentCurrency < level[5])
		{
			currentLv = 5;
		}
		else if (currentCurrency >= level[5] && currentCurrency < level[6])
		{
			currentLv = 6;
		}
		else if (currentCurrency >= level[6] && currentCurrency < level[7])
		{
			currentLv = 7;
		}
		else if (currentCurrency >= level[7] && currentCurrency < level[8])
		{
			currentLv = 8;
		}
		else if (currentCurrency >= level[8] && currentCurrency < level[9])
		{
			currentLv = 9;
		}
		else
		{
			currentLv = 10;
		}
		return currentLv + indexGold;
	}

	/// <summary>
	/// Divides the level by the 20 thresholds. For example, level 12 gives 0.6; chip and gold are
	/// not used.
	/// </summary>
	public static float CalculateProgressLv(int level, int chip, int gold)
	{
		return (float)level / (lv.Length + goldLv.Length);
	}
}
