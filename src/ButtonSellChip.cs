/*
 * A shop pack button derived from PopupAccept. Start maps the inspector amount, which acts as a
 * pack key, to the amount and baht price actually shown. It also builds the confirmation question
 * in detailMessage and fills the labels. Clicking buy broadcasts SPOPUP_ASK with this object, and
 * the popup later calls Accept, which picks a StoreManager purchase from the remapped amount.
 * Chips and gold use separate tables chosen by isGold, where 0 means chips and any other value
 * means gold.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSellChip : PopupAccept
{
    [SerializeField]
    private Text chip_txt;
    [SerializeField]
    private Text price_txt;

    /// <summary>
    /// The inspector value picks the pack, and Start then overwrites it with the amount shown and
    /// bought.
    /// </summary>
    public int amount;
    /// <summary>
    /// Overwritten in Start for any listed pack. Otherwise the inspector value is shown.
    /// </summary>
    public float price;
    public Button b_buy;
    public int isGold;
    string currency;
    string currencyPrice = "$";


    // Use this for initialization
    void Start()
    {
        b_buy.onClick.AddListener(Buy);
        // This replaces the initializer's dollar sign, so every price shows THB.
        currencyPrice = "THB";
        if (isGold == 0)
        {
            // Example: an inspector amount of 3000000 becomes a displayed 2000000 chips at 130
            // THB, while 600000 keeps its value at 39. An unlisted amount keeps both its inspector
            // amount and its price.
            switch (amount)
            {
                case 600000:
                    amount = 600000;
                    price = 39f;
                    break;
                case 3000000:
                    amount = 2000000;
                    price = 130f;
                    break;
                case 6000000:
                    amount = 3000000;
                    price = 195f;
                    break;
                case 12000000:
                    amount = 4000000;
                    price = 260f;
                    break;
                case 30000000:
                    amount = 10000000;
                    price = 650f;
                    break;
                case 60000000:
                    amount = 20000000;
                    price = 1300f;
                    break;
            }
        }
        else
        {

            // Gold follows the same pattern. For example, an inspector amount of 15000 becomes
            // 10000 gold at 130 THB.
            switch (amount)
            {
                case 3000:
                    amount = 3000;
                    price = 39f;
                    break;
                case 15000:
                    amount = 10000;
                    price = 130f;
                    break;
                case 30000:
                    amount = 15000;
                    price = 195f;
                    break;
                case 60000:
                    amount = 20000;
                    price = 260f;
                    break;
                case 150000:
                    amount = 50000;
                    price = 650f;
                    break;
                case 300000:
                    amount = 100000;
                    price = 1300f;
                    break;
            }
        }

        chip_txt.text = UIHelper.SetCurrencyWithoutK(amount);
        price_txt.text = UIHelper.SetCurrencyWithoutK(price) + currencyPrice;

        currency = isGold == 0 ? "ชิป" : "เหรียญ";

        // detailMessage is inherited from PopupAccept. It uses the remapped amount, so the
        // question matches the label.
        detailMessage = "ต้องการซื้อ" + currency + "จำนวน " + UIHelper.SetCurrencyWithoutK(amount) + " " + currency + " ?";

        chip_txt.text = UIHelper.SetCurrencyWithoutK(amount);
        price_txt.text = UIHelper.SetCurrencyWithoutK(price) + currencyPrice;

    }

    private void Buy()
    {
        SoundManager.Instance.Play("fx_press");
        // Passing this lets the shared popup call Accept back when the player confirms.
        Messenger.Broadcast<string, PopupAccept>("SPOPUP_ASK", "BUY", this);
    }

    /// <summary>
    /// Accept runs after Start has remapped amount, so it switches on the displayed value. For
    /// example, a chip pack set to 6000000 in the inspector shows 3000000 and calls Buy_3000K_Chip.
    /// A gold pack set to 30000 shows 15000 and calls Buy_15K_Gold.
    /// </summary>
    public override void Accept()
    {
        if (isGold == 0)
        {
            switch (amount)
            {
                case 600000:
                    StoreManager.instance.Buy_600K_Chip();
                    break;
                case 2000000:
                    StoreManager.instance.Buy_2000K_Chip();
                    break;
                case 3000000:
                    StoreManager.instance.Buy_3000K_Chip();
                    break;
                case 4000000:
                    StoreManager.instance.Buy_4000K_Chip();
                    break;
                case 6000000:
                    StoreManager.instance.Buy_6000K_Chip();
                    break;
                case 10000000:
                    StoreManager.instance.Buy_10000K_Chip();
                    break;
                case 12000000:
                    StoreManager.instance.Buy_12000K_Chip();
                    break;
                case 20000000:
                    StoreManager.instance.Buy_20000K_Chip();
                    break;
                case 30000000:
                    StoreManager.instance.Buy_30000K_Chip();
                    break;
                case 60000000:
                    StoreManager.instance.Buy_60000K_Chip();
                    break;
                // An amount without a case starts no purchase.
                default:
                    break;
            }
        }
        else
        {
            switch (amount)
            {
                case 3000:
                    StoreManager.instance.Buy_3K_Gold();
                    break;
                case 10000:
                    StoreManager.instance.Buy_10K_Gold();
                    break;
                case 15000:
                    StoreManager.instance.Buy_15K_Gold();
                    break;
                case 20000:
                    StoreManager.instance.Buy_20K_Gold();
                    break;
                case 30000:
                    StoreManager.instance.Buy_30K_Gold();
                    break;
                case 50000:
                    StoreManager.instance.Buy_50K_Gold();
                    break;
                case 60000:
                    StoreManager.instance.Buy_60K_Gold();
                    break;
                case 100000:
                    StoreManager.instance.Buy_100K_Gold();
                    break;
                case 150000:
                    StoreManager.instance.Buy_150K_Gold();
                    break;
                case 300000:
                    StoreManager.instance.Buy_300K_Gold();
                    break;
                // As with chips, an amount without a case starts no purchase.
                default:
                    break;
            }
        }
    }

}
