/*
 * Runs a friends popup whose two tabs share one content list: online buddies taken from the
 * SmartFox buddy list, and invitable friends returned by a server request. OnEnable opens the
 * online tab only when a connection exists. The invite tab subscribes to REQUEST_INVITE_FRIEND and
 * asks DBConnecter for the list, and the reply builds one row per entry. Switching to the online
 * tab or disabling drops that subscription, so a late reply cannot overwrite the online rows.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

public class PopupFriends : MonoBehaviour
{
    public Button b_close;
    public Button b_invite;
    public Button b_invite_list;
    public Button b_friend_online;
    public GameObject b_friend;
    public GameObject b_inviteFriend;
    public GameObject content;
    public Sprite[] spriteActive;

    SmartFox sfs;
    // Use this for initialization
    void Start()
    {
        b_close.onClick.AddListener(ClosePopup);
        // The invite button hands off to the Facebook app invite and leaves the list as it is.
        b_invite.onClick.AddListener(() =>
        {
            FacebookEx.Instance.AppInvite();
        });
        b_invite_list.onClick.AddListener(OpenFriendInvite);
        b_friend_online.onClick.AddListener(OpenFriendOnline);
    }

    void ClosePopup()
    {
        this.gameObject.SetActive(false);
        Messenger.Broadcast<bool>("POPUP_OPEN", true);
    }

    void OnEnable()
    {
        // With no connection, sfs stays unset and the online list is not built, here or from its tab.
        if (SmartFoxConnection.Connection != null)
        {
            sfs = SmartFoxConnection.Connection;
            OpenFriendOnline();

        }
    }

    void OpenFriendOnline()
    {
        Messenger.RemoveListener<ISFSObject>("REQUEST_INVITE_FRIEND", OnInviteFriendRequest);
        ClearList();
        b_friend_online.image.sprite = spriteActive[1];
        b_invite_list.image.sprite = spriteActive[0];
        CreateFriendList();
    }

    void OpenFriendInvite()
    {
        ClearList();
        b_friend_online.image.sprite = spriteActive[0];
        b_invite_list.image.sprite = spriteActive[1];
        // Added once however often the tab is pressed; the online tab and disable remove it.
        Messenger.RemoveListener<ISFSObject>("REQUEST_INVITE_FRIEND", OnInviteFriendRequest);
        Messenger.AddListener<ISFSObject>("REQUEST_INVITE_FRIEND", OnInviteFriendRequest);
        DBConnecter.instance.RequestInviteFriends();
    }

    void OnDisable()
    {
        Messenger.RemoveListener<ISFSObject>("REQUEST_INVITE_FRIEND", OnInviteFriendRequest);
        ClearList();
    }

    void CreateFriendList()
    {
        ClearList();
        if (sfs == null)
            return;
        GameObject go;
        // Each Buddy gets one ButtonFriend row; an empty buddy list leaves the content empty.
        foreach (Buddy b in sfs.BuddyManager.BuddyList)
        {
            go = Instantiate(b_friend);
            go.GetComponent<ButtonFriend>().SetaFriendData(b);
            go.transform.SetParent(content.transform);
            go.transform.localScale = Vector3.one;
        }
    }

    void OnInviteFriendRequest(ISFSObject objIn)
    {
        ClearList();
        ISFSArray res = objIn.GetSFSArray("data");
        GameObject go;
        ISFSObject inObj;
        int gold;
        string name, img;
        // Each row reads avatar, display_name and receive_gold, and the gold is shortened by
        // SetCurrencyToK before display. An empty data array leaves the list cleared.
        for (int i = 0; i < res.Size(); i++)
        {
            inObj = res.GetSFSObject(i);
            img = inObj.GetUtfString("avatar");
            name = inObj.GetUtfString("display_name");
            gold = inObj.GetInt("receive_gold");
            go = Instantiate(b_inviteFriend);
            go.transform.SetParent(content.transform);
            go.transform.localScale = Vector3.one;
            go.GetComponent<ButtonInviteFriend>().SetData(name, UIHelper.SetCurrencyToK(gold), img);
        }
    }

    void ClearList()
    {
        // Children are destroyed back to front, and DetachChildren then unparents them at once,
        // since Destroy waits until the frame ends.
        for (int i = content.GetComponent<RectTransform>().childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetComponent<RectTransform>().GetChild(i).gameObject);
        }

        content.GetComponent<RectTransform>().DetachChildren();
    }
}
