using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_LiveEventDataHolder", menuName = "Data/Data_LiveEventDataHolder")] 
public class Data_LiveEventDataHolder : ScriptableObject 
{
	public Data_LiveEventInfo[] arrayData;

	public Data_LiveEventInfo FindByKey (string key) 
	{
		// Exact match on live_id. Returns null when missing.
		return Array.Find (arrayData, (Data_LiveEventInfo d) => d.live_id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_LiveEventInfo[0];
		}
	}
}


[Serializable]
public class Data_LiveEventInfo
{
	public string live_id;	//라이브 ID
	public string live_name;	//라이브 명
	/// <summary>
	/// An int, matching the int key of Data_MapDataHolder.FindByKey. npc_id and win_cond_id hold
	/// ids of the enemy and condition tables.
	/// </summary>
	public int map_id;	//맵
	public string npc_id;	//라이브 상대 NPC or 사람
	public string win_cond_id;	//라이브 승리 조건 ID
	public int performance;	//공연 점수
	public int cash_price_base;	//캐쉬 플레이 시 소모 캐쉬 
	public int free_play_count;	//일일 무료 플레이 횟수
	public int cash_play_count;	//일일 캐시 플레이 횟수
	public string pos_anim;	//게임 상단 캐릭터 포즈 Anim
	/// <summary>
	/// Three reward slots, each made of a category, parts, item id and quantity. Fill all four
	/// fields of a slot together.
	/// </summary>
	public string rwd_1_ctg;	//라이브 최초 보상 1
	public string rwd_1_parts;	//라이브 최초 보상 파츠
	public string rwd_1_item_id;	//라이브 최초 보상 ID
	public int rwd_1_qty;	//라이브 최초 보상 개수
	public string rwd_2_ctg;	//라이브 최초 보상 2
	public string rwd_2_parts;	//라이브 최초 보상 파츠
	public string rwd_2_item_id;	//라이브 최초 보상 ID
	public int rwd_2_qty;	//라이브 최초 보상 개수
	public string rwd_3_ctg;	//라이브 최초 보상 3
	public string rwd_3_parts;	//라이브 최초 보상 파츠
	public string rwd_3_item_id;	//라이브 최초 보상 ID
	public int rwd_3_qty;	//라이브 최초 보상 개수
	public string target_week;	//노출 요일	
	public string fr_time;	//이벤트 시작 시간	
	public string to_time;	//이벤트 종료 시간	
	public string desc_event_01;	//진행　이벤트에 대한　설명　01/번역ID
	public string desc_event_02;	//진행　이벤트에 대한　설명　02/번역ID
	public string desc_event_03;	//진행　이벤트에 대한　설명　03/번역ID
	public string desc_event_popup_01;	//이벤트　팝업창　설명　01/번역ID
	public string desc_event_popup_02;	//이벤트　팝업창　설명　02/번역ID
	public string desc_event_popup_03;	//이벤트　팝업창　설명　03/번역ID
	public string icon_res;	//큰　배너　이미지/스트링
	public string icon_res2;	//작은　배너　이미지/스트링
}
