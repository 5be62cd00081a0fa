/*
 * Switches a shop between the chip and gold pack panels, showing one at a time. It swaps two
 * button backgrounds so that bgButton[0] marks the open tab and bgButton[1] the other. Enabling
 * the shop always reopens the chip tab and starts the Soomla in-app billing service in the
 * background, and disabling stops it.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class ShopChip : MonoBehaviour
{

    public GameObject buyChip;
    public GameObject buyGold;
    public Button b_buyChip;
    public Button b_buyGold;
    public Sprite[] bgButton;
    public Image imgeButton;

    public Sprite tempSprite;


    // Use this for initialization
    void Start()
    {
        b_buyChip.onClick.AddListener(OpenBuyChip);
        b_buyGold.onClick.AddListener(OpenBuyGold);
    }

    void OnEnable()
    {
        OpenBuyChip();
        SoomlaStore.StartIabServiceInBg();
    }


    private void OnDisable()
    {
        SoomlaStore.StopIabServiceInBg();
    }


    private void OpenBuyChip()
    {
        buyChip.SetActive(true);
        buyGold.SetActive(false);
        b_buyChip.image.sprite = bgButton[0];
        b_buyGold.image.sprite = bgButton[1];
    }

    private void OpenBuyGold()
    {
        buyChip.SetActive(false);
        buyGold.SetActive(true);
        b_buyChip.image.sprite = bgButton[1];
        b_buyGold.image.sprite = bgButton[0];
    }

}
