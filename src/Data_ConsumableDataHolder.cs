/*
 * Holds rental consumable rows in an asset and finds one by consumable_id. OnEnable turns a null
 * array into an empty one, so a lookup on an unfilled asset simply yields null.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_ConsumableDataHolder", menuName = "Data/Data_ConsumableDataHolder")] 
public class Data_ConsumableDataHolder : ScriptableObject 
{
	public Data_ConsumableInfo[] arrayData;

	public Data_ConsumableInfo FindByKey (string key) 
	{
		// Exact string match; the first matching row wins if ids repeat.
		return Array.Find (arrayData, (Data_ConsumableInfo d) => d.consumable_id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_ConsumableInfo[0];
		}
	}
}


[Serializable]
public class Data_ConsumableInfo
{
	public string consumable_id;	//대여 아이템.
	public string parts;	//consumableparts 
	public string consumable_name;	//대여 아이템 이름.
	public int grade;	//등급.
	public string cmd;	//적용된 command.
	public string res_icon;	//아이콘 리소스 
}
