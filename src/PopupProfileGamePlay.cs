/*
 * Shows another seat's profile during play and lets the viewer send a SmartFox buddy request, or
 * broadcast emoticon and chip-send messages tagged with seat_id. On enable it sets the add-friend,
 * emoticon and chip controls from the buddy list, the viewer's own id and the currency. It then
 * sends OnProfileOpen upwards and requests the profile of friend_id. The REQUEST_USER_PROFILE
 * reply computes level and progress from chip and gold. The BUDDY_ADD listener lives only between
 * OnEnable and OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Core;
using Sfs2X.Requests.Buddylist;

public class PopupProfileGamePlay : MonoBehaviour
{
    public Text chip_txt;
    public Text gold_txt;
    public Text win_txt;
    public Text mostchip_txt;
    public Text name_txt;
    public Text currency_txt;
    public Text lv_txt;
    public Text user_id_txt;
    public Slider gaugelv;
    public string playerName;
    public string avatarUrl;

    public int friend_id;

    public RawImage rawImage;

    public Button b_close;
    public Button b_addfriend;
    public int seat_id;

    [SerializeField]
    private GameObject emoBox;
    [SerializeField]
    private GameObject chipBox;

    [SerializeField]
    private Sprite[] spriteChipbox;
    [SerializeField]
    private Image imgChipBox;

    SmartFox sfs;

    // Use this for initialization
    void Start()
    {
        // imgChipBox is optional; its sprite is index 0 for CHIP currency and 1 for any other
        // value.
        if (imgChipBox != null)
        {
            if (GameManager.instance.currency == "CHIP")
            {
                imgChipBox.sprite = spriteChipbox[0];
            }
            else
            {
                imgChipBox.sprite = spriteChipbox[1];
            }
        }

        b_addfriend.onClick.AddListener(OnAddFriend);
        b_close.onClick.AddListener(ClosePopup);
        Messenger.AddListener<ISFSObject>("REQUEST_USER_PROFILE", OnRequstUserProfile);
    }

    void OpenTranfer()
    {
    }

    void OnEnable()
    {
        sfs = SmartFoxConnection.Connection;
        // This placeholder gauge value stays until the profile reply sets the real progress.
        gaugelv.value = 0.5f;
        if (sfs != null && sfs.IsConnected)
        {
            sfs.AddEventListener(SFSBuddyEvent.BUDDY_ADD, OnBuddyAdd);

            // The add button is hidden when playerName is already a buddy or is the viewer's own
            // SmartFox name.
            if (sfs.BuddyManager.ContainsBuddy(playerName) || sfs.MySelf.Name == playerName)
            {
                b_addfriend.gameObject.SetActive(false);
            }
            else
            {
                b_addfriend.gameObject.SetActive(true);
            }

            // This check runs after the buddy check, so viewing one's own profile hides the add
            // button. emoBox and chipBox are toggled together, guarded only by emoBox.
            if (friend_id == Player.Instance.user_id)
            {
                b_addfriend.gameObject.SetActive(false);
                if (emoBox != null)
                {
                    emoBox.SetActive(false);
                    chipBox.SetActive(false);
                }
                
            }
            else
            {
                if (emoBox != null)
                {
                    emoBox.SetActive(true);
                    chipBox.SetActive(true);
                }
                
            }
        }

        // This runs outside the connection check and after it, so in GOLD currency the chip box
        // stays hidden even when the block above showed it.
        if(GameManager.instance.currency == "GOLD")
        {
            if(chipBox != null)
            {
                chipBox.SetActive(false);
            }
        }

        // SendMessageUpwards also reaches this object's own OnProfileOpen, so the message always
        // has a receiver.
        SendMessageUpwards("OnProfileOpen", true);
        DBConnecter.instance.RequestProfile(friend_id);


    }

    void OnDisable()
    {
        if (sfs != null)
        {
            sfs.RemoveEventListener(SFSBuddyEvent.BUDDY_ADD, OnBuddyAdd);
        }
        sfs = null;
    }

    void ClosePopup()
    {
        SendMessageUpwards("OnProfileOpen", false);
        this.gameObject.SetActive(false);
    }

    void OnAddFriend()
    {
        Debug.Log("OnAddFriend");
        Debug.Log("SFS " + sfs);
        Debug.Log("Playername " + playerName);
        // Without a connection captured in OnEnable, the button does nothing.
        if (sfs == null)
            return;



        sfs.Send(new AddBuddyRequest(playerName));
    }

    void OnRequstUserProfile(ISFSObject objIn)
    {
        float percent = objIn.GetFloat("percent");
        int mostbet = objIn.GetInt("mostBet");
        int isGold = objIn.GetInt("isGold");
        int chip = objIn.GetInt("chip");
        int gold = objIn.GetInt("gold");
        int user_id = objIn.GetInt("user_id");

        int lv = Utils.CalculateLevel(chip, gold);
        float progress_lv = Utils.CalculateProgressLv(lv, chip, gold);

        lv_txt.text = "Level " + lv;
        gaugelv.value = progress_lv;

        chip_txt.text = UIHelper.SetCurrencyWithoutK(chip);
        gold_txt.text = UIHelper.SetCurrencyWithoutK(gold);
        win_txt.text = percent.ToString();
        mostchip_txt.text = UIHelper.SetCurrencyWithoutK(mostbet);
        currency_txt.text = (isGold == 0) ? "ชิป" : "เหรียญ";
        user_id_txt.text = "ID : " + user_id;
    }

    void OnBuddyAdd(BaseEvent e)
    {
        // Any BUDDY_ADD event while enabled is taken as the add for friend_id. It records the
        // friendship with the shown name, hides the add button, and attaches $avatar and $id
        // variables to the returned Buddy before confirming to the player.
        Utils.CheckParam(e.Params);
        Buddy b = (Buddy)e.Params["buddy"];
        DBConnecter.instance.RequestAddBuddy(Player.Instance.user_id, friend_id, name_txt.text);
        b_addfriend.gameObject.SetActive(false);
        List<BuddyVariable> bvs = new List<BuddyVariable>();
        BuddyVariable avatar = new SFSBuddyVariable("$avatar", avatarUrl);
        BuddyVariable id = new SFSBuddyVariable("$id", friend_id);
        bvs.Add(avatar);
        bvs.Add(id);
        b.SetVariables(bvs);
        Messenger.Broadcast<string>("OPEN_SPOPUP_OK", "คุณได้เพิ่ม " + name_txt.text + " เป็นเพื่อนแล้ว");
    }

    void OnEmoticonChoose(int emoId)
    {
        // The emoticon id and this popup's seat_id go out in one message, then the popup closes.
        Messenger.Broadcast<int, int>("SEND_EMOTION", emoId, seat_id);
        ClosePopup();
    }

    void OnSendChip(int amount)
    {
        Debug.Log("OnSendChip" + amount);
        Messenger.Broadcast<int, int>("SEND_CHIP_TO_PLAYER", amount, seat_id);
        ClosePopup();
    }

    void OnProfileOpen(bool onDummy)
    {
        Debug.Log("onDummy " + onDummy);
    }
}
