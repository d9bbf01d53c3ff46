/*
 * Message shapes for fetching the live event list. The request has no fields beyond ReqBase, and
 * the response returns live_event_list, which stays empty unless filled.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_LiveEventList
    {
        #region Request
        public class Req : ReqBase
        {
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
			public List<LiveEvent> live_event_list = new List<LiveEvent>();
		}
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
