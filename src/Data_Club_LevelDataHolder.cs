using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_Club_LevelDataHolder", menuName = "Data/Data_Club_LevelDataHolder")] 
public class Data_Club_LevelDataHolder : ScriptableObject 
{
	public Data_Club_LevelInfo[] arrayData;

	public Data_Club_LevelInfo FindByKey (int key) 
	{
		// Keyed on current_level. The first matching row wins; returns null for a level with no
		// row.
		return Array.Find (arrayData, (Data_Club_LevelInfo d) => d.current_level == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_Club_LevelInfo[0];
		}
	}
}


[Serializable]
public class Data_Club_LevelInfo
{
	public int current_level;	//현재 레벨
	public int next_level;	//다음 레벨
	public int need_club_level_exp;	//필요 클럽 레벨 경험치
	public int next_club_level_exp;	//다음 클럽 레벨 경험치
	/// <summary>
	/// The four attendance_rwd fields together describe one reward: category, parts, item id and
	/// quantity.
	/// </summary>
	public string attendance_rwd_ctg; //[출석보상] 보상 아이템 분류
	public string attendance_rwd_parts; //[출석보상] 파츠 타입
	public string attendance_rwd_item_id;	//[출석보상] 보상 아이템 ID
	public int attendance_rwd_qty;	//[출석보상] 보상 아이템 수량
}
