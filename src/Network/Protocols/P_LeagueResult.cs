/*
 * Holds the request and response shapes for reporting a finished league match. The client sends
 * both scores, the winning team, a play log, per-user league info, a tutorial id and the league
 * token. It gets back a rank, tutorial ids, rewards, mission changes and a result summary, and
 * ResCallback repeats only the item rewards, completed missions and that summary.
 */
using Network.Packet;
using System.Collections.Generic;

namespace Network.Protocols
{
    /// <summary>
    /// 리그 경기 결과 (network/{version}/{lang}/league/result)
    /// </summary>
    public class P_LeagueResult
    {
        public class Req : ReqBase
        {
            /// <summary>
            /// Read from NetManager.instance when the Req is constructed, so the token held at that
            /// moment is the one sent.
            /// </summary>
            public string league_token = NetManager.instance.league_token;
            public int score_A;
            public int score_B;
            public int win_team;
            public string play_log;
            public string tutorial_id;
            public List<UserLeagueInfo> userLeagueInfoList = new List<UserLeagueInfo>();
        }

        public class Res : ResBase
        {
            public long league_rank;
            /// <summary>튜토리얼 ID</summary>
            public string req_tutorial_id = string.Empty;
            public string res_tutorial_id = string.Empty;
            /// <summary>재화 변경 정보 리스트</summary>
            public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
            /// <summary>아이템 상자 보상 리스트</summary>
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            /// <summary>라켓 상자 보상 리스트</summary>
            public List<Racket> reward_racket = new List<Racket>();
            /// <summary>미션 변경 정보 리스트</summary>
            public List<Mission> change_mission_info = new List<Mission>();
            /// <summary>완료된 미션(일간/주간/누적) 타입 리스트</summary>
            public List<string> complete_mission = new List<string>();
            public GameUserResult result_info = new GameUserResult();
        }

        public class ResCallback : ResCallbackBase
        {
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            public List<string> complete_mission = new List<string>();
            public GameUserResult result_info = new GameUserResult();
        }
    }
}
