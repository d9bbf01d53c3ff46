/*
 * Runs a two-character strike simulation for testing passive and buff skills. Start builds one
 * character per team from enemy-table rows, and each press of the on-screen button plays one
 * strike by the side whose turn it is. A strike picks a random judgement, adds chance points and
 * lets the attacker adjust the judgement and fire its buff conditions. It then drains the
 * attacker's health as leader damage and deals attack damage to the other side. Team scores and
 * chance points are static dictionaries shared across instances, while the turn counters live on
 * the component.
 */
using UnityEngine;
using System.Collections.Generic;
using Network.Packet;

public class PassiveSkillTest : MonoBehaviour {

    /// <summary>
    /// Score per team. A FAIL strike adds one point to the defending team's entry.
    /// </summary>
    static Dictionary<TEAM, int> teamScore = new Dictionary<TEAM, int>()
    {
        { TEAM.A , 0 }, { TEAM.B , 0 }
    };
    /// <summary>
    /// Chance points per team. Each strike adds 10 for the attacking team, and the running total is
    /// passed to the buff-condition check.
    /// </summary>
    static Dictionary<TEAM, float> chancePoint = new Dictionary<TEAM, float>()
    {
        { TEAM.A , 0f }, { TEAM.B , 0f }
    };

    /// <summary>
    /// turn is turn_real mod 2 and selects the attacking team (0 is A, 1 is B). turn_real counts
    /// all strikes.
    /// </summary>
    int turn;
    int turn_real;
    /// <summary>
    /// seq counts strikes since the last FAIL and decides whether a strike is a serve.
    /// </summary>
    int seq;

    /// <summary>
    /// Characters in creation order. OnGUI finds attacker and defender by team with List.Find, so
    /// the first match per team is used.
    /// </summary>
    List<SkillTestCharacter> list = new List<SkillTestCharacter>();

    // Use this for initialization
    void Start() {
        Singleton<GameInstance>.instance.SingleTonInit();

        // One character per team, since a strike looks up one character on each side.
        AddSkillTestCharacter("liveEvent_04", TEAM.A);
        AddSkillTestCharacter("liveEvent_07", TEAM.B);
    }

    /// <summary>
    /// Adds nothing when the id is missing from the enemy table or no detail can be created from
    /// its row.
    /// </summary>
    void AddSkillTestCharacter(string char_id, TEAM t)
    {
        // Data_EnemyInfo 테이블에 있는 캐릭터인지.
        var enemy_data = DataManager.Instance.GetData<Data_EnemyInfo>(char_id);
        if (null != enemy_data)
        {
            var char_data = CharacterInfo_Detail.Create(enemy_data);
            if (null != char_data)
            {
                SkillTestCharacter d = new SkillTestCharacter();

                ClientPlayer client = new ClientPlayer(); PetInfo pet = GameManager.GetPet(-1);
                client.playerInfo.equip_characters.Add(char_data);
                client.SetPetInfo(pet);
                client.playerDecision = PLAYER_DECISION_STATE.AI;
                client.playerName = char_data.char_id;
                client.teamSide = t;

                d.char_Id = char_id;
                d.teamSide = t;
                d.synastry = client.CalcSynastry(enemy_data.char_id);
                d.owner = client;

                // Base and equipment stats go into the controller before skills are reserved and
                // CalculateStat runs, because CalculateStat reads the controller to set health.
                GameUtil.CalcCharacterStat(char_data, out d.controller._baseStat);
                GameUtil.CalcCharacterEquipStat(char_data, out d.controller.equipmentSumStat);

                // The table's cmd is joined with two chance-buff commands by ':'. For example, a
                // cmd of "a" gives "a:cmd_chance_buff_01:cmd_chance_buff_02".
                string sk = enemy_data.cmd;
                sk += ":" + "cmd_chance_buff_01";
                sk += ":" + "cmd_chance_buff_02";
                d.ReservedSkills(sk, "activate_buffs");

                d.CalculateStat();

                // This order fixes skill slots 0 to 5, and the loop count 6 matches both this list
                // and the skills array length.
                var skills = new List<Network.Packet.Skill> { char_data.sf_skill, char_data.nf_skill_01, char_data.nf_skill_02, char_data.sb_skill, char_data.nb_skill_01, char_data.nb_skill_02 };
                for (int i = 0; i < 6; ++i)
                {
                    d.skills[i] = new SkillEntry(char_data.char_id, skills[i], i);
                }

                list.Add(d);
            }
        }
    }

