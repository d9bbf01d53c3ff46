/*
 * Stores character upgrade costs per level in an asset and looks a row up by level number. An
 * empty array stands in for a null one after loading.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_Character_levelDataHolder", menuName = "Data/Data_Character_levelDataHolder")] 
public class Data_Character_levelDataHolder : ScriptableObject 
{
	public Data_Character_levelInfo[] arrayData;

	public Data_Character_levelInfo FindByKey (int key) 
	{
		// Matches current_level, so level 5 returns the row whose current_level is 5, and only the
		// first such row; no row gives null.
		return Array.Find (arrayData, (Data_Character_levelInfo d) => d.current_level == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_Character_levelInfo[0];
		}
	}
}


[Serializable]
public class Data_Character_levelInfo
{
	public int current_level;	//현재레벨
	public int next_level;	//다음레벨
	public int need_qty;	//업그레이드에 필요한 수량
	public int need_gold;	//재화 소모량
}
