// Plain stand-in for the Facebook SDK, a sign-in service that is not rebuilt here. It signs in the
// user its settings name (environment variables TEENPATTI_FB_ID and TEENPATTI_FB_NAME), answers
// "cancelled" when none is set, answers /me with that name and a picture request with a blank
// placeholder texture. Nothing leaves this machine.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAccessTokenRefreshResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    class Result : ILoginResult, IAccessTokenRefreshResult, IGraphResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string id = Environment.GetEnvironmentVariable("TEENPATTI_FB_ID");
            if (string.IsNullOrEmpty(id))
            {
                callback?.Invoke(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
                return;
            }
            AccessToken.CurrentAccessToken = new AccessToken { TokenString = Guid.NewGuid().ToString("N"), UserId = id };
            callback?.Invoke(new Result
            {
                RawResult = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    ["user_id"] = id,
                    ["access_token"] = AccessToken.CurrentAccessToken.TokenString,
                    ["granted_permissions"] = permissions
                })
            });
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback?.Invoke(new Result { Error = "Not logged in" });
            }
            else if (query.StartsWith("/me/picture"))
            {
                callback?.Invoke(new Result { RawResult = "{}", Texture = new Texture2D(128, 128) });
            }
            else if (query.StartsWith("/me"))
            {
                string name = Environment.GetEnvironmentVariable("TEENPATTI_FB_NAME") ?? "";
                callback?.Invoke(new Result { RawResult = JsonSerializer.Serialize(new { name, id = AccessToken.CurrentAccessToken.UserId }) });
            }
            else
            {
                callback?.Invoke(new Result { Error = "Unknown request " + query });
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                callback?.Invoke(IsLoggedIn ? new Result { RawResult = "{}" } : new Result { Error = "Not logged in" });
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    /// <summary>The namespace PlayerProfileData imports; it calls nothing in it.</summary>
    public static class Json
    {
    }
}
