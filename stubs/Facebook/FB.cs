// Stand-in for the Facebook SDK (Facebook.Unity): Init completes at once, but sign-in is never
// granted: a login answers with IsLoggedIn still false, and a Graph API request answers with an
// error. Nothing goes over the network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    /// <summary>The answer to every request: no texture; a Graph request's has an error.</summary>
    internal class RefusedResult : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public string RawResult { get { return ""; } }
        public Texture2D Texture { get { return null; } }
    }

    public static class FB
    {
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            callback?.Invoke(new RefusedResult());
        }

        public static void LogOut() { }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            callback?.Invoke(new RefusedResult { Error = "Not logged in to Facebook" });
        }

        /// <summary>An invite to friends: with no sign-in there is no one to send it to.</summary>
        public static void AppRequest(string message, string title = "")
        {
            Debug.Log("Facebook invite not sent (not logged in): " + title);
        }
    }
}
