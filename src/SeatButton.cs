/*
 * Drives one table seat: shows its occupant's name, balance, level, avatar, item and gem, or an
 * empty-seat look. SetDataFromSeat copies a Seat into the view and, for an occupied seat, starts
 * LoadimageData, which fetches the avatar and, when the seat has an item, asks DBConnecter for its
 * image and listens for the reply. OnGetImageItem takes the reply meant for this seat and starts
 * LoadItem. A click asks to sit or opens the occupant's profile, and chat bubbles arrive by seat
 * id over the messenger.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Match;
using brinenix;

public class SeatButton : MonoBehaviour
{
	public int id;
	public Text nameText;
	public Text diamond_txt;
	public Text currency_txt;
	public Text level_txt;



	public int user_id;
	public int item_id;
	public string avatar;// s.avatar;
	public string playername; // s.playerName;
	public string itemURL;// s.itemURL;
	private Sfs2X.SmartFox sfs;


	public RawImage rawImage;
	public Image item;
	public Image imgAlpha;
	public Image imageWait;
	public GameObject seatEnvironment;
	public GameObject bubbleChat;


	public Image imgSource;
	public Image gemHolder;
	public Image imageChip;
	public Image imgGetGem;

	public Transform chipPosition ;

	public Sprite imgEmpty;
	public Sprite imgSit;
	public Sprite tempSpriteChip;
	public Sprite tempSpriteJackpot;
	private SeatManager seatManager;

	// Use this for initialization
	public void Start()
	{
		GetComponent<Button>().onClick.AddListener(OnClick);
		// Fades the gem holder to zero alpha instantly (duration 0), so no gem shows until
		// SetDiamondOccupied sets one.
		gemHolder.CrossFadeAlpha (0f, 0f,true);
		imageChip.sprite = GameManager.instance.currency=="CHIP" ? tempSpriteChip : tempSpriteJackpot;

		Messenger.AddListener<int,string> (SeatEvents.BUBBLE_MESSAGE, OpenBubbleChat);
		Messenger.AddListener<int,int> (Chip.SEND_CHIP_TO_PLAYER_COMPLETE, OnSendChipToMe);
	}

	void OnchooseDiamond(int id)
	{
		SetDiamondOccupied (id);
	}

	void OnClick()
	{
		sfs = SmartFoxConnection.Connection;
		var player = sfs.MySelf;
		seatManager = GameObject.Find("SeatManager").GetComponent<SeatManager>();
		var seatMe = seatManager.GetSeat(player.PlayerId); 
		var seatIn = seatManager.seats[id];

		// Sitting needs an empty seat and no seat already held by the local player; an occupied
		// seat opens its profile instead, and an empty seat while seated does nothing.
		if (!seatIn.occupied && seatMe == null)
		{
			Messenger.Broadcast<int>(UserEvents.REQUEST_SITTING_IN, id);
		}
		else if (seatIn.occupied)
		{
			Messenger.Broadcast<SeatButton>(PopupGamePlayEvent.GAMEPLAY_OPEN_PROFILE, this);
		}
	}

	public void SetDataFromSeat(Seat s)
	{
		nameText.text = s.display_name;
		currency_txt.text = UIHelper.SetCurrencyToK (s.amount);
		level_txt.text = s.level + "";

        avatar = s.avatar;
		playername = s.playerName;
		itemURL = s.itemURL;
		user_id = s.user_id;
		item_id = s.item_id;


		if (s.occupied==false)
		{
			rawImage.texture = null;

			seatEnvironment.SetActive(false);
			imgSource.sprite = imgEmpty;

			gemHolder.sprite = null;
			gemHolder.CrossFadeAlpha (0f, 0f,true);

			item.enabled = false;
			imgAlpha.enabled = true;
			imageWait.enabled = true;
			// For an empty seat the ids copied above are reset: user_id to 0 and item_id to -1.
			user_id = 0;
			item_id = -1;

			MenuAnimationController.instance.AlphaObject(gameObject,1f);

		}
		else
		{
			seatEnvironment.SetActive(true);
			imgSource.sprite = imgSit;

			StartCoroutine("LoadimageData");



			// A seated player who is not playing (playing is not STATUS_PLAYING_INACTIVE) is dimmed to
			// 0.7 alpha with the wait icon shown.
			if(s.playing != Seat.STATUS_PLAYING_INACTIVE)
			{
				imgAlpha.enabled = true;
				imageWait.enabled = true;
				imgAlpha.DOFade(0.7f,0.0f);
			}
			else
			{
				imgAlpha.DOFade(0,0.0f);
				imgAlpha.enabled = false;
				imageWait.enabled = false;
			}
		}

	}

	public void ActiveSeat()
	{
		MenuAnimationController.instance.AlphaObject(gameObject,1f);
		imgAlpha.enabled = false;
		imageWait.enabled = false;
	}

	public void SeatText(string str)
	{
		nameText.text = str;
	}



	public void SetDiamondOccupied(int id)
	{
		// A negative id hides the gem; any other id loads the sprite named from it, e.g. 3 gives
		// "d3.png", and shows it at full alpha.
		if (id < 0)
		{
			gemHolder.sprite = null;
			gemHolder.CrossFadeAlpha (0f, 0f, true);
			imgGetGem.enabled = false;
		}
		else
		{

			gemHolder.sprite = AssetManager.gamePlaySprite.GetSprite ("d"+id+".png");
			gemHolder.CrossFadeAlpha (1f, 0f, true);
			imgGetGem.enabled = true;
		}
	}

	private void OnSendChipToMe(int indexSeat,int amount){
	}

	public void OpenBubbleChat(int seatId,string message)
	{
		// Every seat receives each bubble message; only the seat whose id matches opens its
		// bubble.
		if (seatId == id) {

			bubbleChat.SetActive (true);
			bubbleChat.GetComponent<BubbleChat> ().AddMessage (message);
		}
	}

	private void OnGetImageItem(ISFSObject objIn)
	{
		int seatId = objIn.GetInt ("seat_id");

		// The reply is broadcast to every seat that asked: only the seat whose id matches takes it.
		if(seatId != id)
			return;

		// The listener is removed once the matching reply arrives, so later replies for this seat
		// are ignored until LoadimageData subscribes again.
		Messenger.RemoveListener<ISFSObject>(UserEvents.REQUEST_IMAGE_ITEM, OnGetImageItem);

		itemURL = objIn.GetUtfString("url");
		StartCoroutine("LoadItem");
	}

	IEnumerator LoadItem()
	{
		if(itemURL == string.Empty)
		{
			yield break;
		}
		// The 1x1 texture is a placeholder; LoadImageIntoTexture resizes it to the downloaded
		// image, and the sprite is then cut from its full size with a centred pivot.
		var texture = new Texture2D(1,1);
		var www = new WWW(itemURL);
		yield return www;
		item.enabled = true;
		www.LoadImageIntoTexture(texture);
		Sprite image = Sprite.Create(texture,new Rect(0,0,texture.width,texture.height),new Vector2(0.5f,0.5f));
		item.sprite = image;
		item.SetNativeSize();
		www.Dispose();
	}

	IEnumerator LoadimageData()
	{
		var www = new WWW(avatar);
		yield return www;
		rawImage.texture = www.texture;
		www.Dispose();

		// Only a positive item_id requests the item image, and the reply listener is added right
		// after the request.
		if (item_id > 0) {

			DBConnecter.instance.RequestImageitem (item_id, user_id, id);
			Messenger.AddListener<ISFSObject> (UserEvents.REQUEST_IMAGE_ITEM, OnGetImageItem);
		}
	}

}