    public void OnGUI()
    {
        // Width(250): 250 픽셀 넓이
        GUILayoutOption width = GUILayout.Width(180);
        GUILayoutOption height = GUILayout.Height(70);

        // The label shows the integer half of turn_real and turn_real itself; after 5 strikes it
        // reads "2 - 5".
        if (GUILayout.Button("Stroke  Turn : " + turn_real / 2 + " - " + turn_real, width, height))
        {
            // The team is read from turn before it advances, so the first press attacks with A,
            // the second with B, and so on.
            TEAM team = turn == 0 ? TEAM.A : TEAM.B;

            ++turn_real;
            turn = turn_real % 2;

            var atker = list.Find(s => s.teamSide == team);
            var enemy = list.Find(s => Team.GetOther(s.teamSide) == team);

            if (null != atker)
            {
                // 판정 결정.
                var judges = new List<JUDGEMENT> { JUDGEMENT.FAIL, JUDGEMENT.BAD, JUDGEMENT.GOOD, JUDGEMENT.GOOD, JUDGEMENT.GOOD, JUDGEMENT.GREAT, JUDGEMENT.GREAT, JUDGEMENT.GREAT, JUDGEMENT.PERFECT, JUDGEMENT.PERFECT };
                // Integer Random.Range excludes 10, so indexes 0..9 pick from the weighted list:
                // FAIL 10%, BAD 10%, GOOD 30%, GREAT 30%, PERFECT 20%.
                var judge = judges[Random.Range(0, 10)];

                chancePoint[atker.teamSide] += 10;

                // The attacker may lower the judgement one step at low health and raise it one
                // step on an accuracy roll. Only the adjusted judgement is used after this.
                var pairValue = atker.PostCalculateJudge(judge, false);
                var pre_judge = judge;
                judge = pairValue.Key;

                // Score-out holds only while both teams are at zero. A serve is one of the first
                // two strikes since seq was reset, and only once some score exists.
                bool isScoreOut = teamScore[atker.teamSide] == 0 && teamScore[Team.GetOther(atker.teamSide)] == 0;
                bool isServe = (seq == 0 || seq == 1) && !isScoreOut;
                int skillIndex = -1;
                // The stroke count rises before the buff check, so conditions see this strike
                // included.
                atker.toatalstroke += 1;
                // skillIndex is -1, so the skill branch in CheckBuffCondition is skipped and only
                // passive conditions run.
                atker.CheckBuffCondition(atker.toatalstroke, isServe, teamScore[atker.teamSide], teamScore[Team.GetOther(atker.teamSide)], skillIndex, chancePoint[atker.teamSide]);

                float chance = atker.CalculatedChance(judge);
                float attack = atker.CalculatedAttack(judge);

                var atkSynastry = atker.synastry;

                // Every strike costs the attacker 34% of its max health, capped at its current
                // health.
                atker.ApplyLeaderDamage();

                ++seq;

                // The defender's synastry matchup and guard passives reduce this damage before
                // health drops.
                enemy.ApplyDamage(attack, atker.synastry);
                // On a FAIL the defender's team scores and seq resets, so the next two strikes can
                // count as serves.
                if (judge == JUDGEMENT.FAIL)
                {
                    ++teamScore[enemy.teamSide];
                    seq = 0;
                }
            }
        }

    }

