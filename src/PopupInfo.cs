/*
 * Fills a popup with game and developer info. Enabling it subscribes to REQUEST_INFO and asks
 * DBConnecter for the data, the reply handler writes the two texts, and disabling it unsubscribes.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class PopupInfo : MonoBehaviour
{
    public Button b_close;
    public Text info_game;
    public Text info_dev;
    void Start()
    {
        b_close.onClick.AddListener(OnClose);
    }

    void OnClose()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        Messenger.AddListener<ISFSObject>("REQUEST_INFO", OnRequestInfo);
        DBConnecter.instance.RequestInfo();

    }

    void OnDisable()
    {
        Messenger.RemoveListener<ISFSObject>("REQUEST_INFO", OnRequestInfo);
    }

    void OnRequestInfo(ISFSObject objIn)
    {
        var result = objIn.GetSFSArray("data");

        // Only the first entry of the data array is read, and any further entries are ignored.
        var res = result.GetSFSObject(0);
        info_game.text = res.GetUtfString("about_game");
        info_dev.text = res.GetUtfString("about_dev");

    }
}
