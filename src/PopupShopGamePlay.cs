/*
 * Shop popup with three tabs: chips, accessories and history. Each tab is shown by activating one
 * child panel, deactivating the others and swapping the tab and background sprites. Enabling
 * starts a fade-down through MenuAnimationController and opens the chip tab half a second later.
 * Disabling resets to the chip tab and then hides the chip panel. Each tab switch and each close
 * plays the press sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupShopGamePlay : MonoBehaviour
{
    public Button b_chip;
    public Button b_access;
    public Button b_history;
    public Button b_close;

    public Sprite[] imgActive;
    public Sprite[] imgBg;
    public Image bgImage;
    public GameObject buyChip;
    public GameObject buyAccessory;
    public GameObject history;

    SpriteCollection sprites;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        Messenger.AddListener("UPDATE_RANKING", OnUpdateRanking);
        b_chip.onClick.AddListener(OpenChip);
        b_access.onClick.AddListener(OpenAccess);
        b_history.onClick.AddListener(OpenHistory);
        b_close.onClick.AddListener(ClosePopup);
    }

    void OnEnable()
    {
        MenuAnimationController.instance.FadeDownObject(gameObject);
        // By the time this runs, OnDisable has already left the chip tab's sprites set but its
        // panel hidden, and this call activates the panel again.
        StartCoroutine("StartOpenSellChip");
    }
    void OnDisable()
    {
        // OpenChip also plays the click sound, so closing through ClosePopup plays it twice, once
        // from this call and once from ClosePopup.
        OpenChip();
        buyChip.SetActive(false);
    }

    private void ClosePopup()
    {
        this.gameObject.SetActive(false);
        OpenSoundClick();
    }

    private void OpenChip()
    {
        b_chip.image.sprite = imgActive[1];
        // imgActive[1] marks the chosen tab and imgActive[0] the other two. imgBg[1] is used only
        // by the accessory tab.
        b_access.image.sprite = b_history.image.sprite = imgActive[0];

        bgImage.sprite = imgBg[0];
        buyChip.SetActive(true);
        buyAccessory.SetActive(false);
        history.SetActive(false);
        OpenSoundClick();
    }
    private void OpenAccess()
    {
        b_access.image.sprite = imgActive[1];
        b_chip.image.sprite = b_history.image.sprite = imgActive[0];

        bgImage.sprite = imgBg[1];
        buyChip.SetActive(false);
        buyAccessory.SetActive(true);
        history.SetActive(false);
        OpenSoundClick();
    }
    private void OpenHistory()
    {
        b_history.image.sprite = imgActive[1];
        b_access.image.sprite = b_chip.image.sprite = imgActive[0];

        // The history tab reuses the chip background, imgBg[0].
        bgImage.sprite = imgBg[0];
        buyChip.SetActive(false);
        buyAccessory.SetActive(false);
        history.SetActive(true);
        OpenSoundClick();
    }

    private void OpenSoundClick()
    {
        SoundManager.Instance.Play(SoundManager.FX_PRESS);
    }

    private void OnUpdateRanking()
    {
    }

    IEnumerator StartOpenSellChip()
    {
        // This wait makes the chip panel appear 0.5 seconds after the popup is enabled.
        yield return new WaitForSeconds(0.5f);
        OpenChip();
    }
}
