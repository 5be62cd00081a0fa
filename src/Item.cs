/*
 * One owned item in the profile grid. AddItemData stores its ids, builds its expiry text with
 * Utils.ConvertTotalDate and starts downloading its icon. Pressing the button broadcasts
 * SPOPUP_ASK with this object, and Accept, reached through the PopupAccept base, asks DBConnecter
 * to use the item for the current player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Item : PopupAccept
{
    int game_id;
    int item_id;
    int exp;
    long unixDate;
    public string url, messageDate;
    public Image icon;
    public Button b_select;

    void Start()
    {
        b_select.onClick.AddListener(OnSelect);
    }

    private void OnSelect()
    {
        Messenger.Broadcast<string, PopupAccept>("SPOPUP_ASK", "USE", this);
    }

    public void AddItemData(int _gameid, int _itemid, string _url, long _unixDate, int _exp)
    {
        this.game_id = _gameid;
        this.item_id = _itemid;
        this.exp = _exp;
        this.unixDate = _unixDate;
        this.url = _url;
        detailMessage = "ต้องการใช้งานหรือไม่";
        messageDate = Utils.ConvertTotalDate(unixDate, exp);
        // The coroutine is started by name, so the name must match LoadimageData exactly. It also
        // needs the object to be active when AddItemData runs.
        StartCoroutine("LoadimageData");
    }

    IEnumerator LoadimageData()
    {
        // LoadImageIntoTexture resizes this 1x1 texture to the downloaded image, so the sprite
        // rectangle below uses the new width and height.
        Texture2D texture = new Texture2D(1, 1);
        WWW www = new WWW(url);
        yield return www;

        www.LoadImageIntoTexture(texture);
        Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        icon.sprite = image;
        www.Dispose();
    }
    public override void Accept()
    {
        DBConnecter.instance.UseItem(item_id, Player.Instance.user_id);
    }

}
