/*
 * Runs a mail popup whose rows come from three server replies delivered through Messenger: mail
 * lists, received transfers and sent transfers. Enabling it or opening the friend tab fires all
 * three requests; the system tab fires only the mail request. Each reply instantiates ButtonMail
 * rows into mailList. SortMailList orders mailList by timeTxt, descending, and parents the rows
 * under content. ClearList destroys the content children and empties mailList.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class PopupMail : MonoBehaviour
{
    /// <summary>
    /// MAIL_SYSTEM matches the table name that OnReceiveDataMail checks to pick system rows.
    /// </summary>
    public static string MAIL_SYSTEM = "game_play";
    public static string MAIL_FRIEND = "game_friend";

    public Button b_close;
    public Button b_server;
    public Button b_friend;
    public Sprite[] spriteActive;
    public GameObject content;
    public GameObject b_mail;

    List<GameObject> mailList;
    // Use this for initialization
    void Awake()
    {
        // These are subscribed in Awake, so the handlers run on any broadcast, whether or not the
        // popup is enabled.
        Messenger.AddListener<ISFSObject>("REQUEST_MAIL", OnReceiveDataMail);
        Messenger.AddListener<ISFSObject>("REQUEST_MAIL_RECEIVE_TRANFER", OnReceiveDataTranfer);
        Messenger.AddListener<ISFSObject>("REQUEST_MAIL_SEND_TRANFER", OnSendDataTranfer);
    }

    void Start()
    {
        b_close.onClick.AddListener(ClosePopup);
        b_server.onClick.AddListener(OpenServer);
        b_friend.onClick.AddListener(OpenFriend);
        mailList = new List<GameObject>();
    }

    void ClosePopup()
    {
        this.gameObject.SetActive(false);
        Messenger.Broadcast<bool>("POPUP_OPEN", true);
    }

    void OpenServer()
    {
        b_server.image.sprite = spriteActive[0];
        b_friend.image.sprite = spriteActive[1];
        // The type argument is 0 here for the system table and 1 in OpenFriend for the friend
        // table.
        DBConnecter.instance.RequestMail(Player.Instance.user_id, MAIL_SYSTEM, 0);
    }

    void OpenFriend()
    {
        b_server.image.sprite = spriteActive[1];
        b_friend.image.sprite = spriteActive[0];
        DBConnecter.instance.RequestMail(Player.Instance.user_id, MAIL_FRIEND, 1);
        // Opening the friend tab fires three requests; all replies add rows to the same list.
        OpenMailTranferReceiver();
        OpenMailTranferSender();
    }

    void OpenMailTranferReceiver()
    {
        DBConnecter.instance.RequestMailReceiveTranfer(Player.Instance.user_id);
    }

    void OpenMailTranferSender()
    {
        DBConnecter.instance.RequestMailSendTranfer(Player.Instance.user_id);
    }

    void OnEnable()
    {
        OpenFriend();
    }

    void OnDisable()
    {
        ClearList();
    }

    void OnReceiveDataMail(ISFSObject objIn)
    {
        // Clearing here removes every row already shown, including rows added earlier by either
        // transfer reply.
        ClearList();
        ISFSArray res = objIn.GetSFSArray("data");
        GameObject go;
        ISFSObject inObj;
        string table, name;
        int bet, id, playId, reward_mode;
        long time;
        bool jackpotCheck = false;
        for (int i = 0; i < res.Size(); i++)
        {
            jackpotCheck = false;
            inObj = res.GetSFSObject(i);
            // The table is read from the reply rather than from the row, so one value applies to
            // every row in this batch.
            table = objIn.GetUtfString("table");

            if (table == "game_play")
            {
                reward_mode = inObj.GetInt("reward_mode");
                // System rows with reward_mode 5 are skipped: with table game_play and reward_mode
                // 5, no button is created.
                if (reward_mode == 5)
                {
                    jackpotCheck = true;
                }
            }

            if (jackpotCheck == false)
            {
                go = Instantiate(b_mail);
                mailList.Add(go);
                if (table == "game_play")
                {
                    int isGold = inObj.GetInt("isGold");
                    bet = inObj.GetInt("bet");
                    time = inObj.GetLong("timestamp");
                    playId = inObj.GetInt("play_id");
                    int reward = inObj.GetInt("reward_mode");
                    go.GetComponent<ButtonMail>().SetDataMailSystem(isGold, bet, time, playId, reward);
                    // Each system row triggers a sort, which parents it under content;
                    // friend-table rows are only added to mailList here.
                    SortMailList();
                }
                else
                {
                    name = inObj.GetUtfString("display_name");
                    time = inObj.GetLong("timestamp");
                    id = inObj.GetInt("id");
                    go.GetComponent<ButtonMail>().SetDataMailFriend(name, time, id);
                }
            }
        }
    }

    void OnReceiveDataTranfer(ISFSObject objIn)
    {
        ISFSArray res = objIn.GetSFSArray("data");
        GameObject go;
        ISFSObject inObj;
        int amount, tranferId, senderId, receiverId, isGold;
        long time;
        for (int i = 0; i < res.Size(); i++)
        {
            inObj = res.GetSFSObject(i);
            go = Instantiate(b_mail);
            tranferId = inObj.GetInt("tranfer_id");
            isGold = inObj.GetInt("isGold");
            amount = inObj.GetInt("amount");
            time = inObj.GetLong("timestamp");
            receiverId = inObj.GetInt("receiver_id");
            senderId = inObj.GetInt("sender_id");
            // The row is filled as a received transfer when the player is the receiver, or as a
            // sent one when the player is the sender. A row matching neither is still added, with
            // no data set.
            if (receiverId == Player.Instance.user_id)
            {
                go.GetComponent<ButtonMail>().SetDataMailReceiveTranfer(tranferId, senderId, isGold, amount, time);
            }
            else if (senderId == Player.Instance.user_id)
            {
                go.GetComponent<ButtonMail>().SetDataMailSendTranfer(tranferId, receiverId, isGold, amount, time);
            }
            mailList.Add(go);
        }
        // One sort after the batch parents every new row; with an empty array it only re-sorts the
        // existing rows.
        SortMailList();
    }

    void OnSendDataTranfer(ISFSObject objIn)
    {
        ISFSArray res = objIn.GetSFSArray("data");
        GameObject go;
        ISFSObject inObj;
        int amount, tranferId, receiverId, isGold;
        long time;
        for (int i = 0; i < res.Size(); i++)
        {
            inObj = res.GetSFSObject(i);
            go = Instantiate(b_mail);
            tranferId = inObj.GetInt("tranfer_id");
            isGold = inObj.GetInt("isGold");
            amount = inObj.GetInt("amount");
            receiverId = inObj.GetInt("receiver_id");
            time = inObj.GetLong("timestamp");
            // Every row here is filled as a sent transfer, with no check against the player id.
            go.GetComponent<ButtonMail>().SetDataMailSendTranfer(tranferId, receiverId, isGold, amount, time);
            mailList.Add(go);
        }
        SortMailList();
    }

    void ClearList()
    {
        for (int i = content.GetComponent<RectTransform>().childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetComponent<RectTransform>().GetChild(i).gameObject);
        }

        mailList.Clear();
    }

    void SortMailList()
    {
        // Rows are ordered descending by ButtonMail.timeTxt. Every row, old or new, is then
        // re-parented under content in that order with scale reset to one.
        mailList = mailList.OrderByDescending(x => x.GetComponent<ButtonMail>().timeTxt).ToList();
        foreach (GameObject obj in mailList)
        {
            obj.transform.SetParent(content.transform);
            obj.transform.localScale = Vector3.one;
        }
    }
}
