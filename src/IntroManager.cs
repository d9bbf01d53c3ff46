/*
 * Runs the startup scene as a one-way state machine. Awake prepares singletons, the frame rate and
 * the version label. The first LateUpdate sends the gate request, and that request either shows an
 * upgrade popup or moves the state to StartDataDownLoad. That state's coroutine waits for the
 * expansion file and the intro fade, then raises isDownLoadEnd. LateUpdate polls that flag to
 * enter StartLogin, which starts authentication. The login callback enters GotoMain, which loads
 * the tutorial or the main scene and then settles in End.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Network;
using Network.Protocols;
public class IntroManager : MonoBehaviour
{
    /// <summary>
    /// States are entered in declaration order. Only _ChangeState changes _state, and it ignores a
    /// request for the state already held.
    /// </summary>
    public enum State
    {
        Init,
        StartDataDownLoad,
        StartLogin,
        GotoMain,
        End,
    }

	public Image companyCI;
    public Animation introFade;
    State _state = State.Init;

    /// <summary>
    /// Written by the StartDownLoad coroutine and polled by LateUpdate. This is how the coroutine
    /// hands control back to the state machine.
    /// </summary>
    bool isDownLoadEnd = false;
    /// <summary>
    /// Seconds to wait after the intro fade starts, before the download step counts as finished.
    /// </summary>
    float downloadTimeLength = 3.0f;

    /// <summary>
    /// True when the last '_' segment of the application version is "split", compared
    /// case-insensitively. It stays false when versionInfo is unassigned, because the check sits
    /// inside that null test.
    /// </summary>
    bool isSplit = false;

    public Text versionInfo;

	public Auth_Behaviour auth_Behaviour;
	protected Coroutine isCorountine;

    void Awake()
    {
		GameInstance.instance.SingleTonInit();
		GameManager.instance.SingleTonInit();

		// vSyncCount is set to 0 because Unity ignores targetFrameRate while vSync is on.
		if(Application.isMobilePlatform)
		{
			Application.targetFrameRate = 60;
			QualitySettings.vSyncCount = 0;
		}

        if (introFade != null)
        {
			AnimUtil.SetPositionToBegin(introFade, true);
        }

		string version = Application.version;
        if (versionInfo != null)
        {
	        // Split always returns at least one element. For example, "1.2.0_split" gives
	        // ["1.2.0","split"], so isSplit becomes true and the label shows "1.2.0".
	        var splitStr = version.Split(new char[] { '_' });
	        if(0 < splitStr.Length)
	        {
	        	isSplit = splitStr[splitStr.Length - 1].Equals("split", System.StringComparison.OrdinalIgnoreCase) ? true : false;
			}

	        version = version.Replace("_full", string.Empty);
	        version = version.Replace("_split", string.Empty);


            versionInfo.text = version;
        }
    }

    bool isInitialize = false;
    /// <summary>
    /// Sends the gate request with the client version and OS string. If the server answers
    /// EC_NEED_UPGRADE, the state stays Init and confirming the popup opens the store page. Any
    /// other result starts the download step.
    /// </summary>
    void Initialize()
    {
    	P_GateInfo.Req req = new P_GateInfo.Req();
    	req.version = ClientVersion.Current.ToInt();
    	req.store = SystemInfo.operatingSystem; 
    	NetInterfaceApi.instance.gateInfo(req, pRes => 
		{
			if(pRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
			{
				Popup.OneButton pu = new Popup.OneButton { Title = "UI_VersionUpdate ", Message ="Sys_popup_versionUpdate", Monetary = null, FirstBtn_Txt = "UI_Confirm" };
				pu.Popup(ok => 
				{		
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sportsgame");
				});
				PopupManager.Instance.Push(pu, true);
			}
			else
			{
				_ChangeState(State.StartDataDownLoad);
			}
		});
    }

    /// <summary>
    /// Stops the download coroutine if the object is disabled part-way, so it does not keep
    /// polling.
    /// </summary>
    void OnDisable()
    {
    	if(isCorountine != null)
    	{
    		StopCoroutine(isCorountine);
    	}
    }

	/// <summary>
	/// OnProgressAuth is assigned before Init, so the result of the login started in Init's
	/// completion callback is always handled. A failed login falls back to the account id "guest".
	/// </summary>
	void InitAndGoogleLogin()
    {
        GuideSystem.instance.SingleTonInit();
        EffectScreenController.instance.SingleTonInit();

		if (auth_Behaviour != null)
		{
			auth_Behaviour.OnProgressAuth = (success, google_userId) =>
			{
				string accountid = "guest";
				if (success)
				{
					accountid = google_userId;
				}

				StartLogin(accountid);
			};

			auth_Behaviour.Init(() =>
			{
				auth_Behaviour.StartGoogleLogin();
			});
		}
    }
	
	/// <summary>
	/// The completion callback moves the state to GotoMain. From there the scene switch happens.
	/// </summary>
	void StartLogin(string accountid)
	{
		GameInstance.instance.Login(accountid, () =>
        {
            _ChangeState(State.GotoMain);
        });
	}

    /// <summary>
    /// On split Android builds, this polls once per frame until the main expansion file path is
    /// available. It then plays the intro fade and waits downloadTimeLength seconds. Without
    /// introFade it finishes with no wait.
    /// </summary>
    IEnumerator StartDownLoad()
    {
        if(isSplit && GooglePlayDownloader.RunningOnAndroid())
		{
			string expPath = GooglePlayDownloader.GetExpansionFilePath();
	        string mainPath = null;
            while( mainPath == null )
            {
                yield return new WaitForEndOfFrame();

                mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            }
		}
        if( null != introFade )
        {
			AnimUtil.PlayAnimForward(introFade, 1f);
            float t = introFade.clip.length;
            t = downloadTimeLength;
            yield return new WaitForSeconds(t);
        }
        
        isDownLoadEnd = true;
    }

    /// <summary>
    /// GotoMain chains straight into End. That way the scene load runs only once, even if GotoMain
    /// is requested again.
    /// </summary>
    void _ChangeState(State newState)
    {
        if (_state == newState)
        {
            return;
        }

        _state = newState;

        switch (_state)
        {
            case State.StartDataDownLoad:
                isDownLoadEnd = false;
                isCorountine = StartCoroutine(StartDownLoad());
                break;

            // By the time this state is reached, isDownLoadEnd was true, so the coroutine has
            // already finished. Clearing the handle keeps OnDisable from stopping a stale
            // coroutine.
            case State.StartLogin:
            	InitAndGoogleLogin();
                isDownLoadEnd = false;

	            if(isCorountine != null)
	            {
	                StopCoroutine(isCorountine);
	                isCorountine = null;
	            }
                break;

            case State.GotoMain:
	            // With no saved guide phases, the player is sent to the tutorial instead of the
	            // main scene.
	            if (GuideManager.GetSavedPhases().Count == 0)
	            {
		            GuideManager.SetGuideMode(true, false);
		            GameManager.instance.GoTutorial(null, false);
	            }
	            else
	            {
		            GotoMain();                
	            }
                _ChangeState(State.End);
                break;

            case State.End:
                break;
        }
    }

    /// <summary>
    /// Initialize runs on the first LateUpdate only. The flag is set right after the call, so the
    /// gate request is sent once.
    /// </summary>
    void LateUpdate()
    {
    	if(!isInitialize)
    	{
	    	Initialize();
	    	isInitialize = true;
    	}

        if ( _state == State.StartDataDownLoad && isDownLoadEnd)
        {
        	_ChangeState(State.StartLogin);
        }
    }

    #region OBB
    /// <summary>
    /// Requests the main expansion file only when an expansion path exists and the main file is not
    /// there yet.
    /// </summary>
    public void FetchOBB()
    {
        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath != null)
        {
            string strPath = GooglePlayDownloader.GetMainOBBPath(expPath);

            if (strPath == null)
            {
                GooglePlayDownloader.FetchOBB();
            }
        }
    }
    #endregion

    /// <summary>
    /// The lobby event goes into LobbyManager's static queue before the scene loads. It runs later,
    /// once the lobby's main management UI is current. Its action sets the help and currency
    /// buttons to match guide completion, and replays the main camera's animation if it has one.
    /// </summary>
    void GotoMain()
    {
        var lobbyEvent = new LobbyManager.LobbyEvent();
        lobbyEvent._event = LobbyManager.LobbyEventState.eBgFxOpen;
        lobbyEvent.action = () =>
        {
            GuideManager.SetGuideMode(true, false);
            if (GuideManager.Instance != null)
            {
                if (!GuideManager.Instance.isGuideComplete())
                {
                    UI_top.instance.SettingHelp(false);
                    UI_top.instance.SettingMonetaryButton(false);
                }
                else
                {
                    UI_top.instance.SettingHelp(true);
                    UI_top.instance.SettingMonetaryButton(true);
                }
            }
            
            var effectCamera = Camera.main.GetComponent<Animation>();
            if (effectCamera != null)
            {
                AnimUtil.SetPositionToBegin(effectCamera, true);
                AnimUtil.PlayAnimForward(effectCamera, 1f, true);
            }
        };
        LobbyManager._LobbyEventQueue.Enqueue(lobbyEvent);

		SceneLoadingManager.instance.LoadScene("02.Main", true, false);
    }

    /// <summary>
    /// Keeps the major number of the OS version on mobile. For example, "iPhone OS 14.2" becomes
    /// "14.2", the dot is at index 2, and the result is 14. Non-mobile platforms return 0.
    /// </summary>
    public static int GetOsVersion()
    {
        string os = SystemInfo.operatingSystem;
        if (Application.isMobilePlatform)
        {
            os = os.Replace("iPhone OS ", string.Empty);
            int dot = os.IndexOf('.');
            return Mathf.FloorToInt(float.Parse(dot > 0 ? os.Substring(0, dot) : os));
        }
        return 0;
    }
}
