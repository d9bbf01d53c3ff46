/*
 * Drives a hit-timing test scene. Start initializes the singletons, spawns one character from
 * random info for "pang", places it on the table, fills a dropdown with its swing clips and sets
 * up the hit controller for a serve. The ball manager reports each timing change to
 * OnBallTimingChange, which plays a camera effect and shows or hides the controller; on TIME2MOVE
 * it also samples the ball's computed value around the perfect time. The Attack button calls
 * PlayAttack, which swings with the chosen clip after 0.8 seconds and sends a ball from team B's
 * center to team A's center.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class HitControllerTest : MonoBehaviour
{
    [HideInInspector]
    public InGame_HitController inputController;

    /// <summary>
    /// Start finds _table, _ballMgr and _cameraMgr with FindObjectOfType and uses them without null
    /// checks, so the scene needs one of each.
    /// </summary>
    private TableTemplate _table;
    private BallManager   _ballMgr;
    private CameraMamanger _cameraMgr;
    private Character _testChar;
    private Animation _animation;

    string      player                   = "pang";
    TEAM        battleTeam      = TEAM.A;
    public Dropdown dropmenu;

    // Start is called before the first frame update
    void Start()
    {
        // The singletons are initialized before any character info is requested or team data is
        // touched below.
        Singleton<GameInstance>.instance.SingleTonInit();
        Singleton<GameManager>.instance.SingleTonInit();
        Singleton<GameInstance>.instance.MyInfoInit();

        inputController = InGame_HitController.instance;
        _table    = FindObjectOfType<TableTemplate>();
        _ballMgr  = FindObjectOfType<BallManager>();
        _cameraMgr = FindObjectOfType<CameraMamanger>();
        var charInfo = GameManager.GetRandomCharacterInfo(player);
        _testChar = Character.Create(null);
        _testChar.level = charInfo.grade;

        _testChar.SetCostume(charInfo.char_id, charInfo.costume_head, charInfo.costume_body, false);
        _testChar.SetRacket(charInfo.racket_id); 
        // Skills are copied index by index, so _testChar.skills must be at least as long as
        // charInfo.skills.
        for( int i = 0; i < charInfo.skills.Length; i ++)
        {
            _testChar.skills[i] = charInfo.skills[i];
        }

        // 팀 A가 자신의 팀이라고 가정..
        Singleton<GameManager>.instance.team[ TEAM.A ].isMyTeam = true;
        Singleton<GameManager>.instance.team[ TEAM.B ].isMyTeam = false;
                    
        // With a zeroed local position and rotation and a unit scale, the character sits exactly
        // on the table's B_Left_Char anchor.
        _testChar.transform.SetParent( _table.B_Left_Char );
        _testChar.transform.localScale     = Vector3.one;
        _testChar.transform.localPosition  = Vector3.zero;
        _testChar.transform.localRotation  = Quaternion.identity;

        _cameraMgr.SetBattlePosition( battleTeam );

        _ballMgr.SetSkillBall( charInfo.char_id );
        _ballMgr.onTimingChange = OnBallTimingChange;

        _testChar.SetState( CharacterBase.STATE.IDLE );
        _animation = _testChar.GetComponentInChildren<Animation>();

        dropmenu.options.Clear();
        
        // Keeps clips whose names contain "forehand", "backhand" or "hit" but not "ready". A clip
        // named "forehand_ready" is skipped, while "forehand_01" is listed.
        foreach( AnimationState state in _animation )
        {
            if ( state.clip.name.Contains("forehand") ||
                 state.clip.name.Contains("backhand") ||
                 state.clip.name.Contains("hit") )
            {
                if ( !state.clip.name.Contains("ready") )
                {
                    dropmenu.options.Add( new Dropdown.OptionData( state.clip.name ) );
                }
                
            }
        }

        // Selects the first listed clip. PlayAttack indexes options by this value, so at least one
        // clip must have matched.
        dropmenu.value = 0;
        inputController.isServe  = true;
        inputController.requireDirection = P_DIRECTION.BACKHAND;
        // The skill slot flags are filled before SetSkillSlot and Show are called.
        inputController.isSkillEnable[0] = true ;
        inputController.isSkillEnable[1] = true; 
        inputController.isSkillEnable[2] = false;
        inputController.isSkillEnable[3] = true; 
        inputController.isSkillEnable[4] = false; 
        inputController.isSkillEnable[5] = false; 
        inputController.SetSkillSlot( _testChar );
        inputController.Show(false,InGame_HitController.State.Basic,true );          
    }


    void OnGUI()
    {
        
        float width = 200;
        GUILayoutOption guiWidth  = GUILayout.Width ( width );
        GUILayoutOption guiHeight = GUILayout.Height( 50 );

        GUILayout.BeginArea( new Rect( Screen.width-width, 0,200,1000 ));
        if ( GUILayout.Button( "Attack",      guiWidth,guiHeight ) )
        {
            PlayAttack();

        }

        // OnGUI can run several times per frame, so once a judgement is reported this hide call
        // repeats on every pass.
        if ( inputController.isJudged )
            inputController.Show(false, InGame_HitController.State.Basic,false);

        GUILayout.EndArea();
        
    }
    void OnBallTimingChange( BALL_STATE ballState )
    {
        _cameraMgr.BallState_DoCameraFx(false, P_POSITION.CENTER, ballState, GlobalVariable.camerafx_ballState, GlobalVariable.camera_blendTime, CameraMamanger.State.EaseOut);
        switch ( ballState )
        {
            case BALL_STATE.TIME2START   :

            break;

            case BALL_STATE.TIME2MOVE   :
                inputController.Show(true, InGame_HitController.State.Basic,false); 

                // perfect timing..
                string shotType = string.Empty;
                // The loop samples i from 0 to 1 in 0.001 steps and bounces it into a time between
                // perfect_time and 0. With perfect_time 0.4 and i 0.5, PingPong gives 0.3 and the
                // time is 0.1. Each computed value is clamped to 0..1 and scaled to a 0..5 score,
                // keyed by i snapped to the 0.001 grid; a repeated key keeps its first score.
                float perfect_time = _ballMgr.GetPerfectTime( out shotType );

                Dictionary<float, float> result = new Dictionary<float, float>();
                float value;
                for( float i = 0f; i <= 1f; i += 0.001f)
                {
                    float time = perfect_time - Mathf.PingPong(i, perfect_time);
                    float key = Mathf.Round( i / 0.001f) * 0.001f;
                    float computedValue = _ballMgr.GetComputedValue( time );
                    float score         = 5f * Mathf.Clamp01( computedValue );
                                      
                    if ( !result.TryGetValue( key, out value ) )
                    {
                        result.Add(key, score );
                    }
                }

                // Finds the key whose score is closest to the PERFECT value, once among keys below
                // perfect_time and once among keys above it. The bound starts at 5 because scores
                // span 0 to 5. Each key falls back to perfect_time when no key on its side
                // qualifies.
                float target = InGame_HitController.GetValueByJudge( JUDGEMENT.PERFECT );
                float minDiffPlus  = 5;
                float minDiffMinus = 5;
                float minKeyPlus   = perfect_time;
                float minKeyMinus  = perfect_time;
                foreach( var i in result)
                {
                    if ( Mathf.Abs(i.Value - target) < minDiffPlus && perfect_time - i.Key > 0 )
                    {
                        minDiffPlus = Mathf.Abs( i.Value - target);
                        minKeyPlus  = i.Key;
                    }

                    if ( Mathf.Abs(i.Value - target) < minDiffMinus && perfect_time - i.Key < 0 )
                    {
                        minDiffMinus = Mathf.Abs( i.Value - target);
                        minKeyMinus  = i.Key;
                    }
                }
            break;

            case BALL_STATE.TIME2DECISION1  :
            break;

            case BALL_STATE.TIME2DECISION2   :
                
            break;

            case BALL_STATE.TIME2LATE        :
                inputController.Show(false,InGame_HitController.State.Basic,true );
            break;
        }
    }

    /// <summary>
    /// The camera takes one second to reach the center, but the swing waits only 0.8 seconds, so it
    /// starts before the camera move ends.
    /// </summary>
    public void PlayAttack()
    {
        inputController.Show( false, InGame_HitController.State.Basic, true );

        _cameraMgr.SetPosCenter( 1f, CameraMamanger.State.Linear );
        CoroutineUtil.WaitForSeconds(this, 0.8f, ()=>
        {
            // The clip is read when the delay ends, not when the button was pressed.
            string ANIMATION = dropmenu.options[dropmenu.value].text;
            int judge = 1;
            string skillBall = _testChar.Attack( ANIMATION, judge );
            // The ball id is the character id when Attack's returned string contains it, and
            // "normal" otherwise. For char_Id "pang" and a return of "pang_skill_1", the id is
            // "pang".
            string skillBallId = ( skillBall.IndexOf( _testChar.char_Id ) >= 0 ) ? _testChar.char_Id : "normal";

            P_POSITION end =  P_POSITION.CENTER;

            // The judgement is fixed at GOOD, and the controller's position is set to the same end
            // point the ball is aimed at.
            _ballMgr.AttackBallReady( TEAM.B, skillBallId, skillBall, _table.GetAtkPosition( TEAM.B, P_POSITION.CENTER ), _table.GetAtkPosition( TEAM.A, end ), 1f, JUDGEMENT.GOOD, JUDGEMENT_FAIL.NONE );
            inputController.position = end;
        });

                
    }

    /// <summary>
    /// Sets the dropdown selection by index, so the next PlayAttack uses that clip.
    /// </summary>
    public void OnAniChange( int idx)
    {
        dropmenu.value = idx;
    }
    
}
