using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_VibDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows keyed by the integer id field.
	/// </summary>
	public Data_VibInfo[] arrayData;

    public Data_VibInfo FindByKey(int key)
    {
        // Returns the first row with this id, or null when the id is missing.
        return Array.Find(arrayData, d => d.id == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Keeps lookups from throwing on an empty asset.
        if (arrayData == null)
            arrayData = new Data_VibInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_VibInfo
{
    public int id;
    public float time;
    public float wait;
    public string loop;
    public string desc;
}
