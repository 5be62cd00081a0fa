/*
 * Shows a connection-lost notice whose text and OK action depend on GameManager's disconnect count
 * against its limit. At or over the limit, OK quits the application; below it, OK broadcasts
 * FORCE_RECONNECT. Either way the popup then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcceptPopup : MonoBehaviour
{
    public PopupAccept popupAccept;
    public Text detail_txt;
    public Button b_ok;

    // Use this for initialization
    void Start()
    {
        // The text is chosen once, in Start. OnOk checks the count again on each press.
        if(GameManager.instance.disconnectCount >= GameManager.instance.maxDisconnect)
        {
            Debug.Log("ขาดการติดต่อจาก Server เกินกว่ากำหนด ระบบปิดการทำงานอ");
            detail_txt.text = "ขาดการติดต่อจาก Server เกินกว่ากำหนด ระบบปิดการทำงานอัตโนมัติ";
        }
        else
        {
            detail_txt.text = "Connection Lost";
        }

        b_ok.onClick.AddListener(OnOk);

    }

    private void OnOk()
    {
        if (GameManager.instance.disconnectCount >= GameManager.instance.maxDisconnect)
            Application.Quit();
        else
            Messenger.Broadcast("FORCE_RECONNECT");

        this.gameObject.SetActive(false);
    }
}