    /// <summary>
    /// Per-character combat state. health starts at 0 and is set from the controller's computed max
    /// health in CalculateStat's callback.
    /// </summary>
    public class SkillTestCharacter
    {
        public float health;
        public int toatalstroke;

        public string char_Id;
        public TEAM teamSide = TEAM.A;
        public SYNASTRY synastry = SYNASTRY.PAPER;
        public ClientPlayer owner;
        public StatController controller = new StatController();
        public SkillEntry[] skills = new SkillEntry[6];

        public void CalculateStat()
        {
            if (null != controller)
            {
                // Called with stroke 0, no score-out and the last flag true. The callback sets
                // current health to the computed max health.
                controller.CheckSkillCondition(0, false, health, 0, 0, 0, true, statInfo =>
               {
                   health = controller.calculateStat.health;
               });
            }
        }

        /// <summary>
        /// Applies the same reduction as ApplyDamage but only returns the amount, leaving health
        /// alone. Example: with damage 100, ratio 0.2, a WinSynastry result of 1, GUARD_REV 10 and
        /// GUARD_PER_REV 0.1, the steps go 100 to 80 to 70 to 63, then clamp.
        /// </summary>
        public float CalculatedDamage(float damage, SYNASTRY enemySynastry)
        {
            float initDamage = damage;
            float initCurrentHealth = health;

            // 상성에 의해 입는 데미지가 경감.
            damage -= damage * GlobalVariable.synastryRatio * GameUtil.WinSynastry(synastry, enemySynastry);

            // 받는 데미지 패시브.
            damage -= controller._passiveSkillEffect.GUARD_REV;
            damage -= damage * controller._passiveSkillEffect.GUARD_PER_REV;

            // Clamping to current health keeps damage from exceeding what is left, and a negative
            // result after the flat guard becomes 0.
            damage = Mathf.Clamp(damage, 0, health);

            return damage;
        }

        public void ApplyNormalDamage(JUDGEMENT judge)
        {
            // Starts from the owner's team damage and removes a judge-indexed share from
            // judgeDamageRevisionValue, so the judgement value must index that table.
            float damage = owner.ownTeam.damage; float g = 0;

            g = damage * GlobalVariable.judgeDamageRevisionValue[(int)judge];
            damage -= g;

            health = Mathf.Clamp(health - damage, 0f, controller.calculateStat.health);
        }

        public void ApplyLeaderDamage()
        {
            // Example: max health 1000 gives 340, but with only 200 left just 200 is taken.
            var damage = controller.calculateStat.health * 0.34f;
            if(damage > health)
            {
                damage = health;
            }

            health = Mathf.Clamp(health - damage, 0f, controller.calculateStat.health);
        }

        public void ApplyDamage(float damage, SYNASTRY enemySynastry)
        {
            float initDamage = damage;
            float initCurrentHealth = health;

            // 상성에 의해 입는 데미지가 경감.
            damage -= damage * GlobalVariable.synastryRatio * GameUtil.WinSynastry(synastry, enemySynastry);

            // 받는 데미지 패시브.
            damage -= controller._passiveSkillEffect.GUARD_REV;
            damage -= damage * controller._passiveSkillEffect.GUARD_PER_REV;

            damage = Mathf.Clamp(damage, 0, health);

            // Health stays within 0 and max health.
            health = Mathf.Clamp(health - damage, 0f, controller.calculateStat.health);
        }

