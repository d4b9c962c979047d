// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms and its .Impl
// and .GameCenter namespaces): no platform is there, so sign-in is never granted
// (Authenticate answers false) and the local user is never authenticated; reporting a score or
// progress answers false; the leaderboard and achievement screens do not open.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public string id { get { return "0"; } }
        public string userName { get { return ""; } }
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
        public void Authenticate(Action<bool, string> callback) { callback?.Invoke(false, "No social platform"); }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Apple's Game Center: not there (only imported by the game).</summary>
    public static class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }

        public static void ShowLeaderboardUI() { }

        public static void ShowAchievementsUI() { }
    }
}
