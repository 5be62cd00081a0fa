/*
 * Posts a transfer notification form to notificationUrl and then disposes the response.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;

public class WebService : MonoBehaviour
{
    public static WebService _instance;
    /// <summary>
    /// The first access creates a WebService object, which is needed to run the coroutines.
    /// </summary>
    public static WebService instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("WebService").AddComponent<WebService>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Public, so the Inspector can override it. The value is read when each request starts.
    /// </summary>
    public string notificationUrl = "http://127.0.0.1:8080/backend/index.php/notify/createnotification_android";

    public void Request_NotificationTranfer(int user_id, int type, int amount)
    {
        StartCoroutine(WebRequest_NotificationTranfer(user_id, type, amount, notificationUrl));
    }

    /// <summary>
    /// Sends user_id, type and amount as form fields. The response is awaited but never read.
    /// </summary>
    IEnumerator WebRequest_NotificationTranfer(int user_id, int type, int amount, string url)
    {
        WWWForm form = new WWWForm();

        form.AddField("user_id", user_id);
        form.AddField("type", type);
        form.AddField("amount", amount);

        WWW www = new WWW(url, form);

        yield return www;
        www.Dispose();
    }
}
