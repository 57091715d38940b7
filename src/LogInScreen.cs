using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Login screen shown when the app opens. It lets the player sign in through Facebook or continue
/// as a guest, then hands over to the EntryMainMenu screen.
/// </summary>
public class LogInScreen : GUIItemsManager
{

	[SerializeField]
	public GUIItem _PopUp;

	[SerializeField]
	public Text _ResponseText;

	[SerializeField]
	public Text _loadingText;

	public bool mbBelowBarFadingIn = false;
	public bool mbPopupMovingIn = false;

	private string mFacebookUserId = string.Empty;

	void Awake()
	{
		Init();
	}

	void Start()
	{
		// If a Facebook session is already active, the popup is skipped and the main menu loads
		// straight away.
		if (CFacebookHelper.Instance._LoggedIn)
		{
			UICanvasHandler.Instance.DestroyScreen(gameObject);
			UICanvasHandler.Instance.LoadScreen("EntryMainMenu");
		}
		else
		{
			_loadingText.gameObject.SetActive(false);
			_PopUp.BeginEntryAnimation();
		}
	}

	void LateUpdate()
	{

	}

	public override void OnButtonCallBack(GUIItem item)
	{
		SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);

		switch (item.gameObject.name)
		{
			case "FacebookLogin":
                // Sets the guest flag to 0 before the login starts. Settings reads this flag to
                // choose between the Facebook name and "Guest".
                PlayerPrefs.SetInt(GameConstants.PrefNameIsGuestLogin, 0);
                OnFacebookLogin();
				// The popup is hidden while the login runs. Each failure path in
				// HandleLoginResponse brings it back and hides the loading text again.
				_PopUp.BeginExitAnimation();
				_loadingText.gameObject.SetActive(true);
				break;
			case "Guest":
                PlayerPrefs.SetInt(GameConstants.PrefNameIsGuestLogin, 1);
                UICanvasHandler.Instance.DestroyScreen(gameObject);
				UICanvasHandler.Instance.LoadScreen("EntryMainMenu");
				// The screen is destroyed before LoginAsGuest runs. So LoginAsGuest must not
				// depend on this object still existing.
				SelfPlayerProfileDataHandler.Instance.LoginAsGuest();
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
	/// An empty or cancelled result is treated as a failure and shows the popup again. Any other
	/// result, also one with a "cancelled" field that is false, goes on to the name request.
	/// </summary>
	void HandleLoginResponse(string result)
	{
		Debug.Log("Login Callback received");
		_ResponseText.text = CFacebookHelper.Instance._DebugLogText;

		// Result contains all the data we asked from the Facebook SDK. (in JSON string format)
		// The JSON result is handled internally in the wrapper
		// Our purpose is to gather the AccessToken, Facebook ID and Name
		if (result != string.Empty)
		{
			JSONObject j = new JSONObject(result);

			// Check if the login was cancelled else extract Facebook ID plus name (result contains all the data we wanted)
			if (j.HasField("cancelled") && j.GetField("cancelled").b)
			{
				// If the login was cancelled or failed we show the login popup again
				_PopUp.BeginEntryAnimation();
				_loadingText.gameObject.SetActive(false);
			}
			else
			{
				// This id is used to build both Graph requests that follow, so it must be set
				// before GetName runs.
				mFacebookUserId = j.GetField("user_id").str;

				GetName();
			}
		}
		else
		{
			// this is usually called when device is not connected to internet
			_PopUp.BeginEntryAnimation();
			_loadingText.gameObject.SetActive(false);
		}
	}

	private void UpdateName()
	{
		SelfPlayerProfileDataHandler.Instance.Login(mFacebookUserId, CFacebookHelper.Instance._PlayerName);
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

		// If the name request fails, _PlayerName keeps its earlier value and the picture is still
		// requested.
		if (string.IsNullOrEmpty(www.error))
		{
			// Once we have the result we can extract the data we need (in this case we want is the name)
            Debug.Log("My FB Details received : " + www.text);
            JSONObject j = new JSONObject(www.text);
			CFacebookHelper.Instance._PlayerName = j.GetField("name").str;
			// After we get theplayer name we ask for his/hers profile picture
		}
		else
		{
            Debug.Log(" Error : " + www.error);
        }
        // This call sits outside the success branch, so the chain always goes on to the picture
        // and then to the main menu.
        GetPic();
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

		if (string.IsNullOrEmpty(www.error))
		{
            Debug.Log("My FB Pic received : " + mFacebookUserId);
            Texture2D profilePic = www.texture;
			CFacebookHelper.Instance._PlayerPic = profilePic;
		}
        // Login runs whether or not the picture arrived. A failed image request still ends on the
        // main menu, using the default picture.
        SelfPlayerProfileDataHandler.Instance.Login(mFacebookUserId, CFacebookHelper.Instance._PlayerName);
        LoadMainMenu();
	}

	private void PicLoaded()
	{
		Invoke("LoadMainMenu", 1.0f);
	}

	private void LoadMainMenu()
	{
        Debug.Log("---------- Load main menu -----------");
        // Stops any coroutine still running on this screen before the screen is destroyed.
        StopAllCoroutines();
        // And finally we open the main menu
        Debug.Log(" Entry main menu");
        UICanvasHandler.Instance.LoadScreen("EntryMainMenu");

        Debug.Log(" Destory screen ");
        UICanvasHandler.Instance.DestroyScreen(gameObject);
    }
}
