/*
 * Keeps the server-side state of one two-team match in a lazily created shared object: the play
 * state, the serving side, the match and stage numbers, both teams and a list of queued character
 * swaps. Callers poll the check methods to move curState from LOADING, set by init, to
 * SERVE_SELECT once every player is ready, then to SERVE once every serve choice is in. After a
 * scoring round, ScoreResultCompleteInit sets SERVE again and applies and empties the queued
 * swaps. CalcServeSelect settles the first serve from the elements of the two active characters,
 * and calcGameResult turns each player's judgement counts into gold, fan, experience and tier.
 * Most methods read and write through instance rather than this.
 */
using Network.Packet;
using Network.Protocols;
using System.Collections.Generic;
using UnityEngine;


public class ServerGameManager
{
	/// <summary>
	/// Assigned only by the instance getter, so the same object and its state carry over until the
	/// process ends; init resets only curState and serveTeam.
	/// </summary>
	private static ServerGameManager m_instance = null;

	/// <summary>
	/// Queued swaps keyed by team side and player slot; AddCharacterChange never adds a second
	/// entry for the same key.
	/// </summary>
	public List<CharacterChange> changeList;
    /// <summary>
    /// The constructor fills this with entries for TEAM.A and TEAM.B, which lets the direct indexer
    /// lookups in ScoreResultCompleteInit and calcGameResult succeed.
    /// </summary>
    public Dictionary<TEAM, Team> team;

    public ServerGameManager()
    {
        changeList = new List<CharacterChange>();

        Dictionary<TEAM, Team> dTmp = new Dictionary<TEAM, Team>();
        dTmp.Add(TEAM.A, new Team() { teamSide = TEAM.A });
        dTmp.Add(TEAM.B, new Team() { teamSide = TEAM.B });

        team = dTmp;
    }

    /// <summary>
    /// Created on first read; every later read returns that same object.
    /// </summary>
    public static ServerGameManager instance
    {
        get
        {
            if(null == m_instance)
            {
                m_instance = new ServerGameManager();
            }
            return m_instance;
        }
    }

    #region game_Field
    public GAME_PLAY_STATE curState { get; set; }
    public TEAM serveTeam { get; set; }

    public long pvp_seq { get; set; }
    public int stage { get; set; }


    /// <summary>
    /// Scores, players and queued swaps are left as they are; only the play state and the serving
    /// side are reset.
    /// </summary>
    public void init()
    {
        instance.curState = GAME_PLAY_STATE.LOADING;
        instance.serveTeam = TEAM.A;
    }

    public void ScoreResultCompleteInit()
    {
        instance.curState = GAME_PLAY_STATE.SERVE;
        // A swap whose slot matches no player, or whose char_id matches no equipped character,
        // leaves sp or tmp null and the call throws before the list is cleared.
        foreach (CharacterChange cc in instance.changeList)
        {
            ServerPlayer sp = instance.team[cc.teamSide].members.Find(x => x.slot == cc.playerSlot) as ServerPlayer;
            CharacterInfo_Detail tmp = sp.playerInfo.equip_characters.Find(x => x.char_id.Equals(cc.char_id));

            sp.SetActiveCharIdx(tmp.slot);
        }

        // Emptied after all swaps are applied and before the team resets, so the next round starts
        // with nothing queued.
        instance.changeList.Clear();

        foreach (Team team in instance.team.Values)
        {
            team.ScoreResultCompleteInit();
        }
    }

    /// <summary>
    /// 모든 인원 게임 준비 완료 확인
    /// </summary>
    /// <returns></returns>
    public bool AllReadyCheck()
    {
        // Returns false at the first player who is not ready and changes nothing; with no members
        // on either team the check passes.
        foreach (Team team in instance.team.Values)
        {
            foreach (ServerPlayer player in team.members)
            {
                if (!player.isGameReady)
                    return false;
            }
        }

        // Reached only when every player is ready; each call that passes sets the state and builds
        // every player's characters again.
        instance.curState = GAME_PLAY_STATE.SERVE_SELECT;

        foreach (Team team in instance.team.Values)
        {
            foreach (ServerPlayer player in team.members)
            {
                player.BuildCharacters();
            }
        }

        return true;
    }

