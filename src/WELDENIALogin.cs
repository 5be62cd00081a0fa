/*
 * Wires the sign-in panel's buttons: login checks that both fields are filled, then shows the
 * loader and broadcasts a login request with email, password and the WELDENIA type; sign-up
 * broadcasts the register-page event that UILoginManager opens.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class WELDENIALogin : MonoBehaviour
{
    public Button b_login;
    public Button b_signup;
    public Button b_forgot_pass;
    public InputField i_email;
    public InputField i_password;

    // Use this for initialization
    void Start()
    {
        UIHelper.AddTriggerButton(b_login, LoginWELDENIA);
        UIHelper.AddTriggerButton(b_signup, SignUp);
        UIHelper.AddTriggerButton(b_forgot_pass, ForgotPassword);
    }

    void LoginWELDENIA()
    {
        // If either field is empty, a fixed message popup is shown and nothing is sent.
        if(i_email.text.Length <= 0 || i_password.text.Length <= 0)
        {
            Messenger.Broadcast<string>(SingletonPopupEvent.OPEN_SPOPUP_OK, "กรุณาใส่ข้อมูลให้ครบ");
            return;
        }

        Messenger.Broadcast<bool>(PopupEvent.OPEN_GAME_LOADER, true);
        Messenger.Broadcast<string,string,string>(UserEvents.LOGIN_REQUEST, i_email.text, i_password.text, Player.WELDENIA);
    }

    void SignUp()
    {
        Messenger.Broadcast(PageSelecter.WELDENIA_REGISTER);
    }

    void ForgotPassword()
    {
        
    }
}
