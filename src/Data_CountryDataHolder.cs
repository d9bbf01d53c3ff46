/*
 * Maps numeric country ids to a country code and icon in an asset. FindByKey returns the first row
 * whose id equals the key, or null.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_CountryDataHolder", menuName = "Data/Data_CountryDataHolder")] 
public class Data_CountryDataHolder : ScriptableObject 
{
	public Data_CountryInfo[] arrayData;

	public Data_CountryInfo FindByKey (int key) 
	{
		return Array.Find (arrayData, (Data_CountryInfo d) => d.id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_CountryInfo[0];
		}
	}
}


[Serializable]
public class Data_CountryInfo
{
	public int id;	//ID
	public string counry_code;	//국가코드
	public string icon_res;	//국가별 아이콘
}
