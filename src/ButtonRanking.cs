/*
 * A ranking row. SetData fills the rank, name and level text, stores the avatar URL, friend id and
 * player name, and starts downloading the avatar. Clicking plays a press sound and broadcasts
 * OPEN_PROFILE_FRIEND with a Friend built from these fields and the name and texture currently
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ButtonRanking : MonoBehaviour
{

    public Text name_txt;
    public Text level_txt;
    public Text rank_txt;

    public string avatar;
    public string playerName;
    public RawImage rawImage;
    public int friend_id;

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClickFriend);
    }

    public void SetData(int rankId, string display_name, string url, int _level, int friendId, string _playerName)
    {
        rank_txt.text = rankId.ToString();
        name_txt.text = display_name;
        avatar = url;
        friend_id = friendId;
        playerName = _playerName;
        level_txt.text = "เลเวล " + _level;
        // The coroutine is started by its string name, so it must match LoadimageData exactly.
        StartCoroutine("LoadimageData");
    }

    IEnumerator LoadimageData()
    {
        WWW www = new WWW(avatar);
        yield return www;
        rawImage.texture = www.texture;
        www.Dispose(); www = null;
    }

    private void OnClickFriend()
    {
        SoundManager.Instance.Play(SoundManager.FX_PRESS);
        Friend f = new Friend();
        f.id = friend_id;
        f.display_name = name_txt.text;
        // If the download has not finished yet, this passes whatever texture the raw image already
        // held.
        f.texture = rawImage.texture;
        f.playerName = playerName;
        f.imgUrl = avatar;
        Messenger.Broadcast<Friend>("OPEN_PROFILE_FRIEND", f);
    }

}
