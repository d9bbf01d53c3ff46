/*
 * Holds leader-skill display rows in an asset. Rows are keyed by leaderskill_shield, the same
 * field name that character rows use.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_LeaderSkillDataHolder", menuName = "Data/Data_LeaderSkillDataHolder")] 
public class Data_LeaderSkillDataHolder : ScriptableObject 
{
	public Data_LeaderSkillInfo[] arrayData;

	public Data_LeaderSkillInfo FindByKey (string key) 
	{
		// Exact match on leaderskill_shield; the first hit is returned, or null if none matches.
		return Array.Find (arrayData, (Data_LeaderSkillInfo d) => d.leaderskill_shield == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_LeaderSkillInfo[0];
		}
	}
}


[Serializable]
public class Data_LeaderSkillInfo
{
	public string leaderskill_shield;
	public string leaderskill_name;	//이름
	public string desc;	//설명
	public string res_icon;	//아이콘
	public string res_descicon;  //설명아이콘
}
