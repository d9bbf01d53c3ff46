/*
 * Message shapes for claiming the reward of one mission by mission_id. Besides currency, item and
 * racket lists, the response holds two single Mission objects, reward_mission and chain_mission.
 * Both are pre-constructed, so they are never null when unassigned. The response also carries
 * mission change and completion lists, and the callback keeps only complete_mission.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_MissionReward
    {
        #region Request
        public class Req : ReqBase
        {
            public string mission_id = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            public List<Racket> reward_racket = new List<Racket>();
            public Mission reward_mission = new Mission();
            public Mission chain_mission = new Mission();
            public List<Mission> change_mission_info = new List<Mission>();
            public List<string> complete_mission = new List<string>();
		}
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {
            public List<string> complete_mission = new List<string>();
        }
        #endregion
    }
}
