/*
 * Holds accessory upgrade-level rows as an editor-created asset and finds one by idx. OnEnable
 * swaps a null array for an empty one, so Array.Find never gets null.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_Accessary_levelDataHolder", menuName = "Data/Data_Accessary_levelDataHolder")] 
public class Data_Accessary_levelDataHolder : ScriptableObject 
{
	public Data_Accessary_levelInfo[] arrayData;

	public Data_Accessary_levelInfo FindByKey (int key) 
	{
		// Returns the first row whose idx matches, so a duplicate idx hides later rows; no match
		// gives null.
		return Array.Find (arrayData, (Data_Accessary_levelInfo d) => d.idx == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_Accessary_levelInfo[0];
		}
	}
}


[Serializable]
public class Data_Accessary_levelInfo
{
	public int idx;	//액세서리 인덱스
	public int grade;	//등급
	public int current_level;	//해당 레벨
	public int next_level;	//다음 레벨
	public int need_qty;	//업그레이드에 필요한 수량
	public int need_gold;	//재화 소모량
}
