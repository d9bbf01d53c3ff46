using System.Collections.Generic;
using Network.Packet;

namespace Network.Protocols
{
    /// <summary>
    /// (general/{version}/{lang}/season/notice_complete)
    /// 시즌 종료에 대한 공지에 대한 완료 처리
    /// </summary>
    public class P_SeasonNoticeComplete
    {
        /// <summary>
        /// ctg picks which season notice is closed, 'league' or 'club'; other values are not
        /// documented here.
        /// </summary>
        public class Req : ReqBase
        {
            /// <summary>
            /// 'league' : 공식랭킹,'club' : 클럽랭킹
            /// </summary>
            public string ctg;
        }

        /// <summary>
        /// Closing a season notice is where season rewards are paid, so the reply carries the
        /// reward lists.
        /// </summary>
        public class Res : ResBase
        {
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
        }

        public class ResCallback : ResCallbackBase
        {
        }
    }
}
