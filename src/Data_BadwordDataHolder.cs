/*
 * Keeps a list of banned words as an asset; FindByKey returns the first entry whose word equals
 * the key exactly (ordinal, case-sensitive), or null when absent.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_BadwordDataHolder", menuName = "Data/Data_BadwordDataHolder")] 
public class Data_BadwordDataHolder : ScriptableObject 
{
	public Data_BadwordInfo[] arrayData;

	public Data_BadwordInfo FindByKey (string key) 
	{
		return Array.Find (arrayData, (Data_BadwordInfo d) => d.word == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_BadwordInfo[0];
		}
	}
}


[Serializable]
public class Data_BadwordInfo
{
	public string word;	//비속어
}
