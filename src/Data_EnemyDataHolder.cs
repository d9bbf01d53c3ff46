using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_EnemyDataHolder", menuName = "Data/Data_EnemyDataHolder")] 
public class Data_EnemyDataHolder : ScriptableObject 
{
	public Data_EnemyInfo[] arrayData;

	public Data_EnemyInfo FindByKey (string key) 
	{
		// Exact match on npc_id. Live events name their opponent with an id of this kind.
		return Array.Find (arrayData, (Data_EnemyInfo d) => d.npc_id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_EnemyInfo[0];
		}
	}
}


[Serializable]
public class Data_EnemyInfo
{
	public string npc_id;
	/// <summary>
	/// The costume, racket, defense and offense fields hold ids into their own tables, not values.
	/// </summary>
	public string char_id;	//캐릭터
	public int char_lv;	//레벨
	public string costume_id;	//코스튬
	public string head_costume_id;	//코스튬
	public string body_costume_id;	//코스튬
	public string racket_id;	//라켓
	public float corner_per;	//코너 친 볼에 대한 타겟 확률
	public string deffense_id;	//방어력
	public string offense_id;	//공격력
	public string coner_deffense_id;	//방어력
	public string coner_offense_id;	//공격력
	public float attack;	//캐릭터 공격력
	public float hp;	//캐릭터 체력
	public float chance;	//캐릭터 스킬 발동 확률
	public float accuracy;	//캐릭터 적중률
	public string cmd;	//indv_command
	/// <summary>
	/// Six skill slots, each an id followed by its own level field. Keep each pair together.
	/// </summary>
	public string sb_id;	//S B 서브기술
	public int sb_lv;	//S B 서브기술 레벨
	public string sf_id;	//S F 서브기술
	public int sf_lv;	//S F 서브기술 레벨
	public string nb1_id;	//N B1 서브기술
	public int nb1_lv;	//N B1 서브기술 레벨
	public string nf1_id;	//N F1 서브기술
	public int nf1_lv;	//N F1 서브기술 레벨
	public string nb2_id;	//N B2 서브기술
	public int nb2_lv;	//N B2 서브기술 레벨
	public string nf2_id;	//N F2 서브기술
	public int nf2_lv;	//N F2 서브기술 레벨
}
