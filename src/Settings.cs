using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Settings screen. It shows the profile picture, name, player id and chip balance, and toggles
/// sound and vibration.
/// </summary>
public class Settings : GUIItemsManager
{

[SerializeField]
public Image _ProfilePic;

[SerializeField]
public Text _Name;

[SerializeField]
public Text _playerID;

[SerializeField]
public GUIItemButton _FacebookLogIn;

[SerializeField]
public GUIItemButton _FacebookLogOut;

[SerializeField]
public Sprite _DefaultProfilePic;

[SerializeField]
public Text _textPlayerChips;

private string mFacebookUserId = string.Empty;

    [SerializeField]
    public GUIToggleButton _soundToggleStatus;

    [SerializeField]
    public GUIToggleButton _vibrationToggleStatus;
    void Start()
	{
		Init();
		SetStateFacebookLogInButtons();
		// The default picture is shown first, so something is displayed even if UpdatePic finds no
		// texture.
		_ProfilePic.overrideSprite = _DefaultProfilePic;

        // A missing key reads as 0, so a player who never chose a login mode is treated as a
        // Facebook player here.
        if (PlayerPrefs.GetInt(GameConstants.PrefNameIsGuestLogin) == 0)
        {
            UpdatePic();
            _Name.text = CFacebookHelper.Instance._PlayerName;
            _textPlayerChips.text = SelfPlayerProfileDataHandler.Instance.getChipsInDisplayFormat();
        }
        else
        {
            _Name.text = "Guest";
            _textPlayerChips.text = SelfPlayerProfileDataHandler.Instance.getChipsInDisplayFormat();
        }
        _playerID.text = SelfPlayerProfileDataHandler.Instance.getPlayerID();

        Debug.Log("--------------- In Start -------------");
        // Runs after SetStateFacebookLogInButtons and sets the same visibility. It also makes
        // whichever Facebook button is visible non-interactive.
        UpdateFacebookButtons();
    }

    public override void OnButtonCallBack(GUIItem item)
	{
        SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
		switch (item.gameObject.name)
		{
            case "Close":
                UICanvasHandler.Instance.DestroyScreen(gameObject);
                break;
            case "Sound":
                // The toggle is advanced first, so GetState returns the new state. The sound is
                // then switched to match it.
                item.GetComponent<GUIToggleButton>().onNextButton();
                Debug.Log("----- sound status : " + _soundToggleStatus.GetState());
                if (_soundToggleStatus.GetState() == "SoundOn")
                {
                    SoundsHandler.instance.SetSoundOnOff(true);
                }
                else
                {
                    SoundsHandler.instance.SetSoundOnOff(false);
                }
                break;

            case "VibrationValue":
                item.GetComponent<GUIToggleButton>().onNextButton();

                Debug.Log("----- Vibration status : " + _vibrationToggleStatus.GetState());
                // The vibration toggle is compared against "SoundOn" as well. This only works if
                // that is the state name the vibration toggle reports when on.
                if (_vibrationToggleStatus.GetState() == "SoundOn")
                {
                    SoundsHandler.instance.SetVibrationOnOff(true);
                }
                else
                {
                    SoundsHandler.instance.SetVibrationOnOff(false);
                }
                break;

            case "FBLogIn":
                break;
            case "FBLogOut":
                break;
        }
    }

    // ------------- Facebook Stuff ---------------------
    void OnFacebookLogin()
	{
        if (!CFacebookHelper.Instance.IsInitialized())
		{
			// First we need for facebook to initialize, and after that we can login
			CFacebookHelper.Instance.InitializeFacebook(DoFacebookLogin);
		}
		else
		{
			// If facebook is initialized we can proceed to login
			DoFacebookLogin();
		}

       
    }

	void DoFacebookLogin()
	{
		// We start the login process now
		// Here we request the permission we might need for our game.
		// IMPORTANT : Some permissions require for your facebook app to pass a Review to get those extended permission
		List<string> permissions = new List<string>();

		permissions.Add("public_profile");
		permissions.Add("email");
		permissions.Add("user_friends");
		permissions.Add("user_photos");
		CFacebookHelper.Instance.DoLogin(permissions, HandleLoginResponse);

		// This is the callback function that will called after the login process is done
	}

	/// <summary>
	/// Unlike the login screen, a cancelled or empty result is ignored here. Either way, the button
	/// state is refreshed from _LoggedIn afterwards.
	/// </summary>
	void HandleLoginResponse(string result)
	{
		Debug.Log("Login Callback received");

		// Result contains all the data we asked from the Facebook SDK. (in JSON string format)
		// The JSON result is handled internally in the wrapper
		// Our purpose is to gather the AccessToken, Facebook ID and Name
		if (result != string.Empty)
		{
			JSONObject j = new JSONObject(result);

			// Check if the login was cancelled else extract Facebook ID plus name (result contains all the data we wanted)
			if (j.HasField("cancelled"))
			{
			}
			else
			{
				mFacebookUserId = j.GetField("user_id").str;
				GetName();
			}
		}

		SetStateFacebookLogInButtons();
	}

