/// <summary>
/// Skill slot of the skill screen; the value is the UI slot number (UI_SkillControl casts it):
/// 0 the leader skill, 1 and 2 the serve slots, 3 to 6 the stroke slots (4 and 6 are bought).
/// </summary>
public enum EquipSkillCtg
{
    DmSkill = 0,
    SF_SKILL_SLOT = 1,
    SB_SKILL_SLOT = 2,
    NF_SKILL_SLOT_01 = 3,
    NF_SKILL_SLOT_02 = 4,
    NB_SKILL_SLOT_01 = 5,
    NB_SKILL_SLOT_02 = 6,
}
