/*
 * On OK, loads the login scene, clears player data and drops the shared SmartFox connection; the
 * scene change completes next frame, after both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopupInternet : MonoBehaviour {
    public Button b_ok;
	// Use this for initialization
	void Start () {
        b_ok.onClick.AddListener(ReStartGame);
	}

    void ReStartGame()
    {
        SceneManager.LoadScene("login");
        Player.Instance.ClearData();
        SmartFoxConnection.Connection = null;
    }
	
}
