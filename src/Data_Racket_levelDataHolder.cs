using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_Racket_levelDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows keyed by the integer idx field.
	/// </summary>
	public Data_Racket_levelInfo[] arrayData;

    public Data_Racket_levelInfo FindByKey(int key)
    {
        // Returns the first row with this idx or null; an int field left unset is 0 and would
        // match a key of 0.
        return Array.Find(arrayData, d => d.idx == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // An empty array keeps the lookup from throwing before any data is imported.
        if (arrayData == null)
            arrayData = new Data_Racket_levelInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_Racket_levelInfo
{
    public int idx;
    public int grade;
    public int current_level;
    public int next_level;
    public int need_qty;
    public int need_gold;
    public int need_tuning_pt;
}
