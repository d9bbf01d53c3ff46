/*
 * Message shapes for equipping a racket on a character, with a tutorial_id sent as well. The
 * response returns req_tutorial_id and res_tutorial_id next to the echoed charid and racketid. It
 * also lists currency, item, racket and mission changes, of which the callback keeps only
 * reward_item and complete_mission.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_EquipRacket
    {
        #region Request
        public class Req : ReqBase
        {
            public string charid = string.Empty;
            public string racketid = string.Empty;
            /// <summary>
            /// Starts empty, so a request built without setting it holds an empty string rather
            /// than null.
            /// </summary>
            public string tutorial_id = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public string charid = string.Empty;
            public string racketid = string.Empty;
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
