/// <summary>
/// Leader-skill shield kinds, one per LeaderSkillShield subclass of the same name.
/// </summary>
public enum leaderSkillShieldType
{
    ShieldTouch,
    ShieldTab,
    ShieldDrawOnce,
}
