/*
 * Turns passive skills into the final stats of one character. Skills are first reserved from
 * colon-separated cmd strings. CheckSkillCondition moves each skill between the reserved and
 * active lists when its condition is met or it expires. After any change it rebuilds
 * _passiveSkillEffect from the active list and calls CalculateStat. CalculateStat adds base and
 * equipment stats and then applies flat, percentage and fever buffs from those totals.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatController {

    public Stat equipmentSumStat;
    public Stat calculateStat;

    public List<PassiveSkill>   _reservedSkills = new List<PassiveSkill>();
    public List<PassiveSkill>   _activeSkills = new List<PassiveSkill>();
    public PassiveSkillEffect   _passiveSkillEffect = new PassiveSkillEffect();

    public Stat _baseStat = new Stat(1000f, 20f, 0f, 0f);

    public StatController()
    {
        _reservedSkills.Clear();
        _activeSkills.Clear();
    }

    /// <summary>
    /// Order matters: reserved skills are tested first, so a skill that expires below and is put
    /// back in reserve waits for the next call. isChanged lets callers force a recompute even when
    /// no skill moved.
    /// </summary>
    public void CheckSkillCondition( int totalStroke, bool scoreOut, float health, int myScore, int othertScore, float myChancePoint, bool isChanged, System.Action<string> action )
    {
        List<PassiveSkill> selectSkills = new List<PassiveSkill>();

        foreach (PassiveSkill skill in _reservedSkills)
        {
            switch (skill.condition)
            {
                case CMD_TYPE.STROKE:
                    if ((int)skill.condValue <= totalStroke)
                    {
                        selectSkills.Add(skill);
                    }
                    break;
                case CMD_TYPE.CURRENT_HP:
                    // condValue is a percent of max health: condValue 30 with max health 1000
                    // gives 300, and the skill fires when health is 300 or less.
                    int hpvalue = (int)(calculateStat.health * skill.condValue * 0.01f);
                    if (health <= hpvalue)
                    {
                        selectSkills.Add(skill);
                    }
                    break;
                case CMD_TYPE.ADD_SCORE:
                    // The sign chooses whose score is tested: condValue 3 needs myScore of at
                    // least 3, and -3 needs othertScore of at least 3.
                    int adjustValue = 0 < skill.condValue ? myScore : othertScore;
                    if ((int)System.Math.Abs( skill.condValue ) <= adjustValue)
                    {
                        selectSkills.Add(skill);
                    }
                    break;
                case CMD_TYPE.PASSIVE:
                    selectSkills.Add(skill);
                    break;
                case CMD_TYPE.CHANCE_GAUGE:
                    if (skill.condValue <= myChancePoint)
                    {
                        selectSkills.Add(skill);
                    }
                    break;
                default:
                    break;
            }
        }

        List<PassiveSkill> deleteSkills = new List<PassiveSkill>();
        foreach (PassiveSkill skill in _activeSkills)
        {
            // A skill leaves the active list when ShiftTurn returns true for it.
            if (skill.ShiftTurn(scoreOut))
            {
                isChanged = true;
                deleteSkills.Add(skill);
            }
        }

        if (0 < deleteSkills.Count)
        {
            _activeSkills.RemoveAll(x => deleteSkills.Contains(x));
            deleteSkills.ForEach(x =>
            {
                x.Reset();
                // After a reset, non-PASSIVE skills go back to reserve so they can fire again;
                // expired PASSIVE skills are dropped.
                if (x.condition != CMD_TYPE.PASSIVE)
                {
                    _reservedSkills.Add(x);
                }
            });
        }

        if (0 < selectSkills.Count)
        {
            _reservedSkills.RemoveAll(x => selectSkills.Contains(x));
            selectSkills.ForEach(x =>
            {
                // A selected skill whose cmd_id is already active leaves the reserve but is not
                // added again.
                int index = _activeSkills.FindIndex(v => v.cmd_id == x.cmd_id);

                if (index == -1)
                {
                    isChanged = true;
                    _passiveSkillEffect.applySkills.Add(x);
                    _activeSkills.Add(x);
                }
            });
        }

        if (isChanged)
        {
            _passiveSkillEffect.Set(_activeSkills);

            string statsMsg = CalculateStat();            

            if (action != null)
            {
                action.Invoke(statsMsg);
            }
        }

    }

    /// <summary>
    /// Flat buffs apply before percentage buffs, so the percentage also scales the flat part:
    /// attack 30, ATK_REV 5, ATK_PER_REV 0.1 gives 35 and then 38.5. Max health gets only a flat
    /// bonus. The fever terms scale by the already-buffed chance: FEVER_ATK_PER_REV 0.01 with
    /// chance 10 adds 10% to attack. The returned text holds the values before and after buffs.
    /// </summary>
    public string CalculateStat()
    {
        string statMessage = string.Empty;

        calculateStat.health = _baseStat.health + equipmentSumStat.health;
        calculateStat.attack = _baseStat.GetAttack() + (float)equipmentSumStat.GetAttack();
        calculateStat.chance = _baseStat.GetChance() + (float)equipmentSumStat.GetChance();
        calculateStat.accuracy = _baseStat.GetAccuracy() + (float)equipmentSumStat.GetAccuracy();

        statMessage += (" basic { attack : " + calculateStat.attack + " accuracy : " + calculateStat.accuracy + " max health : " + calculateStat.health + " chance : " + calculateStat.chance + "}");

        calculateStat.attack += _passiveSkillEffect.ATK_REV;
        calculateStat.attack += calculateStat.attack * _passiveSkillEffect.ATK_PER_REV;

        calculateStat.health += _passiveSkillEffect.MAX_HP_REV;

        calculateStat.chance += _passiveSkillEffect.CHANCE_REV;
        calculateStat.chance += calculateStat.chance * _passiveSkillEffect.CHANCE_PER_REV;

        calculateStat.accuracy += _passiveSkillEffect.ACCURACY_REV;
        calculateStat.accuracy += calculateStat.accuracy * _passiveSkillEffect.ACCURACY_PER_REV;

        calculateStat.attack += (calculateStat.attack * _passiveSkillEffect.FEVER_ATK_PER_REV * calculateStat.chance);

        calculateStat.accuracy += (calculateStat.accuracy * _passiveSkillEffect.FEVER_ACCURACY_PER_REV * calculateStat.chance);

        statMessage += (" buff apply { attack : " + calculateStat.attack + " accuracy : " + calculateStat.accuracy + " max health : " + calculateStat.health + " chance : " + calculateStat.chance + "}");

        return statMessage;
    }

    /// <summary>
    /// Each non-empty id between colons becomes one reserved skill, and ids already reserved are
    /// skipped, so "a:b::a" reserves a and b. Active skills are not checked here.
    /// </summary>
    public void ReservedSkills(string cmds)
    {
        if (string.IsNullOrEmpty(cmds))
        {
            return;
        }

        string[] cmdArray = cmds.Split(':');
        for (int i = 0; i < cmdArray.Length; i++)
        {
            string cmd = cmdArray[i];
            if (string.IsNullOrEmpty(cmd))
            {
                continue;
            }

            int index = _reservedSkills.FindIndex(x => x.cmd_id == cmd);
            if (index == -1)
            {
                PassiveSkill skill = new PassiveSkill(cmd);

                _reservedSkills.Add(skill);
            }
        }
    }
}
