/*
 * Exercises the in-game UI. Start enters a live event, seeds both teams' chance points and builds
 * every member's characters. It then pushes team info, the top UI, the serve message and the
 * active characters to UI_InGameManager. OnGUI buttons change health, chance points, scores and
 * the active character, then replay the matching UI calls so each change can be checked on screen.
 * All state lives in GameManager's team dictionary, which every button reads fresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameUiTest : MonoBehaviour
{

    [HideInInspector] public UI_InGameManager  _uiMgr;
    TableTemplate   _table;

    /// <summary>
    /// Start enters this live event. char_ids is indexed by slot when cycling team A's character.
    /// </summary>
    string live_id = "live_event_02";
    string[] char_ids = new string[]{ "yuna", "stephanie", "cena"};

    // Start is called before the first frame update
    void Start()
    {
        Singleton<GameInstance>.instance.SingleTonInit();
        Singleton<GameManager>.instance.SingleTonInit();
        Singleton<GameInstance>.instance.MyInfoInit();

        _table     = FindObjectOfType<TableTemplate>();
        _uiMgr     = UI_InGameManager.instance;

        // The team dictionary is read only after the live event is entered.
        Singleton<GameManager>.instance.GoLiveEvent(live_id, true);
        // 챤스포인트 초기화
        var team_info  = Singleton<GameManager>.instance.team;
        team_info[ TEAM.A ].chancePoint = 30f;
        team_info[ TEAM.B ].chancePoint = 50f;
        foreach( var pair in team_info)
        {
            pair.Value.ScoreResultCompleteInit();
            // Each team's bar is drawn with its own isMyTeam flag and its seeded chance point: 30
            // for A and 50 for B.
            _uiMgr.ChancePoint( pair.Value.isMyTeam, pair.Value.chancePoint, null );

            foreach( ClientPlayer client_player in pair.Value.members)
                client_player.BuildCharacters(false);
        }
        int first_team = _uiMgr.SetTeamInfo( team_info[ TEAM.A ], team_info[ TEAM.B ] );

        _uiMgr.ShowTopUI(true);
        _uiMgr.HideScore();
        _uiMgr.SetStatusMessage( ATTACK_PATTERN.SERVE );

        _uiMgr.SetEnableA( team_info[TEAM.A].GetActiveCPlayer().GetActiveChar() );
        _uiMgr.SetEnableB( team_info[TEAM.B].GetActiveCPlayer().GetActiveChar() );
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Switches the first member of the player's own team whose slot equals player_slot, placing
    /// the new character with _table. If no member matches, nothing changes.
    /// </summary>
    public void SwitchMyCharacter( int player_slot, string charID )
    {
        Team myTeam = Singleton<GameManager>.instance.GetMyTeam();
        foreach( ClientPlayer player in myTeam.members)
        {
            // 0번 슬롯 캐릭터가 변경
            if ( player.slot == player_slot)
            {
                player.SwitchIngameCharacter(charID, _table );
                break;
            }
        }
    }

    /// <summary>
    /// Walks the player's characters, skipping the active index and empty entries. The first
    /// remaining character becomes the left candidate and any later one the right, so with several
    /// eligible the right ends as the last. Each candidate loses a tenth of its calculateStat
    /// health (80 from 800) and is shown in the score UI. Returns {left, right}; an entry stays
    /// null when there are fewer candidates.
    /// </summary>
    string[] ShowSwitchCandidates( ClientPlayer myPlayer )
    {
        string show_left  = null;
        string show_right = null;        
        for ( int i = 0; i < myPlayer.charsInstances.Length; i ++)
        {
            if ( i == myPlayer.activeCharIdx ) continue;
            if ( null == myPlayer.charsInstances[i] ) continue;

            if ( string.IsNullOrEmpty(show_left ) )
            {
                show_left = myPlayer.charsInstances[i].char_Id;
                myPlayer.charsInstances[i].health -= myPlayer.charsInstances[i].controller.calculateStat.health * 0.1f;
                if ( null != _uiMgr ) _uiMgr.SetScoreEnableLeft( myPlayer.charsInstances[i] );
            }
            else
            {
                show_right = myPlayer.charsInstances[i].char_Id;
                myPlayer.charsInstances[i].health -= myPlayer.charsInstances[i].controller.calculateStat.health * 0.1f;
                if ( null != _uiMgr ) _uiMgr.SetScoreEnableRight( myPlayer.charsInstances[i] );
            }
        }

        // The UI calls are skipped when _uiMgr is null, but the array is still returned.
        if ( null != _uiMgr )
        {
            _uiMgr.SetPlayerSwitch( show_left, show_right );                
        }
        
        return new string[]{ show_left, show_right};
    }

    void OnGUI()
    {
        GUILayoutOption guiWidth  = GUILayout.Width(180);
        GUILayoutOption guiHeight = GUILayout.Height( 60 );

        Dictionary<TEAM, Team> _matchTeam =  Singleton<GameManager>.instance.team;

        // Uses a fixed attack pattern 1 and my turn, after both teams' info is refreshed.
        if( GUILayout.Button("pvp show", guiWidth,guiHeight))
        {
            // 팀 정보 가져옴
            int attack_pettern = 1;
            bool isMyTurn      = true;
            _uiMgr.SetPlayerInfo( _matchTeam[ TEAM.A ], _matchTeam[ TEAM.B ] );
            _uiMgr.ShowServeArgument_PVP( attack_pettern, isMyTurn );
        }

        if( GUILayout.Button("health sub", guiWidth,guiHeight))
        {
            // Takes a tenth of calculateStat health from each team's active character. "health
            // add" gives the same amount back, and neither button clamps.
            _matchTeam[ TEAM.A ].GetActiveCPlayer().GetActiveChar().health -= _matchTeam[ TEAM.A ].GetActiveCPlayer().GetActiveChar().controller.calculateStat.health * 0.1f;
            _matchTeam[ TEAM.B ].GetActiveCPlayer().GetActiveChar().health -= _matchTeam[ TEAM.B ].GetActiveCPlayer().GetActiveChar().controller.calculateStat.health * 0.1f;
        }

        if( GUILayout.Button("health add", guiWidth,guiHeight))
        {
            _matchTeam[ TEAM.A ].GetActiveCPlayer().GetActiveChar().health += _matchTeam[ TEAM.A ].GetActiveCPlayer().GetActiveChar().controller.calculateStat.health * 0.1f;
            _matchTeam[ TEAM.B ].GetActiveCPlayer().GetActiveChar().health += _matchTeam[ TEAM.B ].GetActiveCPlayer().GetActiveChar().controller.calculateStat.health * 0.1f;
        }


        if( GUILayout.Button("chancepoint add", guiWidth,guiHeight))
        {
            _matchTeam[ TEAM.A ].chancePoint += 10;
            _matchTeam[ TEAM.B ].chancePoint += 10;
            // The first argument is true for A and false for B; Start passes isMyTeam in that
            // place.
            _uiMgr.ChancePoint( true , _matchTeam[ TEAM.A ].chancePoint, null );
            _uiMgr.ChancePoint( false, _matchTeam[ TEAM.B ].chancePoint, null );
        }

        if( GUILayout.Button("chancepoint sub", guiWidth,guiHeight))
        {
            _matchTeam[ TEAM.A ].chancePoint -= 10;
            _matchTeam[ TEAM.B ].chancePoint -= 10;
            _uiMgr.ChancePoint( true , _matchTeam[ TEAM.A ].chancePoint, null );
            _uiMgr.ChancePoint( false, _matchTeam[ TEAM.B ].chancePoint, null );
        }

        if( GUILayout.Button("add score A", guiWidth,guiHeight))
        {
            _matchTeam[ TEAM.A ].teamScore ++;

            TEAM attackTeam = TEAM.A;

            _uiMgr.ShowTopUI(false);
            _uiMgr.ClimaxEffect( false, true );
            _uiMgr.ClearMsg();
            _uiMgr.SetDisable();
            _uiMgr.ClearScoreUI();

            // On both score buttons, the three-character check and the candidates come from team
            // A's active player. Scoring for A auto-picks the left candidate, and scoring for B
            // the right.
            int charCount = _matchTeam[ TEAM.A ].GetActiveCPlayer().GetCharCount();
            if ( charCount >= 3 )
            {
                // 3명 이상일때 교체할 수 있도록 함..
                 string[] candidatesId =ShowSwitchCandidates( _matchTeam[TEAM.A].GetActiveCPlayer() );
                _uiMgr.SetAutoCharChange( candidatesId[0] );
                _uiMgr.ShowCharChange( true, true );
            }
            else
            {
                _uiMgr.ShowCharChange( false, false );
            }


            // ShowScore lists the own team's score first, and its flag says whether that team
            // scored. With A as its own team at 3 to 1 after A scores, the call is (3, 1, true).
            _uiMgr.Score( _matchTeam[attackTeam].isMyTeam, _matchTeam[attackTeam].teamScore);

            if ( _matchTeam[TEAM.A].isMyTeam)
                _uiMgr.ShowScore( _matchTeam[TEAM.A].teamScore, _matchTeam[TEAM.B].teamScore,attackTeam == TEAM.A );
            else
                _uiMgr.ShowScore( _matchTeam[TEAM.B].teamScore, _matchTeam[TEAM.A].teamScore,attackTeam == TEAM.B );

        }

        if( GUILayout.Button("close score A", guiWidth,guiHeight))
        {

            _uiMgr.HideScore();
            _uiMgr.SetEnableA( _matchTeam[TEAM.A].GetActiveCPlayer().GetActiveChar() );
            _uiMgr.SetEnableB( _matchTeam[TEAM.B].GetActiveCPlayer().GetActiveChar() );
            _uiMgr.ShowTopUI(true);

        }

        if( GUILayout.Button("add score B", guiWidth,guiHeight))
        {
            _matchTeam[ TEAM.B ].teamScore ++;

            TEAM attackTeam = TEAM.B;

            _uiMgr.ShowTopUI(false);
            _uiMgr.ClimaxEffect( false, true );
            _uiMgr.ClearMsg();
            _uiMgr.SetDisable();
            _uiMgr.ClearScoreUI();

            int charCount = _matchTeam[ TEAM.A ].GetActiveCPlayer().GetCharCount();
            if ( charCount >= 3 )
            {
                // 3명 이상일때 교체할 수 있도록 함..
                string[] candidatesId = ShowSwitchCandidates( _matchTeam[TEAM.A].GetActiveCPlayer() );
                _uiMgr.SetAutoCharChange( candidatesId[1] );

                _uiMgr.ShowCharChange( true, false );
            }
            else
            {
                _uiMgr.ShowCharChange( false, false );
            }


            _uiMgr.Score( _matchTeam[attackTeam].isMyTeam, _matchTeam[attackTeam].teamScore);

            if ( _matchTeam[TEAM.A].isMyTeam)
                _uiMgr.ShowScore( _matchTeam[TEAM.A].teamScore, _matchTeam[TEAM.B].teamScore,attackTeam == TEAM.A );
            else
                _uiMgr.ShowScore( _matchTeam[TEAM.B].teamScore, _matchTeam[TEAM.A].teamScore,attackTeam == TEAM.B );

        }

        if( GUILayout.Button("close score B", guiWidth,guiHeight))
        {

            _uiMgr.HideScore();
            // Team A's active character is drained to 0 health before both sides are redrawn.
            _matchTeam[TEAM.A].GetActiveCPlayer().GetActiveChar().health = 0;
            _uiMgr.SetEnableA( _matchTeam[TEAM.A].GetActiveCPlayer().GetActiveChar() );
            _uiMgr.SetEnableB( _matchTeam[TEAM.B].GetActiveCPlayer().GetActiveChar() );
            _uiMgr.ShowTopUI(true);
        }

        if( GUILayout.Button("change Char A", guiWidth,guiHeight))
        {
            // Moves to the next of three slots, wrapping around, so slot 2 gives index 0, "yuna".
            // The switch goes to slot 0 of the own team. Then team A's active character is set to
            // 100 health and the UI is refreshed.
            int find_index = _matchTeam[ TEAM.A ].GetActiveCPlayer().GetActiveChar().slot;
            find_index = (find_index+1) % 3;
            SwitchMyCharacter( 0, char_ids[ find_index ] );
            _matchTeam[ TEAM.A ].GetActiveCPlayer().GetActiveChar().health = 100f;
            _uiMgr.SetTeamInfo( _matchTeam[ TEAM.A ], _matchTeam[ TEAM.B ] );

            _uiMgr.SetEnableA( _matchTeam[TEAM.A].GetActiveCPlayer().GetActiveChar() );
            _uiMgr.SetEnableB( _matchTeam[TEAM.B].GetActiveCPlayer().GetActiveChar() );
            _uiMgr.ShowTopUI(true);
        }

        if ( GUILayout.Button("JudgeTest", guiWidth, guiHeight ) )
        {
             // Shows a FAIL judgement with the NORMAL factor.
             _uiMgr.ShowJudge( false, JUDGEMENT.FAIL, JUDGE_FACT.NORMAL);
        }
    }

}
