using System;
using UnityEngine;

// EntityData 클래스 정의
public class Language_objectDataHolder : ScriptableObject
{
	/// <summary>
	/// Rows keyed by language_id, with one text column per language.
	/// </summary>
	public Language_objectInfo[] arrayData;

    public Language_objectInfo FindByKey(string key)
    {
        // Returns the first row with this language_id, or null, so callers must handle missing
        // text ids.
        return Array.Find(arrayData, d => d.language_id == key);
    }

    // 초기에 전체 데이터가 없다면, 전체 데이터를 초기화 한다. 데이터 타입이 String 인 경우, 초기값은 null 이다.
    void OnEnable()
    {
        // Only a null array is replaced, so imported rows persist.
        if (arrayData == null)
            arrayData = new Language_objectInfo[0];
    }
}

// 헤더에 Serializable을 선언해주어야 Unity의 Inspector에서 표시된다.
[System.Serializable]
public class Language_objectInfo
{
    public string language_id;
    public string korean;
    public string english;
    public string japanese;
    public string chinese_simplified;
    public string chinese_traditional;
}
