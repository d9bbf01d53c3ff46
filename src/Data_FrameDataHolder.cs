/*
 * Stores profile frame rows in an asset and finds one by frame_id with an exact string comparison.
 * It returns null when absent, and OnEnable keeps the array non-null.
 */
using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_FrameDataHolder", menuName = "Data/Data_FrameDataHolder")] 
public class Data_FrameDataHolder : ScriptableObject 
{
	public Data_FrameInfo[] arrayData;

	public Data_FrameInfo FindByKey (string key) 
	{
		return Array.Find (arrayData, (Data_FrameInfo d) => d.frame_id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_FrameInfo[0];
		}
	}
}


[Serializable]
public class Data_FrameInfo
{
	public string frame_id;	//프레임 ID
	public string frame_name;	//프레임 이름
	public string res_icon;	//리소스 아이콘
}
