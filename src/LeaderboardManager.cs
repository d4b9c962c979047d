using UnityEngine;

namespace Minevik.social
{
    /// <summary>
    /// The game's sign-in with the platform's game service (Social): Init signs in, Logout ends
    /// the session on the game's side.
    /// </summary>
    public static class LeaderboardManager
    {
        private static bool _isSignedIn;

        public static void Init()
        {
            Social.localUser.Authenticate(success => _isSignedIn = success);
        }

        public static bool IsInitialized()
        {
            return _isSignedIn && Social.localUser.authenticated;
        }

        public static void Logout()
        {
            _isSignedIn = false;
        }

        public static void ShowAchievementUI()
        {
            Social.ShowAchievementsUI();
        }
    }
}
