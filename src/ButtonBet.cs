/*
 * A bet-rate button. On start it shows a chip or gold sprite for the game's current currency and
 * shows its rate as text. On click it stores the rate as the game's bet count, then either
 * broadcasts a popup message when the player's balance in that currency is too low or broadcasts a
 * change to page 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonBet : MonoBehaviour
{

    public int rateBet;
    [SerializeField]
    private Sprite[] spriteBetChip;

    [SerializeField]
    private Text bet_txt;
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image chipImg;
    int index;


    // Use this for initialization
    void Start()
    {
        // Index 0 is used for CHIP and 1 for any other currency string, so spriteBetChip needs at
        // least two sprites.
        index = GameManager.instance.currency == "CHIP" ? 0 : 1;
        chipImg.sprite = spriteBetChip[index];
        button.GetComponent<Button>().onClick.AddListener(OnClickRate);
        bet_txt.text = UIHelper.SetCurrencyWithoutK(rateBet);
    }

    private void OnClickRate()
    {
        // The bet count is set before the balance check, so it stays set even when the popup path
        // returns.
        GameManager.instance.betCount = rateBet;
        int amount = GameManager.instance.currency == "CHIP" ? Player.Instance.chip : Player.Instance.gold;
        string _currency = GameManager.instance.currency == "CHIP" ? "ชิป" : "เหรียญ";
        if (amount < GameManager.instance.betCount)
        {
            Messenger.Broadcast<string>("OPEN_SPOPUP_OK", "คุณมี" + _currency + "ไม่พอ");
            return;
        }
        Messenger.Broadcast<int>("PAGE_CHANGE", 2);
    }

}
