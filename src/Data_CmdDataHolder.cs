using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_CmdDataHolder", menuName = "Data/Data_CmdDataHolder")] 
public class Data_CmdDataHolder : ScriptableObject 
{
	public Data_CmdInfo[] arrayData;

	public Data_CmdInfo FindByKey (string key) 
	{
		// Exact match on cmd_id. Accessory, costume, consumable and enemy rows hold ids in this
		// same space.
		return Array.Find (arrayData, (Data_CmdInfo d) => d.cmd_id == key);
	}

	/// <summary>
	/// An empty array keeps lookups from throwing on a new asset.
	/// </summary>
	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_CmdInfo[0];
		}
	}
}


[Serializable]
public class Data_CmdInfo
{
	public string cmd_id;	//indv_command id
	public string cond_ctg;	//발동조건 BattleService.CommandCond
	public float cond_count;	//발동조건 횟수
	public string buff_ctg;	//보상버프 BattleService.CommandBuff
	public float buff_value;	//보상효과 수치값
	public int active_turn;	//활성화 라운드 고정
	public string desc_cond;	//설명 조건
	public string desc_buff;	//설명 보상
	public string icon_res;	//아이콘 경로
}