    /// <summary>
    /// 서브권 획득 확인 DEFAULT는 누구도 서브권을 획득 못한 경우
    /// 해서 팀을 리턴
    /// </summary>
    /// <returns></returns>
    public TEAM CalcServeSelect()
    {
        // Compares the active character of each team's active player; if either id is null,
        // neither side wins the serve.
        Team tmpATeam, tmpBTeam;

        if (team.TryGetValue(TEAM.A, out tmpATeam) &&
            team.TryGetValue(TEAM.B,out tmpBTeam))
        {
            string ACharID = tmpATeam.GetActiveSPlayer().GetActiveCharId();
            string BCharID = tmpBTeam.GetActiveSPlayer().GetActiveCharId();

            if (ACharID == null || BCharID == null)
                return TEAM.DEFAULT;

            // Element names come from the character data table; scissor beats paper, paper beats
            // rock and rock beats scissor.
            Data_CharacterInfo ACharInfo = DataManager.Instance.GetData<Data_CharacterInfo>(ACharID);
            Data_CharacterInfo BCharInfo = DataManager.Instance.GetData<Data_CharacterInfo>(BCharID);
            ///////////////////////////////////////////////
            // 가위바위보 계산
            ///////////////////////////////////////////////
            // 같은 속성
            if (ACharInfo.element.Equals(BCharInfo.element))
            {
                // Range(0, 2) with ints yields 0 or 1, so A and B are picked with even odds.
                int rNum = UnityEngine.Random.Range(0, 2);
                return rNum == 1 ? TEAM.A : TEAM.B;
            }

            // ACharInfo가 가위
            if (ACharInfo.element.Equals("scissor"))
            {
                // 상대가 바위이면 패배
                if (BCharInfo.element.Equals("rock"))
                    return TEAM.B;
                // 상대가 보이면 승리
                if (BCharInfo.element.Equals("paper"))
                    return TEAM.A;
            }
            else if (ACharInfo.element.Equals("rock"))
            {
                // 상대가 보이면 패배
                if (BCharInfo.element.Equals("paper"))
                    return TEAM.B;
                // 상대가 가위이면 승리
                if (BCharInfo.element.Equals("scissor"))
                    return TEAM.A;
            }
            else if (ACharInfo.element.Equals("paper"))
            {
                // 상대가 가위이면 패배
                if (BCharInfo.element.Equals("scissor"))
                    return TEAM.B;
                // 상대가 바위이면 승리
                if (BCharInfo.element.Equals("rock"))
                    return TEAM.A;
            }
            ///////////////////////////////////////////////

        }

        // Also reached when the elements differ and either one is not among the three names the
        // branches test.
        return TEAM.DEFAULT;
    }

    /// <summary>
    /// 서브권 선택 완료 확인
    /// </summary>
    /// <returns></returns>
    public bool AllServeSelectCheck()
    {
        foreach (Team team in instance.team.Values)
        {
            foreach (ServerPlayer player in team.members)
            {
                if (!player.isServeSelectComplete)
                    return false;
            }
        }

        // Set only when every player has finished choosing; a false result leaves the state
        // unchanged.
        instance.curState = GAME_PLAY_STATE.SERVE;

        return true;
    }

