/*
 * Shows the detail string in a text field each time the object is enabled; the OK button loads the
 * login scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ForceApplicationQuit : MonoBehaviour {

	[SerializeField]
	private Text detailtext;
	[SerializeField]
	private Button b_ok;
	public string detail = string.Empty;

	// Use this for initialization
	void Start () {
		b_ok.onClick.AddListener (OnQuit);
	}
	
	void OnEnable(){
		detailtext.text = detail;
	}

	void OnQuit(){
		SceneManager.LoadScene ("login");
	}
}
