/*
 * A friend-invite row. SetData writes the name and amount text, then starts a coroutine that
 * downloads the avatar URL into the raw image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Sfs2X;
using Sfs2X.Entities.Data;

public class ButtonInviteFriend : MonoBehaviour
{

    [SerializeField]
    private GameObject b_friend;
    [SerializeField]
    private Text name_txt;
    [SerializeField]
    private Text amount_txt;

    [SerializeField]
    private RawImage rawImg;


    // Use this for initialization
    void Start()
    {

    }

    public void SetData(string name, string amount, string avatarUrl)
    {
        name_txt.text = name;
        amount_txt.text = amount;
        // The coroutine is started by its string name, so renaming LoadImage breaks this without a
        // compile error.
        StartCoroutine("LoadImage", avatarUrl);
    }

    IEnumerator LoadImage(string avatarUrl)
    {
        WWW www = new WWW(avatarUrl);
        yield return www;
        rawImg.texture = www.texture;
        www.Dispose(); www = null;
        yield return null;
    }

}
