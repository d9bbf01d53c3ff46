/*
 * Holds costume upgrade-level rows in an asset, keyed by idx rather than by level. A null array is
 * replaced with an empty one when the asset is enabled.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_Costume_levelDataHolder", menuName = "Data/Data_Costume_levelDataHolder")] 
public class Data_Costume_levelDataHolder : ScriptableObject 
{
	public Data_Costume_levelInfo[] arrayData;

	public Data_Costume_levelInfo FindByKey (int key) 
	{
		// A duplicate idx returns only the earliest row; an unknown idx returns null.
		return Array.Find (arrayData, (Data_Costume_levelInfo d) => d.idx == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_Costume_levelInfo[0];
		}
	}
}


[Serializable]
public class Data_Costume_levelInfo
{
	public int idx;	//코스튬 인덱스
	public int grade;	//등급
	public int current_level;	//해당 레벨
	public int next_level;	//다음 레벨
	public int need_qty;	//업그레이드에 필요한 수량
	public int need_gold;	//재화 소모량
}
