/*
 * Holds the leader skill shields: Awake hands each the global touch time limit, initialises it and
 * hides it, and Begin starts the first shield of the requested type with its success count and
 * completion callback.
 */
using UnityEngine;
using System;

public class LeaderSkillGroup : MonoBehaviour
{
    public LeaderSkillShield[] leaderSkills;
    public float leaderSkillLimitTime;

    void Awake()
    {
        leaderSkillLimitTime = GlobalVariable.leaderSkillTouchThresholdTime;

        ArrayUtil.ForEach(leaderSkills, (s) => {
            s.leaderSkillLimitTime = leaderSkillLimitTime;
            s.Init();
            s.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// A limit of 0 makes each shield's time-out check return early, so none fails on time.
    /// </summary>
    public void DoLimitTime(bool limitTime = true)
    {
        ArrayUtil.ForEach(leaderSkills, (s) => {
            s.leaderSkillLimitTime = 0;
        });
    }

    public void Begin(leaderSkillShieldType type, int leaderSkillDefenceSuccessCount, Action<bool> afterAction)
    {
        var target = ArrayUtil.Find(leaderSkills, (s) => { return s.type == type; });
        if (target != null) {
            var t = target.GetComponent<RectTransform>();
            if (t != null) {
                // As last sibling the shield draws above the others under the same parent.
                t.SetAsLastSibling();
            }

            target.leaderSkillDefenceSuccessCount = leaderSkillDefenceSuccessCount;
            target.RunAction(afterAction);
        }
    }
}
