using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;

/// <summary>
/// One buddy row of PopupFriends: the buddy's nickname and avatar, from its buddy variables.
/// </summary>
public class ButtonFriend : MonoBehaviour
{
	public Text name_txt;
	public RawImage rawImg;

	public void SetaFriendData (Buddy buddy)
	{
		// A buddy that set no nickname shows its user name.
		name_txt.text = buddy.NickName ?? buddy.Name;
		BuddyVariable avatar = buddy.GetVariable ("$avatar");
		if (avatar != null) {
			StartCoroutine ("LoadImage", avatar.GetStringValue ());
		}
	}

	IEnumerator LoadImage (string avatarUrl)
	{
		WWW www = new WWW (avatarUrl);
		yield return www;
		rawImg.texture = www.texture;
		www.Dispose ();
	}
}
