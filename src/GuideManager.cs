/*
 * Runs a step-by-step tutorial. Each configured GuideSetting becomes a GuideInfo whose condition
 * and create callbacks are polled while guide mode is on. The first eligible guide loads its phase
 * prefab under this object and queues a Begin action. Phases and other callers queue GuideAction
 * records through DoAction: Update runs one per frame, while PostProcess drains the queue at once.
 * Completion is tracked in static lists of saved and requested phase names, which decide which
 * guides may start and are joined with semicolons for the server or a local file. Most state is
 * static, so an instance's Awake, which calls init, must run before polling or any lookup touches
 * guides.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class GuideManager : MonoBehaviour
{
    /// <summary>
    /// Built by init with one entry per guide setting, in the same order; both polling loops start
    /// the first eligible entry, so list order is start priority.
    /// </summary>
    private static List<GuideInfo> guides;
    private static GuideManager _instance;

    public static GuideManager Instance
    {
        get { return _instance; }
    }


    /// <summary>
    /// Read only by init, so Restart rebuilds guides from the live instance's list.
    /// </summary>
    public List<GuideSetting> guideSettings;
    /// <summary>
    /// The loaded phase prefab instance. While it is non-null, polling starts no new guide and
    /// ActiveGuide refuses requests. Once the phase destroys its own object, Unity's overloaded
    /// equality makes this compare equal to null, which reopens polling.
    /// </summary>
    public static GuidePhase currPhase;

    /// <summary>
    /// isGuideComplete reports true in guide mode once this phase name is in savedPhases.
    /// </summary>
    public string guideComplete_id = "tutorial_06";

    public delegate void OnTutorialModified(string tutorial_Id);
    /// <summary>
    /// Starts as an empty delegate, so invoking it with no subscribers does not throw; Awake adds
    /// _OnTutorialModified.
    /// </summary>
    public static OnTutorialModified onTutorialModified = delegate (string tutorial_Id) { };

    /// <summary>
    /// FIFO queue of pending actions, always guarded by locking the list itself.
    /// </summary>
    private static List<GuideAction> actionList = new List<GuideAction>();
    /// <summary>
    /// Names requested through ActiveGuide; a guide without autoMode passes its condition only when
    /// its name is here.
    /// </summary>
    private static List<string> activeGuides = new List<string>();
    /// <summary>
    /// Actions are drawn from this pool by DoAction and handed back once taken off the queue;
    /// Restart regenerates it.
    /// </summary>
    private static GuideActionPool pool = new GuideActionPool(50u);
    /// <summary>
    /// Phase names treated as completed; SetSavePhases replaces the whole list.
    /// </summary>
    public static List<string> savedPhases = new List<string>();
    /// <summary>
    /// Names reported finished locally; they are sent as the tutorial_id of TutorialComplete and
    /// cleared when onTutorialModified fires.
    /// </summary>
    public static List<string> requestPhases = new List<string>();
    public static Canvas mainCanvas = null;
    private static bool guideMode = false;
    private static bool simulate = false;
    /// <summary>
    /// Time.timeScale captured by init and by each Begin. TimeScalePause sets the engine scale to
    /// 0, and CancelTimeScale or a RequestComplete callback puts this value back.
    /// </summary>
    public static float timeScale = 0f;

    public static bool IsGuideMode()
    {
        return guideMode;
    }

    public static bool IsSimulate()
    {
        return simulate;
    }

    /// <summary>
    /// Simulate mode skips scene, UI and network work in most actions, always passes the UI
    /// condition and ignores autoMode. Omitting the second argument also turns simulate off.
    /// </summary>
    public static void SetGuideMode(bool _guideMode, bool _simulate = false)
    {
        guideMode = _guideMode;
        simulate = _simulate;
    }

    void Awake()
    {
        // A later GuideManager's Awake overwrites this, so Instance refers to the most recently
        // awoken one.
        _instance = this;

        init();

        // Removing before adding keeps this instance's handler from being subscribed twice.
        GuideManager.onTutorialModified -= _OnTutorialModified;
        GuideManager.onTutorialModified += _OnTutorialModified;
    }

    void OnDestroy()
    {
        GuideManager.onTutorialModified -= _OnTutorialModified;
    }

    void Start()
    {


    }

    /// <summary>
    /// Disables the old guides first so a loaded phase object is hidden. It then resets the pool,
    /// queue and phase lists and rebuilds guides through the live instance's init, which re-enables
    /// every guide.
    /// </summary>
    public static void Restart()
    {
        SetGuideAllEnable(false);

        pool.ReGenerate();

        currPhase = null;
        actionList = new List<GuideAction>();
        guides = new List<GuideInfo>();

        savedPhases = new List<string>();
        requestPhases = new List<string>();
        activeGuides = new List<string>();

        GuideManager.Instance.init();
    }

    /// <summary>
    /// Each frame in guide mode, if no phase is loaded, starts at most one guide, then runs at most
    /// one queued action.
    /// </summary>
    void Update()
    {
        if (!GuideManager.IsGuideMode())
            return;

        var listCount = guides.Count;

        if (currPhase == null)
        {
            for (int i = 0; i < listCount; ++i)
            {
                GuideInfo t = guides[i];

                // The created flag keeps a guide from starting twice; a NotDelete action resets it
                // so the same guide can start again later.
                if (t.created == false && t.conditionCallback(t))
                {
                    t.createCallback(t);

                    t.created = true;
                    break;
                }
            }
        }

        GuideAction e = null;

        // Only the head of the queue is taken per frame, so a burst of queued actions is spread
        // over successive frames in order.
        lock (actionList)
        {
            if (actionList.Count > 0)
            {
                e = actionList[0];
                pool.FreeGuideAction(e);
                actionList.RemoveAt(0);
            }
        }

        if (e != null)
            DoActionList(e);
    }

    /// <summary>
    /// Uses the same start check as Update, then runs every queued action in order. ActiveGuide
    /// calls it, so a requested guide can be created and have its Begin run within that call
    /// instead of on a later frame.
    /// </summary>
    public void PostProcess()
    {
        if (!GuideManager.IsGuideMode())
            return;

        if (currPhase == null)
        {
            var listCount = guides.Count;
            for (int i = 0; i < listCount; ++i)
            {
                GuideInfo t = guides[i];

                if (t.created == false && t.conditionCallback(t))
                {
                    t.createCallback(t);

                    t.created = true;
                    break;
                }
            }
        }

        lock (actionList)
        {
            actionList.ForEach(x =>
            {
                DoActionList(x);
                pool.FreeGuideAction(x);
            });

            actionList.Clear();
        }
    }

    /// <summary>
    /// Dispatches one action by kind; a null action or the None kind does nothing, and kinds
    /// without a case are ignored.
    /// </summary>
    private void DoActionList(GuideAction e)
    {
        if (e == null) {
            return;
        }


        if (e.action == GuideActionKind.None) {

            return;
        }

        switch (e.action)
        {
            case GuideActionKind.Begin:
            {
                // Snapshot taken when a phase begins, so a later restore returns to the speed that
                // was in effect at that moment.
                timeScale = Time.timeScale;

                if (currPhase != null)
                    currPhase.Begin();
                break;
            }

            case GuideActionKind.TimeScalePause:
            {
                Time.timeScale = 0;
                break;
            }

            case GuideActionKind.CancelTimeScale:
            {
                Time.timeScale = timeScale;
                break;
            }

            case GuideActionKind.ShortCut:
            {
                // The parameter is comma-separated, but only the first token is read, trimmed and
                // lowercased. For "main", the main scene is loaded if another scene is current;
                // otherwise the main management UI is activated if it is not already shown. Other
                // tokens do nothing.
                string[] splitParam = e.param.Split(',');

                if (splitParam.Length > 0)
                {
                    string textId = splitParam[0].Trim().ToLower();

                    switch (textId)
                    {
                        case "main":
                        {
                            if (!simulate)
                            {
                                if (SceneLoadingManager.instance.GetLoadedSceneName() != "02.Main")
                                {
                                    SceneLoadingManager.instance.LoadScene("02.Main", true, false);
                                }
                                else
                                {
                                    UiId uiSection = UIManager.instance.GetCurrUiId();

                                    if (uiSection != UiId.UISectionMainManagement)
                                    {
                                        UIManager.instance.ActiveUi(UiId.UISectionMainManagement);
                                    }
                                }
                            }

                            break;
                        }
                    }
                }

                break;
            }

            case GuideActionKind.Custom:
            {
                // The parameter is semicolon-separated, and the first token picks the function.
                // For example, "teaminfo; deckA; p7" calls ReplacePlayer("deckA", "p7", current
                // deck number). A teaminfo parameter with fewer than three tokens does nothing.
                string[] splitParam = e.param.Split(';');

                if (splitParam.Length > 0)
                {
                    string funcType = splitParam[0].Trim().ToLower();

                    switch (funcType)
                    {
                        case "teaminfo":
                        {
                            if (splitParam.Length >= 3)
                            {
                                string deckKey = splitParam[1].Trim();
                                string playerKey = splitParam[2].Trim();

                                if (!simulate)
                                {
                                    UISectionTeamManagement teamUi = UIManager.instance.GetUi(UiId.UISectionTeamManagement) as UISectionTeamManagement;

                                    if (teamUi != null && LobbyManager.instance != null)
                                    {
                                        LobbyManager.instance.ReplacePlayer(deckKey, playerKey, teamUi.curTeamDeckNum);
                                    }
                                }
                            }

                            break;
                        }

                        case "league":
                        {
                            var myCtrInfo = new Network.Packet.CommonPlayerInfo
                            {
                            };

                            myCtrInfo.BaseCopy(Singleton<GameInstance>.instance.myInfo);

                            if (UIManager.instance != null)
                            {
                                UISectionSMatchingManagement matchingUi = UIManager.instance.GetUi(UiId.UISectionSMatchingManagement) as UISectionSMatchingManagement;

                                if (matchingUi != null)
                                {
                                    // Installs a no-op result callback and starts matching; the
                                    // matched player info is handed to GameManager.GoTutorial.
                                    matchingUi.SetResultCb<UiResult>((mr) => { });
                                    matchingUi.MatchingProcess((leaguePlayerInfo) =>
                                    {
                                        Singleton<GameManager>.instance.GoTutorial(leaguePlayerInfo);
                                    }, true);
                                }
                            }

                            break;
                        }
                    }
                }

                break;
            }

            case GuideActionKind.TutorialComplete:
            {
                if (!simulate)
                {
                    if (Network.NetInterfaceApi.instance != null)
                    {

                        // tutorial_id is requestPhases joined by semicolons; for example ["a","b"]
                        // gives "a;b".
                        Network.Protocols.P_TutorialComplete.Req p = new Network.Protocols.P_TutorialComplete.Req
                        {
                            tutorial_id = GetRequestPhasesToString(),
                            user_seq = Singleton<GameInstance>.instance.myInfo.user_seq
                        };

                        Network.NetInterfaceApi.instance.TutorialComplete(
                            p
                            , (res) =>
                        {
                            // Only the upgrade-required result is handled: a one-button popup
                            // opens an external link when confirmed.
                            if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                Popup.OneButton popup = new Popup.OneButton()
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm"
                                };
                                popup.Popup((bool ok) =>
                                {
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                                });
                                PopupManager.Instance.Push(popup);
                            }
                        });
                    }
                }

                break;
            }

            case GuideActionKind.RequestComplete:
            {
                if (currPhase != null) {

                    // The phase runs this callback at once. It restores the time scale and records
                    // the current phase name plus any trimmed ids from the semicolon-separated
                    // parameter as requested. For example, param "x; y" adds currPhase.name, "x"
                    // and "y", skipping any already saved.
                    currPhase.RequestComplete(() =>
                    {
                        ////멈춘 시간 원상복귀
                        Time.timeScale = timeScale;

                        AddRequestPhases(currPhase.name);

                        if (!string.IsNullOrEmpty(e.param))
                        {
                            string[] otherIdList = e.param.Split(';');

                            for (int i = 0; i < otherIdList.Length; i++)
                            {
                                string otherId = otherIdList[i].Trim();

                                AddRequestPhases(otherId);
                            }
                        }
                    });
                }
                break;
            }

            case GuideActionKind.NotDelete:
            {
                if (currPhase != null)
                {
                    // Matches the guide by name; the phase object was renamed to the guide name
                    // when it was loaded.
                    GuideInfo t = guides.Find(x => x.name == currPhase.name);
                    if (t != null) {

                        // With created cleared, polling can start this guide again once no phase
                        // is loaded and its conditions still pass.
                        t.created = false;

                    }
                }

                break;
            }

            case GuideActionKind.Lock:
            {
                // Turns guide mode off, and simulate off by default, which stops Update,
                // PostProcess and GuidePhase.OnNext.
                GuideManager.SetGuideMode(false);

                break;
            }
        }
    }

    /// <summary>
    /// A guide is eligible only if it is enabled, not saved, has a saved prerequisite or none, has
    /// no saved ignore-phase, and is on the required UI. It must also run in autoMode or have been
    /// requested through ActiveGuide. The checks return early in order, and the last one consumes
    /// activeGuides, so it must stay last.
    /// </summary>
    private bool DefaultConditionCallback(GuideInfo t)
    {
        if (!t.enable)
            return false;


        //조건에 만족하는지 ////

        //조건 1. 저장된 페이즈에 나의 페이즈가 없어야 한다.
        bool condition1 = true;
        if (savedPhases.Contains(t.name))
            condition1 = false;

        if (!condition1) {

            return false;

        }


        //조건 2. 선행 페이즈 조건 : 나의 조건은 선행페이즈가 저장된 상태에서만 활성화된다.
        bool condition2 = false;

        // The emptiness test reads the conditions string but the loop reads the
        // preCompletePhaseNames array. One saved prerequisite is enough: with p1 and p2 listed and
        // only p2 saved, condition2 becomes true.
        if (string.IsNullOrEmpty(t.conditions.preCompletePhaseName))
        {
            condition2 = true;
        }
        else
        {
            string[] preCompleteList = t.preCompletePhaseNames;
            for (int i = 0; i < preCompleteList.Length; i++)
            {
                string phaseName = preCompleteList[i].Trim();

                if (savedPhases.Contains(phaseName))
                    condition2 = true;
            }
        }

        if (!condition2){

            return false;
        }

            

        //조건 3. 완수 페이즈 조건 : 나의 조건은 완수페이즈가 저장되어 있으면 끝이다!
        bool condition3 = true;

        // Any single saved ignore-phase disqualifies the guide.
        if (string.IsNullOrEmpty(t.conditions.ignoredByCompletePhaseName))
        {
            condition3 = true;
        }
        else
        {
            string[] ignoredCompleteList = t.ignoredByCompletePhaseNames;
            for (int i = 0; i < ignoredCompleteList.Length; i++)
            {
                string phaseName = ignoredCompleteList[i].Trim();

                if (savedPhases.Contains(phaseName))
                    condition3 = false;
            }
        }

        if (!condition3) {

            return false;
        }

        //조건 4. 특정 GUI에서만 허용
        bool condition4 = true;
        // Invalid means any UI is allowed; if UIManager has no instance, this condition stays
        // true.
        if(t.conditions.requestUi == UiId.Invalid)
        {
            condition4 = true;
        }
        else if(UIManager.instance != null)
        {
            condition4 = UIManager.instance.GetCurrUiId() == t.conditions.requestUi ? true : false;
        }

        condition4 = simulate ? true : condition4;

        if (!condition4) {

            return false;
        }

        //조건 6. 다음에 실행할 튜토리얼이 어떤건지!
        bool condition6 = simulate ? false : t.conditions.autoMode;
        if(!condition6){

            lock (activeGuides)
            {

                bool isFound = false;
                if (activeGuides.Count > 0)
                {
                    int foundIndex = -1;
                    for (int i = 0; i < activeGuides.Count; i++)
                    {
                        var guideName = activeGuides[i];

                        if (guideName == t.name)
                        {
                            foundIndex = i;

                            break;
                        }
                    }

                    // A match clears every pending request, not only this one, so other requested
                    // names are dropped.
                    if (foundIndex > -1)
                    {
                        activeGuides.Clear();

                        isFound = true;
                    }
                }

                if (!isFound)
                {

                    return false;
                }

            }
        }

        return true;
    }

    /// <summary>
    /// Begin is only queued here; it runs on a later Update or within the current PostProcess.
    /// </summary>
    public void DefaultCreateCallback(GuideInfo t) {

        LoadGuideSteps(t.name);
        DoAction(GuideActionKind.Begin);
    }

    /// <summary>
    /// sendCb travels with the pooled action; DoActionList does not read it.
    /// </summary>
    public static void DoAction(GuideActionKind action, string param = null, System.Action sendCb = null)
    {
        DoAction(pool.CreateGuideAction(action, param, sendCb));
    }

    private static void DoAction(GuideAction e)
    {
        lock (actionList)
        {
            actionList.Add(e);
        }
    }

    /// <summary>
    /// Instantiates the Resources prefab "Guide/Phases/&lt;name&gt;" under the manager with unit
    /// scale and zero local position. Its sizeDelta is zeroed so its size follows its anchors
    /// alone. currPhase is set before the guide lookup, so it is set even for a name that has no
    /// GuideInfo.
    /// </summary>
    public static void LoadGuideSteps(string guideName) {

        if (GuideManager.Instance == null) {

            return;
        }

        Object obj = Resources.Load("Guide/Phases/" + guideName);

        var temp = Instantiate(obj) as GameObject;

        temp.name = guideName;

        temp.transform.SetParent(GuideManager.Instance.gameObject.transform);
        temp.transform.localScale = Vector3.one;
        temp.transform.localPosition = Vector3.zero;

        currPhase = temp.GetComponent<GuidePhase>();
        RectTransform rt = currPhase.GetComponent<RectTransform>();
        if (rt != null)
            rt.sizeDelta = Vector2.zero;

        GuideInfo enableInfo = guides.Find(t => t.name == guideName);
        if (enableInfo == null)
        {
            return;
        }
        else
        {
            // The loaded phase object starts active or hidden to match the guide's enable flag.
            temp.SetActive(enableInfo.enable);
        }
    }

    /// <summary>
    /// Captures the time scale, wraps each setting with the default condition and create callbacks,
    /// and enables every guide.
    /// </summary>
    public void init()
    {
        timeScale = Time.timeScale;

        guides = new List<GuideInfo>();

        guideSettings.ForEach(s =>
        {
            GuideInfo info = 
                new GuideInfo(s, new ConditionCallback(DefaultConditionCallback), new CreateCallback(DefaultCreateCallback));

            guides.Add(info);
        });

        GuideManager.SetGuideAllEnable();
    }

    /// <summary>
    /// Accepted only when no phase is loaded, requestPhase is empty or already saved, the guide is
    /// not saved, and it is not already pending. It returns true once the name is queued, even if
    /// the immediate PostProcess does not start the guide; the name stays pending for later
    /// polling.
    /// </summary>
    public static bool ActiveGuide(string guide, string requestPhase = null)
    {
        bool isFind = false;

        lock (activeGuides)
        {
            if (currPhase == null)
            {
                if (string.IsNullOrEmpty(requestPhase) || savedPhases.Contains(requestPhase))
                {
                    if (savedPhases.Contains(guide) == false)
                    {
                        int index = activeGuides.FindIndex(x => x == guide);

                        if (index == -1)
                        {
                            activeGuides.Add(guide);

                            if (GuideManager.Instance)
                            {
                                GuideManager.Instance.PostProcess();
                            }

                            isFind = true;
                        }
                    }
                }
            }
        }

        return isFind;
    }

    public static void SetGuideEnable(string name, bool value = true)
    {
        // Unknown names are ignored; if the guide is currently loaded, its phase object is also
        // shown or hidden.
        GuideInfo guideInfo = guides.Find(t => t.name == name);
        if (guideInfo == null)
            return;

        guideInfo.enable = value;

        if (currPhase != null)
        {
            //불러온 상태
            if (currPhase.name == name)
                currPhase.gameObject.SetActive(value);
        }
    }

    public static void SetGuideAllEnable(bool value = true)
    {
        guides.ForEach(t =>
        {
            t.enable = value;

            if (currPhase != null)
            {
                //불러온 상태
                if (currPhase.name == t.name)
                    currPhase.gameObject.SetActive(value);
            }
        });
    }

    public static void DestroyGuidePhase(GuidePhase phase)
    {
        Destroy(phase.gameObject);
    }

    /// <summary>
    /// Treats the given string as the full saved list and drops all pending request names.
    /// </summary>
    public void _OnTutorialModified(string tutorial_id)
    {
        SetSavePhases(tutorial_id);

        ClearRequestPhases();
    }

    /// <summary>
    /// Trimmed names that are already saved are skipped; duplicates within requestPhases are not
    /// checked.
    /// </summary>
    public static void AddRequestPhases(string phase)
    {
        string _phase = phase.Trim();

        if (savedPhases.Contains(_phase))
        {
            return;
        }

        requestPhases.Add(_phase);
    }

    public void AddSavedPhases(string phase)
    {
        string _phase = phase.Trim();

        if (savedPhases.Contains(_phase))
        {
            return;
        }

        savedPhases.Add(_phase);
    }

    public static void ClearRequestPhases()
    {
        requestPhases.Clear();
    }

    public static List<string> GetRequestPhases()
    {
        return requestPhases;
    }

    public static List<string> GetSavedPhases()
    {
        return savedPhases;
    }

    /// <summary>
    /// Joins with semicolons and cuts the trailing one. For example, ["a","b"] gives "a;b;" and
    /// then "a;b"; an empty list gives an empty string.
    /// </summary>
    public static string GetRequestPhasesToString()
    {
        string requestPhasesSerialize = string.Empty;

        requestPhases.ForEach(v =>
        {
            requestPhasesSerialize += (v + ";");
        });

        //마지막 ";"는 잘라내줌
        if (requestPhasesSerialize.Length > 0)
        {
            requestPhasesSerialize =
                requestPhasesSerialize.Substring(0, requestPhasesSerialize.Length - 1);
        }

        return requestPhasesSerialize;
    }

    public static string GetSavePhasesToString()
    {
        string savedPhasesSerialize = string.Empty;

        savedPhases.ForEach(v =>
        {
            savedPhasesSerialize += (v + ";");
        });

        //마지막 ";"는 잘라내줌
        if (savedPhasesSerialize.Length > 0)
        {
            // Produces the format that SetSavePhases splits back into a list.
            savedPhasesSerialize = savedPhasesSerialize.Substring(0, savedPhasesSerialize.Length - 1);
        }


        return savedPhasesSerialize;
    }

    void FileSavePhases()
    {
        string savedPhasesSerialize = GetSavePhasesToString();

        // A single fixed file under the persistent data path; FileLoadPhases and FileDeletePhases
        // use the same path.
        SaveText(Application.persistentDataPath + "/GuidePhases.dat", savedPhasesSerialize);
    }

    public void FileLoadPhases()
    {
        string savedPhasesSerialize = string.Empty;

        // LoadText returns null when the file is missing, and SetSavePhases then just clears the
        // list.
        savedPhasesSerialize = LoadText(Application.persistentDataPath + "/GuidePhases.dat");

        SetSavePhases(savedPhasesSerialize);
    }

    /// <summary>
    /// Tokens are neither trimmed nor filtered, so "a;;b" yields ["a","","b"].
    /// </summary>
    public static void SetSavePhases(string savedPhasesSerialize)
    {
        savedPhases.Clear();

        if (!string.IsNullOrEmpty(savedPhasesSerialize))
        {
            string[] arr = savedPhasesSerialize.Split(';');

            ArrayUtil.ForEach(arr, s =>
            {
                savedPhases.Add(s);
            });
        }
    }

    public void FileDeletePhases()
    {
        DeleteFile(Application.persistentDataPath + "/GuidePhases.dat");
    }

    /// <summary>
    /// Outside guide mode every phase counts as saved, so callers treat every phase as completed.
    /// </summary>
    public static bool IsSavedPhase(string phase)
    {
        if (!GuideManager.IsGuideMode())
            return true;

        int foundCount = -1;

        foundCount = savedPhases.FindIndex(x => x == phase);

        return foundCount != -1 ? true : false;
    }

    /// <summary>
    /// Unlike IsSavedPhase, this returns false outside guide mode.
    /// </summary>
    public bool isGuideComplete() {

        if (GuideManager.IsGuideMode()) {

            return IsSavedPhase(guideComplete_id);
        }

        return false;
    }

    /// <summary>
    /// Returns null rather than throwing when the file does not exist.
    /// </summary>
    public static string LoadText(string filePath)
    {
        if (File.Exists(filePath))
        {
            using (FileStream fs = File.Open(filePath, FileMode.Open))
            {
                using (StreamReader reader = new StreamReader(fs))
                {
                    string result = reader.ReadToEnd();
                    reader.Close();
                    fs.Close();
                    return result;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Creates the directory, writes a temp file, copies it over the target with overwrite, then
    /// deletes the temp file. This way the target is not truncated if writing fails before the
    /// copy.
    /// </summary>
    public static void SaveText(string filePath, string text)
    {
        var dir = Path.GetDirectoryName(filePath);
        Directory.CreateDirectory(dir);

        var tmpPath = filePath + ".tmp";

        using (StreamWriter sw = File.CreateText(tmpPath))
        {
            sw.Write(text);
            sw.Close();

            // If no write problem, overwrite old data file
            File.Copy(tmpPath, filePath, true);

            // Remove temp file
            File.Delete(filePath + ".tmp");
        }
    }

    /// <summary>
    /// File.Delete does not throw for a missing file, so this also clears a temp file left by an
    /// interrupted save.
    /// </summary>
    public static void DeleteFile(string filePath)
    {
        // Remove data file
        File.Delete(filePath);

        // Remove temp file
        File.Delete(filePath + ".tmp");
    }
}
