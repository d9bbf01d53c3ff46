using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_LiveEvent_CondDataHolder", menuName = "Data/Data_LiveEvent_CondDataHolder")] 
public class Data_LiveEvent_CondDataHolder : ScriptableObject 
{
	public Data_LiveEvent_CondInfo[] arrayData;

	public Data_LiveEvent_CondInfo FindByKey (string key) 
	{
		// Exact match on win_cond_id, the value live events store in their own win_cond_id.
		// Returns null when missing.
		return Array.Find (arrayData, (Data_LiveEvent_CondInfo d) => d.win_cond_id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_LiveEvent_CondInfo[0];
		}
	}
}


[Serializable]
public class Data_LiveEvent_CondInfo
{
	public string win_cond_id;	//01_1001~01_1049, 01_1050~	
	public int is_multiple;	//multipleLose(Win), 기본승리포인트와 세부조건승리포인트 계산 방법
	/// <summary>
	/// Fields prefixed A_ hold the base conditions and bonus. B_add_score is the only opponent-side
	/// field.
	/// </summary>
	public int A_add_score;	//기본 추가 점수
	public int A_stroke_limit;	//사이클 진행
	public int A_forehand_skill_count;	//포핸드 스킬 횟수
	public int A_backhand_skill_count;	//백핸드 스킬 횟수
	public int A_all_skill_count;	//전체 스킬 횟수
	public int A_forehand_skill_limit;	//연속 포핸드 스킬 횟수
	public int A_backhand_skill_limit;	//연속 백핸드 스킬 횟수
	public int A_all_skill_limit;	//연속 스킬 횟수
	public int A_perfect_count;	//연속 퍼펙트 획득 횟수
	public int A_perfect_limit;	//다음 라운드에 연속 퍼펙트 확률 보정치(%)
	public int A_great_limit;	//다음 라운드에 연속 그레이트 확률 보정치(%)
	public int A_good_limit;	//다음 라운드에 연속 굿 확률 보정치(%)
	public int A_bad_limit;	//다음 라운드에 연속 배드 확률 보정치(%)
	public int A_player_hp_over;	//유저의 HP 비율 50% 이상 수비 승리
	public int A_enemy_hp_under;	//상대의 HP 비율 50% 이하 공격 승리
	public int A_direction_change;	//스킬 디렉션 변경 한 턴에 같은 스킬타입 구분
	public string A_character;	//캐릭터	
	public string A_element;	//캐릭터 속성	
	public int B_add_score;	//상대카드가 지정되어 있을 경우 상대방 조건 만족시
	/// <summary>
	/// Three description ids, one per challenge condition, in the same order as shown to the
	/// player.
	/// </summary>
	public string desc_lang_id_1;	//라이브 이벤트 설명 도전 조건 1
	public string desc_lang_id_2;	//라이브 이벤트 설명 도전 조건 2
	public string desc_lang_id_3;	//라이브 이벤트 설명 도전 조건 3
}
