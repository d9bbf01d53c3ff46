/*
 * Test screen for sign-in and analytics. The Google button runs Auth_Behaviour's login and, on
 * success, tints the button red and shows the returned user id. Other buttons log fixed analytics
 * events through FBManager, or load the IAPTest scene once FBManager has a new user. Quitting
 * signs out of FirebaseAuth.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;
using Firebase.Auth;

public class AuthTest : MonoBehaviour 
{
	public Button	googleBtn;
	public Text		googleText;


	public Auth_Behaviour	auth_Behaviour;

	void Awake()
	{
		Singleton<GameInstance>.instance.SingleTonInit();
		Singleton<GameManager>.instance.SingleTonInit();
	}

	public void OnClickGoogleLogin()
	{
		if (auth_Behaviour != null)
		{
			// The callback is set before StartGoogleLogin so the result reaches it; a failure
			// changes nothing on screen.
			auth_Behaviour.OnProgressAuth = (bool success, string google_userId) =>
			{
				if (success)
				{
					ButtonControl(googleBtn);

					if (googleText != null)
					{
						googleText.text = " user id : " + google_userId;
					}
				}
			};

			auth_Behaviour.StartGoogleLogin();
		}
	}

	public void OnClickLoginAnonymous()
	{
	}

	public void OnClickLoginEvent()
	{
		FBManager.instance.AnalyticsLogEvent("score", "percent", 80f);
		FBManager.instance.AnalyticsLogEvent("puos", "percent", 80f);
	}

	public void OnClickLoginEvent2()
	{
		FBManager.instance.AnalyticsLogEvent("score", "percent2", 40f);
		FBManager.instance.AnalyticsLogEvent("puos", "percent", 40f);
	}

	public void OnClickLoginEvent3()
	{
		if (FBManager.instance.newUser != null)
		{
			SceneManager.LoadScene("IAPTest");
		}
	}

	void ButtonControl(Button btn)
	{
		if (btn != null && btn.GetComponent<Image>())
		{
			Image image = btn.GetComponent<Image>();

			image.CrossFadeColor(Color.red, 0.3f, false, false);
		}
	}

	void OnApplicationQuit ()
	{
		FirebaseAuth.DefaultInstance.SignOut();
	}
}
