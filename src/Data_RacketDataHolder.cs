using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_RacketDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows as stored in the asset; FindByKey scans them in order.
	/// </summary>
	public Data_RacketInfo[] arrayData;

    public Data_RacketInfo FindByKey(string key)
    {
        // Returns the first row with this racket_id, or null; when ids are duplicated, only the
        // earliest row is ever found.
        return Array.Find(arrayData, d => d.racket_id == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Replaces only a null array so FindByKey can scan safely on an empty asset.
        if (arrayData == null)
            arrayData = new Data_RacketInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_RacketInfo
{
    public string racket_id;
    public string racket_name;
    public int grade;
    public float base_atk;
    public float min_atk_per;
    public float max_atk_per;
    public float atk_inc;
    public float base_hp;
    public float min_hp_per;
    public float max_hp_per;
    public float hp_inc;
    public float base_chance;
    public float min_chance_per;
    public float max_chance_per;
    public float chance_inc;
    public float base_accuracy;
    public float min_accuracy_per;
    public float max_accuracy_per;
    public float accuracy_inc;
    public string cmd;
    public string res_model;
    public string res_icon;
    public string chain;
}
