/*
 * Accessory shop list. Enabling asks DBConnecter for the catalogue, the REQUEST_ACCESSORY_ITEM
 * reply rebuilds the list with one ButtonAccessory per item, and disabling empties it. Separately,
 * each ADD_ITEM message subtracts its chip and gold values from the player's balances.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class ShopAccessory : MonoBehaviour
{
    public GameObject content;
    public GameObject b_accessory;

    void Start()
    {
        Messenger.AddListener<ISFSObject>("REQUEST_ACCESSORY_ITEM", OnReceiveDataAccessory);
        Messenger.AddListener<ISFSObject>("ADD_ITEM", OnAddItem);
    }

    // The server took the accessory's price: the player's balance follows.
    private void OnAddItem(ISFSObject objIn)
    {
        // Both currencies are deducted on every ADD_ITEM, and a zero value leaves that balance
        // unchanged. For example, chip 500 and gold 0 lowers only the chips, by 500.
        Player.Instance.AddCurrenyFormBuyChip("CHIP", -objIn.GetInt("chip"));
        Player.Instance.AddCurrenyFormBuyChip("GOLD", -objIn.GetInt("gold"));
    }
    private void OnEnable()
    {
        DBConnecter.instance.CallAcessory();
    }
    private void OnDisable()
    {
        ClearList();
    }
    private void OnReceiveDataAccessory(ISFSObject objIn)
    {
        ClearList();
        // The whole reply is written to the log each time one arrives.
        Debug.Log(objIn.GetDump());
        ISFSArray data = objIn.GetSFSArray("data");
        for (int i = 0; i < data.Size(); i++)
        {
            var obj = data.GetSFSObject(i);
            int gameid = obj.GetInt("game_id");
            int pricegold = obj.GetInt("coint_gold_price");
            int price = obj.GetInt("coint_price");
            int itemid = obj.GetInt("item_id");
            int expire_day = obj.GetInt("num_day_expire");
            string url = obj.GetUtfString("url");
            int status = obj.GetInt("status");

            var _button = Instantiate(b_accessory);
            _button.transform.SetParent(content.transform);
            _button.transform.localScale = Vector3.one;
            // Setdata takes the chip price before the gold price, the opposite of the order in
            // which they are read above.
            _button.GetComponent<ButtonAccessory>().Setdata(gameid, itemid, url, price, pricegold, expire_day, status);
        }
    }

    private void ClearList()
    {
        // Destroy takes effect at frame end, so DetachChildren empties content right away, before
        // the new rows from this frame are added.
        for (int i = content.GetComponent<RectTransform>().childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetComponent<RectTransform>().GetChild(i).gameObject);
        }
        content.GetComponent<RectTransform>().DetachChildren();
    }
}
