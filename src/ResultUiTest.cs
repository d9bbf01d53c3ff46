/*
 * Builds a fixed victory result for team A and opens the in-game result UI with it. Before that,
 * it initializes the game manager, UI manager and player info in order. Scores, experience, names
 * and levels are fixed test values, while nick and club come from a copy of the stored player
 * info. A live-event table row supplies up to three reward items and resets the win condition.
 * calcTestGameResult makes one entry per team, with experience and tier depending only on the team
 * passed.
 */
using System.Collections.Generic;
using Network.Packet;
using Network.Protocols;
using UnityEngine;

public class ResultUiTest : MonoBehaviour {

    // Use this for initialization
    void Awake () {
        // 전역 객체 초기화.
        Singleton<GameManager>.instance.SingleTonInit();
        UIManager.instance.SingleTonInit();

        // myInfo 초기화.
        Singleton<GameInstance>.instance.MyInfoInit();

        CommonPlayerInfo my_info = new CommonPlayerInfo();
        my_info.BaseCopy(Singleton<GameInstance>.instance.myInfo);

        var param = new InGameResultUiParam();

        TEAM team = TEAM.A;

        param.bWin = true;

        param.myTeam = team;

        // Scores follow team and bWin: with A winning, A gets 5 and B gets 3; with B winning, the
        // reverse.
        param.ScoreA = (team == TEAM.A && param.bWin ? 5 : 3);
        param.ScoreB = (team == TEAM.B && param.bWin ? 5 : 3);

        param.playerName = my_info.nick;
        param.enemyName = "BBB";
        param.playerResultList = this.calcTestGameResult(team);

        param.gameType = GAME_TYPE.PVE;

        param.charCount = 1;

        // Team A gives 2150; any other team gives 3400.
        param.firstexp = (team == TEAM.A ? 2150 : 3400);

        param.live_Id = "live_char_19";
        param.live_addGold = 1234;

        param.playerLevel = 10000;
        param.enemyLevel = 10000;

        param.player_club_id = my_info.club_summary.club_icon_id;
        param.player_club_name = my_info.club_summary.club_nick;

        param.enemy_club_id = "club_icon_11";
        param.enemy_club_name = "club_enemy";

        // If the row is missing, no rewards are added and the win condition is left unchanged.
        var live_data = DataManager.Instance.GetData<Data_LiveEventInfo>(param.live_Id);
        if (null != live_data)
        {
            // Each reward slot is added only when its category is non-empty, so the list keeps
            // slot order but skips blank slots.
            if (false == string.IsNullOrEmpty(live_data.rwd_1_ctg))
            {
                var info = new ItemCategory();
                info.ctg = live_data.rwd_1_ctg;
                info.item_id = live_data.rwd_1_item_id;
                info.parts = live_data.rwd_1_parts;
                info.reward_qty = live_data.rwd_1_qty;
                param.reward_item.Add(info);
            }

            if (false == string.IsNullOrEmpty(live_data.rwd_2_ctg))
            {
                var info = new ItemCategory();
                info.ctg = live_data.rwd_2_ctg;
                info.item_id = live_data.rwd_2_item_id;
                info.parts = live_data.rwd_2_parts;
                info.reward_qty = live_data.rwd_2_qty;
                param.reward_item.Add(info);
            }

            if (false == string.IsNullOrEmpty(live_data.rwd_3_ctg))
            {
                var info = new ItemCategory();
                info.ctg = live_data.rwd_3_ctg;
                info.item_id = live_data.rwd_3_item_id;
                info.parts = live_data.rwd_3_parts;
                info.reward_qty = live_data.rwd_3_qty;
                param.reward_item.Add(info);
            }

            Singleton<GameManager>.instance.ResetWinCondition(live_data.win_cond_id);
        }

        UIManager.instance.ActiveUi(UiId.UIInGameResultUi, param);
    }

    void Start () {

    }

    // Update is called once per frame
    void Update () {
		
	}

    public List<GameUserResult> calcTestGameResult(TEAM pWinTeam)
    {
        List<GameUserResult> resultList = new List<GameUserResult>();

        var team = new List<TEAM> { TEAM.A , TEAM.B };
        for (int i = 0; i < 2; ++i)
        {
            var result = new GameUserResult();
            result.teamSide = team[i];
            // The slot matches the team position: A is slot 0 and B is slot 1.
            result.playerSlot = i;
            
            // base game result
            {
                var judgementCnt = new JudgementCnt();
                judgementCnt.perfectCnt = 10;
                judgementCnt.greatCnt = 3;
                judgementCnt.goodCnt = 2;

                judgementCnt.badCnt = 3;
                judgementCnt.failCnt = 3;
                // The total is the sum of the counts: 10 + 3 + 2 + 3 + 3 = 21.
                judgementCnt.allCnt = judgementCnt.perfectCnt + judgementCnt.greatCnt + judgementCnt.goodCnt + judgementCnt.badCnt + judgementCnt.failCnt;

                result.judgementCnt = judgementCnt;
                result.chainVictory = 2;

                result.addGold = 1200;
                // Both entries get the same exp and tier, chosen by the passed team: A gives 3200
                // and tier 6, otherwise 2150 and tier 5.
                result.exp = pWinTeam == TEAM.A ? 3200: 2150;
                result.tier = pWinTeam == TEAM.A ? 6 : 5;
                result.addFan = 80;
            }

            resultList.Add(result);
        }

        return resultList;
    }
}
