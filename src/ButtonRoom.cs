/*
 * Renders one room entry in the room list and turns a click on it into a join request.
 * SetRoomOptional fills the labels from a SmartFox room, and the click handler checks the player's
 * balance against the current bet before broadcasting the join.
 */
using DG.Tweening;
using Sfs2X;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities;
using UnityEngine;
using UnityEngine.UI;

public class ButtonRoom : MonoBehaviour
{
    public Text idroom_txt;
	public Text room_txt;
	public Text bet_txt;
	public Text jackpot_txt;
	public int roomId;
    public Image[] peopleOnline;
    public Sprite imgOnline;
    public Sprite imgOffline;
    private Room roomData;

    // Use this for initialization
    private void Start()
	{

		GetComponent<Button>().onClick.AddListener(OnJoinRoom);

	}

	public void SetRoomOptional(Room room)
	{
		room_txt.text = room.Name;
		roomId = room.Id;
        idroom_txt.text = roomId.ToString();
        bet_txt.text = UIHelper.SetCurrencyToK (GameManager.instance.betCount);

		// Jackpot and seat icons update only when the room carries at least one room variable; a
		// missing "jackpot" shows "0" and a missing "players" counts as zero.
		if (room.GetVariables ().Count > 0) {
			if (room.GetVariable ("jackpot") == null) {
				jackpot_txt.text = "0";
			} else {
				jackpot_txt.text = UIHelper.SetCurrencyToK (room.GetVariable ("jackpot").GetIntValue ());
			}
		

			int playerCount = room.GetVariable ("players") == null ? 0 : room.GetVariable ("players").GetIntValue ();

			// The first playerCount seat images switch to the online sprite, e.g. players = 3
			// lights indices 0 to 2.
			for (int i = 0; i < playerCount; i++)
			{
				peopleOnline[i].sprite = imgOnline;  
			}
		
		}
	}

	void OnJoinRoom()
	{
		// Joining needs a balance at least equal to the lobby's bet; a balance short of it shows
		// an OK popup whose text uses one word for CHIP and another for any other currency.
		if (Player.Instance.currencyAmount >= GameManager.instance.betCount) {
			GameManager.instance.roomId = roomId;
			Messenger.Broadcast<int> (UserEvents.REQUEST_JOIN_ROOM, roomId);
		
	
		} else {

			string currency= (GameManager.instance.currency == "CHIP")? "ชิป":"เหรียญ";
			Messenger.Broadcast<string> (SingletonPopupEvent.OPEN_SPOPUP_OK, "คุณมี"+currency+"ไม่พอ");
		}
	}

	public void Kill()
	{
		Destroy (gameObject);
	}
}
