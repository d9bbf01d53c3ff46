/*
 * Builds scripted attack sequences for two clients and queues them through AddRemoteAttack, so a
 * match can play out from fixed data. Each Set method creates a new Broad2CastAttack for every
 * exchange. It fills the attack with InputReqUserAttack and the attacker and defender snapshots
 * with InputAttackPlayerInfo, then hands it to the given ClientPlayer in order. The "my" lists use
 * team A, even seq values and odd uuids, while the enemy lists use team B, odd seq values and even
 * uuids, so a matching pair of calls interleaves the two sides. Each list's snapshot figures equal
 * the corresponding figures in its partner list.
 */
using UnityEngine;

using Network.Protocols;


public static class ScenarioUtil
{
    /// <summary>
    /// Queues five team A attacks on _my in order. Both sides' hp start at 100 and drop by 10 per
    /// entry; the first attack is judged BAD and the other four PERFECT.
    /// </summary>
    public static void SetMyPlayerData(ClientPlayer _my, string game_title)
    {
        // The pre-increment by 2 inside each call yields seq 0, 2, 4, 6, 8, and starting at -2 is
        // what makes the first value 0.
        int sequence_index = -2;
        // uuid takes 1, 3, 5, 7, 9, odd values that never collide with the even uuids produced by
        // SetEnemyPlayerData.
        int uuid = -1;

        // A new Broad2CastAttack is built for every entry, so each AddRemoteAttack call receives a
        // distinct object rather than one that is changed afterwards.
        Broad2CastAttack _data = new Broad2CastAttack();

        _data.game_title = game_title;
        // The compound assignment updates sequence_index before the value is passed, so this first
        // call receives 0.
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.BAD, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        // The team A attacker figures in each entry equal the team A defender figures of the
        // SetEnemyPlayerData entry at the same position. The team B defender figures equal the
        // previous enemy entry's attacker figures; for example, the second entry here uses 90/10,
        // matching the first enemy attacker.
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 100f, 0f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 100f, 0f, 0.1f);
        _my.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 90f, 10f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 90f, 10f, 0.1f);
        _my.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 80f, 20f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 80f, 20f, 0.1f);
        _my.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.LEFT, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 70f, 30f, 0.1f);
        // The attacker's ballspeed is 1 on this entry, while every other snapshot in this method
        // uses 0.1.
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 70f, 30f, 1f);
        _my.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        // The extra arguments set ball_ratio to 1 and isSkillIndex to 1 instead of the defaults
        // 0.1 and -1, making this the only entry here that carries a skill index.
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.RIGHT, sequence_index += 2, 1f, 1);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 60f, 40f, 0.1f);
        // The attacker's chancePoint is 0 here, although it was 30 in the previous entry.
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 60f, 0f, 0.1f);
        _my.AddRemoteAttack(_data);
    }

    /// <summary>
    /// Queues five team B attacks on _enemy: four judged GREAT and a final FAIL. Attacker hp goes
    /// 90, 80, 70, 60, 30, while the team A defender falls from 100 to 60.
    /// </summary>
    public static void SetEnemyPlayerData(ClientPlayer _enemy, string game_title)
    {
        // Starting at -1 gives seq 1, 3, 5, 7, 9, the odd values between the team A entries' even
        // seq values.
        int sequence_index = -1;
        // uuid takes 2, 4, 6, 8, 10.
        int uuid = 0;

        Broad2CastAttack _data = new Broad2CastAttack();
        _data.game_title = game_title;
        // The position only feeds the judge_time computed in InputReqUserAttack; it is not stored
        // on the attack in any other form.
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.GREAT, P_DIRECTION.FOREHAND, P_POSITION.LEFT
            , sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 90f, 10f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 100f, 0f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.GREAT, P_DIRECTION.FOREHAND, P_POSITION.CENTER
            , sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 80f, 20f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 90f, 10f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.GREAT, P_DIRECTION.FOREHAND, P_POSITION.CENTER
            , sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 70f, 30f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 80f, 20f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.GREAT, P_DIRECTION.FOREHAND, P_POSITION.LEFT
            , sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 60f, 40f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 70f, 30f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        // The positional ball_ratio 0.1 and isSkillIndex -1 repeat the defaults so that
        // fail_reason can be given as AFTER for this FAIL entry.
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.FAIL, P_DIRECTION.FOREHAND, P_POSITION.CENTER
            , sequence_index += 2, 0.1f, -1, JUDGEMENT_FAIL.AFTER);
        _data.attackInfo.uuid = uuid += 2;
        // Attacker hp drops by 30 here, from 60 to 30, the largest step in this list.
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 30f, 40f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 60f, 0f, 0.1f);
        _enemy.AddRemoteAttack(_data);
    }

    /// <summary>
    /// Queues ten team A attacks on _my in two runs of five, with the second run starting at the
    /// //9 marker.
    /// </summary>
    public static void SetMyPlayerData2(ClientPlayer _my, string game_title)
    {
        int sequence_index = -2;
        // uuid is not reset between the runs, so it goes 1, 3, … 19 across all ten entries.
        int uuid = -1;

        Broad2CastAttack _data = new Broad2CastAttack();

        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.BAD, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 100f, 0f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 100f, 0f, 0.1f);
        _my.AddRemoteAttack(_data);

        //7 Get Good Skill Ready State
        //--------------------------------------------------------------------------
        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 95f, 100f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 90f, 10f, 0.1f);
        _my.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 90f, 100f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 90f, 10f, 0.1f);
        _my.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.LEFT, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 85f, 0f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 80f, 100f, 0.1f);
        _my.AddRemoteAttack(_data);

        //8_after
        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        // Passing every optional argument positionally reaches isLeaderSkillAttack = true. The
        // attacker's chancePoint of 100 from the previous entry is kept here and drops to 0 in the
        // next entry.
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.LEFT, sequence_index += 2, 0.1f, -1, JUDGEMENT_FAIL.NONE, true);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 80f, 10f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 80f, 100f, 0.1f);
        _my.AddRemoteAttack(_data);

        //9
        //--------------------------------------------------------------------------
        sequence_index = -2;
        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.BAD, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 50f, 10f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 80f, 0f, 0.1f);
        _my.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        // From here on, the team A attacker keeps chancePoint at 100 while hp falls by 10 per
        // entry, down to 40.
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 45f, 100f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 70f, 100f, 0.1f);
        _my.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 40f, 100f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 60f, 100f, 0.1f);
        _my.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 35f, 100f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 50f, 100f, 0.1f);
        _my.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.A, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.B, 30f, 100f, 0.1f);
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.A, 40f, 100f, 0.1f);
        _my.AddRemoteAttack(_data);
    }

    /// <summary>
    /// Queues ten team B attacks on _enemy in two runs of five, each run ending in a FAIL with
    /// reason AFTER. uuid runs 2 to 20 across both runs.
    /// </summary>
    public static void SetEnemyPlayerData2(ClientPlayer _enemy, string game_title)
    {
        int sequence_index = -1;
        int uuid = 0;

        Broad2CastAttack _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.GREAT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        // The attacker's chancePoint of 100 here precedes the leader-skill attack in the next
        // entry, after which it is 0.
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 95f, 100f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 100f, 0f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        // This is the only leader-skill attack in this method; the trailing optional arguments are
        // spelled out to reach that flag.
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.GREAT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2, 0.1f, -1, JUDGEMENT_FAIL.NONE, true);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 90f, 100f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 90f, 10f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.GREAT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 85f, 0f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 90f, 10f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.GREAT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 80f, 10f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 80f, 100f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        // The first run ends in a FAIL with reason AFTER, like the last entry of
        // SetEnemyPlayerData.
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.FAIL, P_DIRECTION.FOREHAND, P_POSITION.CENTER
            , sequence_index += 2, 0.1f, -1, JUDGEMENT_FAIL.AFTER);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 50f, 10f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 80f, 100f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        // Resetting sequence_index restarts the second run at seq 1 while uuid continues at 12,
        // matching the reset in SetMyPlayerData2.
        sequence_index = -1;
        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.GREAT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 45f, 100f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 80f, 0f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        // The judgements switch from GREAT to PERFECT from this entry until the closing FAIL.
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 40f, 100f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 70f, 100f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 35f, 100f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 60f, 100f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.PERFECT, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 30f, 100f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 50f, 100f, 0.1f);
        _enemy.AddRemoteAttack(_data);

        _data = new Broad2CastAttack();
        _data.game_title = game_title;
        // The final entry is a FAIL with reason AFTER, with the attacker at hp 25 against a team A
        // defender at hp 40.
        _data.attackInfo = InputReqUserAttack(TEAM.B, JUDGEMENT.FAIL, P_DIRECTION.FOREHAND, P_POSITION.CENTER, sequence_index += 2, 0.1f, -1, JUDGEMENT_FAIL.AFTER);
        _data.attackInfo.uuid = uuid += 2;
        _data.attackPlayerInfo = InputAttackPlayerInfo(TEAM.B, 25f, 100f, 0.1f);
        _data.defencePlayerInfo = InputAttackPlayerInfo(TEAM.A, 40f, 100f, 0.1f);
        _enemy.AddRemoteAttack(_data);
    }


    /// <summary>
    /// Builds one ReqUserAttack from the given judgement and seq. The optional parameters default
    /// to ball_ratio 0.1, no skill (-1), no failure reason and no leader skill; callers must pass
    /// the earlier ones positionally to set a later one.
    /// </summary>
    public static ReqUserAttack InputReqUserAttack(TEAM team, JUDGEMENT judge, P_DIRECTION judege_direction, P_POSITION position, int seq,
        float ball_ratio = 0.1f, int isSkillIndex = -1, JUDGEMENT_FAIL fail_reason = JUDGEMENT_FAIL.NONE, bool isLeaderSkillAttack = false)
    {
        ReqUserAttack _data = new ReqUserAttack();
        _data.team = team;
        // slot and attack_pattern are fixed at 0 and NORMAL for every attack built here.
        _data.slot = 0;
        _data.judge = judge;
        _data.judge_direction = judege_direction;
        // judge_time is derived by GameUtil.GetJudgeTime from the position and the direction just
        // stored.
        _data.judge_time = GameUtil.GetJudgeTime(position, _data.judge_direction);
        _data.attack_pattern = ATTACK_PATTERN.NORMAL;
        _data.fail_reason = fail_reason;
        _data.seq = seq;
        _data.isSkillIndex = isSkillIndex;
        _data.ball_ratio = ball_ratio;
        _data.isLeaderSkillAttack = isLeaderSkillAttack;
        return _data;
    }

    /// <summary>
    /// Builds one player snapshot with player_slot and character_slot always 0, so every snapshot
    /// refers to slot 0 on its team.
    /// </summary>
    public static AttackPlayerInfo InputAttackPlayerInfo(TEAM team, float hp, float chancePoint, float ballspeed)
    {
        AttackPlayerInfo _data = new AttackPlayerInfo();
        _data.team = team;
        _data.player_slot = 0;
        _data.character_slot = 0;
        _data.hp = hp;
        _data.chancePoint = chancePoint;
        _data.ballspeed = ballspeed;
        return _data;
    }

    /// <summary>
    /// Replaces remoteInfo.attackPlayerInfo with a fresh team A snapshot at hp 100, chancePoint 100
    /// and ballspeed 0.1. game_title, attackInfo and defencePlayerInfo are left as they were, and a
    /// null remoteInfo throws NullReferenceException.
    /// </summary>
    public static void InputUserReqAttack(Broad2CastAttack remoteInfo)
    {
        remoteInfo.attackPlayerInfo = new AttackPlayerInfo();
        remoteInfo.attackPlayerInfo.team = TEAM.A;
        remoteInfo.attackPlayerInfo.player_slot = 0;
        remoteInfo.attackPlayerInfo.character_slot = 0;
        remoteInfo.attackPlayerInfo.hp = 100;
        remoteInfo.attackPlayerInfo.chancePoint = 100;
        remoteInfo.attackPlayerInfo.ballspeed = 0.1f;
    }
}
