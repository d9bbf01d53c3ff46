/*
 * Maps club icon ids to icon resource strings in an asset. FindByKey compares ids exactly and
 * returns the first match or null. OnEnable guarantees a non-null array.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_Club_IconDataHolder", menuName = "Data/Data_Club_IconDataHolder")] 
public class Data_Club_IconDataHolder : ScriptableObject 
{
	public Data_Club_IconInfo[] arrayData;

	public Data_Club_IconInfo FindByKey (string key) 
	{
		return Array.Find (arrayData, (Data_Club_IconInfo d) => d.club_icon_id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_Club_IconInfo[0];
		}
	}
}


[Serializable]
public class Data_Club_IconInfo
{
	public string club_icon_id;	//클럽 ID
	public string icon_res;	//아이콘
}
