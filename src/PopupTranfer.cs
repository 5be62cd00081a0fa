/*
 * Sends chips or gold to another player by ID. A search sends the typed ID to DBConnecter, and the
 * REQUEST_FIND_PLAYERID reply shows the first match's name and avatar and allows transfers. A
 * transfer button validates the amount, checks the balance and broadcasts SPOPUP_ASK_OK with this
 * object, whose Accept checks again and sends the request. The REQUEST_TRANFER_CHIP reply deducts
 * the amount plus fee locally, asks WebService to notify the receiver and broadcasts
 * TRANFER_COMPLETE.
 */
using Sfs2X.Entities.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupTranfer : PopupAccept
{
    public Button b_close;
    public Button b_search_id;
    public Button b_tranfer_chip;
    public Button b_tranfer_gold;

    public InputField input_chip;
    public InputField input_gold;
    public InputField input_search_id;
    public RawImage rawImage;

    /// <summary>
    /// amount, total and isGold hold the pending transfer from the button press until Accept reads
    /// them after confirmation.
    /// </summary>
    private int amount;
    private int total;
    private bool isGold;
    /// <summary>
    /// Set only after a successful ID search; transfers are refused until then. Any change of the
    /// ID field (close clears it) resets it.
    /// </summary>
    private bool getPlayer = false;

    public Text name_txt, myname_txt;

    void Awake()
    {
        // Listeners are added in Awake, so they are in place before the popup is first enabled and
        // before Start has run.
        Messenger.AddListener<ISFSObject>("REQUEST_FIND_PLAYERID", OnFindPlayerID);
        Messenger.AddListener<ISFSObject>("REQUEST_TRANFER_CHIP", OnTranferChipComplete);
        Messenger.AddListener<int, bool>("TRANFER_COMPLETE", OnTranferCallbackComplete);
        Messenger.AddListener<bool>("POPUP_OPEN", OnMockupPopup);
    }

    void OnEnable()
    {
        // The player's own name and ID are refreshed each time the popup is enabled.
        myname_txt.text = Player.Instance.display_name + "\nID : " + Player.Instance.user_id;
    }


    // Use this for initialization
    void Start()
    {
        b_search_id.onClick.AddListener(OnSearchID);
        input_search_id.onValueChanged.AddListener(id => getPlayer = false);
        b_tranfer_chip.onClick.AddListener(() =>
        {
            if (CheckAmountTranfer(input_chip.text))
            {
                // int.Parse cannot fail here, because CheckAmountTranfer has just parsed the same
                // text as a positive int.
                OnTranferMoney(int.Parse(input_chip.text), false);
            }
        });
        b_tranfer_gold.onClick.AddListener(() =>
        {
            if (CheckAmountTranfer(input_gold.text))
            {
                OnTranferMoney(int.Parse(input_gold.text), true);
            }
        });

        b_close.onClick.AddListener(OnClose);
    }

    void OnDisable()
    {
    }
    private void OnSearchID()
    {
        // A blank or non-numeric ID, like the player's own, sends no search.
        int id;
        if (!int.TryParse(input_search_id.text, out id) || id == Player.Instance.user_id)
            return;

        // The raw field text is sent, not the parsed value, so the ID used later by Accept is this
        // same text.
        DBConnecter.instance.Request_Search_Id(input_search_id.text);
    }

    private void OnClose()
    {
        input_search_id.text = input_gold.text = input_chip.text = string.Empty;
        rawImage.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        Messenger.Broadcast<bool>("POPUP_OPEN", true);
    }

    private void OnTranferMoney(int _amount, bool _isGold)
    {
        amount = _amount;
        isGold = _isGold;
        // The fee is 1% of the amount, rounded up, so every positive amount pays at least 1. For
        // example, 150 gives a fee of 2 and a total of 152, and 50 gives a fee of 1 and a total of
        // 51.
        total = amount + Mathf.CeilToInt(amount * 0.01f);
        if (!getPlayer)
        {
            Messenger.Broadcast<string>("OPEN_SPOPUP_OK", "กรุณาค้นหาไอดีที่จะโอน");
            return;
        }

        // Only the amount is checked here, not the fee. A balance that covers the amount but not
        // amount plus fee passes this step and is refused in Accept.
        if (!CheckCurrenyAmount(amount))
            return;

        // The amount is shown in K format through UIHelper, while the fee is shown as a plain
        // integer.
        detailMessage = "โอนเข้า ID     :  " + input_search_id.text + "\nจำนวน        :  " + UIHelper.SetCurrencyToK(amount) + " " + (isGold ? "เหรียญ" : "ชิป") + "\nค่าธรรมเนียม :  " + Mathf.CeilToInt(amount * 0.01f) + (isGold ? "เหรียญ" : "ชิป");
        Messenger.Broadcast<PopupAccept>("SPOPUP_ASK_OK", this);
    }

    public override void Accept()
    {
        // The receiver ID is read from the field again at confirmation time. This repeats the
        // own-ID check from OnSearchID on the text that is actually sent.
        if (!CheckTranferMySelf(input_search_id.text))
            return;

        if (!CheckCurrenyAmount(total))
            return;

        // The sender ID is sent as a string, like the receiver ID, and the plain amount goes
        // without the fee.
        DBConnecter.instance.RequestTranferMoney(Player.Instance.user_id.ToString(), input_search_id.text, amount, isGold);
        // Only the amount fields are cleared, so the ID and the found player stay for another
        // transfer.
        input_chip.text = input_gold.text = string.Empty;
    }

    private void OnFindPlayerID(ISFSObject objIn)
    {
        ISFSArray data = objIn.GetSFSArray("data");
        // Uses the first match only; an empty result finds nobody.
        getPlayer = data.Size() > 0;
        if (!getPlayer)
        {
            Messenger.Broadcast<string>("OPEN_SPOPUP_OK", "ไม่พบผู้เล่น");
            return;
        }
        ISFSObject getdata = data.GetSFSObject(0);
        name_txt.text = getdata.GetUtfString("display_name");
        // The avatar loads asynchronously. rawImage stays hidden until a download succeeds, and
        // OnClose hides it again.
        StartCoroutine(LoadImage(getdata.GetUtfString("avatar")));
    }

    private void OnTranferChipComplete(ISFSObject objIn)
    {
        bool _isGold = objIn.GetBool("isGold");
        int amount = objIn.GetInt("amount");
        int receiver_id = objIn.GetInt("receiver_id");

        var coinTypes = _isGold ? "GOLD" : "CHIP";
        // Deducts the reply's amount with its fee, whatever a later attempt has put in the fields.
        int total = amount + Mathf.CeilToInt(amount * 0.01f);
        Player.Instance.AddCurrenyFormBuyChip(coinTypes, -total);

        // The notification codes gold as 0 and chips as 1, the opposite of the order of isGold's
        // true and false.
        int istype = _isGold ? 0 : 1;
        WebService.instance.Request_NotificationTranfer(receiver_id, istype, amount);

        Messenger.Broadcast<string>("OPEN_SPOPUP_OK", "โอนสำเร็จ");
        // The total sent here includes the fee. The handler for this message in this class is
        // empty.
        Messenger.Broadcast<int, bool>("TRANFER_COMPLETE", total, _isGold);
    }

    IEnumerator LoadImage(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        // On an error the raw image keeps the state and texture it had from an earlier search.
        if (www.error == null)
        {
            rawImage.gameObject.SetActive(true);
            rawImage.texture = www.texture;
        }
        www.Dispose();
    }

    /// <summary>
    /// This checks against the isGold field, so it must run after OnTranferMoney has set it. The
    /// parameter hides the total field.
    /// </summary>
    private bool CheckCurrenyAmount(int total)
    {
        if (isGold)
        {
            if (total > Player.Instance.gold)
            {
                Messenger.Broadcast<string>("OPEN_SPOPUP_OK", "ไม่สามารถโอนเหรียญที่มากกว่าจำนวนที่มีอยู่ได้");
                return false;
            }
        }
        else
        {
            if (total > Player.Instance.chip)
            {
                Messenger.Broadcast<string>("OPEN_SPOPUP_OK", "ไม่สามารถโอนชิปที่มากกว่าจำนวนที่มีอยู่ได้");
                return false;
            }
        }
        return true;
    }

    private bool CheckAmountTranfer(string money)
    {
        int value;
        // Blank text, non-numbers, values outside the int range, zero and negatives all get the
        // same message.
        if (!int.TryParse(money, out value) || value <= 0)
        {
            Messenger.Broadcast<string>("OPEN_SPOPUP_OK", "กรุณาใส่จำนวนเงินที่จะโอน");
            return false;
        }
        return true;
    }

    private bool CheckTranferMySelf(string user_id)
    {
        if (int.Parse(user_id) == Player.Instance.user_id)
        {
            Messenger.Broadcast<string>("OPEN_SPOPUP_OK", "ไม่สามารถโอนให้ตัวเองได้");
            return false;
        }
        return true;
    }

    private void OnMockupPopup(bool onopen)
    {
    }

    private void OnTranferCallbackComplete(int amount, bool isGold)
    {
    }
}
