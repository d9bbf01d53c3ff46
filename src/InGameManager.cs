/*
 * Runs one match scene from map loading to the result screen. Start loads the map additively,
 * builds both teams and tells InGameScheduler the game is ready. After that, play is driven by a
 * state machine: each entry delegate registered in Init stops the coroutines recorded in
 * stateEnumerator and then starts its own, and its callback hands the outcome back to the
 * scheduler through CmdServeSelect, CmdAttack or CmdResult. Each shot is an attack command, filled
 * in from the hit controller, the AI simulator or a remote broadcast, then played by HitTheBall
 * while BallManager timing events steer the camera and defence. Points end in StateAddScore, and
 * the match ends in StateGameEnd and StateResult, which report to the server and open the
 * lobby-bound result UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using Network;
using Network.Protocols;
using Network.Packet;

public class InGameManager : MonoBehaviour
{
    /// <summary>
    /// eNone has no entry action and no coroutine slot. eAttack has no entry action of its own; it
    /// is only the stateEnumerator slot for the StateAttack coroutine that entering ePingpong
    /// starts.
    /// </summary>
    public enum State
    {
        eNone,
        eServeSelect,
        eServe,
        ePingpong,
        eAddScore,
        eGameEnd,
        eAttack,
    }

    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy only while it still points at this object,
    /// so a second instance neither takes the reference nor clears the first one's.
    /// </summary>
    public static InGameManager instance = null;

    /// <summary>
    /// Keyed by State. The delegates registered in Init act as each state's entry action,
    /// ChangeState hands it the next state, and LateUpdate pumps it once per frame.
    /// </summary>
    EAFSMMaker fsmmaker = new EAFSMMaker();   // Final State Machine
    [HideInInspector]
    public InGame_HitController inputController;
    /// <summary>
    /// Both keys exist from construction, so reads by TEAM.A or TEAM.B never miss. This class only
    /// reads the dictionary: it feeds the score UI, IsMatchPoint and the result parameters. It is
    /// separate from each Team's own teamScore field.
    /// </summary>
    public Dictionary<TEAM, int> teamScore = new Dictionary<TEAM, int>()
    {
        {TEAM.A, 0 },
        {TEAM.B, 0 }
    };
    /// <summary>
    /// One running coroutine per state, so that InGameStopAllCoroutine can stop all of them before
    /// the next state starts. Entering ePingpong fills two slots: eAttack holds StateAttack, and
    /// ePingpong holds the StateTurnChange started from StateAttack's callback.
    /// </summary>
    public Dictionary<State, Coroutine> stateEnumerator = new Dictionary<State, Coroutine>()
    {
        {State.eServeSelect, null },
        {State.eServe, null },
        {State.ePingpong, null },
        {State.eAddScore, null },
        {State.eGameEnd, null },
        {State.eAttack, null }
    };   // 깔끔한 FSM을 위한 stateCoroutine

    // 인게임 참가자 리스트
    public Dictionary<TEAM, Team> team = new Dictionary<TEAM, Team>();
    /// <summary>
    /// Side that acts when the serve or rally states are entered; it is set only through
    /// SetAttackTeam and read through GetAttackTeam by those entry delegates, OnBallTimingChange
    /// and ShowInputControl.
    /// </summary>
    private TEAM attackTeam;
    /// <summary>
    /// Slot of the serving player, passed by the eServe entry to StateServe, which makes it the
    /// active player of the serving team.
    /// </summary>
    private int player_slot;
    /// <summary>
    /// Winner of the current point. StateServe resets it to TEAM.DEFAULT, and while it stays
    /// DEFAULT, OnBallTimingChange still starts defence moves. The add-score and game-end states
    /// pass it on as the winning side.
    /// </summary>
    public TEAM successTeam { private get; set; }
    /// <summary>
    /// Character swaps waiting for the next serve. StateServe applies them in list order, and the
    /// eServe callback clears the list once the serve command has been built.
    /// </summary>
    public List<CharacterChange> pvpChangeList = new List<CharacterChange>();

    // 게임 결과 리스트
    public List<GameUserResult> playerResultList = new List<GameUserResult>();
    /// <summary>
    /// Sent unchanged as userLeagueInfoList in the league result request built in StateResult.
    /// </summary>
    public List<UserLeagueInfo> leagueResultList = new List<UserLeagueInfo>();

    /// <summary>
    /// When set, a player whose decision state is USER gets the shot chosen by the AI path instead
    /// of the hit controller (see GetAttackCmd).
    /// </summary>
    public bool isSimulateMode;
    /// <summary>
    /// Mirrors the last bPause value passed to InGameObjectsAnimationPause.
    /// </summary>
    public bool isLockAnimation;
    /// <summary>
    /// bgm is replaced by the AudioSource on the map's BGM-tagged object once AsyncLoadMapRun
    /// finishes, if such an object exists. Every use in this class checks it for null.
    /// </summary>
    [Header("BGM")]
    public AudioSource bgm;
    /// <summary>
    /// The two volume levels this class switches between: bgmMin while the serve intro or the score
    /// screen is up, bgmMax while play runs.
    /// </summary>
    public float bgmMax;
    public float bgmMin;

    public GameObject[] forehandGroup;
    public GameObject[] backhandGroup;
    public Sprite defaultSprite;
    public Sprite changeSprite;
    public Sprite defaultSkillActiveBG;
    public Sprite changeSkillActiveBG;


    /// <summary>
    /// Init runs on every instance, including one that did not become the singleton, and
    /// UIManager's singleton is initialised before it.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        UIManager.instance.SingleTonInit();

        Init();
    }


    /// <summary>
    /// Cached in Start from each manager's singleton, so these are null until Start has run.
    /// </summary>
    TableTemplate _table;
    BallManager _ballMgr;
    CameraMamanger _cameraMgr;
    UI_InGameManager _uiMgr;

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // Start runs as a coroutine. It caches the managers, hooks ball timing, hides the table,
        // takes the team dictionary from GameManager, then waits for the map to load. Only after
        // that does it set up both teams, resume the music and report readiness to the scheduler.
        _table = TableTemplate.instance;
        _ballMgr = BallManager.instance;
        _cameraMgr = CameraMamanger.instance;
        _uiMgr = UI_InGameManager.instance;
        inputController = InGame_HitController.instance;

        if (null != _ballMgr)
        {
            // Plain assignment replaces any earlier handler, so OnBallTimingChange becomes the
            // delegate that receives BallManager's timing changes.
            _ballMgr.onTimingChange = new BallManager.OnTiming(this.OnBallTimingChange);
        }

        if (null != _table)
        {
            _table.HideTable();
        }

        // From here the field refers to GameManager's own dictionary object. Changes made through
        // either reference are therefore seen by both.
        team = GameManager.instance.team;

        // Team setup waits for the map scene: StateTeamReady runs only after AsyncLoadMapRun has
        // finished, including its BGM lookup and camera reset.
        yield return StartCoroutine(AsyncLoadMapRun(GameManager.instance.mapIdx, false));

        StateTeamReady();

        if (null != bgm)
        {
            bgm.UnPause();
        }

        // Readiness is reported only after both teams are built and the music is running again.
        InGameScheduler.instance.CmdGameReady();

        GuideSystem.instance.SingleTonInit();
    }
    /// <summary>
    /// Advances the state machine once per frame, after every Update of the frame has run.
    /// </summary>
    public void LateUpdate()
    {
        fsmmaker.Update();
    }

    /// <summary>
    /// Registers entry actions for five states: eServeSelect, eServe, ePingpong, eAddScore and
    /// eGameEnd. Each one first stops every state coroutine still recorded, so a new state's
    /// coroutine never runs alongside an old one. It then starts its own coroutine and stores it in
    /// stateEnumerator.
    /// </summary>
    void Init()
    {
        //////////////////////////////////////////////////////
        // FSM
        fsmmaker.Clear();
        // Plays the team introduction, then asks the scheduler to continue with CmdServeSelect.
        fsmmaker.FSMAddState(State.eServeSelect,    // IDLE & serve
            delegate()
            {
                InGameStopAllCoroutine();

                stateEnumerator[State.eServeSelect] =
                StartCoroutine(StateServeArgument(GetAttackTeam(), () => {
                    InGameScheduler.instance.CmdServeSelect();                    
                }));
            }
        );

        // Collects the serve command and sends it with CmdAttack. pvpChangeList is cleared only in
        // this callback, after StateServe has already applied the swaps.
        fsmmaker.FSMAddState(State.eServe,          // Serveing
            delegate()
            {
                InGameStopAllCoroutine();

                stateEnumerator[State.eServe] =
                StartCoroutine(StateServe(pvpChangeList, GetAttackTeam(), GetAttackPlayer(), (ReqUserAttack attackCmd) => {                    
                    pvpChangeList.Clear();
                    InGameScheduler.instance.CmdAttack(attackCmd); 
                }));
            }
        );

        // Plays the incoming shot taken from the scheduler. When StateAttack reports its pattern,
        // StateTurnChange waits for the answering shot and sends it with CmdAttack.
        fsmmaker.FSMAddState(State.ePingpong,       // Rally
            delegate()
            {
                InGameStopAllCoroutine();

                ReqUserAttack attackCmd = InGameScheduler.instance.GetAttackCmd();
                
                stateEnumerator[State.eAttack] = 
                StartCoroutine(StateAttack(attackCmd, false, (ATTACK_PATTERN attack_pattern)=> {

                    stateEnumerator[State.ePingpong] =
                    StartCoroutine(StateTurnChange(attackCmd, GetAttackTeam(), attack_pattern, (ReqUserAttack next_attackCmd) =>
                        {
                            InGameScheduler.instance.CmdAttack(next_attackCmd);
                        })
                    );
                }));
            }
        );

        // Plays the point-ending shot with isWaitBallTime2Late set, so scoring waits for the ball
        // to reach TIME2LATE. CmdResult is sent later, once the local character reports SUCCESS or
        // FAIL.
        fsmmaker.FSMAddState(State.eAddScore,       // Add Score
            delegate()
            {
                InGameStopAllCoroutine();

                ReqUserAttack attackCmd = InGameScheduler.instance.GetAttackCmd();

                stateEnumerator[State.eAddScore] = 
                StartCoroutine(StateAttack(attackCmd, true, (ATTACK_PATTERN attack_pattern) => {
                    StateAddScore(successTeam, ()=> {            
                        InGameScheduler.instance.CmdResult();
                    });
                }));
            }
        );

        // Same point-ending playback as eAddScore, then StateGameEnd with the winning side. No
        // command is sent back from here.
        fsmmaker.FSMAddState(State.eGameEnd,       // End
            delegate()
            {
                InGameStopAllCoroutine();

                ReqUserAttack attackCmd = InGameScheduler.instance.GetAttackCmd();

                stateEnumerator[State.eGameEnd] = 
                StartCoroutine(StateAttack(attackCmd, true, (ATTACK_PATTERN attack_pattern) => {
                    StateGameEnd(successTeam);
                }));
            }
        );
    }

    /// <summary>
    /// Only the five states registered in Init have entry actions; eNone and eAttack have none.
    /// </summary>
    public void ChangeState(State newState)
    {
        fsmmaker.TransitionFSMCommand(newState);
    }

    /// <summary>
    /// Resets each team's per-match values and builds every member's characters. It registers a
    /// skill ball for each equipped character, plays both entrances, and then sets the local
    /// player's skill buttons and leader-skill shield from their team's active character.
    /// </summary>
    void StateTeamReady()
    {
        foreach (KeyValuePair<TEAM, Team> info in team)
        {
            // 팀 상태를 설정할때 초기화 하는 값들
            info.Value.ScoreResultCompleteInit();

            // Only the Team's own counter is zeroed here; this class's teamScore dictionary is
            // left as it is.
            info.Value.teamScore = 0;
            _uiMgr.ChancePoint(info.Value.isMyTeam, info.Value.chancePoint);

            // The camera takes the battle position of the local player's side.
            if(info.Value.isMyTeam)
            {
                _cameraMgr.SetBattlePosition(info.Key);
            }

            foreach (ClientPlayer player in info.Value.members)
            {
                {
                     player.BuildCharacters();

                    // 스킬볼 생성.
                    foreach (var item in player.playerInfo.equip_characters)
                    {
                        // Empty equip slots are skipped, so only real characters get skill balls.
                        if (item != null)
                        {
                            _ballMgr.SetSkillBall(item.char_id);
                        }
                    }
                }
            }
        }

        // Indexing by TEAM.A and TEAM.B requires both keys in GameManager's dictionary; a missing
        // one throws KeyNotFoundException.
        team[TEAM.A].Entrance();
        team[TEAM.B].Entrance();

        // One side is expected to be the local team. When TEAM.A is not marked as the local team,
        // TEAM.B's active character drives the controls and the shield type.
        if (team[TEAM.A].isMyTeam)
        {
            SetLeaderSkilSheild(team[TEAM.A].GetActiveCPlayer().GetActiveChar().char_Id);
            inputController.SetSkillSlot(team[TEAM.A].GetActiveCPlayer().GetActiveChar());
        }
        else
        {
            SetLeaderSkilSheild(team[TEAM.B].GetActiveCPlayer().GetActiveChar().char_Id);
            inputController.SetSkillSlot(team[TEAM.B].GetActiveCPlayer().GetActiveChar());
        }

    }

    /// <summary>
    /// Called by BallManager on each ball timing state, using the scheduler's current attack
    /// command. When the local team holds the attack, the camera effect runs for every state.
    /// TIME2MOVE makes the team in attackTeam defend at the ball's landing spot while no point is
    /// decided, and TIME2LATE clears the charging effect.
    /// </summary>
    void OnBallTimingChange(BALL_STATE ballState)
    {
        ReqUserAttack attack = InGameScheduler.instance.GetAttackCmd();
        // The camera target comes from GetCameraPos, using the active character's side and facing
        // and the command's ball position.
        P_POSITION pCamPos = GetCameraPos(team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().position, team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().direction, attack.ball_position);
        if (team[GetAttackTeam()].isMyTeam)
        {
            _cameraMgr.BallState_DoCameraFx(
                                            team[GetAttackTeam()].isChance,
                                            pCamPos, 
                                            ballState, GlobalVariable.camerafx_ballState, 0.1f, CameraMamanger.State.Linear);
        }
        switch (ballState)
        {
        // TIME2START, TIME2DECISION1 and TIME2DECISION2 only get the camera effect above.
        case BALL_STATE.TIME2START:// 상대가 안침. md
        {
            break;
        }
        case BALL_STATE.TIME2MOVE:
        {
            // Once a point is settled, successTeam is no longer DEFAULT, so no defence move starts
            // after the ball has been decided.
            if (successTeam == TEAM.DEFAULT)
            {
                team[GetAttackTeam()].Defence(attack.ball_position);
            }
        }
        break;
        case BALL_STATE.TIME2DECISION1:
        {
        }
        break;
        case BALL_STATE.TIME2DECISION2:
        {
        }
        break;
        case BALL_STATE.TIME2LATE:
        {
            team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().ShowChargingEffect(false);
        }
        break;
        }
    }
    /// <summary>
    /// The returned position depends only on the character's side and the ball position. For a
    /// character on LEFT or RIGHT, ball LEFT gives LEFT, ball CENTER gives CENTER, and any other
    /// ball value gives RIGHT. For example, a character at RIGHT with the ball at CENTER gives
    /// CENTER. A character position other than LEFT or RIGHT returns DEFAULT.
    /// </summary>
    public P_POSITION GetCameraPos(P_POSITION position, P_DIRECTION direction, P_POSITION pBallPosition)
    {
        P_POSITION pos = P_POSITION.DEFAULT;
        if (position == P_POSITION.LEFT)//캐릭터 위치 좌
        {
            if (direction == P_DIRECTION.FOREHAND)//캐릭터 모션 정
            {
                if (pBallPosition == P_POSITION.LEFT)//캐릭터 왼좌
                {
                    direction = P_DIRECTION.BACKHAND;
                    pos = P_POSITION.LEFT;
                }
                else if (pBallPosition == P_POSITION.CENTER)//캐릭터 중앙
                {
                    direction = P_DIRECTION.FOREHAND;
                    pos = P_POSITION.CENTER;
                }
                else//캐릭터 우
                {
                    direction = P_DIRECTION.FOREHAND;
                    pos = P_POSITION.RIGHT;
                }
            }
            else//캐릭터 모션 역
            {
                if (pBallPosition == P_POSITION.LEFT)//캐릭터 좌
                {
                    direction = P_DIRECTION.BACKHAND;
                    pos = P_POSITION.LEFT;
                }
                else if (pBallPosition == P_POSITION.CENTER)//캐릭터 중앙
                {
                    direction = P_DIRECTION.FOREHAND;
                    pos = P_POSITION.CENTER;
                }
                else//캐릭터 우
                {
                    direction = P_DIRECTION.FOREHAND;
                    pos = P_POSITION.RIGHT;
                }
            }
        }
        else if (position == P_POSITION.RIGHT)//캐릭터 위치 우
        {
            if (direction == P_DIRECTION.FOREHAND)//캐릭터 모션 정
            {
                if (pBallPosition == P_POSITION.LEFT)//캐릭터 좌
                {
                    direction = P_DIRECTION.BACKHAND;
                    pos = P_POSITION.LEFT;
                }
                else if (pBallPosition == P_POSITION.CENTER)//캐릭터 중앙
                {
                    direction = P_DIRECTION.BACKHAND;
                    pos = P_POSITION.CENTER;
                }
                else//캐릭터 우
                {
                    direction = P_DIRECTION.FOREHAND;
                    pos = P_POSITION.RIGHT;
                }
            }
            else//캐릭터 모션 역
            {
                if (pBallPosition == P_POSITION.LEFT)//캐릭터 좌
                {
                    direction = P_DIRECTION.BACKHAND;
                    pos = P_POSITION.LEFT;
                }
                else if (pBallPosition == P_POSITION.CENTER)//캐릭터 중앙
                {
                    direction = P_DIRECTION.BACKHAND;
                    pos = P_POSITION.CENTER;
                }
                else//캐릭터 우
                {
                    direction = P_DIRECTION.FOREHAND;
                    pos = P_POSITION.RIGHT;
                }
            }
        }

        return pos;
    }
    // 게임 로딩
    public IEnumerator AsyncLoadMapRun(int mapID, bool isRandom, Action action = null)
    {
        // Loads the map scene additively on top of the current one. It then takes that scene's BGM
        // source and pauses it, starts the screen fade-in, switches the camera to idle, and
        // invokes action last.
        AsyncOperation asyncLoad = null;

        if (isRandom)
        {
            // Random mode ignores mapID. Random.Range with int bounds excludes the upper bound, so
            // the index always falls inside levelMapName.
            asyncLoad = SceneManager.LoadSceneAsync(GlobalVariable.levelMapName[UnityEngine.Random.Range(0, GlobalVariable.levelMapName.Length)], LoadSceneMode.Additive);
        }
        else
        {
            // Without a Data_MapInfo row for mapID, the first levelMapName entry is loaded instead
            // of the row's res_model.
            Data_MapInfo data = DataManager.Instance.GetData<Data_MapInfo>(mapID);
            string mapName = GlobalVariable.levelMapName[0];

            if (data != null)
            {
                mapName = data.res_model;
            }
            asyncLoad = SceneManager.LoadSceneAsync(mapName, LoadSceneMode.Additive);
        }
        if (asyncLoad != null)
        {
            while (asyncLoad.isDone == false)
            {
                {
                    // Activation is held back until progress passes 0.8. Unity stops a held load
                    // at 0.9 with isDone false, so switching activation on here is what lets the
                    // loop end.
                    asyncLoad.allowSceneActivation = (asyncLoad.progress > 0.8f);
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        // If the map has no BGM-tagged object, the serialized bgm stays in use; whichever source
        // is used is paused until play starts.
        GameObject go = GameObject.FindWithTag("BGM");

        if (null != go)
        {
            bgm = go.GetComponent<AudioSource>();
        }

        if (null != bgm)
        {
            bgm.Pause();
        }

        EffectScreenController.instance.StartFadeIn(3.0f);

        if (null != _cameraMgr)
        {
            _cameraMgr.StopAnimation();
            _cameraMgr.PlayIdleCamera();
        }

        if (null != action)
        {
            action();
        }
    }

    /// <summary>
    /// Acts only in PVE, and only when the goal panel is already showing or isImmediateOff is set.
    /// The description flag resolves in order: bShow true gives true, otherwise isImmediateOff
    /// forces false, otherwise conditions.GetNeedDesc() decides. For example, bShow false with
    /// isImmediateOff true hides the description.
    /// </summary>
    public void ShowLiveGoal(bool bShow = false , bool isImmediateOff = false)
    {
        if (GameManager.instance.gameType == GAME_TYPE.PVE)
        {
            if (_uiMgr.IsShowLiveGoal() || isImmediateOff)
            {
                List<string> descs = GameManager.instance.conditions.GetDesc();
                bool isDesc = bShow ? true : isImmediateOff ? false : GameManager.instance.conditions.GetNeedDesc();
                _uiMgr.ShowLiveGoal(isDesc, GameManager.instance.live_desc_event, descs.ToArray());
            }
        }
    }

    // 게임 시작(캐릭터 소개)
    public IEnumerator StateServeArgument(TEAM _attackTeam, Action action)
    {
        // Plays the introduction before the serve: the entrance camera, then the PVE event card or
        // the PVP player cards. It then waits frame by frame until the UI reports the serve
        // animation finished, hides the intro, restores full music volume and calls action.
        if (null != _cameraMgr)
        {
            _cameraMgr.StopAnimation();
            _cameraMgr.SetPosEntrance();
        }
        if (null != bgm)
        {
            // The volume is set to bgmMax here and lowered to bgmMin below with no frame in
            // between, so the intro plays at bgmMin.
            bgm.volume = bgmMax;
            bgm.UnPause();
        }

        int _isMyWin = _uiMgr.SetTeamInfo(team[TEAM.A], team[TEAM.B]);
        bool _isDrawWin = false;

        // _isDrawWin is true when the local team is the serving side; for example, local TEAM.B
        // with _attackTeam TEAM.B gives true, and TEAM.A gives false.
        if (team[TEAM.A].isMyTeam)
        {
            _isDrawWin = _attackTeam == TEAM.A ? true : false;
        }
        else
        {
            _isDrawWin = _attackTeam == TEAM.B ? true : false;
        }

        if (null != bgm)
        {
            bgm.volume = bgmMin;
        }
        if (GameManager.instance.gameType == GAME_TYPE.PVE)
        {
            _uiMgr.ShowServeArgument_PVE(GameManager.instance.live_event_name, GameManager.instance.live_desc_event);
        }
        else
        {
            _uiMgr.SetPlayerInfo(GameManager.instance.GetMyTeam(), GameManager.instance.GetOtherTeam());
            _uiMgr.ShowServeArgument_PVP(_isMyWin, _isDrawWin);
        }

        // 서브설명이 끝날때 까지.
        while (!_uiMgr.IsServeAnimationEnd(GameManager.instance.gameType))
        {
            // There is no time limit: the loop ends only when IsServeAnimationEnd returns true for
            // the current game type.
            yield return new WaitForEndOfFrame();
        }

        _uiMgr.HideServeArgument();

        if (null != bgm)
        {
            bgm.volume = bgmMax;
        }

        if (null != action)
        {
            action();
        }
    }

    /// <summary>
    /// Prepares a serve: it activates the serving player, resets point state and per-player
    /// counters, and applies queued character swaps. If the serve is built locally, it opens input
    /// with seq 0, waits for the command from GetAttackCmd, and hands the command to action.
    /// </summary>
    public IEnumerator StateServe(List<CharacterChange> _pvpChangeList, TEAM _attackTeam, int player_slot, Action<ReqUserAttack> action)
    {
        // The parameter player_slot hides the field of the same name; the eServe entry passes
        // GetAttackPlayer().
        team[_attackTeam].SetActivePlayerIdx(player_slot);

    // Clearing the point winner lets OnBallTimingChange start defence moves again in the new
    // rally.
    successTeam = TEAM.DEFAULT;

    _uiMgr.ShowTopUI(true);
    _uiMgr.HideScore();

        if (team[_attackTeam].isMyTeam)
        {
            _uiMgr.SetStatusMessage(ATTACK_PATTERN.SERVE);
        }
        // 캐릭터 카메라이동시켜주기
        if (team[_attackTeam].isMyTeam)
        {
            _uiMgr.ShowServeCaster();
            _cameraMgr.SetPosServe();

            yield return new WaitForEndOfFrame();
        }
        else
        {
            _uiMgr.ShowServeReciver();
            _cameraMgr.SetPosCenter(1f, CameraMamanger.State.Linear);

            yield return new WaitForEndOfFrame();
        }

        // 캐릭터 교체 적용.
        foreach (CharacterChange chChar in _pvpChangeList)
        {
            // Swaps are applied one per frame. Team info is refreshed after each swap so the UI
            // shows the new character before the next one.
            if (chChar.teamSide == GameManager.instance.GetMyTeamSide())
            {
                SwitchMyCharacter(chChar.playerSlot, chChar.char_id);
            }
            else
            {
                SwitchEnemyCharacter(chChar.playerSlot, chChar.char_id);
            }

            _uiMgr.SetTeamInfo(team[TEAM.A], team[TEAM.B]);
            yield return new WaitForEndOfFrame();
        }

        foreach (KeyValuePair<TEAM, Team> info in team)
        {
            info.Value.TurnChanceEffectOff();
            info.Value.TurnTriggerEffectOn();
            _uiMgr.ChancePoint(info.Value.isMyTeam, info.Value.chancePoint);

            // PlayStart gets true only for the serving team.
            info.Value.PlayStart(info.Key == _attackTeam);

            foreach (ClientPlayer player in info.Value.members)
            {
                // Great and bad counters, their apply flags and the big-head and big-racket looks
                // are reset for every member of both teams, not only the server.
                player.greatCount = 0;
                player.badCount = 0;

                player.isGreatApply = false;
                player.isBadApply = false;

                player.GetActiveChar().BigHead(false);
                player.GetActiveChar().BigRacket(false);
            }
        }
        // UI slot A shows the local side's active character and slot B the opponent's, whichever
        // side serves.
        if (team[_attackTeam].isMyTeam)
        {
            _uiMgr.SetEnableA(team[_attackTeam].GetActiveCPlayer().GetActiveChar());
            _uiMgr.SetEnableB(team[Team.GetOther(_attackTeam)].GetActiveCPlayer().GetActiveChar());
        }
        else
        {
            _uiMgr.SetEnableA(team[Team.GetOther(_attackTeam)].GetActiveCPlayer().GetActiveChar());
            _uiMgr.SetEnableB(team[_attackTeam].GetActiveCPlayer().GetActiveChar());
        }

        // In PVP the opposing side's serve is not built here: the coroutine ends without calling
        // action, so no CmdAttack comes from this callback.
        if (GameManager.instance.gameType == GAME_TYPE.PVP && !team[_attackTeam].isMyTeam)
        {
            yield break;
        }
        else
        {
            ReqUserAttack attackCmd = new ReqUserAttack();
            // seq 0 marks the serve. ShowInputControl, StateAttack, ShowJudge, AIParamSetting and
            // ChangedAttackPattern all branch on it.
            attackCmd.seq = 0;
            attackCmd.team = _attackTeam;
            attackCmd.slot = player_slot;
            P_DIRECTION require_direction = GetRequireDirection(attackCmd, _attackTeam);
            ShowInputControl(attackCmd, P_POSITION.CENTER, require_direction);
            yield return StartCoroutine(GetAttackCmd(attackCmd, null, true, team[_attackTeam], require_direction));

            // Set after input, so HitTheBall starts the serve from the table's centre attack
            // position.
            attackCmd.prev_ball_position = P_POSITION.CENTER;

            if (null != action)
            {
                action(attackCmd);
            }
        }
    }

    // 공격.
    public IEnumerator StateAttack(ReqUserAttack attackCmd, bool isWaitBallTime2Late, Action<ATTACK_PATTERN> action)
    {
        // Plays one received shot. It chooses status text and the rigidity effect by attack
        // pattern, then refreshes chance effects and restores the music. When asked, it waits for
        // the ball to reach TIME2LATE; it then shows the judgement and passes the pattern to
        // action.
        if (attackCmd.attack_pattern == ATTACK_PATTERN.RALLY)
        {
            if (null != bgm)
            {
                bgm.Pause();
            }

            yield return StartCoroutine(HitTheBall(attackCmd));
        }
        else if (ATTACK_PATTERN.CHANCE_FIRST <= attackCmd.attack_pattern && ATTACK_PATTERN.LEADER_SKILL_SMASHING_SECOND >= attackCmd.attack_pattern)
        {
            // The range test above relies on the declared order of ATTACK_PATTERN: every value
            // from CHANCE_FIRST to LEADER_SKILL_SMASHING_SECOND lands here. The CHANCE_* patterns
            // show no status message.
            switch (attackCmd.attack_pattern)
            {
                case ATTACK_PATTERN.CHANCE_FIRST:
                case ATTACK_PATTERN.CHANCE_SECOND:
                case ATTACK_PATTERN.CHANCE_THIRD:
                case ATTACK_PATTERN.CHANCE_FORTH:
                    break;

                case ATTACK_PATTERN.LEADER_SKILL_FIRST:
                    {
                        _uiMgr.SetStatusMessage(ATTACK_PATTERN.LEADER_SKILL_FIRST);
                        team[attackCmd.team].GetActiveCPlayer().GetActiveChar().ShowChanceEffect(false);
                    }
                    break;

                case ATTACK_PATTERN.LEADER_SKILL_SECOND:
                    {
                        _uiMgr.SetStatusMessage(ATTACK_PATTERN.LEADER_SKILL_SECOND);
                    }
                    break;

                case ATTACK_PATTERN.LEADER_SKILL_THIRD:
                    {
                        _uiMgr.SetStatusMessage(ATTACK_PATTERN.LEADER_SKILL_THIRD);
                    }
                    break;

                case ATTACK_PATTERN.LEADER_SKILL_FORTH:
                    {
                        _uiMgr.SetStatusMessage(ATTACK_PATTERN.LEADER_SKILL_FORTH);
                    }
                    break;

                case ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST:
                    {
                        _uiMgr.SetStatusMessage(ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST);
                    }
                    break;

                case ATTACK_PATTERN.LEADER_SKILL_SMASHING_SECOND:
                    {
                        _uiMgr.SetStatusMessage(ATTACK_PATTERN.LEADER_SKILL_SMASHING_SECOND);
                    }
                    break;
            }
            yield return StartCoroutine(HitTheBall(attackCmd));

            // Only the second leader-skill steps start the rigidity effect, and only after
            // HitTheBall reports the ball action running.
            if (attackCmd.attack_pattern == ATTACK_PATTERN.LEADER_SKILL_SECOND)
            {
                TimeManager.instance.StartRigidity(GlobalVariable.fx_leaerskill_defence_value,
                    GlobalVariable.fx_leaerskill_defence_dTime, GlobalVariable._leaerskill_defence_easeType);
            }
            else if (attackCmd.attack_pattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_SECOND)
            {
                TimeManager.instance.StartRigidity(GlobalVariable.fx_leaerskill_defence_value,
                    GlobalVariable.fx_leaerskill_defence_dTime, GlobalVariable._leaerskill_defence_easeType);
            }
        }
        else
        {
            yield return StartCoroutine(HitTheBall(attackCmd));

            // Status text is skipped for the serve (seq 0). A team in chance shows the chance
            // banner, which takes priority over the match-point message.
            if (attackCmd.seq != 0)
            {
                // 찬스볼은 이전에 표시
                if (team[attackCmd.team].isChance)
                {
                    _uiMgr.ShowChanceStart();
                }
                else if (!IsMatchPoint())
                {
                    _uiMgr.SetStatusMessage(ATTACK_PATTERN.NORMAL);
                }
                else
                {
                    _uiMgr.SetStatusMessage(ATTACK_PATTERN.MATCH_POINT);
                }
            }
            // Relies on JUDGEMENT order: PERFECT or any value declared after it counts. Combined
            // with ball_ratio of at least 0.85, a ratio of 0.9 with PERFECT triggers the effect
            // and 0.84 does not.
            if (attackCmd.ball_ratio >= 0.85f && attackCmd.judge >= JUDGEMENT.PERFECT)
            {
                TimeManager.instance.StartRigidity(GlobalVariable.fx_perfect_value, GlobalVariable.fx_perfect_dTime, GlobalVariable.perfect_easeType);
            }
        }

        ChancePointFx(attackCmd);

        if (null != bgm)
        {
            bgm.volume = bgmMax;
            bgm.UnPause();
        }

        // Only the scoring states pass true. For a serve, both SpeedRestore and the wait are
        // skipped.
        if (isWaitBallTime2Late)
        {
            if (attackCmd.seq != 0)
            {
                _ballMgr.SpeedRestore();

                // Relies on BALL_STATE order and polls every frame with no time limit.
                while (_ballMgr.ballState < BALL_STATE.TIME2LATE)
                {
                    yield return null;
                }
            }
        }

        // The judgement appears only after any wait, so in scoring states it shows once the ball
        // is late.
        ShowJudge(attackCmd);

        if (null != action)
        {
            action(attackCmd.attack_pattern);
        }
    }
    // 상대 턴으로 변경.
    public IEnumerator StateTurnChange(ReqUserAttack prev_attackCmd, TEAM _attackTeam, ATTACK_PATTERN attack_pattern, Action<ReqUserAttack> action)
    {

        // Builds the answering shot: _attackTeam is the side now hitting, and prev_attackCmd came
        // from its opponent. It waits until the ball reaches TIME2DECISION2, opens input, collects
        // the command and passes it to action.
        TEAM prev_attackTeam = Team.GetOther(_attackTeam);

        // After a serve (seq 0), the serve message is replaced by the serve-start banner.
        if (prev_attackCmd.seq == 0)
        {
            _uiMgr.HideServeMsg();
            _uiMgr.ShowServeStart();
        }

        // An opposing PVP side's shot is not built here; the coroutine ends without calling
        // action.
        if (GameManager.instance.gameType == GAME_TYPE.PVP && !team[_attackTeam].isMyTeam)
        {
            yield break;
        }
        while (_ballMgr.ballState < BALL_STATE.TIME2DECISION2)
        {

            yield return null;
        }

        ReqUserAttack attackCmd = new ReqUserAttack();
        attackCmd.team = _attackTeam;
        // seq counts shots in the rally: the serve is 0, the first return 1, and so on.
        attackCmd.seq = prev_attackCmd.seq + 1;

        P_POSITION prev_ball_position = prev_attackCmd.ball_position;
        attackCmd.prev_attack_pattern = prev_attackCmd.attack_pattern;
        attackCmd.prev_ball_position = prev_ball_position;

        // The required stroke follows where the previous shot landed relative to this side's
        // active character; see GetRequireDirection.
        P_DIRECTION require_direction = GetRequireDirection(prev_attackCmd, _attackTeam);
        ShowInputControl(attackCmd, prev_ball_position, require_direction);
        yield return StartCoroutine(GetAttackCmd(attackCmd, prev_attackCmd, false, team[_attackTeam], require_direction));

        if (null != action)
        {
            action(attackCmd);
        }
    }

    // 스코어.
    void StateAddScore(TEAM successTeam, Action action)
    {
        // Ends a point. It stops the ball, effects and input, offers a character change when the
        // local player has at least three characters, plays success or fail on the local team and
        // shows the score. action is not called here but later, from the character's state
        // callback.
        Team _myTeam = GameManager.instance.GetMyTeam();
        Team _enemyTeam = team[Team.GetOther(_myTeam.teamSide)];

        // Registered before Success or Fail below, so it is in place when that animation reports.
        // It runs action on the first SUCCESS or FAIL state it receives and then removes itself,
        // so CmdResult goes out once per point.
        _myTeam.GetActiveCPlayer().GetActiveChar().stateFinish =
            (CharacterBase.STATE state) => {
                if (state == CharacterBase.STATE.SUCCESS ||
                    state == CharacterBase.STATE.FAIL)
                {
                    if (null != action)
                    {
                        action();
                    }
                    _myTeam.GetActiveCPlayer().GetActiveChar().stateFinish = null;
                }
            };

        if (null != bgm)
        {
            bgm.volume = bgmMin;
        }

        _ballMgr.StopAttackBall();

        _uiMgr.ShowTopUI(false);
        _uiMgr.ClimaxEffect(false, true);
        inputController.Show(false, InGame_HitController.State.Basic, true);

        foreach (KeyValuePair<TEAM, Team> info in team)
        {
            info.Value.TurnChanceEffectOff();
            info.Value.TurnTriggerEffectOff();

            info.Value.TurnChargeEffectOff();
            info.Value.TurnPerfectEffectOff();
        }

        _uiMgr.ClearMsg();
        _uiMgr.SetDisable();
        _uiMgr.ClearScoreUI();

        // EventAddScore is raised before teamScore is read for the score display below.
        InGameScheduler.instance.EventAddScore();
        int iCharCount = _myTeam.GetActiveCPlayer().GetCharCount();
        // With fewer than three characters the change panel is hidden. With three or more, switch
        // candidates and any automatic swap suggestion are filled in before the panel opens, with
        // the PVE flag passed through.
        if (iCharCount >= 3)
        {
            ShowSwitchCandidates(_myTeam.GetActiveCPlayer());
            string pAutoChar = AutoChangeCharCheck();
            _uiMgr.SetAutoCharChange(pAutoChar);
            _uiMgr.ShowCharChange(true, GameManager.instance.gameType == GAME_TYPE.PVE ? true : false);
        }
        else
        {
            _uiMgr.ShowCharChange(false, false);
        }

        // The score pop-up is shown from the winner's side, using the winner's entry in teamScore.
        _uiMgr.Score(team[successTeam].isMyTeam, teamScore[successTeam]);

        // 성공했을때.
        if (successTeam == _myTeam.teamSide)
        {
            _myTeam.Success();
            UI_InGameManager.instance.rally = false;
            Vibration.Cancel();
        }
        else
        {
            _myTeam.Fail();
            UI_InGameManager.instance.rally = false;
            Vibration.Cancel();
        }

        _cameraMgr.SetPosSuccess();

        // ShowScore takes the local side's score first; for example, local TEAM.B at 3 with TEAM.A
        // at 5 passes 3, 5 and whether TEAM.B won.
        if (team[TEAM.A].isMyTeam)
            _uiMgr.ShowScore(teamScore[TEAM.A], teamScore[TEAM.B], successTeam == TEAM.A);
        else
            _uiMgr.ShowScore(teamScore[TEAM.B], teamScore[TEAM.A], successTeam == TEAM.B);
        
    }
    // 게임종료.
    void StateGameEnd(TEAM successTeam)
    {
        // Ends the match. It stops vibration, fades the music out, stops the ball and every team
        // effect, and reports the winner's active player to the scheduler. It then shows the
        // victory or defeat banner and starts StateResult.
        Vibration.Cancel();
        print("Vibration Cancel 3");
        VictoryFadeOutBGM();
        _ballMgr.StopAttackBall();
        _uiMgr.ShowTopUI(false);
        _uiMgr.ClimaxEffect(false, true);
        inputController.Show(false, InGame_HitController.State.Basic, true);

        foreach (KeyValuePair<TEAM, Team> info in team)
        {
            info.Value.TurnChanceEffectOff();
            info.Value.TurnCharacterEffectOff();

            info.Value.TurnTriggerEffectOff();
            info.Value.TurnChargeEffectOff();
            info.Value.TurnPerfectEffectOff();
        }

        InGameScheduler.instance.EventEnd(team[successTeam].GetActiveCPlayer());

        _uiMgr.ClearMsg();
        _uiMgr.SetDisable();
        _uiMgr.Score(team[successTeam].isMyTeam, teamScore[successTeam]);

        TEAM winTeam = successTeam;

        _cameraMgr.SetPosVictory(true);

        bool bWin = false;
        // When the winner is not the local team, the defeat banner names the winner and the other
        // side plays Fail. Otherwise the winner plays Victory and bWin becomes true.
        if (!team[winTeam].isMyTeam)
        {
            _uiMgr.ShowDefeat(team[winTeam].nameTag);
            team[Team.GetOther(winTeam)].Fail();
        }
        else
        {
            _uiMgr.ShowWinner(team[winTeam].nameTag);
            team[winTeam].Victory();
            bWin = true;
        }
       
        StateResult(bWin);  
    }
    /// <summary>
    /// Hit the ball project methods
    /// </summary>
    /// <param name="action"></param>
    IEnumerator HitTheBall(ReqUserAttack action)
    {
        // Starts the swing and ball flight for one command, then waits frame by frame until
        // BallManager reports its action running. A late failure skips the swing and forces the
        // ball action directly.
        if(action.judge == JUDGEMENT.FAIL && action.fail_reason.Equals(JUDGEMENT_FAIL.LATE) )
        {
            _ballMgr.ForceRunAction();
        }
        else
        {
            // Attack returns a pet name. When that name contains the active character's id, the
            // character-specific animation is used; otherwise the name "normal" is used.
            string attackPetName = team[action.team].GetActiveCPlayer().Attack(action, action.attack_pattern);            
            string attackAnimationName = (attackPetName.IndexOf(team[action.team].GetActiveCPlayer().GetActiveChar().char_Id) >= 0) ?
                                          team[action.team].GetActiveCPlayer().GetActiveChar().char_Id : "normal";

            // The ball flies from the attacker's position at prev_ball_position to the opponent's
            // position at ball_position, at the attacking team's current ball speed.
            _ballMgr.AttackBallReady(action.team, attackAnimationName, attackPetName, _table.GetAtkPosition(action.team, action.prev_ball_position),
                                      _table.GetAtkPosition(Team.GetOther(action.team), action.ball_position),
                                      team[action.team].ballspeed_now, action.judge, action.fail_reason);
        }

        // There is no time limit; the coroutine ends only when getRunAction turns true.
        while (!_ballMgr.getRunAction)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Match point is reached when either side is one point short of victoryPoint. For example,
    /// with a victoryPoint of 11, a score of 10 for either team returns true.
    /// </summary>
    bool IsMatchPoint()
    {
        if (teamScore[TEAM.A] == GlobalVariable.victoryPoint - 1 ||
            teamScore[TEAM.B] == GlobalVariable.victoryPoint - 1)
        {
            return true;
        }

        return false;
    }
    void ShowJudge(ReqUserAttack attackCmd)
    {
        // For rally shots the judgement is shown for both teams, but vibration and the perfect-hit
        // effect only for the local team. A local serve instead moves the camera left and plays
        // the serve vibration, and an opposing serve shows nothing.
        if (attackCmd.seq != 0)
        {
            if (team[attackCmd.team].isMyTeam)
            {
                Vibration.Cancel();
                switch (attackCmd.judge)
                {
                    case JUDGEMENT.PERFECT:
                        Vibration.VibratePlay(Vibration.VibrationType.Perfect);
                        team[attackCmd.team].GetActiveCPlayer().GetActiveChar().ShowPerfectHitEffect(true);
                        break;
                    case JUDGEMENT.GREAT:
                        Vibration.VibratePlay(Vibration.VibrationType.Great);
                        break;
                    case JUDGEMENT.GOOD:
                        Vibration.VibratePlay(Vibration.VibrationType.Good);
                        break;
                }
            }
            _uiMgr.ShowJudge(team[attackCmd.team].isMyTeam, attackCmd.judge, attackCmd.fact);

        }
        else if (attackCmd.seq == 0 && team[attackCmd.team].isMyTeam)
        {
            if (null != _cameraMgr)
            {
                _cameraMgr.SetPosLeft(0.1f, CameraMamanger.State.Linear);
            }
            Vibration.Cancel();
            Vibration.VibratePlay(Vibration.VibrationType.SERVE_COMMAND);
        }
    }
    /// <summary>
    /// A team out of chance has its chance effects turned off; a team in chance shows the effect on
    /// its active character. The chance-point gauge is then updated, and its callback toggles the
    /// camera and climax effects.
    /// </summary>
    void ChancePointFx(ReqUserAttack attackCmd)
    {
        if (!team[attackCmd.team].isChance)
        {
            team[attackCmd.team].TurnChanceEffectOff();
        }
        else
        {
            team[attackCmd.team].GetActiveCPlayer().GetActiveChar().ShowChanceEffect(true);
        }

        // Copied into a local so the callback uses this command's ball position even if it runs
        // later.
        P_POSITION position = attackCmd.ball_position;
        _uiMgr.ChancePoint(team[attackCmd.team].isMyTeam, team[attackCmd.team].chancePoint, (bool isOn) =>
        {
            _cameraMgr.DoCameraFx(isOn, position, GlobalVariable.camera_blendTime, CameraMamanger.State.Linear);
            _uiMgr.ClimaxEffect(isOn);
        });
    }

    /// <summary>
    /// Plain accessors for the fields the serve and rally states read on entry; none of them starts
    /// a transition.
    /// </summary>
    public void SetAttackTeam(TEAM attackTeam)
    {
        this.attackTeam = attackTeam;
    }
    public TEAM GetAttackTeam()
    {
        return attackTeam;
    }
    public int GetAttackPlayer()
    {
        return player_slot;
    }
    public void SetAttackPlayer(int player_slot)
    {
        this.player_slot = player_slot;
    }

    public TEAM GetSuccessTeam()
    {
        return successTeam;
    }
    /// <summary>
    /// Switches the first local-team member whose slot matches to charID and points the skill
    /// buttons at the new character. If no slot matches, nothing changes.
    /// </summary>
    public void SwitchMyCharacter(int player_slot, string charID)
    {
        Team my = GameManager.instance.GetMyTeam();

        foreach (ClientPlayer player in my.members)
        {
            if (player.slot == player_slot)
            {
                player.SwitchIngameCharacter(charID, _table);

                inputController.SetSkillSlot(player.GetActiveChar());
                break;
            }
        }
    }
    /// <summary>
    /// The shield type defaults to ShieldTouch before the lookup. A missing Data_CharacterInfo row
    /// or an unlisted leaderskill_shield string therefore leaves ShieldTouch in place.
    /// </summary>
    public void SetLeaderSkilSheild(string pCharId)
    {
        if (null != inputController)
        {
            Data_CharacterInfo data = DataManager.Instance.GetData<Data_CharacterInfo>(pCharId);
            inputController._leaderSkillShieldType = leaderSkillShieldType.ShieldTouch;
            if (data != null)
            {
                switch (data.leaderskill_shield)
                {
                    case "ShieldTouch":
                        inputController._leaderSkillShieldType = leaderSkillShieldType.ShieldTouch;
                        break;
                    case "ShieldDrawOnce":
                        inputController._leaderSkillShieldType = leaderSkillShieldType.ShieldDrawOnce;
                        break;
                    case "ShieldTab":
                        inputController._leaderSkillShieldType = leaderSkillShieldType.ShieldTab;
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Works like SwitchMyCharacter for the opposing team, but leaves the skill buttons alone.
    /// </summary>
    public void SwitchEnemyCharacter(int player_slot, string charID)
    {
        Team com = GameManager.instance.GetOtherTeam();

        foreach (ClientPlayer player in com.members)
        {
            if (player.slot == player_slot)
            {
                player.SwitchIngameCharacter(charID, _table);

                break;
            }
        }
    }
    /// <summary>
    /// Prepares the hit controller for the next shot of the side in attackCmd. For the local team
    /// it resets skill availability, sets the serve flag, start position, character side and
    /// required stroke, and picks the input mode. For the other side it hides input.
    /// </summary>
    void ShowInputControl(ReqUserAttack attackCmd, P_POSITION prev_ball_position, P_DIRECTION requireDirection)
    {
        //Wait for user input
        bool isRally = team[TEAM.A].isChance && team[TEAM.B].isChance ? true : false;
        // A rally is when both teams are in chance at the same time.
        if (isRally)
        {
            _uiMgr.ShowRally();
        }

        if (team[attackCmd.team].isMyTeam)
        {
            // Skill flags are cleared first, so only the skills re-enabled below can be used on
            // this shot.
            if (inputController.isSkillEnable != null)
            {
                Array.Clear(inputController.isSkillEnable, 0, inputController.isSkillEnable.Length);
            }
            bool isChance = team[attackCmd.team].isChance;
            // Serves check skills 0 and 3, mapped to FOREHAND_ATTACK and BACKHAND_ATTACK; rally
            // shots check 1, 2, 4 and 5. A skill is enabled when its chance_point_rate does not
            // exceed the team's chancePoint: a rate of 30 with 45 points enables it, a rate of 50
            // does not.
            if (attackCmd.seq == 0)
            {
                if (!team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[0].IsNull())
                {
                    SkillEntry skill = team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[0];
                    inputController.isSkillEnable[(int)SKILL_TYPE.FOREHAND_ATTACK]
                        = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
                }

                if (!team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[3].IsNull())
                {
                    SkillEntry skill = team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[3];
                    inputController.isSkillEnable[(int)SKILL_TYPE.BACKHAND_ATTACK]
                        = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
                }
            }
            else
            {
                if (!team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[1].IsNull())
                {
                    SkillEntry skill = team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[1];
                    inputController.isSkillEnable[(int)SKILL_TYPE.FOREHAND_ATTACK_UP2_FRONT]
                        = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
                }
                if (!team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[2].IsNull())
                {
                    SkillEntry skill = team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[2];
                    inputController.isSkillEnable[(int)SKILL_TYPE.FOREHAND_ATTACK_DOWN]
                        = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
                }

                if (!team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[4].IsNull())
                {
                    SkillEntry skill = team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[4];
                    inputController.isSkillEnable[(int)SKILL_TYPE.BACKHAND_ATTACK_UP2_FRONT]
                        = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
                }
                if (!team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[5].IsNull())
                {
                    SkillEntry skill = team[GetAttackTeam()].GetActiveCPlayer().GetActiveChar().skills[5];
                    inputController.isSkillEnable[(int)SKILL_TYPE.BACKHAND_ATTACK_DOWN]
                        = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
                }
            }

            inputController.isServe = attackCmd.seq == 0 ? true : false;
            // Serve input starts at the centre; any other shot starts where the previous shot
            // landed.
            inputController.position = attackCmd.seq == 0 ? P_POSITION.CENTER : prev_ball_position;
            inputController.positionCharacter = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().position;
            inputController.requireDirection = requireDirection;

            // Mode priority is leader-skill defence, then rally, then leader-skill attack, else
            // Basic. Entering leader-skill defence also adds one to the team's defence count.
            InGame_HitController.State state = InGame_HitController.State.Basic;
            if (IsLeaderskillAttacked(attackCmd))
            {
                state = InGame_HitController.State.LeaderSkillDef;
                ++team[attackCmd.team].leaderSkillDefenceCount;
            }
            else if (isRally)
            {
                state = InGame_HitController.State.Rally;
            }
            else if (IsLeaderskillAttack(attackCmd, attackCmd.team))
            {
                state = InGame_HitController.State.LeaderSkillAtk;
            }
            inputController.Show(true, state, false);
        }
        else
        {
            // Input is hidden whenever the opposing side is the one acting.
            inputController.Show(false, InGame_HitController.State.Basic);
        }
    }
    /// <summary>
    /// True when the previous shot opened a leader skill (LEADER_SKILL_FIRST or
    /// LEADER_SKILL_SMASHING_FIRST), which makes this shot a leader-skill defence.
    /// </summary>
    bool IsLeaderskillAttacked(ReqUserAttack attackCmd)
    {
        return attackCmd.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_FIRST || attackCmd.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST;
    }
    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the result is true when the team is in chance after a
    /// NORMAL shot. It is also true after any CHANCE_SECOND shot, whatever the chance state.
    /// </summary>
    bool IsLeaderskillAttack(ReqUserAttack attackCmd, TEAM teamSide)
    {
        return team[teamSide].isChance && attackCmd.prev_attack_pattern == ATTACK_PATTERN.NORMAL || attackCmd.prev_attack_pattern == ATTACK_PATTERN.CHANCE_SECOND;
    }
    /// <summary>
    /// For a character on LEFT, a ball to CENTER or RIGHT needs FOREHAND and anything else
    /// BACKHAND. For any other side, a ball to CENTER or LEFT needs BACKHAND and anything else
    /// FOREHAND. For example, a character at RIGHT with the ball at CENTER needs BACKHAND.
    /// </summary>
    P_DIRECTION GetRequireDirection(ReqUserAttack before, TEAM _attackTeam)
    {
        return team[_attackTeam].GetActiveCPlayer().GetActiveChar().position == P_POSITION.LEFT ?
                                             before.ball_position == P_POSITION.CENTER || before.ball_position == P_POSITION.RIGHT ?
                                             P_DIRECTION.FOREHAND : P_DIRECTION.BACKHAND :
                                             before.ball_position == P_POSITION.CENTER || before.ball_position == P_POSITION.LEFT ?
                                             P_DIRECTION.BACKHAND : P_DIRECTION.FOREHAND;
    }
    public void ReMatch()
    {
    }
    /// <summary>
    /// Sends the change request through the scheduler, always for player slot 0 of teamSide.
    /// </summary>
    public void CharReplace(TEAM teamSide, string charID, bool isAdd)
    {
        InGameScheduler.instance.CmdChangeChar(teamSide, 0, charID, isAdd);
    }

    /// <summary>
    /// Scans the player's character instances, skipping the active one and empty entries. The first
    /// match fills char1 and the left panel; every later match overwrites char2 and the right
    /// panel. With four instances and index 1 active, char1 is index 0 and char2 ends as index 3.
    /// </summary>
    public void ShowSwitchCandidates(ClientPlayer myPlayer)
    {
        string char1 = null;
        string char2 = null;

        for (int i = 0; i < myPlayer.charsInstances.Length; ++i)
        {
            if (i != myPlayer.activeCharIdx && myPlayer.charsInstances[i] != null)
            {
                if (String.IsNullOrEmpty(char1))
                {
                    char1 = myPlayer.charsInstances[i].char_Id;
                    if (_uiMgr != null)
                    {
                        _uiMgr.SetScoreEnableLeft(myPlayer.charsInstances[i]);
                    }
                }
                else
                {
                    char2 = myPlayer.charsInstances[i].char_Id;
                    if (_uiMgr != null)
                    {
                        _uiMgr.SetScoreEnableRight(myPlayer.charsInstances[i]);
                    }
                }
            }
        }
        if (_uiMgr != null)
        {
            _uiMgr.SetPlayerSwitch(char1, char2);
        }
    }
    /// <summary>
    /// Tweens the music volume toward 0 for the end of the match.
    /// </summary>
    void VictoryFadeOutBGM()
    {
        if (null != bgm)
        {            
            EANumberTween tween = EANumberTween.Start(bgm.volume, 0, 1f, 1.5f);
            tween.onUpdate = (e) =>
            {
                // Writes stop once the volume has reached 0, so the tween cannot raise it again.
                if (0.0f < bgm.volume)
                {
                    bgm.volume = e.number;
                }
            };
        }
    }
    /// <summary>
    /// After resultShowUpDelay, builds the result-screen parameters from both active players. PVE
    /// reports the live event result and PVP league matches report the league result, each opening
    /// the result UI from its callback; league play with fewer than three characters skips the
    /// request.
    /// </summary>
    void StateResult(bool bWin)
    {
        CoroutineUtil.WaitForSeconds(this, GlobalVariable.resultShowUpDelay, () =>
        {
            TEAM myTeam = GameManager.instance.GetMyTeamSide();
            TEAM otherTeam = Team.GetOther(myTeam);

            InGameResultUiParam p = new InGameResultUiParam();
            p.bWin = bWin;
            p.myTeam = myTeam;
            // ScoreA and ScoreB are the local side then the opponent, not TEAM.A then TEAM.B.
            p.ScoreA = teamScore[myTeam];
            p.ScoreB = teamScore[otherTeam];
            p.gameType = GameManager.instance.gameType;
            p.charCount = team[myTeam].GetActiveCPlayer().GetCharCount();
            p.firstexp = Singleton<GameInstance>.instance.myInfo.exp;

            p.playerName = team[myTeam].GetActiveCPlayer().playerName;
            p.enemyName = team[otherTeam].GetActiveCPlayer().playerName;

            // This is the same list object as the field, not a copy, so clearing it below also
            // clears playerResultList.
            p.playerResultList = playerResultList;

            p.playerLevel = (int)GameUtil.CaculatePower(team[myTeam].GetActivePlayer().playerInfo);
            p.enemyLevel = (int)GameUtil.CaculatePower(team[otherTeam].GetActivePlayer().playerInfo);
            p.player_club_id = team[myTeam].GetActivePlayer().playerInfo.club_summary.club_icon_id;
            p.player_club_name = team[myTeam].GetActivePlayer().playerInfo.club_summary.club_nick;
            p.enemy_club_id = team[otherTeam].GetActivePlayer().playerInfo.club_summary.club_icon_id;
            p.enemy_club_name = team[otherTeam].GetActivePlayer().playerInfo.club_summary.club_nick;
            if (GameManager.instance.gameType == GAME_TYPE.PVE)
            {
                P_LiveEventResult.Req req = new P_LiveEventResult.Req();
                req.live_id = GameManager.instance.live_id;
                // Picks the local team's entry from playerResultList; its judgement counts are
                // sent to the server.
                GameUserResult userRes = playerResultList.Find((GameUserResult s) => { return s.teamSide == myTeam; });
                req.judgementCnt = userRes.judgementCnt;
                req.isWin = bWin;
                req.useScore = p.ScoreA;
                req.enemyScore = p.ScoreB;
                NetInterfaceApi.instance.LiveEventResult(req, (P_LiveEventResult.ResCallback res) =>
                {
                    // EC_NEED_UPGRADE shows a one-button popup whose confirm opens the store page,
                    // and the result screen is not opened.
                    if (res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                    {
                        Popup.OneButton popup = new Popup.OneButton();
                        popup.Title = "UI_VersionUpdate ";
                        popup.Message = "Sys_popup_versionUpdate";
                        popup.Monetary = null;
                        popup.FirstBtn_Txt = "UI_Confirm";
                        popup.Popup(ok =>
                        {
                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                        });
                        PopupManager.Instance.Push(popup, true);
                    }
                    else
                    {
                        p.live_Id = GameManager.instance.live_id;
                        p.live_addGold = res.addGold;
                        p.reward_item = res.reward_item;
                        ActiveResultUi(p);
                    }
                });
            }
            else
            {
                var leaugeReq = new P_LeagueResult.Req();
                // win_team carries the winner's TEAM value as an int.
                leaugeReq.win_team = (int)(bWin ? myTeam : otherTeam);
                leaugeReq.score_A = p.ScoreA;
                leaugeReq.score_B = p.ScoreB;
                leaugeReq.userLeagueInfoList = leagueResultList;
                // League results are sent only when the local player has at least three
                // characters; otherwise the result screen opens with local data only.
                if (p.charCount >= 3)
                {
                    NetInterfaceApi.instance.LeagueResult(leaugeReq, (P_LeagueResult.ResCallback res) =>
                    {
                        if (res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            Popup.OneButton popup = new Popup.OneButton();
                            popup.Title = "UI_VersionUpdate ";
                            popup.Message = "Sys_popup_versionUpdate";
                            popup.Monetary = null;
                            popup.FirstBtn_Txt = "UI_Confirm";
                            popup.Popup(ok =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                            });
                            PopupManager.Instance.Push(popup, true);
                        }
                        else
                        {
                            p.reward_item = res.reward_item;
                            // The server's result_info replaces all local result entries before
                            // the screen is shown.
                            p.playerResultList.Clear();
                            p.playerResultList.Add(res.result_info);
                            ActiveResultUi(p);
                        }
                    });
                }
                else
                {
                    ActiveResultUi(p);
                }
            }
        });
    }
    /// <summary>
    /// Opens the result screen and maps its button id to a destination. GotoLive, GotoShop and
    /// GotoTeamInfo queue a LobbyEvent that opens their screen and then call StateCleanUP; GotoMain
    /// only calls StateCleanUP. Any other id does nothing.
    /// </summary>
    void ActiveResultUi(InGameResultUiParam p)
    {
        UIManager.instance.ActiveUi(UiId.UIInGameResultUi, p, true, false).SetResultCb((InGameResultUiResult r) =>
        {
            if (r.btId == "GotoLive")
            {
                LobbyManager.LobbyEvent lobbyEvent = new LobbyManager.LobbyEvent();
                lobbyEvent._event = LobbyManager.LobbyEventState.eUiOpen;
                lobbyEvent.action = () =>
                {
                    UIManager.instance.ActiveUi(UiId.UISectionLiveManagement, new UISectionLiveUiParam(false), true, false);
                };
                // The event is queued before StateCleanUP runs, so it is already waiting in
                // LobbyManager's queue.
                LobbyManager._LobbyEventQueue.Enqueue(lobbyEvent);
                GameManager.instance.StateCleanUP();
            }
            if (r.btId == "GotoMain")
            {
                GameManager.instance.StateCleanUP();
            }
            if (r.btId == "GotoShop")
            {
                GotoShop();
            }
            if (r.btId == "GotoTeamInfo")
            {
                GotoTeamInfo();
            }
        });
    }
    void GotoShop()
    {
        LobbyManager.LobbyEvent lobbyEvent = new LobbyManager.LobbyEvent();
        lobbyEvent._event = LobbyManager.LobbyEventState.eUiOpen;
        lobbyEvent.action = () =>
        {
            UIManager.instance.ActiveUi(UiId.UISectionShopManagement, null, true, false);
        };
        LobbyManager._LobbyEventQueue.Enqueue(lobbyEvent);
        GameManager.instance.StateCleanUP();
    }
    void GotoTeamInfo()
    {
        LobbyManager.LobbyEvent lobbyEvent = new LobbyManager.LobbyEvent();
        lobbyEvent._event = LobbyManager.LobbyEventState.eUiOpen;
        lobbyEvent.action = () =>
        {
            // If the team screen returns a character id, that character's management screen is
            // opened next with the returned details.
            UIManager.instance.ActiveUi(UiId.UISectionTeamManagement, null, true, false).SetResultCb((UISectionTeamUiResult r) =>
            {
                if (!String.IsNullOrEmpty(r.char_id))
                {
                    UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement, new UISectionCharUiParam(r.char_id, r.ci, r.char_info), true, false);
                }
            });
        };
        LobbyManager._LobbyEventQueue.Enqueue(lobbyEvent);
        GameManager.instance.StateCleanUP();
    }

    /// <summary>
    /// ATTACK Flow
    /// </summary>
    IEnumerator GetAttackCmd(ReqUserAttack attackCmd, ReqUserAttack prev_attackCmd, bool pIsServe, Team pTeam, P_DIRECTION pRequireDirection)
    {
        // Fills attackCmd from the source that controls the active player, with scheduler events
        // raised before and after input. An opposing cut-scene still running afterwards is ended.
        InGameScheduler.instance.EventInputBefore(pTeam.GetActiveCPlayer());

        // USER follows the hit controller unless isSimulateMode routes it through the AI. AI and
        // REMOTE have their own paths, and any other decision state leaves attackCmd unchanged.
        if (pTeam.GetActivePlayer().playerDecision == PLAYER_DECISION_STATE.USER)
        {
            if (!isSimulateMode)
            {
                yield return StartCoroutine(GetAttackCmdFromController(attackCmd, pIsServe, pTeam, pRequireDirection));
            }
            else
            {
                yield return StartCoroutine(GetAttackCmdFromAI(attackCmd, prev_attackCmd, pIsServe, pTeam, pRequireDirection));
            }
        }
        else if (pTeam.GetActivePlayer().playerDecision == PLAYER_DECISION_STATE.AI)
        {
            yield return StartCoroutine(GetAttackCmdFromAI(attackCmd, prev_attackCmd, pIsServe, pTeam, pRequireDirection));
        }
        else if (pTeam.GetActivePlayer().playerDecision == PLAYER_DECISION_STATE.REMOTE)
        {
            yield return StartCoroutine(GetAttackCmdFromData(attackCmd, prev_attackCmd, pIsServe, pTeam, pRequireDirection));
        }
        InGameScheduler.instance.EventInputAfter(pTeam.GetActiveCPlayer());

        if (!pTeam.isMyTeam && CameraMamanger.instance.IsCutSceneEnable())
        {
            CameraMamanger.instance.cutSceneEnd();
        }
    }
    #region [InputController에서 값 받아오기]
    /// <summary>
    /// Waits for the local player's input in one of three modes, then copies the controller result
    /// into attackCmd, or records a late failure if no judgement arrived. The countdown and the
    /// input are hidden afterwards.
    /// </summary>
    IEnumerator GetAttackCmdFromController(ReqUserAttack attackCmd, bool pIsServe, Team pTeam ,P_DIRECTION pRequireDirection)
    {
        if (pIsServe)
        {
            float startTime = Time.time;
            
            while (Time.time - startTime <= GlobalVariable.serveMaxWait && !inputController.isJudged)
            {
                if(Time.time - startTime >= GlobalVariable.serveWaitCountShow)
                {
                    // The countdown shows whole units left plus one, truncated: with serveMaxWait
                    // 10 and 7.4 elapsed, 10 - 7.4 + 1 = 3.6 shows 3.
                    _uiMgr.ServeCountDown((int)(startTime- Time.time + GlobalVariable.serveMaxWait + 1f));
                }
                yield return new WaitForEndOfFrame();
            }                
        }
        else if (!IsLeaderskillAttacked(attackCmd))
        {
            float startTime = Time.time;
            float ballTime = _ballMgr.GetBallLength() + GlobalVariable.ballDelayTime;
            
            // Ends as soon as the controller has judged. Otherwise it times out only when both the
            // ball's judge value has passed 1 and ballTime (ball length plus ballDelayTime) has
            // elapsed.
            while ((_ballMgr.ballJudgeValue <= 1 || Time.time - startTime <= ballTime) && !inputController.isJudged)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else//리더스킬 방어 하면 다른 판을 기다림
        {
            // A leader-skill defence has no time-out here; it waits until the controller judges.
            while (!inputController.isJudged)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        if (inputController.isJudged)
        {
            if (pIsServe)
            {
                InputControllerServe(attackCmd, pTeam);
            }
            else if (IsLeaderskillAttacked(attackCmd))
            {
                LeaderSkillApply(pTeam, attackCmd);
            }
            else
            {
                InputControllerNormal(attackCmd, pRequireDirection, pTeam);
            }
        }
        else
        {
            // No judgement in time counts as a late failure with no skill and no leader-skill
            // attack.
            attackCmd.judge = JUDGEMENT.FAIL;
            attackCmd.judge_time = JUDGEMENT_TIME.AFTER;
            attackCmd.judge_direction = P_DIRECTION.FOREHAND;
            attackCmd.fail_reason = JUDGEMENT_FAIL.LATE;
            attackCmd.isSkillIndex = -1;
            attackCmd.isLeaderSkillAttack = false;
        }
        _uiMgr.HideServeCountDown();
        inputController.Show(false, InGame_HitController.State.Basic);
    }
    #endregion
    #region AI로 결정
    /// <summary>
    /// Asks the active player's simulator for a shot using AIParamSetting's inputs plus the
    /// opponent's last shot, copies the result into attackCmd, and times the action against the
    /// ball with AI_Action. For rally shots it then runs the character's post-judgement.
    /// </summary>
    IEnumerator GetAttackCmdFromAI(ReqUserAttack attackCmd, ReqUserAttack prev_attackCmd, bool pIsServe, Team pTeam, P_DIRECTION pRequireDirection)
    {
        AIParam param = new AIParam();
        AIParamSetting(attackCmd, param);
        if (!pIsServe)
        {
            // prev_attackCmd is read only for rally shots; a serve passes null.
            param.otherTeamJudgement = prev_attackCmd.judge;
            param.otherTeamPattern = prev_attackCmd.attack_pattern;
        }
        param.require_direction = pRequireDirection;

        AIResult result = pTeam.GetActiveCPlayer().simulator.GetAIInfo(param);

        attackCmd.judge = result.judgement;
        attackCmd.judge_direction = result.judge_direction;
        attackCmd.judge_time = result.judge_time;
        attackCmd.isSkillIndex = result.isSkillIndex;
        attackCmd.isLeaderSkillAttack = result.isLeaderSkillAttack;
        attackCmd.ball_ratio = result.ball_ratio;
        // The AI supplies no failure reason, so one of four is drawn at random; for example,
        // Range(0, 4) returning 2 picks DIRECTION.
        attackCmd.fail_reason = attackCmd.judge == JUDGEMENT.FAIL ? new JUDGEMENT_FAIL[] {JUDGEMENT_FAIL.BEFORE, JUDGEMENT_FAIL.AFTER, JUDGEMENT_FAIL.DIRECTION, JUDGEMENT_FAIL.LATE }[UnityEngine.Random.Range(0, 4)] : JUDGEMENT_FAIL.NONE;
        attackCmd.skill_name = attackCmd.isSkillIndex >= 0 ? pTeam.GetActiveCPlayer().GetActiveChar().skills[attackCmd.isSkillIndex].GetSkillName() : string.Empty;

        yield return StartCoroutine(AI_Action(attackCmd, pTeam, pIsServe, prev_attackCmd));
        // For rally shots the character's PostCalculateJudge may change the judgement. A success
        // turned into FAIL is then reported as a DIRECTION failure.
        if (!pIsServe)
        {
            KeyValuePair<JUDGEMENT, JUDGE_FACT> pResult = pTeam.GetActiveCPlayer().GetActiveChar().
                                                          PostCalculateJudge(attackCmd.judge, pTeam.isChance);
            attackCmd.fail_reason = pResult.Key == JUDGEMENT.FAIL && attackCmd.judge != JUDGEMENT.FAIL ? JUDGEMENT_FAIL.DIRECTION : attackCmd.fail_reason;
            attackCmd.judge = pResult.Key;
        }
        // Marks the shared controller as judged so its state matches the AI outcome, then shows
        // the judgement only if the shot belongs to the local team.
        inputController.isJudged = true;
        if (pTeam.isMyTeam)
        {
            inputController.ShowJudge(attackCmd.judge);
        }
        inputController.Show(false, InGame_HitController.State.Basic);
    }
    #endregion
    #region Network로 결정
    /// <summary>
    /// Builds attackCmd from the active player's latest remote broadcast. The copied seq and
    /// attack_pattern replace the locally built values, but attack_pattern is then recomputed by
    /// ChangedAttackPattern after AI_Action has timed the shot.
    /// </summary>
    IEnumerator GetAttackCmdFromData(ReqUserAttack attackCmd, ReqUserAttack prev_attackCmd, bool pIsServe, Team pTeam, P_DIRECTION pRequireDirection)
    {
        Broad2CastAttack remoteAttack = pTeam.GetActiveCPlayer().remoteAttacks_now;

        attackCmd.seq = remoteAttack.attackInfo.seq;
        attackCmd.judge = remoteAttack.attackInfo.judge;
        attackCmd.judge_direction = remoteAttack.attackInfo.judge_direction;
        attackCmd.judge_time = remoteAttack.attackInfo.judge_time;
        attackCmd.isSkillIndex = remoteAttack.attackInfo.isSkillIndex;
        attackCmd.isLeaderSkillAttack = remoteAttack.attackInfo.isLeaderSkillAttack;
        attackCmd.attack_pattern = remoteAttack.attackInfo.attack_pattern;
        attackCmd.ball_ratio = remoteAttack.attackInfo.ball_ratio;
        attackCmd.fail_reason = remoteAttack.attackInfo.fail_reason;
        attackCmd.skill_name = attackCmd.isSkillIndex >= 0 ? pTeam.GetActiveCPlayer().GetActiveChar().skills[attackCmd.isSkillIndex].GetSkillName() : string.Empty;
        // A FAIL without a reason gets a random one, as on the AI path; a reason sent by the
        // remote side is kept.
        attackCmd.fail_reason = attackCmd.judge == JUDGEMENT.FAIL && attackCmd.fail_reason == JUDGEMENT_FAIL.NONE ? new JUDGEMENT_FAIL[] { JUDGEMENT_FAIL.BEFORE, JUDGEMENT_FAIL.AFTER, JUDGEMENT_FAIL.DIRECTION, JUDGEMENT_FAIL.LATE }[UnityEngine.Random.Range(0, 4)] : attackCmd.fail_reason;

        yield return StartCoroutine(AI_Action(attackCmd, pTeam, pIsServe, prev_attackCmd));
        ChangedAttackPattern(attackCmd, this.team);
        inputController.isJudged = true;
        if (pTeam.isMyTeam)
        {
            inputController.ShowJudge(attackCmd.judge);
        }
        inputController.Show(false, InGame_HitController.State.Basic);
    }
    #endregion
    /// <summary>
    /// Derives attack_pattern from both teams' chance state and the previous pattern. Both in
    /// chance gives RALLY, and neither gives SERVE for seq 0 or NORMAL otherwise. With one side in
    /// chance, patterns advance along fixed chains.
    /// </summary>
    public void ChangedAttackPattern(ReqUserAttack action, Dictionary<TEAM, Team> teams)
    {
        TEAM otherTeam = Team.GetOther(action.team);

        bool isScoreZeroZero = teams[action.team].teamScore == 0 && teams[otherTeam].teamScore == 0;
        bool isNormal = action.seq == 0 && !isScoreZeroZero;

        if (teams[action.team].isChance && teams[otherTeam].isChance)
        {
            action.attack_pattern = ATTACK_PATTERN.RALLY;
        }
        else if (teams[action.team].isChance || teams[otherTeam].isChance)
        {
            // Only the chain starts check which team is in chance. For example, A in chance
            // hitting after NORMAL gives CHANCE_FIRST, or LEADER_SKILL_FIRST with a leader-skill
            // attack. B's reply after CHANCE_FIRST gives CHANCE_SECOND, and a leader-skill attack
            // after CHANCE_SECOND gives LEADER_SKILL_SMASHING_FIRST.
            if (teams[action.team].isChance && action.prev_attack_pattern == ATTACK_PATTERN.NORMAL && action.isLeaderSkillAttack)
            {
                action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_FIRST;
            }
            else if (teams[action.team].isChance && action.prev_attack_pattern == ATTACK_PATTERN.NORMAL)
            {
                action.attack_pattern = ATTACK_PATTERN.CHANCE_FIRST;
            }
            else if (action.prev_attack_pattern == ATTACK_PATTERN.CHANCE_FIRST)
            {
                action.attack_pattern = ATTACK_PATTERN.CHANCE_SECOND;
            }
            else if (action.prev_attack_pattern == ATTACK_PATTERN.CHANCE_SECOND && action.isLeaderSkillAttack)
            {
                action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST;
            }
            else if (action.prev_attack_pattern == ATTACK_PATTERN.CHANCE_SECOND)
            {
                action.attack_pattern = ATTACK_PATTERN.CHANCE_THIRD;
            }
            else if (action.prev_attack_pattern == ATTACK_PATTERN.CHANCE_THIRD)
            {
                action.attack_pattern = ATTACK_PATTERN.CHANCE_FORTH;
            }
            else if (action.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_FIRST)
            {
                action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_SECOND;
            }
            else if (action.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_SECOND)
            {
                action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_THIRD;
            }
            else if (action.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_THIRD)
            {
                action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_FORTH;
            }
            else if (action.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST)
            {
                action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_SMASHING_SECOND;
            }
            else
            {
                // Any previous pattern outside the chains, such as a FORTH step, falls back to
                // NORMAL.
                action.attack_pattern = ATTACK_PATTERN.NORMAL;
            }
        }
        else
        {
            action.attack_pattern = action.seq == 0 ? ATTACK_PATTERN.SERVE : ATTACK_PATTERN.NORMAL;
        }
    }
    IEnumerator AI_Action(ReqUserAttack attackCmd, Team pTeam, bool pIsServe, ReqUserAttack prev_attackCmd)
    {
        //캐릭터의 판단을 토대로 액션 결정
        float _time2Wait = _ballMgr.CalcTime2Wait(attackCmd.judge, attackCmd.ball_ratio);
        // Holds the AI or remote shot until the ball reaches its judged timing. A leader-skill
        // defence waits for a successful touch in PVE and for a fixed threshold time in other
        // modes.
        if (!IsLeaderskillAttacked(attackCmd))
        {
            _time2Wait = Mathf.Clamp(_time2Wait, 0.0f, 1.0f);
            // Rounds to four decimal places: 0.123456 / 0.0001 = 1234.56, which rounds to 1235,
            // giving 0.1235.
            _time2Wait = Mathf.Round(_time2Wait / 0.0001f) * 0.0001f;

            float startTime = Time.time;
            float ballTime = _ballMgr.GetBallLength();
            bool bCheckForeHand = false;
            // Waits until the ball's judge value passes the wait point, or until a full ball
            // length of time has elapsed.
            while (_ballMgr.ballJudgeValue <= _time2Wait && Time.time - startTime < ballTime)
            {
                // At most once per shot, a character in ATTACK_READY whose ball ratio reaches
                // attack_animation_ballRatio starts its forehand state toward the previous ball
                // position; serves skip this.
                if (pTeam.GetActiveCPlayer().GetActiveChar().state == CharacterBase.STATE.ATTACK_READY &&
                    attackCmd.ball_ratio >= GlobalVariable.attack_animation_ballRatio &&
                    !pIsServe && !bCheckForeHand)
                {
                    pTeam.GetActiveCPlayer().GetActiveChar().CmdForeHandState(prev_attackCmd.ball_position);
                    bCheckForeHand = true;
                }
                yield return new WaitForEndOfFrame();
            }
        }
        else if (GameManager.instance.gameType == GAME_TYPE.PVE)
        {
            // PVE waits for a successful touch with no time limit after telling the leader-skill
            // group not to limit time.
            inputController.leaderSkillGroup.DoLimitTime(false);
            while (!inputController.leaderSkilltouchSuccess)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            float startTime = Time.time;
            while (Time.time - startTime < GlobalVariable.leaderSkillTouchThresholdTime)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
    void AIParamSetting(ReqUserAttack attackCmd, AIParam param)
    {
        // Uses the same chance-point rule and skill slots as ShowInputControl, but reads
        // everything through attackCmd.team, so the AI sees the skill availability the controller
        // would show.
        param.isMyRally = team[TEAM.A].isChance && team[TEAM.B].isChance ? true : false;

        if (param.isMySkillEnable != null)
        {
            Array.Clear(param.isMySkillEnable, 0, param.isMySkillEnable.Length);
        }
        param.isMyChance = team[attackCmd.team].isChance;
        if (attackCmd.seq == 0)
        {
            if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[0].IsNull())
            {
                SkillEntry skill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[0];
                param.isMySkillEnable[(int)SKILL_TYPE.FOREHAND_ATTACK] 
                    = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
            }

            if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[3].IsNull())
            {
                SkillEntry skill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[3];
                param.isMySkillEnable[(int)SKILL_TYPE.BACKHAND_ATTACK] 
                    = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
            }
        }
        else
        {
            if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[1].IsNull())
            {
                SkillEntry skill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[1];
                param.isMySkillEnable[(int)SKILL_TYPE.FOREHAND_ATTACK_UP2_FRONT] 
                    = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
            }
            if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[2].IsNull())
            {
                SkillEntry skill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[2];
                param.isMySkillEnable[(int)SKILL_TYPE.FOREHAND_ATTACK_DOWN] 
                    = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
            }

            if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[4].IsNull())
            {
                SkillEntry skill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[4];
                param.isMySkillEnable[(int)SKILL_TYPE.BACKHAND_ATTACK_UP2_FRONT] 
                      = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
            }
            if (!team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[5].IsNull())
            {
                SkillEntry skill = team[attackCmd.team].GetActiveCPlayer().GetActiveChar().skills[5];
                param.isMySkillEnable[(int)SKILL_TYPE.BACKHAND_ATTACK_DOWN] 
                    = skill._skillLevelInfo.chance_point_rate <= team[attackCmd.team].chancePoint ? true : false;
            }
        }
        string skill_enable = string.Empty;
        int skillIndex = 0;
        ArrayUtil.ForEach(param.isMySkillEnable, (x) => {

            skill_enable += ((SKILL_TYPE)skillIndex).ToString() + " : " + x + " ";
            skillIndex++;
        });

        param.isMyServe = attackCmd.seq == 0 ? true : false;
        // The opponent's ball speed and direction, both average and current, and its score are
        // passed to the AI, along with this player's stroke count.
        param.otherTeam_ballSpeed_avr = team[Team.GetOther(attackCmd.team)].ballspeed_avr;
        param.otherTeam_ballSpeed_now = team[Team.GetOther(attackCmd.team)].ballspeed_now;
        param.otherTeam_direction_avr = team[Team.GetOther(attackCmd.team)].balldirection_avr;
        param.otherTeam_direction_now = team[Team.GetOther(attackCmd.team)].balldirection_now;
        param.otherTeamScore = team[Team.GetOther(attackCmd.team)].teamScore;
        param.myStrokeCount = team[attackCmd.team].GetActivePlayer().judgementCnt.setCnt;

        // Counts one leader-skill defence for the AI path, as ShowInputControl does for local
        // input.
        if (IsLeaderskillAttacked(attackCmd))
        {
            ++team[attackCmd.team].leaderSkillDefenceCount;
        }
    }
    /// <summary>
    /// A successful leader-skill touch becomes a PERFECT forehand with no skill; a missed touch
    /// becomes a late FAIL. Both clear the leader-skill attack flag.
    /// </summary>
    void LeaderSkillApply(Team pTeam, ReqUserAttack attackCmd)
    {
        // 터치 성공.
        if (inputController.leaderSkilltouchSuccess)
        {
            attackCmd.judge = JUDGEMENT.PERFECT;
            attackCmd.judge_time = JUDGEMENT_TIME.AFTER;
        attackCmd.judge_direction = P_DIRECTION.FOREHAND;
            attackCmd.isSkillIndex = -1;
            attackCmd.isLeaderSkillAttack = false;
            attackCmd.fail_reason = JUDGEMENT_FAIL.NONE;
        }
        // 터치 실패.
        else
        {
        attackCmd.judge = JUDGEMENT.FAIL;
        attackCmd.judge_time = JUDGEMENT_TIME.AFTER;
        attackCmd.judge_direction = P_DIRECTION.FOREHAND;
        attackCmd.fail_reason = JUDGEMENT_FAIL.LATE;
        attackCmd.isSkillIndex = -1;
        attackCmd.isLeaderSkillAttack = false;
        }
    }
    /// <summary>
    /// A player serve is always judged BAD, whatever the timing. Only direction, ball ratio, skill
    /// and leader-skill flags come from the controller, and the chosen direction is also written to
    /// the active character.
    /// </summary>
    void InputControllerServe(ReqUserAttack attackCmd, Team pTeam)
    {
        attackCmd.judge = JUDGEMENT.BAD;
        attackCmd.judge_time = inputController.lastJudgementTime;
        attackCmd.judge_direction = inputController.lastJudgeDirection;
        attackCmd.ball_ratio = inputController.ball_speedRatio;
        attackCmd.fail_reason = JUDGEMENT_FAIL.NONE;
        pTeam.GetActiveCPlayer().GetActiveChar().direction = inputController.lastJudgeDirection;

        attackCmd.isSkillIndex = inputController.skillIndex;
        attackCmd.skill_name = attackCmd.isSkillIndex >= 0 ? pTeam.GetActiveCPlayer().GetActiveChar().skills[attackCmd.isSkillIndex].GetSkillName() : string.Empty;

        attackCmd.isLeaderSkillAttack = inputController.isLeaderSkillAttack;
    }
    /// <summary>
    /// Copies the controller's timing, direction, ball ratio, skill and failure reason into
    /// attackCmd. It then judges the shot against the required stroke: a matching stroke keeps the
    /// controller's judgement after PostCalculateJudge, and a mismatch fails.
    /// </summary>
    void InputControllerNormal(ReqUserAttack attackCmd, P_DIRECTION pRequireDirection, Team pTeam)
    {
        attackCmd.judge_time = inputController.lastJudgementTime;
        attackCmd.judge_direction = inputController.lastJudgeDirection;
        attackCmd.ball_ratio = inputController.ball_speedRatio;
        attackCmd.isSkillIndex = inputController.skillIndex;
        attackCmd.skill_name = attackCmd.isSkillIndex >= 0 ? pTeam.GetActiveCPlayer().GetActiveChar().skills[attackCmd.isSkillIndex].GetSkillName() : string.Empty;
        attackCmd.isLeaderSkillAttack = inputController.isLeaderSkillAttack;
        attackCmd.fail_reason = inputController.fail_reason;

        // In leader-skill attack state the direction is forced to the required one, so that check
        // below always passes.
        if (IsLeaderskillAttack(attackCmd, attackCmd.team))
        {
            attackCmd.judge_direction = pRequireDirection;
        }

        // For example, required BACKHAND with a FOREHAND swipe and no prior reason gives FAIL with
        // DIRECTION. A matching stroke that PostCalculateJudge turns into FAIL is also reported as
        // DIRECTION.
        if (pRequireDirection == attackCmd.judge_direction)
        {
            attackCmd.judge = inputController.lastJudgement;
            KeyValuePair<JUDGEMENT, JUDGE_FACT> result = pTeam.GetActiveCPlayer().GetActiveChar().
                                                         PostCalculateJudge(inputController.lastJudgement, pTeam.isChance);
            attackCmd.judge = result.Key;
            attackCmd.fact = result.Value;
            attackCmd.fail_reason = result.Key == JUDGEMENT.FAIL && inputController.lastJudgement != JUDGEMENT.FAIL ? JUDGEMENT_FAIL.DIRECTION : attackCmd.fail_reason;
        }
        else
        {
            attackCmd.judge = JUDGEMENT.FAIL;
            attackCmd.fail_reason = attackCmd.fail_reason == JUDGEMENT_FAIL.NONE ? JUDGEMENT_FAIL.DIRECTION : attackCmd.fail_reason;
        }
    }
    /// <summary>
    /// Returns true whenever judge_direction is FOREHAND or BACKHAND, in each of the seq and chance
    /// branches; any other direction returns false.
    /// </summary>
    bool IsSkillEnableAI(ReqUserAttack attackCmd)
    {
        bool isChance = team[attackCmd.team].isChance;

        if (attackCmd.seq == 0)
        {
            if (attackCmd.judge_direction == P_DIRECTION.FOREHAND)
            {
                return true;
            }

            if (attackCmd.judge_direction == P_DIRECTION.BACKHAND)
            {
                return true;
            }
        }
        else if (isChance)
        {
            if (attackCmd.judge_direction == P_DIRECTION.FOREHAND)
            {
                return true;
            }

            if (attackCmd.judge_direction == P_DIRECTION.BACKHAND)
            {
                return true;
            }
        }
        else
        {
            if (attackCmd.judge_direction == P_DIRECTION.FOREHAND)
            {
                return true;
            }

            if (attackCmd.judge_direction == P_DIRECTION.BACKHAND)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Stops every coroutine recorded in stateEnumerator and clears its slot. The keys are
    /// collected first so the dictionary is not written while it is being enumerated.
    /// </summary>
    void InGameStopAllCoroutine()
    {
        List<State> states = new List<State>();

        foreach (var pair in stateEnumerator)
        {
            if (pair.Value != null)
            {
                states.Add(pair.Key);
            }
        }

        states.ForEach((State s) => {
            StopCoroutine(stateEnumerator[s]);
            stateEnumerator[s] = null;
        });
    }
    /// <summary>
    /// Pauses or resumes the active ball animation and every clip playing on each team's active
    /// character and, where one exists, its pet. Resuming restores the ball's activedBallSpeed but
    /// sets character and pet clips to speed 1.
    /// </summary>
    public void InGameObjectsAnimationPause(bool bPause, bool isExceptChar = false, TEAM teamSide = TEAM.DEFAULT)
    {
        isLockAnimation = bPause;
        //ball lock
        AnimUtil.SetAnimSpeed(BallManager.instance.activedBallAnim, BallManager.instance.activedAnimationName, bPause ? 0 : BallManager.instance.activedBallSpeed);
        using (var e = team.GetEnumerator())
        {
            while (e.MoveNext())
            {
                var t = e.Current;

                //character lock
                var sourceClipNames = AnimUtil.GetPlayingClipNames(t.Value.GetActiveCPlayer().GetActiveChar().anim);
                sourceClipNames.ForEach((string s) =>
                {
                    AnimUtil.SetAnimSpeed(t.Value.GetActiveCPlayer().GetActiveChar().anim, s, bPause ? 0 : 1);
                });
                if (t.Value.GetActiveCPlayer().petInstance != null)
                {  //petLock
                    var petNames = AnimUtil.GetPlayingClipNames(t.Value.GetActiveCPlayer().GetActivePet().anim);
                    petNames.ForEach((string s) =>
                    {
                        AnimUtil.SetAnimSpeed(t.Value.GetActiveCPlayer().GetActivePet().anim, s, bPause ? 0 : 1);
                    });
                }
            }
        }
    }
    /// <summary>
    /// Looks up the local player's index and team, then defers to CoreAutoChangeCharCheck.
    /// </summary>
    public string AutoChangeCharCheck()
    {
        string autoChangeCharId = null;
        int myIdx = GameManager.instance.GetMyPlayerIdx();
        Team mTeam = GameManager.instance.GetMyTeam();
        autoChangeCharId = CoreAutoChangeCharCheck(mTeam, myIdx);
        return autoChangeCharId;
    }
    /// <summary>
    /// Suggests a replacement character only when the member's active character health is at or
    /// below healthLimitValue. It returns null when health is above the limit or AutoSwitchPlayerId
    /// gives no id.
    /// </summary>
    public string CoreAutoChangeCharCheck(Team t, int mPlayerIdx)
    {
        string autoChangeCharId = null;

        float health = t.members[mPlayerIdx].GetActiveCharHealth();
        if (health <= GlobalVariable.healthLimitValue)
        {
            string newCharId = t.members[mPlayerIdx].AutoSwitchPlayerId();
            if (!String.IsNullOrEmpty(newCharId))
            {
                autoChangeCharId = newCharId;
            }
        }
        return autoChangeCharId;
    }
}
