/*
 * A preset chat-message button. On start it shows its message, and on click it broadcasts
 * SEND_MESSAGE with the player's display name, a colon and the message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMessage : MonoBehaviour
{
    public string message;
    public Text textMessage;

    // Use this for initialization
    void Start()
    {
        textMessage.text = message;
        GetComponent<Button>().onClick.AddListener(BroadcastMessageChat);
    }

    private void BroadcastMessageChat()
    {
        Messenger.Broadcast<string>("SEND_MESSAGE", "" + Player.Instance.display_name + " : " + message);
    }
}
