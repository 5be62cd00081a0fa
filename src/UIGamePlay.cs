/*
 * Runs the game-table UI as a singleton: seat buttons, room, bet, jackpot and timer texts, and
 * chip animations between seats, the bet pile and the jackpot pile. Chips are clones of chipPlayer
 * whose Chip component gets a target, a delay and a callback flag. Only the first chip of a batch
 * is flagged, and it carries a Messenger message name that continues the flow. A round runs from
 * SendChip, which fills chipBet, through SetGameStart(false), which sends the bet to the jackpot.
 * OnGetChipJackpot then counts the jackpot up, and DecreaseJackpot, on SHOW_CONGREAT, sends both
 * piles to the winner. The counters currentBet, currentJackpot, jackpotUpdate and chipReceive are
 * shared across these handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using brinenix;
using System.Collections.Generic;

public class UIGamePlay : MonoBehaviour {
	public Button b_leave_room;
	public Text room_id_txt;
	public Text jackpot_txt;
	public Text time_txt;
	public Text bet_txt;
	public GameObject[] cards;
	public GameObject[] b_seat;
	[SerializeField]
	private Sprite[] imageTotalChip;
	[SerializeField]
	private Sprite[] imageTotalGold;
    /// <summary>
    /// Sprite index for the bet pile; ArrangeChip recomputes it from currentBet on every call.
    /// </summary>
    private int numBetChip = 0;
    /// <summary>
    /// Next sprite index for the jackpot pile. It grows by one per ArrangeJackpot call up to the
    /// last sprite and returns to 0 in DecreaseJackpot.
    /// </summary>
    private int numJackpotChip = 0;
	/// <summary>
	/// Assigned in Start, so ArrangeChip and ArrangeJackpot need Start to have run first.
	/// </summary>
	private Sprite[] imageTotalCurrency;


	[SerializeField]
    private Transform seatGroup;
    [SerializeField]
    private GameObject[] emoObject;
    [SerializeField]
    private List<GameObject> chipBet;

	[SerializeField]
	private List<GameObject> chipBetJackpot;

	[SerializeField]
	private List<GameObject> allChips;

	[SerializeField]
	private int numChipJackpot = 0;

    public GameObject chipPlayer;
    public GameObject chipJackpot;
    public SwapSeat swapSeat;
    public Transform imgBetChip;
    public Transform chipJackpotTranform;
    
    public int currentBet = 0;
    public int currentJackpot = 0;
    /// <summary>
    /// Jackpot value after the current bet is merged; OnGetChipJackpot counts the jackpot text up
    /// to it.
    /// </summary>
    public int jackpotUpdate = 0;
    /// <summary>
    /// Set by SetChipReceive; read by ReceiveChipAmount and OnBetReceiveComplete.
    /// </summary>
    public int chipReceive = 0;
	public bool haveJackpot = false;
    public Image imgFader;

    public float fadeAlpha;
    public float messageAlpha;

    public static UIGamePlay instance;

    public GameObject ParticleJackpot;

    /// <summary>
    /// Duration of every TextLooper count animation in this class.
    /// </summary>
    private float timeAnimate = 1f;
    private float timeFade = 1f;
	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {

		room_id_txt.text = "ห้อง : " +RoomData.instance.roomId;
		Messenger.AddListener<int>("SITTING_OUT", SeatSittingOut);
		Messenger.AddListener("SEND_ALL_CHIP_COMPLETE", ReceiveChipAmount);
		Messenger.AddListener("BET_CHIP_RECEIVE_COMPLETE", OnBetReceiveComplete);
		Messenger.AddListener<int,int>("SHOW_CONGREAT", DecreaseJackpot);
		Messenger.AddListener("SEND_CHIP_JACKPOT_COMPLETE", OnGetChipJackpot);
		// The currency "CHIP" selects the chip sprites; any other value selects the gold sprites.
		imageTotalCurrency = GameManager.instance.currency == "CHIP" ? imageTotalChip : imageTotalGold;
	}


	void OnDestroy() {
		Messenger.Cleanup ();
	}

	public void SetAmountInSeat(int amount, Seat s) {
		SeatButton seatButton = b_seat [s.seatId].GetComponent<SeatButton> ();
		seatButton.currency_txt.text = UIHelper.SetCurrencyToK (amount);
	}
	public void SetAmountInSeat(int amount, Seat s, int currentAmount) {
		SeatButton seatButton = b_seat [s.seatId].GetComponent<SeatButton> ();
		// A new TextLooper object counts the seat text from currentAmount to amount over
		// timeAnimate, with no completion callback.
		var looper = new GameObject ("TextLooper").AddComponent<TextLooper> ();
		looper.Add (seatButton.currency_txt,currentAmount, amount, timeAnimate, null);
	}
	public void SetSeat(Seat seat) {
		SeatButton seatButton = b_seat [seat.seatId].GetComponent<SeatButton> ();
		seatButton.SetDataFromSeat (seat);
	}



	public void ClearGameData() {
		for (int i = 0; i < b_seat.Length; i++) {
			b_seat [i].GetComponent<SeatButton> ().diamond_txt.text = "-";
			// Passing -1 as the holder id clears the seat's diamond.
			SetGemHolderSeat (i, -1);
		}
	}

	void SeatSittingOut(int seatId) {
		b_seat[seatId].GetComponent<SeatButton> ().SeatText ("Empty");
		b_seat [seatId].GetComponent<SeatButton> ().diamond_txt.text = "-";
		SetGemHolderSeat (seatId, -1);

	}

	public void SetGemHolderSeat(int seatId, int id) {
		b_seat [seatId].GetComponent<SeatButton> ().SetDiamondOccupied (id);
	}

	public void SwapSeat(Seat s) {

		swapSeat.myObj = b_seat [s.seatId];
		swapSeat.enabled = true;

	}

	void LeaveRoom() {
		Messenger.Broadcast ("LEAVE_ROOM");

	}

	public void SetTimeText(int time) {
		// A time of zero or below blanks the timer text.
		time_txt.text = time > 0 ? time.ToString() : string.Empty;
	}
	public void SetGameStart(bool isGameStart) {

		// Runs only when the game is not starting and a bet is on the table.
		if (!isGameStart && currentBet > 0) {

		 	GameObject chip;

			Transform t = imgBetChip;
			for (int i = 0; i < chipBet.Count; i++) {
				// Each moved bet chip raises the jackpot target, capped at 5. For example, with 3
				// chips and a target of 4, it becomes 5 and stays there.
				if (numChipJackpot < 5) {
					numChipJackpot++;
				}

				chip = chipBet [i];
				chip.transform.SetParent (imgBetChip.parent);
				chip.transform.localScale = Vector3.one;
				chip.transform.localPosition = t.localPosition; 
				chip.GetComponent<Chip> ().numChip = GameManager.instance.betCount;
				chip.GetComponent<Chip> ().delay = 0.1f*i;
				chip.GetComponent<Chip> ().isCallback = false;
				// Only the first chip carries SEND_CHIP_JACKPOT_COMPLETE, the event this class
				// handles in OnGetChipJackpot, so the merge reports once.
				if (i == 0) {
					chip.GetComponent<Chip> ().isCallback = true;
					chip.GetComponent<Chip> ().messageBroadCast = "SEND_CHIP_JACKPOT_COMPLETE";
				}
				chip.GetComponent<Chip> ().target = chipJackpotTranform;
			}

			// Only the list is emptied; the chips themselves keep flying to chipJackpotTranform.
			chipBet.Clear ();

			bet_txt.text = 0.ToString();
            currentBet = 0;
            numBetChip = 0;

        ((imgBetChip).GetComponent<Image> ()).enabled = false;
		}
	}

	void AddChipJackpot(int numChip) {
		for (int i = 0; i < numChip; i++) {
			GameObject chip = Instantiate (chipPlayer);
			chip.transform.SetParent (chipJackpotTranform);
			chip.transform.localScale = Vector3.one;
			chip.transform.localPosition = Vector3.one; 
			chipBetJackpot.Add (chip);
			ArrangeJackpot ();
			numChipJackpot++;
		}

	}

	public Texture GetTextureAvatar(int seatId) {
		return b_seat [seatId].GetComponent<SeatButton> ().rawImage.texture;
	}
 	public void SendChip(Seat s) {
		GameObject chip;
        // Bet sizes missing from both tables send one chip.
        int numMin = 1;
        SoundManager.Instance.Play("fx_coin_drop");
        // Each table maps twelve bet sizes to 1 through 12 chips. For example, a CHIP bet of 2000
        // sends 3 chips, while a gold bet of 2000 sends 8.
        if (GameManager.instance.currency == "CHIP")
        {
            switch (GameManager.instance.betCount)
            {
                case 500:
                    numMin = 1;
                    break;
                case 1000:
                    numMin = 2;
                    break;
                case 2000:
                    numMin = 3;
                    break;
                case 3000:
                    numMin = 4;
                    break;
                case 4000:
                    numMin = 5;
                    break;
                case 5000:
                    numMin = 6;
                    break;
                case 10000:
                    numMin = 7;
                    break;
                case 20000:
                    numMin = 8;
                    break;
                case 30000:
                    numMin = 9;
                    break;
                case 50000:
                    numMin = 10;
                    break;
                case 80000:
                    numMin = 11;
                    break;
                case 100000:
                    numMin = 12;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (GameManager.instance.betCount)
            {
                case 50:
                    numMin = 1;
                    break;
                case 100:
                    numMin = 2;
                    break;
                case 200:
                    numMin = 3;
                    break;
                case 300:
                    numMin = 4;
                    break;
                case 400:
                    numMin = 5;
                    break;
                case 500:
                    numMin = 6;
                    break;
                case 1000:
                    numMin = 7;
                    break;
                case 2000:
                    numMin = 8;
                    break;
                case 3000:
                    numMin = 9;
                    break;
                case 5000:
                    numMin = 10;
                    break;
                case 8000:
                    numMin = 11;
                    break;
                case 10000:
                    numMin = 12;
                    break;
                default:
                    break;
            }
        }
		for (int i = 0; i < numMin; i++) {
			chip = Instantiate (chipPlayer);
			Transform t = b_seat[s.seatId].GetComponent<SeatButton>().chipPosition;

			b_seat [s.seatId].GetComponent<SeatButton> ().ActiveSeat ();



			chip.transform.SetParent (t.parent);
			chip.transform.localScale = Vector3.one;
			chip.transform.localPosition = t.localPosition;
			// Each chip carries the full bet amount.
			chip.GetComponent<Chip> ().numChip = GameManager.instance.betCount;
			chip.GetComponent<Chip> ().delay = 0.1f*i;
			chip.GetComponent<Chip> ().target = imgBetChip;
			// Only the first chip is flagged and kept in chipBet, so chipBet grows by one per call
			// whatever numMin is; the other chips are in no list.
			chip.GetComponent<Chip> ().isCallback = i == 0;
			if (i == 0) {
				chipBet.Add (chip);
			}
		}
    }

    void DecreaseJackpot(int seatId, int jackpot) {
		// All counters and both texts drop to 0 before the piles fly to the winner.
		currentJackpot = 0;
		jackpotUpdate = 0;
		currentBet = 0;
        bet_txt.text = 0.ToString();
		jackpot_txt.text = 0.ToString();

		GameObject chip;

		Transform t =  b_seat[seatId].GetComponent<SeatButton>().chipPosition;

		SoundManager.Instance.Play (SoundManager.FX_COINDROP);

		for (int i = 0; i < chipBet.Count; i++) {
			chip = chipBet [i];
			// SetParent keeps world position, so each chip starts at the bet pile's centre but is
			// parented under the winner's chip position.
			chip.transform.SetParent (imgBetChip.transform);
			chip.transform.localPosition = Vector3.zero;
			chip.transform.SetParent (t.transform);
			// Chip is added when missing, so these clones can be driven like the others.
			if (chip.GetComponent<Chip> () == null) {
				chip.AddComponent<Chip> ();
			
			}
			chip.GetComponent<Chip> ().delay = 0.1f*i;
			chip.GetComponent<Chip> ().messageBroadCast = "SEND_CHIP_USER_COMPLETE";
			// Only the first bet chip signals SEND_CHIP_USER_COMPLETE; jackpot chips below never
			// do, so when chipBet is empty no chip carries that signal.
			chip.GetComponent<Chip> ().isCallback = i == 0;
			chip.GetComponent<Chip> ().target = t;
		}

		for (int i = 0; i < chipBetJackpot.Count; i++) {

			chip = chipBetJackpot [i];
			chip.transform.SetParent (chipJackpotTranform);
			chip.transform.localPosition = Vector3.zero;
			chip.transform.SetParent (t);
			if (chip.GetComponent<Chip> () == null) {
				chip.AddComponent<Chip> ();

			}
			chip.GetComponent<Chip> ().delay = 0.1f*i;
			chip.GetComponent<Chip> ().messageBroadCast = "SEND_CHIP_USER_COMPLETE";
			chip.GetComponent<Chip> ().isCallback = false;
			chip.GetComponent<Chip> ().target = t;
		}
	
		chipBetJackpot.Clear ();
		chipBet.Clear ();

		// Counters reset and both pile images hide, which readies the next round.
		numChipJackpot = 0;
        numBetChip = 0;
        numJackpotChip = 0;
        ((imgBetChip).GetComponent<Image> ()).enabled = false;
        ((chipJackpotTranform).GetComponent<Image> ()).enabled = false;
	}

	void ReceiveChipAmount() {
		var looper = new GameObject ("TextLooper").AddComponent<TextLooper> ();
		// The bet text counts from the old bet to chipReceive, then currentBet takes that value
		// before the pile is redrawn.
		looper.Add (bet_txt,currentBet, chipReceive, timeAnimate, null);
		currentBet = chipReceive;
		ArrangeChip ();
	}

	public void SetChipReceive(int amount) {
		chipReceive = amount;
	}
	void OnBetReceiveComplete() {
		var jackpotLooper = new GameObject ("TextLooper").AddComponent<TextLooper> ();
		// The jackpot text counts up by chipReceive and the bet text down to 0. currentJackpot
		// then takes jackpotUpdate, not the displayed total.
		jackpotLooper.Add (jackpot_txt,currentJackpot, currentJackpot + chipReceive, timeAnimate, null);

		var betLooper = new GameObject ("TextLooper").AddComponent<TextLooper> ();
		betLooper.Add (bet_txt,currentBet, 0, timeAnimate, null);

		currentJackpot = jackpotUpdate;
	}

    void ArrangeChip()
	{
        
        // Integer division gives the bet count, so betCount must be nonzero; fewer than 5 bets map
        // to count minus 1, more to 4. For example, with betCount 1000 and currentBet 3000 the
        // index is 2, and with currentBet 0 it is -1, which the sprite pick below clamps to 0.
        numBetChip = currentBet / GameManager.instance.betCount < 5 ? (currentBet / GameManager.instance.betCount)  - 1 : 4;
        for (int i = chipBet.Count - 1; i >= 0; i--) {
			// Chips move off to x 1000 so that only the pile sprite shows the bet.
			chipBet [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (1000, 0);
		}

		if (!(imgBetChip.GetComponent<Image> ()).enabled) {
			(imgBetChip.GetComponent<Image> ()).enabled = true;
		}
        (imgBetChip.GetComponent<Image> ()).sprite = imageTotalCurrency[numBetChip < 0 ? 0: numBetChip];
        (imgBetChip.GetComponent<Image> ()).SetNativeSize ();
		numBetChip = numBetChip < imageTotalCurrency.Length - 1 ? numBetChip + 1 : numBetChip;
    }

	void ArrangeJackpot()
	{
		for (int i = 0; i < chipBetJackpot.Count; i++) {
			chipBetJackpot[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(1000,0);
		}

		if (!(chipJackpotTranform.GetComponent<Image> ()).enabled) {
			(chipJackpotTranform.GetComponent<Image> ()).enabled = true;
		}
		(chipJackpotTranform.GetComponent<Image> ()).sprite = imageTotalCurrency[numJackpotChip];
		(chipJackpotTranform.GetComponent<Image> ()).SetNativeSize ();
		// The jackpot sprite index grows with each call, so piling chips in a loop steps through
		// larger pile sprites.
		numJackpotChip = numJackpotChip < imageTotalCurrency.Length - 1 ? numJackpotChip + 1 : numJackpotChip;
	}

	void DestroyChipBetJackpot() {
		// Chips are destroyed from the end, then the list and the target count reset.
		for (int i = chipBetJackpot.Count - 1; i >= 0; i--) {
			Destroy (chipBetJackpot [i]);
		}
		chipBetJackpot.Clear ();
		numChipJackpot = 0;
	}

	void DestroyChipBet() {
		// Only the list is cleared; the chip objects stay in the scene.
		chipBet.Clear ();
	}

	public void OnShowEmotion(int sendId, int recieveId, int emoId)  {
		// emoId indexes emoObject; the clone starts at the sender seat's world position and
		// EmotionPlayer is given the receiving seat.
		GameObject emo = Instantiate (emoObject [emoId]);
		emo.transform.SetParent (b_seat [sendId].transform.parent);
		emo.transform.position = b_seat [sendId].transform.position;
		emo.transform.localScale = Vector3.one;
		emo.GetComponent<EmotionPlayer> ().SetTarget (b_seat[recieveId]);
	}

	public void OnSendChipToPlayer(int sendId, int recieveId, int amout) {

		SoundManager.Instance.Play (SoundManager.FX_COINDROP);

		Transform t = b_seat [sendId].GetComponent<SeatButton> ().chipPosition;

		// Three chips fly whatever the amount; each carries it, and the first signals completion
		// with the receiver's seat index.
		for (int i = 0; i < 3; i++) {
			GameObject chip = Instantiate (chipPlayer);
			t = b_seat [sendId].GetComponent<SeatButton> ().chipPosition;

			chip.transform.SetParent (t.parent);
			chip.transform.localScale = Vector3.one;
			chip.transform.localPosition = Vector3.zero;
			// The chip sits at the origin of the sender's chip-position parent, then moves under
			// seatGroup, keeping that world spot.
			chip.transform.SetParent (seatGroup);
			chip.GetComponent<Chip> ().numChip = amout;
			chip.GetComponent<Chip> ().delay = 0.1f*i;
			chip.GetComponent<Chip> ().target = b_seat [recieveId].transform;
			chip.GetComponent<Chip> ().messageBroadCast = "SEND_CHIP_TO_PLAYER_COMPLETE";
			chip.GetComponent<Chip> ().seatIndex = recieveId;
			chip.GetComponent<Chip> ().isCallback = i == 0;
		}
	}

	public void SetDataJackpot(int _currentJackpot, int _currentBet)
	{
		currentJackpot = _currentJackpot;
		currentBet = _currentBet;
		// For example, a jackpot of 5000 and a bet of 1000 give jackpotUpdate 6000.
		jackpotUpdate = currentJackpot + currentBet;
		jackpot_txt.text = UIHelper.SetCurrencyToK (currentJackpot);
		bet_txt.text = UIHelper.SetCurrencyToK (currentBet);
		if (currentJackpot > 0) {
			haveJackpot = true;
		}

		GameObject chip;
		if (currentBet > 0) {
				chip = Instantiate (chipPlayer);
				chip.transform.SetParent (imgBetChip.transform);
				chip.transform.localScale = Vector3.one;
				chip.transform.localPosition = new Vector3(1000f, 0f, 0f);
				chip.GetComponent<Chip> ().delay = 0.1f;
				chip.GetComponent<Chip> ().isCallback = false;
				chipBet.Add(chip );
				// After the text is set, currentBet becomes 1. ArrangeChip then computes 1 /
				// betCount = 0 for any betCount above 1, giving index -1 and the first pile
				// sprite.
				currentBet = 1;

			ArrangeChip ();
			
		}

		if (currentJackpot > 0) {
			chip = Instantiate (chipPlayer);
			chip.transform.SetParent (chipJackpotTranform);
			chip.transform.localScale = Vector3.one;
			chip.transform.localPosition = new Vector3 (1000f, 0f, 0);
			chip.GetComponent<Chip> ().delay = 0.1f;
			chip.GetComponent<Chip> ().isCallback = true;
			chipBetJackpot.Add (chip);
			numChipJackpot = 1;

			ArrangeJackpot ();

		}
	}

	void OnGetChipJackpot()
	{
		GameObject chip;
		var looper = new GameObject ("TextLooper").AddComponent<TextLooper> ();
		// The jackpot text counts from currentJackpot to jackpotUpdate while the particle effect
		// plays.
		looper.Add (jackpot_txt, currentJackpot, jackpotUpdate, timeAnimate, null);
		ParticleJackpot.GetComponent<ParticleSystem> ().Play ();
		currentJackpot = jackpotUpdate;

		SoundManager.Instance.Play (SoundManager.FX_COINDROP);
		// The pile is topped up to numChipJackpot. For example, with 1 chip and a target of 3, two
		// chips are cloned and the sprite index advances twice.
		for (int i = chipBetJackpot.Count; i < numChipJackpot; i++) {
			chip = Instantiate (chipPlayer);
			chip.transform.SetParent (chipJackpotTranform);
			chip.GetComponent<Image> ().SetNativeSize ();
			chip.GetComponent<Chip> ().isCallback = true;
			chip.transform.localScale = Vector3.one;
			chip.transform.localPosition = new Vector3 (1000, 0f, 0);
			chipBetJackpot.Add (chip);
			ArrangeJackpot ();
		}
		// The flag tells UIAnimation.ShowCongreat to show the firework.
		haveJackpot = true;
	} 
}
