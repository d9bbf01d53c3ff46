/// <summary>
/// Kind of reward; parsed from the reward_cfg strings of the data.
/// </summary>
public enum RewardType
{
    player,
    monetary,
    equip,
    consumable,
    others,
}
