//C# 기본클래스
public class Reward
{
    public RewardType type;
    /// <summary>
    /// Stored as given; this class does not read it.
    /// </summary>
    public string parts;//그냥 opt필요한거
    public string itemId;//상품 아이템코드나 등급eft unit
    public int qty;

    /// <summary>
    /// Leaves every field at its default for later filling through SetReward.
    /// </summary>
    public Reward()
    {
    }

    public Reward(RewardType type, string parts, int qty = 0, string itemId = "")
    {
        this.SetReward(type, parts, qty, itemId);
    }

    public Reward(string reward_cfg, string parts, int qty = 0, string itemId = "")
    {
        // Enum.Parse throws if reward_cfg names no RewardType member; the parsed value is then
        // passed to SetReward, which stores it again.
        this.type = (RewardType)System.Enum.Parse(typeof(RewardType), reward_cfg);
        this.SetReward(type, parts, qty, itemId);
    }

    public void SetReward(RewardType type, string parts, int qty = 0, string itemId = "", string sheetId = "")
    {
        this.type = type;
        this.parts = parts;
        this.qty = qty;
        this.itemId = itemId;
    }
}
