/// <summary>
/// Skill kinds. The first six are the equip slots 0 to 5 (cast from the slot index), and the six
/// attack names stand for the same slots; the rest index the AI's skill arrays. The names are
/// parsed from AI neuron ids.
/// </summary>
public enum SKILL_TYPE
{
    FOREHAND_SERVE = 0,
    FOREHAND_NORMAL01 = 1,
    FOREHAND_NORMAL02 = 2,
    BACKHAND_SERVE = 3,
    BACKHAND_NORMAL01 = 4,
    BACKHAND_NORMAL02 = 5,
    POWER,
    LEADER_SKILL_SMASHING,
    PERSONALITY,
    CHANCE,
    DEFENCE_1,
    DEFENCE_FINNAL,
    FOREHAND_ATTACK = 0,
    FOREHAND_ATTACK_DOWN = 2,
    FOREHAND_ATTACK_UP2_FRONT = 1,
    BACKHAND_ATTACK = 3,
    BACKHAND_ATTACK_DOWN = 5,
    BACKHAND_ATTACK_UP2_FRONT = 4,
}
