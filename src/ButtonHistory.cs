/*
 * A purchase-history row. SetData stores the purchase fields and fills the detail text and a short
 * local date. The close button asks the database connector to remove the item. Removal finishes
 * asynchronously: the row subscribes to REMOVE_HISTORY_ITEM after sending the request and destroys
 * itself only when the broadcast purchase_id matches its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ButtonHistory : MonoBehaviour
{

    public Text date_txt;
    public Text detail_txt;
    public Button b_close;

    int isGold;
    int num;
    int purchase_id;
    double dollar;
    long buy_date;
    string currency;


    // Use this for initialization
    void Start()
    {
        b_close.onClick.AddListener(OnClose);
    }

    public void SetData(int _purchase_id, int _isGold, int _num, double _dollar, long _buyDate)
    {
        purchase_id = _purchase_id;
        isGold = _isGold;
        num = _num;
        dollar = _dollar;
        buy_date = _buyDate;

        // An isGold of 0 means chips, and any other value means gold.
        currency = isGold == 0 ? "ชิป" : "เหรียญ";

        detail_txt.text = "ได้ซื้อ" + currency + "จำนวน " + UIHelper.SetCurrencyToK(num) + " " + currency + string.Empty;
        // buy_date is read as milliseconds since the Unix epoch in UTC, then shifted to the
        // device's local time zone.
        DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime passDate = dt.AddMilliseconds(buy_date).ToLocalTime();
        Debug.Log(passDate);
        date_txt.text = passDate.ToString("d");
    }

    private void OnClose()
    {
        SoundManager.Instance.Play("fx_press");
        DBConnecter.instance.RemoveHistoryItem(Player.Instance.user_id, purchase_id);
        Messenger.AddListener<Sfs2X.Entities.Data.ISFSObject>("REMOVE_HISTORY_ITEM", OnRemoveComplete);
    }

    private void OnRemoveComplete(Sfs2X.Entities.Data.ISFSObject objIn)
    {
        int _purchase_id = objIn.GetInt("purchase_id");
        // Every open row hears each broadcast, so the id check keeps other rows alive.
        if (purchase_id == _purchase_id)
        {
            Messenger.RemoveListener<Sfs2X.Entities.Data.ISFSObject>("REMOVE_HISTORY_ITEM", OnRemoveComplete);
            Destroy(this.gameObject);
        }
    }


}
