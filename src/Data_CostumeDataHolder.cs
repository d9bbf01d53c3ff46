using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_CostumeDataHolder", menuName = "Data/Data_CostumeDataHolder")] 
public class Data_CostumeDataHolder : ScriptableObject 
{
	public Data_CostumeInfo[] arrayData;

	public Data_CostumeInfo FindByKey (string key) 
	{
		// Exact match on costume_id. The first duplicate wins; returns null when missing.
		return Array.Find (arrayData, (Data_CostumeInfo d) => d.costume_id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_CostumeInfo[0];
		}
	}
}


[Serializable]
public class Data_CostumeInfo
{
	public string costume_id;
	/// <summary>
	/// Owning character, in the char_id space of Data_CharacterDataHolder.
	/// </summary>
	public string char_id;
	public string costume_parts;	//코스튬 타입
	public string costume_name;	//코스튬 이름
	public string res_model;	//3D모델 리소스 
	/// <summary>
	/// Head and body models sit beside res_model. Enemies likewise name separate head and body
	/// costume ids.
	/// </summary>
	public string res_head_model;	//3D모델 리소스 
	public string res_body_model;	//3D모델 리소스 
	public string res_icon;	//아이콘 리소스
	public int grade;	//등급
	public float atk_base;	//초기 공격력
	public float atk_inc;	//공격력 증가량
	public float hp_base;	//초기 체력 
	public float hp_inc;	//체력 증가량
	public float chance_base;	//초기 스킬발동 확률
	public float chance_inc;	//스킬발동 확률 증분
	public float accuracy_base;	//초기 적중률
	public float accuracy_inc;	//적중률 증가량
	public string cmd;	//연결된 커맨드
}
