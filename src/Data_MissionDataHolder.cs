using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_MissionDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows as stored in the asset; FindByKey is a linear scan, so cost grows with the row count.
	/// </summary>
	public Data_MissionInfo[] arrayData;

    public Data_MissionInfo FindByKey(string key)
    {
        // Returns the first row with this mission_id or null; when ids repeat, later rows are
        // never reached by this lookup.
        return Array.Find(arrayData, d => d.mission_id == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Guarantees FindByKey sees an empty array rather than null, so Array.Find returns null
        // instead of throwing.
        if (arrayData == null)
            arrayData = new Data_MissionInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_MissionInfo
{
    public string mission_id;
    public string mission_ctg;
    public string mission_name;
    public int mission_lv;
    public string cond_ctg;
    public int cond_count;
    public string reward_1_ctg;
    public string reward_1_parts;
    public string reward_1_item_id;
    public int reward_1_qty;
    public string reward_2_ctg;
    public string reward_2_parts;
    public string reward_2_item_id;
    public int reward_2_qty;
    public string reward_3_ctg;
    public string reward_3_parts;
    public string reward_3_item_id;
    public int reward_3_qty;
    public int max_completeTimes;
    public string shortcut;
    public string chain;
    public string res_icon;
}
