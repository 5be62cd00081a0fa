/*
 * Shows the player's own profile. On enable it fills name, avatar, level, chip, gold and id from
 * the cached Player, then requests the full profile by user id. The REQUEST_USER_PROFILE reply,
 * subscribed in Start, fills the win percentage, most bet and currency label.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class PopupProfile : MonoBehaviour
{
    public Text chip_txt;
    public Text gold_txt;
    public Text win_txt;
    public Text mostchip_txt;
    public Text name_txt;
    public Text lv_txt;
    public Text currency_txt;
    public Text user_id;
    public Slider gaugelv;

    public RawImage rawImage;

    public Button b_close;
    public Button b_tranfer;

    void Start()
    {
        b_close.onClick.AddListener(ClosePopup);
        b_tranfer.onClick.AddListener(OpenTranfer);
        // The level gauge is for display only: disabling the Slider component stops player input,
        // while OnEnable still sets its value.
        gaugelv.enabled = false;
        Messenger.AddListener<ISFSObject>("REQUEST_USER_PROFILE", OnRequstUserProfile);
    }

    void OnEnable()
    {
        name_txt.text = Player.Instance.display_name;
        rawImage.texture = Player.Instance.avatarTexture;
        gaugelv.value = Player.Instance.progressLv;
        lv_txt.text = "LV." + Player.Instance.level;
        chip_txt.text = UIHelper.SetCurrencyWithoutK(Player.Instance.chip);
        gold_txt.text = UIHelper.SetCurrencyWithoutK(Player.Instance.gold);
        user_id.text = "ID : " + Player.Instance.user_id.ToString();
        DBConnecter.instance.RequestProfile(Player.Instance.user_id);
    }

    void ClosePopup()
    {
        this.gameObject.SetActive(false);
        Messenger.Broadcast<bool>("POPUP_OPEN", true);
    }

    void OpenTranfer()
    {
    }

    void OnRequstUserProfile(ISFSObject objIn)
    {
        float percent = objIn.GetFloat("percent");
        int mostbet = objIn.GetInt("mostBet");
        int isGold = objIn.GetInt("isGold");
        win_txt.text = percent.ToString();
        mostchip_txt.text = UIHelper.SetCurrencyWithoutK(mostbet);
        // isGold 0 picks the first label, and any other value picks the second.
        currency_txt.text = (isGold == 0) ? "ชิป" : "เหรียญ";
    }
}
