using UnityEngine;
using System.Collections.Generic;
using Network.Packet;

namespace Network.Protocols
{
    /// <summary>
    /// 라이브 이벤트 결과(보상 등) (battle/{version}/event/live/result)
    /// </summary>
    public class P_LiveEventResult
    {
        /// <summary>
        /// The live token is read from NetManager when this request object is built, so it must be
        /// constructed after the start reply has stored the token.
        /// </summary>
        public class Req : ReqBase
        {
            /// <summary>라이브 이벤트 ID</summary>
            public string live_id;
            /// <summary>내 점수</summary>
            public int useScore;
            /// <summary>적 점수</summary>
            public int enemyScore;
            /// <summary>포핸드 스킬 사용 횟수</summary>
            public int forehandSkillCnt;
            /// <summary>백핸드 스킬 사용 횟수</summary>
            public int backhandSkillCnt;
            /// <summary>내 HP</summary>
            public int userHP;
            /// <summary>상대 HP</summary>
            public int enemyHP;
            /// <summary>볼 방향 변경 횟수</summary>
            public int directionChangeCnt;
            /// <summary>승리 여부 (true/false)</summary>
            public bool isWin;
            /// <summary>게임 시작 리턴으로 받은 live_token</summary>
            public string live_token = NetManager.instance.live_token;
            /// <summary>심판 판정 횟수</summary>
            public JudgementCnt judgementCnt = new JudgementCnt();
        }


        /// <summary>
        /// Lists start empty rather than null, so a reply that omits a field still leaves an empty
        /// list for callers to iterate.
        /// </summary>
        public class Res : ResBase
        {
            /// <summary>라이브 이벤트 ID</summary>
            public string live_id;
            /// <summary>획득한 골드(OCN)</summary>
            public int addGold;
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
            /// <summary>남은 무료 도전권</summary>
            public int cur_free_success_count;
            /// <summary>남은 유료 도전권</summary>
            public int cur_cash_success_count;
        }

        /// <summary>
        /// Carries only the reward and mission fields the result screen needs, a subset of Res.
        /// </summary>
        public class ResCallback : ResCallbackBase
        {          
            public int addGold;
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            public List<string> complete_mission = new List<string>();
           
        }
    }  
}
