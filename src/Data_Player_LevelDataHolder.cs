using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_Player_LevelDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows keyed by current_level; the lookup uses that field, not an index into this array.
	/// </summary>
	public Data_Player_LevelInfo[] arrayData;

    public Data_Player_LevelInfo FindByKey(int key)
    {
        // Returns the first row whose current_level equals key, or null, so a level missing from
        // the table yields null rather than a neighbouring row.
        return Array.Find(arrayData, d => d.current_level == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Only a null array is replaced, leaving imported rows as they are.
        if (arrayData == null)
            arrayData = new Data_Player_LevelInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_Player_LevelInfo
{
    public int current_level;
    public int next_level;
    public int need_tier_exp;
    public string name_code;
    public string defense_id;
    public string offense_id;
    public int map_id;
    public float lose_rev;
    public int Tier_Rev;
    public int Tier_Perfect;
    public int Tier_Great;
    public int Tier_Good;
    public int Tier_Bad;
    public int Gold_Perfect;
    public int Gold_Great;
    public int Gold_Good;
    public int Gold_Bad;
    public string icon_res;
}
