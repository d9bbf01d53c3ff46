/*
 * Drives the in-match HUD: score texts, two animated chance gauges, health panels, serve and
 * victory banners, leader and synastry portraits, and the character-switch buttons. Most methods
 * forward to the four title components or toggle assigned objects, and callers can reach the
 * component through the static instance set in Awake. Start caches the InGameManager and
 * PostProcessEffect singletons, so switch and climax calls only reach them after Start has run.
 * ChancePoint stores a target and a per-second rate, and Update eases each slider toward it. The
 * switch buttons run a small Auto/Manual/SemiManual state machine whose glow and guard images act
 * as both display and state; IsAllCancel and IsAllGuardCancel read them back before
 * InGameManager.CharReplace is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGameManager : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake is stored; a later one leaves it unchanged, and OnDestroy
    /// clears it only when the destroyed object is the stored one.
    /// </summary>
    public static UI_InGameManager instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public Text UI_A_Score;
    public Text UI_B_Score;

    public Slider UI_A_ChancePoint;
    public Slider UI_B_ChancePoint;

    public UIHealth_new UI_HealthA;
    public UIHealth_new UI_HealthB;

    public UIHealth_new UI_HealthScoreA;
    public UIHealth_new UI_HealthScoreB;

    public GameObject serveCountdown;
    public Text txtServeCount;
    public GameObject victorySplash;

    public GameObject hideObject;

    [Header("switch Character")]
    public Button leftPlayer;
    public Button rightPlayer;
    [Header("switch Character icon")]
    public Sprite defaultSwitchIcon;
    public Sprite changeSwitchIcon;

    public Image leftPlayerImg;
    public Image rightPlayerImg;

    public Image imgRightPlayer;
    public Image imgLeftPlayer;

    public Image LeftMaskingIcon;
    public Image RightMaskingIcon;

    public Image imgLeftElement;
    public Image imgRightElement;

    public Image imgLeftElement_BG;
    public Image imgRightElement_BG;

    public Image selectLeftGlow;
    public Image selectRightGlow;

    public GameObject noticeLeft;
    public GameObject noticeRight;

    public Image guardLeftImg;
    public Image guardRightImg;
    
    public GameObject charChangeGroup;   

    [Header("Material")]
    public Material grayScale;

    [Header("serve argument")]
    public Animator serveArgumentPvp;
    public Animator serveArgumentLive;


    public MultiLanguageLabel live_event_name;
    public MultiLanguageLabel live_desc_event;
    /// <summary>
    /// Indexed by (int)SYNASTRY, as in SetPlayerSwitch and _SetTeamInfo.
    /// </summary>
    public Sprite[] synastryIcons;
    /// <summary>
    /// Holds three sprites per synastry, read by SetElementNotice at index synastry*3, +1 or +2.
    /// </summary>
    public Sprite[] synastryElements;
    /// <summary>
    /// Indexed by (int)SYNASTRY for the element background sprites.
    /// </summary>
    public Sprite[] synastryBG;
    public Image myPlayerProfilePic;
    public Image myCharacter;
    public Image myCharacter_ico;
    public Image mySynastry;
    public Image mySynastry_ico;
    public Image mySynastry_BG;
    public Text myPlayerLevel;
    public Text myPlayerName;
    public Image enemyPlyaerProfilePic;
    public Image enemyCharacter;
    public Image enemyCharacter_ico;
    public Image enemySynastry;
    public Image enemySynastry_ico;
    public Image enemySynastry_BG;
    public Text enemyPlayerLevel;
    public Text enemyPlayerName;

    public enum State
    {
        Auto, Manual, SemiManual,
    }
    /// <summary>
    /// Starts as Manual; SetAutoCharChange sets Auto or Manual, and CancelAuto turns Auto into
    /// SemiManual.
    /// </summary>
    State autoState = State.Manual;

    /// <summary>
    /// Character chosen automatically by SetAutoCharChange; empty when no auto choice is active.
    /// </summary>
    string auto_char_id;

    /// <summary>
    /// Set by SetPlayerSwitch only when a non-empty id is given; SwitchPlayer and SetAutoCharChange
    /// read these ids.
    /// </summary>
    string leftChar_id;
    string rightChar_id;

    private InGameManager _inGameMgr = null;
    private PostProcessEffect _PostEffect = null;

    public InGame_TitleStatus ingmae_titleStatus;
    public InGame_TitleJudge ingame_titleJudge;
    public InGame_TitleScore ingame_titleScore;
    public InGame_TitleVictory ingame_victory;

    [Header("liveEventDesc")]
    public GameObject live_event_notice;
    public MultiLanguageLabel live_event_noticeText;

    // Use this for initialization
    void Start()
    {
        // Activates the title objects up front so their Show and Hide calls act on active objects,
        // and hides the live-event notice until ShowLiveGoal asks for it.
        if (ingmae_titleStatus != null && ingmae_titleStatus.gameObject.activeSelf == false)
        {
            ingmae_titleStatus.gameObject.SetActive(true);
        }
        
        if (ingame_titleJudge != null && ingame_titleJudge.gameObject.activeSelf == false)
        {
            ingame_titleJudge.gameObject.SetActive(true);
        }
        
        if (ingame_titleScore != null && ingame_titleScore.gameObject.activeSelf == false)
        {
            ingame_titleScore.gameObject.SetActive(true);
        }
        
        if (ingame_victory != null && ingame_victory.gameObject.activeSelf == false)
        {
            ingame_victory.gameObject.SetActive(true);
        }

        // The notice starts hidden; ShowLiveGoal is what turns it back on.
        if (live_event_notice != null && live_event_notice.activeSelf)
        {
            live_event_notice.SetActive(false);
        }

        if (UI_A_Score != null)
            UI_A_Score.text = "0";
        if (UI_B_Score != null)
            UI_B_Score.text = "0";

        // These cached references stay null if the singletons don't exist yet; ClimaxEffect and
        // SwitchPlayer then do nothing.
        _inGameMgr = InGameManager.instance;
        _PostEffect = PostProcessEffect.instance;
        if (_PostEffect != null)
        {
            float current_fps_value = Singleton<GameManager>.instance.GetFPSCounter().fpsValue;
            // Post effects run only when the measured fps is strictly above the limit; a value
            // equal to the limit counts as too slow.
            _PostEffect.enabled = (current_fps_value > GlobalVariable.fpsValue)? true : false ;
            if (_PostEffect.enabled)
            {
                print("UIInGameManager_PostEffect On current fps:"+ current_fps_value + " limit fps : "+ GlobalVariable.fpsValue);

                _PostEffect.SetActive(PostProcessEffect.PPEffectSettings.bloom, Singleton<GameManager>.instance.bloom);
                _PostEffect.SetActive(PostProcessEffect.PPEffectSettings.lensDistortion, Singleton<GameManager>.instance.lensDistortion);
                _PostEffect.SetActive(PostProcessEffect.PPEffectSettings.depthOfField, Singleton<GameManager>.instance.depthOfField);
            }
            else
            {
                print("UIInGameManager_PostEffect Off current fps :" + current_fps_value + " limit fps : " + GlobalVariable.fpsValue);
                // Here enabled is false, so every effect is switched off whatever the GameManager
                // settings say.
                _PostEffect.SetActive(PostProcessEffect.PPEffectSettings.bloom, _PostEffect.enabled);
                _PostEffect.SetActive(PostProcessEffect.PPEffectSettings.lensDistortion, _PostEffect.enabled);
                _PostEffect.SetActive(PostProcessEffect.PPEffectSettings.depthOfField, _PostEffect.enabled);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Advances both chance sliders by one frame toward the targets set in ChancePoint.
        UpdateChanceValue();
    }

    public void ClimaxEffect(bool isOn, bool isImmediate = false)
    {
        // Without a post effect found at Start the climax request is dropped.
        if (_PostEffect != null)
        {
            _PostEffect.SetClimax(isOn, isImmediate);
        }
    }

    public void ShowGapImage(bool isOn)
    {

    }

    /// <summary>
    /// ShowWinner and ShowDefeat both also raise the victory splash, if one is assigned.
    /// </summary>
    public void ShowWinner(string pWinnerName)
    {
        ingame_victory.ShowWinner(pWinnerName);
        ShowVictorySplash();
    }

    public void ShowDefeat(string pWinnerName)
    {        
        ingame_victory.ShowDefeat(pWinnerName);
        ShowVictorySplash();
    }

    public void ShowScore(int pAScore, int pBScore, bool pIsSuccess)
    {
        ingame_titleScore.ShowScore(pAScore, pBScore, pIsSuccess);
    }

    public void HideScore()
    {
        ingame_titleScore.HideScore();
    }

    /// <summary>
    /// With bLock true, every child Image found gets raycastTarget off so the buttons stop taking
    /// clicks; nothing in this class turns it back on.
    /// </summary>
    public void ShowCharChange(bool active, bool bLock = false)
    {
        charChangeGroup.SetActive(active);

        if (bLock)
        {
            // GetComponentsInChildren without includeInactive returns only active children, so
            // inactive buttons are not locked.
            Image[] btns = charChangeGroup.GetComponentsInChildren<Image>();
            ArrayUtil.ForEach(btns, (x) =>
            {
                if (x.raycastTarget)
                {
                    x.raycastTarget = false;
                }
            });
        }
    }

    /// <summary>
    /// Target is a 0..1 slider value and delta is its change per second; both are set by
    /// ChancePoint and consumed by UpdateChanceValue.
    /// </summary>
    float _targetChanceValueA = 0;
    float _deltaChanceValueA = 0;

    float _targetChanceValueB = 0;
    float _deltaChanceValueB = 0;

    /// <summary>
    /// Previous target of side A, kept so ChancePoint can tell a gauge reaching full from one
    /// dropping away from full.
    /// </summary>
    float _prevTargetChanceValueA = 0;

    /// <summary>
    /// Only side A tracks the previous target and fires the callback; for side B the action is
    /// ignored.
    /// </summary>
    public void ChancePoint(bool isMyTeam, float point, System.Action<bool> action = null)
    {
        if (isMyTeam)
        {
            // Points are on a 0..100 scale, so 50 gives a target of 0.5.
            _targetChanceValueA = point / 100.0f;
            // Rate is set so the slider covers the gap in the configured duration, e.g. from 0.2
            // to 0.5 over 2 seconds gives 0.15 per second.
            _deltaChanceValueA = (_targetChanceValueA - UI_A_ChancePoint.value) / GlobalVariable.chanceGageIncreaseDuration;

            // The callback fires only when the gauge reaches full or leaves full.
            if(_targetChanceValueA == 1 || _prevTargetChanceValueA == 1 )
            {
                if (_targetChanceValueA == 1 || _prevTargetChanceValueA == 1)
                {
                    // Success is true when the target did not drop: previous 0.6 to new 1 gives
                    // true, 1 to 1 gives true, and 1 to 0.3 gives false.
                    var success = ((_targetChanceValueA - _prevTargetChanceValueA) >= 0) ? true : false;
                    if(action != null)
                    {
                        action(success);
                    }
                }   
            }
            // Must be stored after the check above, which compares against the old value.
            _prevTargetChanceValueA = _targetChanceValueA;
        }
        else
        {
            // Side B only retargets its slider, with the same points-to-fraction and rate rule as
            // side A.
            _targetChanceValueB = point / 100.0f;
            _deltaChanceValueB = (_targetChanceValueB - UI_B_ChancePoint.value) / GlobalVariable.chanceGageIncreaseDuration;
        }
    }

    void UpdateChanceValue()
    {
        // Each step adds rate times frame time; when the step passes the target in the direction
        // of travel, the value snaps to the target, which also ends the updates because the values
        // become equal.
        if (_targetChanceValueA != UI_A_ChancePoint.value)
        {
            UI_A_ChancePoint.value += _deltaChanceValueA * Time.deltaTime;
            // Example: target 0.5, value 0.49, rate 0.15, frame 0.1 s gives 0.505, which
            // overshoots and is set to 0.5.
            if (0 < _deltaChanceValueA && _targetChanceValueA <= UI_A_ChancePoint.value)
            {
                UI_A_ChancePoint.value = _targetChanceValueA;
            }
            else if (0 > _deltaChanceValueA && _targetChanceValueA >= UI_A_ChancePoint.value)
            {
                UI_A_ChancePoint.value = _targetChanceValueA;
            }
        }

        if (_targetChanceValueB != UI_B_ChancePoint.value)
        {
            UI_B_ChancePoint.value += _deltaChanceValueB * Time.deltaTime;
            if (0 < _deltaChanceValueB && _targetChanceValueB <= UI_B_ChancePoint.value)
            {
                UI_B_ChancePoint.value = _targetChanceValueB;
            }
            else if (0 > _deltaChanceValueB && _targetChanceValueB >= UI_B_ChancePoint.value)
            {
                UI_B_ChancePoint.value = _targetChanceValueB;
            }
        }
    }

    /// <summary>
    /// The score passed in is the side's new total, not an increment.
    /// </summary>
    public void Score(bool isMyTeam, int score)
    {
        if (isMyTeam)
        {
            UI_A_Score.text = score.ToString();
        }
        else
        {
            UI_B_Score.text = score.ToString();
        }

        //match point
        if (score == GlobalVariable.victoryPoint - 1)
        {
            // A match point is flagged when either side's total is one below victory, e.g. 4 when
            // victoryPoint is 5.
            SetStatusMessage(ATTACK_PATTERN.MATCH_POINT);
        }
    }

    public void ShowJudge(bool isMyTeam, JUDGEMENT pJudge, JUDGE_FACT buffOrNurf)
    {
        // The judge title appears only for the local team, but its sound plays for both teams.
        if(isMyTeam)
        {
            ingame_titleJudge.ShowJudge(pJudge, buffOrNurf);
        }
        
        ingame_titleJudge.AcitveSound(pJudge);
    }

    public void ShowChancePerfect()
    {
        ingmae_titleStatus.ShowChancePerfect();
    }

    public void ShowChanceStart()
    {
        ingmae_titleStatus.ShowChanceStart();

        SetStatusMessage(ATTACK_PATTERN.CHANCE_FIRST);
    }

    /// <summary>
    /// Latched true by SetStatusMessage(RALLY); while true, every later status message is ignored
    /// until something sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool rally = false;
    public void ShowRally()
    {
        ingmae_titleStatus.ShowRally();

        SetStatusMessage(ATTACK_PATTERN.RALLY);
    }

    public void ShowServeCaster()
    {
        ingmae_titleStatus.ShowServeCaster();

        GuideManager.ActiveGuide("Serve");
    }

    public void ShowServeReciver()
    {
        ingmae_titleStatus.ShowServeReciver();
    }

    public void HideServeMsg()
    {
        ingmae_titleStatus.HideServeMsg();
    }

    public void ShowServeStart()
    {
        ingmae_titleStatus.ShowServeStart();
    }

    public void ClearMsg()
    {
        ingmae_titleStatus.ClearMsg();
    }

    public void SetEnableA(Character pPlayerCharacter)
    {
        UI_HealthA.SetEnable(pPlayerCharacter);
    }

    public void SetEnableB(Character pPlayerCharacter)
    {
        UI_HealthB.SetEnable(pPlayerCharacter);
     }

    public void SetScoreEnableLeft(Character pPlayerCharacter)
    {
        UI_HealthScoreA.SetEnable(pPlayerCharacter);
    }

    public void SetScoreEnableRight(Character pPlayerCharacter)
    {
        UI_HealthScoreB.SetEnable(pPlayerCharacter);
    }

    /// <summary>
    /// Disables only the two main health panels, not the score panels, and clears the judge notice.
    /// </summary>
    public void SetDisable()
    {
        UI_HealthA.SetDisable();
        UI_HealthB.SetDisable();

        ingame_titleJudge.ResetJudgeNotice();
    }

    /// <summary>
    /// Hides the switch glows, notices and guard icons; autoState and the stored character ids are
    /// left as they are.
    /// </summary>
    public void ClearScoreUI()
    {
        if (selectLeftGlow != null)
        {
            selectLeftGlow.gameObject.SetActive(false);
        }

        if (selectRightGlow != null)
        {
            selectRightGlow.gameObject.SetActive(false);
        }

        if (noticeLeft != null)
        {
            noticeLeft.SetActive(false);
        }

        if (noticeRight != null)
        {
            noticeRight.SetActive(false);
        }

        if (guardLeftImg != null)
        {
            guardLeftImg.gameObject.SetActive(false);
        }
        if (guardRightImg != null)
        {
            guardRightImg.gameObject.SetActive(false);
        }
    }

    public void ServeCountDown(int count)
    {
        // Activates the countdown on its first call, then each call only rewrites the number.
        if (serveCountdown.activeInHierarchy == false)
        {
            serveCountdown.SetActive(true);
        }

        txtServeCount.text = count.ToString();
    }

    public void HideServeCountDown()
    {
        serveCountdown.SetActive(false);
    }

    public void ShowVictorySplash()
    {
        if (null != victorySplash)
        {
            victorySplash.SetActive(true);
        }
    }

    public void ShowTopUI(bool isOn)
    {
        hideObject.SetActive(isOn);
    }

    public void SetStatusMessage(ATTACK_PATTERN pattern)
    {
        // Once a rally has been shown, no further status message runs, including the match point
        // from Score.
        if (rally == true)
            return;


        {

            // Any ongoing vibration is stopped before a new pattern, so patterns without a
            // vibration case just end the previous one.
            Vibration.Cancel();
            switch (pattern)
            {
                case ATTACK_PATTERN.SERVE:
                    break;
                case ATTACK_PATTERN.CHANCE_FIRST:
                case ATTACK_PATTERN.CHANCE_SECOND:
                case ATTACK_PATTERN.CHANCE_THIRD:
                case ATTACK_PATTERN.CHANCE_FORTH:
                    break;
                case ATTACK_PATTERN.LEADER_SKILL_FIRST:
                    Vibration.VibratePlay(7);
                    break;
                case ATTACK_PATTERN.LEADER_SKILL_SECOND:
                    Vibration.VibratePlay(7);
                    break;
                case ATTACK_PATTERN.LEADER_SKILL_THIRD:
                    Vibration.VibratePlay(7);                    
                    break;

                case ATTACK_PATTERN.LEADER_SKILL_FORTH:
                    Vibration.VibratePlay(7);
                    break;
                case ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST:
                    Vibration.VibratePlay(7);
                    break;
                case ATTACK_PATTERN.LEADER_SKILL_SMASHING_SECOND:
                    Vibration.VibratePlay(7);
                    break;
                case ATTACK_PATTERN.RALLY:
                    // Sets the latch checked at the top of this method, so this vibration plays at
                    // most once while the flag stays set.
                    rally = true;
                    Vibration.VibratePlay(9);
                    break;
                case ATTACK_PATTERN.MATCH_POINT:
                    break;
            }

        }
    }


    /// <summary>
    /// Selects the id of the tapped side and tells InGameManager to replace the local team's
    /// character, passing whether any glow or guard is still showing.
    /// </summary>
    public void SwitchPlayer(bool bLeftPlayer)
    {
        string char_id = bLeftPlayer? leftChar_id : rightChar_id;

        // Cancel is true only when no glow and no guard is visible, so the replacement is
        // requested with play set to false.
        bool cancel = IsAllCancel() && IsAllGuardCancel();
        bool _would_play = (!cancel);
        if (_inGameMgr != null)
        {
            var team = Singleton<GameManager>.instance.GetMyTeamSide();
            _inGameMgr.CharReplace(team, char_id, _would_play);
        }
    }

    public void SwitchPlayerChangeIconLeft()
    {
        var char_id = leftChar_id;

        // Auto ignores a tap on the auto-chosen character, Manual just toggles, and SemiManual
        // toggles and falls back to an automatic choice when both sides end up deselected.
        switch (autoState)
        {
            // In Auto, tapping the other character does switch, and CancelAuto inside the basic
            // switch moves the state to SemiManual.
            case State.Auto:
                if (!char_id.Equals(auto_char_id))
                {
                    BasicSwitchPlayerChangeIconLeft();
                }
                break;

            case State.Manual:
                BasicSwitchPlayerChangeIconLeft();
                break;

            // After a manual tap in SemiManual, clearing both glows asks InGameManager for an auto
            // choice; an empty answer puts SetAutoCharChange into Manual.
            case State.SemiManual:
                {
                    BasicSwitchPlayerChangeIconLeft();

                    // Read after the toggle, so this sees the glow state the tap just produced.
                    bool all_cancal = IsAllCancel();
                    if (all_cancal)
                    {
                        string autoCharId = string.Empty;
                        if(_inGameMgr != null)
                        {
                            autoCharId = _inGameMgr.AutoChangeCharCheck();
                        }
                        SetAutoCharChange(autoCharId);
                    }
                }
                break;               
        }
    }

    public void SwitchPlayerChangeIconRight()
    {
        var char_id = rightChar_id;

        switch (autoState)
        {
            case State.Auto:
                if (!char_id.Equals(auto_char_id))
                {
                    BasicSwitchPlayerChangeIconRight();
                }
                break;

            case State.Manual:
                BasicSwitchPlayerChangeIconRight();
                break;

            case State.SemiManual:
                {
                    BasicSwitchPlayerChangeIconRight();

                    bool all_cancal = IsAllCancel();
                    if (all_cancal)
                    {
                        string autoCharId = string.Empty;
                        if (_inGameMgr != null)
                        {
                            autoCharId = _inGameMgr.AutoChangeCharCheck();
                        }
                        SetAutoCharChange(autoCharId);
                    }
                }
                break;

        }
    }

    /// <summary>
    /// Toggles this side's glow and notice and forces the other side's off, so at most one side is
    /// ever selected.
    /// </summary>
    void BasicSwitchPlayerChangeIconLeft()
    {
        var active = selectLeftGlow.gameObject.activeSelf;
        selectLeftGlow.gameObject.SetActive(!active);
        if (noticeLeft != null)
        {
            noticeLeft.SetActive(!active);
        }

        // selectLeftGlow and selectRightGlow must be assigned here, unlike the notice objects,
        // which may be null.
        selectRightGlow.gameObject.SetActive(false);
        if (noticeRight != null)
        {
            noticeRight.SetActive(false);
        }

        // Runs before SwitchPlayer so the guard icons are already hidden when SwitchPlayer checks
        // IsAllGuardCancel.
        CancelAuto();
        SwitchPlayer(true);
    }

    void BasicSwitchPlayerChangeIconRight()
    {
        var active = selectRightGlow.gameObject.activeSelf;
        selectRightGlow.gameObject.SetActive(!active);
        if (noticeRight != null)
        {
            noticeRight.SetActive(!active);
        }

        selectLeftGlow.gameObject.SetActive(false);
        if (noticeLeft != null)
        {
            noticeLeft.SetActive(false);
        }

        CancelAuto();
        SwitchPlayer(false);
    }

    /// <summary>
    /// Leaving Auto hides both guard icons and moves to SemiManual, so later taps follow the
    /// SemiManual rules.
    /// </summary>
    void CancelAuto()
    {
        if (autoState == State.Auto)
        {
            //기존 활성 AUTO 는 비활성화
            if (guardLeftImg.gameObject.activeSelf)
            {
                guardLeftImg.gameObject.SetActive(false);
            }
            if (guardRightImg.gameObject.activeSelf)
            {
                guardRightImg.gameObject.SetActive(false);
            }

            autoState = State.SemiManual;
        }
    }

    /// <summary>
    /// True when neither selection glow is active; the glow images double as the selection state.
    /// </summary>
    bool IsAllCancel()
    {
        var isLeftOn = selectLeftGlow.gameObject.activeSelf;
        var isRightOn = selectRightGlow.gameObject.activeSelf;

        return isLeftOn == false && isRightOn == false;
    }


    bool IsAllGuardCancel()
    {
        var isLeftOn = guardLeftImg.gameObject.activeSelf;
        var isRightOn = guardRightImg.gameObject.activeSelf;

        return isLeftOn == false && isRightOn == false;
    }

    /// <summary>
    /// For each non-empty id, shows the button, finds the matching row in the character table and
    /// sets its portrait, element icon and background; an empty or null id hides that button and
    /// keeps the stored id unchanged.
    /// </summary>
    public void SetPlayerSwitch(string left, string right)
    {
        var charInDataArr = DataManager.Instance.GetDataTable<Data_CharacterInfo>();

        if (!string.IsNullOrEmpty(left))
        {
            leftPlayer.gameObject.SetActive(true);

            // The loop does not stop at a match, so with duplicate ids the last row wins, and with
            // no match the sprites keep their previous values while the id is still stored.
            for (int i = 0; i < charInDataArr.Length; i++)
            {
                if (charInDataArr[i].char_id == left)
                {
                    imgLeftPlayer.sprite = ResourceManager.Load<Sprite>(charInDataArr[i].res_icon);

                    var synastry = GameUtil.GetSynastry(charInDataArr[i].element);
                    imgLeftElement.sprite = synastryIcons[(int)synastry];
                    imgLeftElement_BG.sprite = synastryBG[(int)synastry];
                }
            }

            leftChar_id = left;
        }
        else
        {
            // The stored leftChar_id is not cleared here.
            leftPlayer.gameObject.SetActive(false);
        }


        if (!string.IsNullOrEmpty(right))
        {
            rightPlayer.gameObject.SetActive(true);

            for (int i = 0; i < charInDataArr.Length; i++)
            {
                if (charInDataArr[i].char_id == right)
                {
                    imgRightPlayer.sprite = ResourceManager.Load<Sprite>(charInDataArr[i].res_icon);

                    var synastry = GameUtil.GetSynastry(charInDataArr[i].element);
                    imgRightElement.sprite = synastryIcons[(int)synastry];
                    imgRightElement_BG.sprite = synastryBG[(int)synastry];
                }
            }

            rightChar_id = right;
        }
        else
        {
            rightPlayer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A null or empty id clears auto mode to Manual; otherwise the state becomes Auto and the
    /// guard icon shows on the side whose stored id matches.
    /// </summary>
    public void SetAutoCharChange(string  char_id)
    {
        autoState = string.IsNullOrEmpty(char_id) ? 
           State.Manual : State.Auto;

        auto_char_id = (string.IsNullOrEmpty(char_id))? string.Empty : char_id;

        // leftChar_id and rightChar_id must already be set through SetPlayerSwitch, because Equals
        // is called on them.
        bool autoLeft = leftChar_id.Equals(auto_char_id) ? true : false;
        guardLeftImg.gameObject.SetActive(autoLeft);

        bool autoRight = rightChar_id.Equals(auto_char_id) ? true : false;
        guardRightImg.gameObject.SetActive(autoRight);

        // Passes true when the auto character is on the left; otherwise the right character's id
        // is sent.
        SwitchPlayer(autoLeft);
    }


    /// <summary>
    /// Reads both active leaders, writes each one's synastry back into its Character through the
    /// out parameters, and returns the match-up result from _SetTeamInfo.
    /// </summary>
    public int SetTeamInfo(Team teamA, Team teamB)
    {
        var playerA = teamA.GetActiveCPlayer().GetActiveChar();
        var playerB = teamB.GetActiveCPlayer().GetActiveChar();

        return _SetTeamInfo(playerA.char_Id, playerB.char_Id, 
            out playerA.synastry, out playerB.synastry,
            teamA, teamB);
    }

    /// <summary>
    /// Looks up both leaders, draws them on the local and enemy sides according to which team is
    /// local, and returns GameUtil.WinSynastry computed from the local side's point of view.
    /// </summary>
    public int _SetTeamInfo(string char_Id_A, string char_Id_B, out SYNASTRY leaderA_synastry, out SYNASTRY leaderB_synastry, Team teamA, Team teamB)
    {
        Data_CharacterInfo leaderA = DataManager.Instance.GetData<Data_CharacterInfo>(char_Id_A);
        Data_CharacterInfo leaderB = DataManager.Instance.GetData<Data_CharacterInfo>(char_Id_B);

        SYNASTRY leaderA_Synastry = GameUtil.GetSynastry(leaderA.element);
        SYNASTRY leaderB_Synastry = GameUtil.GetSynastry(leaderB.element);

        leaderA_synastry = leaderA_Synastry;
        leaderB_synastry = leaderB_Synastry;

        // When team A is local, the A leader fills the "my" images and B the "enemy" ones.
        if (teamA.isMyTeam)
        {
            myCharacter.sprite = ResourceManager.Load<Sprite>(leaderA.res_icon);
            myCharacter_ico.sprite = ResourceManager.Load<Sprite>(leaderA.res_icon);
            mySynastry.sprite = synastryIcons[(int)leaderA_Synastry];

            enemyCharacter.sprite = ResourceManager.Load<Sprite>(leaderB.res_icon);
            enemyCharacter_ico.sprite = ResourceManager.Load<Sprite>(leaderB.res_icon);
            enemySynastry.sprite = synastryIcons[(int)leaderB_Synastry];

            int win = GameUtil.WinSynastry(leaderA_Synastry, leaderB_Synastry);

            SetElementNotice(win, leaderA_Synastry, leaderB_Synastry, mySynastry_ico, mySynastry_BG, enemySynastry_ico, enemySynastry_BG);

            return win;
        }
        else
        {
            myCharacter.sprite = ResourceManager.Load<Sprite>(leaderB.res_icon);
            enemyCharacter.sprite = ResourceManager.Load<Sprite>(leaderA.res_icon);

            int win = GameUtil.WinSynastry(leaderB_Synastry, leaderA_Synastry);
            
            // The synastries are passed in my/enemy order to match the images, and win is from
            // the local side here.
            SetElementNotice(win, leaderB_Synastry, leaderA_Synastry, mySynastry_ico, mySynastry_BG, enemySynastry_ico, enemySynastry_BG);
            
            // In this branch only the large portraits are set; the _ico images are updated
            // elsewhere, for example by ModifyTopChar.
            return win;
        }
    }

    /// <summary>
    /// Updates only the small icon of the given team's active character, choosing the local or
    /// enemy image by team.isMyTeam, and skips it when the data row or the image is missing.
    /// </summary>
    public void ModifyTopChar(Team team)
    {
        Character target = null;
        target = team.GetActiveCPlayer().GetActiveChar();

        Data_CharacterInfo cInfo = DataManager.Instance.GetData<Data_CharacterInfo>(target.char_Id);

        if (team.isMyTeam)
        {
            if (cInfo != null && myCharacter_ico != null)
            {
                myCharacter_ico.sprite = ResourceManager.Load<Sprite>(cInfo.res_icon);
            }
        }
        else
        {
            if (cInfo != null && enemyCharacter_ico != null)
            {
                enemyCharacter_ico.sprite = ResourceManager.Load<Sprite>(cInfo.res_icon);
            }
        }
    }

    /// <summary>
    /// Picks each side's element sprite from synastryElements: offset +1 for the side with positive
    /// win, +2 for the other, and offset 0 for both on a draw.
    /// </summary>
    void SetElementNotice(int win, SYNASTRY synastryA, SYNASTRY synastryB, Image imageA, Image imageA_BG, Image imageB, Image imageB_BG)
    {
        bool active_A = false;
        bool active_B = false;
        active_A = win > 0 ? true : false;
        active_B = win < 0 ? true : false;

        // Example: synastry 2 gives index 7 when winning and 8 when losing.
        int indexA = ((int)synastryA * 3) + (active_A ? 1 : 2);
        int indexB = ((int)synastryB * 3) + (active_B ? 1 : 2);

        // With win equal to 0 both sides use the base sprite, e.g. index 6 for synastry 2.
        if (!active_A && !active_B)
        {
            indexA = ((int)synastryA * 3);
            indexB = ((int)synastryB * 3);
        }

        if (imageA != null)
        {
            imageA.sprite = synastryElements[indexA];
            imageA_BG.sprite = synastryBG[((int)synastryA)];
        }
        if(imageB != null)
        {
            imageB.sprite = synastryElements[indexB];
            imageB_BG.sprite = synastryBG[((int)synastryB)];
        }
    }

    /// <summary>
    /// Fills the names and rating texts of both active players, skipping any text field that is not
    /// assigned.
    /// </summary>
    public void SetPlayerInfo(Team myTeam, Team otherTeam)
    {
        string keyValue = "UI_RatingPoint_Value";

        if (myPlayerName != null)
        {
            myPlayerName.text = myTeam.GetActiveCPlayer().playerName;
        }

        if (myPlayerLevel != null)
        {
            // The level text shows a computed power, cast to int and formatted by GameUtil.Number,
            // inserted into the localized UI_RatingPoint_Value string.
            var heldA = GameUtil.Number((int)GameUtil.CaculatePower(myTeam.GetActiveCPlayer().playerInfo));
            myPlayerLevel.text = DataManager.Instance.TranslateKeyArgs
                                    (Singleton<GameManager>.instance.language
                                    , UI_TEXT_TYPE.UI
                                    , keyValue
                                    , heldA);
        }

        if (enemyPlayerName != null)
        {
            enemyPlayerName.text = otherTeam.GetActiveCPlayer().playerName;
        }

        if (enemyPlayerLevel != null)
        {
            var heldB = GameUtil.Number((int)GameUtil.CaculatePower(otherTeam.GetActiveCPlayer().playerInfo));
            enemyPlayerLevel.text = DataManager.Instance.TranslateKeyArgs
                                (Singleton<GameManager>.instance.language
                                , UI_TEXT_TYPE.UI
                                , keyValue
                                , heldB);
        }
    }

    /// <summary>
    /// Shows the PvP serve banner and passes the result to the animator through its winSynastry and
    /// isDrawWin parameters.
    /// </summary>
    public void ShowServeArgument_PVP(int isWin, bool isDrawWin)
    {
        if (serveArgumentPvp == null)
            return;

        serveArgumentPvp.gameObject.SetActive(true);
        serveArgumentPvp.SetInteger("winSynastry", isWin);
        serveArgumentPvp.SetBool("isDrawWin", isDrawWin);
    }

    /// <summary>
    /// The parameter live_event_name shadows the field of the same name, so this. is needed to
    /// reach the label.
    /// </summary>
    public void ShowServeArgument_PVE(string live_event_name, string[] live_desc_event)
    {
        if (serveArgumentLive == null)
            return;

        serveArgumentLive.gameObject.SetActive(true);

         var parms = Singleton<GameManager>.instance.conditions.GetDesc();
        // The event name goes in as plain text, while the description is built by
        // GameUtil.GetLiveNotices from the given lines and the condition parameters of the
        // GameManager.
        this.live_event_name.SetText(live_event_name);
        this.live_desc_event.SetCustomText(GameUtil.GetLiveNotices(live_desc_event, parms.ToArray()));
    }

    /// <summary>
    /// Polls layer 0 of the banner animator for a state named End; TUTORIAL, PVP and LEAGUE use the
    /// PvP banner, PVE uses the live banner, and any other type returns false.
    /// </summary>
    public bool IsServeAnimationEnd(GAME_TYPE _type)
    {
        bool _is_finish = false;
        switch(_type)
        {
            case GAME_TYPE.TUTORIAL:
            case GAME_TYPE.PVP:
            case GAME_TYPE.LEAGUE:
                _is_finish = serveArgumentPvp.GetCurrentAnimatorStateInfo(0).IsName("End");
                break;
            case GAME_TYPE.PVE:
                _is_finish = serveArgumentLive.GetCurrentAnimatorStateInfo(0).IsName("End");
                break;
        }
       
        return _is_finish;
    }

    public void HideServeArgument()
    {
        serveArgumentPvp.gameObject.SetActive(false);
        serveArgumentLive.gameObject.SetActive(false);
    }

    /// <summary>
    /// True unless the notice has an Animation that is still playing; a notice without an Animation
    /// component always counts as ready.
    /// </summary>
    public bool IsShowLiveGoal()
    {
        bool _result = true;
        Animation _anim = live_event_notice.GetComponent<Animation>();
        if (_anim != null && _anim.isPlaying == true)
        {
            _result = false;
        }
        return _result;
    }

    /// <summary>
    /// Activates the notice only when its state changes, rewinds its animation, and plays it
    /// forward only when showing; the text is rewritten in both cases.
    /// </summary>
    public void ShowLiveGoal(bool showGoal, string[] live_desc_event, string[] parms)
    {
        if (live_event_notice.activeSelf != showGoal)
        {
            live_event_notice.SetActive(showGoal);
        }

        Animation _anim = live_event_notice.GetComponent<Animation>();
        if (_anim != null)
        {
            if (showGoal == true)
            {
                // Rewinding first makes each show play from the start even if a previous run was
                // cut off.
                AnimUtil.SetPositionToBegin(_anim, true);
                AnimUtil.PlayAnimForward(_anim, 1.0f, true);
            }
            else
            {
                AnimUtil.SetPositionToBegin(_anim, true);
            }
        }

        // Runs even when hiding, so the hidden notice still receives the latest text.
        live_event_noticeText.SetCustomText(GameUtil.GetLiveNotices(live_desc_event, parms));
    }
}
