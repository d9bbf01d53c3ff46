/*
 * Message shapes for changing the nickname. The request sends nick and tutorial_id. The response
 * echoes nick with change_nick, isfree, the request and response tutorial ids, and currency, item,
 * racket and mission changes. Unlike most callbacks here, ResCallback also carries isfree and
 * change_monetary, so callback code can read both without the full response.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_ChangeNick
    {
        #region Request
        public class Req : ReqBase
        {
            /// <summary>
            /// Both request strings start null, unlike the response's tutorial ids, which start
            /// empty.
            /// </summary>
            public string nick;
            public string tutorial_id;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public string nick;
            public int change_nick;
            public bool isfree;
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
            public bool isfree;
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            public List<string> complete_mission = new List<string>();
            public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
        }
        #endregion
    }
}
