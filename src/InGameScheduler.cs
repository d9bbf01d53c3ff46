/*
 * Sends each in-game step (ready, serve select, attack, round result, character change) and each
 * game event to a handler picked by GameManager's current game type. PVP handlers only build a
 * request and send it through UnetManager. PVE, tutorial and league handlers resolve the step
 * locally and move InGameManager through serve select, serve, pingpong, add score and game end.
 * The dispatch tables are filled in Awake, so the Cmd and Event methods act only after that has
 * run. Pending character changes collect in pvpChangeList and are passed to InGameManager at the
 * next serve. Each resolved attack is appended to attackActionHistory.
 */
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// List of instructions for sending and receiving packets for each InGame
/// </summary>
public class InGameScheduler : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake and cleared by OnDestroy only when that same instance
    /// is destroyed.
    /// </summary>
    public static InGameScheduler instance = null;

    /// <summary>
    /// Stroke counter for local attack resolution. CommonAttackProcess stamps its current value
    /// into each command's uuid and then increments it, so the first stroke gets 0.
    /// </summary>
    [HideInInspector]
    public int totalStroke;
    /// <summary>
    /// Pending character changes, with at most one entry per team side (see
    /// CommonCharChangeProcess). CommonStateServeProcess hands them to InGameManager at the next
    /// serve and then empties this list.
    /// </summary>
    [HideInInspector]
    public List<CharacterChange> pvpChangeList = new List<CharacterChange>();

    /// <summary>
    /// Unscaled time of the last ping check in LateUpdate. It starts at 0, so the first check comes
    /// once unscaled time passes GlobalVariable.pingMaxTime.
    /// </summary>
    private float gamePingTime;

    /// <summary>
    /// Every attack command resolved locally is appended here in order, so the last entry is the
    /// most recent stroke; GetAttackCmd reads it. Nothing shown removes entries.
    /// </summary>
    [HideInInspector]
    public List<ReqUserAttack> attackActionHistory = new List<ReqUserAttack>();

    //============================================================================

    public Dictionary<GAME_TYPE, Action> cmdReady = new Dictionary<GAME_TYPE, Action>();
    /// <summary>
    /// Each table maps a game type to its handler. A game type with no entry makes the matching Cmd
    /// or Event method do nothing: for example, EventAddScore is a no-op for PVP and TUTORIAL, and
    /// the input events run only for TUTORIAL.
    /// </summary>
    public Dictionary<GAME_TYPE, Action> cmdServeSelect = new Dictionary<GAME_TYPE, Action>();
    public Dictionary<GAME_TYPE, Action<ReqUserAttack>> cmdAttack = new Dictionary<GAME_TYPE, Action<ReqUserAttack>>();
    public Dictionary<GAME_TYPE, Action> cmdResult = new Dictionary<GAME_TYPE, Action>();

    public Dictionary<GAME_TYPE, Action> eventAddScore = new Dictionary<GAME_TYPE, Action>();
    public Dictionary<GAME_TYPE, Action<ClientPlayer>> eventEnd = new Dictionary<GAME_TYPE, Action<ClientPlayer>>();
    public Dictionary<GAME_TYPE, Action<ClientPlayer>> eventInputBefore = new Dictionary<GAME_TYPE, Action<ClientPlayer>>();
    public Dictionary<GAME_TYPE, Action<ClientPlayer>> eventInputAfter = new Dictionary<GAME_TYPE, Action<ClientPlayer>>();

    public Dictionary<GAME_TYPE, Action<CharacterChange>> cmdChangeChar = new Dictionary<GAME_TYPE, Action<CharacterChange>>();
    //============================================================================

    void Awake()
    {
        // Only the first instance becomes the singleton, but every instance still fills its own
        // dispatch tables.
        if (instance == null)
        {
            // A second instance does not replace the singleton, but its Awake still fills its own
            // tables. Calling Add twice on one table would throw, which Awake avoids because it
            // runs once per component.
            instance = this;
        }

        //============================================================================

        //PVE's battle begins
        cmdReady.Add(GAME_TYPE.PVE, () =>
        {
            // PVE alone reports the element and character conditions before picking the server.
            // Both reports read the active characters, so teams must already be set up.
            CheckElement();
            CheckCharacter();

            // The serving side comes from the synastry compare or a coin flip, and
            // ChangeStateServeSelect then stores it and enters eServeSelect.
            TEAM attackTeam = SetServeSelectAttackTeam();
            ChangeStateServeSelect(attackTeam);
        });

        //PVP's battle begins
        cmdReady.Add(GAME_TYPE.PVP, () =>
        {
            // PVP makes no local state change here. It only tells the server which side and slot
            // this client is ready for.
            var send = new ReqGameReady();
            send.team = GameManager.instance.GetMyTeamSide();
            send.slot = GameManager.instance.GetMyPlayerIdx();
            UnetManager.instance.ReqGameReady(send);
        });

        //Tutorial battle begins
        cmdReady.Add(GAME_TYPE.TUTORIAL, () =>
        {
            // The tutorial picks the server from its scripted attack data, not at random, so every
            // run opens the same way.
            TEAM attackTeam = SetSeveSelectAttackTeamData();
            ChangeStateServeSelect(attackTeam);
        });

        //League battle begins
        cmdReady.Add(GAME_TYPE.LEAGUE, () =>
        {
            // League uses the same random or synastry serve choice as PVE but skips the element
            // and character condition reports.
            TEAM attackTeam = SetServeSelectAttackTeam();
            ChangeStateServeSelect(attackTeam);
        });
        //============================================================================
        
        //The server selection of the battle begin
        cmdServeSelect.Add(GAME_TYPE.PVE, () =>
        {
            // PVE reads back the attack team stored at serve select, plus the attack player index,
            // to start the serve.
            TEAM attackTeam = InGameManager.instance.GetAttackTeam();
            int attackPlayerIndex = InGameManager.instance.GetAttackPlayer();

            // Shows the live goal display as the serve begins; the arguments differ from the
            // end-of-game call in eventEnd.
            InGameManager.instance.ShowLiveGoal(true,false);

            ChangeStateServe(attackTeam, attackPlayerIndex);
        });

        //PVP start battle swing selection is complete is complete
        cmdServeSelect.Add(GAME_TYPE.PVP, () =>
        {
            // Like the PVP ready step, this only reports this client's side and slot to the
            // server.
            var send = new ReqServeSelectComplete();
            send.team = GameManager.instance.GetMyTeamSide();
            send.slot = GameManager.instance.GetMyPlayerIdx();
            UnetManager.instance.ReqServeSelectComplete(send);
        });


        //Completion tutorial commencement battle
        cmdServeSelect.Add(GAME_TYPE.TUTORIAL, () =>
        {
            TEAM attackTeam = InGameManager.instance.GetAttackTeam();
            int attackPlayerIndex = InGameManager.instance.GetAttackPlayer();

            // Before the serve, the tutorial applies scripted HP, chance points and ball speed for
            // both players from the current remote attack data.
            SetPlayerInfoData(attackTeam);
            ChangeStateServe(attackTeam, attackPlayerIndex);
        });

        //Completion League battle begins
        cmdServeSelect.Add(GAME_TYPE.LEAGUE, () =>
        {
            TEAM attackTeam = InGameManager.instance.GetAttackTeam();
            int attackPlayerIndex = InGameManager.instance.GetAttackPlayer();


            ChangeStateServe(attackTeam, attackPlayerIndex);
        });

        
        //============================================================================

        //PVE true attack strokes
        cmdAttack.Add(GAME_TYPE.PVE, (attackCmd) =>
        {
            // PVE resolves the stroke locally, including the condition reports and the game-end
            // check in CmdAttackPVE.
            CmdAttackPVE(attackCmd);
        });

        //PVP true attack strokes
        cmdAttack.Add(GAME_TYPE.PVP, (attackCmd) =>
        {
            // The PVP attack goes straight to the server without local judgement, history or
            // scoring.
            UnetManager.instance.ReqUserAttack(attackCmd);
        });

        //Tutorial mock attack strokes
        cmdAttack.Add(GAME_TYPE.TUTORIAL, (attackCmd) =>
        {
            // DataAttackProcess returns DEFAULT while the rally goes on, or, on a failed stroke,
            // the side opposite the attacker. That side is the one credited with the point below.
            TEAM loserTeam = DataAttackProcess(attackCmd);
            if (loserTeam == TEAM.DEFAULT)
            {
                ChangeStatePingpong(attackCmd);
            }
            else
            {
                // teamScore is changed on the shared Team objects in GameManager, so both the
                // threshold check and the score passed to the state change see the new value.
                Dictionary<TEAM, Team> teamInfoList = GameManager.instance.team;
                teamInfoList[loserTeam].teamScore++;

                int caharacterCount = teamInfoList[loserTeam].GetActiveCPlayer().GetCharCount();
                // The target depends on the character count of that team's active player. For
                // example, a player with 3 characters uses tutorialSuccessPoint2, and one with 1
                // character uses tutorialSuccessPoint1.
                int tutorialWinPoint = caharacterCount > 1 ? GlobalVariable.tutorialSuccessPoint2 : GlobalVariable.tutorialSuccessPoint1;

                if (teamInfoList[loserTeam].teamScore >= tutorialWinPoint)
                {
                    // The tutorial fills both result lists, the league one and the per-user one,
                    // before entering game end, so both are ready when the end state reads them.
                    List<UserLeagueInfo> leagueInfoList = calcLeagueGameResult(loserTeam);
                    setPlayerResultList(leagueInfoList);

                    List<GameUserResult> resultList = calcGameResult(loserTeam);
                    setPlayerResultList(resultList);

                    // Scores are passed for A and B, but ChangeStateGameEnd stores only the score
                    // of the team named first.
                    ChangeStateGameEnd(loserTeam, teamInfoList[TEAM.A].teamScore, teamInfoList[TEAM.B].teamScore);
                }
                else
                {
                    // Bench characters recover before the add-score state, so the next serve
                    // starts with their health restored.
                    AddBenchPlayerHealth();
                    ChangeStateAddScore(loserTeam, teamInfoList[TEAM.A].teamScore, teamInfoList[TEAM.B].teamScore);

                }
            }
        });
        //League true attack strokes 
        cmdAttack.Add(GAME_TYPE.LEAGUE, (attackCmd) =>
        {
            // League runs the full judgement path, which stamps the uuid, records history and
            // refreshes player info before the result is checked.
            TEAM loserTeam = CommonAttackProcess(attackCmd);
            if (loserTeam == TEAM.DEFAULT)
            {
                ChangeStatePingpong(attackCmd);
            }
            else
            {
                Dictionary<TEAM, Team> teamInfoList = GameManager.instance.team;
                // As in the tutorial, the returned team gets the point and is passed on as the
                // winning team.
                teamInfoList[loserTeam].teamScore++;

                // League uses one fixed threshold from GlobalVariable, whatever the character
                // count.
                if (teamInfoList[loserTeam].teamScore >= GlobalVariable.leagueSuccessPoint)
                {
                    // League fills only the league result list, not the per-user GameUserResult
                    // list.
                    List<UserLeagueInfo> leagueInfoList = calcLeagueGameResult(loserTeam);
                    setPlayerResultList(leagueInfoList);
                    ChangeStateGameEnd(loserTeam, teamInfoList[TEAM.A].teamScore, teamInfoList[TEAM.B].teamScore);
                }
                else
                {
                    AddBenchPlayerHealth();
                    ChangeStateAddScore(loserTeam, teamInfoList[TEAM.A].teamScore, teamInfoList[TEAM.B].teamScore);

                }
            }
        });


        //============================================================================

        //PVE am waiting for the next exchange
        cmdResult.Add(GAME_TYPE.PVE, () =>
        {
            // PVE, tutorial and league share the same next-serve step: reset each team's
            // score-result state, then serve from the success team.
            CommonStateServeProcess();
        });

        //PVP is waiting for the next exchange
        cmdResult.Add(GAME_TYPE.PVP, () =>
        {
            // PVP resets each team's score-result state locally before telling the server that
            // this client has finished the score result.
            Dictionary<TEAM, Team> teamInfoList = GameManager.instance.team;
            foreach (var item in teamInfoList)
            {
                item.Value.ScoreResultCompleteInit();
            }

            var send = new ReqScoreResultComplete();
            send.team = GameManager.instance.GetMyTeamSide();
            send.slot = GameManager.instance.GetMyPlayerIdx();
            UnetManager.instance.ReqScoreResultComplete(send);
        });


        //Tutorial exchange is waiting for the next
        cmdResult.Add(GAME_TYPE.TUTORIAL, () =>
        {
            CommonStateServeProcess();
        });


        //League exchange is waiting for the next
        cmdResult.Add(GAME_TYPE.LEAGUE, () =>
        {
            CommonStateServeProcess();
        });

        //============================================================================

        //PVE discretionary character change
        cmdChangeChar.Add(GAME_TYPE.PVE, (charChange) =>
        {
            // Outside PVP, a change is only queued in pvpChangeList and takes effect at the next
            // serve.
            CommonCharChangeProcess(charChange);
        });

        //PVP optional character change
        cmdChangeChar.Add(GAME_TYPE.PVP, (charChange) =>
        {
            // PVP sends the change to the server at once instead of queuing it locally.
            var send = new ReqChangeCharacter();
            send.characaterChange = charChange;
            UnetManager.instance.ReqChangeCharacter(send);
        });

        //Modify tutorial optional character
        cmdChangeChar.Add(GAME_TYPE.TUTORIAL, (charChange) =>
        {
            CommonCharChangeProcess(charChange);
        });

        //Modify the League optional character
        cmdChangeChar.Add(GAME_TYPE.LEAGUE, (charChange) =>
        {
            CommonCharChangeProcess(charChange);
        });

        //============================================================================

        //Process when the score of the PVE is added
        eventAddScore.Add(GAME_TYPE.PVE, () =>
        {
            // PVE turns the live goal display back on after a point.
            InGameManager.instance.ShowLiveGoal(true, false);
        });

        //Process when the score of the League is added
        eventAddScore.Add(GAME_TYPE.LEAGUE, () =>
        {
            // League checks only the opponent's side after a point. If the check returns a
            // character id, that character is swapped in with the replace flag set.
            int characterIdx = GameManager.instance.GetOtherPlayerIdx();
            Team teamInfo = GameManager.instance.GetOtherTeam();

            // An empty or null id means no automatic change is needed.
            string characterID = InGameManager.instance.CoreAutoChangeCharCheck(teamInfo, characterIdx);
            if (!string.IsNullOrEmpty(characterID))
            {
                InGameManager.instance.CharReplace(teamInfo.teamSide, characterID, true);
            }
        });


        //============================================================================

        //Process when the PVE is finished
        eventEnd.Add(GAME_TYPE.PVE, (activePlayer) =>
        {
            // PVE and PVP both turn the live goal display off at game end, with the other flag
            // set.
            InGameManager.instance.ShowLiveGoal(false, true);
        });

        //Process when the PVP is finished
        eventEnd.Add(GAME_TYPE.PVP, (activePlayer) =>
        {
            InGameManager.instance.ShowLiveGoal(false, true);
        });
        


        //Process when the Tutorial's end
        eventEnd.Add(GAME_TYPE.TUTORIAL, (activePlayer) =>
        {
            // The character count of the active player decides whether the follow-up tutorial
            // phase is queued: 3 or more queues it.
            int currentSlot = activePlayer.GetCharCount();

            if(currentSlot >= 3)
            {
                GuideManager.AddRequestPhases("tutorial_06");
            }

            // In simulate mode the request queue is cleared, which also drops the phase queued
            // just above, and the phase goes straight into the saved phases instead.
            if(GuideManager.IsSimulate())
            {
                GuideManager.ClearRequestPhases();
                GuideManager.GetSavedPhases().Add("tutorial_06");
            }
               
        });

        //Process before entering the battle the deck attack impact of the Tutorial
        eventInputBefore.Add(GAME_TYPE.TUTORIAL, (activePlayer) =>
        {
            // Before input, the scripted stroke's uuid and game title pick a guide to show. Pairs
            // not listed show nothing.
            Broad2CastAttack attackCmd = activePlayer.remoteAttacks_now;
            switch (attackCmd.attackInfo.uuid)
            {
                case 1:
                    switch (attackCmd.game_title)
                    {
                        case "tutorial_1":
                            GuideManager.ActiveGuide("tutorial_Serve");
                            break;
                        case "tutorial_2":
                            GuideManager.ActiveGuide("tutorial_LeaderSkillServe");
                            break;
                    }
                    break;
                case 5:
                    switch (attackCmd.game_title)
                    {
                        case "tutorial_2":
                            GuideManager.ActiveGuide("tutorial_LeaderSkillDefense");
                            break;
                    }
                    break;
                case 11:
                    switch (attackCmd.game_title)
                    {
                        case "tutorial_2":
                            GuideManager.ActiveGuide("tutorial_PowerRallyServe");
                            break;
                    }
                    break;
            }
        });

        //The process after entering the battle the deck attack hit the ball of the Tutorial
        eventInputAfter.Add(GAME_TYPE.TUTORIAL, (activePlayer) =>
        {
            // After input, the same two keys are checked with the title first. In tutorial_2,
            // uuids 3 and 13 share one guide, and so do 17 and 19.
            Broad2CastAttack attackCmd = activePlayer.remoteAttacks_now;

            switch (attackCmd.game_title)
            {
                case "tutorial_1":
                    switch (attackCmd.attackInfo.uuid)
                    {
                        case 3:
                            GuideManager.ActiveGuide("tutorial_BackForehand");
                            break;
                        case 5:
                            GuideManager.ActiveGuide("tutorial_Judgement");
                            break;
                        case 7:
                            GuideManager.ActiveGuide("tutorial_SpeedandDirection");
                            break;
                        case 9:
                            GuideManager.ActiveGuide("tutorial_Skill");
                            break;
                    }
                    break;
                case "tutorial_2":
                    switch (attackCmd.attackInfo.uuid)
                    {
                        case 3:
                        case 13:
                            GuideManager.ActiveGuide("tutorial_NormalPerfect");
                            break;
                        case 7:
                            GuideManager.ActiveGuide("tutorial_ChancePoint");
                            break;
                        case 9:
                            GuideManager.ActiveGuide("tutorial_LeaderSkill");
                            break;
                        case 15:
                            GuideManager.ActiveGuide("tutorial_PowerRally");
                            break;
                        case 17:
                        case 19:
                            GuideManager.ActiveGuide("tutorial_PowerRallyPerfect");
                            break;
                    }
                    break;
            }
        });

        //============================================================================
    }

    void OnDestroy()
    {
        // The identity check stops a non-singleton instance from clearing the reference held by
        // the live one when it is destroyed.
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// Change state Serve Select
    /// </summary>
    /// <param name="_attackTeam">Attack team</param>
    public void ChangeStateServeSelect(TEAM _attackTeam)
    {
        // The attack team is stored before the state change, so whatever runs on entering
        // eServeSelect reads the new team.
        InGameManager.instance.SetAttackTeam(_attackTeam);
        InGameManager.instance.ChangeState(InGameManager.State.eServeSelect);
    }

    /// <summary>
    /// Change state Serve
    /// </summary>
    /// <param name="_attackTeam">Attack team</param>
    public void ChangeStateServe(TEAM _attackTeam, int player_slot, List<CharacterChange> _pvpChangeList = null)
    {
        // Each pending change is appended to InGameManager's own list. When the caller empties its
        // list afterwards, the entries already added there stay.
        string changeListInfo =string.Empty;

        if (_pvpChangeList !=null)
        {
            _pvpChangeList.ForEach(s => {
                InGameManager.instance.pvpChangeList.Add(s);
                changeListInfo += "{" + s.teamSide + s.playerSlot + s.char_id + "}";
            });
        }

        // Team and player are set before entering eServe so the serve state reads the current
        // values.
        InGameManager.instance.SetAttackTeam(_attackTeam);
        InGameManager.instance.SetAttackPlayer(player_slot);
        InGameManager.instance.ChangeState(InGameManager.State.eServe);
    }

    /// <summary>
    /// Change state Pingpong
    /// </summary>
    /// <param name="attackCmd">Attack cmd</param>
    public void ChangeStatePingpong(ReqUserAttack attackCmd)
    {
        // After a stroke that keeps the rally going, the side that receives the ball becomes the
        // attack team.
        TEAM attackTeam = Team.GetOther(attackCmd.team);
        InGameManager.instance.SetAttackTeam(attackTeam);
        InGameManager.instance.ChangeState(InGameManager.State.ePingpong);
    }

    /// <summary>
    /// Change state Add Score
    /// </summary>
    /// <param name="_winningTeam">Winning team</param>
    /// <param name="teamScoreA">TeamA score</param>
    /// <param name="teamScoreB">TeamB score</param>
    public void ChangeStateAddScore(TEAM _winningTeam, int teamScoreA, int teamScoreB)
    {
        // Only the named team's score is written. For example, with team B and scores 2 and 3,
        // teamScore[B] becomes 3 and A's entry is left as it was.
        int teamScore = _winningTeam == TEAM.A ? teamScoreA : teamScoreB;
        InGameManager.instance.teamScore[_winningTeam] = teamScore;
        InGameManager.instance.successTeam = _winningTeam;
        InGameManager.instance.ChangeState(InGameManager.State.eAddScore);
    }

    /// <summary>
    /// Change state Game End
    /// </summary>
    /// <param name="_winningTeam">Winning team</param>
    /// <param name="teamScoreA">TeamA score</param>
    /// <param name="teamScoreB">TeamB score</param>
    public void ChangeStateGameEnd(TEAM _winningTeam, int teamScoreA, int teamScoreB)
    {
        // Same score pick as ChangeStateAddScore, but the state goes to eGameEnd.
        int teamScore = _winningTeam == TEAM.A ? teamScoreA : teamScoreB;
        InGameManager.instance.teamScore[_winningTeam] = teamScore;
        InGameManager.instance.successTeam = _winningTeam;
        InGameManager.instance.ChangeState(InGameManager.State.eGameEnd);
    }

    //========================================================================================
    
    /// <summary>
    /// Command to tell the server to start the game
    /// </summary>
    public void CmdGameReady()
    {
        // Every Cmd and Event method below looks up the current game type first, so a missing
        // entry is skipped instead of throwing KeyNotFoundException.
        if (cmdReady.ContainsKey(GameManager.instance.gameType))
        {
            cmdReady[GameManager.instance.gameType]();
        }
    }

    /// <summary>
    /// Command to inform that select
    /// </summary>
    public void CmdServeSelect()
    {
        if (cmdServeSelect.ContainsKey(GameManager.instance.gameType))
        {
            cmdServeSelect[GameManager.instance.gameType]();
        }
    }

    /// <summary>
    /// Command to notify attack
    /// </summary>
    public void CmdAttack(ReqUserAttack attackCmd)
    {
        if (cmdAttack.ContainsKey(GameManager.instance.gameType))
        {
            cmdAttack[GameManager.instance.gameType](attackCmd);
        }
    }

    /// <summary>
    /// Command notice result
    /// </summary>
    public void CmdResult()
    {
        if (cmdResult.ContainsKey(GameManager.instance.gameType))
        {
            cmdResult[GameManager.instance.gameType]();
        }
    }

    /// <summary>
    /// Event for adding scores
    /// </summary>
    public void EventAddScore()
    {
        if (eventAddScore.ContainsKey(GameManager.instance.gameType))
        {
            eventAddScore[GameManager.instance.gameType]();
        }
    }

    /// <summary>
    /// Event for end
    /// </summary>
    public void EventEnd(ClientPlayer activePlayer)
    {
        if (eventEnd.ContainsKey(GameManager.instance.gameType))
        {
            eventEnd[GameManager.instance.gameType](activePlayer);
        }
    }

    /// <summary>
    /// Event for input attack before
    /// </summary>
    public void EventInputBefore(ClientPlayer activePlayer)
    {
        if (eventInputBefore.ContainsKey(GameManager.instance.gameType))
        {
            eventInputBefore[GameManager.instance.gameType](activePlayer);
        }
    }

    /// <summary>
    /// Event for input attack after
    /// </summary>
    public void EventInputAfter(ClientPlayer activePlayer)
    {
        if (eventInputAfter.ContainsKey(GameManager.instance.gameType))
        {
            eventInputAfter[GameManager.instance.gameType](activePlayer);
        }
    }

    /// <summary>
    /// Command character change
    /// </summary>
    public void CmdChangeChar(TEAM _teamSide, int player_slot, string changeChar, bool isAdd)
    {
        // A new CharacterChange is built on each call, so queued entries are never shared between
        // calls.
        CharacterChange charChange = new CharacterChange();

        charChange.teamSide = _teamSide;
        charChange.playerSlot = player_slot;
        charChange.char_id = changeChar;
        charChange.isAdd = isAdd;

        if (cmdChangeChar.ContainsKey(GameManager.instance.gameType))
        {
            cmdChangeChar[GameManager.instance.gameType](charChange);
        }
    }

    //========================================================================================
    

    /// <summary>
    /// Attack command to interpret the ball
    /// </summary>
    /// <returns>ReqUserAttack</returns>
    public ReqUserAttack GetAttackCmd()
    {
        // Returns null before any attack has been recorded; otherwise it returns the last recorded
        // attack.
        if (attackActionHistory.Count <= 0)
        {
            return null;
        }
        return attackActionHistory[attackActionHistory.Count-1];
    }

    /// <summary>
    /// Setting up the attack command I
    /// </summary>
    /// <param name="attackCmd">Attack cmd</param>
    public void SetAttackCmd(ReqUserAttack attackCmd)
    {
        // Appends to the history; repeated commands are kept as separate entries.
        attackActionHistory.Add(attackCmd);
    }

    /// <summary>
    /// Set info attack
    /// </summary>
    /// <param name="info">Information</param>
    public void SetAttackPlayerInfo(AttackPlayerInfo info)
    {
        // Attack and defence info carry the same fields, so both go through SetInfo.
        SetInfo(info.team, info.chancePoint, info.player_slot, info.character_slot, info.hp,info.ballspeed);
    }

    /// <summary>
    /// Set info deffence
    /// </summary>
    /// <param name="info">Information</param>
    public void SetDefencePlayerInfo(DefencePlayerInfo info)
    {
        SetInfo(info.team, info.chancePoint, info.player_slot, info.character_slot, info.hp,info.ballspeed);
    }

    /// <summary>
    /// Replaces InGameManager's per-user result list with the given entries. A null list leaves it
    /// empty because the clear comes first.
    /// </summary>
    public void setPlayerResultList(List<GameUserResult> _playerResultList)
    {
        string resultListInfo;

        InGameManager.instance.playerResultList.Clear();

        resultListInfo = string.Empty;
        if (_playerResultList !=null)
        {
            _playerResultList.ForEach(s => {
                InGameManager.instance.playerResultList.Add(s);

                resultListInfo += "{"
                         + s.teamSide
                         + s.playerSlot
                         + " perfect : " + s.judgementCnt.perfectCnt
                         + " great : " + s.judgementCnt.greatCnt
                         + " goodCnt : " + s.judgementCnt.goodCnt
                         + " badCnt : " + s.judgementCnt.badCnt
                         + " failCnt : " + s.judgementCnt.failCnt
                         + " allCnt : " + s.judgementCnt.allCnt
                         + " skillCnt : " + s.judgementCnt.skillCnt
                         + " rallyCnt : " + s.judgementCnt.powerRallyCnt
                         + "}"; ;
            });
        }
    }

    /// <summary>
    /// Same replace-then-fill pattern for the league result list.
    /// </summary>
    public void setPlayerResultList(List<UserLeagueInfo> _playerResultList)
    {
        string resultListInfo;

        InGameManager.instance.leagueResultList.Clear();

        resultListInfo = string.Empty;
        if (_playerResultList !=null)
        {
            _playerResultList.ForEach(s => {
                InGameManager.instance.leagueResultList.Add(s);

                resultListInfo += "{"
                         + s.team
                         + " perfect : " + s.judgementCnt.perfectCnt
                         + " great : " + s.judgementCnt.greatCnt
                         + " goodCnt : " + s.judgementCnt.goodCnt
                         + " badCnt : " + s.judgementCnt.badCnt
                         + " failCnt : " + s.judgementCnt.failCnt
                         + " allCnt : " + s.judgementCnt.allCnt
                         + " skillCnt : " + s.judgementCnt.skillCnt
                         + " rallyCnt : " + s.judgementCnt.powerRallyCnt
                         + "}"; ;
            });
        }
    }

    /// <summary>
    /// Builds one result per member of every team. Members of the team passed in get their win
    /// streak raised by one, for example from 4 to 5, and everyone else is reset to 0.
    /// </summary>
    public List<GameUserResult> calcGameResult(TEAM pWinTeam)
    {
        Dictionary<TEAM, Team> teams = GameManager.instance.team;

        List<GameUserResult> resultList = new List<GameUserResult>();

        foreach (Team team in teams.Values)
        {
            foreach (ClientPlayer player in team.members)
            {
                GameUserResult gaResult = new GameUserResult();

                gaResult.teamSide = team.teamSide;
                gaResult.playerSlot = player.slot;
                gaResult.judgementCnt = player.judgementCnt;

                if (team.teamSide == pWinTeam)
                {
                    gaResult.chainVictory = player.playerInfo.chain_victory + 1;
                }
                else
                {
                    gaResult.chainVictory = 0;
                }

                // Gold, purchase amount, experience and fans are all set to zero here. Tier is
                // copied from the player's level.
                gaResult.addGold = 0;
                gaResult.resultGold.buy_amount = 0;
                gaResult.exp = 0;
                gaResult.tier = player.playerInfo.level;

                gaResult.addFan = 0;

                resultList.Add(gaResult);
            }
        }

        return resultList;
    }

    /// <summary>
    /// One league entry per member of every team, carrying that player's judgement, offence and
    /// defence stroke counts and player info.
    /// </summary>
    public List<UserLeagueInfo> calcLeagueGameResult(TEAM pWinTeam)
    {
        Dictionary<TEAM, Team> teams = GameManager.instance.team;

        List<UserLeagueInfo> resultList = new List<UserLeagueInfo>();

        foreach (Team team in teams.Values)
        {
            foreach (ClientPlayer player in team.members)
            {
                UserLeagueInfo gaResult = new UserLeagueInfo();
                // The team side is stored as its integer enum value.
                gaResult.team = (int)team.teamSide;
                gaResult.judgementCnt = player.judgementCnt;
                gaResult.playerInfo = player.playerInfo;
                gaResult.offenseStrokeCnt = player.offenseCnt;
                gaResult.defenseStrokeCnt = player.defenseCnt;
                resultList.Add(gaResult);
            }
        }

        return resultList;
    }

    /// <summary>
    /// Updates the stroke statistics for the attacker and for the active player on the other side.
    /// Either player may be missing; a null player is skipped.
    /// </summary>
    public void CalcJudgementCnt(ReqUserAttack attackCmd)
    {
        Dictionary<TEAM, Team> teams = GameManager.instance.team;

        TEAM oTeam = Team.GetOther(attackCmd.team);

        PlayerBase attackPlayer = teams[attackCmd.team].GetActiveCPlayer();
        PlayerBase defensePlayer = teams[oTeam].GetActiveCPlayer();

        if (attackPlayer != null)
        {
            // A command with seq 0 adds no judgement count, though it still counts toward skill,
            // rally and attack totals.
            if (attackCmd.seq != 0)
            {
                attackPlayer.addJudgementCnt(attackCmd.judge);
            }
            // A negative isSkillIndex means no skill was used, so the flag passed is false.
            attackPlayer.addskillCnt(attackCmd.isSkillIndex >= 0);
            if (attackCmd.attack_pattern == ATTACK_PATTERN.RALLY)
            {
                attackPlayer.addRallyCnt(attackCmd.attack_pattern);
            }
            // The judge value is passed for two parameters of addAttackCnt.
            attackPlayer.addAttackCnt(attackCmd.judge, attackCmd.judge, attackCmd.attack_pattern, attackCmd.judge_direction, attackCmd.isSkillIndex, attackCmd.ball_ratio);
        }
        if (defensePlayer != null)
        {
            // The defender is credited with facing this stroke's judge, pattern and skill.
            defensePlayer.addDefenseCnt(attackCmd.judge, attackCmd.attack_pattern, attackCmd.isSkillIndex);
        }
    }

    /// <summary>
    /// Writes chance point and current ball speed to the team, then the HP of one character of the
    /// player in the given slot. A slot with no matching member leaves the HP untouched.
    /// </summary>
    private void SetInfo(TEAM teamSide, float chancePoint, int player_slot, int character_slot, float hp, float ballspeed)
    {
        Dictionary<TEAM, Team> teams = GameManager.instance.team;

        teams[teamSide].chancePoint = chancePoint;
        teams[teamSide].ballspeed_now = ballspeed;

        ClientPlayer player = teams[teamSide].members.Find(s => s.slot == player_slot) as ClientPlayer;
        if (player != null)
        {
            // character_slot indexes charsInstances directly, so it must be in range for that
            // player.
            player.charsInstances[character_slot].health = hp;

            float initialHp = player.charsInstances[character_slot].controller.calculateStat.health;
            // Max health is clamped to at least 1 so the ratio below never divides by zero.
            initialHp = Mathf.Max(initialHp, 1);
            // Low health means at or below 40% of max. For example, 200 of 500 gives 0.4, which
            // turns the effect on; 201 of 500 does not.
            bool isLowHealth = (hp / initialHp) <= 0.4f;
            player.charsInstances[character_slot].SetTriggerEffect(isLowHealth);
        }
    }

    /// <summary>
    /// Compares the two active characters' synastry with the own team's character first, so the
    /// sign of the result is read from the own side's view.
    /// </summary>
    private int SetTeamInfo(Team teamA, Team teamB)
    {
        Character charA = teamA.GetActiveCPlayer().GetActiveChar();
        Character charB = teamB.GetActiveCPlayer().GetActiveChar();
        if (teamA.isMyTeam)
        {
            return GameUtil.WinSynastry(charA.synastry, charB.synastry);
        }
        else
        {
            return GameUtil.WinSynastry(charB.synastry, charA.synastry);
        }
    }

    /// <summary>
    /// Picks the serving side for PVE and league from the synastry result or a random roll.
    /// </summary>
    private TEAM SetServeSelectAttackTeam()
    {
        TEAM attackTeam = TEAM.DEFAULT;

        Dictionary<TEAM, Team> teams = GameManager.instance.team;

        int resultSynastry = SetTeamInfo(teams[TEAM.A], teams[TEAM.B]);

        bool fiftyFifty = false;

        // Random.Range with ints returns 0 to 99, so values 51 to 99 pass: 49 chances in 100.
        fiftyFifty = UnityEngine.Random.Range(0, 100) > 50;

        if (resultSynastry > 0 || fiftyFifty)
        {
            // The own side attacks first when its synastry wins (result > 0) or when the coin flip
            // succeeds.
            attackTeam = teams[TEAM.A].isMyTeam ? TEAM.A : TEAM.B;
        }
        else
        {
            // The other side serves only when the synastry result is not positive and the roll
            // fails.
            attackTeam = teams[TEAM.A].isMyTeam ? TEAM.B : TEAM.A;
        }

        return attackTeam;
    }

    /// <summary>
    /// Tutorial serve choice, read from each active player's current scripted attack.
    /// </summary>
    private TEAM SetSeveSelectAttackTeamData()
    {
        Team teamA = GameManager.instance.team[TEAM.A];
        Team teamB = GameManager.instance.team[TEAM.B];

        // Both teams need an active player with a current scripted attack, or this line fails.
        int sequenceA = teamA.GetActiveCPlayer().remoteAttacks_now.attackInfo.seq;
        int sequenceB = teamB.GetActiveCPlayer().remoteAttacks_now.attackInfo.seq;

        // Whichever side's scripted attack has the lower seq serves. Equal seq values fall to B.
        return sequenceA < sequenceB ? TEAM.A : TEAM.B;
    }

    /// <summary>
    /// Builds attack and defence info from the attacker's scripted data, then writes it through
    /// SetInfo.
    /// </summary>
    private void SetPlayerInfoData(TEAM _attackTeam)
    {
        Team attackTeam = GameManager.instance.team[_attackTeam];
        Team defenceTeam = GameManager.instance.team[Team.GetOther(_attackTeam)];

        ClientPlayer attackPlayer = attackTeam.GetActiveCPlayer();
        ClientPlayer defencePlayer = defenceTeam.GetActiveCPlayer();

        AttackPlayerInfo attackPlayerInfo = new AttackPlayerInfo();
        DefencePlayerInfo defencePlayerInfo = new DefencePlayerInfo();

        attackPlayerInfo.team = attackPlayer.remoteAttacks_now.attackPlayerInfo.team;
        attackPlayerInfo.player_slot = attackPlayer.remoteAttacks_now.attackPlayerInfo.player_slot;
        attackPlayerInfo.character_slot = attackPlayer.remoteAttacks_now.attackPlayerInfo.character_slot;
        // The scripted HP is a percentage of max health. For example, a max of 800 and a value of
        // 50 give 800 * 50 * 0.01 = 400.
        attackPlayerInfo.hp = (attackPlayer.GetActiveChar().controller.calculateStat.health) * attackPlayer.remoteAttacks_now.attackPlayerInfo.hp * 0.01f;
        attackPlayerInfo.chancePoint = attackPlayer.remoteAttacks_now.attackPlayerInfo.chancePoint;
        attackPlayerInfo.ballspeed = attackPlayer.remoteAttacks_now.attackPlayerInfo.ballspeed;

        defencePlayerInfo.team = attackPlayer.remoteAttacks_now.defencePlayerInfo.team;
        defencePlayerInfo.player_slot = attackPlayer.remoteAttacks_now.defencePlayerInfo.player_slot;
        defencePlayerInfo.character_slot = attackPlayer.remoteAttacks_now.defencePlayerInfo.character_slot;
        // Defence HP uses the defender's own max health but the percentage from the attacker's
        // scripted data.
        defencePlayerInfo.hp = (defencePlayer.GetActiveChar().controller.calculateStat.health) * attackPlayer.remoteAttacks_now.defencePlayerInfo.hp * 0.01f;
        defencePlayerInfo.chancePoint = attackPlayer.remoteAttacks_now.defencePlayerInfo.chancePoint;
        defencePlayerInfo.ballspeed = attackPlayer.remoteAttacks_now.defencePlayerInfo.ballspeed;

        // Attack info is written first. If both point to the same team, the defence values written
        // second win for chance point and ball speed.
        SetAttackPlayerInfo(attackPlayerInfo);
        SetDefencePlayerInfo(defencePlayerInfo);
    }

    public bool IsGameEnd(out TEAM successTeam)
    {
        // The out parameter is set by the conditions check whether or not it reports the end.
        if (GameManager.instance.conditions.Sum(out successTeam))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resolves a PVE stroke. It runs the common judgement first, then reports health and stroke
    /// conditions, applies the opponent-side victory check, and finally chooses between rally,
    /// point and game end.
    /// </summary>
    void CmdAttackPVE(ReqUserAttack attackCmd)
    {
        // CommonAttackProcess runs first, so the uuid, history and refreshed HP are all in place
        // before the health conditions below are read.
        TEAM victoryTeam = CommonAttackProcess(attackCmd);
        // This side is the attacker's opponent. It is used only to find the defending team.
        TEAM loserTeam = Team.GetOther(attackCmd.team);        
        
        Team attackTeam = GameManager.instance.team[attackCmd.team];
        Team defenseTeam = GameManager.instance.team[loserTeam];

        ClientPlayer attackPlayer = attackTeam.GetActiveCPlayer();
        ClientPlayer defensePlayer = defenseTeam.GetActiveCPlayer();

        {
            // minHp starts at 100, so the reported value is the lowest character health capped at
            // 100. For example, healths 250, 80 and 300 report 80, while 250 and 300 report 100.
            List<float> hpList = attackPlayer.GetAllCharHealth();
            float minHp = 100f; string attackhealth = string.Empty;
            hpList.ForEach(x => {
                minHp = Mathf.Min(minHp, x);
                attackhealth += x + ":";
            });

            ConditionValue.onConditionValue("ConditionHealth", attackTeam.teamSide.ToString(),minHp);
        }


        {
            List<float> hpList = defensePlayer.GetAllCharHealth();
            float minHp = 100f;  string deffensehealth = string.Empty;
            hpList.ForEach(x => {
                minHp = Mathf.Min(minHp, x);
                deffensehealth += x + ":";
            });
            ConditionValue.onConditionValue("ConditionHealth", defenseTeam.teamSide.ToString(), minHp);

        }

        // Direction, judge and skill conditions are reported only for strokes made by this
        // client's own side.
        if (GameManager.instance.GetMyTeamSide() == attackCmd.team)
        {
            ConditionValue.onConditionValue("DirectionChange", attackCmd.ball_position.ToString());

            // seq 0 strokes are left out of the judge count, matching CalcJudgementCnt.
            if (attackCmd.seq > 0)
            {
                ConditionValue.onConditionValue("ConditionJudgeCount", attackCmd.judge.ToString());
            }
            
            // A normal skill reports the judge direction, and a leader skill reports a separate
            // fixed key. A stroke with both reports twice.
            if (attackCmd.isSkillIndex >= 0)
            {
                ConditionValue.onConditionValue("ConditionSkillCount", attackCmd.judge_direction.ToString());
            }

            if (attackCmd.isLeaderSkillAttack)
            {
                ConditionValue.onConditionValue("ConditionSkillCount", "leaderSkill");
            }
        }

        bool bVictoryCheck = false;
        // For strokes by the other side, the conditions check may turn the stroke into a late fail
        // and name the victory team.
        victoryTeam = VictoryJudgement(victoryTeam, attackCmd, out bVictoryCheck);

        if (victoryTeam == TEAM.DEFAULT)
        {
            InGameManager.instance.ShowLiveGoal(false, false);
            ChangeStatePingpong(attackCmd);
        }
        else
        {
            Dictionary<TEAM, Team> teamInfoList = GameManager.instance.team;

            // When the victory came from the conditions check, no point is added, so the score
            // stays where it was.
            if (bVictoryCheck == false)
            {
                teamInfoList[victoryTeam].teamScore++;
                ConditionValue.onConditionValue("ConditionAddScore", victoryTeam.ToString(), teamInfoList[victoryTeam].teamScore);
            }
            TEAM successTeam;
            
            // Game end is decided by the conditions check, not by a score threshold, and it may
            // name a different winning team than the point winner.
            if (IsGameEnd(out successTeam))
            {
                victoryTeam = successTeam;
                List<GameUserResult> resultList = calcGameResult(victoryTeam);
                setPlayerResultList(resultList);
                ChangeStateGameEnd(victoryTeam, teamInfoList[TEAM.A].teamScore, teamInfoList[TEAM.B].teamScore);
            }
            else
            {
                AddBenchPlayerHealth();
                ChangeStateAddScore(victoryTeam, teamInfoList[TEAM.A].teamScore, teamInfoList[TEAM.B].teamScore);
            }
        }


    }

    TEAM CommonAttackProcess(ReqUserAttack attackCmd)
    {

        // The uuid is stamped before judgement, so Judgement already sees this stroke's number.
        attackCmd.uuid = totalStroke++;

        //After validity judgment processing
        TEAM victortTeam = Singleton<GameInstance>.instance.Judgement(attackCmd,GameManager.instance.team);

        // Player info is rebuilt from the current team and character state and then written back
        // through SetInfo, which also refreshes the low-health effect.
        AttackPlayerInfo attackPlayerInfo = new AttackPlayerInfo();
        DefencePlayerInfo defencePlayerInfo = new DefencePlayerInfo();

        TEAM defenceTeamSide = Team.GetOther(attackCmd.team);
        Team attackTeam = GameManager.instance.team[attackCmd.team];
        Team defenceTeam = GameManager.instance.team[defenceTeamSide];

        ClientPlayer attackPlayer = attackTeam.GetActiveCPlayer();
        ClientPlayer defencePlayer = defenceTeam.GetActiveCPlayer();

        attackPlayerInfo.team = attackCmd.team;        
        attackPlayerInfo.player_slot = attackCmd.slot;
        attackPlayerInfo.character_slot = attackPlayer.activeCharIdx;
        attackPlayerInfo.hp = attackPlayer.GetActiveChar().health;
        attackPlayerInfo.chancePoint = attackTeam.chancePoint;
        attackPlayerInfo.ballspeed = attackTeam.ballspeed_now;

        defencePlayerInfo.team = defenceTeamSide;
        // The defender's slot comes from the team's active player index, while the attacker's slot
        // comes from the command.
        defencePlayerInfo.player_slot = defenceTeam.GetActivePlayerIdx();
        defencePlayerInfo.character_slot = defencePlayer.activeCharIdx;
        defencePlayerInfo.hp = defencePlayer.GetActiveChar().health;
        defencePlayerInfo.chancePoint = defenceTeam.chancePoint;
        defencePlayerInfo.ballspeed = defenceTeam.ballspeed_now;

        // The command is added to history only after judgement has run.
        SetAttackCmd(attackCmd);
        SetAttackPlayerInfo(attackPlayerInfo);
        SetDefencePlayerInfo(defencePlayerInfo);


        return victortTeam;
    }

    /// <summary>
    /// Scripted tutorial resolution. A FAIL judge gives the point to the side opposite the
    /// attacker, and any other judge keeps the rally going (DEFAULT).
    /// </summary>
    TEAM DataAttackProcess(ReqUserAttack attackCmd)
    {
        TEAM victortTeam = attackCmd.judge == JUDGEMENT.FAIL ? Team.GetOther(attackCmd.team) : TEAM.DEFAULT;

        // Adds the stroke to GameInstance's attack list and updates the stroke statistics before
        // the scripted player info is applied.
        Singleton<GameInstance>.instance.userAtackList.Add(attackCmd);
        CalcJudgementCnt(attackCmd);

        AttackPlayerInfo attackPlayerInfo = new AttackPlayerInfo();
        DefencePlayerInfo defencePlayerInfo = new DefencePlayerInfo();

        TEAM defenceTeamSide = Team.GetOther(attackCmd.team);
        Team attackTeam = GameManager.instance.team[attackCmd.team];
        Team defenceTeam = GameManager.instance.team[defenceTeamSide];

        ClientPlayer attackPlayer = attackTeam.GetActiveCPlayer();
        ClientPlayer defencePlayer = defenceTeam.GetActiveCPlayer();

        attackPlayerInfo.team = attackPlayer.remoteAttacks_now.attackPlayerInfo.team;
        attackPlayerInfo.player_slot = attackPlayer.remoteAttacks_now.attackPlayerInfo.player_slot;
        attackPlayerInfo.character_slot = attackPlayer.remoteAttacks_now.attackPlayerInfo.character_slot;
        // HP is the percentage from scripted data times max health, as in SetPlayerInfoData.
        attackPlayerInfo.hp = (attackPlayer.GetActiveChar().controller.calculateStat.health) * attackPlayer.remoteAttacks_now.attackPlayerInfo.hp * 0.01f;
        attackPlayerInfo.chancePoint = attackPlayer.remoteAttacks_now.attackPlayerInfo.chancePoint;
        attackPlayerInfo.ballspeed = attackPlayer.remoteAttacks_now.attackPlayerInfo.ballspeed;

        defencePlayerInfo.team = attackPlayer.remoteAttacks_now.defencePlayerInfo.team;
        defencePlayerInfo.player_slot = attackPlayer.remoteAttacks_now.defencePlayerInfo.player_slot;
        defencePlayerInfo.character_slot = attackPlayer.remoteAttacks_now.defencePlayerInfo.character_slot;
        defencePlayerInfo.hp = (defencePlayer.GetActiveChar().controller.calculateStat.health) * attackPlayer.remoteAttacks_now.defencePlayerInfo.hp * 0.01f;
        defencePlayerInfo.chancePoint = attackPlayer.remoteAttacks_now.defencePlayerInfo.chancePoint;
        defencePlayerInfo.ballspeed = attackPlayer.remoteAttacks_now.defencePlayerInfo.ballspeed;

        // Records the stroke and applies the scripted info in the same order as
        // CommonAttackProcess.
        SetAttackCmd(attackCmd);
        SetAttackPlayerInfo(attackPlayerInfo);
        SetDefencePlayerInfo(defencePlayerInfo);

        Broad2CastAttack attackCmd1 = attackPlayer.remoteAttacks_pop;

        return victortTeam;
    }

    void CommonStateServeProcess()
    {
        // The next serve goes to the success team stored by the last add-score state, with the
        // stored attack player index.
        TEAM _attackTeam = InGameManager.instance.GetSuccessTeam();
        int player_slot = InGameManager.instance.GetAttackPlayer();

        Dictionary<TEAM, Team> teamInfoList = GameManager.instance.team;
        // Each team's score-result state is reset before the serve begins.
        foreach (var item in teamInfoList)
        {
            item.Value.ScoreResultCompleteInit();
        }
        InGameManager.instance.ShowLiveGoal(false, false);
        // The queued changes are handed over with the serve. The clear must come after this call,
        // or no change would reach InGameManager.
        ChangeStateServe(_attackTeam, player_slot, pvpChangeList);

        // Clearing this list does not touch the entries already added to InGameManager's list.
        pvpChangeList.Clear();
    }

    /// <summary>
    /// Same steps as CommonStateServeProcess.
    /// </summary>
    void DataStateServeProcess()
    {
        TEAM _attackTeam = InGameManager.instance.GetSuccessTeam();
        int player_slot = InGameManager.instance.GetAttackPlayer();
        Dictionary<TEAM, Team> teamInfoList = GameManager.instance.team;
        foreach (var item in teamInfoList)
        {
            item.Value.ScoreResultCompleteInit();
        }
        InGameManager.instance.ShowLiveGoal(false, false);
        ChangeStateServe(_attackTeam, player_slot, pvpChangeList);

        pvpChangeList.Clear();
    }

    void CommonCharChangeProcess(CharacterChange charChange)
    {
        // Adding replaces any queued change for that side. For example, two adds for team A leave
        // only the second one.
        if (charChange.isAdd)
        {
            pvpChangeList.RemoveAll(x => x.teamSide == charChange.teamSide);
            pvpChangeList.Add(charChange);
        }
        else
        {
            // A remove request drops the queued change for that side, if there is one.
            pvpChangeList.RemoveAll(x => x.teamSide == charChange.teamSide);
        }
    }

    void LateUpdate()
    {
        // Mathf.Abs makes the check work even if gamePingTime is ahead of the current time.
        // Unscaled time keeps pings going while the time scale is 0.
        bool isPingCheckTime = Mathf.Abs(UnityEngine.Time.unscaledTime - gamePingTime) > GlobalVariable.pingMaxTime ? true : false;
        if (isPingCheckTime)
        {
            // The timer resets for every game type, but only PVP sends the ping request.
            gamePingTime = UnityEngine.Time.unscaledTime;
            if (GameManager.instance.gameType == GAME_TYPE.PVP)
            {
                UnetManager.instance.ReqPingCheck();
            }
        }
    }

    void CheckElement()
    {
        Dictionary<TEAM, Team> teams = GameManager.instance.team;
        // Each team needs an active player and an active character with data rows for their ids.
        Character characterA = teams[TEAM.A].GetActiveCPlayer().GetActiveChar();
        Character characterB = teams[TEAM.B].GetActiveCPlayer().GetActiveChar();

        Data_CharacterInfo infoA = DataManager.Instance.GetData<Data_CharacterInfo>(characterA.char_Id);
        Data_CharacterInfo infoB = DataManager.Instance.GetData<Data_CharacterInfo>(characterB.char_Id);

        // Reports the element of this client's own side: A's character when A is the own team,
        // otherwise B's.
        ConditionValue.onConditionValue("ConditionElement", teams[TEAM.A].isMyTeam? infoA.element : infoB.element);
    }
    void CheckCharacter()
    {
        Team team = GameManager.instance.GetMyTeam();

        ClientPlayer player = team.GetActiveCPlayer();

        // The if without braces covers only the ForEach, so a missing active player reports
        // nothing.
        if(player != null)
        player.playerInfo.equip_characters.ForEach(s => {
            ConditionValue.onConditionValue("ConditionCharacter", s.char_id);
        });
    }
    /// <summary>
    /// Only strokes by the other side are checked. If the conditions check reports an end, the
    /// stroke is marked as a late fail and bVictoryCheck tells the caller not to add a point.
    /// </summary>
    TEAM VictoryJudgement(TEAM _winningTeam, ReqUserAttack attackCmd ,out bool bVictoryCheck)
    {
        TEAM victoryTeam = _winningTeam;
        bVictoryCheck = false;

        // For own-side strokes, the team passed in is returned unchanged.
        if (GameManager.instance.GetMyTeamSide() != attackCmd.team)
        {
            // The out argument overwrites victoryTeam even when the check returns false.
            if (GameManager.instance.conditions.Sum(out victoryTeam))
            {
                attackCmd.judge = JUDGEMENT.FAIL;
                attackCmd.fail_reason = JUDGEMENT_FAIL.LATE;
                bVictoryCheck = true;
            }
            else
            {
                // Restores the passed-in team after the out parameter replaced it, so a negative
                // check leaves the judgement result as it was.
                victoryTeam = _winningTeam;
            }
        }

        return victoryTeam;
    }

    //인게임 공격시 잘림여부에 상관없이 이전까지 하고 있던 연출(서브,리턴 )을 마치고 경기 진행을 위해 벤치 캐릭터들 회복
    public void AddBenchPlayerHealth()
    {
        // Each team's members list is indexed with that side's player index, which must be in
        // range for that team.
        int myPlayerIdx = GameManager.instance.GetMyPlayerIdx();
        Team myTeam = GameManager.instance.GetMyTeam();

        myTeam.members[myPlayerIdx].AddBenchPlayerHealth();

        int otherPlayerIdx= GameManager.instance.GetOtherPlayerIdx();
        Team otherTeam = GameManager.instance.GetOtherTeam();

        otherTeam.members[otherPlayerIdx].AddBenchPlayerHealth();
    }
}