        /// <summary>
        /// Returns the adjusted judgement with a fact: NERF when lowered, BUFF when raised, NORMAL
        /// otherwise.
        /// </summary>
        public KeyValuePair<JUDGEMENT, JUDGE_FACT> PostCalculateJudge(JUDGEMENT judge, bool isChance)
        {
            JUDGE_FACT fact = JUDGE_FACT.NORMAL;

            // 체력 한계 판정하면, 현재 판정에서 한 단계 내림.
            // 이미 fact에서 어떤 판정이 결정되어 있으면, 체력 한계 판정을 실시하지 않는다.
            if (((int)JUDGEMENT.FAIL < (int)judge && (int)judge <= (int)JUDGEMENT.PERFECT) &&
                health <= GlobalVariable.healthLimitValue)
            {
                // Only judgements above FAIL up to PERFECT drop, and only at or below
                // healthLimitValue. The step relies on consecutive enum values.
                judge -= 1;
                fact = JUDGE_FACT.NERF;
            }

            // 명중판정 한 단계 올림.
            if (((int)JUDGEMENT.FAIL < (int)judge && (int)judge < (int)JUDGEMENT.PERFECT))
            {
                // This check runs on the possibly lowered judgement, so a NERF can be undone and
                // end as BUFF. FAIL and PERFECT are never raised.
                float acc = controller.calculateStat.GetRealAccuracy();
                // The roll spans 0..100, doubled to 0..200 for non-chance strikes. With accuracy
                // 50, it succeeds about half the time on chance strikes and a quarter otherwise.
                float per = UnityEngine.Random.value * 100 * (isChance ? 1 : 2);

                if (acc >= per)
                {
                    judge += 1; // 1 단계 올림.

                    fact = JUDGE_FACT.BUFF;
                }
            }

            return new KeyValuePair<JUDGEMENT, JUDGE_FACT>(judge, fact);
        }

        public float CalculatedChance(JUDGEMENT judge)
        {
            // Base chance for the judgement plus the chance stat times a judge-indexed ratio,
            // truncated to int. Example: base 5, chance 30 and ratio 0.5 give 5 + 15 = 20.
            return GlobalVariable.judgeChanceValue[(int)judge] + (int)(controller.calculateStat.GetChance() * GlobalVariable.judgeStatChanceValue[(int)judge]);
        }

        public float CalculatedAttack(JUDGEMENT judge)
        {
            float attack = controller.calculateStat.GetRealAttack();

            return attack;
        }

        public void CheckBuffCondition(int toatalstroke, bool scoreOut, int myScore, int otherScore, int skillIndex, float myChancePoint)
        {
            if (null != controller)
            {
                // The callback adds the flat and percentage current-health passives, then clamps
                // to max. For example, max 1000, flat 20 and per 0.05 add 20 then 50.
                controller.CheckSkillCondition(toatalstroke, scoreOut, health, myScore, otherScore, myChancePoint, false, statInfo =>
                {
                    health += (int)controller._passiveSkillEffect.CURRENT_HP_REV;
                    health += (int)(controller.calculateStat.health * controller._passiveSkillEffect.CURRENT_HP_PER_REV);
                    health = Mathf.Clamp(health, 0, controller.calculateStat.health);
                });

                // 스킬...
                if (0 <= skillIndex && false == skills[skillIndex].IsNull())
                {
                    // Multiplies attack by the skill's attack_rev in place, so repeated calls
                    // compound.
                    var before_atk = controller.calculateStat.attack;
                    controller.calculateStat.attack = controller.calculateStat.attack * skills[skillIndex].attack_rev;

                    string str = string.Empty;
                    str += " current { attack : " + controller.calculateStat.attack + " accuracy : " + controller.calculateStat.accuracy + " max health : " + controller.calculateStat.health + " chance : " + controller.calculateStat.chance + "}";
                    str += " skill apply { before attack : " + before_atk + " skillname : " + skills[skillIndex].GetSkillName() + " after attack : " + controller.calculateStat.attack + " atk rev : " + skills[skillIndex].attack_rev + "}";
                }
            }
        }

        public void ReservedSkills(string cmds, string ctg)
        {
            if (null != controller)
            {
                controller.ReservedSkills(cmds);
            }
        }

        public void AddBenchPlayerHealth()
        {
            // Heals 10% of max health only while below max, clamped to max; at max 1000, health
            // 950 ends at 1000.
            if (health < controller.calculateStat.health)
            {
                var add = controller.calculateStat.health * 0.1f;
                health = Mathf.Clamp(health + add, 0f, controller.calculateStat.health);
            }
        }
    }
}
