/*
 * Confirmation dialog: OK runs the assigned PopupAccept's Accept and then hides the popup, while
 * Cancel only hides it. Every time it is enabled, it refreshes the detail text and the OK button
 * sprite.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AskPopup : MonoBehaviour
{
    public const string BUY = "BUY";
    public const string USE = "USE";

    public Button b_ok;
    public Button b_cancel;

    public Image img_ok;
    public Sprite[] okSprites;

    public PopupAccept popupAccept;

    public Text detail_txt;

    public string askMode;

    // Use this for initialization
    void Start()
    {
        b_cancel.onClick.AddListener(OnClose);
        b_ok.onClick.AddListener(OnOk);
    }

    void OnClose()
    {
        gameObject.SetActive(false);
    }

    void OnOk()
    {

        // With no PopupAccept assigned, OK does nothing and the popup stays open.
        if (popupAccept != null)
        {
            popupAccept.Accept();
            gameObject.SetActive(false);
        }
    }

    public void Accept()
    {

    }

    void OnEnable()
    {
        if(popupAccept != null)
        {
            detail_txt.text = popupAccept.detailMessage;
        }

        // An empty mode keeps the current sprite. BUY selects okSprites[0], and any other mode,
        // including USE, selects okSprites[1].
        if (!string.IsNullOrEmpty(askMode))
        {
            if (askMode.Equals(BUY))
            {
                img_ok.sprite = okSprites[0];
            }
            else
            {
                img_ok.sprite = okSprites[1];
            }
        }
    }
}
