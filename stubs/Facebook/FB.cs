// Plain stand-in for the Facebook SDK, a sign-in service that is not rebuilt here. It signs in the
// user its settings name (environment variables TEENPATTI_FB_ID and TEENPATTI_FB_NAME), answers
// "cancelled" when none is set, answers /me with that name and a picture request with a blank
// placeholder texture. From FB.Init on it also answers, in-process, the Graph requests the scripts
// send themselves through WWW (graph.facebook.com). Nothing leaves this machine. As with the SDK,
// API answers come back later, on the main loop (the next frame), not inside the call.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using Object = UnityEngine.Object;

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

    class FacebookCallbacks : MonoBehaviour
    {
        internal static readonly List<Action> sPending = new List<Action>();
        static FacebookCallbacks sRunner;

        internal static void Later(Action callback)
        {
            if (sRunner == null)
            {
                // Answers do not outlive the runner that was to deliver them.
                sPending.Clear();
                GameObject go = new GameObject("FacebookSDK");
                Object.DontDestroyOnLoad(go);
                sRunner = go.AddComponent<FacebookCallbacks>();
            }
            sPending.Add(callback);
        }

        void Update()
        {
            Action[] due = sPending.ToArray();
            sPending.Clear();
            foreach (Action callback in due)
            {
                callback();
            }
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        const string GraphUrl = "https://graph.facebook.com/";

        /// <summary>A blank 128 x 128 placeholder PNG, the size the scripts ask for.</summary>
        static readonly byte[] sBlankPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAIAAAACACAYAAADDPmHLAAAAVklEQVR42u3BMQEAAADCoPVPbQwfoAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAOBvAI8AAYr5gj4AAAAASUVORK5CYII=");

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            IsInitialized = true;
            WWW.Answerers[GraphUrl] = AnswerGraph;
            FacebookCallbacks.Later(() => onInitComplete?.Invoke());
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string id = Environment.GetEnvironmentVariable("TEENPATTI_FB_ID");
            if (string.IsNullOrEmpty(id))
            {
                FacebookCallbacks.Later(() => callback?.Invoke(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" }));
                return;
            }
            AccessToken.CurrentAccessToken = new AccessToken { TokenString = Guid.NewGuid().ToString("N"), UserId = id };
            string raw = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["user_id"] = id,
                ["access_token"] = AccessToken.CurrentAccessToken.TokenString,
                ["granted_permissions"] = permissions
            });
            FacebookCallbacks.Later(() => callback?.Invoke(new Result { RawResult = raw }));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (!IsLoggedIn)
            {
                FacebookCallbacks.Later(() => callback?.Invoke(new Result { Error = "Not logged in" }));
            }
            else if (query.StartsWith("/me/picture"))
            {
                FacebookCallbacks.Later(() => callback?.Invoke(new Result { RawResult = "{}", Texture = new Texture2D(128, 128) }));
            }
            else if (query.StartsWith("/me"))
            {
                string name = Environment.GetEnvironmentVariable("TEENPATTI_FB_NAME") ?? "";
                FacebookCallbacks.Later(() => callback?.Invoke(new Result { RawResult = JsonSerializer.Serialize(new { name, id = AccessToken.CurrentAccessToken.UserId }) }));
            }
            else
            {
                FacebookCallbacks.Later(() => callback?.Invoke(new Result { Error = "Unknown request " + query }));
            }
        }

        /// <summary>
        /// Answers "<id>" of the signed-in user with its id and name and "<id>/picture" with the
        /// blank picture. Anything else, or nobody signed in, is an error, as the Graph gives.
        /// </summary>
        static byte[] AnswerGraph(string url)
        {
            string path = url.Substring(GraphUrl.Length).Split('?')[0];
            if (!IsLoggedIn)
            {
                return null;
            }
            if (path == AccessToken.CurrentAccessToken.UserId)
            {
                string name = Environment.GetEnvironmentVariable("TEENPATTI_FB_NAME") ?? "";
                return JsonSerializer.SerializeToUtf8Bytes(new { id = path, name });
            }
            return path == AccessToken.CurrentAccessToken.UserId + "/picture" ? sBlankPicture : null;
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                FacebookCallbacks.Later(() => callback?.Invoke(IsLoggedIn ? new Result { RawResult = "{}" } : new Result { Error = "Not logged in" }));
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
