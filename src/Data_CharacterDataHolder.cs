using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_CharacterDataHolder", menuName = "Data/Data_CharacterDataHolder")] 
public class Data_CharacterDataHolder : ScriptableObject 
{
	public Data_CharacterInfo[] arrayData;

	public Data_CharacterInfo FindByKey (string key) 
	{
		// Exact match on char_id. The first duplicate wins; returns null when missing.
		return Array.Find (arrayData, (Data_CharacterInfo d) => d.char_id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_CharacterInfo[0];
		}
	}
}


[Serializable]
public class Data_CharacterInfo
{
	public string char_id;	//캐릭터 고유 코드
	public string char_name;	//캐릭터 이름
	public string char_type; //캐릭터 타입
	public string element;	//속성	
	/// <summary>
	/// Holds a leaderskill_shield value, the key of Data_LeaderSkillDataHolder.
	/// </summary>
	public string leaderskill_shield;	//리더 스킬	
	public float atk_base;	//초기 공격력	
	public float atk_inc;	//공격력 증가량	
	public float hp_base;	//초기 체력 	
	public float hp_inc;	//체력 증가량	
	public float chance_base;	//초기 스킬발동 확률	
	public float chance_inc;	//스킬발동 확률 증분	
	public float accuracy_base;	//초기 적중률	
	public float accuracy_inc;	//적중률 증가량	
	/// <summary>
	/// Four skill slot ids. Enemies instead carry six slots, each with its own level.
	/// </summary>
	public string skill_sb_slot;
	public string skill_sf_slot;
	public string skill_nb_slot;
	public string skill_nf_slot;
	public string res_model;	//3D모델 리소스 	
	public string res_icon;	//아이콘 리소스	
	public string ani_ball; // 볼 던지기 애니
}
