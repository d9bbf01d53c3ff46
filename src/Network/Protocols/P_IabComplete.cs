/*
 * Describes the payloads for a two-step in-app purchase. A ready call sends the store item id and
 * gets back a purchase sequence. A done call then sends a purchase sequence with the store name
 * and receipt, and receives the currency changes, item and racket rewards and mission updates.
 * Each step has a Req, a full Res and a smaller ResCallback.
 */
using System.Collections.Generic;
using Network.Packet;

namespace Network.Protocols
{
    /// <summary>
    /// 구매 준비
    /// </summary>
    public class P_IapReady
    {
        public class Req : ReqBase
        {
            public string iap_id = string.Empty;
        }

        public class Res : ResBase
        {
            /// <summary>구매 시퀀스</summary>            
            public long purchase_id;
        }

        public class ResCallback : ResCallbackBase
        {
        }
    } 


    /// <summary>
    /// 구매 완료
    /// </summary>
    public class P_IapDone
    {
        /// <summary>
        /// purchase_id is read from NetManager.instance when this Req is constructed, so build it
        /// only after that value is set; a Req created earlier keeps the old id.
        /// </summary>
        public class Req : ReqBase
        {
            /// <summary>구매 시퀀스</summary>
            public long purchase_id = NetManager.instance.purchase_id;
            public string store = string.Empty;
            public string receiptdata = string.Empty;
        }

        public class Res : ResBase
        {
            public bool success;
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
            /// <summary>
            /// Keeps only reward_item and complete_mission out of the lists in Res.
            /// </summary>
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            public List<string> complete_mission = new List<string>();
        }
    }
}
