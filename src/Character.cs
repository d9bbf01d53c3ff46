/*
 * Drives one player character in a rally match. Callers such as Attack, Defence and
 * CmdForeHandState choose the character's side (left or right) and hand (forehand or backhand).
 * They fill the shared tempAnimations list and switch state. The STATE_* coroutines each loop only
 * while state still matches their own state, and they play that list or a random celebration clip.
 * Movement reparents the character under one of four anchor transforms that InitChar takes from
 * TableTemplate, so InitChar must run before any move. Start finds the effect objects under the
 * model's first child. Health is clamped to the maximum that StatController computes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// 캐릭터
public class Character : CharacterBase
{
    /// <summary>
    /// Hand used for the next swing. Attack turns it into the "forehand_" or "backhand_" clip
    /// prefix, and Defence updates it as it plans the next ready pose.
    /// </summary>
    public P_DIRECTION direction = P_DIRECTION.FOREHAND;
    /// <summary>
    /// Anchor the character is parented to. Defence branches on it, and MoveTo and ForceMoveTo
    /// rewrite it.
    /// </summary>
    public P_POSITION position = P_POSITION.LEFT;

    /// <summary>
    /// Effect objects found by hierarchy path in Start. Any of them is null if its path is missing
    /// from the model.
    /// </summary>
    private Transform _chanceEffectTransform;
    private Transform _triggerEffectTransform;
    private Transform _passiveEffectTransform;
    private Transform _characterChangeSfx;
    private Transform _characterChargingSfx;
    private Transform _characterPerfectHitSfx;
    private ParticleSystem _perfectEffect;
    private ParticleSystem _goodEffect;

    /// <summary>
    /// Handle of the running MoveTo or MoveToForhand. It is kept so that a new move can stop the
    /// old one before both lerp the same localPosition.
    /// </summary>
    Coroutine moveCoroutine = null;

    /// <summary>
    /// Anchors chosen by team in InitChar. Until InitChar runs they are null, and moving to a null
    /// anchor leaves the character at the scene root.
    /// </summary>
    Transform leftPos = null;
    Transform rightPos = null;
    Transform leftPos_foreHand = null;
    Transform rightPos_foreHand = null;

    /// <summary>
    /// Six skill slots, addressed by fixed index in Attack: 0 and 3 are the forehand and backhand
    /// serve, 1 and 2 are forehand rally or chance, and 4 and 5 are backhand rally or chance.
    /// </summary>
    public SkillEntry[] skills = new SkillEntry[6];

    /// <summary>
    /// Clip queue rebuilt by Attack, Defence and CmdForeHandState. STATE_ATTACK_READY and
    /// STATE_ATTACK play it as one array.
    /// </summary>
    List<PlayAnimParam> tempAnimations = new List<PlayAnimParam>();

    /// <summary>
    /// Clip-name suffix for each animation type. Attack adds "forehand_" or "backhand_" in front,
    /// e.g. POWER_DRIVE becomes "backhand_powerdrive". The string overload of Attack searches these
    /// values longest first.
    /// </summary>
    protected Dictionary<PLAYER_ANI_TYPE, string> characterAnis = new Dictionary<PLAYER_ANI_TYPE, string>()
    {
        { PLAYER_ANI_TYPE.SERVE, "serve" },
        { PLAYER_ANI_TYPE.CUT, "cut" },
        { PLAYER_ANI_TYPE.DRIVE, "drive" },
        { PLAYER_ANI_TYPE.POWER_DRIVE, "powerdrive" },
        { PLAYER_ANI_TYPE.CHANCEPERFECT, "chanceperfect" },
        { PLAYER_ANI_TYPE.CHANCE, "chance" },
        { PLAYER_ANI_TYPE.BLOCKING, "blocking" },
        { PLAYER_ANI_TYPE.POWER_SMASH, "powersmash" },
        { PLAYER_ANI_TYPE.CHANCEPERFECT_SMASH, "chanceperfect_smash" },
        { PLAYER_ANI_TYPE.CHANCE_SMASH, "chancesmash" },
        { PLAYER_ANI_TYPE.PUSH, "push" },
        { PLAYER_ANI_TYPE.RALLY_DRIVE, "rallydrive" },
        { PLAYER_ANI_TYPE.PERFECT, "perfect" },
    };

    public StatController controller = new StatController();
    /// <summary>
    /// Current health. The damage and heal methods clamp it to [0,
    /// controller.calculateStat.health].
    /// </summary>
    public float health = 100f;
    /// <summary>
    /// Gate for the passive-skill icon queue in LateUpdate. ShowTriggerEffect sets it.
    /// </summary>
    private bool isPassiveEffect = true;

    public override void Start()
    {
        base.Start();

        // _chanceEffectTransform is not looked up yet at this point, so this call passes its null
        // check and changes nothing.
        ShowChanceEffect(false);

        _chanceEffectTransform = transform.GetChild(0).Find("b_Root/Bip001/Bip001 Prop3/chance_body_p");
        _triggerEffectTransform = transform.GetChild(0).Find("b_Root/Bip001/sweat");
        _passiveEffectTransform = transform.GetChild(0).Find("b_Root/Bip001/icon_passive");
        _characterChangeSfx = transform.GetChild(0).Find("b_Root/change_character");
        _characterChargingSfx = transform.GetChild(0).Find("b_Root/Bip001/charging_button");
        _characterPerfectHitSfx = transform.GetChild(0).Find("b_Root/Bip001/Bip001 Prop1/Dummy027/perfect_swing");
        // The swing effect object is activated so its Sfx component can be set up by
        // PerfectHitEffectControl.
        if (!_characterPerfectHitSfx.gameObject.activeSelf)
        {
            _characterPerfectHitSfx.gameObject.SetActive(true);
        }
        PerfectHitEffectControl(_characterPerfectHitSfx.gameObject.GetComponent<Sfx>());
    }

    /// <summary>
    /// Picks the four anchor transforms for this character's team. With no owner the side stays
    /// TEAM.DEFAULT, and because only TEAM.A selects the A anchors, it gets the B anchors. If
    /// TableTemplate.instance is null, the anchors keep their earlier values.
    /// </summary>
    public void InitChar()
    {

        TableTemplate tableTemplate = TableTemplate.instance;
        if (tableTemplate != null)
        {
            TEAM teamSide = TEAM.DEFAULT;
            if (owner != null)
                teamSide = owner.teamSide;
            leftPos = teamSide == TEAM.A ? tableTemplate.A_Left_Char : tableTemplate.B_Left_Char;
            rightPos = teamSide == TEAM.A ? tableTemplate.A_Right_Char : tableTemplate.B_Right_Char;
            leftPos_foreHand = teamSide == TEAM.A ? tableTemplate.A_Left_Char_Forhand : tableTemplate.B_Left_Char_Forhand;
            rightPos_foreHand = teamSide == TEAM.A ? tableTemplate.A_Right_Char_Forhand : tableTemplate.B_Right_Char_Forhand;
        }
    }

    /// <summary>
    /// Runs after the frame's animation update, so animated scale on the head and racket is
    /// overwritten with the values set by BigHead and BigRacket.
    /// </summary>
    public void LateUpdate()
    {
        if (!head_transform.localScale.Equals(head_scale))
        {
            head_transform.localScale = head_scale;
        }

        if (!racket_transform.localScale.Equals(racket_scale))
        {
            racket_transform.localScale = racket_scale;
        }

        // Shows the first queued passive skill's icon. The entry is removed only when the icon
        // effect reports its impact. ActivePassiveEffect returns early while the icon is visible,
        // so entries are shown one at a time, one per completed effect.
        if (isActiveAndEnabled
            && controller._passiveSkillEffect.applySkills.Count > 0
            && isPassiveEffect)
        {
            PassiveSkill passiveSkill = controller._passiveSkillEffect.applySkills[0];
            ActivePassiveEffect(passiveSkill.icon_res, () =>
            {
                controller._passiveSkillEffect.applySkills.RemoveAt(0);
            });
        }
    }

    public static Character Create(Transform pParent)
    {
        // Builds a bare GameObject with this component added, placed at the parent's origin with
        // no local rotation.
        GameObject go = new GameObject("Character", typeof(Character));
        go.transform.parent = pParent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        return go.GetComponent<Character>();
    }

    /// <summary>
    /// Always passes isLobby as false to the base, whatever the caller gives.
    /// </summary>
    public override void SetCostume(string pCharacterID, string pCostumeID_h, string pCostumeID_b, bool isLobby = false)
    {
        base.SetCostume(pCharacterID, pCostumeID_h, pCostumeID_b, false);
    }

    /// <summary>
    /// Applies a costume from network packets and reserves each part's skill commands. Head
    /// commands are reserved only when head and body have different ids, so a full-body costume is
    /// reserved once.
    /// </summary>
    public void SetCostume(string char_id, Network.Packet.Costume costume_head, Network.Packet.Costume costume_body)
    {
        SetCostume(char_id, costume_head.costume_id, costume_body.costume_id, false);
        ReservedSkills(costume_body.cmd, "Costume");

        if (costume_body.costume_id != costume_head.costume_id)
        {
            ReservedSkills(costume_head.cmd, "Costume_head");
        }
    }

    public void SetRacket(Network.Packet.Racket racket)
    {
        SetRacket(racket.racket_id);
        ReservedSkills(racket.cmd, "Racket");
    }

    /// <summary>
    /// Keeps at most one child named "ball". The old one is destroyed at once rather than at frame
    /// end, so the new instance does not sit beside it.
    /// </summary>
    public void SetBall()
    {
        UnsetBall();

        GameObject ball = Instantiate(ResHelper.GetBall(char_Id), transform);
        ball.name = string.Format("ball");
        ball.transform.localPosition = Vector3.zero;
        ball.transform.localRotation = Quaternion.identity;
    }

    public void UnsetBall()
    {
        Transform oldBall = transform.Find("ball");
        if (oldBall != null)
        {
            DestroyImmediate(oldBall.gameObject);
        }
    }

    public void BigHead(bool isBig)
    {
        // Only stores the scale; LateUpdate applies it every frame.
        head_scale = isBig ? new Vector3(2, 2, 2) : new Vector3(1, 1, 1);
    }

    public void BigRacket(bool isBig)
    {
        racket_scale = isBig ? new Vector3(2, 2, 2) : new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Looks the transform up again if Start has not run yet. The effect object is activated before
    /// its Sfx is started.
    /// </summary>
    public void ShowCreateEffect()
    {
        if (null == _characterChangeSfx)
        {
            _characterChangeSfx = transform.GetChild(0).Find("b_Root/change_character");
        }
        if (!_characterChangeSfx.gameObject.activeSelf)
        {
            _characterChangeSfx.gameObject.SetActive(true);
        }

        if (null != _characterChangeSfx)
        {
            Sfx sfx = _characterChangeSfx.GetComponent<Sfx>();
            if (sfx)
            {
                sfx.StartSfx();
            }
        }

    }

    /// <summary>
    /// Returns quietly if the charging object was not found. Otherwise it activates the object and
    /// starts or stops its Sfx.
    /// </summary>
    public void ShowChargingEffect(bool show)
    {
        if (null == _characterChargingSfx)
        {
            return;
        }

        if (!_characterChargingSfx.gameObject.activeSelf)
        {
            _characterChargingSfx.gameObject.SetActive(true);
        }

        if (null != _characterChargingSfx)
        {
            Sfx sfx = _characterChargingSfx.GetComponent<Sfx>();
            if (sfx)
            {
                if (show)
                {
                    sfx.StartSfx();
                }
                else
                {
                    sfx.StopSfx();
                }
            }
        }
    }

    public void ShowChanceEffect(bool isOn)
    {
        // Toggles only on a real change, so calling it every frame costs no SetActive churn.
        if (null != _chanceEffectTransform && _chanceEffectTransform.gameObject.activeSelf != isOn)
        {
            _chanceEffectTransform.gameObject.SetActive(isOn);
        }
    }

    /// <summary>
    /// Turning on only opens the isPassiveEffect gate and leaves the objects as they are. Turning
    /// off also hides the sweat and passive icon objects.
    /// </summary>
    public void ShowTriggerEffect(bool isOn)
    {
        if (!isOn)
        {
            if (null != _triggerEffectTransform)
            {
                _triggerEffectTransform.gameObject.SetActive(isOn);
            }
            if (null != _passiveEffectTransform)
            {
                _passiveEffectTransform.gameObject.SetActive(isOn);
            }
        }
        this.isPassiveEffect = isOn;
    }

    public void ShowPerfectHitEffect(bool show = true)
    {
        if (null != _characterPerfectHitSfx)
        {
            if (owner != null)
            {
            }
            var perfectHitSfx = _characterPerfectHitSfx.GetComponent<Sfx>();
            if (perfectHitSfx != null)
            {
                if (show)
                {
                    perfectHitSfx.StartSfx();
                    if (perfectHitSfx.m_anim != null)
                    {
                        // ClampForever holds the swing effect's last frame after it ends instead
                        // of rewinding.
                        perfectHitSfx.m_anim.wrapMode = WrapMode.ClampForever;
                    }
                }
                else
                    perfectHitSfx.StopSfx();
            }
        }
    }

    //임시용
    public IEnumerator STATE_ENTRANCE()
    {
        // Random.Range with ints excludes the maximum, so this picks 1 to 4. "{0:00}" pads it,
        // giving names like "entrance_03".
        int randomEntrance = UnityEngine.Random.Range(1, 5);
        PlayAnim(new PlayAnimParam(string.Format("entrance_{0:00}", randomEntrance), WrapMode.Once, true, true, 0f));
        while (state == STATE.ENTRANCE)
        {
            if (!anim.isPlaying)
            {
                SetState(STATE.IDLE);
                // Once the clip stops, the character returns to IDLE and the listener learns
                // ENTRANCE is done.
                stateFinish?.Invoke(STATE.ENTRANCE);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator STATE_SUCCESS()
    {
        int randomSuccess = UnityEngine.Random.Range(1, 5);
        PlayAnim(new PlayAnimParam(string.Format("success_{0:00}", randomSuccess), WrapMode.Once, true, true, 0f));
        while (state == STATE.SUCCESS)
        {
            if (!anim.isPlaying)
            {
                SetState(STATE.IDLE);
                stateFinish?.Invoke(STATE.SUCCESS);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator STATE_FAIL()
    {
        // Snaps to the left anchor with a forehand stance before the clip, so every fail pose
        // starts from the same spot. Range(1, 3) gives clip 01 or 02.
        ForceMoveTo(P_POSITION.LEFT);
        direction = P_DIRECTION.FOREHAND;

        int randomFail = UnityEngine.Random.Range(1, 3);
        PlayAnim(new PlayAnimParam(string.Format("fail_{0:00}", randomFail), WrapMode.Once, true, true, 0f));
        while (state == STATE.FAIL)
        {
            if (!anim.isPlaying)
            {
                SetState(STATE.IDLE);
                stateFinish?.Invoke(STATE.FAIL);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator STATE_VICTORY()
    {
        // Same reset as STATE_FAIL, then one of two victory clips.
        ForceMoveTo(P_POSITION.LEFT);
        direction = P_DIRECTION.FOREHAND;

        int randomVictory = UnityEngine.Random.Range(1, 3);
        PlayAnim(new PlayAnimParam(string.Format("victory_{0:00}", randomVictory), WrapMode.Once, true, true, 0f));
        while (state == STATE.VICTORY)
        {
            if (!anim.isPlaying)
            {
                SetState(STATE.IDLE);
                stateFinish?.Invoke(STATE.VICTORY);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator STATE_SERVE()
    {
        // Holds a looping ready pose at the left anchor for as long as the state stays SERVE;
        // nothing here leaves the state.
        ForceMoveTo(P_POSITION.LEFT);

        PlayAnim(new PlayAnimParam("serve_ready_idle", WrapMode.Loop, true, true, 0f));
        while (state == STATE.SERVE)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator STATE_ATTACK_READY()
    {
        // Plays the ready clips Defence queued and waits; another caller must change the state.
        PlayAnim(tempAnimations.ToArray());
        while (state == STATE.ATTACK_READY)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator STATE_ATTACK()
    {
        // Plays the clips Attack queued. If Attack saw a LATE fail, the list is empty.
        PlayAnim(tempAnimations.ToArray());
        while (state == STATE.ATTACK)
        {
            if (!anim.isPlaying)
            {
                // Here the listener is told ATTACK finished before the switch to DEFENCE.
                stateFinish?.Invoke(STATE.ATTACK);
                SetState(STATE.DEFENCE);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    //--------------------------------------------------------
    public void Entrance()
    {
        direction = P_DIRECTION.FOREHAND;
        position = P_POSITION.LEFT;
        SetState(STATE.ENTRANCE);
    }

    public void EntranceIdle()
    {
        direction = P_DIRECTION.FOREHAND;
        position = P_POSITION.LEFT;
        SetState(STATE.IDLE);
    }
    public void Success()
    {
        SetState(STATE.SUCCESS);
    }

    public void Fail()
    {
        SetState(STATE.FAIL);
    }

    public void Victory()
    {
        SetState(STATE.VICTORY);
    }

    /// <summary>
    /// Reparents to the chosen anchor and snaps to its origin with no lerp. Any side other than
    /// LEFT uses the right anchor.
    /// </summary>
    public void ForceMoveTo(P_POSITION pPosition)
    {
        position = pPosition;
        transform.SetParent(null);
        Transform parent = (pPosition == P_POSITION.LEFT) ? leftPos : rightPos;
        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Stops any earlier move first, so only one coroutine writes localPosition.
    /// </summary>
    private void Coroutine_MoveTo(P_POSITION pPosition)
    {
        if (null != moveCoroutine)
        {
            StopCoroutine(moveCoroutine);
            moveCoroutine = null;
        }
        moveCoroutine = StartCoroutine(MoveTo(pPosition));
    }

    private void Coroutine_MoveToForhand(P_POSITION pPosition)
    {
        if (null != moveCoroutine)
        {
            StopCoroutine(moveCoroutine);
            moveCoroutine = null;
        }
        moveCoroutine = StartCoroutine(MoveToForhand(pPosition));
    }

    /// <summary>
    /// SetParent keeps the world position, so the character slides from where it stood. Each frame
    /// covers speed × deltaTime of the remaining offset, e.g. about 0.17 at 60 fps. It snaps to
    /// zero once the squared distance is 0.1 or less, about 0.32 units.
    /// </summary>
    private IEnumerator MoveTo(P_POSITION pPosition)
    {
        position = pPosition;
        transform.SetParent(null);
        Transform parent = (pPosition == P_POSITION.LEFT) ? leftPos : rightPos;
        transform.SetParent(parent);
        float speed = 10f;
        while (transform.localPosition.sqrMagnitude > 0.1f)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        transform.localPosition = Vector3.zero;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Moves onto the forehand anchor for the current side. If the ball is CENTER while the
    /// character is LEFT, it keeps its parent and only slides back to that parent's origin. With no
    /// parent it only slides toward local zero.
    /// </summary>
    private IEnumerator MoveToForhand(P_POSITION pBallPosition)
    {
        Transform parent = this.transform.parent;
        if (null != parent)
        {
            Transform nextParent = (position == P_POSITION.LEFT) ? leftPos_foreHand : rightPos_foreHand;

            if (pBallPosition != P_POSITION.CENTER)
            {
                transform.SetParent(nextParent);
            }
            else if (pBallPosition == P_POSITION.CENTER && position == P_POSITION.RIGHT)
            {
                transform.SetParent(nextParent);
            }
        }
        float speed = 10f;
        while (transform.localPosition.sqrMagnitude > 0.1f)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        transform.localPosition = Vector3.zero;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Appends one Once clip named prefix plus suffix, e.g. "forehand_" + "rallydrive". A type
    /// missing from characterAnis would throw.
    /// </summary>
    private void MakeAttackAnimation(string direction, PLAYER_ANI_TYPE anitype)
    {
        bool loop = true;
        switch (anitype)
        {
            case PLAYER_ANI_TYPE.CHANCEPERFECT_SMASH:
            case PLAYER_ANI_TYPE.CHANCEPERFECT:
                break;
        }
        tempAnimations.Add(new PlayAnimParam(direction + characterAnis[anitype], WrapMode.Once, loop, false, 0f));
    }

    /// <summary>
    /// Every judgement other than PERFECT, GREAT and GOOD maps to "bad", FAIL included.
    /// </summary>
    public static string GetJudgeString(JUDGEMENT pJudge)
    {
        if (pJudge == JUDGEMENT.PERFECT)
            return "perfect";
        else if (pJudge == JUDGEMENT.GREAT)
            return "great";
        else if (pJudge == JUDGEMENT.GOOD)
            return "good";
        else return "bad";
    }

    /// <summary>
    /// Builds the swing clip and returns an effect key for the ball, then enters ATTACK. A FAIL
    /// ignores the pattern. A success checks the pattern first, then the matching skill slots in
    /// order, then falls back. A slot that fires is Reset, so it is used once. Example: a forehand
    /// rally with skills[1] active for skillIndex and index 3 gives "&lt;char_Id&gt;_perfect_f_3"
    /// and the clip "forehand_perfect".
    /// </summary>
    public string Attack(ATTACK_PATTERN pAttackPattern, JUDGEMENT pJudge, JUDGEMENT_FAIL fail, int skillIndex, P_POSITION pBallPosition, float ball_ratio)
    {
        string pAttackAnimationInfo = string.Empty;
        tempAnimations = new List<PlayAnimParam>();
        string direction_string = direction == P_DIRECTION.FOREHAND ? "forehand_" : "backhand_";
        PLAYER_ANI_TYPE plyer_type = PLAYER_ANI_TYPE.DRIVE;

        if (pJudge == JUDGEMENT.FAIL)   //패턴무시하고 무조건 타입을설정
        {
            // A fail still swings. It drives when ball_ratio reaches the global threshold and cuts
            // otherwise.
            plyer_type = ball_ratio >= GlobalVariable.attack_animation_ballRatio ? PLAYER_ANI_TYPE.DRIVE : PLAYER_ANI_TYPE.CUT;

            switch (fail)
            {
                case JUDGEMENT_FAIL.BEFORE:
                    tempAnimations.Add(new PlayAnimParam(direction_string + characterAnis[plyer_type], WrapMode.Once, true, true));
                    break;
                case JUDGEMENT_FAIL.AFTER:
                    pAttackAnimationInfo = "ball_fail_01";
                    tempAnimations.Add(new PlayAnimParam(direction_string + characterAnis[plyer_type], WrapMode.Once, true, true));
                    break;
                case JUDGEMENT_FAIL.DIRECTION:
                    pAttackAnimationInfo = "ball_fail_02";
                    tempAnimations.Add(new PlayAnimParam(direction_string + characterAnis[plyer_type], WrapMode.Once, true, true));
                    break;
                // A late fail queues no clip and returns an empty key, so STATE_ATTACK starts with
                // nothing to play.
                case JUDGEMENT_FAIL.LATE:
                    pAttackAnimationInfo = string.Empty;
                    tempAnimations.Clear();
                    break;
            }
            string ani_status = tempAnimations.Count > 0 ? tempAnimations[0].aniName : string.Empty;
        }
        else    //pJudge이 성공시 패턴기반 우선순위로 타입을 설정
        {
            // Serves name their clips directly and return early, skipping MakeAttackAnimation.
            // With no active serve skill, the plain "serve_hit" and "ball_serve" are used.
            if (pAttackPattern == ATTACK_PATTERN.SERVE)
            {
                if (direction == P_DIRECTION.FOREHAND && skills[0].IsActive(skillIndex))
                {
                    tempAnimations.Add(new PlayAnimParam(string.Format("{0}_serve", "forehand"), WrapMode.Once, true, true));
                    pAttackAnimationInfo = string.Format("{0}_serve_{1}_{2}", char_Id, "f", skills[0].index);
                    skills[0].Reset();
                }
                else if (direction == P_DIRECTION.BACKHAND && skills[3].IsActive(skillIndex))
                {
                    tempAnimations.Add(new PlayAnimParam(string.Format("{0}_serve", "backhand"), WrapMode.Once, true, true));
                    pAttackAnimationInfo = string.Format("{0}_serve_{1}_{2}", char_Id, "b", skills[3].index);
                    skills[3].Reset();
                }
                else
                {
                    tempAnimations.Add(new PlayAnimParam("serve_hit", WrapMode.Once, true, true));
                    pAttackAnimationInfo = "ball_serve";
                }
                SetState(STATE.ATTACK);
                return pAttackAnimationInfo;
            }
            else if (pAttackPattern == ATTACK_PATTERN.RALLY)
            {
                if (direction == P_DIRECTION.FOREHAND && skills[1].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.PERFECT;
                    pAttackAnimationInfo = string.Format("{0}_perfect_{1}_{2}", char_Id, "f", skills[1].index);
                    skills[1].Reset();
                }
                else if (direction == P_DIRECTION.FOREHAND && skills[2].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.PERFECT;
                    pAttackAnimationInfo = string.Format("{0}_perfect_{1}_{2}", char_Id, "f", skills[2].index);
                    skills[2].Reset();
                }
                else if (direction == P_DIRECTION.BACKHAND && skills[4].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.PERFECT;
                    pAttackAnimationInfo = string.Format("{0}_perfect_{1}_{2}", char_Id, "b", skills[4].index);
                    skills[4].Reset();
                }
                else if (direction == P_DIRECTION.BACKHAND && skills[5].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.PERFECT;
                    pAttackAnimationInfo = string.Format("{0}_perfect_{1}_{2}", char_Id, "b", skills[5].index);
                    skills[5].Reset();
                }
                else if (pJudge == JUDGEMENT.PERFECT)
                {
                    plyer_type = PLAYER_ANI_TYPE.RALLY_DRIVE;
                    pAttackAnimationInfo = "ball_powerdrive";
                }
                else if (pJudge == JUDGEMENT.GREAT)
                {
                    plyer_type = PLAYER_ANI_TYPE.RALLY_DRIVE;
                    pAttackAnimationInfo = "ball_powerdrive";
                }
                else if (ball_ratio >= GlobalVariable.attack_animation_ballRatio)
                {
                    plyer_type = PLAYER_ANI_TYPE.DRIVE;
                    pAttackAnimationInfo = string.Format("ball_drive_{0}", GetJudgeString(pJudge));
                }
                else
                {
                    plyer_type = PLAYER_ANI_TYPE.CUT;
                    pAttackAnimationInfo = string.Format("ball_cut_{0}", GetJudgeString(pJudge));
                }
            }
            else if (pAttackPattern == ATTACK_PATTERN.CHANCE_FIRST)
            {
                if (direction == P_DIRECTION.FOREHAND && skills[1].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE;
                    pAttackAnimationInfo = string.Format("{0}_chance_{1}_{2}", char_Id, "f", skills[1].index);
                    skills[1].Reset();
                }
                else if (direction == P_DIRECTION.FOREHAND && skills[2].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE;
                    pAttackAnimationInfo = string.Format("{0}_chance_{1}_{2}", char_Id, "f", skills[2].index);
                    skills[2].Reset();
                }
                else if (direction == P_DIRECTION.BACKHAND && skills[4].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE;
                    pAttackAnimationInfo = string.Format("{0}_chance_{1}_{2}", char_Id, "b", skills[4].index);
                    skills[4].Reset();
                }
                else if (direction == P_DIRECTION.BACKHAND && skills[5].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE;
                    pAttackAnimationInfo = string.Format("{0}_chance_{1}_{2}", char_Id, "b", skills[5].index);
                    skills[5].Reset();
                }
                else
                {
                    plyer_type = PLAYER_ANI_TYPE.POWER_DRIVE;
                    pAttackAnimationInfo = "ball_powerdrive";
                }
            }
            else if (pAttackPattern == ATTACK_PATTERN.CHANCE_SECOND)
            {
                plyer_type = PLAYER_ANI_TYPE.BLOCKING;
                pAttackAnimationInfo = "ball_blocking";
            }
            else if (pAttackPattern == ATTACK_PATTERN.CHANCE_THIRD)
            {
                if (direction == P_DIRECTION.FOREHAND && skills[1].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE_SMASH;
                    pAttackAnimationInfo = string.Format("{0}_smash_{1}_{2}", char_Id, "f", skills[1].index);
                    skills[1].Reset();
                }
                else if (direction == P_DIRECTION.FOREHAND && skills[2].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE_SMASH;
                    pAttackAnimationInfo = string.Format("{0}_smash_{1}_{2}", char_Id, "f", skills[2].index);
                    skills[2].Reset();
                }
                else if (direction == P_DIRECTION.BACKHAND && skills[4].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE_SMASH;
                    pAttackAnimationInfo = string.Format("{0}_smash_{1}_{2}", char_Id, "b", skills[4].index);
                    skills[4].Reset();
                }
                else if (direction == P_DIRECTION.BACKHAND && skills[5].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE_SMASH;
                    pAttackAnimationInfo = string.Format("{0}_smash_{1}_{2}", char_Id, "b", skills[5].index);
                    skills[5].Reset();
                }
                else
                {
                    plyer_type = PLAYER_ANI_TYPE.POWER_SMASH;
                    pAttackAnimationInfo = "ball_powersmashing";
                }
            }
            else if (pAttackPattern == ATTACK_PATTERN.CHANCE_FORTH)
            {
                plyer_type = PLAYER_ANI_TYPE.PUSH;
                pAttackAnimationInfo = "ball_push";
            }
            //LEADER 스킬
            else if (pAttackPattern == ATTACK_PATTERN.LEADER_SKILL_FIRST)
            {
                plyer_type = PLAYER_ANI_TYPE.CHANCEPERFECT;
                pAttackAnimationInfo = string.Format("{0}_chanceperfect", char_Id);
            }
            else if (pAttackPattern == ATTACK_PATTERN.LEADER_SKILL_SECOND)
            {
                plyer_type = PLAYER_ANI_TYPE.BLOCKING;
                pAttackAnimationInfo = "ball_blocking";
            }
            else if (pAttackPattern == ATTACK_PATTERN.LEADER_SKILL_THIRD)
            {
                if (direction == P_DIRECTION.FOREHAND && skills[1].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE_SMASH;
                    pAttackAnimationInfo = string.Format("{0}_smash_{1}_{2}", char_Id, "f", skills[1].index);
                    skills[1].Reset();
                }
                else if (direction == P_DIRECTION.FOREHAND && skills[2].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE_SMASH;
                    pAttackAnimationInfo = string.Format("{0}_smash_{1}_{2}", char_Id, "f", skills[2].index);
                    skills[2].Reset();
                }
                else if (direction == P_DIRECTION.BACKHAND && skills[4].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE_SMASH;
                    pAttackAnimationInfo = string.Format("{0}_smash_{1}_{2}", char_Id, "b", skills[4].index);
                    skills[4].Reset();
                }
                else if (direction == P_DIRECTION.BACKHAND && skills[5].IsActive(skillIndex))
                {
                    plyer_type = PLAYER_ANI_TYPE.CHANCE_SMASH;
                    pAttackAnimationInfo = string.Format("{0}_smash_{1}_{2}", char_Id, "b", skills[5].index);
                    skills[5].Reset();
                }
                else
                {
                    plyer_type = PLAYER_ANI_TYPE.POWER_SMASH;
                    pAttackAnimationInfo = "ball_powersmashing";
                }
            }
            else if (pAttackPattern == ATTACK_PATTERN.LEADER_SKILL_FORTH)
            {
                plyer_type = PLAYER_ANI_TYPE.PUSH;
                pAttackAnimationInfo = "ball_push";
            }
            else if (pAttackPattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST)
            {
                plyer_type = PLAYER_ANI_TYPE.CHANCEPERFECT_SMASH;
                pAttackAnimationInfo = string.Format("{0}_chanceperfect_smash", char_Id);
            }
            else if (pAttackPattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_SECOND)
            {
                plyer_type = PLAYER_ANI_TYPE.PUSH;
                pAttackAnimationInfo = "ball_push";
            }
            //EnemyPerfect 반영
            else if (direction == P_DIRECTION.FOREHAND && skills[1].IsActive(skillIndex))
            {
                plyer_type = PLAYER_ANI_TYPE.PERFECT;
                pAttackAnimationInfo = string.Format("{0}_perfect_{1}_{2}", char_Id, "f", skills[1].index);
                skills[1].Reset();
            }
            else if (direction == P_DIRECTION.FOREHAND && skills[2].IsActive(skillIndex))
            {
                plyer_type = PLAYER_ANI_TYPE.PERFECT;
                pAttackAnimationInfo = string.Format("{0}_perfect_{1}_{2}", char_Id, "f", skills[2].index);
                skills[2].Reset();
            }
            else if (direction == P_DIRECTION.BACKHAND && skills[4].IsActive(skillIndex))
            {
                plyer_type = PLAYER_ANI_TYPE.PERFECT;
                pAttackAnimationInfo = string.Format("{0}_perfect_{1}_{2}", char_Id, "b", skills[4].index);
                skills[4].Reset();
            }
            else if (direction == P_DIRECTION.BACKHAND && skills[5].IsActive(skillIndex))
            {
                plyer_type = PLAYER_ANI_TYPE.PERFECT;
                pAttackAnimationInfo = string.Format("{0}_perfect_{1}_{2}", char_Id, "b", skills[5].index);
                skills[5].Reset();
            }
            else if (ball_ratio >= GlobalVariable.attack_animation_ballRatio)
            {
                plyer_type = PLAYER_ANI_TYPE.DRIVE;
                pAttackAnimationInfo = string.Format("ball_drive_{0}", GetJudgeString(pJudge));
            }
            else
            {
                plyer_type = PLAYER_ANI_TYPE.CUT;
                pAttackAnimationInfo = string.Format("ball_cut_{0}", GetJudgeString(pJudge));
            }

            // All non-serve success paths end here, so the queue always holds exactly one clip for
            // them.
            MakeAttackAnimation(direction_string, plyer_type);
        }
        SetState(STATE.ATTACK);
        return pAttackAnimationInfo;
    }

    /// <summary>
    /// Replays an attack from a clip name and a skill grade. The hand is forehand only if the name
    /// contains "forehand". Otherwise it is backhand, and CUT is the default type when no suffix
    /// matches.
    /// </summary>
    public string Attack(string aniName, int grade)
    {
        string pAttackAnimationInfo = string.Empty;
        tempAnimations = new List<PlayAnimParam>();

        var direction = P_DIRECTION.FOREHAND;
        PLAYER_ANI_TYPE animation_type = PLAYER_ANI_TYPE.DRIVE;

        if (aniName.Contains("forehand") == true)
        {
            direction = P_DIRECTION.FOREHAND;
        }
        else
        {
            animation_type = PLAYER_ANI_TYPE.CUT;
            direction = P_DIRECTION.BACKHAND;
        }

        // Longest suffix first, so "chanceperfect_smash" (19 chars) is tested before
        // "chanceperfect", "chancesmash" and "chance", and "powerdrive" before "drive". A name
        // containing one of those longer suffixes therefore never resolves to its shorter prefix.
        var ani_orders = characterAnis.OrderByDescending(x => x.Value.Length);

        foreach(var kv in ani_orders)
        {
            if(aniName.Contains(kv.Value) == true)
            {
                animation_type = kv.Key;
                break;
            }
        }

        switch (animation_type)
        {
            case PLAYER_ANI_TYPE.CHANCE:
                // Grade takes the place of the skill index in the key, e.g. grade 2 on a backhand
                // gives "<char_Id>_chance_b_2".
                pAttackAnimationInfo = string.Format("{0}_chance_{1}_{2}", char_Id, direction == P_DIRECTION.FOREHAND ? "f" : "b", grade);
                break;
            case PLAYER_ANI_TYPE.PERFECT:
                pAttackAnimationInfo = string.Format("{0}_perfect_{1}_{2}", char_Id, direction == P_DIRECTION.FOREHAND ? "f" : "b", grade);
                break;
            case PLAYER_ANI_TYPE.SERVE:
                pAttackAnimationInfo = string.Format("{0}_serve_{1}_{2}", char_Id, direction == P_DIRECTION.FOREHAND ? "f" : "b", grade);
                break;
            case PLAYER_ANI_TYPE.CHANCE_SMASH:
                pAttackAnimationInfo = string.Format("{0}_smash_{1}_{2}", char_Id, direction == P_DIRECTION.FOREHAND ? "f" : "b", grade);
                break;
            case PLAYER_ANI_TYPE.CHANCEPERFECT:
                pAttackAnimationInfo = string.Format("{0}_chanceperfect", char_Id);
                break;
            case PLAYER_ANI_TYPE.RALLY_DRIVE:
                pAttackAnimationInfo = "ball_powerdrive";
                break;
            case PLAYER_ANI_TYPE.POWER_DRIVE:
                pAttackAnimationInfo = "ball_powerdrive";
                break;
            case PLAYER_ANI_TYPE.BLOCKING:
                pAttackAnimationInfo = "ball_blocking";
                break;
            case PLAYER_ANI_TYPE.CHANCEPERFECT_SMASH:
                pAttackAnimationInfo = string.Format("{0}_chanceperfect_smash", char_Id);
                break;
            case PLAYER_ANI_TYPE.POWER_SMASH:
                pAttackAnimationInfo = "ball_powersmashing";
                break;
            case PLAYER_ANI_TYPE.PUSH:
                pAttackAnimationInfo = "ball_push";
                break;
            // Plain drives and cuts always report the "good" effect, whatever grade is passed.
            case PLAYER_ANI_TYPE.DRIVE:
                pAttackAnimationInfo = string.Format("ball_drive_good");
                break;
            case PLAYER_ANI_TYPE.CUT:
                pAttackAnimationInfo = string.Format("ball_cut_good");
                break;
        }

        // Removes every "<char_Id>_" from the name to get the clip, e.g.
        // "<char_Id>_forehand_serve" becomes "forehand_serve".
        tempAnimations.Add(new PlayAnimParam(aniName.Replace($"{char_Id}_",string.Empty), WrapMode.Once, true, true));
        SetState(STATE.ATTACK);

        return pAttackAnimationInfo;
    }

    /// <summary>
    /// Plans the ready move after the ball is returned. It slides to the ball's side if needed,
    /// sets the next hand, queues ready clips and enters ATTACK_READY. It returns the ball's side,
    /// or DEFAULT when position is neither LEFT nor RIGHT; in that case no move happens and the
    /// hand stays unchanged. A CENTER ball never moves the character. It ends forehand on the left
    /// and backhand on the right.
    /// </summary>
    public P_POSITION Defence(P_POSITION pBallPosition)
    {
        P_POSITION nextPosition = P_POSITION.DEFAULT;
        tempAnimations = new List<PlayAnimParam>();
        // Cleared by the two big-step branches, whose own clip replaces the trailing
        // "backhand_ready".
        bool work_backhandready = true;

        //내 캐릭터가 왼쪽에 있을 때
        if (this.position == P_POSITION.LEFT)
        {
            //내 캐릭터가 포핸드일 때
            if (this.direction == P_DIRECTION.FOREHAND)
            {
                if (pBallPosition == P_POSITION.LEFT)         //공이 왼쪽에 있으면 그대로
                {
                    Coroutine_MoveTo(P_POSITION.LEFT);
                    this.direction = P_DIRECTION.BACKHAND;
                    nextPosition = P_POSITION.LEFT;
                }
                else if (pBallPosition == P_POSITION.CENTER)         //공이 중앙에 있으면 그대로
                {
                    Coroutine_MoveTo(P_POSITION.LEFT);
                    this.direction = P_DIRECTION.FOREHAND;
                    nextPosition = P_POSITION.CENTER;
                }
                else                                    //공이 오른쪽에 있으면 내가 오른쪽으로 이동
                {
                    // Crossing from left to right while forehand adds a sidestep before the ready
                    // pose.
                    Coroutine_MoveTo(P_POSITION.RIGHT);
                    tempAnimations.Add(new PlayAnimParam("sidestep_right", WrapMode.Once, true, true));
                    print("#Defece# Add sidestep_right");
                    this.direction = P_DIRECTION.FOREHAND;
                    nextPosition = P_POSITION.RIGHT;
                }
            }
            //내 캐릭터가 백핸드일 때
            else
            {
                if (pBallPosition == P_POSITION.LEFT)         //공이 왼쪽에 있으면 그대로
                {
                    Coroutine_MoveTo(P_POSITION.LEFT);
                    this.direction = P_DIRECTION.BACKHAND;
                    nextPosition = P_POSITION.LEFT;
                }
                else if (pBallPosition == P_POSITION.CENTER)         //공이 중앙에 있으면 그대로
                {
                    Coroutine_MoveTo(P_POSITION.LEFT);
                    this.direction = P_DIRECTION.FOREHAND;
                    nextPosition = P_POSITION.CENTER;
                }
                else                                    //공이 오른쪽에 있으면 내가 오른쪽으로 이동
                {
                    Coroutine_MoveTo(P_POSITION.RIGHT);
                    tempAnimations.Add(new PlayAnimParam("big_backhand_ready", WrapMode.Once, true, true));
                    print("#Defece# Add big_forehand_ready");
                    work_backhandready = false;
                    this.direction = P_DIRECTION.FOREHAND;
                    nextPosition = P_POSITION.RIGHT;
                }
            }
        }
        //내 캐릭터가 오른쪽에 있을 때
        else if (this.position == P_POSITION.RIGHT)
        {
            //내 캐릭터가 포핸드일 때
            if (this.direction == P_DIRECTION.FOREHAND)
            {
                // Crossing from right to left while forehand uses the big step and ends on the
                // backhand.
                if (pBallPosition == P_POSITION.LEFT)         //공이 왼쪽에 있으면 내가 왼쪽으로 이동
                {
                    Coroutine_MoveTo(P_POSITION.LEFT);
                    tempAnimations.Add(new PlayAnimParam("big_backhand_ready", WrapMode.Once, true, true));
                    print("#Defece# Add big_backhand_ready");
                    work_backhandready = false;
                    this.direction = P_DIRECTION.BACKHAND;
                    nextPosition = P_POSITION.LEFT;
                }
                else if (pBallPosition == P_POSITION.CENTER)         //공이 중앙에 있으면 그대로
                {
                    Coroutine_MoveTo(P_POSITION.RIGHT);
                    this.direction = P_DIRECTION.BACKHAND;
                    nextPosition = P_POSITION.CENTER;
                }
                else                                    //공이 오른쪽에 있으면 내가 오른쪽으로 이동
                {
                    Coroutine_MoveTo(P_POSITION.RIGHT);
                    this.direction = P_DIRECTION.FOREHAND;
                    nextPosition = P_POSITION.RIGHT;
                }
            }
            //내 캐릭터가 백핸드일 때
            else
            {
                if (pBallPosition == P_POSITION.LEFT)         //공이 왼쪽에 있으면 내가 왼쪽으로 이동
                {
                    Coroutine_MoveTo(P_POSITION.LEFT);
                    tempAnimations.Add(new PlayAnimParam("sidestep_left", WrapMode.Once, true, true));
                    print("#Defece# Add sidestep_left");
                    this.direction = P_DIRECTION.BACKHAND;
                    nextPosition = P_POSITION.LEFT;
                }
                else if (pBallPosition == P_POSITION.CENTER)         //공이 중앙에 있으면 그대로
                {
                    Coroutine_MoveTo(P_POSITION.RIGHT);
                    this.direction = P_DIRECTION.BACKHAND;
                    nextPosition = P_POSITION.CENTER;
                }
                else                                 //공이 오른쪽에 있으면 내가 오른쪽으로 이동
                {
                    Coroutine_MoveTo(P_POSITION.RIGHT);
                    this.direction = P_DIRECTION.FOREHAND;
                    nextPosition = P_POSITION.RIGHT;
                }
            }
        }

        // Both hands queue the same "backhand_ready". The third argument is true only when it is
        // the first clip in the list, e.g. with no sidestep queued before it.
        if (work_backhandready)
        {
            if (this.direction == P_DIRECTION.FOREHAND) tempAnimations.Add(new PlayAnimParam("backhand_ready", WrapMode.Once, tempAnimations.Count == 0, true));
            else tempAnimations.Add(new PlayAnimParam("backhand_ready", WrapMode.Once, tempAnimations.Count == 0, true));
            print("#Defece# Add backhand_ready");
        }
        SetState(STATE.ATTACK_READY);
        return nextPosition;
    }

    /// <summary>
    /// Unlike Defence, this plays the ready clip at once through PlayAnim instead of waiting for a
    /// state coroutine. It also starts the slide to the forehand anchor.
    /// </summary>
    public void CmdForeHandState(P_POSITION pBallPosition = P_POSITION.CENTER)
    {
        Coroutine_MoveToForhand(pBallPosition);
        tempAnimations = new List<PlayAnimParam>();

        tempAnimations.Add(new PlayAnimParam("forehand_ready", WrapMode.Once, true, true));
        PlayAnim(tempAnimations.ToArray());
    }

    public void SetTriggerEffect(bool active)
    {
        // Changes the sweat object only when its state differs, and does nothing if it was not
        // found.
        if (null != _triggerEffectTransform && _triggerEffectTransform.gameObject.activeSelf != active)
        {
            _triggerEffectTransform.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Shows the passive icon once, using cmd as the resource path of its texture. It does nothing
    /// if the icon is missing or already visible, which is what keeps LateUpdate's queue to one
    /// icon at a time.
    /// </summary>
    public void ActivePassiveEffect(string cmd, Action action)
    {
        if (null == _passiveEffectTransform)
        {
            return;
        }

        if (_passiveEffectTransform.gameObject.activeSelf)
        {
            return;
        }

        _passiveEffectTransform.gameObject.SetActive(true);

        Sfx sfx = _passiveEffectTransform.GetComponent<Sfx>();
        if (sfx != null)
        {
            sfx.SetParam("icon", (go) =>
            {
                ParticleSystem ps = go.GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    Renderer renderer = ps.GetComponent<Renderer>();
                    if (renderer != null)
                    {
                        renderer.material.mainTexture = ResourceManager.Load<Texture>(cmd);
                    }
                }
            });

            // On impact the icon hides and the callback runs. For LateUpdate, that removes the
            // queue head, so the next frame can show the following skill.
            sfx.eventCallback = (instance, eventType, slotName) =>
            {
                if (eventType == SfxEventType.Impact)
                {
                    _passiveEffectTransform.gameObject.SetActive(false);
                    if (action != null)
                    {
                        action();
                    }
                }
            };
            sfx.StartSfx(false);
        }
    }

    /// <summary>
    /// Starts with the swing trail hidden. Impact events on slot "0" show the trail and on slot "1"
    /// hide it, so the trail spans the swing between those two events; other slots are ignored.
    /// </summary>
    private void PerfectHitEffectControl(Sfx swingSfx)
    {
        if (swingSfx == null)
        {
            return;
        }

        swingSfx.SetParam("trail", (go) => {
            if (go != null && go.activeSelf == true)
            {
                go.SetActive(false);
            }
        });

        swingSfx.eventCallback = (instance, eventType, slotName) =>
        {
            if (eventType == SfxEventType.Impact)
            {
                switch (slotName)
                {
                    case "0":
                        instance.SetParam("trail", (go) => {
                            if (go != null && go.activeSelf == false)
                            {
                                go.SetActive(true);
                            }
                        });
                        break;
                    case "1":
                        instance.SetParam("trail", (go) => {
                            if (go != null && go.activeSelf == true)
                            {
                                go.SetActive(false);
                            }
                        });
                        break;
                    default:
                        break;
                }
            }
        };
    }

    /// <summary> 덱과 스킬의 체력, 공격력 관련 수치들을 계산합니다. 체력 hp_rev, hp_per_rev
    /// <para/> 체력, 스킬 스택, 
    /// </summary>
    public void CalculateStat()
    {
        if (owner != null)
        {
        }

        if (controller != null)
        {
            controller.CheckSkillCondition(0, false, health, 0, 0, 0, true, (statInfo) =>
            {
                health = controller.calculateStat.health;

                if (owner != null)
                {
                }
            });
        }
    }

    /// <summary>
    /// Gives the damage ApplyDamage would deal without changing health. Example: 100 damage,
    /// synastryRatio 0.1, WinSynastry 1 gives 90. A flat guard of 5 gives 85. A 0.2 percent guard
    /// then gives 68, clamped to current health.
    /// </summary>
    public float CalculatedDamage(float damage, SYNASTRY enemySynastry)
    {
        float oldDamage = damage;
        float oldHealth = health;

        //싸이너지
        damage -= (damage * GlobalVariable.synastryRatio) * GameUtil.WinSynastry(synastry, enemySynastry);
        //스킬에 의한 가드 수치
        damage -= controller._passiveSkillEffect.GUARD_REV;
        // The percent guard acts after the flat guard, so the order changes the result.
        damage -= damage * controller._passiveSkillEffect.GUARD_PER_REV;

        damage = Mathf.Clamp(damage, 0f, health);

        return damage;
    }

    /// <summary> 일반 상태에서 대미질 전달
    /// </summary>
    public void ApplyNormalDamage(JUDGEMENT judge)
    {

        float oldDamage = owner.ownTeam.damage;
        float gardDamage = 0;

        //기본 판정별 대미지 감소 처리
        gardDamage = oldDamage * GlobalVariable.judgeDamageRevisionValue[(int)judge];
        oldDamage -= gardDamage;

        health = Mathf.Clamp(health - oldDamage, 0f, controller.calculateStat.health);
    }

    /// <summary> 리더 스킬에 의한 대미질 전달
    /// </summary>
    public void ApplyLeaderDamage()
    {

        float oldDamage = controller.calculateStat.health * 0.34f;

        if(oldDamage > health)
        {
            oldDamage = health;
        }
        health = Mathf.Clamp(health - oldDamage, 0f, controller.calculateStat.health);
    }


    /// <summary> 대미지 계산식이다
    /// <para/> 데미지가 싸이너지로 영향을 받는다
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="enemySynastry"></param>
    public void ApplyDamage(float damage, SYNASTRY enemySynastry)
    {
        float oldDamage = damage;
        float oldHealth = health;

        //싸이너지
        damage -= (damage * GlobalVariable.synastryRatio) * GameUtil.WinSynastry(synastry, enemySynastry);
        //스킬에 의한 가드 수치
        damage -= controller._passiveSkillEffect.GUARD_REV;
        damage -= damage * controller._passiveSkillEffect.GUARD_PER_REV;

        damage = Mathf.Clamp(damage, 0f, health);
        health = Mathf.Clamp(health - damage, 0f, controller.calculateStat.health);

        if (owner != null)
        {
        }
    }

    /// <summary> 인터벌 체인스, 이벤트에 의한 판정 변경
    /// </summary>
    public KeyValuePair<JUDGEMENT, JUDGE_FACT> PostCalculateJudge(JUDGEMENT judge, bool isChance)
    {
        JUDGE_FACT fact = JUDGE_FACT.NORMAL;
        if ((int)JUDGEMENT.FAIL < (int)judge
            && (int)judge <= (int)JUDGEMENT.PERFECT
            && health <= GlobalVariable.healthLimitValue)
        {
            judge = (JUDGEMENT)((int)judge - 1);
            fact = JUDGE_FACT.NERF;
        }

        if ((int)JUDGEMENT.FAIL < (int)judge
            && (int)judge < (int)JUDGEMENT.PERFECT)
        {

            float realAccuracy = controller.calculateStat.GetRealAccuracy();
            // The roll is 0 to 100 on a chance stroke and 0 to 200 otherwise. With an accuracy of
            // 30, a rise is roughly 30% likely on a chance and 15% otherwise.
            float randomProb = UnityEngine.Random.value * 100 * (isChance ? 1 : 2);

            if (realAccuracy >= randomProb)
            {
                judge = (JUDGEMENT)((int)judge + 1);
                fact = JUDGE_FACT.BUFF;
            }
        }

        return new KeyValuePair<JUDGEMENT, JUDGE_FACT>(judge, fact);

    }

    /// <summary> 필살기 차지량은 정확도에 따라서 호출된다.
    /// </summary>
    /// <returns></returns>
    public float CalculatedChance(JUDGEMENT judge)
    {

        return GlobalVariable.judgeChanceValue[(int)judge] + (int)(controller.calculateStat.GetChance() * GlobalVariable.judgeStatChanceValue[(int)judge]);

    }

    /// <summary> 스탯에 의한 공격력
    /// </summary>
    /// <returns></returns>
    public float CalculatedAttack(JUDGEMENT judge)
    {

        return controller.calculateStat.GetRealAttack();
    }

    /// <summary> 스킬 상태 체크 및 조건문에 의한 update
    /// </summary>
    public void CheckBuffCondition(int toatalstroke, bool scoreOut, int myScore, int otherScore, int skillIndex, float myChancePoint)
    {

        if (controller != null)
        {
            if (owner != null)
            {
            }

            controller.CheckSkillCondition(toatalstroke, scoreOut, health, myScore, otherScore, myChancePoint, false, (statInfo) =>
            {
                //current HP는 CheckSkillCondition 에서 처러되며 해당 statInfo는 로그출력용이다.
                health += (int)controller._passiveSkillEffect.CURRENT_HP_REV;
                health += (int)(controller.calculateStat.health * controller._passiveSkillEffect.CURRENT_HP_PER_REV);
                health = Mathf.Clamp(health, 0f, controller.calculateStat.health);

                if (owner != null)
                {
                }
            });

            //passive 스킬 수치는 ps_stat 에 적용되야하고 여기산 effect만 나온다.
            //takeover_duration 포함
            if (skillIndex >= 0 && !skills[skillIndex].IsNull())
            {
                float old = controller.calculateStat.attack;
                controller.calculateStat.attack *= skills[skillIndex].attack_rev;

                string status_buff = string.Empty;
                status_buff += $" current {{ attack : {controller.calculateStat.attack} accuracy : {controller.calculateStat.accuracy} max health : {controller.calculateStat.health} chance : {controller.calculateStat.chance}}}";
                status_buff += $" skill apply {{ before attack : {old} skillname : {skills[skillIndex].GetSkillName()} after attack : {controller.calculateStat.attack} atk rev : {skills[skillIndex].attack_rev}}}";
            }
        }
    }

    /// <summary>
    /// Forwards the command string to the controller.
    /// </summary>
    public void ReservedSkills(string cmds, string ctg)
    {
        if (controller != null)
        {
            if (owner != null)
            {
            }
            controller.ReservedSkills(cmds);

            if (owner != null)
            {
            }
        }
    }

    /// <summary>
    /// Heals 10% of maximum when below it. Example: max 300 and health 280 heals to 310, which is
    /// clamped to 300.
    /// </summary>
    public void AddBenchPlayerHealth()
    {
        if (health < controller.calculateStat.health)
        {
            //벤치 아웃에 의해 체력 회복 처리
            float recover = controller.calculateStat.health * 0.1f;
            health = Mathf.Clamp(health + recover, 0f, controller.calculateStat.health);
        }
    }

    /// <summary>
    /// Returns health as a percentage of the maximum, e.g. 45 of 180 gives 25. It returns 0 when
    /// the maximum is not positive, so there is no division by zero.
    /// </summary>
    public float GetHpRatio()
    {
        if (controller.calculateStat.health <= 0)
        {
            return 0;
        }
        else
        {
            return (health / controller.calculateStat.health) * 100;
        }
    }
}
