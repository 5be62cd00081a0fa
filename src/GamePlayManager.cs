/*
 * Runs the client side of a multiplayer diamond-and-roulette table game over a shared
 * SmartFoxServer connection. On Awake and Start it takes the connection, joins the room whose id
 * GameManager holds, and registers its server listeners only once the join event arrives. Server
 * extension commands and user or room variable changes are routed to SeatManager, DiaMondmanager,
 * the roulette and the UI singletons, while UI events arrive through Messenger and become
 * extension requests or variable changes. Local currency moves in a fixed order: Player, then the
 * own Seat, then a published "currency" user variable. Leaving or changing room removes the
 * listeners and loads another scene after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using UnityEngine;
using Sfs2X.Util;
using brinenix;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities.Match;
using Sfs2X.Logging;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// Shared connection, which stays null until GetConnection finds SmartFoxConnection
    /// initialized; every server handler and sender below uses it without a null check.
    /// </summary>
    private SmartFox sfs;
    [SerializeField]
	private Room gameRoom;
    /// <summary>
    /// Set true when the connection is taken in GetConnection and set false again when the gameplay
    /// listeners are removed.
    /// </summary>
    public bool isConnect = false;
    private static GamePlayManager instance;
    public UIGamePlay uiGamePlay;
    public SeatManager seatManager;
    public DiaMondmanager diamondManager;
    public RouletteObject rouletteObject;

    /// <summary>
    /// Set true together with the connection and cleared in DisConnect.
    /// </summary>
    private bool serverWorkingWithme = false;
    private bool isOwner = false;
    /// <summary>
    /// When true, the next sitting-out response from the server clears it and starts the LoadScene
    /// coroutine.
    /// </summary>
    private bool onChangeRoom = false;
    /// <summary>
    /// Holds the jackpot from the last CORRECT_DIAMOND command; it feeds both the win broadcast and
    /// the local reward.
    /// </summary>
    private int jackpot = 0;
    private bool gameStarted = false;
    /// <summary>
    /// Payload holder for the REQUEST_SEAT extension request; the emoticon and chip senders use
    /// local variables of the same name instead.
    /// </summary>
    private ISFSObject objOut;
    /// <summary>
    /// Batch buffer for user variables, filled only through PrepareUserVariables, SetUserVariable
    /// and SendUserVariables, in that order.
    /// </summary>
    private List<UserVariable> userVariables;
    private UserVariable userVars;
    [SerializeField]
    private PlayerController localPlayer;
    [SerializeField]
    private Dictionary<SFSUser, PlayerController> remotePlayers = new Dictionary<SFSUser, PlayerController>();
    /// <summary>
    /// Either "LEAVEROOM" or "CHANGEROOM", set just before DisConnect; it stays empty until the
    /// player leaves.
    /// </summary>
    private string leaveMode = string.Empty;
    
	void Awake()
	{
        // Start calls GetConnection again; the null check on sfs turns the second call into a
        // no-op once the first has succeeded, and lets it retry if the connection was not yet
        // initialized here.
        GetConnection();
    }

    void OnDestroy()
    {
        Messenger.Cleanup();
    }

    void Start()
    {
        Input.multiTouchEnabled = false;
        SoundManager.Instance.Play(SoundManager.FX_FIREWORK);
        // listen client event
        Messenger.AddListener<Diamond>("CARD_CHOOSE", OnChooseCard);
        // ROULETTE_STOP carries the id of the diamond the wheel stopped on; SendDiamondCorrect
        // reports it only for the local seat.
        Messenger.AddListener<int>("ROULETTE_STOP", SendDiamondCorrect);
        Messenger.AddListener("LEAVE_ROOM", OnLeaveRoom);
        Messenger.AddListener("REQUEST_CHANGE_ROOM", OnChangeRoom);
        Messenger.AddListener("REQUEST_SITTING_OUT", OnSittingOut);
        Messenger.AddListener<int>("REQUEST_SITTING_IN", RequestSittingIn);
        Messenger.AddListener<Seat>("SEAT_BET", OnSeatBet);
        Messenger.AddListener<int, int>("SEND_EMOTION", OnSendEmoticon);
        Messenger.AddListener<int, int>("SEND_CHIP_TO_PLAYER", OnSendChipToPlayer);
        Messenger.AddListener("UPDATE_PROFILE", OnUpdateProfile);
        Messenger.AddListener<ISFSObject>("REQUEST_BUY_CHIP", OnBuyChipComplete);
        Messenger.AddListener("REQUEST_LOGOUT", OnRequestLogout);
        Messenger.AddListener<string>("SEND_MESSAGE", OnSendMessage);
        Messenger.AddListener("UPDATE_RANKING", OnUpdateRanking);
        // The same handler is also called directly from the ADD_ITEM server command.
        Messenger.AddListener<int, bool>("TRANFER_COMPLETE", OnTranferCallbackComplete);
        GetConnection();

        // When seatManager is unassigned, both managers are created fresh, so an assigned
        // diamondManager is replaced as well; RegisterSeat repeats this check.
        if (seatManager == null)
        {
            seatManager = new GameObject("SeatManager").AddComponent<SeatManager>();
            diamondManager = new GameObject("diamondManager").AddComponent<DiaMondmanager>();
        }

    }

    /// <summary>
    /// Only detaches this component's server listeners; the socket itself stays open.
    /// </summary>
    private void DisConnect()
    {
        serverWorkingWithme = false;
        RemoveSmartFoxGamePlayListener();
    }

    private void GetConnection()
    {
        // Returning here leaves sfs null, so a later call can still pick the connection up.
        if (!SmartFoxConnection.IsInitialized)
            return;

        if (sfs == null)
        {
            sfs = SmartFoxConnection.Connection;
            serverWorkingWithme = true;
            isConnect = true;
            // The ROOM_JOIN listener is added before the join request is sent so that the reply
            // cannot arrive unheard.
            sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
            sfs.Send(new JoinRoomRequest(GameManager.instance.roomId));
        }
    }

    /// <summary>
    /// Stores the joined room, passes it to RoomData, attaches all gameplay listeners, and then
    /// removes itself so later joins do not run it again.
    /// </summary>
    private void OnRoomJoin(BaseEvent e)
    {
        RoomData.instance.RoomSetting((Room)e.Params["room"]);
        gameRoom = (Room)e.Params["room"];
        AddSmartfoxGamePlayListener();
        sfs.RemoveEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
    }

    #region Smartfox
    private void AddSmartfoxGamePlayListener()
    {
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        sfs.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVariableUpdate);
        sfs.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVaribleUpdate);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRerty);
        sfs.AddEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExit);
        sfs.AddEventListener(SFSEvent.PUBLIC_MESSAGE, OnReceiveMessage);
        sfs.AddEventListener(SFSEvent.ADMIN_MESSAGE, OnAdMinMessage);
        sfs.AddEventListener(SFSEvent.MODERATOR_MESSAGE, OnModeratorMessage);
        sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
    }

    /// <summary>
    /// Removes the same twelve handlers that AddSmartfoxGamePlayListener adds.
    /// </summary>
    private void RemoveSmartFoxGamePlayListener()
    {
        sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        sfs.RemoveEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVariableUpdate);
        sfs.RemoveEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVaribleUpdate);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRerty);
        sfs.RemoveEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
        sfs.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExit);
        sfs.RemoveEventListener(SFSEvent.PUBLIC_MESSAGE, OnReceiveMessage);
        sfs.RemoveEventListener(SFSEvent.ADMIN_MESSAGE, OnAdMinMessage);
        sfs.RemoveEventListener(SFSEvent.MODERATOR_MESSAGE, OnModeratorMessage);
        sfs.RemoveEventListener(SFSEvent.LOGOUT, OnLogout);
        isConnect = false;
    }

    /// <summary>
    /// Dispatches on the command string. Commands that match no case are ignored. For example,
    /// TIME_CHOOSE_CARD with t = 10 plays the bell, shows 10 and starts music track 0; with t = 9
    /// it only shows the time and starts the track.
    /// </summary>
    private void OnExtensionResponse(BaseEvent e)
    {
        var cmd = (string)e.Params["cmd"]; 
        var objIn = (SFSObject)e.Params["params"];
        switch (cmd)
        {
            case "SEAT_SET_ALL_USER":
                RegisterSeat(objIn);
                break;
            case "SEAT_NEW_MEMBER":
                RequestNewMember(objIn);
                break;
            case "GAME_READY":
                OwnerStartGame();
                break;
            case "TIME_CHOOSE_CARD":
                // The countdown arrives as a byte and is widened to int, so it ranges from 0 to
                // 255.
                int time = objIn.GetByte("t");
                if (time == 10)
                {
                    SoundManager.Instance.Play(SoundManager.FX_BELL);
                }
                UIGamePlay.instance.SetTimeText(time);
                MusicManager.Instance.PlayTrack(0, true);
                break;
            case "TIME_OUT":
                CheckUserNotChoose();
                break;
            // The case string must match the server's command name letter for letter, including
            // its spelling.
            case "ANIMATON_DIAMOND":
                UIAnimation.instance.ChangeImageJackpot();
                MusicManager.Instance.Stop();
                AnimationGemRemove();
                break;
            case "SPIN_ROULETTE":
                SpinRoulette(objIn);
                UIAnimation.instance.FadeChooseCard(false);
                break;
            case "RANDOM_DIAMOND":
                LockDiamond(objIn);
                break;
            case "UNCORRECT_DIAMOND":
                SoundManager.Instance.Play(SoundManager.FX_LOSE);
                Player.Instance.RecordStatistics(false, 0);
                break;
            case "CORRECT_DIAMOND":
                DiamondCorrect(objIn);
                break;
            case "gameEnd":
                GameEnd();
                break;
            case "SEAT_SITTING_OUT":
                OnSittingOut(objIn);
                break;
            case "SEAT_SITTING_IN":
                OnSittingIn(objIn);
                break;

            // These pass-through cases rebroadcast the raw payload under the same name for
            // whichever UI listens.
            case "REQUEST_USER_PROFILE":
                Messenger.Broadcast<ISFSObject>("REQUEST_USER_PROFILE", objIn);
                break;
            case "REQUEST_IMAGE_ITEM":
                Messenger.Broadcast<ISFSObject>("REQUEST_IMAGE_ITEM", objIn);
                break;
            case "REQUEST_ACCESSORY_ITEM":
                Messenger.Broadcast<ISFSObject>("REQUEST_ACCESSORY_ITEM", objIn);
                break;
            case "REQUEST_HISTORY":
                Messenger.Broadcast<ISFSObject>("REQUEST_HISTORY", objIn);
                break;
            case "QUERY_FAILED":
                Messenger.Broadcast<ISFSObject>("QUERY_FAILED", objIn);
                break;

            // This broadcast reaches OnBuyChipComplete, which Start registered under the same
            // event name.
            case "REQUEST_BUY_CHIP":
                Messenger.Broadcast<ISFSObject>("REQUEST_BUY_CHIP", objIn);
                break;
            case "SEND_PROBLEM":
                Messenger.Broadcast<ISFSObject>("SEND_PROBLEM", objIn);
                break;
            case "REQUEST_INFO":
                Messenger.Broadcast<ISFSObject>("REQUEST_INFO", objIn);
                break;
            // The price is read from "gold" or "chip" depending on the table currency, and the
            // flag is true only in GOLD mode. For example, in GOLD mode with gold = 500, the call
            // becomes OnTranferCallbackComplete(500, true), which subtracts 500.
            case "ADD_ITEM":
                Messenger.Broadcast<ISFSObject>("ADD_ITEM", objIn);
                // The accessory's price leaves the seat as a transfer's total does.
                OnTranferCallbackComplete(objIn.GetInt(GameManager.instance.currency == "GOLD" ? "gold" : "chip"), GameManager.instance.currency == "GOLD");
                break;
            case "REQUEST_MY_ITEM":
                Messenger.Broadcast<ISFSObject>("REQUEST_MY_ITEM", objIn);
                break;
            case "USE_ITEM":
                // Only stores the id; CreateRequestSeat later sends it as the seat's item_id.
                Player.Instance.item_id_in_use = objIn.GetInt("item_id");
                break;
            case "REMOVE_HISTORY_ITEM":
                Messenger.Broadcast<ISFSObject>("REMOVE_HISTORY_ITEM", objIn);
                break;
            case "occupiedDiamond":
                break;
            case "SEND_EMOTION":
                UIGamePlay.instance.OnShowEmotion(objIn.GetInt("sender"), objIn.GetInt("recieve"), objIn.GetInt("emo_id"));
                break;
            // Every client animates the transfer; the currency change applies only if the local
            // seat is the sender or the receiver.
            case "SEND_CHIP_TO_PLAYER":
                UIGamePlay.instance.OnSendChipToPlayer(objIn.GetInt("sender"), objIn.GetInt("recieve"), objIn.GetInt("chipAmount"));
                OnRecieveChipToMe(objIn.GetInt("sender"), objIn.GetInt("recieve"), objIn.GetInt("chipAmount"));
                break;
            case "FORCE_LOGOUT":
                // After marking the player, OnRequestLogout sends a LogoutRequest and broadcasts
                // LEAVE_ROOM, which reaches OnLeaveRoom.
                Player.Instance.LogoutByGamePlay();
                OnRequestLogout();
                break;
            case "REQUEST_FIND_PLAYERID":
                Messenger.Broadcast<ISFSObject>("REQUEST_FIND_PLAYERID", objIn);
                break;
            case "REQUEST_TRANFER_CHIP":
                Messenger.Broadcast<ISFSObject>("REQUEST_TRANFER_CHIP", objIn);
                break;
        }
    }

    /// <summary>
    /// DiamondRequest is handled for every user, including the local one, before the self filter
    /// below. The local client animates its own pick only after the server echoes the variable
    /// back.
    /// </summary>
    private void OnUserVariableUpdate(BaseEvent e)
    {
        ArrayList UserVar = (ArrayList)e.Params["changedVars"];
        SFSUser user = (SFSUser)e.Params["user"];
        if (UserVar.Contains("DiamondRequest"))
        {
            DiamondRequest(user);
        }
        if (UserVar.Contains("GET_REWARD"))
        {
        }
        // The local seat's currency is already set directly in UpDateMyCurrency, so only other
        // users' currency changes are applied from here on.
        if (user == sfs.MySelf)
            return;

        if (UserVar.Contains("newMember"))
        {

        }
        if (UserVar.Contains("say"))
        {

        }
        if (UserVar.Contains("remote"))
        {
        }
        if (UserVar.Contains("currency"))
        {
            // SeatCurrencyUpdate does nothing for users who have no seat.
            SeatCurrencyUpdate(user, user.GetVariable("currency").GetIntValue());
        }
    }

    /// <summary>
    /// After the id check, values are read from gameRoom, which is the same room.
    /// </summary>
    private void OnRoomVaribleUpdate(BaseEvent e)
    {
        Room room = (Room)e.Params["room"];
        ArrayList changeRoomVars = (ArrayList)e.Params["changedVars"];
        if (room.Id != gameRoom.Id)
        {
            return;
        }

        // When the start flag changes, both the running pot and the base jackpot are pushed to the
        // UI before GAME_START is broadcast.
        if (changeRoomVars.Contains("gameStarted"))
        {
            gameStarted = gameRoom.GetVariable("gameStarted").GetBoolValue();
            seatManager.ListenGameStart(gameStarted);
            UIGamePlay.instance.SetGameStart(gameStarted);
            UIGamePlay.instance.currentJackpot = gameRoom.GetVariable("currentJackpot").GetIntValue();
            UIGamePlay.instance.jackpotUpdate = gameRoom.GetVariable("jackpot").GetIntValue();
            Messenger.Broadcast<bool>("GAME_START", gameStarted);
        }
        if (changeRoomVars.Contains("currentJackpot"))
        {
            int j = gameRoom.GetVariable("currentJackpot").GetIntValue();
            UIGamePlay.instance.currentJackpot = j;
            // The pot is formatted with UIHelper.SetCurrencyToK before it is shown.
            UIGamePlay.instance.jackpot_txt.text = UIHelper.SetCurrencyToK(j);
        }
        if (changeRoomVars.Contains("currentBet"))
        {
            UIGamePlay.instance.SetChipReceive(room.GetVariable("currentBet").GetIntValue());
        }
        if (changeRoomVars.Contains("jackpot"))
        {
            int j = gameRoom.GetVariable("jackpot").GetIntValue();
            UIGamePlay.instance.jackpotUpdate = j;
        }
        if (changeRoomVars.Contains("SERVICE_CHRAGE"))
        {
        }
    }
    #endregion
    #region Game function

    /// <summary>
    /// Handles the full seat list sent on joining. It builds the seats, binds the UI cards, asks
    /// the room extension for a seat carrying a snapshot of the local Player, and shows the
    /// jackpot.
    /// </summary>
    private void RegisterSeat(ISFSObject objIn)
    {
        if (seatManager == null)
        {
            seatManager = new GameObject("SeatManager").AddComponent<SeatManager>();
            diamondManager = new GameObject("diamondManager").AddComponent<DiaMondmanager>();
        }
        seatManager.RegisterSeats(objIn);
        diamondManager.RequestCards(UIGamePlay.instance.cards);
        Seat seat = CreateRequestSeat(Player.Instance);
        objOut = new SFSObject();
        objOut.PutClass("seat", seat);
        sfs.Send(new ExtensionRequest("REQUEST_SEAT", objOut, gameRoom));
        // While a game is running, the running pot "currentJackpot" is shown; otherwise the base
        // "jackpot" is shown. The current bet is shown in both cases.
        if (gameRoom.GetVariable("gameStarted").GetBoolValue())
        {
            UIGamePlay.instance.SetDataJackpot(gameRoom.GetVariable("currentJackpot").GetIntValue(), gameRoom.GetVariable("currentBet").GetIntValue());
        }
        else
        {
            UIGamePlay.instance.SetDataJackpot(gameRoom.GetVariable("jackpot").GetIntValue(), gameRoom.GetVariable("currentBet").GetIntValue());
        }
    }

    /// <summary>
    /// Places a newly seated player. The user lookup happens before the seatManager check, and
    /// nothing is placed while there is no seatManager.
    /// </summary>
    void RequestNewMember(ISFSObject objIn)
    {
        Seat seat = (Seat)objIn.GetClass("seat");
        User user = gameRoom.GetUserById(objIn.GetInt("playerId"));
        if (seatManager == null)
        {
            return;
        }
        var seatIsMe = seat.playerId == sfs.MySelf.PlayerId;
        seatManager.SeatReplace(seat, seatIsMe);
        // Room.Properties maps each Seat to its User; OnSittingOut removes the entry again.
        gameRoom.Properties.Add(seat, user);
        // Republishes the local currency after every seat change, whether or not the new seat is
        // the local one.
        UpDateMyCurrency();
    }

    /// <summary>
    /// Copies the base jackpot into RoomData and then lets RoomData read the rest of the room
    /// variables.
    /// </summary>
    void GetRoomVariableData()
    {
        RoomData.instance.jackpot = gameRoom.GetVariable("jackpot").GetIntValue();
        RoomData.instance.GetRoomVariableData();
    }

    /// <summary>
    /// On GAME_READY this client marks itself owner and publishes NEW_GAME with the roulette's
    /// inRotate value cast to double.
    /// </summary>
    void OwnerStartGame()
    {
        isOwner = true;
        List<UserVariable> SFSUserVariables = new List<UserVariable>();
        UserVariable newGame = new SFSUserVariable("NEW_GAME", (double)rouletteObject.inRotate);
        SFSUserVariables.Add(newGame);
        this.sfs.Send(new SetUserVariablesRequest(SFSUserVariables));
        SFSUserVariables.Clear();
    }

    /// <summary>
    /// Enables the roulette component before spinning it. The speed arrives as an int, and the
    /// radian angle arrives as a double that is narrowed to float.
    /// </summary>
    void SpinRoulette(ISFSObject objIn)
    {
        rouletteObject.enabled = true;
        int speed = objIn.GetInt("speed");
        float rotation = (float)objIn.GetDouble("radian");
        rouletteObject.Spin(speed, rotation);
    }

    /// <summary>
    /// A pick is sent only when the local seat exists, IsInActive() holds, and chooseDiamondId is
    /// negative, meaning no diamond is held yet. The DiamondRequest user variable it sets comes
    /// back through OnUserVariableUpdate.
    /// </summary>
    void OnChooseCard(Diamond diamond)
    {
        if (!sfs.MySelf.IsItMe)
            return;

        Seat seat = SeatRemote(sfs.MySelf);
        if (seat == null)
            return;
        if (!seat.IsInActive())
            return;

        if (seat.chooseDiamondId < 0)
        {
            List<UserVariable> SFSUserVariables = new List<UserVariable>();
            UserVariable userCards = new SFSUserVariable("DiamondRequest", diamond.id);
            SFSUserVariables.Add(userCards);

            sfs.Send(new SetUserVariablesRequest(SFSUserVariables));
        }
    }

    /// <summary>
    /// Applies a diamond that the server assigned to a player. Seats that fail IsInActive() are
    /// skipped. DiamondSelect decides whether the diamond can be taken; if so, the seat records it
    /// and the diamond animates toward that seat's button, flagged when the seat is local.
    /// </summary>
    void LockDiamond(ISFSObject objIn)
    {
        Seat seat = seatManager.GetSeat(objIn.GetInt("playerId"));
        Seat seatMe = SeatRemote(sfs.MySelf);
        SeatIsMine(seat, seatMe);
        if (!seat.IsInActive())
            return;
        Diamond diamond = diamondManager.GetDiamondById(objIn.GetInt("id"));
        if (diamondManager.DiamondSelect(diamond, seat))
        {
            seat.chooseDiamondId = diamond.id;

            diamond.SendDiamondToPlayer(UIGamePlay.instance.b_seat[seat.seatId], SeatIsMine(seat, seatMe));
        }
    }

    /// <summary>
    /// Runs the same selection for a DiamondRequest variable change. SendDiamondId then publishes
    /// the occupation, but only when the requester is the local user.
    /// </summary>
    void DiamondRequest(SFSUser user)
    {
        Seat seat = SeatRemote(user);
        Seat seatMe = SeatRemote(sfs.MySelf);
        int dimondId = user.GetVariable("DiamondRequest").GetIntValue();
        Diamond diamond = diamondManager.GetDiamondById(dimondId);
        if (diamondManager.DiamondSelect(diamond, seat))
        {
            seat.chooseDiamondId = dimondId;
            diamond.SendDiamondToPlayer(UIGamePlay.instance.b_seat[seat.seatId], SeatIsMine(seat, seatMe));
            SendDiamondId(user);
        }
    }

    void SetOwner()
    {
        isOwner = true;
    }

    /// <summary>
    /// Only a local seat whose playing status equals STATUS_PLAYING_INACTIVE reports the stopped
    /// diamond, as the room variable "correct".
    /// </summary>
    void SendDiamondCorrect(int diamondId)
    {

        Seat seat = SeatRemote(sfs.MySelf);
        if (seat == null || seat.playing != Seat.STATUS_PLAYING_INACTIVE)
            return;


        List<RoomVariable> SFSRoomVariables = new List<RoomVariable>();

        SFSRoomVariables.Add(new SFSRoomVariable("correct", diamondId));
        sfs.Send(new SetRoomVariablesRequest(SFSRoomVariables));
    }

    /// <summary>
    /// Seats are found by PlayerId, so any User with a seat resolves the same way, whether local or
    /// remote.
    /// </summary>
    Seat SeatRemote(User user)
    {
        return seatManager.GetSeat(user.PlayerId);
    }

    void SeatCurrencyUpdate(SFSUser user, int amount)
    {
        Seat seatChage = SeatRemote(user);
        if (seatChage != null)
            seatChage.SetCurrency(amount);
    }

    /// <summary>
    /// Only the local seat's bet counts. The bet is taken from Player, mirrored to the seat, and
    /// published. For example, amount 1000 with bet 100 leaves 900 in both places.
    /// </summary>
    void OnSeatBet(Seat seatBet)
    {
        Seat seat = SeatRemote(sfs.MySelf);
        if (seat == seatBet)
        {
            Player.Instance.UpdateCurrencyAmount(-seat.bet);
            seat.SetCurrency(Player.Instance.currencyAmount);
            UpDateMyCurrency();
        }
    }

    /// <summary>
    /// The seat's amount is the source of truth: it overwrites Player.currencyAmount and is sent as
    /// "currency". Callers therefore set the seat before calling this.
    /// </summary>
    void UpDateMyCurrency()
    {
        Seat seat = SeatRemote(sfs.MySelf);
        if (seat == null)
            return;
        Player.Instance.currencyAmount = seat.amount;
        PrepareUserVariables();
        SetUserVariable("currency", seat.amount);
        SendUserVariables();
    }

    /// <summary>
    /// The winner is found by PlayerId in the room's player list, and SHOW_CONGREAT gets that
    /// winner's seat id and the jackpot. Only the winning client adds the jackpot to its balance,
    /// publishes GET_REWARD, and after two seconds asks the server to announce the win.
    /// </summary>
    void DiamondCorrect(ISFSObject objIn)
    {

        int playerId = objIn.GetInt("userCorrect");

        jackpot = objIn.GetInt("jackpot");
        User seatWinner = gameRoom.PlayerList.Find((User u) => u.PlayerId == playerId);
        Seat seat = SeatRemote(seatWinner);
        Messenger.Broadcast<int, int>("SHOW_CONGREAT", seat.seatId, jackpot);
        if (playerId == sfs.MySelf.PlayerId)
        {
            GameManager.instance.winIsMe = true;
            Seat seatMe = SeatRemote(sfs.MySelf);

            Player.Instance.RecordStatistics(true, jackpot);
            Player.Instance.UpdateCurrencyAmount(jackpot);
            seatMe.SetCurrency(Player.Instance.currencyAmount);
            UpDateMyCurrency();
            // This is a second batch because UpDateMyCurrency prepares and sends its own list just
            // before.
            PrepareUserVariables();
            SetUserVariable("GET_REWARD", sfs.MySelf.Name);
            SendUserVariables();
            // The label is chosen by comparing the table currency with "CHIP"; any other currency
            // gets the second label.
            string _Currency = GameManager.instance.currency == "CHIP" ? "ชิป" : "เหรียญ";
            StartCoroutine("ServerShoutReward", "คุณ " + Player.Instance.display_name + " ได้รับรางวัล " + UIHelper.SetCurrencyToK(jackpot) + " " + _Currency);
        }
        else
        {
            GameManager.instance.winIsMe = false;
            Player.Instance.RecordStatistics(false, 0);
        }
    }

    /// <summary>
    /// Sends occupiedDiamond and the chosen id together in one request, so both arrive as a single
    /// update.
    /// </summary>
    void SendDiamondId(User user)
    {
        if (user != sfs.MySelf)
        {
            return;
        }
        Seat mySeat = SeatRemote(sfs.MySelf);
        PrepareUserVariables();
        SetUserVariable("occupiedDiamond", sfs.MySelf.PlayerId);
        SetUserVariable("id", mySeat.chooseDiamondId);
        SendUserVariables();
    }

    /// <summary>
    /// On TIME_OUT, an active local seat that has not yet chosen asks the server to pick a diamond
    /// for it by setting the RANDOM_DIAMOND variable.
    /// </summary>
    void CheckUserNotChoose()
	{
		Seat seat = SeatRemote (sfs.MySelf);
		if (seat == null)
			return;
		if (!seat.IsInActive ())
			return;
		if (seat.chooseDiamondId < 0) {
			PrepareUserVariables ();
			SetUserVariable ("RANDOM_DIAMOND", 0);
			SendUserVariables ();
		}
	}
	
	/// <summary>
	/// Sitting out and sitting in use the same REQUEST_SITTING_OUT variable and are told apart by
	/// its "sit" field: 0 here, 1 in RequestSittingIn.
	/// </summary>
	void OnSittingOut()
    {
        PrepareUserVariables();
        SFSObject sitout = new SFSObject();
        sitout.PutInt("sit", 0);
        SetUserVariable("REQUEST_SITTING_OUT", sitout);
        SendUserVariables();
    }

    /// <summary>
    /// The Properties entry is removed using the Seat instance held in seatManager.seats at that
    /// index; the incoming seat object is only used for the replacement.
    /// </summary>
    void OnSittingOut(ISFSObject objIn)
    {
        Seat seat = (Seat)objIn.GetClass("seat");
        Seat seatRemote = seatManager.seats[seat.seatId];
        seatManager.SeatReplace(seat, false);
        gameRoom.Properties.Remove(seatRemote);
        if (onChangeRoom)
        {
            onChangeRoom = false;
            StartCoroutine("LoadScene");
        }
    }

    /// <summary>
    /// Same placement as RequestNewMember, but without the seatManager guard and without
    /// republishing the currency.
    /// </summary>
    void OnSittingIn(ISFSObject objIn)
    {
        int playerId = objIn.GetInt("playerId");
        User user = gameRoom.GetUserById(playerId);
        Seat seat = (Seat)objIn.GetClass("seat");
        bool seatIsMe =seat.playerId == sfs.MySelf.PlayerId;
        seatManager.SeatReplace(seat, seatIsMe);
        gameRoom.Properties.Add(seat, user);
    }

    /// <summary>
    /// Sends the requested id, a seat snapshot of the local Player, and the current balance, with
    /// "sit" set to 1.
    /// </summary>
    void RequestSittingIn(int id)
    {
        Seat seat = CreateRequestSeat(Player.Instance);
        PrepareUserVariables();
        SFSObject sitIn = new SFSObject();
        sitIn.PutInt("sit", 1);
        sitIn.PutInt("id", id);
        sitIn.PutClass("seat", seat);
        sitIn.PutInt("amount", Player.Instance.currencyAmount);
        SetUserVariable("REQUEST_SITTING_OUT", sitIn);
        SendUserVariables();

    }

    private void OnUserExit(BaseEvent e)
    {
        if (leaveMode == "LEAVEROOM")
        {
            
        }
        else
        {
            
        }
    }

    /// <summary>
    /// On a lost connection the client disconnects, marks the player as force-logged-out, and shows
    /// a popup the player must accept.
    /// </summary>
    void OnConnectionLost(BaseEvent e)
    {
        sfs.Disconnect();
        Player.Instance.LogoutByForceLogout();
        Messenger.Broadcast<string>("OPEN_SPOPUP_MUSTACCEPT", "ระบบขัดข้อง หรือมีผู้เล่นคนอื่นล๊อกอินระบบของท่าน โปรดเข้าเกมใหม่อีกครั้ง");
    }

    /// <summary>
    /// Order matters here: seats are cleared, the leave request is sent while the listeners still
    /// exist, the mode is recorded, the listeners are dropped, and then the login scene loads after
    /// two seconds.
    /// </summary>
    private void OnLeaveRoom()
    {
        seatManager.Clear();
        sfs.Send(new LeaveRoomRequest());
        leaveMode = "LEAVEROOM";
        DisConnect();
        StartCoroutine("LeaveRoom");
    }
    IEnumerator LeaveRoom()
    {
        yield return new WaitForSeconds(2f);
        Application.LoadLevel("login");
    }

    /// <summary>
    /// Follows the same sequence as OnLeaveRoom, but reloads the GamePlay scene after one second;
    /// the new instance joins GameManager.instance.roomId again.
    /// </summary>
    void OnChangeRoom()
    {
        seatManager.Clear();
        sfs.Send(new LeaveRoomRequest());
        leaveMode = "CHANGEROOM";
        DisConnect();
        StartCoroutine("ChangeRoom");
    }

    IEnumerator ChangeRoom()
    {
        yield return new WaitForSeconds(1);
        Application.LoadLevel("GamePlay");
    }

    /// <summary>
    /// Clears the round data, then checks the local seat. A balance below the bet makes the player
    /// leave (for example, amount 50 with bet 100). The check continues either way, and a waiting
    /// seat becomes active for the next round.
    /// </summary>
    void GameEnd()
    {
        seatManager.ClearData();
        diamondManager.ClearData();
        UIGamePlay.instance.ClearGameData();
        Seat seat = SeatRemote(sfs.MySelf);
        if (seat == null)
            return;
        if (seat.amount < seat.bet)
        {
            OnLeaveRoom();
        }
        if (seat.playing == Seat.STATUS_WAITING)
        {
            seat.playing = Seat.STATUS_PLAYING_ACTIVE;
        }

    }

    void AnimationGemRemove()
    {
        UIAnimation.instance.PlayArrowOpen(true);
        diamondManager.AnimationDiamondRemove();
    }

    #endregion
    #region UserVariables

    /// <summary>
    /// Starts a new batch. Any list left unsent from an earlier batch is discarded.
    /// </summary>
    private void PrepareUserVariables()
    {
        userVariables = new List<UserVariable>();
    }
    private void SetUserVariable(string command, object param)
    {
        userVars = new SFSUserVariable(command, param);
        userVariables.Add(userVars);
    }
    /// <summary>
    /// The list is cleared right after Send, so the next batch must begin with
    /// PrepareUserVariables.
    /// </summary>
    private void SendUserVariables()
    {
        sfs.Send(new SetUserVariablesRequest(userVariables));
        userVariables.Clear();
        userVars = null;
    }

    #endregion

    #region Seat

    /// <summary>
    /// Builds a seat snapshot from Player. seatId and playerId are not filled in here.
    /// </summary>
    Seat CreateRequestSeat(Player p)
    {
        return new Seat
        {
            avatar = p.avatar,
            display_name = p.display_name,
            status = p.status,
            amount = p.currencyAmount,
            level = p.level,
            itemURL = p.itemURL,
            user_id = p.user_id,
            item_id = p.item_id_in_use

        };
    }


    #endregion

    #region message
    /// <summary>
    /// Sends the text as a public message to gameRoom with no extra parameters.
    /// </summary>
    void OnSendMessage(string Message)
    {
        sfs.Send(new PublicMessageRequest(Message, null, this.gameRoom));
    }

    /// <summary>
    /// Splits the message at the first colon only, so "Ann:hi:there" gives ["Ann", "hi:there"]. The
    /// second part is shown in the sender's seat bubble, and for the local sender the prefix is
    /// replaced with a localized label that carries its own colon.
    /// </summary>
    void OnReceiveMessage(BaseEvent e)
    {
        Utils.CheckParam(e.Params);
        User sender = (User)e.Params["sender"];
        Seat seat = SeatRemote(sender);
        string message = (string)e.Params["message"];
        char[] delimiter = { ':' };
        string[] words = message.Split(delimiter,2);
        if (seat != null)
        {          
            Messenger.Broadcast<int, string>("BUBBLE_MESSAGE", seat.seatId, words[1]);
        }
        
        if (sender.IsItMe)
        {
            words[0] = "คุณ :";
            message = string.Empty;
            foreach(string w in words)
            {
                message += w;
            }
        }
        
        Messenger.Broadcast<string>("RECEIVE_MESSAGE", message);
    }

    /// <summary>
    /// Admin messages and moderator messages both go out under the same ADMIN_MESSAGE event.
    /// </summary>
    void OnAdMinMessage(BaseEvent e)
    {
        Messenger.Broadcast<string>("ADMIN_MESSAGE", (string)e.Params["message"]);
    }

    void OnModeratorMessage(BaseEvent e)
    {
        Messenger.Broadcast<string>("ADMIN_MESSAGE", (string)e.Params["message"]);
    }

    /// <summary>
    /// The request carries the sender's seat id, the target seat id and the emoticon id; the
    /// server's SEND_EMOTION reply drives the display.
    /// </summary>
    void OnSendEmoticon(int emoId,int seatId)
    {
       Seat seat = SeatRemote(sfs.MySelf);
        if (seat != null)
        {
            var objOut = new SFSObject();
            objOut.PutInt("sender", seat.seatId);
            objOut.PutInt("recieve", seatId);
            objOut.PutInt("emo_id", emoId);
            sfs.Send(new ExtensionRequest("SEND_EMOTION", objOut, this.gameRoom));
        }
    }

    /// <summary>
    /// Sends the local seat id, the target seat id and the amount; the server's SEND_CHIP_TO_PLAYER
    /// reply applies the change through OnRecieveChipToMe.
    /// </summary>
    void OnSendChipToPlayer(int amount, int seatId)
    {
        Seat seat = SeatRemote(sfs.MySelf);
        if (seat != null)
        {
            var objOut = new SFSObject();
            objOut.PutInt("sender", seat.seatId);
            objOut.PutInt("recieve", seatId);
            objOut.PutInt("chipAmount", amount);
            sfs.Send(new ExtensionRequest("SEND_CHIP_TO_PLAYER", objOut, this.gameRoom));
        }
    }

    /// <summary>
    /// Works on seat ids. If the local seat 2 sends 300 to seat 4, it gets -300 and seat 4 gets
    /// +300; sending to oneself gives 0. The two-argument SetCurrency gets the new and old balances
    /// before Player is updated.
    /// </summary>
    void OnRecieveChipToMe(int sendId,int recieveId,int amount)
    {
        Seat seat = SeatRemote(sfs.MySelf);
        if (seat != null)
        {
            if(seat.seatId == sendId)
                amount = seat.seatId == recieveId ? 0 : -amount;
            if(seat.seatId == recieveId || seat.seatId == sendId)
            {
                seat.SetCurrency(Player.Instance.currencyAmount + amount, Player.Instance.currencyAmount);
                Player.Instance.UpdateCurrencyAmount(amount);
                seat.SetCurrency(Player.Instance.currencyAmount);
                UpDateMyCurrency();
            }
        }
    }


    /// <summary>
    /// Waits two seconds, then sends the announcement to an extension request with no room
    /// attached.
    /// </summary>
    IEnumerator ServerShoutReward(string message)
    {
        yield return new WaitForSeconds(2);
        var objOut = new SFSObject();
        objOut.PutUtfString("message",message);
        sfs.Send(new ExtensionRequest("ADMIN_SHOUT_MESSAGE", objOut));

    }

    #endregion

    #region system listener

    /// <summary>
    /// The LEAVE_ROOM broadcast reaches OnLeaveRoom, which this class registered in Start.
    /// </summary>
    void OnRequestLogout()
    {
        sfs.Send(new LogoutRequest());
        Messenger.Broadcast("LEAVE_ROOM");
    }

    void OnUpdateProfile()
    {
    }

    /// <summary>
    /// A purchase changes the seat only when its currency matches the table's: isGold 1 counts for
    /// GOLD, anything else for CHIP. The seat is set to Player plus the purchase, and
    /// UpDateMyCurrency then copies that value back into Player.
    /// </summary>
    void OnBuyChipComplete(ISFSObject objIn)
    {
        int _isGold = objIn.GetInt("isGold");
        int _num = objIn.GetInt("num");
        Seat seat = SeatRemote(sfs.MySelf);
        if (seat != null)
        {
            if (GameManager.instance.currency == "CHIP" && _isGold != 1)
            {

                seat.SetCurrency(Player.Instance.currencyAmount + _num);
                UpDateMyCurrency();
            }
            if (GameManager.instance.currency == "GOLD" && _isGold == 1)
            {
                seat.SetCurrency(Player.Instance.currencyAmount + _num);
                UpDateMyCurrency();
            }

        }
    }


    /// <summary>
    /// Compares seat ids, and returns false whenever there is no local seat.
    /// </summary>
    bool SeatIsMine(Seat seatTarget, Seat seatMe)
    {
        if (seatMe != null)
        {
            if (seatTarget.seatId == seatMe.seatId)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }


    #endregion

    #region unitySystem
    /// <summary>
    /// Skipped while the share dialog or a purchase is open. Otherwise it runs on both pausing and
    /// resuming: it logs out, sets the server status, disconnects and leaves the room.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (FacebookEx.Instance.isShareDialog)
        {
            return;
        }
        if (GameManager.instance.isPurchase)
        {
            return;
        }
        Player.Instance.LogoutByLeaveRoom();
        Player.Instance.serverStatus = "LOGIN_TO_CURRENCY";
        if (pauseStatus)
        {

        }
        else
        {
            GameManager.instance.isPurchase = false;
        }
        sfs.Disconnect();
        if (!sfs.IsConnected)
        {
        }
        OnLeaveRoom();
    }

    void OnApplicationQuit()
    {
        sfs.Send(new LogoutRequest());
    }

    void OnLogout(BaseEvent e)
    {

    }

    void OnConnection(BaseEvent e)
    {
    }

    void OnConnectionRerty(BaseEvent e)
    {
  
    }

    void OnConnectionResume(BaseEvent e)
    {
       
    }

    void OnUpdateRanking()
    {
        
    }

    /// <summary>
    /// Subtracts the amount only when the transfer's currency matches the table currency and the
    /// local player is seated; the result then flows to the seat and to the published currency.
    /// </summary>
    void OnTranferCallbackComplete(int amount,bool _isGold)
    {
        Debug.Log("TranferCallback");
        var _Currency = _isGold ? "GOLD" : "CHIP";
        Seat seat = SeatRemote(sfs.MySelf);
        if (GameManager.instance.currency == _Currency && seat != null)
        {
            Player.Instance.UpdateCurrencyAmount(-amount);
            seat.SetCurrency(Player.Instance.currencyAmount);
            UpDateMyCurrency();
        }
    }

    #endregion


}
