/*
 * Base behaviour for one table seat, with a small per-seat layout component beside it. The seat
 * owns its dealt CardHandler list. ReceiveCards creates each card with a staggered delay from
 * getDistributionInitiationDelay, which depends on the gameplay handler's current hand player, and
 * LateUpdate advances every card each frame. Player state and the blind/seen flag drive the
 * indicator objects through the step and reset methods, and coroutines hide some indicators later.
 * The profile picture loads in two chained coroutines. Virtual hooks such as OnReceivingActiveHand
 * and OnHandDeActivate let seat subclasses add their own visuals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-seat layout values: a reference transform, offsets for the profile picture and the cards,
/// and the spacing between cards.
/// </summary>
[System.Serializable]
public class PlayerSeatingLocationdata : MonoBehaviour
{
    public Transform _refObjectForSeatingPosition;
    public Vector3 _vOffsetForProfilePic;
    public Vector3 _vOffsetCardsPosFromRef;
    public float _fOffsetBetweenCards;
}

[System.Serializable]
public class PlayerHandlerBase : MonoBehaviour 
{
    /// <summary>
    /// Cards dealt to this seat, in deal order. LateUpdate advances each one, OnPacked relies on
    /// indices 0 to 2, and OnGameClosing destroys and clears them.
    /// </summary>
    protected List<CardHandler> marrCards = new List<CardHandler>();

    public Vector2 _offsetPositionForCardPlacement;
    public Vector3 _vPositionForCoinsPlacement;

    public bool _isSelf;
    public int _iSeatingPositionID;
    /// <summary>
    /// Set to -1 by ResetState.
    /// </summary>
    public int _iNetworkSeatingPositionID;

    protected ePlayerState mePlayerState;

    protected bool mbIsPlaying;
    /// <summary>
    /// Stays true until a chaal step. OnAllIndicatorsReset, OnJoiningGame and StartNewGame set it
    /// back to true.
    /// </summary>
    protected bool mbInBlindState = true;
    protected PlayerProfileData mplayerProfileData = new PlayerProfileData();

    public string _strFacebookID = string.Empty;
    public TeenPattiGameplayHandler _gameplayHandler;
    public MeshRenderer _meshRenderer;
    public TextMesh _textPlayerName;
    public TextMesh _textCoins;
    public MeshRenderer _PlayerPicRenderer;
    public TimerFill _timefillHandler;
    public GameObject _ConnectionLostStatus;
    public GameObject _WinnerStateTexture;
    public GameObject _winningParticleEffect;

    //Indicators for player state  :: Blind , Seen , PAcked
    public GameObject _imgCardsBlindIndicator;
    public GameObject _imgCardsSeenIndicator;
    public GameObject _imgCardsPackedIndicator;
    public GameObject _imgShowIndicatorHandler;

    public bool _bIsActiveHand;
    //Speech Bubble

    public SpeechBubble _SpeechBubble;
    public SpeechBubble _BlindStateIndicator;

    public PlayerPreviousStepIndicator _previousStepDisplayHandler;
    private Coroutine mIenumeratorClosingCardsAfterSideShow;
    public GameObject _imgDindicator;
    private int miNumCoinsWithPlayer;
	// Use this for initialization
	void Start () 
    {
		
	}
    public Vector3 getPosition()
    {
        return transform.position + new Vector3(0.025f, 0.025f,0.0f);
    }


    public bool isInBlindState()
    {
        return mbInBlindState;
    }

    public void OnStart()
    {
        mplayerProfileData._ID = "Player" + _iSeatingPositionID;
        _textPlayerName.color = Color.gray;
        _textCoins.color = Color.gray;
        mePlayerState = ePlayerState.WaitingToJoinTheGame;
    }

    /// <summary>
    /// Unlike OnStart, this also sets the network seat to -1 and marks the seat as LeftTable.
    /// </summary>
    public void ResetState()
    {
        mplayerProfileData._ID = "Player" + _iSeatingPositionID;
        _iNetworkSeatingPositionID = -1;
        _textPlayerName.color = Color.gray;
        _textCoins.color = Color.gray;
        mePlayerState = ePlayerState.LeftTable;
    }

    /// <summary>
    /// Second step of the picture load. On success it shows the renderer with the downloaded
    /// texture, and on any error it hides the renderer.
    /// </summary>
    IEnumerator IGetPicFromURL(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            _PlayerPicRenderer.gameObject.SetActive(true);
            _PlayerPicRenderer.material.mainTexture = www.texture;
        }
        else
        {
            _PlayerPicRenderer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits for the end of one frame, then asks the game server for the player's picture record.
    /// If the JSON reply has a profilePic field, it starts IGetPicFromURL with that value. After a
    /// request error, or a reply without that field, the renderer is left as it was.
    /// </summary>
    IEnumerator IGetProfilePic()
    {
        yield return new WaitForEndOfFrame();
        string urlGetPic = string.Empty + GameConstants.IPaddress + ":" + GameConstants.IPport + "/api/getProfilePic/" + _strFacebookID;
        WWW www = new WWW(urlGetPic);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(" Error in getting profile pic : " + www.error);
        }
        else
        {
            JSONObject jsonProfilePicResponse = new JSONObject(www.text);
            if (jsonProfilePicResponse.HasField("profilePic"))
            {
                string strImageUrl = jsonProfilePicResponse.GetField("profilePic").str;

                StartCoroutine(IGetPicFromURL(strImageUrl));
            }
        }
    }

    public void SetPlayerState(ePlayerState playerState)
    {
        mePlayerState = playerState;
        // OnAllIndicatorsReset sets mbInBlindState back to true, so the switch reads the state
        // from before the reset.
        bool bInBlindState = mbInBlindState;
        OnAllIndicatorsReset();

        // Playing_Active rebuilds the blind or seen indicator with 0 chips and no previous-step
        // display. Playing_Packed folds through OnPacked. Any other state only gets the reset.
        switch (playerState)
        {
            case ePlayerState.WaitingToJoinTheGame:
                    break;
            case ePlayerState.Playing_Packed : OnPacked();
                    break;
            case ePlayerState.Playing_Active :
                    if (bInBlindState)
                    {
                        OnBlindStepTaken(0, false);
                    }
                    else
                    {
                        OnChaalStepTaken(0, false);
                    }
                    break;
        }
    }

    public void InitializeOnAddingToTheTable(string strFacebookID)
    {
        _strFacebookID = strFacebookID;
        // This reads the name text, so the name must already be set. An ID of 4 characters or
        // fewer, such as "1234", or a name containing Guest or guest, hides the picture instead of
        // fetching it.
        if ((strFacebookID.Length > 4) && !_textPlayerName.text.Contains("Guest") && !_textPlayerName.text.Contains("guest"))
        {
            StartCoroutine(IGetProfilePic());
        }
        else
        {
            Debug.Log(" Player pic being disabled on init : " + strFacebookID + " name : " + _textPlayerName.text);
            _PlayerPicRenderer.gameObject.SetActive(false);
        }
        mePlayerState = ePlayerState.WaitingToJoinTheGame;
    }

    public void OnGameClosing()
    {
        // Destroys each card's instantiated object before the list is cleared, so the card objects
        // go away together with their entries.
        for (int iCount = 0; iCount < marrCards.Count; iCount++)
        {
            marrCards[iCount].OnDestory();
        }

        if (_isSelf)
        {
            GameAreaUI.Instance._btnSeeCards.gameObject.SetActive(false);
        }
        marrCards.Clear();
        _WinnerStateTexture.SetActive(false);
        // OtherPlayerHandler's override also resets its texture and turn timer here.
        OnHandDeActivate();

        // Seats without indicators leave _imgCardsBlindIndicator unset, and this one null check
        // guards all four objects.
        if (_imgCardsBlindIndicator != null)
        {
            _imgCardsBlindIndicator.gameObject.SetActive(false);
            _imgCardsSeenIndicator.gameObject.SetActive(false);
            _imgCardsPackedIndicator.gameObject.SetActive(false);
            _imgShowIndicatorHandler.gameObject.SetActive(false);
        }

        if (_previousStepDisplayHandler != null)
        {
            _previousStepDisplayHandler.DisableDisplay();
        }
    }

    /// <summary>
    /// Runs 8 s after each reset and hides the seen, packed and show indicators, but not the blind
    /// one. Any of these turned on within those 8 s, such as the packed indicator from OnPacked, is
    /// hidden as well.
    /// </summary>
    IEnumerator IResettingTheIndicatorsWithDelay()
    {
        yield return new WaitForSeconds(8.0f);
        if (_imgCardsBlindIndicator != null)
        {
            _imgCardsSeenIndicator.gameObject.SetActive(false);
            _imgCardsPackedIndicator.gameObject.SetActive(false);
            _imgShowIndicatorHandler.gameObject.SetActive(false);
        }
    }

    IEnumerator IShowIndicatorHideAfterDelay()
    {
        yield return new WaitForSeconds(2.0f);
        if (_imgShowIndicatorHandler != null)
        {
            _imgShowIndicatorHandler.gameObject.SetActive(false);
        }
    }

    public void OnAllIndicatorsReset()
    {
        if (_imgCardsBlindIndicator != null)
        {
            _imgCardsBlindIndicator.gameObject.SetActive(false);
            _imgCardsSeenIndicator.gameObject.SetActive(false);
            _imgCardsPackedIndicator.gameObject.SetActive(false);
        }

        mbInBlindState = true;
        // Unity cannot start a coroutine on an inactive object, so inactive seats skip the delayed
        // hide.
        if (gameObject.activeSelf)
        {
            StartCoroutine(IResettingTheIndicatorsWithDelay());
        }
    }


    /// <summary>
    /// Hides the seen and packed indicators but does not turn the blind one on. The previous-step
    /// display updates only for bets above the table's boot value: with a boot of 100, a bet of 100
    /// chips shows nothing and a bet of 200 shows the step.
    /// </summary>
    public void OnBlindStepTaken(long chips, bool updatePrevStepTaken = true)
    {
        if (_imgCardsBlindIndicator != null)
        {
            _imgCardsSeenIndicator.gameObject.SetActive(false);
            _imgCardsPackedIndicator.gameObject.SetActive(false);
        }

        mbInBlindState = true;
        if (updatePrevStepTaken && _previousStepDisplayHandler != null && chips > SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart)
        {
            _previousStepDisplayHandler.OnPlayerStepTaken(ePlayerStepType.Blind, chips);
        }
    }

    /// <summary>
    /// Marks the seat as seen, leaving only the seen indicator on. Later
    /// SetPlayerState(Playing_Active) calls then take the chaal branch.
    /// </summary>
    public void OnChaalStepTaken(long chips, bool bUpdatePrevStepTaken = true)
    {
        if (_imgCardsBlindIndicator != null)
        {
            _imgCardsBlindIndicator.gameObject.SetActive(false);
            _imgCardsSeenIndicator.gameObject.SetActive(true);
            _imgCardsPackedIndicator.gameObject.SetActive(false);
        }

        mbInBlindState = false;
        if (bUpdatePrevStepTaken && _previousStepDisplayHandler != null && chips > SelfPlayerProfileDataHandler.Instance.BootValueAtTableStart )
        {
            
            
            _previousStepDisplayHandler.OnPlayerStepTaken(ePlayerStepType.Chaal, chips);
        }
    }

    public void OnShowStepTaken()
    {
        if (_imgShowIndicatorHandler != null)
        {
            _imgShowIndicatorHandler.gameObject.SetActive(true);
            _imgCardsSeenIndicator.gameObject.SetActive(false);
        }
    }

    public  virtual void OnGameEnded()
    {
        _textPlayerName.color = Color.white;
        _textCoins.color = Color.white;
        _WinnerStateTexture.SetActive(false);

        if (_imgShowIndicatorHandler != null)
        {
            _imgShowIndicatorHandler.gameObject.SetActive(false);
        }
    }


    public virtual void OnJoiningGame(string gameID)
    {
        mbInBlindState = true;
        _textPlayerName.color = Color.white;
        _textCoins.color = Color.white;
        mePlayerState = ePlayerState.Playing_Active;
        _WinnerStateTexture.SetActive(false);
        if (_imgShowIndicatorHandler != null)
        {
            _imgShowIndicatorHandler.gameObject.SetActive(false);
        }
    }

    public void OnConnectionLostWithTheServer()
    {
        _ConnectionLostStatus.SetActive(true);
    }

    public void OnConnectingBackWithTheServer()
    {
        _ConnectionLostStatus.SetActive(false);
    }

    public ePlayerState getPlayerState()
    {
        return mePlayerState;
    }

    /// <summary>
    /// On a side show, the winner texture and the show indicator are left alone and the turn timer
    /// keeps running. The particle effect spawns in either case.
    /// </summary>
    public void OnBeingAwardedAsWinner(long iChipsValue, bool bOnSideShow = false)
    {
        if (!bOnSideShow)
        {
            if (_imgShowIndicatorHandler != null)
            {
                _imgShowIndicatorHandler.gameObject.SetActive(false);
            }
            _WinnerStateTexture.SetActive(true);
        }
        // The template's world position becomes the clone's local position under this seat, so the
        // template's placement in the scene acts as the offset.
        Vector3 vpos = _winningParticleEffect.transform.position;
        GameObject go = GameObject.Instantiate(_winningParticleEffect);
        go.transform.parent = transform;
        go.transform.localPosition = vpos;
        if (!bOnSideShow)
         _timefillHandler.OnHandDeactivate();
    }

    public void OnComingBackToTheGame(float fTimeSinceGameStart)
    {
    }

    public bool isPlaying()
    {
        return mbIsPlaying;
    }

    public PlayerProfileData getPlayerProfileData()
    {
        return mplayerProfileData;
    }
    
    /// <summary>
    /// Returns this seat's deal delay in multiples of 0.15 s, based on the seat of the gameplay
    /// handler's current hand player. The current player's own seat always waits longest, at 5 ×
    /// 0.15 = 0.75 s. For current seat 1, seats 5, 2, 3, 4 and 1 wait 0.15, 0.30, 0.45, 0.60 and
    /// 0.75 s. IDs outside 1 to 5 get 0.15 s.
    /// </summary>
    private float getDistributionInitiationDelay()
    {
        float fbaseDelay = 0.15f;

        if (_gameplayHandler.getCurrentHandPlayer() == null)
        {
            // -100 means there is no hand player. ReceiveCards reads any negative delay as the
            // signal to stop dealing.
            return -100.0f;
        }
        int currentPl = _gameplayHandler.getCurrentHandPlayer()._iSeatingPositionID;

        switch (currentPl)
        {
            case 1:
                switch (_iSeatingPositionID)
                {
                    case 1: return (fbaseDelay * 5);
                    case 2: return (fbaseDelay * 2);
                    case 3: return (fbaseDelay * 3);
                    case 4: return (fbaseDelay * 4);
                    case 5: return (fbaseDelay * 1);
                    default: return fbaseDelay;
                }
             
            case 2:
                switch (_iSeatingPositionID)
                {
                    case 1: return (fbaseDelay * 3);
                    case 2: return (fbaseDelay * 5);
                    case 3: return (fbaseDelay * 1);
                    case 4: return (fbaseDelay * 2);
                    case 5: return (fbaseDelay * 4);
                    default: return fbaseDelay;
                }

            case 3:
                switch (_iSeatingPositionID)
                {
                    case 1: return (fbaseDelay * 2);
                    case 2: return (fbaseDelay * 4);
                    case 3: return (fbaseDelay * 5);
                    case 4: return (fbaseDelay * 1);
                    case 5: return (fbaseDelay * 3);
                    default: return fbaseDelay;
                }

            case 4:
                switch (_iSeatingPositionID)
                {
                    case 1: return (fbaseDelay * 1);
                    case 2: return (fbaseDelay * 3);
                    case 3: return (fbaseDelay * 4);
                    case 4: return (fbaseDelay * 5);
                    case 5: return (fbaseDelay * 2);
                    default: return fbaseDelay;
                }

            case 5:
                switch (_iSeatingPositionID)
                {
                    case 1: return (fbaseDelay * 4);
                    case 2: return (fbaseDelay * 1);
                    case 3: return (fbaseDelay * 2);
                    case 4: return (fbaseDelay * 3);
                    case 5: return (fbaseDelay * 5);
                    default: return fbaseDelay;
                }
            default:
                return fbaseDelay;
        }
    }


    /// <summary>
    /// Only sets the playing and blind flags; gameID is not read.
    /// </summary>
    public void StartNewGame(string gameID)
    {
        mbIsPlaying = true;
        mbInBlindState = true;
    }

    public virtual void OnReceivingActiveHand()
    {
        _bIsActiveHand = true;
    }

    public virtual void OnHandDeActivate()
    {
        _bIsActiveHand = false;
    }

    public virtual void OnPacked()
    {
         if (_isSelf)
         {
             GameAreaUI.Instance._btnSeeCards.gameObject.SetActive(false);
         }
            
        _meshRenderer.material.color = Color.gray;
        _textPlayerName.color = Color.gray;
        _textCoins.color = Color.gray;
        mePlayerState = ePlayerState.Playing_Packed;

        if (_imgCardsBlindIndicator != null)
        {
            _imgCardsBlindIndicator.gameObject.SetActive(false);
            _imgCardsSeenIndicator.gameObject.SetActive(false);
            _imgCardsPackedIndicator.gameObject.SetActive(true);
        }

        // Folds only when there are at least three cards. A self seat stacks all three on card 0's
        // current animated position, and other seats stack them on card 1's.
        if (marrCards.Count > 2)
        {
            if (_isSelf)
            {
                marrCards[0].OnPackFoldCards(marrCards[0].getPosition());
                marrCards[1].OnPackFoldCards(marrCards[0].getPosition());
                marrCards[2].OnPackFoldCards(marrCards[0].getPosition());
            }
            else
            {
                marrCards[0].OnPackFoldCards(marrCards[1].getPosition());
                marrCards[1].OnPackFoldCards(marrCards[1].getPosition());
                marrCards[2].OnPackFoldCards(marrCards[1].getPosition());
            }
        }
    }

    /// <summary>
    /// Each card's delay is the seat delay plus 0.75 s per index. A seat delay of 0.30 gives 0.30,
    /// 1.05 and 1.80 s for three cards.
    /// </summary>
    public virtual void ReceiveCards(List<CardData> arrCardData, bool bPlaceAtTargetPositionDirectly = false)
    {
        Debug.Log("------------ Player receiving cards -------- : " + arrCardData.Count);
        float fCardWidthBase = 0.022f;
        float fDistributionInitiationDelay;

        float fDelayBetweenCards = 0.75f;
        for (int iCount = 0; iCount < arrCardData.Count; iCount++)
        {
            fDistributionInitiationDelay = getDistributionInitiationDelay() + (fDelayBetweenCards * iCount);
            Debug.Log("--- distribution delay : " + fDistributionInitiationDelay + " place at target :  " + bPlaceAtTargetPositionDirectly);
            // Leaves the whole method. With no hand player and no direct placement, no cards are
            // added and mbIsPlaying is not set. Direct placement skips the delay, so -100 does no
            // harm there.
            if (!bPlaceAtTargetPositionDirectly && fDistributionInitiationDelay < 0.0f)
            {
                return;
            }

            CardHandler newCard = new CardHandler();
            
            Vector3 vPosition = transform.position;

            vPosition.z -= 0.01f;
            // Other seats place cards at x offsets of 0.022 × i × 1.1 - 0.002, that is -0.002,
            // 0.0222 and 0.0464, with each card 0.01 lower on z than the one before.
            if (!_isSelf)
            {
                
                vPosition.y -= 0.064125f;
                   vPosition.x += (fCardWidthBase * iCount * 1.1f) - 0.002f;
                
                
                vPosition.z -= 0.01f* iCount;
                // Other seats get the Closed type and value 0, so their real card data is not kept
                // here.
                newCard.Initialize(arrCardData[iCount]._cardMesh, eCARD_TYPE.Closed, 0, vPosition, fDistributionInitiationDelay);

                if (bPlaceAtTargetPositionDirectly)
                {
                    newCard.PlaceAtDestPosition();
                }
            }
            else
            {
               // The self seat uses x offsets of 0.038 × i + 0.09, that is 0.09, 0.128 and 0.166,
               // and keeps the real type and value.
               vPosition.y -= 0.015f;
                vPosition.x += (fCardWidthBase + 0.016f) * iCount + 0.09f;
                vPosition.z -= 0.01f * iCount;

                newCard.Initialize(arrCardData[iCount]._cardMesh, arrCardData[iCount]._eCardType, arrCardData[iCount]._iCardValue, vPosition, fDistributionInitiationDelay);

                // Must come before PlaceAtDestPosition so that a directly placed card takes scale
                // 1.
                newCard.SetBelongsToSelfPlayer(true);
                if (bPlaceAtTargetPositionDirectly)
                {
                    newCard.PlaceAtDestPosition();
                }
            }
            Debug.Log(" Set Parent");
            // Parented after Initialize has set the world position. SetParent keeps the world
            // position by default.
            newCard.SetParent(gameObject);


            marrCards.Add(newCard);
            Debug.Log("---------- Adding card : " + marrCards.Count + " for seat : " + _iNetworkSeatingPositionID);
        }
        mbIsPlaying = true;
    }

    IEnumerator AfterReceivingCards()
    {
        yield return new WaitForSeconds(5.0f);
    }

    /// <summary>
    /// Closes every card 3 s after a side show. A second coroutine shows the seen indicator 1 s
    /// later, giving the close animation time to run.
    /// </summary>
    IEnumerator ICloseCardsAfterDelay()
    {
        yield return new WaitForSeconds(3.0f);
        for (int iCount = 0; iCount < marrCards.Count; iCount++)
        {
            marrCards[iCount].CloseCard();
        }

        StartCoroutine(IShowSeenAfterCardCloseEventFinishes());
    }

    IEnumerator IShowSeenAfterCardCloseEventFinishes()
    {
        yield return new WaitForSeconds(1.0f);
        _imgCardsSeenIndicator.gameObject.SetActive(true);

    }

    public void CloseCardsAfterSideShow()
    {
        mIenumeratorClosingCardsAfterSideShow = StartCoroutine(ICloseCardsAfterDelay());
    }

    public virtual void SeeCards()
    {
        // Ignored unless the seat is Playing_Active. Cards that are folding also refuse OpenCard.
        if (mePlayerState == ePlayerState.Playing_Active)
            {
                for (int iCount = 0; iCount < marrCards.Count; iCount++)
                {
                    marrCards[iCount].OpenCard();
                }
                _imgCardsSeenIndicator.gameObject.SetActive(false);
            }
    }

	// Update is called once per frame
	void LateUpdate () 
    {
        // CardHandler has no Unity update of its own, so this loop is what animates every dealt
        // card, and it runs after the Update calls.
        for (int iCount = 0; iCount < marrCards.Count; iCount++)
        {
            marrCards[iCount].OnUpdate();
        }
	}
}
