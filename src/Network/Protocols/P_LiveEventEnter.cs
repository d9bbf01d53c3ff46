/*
 * Message shapes for entering a live event by live_id. The response carries an isFree flag, a
 * token, the LiveEvent and a single currency change. The callback carries only the inherited
 * result.
 */
using Network.Packet;
using UnityEngine;

namespace Network.Protocols
{
    public class P_LiveEventEnter
    {
        #region Request
        public class Req : ReqBase
        {
			public string live_id;
		}
        #endregion

        #region Response
        public class Res : ResBase
        {
			public bool isFree;
			public string token;
			public LiveEvent live_event = new LiveEvent();
			public MonetaryBase change_monetary = new MonetaryBase();
		}
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
