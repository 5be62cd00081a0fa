	/*
	 * Picks sprite set 0 for CHIP currency and set 1 otherwise, then applies it to the bet chip,
	 * jackpot chip and jackpot background, resizing only the background.
	 */
	using UnityEngine;
	using UnityEngine.UI;

	public class UIImageChanger : MonoBehaviour {
		public Image chipBet;
		public Image chipJackpot;
		public Image bgChipJackpot;

		public Sprite[] chipBetSprite;
		public Sprite[] chipJackpotSprite;
		public Sprite[] bgChipJackpotSprite;

		private int index;

		// Use this for initialization
		void Start () {
		index = GameManager.instance.currency == "CHIP" ? 0 : 1;
			chipBet.sprite = chipBetSprite[index];
			chipJackpot.sprite = chipJackpotSprite[index];
			bgChipJackpot.sprite = bgChipJackpotSprite [index];
			bgChipJackpot.SetNativeSize ();
		}
	}
