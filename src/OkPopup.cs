/*
 * Single-button message popup: pressing OK deactivates the object, and it never writes detail_txt
 * itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OkPopup : MonoBehaviour
{

    public Button b_ok;

    public Text detail_txt;

    // Use this for initialization
    void Start()
    {        
        b_ok.onClick.AddListener(OnClose);
    }

    void OnClose()
    {
        gameObject.SetActive(false);
    }
}
