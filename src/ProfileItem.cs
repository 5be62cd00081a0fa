/*
 * Shows the player's items in a fixed row of slots with left and right paging. Enabling requests
 * the items. The REQUEST_MY_ITEM reply destroys the old item objects, creates one Item per record
 * and lays out the first page, and disabling destroys them. Paging moves by one item, not one
 * page. Each redraw parks every item under content and then moves the visible ones into slots with
 * their expiry text.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileItem : MonoBehaviour
{
    public GameObject[] slot;
    public Text[] texts;
    public GameObject itemPrefab;
    public GameObject content;
    public Button b_left, b_right;

    [SerializeField]
    private List<GameObject> itemList = new List<GameObject>();
    /// <summary>
    /// index is the itemList position shown in slot 0. When there are more items than slots it
    /// ranges from 0 to Count minus slot.Length.
    /// </summary>
    private int index = 0;

    void Start()
    {
        Messenger.AddListener<ISFSObject>("REQUEST_MY_ITEM", OnGetMyitem);
        b_left.onClick.AddListener(OnLeft);
        b_right.onClick.AddListener(OnRight);
    }

    private void OnEnable()
    {
        DBConnecter.instance.RequestItem(Player.Instance.user_id);
    }

    void OnDisable()
    {
        DeleteItems();
    }

    private void OnLeft()
    {
        if (index <= 0)
            return;

        index--;
        ClearItem();
        ArrangeItem();
    }

    private void OnRight()
    {
        // Paging stops once the last item is already in a slot. With 3 slots and 5 items, index
        // can reach 2, showing items 2, 3 and 4.
        if (index + slot.Length >= itemList.Count)
            return;

        index++;
        ClearItem();
        ArrangeItem();
    }

    private void OnGetMyitem(ISFSObject objIn)
    {
        ISFSArray responseData = objIn.GetSFSArray("data");
        // index is reset before the rebuild, so a shorter new list is not shown from an old
        // offset.
        index = 0;
        DeleteItems();

        for (int i = 0; i < responseData.Size(); i++)
        {
            ISFSObject data = responseData.GetSFSObject(i);
            int gameid = data.GetInt("game_id");
            int itemid = data.GetInt("item_id");
            string url = data.GetUtfString("url");
            long unixDate = data.GetLong("buy_date");
            int exp = data.GetInt("num_day_expire");

            var _button = Instantiate(itemPrefab);
            _button.transform.SetParent(content.transform);
            _button.transform.localScale = Vector3.one;
            // New items are parked far outside the view until ArrangeItem moves them into a slot.
            // ClearItem parks them at -1000 instead.
            _button.transform.localPosition = new Vector2(-10000f, -10000f);
            _button.GetComponent<Item>().AddItemData(gameid, itemid, url, unixDate, exp);
            itemList.Add(_button);
        }

        // ClearItem runs before ArrangeItem so that items from an earlier layout leave their
        // slots.
        ClearItem();
        ArrangeItem();
    }

    private void DeleteItems()
    {
        for (int i = itemList.Count - 1; i >= 0; i--)
        {
            Destroy(itemList[i]);
        }

        itemList.Clear();
    }

    private void ClearItem()
    {
        foreach (var item in itemList)
        {
            // Items are reparented to content so that slots hold only the items ArrangeItem places
            // next.
            item.transform.SetParent(content.transform);
            item.transform.localPosition = new Vector2(-1000, -1000);
        }
    }

    private void ArrangeItem()
    {
        // texts needs at least as many entries as slot, since both are indexed by i.
        for (int i = 0; i < slot.Length; i++)
        {
            // Each slot after the last item has its text cleared.
            if ((i + index) > (itemList.Count - 1))
            {
                texts[i].text = string.Empty;
                continue;
            }
            var item = itemList[i + index];
            // Assigning transform.parent keeps the item's world position, so it is then moved onto
            // the slot's world position.
            item.transform.parent = slot[i].transform;
            item.transform.position = slot[i].transform.position;

            // messageDate was built by Item.AddItemData when the item was created.
            texts[i].text = item.GetComponent<Item>().messageDate;
        }
    }
}
