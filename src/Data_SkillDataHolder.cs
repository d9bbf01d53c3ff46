using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_SkillDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows as stored in the asset; several rows may share one char_id.
	/// </summary>
	public Data_SkillInfo[] arrayData;

    public Data_SkillInfo FindByKey(string key)
    {
        // Matches on char_id, not skill_id, so when a character has several skills only its first
        // row in the array is returned.
        return Array.Find(arrayData, d => d.char_id == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Replaces only a null array so lookups on an empty asset return null.
        if (arrayData == null)
            arrayData = new Data_SkillInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_SkillInfo
{
    public string char_id;
    public string skill_id;
    public string skill_ctg;
    public int skill_anim;
    public string skill_name;
    public string unlock_target_skill;
    public int unlock_target_level;
    public string unlock_next_skill;
    public int unlock_level;
    public int ctg_sort;
    public string icon_res;
}
