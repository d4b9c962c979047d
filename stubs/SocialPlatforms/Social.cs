// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms and its .Impl
// and .GameCenter namespaces): no platform is there, so sign-in is never granted
// (Authenticate answers false) and the local user is never authenticated; the achievement screen
// does not open.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Imported by SettingController; nothing in it is used.
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ShowAchievementsUI() { }
    }
}
