/*
 * Wraps the Facebook Unity SDK behind one shared instance that initializes the SDK, logs the
 * player in, and fetches Graph API data, the player's name and the profile picture.
 * InitializeFacebook has to finish before DoLogin is called. DoLogin sets _LoggedIn and
 * _AccessToken, and every Graph request returns without doing anything until _LoggedIn is true.
 * Results come back through callbacks and through public fields such as _PlayerName, _PlayerPic
 * and _UserData, which DoLogOut partly resets. The raw login JSON is saved in PlayerPrefs under
 * "FBUserData" so a later DoLogin can reuse it while the SDK still reports a session.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;


public class CFacebookHelper
{
    /// <summary>
    /// Backing field for Instance, created on first access.
    /// </summary>
    private static CFacebookHelper _Instance;

    public static CFacebookHelper Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new CFacebookHelper();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// The constructor is public, so other instances can be made; each keeps its own login state,
    /// apart from the one behind Instance.
    /// </summary>
    public CFacebookHelper()
    {

    }

    public bool IsInitialized()
    {
        return FB.IsInitialized;
    }

    /// <summary>
    /// The callback runs when the SDK reports that init is complete; the other two Init arguments
    /// are left null.
    /// </summary>
    public void InitializeFacebook(System.Action callback)
    {
        Debug.Log(" Initializing facebook ");
        FB.Init
        (
            delegate() 
            {
                Debug.Log(" Initialized... and trying to call call back");
                callback();
            },
            null,
            null
        );
    }

    /// <summary>
    /// Ends by passing the raw login JSON to the callback on success, or an empty string on any
    /// failure, so callers test for empty to tell the two apart.
    /// </summary>
    public void DoLogin(List<string> permissionList , System.Action<string> callback)
    {
        
        // An empty default means nothing was saved. With nothing saved, a fresh login runs even if
        // the SDK already holds a session, as on a first launch.
        string prevLoginData = PlayerPrefs.GetString("FBUserData", string.Empty);

        Debug.Log(" Inside do login ");

        if (FB.IsLoggedIn && prevLoginData != string.Empty)
        {
            _UserData = new JSONObject(prevLoginData);
            // The callback receives the saved data only if the session is still valid after the
            // refresh. If it is not, it receives an empty string, as every failure does.
            FB.Mobile.RefreshCurrentAccessToken(result =>
            {

                if (FB.IsLoggedIn)
                {
                    _LoggedIn = true;
                    _DebugLogText = "Logging in with previous data";
                    _AccessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
                    callback(prevLoginData);
                }
                else
                {
                    callback(string.Empty);
                }
            });
        }
        else
        {
            Debug.Log("--------------- Calling Facebook login");
            FB.LogInWithReadPermissions
            (
                permissionList,
                delegate (ILoginResult result)
                {
                    {
                        // Success is judged by FB.IsLoggedIn rather than by result fields, and it
                        // is checked first. After that come an error message and then a cancel;
                        // each of these clears _LoggedIn and reports an empty string.
                        if (FB.IsLoggedIn)
                        {
                            _DebugLogText = "Success";
                            Debug.Log("Success Response");
                            _LoggedIn = true;
                            _UserData = new JSONObject(result.RawResult);
                            _AccessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
                            // Saving the raw result here is what lets a later DoLogin take the
                            // reuse branch.
                            PlayerPrefs.SetString("FBUserData", result.RawResult);
                            if (callback != null)
                                callback(result.RawResult);
                        }
                        else if (!string.IsNullOrEmpty(result.Error))
                        {
                            _LoggedIn = false;
                            _DebugLogText = "Login Error:\n" + result.Error;
                            Debug.Log(_DebugLogText);

                            if (callback != null)
                                callback(string.Empty);

                        }
                        else if (result.Cancelled)
                        {
                            _LoggedIn = false;
                            _DebugLogText = "Login Cancelled:\n" + result.Error;
                            Debug.Log(_DebugLogText);

                            if (callback != null)
                                callback(string.Empty);
                        }
                        else
                        {
                            _LoggedIn = false;
                            _DebugLogText = "Unknown Error:\n" + result.Error;
                            Debug.Log(_DebugLogText);
                            if (callback != null)
                                callback(string.Empty);
                        }
                    }
                }
            );
        }
    }

    public delegate void stringCallback(string result);

    public stringCallback _LogInCallback;
    public stringCallback _GraphAPICallback;

    /// <summary>
    /// When not logged in, this returns at once and never calls the callback. Only replies that are
    /// non-empty, error-free and not cancelled reach the callback; the others are only logged.
    /// </summary>
    public void DoGraphAPIGet(string graphApiRequest, stringCallback callback)
    {
        if (!_LoggedIn)
            return;
        // Each reply goes to its own request's callback. CancelAllCallbacks clears
        // _GraphAPICallback, which drops every reply still pending.
        _GraphAPICallback = callback;
        FB.API(
            graphApiRequest,
            HttpMethod.GET,
            delegate (IGraphResult result)
            {
                if (result != null)
                {
                    if (!string.IsNullOrEmpty(result.Error))
                    {
                        Debug.Log("Error Response:\n" + result.Error);
                    }
                    else if (result.Cancelled)
                    {
                        Debug.Log("Cancelled Response:\n" + result.RawResult);
                    }
                    else if (!string.IsNullOrEmpty(result.RawResult))
                    {
                        if (_GraphAPICallback != null)
                        {
                            callback(result.RawResult);
                        }
                    }
                    else
                    {
                        Debug.Log("Empty Response");
                    }
                }
                else
                {
                    Debug.Log("Null Response\n");
                }
            }

        );
    }

    /// <summary>
    /// "Guest" stays until GetMyName succeeds, and DoLogOut restores it.
    /// </summary>
    public string _PlayerName = "Guest";
    public string _AccessToken = string.Empty;

    public delegate void normalCallback();
    public normalCallback _PicLoaded;
    public normalCallback _NameLoaded;

    public void GetMyName(normalCallback callback)
    {
        if (!_LoggedIn)
            return;
        // The reply calls whatever _NameLoaded holds when it arrives, not this call's callback. If
        // GetMyName runs twice before the first reply, that first reply runs the second callback
        // and clears it, and the second reply then calls nothing.
        _NameLoaded = callback;
        FB.API(
            "/me",
            HttpMethod.GET,
            delegate (IGraphResult result)
            {
                if (result != null)
                {
                    if (!string.IsNullOrEmpty(result.Error))
                    {
                        Debug.Log("Error Response:\n" + result.Error);
                    }
                    else if (result.Cancelled)
                    {
                        Debug.Log("Cancelled Response:\n" + result.RawResult);
                    }
                    else if (!string.IsNullOrEmpty(result.RawResult))
                    {
                        Debug.Log(" Received Response : " + result.RawResult);
                        JSONObject jsonUserData = new JSONObject(result.RawResult);

                        // This runs even when _NameLoaded has been cleared, so _PlayerName still
                        // updates after CancelAllCallbacks.
                        _PlayerName = jsonUserData.GetField("name").str;
                        if ( _NameLoaded != null )
                        {
                            _NameLoaded();
                            _NameLoaded = null;
                        }
                    }
                    else
                    {
                        Debug.Log("Empty Response");
                    }
                }
                else
                {
                    Debug.Log("Null Response\n");
                }
            }
        );
    }

    public Texture2D _PlayerPic;

    /// <summary>
    /// The callback gets a status text, not the image; the texture itself goes into _PlayerPic.
    /// </summary>
    public void GetProfilePic(System.Action<string> callback)
    {
        if (!_LoggedIn)
            return;
        // _AccessToken is set by DoLogin together with _LoggedIn, so it is filled whenever this
        // request is sent.
        FB.API(
            "/me/picture?type=large&&access_token=" + _AccessToken,
            HttpMethod.GET,
            result =>
            {
                Debug.Log("picture: " + result.RawResult);
                if (string.IsNullOrEmpty(result.Error))
                {
                    // _PlayerPic changes only when a callback was given; without one the texture
                    // is dropped and the old value stays.
                    if( callback != null)
                    {
                        _PlayerPic = result.Texture;
                        callback("Pic Loaded Succesfully");
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        _PlayerPic = null;
                        callback("Pic Loaded Failed " + result.Error);
                    }
                }
            }
        );
    }

    public string _PicURL = string.Empty;
    /// <summary>
    /// Set true only after DoLogin sees FB.IsLoggedIn; all three Graph requests check it.
    /// </summary>
    public bool _LoggedIn;

    public JSONObject _UserData;
    public string _DebugLogText;

    /// <summary>
    /// Clearing these stops GetMyName replies from calling back and drops DoGraphAPIGet replies
    /// until a new request sets _GraphAPICallback again.
    /// </summary>
    public void CancelAllCallbacks()
    {
        _LogInCallback = null;
        _GraphAPICallback = null;
        _PicLoaded = null;
        _NameLoaded = null;
    }

    /// <summary>
    /// Resets the name and picture to their defaults but leaves _AccessToken, _UserData and the
    /// saved "FBUserData" entry. The next DoLogin reuses that entry only if FB.IsLoggedIn is true
    /// again.
    /// </summary>
    public void DoLogOut()
    {
        FB.LogOut();
        _LoggedIn = false;
        _PlayerName = "Guest";
        _PlayerPic = null;
    }
}
