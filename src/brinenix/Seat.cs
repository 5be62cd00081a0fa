/*
 * A seat record exchanged with the server through the SmartFox serializer. It holds the occupant,
 * the status code in playing and the chosen gem, where -1 means none. Its methods reset the gem
 * choice, pass amounts and seat swaps to UIGamePlay, and broadcast SEAT_BET, RETURN_DIAMOND and
 * SITTING_OUT.
 */
using UnityEngine;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Logging;

namespace brinenix
{
    public class Seat : SerializableSFSType
    {
        public const int STATUS_PLAYING_ACTIVE = 0;
        public const int STATUS_PLAYING_INACTIVE = 1;
        public const int STATUS_WAITING = 2;
        
        public const int STATUS_SITTING_OUT = 3;
        public const int STATUS_SPECTATOR = 4;
        public int playerId;
		public int user_id;
		public int item_id;
        public int status;
        public int level;
		public string avatar;
        public string playerName = "Empty";
        public string display_name = string.Empty;
		public string itemURL;
		public int seatId;
		public bool occupied;
		public bool reserved;
		public int playing;//0 Playing(req Card) 1 Playing(recive card)2 Waiting //3 Sining out 4 Spectator
		/// <summary>
		/// This field has no initializer, so a new Seat holds 0 here, not -1, until ClearData,
		/// WaitForNewGame or SittingOut runs.
		/// </summary>
		public int _chooseDiamondId;
		public int bet;
		public string currency;
		public int amount;






		public Seat(){
		}

        //Input chair
		public Seat(int _seatId){
			seatId = _seatId;
		}

       

		public int chooseDiamondId {
			get {
				return _chooseDiamondId;
			}
			set {
				_chooseDiamondId = value;
			}
		}

		public void Info ()
		{
			

		}

		public void BetNow(){
			// Clears the gem choice first, so SEAT_BET listeners see the seat with no gem.
			ClearData ();
			Messenger.Broadcast("SEAT_BET",this);
		}


		public void ClearData ()
		{
			chooseDiamondId = -1;
		}

		public void SetCurrency (int _amount)
		{
			amount = _amount;
			UIGamePlay.instance.SetAmountInSeat (amount, this);
		}

		public void SetCurrency (int _amount,int currentAmount)
		{
			amount = _amount;
			UIGamePlay.instance.SetAmountInSeat (amount, this,currentAmount);
		}

	 
		public void SittingOut ()
		{
			Debug.Log ("seat id "+seatId+" Sitting Out");
			occupied = false;
			playerName = "empty";
			playing = STATUS_SITTING_OUT;
			playerId = -1;
			Debug.Log("ID "+seatId+" is Occupied "+occupied);

			// The gem is returned before the id is wiped, because RETURN_DIAMOND needs the id to
			// free that gem.
			if (chooseDiamondId >= 0) {
				Messenger.Broadcast("RETURN_DIAMOND", chooseDiamondId);
			}

			chooseDiamondId = -1;


			Messenger.Broadcast ("SITTING_OUT", this.seatId);

		}

		public bool IsInActive ()
		{
			return playing == STATUS_PLAYING_INACTIVE;
		}
		
		public bool IsActive ()
		{
			return playing == STATUS_PLAYING_ACTIVE;
		}
		
		public bool IsWaiting ()
		{
			return playing == STATUS_WAITING;
		}

		public bool IsSpectator ()
		{
			return playing == STATUS_SPECTATOR;
		}

		public void WaitForNewGame ()
		{
			chooseDiamondId = -1;
		}

		public void SwapMeToCenter ()
		{
			UIGamePlay.instance.SwapSeat(this);
		}

		public void CopyClass (Seat s)
		{
			// Copies only occupant and status fields. seatId, bet, currency, amount, user_id,
			// level, item_id, display_name and the gem choice keep their current values.
			playerId = s.playerId;
			playerName = s.playerName;
			occupied = s.occupied;
			reserved = s.reserved;
			avatar = s.avatar;
			playing = s.playing;
			itemURL = s.itemURL;

		}

		public string GetJavaPackageName() 
		{
			return string.Empty;
		}






    }

}
