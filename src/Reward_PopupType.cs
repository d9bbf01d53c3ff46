/// <summary>
/// Source of a reward popup.
/// </summary>
public enum Reward_PopupType
{
    MISSION_LIST,
    MISSION_PT,
    SHOP,
    SEASON,
}
