/*
 * Keeps the table's five seats in a list indexed by seatId. The list is filled once from the
 * server's seatInfo object and updated per seat through SeatReplace and AddSeat, each of which
 * pushes the seat to UIGamePlay. At game start, every occupied seat bets and sends chips;
 * SEND_ALL_CHIP_COMPLETE is broadcast once SEND_CHIP_COMPLETE has arrived that many times.
 */
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using Sfs2X.Requests;
using Sfs2X.Logging;

namespace  brinenix
{
	public class SeatManager :MonoBehaviour
	{
		public List<Seat> seats;
		public bool isRegister = false;
		int maxCountBet = 0;

		void Start ()
		{
			Messenger.AddListener ("SEND_CHIP_COMPLETE", OnChipSendComplete);
		}

		public void RequestSeat (Seat seat)
		{ 
			
		}

		public void MatchSeatByuser (User user)
		{
		
		}

		public void SeatReplace (Seat s,bool isItMe = false)
		{
			seats [s.seatId] = s;
			UIGamePlay.instance.SetSeat (s);
			if (isItMe) {
				s.SwapMeToCenter ();
			}
			
		}

		

		public void RegisterSeats(ISFSObject objSeat){
			if (isRegister) {
				return;
			}

			ISFSObject seatObj = objSeat.GetSFSObject("seatInfo");
			seats = new List<Seat>();
			// Missing seat0 to seat4 entries become empty Seat(i) placeholders, so all five
			// positions are filled. These placeholders are not sent to UIGamePlay.
			for (int i=0; i<5; i++) {
				Seat s = (Seat)seatObj.GetClass("seat"+i);
				if (s == null) {
					seats.Add( new Seat(i));
					continue;
				}
				seats.Add(s);
				
				UIGamePlay.instance.SetSeat(s);
			}
			isRegister = true;
		}

		public Seat GetSeat (int playerId)
		{
			int i;
			for (i=0; i<seats.Count; i++) {
				
				if (seats [i].playerId == playerId) {
					return seats [i];
				}
				
			}
			// Returns the first match; seats emptied by SittingOut all share playerId -1.
			return null;
		}

		public void AddSeat (Seat s)
		{
			if(seats[s.seatId].occupied){
				Debug.Log("มีคนจองแลว");
				return; 
			}
			this.seats[s.seatId] = s;
			s.Info();
			UIGamePlay.instance.SetSeat (s);
		}
		

		public void GetListData ()
		{
			int i;
			for (i = 0; i < seats.Count; i++) {
				seats[i].Info();

				
			}

		}

		public void ClearData ()
		{
			for (int i = 0; i < seats.Count; i++) {
				seats[i].ClearData();
			}
		}

		public void IncreaseChipTome ()
		{

		}

		public void ListenGameStart (bool gameStart)
		{
		foreach (Seat s in seats) {
				if (s.occupied) {
					if (gameStart) {
						s.BetNow ();
						// The SEAT_BET broadcast from BetNow fires before the status changes to
						// inactive. For example, three occupied seats raise the count to 3, and
						// the third SEND_CHIP_COMPLETE brings it back to 0.
						s.playing = Seat.STATUS_PLAYING_INACTIVE;
						UIGamePlay.instance.SendChip (s);
					maxCountBet++;
				}
				} else {
					s.playing = Seat.STATUS_PLAYING_ACTIVE;
				}
				if (!gameStart) {
					s.playing = Seat.STATUS_PLAYING_ACTIVE;
				}
			}
		}

	void OnChipSendComplete ()
	{
		maxCountBet--;
		if (maxCountBet <= 0) {
			Messenger.Broadcast("SEND_ALL_CHIP_COMPLETE");
		}
	}


		public void Clear(){
		seats.Clear ();
		// Lets RegisterSeats run again.
		isRegister = false;
	}

	}
}
