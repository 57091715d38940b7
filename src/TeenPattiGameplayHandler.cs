/*
 * Runs one card table on the client. It seats the local player and the other seat views, turns
 * incoming events (joins, cards, turns, blind/chaal/double/pack/show steps, side shows, awards,
 * disconnects, chat) into calls on those seat handlers, coin animations and UI, and sends the
 * local player's own steps through NetworkInterfaceHandler. Every path shares the chaal stake
 * miCoinsPerChaal, the pot miChipsOnTable, the current hand player and _gameState. Timing rests on
 * coroutines: a self-restarting one-second countdown chain before a game, and delayed steps of
 * 0.75 to 3 seconds that let side-show and show animations play before packing, awarding or
 * revealing cards. Start hides every seat, and AddPlayerToTheTable shows each one again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeenPattiGameplayHandler : MonoBehaviour{
    /// <summary>
    /// Set in Awake, so Instance returns whichever handler woke last, and null before any has
    /// woken.
    /// </summary>
    protected static TeenPattiGameplayHandler minstance;
    protected eTeenPattiGameState meCardGameState;
    /// <summary>
    /// Backing store for IsSideShowDoneInCurrentHand. OnReceivingActiveHand sets it back to false
    /// on every turn change, so it only covers the current turn.
    /// </summary>
    protected bool mbSideShowDoneInCurrentHand = false;

    /// <summary>
    /// Prefabs that are instantiated per event: the show indicator, the normal and forced side-show
    /// markers, and the coin stack that flies from a seat to the table.
    /// </summary>
    public GameObject _goShowIndicator, _goNormalShowBomb, _goForcedShowBomb, _goMoneyWithCoin;

    public SelfPlayerHandler _selfPlayerHandler;
    /// <summary>
    /// The seat whose turn it is. It is null until OnReceivingStartHandPlayer or
    /// OnReceivingActiveHand first assigns it.
    /// </summary>
    PlayerHandlerBase mcurHandPlayer;
    /// <summary>
    /// The pot. ResetChipsOnTable sets it to 0 when a game starts, and AwardWinner overwrites it
    /// with the winning amount; the step handlers here animate coins but do not add to it.
    /// </summary>
    long miChipsOnTable;
    public GameAreaUI _gameAreaUiHandler;

    /// <summary>
    /// _iPlayerWhoHaveSentSideShow holds the seat that asked the local player for a side show, with
    /// -1 meaning none. miPrevChipsAddedPlayerSeatingId holds the seat whose chips were last
    /// animated to the table. It goes back to -1 on a new game, and a self chaal only pays when it
    /// differs from the local seat.
    /// </summary>
    public int _iPlayerWhoHaveSentSideShow = -1,  miPrevChipsAddedPlayerSeatingId = -1;
    protected int miMaxPlayersAllowedInAGame = 5;
    protected string mstrGameID = string.Empty;

    /// <summary>
    /// Views for the other seats. AddPlayerToTheTable places each one by physical position, and
    /// everything else finds a seat by matching _iNetworkSeatingPositionID. An active GameObject
    /// means the seat is occupied.
    /// </summary>
    public List<PlayerHandlerBase> _arrOtherPlayers = new List<PlayerHandlerBase>();

    /// <summary>
    /// Update lowers this by frame time only while it is above zero, so it can end slightly below
    /// zero. The starting value of -1 keeps Update from changing it.
    /// </summary>
    public float _fTimeToStartGame = -1;
    /// <summary>
    /// Seconds left before a game. Each link of gameStartCounterUpdate lowers it by one.
    /// </summary>
    int miTimeCounterForGameStart = 0;
    public GameObject _showTimeIndicatorFor2020;
    public TextMesh _textChipsOnTheTable;

    public ChipsOnTableHandler _ChipsOnTableHandler;

    IEnumerator mIEnumeratorSideShow;

    /// <summary>
    /// miCoinsPerChaal is the current chaal stake. A blind step costs half of it by integer
    /// division (5000 gives 2500, 5001 also gives 2500), and a double by a seen player doubles it.
    /// </summary>
    long miChipsBeingModifiedByPlayer = 10, miCoinsPerChaal = 5000, miMaxLimitInTable = 50000;

    Vector3 _vInitPos = Vector3.zero;
    /// <summary>
    /// The flow sets Playing_In_TimeCounter in SetTimeCounterForGameStart, Playing_InsideGame in
    /// OnStartNewGame, Playing_ShowGiven on a show, and Playing_AwardingWinner in AwardWinner. The
    /// countdown reads it to pick its message.
    /// </summary>
    public eTeenPattiGameState _gameState = eTeenPattiGameState.Playing_WaitingForTheGameToStart;

    void Awake()
    {
        // Awake runs before any Start in the scene, so other components can reach Instance from
        // their own Start.
        minstance = this;
    }
  
    // Use this for initialization
    void Start ()
    {
        // Every seat starts hidden. Many queries below take activeSelf to mean that a seat is
        // occupied, so this must run before players are added.
        _selfPlayerHandler.gameObject.SetActive(false);
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            _arrOtherPlayers[iCount].gameObject.SetActive(false);
        }

        // Looks up the GameAreaUI on the active canvas named "GameArea". EnableShow and
        // ChipsPerHand repeat this lookup when the field is still null, so they also work before
        // Start has run.
        _gameAreaUiHandler = UICanvasHandler.Instance.GetActiveCanvasByName("GameArea").GetComponent<GameAreaUI>();
        EnableShow(false);

        // The local player starts each game blind, so only the blind button is shown;
        // SetTimeCounterForGameStart restores the same pair.
        _gameAreaUiHandler._btnBlind.gameObject.SetActive(true);
        _gameAreaUiHandler._btnChaal.gameObject.SetActive(false);

        _showTimeIndicatorFor2020.gameObject.SetActive(false);

        // The field holds the running link of the counter chain, so that OnStartNewGame and
        // SetTimeCounterForGameStart can pass it to StopCoroutine.
        mIEnumTimeCounterUpdate = gameStartCounterUpdate();
    }

    public bool IsSideShowDoneInCurrentHand
    {
        get { return mbSideShowDoneInCurrentHand; }
        set { mbSideShowDoneInCurrentHand = value; }
    }

    /// <summary>
    /// Pass false to keep delayed steps and the countdown chain running; RemovePlayerFromTheTable
    /// does this when the last other seat empties. The self seat is closed but left visible, while
    /// every other seat is closed and hidden.
    /// </summary>
    public void OnClosingCurrentGame(bool bStopAllCoRoutinesAsWell = true)
    {
        if (bStopAllCoRoutinesAsWell)
        {
            StopAllCoroutines();
        }
        _selfPlayerHandler.OnGameClosing();

        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            _arrOtherPlayers[iCount].OnGameClosing();
            _arrOtherPlayers[iCount].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called with any state other than Playing_InsideGame, it posts the opening blind for the
    /// local player and for each occupied seat, passing true so nothing is sent back to the server.
    /// The self blind can return early when chips are short. A Playing_InsideGame start skips those
    /// blinds and only resets the table.
    /// </summary>
    public void OnStartNewGame(eTeenPattiGameState gameState)
    {
        ResetChipsOnTable();
        // Cleared before the blinds run, because each blind posted below sets it again to the seat
        // that posted it.
        miPrevChipsAddedPlayerSeatingId = -1;
        _gameAreaUiHandler._textGameStartCounter.text = string.Empty;

        _selfPlayerHandler.OnJoiningGame("123");
        if (gameState != eTeenPattiGameState.Playing_InsideGame)
        {
            OnSelfPlayerAction(ePlayerStepType.Blind, true);
            int iActivePlayerCount = 0;
            for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
            {
                if (_arrOtherPlayers[iCount].gameObject.activeSelf)
                {
                    _arrOtherPlayers[iCount].OnJoiningGame("123");
                    OnPlayerAction(_arrOtherPlayers[iCount]._iNetworkSeatingPositionID, ePlayerStepType.Blind);
                    ++iActivePlayerCount;
                }
            }

        }
        _gameAreaUiHandler._textGameStartCounter.text = string.Empty;

        // Each countdown link hides the dealer indicators and default action panels. Stopping the
        // chain here keeps it from turning them off after the game has begun.
        StopCoroutine(mIEnumTimeCounterUpdate);
        _gameAreaUiHandler._textGameStartCounter.text = string.Empty;

        EnableShow(false);

        // Puts the pot visual back in its table state after a previous award set it to
        // MovingTowardsPlayer.
        _ChipsOnTableHandler.SetState(eChipsStateOnTable.OnTable);
        _gameState = eTeenPattiGameState.Playing_InsideGame;
    }

    /// <summary>
    /// Setting the stake also resets the amount the local player is adjusting. The label shows half
    /// the stake while the local player is still blind, so 5000 is displayed as 2500.
    /// </summary>
    public long CoinsPerChaal
    {
        get { return miCoinsPerChaal; }
        set
        {
            miCoinsPerChaal = value;
            miChipsBeingModifiedByPlayer = miCoinsPerChaal;
            if (_selfPlayerHandler.isInBlindState())
            {
                _gameAreaUiHandler._textCoinsPerChaal.text = string.Empty + GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal / 2);
            }
            else
            {
                _gameAreaUiHandler._textCoinsPerChaal.text = string.Empty + GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal);
            }
        }
    }

    public void OnComingBackToTheGame(float fTimeSinceGameStart)
    {
        _selfPlayerHandler.OnComingBackToTheGame(fTimeSinceGameStart);
    }

    /// <summary>
    /// Counts only the other seats that are occupied and Playing_Active, never the local player.
    /// With two such opponents it returns 2, whatever the local player's state.
    /// </summary>
    public int getNumActivePlayersOnTable()
    {
        int iActivePlayers = 0;
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (_arrOtherPlayers[iCount].gameObject.activeSelf)
            {
                if (_arrOtherPlayers[iCount].getPlayerState() == ePlayerState.Playing_Active) ++iActivePlayers;
            }
        }

        return iActivePlayers;
    }
    /// <summary>
    /// Hides the show-time indicator one second after DisplayShowTimeIndicatorFor2020. The hide is
    /// skipped when this object is inactive or the indicator is missing.
    /// </summary>
    IEnumerator IDisableShowTimeIndicatorAfterFewSecs()
    {
        yield return new WaitForSeconds(1);
        if (gameObject.activeSelf)
        {
            if (_showTimeIndicatorFor2020 != null)
                _showTimeIndicatorFor2020.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Each call starts its own one-second hide, so after repeated calls within a second the
    /// indicator is hidden when the first timer fires.
    /// </summary>
    public void DisplayShowTimeIndicatorFor2020()
    {
        SoundsHandler.instance.PlaySound(eSoundEventType.ItsShowTime);
        _showTimeIndicatorFor2020.gameObject.SetActive(true);
        StartCoroutine(IDisableShowTimeIndicatorAfterFewSecs());
    }

    /// <summary>
    /// One link of the pre-game countdown. Each link waits a second, hides all dealer indicators,
    /// lowers the counter and starts the next link only while the counter stays at 1 or more.
    /// Starting from 3: 3 becomes 2 and restarts, 2 becomes 1 and restarts, 1 becomes 0 and stops.
    /// That makes three links over about three seconds. A start of 0 or 1 runs a single link.
    /// </summary>
    IEnumerator gameStartCounterUpdate()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < _arrOtherPlayers.Count; i++)
        {
            _arrOtherPlayers[i]._imgDindicator.SetActive(false);
        }
        _selfPlayerHandler._imgDindicator.SetActive(false);
        miTimeCounterForGameStart--;
        if (miTimeCounterForGameStart < 1)
        {
            // When the chain ends the counter is left at 1, not 0.
            miTimeCounterForGameStart = 1;
        }
        else
        {
            StartCoroutine(mIEnumTimeCounterUpdate = gameStartCounterUpdate());
        }


        // The waiting message appears only while the state is still Playing_In_TimeCounter. Once
        // the game has moved on, each link clears the text instead.
        if (_gameState == eTeenPattiGameState.Playing_In_TimeCounter)
        {
            _gameAreaUiHandler._textGameStartCounter.text = "Please wait till next game starts shortly";
        }
        else
        {
            _gameAreaUiHandler._textGameStartCounter.text = string.Empty;
        }
        // Every link also hides the show button and the default blind, chaal and pack panels, so
        // they stay off for the whole countdown.
        EnableShow(false);
        GameAreaUI.Instance._DefaultBlind.SetActive(false);
        GameAreaUI.Instance._DefaultChaal.SetActive(false);
        GameAreaUI.Instance._DefaultPack.SetActive(false);
    }

    /// <summary>
    /// Ends the current round on every seat and arms the next-game countdown. OnGameClosing runs on
    /// every other seat, but OnGameEnded runs only on the occupied ones.
    /// </summary>
    public void SetTimeCounterForGameStart(float fTime)
    {
        _gameState = eTeenPattiGameState.Playing_In_TimeCounter;
        _selfPlayerHandler.OnGameClosing();
        _showTimeIndicatorFor2020.gameObject.SetActive(false);     
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            _arrOtherPlayers[iCount].OnGameClosing();
        }
        _gameAreaUiHandler._btnBlind.gameObject.SetActive(true);
        _gameAreaUiHandler._btnChaal.gameObject.SetActive(false);

        _gameAreaUiHandler.UpdateUIonCounterState();

        _ChipsOnTableHandler.SetState(eChipsStateOnTable.OnTable);
        _selfPlayerHandler.OnGameEnded();
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (_arrOtherPlayers[iCount].gameObject.activeSelf)
            {
                _arrOtherPlayers[iCount].OnGameEnded();
            }
        }

        // A negative time cancels the countdown and clears its text. Any other value is truncated
        // to whole seconds, so 3.9 gives 3 links and 0.5 gives 0, which still runs one link and
        // ends after a second.
        if (fTime < 0)
        {
            miTimeCounterForGameStart = 0;
            _gameAreaUiHandler._textGameStartCounter.text = string.Empty;
            StopCoroutine(mIEnumTimeCounterUpdate);
            _gameAreaUiHandler._textGameStartCounter.text = string.Empty;
        }
        else
        {
            miTimeCounterForGameStart = (int)fTime;
            // Stopping the running counter first makes sure only one counter chain runs. Pending
            // side-show or award steps go on.
            StopCoroutine(mIEnumTimeCounterUpdate);
            StartCoroutine(mIEnumTimeCounterUpdate = gameStartCounterUpdate());
        }
    }

    /// <summary>
    /// Writes the same stake field as CoinsPerChaal. Unlike that setter, it shows the full amount
    /// through SetChipsPerChaal with no blind halving, and it resets the adjusted amount through
    /// ChipsBeingModifiedBySelfPlayer.
    /// </summary>
    public long ChipsPerHand
    {
        get { return miCoinsPerChaal; }
        set
        {
            miCoinsPerChaal = value;

            if (_gameAreaUiHandler == null)
            {
                _gameAreaUiHandler = UICanvasHandler.Instance.GetActiveCanvasByName("GameArea").GetComponent<GameAreaUI>();
            }
            ChipsBeingModifiedBySelfPlayer = miCoinsPerChaal;
            _gameAreaUiHandler.SetChipsPerChaal(miCoinsPerChaal);
        }
    }

    /// <summary>
    /// The setter pushes the value straight to the UI, so _gameAreaUiHandler must already be set.
    /// </summary>
    public long ChipsBeingModifiedBySelfPlayer
    {
        get { return miChipsBeingModifiedByPlayer; }
        set
        {
            miChipsBeingModifiedByPlayer = value;            
            _gameAreaUiHandler.SetChipsPerChaal(miChipsBeingModifiedByPlayer);
        }
    }

    /// <summary>
    /// Setting this does not update the label; call RefreshChipsDisplayOnTable afterwards.
    /// </summary>
    public long ChipsOnTheTable
    {
        get { return miChipsOnTable;}
        set { miChipsOnTable = value; }
    }
    public void RefreshChipsDisplayOnTable()
    {
        _textChipsOnTheTable.text = GameConstants.getChipsValInDisplayFormat(miChipsOnTable);
    }
    public void AddToChipsOnTheTable(long chips)
    {
        _textChipsOnTheTable.text = GameConstants.getChipsValInDisplayFormat(miChipsOnTable);
    }
    /// <summary>
    /// Called from OnStartNewGame before the opening blinds are posted.
    /// </summary>
    public void ResetChipsOnTable()
    {
        miChipsOnTable = 0;
        _textChipsOnTheTable.text = GameConstants.getChipsValInDisplayFormat(miChipsOnTable);
    }
    public static TeenPattiGameplayHandler Instance{
        get{return minstance;}
    }

    /// <summary>
    /// Null until the first start-hand or active-hand message names a known seat.
    /// </summary>
    public PlayerHandlerBase getCurrentHandPlayer()
    {
        return mcurHandPlayer;
    }

    /// <summary>
    /// Performs the same lazy UI lookup as ChipsPerHand, because Start calls this and the countdown
    /// may run it before the field has been filled.
    /// </summary>
    public void EnableShow(bool bEnable)
    {
        if (_gameAreaUiHandler == null)
        {
            _gameAreaUiHandler = UICanvasHandler.Instance.GetActiveCanvasByName("GameArea").GetComponent<GameAreaUI>();
        }
        _gameAreaUiHandler.EnabaleShowButton(bEnable);
    }

    /// <summary>
    /// Returns the number of occupied, active other seats, but only when at least one of them has
    /// seen its cards; otherwise it returns 0. With three active opponents and one who has seen, it
    /// returns 3. With three active and none seen, it returns 0. The local player is never counted.
    /// </summary>
    public int GetNumActivePlayersToHaveSeenCards()
    {
        int iActivePlayers = 0;
        int iActivePlayersWhoHaveSeen = 0;
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (_arrOtherPlayers[iCount].gameObject.activeSelf)
            {
                if (_arrOtherPlayers[iCount].getPlayerState() == ePlayerState.Playing_Active)
                {
                    ++iActivePlayers;
                }

                if (_arrOtherPlayers[iCount].getPlayerState() == ePlayerState.Playing_Active && !_arrOtherPlayers[iCount].isInBlindState())
                {
                    ++iActivePlayersWhoHaveSeen;
                }
            }
        }

        if (iActivePlayersWhoHaveSeen < 1)
        {
            iActivePlayers = 0;
        }
        Debug.Log(" Num active players in Seen check : " + iActivePlayers);

        return  iActivePlayers;
    }


    /// <summary>
    /// Maps a seat ID to the next one by checking fixed list slots: slot 0 is read as seat 2, slot
    /// 1 as 3, slot 2 as 4 and slot 3 as 5. From seat 2, if slot 1 is empty and slot 2 is occupied,
    /// it returns 4; if both are empty, it returns 1. The list needs at least four entries whenever
    /// seat 1, 2 or 3 is passed.
    /// </summary>
    public int GetNextSeatingID(int curSeatingID)
    {
        switch (curSeatingID)
        {
            // Seat 1 tries slot 3 (seat 5) first, then slots 0, 1 and 2 in order, and returns -1
            // when all of them are empty.
            case 1:
                if (_arrOtherPlayers[3].gameObject.activeSelf)
                    return 5;
                if (_arrOtherPlayers[0].gameObject.activeSelf)
                    return 2;
                if (_arrOtherPlayers[1].gameObject.activeSelf)
                    return 3;
                if (_arrOtherPlayers[2].gameObject.activeSelf)
                    return 4;

                return -1;

            case 2:
                if (_arrOtherPlayers[1].gameObject.activeSelf)
                    return 3;
                if (_arrOtherPlayers[2].gameObject.activeSelf)
                    return 4;

                return 1;

            case 3:
                if (_arrOtherPlayers[2].gameObject.activeSelf)
                    return 4;

                return 1;
            case 4:
                return 1;
            // Seat 4 always maps to 1. Seat 5, and any other value, maps to 2 without checking
            // occupancy.
            default:
                return 2;

        }
    }
    /// <summary>
    /// A timeout is handled as a pack. For the local player the step is applied with the server
    /// flag set, so nothing is sent back. Other seats go through OnPlayerAction, which ignores
    /// seats that are not active in the hierarchy.
    /// </summary>
    public void OnPlayerTimedOut(int iseatingID)
    {
        if (iseatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            _selfPlayerHandler.OnHandDeActivate();
            OnSelfPlayerAction(ePlayerStepType.Pack, true);
        }
        else
        {
            for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
            {
                if (iseatingID == _arrOtherPlayers[iCount]._iNetworkSeatingPositionID)
                {
                    _arrOtherPlayers[iCount].OnHandDeActivate();
                    OnPlayerAction(iseatingID, ePlayerStepType.Pack);
                }
            }
        }
    }

    /// <summary>
    /// Runs when the local player loses a side show. It waits a second, packs and ends the local
    /// hand, then reports Pack to the server.
    /// </summary>
    IEnumerator IOnSelfPlayerPackPlayerAfterDelayForSideShows()
    {
        yield return new WaitForSeconds(1);
        Debug.Log("----------- On Self Player Packed ------------");
        _selfPlayerHandler.OnPacked();
        _selfPlayerHandler.OnHandDeActivate();
        NetworkInterfaceHandler.Instance.SendEventPlayerAction(ePlayerStepType.Pack, true);

    }

    /// <summary>
    /// Awards the local side-show winner one second later, with an amount of 0 and the flag true.
    /// </summary>
    IEnumerator IOnSelfPlayerAwardedWinnerAfterDelayForSideShows()
    {
        yield return new WaitForSeconds(1);
        Debug.Log("----------- On Self Player Awarded ------------");
        _selfPlayerHandler.OnBeingAwardedAsWinner(0,true);
    }

    /// <summary>
    /// The seat index is checked again after the delay and ignored when out of range, because the
    /// list could have changed meanwhile.
    /// </summary>
    IEnumerator IOnSomePlayerAwardedWinnerAfterDelayForSideShows(int iOtherPlayerArrayIndex)
    {
        yield return new WaitForSeconds(1);
        Debug.Log("----------- On Some Player Awarded ------------ : " + iOtherPlayerArrayIndex + " count : " + _arrOtherPlayers.Count);
        if (iOtherPlayerArrayIndex > -1 && iOtherPlayerArrayIndex < _arrOtherPlayers.Count)
        {
            _arrOtherPlayers[iOtherPlayerArrayIndex].OnBeingAwardedAsWinner(0,true);
        }
    }

    IEnumerator IOnSomePlayerPackAfterDelayForSideShows(int iOtherPlayerArrayIndex)
    {
        yield return new WaitForSeconds(1);
        Debug.Log("----------- On Some Player Packed ------------ : " + iOtherPlayerArrayIndex + " count : " + _arrOtherPlayers.Count);
        if (iOtherPlayerArrayIndex > -1 && iOtherPlayerArrayIndex < _arrOtherPlayers.Count)
        {
            _arrOtherPlayers[iOtherPlayerArrayIndex].OnPacked();
        }
    }

    /// <summary>
    /// Sends the winning side-show requester's chaal after three seconds, which is after the
    /// one-second pack and award steps started alongside it.
    /// </summary>
    IEnumerator IChaalPlayerAfterDelayOnSideShow()
    {
        yield return new WaitForSeconds(3);        
        NetworkInterfaceHandler.Instance.SendEventPlayerAction(ePlayerStepType.Chaal, true);
    }

    /// <summary>
    /// iPlayerSeatingID is the side-show requester, iOtherPlayerSeatingID is the player asked, and
    /// bPlayerWins tells whether the requester won. After one second everyone sees the result
    /// message, but the pack and award steps below run only when the local player is one of the
    /// two.
    /// </summary>
    IEnumerator IAwardWinnerOnSideShow(int iPlayerSeatingID, int iOtherPlayerSeatingID, bool bPlayerWins)
    {
        yield return new WaitForSeconds(1);
        if (bPlayerWins)
        {
            _gameAreaUiHandler.SetSideShowMessageForOthers(getPlayerName(iPlayerSeatingID) + " Wins side show with " + getPlayerName(iOtherPlayerSeatingID), Color.green);
        }
        else
        {
            _gameAreaUiHandler.SetSideShowMessageForOthers(getPlayerName(iPlayerSeatingID) + " Lost side show to " + getPlayerName(iOtherPlayerSeatingID), new Color32(204, 54, 54, 255));
        }
        if (iPlayerSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID || iOtherPlayerSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            Debug.Log("------- IAwardWinnerOnSideShow ");
            // Local player asked. If it won, it is awarded, the server is told to pack the
            // opponent, its chaal goes out after three seconds, and the opponent's cards are
            // flipped and packed. If it lost, it packs itself and the opponent's cards are flipped
            // and the opponent awarded.
            if (iPlayerSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
            {
                if (bPlayerWins)
                {
                    StartCoroutine(IOnSelfPlayerAwardedWinnerAfterDelayForSideShows());
                    NetworkInterfaceHandler.Instance.PackPlayerForSideShows(iOtherPlayerSeatingID);

                   
                    StartCoroutine(IChaalPlayerAfterDelayOnSideShow());

                    for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
                    {
                        Debug.Log("---- cur : " + _arrOtherPlayers[iCount]._iNetworkSeatingPositionID + " other id : " + iOtherPlayerSeatingID);
                        if (_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == iOtherPlayerSeatingID)
                        {
                            _arrOtherPlayers[iCount].SeeCards();
                            _arrOtherPlayers[iCount].CloseCardsAfterSideShow();
                            StartCoroutine(IOnSomePlayerPackAfterDelayForSideShows(iCount));
                            break;
                        }
                    }
                }
                else
                {
                    StartCoroutine(IOnSelfPlayerPackPlayerAfterDelayForSideShows());

                    for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
                    {
                        if (_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == iOtherPlayerSeatingID)
                        {
                            _arrOtherPlayers[iCount].SeeCards();
                            _arrOtherPlayers[iCount].CloseCardsAfterSideShow();
                            if (!bPlayerWins && iPlayerSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
                            {
                                StartCoroutine(IOnSomePlayerAwardedWinnerAfterDelayForSideShows(iCount));
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // Local player was asked. If the requester lost, the local player is awarded and
                // the requester's cards are flipped and packed. If the requester won, the
                // requester's cards are flipped and the requester is awarded, and this method does
                // nothing to the local seat.
                if (!bPlayerWins)
                {
                    StartCoroutine(IOnSelfPlayerAwardedWinnerAfterDelayForSideShows());

                    for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
                    {
                        Debug.Log("---- cur : " + _arrOtherPlayers[iCount]._iNetworkSeatingPositionID + " other id : " + iOtherPlayerSeatingID);

                        if (_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == iPlayerSeatingID)
                        {
                            _arrOtherPlayers[iCount].SeeCards();
                            _arrOtherPlayers[iCount].CloseCardsAfterSideShow();
                            StartCoroutine(IOnSomePlayerPackAfterDelayForSideShows(iCount));
                            break;
                        }
                    }
                }
                else
                {
                    for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
                    {
                        if (_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == iPlayerSeatingID)
                        {
                            _arrOtherPlayers[iCount].SeeCards();
                            _arrOtherPlayers[iCount].CloseCardsAfterSideShow();
                            StartCoroutine(IOnSomePlayerAwardedWinnerAfterDelayForSideShows(iCount));
                            break;
                        }
                    }


                }
            }
        }

    }

    /// <summary>
    /// The outcome arrives as bPlayerWins. After the accepted message, the result is applied one
    /// second later by IAwardWinnerOnSideShow.
    /// </summary>
    public void OnReceivingNormalShowAcceptance(int iPlayerSeatingID, int iOtherPlayerSeatingID, bool bPlayerWins)
    {
        _gameAreaUiHandler.SetSideShowMessageForOthers(getPlayerName(iPlayerSeatingID) + " side show request is accepted by " + getPlayerName(iOtherPlayerSeatingID), new Color32(50,170,40, 255));
        StartCoroutine(IAwardWinnerOnSideShow(iPlayerSeatingID, iOtherPlayerSeatingID, bPlayerWins));

    }

    /// <summary>
    /// After a rejection only the requester acts: if that is the local player, its chaal is sent at
    /// once with no delay.
    /// </summary>
    public void OnReceivingNormalShowRejected(int iPlayerSeatingID, int iOtherPlayerSeatingID)
    {
        _gameAreaUiHandler.SetSideShowMessageForOthers(getPlayerName(iPlayerSeatingID) + " side show request was rejected by " + getPlayerName(iOtherPlayerSeatingID), new Color32(204, 54, 54, 255));
        if (iPlayerSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            NetworkInterfaceHandler.Instance.SendEventPlayerAction(ePlayerStepType.Chaal, true);
        }
    }

    /// <summary>
    /// Plays the side-show request. The requester's chips fly to the table, a marker flies from the
    /// requester to the player asked, and the request dialog opens when the local player is the one
    /// asked. It returns early when the requester is neither the local player nor a known seat.
    /// </summary>
    public void OnSomePlayerNormalSideShow(int iPlayerSeatingID, int iOtherPlayerSeatingID)
    {
        Debug.Log("---- Player id : " + iPlayerSeatingID + " --- Other player id : " + iOtherPlayerSeatingID + " self : " + _selfPlayerHandler._iNetworkSeatingPositionID);

        _gameAreaUiHandler.SetSideShowMessageForOthers(getPlayerName(iPlayerSeatingID) + " is asking for a side show with " + getPlayerName(iOtherPlayerSeatingID), Color.white);

        int iPlayerSeatingArrayIndex = -1;
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (iPlayerSeatingID == _arrOtherPlayers[iCount]._iNetworkSeatingPositionID)
            {
                iPlayerSeatingArrayIndex = iCount;
                break;
            }
        }

        if (iPlayerSeatingArrayIndex == -1 && iPlayerSeatingID != _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            Debug.Log("--- player not found ---");

            return;
        }
        // The coin object is created before the chips check, so the early return below destroys
        // it.
        GameObject goTemp = Instantiate(_goMoneyWithCoin);
        MoneyWithCoinHandler moneyWithCoinHandler = goTemp.GetComponent<MoneyWithCoinHandler>();

        Debug.Log(" $$$$$$$$$$$$$$$$$ In OnSomePlayerNormalSideShow");

        Vector3 vtempPos = Vector3.zero;
        if (iPlayerSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            // When self is the requester and cannot cover a chaal, it stops before the coin
            // animation. Only the requester pays the chaal.
            if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < miCoinsPerChaal)
            {
                Destroy(goTemp);
                return;
            }
            vtempPos = _selfPlayerHandler.getPosition();
            _selfPlayerHandler.UpdateChipsWithPlayerAction(miCoinsPerChaal, false);
        }
        else
        {
            vtempPos = _arrOtherPlayers[iPlayerSeatingArrayIndex].getPosition();
        }
        // The coins fly from the requester toward the world origin and are labelled with one
        // chaal.
        moneyWithCoinHandler.AddMoneyToTable(vtempPos, new Vector3(0, 0, 0), miCoinsPerChaal, false);
        moneyWithCoinHandler._textCoinsValue.text = GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal);

        Vector3 vTarget = Vector3.zero;
        // When the local player is asked, the dialog is filled from iPlayerSeatingArrayIndex, so
        // the requester must be one of the other seats. The requester's seat is kept for the later
        // accept or reject.
        if (iOtherPlayerSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            vTarget = _selfPlayerHandler.getPosition();
            Debug.Log("------------- Side Show request received -----------------");
            _gameAreaUiHandler.OnReceivingSideShowRequest(_arrOtherPlayers[iPlayerSeatingArrayIndex]._textPlayerName.text, _arrOtherPlayers[iPlayerSeatingArrayIndex]._iNetworkSeatingPositionID);
            Instance._iPlayerWhoHaveSentSideShow = iPlayerSeatingID;
        }
        else
        {
            // If the player asked is not found, vTarget stays at the origin and the marker flies
            // there.
            int iotherPlayerArrayIndex;
            for (iotherPlayerArrayIndex = 0; iotherPlayerArrayIndex < _arrOtherPlayers.Count; ++iotherPlayerArrayIndex)
            {
                if (iOtherPlayerSeatingID == _arrOtherPlayers[iotherPlayerArrayIndex]._iNetworkSeatingPositionID)
                {
                    vTarget = _arrOtherPlayers[iotherPlayerArrayIndex].getPosition();
                    break;
                }
            }
        }
        GameObject goTemp1 = Instantiate(_goNormalShowBomb);
        ForcedShowIndicatorHandler forcedShowHandler = goTemp1.GetComponent<ForcedShowIndicatorHandler>();
        forcedShowHandler.SetParams(vtempPos, vTarget);

    }

    /// <summary>
    /// Looks the seat up among all other seats, whether occupied or not, and returns an empty
    /// string when no seat has that ID.
    /// </summary>
    public string getPlayerName(int seatingID)
    {
        string strPlayerName = string.Empty;
        if (seatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            return _selfPlayerHandler._textPlayerName.text;
        }
        else
        {
            for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
            {
                if (seatingID == _arrOtherPlayers[iCount]._iNetworkSeatingPositionID)
                {
                    return _arrOtherPlayers[iCount]._textPlayerName.text;
                }
            }
        }

        return strPlayerName;
    }
    /// <summary>
    /// Same flow as a normal side show, with the forced marker and no accept step: the result is
    /// scheduled right away. When the local player forces it, the cost is one chaal plus 1% of the
    /// pot, truncated. With a 5000 stake and a pot of 123456 that is 5000 + 1234 = 6234. The flying
    /// coins and their label still show only the chaal.
    /// </summary>
    public void OnSomePlayerForcedSideShow(int iPlayerSeatingID, int iOtherPlayerSeatingID, bool bPlayerWins)
    {
        Debug.Log(" in Side Show : player id : " + iPlayerSeatingID + " self : " + _selfPlayerHandler._iNetworkSeatingPositionID);
        _gameAreaUiHandler.SetSideShowMessageForOthers(getPlayerName(iPlayerSeatingID) + " is giving a forced side show to " + getPlayerName(iOtherPlayerSeatingID), new Color32(220, 210, 50, 255));
        int iPlayerSeatingArrayIndex = -1;
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (iPlayerSeatingID == _arrOtherPlayers[iCount]._iNetworkSeatingPositionID)
            {
                iPlayerSeatingArrayIndex = iCount;
                break;
            }
        }

        if (iPlayerSeatingArrayIndex == -1 && iPlayerSeatingID != _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            return;
        }

        GameObject goTemp = Instantiate(_goMoneyWithCoin);
        MoneyWithCoinHandler moneyWithCoinHandler = goTemp.GetComponent<MoneyWithCoinHandler>();

        Vector3 vtempPos = Vector3.zero;
        long iChipsToSubtract =0;
        if (iPlayerSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < miCoinsPerChaal)
            {
                Destroy(goTemp);
                return;
            }
            vtempPos = _selfPlayerHandler.getPosition();
            iChipsToSubtract = miCoinsPerChaal + (long)(miChipsOnTable * 0.01f);
            _selfPlayerHandler.UpdateChipsWithPlayerAction(iChipsToSubtract, false);


        }
        else
        {
            vtempPos = _arrOtherPlayers[iPlayerSeatingArrayIndex].getPosition();
        }
        Debug.Log(" $$$$$$$$$$$$$$$$$ In Forced show");


        moneyWithCoinHandler.AddMoneyToTable(vtempPos, new Vector3(0, 0, 0), miCoinsPerChaal, false);
        moneyWithCoinHandler._textCoinsValue.text = GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal);

        // The result is applied one second later, while the marker animation below is still being
        // set up and playing.
        StartCoroutine(IAwardWinnerOnSideShow(iPlayerSeatingID, iOtherPlayerSeatingID, bPlayerWins));
        Vector3 vTarget = Vector3.zero;

        if (iOtherPlayerSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            vTarget = _selfPlayerHandler.getPosition();
        }
        else
        {
            int iotherPlayerArrayIndex;
            for (iotherPlayerArrayIndex = 0; iotherPlayerArrayIndex < _arrOtherPlayers.Count; ++iotherPlayerArrayIndex)
            {
                if (iOtherPlayerSeatingID == _arrOtherPlayers[iotherPlayerArrayIndex]._iNetworkSeatingPositionID)
                {
                    vTarget = _arrOtherPlayers[iotherPlayerArrayIndex].getPosition();
                    break;
                }
            }

        }
        GameObject goTemp1 = Instantiate(_goForcedShowBomb);
        ForcedShowIndicatorHandler forcedShowHandler = goTemp1.GetComponent<ForcedShowIndicatorHandler>();
        forcedShowHandler.SetParams(vtempPos, vTarget);
    }

    /// <summary>
    /// Draws show indicators from the player giving the show to every other active participant. If
    /// that is the local player, it first needs chips worth a chaal. If it is another seat and the
    /// local player is active, one indicator also points at the local seat.
    /// </summary>
    public void OnSomePlayerShowIndicatorHandling(int iPlayerSeatingID)
    {
        int iPlayerSeatingArrayIndex = -1;
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (iPlayerSeatingID == _arrOtherPlayers[iCount]._iNetworkSeatingPositionID)
            {
                iPlayerSeatingArrayIndex = iCount;
                break;
            }
        }

        if (iPlayerSeatingArrayIndex == -1 && iPlayerSeatingID != _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            return;
        }

        GameObject goTemp = Instantiate(_goMoneyWithCoin);
        
            Vector3 vtempPos = Vector3.zero;
            if (iPlayerSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
            {
                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < miCoinsPerChaal)
                {
                    Destroy(goTemp);
                    return;
                }
                vtempPos = _selfPlayerHandler.getPosition();
            }
            else
            {
                vtempPos = _arrOtherPlayers[iPlayerSeatingArrayIndex].getPosition();
            Debug.Log("---- Self player state : " + _selfPlayerHandler.getPlayerState());
            if (_selfPlayerHandler.getPlayerState() == ePlayerState.Playing_Active)
            {
                Vector3 vSelfPos = _selfPlayerHandler.getPosition();
                GameObject goTemp1 = Instantiate(_goShowIndicator);
                ForcedShowIndicatorHandler forcedShowHandler = goTemp1.GetComponent<ForcedShowIndicatorHandler>();
                forcedShowHandler.SetParams(vtempPos, vSelfPos);
            }
        }

        Vector3 vTarget = Vector3.zero;

        // Only seats that are active in the hierarchy, are not the show giver, and are
        // Playing_Active get an indicator. A target whose state is anything else gets none.
        for (int iotherPlayerArrayIndex = 0; iotherPlayerArrayIndex < _arrOtherPlayers.Count; ++iotherPlayerArrayIndex)
        {
            if (_arrOtherPlayers[iotherPlayerArrayIndex].gameObject.activeInHierarchy)
            {
                if (iPlayerSeatingID != _arrOtherPlayers[iotherPlayerArrayIndex]._iNetworkSeatingPositionID)
                {
                    if (_arrOtherPlayers[iotherPlayerArrayIndex].getPlayerState() == ePlayerState.Playing_Active)
                    {
                        vTarget = _arrOtherPlayers[iotherPlayerArrayIndex].getPosition();

                        GameObject goTemp1 = Instantiate(_goShowIndicator);
                        ForcedShowIndicatorHandler forcedShowHandler = goTemp1.GetComponent<ForcedShowIndicatorHandler>();
                        forcedShowHandler.SetParams(vtempPos, vTarget);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the local player's own step. Unless bEventFromServer is true, the step is then sent
    /// to the server. An early return for short chips skips both the local effects and the send.
    /// </summary>
    public void OnSelfPlayerAction(ePlayerStepType playerStepType, bool bEventFromServer = false)
    {
        switch (playerStepType)
        {
            // Double needs chips worth two stakes. A seen player doubles the stake first and pays
            // the new amount, so 5000 becomes 10000 and 10000 is paid. A blind player leaves the
            // stake at 5000 and pays 5000. Either way the step is recorded as a Chaal.
            case ePlayerStepType.Double:

                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < miCoinsPerChaal*2)
                    return;

                if (!_selfPlayerHandler.isInBlindState())
                {
                    Debug.Log("----- Before num coins : " + miCoinsPerChaal);
                    miCoinsPerChaal *= 2;

                    Debug.Log("----- After num coins : " + miCoinsPerChaal);

                }
                               
                miPrevChipsAddedPlayerSeatingId = _selfPlayerHandler._iNetworkSeatingPositionID;
                GameObject goTemp = Instantiate(_goMoneyWithCoin);
                MoneyWithCoinHandler moneyWithCoinHandler = goTemp.GetComponent<MoneyWithCoinHandler>();
                Vector3 vtempPos = _selfPlayerHandler.getPosition();
              
                moneyWithCoinHandler.AddMoneyToTable(vtempPos, new Vector3(0, 0, 0), miCoinsPerChaal, false);
                moneyWithCoinHandler._textCoinsValue.text = string.Empty + GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal);

                _selfPlayerHandler.UpdateChipsWithPlayerAction(miCoinsPerChaal, false);
                if (_selfPlayerHandler._previousStepDisplayHandler != null)
                {
                    _selfPlayerHandler._previousStepDisplayHandler.OnPlayerStepTaken(ePlayerStepType.Chaal, miCoinsPerChaal);
                }
                Debug.Log(" $$$$$$$$$$$$$$$$$ In Double");
                _selfPlayerHandler.OnHandDeActivate();
                break;
            // Chaal pays the stake only when another seat's chips were the last ones added. If the
            // local seat added last, nothing changes locally, but the chaal is still sent. This
            // case does not end the local turn.
            case ePlayerStepType.Chaal:

                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < miCoinsPerChaal)
                    return;

                if(miPrevChipsAddedPlayerSeatingId != _selfPlayerHandler._iNetworkSeatingPositionID)
                {
                    miPrevChipsAddedPlayerSeatingId = _selfPlayerHandler._iNetworkSeatingPositionID;
                    GameObject goTemp1 = Instantiate(_goMoneyWithCoin);
                    MoneyWithCoinHandler moneyWithCoinHandler1 = goTemp1.GetComponent<MoneyWithCoinHandler>();
                    Vector3 vtempPos1 = _selfPlayerHandler.getPosition();

                    moneyWithCoinHandler1.AddMoneyToTable(vtempPos1, new Vector3(0, 0, 0), miCoinsPerChaal, false);
                    moneyWithCoinHandler1._textCoinsValue.text = GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal);

                    _selfPlayerHandler.UpdateChipsWithPlayerAction(miCoinsPerChaal, false);
                    if (_selfPlayerHandler._previousStepDisplayHandler != null)
                    {
                        _selfPlayerHandler._previousStepDisplayHandler.OnPlayerStepTaken(ePlayerStepType.Chaal, miCoinsPerChaal);
                    }
                    Debug.Log(" $$$$$$$$$$$$$$$$$ In Chaal");
                }

                break;
            // Blind always pays half the stake on both table types. TwentyTwenty tables only
            // differ in the check, which requires chips worth the whole stake.
            case ePlayerStepType.Blind:
                {
                    if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < miCoinsPerChaal/ 2)
                        return;

                    if (SelfPlayerProfileDataHandler.Instance.TableType == eTABLE_TYPE.TwentyTwenty)
                    {
                        if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < miCoinsPerChaal)
                            return;
                    }

                    miPrevChipsAddedPlayerSeatingId = _selfPlayerHandler._iNetworkSeatingPositionID;
                    GameObject goTemp1 = Instantiate(_goMoneyWithCoin);
                    MoneyWithCoinHandler moneyWithCoinHandler1 = goTemp1.GetComponent<MoneyWithCoinHandler>();
                    Vector3 vtempPos1 = _selfPlayerHandler.getPosition();           

                    moneyWithCoinHandler1.AddMoneyToTable(vtempPos1, new Vector3(0, 0, 0), miCoinsPerChaal / 2, false);

                    if (SelfPlayerProfileDataHandler.Instance.TableType == eTABLE_TYPE.TwentyTwenty)
                    {
                        moneyWithCoinHandler1._textCoinsValue.text = GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal / 2);
                        _selfPlayerHandler.UpdateChipsWithPlayerAction(miCoinsPerChaal / 2, false);
                    }
                    else
                    {
                        moneyWithCoinHandler1._textCoinsValue.text = GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal / 2);
                        _selfPlayerHandler.UpdateChipsWithPlayerAction(miCoinsPerChaal / 2, false);
                    }

                    if (_selfPlayerHandler._previousStepDisplayHandler != null)
                    {
                        _selfPlayerHandler._previousStepDisplayHandler.OnPlayerStepTaken(ePlayerStepType.Blind, miCoinsPerChaal / 2);
                    }
                    _selfPlayerHandler.OnHandDeActivate();
                    break;
                }
            // Pack needs no chips and always ends the local turn.
            case ePlayerStepType.Pack:
                _selfPlayerHandler.OnPacked();
                _selfPlayerHandler.OnHandDeActivate();
                break;
            // A show pressed locally is only sent to the server. The coins, card reveal,
            // indicators and sound run only when this is called with bEventFromServer true.
            case ePlayerStepType.Show:

                if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < miCoinsPerChaal)
                    return;


                if (bEventFromServer)
                {
                    _gameState = eTeenPattiGameState.Playing_ShowGiven;

                    GameObject goTemp2 = Instantiate(_goMoneyWithCoin);
                    MoneyWithCoinHandler moneyWithCoinHandler2 = goTemp2.GetComponent<MoneyWithCoinHandler>();
                    Vector3 vtempPos2 = _selfPlayerHandler.getPosition();
                    Debug.Log("----------------------------- Adding money to table ---------------");
                    moneyWithCoinHandler2.AddMoneyToTable(vtempPos2, new Vector3(0, 0, 0), miCoinsPerChaal, false);
                    moneyWithCoinHandler2._textCoinsValue.text = GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal);
                    _selfPlayerHandler.UpdateChipsWithPlayerAction(miCoinsPerChaal, false);

                    Debug.Log(" $$$$$$$$$$$$$$$$$ In Show");
                    StartCoroutine(ShowOtherPlayerCardsAfterDelay());

                    OnSomePlayerShowIndicatorHandling(_selfPlayerHandler._iNetworkSeatingPositionID);                   

                    SoundsHandler.instance.PlaySound(eSoundEventType.Show);
                    GameAreaUI.Instance.DisableActionButtons();
                }

                break;
        }

        if (!bEventFromServer)
        {
            NetworkInterfaceHandler.Instance.SendEventPlayerAction(playerStepType);
        }

        
    }
    /// <summary>
    /// Turns up the local player's cards and every other seat's cards 0.75 seconds after a show.
    /// </summary>
    IEnumerator ShowOtherPlayerCardsAfterDelay()
    {
        yield return new WaitForSeconds(0.75f);
        _selfPlayerHandler.SeeCards();
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            _arrOtherPlayers[iCount].SeeCards();
        }
    }


    /// <summary>
    /// Applies another seat's step. Seats that are not active in the hierarchy or unknown are
    /// ignored. Every step, pack included, marks this seat as the last one to add chips. Unlike the
    /// local path, no chips are checked, and a double animates the current stake without changing
    /// it.
    /// </summary>
    public void OnPlayerAction(int iNetworkSeatingID, ePlayerStepType playerStepType)
    {

        int iArrayIndex = -1;
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (_arrOtherPlayers[iCount].gameObject.activeInHierarchy)
            {
                if (iNetworkSeatingID == _arrOtherPlayers[iCount]._iNetworkSeatingPositionID)
                {
                    iArrayIndex = iCount;
                    break;
                }
            }
        }

        if (iArrayIndex == -1)
        {
            return;
        }

        miPrevChipsAddedPlayerSeatingId = iNetworkSeatingID;
        switch (playerStepType)
        {

            case ePlayerStepType.Double:
                GameObject goTemp = Instantiate(_goMoneyWithCoin);
                MoneyWithCoinHandler moneyWithCoinHandler = goTemp.GetComponent<MoneyWithCoinHandler>();
                Vector3 vtempPos = _arrOtherPlayers[iArrayIndex]._vPositionForCoinsPlacement;
                moneyWithCoinHandler.AddMoneyToTable(vtempPos, new Vector3(0, 0, 0), miCoinsPerChaal, false);
                moneyWithCoinHandler._textCoinsValue.text = GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal);

                _arrOtherPlayers[iArrayIndex].OnChaalStepTaken(miCoinsPerChaal, true);
                SoundsHandler.instance.PlaySound(eSoundEventType.OtherPlayerChaal);
                break;
            case ePlayerStepType.Chaal:

                GameObject goTemp1 = Instantiate(_goMoneyWithCoin);
                MoneyWithCoinHandler moneyWithCoinHandler1 = goTemp1.GetComponent<MoneyWithCoinHandler>();
                Vector3 vtempPos1 = _arrOtherPlayers[iArrayIndex]._vPositionForCoinsPlacement;
                moneyWithCoinHandler1.AddMoneyToTable(vtempPos1, new Vector3(0, 0, 0), miCoinsPerChaal, false);
                moneyWithCoinHandler1._textCoinsValue.text = GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal);

                _arrOtherPlayers[iArrayIndex].OnChaalStepTaken(miCoinsPerChaal, true);
                SoundsHandler.instance.PlaySound(eSoundEventType.OtherPlayerChaal);
                break;
            // A blind from another seat animates and records half the stake, with the same integer
            // halving as the local blind.
            case ePlayerStepType.Blind:
                GameObject goTemp2 = Instantiate(_goMoneyWithCoin);
                MoneyWithCoinHandler moneyWithCoinHandler2 = goTemp2.GetComponent<MoneyWithCoinHandler>();
                Vector3 vtempPos2 = _arrOtherPlayers[iArrayIndex]._vPositionForCoinsPlacement;
                moneyWithCoinHandler2.AddMoneyToTable(vtempPos2, new Vector3(0, 0, 0), miCoinsPerChaal / 2, false);
                moneyWithCoinHandler2._textCoinsValue.text = GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal / 2);

                _arrOtherPlayers[iArrayIndex].OnBlindStepTaken(miCoinsPerChaal / 2, true);
                SoundsHandler.instance.PlaySound(eSoundEventType.OtherPlayerChaal);
                break;
            case ePlayerStepType.Pack:
                SoundsHandler.instance.PlaySound(eSoundEventType.Pack);
                _arrOtherPlayers[iArrayIndex].OnPacked();
                break;
            // A show from another seat sets the show state, animates one stake, reveals every seat
            // after 0.75 seconds, draws indicators, and hides every other seat's dealer indicator.
            case ePlayerStepType.Show:
                _gameState = eTeenPattiGameState.Playing_ShowGiven;
                GameObject goTemp3 = Instantiate(_goMoneyWithCoin);
                MoneyWithCoinHandler moneyWithCoinHandler3 = goTemp3.GetComponent<MoneyWithCoinHandler>();
                Vector3 vtempPos3 = _arrOtherPlayers[iArrayIndex]._vPositionForCoinsPlacement;
                moneyWithCoinHandler3.AddMoneyToTable(vtempPos3, new Vector3(0, 0, 0), miCoinsPerChaal, false);
                moneyWithCoinHandler3._textCoinsValue.text = GameConstants.getChipsValInDisplayFormat(miCoinsPerChaal);

                StartCoroutine(IOnShowCardsFromAPlayer());

               OnSomePlayerShowIndicatorHandling(_arrOtherPlayers[iArrayIndex]._iNetworkSeatingPositionID);

                _arrOtherPlayers[iArrayIndex].OnShowStepTaken();
                for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
                {
                    _arrOtherPlayers[iCount]._imgDindicator.SetActive(false);
                }
                break;

        }
    }

    IEnumerator IOnShowCardsFromAPlayer()
    {
        yield return new WaitForSeconds(0.75f);
        _selfPlayerHandler.SeeCards();
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            _arrOtherPlayers[iCount].SeeCards();

        }
    }

    /// <summary>
    /// Routes a disconnect to the local seat or to the first other seat with that ID.
    /// </summary>
    public void OnConnectionLostOfSomePlayer(int seatingID)
    {
        if (seatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            _selfPlayerHandler.OnConnectionLostWithTheServer();
        }
        else
        {
            for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
            {
                if (_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == seatingID)
                {
                    _arrOtherPlayers[iCount].OnConnectionLostWithTheServer();
                    break;
                }
            }

        }
    }

    public void OnConnectingBackOfSomePlayerAfterLostCon(int seatingID)
    {
        if (seatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            _selfPlayerHandler.OnConnectingBackWithTheServer();
        }
        else
        {
            for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
            {
                if (_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == seatingID)
                {
                    _arrOtherPlayers[iCount].OnConnectingBackWithTheServer();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shows a seat. Names longer than 10 characters become the first 8 plus "..", so a
    /// 12-character name ends up 10 long, while a 10-character name stays whole. Double quotes are
    /// stripped only from the local player's name.
    /// </summary>
    public void AddPlayerToTheTable(bool selfPlayer, int seatingID, string strPlayerID, int moneyWithPlayer, string facebookID)
    {
        if (strPlayerID.Length > 10)
        {
            strPlayerID = strPlayerID.Substring(0, 8) + "..";
        }

        if (selfPlayer)
        {
            _selfPlayerHandler._isSelf = true;
            _selfPlayerHandler.gameObject.SetActive(true);
            strPlayerID = strPlayerID.Replace("\"", string.Empty);
            _selfPlayerHandler._textPlayerName.text = strPlayerID;
            _selfPlayerHandler.name = strPlayerID;
            _selfPlayerHandler._iNetworkSeatingPositionID = seatingID;
            _selfPlayerHandler.InitializeOnAddingToTheTable(facebookID);

            Instance._selfPlayerHandler.PlayerSwitchingTable = false;
        }
        else
        {

            // The physical slot depends on the local player's current seat ID, so seats already
            // placed keep their slot when the local player is added afterwards. Indexes outside
            // the list are ignored.
            int iIndex = TeenPattiGameGenericFunctions.GetPhysicalLocationForNetworkSeatingID(seatingID, _selfPlayerHandler._iNetworkSeatingPositionID);

            if (iIndex >= _arrOtherPlayers.Count || iIndex < 0)
            {
                Debug.Log(" returning back as player index is : " + iIndex);
                return;
            }
            _arrOtherPlayers[iIndex].gameObject.SetActive(true);
            _arrOtherPlayers[iIndex]._textPlayerName.text = strPlayerID;
            _arrOtherPlayers[iIndex].name = strPlayerID;
            _arrOtherPlayers[iIndex]._iNetworkSeatingPositionID = seatingID;
            _arrOtherPlayers[iIndex].InitializeOnAddingToTheTable(facebookID);
        }
    }

    /// <summary>
    /// Last link of the winner sequence. For the local player the chips are credited about five
    /// seconds after AwardWinner: 2 s before the award, 2 s before the pot moves, then 1 s more.
    /// </summary>
    IEnumerator OnAwardIngWinnerComplete(long chips)
    {
        yield return new WaitForSeconds(1);
        Debug.Log(" $$$$$$$$$$$$$$$$$ In Award Win complete");
        _selfPlayerHandler.UpdateChipsWithPlayerAction(chips, true);
    }

    /// <summary>
    /// After two seconds the pot starts moving to the target already stored in _vTargetPos. Only a
    /// local win goes on to the chip credit.
    /// </summary>
    IEnumerator IChipsOnTableBeingGivenToWinner(long chips, bool bSelfPlayer)
    {
        yield return new WaitForSeconds(2);
        SoundsHandler.instance.PlaySound(eSoundEventType.Applause);

        _ChipsOnTableHandler.SetState(eChipsStateOnTable.MovingTowardsPlayer);

        if (bSelfPlayer)
        {
            StartCoroutine(OnAwardIngWinnerComplete(chips));
        }
    }

    /// <summary>
    /// Runs two seconds after AwardWinner. It closes any side-show dialog, ends every turn, hides
    /// the show indicators, points the pot at the winner and plays the award on that seat.
    /// </summary>
    IEnumerator IAwardWinnerWithADelay(int seatingID, string strPlayerID, long iChips)
    {
        yield return new WaitForSeconds(2);
        SoundsHandler.instance.PlaySound(eSoundEventType.WinnerReceivingChips);
        Debug.Log(" ------------ In Award winner with a delay -------------- ");
        _gameAreaUiHandler.CloseSideshowRequest();
        StartHandPlayerDisplayHandler.Instance.HideStartHandPlayer();
        _selfPlayerHandler.OnHandDeActivate();

        _gameState = eTeenPattiGameState.Playing_AwardingWinner;

        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            _arrOtherPlayers[iCount].OnHandDeActivate();
            if (_arrOtherPlayers[iCount]._imgShowIndicatorHandler != null)
            {
                _arrOtherPlayers[iCount]._imgShowIndicatorHandler.gameObject.SetActive(false);
            }
        }
        _gameAreaUiHandler.EnableSeeCards(false);

        if (seatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            _ChipsOnTableHandler._vTargetPos = _selfPlayerHandler.getPosition();
            StartCoroutine(IChipsOnTableBeingGivenToWinner(iChips, true));
            _selfPlayerHandler.OnReceivingActiveHand();
            _selfPlayerHandler.OnBeingAwardedAsWinner(iChips);
            Debug.Log("------------- Self player is the winner --------------");
        }
        else
        {
            for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
            {
                if (_arrOtherPlayers[iCount].gameObject.activeInHierarchy)
                {
                    if (_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == seatingID)
                    {
                        _ChipsOnTableHandler._vTargetPos = _arrOtherPlayers[iCount].getPosition();
                        // The 100 passed here is not used, because with false no credit is
                        // scheduled.
                        StartCoroutine(IChipsOnTableBeingGivenToWinner(100, false));
                        _arrOtherPlayers[iCount].OnReceivingActiveHand();
                        _arrOtherPlayers[iCount].OnBeingAwardedAsWinner(iChips);
                        _arrOtherPlayers[iCount].OnAllIndicatorsReset();

                        break;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Shows the server's winning amount as the pot, then schedules the award. Previous-step
    /// displays are cleared at once. Other seats' display handlers are not null-checked, so every
    /// list entry must have one.
    /// </summary>
    public void AwardWinner(int seatingID, string strPlayerID, long iChips)
    {
        Debug.Log(" -------------------------------- winning chips in AwardWinner func : " + iChips);
        miChipsOnTable = iChips;
        _textChipsOnTheTable.text = GameConstants.getChipsValInDisplayFormat(miChipsOnTable);
        Debug.Log(" winning display text in AwardWinner func : " + _textChipsOnTheTable.text);

        _gameAreaUiHandler.CloseSideshowRequest();

        _gameState = eTeenPattiGameState.Playing_AwardingWinner;
        StartCoroutine(IAwardWinnerWithADelay(seatingID, strPlayerID, iChips));

        if (_selfPlayerHandler._previousStepDisplayHandler != null)
        {
            _selfPlayerHandler._previousStepDisplayHandler.DisableDisplay();
        }
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            _arrOtherPlayers[iCount]._previousStepDisplayHandler.DisableDisplay();
        }

        Debug.Log("2");

    }


    /// <summary>
    /// When the local player is removed and is not switching tables, the main menu scene is loaded.
    /// Otherwise the matching occupied seat is reset to "NA" with ID 0, packed and hidden. If no
    /// other seat stays occupied, the game closes but pending coroutines keep running.
    /// </summary>
    public void RemovePlayerFromTheTable(int seatingID, string strPlayerID)
    {
        if (seatingID == _selfPlayerHandler._iNetworkSeatingPositionID && !_selfPlayerHandler.PlayerSwitchingTable)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("EntryMainMenu");
            return;
        }

        int i;
        for (i = 0; i < _arrOtherPlayers.Count; ++i)
        {
            if (_arrOtherPlayers[i].gameObject.activeSelf)
            {
                if (_arrOtherPlayers[i]._iNetworkSeatingPositionID == seatingID)
                {
                    _arrOtherPlayers[i]._textPlayerName.text = "NA";
                    _arrOtherPlayers[i]._iNetworkSeatingPositionID = 0;
                    _arrOtherPlayers[i].OnPacked();
                    _arrOtherPlayers[i].gameObject.SetActive(false);
                    break;
                }
            }
        }
        int iActivePlayers = 0;
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (_arrOtherPlayers[iCount].gameObject.activeSelf)
            {
                ++iActivePlayers;
            }
        }
        if (iActivePlayers == 0)
        {
            OnClosingCurrentGame(false);
        }
    }

    /// <summary>
    /// Places the dealer indicator on the seat before the starting player, wrapping from 1 to 5,
    /// and only while the local player is still blind. It walks backwards over at most five seat
    /// IDs until one matches an entry by ID alone, whether occupied or not. From start 1 it tries
    /// 5, then 4, 3, 2 and 1.
    /// </summary>
    public void AssignDtoPlayer(int istartPlayerNetworkID)
    {
        int iDPlayerNetworkID = istartPlayerNetworkID - 1; //assign the Ds to previous person
        if(iDPlayerNetworkID == 0)
        {
            iDPlayerNetworkID = 5;
        }



        Debug.Log(" In Assign D to player : "+ istartPlayerNetworkID +" self is blind ? "+ _selfPlayerHandler.isInBlindState());
        if(!_selfPlayerHandler.isInBlindState())
        {
            return;
        }

        // Every seat's indicator is cleared before the match gets its own. If no ID matches after
        // five tries, nothing changes.
        for (int iCount = 0; iCount < 5; iCount++)
        {
            for (int iPlayerCount = 0; iPlayerCount < _arrOtherPlayers.Count; iPlayerCount++)
            {
                
                Debug.Log("------ D id : " + iDPlayerNetworkID + " player id : " + _arrOtherPlayers[iPlayerCount]._iNetworkSeatingPositionID + " self : " + _selfPlayerHandler._iNetworkSeatingPositionID);

                if (_arrOtherPlayers[iPlayerCount]._iNetworkSeatingPositionID == iDPlayerNetworkID)
                {
                    Debug.Log(" coming in : " + iPlayerCount);
                    for (int i = 0; i < _arrOtherPlayers.Count; i++)
                    {
                        if (_arrOtherPlayers[i] != null)
                        {
                            if (_arrOtherPlayers[i]._imgDindicator != null)
                            {
                                _arrOtherPlayers[i]._imgDindicator.SetActive(false);
                            }
                        }
                    }

                    if (_selfPlayerHandler._imgDindicator != null)
                    {
                        _selfPlayerHandler._imgDindicator.SetActive(false);
                    }

                    _arrOtherPlayers[iPlayerCount]._imgDindicator.SetActive(true);

                    Debug.Log("************ Indicator is set active at : " + iPlayerCount);
                   
                    return;
                }
            }
            if (_selfPlayerHandler._iNetworkSeatingPositionID == iDPlayerNetworkID)
            {
                for (int i = 0; i < _arrOtherPlayers.Count; i++)
                {
                    _arrOtherPlayers[i]._imgDindicator.SetActive(false);
                }

                _selfPlayerHandler._imgDindicator.SetActive(true);
                return;
            }
            iDPlayerNetworkID -= 1;
            if (iDPlayerNetworkID == 0)
            {
                iDPlayerNetworkID = 5;
            }
        }
        Debug.Log("-----------------------------------------");
    }


    int miStartHandPlayerOfTheRound;
    /// <summary>
    /// Only the first start-hand message while all dealer indicators are hidden acts: it places the
    /// indicator and sets the current hand player. The countdown hides those indicators. Later
    /// calls only store the seat ID, because an indicator is already showing.
    /// </summary>
    public void OnReceivingStartHandPlayer(int iNetworkSeatingID)
    {
        miStartHandPlayerOfTheRound = iNetworkSeatingID;
        Debug.Log("*********** In Onstart Hand Receiver : " + iNetworkSeatingID);
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (_arrOtherPlayers[iCount]._imgDindicator.activeSelf)
            {
                return;
            }
        }
        if (_selfPlayerHandler._imgDindicator.activeSelf)
        {
            return;
        }

        Debug.Log(" Num rounds : " + SelfPlayerProfileDataHandler.Instance.NumRoundInAShow);

        AssignDtoPlayer(iNetworkSeatingID);

#region Self player is active
        if (iNetworkSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            mcurHandPlayer = _selfPlayerHandler;
            return;
        }
#endregion

        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == iNetworkSeatingID)
            {
                mcurHandPlayer = _arrOtherPlayers[iCount];
                return;
            }
        }
    }


    /// <summary>
    /// Moves the turn: the side-show flag is cleared, the previous hand player is turned off, the
    /// named seat is turned on and shown in the start-hand banner. If the seat is unknown, only the
    /// UI refresh and the flag reset happen.
    /// </summary>
    public void OnReceivingActiveHand(int iSeatingID)
    {
        _gameAreaUiHandler.OnActiveHandChange();
        IsSideShowDoneInCurrentHand = false;
        if (iSeatingID == _selfPlayerHandler._iNetworkSeatingPositionID)
        {
            if (mcurHandPlayer != null)
            {
                mcurHandPlayer.OnHandDeActivate();
            }
            mcurHandPlayer = _selfPlayerHandler;
            mcurHandPlayer.OnReceivingActiveHand();

            if (!StartHandPlayerDisplayHandler.Instance.gameObject.activeSelf)
            {
                StartHandPlayerDisplayHandler.Instance.gameObject.SetActive(true);
            }
            StartHandPlayerDisplayHandler.Instance.DisplayStartHandPlayer(_selfPlayerHandler.name, iSeatingID, _selfPlayerHandler._PlayerPicRenderer, false);
            return;
        }
        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {

            if (_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == iSeatingID)
            {
                if (mcurHandPlayer != null)
                {
                    mcurHandPlayer.OnHandDeActivate();
                }
                mcurHandPlayer = _arrOtherPlayers[iCount];
                mcurHandPlayer.OnReceivingActiveHand();
                if (!StartHandPlayerDisplayHandler.Instance.gameObject.activeSelf)
                {
                    StartHandPlayerDisplayHandler.Instance.gameObject.SetActive(true);
                }
                StartHandPlayerDisplayHandler.Instance.DisplayStartHandPlayer(mcurHandPlayer.name, iSeatingID, mcurHandPlayer._PlayerPicRenderer, false);
                return;
            }
        }
        Debug.Log("------ End of receiving hand ----------");
    }

    IEnumerator mIEnumTimeCounterUpdate;
    /// <summary>
    /// Cards go to the local seat when it matches, and also to every occupied other seat with the
    /// same ID; the checks do not exclude each other.
    /// </summary>
    public void OnReceivingCards(List<CardData> arrCards, int seatingID, bool bPlaceAtTargetPositionDirectly = false)
    {
        if (_selfPlayerHandler._iNetworkSeatingPositionID == seatingID)
        {
            _selfPlayerHandler.ReceiveCards(arrCards, bPlaceAtTargetPositionDirectly);
        }

        for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
        {
            if (_arrOtherPlayers[iCount].gameObject.activeSelf)
            {
                if (_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == seatingID)
                {
                    _arrOtherPlayers[iCount].ReceiveCards(arrCards, bPlaceAtTargetPositionDirectly);
                }
            }
        }
    }

    /// <summary>
    /// Shows the message in the speech bubble of the local seat or of the first other seat with
    /// that ID, and drops it when none matches.
    /// </summary>
    public void OnReceiveChatMessage(int seatingIndex,string strMessage)
    {
        if (_selfPlayerHandler._iNetworkSeatingPositionID == seatingIndex)
        {
            _selfPlayerHandler._SpeechBubble.ShowText(strMessage);
        }
        else
        {
            for (int iCount = 0; iCount < _arrOtherPlayers.Count; ++iCount)
            {
                if(_arrOtherPlayers[iCount]._iNetworkSeatingPositionID == seatingIndex)
                {
                    _arrOtherPlayers[iCount]._SpeechBubble.ShowText(strMessage);
                    break;
                }
            }
        }
    }

    // Update is called once per frame
    void Update () 
    {
	    // Counts the start timer down each frame while it is positive. Nothing else in this class
	    // reads the result.
	    if (_fTimeToStartGame>0)
        {
            _fTimeToStartGame -= Time.deltaTime;
        }
	}
}
