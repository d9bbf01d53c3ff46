// Stand-in for the Google Play Games plugin for Unity (GooglePlayGames, GooglePlayGames.BasicApi): the
// members the game calls. There is no Play Games service here: activating the platform changes nothing,
// no account signs in (Social.localUser.Authenticate answers false) and the id token is empty.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestIdToken() => this;

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform
    {
        PlayGamesPlatform() { }

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        /// <summary>Makes the platform the active social platform; with no service here it changes nothing.</summary>
        public static PlayGamesPlatform Activate() => new PlayGamesPlatform();
    }

    /// <summary>The Play Games local user; never signed in here.</summary>
    public class PlayGamesLocalUser : ILocalUser
    {
        internal PlayGamesLocalUser() { }

        public string id => string.Empty;

        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);

        /// <summary>No account, no token: "".</summary>
        public string GetIdToken() => string.Empty;
    }
}