	// So this is just a string builder for the Facebook request
	void GetName()
	{
        Debug.Log(" ------ Get Name ----------");
		StartCoroutine(LoadProfileDetails("https://graph.facebook.com/" + mFacebookUserId + "?access_token=" + CFacebookHelper.Instance._AccessToken));
	}

	// This is where the actual request happens with FB
	IEnumerator LoadProfileDetails(string url)
	{
        Debug.Log(" Coming to Load Profile details ");
        WWW www = new WWW(url);
		yield return www;

		// Here the picture is requested only after the name succeeds. A failed name request ends
		// the chain, and the main menu is not refreshed.
		if (www.error == null && www.text != null)
		{
			// Once we have the result we can extract the data we need (in this case we want is the name)
			Debug.Log("My FB Details received : " + www.text);
			JSONObject j = new JSONObject(www.text);
			CFacebookHelper.Instance._PlayerName = j.GetField("name").str;
            // The profile is stored and the name label updated before the picture request, so the
            // name shows even if the picture later fails.
            UpdateDetails();

			// After we get theplayer name we ask for his/hers profile picture
			GetPic();
		}
        else
        {
            Debug.Log(" Error : " + www.error);
        }
	}

	// Again we need for the string to build our request
	// This time is a picture request, we ask for a widht and height of 128 px max
	void GetPic()
	{
		string url = "https://graph.facebook.com/" + mFacebookUserId + "/picture?type=square&height=128&width=128&access_token=" + CFacebookHelper.Instance._AccessToken;
        Debug.Log("Load FB Pic for : " + mFacebookUserId);
        StartCoroutine(LoadProfileImageFromURL(url));
	}

	// This is the funtion that makes the request
	IEnumerator LoadProfileImageFromURL(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		Texture2D profilePic = www.error == null ? www.texture : null;
		if (profilePic != null)
		{
            Debug.Log("My FB Pic received : " + mFacebookUserId);
            CFacebookHelper.Instance._PlayerPic = profilePic;
            UpdatePic();

        }

        // The main menu is refreshed whether or not the picture arrived. If no EntryMainMenu
        // canvas is active, nothing happens.
        UpdateMainMenu();
    }

	private void UpdateDetails()
	{
        SelfPlayerProfileDataHandler.Instance.Login(mFacebookUserId, CFacebookHelper.Instance._PlayerName);
        _Name.text = CFacebookHelper.Instance._PlayerName;
    }

    private void UpdateMainMenu()
    {
        GameObject activeCanvas = UICanvasHandler.Instance.GetActiveCanvasByName("EntryMainMenu");
        if (activeCanvas != null)
        {
            activeCanvas.GetComponent<MainMenu>().UpdateFBData();
        }
    }

    // Função que faz a validação dos botões do Facebook, caso eu esteja logado ele mostra o botão de LogOut caso não exibe o botão de LogIn
    private void SetStateFacebookLogInButtons()
	{
		if (CFacebookHelper.Instance._LoggedIn)
        {
            _FacebookLogIn.gameObject.SetActive(false);
            _FacebookLogOut.gameObject.SetActive(true);
		}
		else
		{
            _FacebookLogIn.gameObject.SetActive(true);
            _FacebookLogOut.gameObject.SetActive(false);
		}
	}

    // Função que set a foto do player caso exista
    private void UpdatePic()
	{
        // Showing a picture marks this as a non-guest login. This flag is also reached from Start
        // only when it is already 0.
        PlayerPrefs.SetInt(GameConstants.PrefNameIsGuestLogin, 0);
        Texture2D profilePic = CFacebookHelper.Instance._PlayerPic;
        //Funcão que seta uma imagem default caso o player esteja vindo com a foto null
        if (profilePic != null)
        {
            // The sprite uses the whole texture with its pivot at the centre. For example, a
            // 128×128 picture gives a Rect of 0, 0, 128, 128 and a pivot of (0.5, 0.5).
            Rect rect = new Rect(0, 0, profilePic.width, profilePic.height);
            _ProfilePic.overrideSprite = Sprite.Create(profilePic, rect, new Vector2(0.5f, 0.5f));
        }
        else    
        {
            _ProfilePic.overrideSprite = _DefaultProfilePic;
        }
    }

	private void UpdateFacebookButtons()
	{
        if (CFacebookHelper.Instance._LoggedIn)
        {
            _FacebookLogIn.gameObject.SetActive(false);
            _FacebookLogOut.gameObject.SetActive(true);
            _FacebookLogOut.SetInteractable(false);
        }
        else
        {
            _FacebookLogIn.gameObject.SetActive(true);
            _FacebookLogOut.gameObject.SetActive(false);
            _FacebookLogIn.SetInteractable(false);
        }
        
	}

	void OnDestroy()
	{
		// Stops any picture or name request still running. Otherwise the coroutine could finish
		// after this object is gone and write to destroyed UI.
		StopAllCoroutines();

		// In case we are destroying this object we need to cancel all calls
		// Otherwise if a request is in the process and it takes too long when it comes back it will give lead to a MissingReferenceException
		// Because the function LoadProfileImageFromURL will not be found since this object will no longer exist
		CFacebookHelper.Instance.CancelAllCallbacks();
    }

}
