/*
 * Coordinates the game's session: it creates the manager components once as children of this
 * object and, while the main scene is open, watches idle time and sends a keep-alive request every
 * ten seconds. The keep-alive response drives season bookkeeping in PlayerPrefs and refreshes of
 * the social screens. GoLiveEvent, GoTutorial, GoLeague, and PVP_Setting with GoPVP fill the
 * shared `team` dictionary, set the game type and map index, and load "03.InGame". StateCleanUP
 * empties the teams and returns to "02.Main". The ChangeState* methods pass match events to
 * InGameScheduler only when one exists, and every "my team" lookup is decided by team A's isMyTeam
 * flag.
 */
using Network;
using Network.Packet;
using Network.Protocols;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Singleton that the match setup methods and the in-game scheduler share; the team, map and
/// game-type state it holds stays valid until the next Go* call or StateCleanUP.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Default live-event text keys. GoLiveEvent overwrites the name, and ResetWinCondition
    /// overwrites the description and win id.
    /// </summary>
    public string live_event_name = "live_event_name_04";
    /// <summary>
    /// Starts with one description key; ResetWinCondition replaces it with a three-entry array
    /// taken from the condition table.
    /// </summary>
    public string[] live_desc_event = new string[1] { "live_event_desc_04" };
    public string live_win_id = "backhand_skill_count_01";
    /// <summary>
    /// Changed by SetGameModePVP, GoLiveEvent, GoTutorial and GoLeague. StateCleanUP reads it to
    /// decide whether to disconnect the network client first.
    /// </summary>
    private GAME_TYPE _gameType = GAME_TYPE.PVE;
    /// <summary>
    /// Map index for the next match. GoTutorial, GoLeague, GoLiveEvent and PVP_Setting overwrite
    /// it; GoLeague keeps the previous value when no level row is found.
    /// </summary>
    private int _mapIdx = 2;
    /// <summary>
    /// Set at the very start of GoLiveEvent, so a live id whose data lookup fails is still stored
    /// here.
    /// </summary>
    private string _live_id = "live_event_04";
    /// <summary>
    /// Display name of the local player, set by GoLiveEvent, GoTutorial and SettingLeagueData;
    /// PVP_Setting leaves it unchanged.
    /// </summary>
    private string _nick = string.Empty;

    /// <summary>
    /// Only a default; SingleTonInit replaces it with the language read from the saved player
    /// options.
    /// </summary>
    public LANGUAGE_TYPE language = LANGUAGE_TYPE.KOREAN;

    /// <summary>
    /// Child components created lazily in SingleTonInit; each is added only while its field is
    /// still null.
    /// </summary>
    private FPSCount fpsCounter;
    private SceneLoadingManager sceneLoadingManager;
    private ClockManager clockManager;
    private SoundManager soundManager;
    private EffectScreenController screenController;

    private UIManager uiManager;
    private ResourceManager resourceManager;
    private GuideSystem guideSystem;
    private TimeManager timeManager;
    private FBManager fBManager;
    private IAPManager iAPManager;

    private Canvas popupCanvas;

    #region attach_prefab

    /// <summary>
    /// Public so a prefab can supply it; SingleTonInit creates a child only when nothing was
    /// assigned.
    /// </summary>
    public NetInterfaceApi netInterfaceApi;
    public GLClient glClient;

    #endregion attach_prefab

    public bool bloom = true;
    public bool lensDistortion = true;
    public bool depthOfField = true;

    /// <summary>
    /// Non-null while the quit prompt is open. HandleEscapeKey uses it to block a second prompt,
    /// and the prompt's callback clears it.
    /// </summary>
    public Popup.QuitButton quit_popup;

    /// <summary>
    /// Win-condition tracker; ResetWinCondition reloads it for the local team side.
    /// </summary>
    public ConditionSumList conditions = new ConditionSumList();

    /// <summary>
    /// Seconds since the last keep-alive request. It starts at 10, so once the guide is complete
    /// the first request goes out as soon as one more frame pushes it past 10.
    /// </summary>
    private float keep_alive_deltaTime = 10.0f;
    [HideInInspector]
    public bool keep_alive_check = true;

    /// <summary>
    /// Both entries exist from construction, so the team[TEAM.A] and team[TEAM.B] lookups never
    /// miss; PVP_Setting replaces an entry's Team object instead of removing the entry.
    /// </summary>
    public Dictionary<TEAM, Team> team = new Dictionary<TEAM, Team>() {
        {TEAM.A, new Team {teamSide = TEAM.A} },
        {TEAM.B, new Team {teamSide = TEAM.B} }
    };

    /// <summary>
    /// Touches counted since the last reset; used together with dont_touch_time to detect five
    /// minutes without input.
    /// </summary>
    private int touch_count;
    /// <summary>
    /// Seconds accumulated on the main scene since the last reset of the idle check.
    /// </summary>
    private float dont_touch_time;

    /// <summary>
    /// Set only by a pause event, so a resume that was not preceded by a pause is ignored.
    /// </summary>
    private bool bPaused = false;

    /// <summary>
    /// Timestamps from DateTime.ToBinary taken at pause and at resume; only their difference is
    /// used.
    /// </summary>
    private long pre_time;
    private long after_time;


    // PVE 및 PVP 등 게임모드 정보
    public GAME_TYPE gameType
    {
        get
        {
            return _gameType;
        }
    }

    // 맵 인덱스
    public int mapIdx
    {
        get
        {
            return _mapIdx;
        }
    }

    /// <summary>
    /// Read-only view of the live-event id stored by GoLiveEvent.
    /// </summary>
    public string live_id
    {
        get
        {
            return _live_id;
        }
    }

    /// <summary>
    /// Read-only view of the local player's display name set by the match setup methods.
    /// </summary>
    public string nick
    {
        get
        {
            return _nick;
        }
    }

    /// <summary>
    /// Loads options first so the language read next reflects saved settings. Every child is
    /// created only when its field is null, so calling this again adds no duplicates.
    /// </summary>
    public override void SingleTonInit()
    {
        // 플레이어 옵션을 읽어온다.
        PlayerOption.LoadOption();
        
        language = PlayerOption.GetLanguage();

        // fps
        if (fpsCounter == null)
        {
            // Created hidden; callers reach it through GetFPSCounter to turn the display on.
            fpsCounter = GameUtil.AddChild<FPSCount>(gameObject, false);
            fpsCounter.show = false;
        }

        if (sceneLoadingManager == null)
        {
            sceneLoadingManager = GameUtil.AddChild<SceneLoadingManager>(gameObject, false);
        }
        
        if (clockManager == null)
        {
            clockManager = GameUtil.AddChild<ClockManager>(gameObject, false);
        }

        if (soundManager == null)
        {
            soundManager = GameUtil.AddChild<SoundManager>(gameObject, false);
        }

        if (screenController == null)
        {
            // This child is the only one whose own SingleTonInit is called here, right after it is
            // created.
            screenController = GameUtil.AddChild<EffectScreenController>(gameObject, false);
            screenController.SingleTonInit();
        }

        if (uiManager == null)
        {
            uiManager = GameUtil.AddChild<UIManager>(gameObject, false);
        }

        if (resourceManager == null)
        {
            resourceManager = GameUtil.AddChild<ResourceManager>(gameObject, false);
        }

        if (guideSystem == null)
        {
            guideSystem = GameUtil.AddChild<GuideSystem>(gameObject, false);
        }
        
        if (timeManager == null)
        {
            timeManager = GameUtil.AddChild<TimeManager>(gameObject, false);
        }

        // The network API and GL client join the same null-guarded creation so a prefab-assigned
        // instance is kept.
        if (netInterfaceApi == null)
        {
            netInterfaceApi = GameUtil.AddChild<NetInterfaceApi>(gameObject, false);
        }

        if (glClient == null)
        {
            glClient = GameUtil.AddChild<GLClient>(gameObject, false);
        }

        if (fBManager == null) {
            fBManager = GameUtil.AddChild<FBManager>(gameObject, false);
        }
        if (iAPManager == null) {
            iAPManager = GameUtil.AddChild<IAPManager>(gameObject, false);
        }

        if (popupCanvas == null)
        {
            // Overlay canvas for popups. The GraphicRaycaster lets its buttons receive clicks, and
            // the scaler keeps a 1280x720 layout across screen sizes.
            popupCanvas = GameUtil.AddChild<Canvas>(gameObject, false);

            popupCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            popupCanvas.gameObject.AddComponent<GraphicRaycaster>();
            popupCanvas.gameObject.AddComponent<CanvasScaler>();

            popupCanvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            popupCanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
            popupCanvas.GetComponent<CanvasScaler>().screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;

            // Unity only accepts tags defined in the project's tag list. Other code can find this
            // canvas by the tag.
            popupCanvas.tag = "PopupCanvas";
        }
    }

    public FPSCount GetFPSCounter()
    {
        return fpsCounter;
    }

    /// <summary>
    /// Runs each frame: escape prompt, then on the main scene the idle check, then the keep-alive.
    /// The keep-alive step is skipped until the guide reports complete.
    /// </summary>
    public void Update()
    {
        if (!keep_alive_check)
        {
            return;
        }

        // Unity reports the Android back button as Escape, so this covers both the key and the
        // device button.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            HandleEscapeKey();
        }

        // ::: 5분 동안 터치 발생이 없는 경우, 어느 화면이든 홈화면으로 이동될 수 잇도록 유도하는 팝업창 출력 :::
        if (SceneLoadingManager.instance != null && SceneLoadingManager.instance.GetCurrSceneId() == "02.Main")
        {
            // Time and touches accumulate only while the main scene is current. Any touch before
            // 300 s resets both counters on that frame, so at the 300 s mark touch_count is above
            // zero only if a touch landed on that same frame.
            dont_touch_time += Time.deltaTime;
            touch_count += Input.touchCount;
            // Example: 300 s pass with no touch, so touch_count is 0, the counters reset and the
            // TimeOut popup is shown; it can be shown again every 300 s after that.
            if (dont_touch_time >= 300.0f)
            {
                if (touch_count <= 0)
                {
                    touch_count = 0;
                    dont_touch_time = 0.0f;

                    PopupManager.Instance.OverTimePopup("TimeOut");
                } else
                {
                    touch_count = 0;
                    dont_touch_time = 0.0f;
                }
            } else if (touch_count > 0)
            {
                touch_count = 0;
                dont_touch_time = 0.0f;
            }

            // Returns before the keep-alive while the guide manager is missing or the guide is
            // unfinished; the idle check above still runs.
            if (GuideManager.Instance == null || !GuideManager.Instance.isGuideComplete())
            {
                return;
            }

            // ::: 10초에 한 번씩 Server의 KeepAlive를 요청한다. :::
            if (keep_alive_deltaTime <= 10.0f)
            {
                keep_alive_deltaTime += Time.deltaTime;
            } else
            {
                keep_alive_deltaTime = 0.0f;

                P_KeepAlive.Req AliveReq = new P_KeepAlive.Req();
                // The request always carries the local user_seq; isChat is filled only when the
                // social management screen is the current UI.
                AliveReq.user_seq = GameInstance.instance.myInfo.user_seq;

                if (UIManager.instance != null && UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                {
                    // On the social screen isChat comes from the top bar only for a player whose
                    // club state is INCLUDE; any other state sends false.
                    if (GameInstance.instance.mySocialInfo.club_state == (int)SocialClubManagement.SOCIAL_CLUB_STATES.INCLUDE)
                    {
                        AliveReq.isChat = UI_top.instance.isChat;
                    } else
                    {
                        AliveReq.isChat = false;
                    }
                }

                if (NetInterfaceApi.instance != null)
                {
                    // The callback may run after the scene or UI has changed, so it re-checks the
                    // active scene and current UI before acting. A null response is ignored.
                    NetInterfaceApi.instance.KeepAlive(AliveReq, (P_KeepAlive.ResCallback Res) => {

                        if (Res != null)
                        {
                            // Failures are only logged, except EC_NEED_UPGRADE, which shows an
                            // update popup whose button opens the store listing.
                            if (Res.result != ENET_ERRORCODE.EC_SUCCESS)
                            {
                                print("#network# NetInterfaceApi.instance.KeepAlive:" + Res.result);
                                if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                                {
                                    Popup.OneButton popup = new Popup.OneButton();
                                    popup.Title = "UI_VersionUpdate ";
                                    popup.Message = "Sys_popup_versionUpdate";
                                    popup.Monetary = null;
                                    popup.FirstBtn_Txt = "UI_Confirm";
                                    popup.Popup((bool ok) =>
                                    {
                                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                                    });
                                    PopupManager.Instance.Push(popup);
                                }
                            } else
                            {
                                // Success data is applied only if the main scene is still the
                                // active scene when the response arrives.
                                if (SceneManager.GetActiveScene().name.Equals("02.Main"))
                                {
                                    // The sub_ctg checks below search the whole refresh_data list,
                                    // so once any "season" entry is present an "end" or "start"
                                    // entry is matched by sub_ctg alone.
                                    if (Res.refresh_data.Exists(x => x.ctg.Equals("season")))
                                    {
                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("end")))
                                        {
                                            RefreshData tmp_end_data = Res.refresh_data.Find(x => x.sub_ctg.Equals("end"));
                                            SeasonEndInfo end_data = JsonUtility.FromJson<SeasonEndInfo>(tmp_end_data.content1);

                                            // The raw JSON text, not the parsed object, is saved
                                            // under "season_end"; the "season_start" logic below
                                            // checks this key.
                                            PlayerPrefs.SetString("season_end", tmp_end_data.content1);
                                        }

                                        

                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("start")))
                                        {
                                            RefreshData tmp_start_data = Res.refresh_data.Find(x => x.sub_ctg.Equals("start"));
                                            SeasonStartInfo start_data = JsonUtility.FromJson<SeasonStartInfo>(tmp_start_data.content1);
                                            PlayerPrefs.SetString("save_season_start", tmp_start_data.content1);

                                            // Example: season_end holds unconsumed JSON (not empty
                                            // and not "finish"), so season_start is set to
                                            // "finish" and the start data stays only in
                                            // "save_season_start". With no pending end, the start
                                            // JSON is stored directly.
                                            if (!string.IsNullOrEmpty(PlayerPrefs.GetString("season_end")) && PlayerPrefs.GetString("season_end") != "finish")
                                            {
                                                PlayerPrefs.SetString("season_start", "finish");
                                            } else
                                            {
                                                PlayerPrefs.SetString("season_start", tmp_start_data.content1);
                                            }
                                        }
                                    }

                                    // New chat lines refresh the screen only when the social
                                    // screen is current and tab 4 is selected.
                                    if (Res.chat_data.Count > 0 && UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                                    {
                                        UISectionSocialManagement uisocial = (UISectionSocialManagement)UIManager.instance.GetUi(UiId.UISectionSocialManagement);
                                        if (uisocial.club_tab_num == 4)
                                        {
                                            uisocial.RefreshChatFromKeepAlive();
                                        }
                                    }

                                    // "res_friend" and "delete" both reload the friend list on tab
                                    // 2, so a response carrying both triggers OnClickFriends
                                    // twice.
                                    if (Res.refresh_data.Exists(x => x.ctg.Equals("friend")))
                                    {
                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("res_friend")))
                                        {
                                            if (UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                                            {
                                                UISectionSocialManagement uisocial = (UISectionSocialManagement)UIManager.instance.GetUi(UiId.UISectionSocialManagement);

                                                if (uisocial.club_tab_num == 2)
                                                {
                                                    uisocial.OnClickFriends();
                                                }
                                            }
                                        }

                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("delete")))
                                        {
                                            if (UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                                            {
                                                UISectionSocialManagement uisocial = (UISectionSocialManagement)UIManager.instance.GetUi(UiId.UISectionSocialManagement);

                                                if (uisocial.club_tab_num == 2)
                                                {
                                                    uisocial.OnClickFriends();
                                                }
                                            }
                                        }
                                    }

                                    // Club refresh categories are handled independently; one
                                    // response can run several of the branches below in order.
                                    if (Res.refresh_data.Exists(x => x.ctg.Equals("club")))
                                    {
                                        // A join request reloads the member list only when tab 5
                                        // is open.
                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("join_req")))
                                        {
                                            if (UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                                            {
                                                UISectionSocialManagement uisocial = (UISectionSocialManagement)UIManager.instance.GetUi(UiId.UISectionSocialManagement);

                                                if (uisocial.club_tab_num == 5)
                                                {
                                                    uisocial.OnClickMyClubMember();
                                                }
                                            }
                                        }

                                        // "join" and "withdraw" rebuild the club profile on the
                                        // social screen whatever tab is selected.
                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("join")))
                                        {
                                            if (UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                                            {
                                                UISectionSocialManagement uisocial = (UISectionSocialManagement)UIManager.instance.GetUi(UiId.UISectionSocialManagement);
                                                uisocial.SettingClubProfile();
                                            }
                                        }

                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("withdraw")))
                                        {
                                            if (UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                                            {
                                                UISectionSocialManagement uisocial = (UISectionSocialManagement)UIManager.instance.GetUi(UiId.UISectionSocialManagement);
                                                uisocial.SettingClubProfile();
                                            }
                                        }

                                        // A club "accept" shows a join popup on the social screen.
                                        // Confirming it fetches fresh social info and, on success,
                                        // closes and reopens the screen so it shows the new club.
                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("accept")))
                                        {
                                            RefreshData acceptinfo = Res.refresh_data.Find(x => x.sub_ctg.Equals("accept"));

                                            if (UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                                            {
                                                Popup.OneButton popup = new Popup.OneButton();
                                                popup.Title = "UI_SocailCtg_ClubJoin";
                                                popup.Message = "Sys_popup_ClubJoin";
                                                popup.Monetary = null;
                                                popup.FirstBtn_Txt = "UI_Confirm";
                                                // The callback ignores the button flag, so
                                                // dismissing the popup in any way sends the
                                                // SocialInfo request.
                                                popup.Popup((bool joinOk) =>
                                                {
                                                    P_SocialInfo.Req SocialReq = new P_SocialInfo.Req();
                                                    SocialReq.user_seq = GameInstance.instance.myInfo.user_seq;

                                                    NetInterfaceApi.instance.SocialInfo(SocialReq, (P_SocialInfo.ResCallback SocialRes) => {

                                                        // Same upgrade handling as the keep-alive; any other
                                                        // error shows a generic error-code popup with an
                                                        // empty callback.
                                                        if (SocialRes.result != ENET_ERRORCODE.EC_SUCCESS)
                                                        {
                                                            print("#network# NetInterfaceApi.instance.SocialInfo:" + SocialRes.result);
                                                            if (SocialRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                                                            {
                                                                Popup.OneButton popup1 = new Popup.OneButton();
                                                                popup1.Title = "UI_VersionUpdate ";
                                                                popup1.Message = "Sys_popup_versionUpdate";
                                                                popup1.Monetary = null;
                                                                popup1.FirstBtn_Txt = "UI_Confirm";
                                                                popup1.Popup((bool ok) =>
                                                                {
                                                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                                                                });
                                                                PopupManager.Instance.Push(popup1);
                                                            } else
                                                            {
                                                                Popup.ErrorCode ErrorCodePopup = new Popup.ErrorCode
                                                                {
                                                                    Error_code = SocialRes.result
                                                                };
                                                                ErrorCodePopup.Popup((ok) =>
                                                                {
                                                                });
                                                                PopupManager.Instance.Push(ErrorCodePopup);
                                                            }
                                                        } else
                                                        {
                                                            // Closing the current UI and activating social
                                                            // management again rebuilds the screen from the
                                                            // refreshed data.
                                                            UIManager.instance.GetUi(UIManager.instance.GetCurrUiId()).Close(null);
                                                            UIManager.instance.ActiveUi(UiId.UISectionSocialManagement);
                                                        }
                                                    });
                                                });
                                                PopupManager.Instance.Push(popup);
                                            }
                                        }

                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("change_master")))
                                        {
                                            RefreshData changeinfo = Res.refresh_data.Find(x => x.sub_ctg.Equals("change_master"));

                                            // content1 holds the new master's user_seq as text.
                                            // Int64.Parse throws on non-numeric content, and the
                                            // popup appears only for the local player while the
                                            // social screen is current.
                                            if (GameInstance.instance.myInfo.user_seq.Equals(Int64.Parse(changeinfo.content1)) && UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                                            {
                                                Popup.OneButton popup = new Popup.OneButton();
                                                popup.Title = "UI_Club_Mandatory";
                                                popup.Message = "Sys_popup_ClubMandatory";
                                                popup.Monetary = null;
                                                popup.FirstBtn_Txt = "UI_Confirm";
                                                popup.Popup((bool ok) =>
                                                {
                                                    UIManager.instance.GetUi(UIManager.instance.GetCurrUiId()).Close(null);
                                                    UIManager.instance.ActiveUi(UiId.UISectionSocialManagement);

                                                    // Set after the screen is reopened, so the top bar's
                                                    // club-tab flag is not lost when the UI is rebuilt.
                                                    UI_top.instance.cur_club_tap = true;
                                                });
                                                PopupManager.Instance.Push(popup);
                                            }
                                        }

                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("kick")))
                                        {
                                            RefreshData kickinfo = Res.refresh_data.Find(x => x.sub_ctg.Equals("kick"));

                                            // Same user_seq match as change_master: only the
                                            // kicked player, on the social screen, sees the popup,
                                            // and its confirm reopens the screen.
                                            if (GameInstance.instance.myInfo.user_seq.Equals(Int64.Parse(kickinfo.content1)) && UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                                            {
                                                Popup.OneButton popup = new Popup.OneButton();
                                                popup.Title = "UI_Club_Expulsion";
                                                popup.Message = "Sys_popup_ban";
                                                popup.Monetary = null;
                                                popup.FirstBtn_Txt = "UI_Confirm";
                                                popup.Popup((bool ok) =>
                                                {
                                                    UIManager.instance.GetUi(UIManager.instance.GetCurrUiId()).Close(null);
                                                    UIManager.instance.ActiveUi(UiId.UISectionSocialManagement);
                                                });
                                                PopupManager.Instance.Push(popup);
                                            }
                                        }

                                        if (Res.refresh_data.Exists(x => x.sub_ctg.Equals("notify")))
                                        {
                                            RefreshData notifyinfo = Res.refresh_data.Find(x => x.sub_ctg.Equals("notify"));

                                            // A club notice reloads "my club" only when tab 4 is
                                            // open on the social screen.
                                            if (UIManager.instance.GetCurrUiId() == UiId.UISectionSocialManagement)
                                            {
                                                UISectionSocialManagement uisocial = (UISectionSocialManagement)UIManager.instance.GetUi(UiId.UISectionSocialManagement);
                                                if (uisocial.club_tab_num == 4)
                                                {
                                                    uisocial.OnClickMyClub();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    });
                }

            }
        }
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and false when it returns.
    /// Only a resume that follows a recorded pause is processed.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            bPaused = true;
            // Both timestamps come from ToBinary of local time, so they are only compared by
            // subtracting one from the other.
            pre_time = DateTime.Now.ToBinary();
        } else
        {
            if (bPaused)
            {
                bPaused = false;
                after_time = DateTime.Now.ToBinary();
                // On resume in the main scene, a long enough background gap or a server time past
                // the next-day boundary shows the TimeOut popup. Both checks can be true, which
                // calls OverTimePopup twice.
                if (SceneLoadingManager.instance != null && SceneLoadingManager.instance.GetCurrSceneId() == "02.Main")
                {
                    if (after_time - pre_time >= 3000000000 && PopupManager.Instance != null)
                    {
                        //팝업이 있다면 체크
                        PopupManager.Instance.OverTimePopup("TimeOut");
                    }

                    // ::: 서버 현재시간을계속 체크로 다음날로 넘으면 서버와 통신을 안해도 :::
                    // 다음날 넘어갔을때 상단바 코인 갱신을 받기 때문에 
                    // 이시간에 다음 갱신시간이 넘어섰는지 체크한다. :::
                    if (ClockManager.instance.serverTime >= GameInstance.instance.tomorrowUTC && PopupManager.Instance != null)
                    {
                        //팝업이 있다면 체크
                        PopupManager.Instance.OverTimePopup("TimeOut");
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// 에스크 키 처리
    /// </summary>
    private void HandleEscapeKey()
    {
        if(quit_popup != null)                                              // 안드로이드 폰 이스케이프 버튼 두 번 눌림 방지
        {
            return;
        }

        // Outside the main scene the key does nothing. If no SceneLoadingManager exists, the check
        // passes and the prompt is shown.
        if(SceneLoadingManager.instance != null && SceneLoadingManager.instance.GetLoadedSceneName() != "02.Main")
        {
            return;
        }

        // Kept in the field before it is pushed so that a second escape press sees it and returns.
        quit_popup = new Popup.QuitButton();
        quit_popup.Title = "게임종료";

        quit_popup.Message = "게임을 끝내시겠습니까?";

        quit_popup.FirstBtn_Txt = "UI_Confirm";
        quit_popup.SecondBtn_Txt = "UI_Cancel";
        // Confirm quits; either answer clears quit_popup so the next escape press can open the
        // prompt again.
        quit_popup.Popup((bool ok) =>
        {
            if (ok)
            {
                QuitApplication();
            } else
            {
                // Do nothing
            }

            quit_popup = null;

        });
        PopupManager.Instance.Push(quit_popup);
    }

    /// <summary>
    /// Calls fBManager.firebaseLogOut before Application.Quit when the manager exists. In the Unity
    /// editor Application.Quit has no effect.
    /// </summary>
    public void QuitApplication()
    {
        if (fBManager != null) {
            fBManager.firebaseLogOut();
        }

        Application.Quit();
    }

    /// <summary>
    /// The only method that sets PVP; PVP_Setting and GoPVP do not change the game type themselves.
    /// </summary>
    public void SetGameModePVP()
    {
        _gameType = GAME_TYPE.PVP;
    }

    /// <summary>
    /// Decided by team A's flag alone: if team A is not flagged as mine, team B is returned even
    /// when neither is flagged.
    /// </summary>
    public TEAM GetMyTeamSide()
    {
        return team[TEAM.A].isMyTeam ? TEAM.A : TEAM.B;
    }

    public Team GetMyTeam()
    {
        // Same rule as GetMyTeamSide; GetOtherTeam returns the complementary entry, so the two
        // never return the same team.
        return team[TEAM.A].isMyTeam ? team[TEAM.A] : team[TEAM.B];
    }

    public Team GetOtherTeam()
    {
        return !team[TEAM.A].isMyTeam ? team[TEAM.A] : team[TEAM.B];
    }

    /// <summary>
    /// Looks up the team's active player by name inside the same team. This needs an active player
    /// to be set.
    /// </summary>
    public int GetMyPlayerIdx()
    {
        var pTeam = GetMyTeam();
        return pTeam.FindPlayerIndex(pTeam.GetActiveCPlayer().playerName);
    }

    public int GetOtherPlayerIdx()
    {
        var pTeam = GetOtherTeam();
        return pTeam.FindPlayerIndex(pTeam.GetActiveCPlayer().playerName);
    }

    /// <summary>
    /// Builds a PVE match: the local user against an AI enemy taken from the event's npc_id. If the
    /// event or enemy row is missing it returns early, with _live_id (and, for a missing enemy, the
    /// event name and nick) already updated but the teams untouched.
    /// </summary>
    public void GoLiveEvent(string liveID, bool isSimulate = false)
    {
        _live_id = liveID;

        var live_event_info = DataManager.Instance.GetData<Data_LiveEventInfo>(liveID);
        if (live_event_info == null)
        {
            return;
        }

        _gameType = GAME_TYPE.PVE;
        live_event_name = live_event_info.live_name;

        ClientPlayer _my = new ClientPlayer();
        // The local player starts from a base copy of the stored profile, and all four simulator
        // inputs come from the "ai_00" rows.
        _my.playerInfo.BaseCopy(GameInstance.instance.myInfo);
        {
            var data = DataManager.Instance.GetData<Data_Offense_levelInfo>("ai_00");
            var data1 = DataManager.Instance.GetData<Data_Offense_levelInfo>("ai_00");

            var offenseData = DataManager.Instance.GetData<Data_Defense_levelInfo>("ai_00");
            var defenceData = DataManager.Instance.GetData<Data_Defense_levelInfo>("ai_00");
            _my.simulator.Init(data, offenseData, data1, defenceData);
        }
        _my.playerDecision = PLAYER_DECISION_STATE.USER;
        _my.playerName = _my.playerInfo.nick;
        _nick = _my.playerName;

        var enemyData = DataManager.Instance.GetData<Data_EnemyInfo>(live_event_info.npc_id);
        if(enemyData == null)
        {
            return;
        }

        ClientPlayer _enemy = new ClientPlayer();
        // A negative id asks GetPet for a random pet from the pet table.
        PetInfo _enemyPetInfo = GetPet(-1);
        // The enemy's character, name and nick all come from the enemy row, so char_id is what is
        // shown as the opponent's name.
        Network.Packet.CharacterInfo_Detail character = Network.Packet.CharacterInfo_Detail.Create(enemyData);

        _enemy.playerInfo.equip_characters.Add(character);
        _enemy.SetPetInfo(_enemyPetInfo);
        _enemy.playerDecision = PLAYER_DECISION_STATE.AI;
        _enemy.playerName = character.char_id;
        _enemy.playerInfo.nick = character.char_id;

        Data_Offense_levelInfo offenseInfo = null;
        Data_Offense_levelInfo cornOffenseInfo = null;
        Data_Defense_levelInfo deffenseInfo = null;
        Data_Defense_levelInfo cornDeffenseInfo = null;

        offenseInfo = DataManager.Instance.GetData<Data_Offense_levelInfo>(enemyData.offense_id);
        cornOffenseInfo = DataManager.Instance.GetData<Data_Offense_levelInfo>(enemyData.coner_offense_id);
        deffenseInfo = DataManager.Instance.GetData<Data_Defense_levelInfo>(enemyData.deffense_id);
        cornDeffenseInfo = DataManager.Instance.GetData<Data_Defense_levelInfo>(enemyData.coner_deffense_id);
        // The enemy's simulator receives its normal and corner offense and defense rows plus
        // corner_per from the enemy row.
        _enemy.simulator.Init(offenseInfo, deffenseInfo, cornOffenseInfo, cornDeffenseInfo, enemyData.corner_per);

        // Both teams are cleared before adding so players from an earlier match do not remain.
        team[TEAM.A].CleanUP();
        team[TEAM.B].CleanUP();

        team[TEAM.A].AddPlayer(_my);
        team[TEAM.A].isMyTeam = true;

        team[TEAM.B].AddPlayer(_enemy);
        team[TEAM.B].isMyTeam = false;

        // Must run after isMyTeam is set, because ResetWinCondition passes GetMyTeamSide() to the
        // condition tracker.
        ResetWinCondition(live_event_info.win_cond_id);

        _mapIdx = live_event_info.map_id;

        // With isSimulate the teams and conditions are prepared but no scene is loaded.
        if (!isSimulate)
        {
            SceneLoadingManager.instance.LoadScene("03.InGame", isFade: true);
        }
    }

    /// <summary>
    /// An unknown condition id changes nothing, leaving the previous win id, descriptions and
    /// condition data in place.
    /// </summary>
    public void ResetWinCondition(string conditionCase)
    {
        Data_LiveEvent_CondInfo win_cond_info = DataManager.Instance.GetData<Data_LiveEvent_CondInfo>(conditionCase);
        if (win_cond_info != null)
        {
            live_win_id = conditionCase;
            live_desc_event = new string[3] { win_cond_info.desc_lang_id_1, win_cond_info.desc_lang_id_2, win_cond_info.desc_lang_id_3 };

            conditions.ResetData(win_cond_info, GetMyTeamSide());
        }
    }

    /// <summary>
    /// Called once per lobby player. teamNo -1 goes to team A and any other value to team B,
    /// replacing that team's object; isMyTeam follows the caller's authority flag, and the map
    /// index comes from the last player processed.
    /// </summary>
    public void PVP_Setting(LobbyPlayer pNetLobbyPlayer, bool pHasAuthority)
    {
        ClientPlayer _my = new ClientPlayer();
        PetInfo _myPetInfo = new PetInfo() { char_id = pNetLobbyPlayer.player_info.equip_pet.pet_id };
        _my.playerInfo = pNetLobbyPlayer.player_info;

        _my.SetPetInfo(_myPetInfo);
        _my.playerDecision = PLAYER_DECISION_STATE.USER;
        _my.playerName = _my.playerInfo.nick;


        if (pNetLobbyPlayer.teamNo == -1)
        {
            team[TEAM.A] = new Team { teamSide = TEAM.A };
            team[TEAM.A].AddPlayer(_my);
            team[TEAM.A].isMyTeam = pHasAuthority;
        } else
        {
            team[TEAM.B] = new Team { teamSide = TEAM.B };
            team[TEAM.B].AddPlayer(_my);
            team[TEAM.B].isMyTeam = pHasAuthority;
        }

        _mapIdx = pNetLobbyPlayer.stage;
    }

    /// <summary>
    /// Only loads the scene; the teams must already have been filled through PVP_Setting.
    /// </summary>
    public void GoPVP()
    {
        SceneLoadingManager.instance.LoadScene("03.InGame", isFade: true);
    }

    /// <summary>
    /// With no league player, scenario "tutorial_1" builds both sides from the "tutorial_player"
    /// and "tutorial_enemy" rows; otherwise scenario "tutorial_2" puts the stored profile against
    /// the given league player. Both sides are REMOTE so the scenario, not input or AI, drives
    /// them.
    /// </summary>
    public void GoTutorial(CommonPlayerInfo league_playerInfo = null, bool isSimulate = false)
    {
        _gameType = GAME_TYPE.TUTORIAL;
        // Map 1 is the fallback; the level-info lookup in either branch replaces it when a row
        // exists.
        _mapIdx = 1;
        ClientPlayer _my = new ClientPlayer();
        ClientPlayer _enemy = new ClientPlayer();

        if (league_playerInfo == null)
        {
            string scenarioId = "tutorial_1";           // 시나리오 1번 입니다.
            var enemyData = DataManager.Instance.GetData<Data_EnemyInfo>("tutorial_player");
            Network.Packet.CharacterInfo_Detail tutorial_player_character = Network.Packet.CharacterInfo_Detail.Create(enemyData);
            _my.playerInfo.equip_characters.Add(tutorial_player_character);

            Data_Offense_levelInfo offenseInfo = null;
            Data_Offense_levelInfo cornOffenseInfo = null;
            Data_Defense_levelInfo deffenseInfo = null;
            Data_Defense_levelInfo cornDeffenseInfo = null;

            offenseInfo = DataManager.Instance.GetData<Data_Offense_levelInfo>(enemyData.offense_id);
            cornOffenseInfo = DataManager.Instance.GetData<Data_Offense_levelInfo>(enemyData.coner_offense_id);
            deffenseInfo = DataManager.Instance.GetData<Data_Defense_levelInfo>(enemyData.deffense_id);
            cornDeffenseInfo = DataManager.Instance.GetData<Data_Defense_levelInfo>(enemyData.coner_deffense_id);
            _my.simulator.Init(offenseInfo, deffenseInfo, cornOffenseInfo, cornDeffenseInfo, enemyData.corner_per);

            _my.playerDecision = PLAYER_DECISION_STATE.REMOTE;
            _my.playerName = "myTeam";
            _nick = _my.playerName;
            // Scenario data is applied after the simulator and name are set, so ScenarioUtil gets
            // the finished player objects.
            ScenarioUtil.SetMyPlayerData(_my, scenarioId);
            // 적 선수를 시나리오에서 가져온다.
            var tutorial_enemyInfo = DataManager.Instance.GetData<Data_EnemyInfo>("tutorial_enemy");
            Network.Packet.CharacterInfo_Detail tutorial_enemy_character = Network.Packet.CharacterInfo_Detail.Create(tutorial_enemyInfo);
            _enemy.playerInfo.equip_characters.Add(tutorial_enemy_character);
            offenseInfo = DataManager.Instance.GetData<Data_Offense_levelInfo>(tutorial_enemyInfo.offense_id);
            cornOffenseInfo = DataManager.Instance.GetData<Data_Offense_levelInfo>(tutorial_enemyInfo.coner_offense_id);
            deffenseInfo = DataManager.Instance.GetData<Data_Defense_levelInfo>(tutorial_enemyInfo.deffense_id);
            cornDeffenseInfo = DataManager.Instance.GetData<Data_Defense_levelInfo>(tutorial_enemyInfo.coner_deffense_id);
            _enemy.simulator.Init(offenseInfo, deffenseInfo, cornOffenseInfo, cornDeffenseInfo, tutorial_enemyInfo.corner_per);

            _enemy.playerDecision = PLAYER_DECISION_STATE.REMOTE;
            _enemy.playerName = "enemyTeam";
            ScenarioUtil.SetEnemyPlayerData(_enemy, scenarioId);

            // 도전과제용 레벨
            int CHALLENGE_LEVEL_ID = 1;
            // Level row 1 supplies the map for the first tutorial scenario.
            Data_Player_LevelInfo chaLevelInfo = DataManager.Instance.GetData<Data_Player_LevelInfo>(CHALLENGE_LEVEL_ID);

            if (chaLevelInfo != null)
            {
                _mapIdx = chaLevelInfo.map_id;
            }
        }
        else
        {
            string scenarioId = "tutorial_2";           // 시나리오 2번 입니다.
            _my.playerInfo.BaseCopy(GameInstance.instance.myInfo);
            _enemy.playerInfo = league_playerInfo;

            _my.playerDecision = PLAYER_DECISION_STATE.REMOTE;
            _my.playerName = _my.playerInfo.nick;
            _nick = _my.playerInfo.nick;
            ScenarioUtil.SetMyPlayerData2(_my, scenarioId);

            _enemy.playerDecision = PLAYER_DECISION_STATE.REMOTE;
            _enemy.playerName = league_playerInfo.nick;
            ScenarioUtil.SetEnemyPlayerData2(_enemy, scenarioId);

            // 도전과제용 레벨
            Data_Player_LevelInfo leageLevelInfo = DataManager.Instance.GetData<Data_Player_LevelInfo>(_my.playerInfo.level);

            if (leageLevelInfo != null)
            {
                _mapIdx = leageLevelInfo.map_id;
            }
        }

        // Team assembly is the same as in the other modes: local player in A flagged as mine,
        // opponent in B.
        team[TEAM.A].CleanUP();
        team[TEAM.B].CleanUP();

        team[TEAM.A].AddPlayer(_my);
        team[TEAM.A].isMyTeam = true;

        team[TEAM.B].AddPlayer(_enemy);
        team[TEAM.B].isMyTeam = false;

        if (!isSimulate)
        {
            SceneLoadingManager.instance.LoadScene("03.InGame", isFade: true);
        }
    }

    /// <summary>
    /// Builds a league match of the local user against an AI copy of the given league player. The
    /// map comes from the local player's level row, or stays as before when no row is found.
    /// </summary>
    public void GoLeague(CommonPlayerInfo league_playerInfo = null, bool isSimulate = false)
    {
        _gameType = GAME_TYPE.LEAGUE;
        ClientPlayer _my = new ClientPlayer();
        ClientPlayer _enemy = new ClientPlayer();

        SettingLeagueData(_my, _enemy, league_playerInfo);
    
        team[TEAM.A].CleanUP();
        team[TEAM.B].CleanUP();

        team[TEAM.A].AddPlayer(_my);
        team[TEAM.A].isMyTeam = true;

        team[TEAM.B].AddPlayer(_enemy);
        team[TEAM.B].isMyTeam = false;

        Data_Player_LevelInfo _leagueLevelInfo = DataManager.Instance.GetData<Data_Player_LevelInfo>(_my.playerInfo.level);

        if (_leagueLevelInfo != null)
        {
            _mapIdx = _leagueLevelInfo.map_id;
        }

        if (!isSimulate)
        {
            SceneLoadingManager.instance.LoadScene("03.InGame", isFade: true);
        }
    }
    /// <summary>
    /// The opponent's stored offense and defense rows are passed twice, filling both the normal and
    /// corner simulator slots. A null league_playerInfo throws NullReferenceException at the nick
    /// read.
    /// </summary>
    void SettingLeagueData(ClientPlayer _my, ClientPlayer _enemy, CommonPlayerInfo league_playerInfo)
    {
        _my.playerInfo.BaseCopy(GameInstance.instance.myInfo);
        _enemy.playerInfo = league_playerInfo;

        _my.playerDecision = PLAYER_DECISION_STATE.USER;
        _my.playerName = _my.playerInfo.nick;
        _nick = _my.playerInfo.nick;
        _enemy.playerDecision = PLAYER_DECISION_STATE.AI;
        _enemy.playerName = league_playerInfo.nick;

        _enemy.simulator.Init(league_playerInfo.offenseInfo, league_playerInfo.defenseInfo, league_playerInfo.offenseInfo, league_playerInfo.defenseInfo);
    }

    /// <summary>
    /// Clears the stored attack list, every team and its name tag, then returns to the main scene
    /// with a UI refresh. PVP first disconnects the network client.
    /// </summary>
    public void StateCleanUP()
    {
        GameInstance.instance.userAtackList.Clear();

        foreach (var kv in team)
        {
            kv.Value.CleanUP();
            kv.Value.nameTag = string.Empty;
        }

        if (Singleton<GameManager>.instance.gameType != GAME_TYPE.PVP)
        {
            SceneLoadingManager.instance.LoadScene("02.Main", isFade: true, isRefreshUi: true);
        }
        else
        {
            // PVP 경우는 네트웍 종료 함.
            UnetManager.instance.DisconnectClient();
            SceneLoadingManager.instance.LoadScene("02.Main", isFade: true, isRefreshUi: true);
        }
    }

    /// <summary>
    /// 랜덤한 캐릭터 정보
    /// </summary>
    /// <returns></returns>
    public static CharacterInfo GetRandomCharacterInfo(string char_id)
    {
        // An empty or null char_id is replaced by a random id from rows whose id does not contain
        // "npc". Random.Range with ints excludes the upper bound, so every index stays within the
        // array.
        CharacterInfo charInfo = new CharacterInfo();
        if (string.IsNullOrEmpty(char_id))
        {
            var reals = DataManager.Instance.GetDataTable<Data_CharacterInfo>().Where(x => !x.char_id.Contains("npc")).ToArray();
            char_id = reals[UnityEngine.Random.Range(0, reals.Length)].char_id;
        }
        charInfo.char_id = char_id;

        // Body pieces are rows of part "costume" or "body". If the list is empty, Range(0, 0)
        // returns 0 and indexing it throws.
        List<Data_CostumeInfo> costumesBody = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.char_id.Equals(char_id) && (x.costume_parts.Equals(COSTUME_TYPE.costume.ToString()) || x.costume_parts.Equals(COSTUME_TYPE.body.ToString())));
        Data_RacketInfo[] rackets = DataManager.Instance.GetDataTable<Data_RacketInfo>();
        charInfo.costume_body = costumesBody[UnityEngine.Random.Range(0, costumesBody.Count)].costume_id;
        // costume_id mirrors the chosen body piece; the head piece is optional and left unset when
        // the character has none.
        charInfo.costume_id = charInfo.costume_body;

        List<Data_CostumeInfo> costumesHead = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.char_id.Equals(char_id) && x.costume_parts.Equals(COSTUME_TYPE.head.ToString()));
        if (costumesHead.Count > 0) {
            charInfo.costume_head = costumesHead[UnityEngine.Random.Range(0, costumesHead.Count)].costume_id;
        }
        charInfo.racket_id = rackets[UnityEngine.Random.Range(0, rackets.Length)].racket_id;
        charInfo.grade = 1;

        List<Data_SkillInfo> datalist = DataManager.Instance.GetDataTable<Data_SkillInfo>(x => x.char_id.Equals(char_id));
        // Fills six slots by casting the index to SKILL_TYPE. A slot with no matching skill of
        // animation 1 gets an empty Skill, so every slot is non-null.
        for (int i = 0; i < 6; ++i)
        {
            Data_SkillInfo _info = datalist.Find(x => x.skill_ctg.Equals(SkillEntry.SkillType2Category((SKILL_TYPE)i)) && x.skill_anim == 1);
            if (_info != null)
            {
                List<Data_Skill_LevelInfo> _lvInfo = DataManager.Instance.GetDataTable<Data_Skill_LevelInfo>(y => y.char_id.Equals(char_id) && y.skill_ctg.Equals(_info.skill_ctg) && y.skill_id.Equals(_info.skill_id) && y.current_level == 1);
                if (0 < datalist.Count)
                {
                    Network.Packet.Skill skill = new Network.Packet.Skill();
                    skill.skill_id = _info.skill_id;
                    skill.ctg = _info.skill_ctg;
                    skill.level = 1;
                    skill.ani_num = _info.skill_anim;                    

                    charInfo.skills[i] = new SkillEntry(char_id, skill, i);
                } else
                {
                    Network.Packet.Skill skill = new Network.Packet.Skill();
                    charInfo.skills[i] = new SkillEntry(char_id, skill, i);
                }
            } else
            {
                Network.Packet.Skill skill = new Network.Packet.Skill();
                charInfo.skills[i] = new SkillEntry(char_id, skill, i);
            }
        }
        return charInfo;
    }

    /// <summary>
    /// A non-negative petID is a position in the pet table array, not a pet id; values at or past
    /// the table length throw IndexOutOfRangeException. A negative value picks one at random.
    /// </summary>
    public static PetInfo GetPet(int petID)
    {
        Data_PetInfo petInfo;
        Data_PetInfo[] pets = DataManager.Instance.GetDataTable<Data_PetInfo>();
        //활성화 시킬 펫 찾기
        if (0 > petID)
        {
            petInfo = pets[UnityEngine.Random.Range(0, pets.Length)];
        } else
        {
            petInfo = pets[petID];
        }
        return new PetInfo {
            char_id = petInfo.pet_id
        };
    }

    /// <summary>
    /// Every ChangeState* forwarder does nothing when no InGameScheduler exists, so calls outside
    /// the in-game scene are dropped.
    /// </summary>
    public void ChangeStateServeSelect(TEAM _attackTeam)
    {
        if (InGameScheduler.instance != null)
        {
            InGameScheduler.instance.ChangeStateServeSelect(_attackTeam);
        }
    }

    public void ChangeStateServe(TEAM _attackTeam, int player_slot, List<CharacterChange> _pvpChangeList = null)
    {
        if (InGameScheduler.instance != null)
        {
            InGameScheduler.instance.ChangeStateServe(_attackTeam, player_slot, _pvpChangeList);
        }
    }

    /// <summary>
    /// Attack and player data are stored on the scheduler before the state change so the new state
    /// reads the current values.
    /// </summary>
    public void ChangeStatePingpong(ReqUserAttack attackCmd, AttackPlayerInfo attackPlayerInfo, DefencePlayerInfo defencePlayerInfo)
    {
        if (InGameScheduler.instance != null) {
            InGameScheduler.instance.SetAttackCmd(attackCmd);
            InGameScheduler.instance.SetAttackPlayerInfo(attackPlayerInfo);
            InGameScheduler.instance.SetDefencePlayerInfo(defencePlayerInfo);
            InGameScheduler.instance.ChangeStatePingpong(attackCmd);
        }
    }

    public void ChangeStateAddScore(ReqUserAttack attackCmd, TEAM _winningTeam, int teamScoreA, int teamScoreB, AttackPlayerInfo attackPlayerInfo, DefencePlayerInfo defencePlayerInfo)
    {
        if (InGameScheduler.instance != null)
        {
            InGameScheduler.instance.SetAttackCmd(attackCmd);
            InGameScheduler.instance.SetAttackPlayerInfo(attackPlayerInfo);
            InGameScheduler.instance.SetDefencePlayerInfo(defencePlayerInfo);
            InGameScheduler.instance.ChangeStateAddScore(_winningTeam, teamScoreA, teamScoreB);
        }
    }

    /// <summary>
    /// Also hands over the per-player results before switching to the end state, so the end screen
    /// has them when it starts.
    /// </summary>
    public void ChangeStateGameEnd(ReqUserAttack attackCmd, TEAM _winningTeam, int teamScoreA, int teamScoreB, AttackPlayerInfo attackPlayerInfo, DefencePlayerInfo defencePlayerInfo, List<GameUserResult> playerResultList)
    {
        if (InGameScheduler.instance != null)
        {
            InGameScheduler.instance.SetAttackCmd(attackCmd);
            InGameScheduler.instance.SetAttackPlayerInfo(attackPlayerInfo);
            InGameScheduler.instance.SetDefencePlayerInfo(defencePlayerInfo);
            InGameScheduler.instance.setPlayerResultList(playerResultList);
            InGameScheduler.instance.ChangeStateGameEnd(_winningTeam, teamScoreA, teamScoreB);
        }
    }
}
