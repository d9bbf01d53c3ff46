/*
 * Message shapes for completing a tutorial step by tutorial_id. The response returns
 * req_tutorial_id and res_tutorial_id, both empty by default, together with currency, item, racket
 * and mission changes, and the callback keeps reward_item and complete_mission. The same tutorial
 * id pair and reward lists appear in the P_BuyRandomProd, P_EquipRacket, P_ChangeNick and
 * P_TeamChange responses.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_TutorialComplete
    {
        #region Request
        public class Req : ReqBase
        {
            public string tutorial_id;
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
