/*
 * Message shapes for claiming a daily point reward slot, field for field the same as
 * P_MissionAchievePTReward. The response holds two separate string lists, complete_list and
 * complete_mission, and only complete_mission is repeated in the callback. Every list starts
 * empty, so none is null when left unassigned.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_MissionDailyPTReward
    {
        #region Request
        public class Req : ReqBase
        {
            public string complete_slot_id = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            public List<Racket> reward_racket = new List<Racket>();
            public List<string> complete_list = new List<string>();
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
