/*
 * Runs the main menu screen. It shows the player's name, profile picture and chip count, taking
 * them either from the Facebook helper or from the guest path, and routes menu button presses to
 * screens or the Gameplay scene. The FBLogIn button only sets a flag, and Update starts the login
 * on a later frame. The login response stores the user id, asks the helper for the name, and
 * requests the picture two seconds later through Invoke. When the name arrives, the profile
 * handler is logged in with that id and name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

public class MainMenu : GUIItemsManager
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently woken MainMenu.
    /// </summary>
    public static MainMenu Instance;

    public Image _ProfilePic;
    public Text _Name;
    public GUIItemButton _FacebookLogIn;
    public GUIItemButton _FacebookLogOut;
    public Sprite _DefaultProfilePic;
    public Text _textNote;
    public CImageLoader _ProfileImageLoader;

    /// <summary>
    /// Filled from the "user_id" field of the login response and passed to the profile handler in
    /// UpdateName, so it is empty until a login response arrives.
    /// </summary>
    private string mFacebookUserId = string.Empty;
    private string mstrFacebookUserName = "Guest";
    private JSONObject mUserData;
    public Text _textPlayerChips;

    /// <summary>
    /// Set by the FBLogIn button and cleared by Update just before it calls DoFacebookLogin, so one
    /// press gives exactly one login request.
    /// </summary>
    private bool mbShouldDoLogin;
    /// <summary>
    /// Stops Escape from opening a second exit popup while one is showing;
    /// OnExitConfirmationPopupClosed clears it.
    /// </summary>
    private bool mbExitPopUpActive;

    void Awake()
    {
        MainMenu.Instance = this;
        Init();
    }

    /// <summary>
    /// Repeats the steps of Start so the menu can be refreshed later. Because PlayerPrefs.GetInt
    /// returns 0 for a missing key, a player with no stored guest flag takes the Facebook branch.
    /// </summary>
    public void UpdateFBData()
    {
        SetStateFacebookLogInButtons();
        // The default picture stays up unless UpdatePic finds a texture on the helper.
        _ProfilePic.overrideSprite = _DefaultProfilePic;

        if (PlayerPrefs.GetInt(GameConstants.PrefNameIsGuestLogin) == 0)
        {
            UpdatePic();
            _Name.text = CFacebookHelper.Instance._PlayerName;

            _textPlayerChips.text = SelfPlayerProfileDataHandler.Instance.getChipsInDisplayFormat();
        }
        else
        {
            _Name.text = "Guest";
            CreditGuestFreeChipsOnce();
            _textPlayerChips.text = SelfPlayerProfileDataHandler.Instance.getChipsInDisplayFormat();
        }
    }

    /// <summary>
    /// The guest's free chips are credited once, not on every Start or UpdateFBData call.
    /// </summary>
    void CreditGuestFreeChipsOnce()
    {
        // The flag lives in PlayerPrefs, so it persists across sessions. It is set to 1 before the
        // server credit, and any later call finds 1 and skips the credit.
        if (PlayerPrefs.GetInt(GameConstants.PrefNameGuestChipsCredited) == 0)
        {
            PlayerPrefs.SetInt(GameConstants.PrefNameGuestChipsCredited, 1);
            SelfPlayerProfileDataHandler.Instance.AddChipsOnToTheServer(GameConstants._FreeChipsAtStartForGuest, true);
        }
    }

    /// <summary>
    /// Runs the same steps as UpdateFBData: any non-zero guest flag shows "Guest" and may credit
    /// the one-time guest chips.
    /// </summary>
    void Start()
    {
        SetStateFacebookLogInButtons();
        _ProfilePic.overrideSprite = _DefaultProfilePic;

        if (PlayerPrefs.GetInt(GameConstants.PrefNameIsGuestLogin) == 0)
        {
            UpdatePic();
            _Name.text = CFacebookHelper.Instance._PlayerName;

            _textPlayerChips.text = SelfPlayerProfileDataHandler.Instance.getChipsInDisplayFormat();
        }
        else
        {
            _Name.text = "Guest";
            CreditGuestFreeChipsOnce();
            _textPlayerChips.text = SelfPlayerProfileDataHandler.Instance.getChipsInDisplayFormat();
        }
    }

    /// <summary>
    /// Each SetNote restarts the reset, so every note shows for 4 seconds.
    /// </summary>
    private IEnumerator INoteReset()
    {
        yield return new WaitForSeconds(4.0f);
        // Puts back the default note and white colour, which also clears the red of an issue
        // report.
        _textNote.text = "note : Enjoy Playing!!";
        _textNote.color = Color.white;
    }

    public void SetNote(string strNote, bool bIssueReport = false)
    {
        _textNote.text = strNote;

        // Only issue reports change the colour. Other notes keep the current colour, which is
        // white once a reset has run.
        if (bIssueReport == true)
        {
            _textNote.color = Color.red;
        }

        // This stops every coroutine on this component, including a pending INoteReset. Without
        // it, an older timer could wipe a newer note early.
        StopAllCoroutines();
        StartCoroutine(INoteReset());
    }


    // Handeling Login Request
    void DoFacebookLogin()
    {
        List<string> perms = new List<string>();
        perms.Add("public_profile");
        perms.Add("email");
        perms.Add("user_friends");
        perms.Add("user_photos");
        // The helper calls HandleLoginResponse with the result as a string.
        CFacebookHelper.Instance.DoLogin(perms, HandleLoginResponse);
    }
    void HandleLoginResponse(string result)
    {
        Debug.Log("Login Callback: " + result);
        // An empty result leaves the id, name and buttons unchanged.
        if (result != string.Empty)
        {
            mUserData = new JSONObject(result);
            mFacebookUserId = mUserData.GetField("user_id").str;
            // The helper calls UpdateName once the name is fetched, and that callback needs
            // mFacebookUserId, which is set just above.
            CFacebookHelper.Instance.GetMyName(UpdateName);
            SetStateFacebookLogInButtons();

            //Couldn't able to get pic from PofilePictoUrl. So,have to request seperately
            Invoke("GetPic", 2.0f);
        }
    }


    /// <summary>
    /// Reached only through Invoke by its string name, so renaming it silently breaks the delayed
    /// picture request.
    /// </summary>
    void GetPic()
    {
        CFacebookHelper.Instance.GetProfilePic(UpdatePic);
    }

    #region RESPONSE MANAGEMENT

    /// <summary>
    /// Builds a sprite covering the whole texture with a centred pivot. For example, a 200×200
    /// texture gives Rect(0, 0, 200, 200) and pivot (0.5, 0.5).
    /// </summary>
    void UpdatePic(string status = "")
    {
        Texture2D profileTexture = CFacebookHelper.Instance._PlayerPic;
        if (profileTexture != null) // != null means we got something, otherwise we got no results & use the delfault pic
        {
            Rect rect = new Rect(0, 0, profileTexture.width, profileTexture.height);
            _ProfilePic.overrideSprite = Sprite.Create(profileTexture, rect, new Vector2(0.5f, 0.5f));
        }
        else
        {
            _ProfilePic.overrideSprite = _DefaultProfilePic;
        }
    }

    /// <summary>
    /// Logs in to the profile handler with the stored Facebook id and the freshly fetched name.
    /// </summary>
    void UpdateName()
    {
        _Name.text = CFacebookHelper.Instance._PlayerName;
        SelfPlayerProfileDataHandler.Instance.Login(mFacebookUserId, CFacebookHelper.Instance._PlayerName);
    }

    void HandleGraphAPIResult(string result)
    {
        // Only writes the Graph API result to the log.
        Debug.Log("API Callback: " + result);
    }
    #endregion

    /// <summary>
    /// Clears both private-table prefs before loading Gameplay. With 501 chips the scene loads;
    /// with 500 the InsufficientChips screen opens instead.
    /// </summary>
    void PlayNow()
    {
        // Needs strictly more than 500 chips. At 500 or fewer the insufficient chips popup opens.
        if (SelfPlayerProfileDataHandler.Instance.TotalChipsWithThePlayer > 500)
        {
            PlayerPrefs.SetInt(GameConstants.PrefNameIsPrivateTable, 0);
            PlayerPrefs.SetInt(GameConstants.PrefNameIsCreatingPrivateOrJoining, 0);// both options makes no sense here
            SceneManager.LoadScene("Gameplay");
        }
        else
        {
            UICanvasHandler.Instance.LoadScreen("InsufficientChips");
        }
    }

    /// <summary>
    /// Picks the action by the pressed item's GameObject name. The click sound plays for every
    /// press, even names that match no case.
    /// </summary>
    public override void OnButtonCallBack(GUIItem item)
    {
        SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
        switch (item.gameObject.name)
        {
            case "PlayNow":
                // TableType is set to Normal before the chip check, so it stays Normal even when
                // the insufficient chips screen opens.
                SelfPlayerProfileDataHandler.Instance.TableType = eTABLE_TYPE.Normal;
                PlayNow();
                break;
            case "NoLimitTable":
                PlayerPrefs.SetInt(GameConstants.PrefNameIsPrivateTable, 0);
                PlayerPrefs.SetInt(GameConstants.PrefNameIsCreatingPrivateOrJoining, 0);// both options makes no sense here
                SelfPlayerProfileDataHandler.Instance.TableType = eTABLE_TYPE.NoLimit;
                UICanvasHandler.Instance.LoadScreen("BootSelection");
                break;
            case "2020":
                PlayerPrefs.SetInt(GameConstants.PrefNameIsPrivateTable, 0);
                PlayerPrefs.SetInt(GameConstants.PrefNameIsCreatingPrivateOrJoining, 0);// both options makes no sense here
                SelfPlayerProfileDataHandler.Instance.TableType = eTABLE_TYPE.TwentyTwenty;
                UICanvasHandler.Instance.LoadScreen("BootSelection2020");
                break;
            case "PrivateTable":
                SelfPlayerProfileDataHandler.Instance.TableType = eTABLE_TYPE.Private;
                UICanvasHandler.Instance.LoadScreen("PrivateTable");
                break;
            case "FBLogIn":
                // The login itself starts from Update on a later frame.
                mbShouldDoLogin = true;
                break;
            case "FBLogOut":
                // Logging out first matters, because SetStateFacebookLogInButtons reads the
                // helper's _LoggedIn flag.
                CFacebookHelper.Instance.DoLogOut();
                SetStateFacebookLogInButtons();
                _Name.text = "Guest";
                _ProfilePic.overrideSprite = null;
                break;
            case "BuyChips":
                UICanvasHandler.Instance.LoadScreen("StorePage");
                break;
            case "Others":
                // The reset event is sent only when a network handler instance exists; otherwise
                // the press does nothing.
                if (NetworkInterfaceHandler.Instance != null)
                {
                    NetworkInterfaceHandler.Instance.SendEventResetTable();
                }
                break;

            case "Loyalty":
                // Resets the BonusTimer on the pressed button itself before the bonus popup opens.
                item.GetComponent<BonusTimer>().ResetBonusTimer();
                UICanvasHandler.Instance.LoadScreen("BonusPopUp");
                break;
            case "Settings":
                {
                    UICanvasHandler.Instance.LoadScreen("Settings");

                    break;
                }
            default: break;
        }
    }

    public void OnExitConfirmationPopupClosed()
    {
        mbExitPopUpActive = false;
    }

    void Update()
    {
        // The login check runs every frame, before the early return below, so an open boot or
        // store screen does not delay it.
        if (this.mbShouldDoLogin == true)
        {
            this.mbShouldDoLogin = false;
            DoFacebookLogin();
        }

        // While any of these four canvases is active, Escape is left to that screen and no exit
        // popup opens here.
        if (UICanvasHandler.Instance.GetActiveCanvasByName("BootSelection") ||
            UICanvasHandler.Instance.GetActiveCanvasByName("BootSelection2020") ||
            UICanvasHandler.Instance.GetActiveCanvasByName("PrivateTable") ||
            UICanvasHandler.Instance.GetActiveCanvasByName("StorePage")) // if choose boot screen is showing, return
            return;
        if (Input.GetKeyDown(KeyCode.Escape) == true && this.mbExitPopUpActive == false)
        {
            UICanvasHandler.Instance.LoadScreen("ExitConfirmation");
            this.mbExitPopUpActive = true;
        }
    }

    /// <summary>
    /// The two buttons are always opposite, so exactly one of login or logout is visible.
    /// </summary>
    void SetStateFacebookLogInButtons()
    {
        _FacebookLogIn.gameObject.SetActive(!CFacebookHelper.Instance._LoggedIn);
        _FacebookLogOut.gameObject.SetActive(CFacebookHelper.Instance._LoggedIn);
    }

    void OnDestroy()
    {
        // Asks the helper to cancel its pending callbacks when this menu is destroyed.
        CFacebookHelper.Instance.CancelAllCallbacks();
    }
}
