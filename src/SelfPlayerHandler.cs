/*
 * Drives the local player's seat at a Teen Patti table: the chip display, joining a game,
 * receiving and seeing cards, getting and losing the turn, and running a preselected default
 * action. ReceiveCards passes the cards to the base class and turns on the see-cards button four
 * seconds later. Update then waits until every dealt card has reached the player before marking
 * the player ready to take steps; OnJoiningGame and OnGameEnded clear that flag again. SeeCards
 * leaves the blind state and opens the cards. OnReceivingActiveHand switches on the highlight,
 * timer and show buttons, and OnHandDeActivate switches them off again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CAnimationFramework.CAction;

public class SelfPlayerHandler : PlayerHandlerBase 
{
	public GameAreaUI _gameAreaGUI;

    public Texture            _normalStateTexture;
    public Texture            _highlightedStateTexture;

    public GameObject    _WhiteFlash;

    public UnityEngine.UI.Button _btnSeeCards;

    [SerializeField]
    public TextMesh _textPlayerChips;

    /// <summary>
    /// Set by Update once every dealt card is with the player; isPlayerReadyToPlayForTakingSteps
    /// returns it.
    /// </summary>
    bool mbInsideGameAfterCardsAccepted = false;

    bool mbIsPlayerSwitchingTable = false;

    public bool PlayerSwitchingTable
    {
        get { return mbIsPlayerSwitchingTable; }
        set { mbIsPlayerSwitchingTable = value; }
    }
    // Use this for initialization
    void Start () 
	{
        // With no profile picture loaded, the picture renderer is hidden; with one, nothing is
        // done here.
        if(CFacebookHelper.Instance._PlayerPic != null)
        {

        }
        else
        {
            _PlayerPicRenderer.gameObject.SetActive(false);
            
            Debug.Log( " Player pic being disabled on start" );
        }

        _textPlayerChips.text =   string.Empty + SelfPlayerProfileDataHandler.Instance.getChipsInDisplayFormat();
        OnStart();

		// The game area is looked up by object name only when such an object exists; OnJoiningGame
		// later reassigns it from the active canvas.
		if( GameObject.Find("GameArea") != null)
		{
			_gameAreaGUI = GameObject.Find("GameArea").GetComponent<GameAreaUI>();
		}
    }


    public bool isPlayerReadyToPlayForTakingSteps()
    {
        return mbInsideGameAfterCardsAccepted;
    }

    /// <summary>
    /// Forwards the amount and the addToTheValue flag to the profile handler, then redisplays that
    /// handler's total chips in display format.
    /// </summary>
    public void UpdateChipsWithPlayerAction(long ChipsToAddOrRemoveFromTotalChips, bool addToTheValue,
                                            bool bUpdateOnTheServer = true)
    {
        if (addToTheValue)
        {
            SelfPlayerProfileDataHandler.Instance.AddChipsOnToTheServer(ChipsToAddOrRemoveFromTotalChips, true);
        }
        else
        {
            SelfPlayerProfileDataHandler.Instance.AddChipsOnToTheServer(ChipsToAddOrRemoveFromTotalChips, false);
        }

        _textPlayerChips.text = string.Empty + SelfPlayerProfileDataHandler.Instance.getChipsInDisplayFormat();
    }


    public override void OnGameEnded()
    {
        base.OnGameEnded();
        mbInsideGameAfterCardsAccepted = false;
    }

    public override void OnJoiningGame(string gameID)
    {
        _gameAreaGUI = UICanvasHandler.Instance.GetActiveCanvasByName("GameArea").GetComponent<GameAreaUI>(); 
        // A newly joined player starts blind, with name and coin text in yellow and the see-cards
        // button off until cards arrive.
        mbInBlindState = true;
        _textPlayerName.color = Color.yellow;
        _textCoins.color = Color.yellow;

        mePlayerState = ePlayerState.Playing_Active;

        if(_gameAreaGUI != null)
            _gameAreaGUI.EnableSeeCards(false);
        
        mbInsideGameAfterCardsAccepted = false;
    }

    public override void SeeCards()
    {
        // Only an active player who is still blind can see cards; a second call does nothing
        // because the blind flag is already cleared.
        if (mePlayerState == ePlayerState.Playing_Active && mbInBlindState)
        {
            mbInBlindState = false;
            _gameAreaGUI.EnableSeeCards(false);
            for (int i = 0; i < marrCards.Count; i++)
            {
                marrCards[i].OpenCard();
            }
            // After seeing, the coins-per-chaal label shows half of CoinsPerChaal, e.g. 200 is
            // displayed as 100 in GameConstants format.
            TeenPattiGameplayHandler.Instance._gameAreaUiHandler._textCoinsPerChaal.text = GameConstants.getChipsValInDisplayFormat( TeenPattiGameplayHandler.Instance.CoinsPerChaal / 2 );
        }
    }

    IEnumerator IEnableSeeCards()
    {
        // The delay runs from when ReceiveCards started this coroutine; the null check covers a
        // game area that was never found.
        yield return new WaitForSeconds(4.0f);
        if (_gameAreaGUI != null)
            _gameAreaGUI.EnableSeeCards(true);
    }

    public override void ReceiveCards( List<CardData> arrCardData, bool bPlaceAtTargetPositionDirectly = false )
	{
        base.ReceiveCards( arrCardData,  bPlaceAtTargetPositionDirectly );
        StartCoroutine(IEnableSeeCards());
	}

    /// <summary>
    /// Tries the preselected default action in order: pack first, then blind while still blind, or
    /// chaal once cards are seen. Returns true when an action was sent, and false during a show or
    /// while a winner is awarded, with no active players, or when no matching default toggle is
    /// active.
    /// </summary>
    bool DefaultActionSelected()
    {
        if( TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_ShowGiven || 
            TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_AwardingWinner)
            return false;

        if( TeenPattiGameplayHandler.Instance.getNumActivePlayersOnTable() < 1 )
            return false;

        // Pack is checked before blind and chaal, so it takes precedence when more than one
        // default is on.
        if (_gameAreaGUI._DefaultPack.activeSelf)
        {
            TeenPattiGameplayHandler.Instance.OnSelfPlayerAction(ePlayerStepType.Pack, false);
            TeenPattiGameplayHandler.Instance._selfPlayerHandler.OnHandDeActivate();
            GameAreaUI.Instance.ToggleDefaultPack();
            SoundsHandler.instance.PlaySound(eSoundEventType.Pack);
            
            return true;
        }

        if (mbInBlindState)
        {
            if (_gameAreaGUI._DefaultBlind.activeSelf)
            {
                TeenPattiGameplayHandler.Instance.OnSelfPlayerAction(ePlayerStepType.Blind, false);
                _gameAreaGUI.ToggleDefaultBlind();

                return true;
            }
        }
        else
        {
            if (_gameAreaGUI._DefaultChaal.activeSelf)
            {
                TeenPattiGameplayHandler.Instance.OnSelfPlayerAction(ePlayerStepType.Chaal, false);
                _gameAreaGUI.ToggleDefaultChaal();

                return true;
            }
        }

        return false;
    }

    public override void OnReceivingActiveHand()
    {
        base.OnReceivingActiveHand();
        
        SoundsHandler.instance.PlaySound(eSoundEventType.PlayerReceivingActiveHand);

        _WhiteFlash.gameObject.SetActive( true );

        _meshRenderer.materials[0].mainTexture = _highlightedStateTexture;

        _timefillHandler.gameObject.SetActive( true );
        _timefillHandler.OnReceivingHand();

        GameAreaUI.Instance.OnPlayerGettingActiveHand(true);

        // Show is enabled on normal tables once ChipsPerHand reaches 2048000, and on any table
        // other than twenty-twenty when fewer than two players are active; twenty-twenty tables
        // enable nothing here.
        if (SelfPlayerProfileDataHandler.Instance.TableType == eTABLE_TYPE.TwentyTwenty)
        {

        }
        else if (SelfPlayerProfileDataHandler.Instance.TableType == eTABLE_TYPE.Normal &&
                 TeenPattiGameplayHandler.Instance.ChipsPerHand >= 2048000)
        {
            TeenPattiGameplayHandler.Instance.EnableShow(true);
        }
        else if (TeenPattiGameplayHandler.Instance.getNumActivePlayersOnTable() < 2)
        {
            TeenPattiGameplayHandler.Instance.EnableShow(true);
        }
        
        
        // Forced show and side show appear only if this player has seen cards, more than one
        // active player has seen cards, and the player holds more chips than ChipsPerHand; e.g.
        // 5000 chips against 4000 per hand shows them, while 4000 against 4000 hides them.
        if (!mbInBlindState && TeenPattiGameplayHandler.Instance.GetNumActivePlayersToHaveSeenCards()  > 1 
            && TeenPattiGameplayHandler.Instance.ChipsPerHand < SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer) 
        {
            TeenPattiGameplayHandler.Instance._gameAreaUiHandler._btnForcedShow.gameObject.SetActive(true);
            TeenPattiGameplayHandler.Instance._gameAreaUiHandler._btnSideShow.gameObject.SetActive(true);
        }
        else
        {
            TeenPattiGameplayHandler.Instance._gameAreaUiHandler._btnForcedShow.gameObject.SetActive(false);
            TeenPattiGameplayHandler.Instance._gameAreaUiHandler._btnSideShow.gameObject.SetActive(false);
        }
    }

    public bool PerformDefaultActionSelected()
    {
        return DefaultActionSelected();
    }

    public override void OnHandDeActivate()
	{
		base.OnHandDeActivate();
		_WhiteFlash.gameObject.SetActive (false);
		// Losing the turn resets the side-show sender index to -1, closes any side-show prompt and
		// hides both show buttons.
		TeenPattiGameplayHandler.Instance._iPlayerWhoHaveSentSideShow = -1;
		TeenPattiGameplayHandler.Instance._gameAreaUiHandler.CloseSideshowRequest ();
		_meshRenderer.material.mainTexture = _normalStateTexture;
		GameAreaUI.Instance.OnPlayerGettingActiveHand (false);
		_timefillHandler.OnHandDeactivate();
		TeenPattiGameplayHandler.Instance._gameAreaUiHandler._btnForcedShow.gameObject.SetActive(false);
		TeenPattiGameplayHandler.Instance._gameAreaUiHandler._btnSideShow.gameObject.SetActive(false);
	}

    void Update()
    {

        if (!mbInsideGameAfterCardsAccepted)
        {
            // Check if we have received cards already if yes then starts normal functioning 
            // An empty card list does not count as received.
            bool bCardsReceived = marrCards.Count > 0;
            for (int i = 0; i < marrCards.Count; i++)
            {
                if (marrCards[i].getCardState() != eCARD_STATE.With_Player &&
                    marrCards[i].getCardState() != eCARD_STATE.Seeing_Card &&
                    marrCards[i].getCardState() != eCARD_STATE.Open)
                {
                    bCardsReceived = false;
                    break;
                }
            }

            if (bCardsReceived)
            {
                // Once set, this stays true until OnJoiningGame or OnGameEnded clears it, so the
                // card check stops running.
                mbInsideGameAfterCardsAccepted = true;
            }
        }
        else
        {
            if (_timefillHandler.gameObject.activeSelf)
            {
                if (_timefillHandler.GetTimePercentageLeft() < 25f)
                {
                }
                
            }
        }
    }

	void OnDestroy()
	{
		// Destroying the self player calls CancelAllCallbacks on the shared Facebook helper.
		CFacebookHelper.Instance.CancelAllCallbacks ();

	}
}
