/*
 * Connects this Unity client to a Socket.IO game server and turns server events into calls on the
 * table's gameplay, UI and sound singletons, and local actions into outgoing events. Start
 * registers one handler per event name and then, a second later, announces the user. A
 * CONNECTION_CONFIRMATION reply starts a public table join or a private table create or join,
 * chosen from saved PlayerPrefs. The table ID received on joining is kept in miTableID, and nearly
 * every later handler drops events whose table ID differs from it. Most handlers that move the
 * turn end in NextHandLocalSimulation, which hands the turn to a seat or closes the game.
 */
using System.Collections;
using System.Collections.Generic;
using SocketIO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NetworkInterfaceHandler : MonoBehaviour
{
    /// <summary>
    /// Socket used for every Emit and every On registration below, so it must be assigned before
    /// Start runs.
    /// </summary>
    public SocketIOComponent socket;
    /// <summary>
    /// Backing field for Instance, set in Awake; if more than one component of this type exists,
    /// the last one to wake is the one returned.
    /// </summary>
    private static NetworkInterfaceHandler minstance;
    
    //This variable will be used to check whether the network info which gets received is for the player who is in the particular tableId or not
    private int miTableID = -1;

    /// <summary>
    /// Connection state written by SendEventCheckInternetConnection, IConnectionCheck and
    /// OnConnectionWorking; until one of them runs it holds the enum's default value, which
    /// IConnectionCheck treats like Checking.
    /// </summary>
    private eConnectionStatus meConnectionStatus;
    
    /// <summary>
    /// Popup created in Start and set to Checking there, then switched to Working by the join
    /// handlers and by IOnConnectionWorking on a public table.
    /// </summary>
    public ConnectionFailureHandler _connectionFailureHandler;
    private bool mbConnectionWorking;

    void Awake()
    {
        // Set in Awake rather than Start so that other components' Start methods can already reach
        // this object through Instance.
        minstance = this;
    }

    // Use this for initialization
    void Start()
    {

		// Keeps the device screen awake during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;		
        // The coroutine's first step is a one-second wait, so USER_CONNECT goes out only after all
        // the handlers registered below are in place.
        StartCoroutine(IConnectToServer());
        // The popup is loaded before any handler can run, because the join handlers read
        // _connectionFailureHandler.gameObject without a null check.
        _connectionFailureHandler = UICanvasHandler.Instance.LoadScreen("Canvas_ConnectionFailurePopup", null, true).GetComponent<ConnectionFailureHandler>();

        _connectionFailureHandler.SetState(eConnectionStatus.Checking);
        // Each event name must match the server's spelling exactly; an event with no registration
        // here is not handled by this component.
        socket.On("ON_VERSION_EXPIRED", OnReceivingVersionDateExpired);
        socket.On("USER_CONNECTED", OnUserConnected);
        socket.On("CONNECTION_CONFIRMATION", OnConnectionWorking);
        socket.On("SELF_ON_TABLE_JOIN", OnCallbackPlayerJoiningTable);
        socket.On("ON_PLAYER_JOINING_TABLE", OnUserJoiningTable);
        socket.On("USER_DISCONNECTED", OnUserDisconnected);
        socket.On("ON_SOME_PLAYER_LOST_CONNECTION", OnReceivingSomePlayerLostConnection);
        socket.On("ON_SOME_PLAYER_CONNECTING_BACK_AFTER_CON_LOST", OnReceivingSomePlayerConBackAfterConLost);
        socket.On("ON_GAME_STARTED", OnGameStarted);
        socket.On("ON_COUNTDOWN_TO_GAME_STARTED", OnCountDownToGame);
        socket.On("ON_SOMEPLAYER_STEP_TAKEN", OnSomePlayerStepTaken);
        socket.On("ON_RECEIVING_FORCED_SIDE_SHOW", OnPlayerForcedSideShow);
        socket.On("ON_RECEIVING_NORMAL_SIDE_SHOW_REQUEST", OnPlayerNormalSideShowRequest);
        socket.On("ON_RECEIVING_NORMAL_SIDE_SHOW_ACCEPTANCE", OnPlayerNormalShowAcceptance);
        socket.On("ON_RECEIVING_NORMAL_SIDE_SHOW_REJECTED", OnPlayerNormalShowRejected);
        socket.On("ON_RECEIVING_NORMAL_SIDE_SHOW_IGNORED", OnPlayerNormalShowIgnored);
        socket.On("ON_SOMEPLAYER_TIMEOUT", OnTimeOutAtActiveHand);
        socket.On("CURRENT_TABLE_STATUS", OnCurrentStatusUpdate);
        socket.On("ON_PLAYER_WINNING_TABLE", OnAwardingWinner);
        socket.On("ON_USER_CHAT_MESSAGE", OnReceiveChatMessage);
        socket.On("SELF_ON_PRIVATE_TABLE_FULL", OnPrivateTableFull);
        socket.On("SELF_ON_PRIVATE_TABLE_NOT_FOUND", OnPrivateTableNotFound);
        socket.On("SELF_ON_PRIVATE_TABLE_CREATED", OnPrivateTableNameReceived);
    }

    public void OnReceivingVersionDateExpired(SocketIOEvent socketEvent)
    {
        UICanvasHandler.Instance.LoadScreen("VersionMismatch", null, true);
    }

    /// <summary>
    /// On quit a leave event is sent with the current table and self seat, even when no table was
    /// joined and miTableID is still -1.
    /// </summary>
    void OnApplicationQuit()
    {
        SendEventLeaveTable();
    }

    public int tableID
    {
        get { return miTableID; }
        set { miTableID = value; }
    }

    /// <summary>
    /// Runs only on resume (pause false): the server is sent the current table ID and table type so
    /// it can report the table's state again.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            Dictionary<string, string> UpdateStatusData = new Dictionary<string, string>();
            UpdateStatusData["tableID"] = string.Empty + miTableID;
            UpdateStatusData["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
            socket.Emit("UPDATE_TABLE_STATUS", new JSONObject(UpdateStatusData));
        }
    }

    /// <summary>
    /// Global access point used by other components; it is null until Awake has run.
    /// </summary>
    public static NetworkInterfaceHandler Instance
    {
        get { return minstance; }
    }

    /// <summary>
    /// Lost-connection events are keyed by lowercase "tableID" and "seatingIndex", unlike the
    /// side-show events, which use "TableID" and "SeatingId".
    /// </summary>
    public void OnReceivingSomePlayerLostConnection(SocketIOEvent socketEvent)
    {
        int iPlayerTableId = (int)socketEvent.data.GetField("tableID").f;

        Debug.Log("***** Player lost connection cur table id : " + miTableID + " incoming : " + iPlayerTableId);
        // Events for any other table are ignored, so a player who has not joined yet (miTableID
        // -1) reacts to none of them.
        if (iPlayerTableId != miTableID)
            return;

        int iSeatingId = (int)socketEvent.data.GetField("seatingIndex").f;
        TeenPattiGameplayHandler.Instance.OnConnectionLostOfSomePlayer(iSeatingId);
    }

    public void OnReceivingSomePlayerConBackAfterConLost(SocketIOEvent socketEvent)
    {
        int iPlayerTableId = (int)socketEvent.data.GetField("tableID").f;
        Debug.Log("************** Some player connecting back after con lost : " + iPlayerTableId);

        if (iPlayerTableId != miTableID)
            return;

        int iSeatingId = (int)socketEvent.data.GetField("seatingIndex").f;
        TeenPattiGameplayHandler.Instance.OnConnectingBackOfSomePlayerAfterLostCon(iSeatingId);
    }

    /// <summary>
    /// Reports the self seat to the server after a reconnect; waiting for the end of the frame
    /// means the seat is read after the frame's other updates have run.
    /// </summary>
    private IEnumerator ISendEventOnConnectingBackToServer()
    {
        yield return new WaitForEndOfFrame();

        Dictionary<string, string> data = new Dictionary<string, string>();
        data["tableID"] = string.Empty + miTableID;
        data["SeatingId"] = string.Empty + TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID;
        socket.Emit("ON_PLAYER_CONNECTING_BACK_TO_SERVER", new JSONObject(data));
    }

    public void SendEventPlayerConnectionPing()
    {
    }

    public void OnReceivingConnectionConfirmationPing(SocketIOEvent socketEvent)
    {
    }

    public void SendEventOnDisconnecting(SocketIOEvent socketEvent)
    {
    }

    /// <summary>
    /// Emits the local "connect" event only while no table has been assigned, that is while
    /// miTableID is still -1.
    /// </summary>
    public void SendEventOnConnecting(SocketIOEvent socketEvent)
    {
        if (miTableID == -1)
        {
            socket.EmitEvent("connect");
        }
    }

    /// <summary>
    /// The one-second wait lets Start finish registering handlers before the server is told that
    /// the user has connected.
    /// </summary>
    IEnumerator IConnectToServer()
    {
        yield return new WaitForSeconds(1);
        socket.Emit("USER_CONNECT");
        yield return new WaitForSeconds(0.1f);
    }

    public void ConnectToServer()
    {
    }

    /// <summary>
    /// Asks the server to start the pre-game countdown at the end of the current frame.
    /// </summary>
    IEnumerator IStartGame()
    {
        yield return new WaitForEndOfFrame();

        socket.Emit("START_COUNTDOWN_TO_GAME");
        Debug.Log("-------- Countdown called ----------");
    }

    /// <summary>
    /// The ActiveHand value is not the current seat but the one GetNextSeatingID returns for it, so
    /// the server is told which seat plays next.
    /// </summary>
    IEnumerator ISendEventSetCurrentActiveHand(ePlayerStepType playerStep)
    {
        yield return new WaitForEndOfFrame();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["tableID"] = string.Empty + miTableID;
        data["ActiveHand"] = string.Empty + TeenPattiGameplayHandler.Instance.GetNextSeatingID(TeenPattiGameplayHandler.Instance.getCurrentHandPlayer()._iNetworkSeatingPositionID);
        socket.Emit("ON_SET_ACTIVE_HAND", new JSONObject(data));
    }

    /// <summary>
    /// The server reports that a side-show request got no answer; the turn is handed straight to
    /// the seat in SeatingId.
    /// </summary>
    private void OnPlayerNormalShowIgnored(SocketIOEvent socketEvent)
    {
        int iIncomingTableId = (int)socketEvent.data.GetField("TableID").f;
        Debug.Log("************** cur table id : " + miTableID + " incoming : " + iIncomingTableId);

        if (iIncomingTableId != miTableID)
            return;

        int iSeatingId = (int)socketEvent.data.GetField("SeatingId").f;
        Debug.Log(" ----------------------------- On Ignored side show acceptance from the server ----- " + iSeatingId);

        NextHandLocalSimulation(iSeatingId);
    }

    /// <summary>
    /// Passes both seats of a rejected side show to the gameplay handler; SeatingId is the
    /// requester and seatingIdOfOtherPlayer the one asked.
    /// </summary>
    private void OnPlayerNormalShowRejected(SocketIOEvent socketEvent)
    {
        int iIncomingTableId = (int)socketEvent.data.GetField("TableID").f;
        Debug.Log("************** cur table id : " + miTableID + " incoming : " + iIncomingTableId);

        if (iIncomingTableId != miTableID)
            return;

        Debug.Log(" ----------------------------- Received side show acceptance from the server -----------------------");
        int iSeatingId = (int)socketEvent.data.GetField("SeatingId").f;
        int iSeatingIdOfTheOtherPlayer = (int)socketEvent.data.GetField("seatingIdOfOtherPlayer").f;
        TeenPattiGameplayHandler.Instance.OnReceivingNormalShowRejected(iSeatingId, iSeatingIdOfTheOtherPlayer);
    }

    /// <summary>
    /// Same payload as a rejection plus playerWins, which picks which of the two seats won the
    /// comparison.
    /// </summary>
    private void OnPlayerNormalShowAcceptance(SocketIOEvent socketEvent)
    {
        int iIncomingTableId = (int)socketEvent.data.GetField("TableID").f;
        Debug.Log("************** cur table id : " + miTableID + " incoming : " + iIncomingTableId);

        if (iIncomingTableId != miTableID)
            return;

        Debug.Log(" ----------------------------- Received side show acceptance from the server -----------------------");
        int iSeatingId = (int)socketEvent.data.GetField("SeatingId").f;
        int iSeatingIdOfTheOtherPlayer = (int)socketEvent.data.GetField("seatingIdOfOtherPlayer").f;

        int iPlayerWhoWon = (int)socketEvent.data.GetField("playerWins").f;
        // Only a value of exactly 1 counts as true; 0, 2 or any other value gives false.
        if (iPlayerWhoWon == 1)
            TeenPattiGameplayHandler.Instance.OnReceivingNormalShowAcceptance(iSeatingId, iSeatingIdOfTheOtherPlayer, true);
        else
            TeenPattiGameplayHandler.Instance.OnReceivingNormalShowAcceptance(iSeatingId, iSeatingIdOfTheOtherPlayer, false);
    }

    /// <summary>
    /// Incoming side-show request between two seats; the gameplay handler is told first and the
    /// sound is played after it.
    /// </summary>
    void OnPlayerNormalSideShowRequest(SocketIOEvent socketEvent)
    {
        int iIncomingTableId = (int)socketEvent.data.GetField("TableID").f;
        Debug.Log("************** cur table id : " + miTableID + " incoming : " + iIncomingTableId);

        if (iIncomingTableId != miTableID)
            return;

        Debug.Log(" ----------------------------- Received side show from the server -----------------------");
        int iSeatingId = (int)socketEvent.data.GetField("SeatingId").f;
        int iSeatingIdOfTheOtherPlayer = (int)socketEvent.data.GetField("seatingIdOfOtherPlayer").f;
        TeenPattiGameplayHandler.Instance.OnSomePlayerNormalSideShow(iSeatingId, iSeatingIdOfTheOtherPlayer);

        SoundsHandler.instance.PlaySound(eSoundEventType.SideShow);
    }

    /// <summary>
    /// A forced side show arrives already decided: playerWins 1 gives true and any other value
    /// false, and the ForcedShow sound follows.
    /// </summary>
    void OnPlayerForcedSideShow(SocketIOEvent socketEvent)
    {
        int iIncomingTableId = (int)socketEvent.data.GetField("TableID").f;
        Debug.Log("************** cur table id : " + miTableID + " incoming : " + iIncomingTableId);

        if (iIncomingTableId != miTableID)
            return;

        Debug.Log(" Received side show from the server");
        int iSeatingId = (int)socketEvent.data.GetField("SeatingId").f;
        int iSeatingIdOfTheOtherPlayer = (int)socketEvent.data.GetField("seatingIdOfOtherPlayer").f;
        int iPlayerWhoWon = (int)socketEvent.data.GetField("playerWins").f;
        if (iPlayerWhoWon == 1)
            TeenPattiGameplayHandler.Instance.OnSomePlayerForcedSideShow(iSeatingId, iSeatingIdOfTheOtherPlayer, true);
        else
            TeenPattiGameplayHandler.Instance.OnSomePlayerForcedSideShow(iSeatingId, iSeatingIdOfTheOtherPlayer, false);

        SoundsHandler.instance.PlaySound(eSoundEventType.ForcedShow);
    }

    /// <summary>
    /// Sends the current hand player's side-show request; the seat is read from
    /// getCurrentHandPlayer at frame end, so it must not be null by then.
    /// </summary>
    IEnumerator ISendEventNormalSideShow()
    {
        yield return new WaitForEndOfFrame();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["tableID"] = string.Empty + miTableID;
        data["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
        data["SeatingId"] = string.Empty + TeenPattiGameplayHandler.Instance.getCurrentHandPlayer()._iNetworkSeatingPositionID;
        socket.Emit("ON_NORMAL_SIDE_SHOW", new JSONObject(data));

        Debug.Log("Sent Side Show to the server");
    }

    public void SendEventNormalSideShow()
    {
        StartCoroutine(ISendEventNormalSideShow());
    }

    /// <summary>
    /// The reply goes out only while some seat is recorded as the side-show sender (not -1); the
    /// log line below runs in both cases.
    /// </summary>
    IEnumerator ISendEventNormalSideShowReject()
    {
        yield return new WaitForEndOfFrame();
        if (TeenPattiGameplayHandler.Instance._iPlayerWhoHaveSentSideShow != -1)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["tableID"] = string.Empty + miTableID;
            data["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
            // Roles are swapped relative to the request: self becomes the other player and the
            // requester is sent as SeatingId, matching what the incoming events expect.
            data["seatingIdOfOtherPlayer"] = string.Empty + TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID;
            data["SeatingId"] = string.Empty + TeenPattiGameplayHandler.Instance._iPlayerWhoHaveSentSideShow;
            socket.Emit("ON_NORMAL_SIDE_SHOW_REJECTED", new JSONObject(data));
        }

        Debug.Log("Sent Side Show Reject to the server");
    }

    public void SendEventNormalSideShowRejected()
    {
        StartCoroutine(ISendEventNormalSideShowReject());
    }

    /// <summary>
    /// Acceptance follows the same rule and layout as the rejection but uses a different event
    /// name.
    /// </summary>
    IEnumerator ISendEventNormalSideShowAcceptance()
    {
        yield return new WaitForEndOfFrame();
        if (TeenPattiGameplayHandler.Instance._iPlayerWhoHaveSentSideShow != -1)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["tableID"] = string.Empty + miTableID;
            data["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
            data["seatingIdOfOtherPlayer"] = string.Empty + TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID;
            data["SeatingId"] = string.Empty + TeenPattiGameplayHandler.Instance._iPlayerWhoHaveSentSideShow;
            socket.Emit("ON_NORMAL_SIDE_SHOW_ACCEPTED", new JSONObject(data));
        }

        Debug.Log("Sent Side Show Acceptance to the server");
    }

    public void SendEventNormalSideShowAcceptance()
    {
        StartCoroutine(ISendEventNormalSideShowAcceptance());
    }

    /// <summary>
    /// Forced show uses the same payload as the normal side-show request, keyed to the current hand
    /// player.
    /// </summary>
    IEnumerator ISendEventForceShow()
    {
        yield return new WaitForEndOfFrame();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["tableID"] = string.Empty + miTableID;
        data["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
        data["SeatingId"] = string.Empty + TeenPattiGameplayHandler.Instance.getCurrentHandPlayer()._iNetworkSeatingPositionID;
        socket.Emit("ON_FORCED_SIDE_SHOW", new JSONObject(data));

        Debug.Log("Sent Side Show to the server");
    }

    public void SendEventForceShow()
    {
        StartCoroutine(ISendEventForceShow());
    }

    /// <summary>
    /// Packs a given seat after a side show, with a three-second wait so the side-show result can
    /// be shown first.
    /// </summary>
    IEnumerator IPackThePlayer(int seatingIdOfThePlayer)
    {
        yield return new WaitForSeconds(3.0f);
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["tableID"] = string.Empty + miTableID;
        data["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
        data["SeatingId"] = string.Empty + seatingIdOfThePlayer;
        // Pack is sent with movetonexthand 0, so, unlike SendEventPlayerAction, this step does not
        // ask the server to move the turn.
        data["step_type"] = string.Empty + (int)ePlayerStepType.Pack;
        data["chips_on_chaal"] = string.Empty + TeenPattiGameplayHandler.Instance.ChipsPerHand;
        data["movetonexthand"] = string.Empty + 0;
        // -100 marks a normal step; 100 marks a request that only passes the active hand.
        data["onlypasstheactivehand"] = string.Empty + (-100);
        socket.Emit("ON_PLAYER_STEP_TAKEN", new JSONObject(data));
    }

    public void PackPlayerForSideShows(int seatingIDofThePlayerToBePacked)
    {
        StartCoroutine(IPackThePlayer(seatingIDofThePlayerToBePacked));
    }

    /// <summary>
    /// Same payload as SendEventPlayerAction, but built at the end of the frame; it has no null
    /// check on the current hand player.
    /// </summary>
    IEnumerator ISendEventPlayerAction(ePlayerStepType playerStep, bool bOnlyPassActiveHand)
    {
        yield return new WaitForEndOfFrame();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["tableID"] = string.Empty + miTableID;
        data["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
        data["SeatingId"] = string.Empty + TeenPattiGameplayHandler.Instance.getCurrentHandPlayer()._iNetworkSeatingPositionID;
        data["step_type"] = string.Empty + (int)playerStep;
        data["chips_on_chaal"] = string.Empty + TeenPattiGameplayHandler.Instance.ChipsPerHand;
        data["movetonexthand"] = string.Empty + 1;
        if (bOnlyPassActiveHand)
        {
            Debug.Log(" Sent pass hand only ");
            data["onlypasstheactivehand"] = string.Empty + 100;
        }

        else
        {
            Debug.Log(" Normal Step ");
            data["onlypasstheactivehand"] = string.Empty + (-100);
        }

        socket.Emit("ON_PLAYER_STEP_TAKEN", new JSONObject(data));
    }

    /// <summary>
    /// Sends the current hand player's step at once; if no hand player is set, nothing is sent.
    /// </summary>
    public void SendEventPlayerAction(ePlayerStepType playerStep, bool bOnlyPassActiveHand = false)
    {
        if (TeenPattiGameplayHandler.Instance.getCurrentHandPlayer() == null)
            return;

        Dictionary<string, string> data = new Dictionary<string, string>();
        data["tableID"] = string.Empty + miTableID;
        data["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
        data["SeatingId"] = string.Empty + TeenPattiGameplayHandler.Instance.getCurrentHandPlayer()._iNetworkSeatingPositionID;
        data["step_type"] = string.Empty + (int)playerStep;
        data["chips_on_chaal"] = string.Empty + TeenPattiGameplayHandler.Instance.ChipsPerHand;
        // movetonexthand 1 asks the server to advance the turn after this step.
        data["movetonexthand"] = string.Empty + 1;
        // With bOnlyPassActiveHand the step is marked 100 so the server can treat it as a turn
        // pass only; otherwise it is marked -100.
        if (bOnlyPassActiveHand)
        {
            Debug.Log(" Sent pass hand only ");
            data["onlypasstheactivehand"] = string.Empty + 100;
        }

        else
        {
            Debug.Log(" Normal Step ");
            data["onlypasstheactivehand"] = string.Empty + (-100);
        }

        socket.Emit("ON_PLAYER_STEP_TAKEN", new JSONObject(data));
    }

    /// <summary>
    /// Leave payload carries the table, table type and self seat; it is also sent from
    /// OnApplicationQuit and when chips run short in OnCountDownToGame.
    /// </summary>
    public void SendEventLeaveTable()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["tableID"] = string.Empty + miTableID;
        data["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
        data["seatingIndex"] = string.Empty + TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID;

        socket.Emit("ON_LEAVE_TABLE", new JSONObject(data));
    }

    /// <summary>
    /// One-second timeout: if no confirmation has set the status to Working by then, the status
    /// becomes Not_Connected.
    /// </summary>
    IEnumerator IConnectionCheck()
    {
        yield return new WaitForSeconds(1);
        // Comparing with 0 catches the enum's default value, which the field holds before any
        // check has run.
        if ((meConnectionStatus == 0) ||
            (meConnectionStatus == eConnectionStatus.Checking))
        {
            meConnectionStatus = eConnectionStatus.Not_Connected;
        }

    }

    /// <summary>
    /// A connection that is already Working stays Working while the new check runs; any other state
    /// goes back to Checking.
    /// </summary>
    public void SendEventCheckInternetConnection()
    {
        socket.Emit("ON_CHECK_CONNECTION");

        if (meConnectionStatus != eConnectionStatus.Working)
            meConnectionStatus = eConnectionStatus.Checking;

        StartCoroutine(IConnectionCheck());
    }

    /// <summary>
    /// Runs a quarter second after the server confirms the connection and picks the table request
    /// from saved preferences: 0 in PrefNameIsPrivateTable means a public table.
    /// </summary>
    IEnumerator IOnConnectionWorking()
    {
        yield return new WaitForSeconds(0.25f);
        int isPrivateTable = PlayerPrefs.GetInt(GameConstants.PrefNameIsPrivateTable);
        if (isPrivateTable == 0)
        {
            _connectionFailureHandler.SetState(eConnectionStatus.Working);
            Dictionary<string, string> TableJoinData = new Dictionary<string, string>();
            TableJoinData["name"] = CFacebookHelper.Instance._PlayerName;
            // -100 is sent as tableID because no table is known yet; the server's
            // SELF_ON_TABLE_JOIN reply supplies the real ID.
            TableJoinData["tableID"] = string.Empty + (-100);
            // The boot value sent is twice the stored one; a stored 50 is sent as "100".
            TableJoinData["bootValue"] = string.Empty + (SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart * 2);
            TableJoinData["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
            TableJoinData["facebookID"] = SelfPlayerProfileDataHandler.Instance.getPlayerID();
            TableJoinData["currentversion"] = GameConstants.CurrentVersion;
            socket.Emit("ON_TABLE_JOIN", new JSONObject(TableJoinData));
        }
        else
        {
            // 1 means create a private table with the saved boot value; any other value means join
            // the saved table name.
            int iPrivateTableState = PlayerPrefs.GetInt(GameConstants.PrefNameIsCreatingPrivateOrJoining);

            if (iPrivateTableState == 1)
            {
                //Create
                SendEventPrivateTableCreate(PlayerPrefs.GetString(GameConstants.PrefNamePrivateTableBootValue));
            }
            else
            {
                //Join
                SendEventPrivateTableJoin(PlayerPrefs.GetString(GameConstants.PrefNamePrivateTableName));
            }
        }
    }

    /// <summary>
    /// Marks the connection Working, so a pending IConnectionCheck does not change it when its wait
    /// ends, then starts the table request.
    /// </summary>
    void OnConnectionWorking(SocketIOEvent socketEvent)
    {
        meConnectionStatus = eConnectionStatus.Working;
        StopCoroutine(IConnectionCheck());
        StartCoroutine(IOnConnectionWorking());
    }

    /// <summary>
    /// Rejoins with the current table ID instead of -100; the remaining fields match the public
    /// join in IOnConnectionWorking.
    /// </summary>
    public void SendEventJoinTable()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["name"] = CFacebookHelper.Instance._PlayerName;
        // Instance.tableID reads the singleton's miTableID, which is this object's own value when
        // only one handler exists.
        data["tableID"] = string.Empty + Instance.tableID;
        data["bootValue"] = string.Empty + (SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart * 2);
        data["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
        data["facebookID"] = SelfPlayerProfileDataHandler.Instance.getPlayerID();
        data["currentversion"] = GameConstants.CurrentVersion;
        socket.Emit("ON_TABLE_JOIN", new JSONObject(data));
    }

    /// <summary>
    /// Chat is tagged with table, type and self seat so receivers can find the sender's seat.
    /// </summary>
    public void SendEventChatMessage(string strMessage)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["tableID"] = string.Empty + miTableID;
        data["tableType"] = string.Empty + (int)SelfPlayerProfileDataHandler.Instance.TableType;
        data["seatingIndex"] = string.Empty + TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID;
        data["message"] = strMessage;
        socket.Emit("RECEIVE_USER_CHAT_MESSAGE", new JSONObject(data));
    }

    /// <summary>
    /// Only messages for the current table are shown, attributed to the seat the server names.
    /// </summary>
    void OnReceiveChatMessage(SocketIOEvent socketEvent)
    {
        int iPlayerTableId = (int)socketEvent.data.GetField("TableID").f;

        if (iPlayerTableId != miTableID)
            return;
        // The seat index is parsed from its string form. int.Parse throws if the server sends the
        // seat as a number, because .str would not hold it.
        string msg = socketEvent.data.GetField("message").str;

        string seats = socketEvent.data.GetField("seatingIndex").str;
        int iIndex = int.Parse(seats);
        TeenPattiGameplayHandler.Instance.OnReceiveChatMessage(iIndex, msg);
    }

    public void SendEventResetTable()
    {
        socket.Emit("ON_RESET_TABLE");
    }

    /// <summary>
    /// Private join sends the table name and the local player ID as tableOwnerID.
    /// </summary>
    IEnumerator ISendEventPrivateTableJoin(string strTabelID)
    {
        yield return new WaitForEndOfFrame();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["name"] = CFacebookHelper.Instance._PlayerName;
        data["tableName"] = strTabelID;
        data["tableOwnerID"] = SelfPlayerProfileDataHandler.Instance.getPlayerID();
        socket.Emit("ON_PRIVATE_TABLE_JOIN", new JSONObject(data));
    }

    /// <summary>
    /// Private create sends the boot value as saved, as a string, with no doubling.
    /// </summary>
    IEnumerator ISendEventPrivateTableCreate(string strBootValue)
    {
        yield return new WaitForEndOfFrame();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["name"] = CFacebookHelper.Instance._PlayerName;
        data["bootValue"] = strBootValue;
        data["tableOwnerID"] = SelfPlayerProfileDataHandler.Instance.getPlayerID();
        socket.Emit("ON_PRIVATE_TABLE_CREATE", new JSONObject(data));
    }

    public void SendEventPrivateTableCreate(string strBootValue)
    {
        StartCoroutine(ISendEventPrivateTableCreate(strBootValue));
    }

    public void SendEventPrivateTableJoin(string strTabelID)
    {
        StartCoroutine(ISendEventPrivateTableJoin(strTabelID));
    }

    /// <summary>
    /// Does nothing when no ConnectionFailureHandler instance exists; otherwise shows the
    /// full-table state and the server's message.
    /// </summary>
    public void OnPrivateTableFull(SocketIOEvent socketEvent)
    {
        if (ConnectionFailureHandler.Instance != null) {
            ConnectionFailureHandler.Instance.SetState(eConnectionStatus.PrivateTable_Full);
            ConnectionFailureHandler.Instance.SetPrivateTableState(socketEvent.data.GetField("tableFullMessage").str);
        }
    }
    
    /// <summary>
    /// Reads the same "tableFullMessage" field as the full-table case, but writes it straight into
    /// the popup's status text.
    /// </summary>
    public void OnPrivateTableNotFound(SocketIOEvent socketEvent)
    {
        if (ConnectionFailureHandler.Instance != null) {
            ConnectionFailureHandler.Instance.SetState(eConnectionStatus.PrivateTable_NotFound);
            ConnectionFailureHandler.Instance._textConnectionResponseStatus.text = socketEvent.data.GetField("tableFullMessage").str;
        }
    }

    /// <summary>
    /// The GameArea canvas's GameAreaUI is stored on the gameplay handler before the private table
    /// name is shown on it.
    /// </summary>
    public void OnPrivateTableNameReceived(SocketIOEvent socketEvent)
    {
        TeenPattiGameplayHandler.Instance._gameAreaUiHandler = UICanvasHandler.Instance.GetActiveCanvasByName("GameArea").GetComponent<GameAreaUI>();
        // This check only guards a missing GameAreaUI component; the canvas lookup itself is used
        // without a check.
        if (TeenPattiGameplayHandler.Instance._gameAreaUiHandler != null)
        {
            TeenPattiGameplayHandler.Instance._gameAreaUiHandler.SetPrivateTableID(socketEvent.data.GetField("tableName").str);
        }
    }

    /// <summary>
    /// Reply to this client's own join, and the only place that sets miTableID from the server;
    /// unlike the other handlers it does not filter on table ID, because the incoming ID is the one
    /// being adopted.
    /// </summary>
    void OnCallbackPlayerJoiningTable(SocketIOEvent socketEvent)
    {
        // If the connection popup is open, switching it to Working tells it the join succeeded.
        if (_connectionFailureHandler.gameObject.activeSelf)
        {
            _connectionFailureHandler.SetState(eConnectionStatus.Working);
        }

        // Any game still shown is closed before the new table's state is applied, so old state
        // does not stay on screen.
        TeenPattiGameplayHandler.Instance.OnClosingCurrentGame(true);
        //joining a new table from disconnection
        int iIncomingTableId = (int)socketEvent.data.GetField("TableID").f;
        // From here on every filtered handler compares against this ID.
        miTableID = iIncomingTableId;

        string strPlayerID = socketEvent.data.GetField("id").ToString();

        int iSeatingId = (int)socketEvent.data.GetField("seatingIndex").f;

        int iTableState = (int)socketEvent.data.GetField("tableState").f;

        // ChipsPerHand comes as a string; a numeric JSON value makes long.Parse throw here.
        long iChipsPerHand = long.Parse(socketEvent.data.GetField("ChipsPerHand").str);
        Debug.Log("################ ---------------------------------------- chipsPerHand  : " + iChipsPerHand);
        TeenPattiGameplayHandler.Instance.ChipsPerHand = iChipsPerHand;

        // Every other-player slot is cleared and hidden so players from an earlier table do not
        // stay; the client list below fills the slots again.
        for (int iChildIndex = 0; iChildIndex < TeenPattiGameplayHandler.Instance._arrOtherPlayers.Count; iChildIndex++)
        {
            TeenPattiGameplayHandler.Instance._arrOtherPlayers[iChildIndex]._iNetworkSeatingPositionID = 0;
            TeenPattiGameplayHandler.Instance._arrOtherPlayers[iChildIndex].gameObject.SetActive(false);
            TeenPattiGameplayHandler.Instance._arrOtherPlayers[iChildIndex]._strFacebookID = string.Empty;
            TeenPattiGameplayHandler.Instance._arrOtherPlayers[iChildIndex]._textPlayerName.text = string.Empty;
        }

        //display & set the time counter 
        if (iTableState == (int)eTeenPattiGameState.Pre_Start_Counter)
        {
            // During the pre-start countdown the remaining time is shown and the same ChipsPerHand
            // figure is also stored as CoinsPerChaal.
            float fTimeCounterValue = socketEvent.data.GetField("countdownToStart").f;
            TeenPattiGameplayHandler.Instance.SetTimeCounterForGameStart(fTimeCounterValue);

            long coins = long.Parse(socketEvent.data.GetField("ChipsPerHand").str);
            TeenPattiGameplayHandler.Instance.CoinsPerChaal = coins;

        }

        // The profile ID field is optional; when absent an empty string is passed on.
        string strPlayerFacebookID = string.Empty;
        if (socketEvent.data.HasField("playerFacebookID"))
        {
            strPlayerFacebookID = socketEvent.data.GetField("playerFacebookID").str;
        }

        // A seat below 1 is only logged; the player is still added below.
        if (iSeatingId < 1)
        {
            Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ : "+iSeatingId);
            Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ : " + iSeatingId);
            Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ : " + iSeatingId);
            Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ : " + iSeatingId);
            Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^ : " + iSeatingId);
        }

        // Self is added with the server's "id" value as the name and a fixed 100000 chip figure.
        TeenPattiGameplayHandler.Instance.AddPlayerToTheTable(true, iSeatingId, strPlayerID, 100000, strPlayerFacebookID);

        //display other players to the self player
        List<JSONObject> arrPlayerInfos = socketEvent.data.GetField("clients").list;

        // Finds self in the client list; if self is not found the rotation below starts after
        // index 0.
        int iMyIndex = 0;
        for (int iIndex = 0; iIndex < arrPlayerInfos.Count; iIndex++)
        {
            if ((int)arrPlayerInfos[iIndex].GetField("seatingIndex").f == iSeatingId)
            {
                iMyIndex = iIndex;
                break;
            }
        }

        SoundsHandler.instance.PlaySound(eSoundEventType.PlayerJoin);
        // Walks the list once, starting after self and wrapping: with 4 clients and self at index
        // 1 the order is 2, 3, 0, 1, so seats are filled clockwise from self and self comes last.
        for (int iIndex = 0; iIndex < arrPlayerInfos.Count; iIndex++)
        {
            iMyIndex++;
            iMyIndex %= arrPlayerInfos.Count;

            string strPlayerName = arrPlayerInfos[iMyIndex].GetField("name").str;
            int iTempSeatingId = (int)arrPlayerInfos[iMyIndex].GetField("seatingIndex").f;
            strPlayerFacebookID = string.Empty;
            if (arrPlayerInfos[iMyIndex].HasField("playerFacebookID"))
            {
                strPlayerFacebookID = arrPlayerInfos[iMyIndex].GetField("playerFacebookID").str;
            }
            // Self and players whose state is LeftTable are skipped, so only seated others are
            // added.
            if (iSeatingId == iTempSeatingId || (int)arrPlayerInfos[iMyIndex].GetField("playerState").f == (int)ePlayerState.LeftTable)   //just to indicate that lobby is not considered a player
                continue;

            TeenPattiGameplayHandler.Instance.AddPlayerToTheTable(false, iTempSeatingId, strPlayerName, 100000, strPlayerFacebookID);
         }

        
	
        // In the post-show interval the joining player only sees a wait message.
        if ((int)socketEvent.data.GetField("tableState").f == (int)eTeenPattiGameState.Post_Counter_Show_Timer)
        {
             GameAreaUI.Instance.SetSideShowMessageForOthers(" New game is about to start.. please wait for few secs",new Color32(50,170,40,255));
        }

        // Joining mid-game: cards, table chips, game state, player states and the active hand are
        // all restored from this one event.
        if ((int)socketEvent.data.GetField("tableState").f == (int)eTeenPattiGameState.Playing_In_TimeCounter)
        {
            for (int i = 0; i < arrPlayerInfos.Count; i++)
            {
                //Cards
                List<JSONObject> arrCardJsons = arrPlayerInfos[i].GetField("arrCards").list;
                // Players with fewer than three cards are skipped, so a missing hand does not
                // index past the list.
                if (arrCardJsons.Count < 3)
                    continue;

                List<CardData> arrCards = new List<CardData>();

                CardData tempCard = CardsManager.Instance.getCardData((eCARD_TYPE)(int)arrCardJsons[0].GetField("type").f, (int)arrCardJsons[0].GetField("value").f);
                arrCards.Add(tempCard);
                tempCard = CardsManager.Instance.getCardData((eCARD_TYPE)(int)arrCardJsons[1].GetField("type").f, (int)arrCardJsons[1].GetField("value").f);
                arrCards.Add(tempCard);
                tempCard = CardsManager.Instance.getCardData((eCARD_TYPE)(int)arrCardJsons[2].GetField("type").f, (int)arrCardJsons[2].GetField("value").f);
                arrCards.Add(tempCard);

                TeenPattiGameplayHandler.Instance.OnReceivingCards(arrCards, (int)arrPlayerInfos[i].GetField("seatingIndex").f, true);
            }


            // The table total may carry a decimal part; everything from the first dot on is
            // dropped, so "300.5" gives 300. The second test holds whenever a dot is found.
            string strChipsOnCurrentHand = string.Empty + socketEvent.data.GetField("ChipsOnTable").str;
            int iIndexOfDot = strChipsOnCurrentHand.IndexOf(".");

            if (iIndexOfDot > -1 && iIndexOfDot <= strChipsOnCurrentHand.Length - 1)
            {
                strChipsOnCurrentHand = strChipsOnCurrentHand.Substring(0, iIndexOfDot);
            }
            long iChipsOnCurrentHand = long.Parse(strChipsOnCurrentHand);
            TeenPattiGameplayHandler.Instance.ChipsOnTheTable = iChipsOnCurrentHand;

            //cur game state
            eTeenPattiGameState eCurGameState = eTeenPattiGameState.Playing_In_TimeCounter;
            // Values from 0 to Destroy_Table_77 are cast and others fall back to
            // Playing_In_TimeCounter; inside this block the state equals Playing_In_TimeCounter in
            // both cases.
            if (iTableState > -1 && iTableState <= (int)eTeenPattiGameState.Destroy_Table_77)
                eCurGameState = (eTeenPattiGameState)iTableState;
            Debug.Log(" table state : " + iTableState + " game state : " + eCurGameState);
            TeenPattiGameplayHandler.Instance.OnStartNewGame(eCurGameState);
            SoundsHandler.instance.PlaySound(eSoundEventType.StartGame);

            //set active hand
            int iActiveHand = (int)socketEvent.data.GetField("ActiveHand").f;
            for (int k = 0; k < arrPlayerInfos.Count; k++)
            {
                int iPlayerIDOfInfo = (int)arrPlayerInfos[k].GetField("seatingIndex").f;

                int iPlayerState = (int)arrPlayerInfos[k].GetField("playerState").f;
                ePlayerState ePlayerStateLoc = ePlayerState.WaitingToJoinTheGame;
                // Only states strictly between WaitingToJoinTheGame and MaxPlayerStates are used
                // as sent; anything else, including WaitingToJoinTheGame itself and negatives,
                // becomes WaitingToJoinTheGame.
                if (iPlayerState > (int)ePlayerState.WaitingToJoinTheGame && iPlayerState < (int)ePlayerState.MaxPlayerStates)
                    ePlayerStateLoc = (ePlayerState)iPlayerState;

                if (iPlayerIDOfInfo == TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID)
                {
                    TeenPattiGameplayHandler.Instance._selfPlayerHandler.SetPlayerState(ePlayerStateLoc);
                }

                for (int i = 0; i < TeenPattiGameplayHandler.Instance._arrOtherPlayers.Count; i++)
                {
                    if (iPlayerIDOfInfo == TeenPattiGameplayHandler.Instance._arrOtherPlayers[i]._iNetworkSeatingPositionID)
                    {
                        TeenPattiGameplayHandler.Instance._arrOtherPlayers[i].SetPlayerState(ePlayerStateLoc);
                    }
                }
            }

            // Only logs when an other-player slot has the same seat as self; nothing is changed.
            for (int i = 0; i < TeenPattiGameplayHandler.Instance._arrOtherPlayers.Count; i++)
            {
                if (TeenPattiGameplayHandler.Instance._arrOtherPlayers[i]._iNetworkSeatingPositionID
                    == TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID)
                {
                    Debug.Log("########################## Issue is here of Player and others having same : " + TeenPattiGameplayHandler.Instance._arrOtherPlayers[i]._iNetworkSeatingPositionID + " index : " + i);
                }
            }

            // The turn is handed out last, after states are set, because NextHandLocalSimulation
            // only gives it to other seats in Playing_Active.
            NextHandLocalSimulation(iActiveHand);

            Debug.Log(" Init state inside");
        }

        else
        {
            // Outside a running game the start-hand display is hidden.
            StartHandPlayerDisplayHandler.Instance.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets up a fresh round: clears the old one, refills seats, deals cards, announces the first
    /// player and hands that player the turn three seconds later.
    /// </summary>
    void OnGameStarted(SocketIOEvent socketEvent)
    {
        Debug.Log("####################################### On Game Started Event Received --------------- : " + socketEvent.data);
                int iTableId = (int)socketEvent.data.GetField("TableID").f;
        // Events for other tables are dropped before anything on screen changes.
        if (iTableId != miTableID)
            return;

        //close open screens
        TeenPattiGameplayHandler.Instance.OnClosingCurrentGame(true);

        long iChipsPerHand = long.Parse(socketEvent.data.GetField("ChipsPerHand").str);
        Debug.Log("################ ---------------------------------------- chipsPerHand  : " + iChipsPerHand);
        
        TeenPattiGameplayHandler.Instance.ChipsPerHand = iChipsPerHand;

        // As in the join handlers, a decimal is cut off, so "1250.75" becomes 1250.
        long iChipsOnCurrentHand = long.Parse(socketEvent.data.GetField("ChipsOnTable").str.Split('.')[0]);
        // Kept in a local because it is written to the gameplay handler twice.
        TeenPattiGameplayHandler.Instance.ChipsOnTheTable = iChipsOnCurrentHand;
        int iFirstPlayerSeatingID = (int)socketEvent.data.GetField("ActiveHand").f;
        List<JSONObject> arrPlayers = socketEvent.data.GetField("clients").list;


        // Same rotation as in the join handlers, but starting from the seat this client already
        // holds.
        int iMyIndex = 0;
        for (int iIndex = 0; iIndex < arrPlayers.Count; iIndex++)
        {
            if ((int)arrPlayers[iIndex].GetField("seatingIndex").f == TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID)
            {
                iMyIndex = iIndex;
                break;
            }
        }


        //fill other players
        for (int iIndex = 0; iIndex < arrPlayers.Count; iIndex++)
        {
            iMyIndex++;
            iMyIndex %= arrPlayers.Count;

            string strPlayerName = arrPlayers[iMyIndex].GetField("name").str;
            int iTempSeatingId = (int)arrPlayers[iMyIndex].GetField("seatingIndex").f;
            string strPlayerFacebookID = string.Empty;
            if (arrPlayers[iMyIndex].HasField("playerFacebookID"))
            {
                strPlayerFacebookID = arrPlayers[iMyIndex].GetField("playerFacebookID").str;
            }
            // Self and players who left the table are not placed among the others.
            if (TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID == iTempSeatingId || (int)arrPlayers[iMyIndex].GetField("playerState").f == (int)ePlayerState.LeftTable)   //just to indicate that lobby is not considered a player
                continue;

            TeenPattiGameplayHandler.Instance.AddPlayerToTheTable(false, iTempSeatingId, strPlayerName, 100000, strPlayerFacebookID);
        }

        // Starts the round before the table total is written again below.
        TeenPattiGameplayHandler.Instance.OnStartNewGame(eTeenPattiGameState.Playing_In_TimeCounter);
        // Writing the total again after OnStartNewGame means the server's figure is the one left,
        // whatever that call did to it.
        TeenPattiGameplayHandler.Instance.ChipsOnTheTable = iChipsOnCurrentHand;
        SoundsHandler.instance.PlaySound(eSoundEventType.StartGame);
        TeenPattiGameplayHandler.Instance.OnReceivingStartHandPlayer(iFirstPlayerSeatingID);

        //update players card
        Debug.Log("------------- Num Players -------------- " + arrPlayers.Count);
        // Only Playing_Active players get cards; this loop reads the first three entries of
        // arrCards with no count check.
        for (int i = 0; i < arrPlayers.Count; i++)
        {
            ePlayerState ePlayerStateLocal = (ePlayerState) (int) arrPlayers[i].GetField("playerState").f;

            // The raw state value is cast without the range check used in the join handler.
            if (ePlayerStateLocal == ePlayerState.Playing_Active)
            {
                List<JSONObject> arrCardJsons = arrPlayers[i].GetField("arrCards").list;
                List<CardData> arrCards = new List<CardData>();

                CardData tempCard = CardsManager.Instance.getCardData((eCARD_TYPE) (int) arrCardJsons[0].GetField("type").f,
                    (int) arrCardJsons[0].GetField("value").f);
                arrCards.Add(tempCard);
                tempCard = CardsManager.Instance.getCardData((eCARD_TYPE) (int) arrCardJsons[1].GetField("type").f,
                    (int) arrCardJsons[1].GetField("value").f);
                arrCards.Add(tempCard);
                tempCard = CardsManager.Instance.getCardData((eCARD_TYPE) (int) arrCardJsons[2].GetField("type").f,
                    (int) arrCardJsons[2].GetField("value").f);
                arrCards.Add(tempCard);

                TeenPattiGameplayHandler.Instance.OnReceivingCards(arrCards, (int) arrPlayers[i].GetField("seatingIndex").f, false);
            }
        }

        //Display the first player start hand player
        string strName = string.Empty;
        // Name and picture of the first player, found among self or the visible other slots.
        MeshRenderer playerPicRenderer = null;

        if (iFirstPlayerSeatingID == TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID)
        {
            // The name used is the Unity object name of the player's handler, not the displayed
            // player name text.
            strName = TeenPattiGameplayHandler.Instance._selfPlayerHandler.name;
            playerPicRenderer = TeenPattiGameplayHandler.Instance._selfPlayerHandler._PlayerPicRenderer;
        }
        else
        {
            for (int iPlayerIndex = 0; iPlayerIndex < TeenPattiGameplayHandler.Instance._arrOtherPlayers.Count; iPlayerIndex++)
            {
                if (TeenPattiGameplayHandler.Instance._arrOtherPlayers[iPlayerIndex].gameObject.activeSelf
                    && TeenPattiGameplayHandler.Instance._arrOtherPlayers[iPlayerIndex]._iNetworkSeatingPositionID == iFirstPlayerSeatingID)
                {
                    strName = TeenPattiGameplayHandler.Instance._arrOtherPlayers[iPlayerIndex].name;
                    playerPicRenderer = TeenPattiGameplayHandler.Instance._arrOtherPlayers[iPlayerIndex]._PlayerPicRenderer;
                }
            }
        }

        // The start-hand display is shown only when a name of at least two characters was found,
        // so an unmatched seat shows nothing.
        if (strName.Length > 1)
        {
            if (!StartHandPlayerDisplayHandler.Instance.gameObject.activeSelf)
            {
                StartHandPlayerDisplayHandler.Instance.gameObject.SetActive(true);
            }

            StartHandPlayerDisplayHandler.Instance.DisplayStartHandPlayer(strName, iFirstPlayerSeatingID, playerPicRenderer, false);
        }
        // The turn goes to the first player only after a three-second delay, so the start-hand
        // display can be seen first.
        StartCoroutine(IStartGameActiveHand(iFirstPlayerSeatingID));
    }

    /// <summary>
    /// Delayed turn hand-off used by OnGameStarted.
    /// </summary>
    IEnumerator IStartGameActiveHand(int seatingIDActiveHand)
    {
        yield return new WaitForSeconds(3.0f);
        NextHandLocalSimulation(seatingIDActiveHand);
    }

    /// <summary>
    /// Short delay before the main menu scene is loaded, leaving the current frame and any sends in
    /// progress to finish.
    /// </summary>
    IEnumerator IMoveToMainMenuScene()
    {
        yield return new WaitForSeconds(0.2f);
		
		SceneManager.LoadScene("EntryMainMenu");
    }

    /// <summary>
    /// Handles the table-status report; state decides whether to leave to the main menu, show the
    /// countdown or rebuild the running game.
    /// </summary>
    void OnCurrentStatusUpdate(SocketIOEvent socketEvent)
    {
        int iIncomingTableId = (int)socketEvent.data.GetField("TableID").f;

        if (iIncomingTableId != miTableID)
        {
            return;
        }

        int iTableState = (int)socketEvent.data.GetField("tableState").f;
        Debug.Log(" State : " + iTableState);
        // A table back at Start_New_Game sends this client to the main menu.
        if (iTableState == (int)eTeenPattiGameState.Start_New_Game)
        {
            StartCoroutine(IMoveToMainMenuScene());
        }

        else if (iTableState == (int)eTeenPattiGameState.Pre_Start_Counter)
        {
            // If the countdown is running while self is still in a playing, packed, disconnected
            // or left state, the client leaves to the main menu; otherwise the countdown time is
            // shown.
            if ((TeenPattiGameplayHandler.Instance._selfPlayerHandler.getPlayerState() == ePlayerState.Playing_Active)
                || (TeenPattiGameplayHandler.Instance._selfPlayerHandler.getPlayerState() == ePlayerState.Playing_Packed)
                || (TeenPattiGameplayHandler.Instance._selfPlayerHandler.getPlayerState() == ePlayerState.Playing_disconnected)
                || (TeenPattiGameplayHandler.Instance._selfPlayerHandler.getPlayerState() == ePlayerState.LeftTable))
            {
                StartCoroutine(IMoveToMainMenuScene());
            }

            else
            {
                float fTimeCounterValue = socketEvent.data.GetField("countdownToStart").f;
                TeenPattiGameplayHandler.Instance.SetTimeCounterForGameStart(fTimeCounterValue);
            }
        }

        else if (iTableState == (int)eTeenPattiGameState.Playing_In_TimeCounter)
        {
            // While a game runs, ChipsPerHand and ChipsOnTable are refreshed; ChipsOnTable's
            // decimal part is cut, so "980.4" gives 980.
            long iChipsPerHand = long.Parse(socketEvent.data.GetField("ChipsPerHand").str);

            TeenPattiGameplayHandler.Instance.ChipsPerHand = iChipsPerHand;
            Debug.Log(" In Current status update : " + iChipsPerHand);

            long iChipsOnCurrentHand = long.Parse(socketEvent.data.GetField("ChipsOnTable").str.Split('.')[0]);
            TeenPattiGameplayHandler.Instance.ChipsOnTheTable = iChipsOnCurrentHand;


            int iActiveHand = (int)socketEvent.data.GetField("ActiveHand").f;

            // -1 is passed to stop or hide the start countdown while a game is in progress. It
            // closes the hand on every seat, so the turn is given after it.
            TeenPattiGameplayHandler.Instance.SetTimeCounterForGameStart(-1);
            NextHandLocalSimulation(iActiveHand);

            // This report lists players under "players", not "clients" as the join and start
            // events do.
            List<JSONObject> arrPlayers = socketEvent.data.GetField("players").list;
            for (int i = 0; i < arrPlayers.Count; i++)
            {
                int iSeatingId = (int)arrPlayers[i].GetField("seatingIndex").f;

                // If self is listed as LeftTable, the main menu load is started, but the rest of
                // this handler still runs.
                if (iSeatingId == TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID)
                {
                    ePlayerState eState = (ePlayerState)(int)arrPlayers[i].GetField("playerState").f;
                    if (eState == ePlayerState.LeftTable)
                    {
                        StartCoroutine(IMoveToMainMenuScene());
                    }
                }
            }

            //Set cards
            for (int i = 0; i < arrPlayers.Count; i++)
            {
                // Hands with fewer than three cards are skipped; the others are passed on with the
                // final flag set to true, as in the join handler.
                List<JSONObject> arrCardJsons = arrPlayers[i].GetField("arrCards").list;
                if (arrCardJsons.Count < 3)
                    continue;

                List<CardData> arrCards = new List<CardData>();

                CardData tempCard = CardsManager.Instance.getCardData((eCARD_TYPE)(int)arrCardJsons[0].GetField("type").f, (int)arrCardJsons[0].GetField("value").f);
                arrCards.Add(tempCard);
                tempCard = CardsManager.Instance.getCardData((eCARD_TYPE)(int)arrCardJsons[1].GetField("type").f, (int)arrCardJsons[1].GetField("value").f);
                arrCards.Add(tempCard);
                tempCard = CardsManager.Instance.getCardData((eCARD_TYPE)(int)arrCardJsons[2].GetField("type").f, (int)arrCardJsons[2].GetField("value").f);
                arrCards.Add(tempCard);

                TeenPattiGameplayHandler.Instance.OnReceivingCards(arrCards, (int)arrPlayers[i].GetField("seatingIndex").f, true);
            }
        }
    }

    /// <summary>
    /// Only logs the server's reply to USER_CONNECT.
    /// </summary>
    void OnUserConnected(SocketIOEvent socketEvent)
    {
        Debug.Log(" Message from server On User Connected is : " + socketEvent.data);
    }

    /// <summary>
    /// After a three-second wait, applies each listed seat's state to self or to the matching
    /// other-player slot.
    /// </summary>
    IEnumerator IinitStateOnJoiningDuringGamePlay(List<JSONObject> arrOtherPlayerInfos)
    {
        yield return new WaitForSeconds(3.0f);
        Debug.Log(" Init state after delay");

        for (int i = 0; i < arrOtherPlayerInfos.Count; i++)
        {
            int iPlayerIDOfInfo = (int)arrOtherPlayerInfos[i].GetField("seatingIndex").f;

            int iPlayerState = (int)arrOtherPlayerInfos[i].GetField("playerState").f;
            ePlayerState ePlayerStateLoc = ePlayerState.WaitingToJoinTheGame;
            // Same clamp as in the join handler: values outside the open range become
            // WaitingToJoinTheGame.
            if (iPlayerState > (int)ePlayerState.WaitingToJoinTheGame && iPlayerState < (int)ePlayerState.MaxPlayerStates)
                ePlayerStateLoc = (ePlayerState)iPlayerState;

            if (iPlayerIDOfInfo == TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID)
            {
                TeenPattiGameplayHandler.Instance._selfPlayerHandler.SetPlayerState(ePlayerStateLoc);
            }

            for (int j = 0; j < TeenPattiGameplayHandler.Instance._arrOtherPlayers.Count; j++)
            {
                if (iPlayerIDOfInfo == TeenPattiGameplayHandler.Instance._arrOtherPlayers[j]._iNetworkSeatingPositionID)
                {
                    TeenPattiGameplayHandler.Instance._arrOtherPlayers[j].SetPlayerState(ePlayerStateLoc);
                }
            }
        }
    }

    /// <summary>
    /// Another player joined this table: the newcomer is placed and, outside a running game, self
    /// and all seated others are placed again in rotation order.
    /// </summary>
    void OnUserJoiningTable(SocketIOEvent socketEvent)
    {
        int iPlayerTableId = (int)socketEvent.data.GetField("TableID").f;

        if (iPlayerTableId != miTableID)
            return;

        // A join for this table also shows the connection is working, so an open popup is switched
        // to Working.
        if (_connectionFailureHandler.gameObject.activeSelf)
        {
            _connectionFailureHandler.SetState(eConnectionStatus.Working);
        }

        // The server's "id" value is used as the newcomer's name when a game is running.
        string strPlayerID = socketEvent.data.GetField("id").ToString();
        string strPlayerFacebookID = string.Empty;
        if (socketEvent.data.HasField("playerFacebookID"))
        {
            strPlayerFacebookID = socketEvent.data.GetField("playerFacebookID").str;
        }

        int iSeatingId = (int)socketEvent.data.GetField("seatingIndex").f;

        int iTableState = (int)socketEvent.data.GetField("tableState").f;
        SoundsHandler.instance.PlaySound(eSoundEventType.PlayerJoin);
        // During a running game only the newcomer is added and the start-hand player is set; the
        // early return skips the chip and seat refresh below.
        if (iTableState == (int)eTeenPattiGameState.Playing_In_TimeCounter)
        {
            TeenPattiGameplayHandler.Instance.AddPlayerToTheTable(false, iSeatingId, strPlayerID, 100000, strPlayerFacebookID);

            int iActiveHand = (int)socketEvent.data.GetField("ActiveHand").f;
            TeenPattiGameplayHandler.Instance.OnReceivingStartHandPlayer(iActiveHand);
            return;
        }

        else if (iTableState == (int)eTeenPattiGameState.Pre_Start_Counter)
        {
            // During the pre-start countdown the remaining time is shown before seats are
            // refreshed.
            float fTimeCounterValue = socketEvent.data.GetField("countdownToStart").f;
            TeenPattiGameplayHandler.Instance.SetTimeCounterForGameStart(fTimeCounterValue);

            // ChipsPerHand is parsed from its string form, so a numeric field makes long.Parse
            // throw.
            TeenPattiGameplayHandler.Instance.CoinsPerChaal = long.Parse(socketEvent.data.GetField("ChipsPerHand").str);
            
        }

        // The decimal part of the table total is cut the same way as in the self-join handler.
        string strChipsOnCurrentHand = string.Empty + socketEvent.data.GetField("ChipsOnTable").str; 


        int iIndexOfDot = strChipsOnCurrentHand.IndexOf(".");

        if (iIndexOfDot > -1 && iIndexOfDot <= strChipsOnCurrentHand.Length - 1)
        {
            strChipsOnCurrentHand = strChipsOnCurrentHand.Substring(0, iIndexOfDot);
        }

        long iChipsOnCurrentHand = long.Parse(strChipsOnCurrentHand);

        TeenPattiGameplayHandler.Instance.ChipsOnTheTable = iChipsOnCurrentHand;


        // Self is shown again and re-added with its current name text and the profile ID from the
        // client list.
        TeenPattiGameplayHandler.Instance._selfPlayerHandler.gameObject.SetActive(true);
        string strPlayerName = TeenPattiGameplayHandler.Instance._selfPlayerHandler._textPlayerName.text;
        int iSelfPlayerSeatingId = TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID;
        List<JSONObject> arrPlayerInfos = socketEvent.data.GetField("clients").list;

        // If self's seat is not in the list, self is not re-added and the rotation starts after
        // index 0.
        int iMyIndex = 0;
        for (int iIndex = 0; iIndex < arrPlayerInfos.Count; iIndex++)
        {
            if ((int)arrPlayerInfos[iIndex].GetField("seatingIndex").f == iSelfPlayerSeatingId)
            {
                iMyIndex = iIndex;
                strPlayerFacebookID = string.Empty;
                if (arrPlayerInfos[iIndex].HasField("playerFacebookID"))
                {
                    strPlayerFacebookID = arrPlayerInfos[iIndex].GetField("playerFacebookID").str;
                }
                TeenPattiGameplayHandler.Instance.AddPlayerToTheTable(true, iSelfPlayerSeatingId, strPlayerName, 100000, strPlayerFacebookID);
                break;
            }
        }

        // With 3 clients and self at index 2 the order is 0, 1, 2; self is skipped, as are players
        // who left.
        for (int iIndex = 0; iIndex < arrPlayerInfos.Count; iIndex++)
        {
            iMyIndex++;
            iMyIndex %= arrPlayerInfos.Count;

            string strOtherPlayerName = arrPlayerInfos[iMyIndex].GetField("name").str;
            strPlayerFacebookID = string.Empty;
            if (arrPlayerInfos[iMyIndex].HasField("playerFacebookID"))
            {
                strPlayerFacebookID = arrPlayerInfos[iMyIndex].GetField("playerFacebookID").str;
            }
            int iTempSeatingId = (int)arrPlayerInfos[iMyIndex].GetField("seatingIndex").f;
            if (iSelfPlayerSeatingId == iTempSeatingId || (int)arrPlayerInfos[iMyIndex].GetField("playerState").f == (int)ePlayerState.LeftTable)   //just to indicate that lobby is not considered a player
                continue;
            Debug.Log("check inside");
            Debug.Log(strOtherPlayerName + " Self : " + strPlayerName + " state : " + (int)arrPlayerInfos[iMyIndex].GetField("playerState").f);

            TeenPattiGameplayHandler.Instance.AddPlayerToTheTable(false, iTempSeatingId, strOtherPlayerName, 100000, strPlayerFacebookID);
        }
    }

    /// <summary>
    /// Only logs the event.
    /// </summary>
    void OnUserLeavingTable(SocketIOEvent socketEvent)
    {
        Debug.Log(" Message from server On Some one Leaving the table is : " + socketEvent.data);
    }

    /// <summary>
    /// Removes a disconnected player from its seat; this event uses lowercase "tableID" as its
    /// table key.
    /// </summary>
    void OnUserDisconnected(SocketIOEvent socketEvent)
    {
        int iPlayerTableId = (int)socketEvent.data.GetField("tableID").f;

        if (iPlayerTableId != miTableID)
            return;

        // The name value is passed on with the seat.
        string strPlayerID = socketEvent.data.GetField("name").ToString();
        int iSeatingId = (int)socketEvent.data.GetField("seatingIndex").f;
        TeenPattiGameplayHandler.Instance.RemovePlayerFromTheTable(iSeatingId, strPlayerID);

        int iNextHand = (int)socketEvent.data.GetField("nextHand").f;
        // Only a seat of 0 or more passes the turn; -1 is skipped, because NextHandLocalSimulation
        // would close the game on -1.
        if (iNextHand > -1)
        {
            NextHandLocalSimulation(iNextHand);
        }
    }

    /// <summary>
    /// Countdown tick for this table: shows the time and checks that self can still pay one chaal.
    /// </summary>
    void OnCountDownToGame(SocketIOEvent socketEvent)
    {
        int iPlayerTableId = (int)socketEvent.data.GetField("TableID").f;

        if (iPlayerTableId != miTableID)
            return;

        float fTimeCounterValue = socketEvent.data.GetField("timeSinceCountDown").f;
        TeenPattiGameplayHandler.Instance.SetTimeCounterForGameStart(fTimeCounterValue);

        long iCoinsPerChaal = (long)socketEvent.data.GetField("CoinsPerChaal").f;
        // A player with fewer chips than one chaal leaves: with 80 chips and CoinsPerChaal 100 the
        // leave event is sent and the main menu loaded.
        if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < iCoinsPerChaal)
        {
            SendEventLeaveTable();
            SceneManager.LoadScene("EntryMainMenu");
        }

        // Runs even after the scene load above has been started.
        TeenPattiGameplayHandler.Instance.CoinsPerChaal = iCoinsPerChaal;
    }

    /// <summary>
    /// Passes the winner's seat, name and winnings to the gameplay handler.
    /// </summary>
    void OnAwardingWinner(SocketIOEvent socketEvent)
    {
        int iIncomingTableId = (int)socketEvent.data.GetField("TableID").f;

        Debug.Log("************** cur table id : " + miTableID + " incoming : " + iIncomingTableId);

        if (iIncomingTableId != miTableID)
            return;

        string strName = socketEvent.data.GetField("name").ToString();
        int iSeatingId = (int)socketEvent.data.GetField("seatingIndex").f;
        Debug.Log(" Chips received : " + socketEvent.data.GetField("winningChips").ToString());
        // winningChips is read from its string form, so a numeric field makes long.Parse throw.
        long iWinningChips = long.Parse(socketEvent.data.GetField("winningChips").str);
        TeenPattiGameplayHandler.Instance.AwardWinner(iSeatingId, strName, iWinningChips);
    }

    /// <summary>
    /// Applies one player's step: refreshes chips, shows the action for self or others, then moves
    /// the turn unless the step was Pack.
    /// </summary>
    void OnSomePlayerStepTaken(SocketIOEvent socketEvent)
    {
        int iIncomingTableId = (int)socketEvent.data.GetField("TableID").f;
        if (iIncomingTableId != miTableID)
            return;
		
		Debug.Log(" On Receiving Some player step taken ");

        int iSeatingID = (int)socketEvent.data.GetField("SeatingId").f;
        int iStepTaken = (int)socketEvent.data.GetField("StepTaken").f;
        int iNextHand = (int)socketEvent.data.GetField("NextHand").f;

        // Both ChipsPerHand and ChipsOnTable are sent as strings; ChipsOnTable's decimal part is
        // cut below.
        long iChipsPerHand = long.Parse(socketEvent.data.GetField("ChipsPerHand").str);
        TeenPattiGameplayHandler.Instance.ChipsPerHand = iChipsPerHand;
        Debug.Log(" ---------- Chips per hand in player step taken : " + iChipsPerHand);

        string strChipsOnCurrentHand = string.Empty + socketEvent.data.GetField("ChipsOnTable").str; 

        int iIndexOfDot = strChipsOnCurrentHand.IndexOf(".");

        if (iIndexOfDot > -1 && iIndexOfDot <= strChipsOnCurrentHand.Length - 1)
        {
            strChipsOnCurrentHand = strChipsOnCurrentHand.Substring(0, iIndexOfDot);
        }
        Debug.Log(" ************************************************************** Chips received str: " + strChipsOnCurrentHand);
        long iChipsOnCurrentHand = long.Parse(strChipsOnCurrentHand);

        TeenPattiGameplayHandler.Instance.ChipsOnTheTable = iChipsOnCurrentHand;
        // A Show step refreshes the chips display at once, before any other branch runs.
        if (iStepTaken == (int)ePlayerStepType.Show)
        {
            TeenPattiGameplayHandler.Instance.RefreshChipsDisplayOnTable();
        }

        // The round count is stored on the profile handler; showTime decides below whether the
        // delayed show path is used.
        int iNumRoundInAShow = (int)socketEvent.data.GetField("numRoundInAShow").f;
        SelfPlayerProfileDataHandler.Instance.NumRoundInAShow = iNumRoundInAShow;
        int iShowTime = (int)socketEvent.data.GetField("showTime").f;

        Debug.Log("---------------- Active hand recv : " + iNextHand);
        // passhandonly is optional; only a value above 2 counts as a turn pass.
        if (socketEvent.data.HasField("passhandonly"))
        {
            int iPassActiveHandOnly = (int)socketEvent.data.GetField("passhandonly").f;
            // A pass that is not a Show refreshes the chips, hands the turn to NextHand and
            // returns without showing any action; a Show goes on to the normal handling below.
            if (iPassActiveHandOnly > 2)
            {
                Debug.Log("----- Inside handling pass hand --------- : " + iNextHand);
                if (iStepTaken == (int)ePlayerStepType.Show)
                {
                    TeenPattiGameplayHandler.Instance.RefreshChipsDisplayOnTable();
                }

                else
                {
                    TeenPattiGameplayHandler.Instance.RefreshChipsDisplayOnTable();
                    NextHandLocalSimulation(iNextHand);
                    return;
                }
            }
        }

        // For self only Pack and Show are shown here.
        if (iSeatingID == TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID)
        {
            if ((iStepTaken == (int)ePlayerStepType.Pack) || (iStepTaken == (int)ePlayerStepType.Show))
            {
                // Outside TwentyTwenty tables with no show time the action is applied at once; any
                // nonzero showTime shows the show-time indicator and a Show one second later. A
                // TwentyTwenty table with showTime 0 takes neither branch.
                if (SelfPlayerProfileDataHandler.Instance.TableType != eTABLE_TYPE.TwentyTwenty && iShowTime == 0)
                {
                    TeenPattiGameplayHandler.Instance.OnSelfPlayerAction((ePlayerStepType)iStepTaken, true);
                }

                else if (iShowTime != 0)
                {
                    TeenPattiGameplayHandler.Instance.DisplayShowTimeIndicatorFor2020();
                    StartCoroutine(IShowEventReceivedFor2020(iSeatingID));
                }
            }
        }

        else
        {
            // The same choice is made for other players, for any step type.
            if (SelfPlayerProfileDataHandler.Instance.TableType != eTABLE_TYPE.TwentyTwenty && iShowTime == 0)
            {
                TeenPattiGameplayHandler.Instance.OnPlayerAction(iSeatingID, (ePlayerStepType)iStepTaken);
            }

            else if (iShowTime != 0)
            {
                TeenPattiGameplayHandler.Instance.DisplayShowTimeIndicatorFor2020();
                StartCoroutine(IShowEventReceivedFor2020(iSeatingID));
            }
            // Only another player's step updates CoinsPerChaal, to the ChipsPerHand just received.
            TeenPattiGameplayHandler.Instance.CoinsPerChaal = iChipsPerHand;
        }

        // After a Pack the turn is not moved here; for every other step the turn goes to NextHand.
        if (iStepTaken != (int)ePlayerStepType.Pack)
        {
            NextHandLocalSimulation(iNextHand);
        }
    }

    /// <summary>
    /// After one second, plays the Show for self or for the given other seat.
    /// </summary>
    IEnumerator IShowEventReceivedFor2020(int seatingID)
    {
        yield return new WaitForSeconds(1.0f);
        Debug.Log("------------ Its Show time display ----------------------");
        if (seatingID == TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID)
        {
            Debug.Log(" from server pack or show ");
            TeenPattiGameplayHandler.Instance.OnSelfPlayerAction(ePlayerStepType.Show, true);
        }

        else
            TeenPattiGameplayHandler.Instance.OnPlayerAction(seatingID, ePlayerStepType.Show);
    }

    /// <summary>
    /// On a timeout the turn goes to the seat the server names in NextHand.
    /// </summary>
    void OnTimeOutAtActiveHand(SocketIOEvent socketEvent)
    {
        int iIncomingTableId = (int)socketEvent.data.GetField("TableID").f;
        if (iIncomingTableId != miTableID)
            return;

        int iNextActiveHand = (int)socketEvent.data.GetField("NextHand").f;
        NextHandLocalSimulation(iNextActiveHand);
    }

    /// <summary>
    /// Entry point for starting the countdown.
    /// </summary>
    public void StartGame()
    {
        StartCoroutine(IStartGame());
    }

    /// <summary>
    /// Central turn hand-off: -1 closes the current game; self's seat always receives the turn;
    /// another seat receives it only if it is in Playing_Active.
    /// </summary>
    public void NextHandLocalSimulation(int nextNetworkSeatingID = -1)
    {
        int iSeatingId = 0;
        // -1 is the default, so calling this with no argument also closes the game.
        if (nextNetworkSeatingID != -1)
        {
            iSeatingId = nextNetworkSeatingID;
        }

        else
        {
            // Closing on -1 is how a missing next hand ends a round on this client.
            TeenPattiGameplayHandler.Instance.OnClosingCurrentGame(true);
            return;
        }

        // Self gets the turn without a state check.
        if (iSeatingId == TeenPattiGameplayHandler.Instance._selfPlayerHandler._iNetworkSeatingPositionID)
        {
            OnReceivingActiveHand(iSeatingId);
        }

        else
        {
            // A seat that is not self and matches no Playing_Active slot gets no turn, so nothing
            // happens for a packed or empty seat.
            for (int i = 0; i < TeenPattiGameplayHandler.Instance._arrOtherPlayers.Count; i++)
            {
                if (iSeatingId == TeenPattiGameplayHandler.Instance._arrOtherPlayers[i]._iNetworkSeatingPositionID &&
                    TeenPattiGameplayHandler.Instance._arrOtherPlayers[i].getPlayerState() == ePlayerState.Playing_Active)
                {
                    OnReceivingActiveHand(iSeatingId);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Forwards the seat to the gameplay handler's active-hand handling.
    /// </summary>
    public void OnReceivingActiveHand(int iNextSeatingID)
    {
        TeenPattiGameplayHandler.Instance.OnReceivingActiveHand(iNextSeatingID);
    }

    /// <summary>
    /// Compares the player ID with the self profile's ID and returns when they match.
    /// </summary>
    public void OnReceivingPlayerAction(string strPlayerID, ePlayerStepType playerStep)
    {
        if (strPlayerID == TeenPattiGameplayHandler.Instance._selfPlayerHandler.getPlayerProfileData()._ID)
            return;
    }

    // Update is called once per frame
    void Update()
    {

    }

}
