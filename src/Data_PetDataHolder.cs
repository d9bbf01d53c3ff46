using System;
using UnityEngine;

// EntityData 클래스 정의
public class Data_PetDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows as stored in the asset; FindByKey scans them in order.
	/// </summary>
	public Data_PetInfo[] arrayData;

    public Data_PetInfo FindByKey(string key)
    {
        // Returns the first row whose pet_id matches, or null when no row has that id.
        return Array.Find(arrayData, d => d.pet_id == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // An empty array lets FindByKey return null instead of throwing ArgumentNullException.
        if (arrayData == null)
            arrayData = new Data_PetInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Data_PetInfo
{
    public string pet_id;
    public string pet_name;
    public int grade;
    public string res_model1;
    public string res_model2;
    public string res_icon;
    public string ani_character;
    public string chain;
    public string cmd_id;
}
