/*
 * Holds map rows in an asset and finds one by integer map_id. OnEnable replaces a null array with
 * an empty one, so a lookup before data is filled returns null instead of throwing.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_MapDataHolder", menuName = "Data/Data_MapDataHolder")] 
public class Data_MapDataHolder : ScriptableObject 
{
	public Data_MapInfo[] arrayData;

	public Data_MapInfo FindByKey (int key) 
	{
		return Array.Find (arrayData, (Data_MapInfo d) => d.map_id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_MapInfo[0];
		}
	}
}


[Serializable]
public class Data_MapInfo
{
	public int map_id;	//맵ID
	public string map_name;	//맵이름
	public string map_desc;	//맵설명
	public string res_model;	//3D모델 리소스 
	public string res_icon;	//맵이미지
}
