// Stand-in for the Firebase SDK for Unity (Firebase, Firebase.Auth, Firebase.Analytics): the members the
// game calls. The app reports its dependencies as available; no account signs in here (the sign-in tasks
// fail), so the game goes on as a guest through its own failure path. Analytics calls are taken and do
// nothing else.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available = 0,
        UnavailableOther = 1,
    }

    public sealed class FirebaseApp
    {
        static readonly FirebaseApp defaultInstance = new FirebaseApp();

        FirebaseApp() { }

        public static FirebaseApp DefaultInstance => defaultInstance;

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }

    /// <summary>The error a failed Firebase task carries.</summary>
    public class FirebaseException : Exception
    {
        public FirebaseException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }

        public int ErrorCode { get; }
    }
}

namespace Firebase.Auth
{
    public sealed class FirebaseUser
    {
        internal FirebaseUser(string userId) { UserId = userId; }

        public string UserId { get; }
    }

    public class Credential
    {
        internal Credential() { }
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken) => new Credential();
    }

    public sealed class FirebaseAuth
    {
        static readonly FirebaseAuth defaultInstance = new FirebaseAuth();

        FirebaseAuth() { }

        public static FirebaseAuth DefaultInstance => defaultInstance;

        /// <summary>Fails: there is no sign-in service here.</summary>
        public Task<FirebaseUser> SignInAnonymouslyAsync() => NoSignIn();

        /// <summary>Fails: there is no sign-in service here.</summary>
        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential) => NoSignIn();

        /// <summary>Nobody is signed in, so there is nothing to sign out.</summary>
        public void SignOut() { }

        static Task<FirebaseUser> NoSignIn()
        {
            return Task.FromException<FirebaseUser>(new FirebaseException(1, "No sign-in service is available here."));
        }
    }
}

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        Parameter() { }
    }

    /// <summary>Takes the calls and sends nothing anywhere.</summary>
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static void SetAnalyticsCollectionEnabled(bool enabled) { }
        public static void SetUserProperty(string name, string property) { }
        public static void SetUserId(string userId) { }
        public static void SetMinimumSessionDuration(TimeSpan timeSpan) { }
        public static void SetSessionTimeoutDuration(TimeSpan timeSpan) { }
        public static void LogEvent(string name) { }
        public static void LogEvent(string name, string parameterName, float parameterValue) { }
        public static void LogEvent(string name, params Parameter[] parameters) { }
    }
}
