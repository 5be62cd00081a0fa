/*
 * Turns Messenger events into popups: each listener registered in Start fills in the target
 * popup's component (ask mode, callback or detail text) and then activates that GameObject. Server
 * replies arrive as ISFSObject payloads. Query failures show their "message" string, and chip
 * purchases show a receipt and credit the player.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class SPopupManager : MonoBehaviour
{
	//obj
	public GameObject askPopup_ok;
	public GameObject askPopup;
	public GameObject okPopup;
	public GameObject acceptPopup;
	public GameObject loadPopup;
	public GameObject mustAcceptPopup;
	public GameObject internetPopup;

	//this values
	string message;
	
	//Method
	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
		Messenger.AddListener<string, PopupAccept>("SPOPUP_ASK", OnOpenSPopupAsk);
		Messenger.AddListener<string>("OPEN_SPOPUP_OK", OnOpenSPopupOk);
		Messenger.AddListener ("OPEN_SPOPUP_ACCEPT", OnOpenSPopupAccept);
		Messenger.AddListener<ISFSObject> ("QUERY_FAILED", OnQueryFailed);
		Messenger.AddListener<ISFSObject> ("REQUEST_BUY_CHIP", OnBuyChipComplete);
		Messenger.AddListener<bool> ("OPEN_GAME_LOADER", OnOpenGameLoader);
		Messenger.AddListener<string> ("OPEN_SPOPUP_MUSTACCEPT", OnOpenMustAccept);

		// network
		Messenger.AddListener ("OPEN_INTERNET_ERROR", OnOpenInternetWarning);

		Messenger.AddListener<PopupAccept> ("SPOPUP_ASK_OK", OnOpenSpopupAskOk);
	}	
	public void OnOpenGameLoader(bool isOpen)
	{
		loadPopup.SetActive (isOpen);
	}
	void OnOpenSPopupAsk (string askMode, PopupAccept classRef)
	{
		// One askPopup instance is reused, so each call overwrites the previous ask mode and
		// callback.
		askPopup.GetComponent<AskPopup> ().askMode = askMode;
		askPopup.GetComponent<AskPopup> ().popupAccept = classRef;

		askPopup.SetActive (true);
	}

	void OnOpenSpopupAskOk (PopupAccept classRef)
	{
		askPopup_ok.GetComponent<AskPopup> ().popupAccept = classRef;
		askPopup_ok.SetActive (true);
	}

	void OnOpenInternetWarning()
	{
		internetPopup.SetActive (true);
	}

	void OnOpenMustAccept (string message)
	{
		mustAcceptPopup.GetComponent<ForceApplicationQuit>().detail = message;
		mustAcceptPopup.SetActive (true);
	}

	void OnOpenSPopupAccept()
	{
		acceptPopup.SetActive (true);
	}

	void OnOpenSPopupOk(string message)
	{
		okPopup.SetActive (true);
		okPopup.GetComponent<OkPopup> ().detail_txt.text = message;
	}
	void OnQueryFailed (ISFSObject objIn)
	{
		// The text is kept in the shared message field, which OnBuyChipComplete also overwrites.
		message = objIn.GetUtfString ("message");
		
		okPopup.SetActive (true);
		okPopup.GetComponent<OkPopup> ().detail_txt.text = message;
	}
	
	void OnBuyChipComplete (ISFSObject objIn)
	{
		// isGold is an int flag: 0 selects the chip wording and key, and any other value selects
		// the gold ones.
		int chip_type = objIn.GetInt("isGold");
		int chipNum = objIn.GetInt("num");
		
		string currency = chip_type == 0 ? "ชิป" : "เหรียญ";
		message = "คุณได้ซื้อ" + currency + "จำนวน "+ UIHelper.SetCurrencyWithoutK (chipNum) + " " + currency;
		
		okPopup.SetActive(true);
		okPopup.GetComponent<OkPopup>().detail_txt.text = message;
		
		// The same flag is mapped again to the key Player expects; for example, isGold 1 with num
		// 500 credits 500 under "GOLD".
		currency = chip_type == 0 ? "CHIP" : "GOLD";
		
		//increase chip
		Player.Instance.AddCurrenyFormBuyChip (currency, chipNum);
	}
	

}
