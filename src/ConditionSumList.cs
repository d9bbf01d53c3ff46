/*
 * Holds a live event's win conditions and decides which team, if any, has met them. ResetData
 * rebuilds the list from a Data_LiveEvent_CondInfo record, adding one condition for each positive
 * field it reads. Sum then checks the list in one of two modes: in ONCE any met condition wins,
 * and in AND every condition a team owns must be met. GetDesc and GetNeedDesc supply the UI text
 * for conditions that are marked to show a description.
 */
using System.Collections.Generic;
using UnityEngine;


public class ConditionSumList
{
    public enum State
    {
        AND,
        ONCE,
    }
    /// <summary>
    /// ONCE is the default until ResetData sets the mode from is_multiple.
    /// </summary>
    State _state = State.ONCE;
    List<ConditionValue> _conditions = new List<ConditionValue>();

    public void Clear()
    {
        _conditions.ForEach((s) => s.Reset());
        _conditions.Clear();
    }

    public void Add(ConditionValue v)
    {
        _conditions.Add(v);
    }

    /// <summary>
    /// Returns true and the winning team when the mode's rule is met; otherwise it returns false
    /// with victoryTeam set to TEAM.DEFAULT.
    /// </summary>
    public bool Sum(out TEAM victoryTeam)
    {
        TEAM newVitoryType = TEAM.DEFAULT;
        bool isResult = false;

        if (_state == State.ONCE)
        {
            // Team A is checked first, so in ONCE mode A wins whenever both teams have a met
            // condition.
            if (ORSum(TEAM.A, ref newVitoryType))
            {
                victoryTeam = newVitoryType;
                return true;
            }
            else
            {
                if (ORSum(TEAM.B, ref newVitoryType))
                {
                    victoryTeam = newVitoryType;
                    return true;
                }
            }
        }
        else
        {
            // Example: A owns three conditions and two are met, so countA 2 is below max_countA 3;
            // B owns one condition and it is met, so B is reported.
            int countA = 0;
            int countB = 0;

            int max_countA = 0;
            int max_countB = 0;

            _conditions.ForEach
            (
                (s) =>
                {
                    if (s.GetOwnTeam() == TEAM.A)
                    {
                        ++max_countA;
                        if (s.IsValid())
                            ++countA;
                    }
                    if (s.GetOwnTeam() == TEAM.B)
                    {
                        ++max_countB;
                        if (s.IsValid())
                            ++countB;
                    }
                }
            );

            // A team with no conditions is never counted as met. Because A is tested first,
            // A is reported when both teams have met theirs.
            if (max_countA > 0 && max_countA <= countA)
            {
                isResult = true;
                newVitoryType = TEAM.A;
            }
            else if (max_countB > 0 && max_countB <= countB)
            {
                isResult = true;
                newVitoryType = TEAM.B;
            }
        }

        victoryTeam = newVitoryType;
        return isResult;
    }

    public List<string> GetDesc()
    {
        List<string> descs = new List<string>();

        _conditions.ForEach
        (
            (s) =>
            {
                if (s.ShowDesc())
                {
                    // Each shown condition adds two lines, from GetDesc(0) and GetDesc(1), so the
                    // list is twice as long as the number of shown conditions.
                    descs.Add(s.GetDesc(0));
                    descs.Add(s.GetDesc(1));
                }
            }
        );

        return descs;
    }

    /// <summary>
    /// True if any shown condition changed since the last call; every dirty flag is cleared along
    /// the way, so a second call with no new changes returns false.
    /// </summary>
    public bool GetNeedDesc()
    {
        bool needDesc = false;

        _conditions.ForEach
        (
            (s) =>
            {
                if (s.GetDirty() && s.ShowDesc())
                {
                    needDesc = true;
                }
                s.ResetDirty();
            }
        );

        return needDesc;
    }

