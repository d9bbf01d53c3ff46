/*
 * Tests live event conditions. Start loads the condition record named by testCase and resets a
 * ConditionSumList for team A. Every frame, Update rebuilds the notice text from the record's
 * three description ids and the list's current descriptions. OnGUI buttons raise
 * ConditionValue.onConditionValue events with a condition name and arguments such as a position,
 * health ratio, direction, element, character, running score or judgement. "sum" writes the list's
 * result to condValue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LiveConditionTest : MonoBehaviour
{
    ConditionSumList list;
    int position;
    
    float healthA;
    float healthB;

    public string[] lobbyCharactor;
    string[] elements;

    public string testCase;

    public float health_ratio;

    Dictionary<TEAM, int> team_score;

    public MultiLanguageLabel show_desc;
    public Text condValue;


    /// <summary>
    /// Defaults are set in the constructor. Unity applies serialized inspector values after
    /// construction, so lobbyCharactor, testCase and health_ratio may end up different. team_score
    /// starts at 0 for both teams so the score buttons can index it.
    /// </summary>
    public LiveConditionTest()
    {
        list = new ConditionSumList();
        healthB =  100f;
        
        lobbyCharactor = new string[]{ "yuna", "cena", "stephanie"};
        elements = new string[]
        {
            "ROCK", "PAPER", "SCISSOR"
        };
        testCase = "common_07";
        health_ratio = 0.09f;

        Dictionary<TEAM, int> temp = new Dictionary<TEAM, int>();
        temp.Add(TEAM.A, 0);
        temp.Add(TEAM.B, 0);
        team_score = temp;
    }

    void Start()
    {
        Singleton<GameInstance>.instance.SingleTonInit();        
        Data_LiveEvent_CondInfo liveCond = DataManager.Instance.GetData<Data_LiveEvent_CondInfo>( testCase );
        list.ResetData( liveCond, TEAM.A );
    }

    void Update()
    {
        List<string> descs = list.GetDesc();

        Data_LiveEvent_CondInfo liveCond = DataManager.Instance.GetData<Data_LiveEvent_CondInfo>( testCase );
        string[] dataKeys = new string[]
        {
            liveCond.desc_lang_id_1,
            liveCond.desc_lang_id_2,
            liveCond.desc_lang_id_3,
        };
        // The record is looked up again every frame. Changing testCase changes the description
        // keys but not the list, which keeps the conditions loaded in Start.
        show_desc.SetCustomText( GameUtil.GetLiveNotices(dataKeys,descs.ToArray()));
    }

    public void OnGUI()
    {
        GUILayoutOption guiWidth  = GUILayout.Width(180);
        GUILayoutOption guiHeight = GUILayout.Height( 45 );
        if( GUILayout.Button("DirectionChange", guiWidth,guiHeight))
        {
            // Cycles the position through 2, 1, 3 and repeats. From 0 it goes to (1 % 3) + 1 = 2,
            // then to 1, then to 3, then back to 2.
            position = ( position + 1 ) % 3 + 1;
            P_POSITION locatePosition = (P_POSITION)position;
            ConditionValue.onConditionValue( "DirectionChange", locatePosition.ToString() );
        }

        if( GUILayout.Button("ConditionHealth", guiWidth,guiHeight))
        {
            float healthA = health_ratio;
            float healthB = health_ratio;

            // 상대적인 비율이다...
            ConditionValue.onConditionValue( "ConditionHealth", TEAM.A.ToString(), healthA );
            ConditionValue.onConditionValue( "ConditionHealth", TEAM.B.ToString(), healthB );
        }

        if( GUILayout.Button("ConditionSkillCount", guiWidth,guiHeight))
        {
            // Integer Random.Range excludes 100, so 51..99 (49 of the 100 values) gives direction
            // 1 and 0..50 gives direction 2.
            P_DIRECTION direction = (P_DIRECTION) ( ( Random.Range(0,100) > 50 ) ? 1 : 2 );
            ConditionValue.onConditionValue( "ConditionSkillCount", direction.ToString() );
        }

        if( GUILayout.Button("ConditionSkillCount_leader", guiWidth,guiHeight))
        {

            ConditionValue.onConditionValue( "ConditionSkillCount", "leaderSkill" );
        }

        if( GUILayout.Button("ConditionElement", guiWidth,guiHeight))
        {
            // Sends one event per element, in the order ROCK, PAPER, SCISSOR.
            ArrayUtil.ForEach( elements, (x)=>
            {
                ConditionValue.onConditionValue( "ConditionElement", x );
            });
        }

        if( GUILayout.Button("ConditionCharacter", guiWidth,guiHeight))
        {
            ArrayUtil.ForEach( lobbyCharactor, (x)=>
            {
                ConditionValue.onConditionValue( "ConditionCharacter", x );
            });
        }

        if ( GUILayout.Button("ConditionAddScore_A", guiWidth,guiHeight))
        {
            TEAM  scoreTeam = TEAM.A;
            // Each press adds one to the team's running score and sends the new total, not the
            // increment.
            team_score[ scoreTeam ] = team_score[ scoreTeam ]  + 1;
            ConditionValue.onConditionValue( "ConditionAddScore", scoreTeam.ToString(), team_score[ scoreTeam ] );
        }
        if ( GUILayout.Button("ConditionAddScore_B", guiWidth,guiHeight))
        {
            TEAM  scoreTeam = TEAM.B;
            team_score[ scoreTeam ] = team_score[ scoreTeam ]  + 1;
            ConditionValue.onConditionValue( "ConditionAddScore", scoreTeam.ToString(), team_score[ scoreTeam ] );
        }

        if ( GUILayout.Button("ConditionJudgeCount_Perfect", guiWidth,guiHeight))
        {
            // 조건 체크해보자...
            JUDGEMENT judge = JUDGEMENT.PERFECT;
            ConditionValue.onConditionValue( "ConditionJudgeCount", judge.ToString() );
        }
        if ( GUILayout.Button("ConditionJudgeCount_Great", guiWidth,guiHeight))
        {
            // 조건 체크해보자...
            JUDGEMENT judge = JUDGEMENT.GREAT;
            ConditionValue.onConditionValue( "ConditionJudgeCount", judge.ToString() );
        }
        if ( GUILayout.Button("ConditionJudgeCount_Good", guiWidth,guiHeight))
        {
            // 조건 체크해보자...
            JUDGEMENT judge = JUDGEMENT.GOOD;
            ConditionValue.onConditionValue( "ConditionJudgeCount", judge.ToString() );
        }
        if ( GUILayout.Button("ConditionJudgeCount_Bad", guiWidth,guiHeight))
        {
            // 조건 체크해보자...
            JUDGEMENT judge = JUDGEMENT.BAD;
            ConditionValue.onConditionValue( "ConditionJudgeCount", judge.ToString() );
        }

        

        if( GUILayout.Button("ShowDesc", guiWidth,guiHeight))
        {
            bool needShow = list.GetNeedDesc();
            List<string> descs = list.GetDesc();

            string desc = string.Empty;
            // Joins the descriptions with ";" and drops the trailing separator, so {"a","b"} gives
            // "a;b". An empty list leaves an empty string.
            descs.ForEach( (x)=> desc += ( x + ";"));
            if ( desc.Length > 0 )
                desc = desc.Substring(0, desc.Length - 1 );
        }

        if( GUILayout.Button("sum", guiWidth,guiHeight))
        {
            TEAM teamBelong;
            bool result = list.Sum( out teamBelong );

            if ( null != condValue )
            {
                // Rich text colors the label blue, with the team, when the sum holds, and red
                // without it otherwise. If condValue is missing, the label is skipped.
                if ( result )
                    condValue.text = "<color=#0000FF> sum : " + result + " TEAM : " + teamBelong + " </color>";
                else
                    condValue.text = "<color=#FF0000> sum : " + result + " </color>";
            }
        }
    }

}
