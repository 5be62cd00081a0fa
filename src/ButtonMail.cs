/*
 * A mail row showing one of four kinds of entry: a friendship notice, a sent transfer, a received
 * transfer or a system reward. Each SetData method fills the date and detail text and records the
 * MailType that OnClose later switches on. Closing plays a press sound, sends the matching removal
 * request with the user id and the row's own key, and subscribes to the matching broadcast. The
 * handler unsubscribes and destroys the row only when the key in the reply equals its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMail : MonoBehaviour
{

    public Text detail_txt;
    public Text date_txt;
    public Button b_close;

    string display_name;
    string currency;
    public string timeTxt;
    int isGold;
    int bet;
    /// <summary>
    /// Key for friend mail. System mail keys on play_id, and both transfer kinds on tranfer_id.
    /// </summary>
    int id;
    int play_id;
    int tranfer_id;
    /// <summary>
    /// Set by whichever SetData call ran last. OnClose and OnRemoveComplete read it to pick the
    /// request, the message name and the key to compare.
    /// </summary>
    MailType mMailtype;
    int reward_mode;

    // Use this for initialization
    void Start()
    {
        b_close.onClick.AddListener(OnClose);
    }

    public void SetDataMailFriend(string _display_name, long timeStamp, int _id)
    {
        display_name = _display_name;
        timeTxt = Utils.ConvertTimeStampTodate(timeStamp);
        id = _id;
        date_txt.text = timeTxt;
        detail_txt.text = "คุณได้เป็นเพื่อนกับ " + display_name;
        mMailtype = MailType.friend;
    }

    public void SetDataMailSendTranfer(int _tranfer_id, int _receiver_id, int _isGold, int amount, long timeStamp)
    {
        tranfer_id = _tranfer_id;
        timeTxt = Utils.ConvertTimeStampTodate(timeStamp);
        date_txt.text = timeTxt;
        // display_name is reused here to hold the currency word, not a person's name. A value of 0
        // means chips, and any other value means gold.
        display_name = _isGold == 0 ? "ชิป" : "เหรียญทอง";
        detail_txt.text = "โอน" + display_name + " ID " + _receiver_id + " จำนวน " + UIHelper.SetCurrencyToK(amount) + " " + display_name;
        mMailtype = MailType.Send_Tranfer;
    }

    public void SetDataMailReceiveTranfer(int _tranfer_id, int _sender_id, int _isGold, int amount, long timeStamp)
    {
        tranfer_id = _tranfer_id;
        timeTxt = Utils.ConvertTimeStampTodate(timeStamp);
        date_txt.text = timeTxt;
        display_name = _isGold == 0 ? "ชิป" : "เหรียญทอง";
        detail_txt.text = "รับ" + display_name + " ID " + _sender_id + " จำนวน " + UIHelper.SetCurrencyToK(amount) + " " + display_name;
        mMailtype = MailType.Receive_Tranfer;
    }

    public void SetDataMailSystem(int _isGold, int _bet, long timeStamp, int playId, int rewardMode)
    {
        isGold = _isGold;
        bet = _bet;
        timeTxt = Utils.ConvertTimeStampTodate(timeStamp);
        date_txt.text = timeTxt;
        play_id = playId;
        // As in the transfer setters, display_name holds the currency word here.
        display_name = isGold == 0 ? "ชิป" : "เหรียญ";
        mMailtype = MailType.system;
        reward_mode = rewardMode;
        // Only reward modes 0 and 1 write the detail text. Any other mode leaves whatever text the
        // row already showed.
        if (reward_mode == 0)
        {
            detail_txt.text = ("คุณได้รับชัยชนะ " + bet) + " " + display_name;
        }
        else if (reward_mode == 1)
        {
            detail_txt.text = ("คุณได้รางวัลจากการแนะนำ " + bet) + " " + display_name;
        }

    }

    private void OnClose()
    {
        SoundManager.Instance.Play("fx_press");
        // Friend and system mail share one completion handler, while each transfer kind has its
        // own, because each listens on a different message name.
        switch (mMailtype)
        {
            case MailType.friend:
                DBConnecter.instance.RemoveMailFriend(Player.Instance.user_id, id);
                Messenger.AddListener<Sfs2X.Entities.Data.ISFSObject>("REMOVE_MAIL_FRIEND", OnRemoveComplete);
                break;
            case MailType.system:
                DBConnecter.instance.RemoveMailSystem(Player.Instance.user_id, play_id);
                Messenger.AddListener<Sfs2X.Entities.Data.ISFSObject>("REMOVE_MAIL_SYSTEM", OnRemoveComplete);
                break;
            case MailType.Send_Tranfer:
                DBConnecter.instance.RemoveMailSendTranfer(Player.Instance.user_id, tranfer_id);
                Messenger.AddListener<Sfs2X.Entities.Data.ISFSObject>("REMOVE_MAIL_SEND_TRANFER", OnRemoveMailSendTranferComplete);
                break;
            case MailType.Receive_Tranfer:
                DBConnecter.instance.RemoveMailTranfer(Player.Instance.user_id, tranfer_id);
                Messenger.AddListener<Sfs2X.Entities.Data.ISFSObject>("REMOVE_MAIL_RECEIVE_TRANFER", OnRemoveMailTranferComplete);
                break;
        }

    }

    /// <summary>
    /// The stored mail type decides whether the reply's id or play_id is compared and which
    /// subscription is removed.
    /// </summary>
    private void OnRemoveComplete(Sfs2X.Entities.Data.ISFSObject objIn)
    {
        if (mMailtype == MailType.friend)
        {
            int _id = objIn.GetInt("id");
            // Replies meant for other rows fail this check and are ignored, so only the matching
            // row is destroyed.
            if (id == _id)
            {
                Messenger.RemoveListener<Sfs2X.Entities.Data.ISFSObject>("REMOVE_MAIL_FRIEND", OnRemoveComplete);
                Destroy(this.gameObject);
            }
        }
        else
        {
            int _id = objIn.GetInt("play_id");
            if (play_id == _id)
            {
                Messenger.RemoveListener<Sfs2X.Entities.Data.ISFSObject>("REMOVE_MAIL_SYSTEM", OnRemoveComplete);
                Destroy(this.gameObject);
            }
        }


    }

    private void OnRemoveMailTranferComplete(Sfs2X.Entities.Data.ISFSObject objIn)
    {
        // Both transfer handlers compare the reply's tranfer_id with this row's key before
        // unsubscribing and destroying.
        int _id = objIn.GetInt("tranfer_id");
        if (tranfer_id == _id)
        {
            Messenger.RemoveListener<Sfs2X.Entities.Data.ISFSObject>("REMOVE_MAIL_RECEIVE_TRANFER", OnRemoveMailTranferComplete);
            Destroy(this.gameObject);
        }
    }

    private void OnRemoveMailSendTranferComplete(Sfs2X.Entities.Data.ISFSObject objIn)
    {
        int _id = objIn.GetInt("tranfer_id");
        if (tranfer_id == _id)
        {
            Messenger.RemoveListener<Sfs2X.Entities.Data.ISFSObject>("REMOVE_MAIL_SEND_TRANFER", OnRemoveMailSendTranferComplete);
            Destroy(this.gameObject);
        }
    }


}