    public void ResetData(Data_LiveEvent_CondInfo info, TEAM myTeam = TEAM.A)
    {
        Clear();

        // is_multiple of zero means ONCE; any other value means AND.
        _state = info.is_multiple == 0 ? State.ONCE : State.AND;

        int nId = 0;
        // Each field has a fixed id rather than a running count, so a condition keeps the same id
        // whether or not earlier fields were zero; ids 16 and 17 are not used here.
        if (info.A_add_score > 0)
            Add(new ConditionAddScore(nId, myTeam.ToString(), info.A_add_score, true, myTeam));

        nId = 1;
        // Limit fields pass Team.GetOther(myTeam), while count fields pass myTeam.
        if (info.A_stroke_limit > 0)
            Add(new ConditionJudgeCount(nId, "stroke", info.A_stroke_limit, Team.GetOther(myTeam), false));

        nId = 2;
        if (info.A_forehand_skill_count > 0)
            Add(new ConditionSkillCount(nId, P_DIRECTION.FOREHAND.ToString(), info.A_forehand_skill_count, myTeam));

        nId = 3;
        if (info.A_backhand_skill_count > 0)
            Add(new ConditionSkillCount(nId, P_DIRECTION.BACKHAND.ToString(), info.A_backhand_skill_count, myTeam));

        nId = 4;
        if (info.A_all_skill_count > 0)
            Add(new ConditionSkillCount(nId, "all", info.A_all_skill_count, myTeam));

        nId = 5;
        if (info.A_forehand_skill_limit > 0)
            Add(new ConditionSkillCount(nId, P_DIRECTION.FOREHAND.ToString(), info.A_forehand_skill_limit, Team.GetOther(myTeam)));

        nId = 6;
        if (info.A_backhand_skill_limit > 0)
            Add(new ConditionSkillCount(nId, P_DIRECTION.BACKHAND.ToString(), info.A_backhand_skill_limit, Team.GetOther(myTeam)));

        nId = 7;
        if (info.A_all_skill_limit > 0)
            Add(new ConditionSkillCount(nId, "all", info.A_all_skill_limit, Team.GetOther(myTeam)));

        nId = 8;
        if (info.A_perfect_count > 0)
            Add(new ConditionJudgeCount(nId, JUDGEMENT.PERFECT.ToString(), info.A_perfect_count, myTeam, false));

        nId = 9;
        if (info.A_perfect_limit > 0)
            Add(new ConditionJudgeCount(nId, JUDGEMENT.PERFECT.ToString(), info.A_perfect_limit, Team.GetOther(myTeam), true));

        nId = 10;
        if (info.A_great_limit > 0)
            Add(new ConditionJudgeCount(nId, JUDGEMENT.GREAT.ToString(), info.A_great_limit, Team.GetOther(myTeam), true));

        nId = 11;
        if (info.A_good_limit > 0)
            Add(new ConditionJudgeCount(nId, JUDGEMENT.GOOD.ToString(), info.A_good_limit, Team.GetOther(myTeam), true));

        nId = 12;
        if (info.A_bad_limit > 0)
            Add(new ConditionJudgeCount(nId, JUDGEMENT.BAD.ToString(), info.A_bad_limit, Team.GetOther(myTeam), true));

        nId = 13;
        // Health conditions name one team in the string and pass the opposite team: HP over uses
        // myTeam's name with the other team, and HP under uses the other team's name with myTeam.
        if (info.A_player_hp_over > 0)
            Add(new ConditionHealth(nId, myTeam.ToString(), info.A_player_hp_over, Team.GetOther(myTeam)));

        nId = 14;
        if (info.A_enemy_hp_under > 0)
            Add(new ConditionHealth(nId, Team.GetOther(myTeam).ToString(), info.A_enemy_hp_under, myTeam));

        nId = 15;
        if (info.A_direction_change > 0)
            Add(new DirectionChange(nId, info.A_direction_change, myTeam));
        nId = 18;
        // B_add_score is the only field read for side B, and it uses Team.GetOther(myTeam) both as
        // the name and as the team.
        if (info.B_add_score > 0)
            Add(new ConditionAddScore(nId, Team.GetOther(myTeam).ToString(), info.B_add_score, true, Team.GetOther(myTeam)));
    }

    /// <summary>
    /// Returns true and sets _victoryTeam to t when at least one condition owned by t is valid;
    /// otherwise _victoryTeam is left unchanged.
    /// </summary>
    bool ORSum(TEAM t, ref TEAM _victoryTeam)
    {
        bool isResult = false;

        int index = _conditions.FindIndex
        (
            (s) =>
            {
                if (s.GetOwnTeam() == t)
                {
                    if (s.IsValid())
                        return true;
                }
                return false;
            }
        );

        if (index != -1)
        {
            isResult = true;
            _victoryTeam = t;
        }

        return isResult;
    }
}
