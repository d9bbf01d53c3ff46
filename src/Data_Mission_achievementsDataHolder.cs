using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_Mission_achievementsDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows as stored in the asset; lookups scan this array in order, so there is no index and
	/// duplicate keys are never detected.
	/// </summary>
	public Data_Mission_achievementsInfo[] arrayData;

    public Data_Mission_achievementsInfo FindByKey(string key)
    {
        // Returns the first row whose complete_slot_id matches, or null when none does; a null key
        // matches only rows whose id is also null.
        return Array.Find(arrayData, d => d.complete_slot_id == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Only a null array is replaced; an asset that already holds rows keeps them untouched.
        if (arrayData == null)
            arrayData = new Data_Mission_achievementsInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_Mission_achievementsInfo
{
    public string complete_slot_id;
    public int complete_lv;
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
    public string res_icon;
}
