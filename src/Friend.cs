using UnityEngine;

/// <summary>
/// A player shown in the ranking and opened in the friend profile.
/// </summary>
public class Friend
{
	public int id;
	public string display_name;
	public Texture texture;
	public string playerName;
	public string imgUrl;
	public int level;
}
