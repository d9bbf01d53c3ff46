/*
 * Message shapes for buying a today product, with fields matching P_BuyLimitedProd, including a
 * shop_id that starts null in both request and response. The response's buy_count sits alongside
 * currency, item, racket and mission change lists, and the callback keeps only reward_item and
 * complete_mission.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_BuyTodayProd
    {
        #region Request
        public class Req : ReqBase
        {
			public string shop_id;
		}
        #endregion

        #region Response
        public class Res : ResBase
        {
			public string shop_id;
			public int buy_count;
			public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
			public List<ItemCategory> reward_item = new List<ItemCategory>();
			public List<Racket> reward_racket = new List<Racket>();
			public List<Mission> change_mission_info = new List<Mission>();
			public List<string> complete_mission = new List<string>();
		}
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {
			public List<ItemCategory> reward_item = new List<ItemCategory>();
			public List<string> complete_mission = new List<string>();
		}
        #endregion
    }
}
