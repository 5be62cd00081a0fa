/*
 * Switches the shop popup among its chip, accessory and history tabs. Each tab handler marks its
 * own button with imgActive[1], resets the others, picks a background and shows only its own
 * panel. Enabling the popup always lands on the chip tab, and closing it broadcasts POPUP_OPEN
 * with true.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupShop : MonoBehaviour {

	public Button b_chip;
	public Button b_access;
	public Button b_history;
	public Button b_close;

	public Sprite[] imgActive;
	public Sprite[] imgBg;
	public Image bgImage;

	public GameObject buyChip;
	public GameObject buyAccessory;
	public GameObject history;

	SpriteCollection sprites;

	void Awake(){
	}
	void Start () {
	
		b_chip.onClick.AddListener (OpenChip);
		b_access.onClick.AddListener (OpenAccess);
		b_history.onClick.AddListener (OpenHistory);
		b_close.onClick.AddListener (ClosePopup);
	}

	void OnEnable(){
		OpenChip ();
	}

	void ClosePopup ()
	{
		Debug.Log ("ClosePopup");
		gameObject.SetActive (false);
		Messenger.Broadcast ("POPUP_OPEN", true);
	}

	void OpenChip ()
	{
		// Index 1 marks the chosen tab and index 0 the others, so imgActive and imgBg each need at
		// least two sprites.
		b_chip.image.sprite = imgActive [1];
		b_access.image.sprite = imgActive [0];
		b_history.image.sprite = imgActive [0];

		bgImage.sprite = imgBg [0];
		buyChip.SetActive (true);
		buyAccessory.SetActive (false);
		history.SetActive (false);
	}

	void OpenAccess ()
	{		
		b_access.image.sprite = imgActive [1];
		b_chip.image.sprite = imgActive [0];
		b_history.image.sprite = imgActive [0];
		
		bgImage.sprite = imgBg [1];
		buyChip.SetActive (false);
		buyAccessory.SetActive (true);
		history.SetActive (false);
	}

	void OpenHistory ()
	{
		b_history.image.sprite = imgActive [1];
		b_access.image.sprite = imgActive [0];
		b_chip.image.sprite = imgActive [0];
		
		bgImage.sprite = imgBg [0];
		buyChip.SetActive (false);
		buyAccessory.SetActive (false);
		history.SetActive (true);
	}


}
