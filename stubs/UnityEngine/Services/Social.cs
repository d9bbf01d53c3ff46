// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms. No platform account signs in
// here: the local user's Authenticate answers false and its id is empty.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser user = new LocalUser();

        /// <summary>The platform's local user (never signed in here).</summary>
        public static ILocalUser localUser => user;

        internal sealed class LocalUser : ILocalUser
        {
            public string id => string.Empty;

            public void Authenticate(Action<bool> callback)
            {
                callback?.Invoke(false);
            }
        }
    }
}
