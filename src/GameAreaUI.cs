/*
 * Runs the in-game control layer of a card table. It shows or hides the bet buttons for the
 * current table type, unlocks the step buttons two seconds after the player's hand becomes active,
 * and dispatches button presses by GameObject name to the gameplay, network, sound and screen
 * handlers. It also shows the side-show acceptance dialog, which rejects the request by itself
 * after six seconds. The flag mbPlayerStepsButtonsEnabled is shared by these paths: Update sets it
 * when the countdown expires, and step presses, hand changes and DisableActionButtons clear it.
 * While it is off, pressing Chaal, Blind or Pack toggles a preselected default action instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameAreaUI : GUIItemsManager {
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins. DontDestroyOnLoad keeps the
    /// object alive across scene loads.
    /// </summary>
    public static GameAreaUI Instance = null;

    public Text _textSideShowDisplayMessage;
    public GameObject _popupSideShowAcceptanceDialog;
    public GameObject _messageboxSideShowInfoForOthers;
    public Text _textSideShowInfoForOthers;
    public GameObject _allUIelements;

    public GUIItemButton _btnSeeCards;

    public SelfPlayerHandler _selfPlayerHandler;

    public GameObject _ChatBox;
    public Text _textGameStartCounter, _textCoinsPerChaal, _textGamePlaysCounter;


    public GUIItemButton _btnShow, _btnSideShow, _btnForcedShow;

    public GameObject _DefaultPack, _DefaultChaal, _DefaultBlind;

    public Button _btnDouble, _btnPlus, _btnMinus, _btnChaal, _btnBlind;

    public GameObject _privateTableIDindicator;
    public Text _textPrivateTableID;

    /// <summary>
    /// A value of 100 means no countdown is running. Update counts down only below 3, so the 2.0
    /// set by OnPlayerGettingActiveHand starts a two-second unlock timer.
    /// </summary>
    private float mfTimeToActivateButtons = 100.0f;

    private bool mbInSideShowReceivedState = false;
    /// <summary>
    /// A value of -1 means no side-show request is pending. Update auto-rejects only when this is 0
    /// or more.
    /// </summary>
    private int miSeatingIDofPlayerSendingSideShowRequest = -1;
    private bool mbPlayerStepsButtonsEnabled = true;
    /// <summary>
    /// Stops Escape from loading the pause menu again until OnPausePopUpClosed clears this flag.
    /// </summary>
    private bool mbPauseScreenLoaded = false;
    /// <summary>
    /// Seconds the acceptance dialog has been visible. It is zeroed by CloseSideshowRequest and by
    /// Update after an auto-reject.
    /// </summary>
    private float mfTimeAfteSideShowReceived = 0.0f;

    void Awake() {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        Init();
    }


    /// <summary>
    /// Finds the local player's handler, then puts the UI in its idle state: See Cards, Side Show
    /// and Forced Show are hidden, both side-show overlays are closed immediately, and the step
    /// buttons stay locked until the hand is activated.
    /// </summary>
    void Start() {
        OnStart();
        // If no object named Player1 exists, the handler assigned in the Inspector is kept.
        if (GameObject.Find("Player1") != null) {
            _selfPlayerHandler = GameObject.Find("Player1").GetComponent<SelfPlayerHandler>();
        }

        _btnSeeCards.gameObject.SetActive(false);
        UpdateUIwithTableType();
        CloseSideshowRequest();
        CloseSideShowMessageOfOthers(true);
        _btnForcedShow.gameObject.SetActive(false);
        _btnSideShow.gameObject.SetActive(false);

        mbPlayerStepsButtonsEnabled = false;

    }

    public void OnPausePopUpClosed() {
        mbPauseScreenLoaded = false;
    }

    void Update() {

        // The timer runs only while the dialog is shown. It triggers a rejection only when a
        // requester seat is recorded, so a dialog opened without OnReceivingSideShowRequest never
        // auto-rejects.
        if (_popupSideShowAcceptanceDialog.gameObject.activeInHierarchy) {
            mfTimeAfteSideShowReceived += Time.deltaTime;
            if (miSeatingIDofPlayerSendingSideShowRequest >= 0 && mfTimeAfteSideShowReceived > 6.0f) {
                Debug.Log(" Closing the side show in Update ");
                NetworkInterfaceHandler.Instance.SendEventNormalSideShowRejected();
                CloseSideshowRequest();
                mfTimeAfteSideShowReceived = 0.0f;
            }
        }

        // Countdown started by OnPlayerGettingActiveHand(true). For example, 2.0 at 60 frames per
        // second runs out after about 120 frames.
        if (mfTimeToActivateButtons < 3.0f) {
            mfTimeToActivateButtons -= Time.deltaTime;
            if (mfTimeToActivateButtons < 0.0f) {
                // check if default option is selected : if yes then perform that action and set this false

                if (TeenPattiGameplayHandler.Instance._selfPlayerHandler.PerformDefaultActionSelected()) {
                    // When the self-player handler reports a default action, the hand is
                    // deactivated and the return skips the rest of Update, including the Escape
                    // check, for this frame.
                    TeenPattiGameplayHandler.Instance._selfPlayerHandler.OnHandDeActivate();
                    return;
                }
                else {
                    // No default action was chosen, so the step buttons are unlocked and the
                    // countdown goes back to its idle value of 100. Minus, Double and Plus are
                    // enabled only if currently visible, because the table type may hide them.
                    mbPlayerStepsButtonsEnabled = true;
                    mfTimeToActivateButtons = 100.0f;
                    if (_btnMinus.gameObject.activeInHierarchy) {
                        _btnMinus.interactable = true;
                    }
                    if (_btnDouble.gameObject.activeInHierarchy) {
                        _btnDouble.interactable = true;
                    }
                    if (_btnPlus.gameObject.activeInHierarchy) {
                        _btnPlus.interactable = true;
                    }
                    _btnChaal.interactable = true;
                }
                // This is reached only on the unlock path, because the default-action branch
                // returns before it.
                if (_btnBlind != null) { _btnBlind.interactable = true; }
            }
        }

        // Escape does the same as the Pause button: it closes Settings and the chat box, then
        // opens the pause menu once.
        if (!mbPauseScreenLoaded && Input.GetKeyDown(KeyCode.Escape)) {
            SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);

            UICanvasHandler.Instance.CloseScreen("Settings", null);
            if (_ChatBox.activeSelf) { _ChatBox.SetActive(false); }

            UICanvasHandler.Instance.LoadScreen("PauseMenu", null);
            mbPauseScreenLoaded = true;
        }

    }

    /// <summary>
    /// Normal and NoLimit get the same layout. TwentyTwenty hides every bet adjustment and Chaal
    /// but shows Blind. Private shows only Double among the stake buttons. Any other table type
    /// leaves the buttons as they are.
    /// </summary>
    void UpdateUIwithTableType() {
        switch (SelfPlayerProfileDataHandler.Instance.TableType) {
            case eTABLE_TYPE.Normal:
                _btnDouble.gameObject.SetActive(false);
                _btnPlus.gameObject.SetActive(true);
                _btnMinus.gameObject.SetActive(true);
                break;

            case eTABLE_TYPE.NoLimit:
                _btnDouble.gameObject.SetActive(false);
                _btnPlus.gameObject.SetActive(true);
                _btnMinus.gameObject.SetActive(true);
                break;

            case eTABLE_TYPE.TwentyTwenty:
                _btnDouble.gameObject.SetActive(false);

                _btnPlus.gameObject.SetActive(false);
                _btnMinus.gameObject.SetActive(false);
                _btnChaal.gameObject.SetActive(false);
                _btnBlind.gameObject.SetActive(true);

                break;

            case eTABLE_TYPE.Private:
                _btnDouble.gameObject.SetActive(true);
                _btnPlus.gameObject.SetActive(false);
                _btnMinus.gameObject.SetActive(false);
                break;
        }
    }


    public void SetPrivateTableID(string strTableID) {
        _privateTableIDindicator.SetActive(true);
        _textPrivateTableID.text = "Table id is :  " + strTableID;
        Debug.Log(" table id being set : " + strTableID);
    }

    /// <summary>
    /// In blind state the shown amount is half the stake, using integer division: 201 shows as 100.
    /// The text changes only when the amount shown is below the player's total chips; otherwise the
    /// previous value stays.
    /// </summary>
    public void SetChipsPerChaal(long iChips) {
        if (TeenPattiGameplayHandler.Instance._selfPlayerHandler.isInBlindState()) {
            Debug.Log("---- Inside blind state ---------");
            if (iChips / 2 < SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer) {
                _textCoinsPerChaal.text = GameConstants.getChipsValInDisplayFormat(iChips / 2);
                Debug.Log(" Text val : " + _textCoinsPerChaal.text);
            }
        }
        else {
            Debug.Log("---- Inside Normal state ---------");
            if (iChips < SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer) {
                _textCoinsPerChaal.text = GameConstants.getChipsValInDisplayFormat(iChips);
            }
        }
    }

    public override void OnEntryAnimationCompleted() {
    }

    public override void OnExitAnimationCompleted() {
    }

    public void SetNumShowsCounter(int iNumShowsCounter) {
        // Concatenating with string.Empty turns the int into its decimal text.
        _textGamePlaysCounter.text = string.Empty + iNumShowsCounter;
    }

    /// <summary>
    /// On TwentyTwenty tables an enable request is ignored, and a disable request hides See Cards
    /// but does not touch Blind or Chaal. On other tables, enabling shows Blind and hides Chaal,
    /// and disabling does the reverse and makes Chaal interactable.
    /// </summary>
    public void EnableSeeCards(bool bEnable) {
        // seecards button is not present in twenty twenty
        if (SelfPlayerProfileDataHandler.Instance.TableType == eTABLE_TYPE.TwentyTwenty) {
            if (bEnable) {
                return;
            }
        }
        _btnSeeCards.gameObject.SetActive(bEnable);
        _btnSeeCards.SetInteractable(bEnable);

        if (bEnable) {
            _btnBlind.gameObject.SetActive(true);
            _btnChaal.gameObject.SetActive(false);
        }
        else {
            if (SelfPlayerProfileDataHandler.Instance.TableType != eTABLE_TYPE.TwentyTwenty) {
                _btnBlind.gameObject.SetActive(false);
                _btnChaal.gameObject.SetActive(true);
                _btnChaal.interactable = true;
            }
        }
    }


    public void EnablePlayerStepButtons(bool bEnable) {
        if (bEnable) {
        }
    }

    /// <summary>
    /// Coroutine that waits 0.75 seconds and then makes the visible bet buttons interactable.
    /// Unlike the unlock in Update, it does not set mbPlayerStepsButtonsEnabled.
    /// </summary>
    IEnumerator IEnableControlsWithDelay() {
        yield return new WaitForSeconds(0.75f);
        if (_btnMinus.gameObject.activeInHierarchy) {
            _btnMinus.interactable = true;
        }
        if (_btnDouble.gameObject.activeInHierarchy) {
            _btnDouble.interactable = true;
        }
        if (_btnPlus.gameObject.activeInHierarchy) {
            _btnPlus.interactable = true;
        }
        if (_btnChaal.gameObject.activeInHierarchy) {
            _btnChaal.interactable = true;
        }
        if (_btnBlind != null) { _btnBlind.interactable = true; }
    }

    /// <summary>
    /// True arms the two-second unlock countdown in Update. False puts the countdown back to idle
    /// and locks the step buttons at once.
    /// </summary>
    public void OnPlayerGettingActiveHand(bool bGettingActive) {

        if (bGettingActive) {
            mfTimeToActivateButtons = 2.0f;
        }
        else {
            mfTimeToActivateButtons = 100.0f;
            mbPlayerStepsButtonsEnabled = false;
        }
    }

    /// <summary>
    /// Hides See Cards and closes both side-show overlays immediately rather than after a delay.
    /// </summary>
    public void UpdateUIonCounterState() {
        if (_btnSeeCards.gameObject.activeInHierarchy) {
            _btnSeeCards.gameObject.SetActive(false);
        }

        CloseSideshowRequest();
        CloseSideShowMessageOfOthers(true);
    }

    public void OnActiveHandChange() {
        // since the playing step has changed ; close the messages..
        CloseSideshowRequest();
        // With no argument the message box closes after two seconds through a coroutine, not
        // immediately.
        CloseSideShowMessageOfOthers();
        mbPlayerStepsButtonsEnabled = false;
    }

    IEnumerator EnableActionButtonsAfterDelay() {
        yield return new WaitForSeconds(1.25f);
    }

    /// <summary>
    /// Only clears the gate flag. Button interactability is left unchanged, so presses still arrive
    /// but take the default-toggle or no-op paths.
    /// </summary>
    public void DisableActionButtons() {
        mbPlayerStepsButtonsEnabled = false;
    }


    /// <summary>
    /// Dispatches on the pressed item's GameObject name, so scene objects must use exactly these
    /// names. Any other name falls through with no effect.
    /// </summary>
    public override void OnButtonCallBack(GUIItem item) {

        Debug.Log("Button Pressed in gameplay gui: " + item.gameObject.name);
        switch (item.gameObject.name) {
            case "sideshow_yes":
                // send side show accepted  // only for normal sideshow

                Debug.Log("Sending Acceptance Event");
                // Closing after sending also resets the recorded seat, so Update will not send a
                // second, rejecting answer for the same request.
                NetworkInterfaceHandler.Instance.SendEventNormalSideShowAcceptance();
                Debug.Log("Sending Close Request Event");
                CloseSideshowRequest();
                break;
            case "sideshow_no":
                NetworkInterfaceHandler.Instance.SendEventNormalSideShowRejected();
                CloseSideshowRequest();
                break;
            case "Settings":
                SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);

                // The pause menu is closed before Settings opens, so the two screens are not shown
                // together.
                UICanvasHandler.Instance.CloseScreen("PauseMenu", null);
                if (_ChatBox.activeSelf) { _ChatBox.SetActive(false); }

                UICanvasHandler.Instance.LoadScreen("Settings", null);
                break;
            case "Chaal":
                // Once a show is given or a winner is being awarded, the press is dropped. Return,
                // not break, so no click sound plays either.
                if (TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_ShowGiven ||
                    TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_AwardingWinner) {
                    return;
                }

                Debug.Log(" Chips : " + TeenPattiGameplayHandler.Instance.ChipsPerHand + " modified : " + TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer);
                // The stake being edited is committed as the hand stake before the gate check, so
                // this also happens when the press only toggles the default Chaal.
                TeenPattiGameplayHandler.Instance.ChipsPerHand = TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer;

                if (mbPlayerStepsButtonsEnabled && TeenPattiGameplayHandler.Instance._selfPlayerHandler.isPlayerReadyToPlayForTakingSteps() && TeenPattiGameplayHandler.Instance._selfPlayerHandler._bIsActiveHand) {
                    // If a default Chaal is already preselected, break skips DisableActionButtons
                    // and the click sound.
                    if (_DefaultChaal.activeSelf) {
                        break;
                    }

                    TeenPattiGameplayHandler.Instance.OnSelfPlayerAction(ePlayerStepType.Chaal, false);

                    TeenPattiGameplayHandler.Instance._selfPlayerHandler.OnHandDeActivate();
                }
                else {
                    // The player cannot act yet, so the press toggles a preselected Chaal instead,
                    // which Update can act on when the countdown ends.
                    ToggleDefaultChaal();
                }
                // Runs on both paths, so after acting, further taps only toggle the default until
                // the next unlock.
                DisableActionButtons();

                SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
                break;
            case "minusChips":
                SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);

                // Halves the edited stake only while it is above the hand stake. For example, with
                // a hand stake of 100, 400 becomes 200 and then 100, and later presses do nothing.
                if (mbPlayerStepsButtonsEnabled && TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer > TeenPattiGameplayHandler.Instance.ChipsPerHand) {
                    TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer = TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer / 2;
                }

                break;
            case "plusChips":
                SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
                // Works on a local copy. In blind state it is halved so that the limit checks
                // below use the amount actually paid.
                long iChipsBeingModified = TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer;
                // this is done to make sure that we cannot exceed the maximum.. previously there was bet of 2*X ; so the max allowed was 2.5*X
                if (TeenPattiGameplayHandler.Instance._selfPlayerHandler.isInBlindState()) {
                    iChipsBeingModified /= 2;
                }

                // Refuses to double while the step buttons are locked, or when the stake is
                // already more than the chips left after paying it. For example, with 1000 chips
                // a stake of 600 cannot be doubled, because 600 is more than 400.
                if (!mbPlayerStepsButtonsEnabled || iChipsBeingModified > (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer - iChipsBeingModified)) {
                    Debug.Log(" modified : " + TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer + " total : " + SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer);
                    break;
                }

                // A doubled value must stay below both the player's total chips and
                // GameConstants.maxChips. For example, 300 with 1000 chips gives 600, which passes
                // the chip check.
                if (iChipsBeingModified * 2 < SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer && iChipsBeingModified * 2 < GameConstants.maxChips) {
                    // special handling for normal tables 
                    if (SelfPlayerProfileDataHandler.Instance.TableType == eTABLE_TYPE.Normal) {

                        Debug.Log(" Being modified : " + TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer + " hand : " + TeenPattiGameplayHandler.Instance.ChipsPerHand + " blind : " + TeenPattiGameplayHandler.Instance._selfPlayerHandler.isInBlindState());

                        if (TeenPattiGameplayHandler.Instance._selfPlayerHandler.isInBlindState() && TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer < (int)(1.5f * TeenPattiGameplayHandler.Instance.ChipsPerHand)) {
                            TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer = TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer * 2;
                        }
                        else if (!TeenPattiGameplayHandler.Instance._selfPlayerHandler.isInBlindState() && TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer < (int)(1.5f * TeenPattiGameplayHandler.Instance.ChipsPerHand)) {
                            TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer = TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer * 2;
                        }
                    }
                    else {
                        // Other table types double with no 1.5× cap. Only the two checks above
                        // limit them.
                        TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer = TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer * 2;
                    }
                }

                break;
            case "Blind":

                Debug.Log("----- Game state : " + TeenPattiGameplayHandler.Instance._gameState);
                if (TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_ShowGiven ||
                    TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_AwardingWinner) {
                    return;
                }

                // Unlike Chaal, the stake is committed only when no default Blind is preselected.
                if (!_DefaultBlind.activeSelf) {
                    TeenPattiGameplayHandler.Instance.ChipsPerHand = TeenPattiGameplayHandler.Instance.ChipsBeingModifiedBySelfPlayer;
                }

                if (mbPlayerStepsButtonsEnabled && TeenPattiGameplayHandler.Instance._selfPlayerHandler.isPlayerReadyToPlayForTakingSteps() && TeenPattiGameplayHandler.Instance._selfPlayerHandler._bIsActiveHand) {
                    // A preselected default Blind ends handling here, which skips
                    // DisableActionButtons and the click sound.
                    if (_DefaultBlind.activeSelf) {
                        Debug.Log("- Inside def blind .. returning -");
                        break;
                    }
                    TeenPattiGameplayHandler.Instance.OnSelfPlayerAction(ePlayerStepType.Blind, false);

                    TeenPattiGameplayHandler.Instance._selfPlayerHandler.OnHandDeActivate();
                }
                else {
                    // The player cannot act yet, so the press toggles the preselected Blind
                    // instead.
                    ToggleDefaultBlind();
                }
                DisableActionButtons();

                SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);

                break;
            case "Double":

                if (TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_ShowGiven ||
                    TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_AwardingWinner) {
                    return;
                }

                // Double has no default fallback. If the gate fails, the press only locks the
                // buttons and plays the click sound.
                if (mbPlayerStepsButtonsEnabled && TeenPattiGameplayHandler.Instance._selfPlayerHandler.isPlayerReadyToPlayForTakingSteps() && TeenPattiGameplayHandler.Instance._selfPlayerHandler._bIsActiveHand) {
                    TeenPattiGameplayHandler.Instance.OnSelfPlayerAction(ePlayerStepType.Double, false);
                    TeenPattiGameplayHandler.Instance._selfPlayerHandler.OnHandDeActivate();
                }
                DisableActionButtons();

                SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);

                break;
            case "Pack":

                // Pack skips the game-state and readiness checks used by the other steps and does
                // not call DisableActionButtons. The Pack sound plays on both paths.
                if (mbPlayerStepsButtonsEnabled && TeenPattiGameplayHandler.Instance._selfPlayerHandler._bIsActiveHand) {
                    TeenPattiGameplayHandler.Instance.OnSelfPlayerAction(ePlayerStepType.Pack, false);
                    TeenPattiGameplayHandler.Instance._selfPlayerHandler.OnHandDeActivate();
                }
                else {
                    ToggleDefaultPack();
                }

                SoundsHandler.instance.PlaySound(eSoundEventType.Pack);
                break;
            case "Show":

                if (TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_AwardingWinner || TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_ShowGiven) {
                    return;
                }

                // Show sends the step but neither deactivates the hand nor plays a sound here.
                if (mbPlayerStepsButtonsEnabled && TeenPattiGameplayHandler.Instance._selfPlayerHandler.isPlayerReadyToPlayForTakingSteps() && TeenPattiGameplayHandler.Instance._selfPlayerHandler._bIsActiveHand) {
                    TeenPattiGameplayHandler.Instance.OnSelfPlayerAction(ePlayerStepType.Show, false);
                }

                break;
            case "SideShow":

                if (TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_AwardingWinner || TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_ShowGiven) {
                    return;
                }

                // Allowed once per hand. If the player has fewer chips than CoinsPerChaal, it
                // returns without sending and without setting the flag. For example, 50 chips
                // against 100 per chaal leaves the side show available.
                if (mbPlayerStepsButtonsEnabled && !TeenPattiGameplayHandler.Instance.IsSideShowDoneInCurrentHand) {
                    // side show button is active
                    if ((TeenPattiGameplayHandler.Instance._gameState != eTeenPattiGameState.Playing_AwardingWinner && TeenPattiGameplayHandler.Instance._gameState != eTeenPattiGameState.Playing_ShowGiven)) {
                        // sending event for sideshow
                        if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < TeenPattiGameplayHandler.Instance.CoinsPerChaal) {
                            return;
                        }
                        NetworkInterfaceHandler.Instance.SendEventNormalSideShow();
                        TeenPattiGameplayHandler.Instance.IsSideShowDoneInCurrentHand = true;
                    }
                }

                break;
            case "ForceShow":

                if (TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_AwardingWinner || TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_ShowGiven) {
                    return;
                }

                // ForceShow shares IsSideShowDoneInCurrentHand with SideShow, so using either one
                // blocks the other for the rest of the hand.
                if (mbPlayerStepsButtonsEnabled && !TeenPattiGameplayHandler.Instance.IsSideShowDoneInCurrentHand) {
                    // sending event for forceshow
                    if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer < TeenPattiGameplayHandler.Instance.CoinsPerChaal) {
                        return;
                    }
                    NetworkInterfaceHandler.Instance.SendEventForceShow();
                    TeenPattiGameplayHandler.Instance.IsSideShowDoneInCurrentHand = true;
                }

                break;
            case "Chat":
                SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
                ToggleChatBox();
                break;
            case "SeeCards":
                // The sound plays even when the player is not ready. The display is refreshed from
                // CoinsPerChaal after the SeeCards call, so it reflects the blind state at that
                // point: 200 per chaal shows 100 while blind. Unlike SetChipsPerChaal, this does
                // not compare the amount with the player's total chips.
                SoundsHandler.instance.PlaySound(eSoundEventType.SeeCards);
                if (TeenPattiGameplayHandler.Instance._selfPlayerHandler.isPlayerReadyToPlayForTakingSteps()) {
                    TeenPattiGameplayHandler.Instance._selfPlayerHandler.SeeCards();
                }
                if (TeenPattiGameplayHandler.Instance._selfPlayerHandler.isInBlindState()) {
                    _textCoinsPerChaal.text = GameConstants.getChipsValInDisplayFormat(TeenPattiGameplayHandler.Instance.CoinsPerChaal / 2);
                }
                else {
                    _textCoinsPerChaal.text = GameConstants.getChipsValInDisplayFormat(TeenPattiGameplayHandler.Instance.CoinsPerChaal);
                }
                break;

            case "Pause":
                SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);

                UICanvasHandler.Instance.CloseScreen("Settings", null);
                if (_ChatBox.activeSelf) { _ChatBox.SetActive(false); }

                UICanvasHandler.Instance.LoadScreen("PauseMenu", null);
                // Guards Escape in Update until OnPausePopUpClosed runs.
                mbPauseScreenLoaded = true;
                break;
        }
    }

    /// <summary>
    /// Hides the other UI, shows the dialog with the requester's name, and records the seat. A seat
    /// of 0 or more arms the six-second auto-reject in Update. The elapsed timer is not reset here,
    /// so it relies on the last close having zeroed it.
    /// </summary>
    public void OnReceivingSideShowRequest(string strSideShowRequestedPlayerName, int iSeatingIDofPlayerSendingSideShow) {
        Debug.Log("------------- Inside Side Show request received -----------------");
        _allUIelements.gameObject.SetActive(false);
        _popupSideShowAcceptanceDialog.gameObject.SetActive(true);
        _textSideShowDisplayMessage.text = strSideShowRequestedPlayerName + " wants to have a side show. do you accept?";
        miSeatingIDofPlayerSendingSideShowRequest = iSeatingIDofPlayerSendingSideShow;

        Debug.Log("------------- End Show request received -----------------");
    }

    /// <summary>
    /// Restores the main UI, clears the recorded seat so Update stops counting toward auto-reject,
    /// and zeroes the timer. Start and hand changes also call this when no dialog is open, which
    /// simply restores the default state.
    /// </summary>
    public void CloseSideshowRequest() {
        _popupSideShowAcceptanceDialog.gameObject.SetActive(false);
        _allUIelements.gameObject.SetActive(true);
        miSeatingIDofPlayerSendingSideShowRequest = -1;
        mfTimeAfteSideShowReceived = 0.0f;
    }

    /// <summary>
    /// The box stays visible until CloseSideShowMessageOfOthers hides it.
    /// </summary>
    public void SetSideShowMessageForOthers(string strMessage, Color col) {
        _messageboxSideShowInfoForOthers.gameObject.SetActive(true);
        _textSideShowInfoForOthers.text = strMessage;
        _textSideShowInfoForOthers.color = col;
    }

    IEnumerator ICloseSideShowMessageForOthers() {
        yield return new WaitForSeconds(2.0f);
        _messageboxSideShowInfoForOthers.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each delayed call starts its own coroutine. A new message shown within two seconds of an
    /// earlier delayed close is hidden when that earlier coroutine finishes.
    /// </summary>
    public void CloseSideShowMessageOfOthers(bool bInstantClose = false) {
        if (bInstantClose) {
            _messageboxSideShowInfoForOthers.gameObject.SetActive(false);
        }
        else {
            StartCoroutine(ICloseSideShowMessageForOthers());
        }
    }

    /// <summary>
    /// Interactability changes only while the Show button is active in the hierarchy. A hidden
    /// button keeps its previous state.
    /// </summary>
    public void EnabaleShowButton(bool bEnable) {
        if (_btnShow.gameObject.activeInHierarchy) {
            _btnShow.SetInteractable(bEnable);
        }
    }

    public void ToggleChatBox() {
        Debug.Log(" Chat box Toggled ");
        // With no chat box assigned, the toggle does nothing.
        if (_ChatBox != null) {
            if (_ChatBox.activeSelf) {
                _ChatBox.SetActive(false);
            }
            else {
                _ChatBox.SetActive(true);
            }
        }
        Debug.Log(" Chat box Toggled Exit");
    }

    /// <summary>
    /// The flip reads activeInHierarchy, so if a parent is inactive the default is switched on.
    /// Turning it on clears a preselected Pack but leaves a preselected Blind.
    /// </summary>
    public void ToggleDefaultChaal() {
        _DefaultChaal.SetActive(!_DefaultChaal.activeInHierarchy);

        if (_DefaultChaal.activeSelf) {
            if (_DefaultPack.activeInHierarchy) {
                _DefaultPack.SetActive(false);
            }
            Debug.Log(" default Chaaal On");
        }
        else {
            Debug.Log(" default Chaaal Off");
        }
    }

    /// <summary>
    /// Same as ToggleDefaultChaal: switching Blind on clears only a preselected Pack.
    /// </summary>
    public void ToggleDefaultBlind() {
        _DefaultBlind.SetActive(!_DefaultBlind.activeInHierarchy);

        if (_DefaultBlind.activeSelf) {
            if (_DefaultPack.activeInHierarchy) {
                _DefaultPack.SetActive(false);
            }
            Debug.Log(" default Blind On");
        }
        else {
            Debug.Log(" default Blind Off");
        }
    }

    /// <summary>
    /// Pack is exclusive. Switching it on clears both Blind and Chaal, while each of those clears
    /// only Pack.
    /// </summary>
    public void ToggleDefaultPack() {
        _DefaultPack.SetActive(!_DefaultPack.activeInHierarchy);

        if (_DefaultPack.activeInHierarchy) {
            if (_DefaultBlind.activeInHierarchy) {
                _DefaultBlind.SetActive(false);
            }
            if (_DefaultChaal.activeInHierarchy) {
                _DefaultChaal.SetActive(false);
            }
        }
    }
}
