using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_Season_rewardDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows as stored in the asset, scanned in order by FindByKey.
	/// </summary>
	public Data_Season_rewardInfo[] arrayData;

    public Data_Season_rewardInfo FindByKey(string key)
    {
        // Returns the first row with this season_reward_id or null; it does not search by rank, so
        // rank ranges go unused here.
        return Array.Find(arrayData, d => d.season_reward_id == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Keeps lookups from throwing by giving an empty array in place of null.
        if (arrayData == null)
            arrayData = new Data_Season_rewardInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_Season_rewardInfo
{
    public string season_reward_id;
    public int league_tier;
    public string tier_name;
    public int min_rank;
    public int max_rank;
    public string reward_ctg;
    public string reward_parts;
    public string reward_item_id;
    public int reward_qty;
    public string res_icon;
}
