using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_Pet_levelDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows keyed by the integer idx rather than by a string id.
	/// </summary>
	public Data_Pet_levelInfo[] arrayData;

    public Data_Pet_levelInfo FindByKey(int key)
    {
        // Returns the first row with this idx or null; since idx is an int, an unset row's 0 would
        // match a key of 0.
        return Array.Find(arrayData, d => d.idx == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Replaces only a null array, so existing rows survive every enable.
        if (arrayData == null)
            arrayData = new Data_Pet_levelInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_Pet_levelInfo
{
    public int idx;
    public int grade;
    public int current_level;
    public int next_level;
    public int need_exp;
    public int max_love;
    public string open_fever;
    public int fever_qty;
    public int need_gold;
}
