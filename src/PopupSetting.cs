/*
 * Settings popup. On enable it shows the player's display name and loads the saved volume into the
 * slider. Moving the slider saves the value to SoundManager and, when one exists, to MusicManager.
 * The buttons close the popup with a POPUP_OPEN broadcast, log out, or open the store page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSetting : MonoBehaviour
{
    public Button b_close;
    public Button b_auto;
    public Button b_logout;
    public Button b_detail;
    public Button b_rating;
    public Button b_problem;
    public Sprite[] spriteAuto;
    public Image imgauto;
    public Slider sound;
    public Text name_txt;

    public bool isAuto;

    // Use this for initialization
    void Start()
    {
        // CallDummy does nothing, so this listener only keeps a POPUP_OPEN handler registered.
        Messenger.AddListener<bool>("POPUP_OPEN", CallDummy);
        sound.onValueChanged.AddListener(OnValueChanged);
        b_close.onClick.AddListener(ClosePopup);
        b_logout.onClick.AddListener(OnLogout);
        b_rating.onClick.AddListener(OnRating);
    }

    void OnEnable()
    {
        name_txt.text = Player.Instance.display_name;
        // Once Start has added its listener, setting a different value here fires onValueChanged,
        // which saves the same value back through OnValueChanged.
        sound.value = SoundManager.Instance.GetVolumePreference();
    }
    void ClosePopup()
    {
        this.gameObject.SetActive(false);
        Messenger.Broadcast<bool>("POPUP_OPEN", true);
    }

    private void OnChooseAuto()
    {
        isAuto = !isAuto;
        // spriteAuto[0] shows the on state and spriteAuto[1] the off state.
        imgauto.sprite = isAuto ? spriteAuto[0] : spriteAuto[1];
    }

    private void OnValueChanged(float val)
    {
        SoundManager.Instance.SaveVolumePreference(val);
        // MusicManager may be absent, so it is checked before use, while SoundManager is used
        // directly.
        if (MusicManager.Instance != null)
        {
            MusicManager.Instance.SaveVolumePreference(val);
        }
    }

    private void OnRating()
    {
        Application.OpenURL("market://details?id=com.weldenia.diamondplus");
    }

    private void OnLogout()
    {
        // The local logout runs before REQUEST_LOGOUT is broadcast, so listeners for that message
        // run only after it has returned.
        Player.Instance.LogoutByGamePlay();
        Messenger.Broadcast("REQUEST_LOGOUT");
    }

    private void CallDummy(bool isOpen) { }
}
