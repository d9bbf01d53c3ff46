/*
 * Keeps one character's health and affinity on the server, while its StatController holds the
 * skills and derived stats. Equipment cmd strings enter the controller as reserved skills;
 * CalculateStat and CheckBuffCondition have it activate skills and recompute stats. The chance,
 * attack and damage methods then read the computed stats and the summed skill effects.
 */
using UnityEngine;
using Network.Packet;

public class ServerCharacter {
	public ServerPlayer owner;
	public string char_Id;
	public int level;
	public int slot;

	public float health;

	public SYNASTRY		synastry;	// 궁합

    public StatController controller = new StatController();

    public ServerCharacter() {
	}

    /// <summary>
    /// Passes isChanged true, so stats are always recomputed, and then sets health to the full
    /// computed maximum.
    /// </summary>
    public void CalculateStat()
    {
        if (controller != null)
        {
            controller.CheckSkillCondition(0, false, health, 0, 0, 0f, true, (statInfo) =>
            {
                health = controller.calculateStat.health;
            });
        }
    }

    /// <summary>
    /// A base value per judgement plus the chance stat scaled by that judgement's factor, with the
    /// added part truncated toward zero.
    /// </summary>
    public int CalculatedChance( JUDGEMENT judge )
    {
		return GlobalVariable.judgeChanceValue[(int)judge] + (int)(controller.calculateStat.GetChance() * GlobalVariable.judgeStatChanceValue[(int)judge]);
    }

    public int CalculatedAttack( JUDGEMENT judge )
    {
        return controller.calculateStat.GetAttack();
    }

    /// <summary>
    /// The callback runs only when the active skill set changed. Health then rises by the flat and
    /// percentage heals, each truncated, and is clamped to the maximum. With max 1000, health 400,
    /// CURRENT_HP_REV 50 and CURRENT_HP_PER_REV 0.1, the result is 400+50+100=550.
    /// </summary>
    public void CheckBuffCondition( int toatalstroke, bool scoreOut, int myScore, int otherScore, int skillIndex, float myChancePoint )
    {
        if (controller != null)
        {
            controller.CheckSkillCondition(toatalstroke, scoreOut, health, myScore, otherScore, myChancePoint, false, (statInfo) =>
            {
                health += (int)controller._passiveSkillEffect.CURRENT_HP_REV;
                health += (int)(controller.calculateStat.health * controller._passiveSkillEffect.CURRENT_HP_PER_REV);
                health = Mathf.Clamp(health, 0, controller.calculateStat.health);
            });
        }
    }

    /// <summary>
    /// The reductions run in order: affinity (ratio times the WinSynastry result), flat guard, then
    /// percentage guard on what remains. The damage is then clamped to current health. With 100
    /// damage, no affinity change, GUARD_REV 10 and GUARD_PER_REV 0.2, this gives 100, 90, then 72.
    /// </summary>
    public void ApplyDamage(float pDamage, SYNASTRY enemySynastry)
    {       
		pDamage -= (int)(pDamage * GlobalVariable.synastryRatio * GameUtil.WinSynastry(synastry, enemySynastry));
        pDamage -= (int)controller._passiveSkillEffect.GUARD_REV;
        pDamage -= (int)(pDamage * controller._passiveSkillEffect.GUARD_PER_REV);
        pDamage = Mathf.Clamp(pDamage, 0, health);

        health = Mathf.Clamp(health-pDamage, 0f, controller.calculateStat.health);
    }

	#region Costume
    /// <summary>
    /// Only the body costume's cmd string is read; char_id and costume_head are not used.
    /// </summary>
    public void SetCostume(string char_id, Network.Packet.Costume costume_head, Network.Packet.Costume costume_body)
    {       
        ReservedSkills(costume_body.cmd);
    }

    public void SetRacket(Network.Packet.Racket racket)
    {
        ReservedSkills(racket.cmd);
    }
	#endregion

	#region skill
    public void ReservedSkills(string cmds)
    {
        if (controller != null)
        {
            controller.ReservedSkills(cmds);
        }
    }
	#endregion
}
