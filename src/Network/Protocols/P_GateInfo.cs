/*
 * Request shape sending version and store. Res and ResCallback declare nothing beyond their bases,
 * so the reply's content is ResBase's payload, result, curUTC and server_info.
 */
using Network.Packet;
using UnityEngine;

namespace Network.Protocols
{
    public class P_GateInfo
    {
        #region Request
        public class Req : ReqBase
        {
            public int version;
            public string store;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
