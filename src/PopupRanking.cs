/*
 * Ranking popup with two tabs: friends (tabindex 0) and all players (tabindex 1). Enabling reopens
 * the last chosen tab, which swaps the tab sprites, clears the list and sends the matching
 * DBConnecter request. The REQUEST_RANKING_FRIENDS reply rebuilds the list as numbered
 * ButtonRanking rows. Closing clears the list, resets to the friends tab and broadcasts POPUP_OPEN
 * with true.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PopupRanking : MonoBehaviour
{
    public Button b_close;
    public Button b_rankAll;
    public Button b_rankFriend;

    public Sprite[] spriteActive;
    public GameObject content;
    public GameObject b_rank;
    /// <summary>
    /// OnEnable reads this value, so the popup reopens on the tab last shown, except after
    /// ClosePopup, which sets it back to friends.
    /// </summary>
    public int tabindex = 0;

    // Use this for initialization
    void Start()
    {
        b_close.onClick.AddListener(ClosePopup);
        b_rankAll.onClick.AddListener(OpenRankAll);
        b_rankFriend.onClick.AddListener(OpenRankFriend);
        Messenger.AddListener<ISFSObject>("REQUEST_RANKING_FRIENDS", OnRequestRankingFriends);
    }

    private void ClosePopup()
    {
        ClearList();
        tabindex = 0;
        this.gameObject.SetActive(false);
        Messenger.Broadcast<bool>("POPUP_OPEN", true);
    }

    private void OpenRankAll()
    {
        tabindex = 1;
        // spriteActive[1] marks the selected tab and spriteActive[0] the other one, so the array
        // needs at least two entries.
        b_rankAll.image.sprite = spriteActive[1];
        b_rankFriend.image.sprite = spriteActive[0];

        ClearList();
        DBConnecter.instance.RequestGlobalRanking();
    }
    private void OpenRankFriend()
    {
        tabindex = 0;
        b_rankAll.image.sprite = spriteActive[0];
        b_rankFriend.image.sprite = spriteActive[1];

        ClearList();
        DBConnecter.instance.RequestFriendsRanking(Player.Instance.user_id);
    }

    private void OnEnable()
    {
        // Any value other than 0 opens the all-players tab.
        if (tabindex == 0)
        {
            OpenRankFriend();
        }
        else
        {
            OpenRankAll();
        }
    }

    private void OnDisable()
    {
        ClearList();
    }

    private void OnRequestRankingFriends(ISFSObject objIn)
    {
        ClearList();
        ISFSArray data = objIn.GetSFSArray("data");
        string type = objIn.GetUtfString("sort");

        List<Friend> friends = new List<Friend>();
        for (int i = 0; i < data.Size(); i++)
        {
            var obj = data.GetSFSObject(i);
            Friend req = new Friend();
            int level = obj.GetInt("level");
            string pic = obj.GetUtfString("avatar");
            string name = obj.GetUtfString("display_name");
            string playerName = obj.GetUtfString("email");
            int id = obj.GetInt("user_id");

            req.display_name = name;
            req.imgUrl = pic;
            req.level = level;
            req.id = id;
            req.playerName = playerName;
            friends.Add(req);
        }
        // Without "asc" the received order is kept. With "asc", rows are sorted by level from
        // lowest to highest, and OrderBy keeps players with equal levels in their received order.
        List<Friend> newList = friends;
        if (type == "asc")
        {
            newList = friends.OrderBy(o => o.level).ToList();
        }

        // Ranks follow list position from 1, so equal levels still get different ranks. For
        // example, levels 5, 5, 7 show as ranks 1, 2, 3.
        int index = 1;
        foreach (var friend in newList)
        {
            GameObject _button = Instantiate(b_rank);
            _button.transform.SetParent(content.transform);
            _button.transform.localScale = Vector3.one;
            _button.GetComponent<ButtonRanking>().SetData(index, friend.display_name, friend.imgUrl, friend.level, friend.id, friend.playerName);
            index++;
        }
    }

    private void ClearList()
    {
        for (int i = content.GetComponent<RectTransform>().childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetComponent<RectTransform>().GetChild(i).gameObject);
        }
        content.GetComponent<RectTransform>().DetachChildren();
    }
}
