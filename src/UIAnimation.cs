/*
 * Drives table-level UI effects as a singleton reached through the static instance set in Awake.
 * Start subscribes to three Messenger events. SHOW_CONGREAT fills the congratulation panel with a
 * seat avatar and jackpot amount, SEND_CHIP_USER_COMPLETE shows that panel over the fader for six
 * seconds, and GAME_START resets the fader and banners. Banners slide with DOTween between two
 * anchor transforms, and the fader uses CrossFadeAlpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class UIAnimation : MonoBehaviour {
	[SerializeField]
	private RectTransform transformFadeUp;
	[SerializeField]
	private RectTransform transformFadeDown;

	[SerializeField]
	private GameObject fireWork;
	
	private float fadeAlpha;
	public Image mainFader;
	public Image nextTurn;
	public Image imageMessage;
	public float t_mainFader;
	public float t_animateNextTurn;

	public Text jackpot_txt;
	public GameObject imgCongreat;
	public ParticleSystem chipExplosion;

	public RawImage imgPlayer;
	public static UIAnimation instance;

	public Transform arrow;

	public RectTransform imgJackpot;
	public RectTransform imgNextTurn;
	void Awake() {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		Messenger.AddListener<int,int>("SHOW_CONGREAT", SetCongreatData);
		Messenger.AddListener("SEND_CHIP_USER_COMPLETE", ShowCongreat);
		Messenger.AddListener <bool>("GAME_START", OnGameStart);
		OpenMainFader (false);
		ImageFadeUp (imgNextTurn);
	}
	void OnDestroy() {
		Messenger.Cleanup ();
	}
	public void OpenMainFader(bool isOpen) {
		// Started by string name so the bool reaches AnimMainFader as its single argument; the
		// string must match that method's name.
		StartCoroutine ("AnimMainFader", isOpen);
	}
	void OnGameStart(bool isStart) {
		OpenMainFader (false);
		imgCongreat.SetActive (false);

		if (!isStart) {
			PlayArrowOpen (isStart);
			ImageFadeDown (imgJackpot);
			ImageFadeUp (imgNextTurn);
		}

	}

	public void ChangeImageJackpot() {
		ImageFadeDown (imgNextTurn);
		ImageFadeUp (imgJackpot);
	}
	public void PlayArrowOpen(bool isStart) {
		// The arrow moves to local Y 0.9 when the game starts and back to 0 otherwise, over half a
		// second.
		var arrowY = isStart ? 0.9f : 0f;
		arrow.DOLocalMoveY (arrowY, 0.5f);
	}

	public void FadeChooseCard(bool isOpen) {
	}

	void SetCongreatData(int seatId, int jackpot) {
		imgPlayer.texture = UIGamePlay.instance.GetTextureAvatar (seatId);
		jackpot_txt.text = UIHelper.SetCurrencyWithoutK (jackpot);
	}

	void ShowCongreat() {
		SoundManager.Instance.Play (SoundManager.FX_WIN);
		imgCongreat.SetActive (true);
		StartCoroutine ("AnimCongreat");
		OpenMainFader (true);

		// The firework shows only when UIGamePlay has flagged a jackpot; the flag is then cleared
		// so the next win starts without it.
		if (UIGamePlay.instance.haveJackpot) {
			fireWork.SetActive (true);
		} else {
			fireWork.SetActive (false);
		}
		UIGamePlay.instance.haveJackpot = false;
	}

	IEnumerator messageFade(bool isOpen) {
		int messageAlpha = isOpen ? 1: 0;

		imageMessage.CrossFadeAlpha (messageAlpha, 1f, false);
		yield return  new WaitForSeconds (3f);

		// The fade takes one second; after three seconds an opened message restarts this coroutine
		// with false, so it fades back out.
		if (isOpen == true) {
			StartCoroutine ("messageFade", false);
		}

	}
	IEnumerator AnimCongreat() {
		yield return new WaitForSeconds (6f);
		imgCongreat.SetActive (false);
		OpenMainFader (false);
	}

	IEnumerator AnimMainFader(bool isOpen) {
		fadeAlpha = isOpen ? 1: 0;
		mainFader.CrossFadeAlpha (fadeAlpha, t_mainFader, false);
		yield return new WaitForSeconds (t_mainFader);
	}
	IEnumerator AnimNextTurn(bool isOpen) {
		// Inverted from AnimMainFader: opening fades this image to 0 and closing fades it to 1.
		fadeAlpha = isOpen ? 0: 1;
		nextTurn.CrossFadeAlpha (fadeAlpha, t_animateNextTurn, false);
		yield return new WaitForSeconds (t_animateNextTurn);
	}

	public void ImageFadeDown(RectTransform trans) {
		trans.GetComponent<Image> ().DOFade (0f, 0f).SetAutoKill ();
	}



	public void ImageFadeUp(RectTransform trans) {
		trans.GetComponent<Image> ().DOFade (0f, 0f).SetAutoKill ();
		// The banner jumps, invisible, to the lower anchor, then fades in and rises to the upper
		// anchor over 0.8 s with a slight overshoot.
		trans.anchoredPosition = transformFadeDown.localPosition;
		trans.GetComponent<Image> ().DOFade (1f, 0.8f).SetAutoKill ();
		trans.DOAnchorPos (transformFadeUp.localPosition, 0.8f).SetAutoKill ().SetEase(Ease.OutBack);
	}

}