    /// <summary>
    /// 현재 계산되고 있는 점수판 완료
    /// </summary>
    /// <returns></returns>
    public bool AllScoreResultComplete()
    {
        // Unlike the other checks, passing changes no state; ScoreResultCompleteInit sets SERVE
        // separately.
        foreach (Team team in instance.team.Values)
        {
            foreach (ServerPlayer player in team.members)
            {
                if (!player.isScoreResultcomplete)
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 현재 팀에 포인트 추가
    /// </summary>
    /// <param name="team"></param>
    public void AddTeamScore(TEAM team)
    {
        // A side with no dictionary entry, such as TEAM.DEFAULT with the constructor's two
        // entries, changes no score.
        Team temp = new Team();

        if (instance.team.TryGetValue(team, out temp))
        {
            temp.teamScore++;
        }
    }

    /// <summary>
    /// 현재 팀 포인트 정보 요청
    /// </summary>
    /// <param name="team"></param>
    /// <returns></returns>
    public int GetTeamScore(TEAM team)
    {
        // Returns 0 for a side with no entry, so a 0 result does not prove the side exists.
        Team temp = new Team();
        if (instance.team.TryGetValue(team, out temp))
        {
            return temp.teamScore;
        }

        return 0;
    }
    #endregion

    #region character_change
    
    public void AddCharacterChange(CharacterChange info)
    {
        // A second request for the same team side and slot overwrites the queued char_id instead
        // of adding another entry.
        CharacterChange temp = instance.changeList.Find(x => (x.teamSide == info.teamSide) && (x.playerSlot == info.playerSlot));
        if (null == temp)
        {
            instance.changeList.Add(info);
        }
        else
        {
            temp.char_id = info.char_id;
        }
    }

    public void CancelCharacterChange(CharacterChange info)
    {
        // A missing entry is ignored; only team side and slot are compared, so info's char_id need
        // not match.
        CharacterChange temp = instance.changeList.Find(x => (x.teamSide == info.teamSide) && (x.playerSlot == info.playerSlot));
        if (null == temp)
        {
            return;
        }

        instance.changeList.Remove(temp);
    }

    public string GetChangeCharInfo()
    {
        // The list is wrapped because JsonUtility serializes objects, not bare lists; the wrapper
        // holds a reference to the live list.
        ChangeCharListJson data = new ChangeCharListJson();
        data.changeList = instance.changeList;

        return JsonUtility.ToJson(data);
    }
    #endregion

    public int calcGameGold(JudgementCnt pJudgeCnt, int pLevel,int pChainVictory)
    {
        int addGold = 0;

        // Takes the first level row whose current_level equals pLevel; if none matches, the [0]
        // index throws.
        Data_Player_LevelInfo levelInfo = DataManager.Instance.GetDataTable<Data_Player_LevelInfo>(x => x.current_level == pLevel)[0];

        // Each judgement count is multiplied by allCnt, its per-level gold rate and 0.0001; the
        // four terms are summed, scaled by 0.6 per chain victory, truncated to int, and Tier_Rev
        // is added. E.g. allCnt 100, perfectCnt 50, Gold_Perfect 20, other counts 0, pChainVictory
        // 2: 100*50*20*0.0001 is about 10, times 1.2 is about 12, plus Tier_Rev. With
        // pChainVictory 0, only Tier_Rev remains.
        addGold = (int)(((pJudgeCnt.allCnt * pJudgeCnt.perfectCnt * levelInfo.Gold_Perfect * 0.0001f) + 
                (pJudgeCnt.allCnt * pJudgeCnt.greatCnt * levelInfo.Gold_Great * 0.0001f) +
                (pJudgeCnt.allCnt * pJudgeCnt.goodCnt * levelInfo.Gold_Good * 0.0001f) +
                (pJudgeCnt.allCnt * pJudgeCnt.badCnt * levelInfo.Gold_Bad * 0.0001f)) *
                (pChainVictory * 0.6)) + levelInfo.Tier_Rev;

        return addGold;
    }
    public int calcWinnerFan(JudgementCnt pJudgeCnt, int pLevel,int pChainVictory)
    {
        int addFan = 0;

        Data_Player_LevelInfo levelInfo = DataManager.Instance.GetDataTable<Data_Player_LevelInfo>(x => x.current_level == pLevel)[0];

        // Same formula as calcGameGold, with the Tier_* rates in place of the Gold_* ones and the
        // same Tier_Rev added.
        addFan = (int)(((pJudgeCnt.allCnt * pJudgeCnt.perfectCnt * levelInfo.Tier_Perfect * 0.0001f) + 
                (pJudgeCnt.allCnt * pJudgeCnt.greatCnt * levelInfo.Tier_Great * 0.0001f) +
                (pJudgeCnt.allCnt * pJudgeCnt.goodCnt * levelInfo.Tier_Good * 0.0001f) +
                (pJudgeCnt.allCnt * pJudgeCnt.badCnt * levelInfo.Tier_Bad * 0.0001f)) *
                (pChainVictory * 0.6)) + levelInfo.Tier_Rev;

        return addFan;
    }
    /// <summary>
    /// Yields 0 for every input, so a losing player's fan and experience do not change here.
    /// </summary>
    public int calcLooserFan(JudgementCnt pJudgeCnt, int pLevel, int pChainVictory)
    {
        int addFan = 0;

        return addFan;
    }

    public string calcGameResult(TEAM pWinTeam)
    {
        string result = null;

        P_PvpResult.Req pvpReq = new P_PvpResult.Req();

        // The request header reads this object's pvp_seq and team, while the per-player loop below
        // reads instance.team.
        pvpReq.pvp_seq = pvp_seq;
        pvpReq.score_A = team[TEAM.A].teamScore;
        pvpReq.score_B = team[TEAM.B].teamScore;
        pvpReq.win_team = (int)pWinTeam;
        pvpReq.play_log = "test";

        ResultInfoJson resultInfo = new ResultInfoJson();

        // Each player of both teams gets one display result and one request entry, built together
        // in the same order.
        foreach(Team team in instance.team.Values)
        {
            foreach(ServerPlayer player in team.members)
            {
                GameUserResult gUserResult = new GameUserResult();
                gUserResult.teamSide = team.teamSide;
                gUserResult.playerSlot = player.slot;
                gUserResult.judgementCnt = player.judgementCnt;
                // Gold is computed for every player, whether the player's side won or lost.
                gUserResult.addGold = calcGameGold(player.judgementCnt,player.playerInfo.level,player.playerInfo.chain_victory);
                if(team.teamSide == pWinTeam)
                {
                    gUserResult.addFan = calcWinnerFan(player.judgementCnt, player.playerInfo.level,player.playerInfo.chain_victory);
                    // Winners extend their streak by one and add their fan to their experience.
                    gUserResult.chainVictory = player.playerInfo.chain_victory + 1;

                    gUserResult.exp = player.playerInfo.exp + gUserResult.addFan;
                }
                else
                {
                    gUserResult.addFan = calcLooserFan(player.judgementCnt, player.playerInfo.level,player.playerInfo.chain_victory);

                    gUserResult.exp = player.playerInfo.exp + gUserResult.addFan;

                    // Experience never goes below 0: the shortfall is added back to addFan. E.g.
                    // exp 10 and addFan -15 give -5, so addFan becomes -10 and exp 0.
                    if (gUserResult.exp < 0)
                    {
                        gUserResult.addFan += (gUserResult.exp * -1);
                        gUserResult.exp = 0;
                    }

                    gUserResult.chainVictory = 0;

                }
                // The tier starts at the current level and moves at most one step per call.
                gUserResult.tier = player.playerInfo.level;

                if (gUserResult.addFan < 0)
                {
                    // Level 1 cannot drop; otherwise the player drops one tier when the new exp is
                    // at or below the previous level row's need_tier_exp.
                    if (player.playerInfo.level != 1)
                    {
                        Data_Player_LevelInfo levelInfo = DataManager.Instance.GetData<Data_Player_LevelInfo>(player.playerInfo.level - 1);
                        if (levelInfo.need_tier_exp >= gUserResult.exp)
                        {
                            gUserResult.tier = player.playerInfo.level - 1;
                        }
                    }
                }
                else if (gUserResult.addFan > 0)
                {
                    // A next_level of 0 blocks promotion. E.g. need_tier_exp 500 with exp rising
                    // from 480 to 520 moves the tier to next_level, while exactly 500 does not.
                    Data_Player_LevelInfo levelInfo = DataManager.Instance.GetData<Data_Player_LevelInfo>(player.playerInfo.level);
                    if (levelInfo.need_tier_exp < gUserResult.exp && levelInfo.next_level != 0)
                    {
                        gUserResult.tier = levelInfo.next_level;
                    }
                }

                // The new values are written back into the player, so a second call would start
                // from the updated exp and level.
                player.playerInfo.exp = gUserResult.exp;
                player.playerInfo.level = gUserResult.tier;

                UserPvpInfo pvpInfo = new UserPvpInfo();

                //team
                pvpInfo.team = (int)team.teamSide;

                pvpInfo.add_fan = gUserResult.addFan;
                
                pvpInfo.add_gold = gUserResult.addGold;

                pvpInfo.playerInfo = player.playerInfo;
                
                pvpInfo.judgementCnt = player.judgementCnt;

                pvpInfo.defenseStrokeCnt = player.defenseCnt;
                
                pvpInfo.offenseStrokeCnt = player.offenseCnt;

                pvpReq.userPvpInfoList.Add(pvpInfo);

                resultInfo.playerResultList.Add(gUserResult);
            }
        }

        // The callback copies the server's per-user results into resultInfo only when the response
        // result is OK.
        Singleton<HTTP_InGame>.instance.serverPvpResult(pvpReq, (pProgress, pRes) =>
        {
            if (ResultType.OK == pRes.result)
            {
                resultInfo.userPvpResultInfoList = pRes.userPvpResultInfoList;
            }
        });

        result = JsonUtility.ToJson(resultInfo);

        return result;
    }
}
