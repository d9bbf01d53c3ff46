/*
 * Stores offense-level rows as a Unity ScriptableObject asset and looks a row up by its string id.
 * FindByKey scans arrayData, which OnEnable guarantees is never null once the asset loads.
 */
using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_Offense_levelDataHolder : ScriptableObject
{
	public Data_Offense_levelInfo[] arrayData;

    public Data_Offense_levelInfo FindByKey(string key)
    {
        // Linear scan returning the first row whose offense_id equals key, or null if none
        // matches, so a duplicate id hides later rows.
        return Array.Find(arrayData, d => d.offense_id == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Array.Find throws on a null array, so an empty array makes FindByKey return null
        // instead.
        if (arrayData == null)
            arrayData = new Data_Offense_levelInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_Offense_levelInfo
{
    /// <summary>
    /// Compared by FindByKey with ordinal, case-sensitive string equality.
    /// </summary>
    public string offense_id;
    public float ss_per;
    public float ss1_per;
    public float normal_perfect;
    public float normal_great;
    public float normal_good;
    public float normal_bad;
    public float ns_per;
    public float ns1_per;
    public float ns_perfect;
    public float ns_great;
    public float ns_good;
    public float ns_bad;
    public float leaderskll_per;
    public float chance_perfect;
    public float chance_great;
    public float chance_good;
    public float chance_bad;
    public float powerrally_perfect;
    public float powerrally_great;
    public float powerrally_good;
    public float powerrally_bad;
    public float direction_center_per;
    public float time;
    public float const_ballspeed_minus_rev;
    public float const_direction_rev;
}
