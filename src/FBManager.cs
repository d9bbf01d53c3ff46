using Firebase;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Starts Firebase, Play Games sign-in and Firebase Analytics. The first instance to wake becomes
/// the static instance.
/// </summary>
public class FBManager : MonoBehaviour
{
	public static FBManager instance;

	public Firebase.FirebaseApp app;
	public Firebase.Auth.FirebaseAuth auth;
	public Firebase.Auth.FirebaseUser newUser = null;
	private void Awake()
	{
		if ( instance == null )
			instance = this;
	}

	private void OnDestroy()
	{
		if ( instance == this )
			instance = null;
	}

	public void SingleTonInit( System.Action action )

	{
		// The continuation may run off the Unity main thread, and so may the action.
		FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith( task =>
		{
			// Result rethrows if the check itself faulted. In that case the action is not called.
			var dependencyStatus = task.Result;
			if ( dependencyStatus == DependencyStatus.Available )
			{
				// Set a flag here indicating that Firebase is ready to use by your
				// application.
				app = FirebaseApp.DefaultInstance;
				auth = Firebase.Auth.FirebaseAuth.DefaultInstance;

				if ( action != null )
				{
					action();
				}
			}
			else
			{
				UnityEngine.Debug.LogError( System.String.Format(
					"Firebase Unity SDK is not safe to use here. Could not resolve all Firebase dependencies: {0}",
					dependencyStatus ) );

				// The action runs on failure too, so startup continues with app and auth left
				// unset.
				if ( action != null )
				{
					action();
				}
			}
		} );
	}


	public void InitGooglePlayService()
	{
		// Create client configuration
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
										   .RequestIdToken().Build();

		// Enable debugging output (recommended)
		GooglePlayGames.PlayGamesPlatform.InitializeInstance( config );
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

		// Initialize and activate the platform
		GooglePlayGames.PlayGamesPlatform.Activate();
	}

	public void InitAnalytics( string userId )
	{
		// Analytics를 Collection 할 수 있게 세팅
		FirebaseAnalytics.SetAnalyticsCollectionEnabled( true );
		// 일단.. Google 로그인이라고 하드 코딩
		FirebaseAnalytics.SetUserProperty( FirebaseAnalytics.UserPropertySignUpMethod, "Google" );
		// 세션을 연장을 10초로 설정
		FirebaseAnalytics.SetMinimumSessionDuration( new System.TimeSpan( 0, 0, 10 ) );
		//세션을 이어나갈 시간(30분 전에 앱을 나갔다 들어오는거는 같은 세션 끝나고 다시 들어오는것은 다른 세션) 30분으로 설정
		FirebaseAnalytics.SetSessionTimeoutDuration( new System.TimeSpan( 0, 30, 0 ) );

		// Logs a login event each time this is called.
		AnalyticsLogin();

	}

	public void firebaseLogOut()
	{
		// Uses the default instance rather than the auth field, so it works even when
		// SingleTonInit failed.
		if ( Firebase.Auth.FirebaseAuth.DefaultInstance != null )
		{
			Firebase.Auth.FirebaseAuth.DefaultInstance.SignOut();
		}
	}

	public void AnalyticsLogin()
	{
		FirebaseAnalytics.LogEvent( FirebaseAnalytics.EventLogin );
	}

	public void AnalyticsLogEvent( string title, string property, float value )
	{
		FirebaseAnalytics.LogEvent( title, property, value );
	}

	public void AnalyticsLogEvent( string name, params Parameter[] parameters )
	{
		FirebaseAnalytics.LogEvent( name, parameters );
	}
}
