using UnityEngine;
using Holoville.HOTween;


public class GlobalVariable {
	public static float ShowCompanyCIDuration = 2.0f;
	public static string[] levelMapName = new string[] { "level_001", "level_002", "level_008" }; 

	public static float cameraShakeDuration = 0.1f;
	public static float cameraShakeCount = 1;
	public static float cameraShakeAmout = 1.5f;
	public static float perfectTime = 0.7f;
	
	public static int victoryPoint = 5;
	public static int bigRacket = 8;
	public static int bigHead = 8;
	
	/// <summary>
	/// Both sides wait up to 10 seconds to serve; the countdown shows only for the last 5, so
	/// serveWaitCountShow must stay below serveMaxWait.
	/// </summary>
	public static float serveMaxWait = 10f;							//쌍방 서브 기다리는 시간.
	public static float serveWaitCountShow = 5f;						//표시될 초
	
	// leaderSkilltouchCount 리더스킬 발동 유효 터치 갯수.
	public static int leaderSkilltouchCount = 5;
	
	// leaderSkilltouchAddCount 리더스킬 발동 유효 터치시 리더스킬 발동까지 추가되는 터치 갯수.
	public static int leaderSkilltouchAddCount = 5;
	// leaderSkillTouchThresholdTime 리더스킬 발동 유효 터치 제한 시간 
	//초과시 리더스킬 사용 실패
	//leaderSkilltouchCount 만큼 터치를 채우면 성공 
	public static float leaderSkillTouchThresholdTime = 2.0f;
	
	//leaderSkillMaxCount 리더스킬 게이지 갯수. leaderSkilltouchCount * 5 만큼 터치하면 리스더스킬 발동가능한 갯수가 됨
	//그 이상의 터치는 무시된다.
	public static int leaderSkillMaxCount = 5;
	
	public static float pingMaxTime = 3f;
	public static float healthLimitValue = 0.001f;
	
	public static float resultShowUpDelay = 2f;								//결과 팝업이 보여지기 전 딜레이
	
	public static int judgementMin = 10000;
	public static int judgementMax = 100000;
	public static int goldMin = 10000;
	public static int goldMax = 1000000;
	public static int expMin = 1000;
	public static int expMax = 10000;
	public static int baseExp = 9999;
	public static int nextExp = 999999;
	

	public static float ballGreatSpeedDelta = 0.001f;						//그레이트 점수판정
	public static float ballGoodSpeedDelta = 0.0005f;						//굿 점수판정
	public static float ballPerfectSpeedDelta = 0.0015f;						//퍼펙트 점수판정
	public static float absBallSpeedMax = 2f;
	public static float ballInitialValue = 0.57f;							//볼 초기 값
	public static float ballBadInitValue = 0.57f;							//볼 초기 값
	public static float ballDelayTime = 0.5f;								//볼 딜레이 타임
	public static float attack_animation_ballRatio = 0.5f;						
	
	
	public static string playerB = "yuna";
	/// <summary>
	/// Each name here must have matching character assets, as playerB does.
	/// </summary>
	public static string[] lobbyCharactor = new string[] { "yuna", "cena", "stephanie" }; //로비에서 보여주는 캐릭터.. 캐릭터 추가 될 경우 이것모두 추가 해줘야함.
	public static float ballQuakeMagnitude = 0.4f; //볼큐브 5 -> 0.4로 줄이란다..
	public static float ballQuakeDuration = 0.3f;  //볼큐브 10 -> 현재시간을 다 0.3으로 줄이란다..
	
	public static BALL_STATE camerafx_ballState = BALL_STATE.TIME2CAMERAMOVE;
	public static float camera_blendTime = 0.001f;
	
	
	
  public static int tutorialSuccessPoint1 = 1; //튜토리얼 튜토리얼승패가 아니라 
  public static int tutorialSuccessPoint2 = 2; //튜토리얼 튜토리얼승패가 아니라 
  public static int leagueSuccessPoint = 5;    //리그 승리  
  
	public static float chanceGageIncreaseDuration = 0.25f;	//게이지 증가 시간.
	public static float chanceEffectLifeTime = 1f; //performancechange가 fast이거나 안쓰는 경우에 이펙트 잔상 시간.
	public static float climaxChangeDuration = 0.25f; //climax  이펙트 변화시 color alpha duration
  
	public static float controller_longTouchTime = 1f;
	public static float controller_semiTouchTime = 0.5f;
	




  /// <summary>
  /// The five judge arrays are indexed by the same judgement slot; slot 0 holds zero in each, so
  /// all must keep the same length and order.
  /// </summary>
  public static int[] judgeChanceValue = { 0, 0, 4, 10, 20 }; //instance대입을위해.. read only안줌.
  
  public static float[] judgeStatChanceValue = { 
    0.0f,
    1.0f,
    0.95f,
    0.83f,
    0.7f
  };
  /// <summary>
  /// Fraction applied to synastry; 0.3 is thirty percent.
  /// </summary>
  public static float synastryRatio = 0.3f;
  
  public static float[] judgeAttackRevisionValue = {
    0.0f,
    0.7f,
    0.8f,
    0.9f,
    1.0f
  };
  public static float[] judgeDamageRevisionValue = {
    0.0f,
    0.05f,
    0.1f,
    0.15f,
    0.6f
  };

  /// <summary>
  /// Judge ratios rise from perfect to bad, ending at 1.0, so each bound takes in the one before
  /// it.
  /// </summary>
  public static float JudgePerfectRatio = 0.05f;
  public static float JudgeGreatRatio = 0.25f;
  public static float JudgeGoodRatio = 0.7f;
  public static float JudgeBadRatio = 1.0f;

  
  public static bool enhanceCharacterLoad = false;//캐릭터 enhance했을때 로드되는값
  public static bool enhanceLoadingWait = true;
  

  /// <summary>
  /// These alphas are 180/255 and 80/255 as floats.
  /// </summary>
  public static float selectBgAlpha = 0.7058824f;
  public static float unSelectBgAlpha = 0.3137255f;

  //fx_judge_count time
  public static float judgeCountFxTime_pvp = 0.5f;
  public static float judgeCountFxTime_pve = 0.3f;
  
  public static float judgeCountWaitTime_pvp = 0.03f;
  
  
  //fx_perfect  
  public static float fx_perfect_dTime = 4.0f;
  public static float fx_perfect_value = 0f;
  public static EaseType perfect_easeType = EaseType.EaseOutElastic;
  
  //fx_leaderskill_defence
  public static float fx_leaerskill_defence_dTime = 1.0f;
  public static float fx_leaerskill_defence_value = 0.15f;
  public static EaseType _leaerskill_defence_easeType = EaseType.EaseOutElastic;
  
  
  /// <summary>
  /// Mean and deviation for 1000 normal samples; with sigma 35, about two thirds fall within plus
  /// or minus 35.
  /// </summary>
  public static double gaussian_mu = 0.0f;
  public static double gaussian_sigma = 35.0f;
  public static int gaussian_count = 1000;
  
  public static float constant_ball = 0.0184f;
  public static float constant_time = 0.8125f;

	public static string chance_buff_01 = "cmd_chance_buff_01";
	public static string chance_buff_02 = "cmd_chance_buff_02";

	public static float fpsValue = 35.0f;
	
  
}
