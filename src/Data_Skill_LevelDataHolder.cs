using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_Skill_LevelDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows keyed by the integer idx field.
	/// </summary>
	public Data_Skill_LevelInfo[] arrayData;

    public Data_Skill_LevelInfo FindByKey(int key)
    {
        // Returns the first row with this idx or null; char_id and skill_id take no part in the
        // match.
        return Array.Find(arrayData, d => d.idx == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // An empty array lets FindByKey return null instead of throwing.
        if (arrayData == null)
            arrayData = new Data_Skill_LevelInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_Skill_LevelInfo
{
    public int idx;
    public string char_id;
    public string skill_id;
    public string skill_ctg;
    public int current_level;
    public int next_level;
    public int need_gold;
    public float atk_rev;
    public float chance_point_rate;
}
