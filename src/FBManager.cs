using System;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.Unity.MiniJSON;
using UnityEngine;

namespace FeatureFB
{
    /// <summary>
    /// The game's Facebook sign-in: logs in with read permissions and, once logged in, loads the
    /// player's first name and picture with the Graph API queries of listQuery.
    /// </summary>
    public class FBManager : Singleton<FBManager>
    {
        /// <summary>
        /// 0: the player's first name, 1: the player's picture.
        /// </summary>
        public List<string> listQuery = new List<string> { "/me?fields=first_name", "/me/picture?type=square&height=128&width=128" };
        public Sprite defaultProfiles;
        [HideInInspector] public Sprite profiles;
        [HideInInspector] public string userName;

        protected override void Awake()
        {
            base.Awake();
            FB.Init();
        }

        /// <summary>
        /// onComplete runs once logged in, onFail when the login is refused or cancelled; either
        /// may be null.
        /// </summary>
        public void Login(Action onComplete, Action onFail = null)
        {
            FB.LogInWithReadPermissions(new List<string> { "public_profile" }, result =>
            {
                if (FB.IsLoggedIn)
                {
                    _Load();
                    onComplete?.Invoke();
                }
                else
                {
                    onFail?.Invoke();
                }
            });
        }

        public void LogOut()
        {
            FB.LogOut();
        }

        public bool IsLogin()
        {
            return FB.IsLoggedIn;
        }

        public void _Load()
        {
            FB.API(listQuery[0], HttpMethod.GET, GetName);
            FB.API(listQuery[1], HttpMethod.GET, GetImage);
        }

        public void GetName(IGraphResult result)
        {
            if (string.IsNullOrEmpty(result.Error))
            {
                userName = (string)((Dictionary<string, object>)Json.Deserialize(result.RawResult))["first_name"];
            }
        }

        public void GetImage(IGraphResult result)
        {
            if (result.Texture != null)
            {
                profiles = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2());
            }
        }

        /// <summary>
        /// Asks the player's friends to play, once logged in.
        /// </summary>
        public void FacebookInvite()
        {
            if (FB.IsLoggedIn)
            {
                FB.AppRequest("Come and play with me!", title: "Invite friends");
            }
        }
    }
}
