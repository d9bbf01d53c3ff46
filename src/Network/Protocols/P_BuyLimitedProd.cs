/*
 * Message shapes for buying a limited product. The request names a shop_id, and the response
 * echoes it with buy_count plus currency, item, racket and mission changes. ResCallback keeps only
 * the item rewards and the completed mission ids. Unlike the gold and package requests, shop_id
 * here starts null rather than empty.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_BuyLimitedProd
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
