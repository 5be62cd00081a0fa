/*
 * Runs the currency-then-bet lobby flow. The currency buttons record CHIP or GOLD and move to page
 * 1. The bet buttons store the bet and move to page 2 only when the player's balance covers it.
 * PAGE_CHANGE broadcasts carry the page number. The online count is requested on each enable and
 * shown when PLAYERS_ONLINE answers.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public class PageBetAndCurrency : MonoBehaviour {

	public Button b_chip ;
	public Button b_gold ;
	public Button b_100;
	public Button b_1000 ;
	public Button b_10000 ;
	public Button b_100000 ;

	public GameObject CurrencyMode ;
	public GameObject BetMode ;
	public Text currentOnline;

	void Awake(){

	}
	void Start () {
		Messenger.AddListener<ISFSObject> ("PLAYERS_ONLINE", OnPlayersOnline);
		Messenger.AddListener ("CURRENCY_MODE", OpenCurrencyPage);
		// Each button passes its fixed argument to the handler, which casts it back to a string or
		// an int.
		UIHelper.AddTriggerButton (b_chip, SetCurrency, "CHIP");
		UIHelper.AddTriggerButton (b_gold, SetCurrency, "GOLD");

		UIHelper.AddTriggerButton (b_100, SetBet, Bet.HUNDRED);
		UIHelper.AddTriggerButton (b_1000, SetBet, Bet.THOUSAND);
		UIHelper.AddTriggerButton (b_10000, SetBet, Bet.TEN_THOUSAND);
		UIHelper.AddTriggerButton (b_100000, SetBet, Bet.HUNDRED_THOUSAND);
	}

	void OnEnable(){
		DBConnecter.instance.RequestPlayersOnline ();
	}
	void OnPlayersOnline (ISFSObject objIn)
	{
		int playersOnline = objIn.GetInt ("playresOnline");
		currentOnline.text = "จำนวนออนไลน์ "+ UIHelper.SetCurrencyToK (playersOnline) + " คน";
	}

	void OpenCurrencyPage ()
	{
		Messenger.Broadcast ("PAGE_CHANGE", 0);
		CurrencyMode.SetActive (true);
	}

	void SetCurrency (object mode)
	{
		Messenger.Broadcast("PAGE_CHANGE", 1);
		GameManager.instance.currency =(string) mode;
		CurrencyMode.SetActive (false);
		BetMode.SetActive(true);
	}

	void SetBet (object betCount)
	{
		// The bet is stored before the balance check, so a refused bet still remains in
		// GameManager.betCount.
		GameManager.instance.betCount = (int) betCount;
		// Any currency other than CHIP reads the gold balance.
		int playerCurrency = GameManager.instance.currency == "CHIP" ? Player.Instance.chip : Player.Instance.gold;
		string currency = GameManager.instance.currency == "CHIP" ? "ชิป" : "เหรียญ";

		if (playerCurrency < GameManager.instance.betCount) {
			Messenger.Broadcast("OPEN_SPOPUP_OK", "คุณมี"+currency+"ไม่พอ");
			return;
		}

		BetMode.SetActive(false);
		Messenger.Broadcast("PAGE_CHANGE", 2);
	}
}
