/*
 * Shows Player.Instance's name, chip, gold, level and avatar, and hides the panel when logout
 * completes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Profile : MonoBehaviour {

	public Text name_txt;
	public Text chip_txt;
    public Text gold_txt;
    public Text level_txt;
	public RawImage avatar;

    public Button b_profile;

    public string avatarURL;
	
	// Use this for initialization
	void Start () {
		// The profile fills once at start and then again on every UPDATE_PROFILE broadcast.
		UpdateProfile();
        Messenger.AddListener(PlayerEvent.UPDATE_PROFILE, UpdateProfile);
        Messenger.AddListener(ServerEvent.LOGOUT_COMPLETE, OnLogout);
    }

    public void OnLogout()
    {
        gameObject.SetActive(false);
    }

	public void UpdateProfile() {
        name_txt.text = Player.Instance.display_name;
        chip_txt.text = UIHelper.SetCurrencyToK(Player.Instance.chip);
        gold_txt.text = UIHelper.SetCurrencyToK(Player.Instance.gold);
        level_txt.text = "LV. " + Player.Instance.level.ToString();
        avatar.texture = Player.Instance.avatarTexture;
        // The avatar is downloaded again only when its URL changed or no texture is cached.
        if (avatarURL != Player.Instance.avatar || avatar.texture == null)
        {
            avatarURL = Player.Instance.avatar;
            // The coroutine is started by its string name, so renaming LoadimageData stops the
            // avatar loading.
            StartCoroutine("LoadimageData", avatar);
        }
    }

    IEnumerator LoadimageData(RawImage img)
    {
        WWW www = new WWW(avatarURL);

        yield return www;
        img.texture = www.texture;
        // Caching the texture on Player lets a later UpdateProfile show it without downloading
        // again.
        Player.Instance.avatarTexture = www.texture;
        www.Dispose();
    }
}
