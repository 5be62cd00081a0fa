/*
 * Lets the player send a problem or feedback message. The send button passes the typed text with
 * the user id to DBConnecter, and a SEND_PROBLEM reply that reports success closes the popup.
 */
using System;
using DG.Tweening;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class PopupProblem : MonoBehaviour
{
    public InputField input_txt;
    public Button b_send;
    public Button b_close;
    void Start()
    {
        b_send.onClick.AddListener(OnSend);
        b_close.onClick.AddListener(ClosePopup);
    }

    public void ClosePopup()
    {
        gameObject.SetActive(false);
    }

    void OnSend()
    {
        if(input_txt.text.Length>0){
             // Each single quote is doubled and the whole text is wrapped in quotes, so it's
             // becomes 'it''s'.
             DBConnecter.instance.SendProblem(Player.Instance.user_id, "'"+input_txt.text.Replace("'", "''")+"'");
        }else{
            // Empty input sends nothing and opens a message popup instead.
            Messenger.Broadcast<string>("OPEN_SPOPUP_OK","กรุณพิมพ์ข้อความแจ้งปัญหาและติชม");
        }
    }

    void ReportComplete(ISFSObject objIn)
    {
        bool _success = objIn.GetBool("success");
        if (_success)
        {
            ClosePopup();
        }
    }

    void OnEnable()
    {
        Messenger.AddListener<ISFSObject>("SEND_PROBLEM", ReportComplete);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<ISFSObject>("SEND_PROBLEM", ReportComplete);
    }
}
