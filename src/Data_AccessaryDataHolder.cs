using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_AccessaryDataHolder", menuName = "Data/Data_AccessaryDataHolder")] 
public class Data_AccessaryDataHolder : ScriptableObject 
{
	public Data_AccessaryInfo[] arrayData;

	/// <summary>
	/// Exact, case-sensitive match on accessary_id. The first row wins on duplicate ids; returns
	/// null when missing.
	/// </summary>
	public Data_AccessaryInfo FindByKey (string key) 
	{
		return Array.Find (arrayData, (Data_AccessaryInfo d) => d.accessary_id == key);
	}

	/// <summary>
	/// Keeps FindByKey from throwing when the asset has no rows yet.
	/// </summary>
	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_AccessaryInfo[0];
		}
	}
}


[Serializable]
public class Data_AccessaryInfo
{
	public string accessary_id;	//id
	public string accessary_name;	//이름
	public int accessary_grade;	//등급
	public float atk_base;	//초기 공격력
	public float atk_inc;	//공격력 증가량
	public float hp_base;	//초기 체력 
	public float hp_inc;	//체력 증가량
	public float chance_base;	//초기 스킬발동 확률
	public float chance_inc;	//스킬발동 확률 증분
	public float accuracy_base;	//초기 적중률
	public float accuracy_inc;	//적중률 증가량
	/// <summary>
	/// Same id space as Data_CmdInfo.cmd_id.
	/// </summary>
	public string cmd_id;	//기본 커맨드 ID
	public string res_icon;	//아이콘 리소스
}
