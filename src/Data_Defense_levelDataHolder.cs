using System;
using UnityEngine;
[CreateAssetMenu(fileName = "Data_Defense_levelDataHolder", menuName = "Data/Data_Defense_levelDataHolder")] 
public class Data_Defense_levelDataHolder : ScriptableObject 
{
	public Data_Defense_levelInfo[] arrayData;

	public Data_Defense_levelInfo FindByKey (string key) 
	{
		// Exact match on defense_id. Enemy rows hold ids of this kind in deffense_id and
		// coner_deffense_id.
		return Array.Find (arrayData, (Data_Defense_levelInfo d) => d.defense_id == key);
	}

	void OnEnable() {
		if(arrayData == null) {
			arrayData = new Data_Defense_levelInfo[0];
		}
	}
}


[Serializable]
public class Data_Defense_levelInfo
{
	public string defense_id;	//방어력 정보.
	/// <summary>
	/// Below, each *_per is paired with the *_stroke_rev that follows it, per hit grade: bad, good,
	/// great, perfect. The set repeats for the plain, ns_ and chance_ prefixes. Keep every pair
	/// together when adding or removing a grade, so each probability keeps its correction.
	/// </summary>
	public float serve_per;	//servev perfect 확률.	
	public float ss_per;	//ss speed 볼 확률.	
	public float bad_per;	//공식에 사용되는 bad 확률.	
	public float bad_stroke_rev;	//공식에 사용되는 bad 볼에 대한 stroke 보정값.
	public float good_per;	//공식에 사용되는 good 확률.	
	public float good_stroke_rev;	//공식에 사용되는 good 볼에 대한 stroke 보정값.
	public float great_per;	//공식에 사용되는 great 확률.	
	public float great_stroke_rev;	//공식에 사용되는 great 볼에 대한 stroke 보정값.
	public float perfect_per;	//공식에 사용되는 perfect 확률.
	public float perfect_stroke_rev;	//공식에 사용되는 perfect 볼에 대한 stroke 보정값.
	public float ns_bad_per;	//공식에 사용되는 ns_bad 확률.	
	public float ns_bad_stroke_rev;	//공식에 사용되는 ns_bad 볼에 대한 stroke 보정값.
	public float ns_good_per;	//공식에 사용되는 ns_good 확률.	
	public float ns_good_stroke_rev;	//공식에 사용되는 ns_good 볼에 대한 stroke 보정값.
	public float ns_great_per;	//공식에 사용되는 ns_great 확률.	
	public float ns_great_stroke_rev;	//공식에 사용되는 ns_great 볼에 대한 stroke 보정값.
	public float ns_perfect_per;	//공식에 사용되는 ns_perfect 확률.
	public float ns_perfect_stroke_rev;	//공식에 사용되는 ns_perfect 볼에 대한 stroke 보정값.
	public float chance_bad_per;	//공식에 사용되는 chance_bad 확률.	
	public float chance_bad_stroke_rev;	//공식에 사용되는 chance_bad 볼에 대한 stroke 보정값.
	public float chance_good_per;	//공식에 사용되는 chance_good 확률.	
	public float chance_good_stroke_rev;	//공식에 사용되는 chance_good 볼에 대한 stroke 보정값.
	public float chance_great_per;	//공식에 사용되는 chance_great 확률.	
	public float chance_great_stroke_rev;	//공식에 사용되는 chance_great 볼에 대한 stroke 보정값.
	public float chance_perfect_per;	//공식에 사용되는 chance_perfect 확률.
	public float chance_perfect_stroke_rev;	//공식에 사용되는 chance_perfect 볼에 대한 stroke 보정값.
	/// <summary>
	/// These last fields stand alone and have no matching probability row.
	/// </summary>
	public float powerrally_per;	//파워랠리 서브 공격 실패 시 리시브 실패 확률
	public float powerrally_stroke_rev;	//공식에 사용되는 powerrally 볼에 대한 stroke 보정값.
	public float leaderskll_per;	//상대방에게 부여할 리더스킬 확률.
	public float leaderskll_rev;	//리더스킬에 대한 stroke 보정값.
	public float const_ballspeed_minus_rev;	//볼디렉션에 따른 CONST BALL CONTROL 서브기술 사용 시 ball speed 보정 값.
	public float const_direction_rev;	//CONST BALL CONTROL 서브기술 사용 시 볼 방향 보정 값
	public float smash_rev;	//ACE SMASH 서브기술 사용 시 보정 값
	public float aibalance_rev;	//AI밸런스 서브보정 값
}
