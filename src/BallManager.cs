/*
 * Drives the thrown attack ball from a shared instance that keeps a "normal" ball and
 * per-character skill balls, each keyed by ID to its Animation and BallJudgeAnimator. A throw
 * takes two calls in order: AttackBallReady stores the team, character, clip, endpoints, speed and
 * judgement, and AttackBallRun then starts the flight coroutine or only marks the run action. The
 * coroutine places and plays the ball, walks the BALL_STATE values through TimingCheck and reports
 * each one through onTimingChange as the clip's normalized time passes its threshold. Other
 * methods freeze, restore or sample the active clip to read the perfect point's time and position.
 * CalcTime2Wait turns a judgement into a normalized wait time using that perfect point and the
 * optional timing curve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class BallManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake only when no instance exists yet, and cleared in OnDestroy only by the object
    /// that holds it.
    /// </summary>
    public static BallManager instance = null;
    [HideInInspector]
    public Animation activedBallAnim;
    /// <summary>
    /// 과거 CPK를 이용할 경우 Animation이 두개가 될 수도 있으니 혹시 모르니까 빼두자.
    /// </summary>
    private string _activedAnimationName;
    protected TableTemplate tableTemplate;
    /// <summary>
    /// Non-null from the moment AttackBall starts a flight until StopAttackBall stops it and clears
    /// it. StopAttackBall acts only while this is set.
    /// </summary>
    private Coroutine coroutineAttackBall;
    /// <summary>
    /// Clamped flight speed handed to Sfx. SpeedRestore writes it back as normalizedSpeed after a
    /// freeze.
    /// </summary>
    private float _activedBallSpeed = 1f;

    /// <summary>
    /// Invoked by TimingCheck with each state as its threshold passes, and with TIME2LATE once the
    /// flight loop ends.
    /// </summary>
    public delegate void OnTiming(BALL_STATE state);
    public OnTiming onTimingChange;
    /// <summary>
    /// Holds the state whose threshold is still awaited. TimingCheck reports it and then advances
    /// it to the next enum value.
    /// </summary>
    private BALL_STATE _lastSendFlag;


    protected Dictionary<string, Animation> ballAnims = new Dictionary<string, Animation>();
    protected Dictionary<string, BallJudgeAnimator> _ballJudgeAnims = new Dictionary<string, BallJudgeAnimator>();
    /// <summary>
    /// Each BALL_STATE maps to its integer value divided by 100, used as a normalized-time
    /// threshold. For example, a value of 45 gives 0.45.
    /// </summary>
    private Dictionary<BALL_STATE, float> _timings = new Dictionary<BALL_STATE, float>();

    GameObject _normalBallTrail;
    public Transform _ballPos;

    public float normalizedPerfect { get; private set; }
    /// <summary>
    /// 퍼펙트시간(넘치는 시간) 감산된 시간
    /// </summary>
    private float _ballRealTime;

    /// <summary>
    /// Overwritten by AttackBallReady and zeroed by SetPerfectMake. It is clamped into
    /// activedBallSpeed when a flight starts.
    /// </summary>
    private float _ballSpeed = GlobalVariable.ballInitialValue;


    /// <summary>
    /// 볼이 동작중인지 확인
    /// </summary>
    private bool isRunAction;
    public bool getRunAction { get { return isRunAction; } }
    /// <summary>
    /// 공격이 누구냐
    /// </summary>
    public TEAM attackTeam { get; private set; }
    /// <summary>
    /// 이번에 쏠 앞에 무엇의 볼 예약
    /// </summary>
    public string reservedCharID;
    public string reservedAniName;
    public Vector3 reservedStart;
    public Vector3 reservedEnd;
    private JUDGEMENT _attackJudge;
    private JUDGEMENT_FAIL _fail_reason;

    //이전에 컷신에 사용한 값, 일반적으로 0
    public float prevNormalizeTime;

    /// <summary>
    /// 타이밍 보정 곡선
    /// </summary>
    private AnimationCurve _reservedAniCurve;
    private BallJudgeAnimator _tempCurrent;


    /// <summary>
    /// Enum.GetValues returns the values in ascending order of value, so index + 1 in TimingCheck
    /// is the next higher state.
    /// </summary>
    private BALL_STATE[] stateValues = Enum.GetValues(typeof(BALL_STATE)) as BALL_STATE[];

    public float ballRealTime
    {
        get { return _ballRealTime; }
    }

    /// <summary>
    /// activedBallAnim 의 속도.
    /// _actvedBallSpeed => BallManager.activedBallSpeed
    /// </summary>
    public float activedBallSpeed
    {
        get { return _activedBallSpeed; }
        private set { _activedBallSpeed = value; }
    }
    /// <summary>
    /// 교과겟 계산을 위해 임시로 정보 전달
    /// </summary>
    public float ballPerfectRealTime { get { return GetBallLength() * normalizedPerfect; } }

    /// <summary>
    /// 투구에 쓰이던 진폭상수 혹은 타입.
    /// _ballSpeed => BallManager.ballSpeed
    /// </summary>
    public float ballSpeed
    {
        get { return _ballSpeed; }
    }

    public BALL_STATE ballState { get { return _lastSendFlag; } }

    /// <summary>
    /// 실행중인 애니메이션의 이름
    /// </summary>
    public string activedAnimationName { get { return _activedAnimationName; } }

    void Awake()
    {
        if (null == instance)
        {
            instance = this;
        }
        tableTemplate = TableTemplate.instance;

        _timings.Clear();
        ArrayUtil.ForEach(stateValues, x => _timings.Add(x, (int)x / 100f));

    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    // Use this for initialization
    void Start()
    {
        // The normal ball is registered under "normal". Its trail starts hidden and is shown only
        // by the Impact event during a flight.
        ballAnims.Add("normal", transform.Find("normal_ball").GetComponent<Animation>());
        _normalBallTrail = transform.Find("normal_ball/Root/PPball_Position/Trail").gameObject;
        _ballJudgeAnims.Add("normal", transform.Find("normal_ball").GetComponent<BallJudgeAnimator>());
        if (null != _normalBallTrail && _normalBallTrail.activeSelf)
        {
            _normalBallTrail.SetActive(false);
        }
    }

    /// <summary>
    /// 3.27.14 활성화된 에니메이션의 현재 시간으로 이동, 컨트롤 멈춤
    ///  normalizedTime 을 이용하여 이동. 
    /// </summary>
    public void SetPerfectMake()
    {
        // Freezes the active clip at its perfect point. With speed 0 the clip stays there, and
        // Sample applies that pose at once.
        if (activedBallAnim && null != activedBallAnim[_activedAnimationName])
        {
            string target = null;
            _ballSpeed = 0f;
            activedBallAnim[_activedAnimationName].speed = 0;
            activedBallAnim[_activedAnimationName].normalizedTime = GetPerfectTime(out target);
            activedBallAnim[_activedAnimationName].enabled = true;
            activedBallAnim.Sample();
        }
    }

    /// <summary>
    /// 3.27.14 slomo 제작했던걸 여기로 옮김
    /// </summary>
    public void SpeedZero()
    {
        //speed를 contorl할 경우 필요
        if (null != activedBallAnim)
        {
            if (null != activedBallAnim[_activedAnimationName])
            {
                // The state is disabled while it is edited, then re-enabled and sampled, so the
                // pose at prevNormalizeTime shows immediately. That time is recorded by
                // UpdateBall.
                activedBallAnim[_activedAnimationName].enabled = false;
                activedBallAnim[_activedAnimationName].normalizedSpeed = 0f;
                activedBallAnim[_activedAnimationName].normalizedTime = prevNormalizeTime;
                Sfx _sfx = activedBallAnim.gameObject.GetComponent<Sfx>();
                if (null != _sfx)
                {
                    _sfx.SetParticlesActive(false);
                }
                activedBallAnim[_activedAnimationName].enabled = true;
                activedBallAnim.Sample();
            }
        }
    }
    /// <summary>
    /// 3.27.14 slomo 다시 풀었던거 여기로 옮김
    /// </summary>
    public void SpeedRestore()
    {
        if (null != activedBallAnim && null != activedBallAnim[_activedAnimationName])
        {
            // Acts only when the clip is frozen, so calling this on a running clip, or twice in a
            // row, changes nothing.
            if (activedBallAnim[_activedAnimationName].normalizedSpeed <= 0f)
            {
                activedBallAnim[_activedAnimationName].enabled = false;
                activedBallAnim[_activedAnimationName].normalizedSpeed = _activedBallSpeed;
                activedBallAnim[_activedAnimationName].enabled = true;
                activedBallAnim.Sample();
            }
        }
    }
    public void UpdateBall()
    {
        if (activedBallAnim && null != activedBallAnim[_activedAnimationName])
        {
            // Snapshot that SpeedZero rewinds to. It stays 0 after AttackBallReady until this is
            // called.
            prevNormalizeTime = activedBallAnim[_activedAnimationName].normalizedTime;
        }
    }
    /// <summary>
    /// 중간에 타이밍 보정 버그 수정을 위한 함수
    /// ActiveBall에서 get;
    /// </summary>
    /// <returns></returns>
    public float GetActiveSpeed()
    {
        if (activedBallAnim && null != activedBallAnim[_activedAnimationName])
        {
            return activedBallAnim[_activedAnimationName].normalizedSpeed;
        }
        // Returns 0 when there is no active ball or clip.
        return 0;
    }

    void TimingCheck()
    {
        // Reports at most one state per call. If several thresholds pass in one frame, they are
        // reported on later frames, one per frame. TIME2LATE is never reported here; the coroutine
        // sends it. The clip is read without a null check, because the only caller runs only while
        // the clip exists.
        if (onTimingChange != null && _lastSendFlag != BALL_STATE.TIME2LATE && _timings[_lastSendFlag] <= activedBallAnim[_activedAnimationName].normalizedTime)
        {
            onTimingChange(_lastSendFlag);
            int curnet_index = Array.IndexOf(stateValues, _lastSendFlag);
            ++curnet_index;
            SetState(stateValues[curnet_index]);
        }
    }
    /// <summary>
    /// Creates a skill ball once per character ID under the "skill_ball" child, from ResHelper's
    /// prefab. Repeat calls for an ID that is already registered do nothing. The null branch
    /// rebuilds the normal ball entry first.
    /// </summary>
    public void SetSkillBall(string pCharID)
    {
        if (null == ballAnims)
        {
            ballAnims = new Dictionary<string, Animation>();
            ballAnims.Add("normal", transform.Find("normal_ball").GetComponent<Animation>());
            _normalBallTrail = transform.Find("normal_ball/Root/PPball_Position/Trail").gameObject;
            if (null != _normalBallTrail && _normalBallTrail.activeSelf)
            {
                _normalBallTrail.SetActive(false);
            }
            _ballJudgeAnims.Add("normal", transform.Find("normal_ball").GetComponent<BallJudgeAnimator>());
        }

        if (!ballAnims.ContainsKey(pCharID))
        {
            GameObject _newBall = GameObject.Instantiate(ResHelper.GetBall(pCharID), transform.Find("skill_ball"));
            _newBall.name = string.Format(pCharID + "_ball");
            _newBall.transform.localPosition = Vector3.zero;
            _newBall.transform.localRotation = Quaternion.identity;
            ballAnims.Add(pCharID, _newBall.GetComponent<Animation>());
            _ballJudgeAnims.Add(pCharID, _newBall.GetComponent<BallJudgeAnimator>());
        }
    }
    public void ResetSkillBall()
    {
        // Iterates over a copy of the keys, because removing entries while enumerating the live
        // Keys collection throws.
        foreach (var item in ballAnims.Keys.ToList())
        {
            // Destroys skill ball objects and removes their entries from both dictionaries, so
            // later calls create them again.
            if (!item.Equals("normal"))
            {
                DestroyImmediate(ballAnims[item].gameObject);
                ballAnims.Remove(item);
                _ballJudgeAnims.Remove(item);
            }
        }
    }

    public bool isPlaying
    {
        get { return activedBallAnim.isPlaying; }
    }

    /// <summary>
    /// Fraction of the clip elapsed, time / length; for example 0.66 s of a 1.32 s clip gives 0.5.
    /// Returns 1 when no ball or clip is active.
    /// </summary>
    public float ballJudgeValue
    {
        get
        {
            if (null != activedBallAnim)
            {
                if (null == activedBallAnim[_activedAnimationName])
                {
                    return 1;
                }
                else
                {
                    var elapsedTime = activedBallAnim[_activedAnimationName].time;
                    var totalTime = activedBallAnim[_activedAnimationName].length;
                    return elapsedTime / totalTime;
                }
            }
            return 1;
        }
    }

    public void AttackBallReady(TEAM _attackTeam, string pCharID, string pAniName, Vector3 pStart, Vector3 pEnd, float ballSpeed, JUDGEMENT attackJudge, JUDGEMENT_FAIL fail_reason = JUDGEMENT_FAIL.NONE)
    {
        // A ReadyFail with reason BEFORE keeps the current ball and only unfreezes it. Any other
        // judgement stops the flight in progress first.
        if (attackJudge == JUDGEMENT.ReadyFail && fail_reason == JUDGEMENT_FAIL.BEFORE)
        {
            SpeedRestore();
        }
        else
        {
            StopAttackBall();
        }
        attackTeam = _attackTeam;
        reservedCharID = pCharID;
        reservedAniName = pAniName;
        reservedStart = pStart;
        reservedEnd = pEnd;
        isRunAction = false;
        prevNormalizeTime = 0f;
        _ballSpeed = ballSpeed;
        _attackJudge = attackJudge;
        _fail_reason = fail_reason;

        // _tempCurrent serves as the out target. The curve is null when the ID has no judge
        // animator, and GetComputedValue then passes values through unchanged.
        if (_ballJudgeAnims.TryGetValue(pCharID, out _tempCurrent) && null != _tempCurrent)
        {
            _reservedAniCurve = _tempCurrent.GetAnimation(pAniName);
        }
        else
        {
            _reservedAniCurve = null;
        }
    }

    public void AttackBallRun()
    {
        // The camera shakes for judgements at or above ReadyGood in enum order, and only when a
        // CameraMamanger exists.
        if (_attackJudge >= JUDGEMENT.ReadyGood && CameraMamanger.instance != null)
        {
            CameraMamanger.instance.Shake(GlobalVariable.cameraShakeDuration,
                GlobalVariable.cameraShakeCount,
                GlobalVariable.cameraShakeAmout);
        }

        // In the same BEFORE-fail case no new flight starts, and only the run-action flag is set.
        if (_attackJudge == JUDGEMENT.ReadyFail && _fail_reason == JUDGEMENT_FAIL.BEFORE)
        {
            ForceRunAction();
        }
        else
        {
            AttackBall(reservedCharID, reservedAniName, reservedStart, reservedEnd);
        }
    }

    /// <summary>
    /// Hides the active ball and trail only while a flight handle exists.
    /// </summary>
    public void StopAttackBall()
    {
        if (null != coroutineAttackBall)
        {
            this.StopCoroutine(coroutineAttackBall);
            if (null != activedBallAnim && activedBallAnim.gameObject.activeSelf)
            {
                activedBallAnim.gameObject.SetActive(false);
            }
            HideNormalBallTrail();
            coroutineAttackBall = null;
        }
    }

    public void SetState(BALL_STATE ballState)
    {
        _lastSendFlag = ballState;
    }
    public void AttackBall(string pCharID, string pAniName, Vector3 pStart, Vector3 pEnd)
    {
        // IDs not in ballAnims are ignored, so a skill ball must be created by SetSkillBall before
        // it is thrown.
        if (ballAnims.ContainsKey(pCharID))
        {
            isRunAction = true;
            activedBallAnim = ballAnims[pCharID];
            _activedAnimationName = pAniName;
            coroutineAttackBall = StartCoroutine(AttackBall(pStart, pEnd));       //실제 공 날아가게 적용
        }
    }


    IEnumerator AttackBall(Vector3 pStart, Vector3 pEnd)
    {
        Sfx _sfx = activedBallAnim.gameObject.GetComponent<Sfx>();
        activedBallAnim.gameObject.transform.position = pStart;	//매패가 던지는 걸 보동안
        activedBallAnim.gameObject.transform.rotation = Quaternion.LookRotation(pEnd - pStart, Vector3.up);

        //1.5.26 노말볼 트랜스폼 수정으로 인해 아래 코드로 수정
        if (activedBallAnim.name.Equals("normal_ball"))
        {
            _sfx.eventCallback = (s, eventType, slotName) =>
            {
                if (eventType == SfxEventType.Impact)
                {
                    if (_normalBallTrail != null)
                    {
                        _normalBallTrail.SetActive(true);
                    }
                }

                if (eventType == SfxEventType.Particle)
                {
                    ParticleSystem ps = ArrayUtil.Find(s.m_particles, x => x.name == slotName);
                    if (ps != null && _ballPos != null)
                    {
                        ps.gameObject.transform.position = _ballPos.position;
                    }
                }

            };
        }
        else
        {
            activedBallAnim.transform.Rotate(-90, 0, 0);
            activedBallAnim.transform.Translate(0, 0.4f, 0);
            _sfx.eventCallback = null;
        }

        // When the clip name is not on this ball, nothing plays and only the trail is hidden.
        if (null != activedBallAnim[_activedAnimationName])
        {        //애니메이션 이름으로 검사하는데, 그냥 항목별로 관리하는 방법이 있을 듯
            activedBallAnim.gameObject.SetActive(true);
            activedBallAnim[_activedAnimationName].wrapMode = WrapMode.ClampForever;
            // Speed is held between ballInitialValue and absBallSpeedMax before Sfx starts the
            // clip at that speed.
            activedBallSpeed = Mathf.Clamp(_ballSpeed, GlobalVariable.ballInitialValue, GlobalVariable.absBallSpeedMax);	//볼 속도 실제 적용
            _sfx.StartSfx(false, _activedAnimationName, true, activedBallSpeed);

            SetState(BALL_STATE.TIME2START);

            var compareTime = Time.time;
            var waitTime = GetBallLength() + GlobalVariable.ballDelayTime;

            // The loop ends only when both conditions fail, so it always lasts at least the clip
            // length plus ballDelayTime. With the 1.32 s fallback length and a delay d, that is
            // 1.32 + d seconds. It checks timings once per frame, at end of frame.
            while (Time.time - compareTime <= waitTime || ballJudgeValue <= 1)
            {
                TimingCheck();
                yield return new WaitForEndOfFrame();
            }

            // After the loop the flag is forced on, then TIME2LATE is stored and reported.
            ForceRunAction();
            SetState(BALL_STATE.TIME2LATE);
            if (onTimingChange != null)
            {
                onTimingChange(BALL_STATE.TIME2LATE);
            }
        }

        HideNormalBallTrail();
    }

    /// <summary>
    /// Only sets the flag; it does not start any motion.
    /// </summary>
    public void ForceRunAction()
    {
        if (!getRunAction)
        {
            isRunAction = true;
        }
    }

    public float GetBallLength()
    {
        if (null != activedBallAnim && null != activedBallAnim[_activedAnimationName])
        {
            return activedBallAnim[_activedAnimationName].length;
        }
        else
        {
            // Fallback length used when no ball or clip is active.
            return 1.32F;
        }
    }

    /// <summary>
    /// 	normalize된 값 즉 0 ~ 1사이의 값 (비율 ex) 0.5 == 시간으로 따지면 0.75초
    /// activedBallAnim을 기준으로 하는 값
    /// </summary>
    /// <returns></returns>
    public float GetPerfectTime(out string _targetName)
    {
        //1.26.14 default time, 만약 data를 받지 못했다면 기본값을 반환
        float ret = GlobalVariable.perfectTime;
        // Uses the first OnPerfect event. Its time is divided by the clip length, for example 0.99
        // s / 1.32 s = 0.75, and its string parameter names the AltTarget for effects. Without
        // such an event, or without a ball or clip, GlobalVariable.perfectTime is returned.
        _targetName = null;
        if (null == activedBallAnim) return ret;
        if (null == activedBallAnim[_activedAnimationName]) return ret;
        AnimationEvent retEvent = null;

        AnimationEvent[] evnts = activedBallAnim[_activedAnimationName].clip.events;
        foreach (AnimationEvent ev in evnts)
        {
            if (ev.functionName.Equals("OnPerfect"))
            {
                retEvent = ev;
                _targetName = ev.stringParameter;
                break;
            }
        }

        if (retEvent != null)
        {
            //2.26.14 event time을 읽어 동적으로 perfect time을 설정
            ret = retEvent.time / activedBallAnim[_activedAnimationName].length;
        }
        else
        {
            //1.26.14 ball time을 static timer로 부터 읽어옴
            ret = GlobalVariable.perfectTime;
        }

        return ret;
    }

    /// <summary>
    /// 2014.01.19
    /// 퍼펙트 타임을 구한 다음 실제 구하고 타임으로 되돌림
    /// </summary>
    /// <returns></returns>
    public Vector3 CalulatePerfectTime()
    {
        // Stores normalizedPerfect even when no ball is active and the zero vector is returned.
        string target = null;
        Transform tr;
        Vector3 result = Vector3.zero;
        normalizedPerfect = GetPerfectTime(out target);
        if (activedBallAnim == null) return result;
        if (null == activedBallAnim[_activedAnimationName]) return result;

        // Temporarily samples the pose at the perfect point to read the target's world position,
        // then puts normalizedTime back.
        float _stack = activedBallAnim[_activedAnimationName].normalizedTime;
        activedBallAnim[_activedAnimationName].normalizedTime = normalizedPerfect;
        activedBallAnim[_activedAnimationName].enabled = true;
        activedBallAnim.Sample();
        //이펙트를 위한 구조
        if (String.IsNullOrEmpty(target))
        {
            tr = activedBallAnim.GetComponentInChildren<SkinnedMeshRenderer>().rootBone;
        }
        else
        {
            AltTarget[] altTargets = activedBallAnim.GetComponentsInChildren<AltTarget>(true);
            // LINQ First throws when no AltTarget has the event's name.
            AltTarget tempTarget = altTargets.First(x => x.name.Equals(target));
            tr = tempTarget.transform;
        }
        result = tr.position;

        activedBallAnim[_activedAnimationName].normalizedTime = _stack;

        // Records the unscaled time at which the position was read.
        _ballRealTime = Time.unscaledTime;
        return result;
    }

    public Vector3 GetBallPos()
    {
        // target stays empty, so this always reads the root bone of the current pose.
        var target = string.Empty;
        Transform tr;
        var result = Vector3.zero;
        if (activedBallAnim == null)
        {
            return result;
        }
        if (string.IsNullOrEmpty(target))
        {
            tr = activedBallAnim.GetComponentInChildren<SkinnedMeshRenderer>().rootBone;
        }
        else
        {
            var altTargets = activedBallAnim.GetComponentsInChildren<AltTarget>(true);
            var tempTarget = altTargets.First(x => x.name.Equals(target));
            tr = tempTarget.transform;
        }
        result = tr.position;

        _ballRealTime = Time.unscaledTime;
        return result;
    }

    /// <summary>
    /// 속도 보정치
    /// </summary>
    public float GetComputedValue(float onTime)
    {
        // Remaps a normalized time through the reserved clip's curve, or returns it unchanged when
        // there is no curve.
        if (null != _reservedAniCurve)
        {
            return _reservedAniCurve.Evaluate(onTime);
        }
        return onTime;
    }

    private void HideNormalBallTrail()
    {
        if (null != _normalBallTrail && _normalBallTrail.activeSelf)
        {
            _normalBallTrail.SetActive(false);
        }
    }

    public float CalcTime2Wait(JUDGEMENT judge, float ball_ratio)
    {
        var target = string.Empty;
        var perfectTime = GetPerfectTime(out target);

        var dict = new Dictionary<float, float>();
        var stackValue = 0f;
        // Samples 0 to 1 in 0.01 steps. With perfect 0.75, pre_time 0.2 gives t 0.55 (ratio about
        // 0.73), and pre_time 0.9 bounces back to t 0.15 (ratio 0.2). Each ratio is curved,
        // clamped and scaled to 0 to 5.
        for (float pre_time = 0f; pre_time <= 1f; pre_time += 0.01f)
        {
            var t = perfectTime - Mathf.PingPong(pre_time, perfectTime);
            // Rounding the key to hundredths absorbs float drift from the repeated += 0.01.
            var key = Mathf.Round(pre_time / 0.01f) * 0.01f;
            var input = GetComputedValue(t / perfectTime);
            // PPball_Position 전시구분 0~5
            var pppball = 5 * Mathf.Clamp01(input);
            // Only the first value for each key is kept.
            if (!dict.TryGetValue(key, out stackValue))
            {
                dict.Add(key, pppball);
            }
        }

        // 타이밍 가중치반영 출력값
        var ppcard = InGame_HitController.GetValueByJudge(judge);

        // Both searches start at 5, the full span of the scale. Keys at or before the perfect
        // point compete for Fore and later keys for Back, and each defaults to perfectTime when no
        // value comes closer.
        var diffFore = 5f;        // -
        var diffBack = 5f;        // +
        var calcedFore = perfectTime;
        var calcedBack = perfectTime;
        foreach (var pair in dict)
        {
            //전
            if (Mathf.Abs(pair.Value - ppcard) < diffFore && perfectTime - pair.Key >= 0)
            {
                diffFore = Mathf.Abs(pair.Value - ppcard);
                calcedFore = pair.Key;
            }
            //후
            if (Mathf.Abs(pair.Value - ppcard) < diffBack && perfectTime - pair.Key < 0)
            {
                diffBack = Mathf.Abs(pair.Value - ppcard);
                calcedBack = pair.Key;
            }
        }

        // Uses the before-perfect match when ball_ratio is below attack_animation_ballRatio, and
        // the after-perfect match otherwise.
        var result = ball_ratio < GlobalVariable.attack_animation_ballRatio ? calcedFore : calcedBack;
        return result;
    }
}
