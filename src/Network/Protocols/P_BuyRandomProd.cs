/*
 * Message shapes for buying a random product. The request can carry a tutorial_id alongside
 * shop_id. The response returns both req_tutorial_id and res_tutorial_id next to the usual
 * currency, item, racket and mission change lists. Every string and every list here starts empty,
 * so no field is null when left unassigned.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_BuyRandomProd
    {
        #region Request
        public class Req : ReqBase
        {
			public string shop_id = string.Empty;
			public string tutorial_id = string.Empty;
		}
        #endregion

        #region Response
        public class Res : ResBase
        {
			public string req_tutorial_id = string.Empty;
			public string res_tutorial_id = string.Empty;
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
