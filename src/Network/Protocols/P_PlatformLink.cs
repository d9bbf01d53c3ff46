/*
 * Message shapes for a platform link request carrying accountid and deviceid, both empty by
 * default. The response and callback add no fields, so the outcome is read from the inherited
 * result.
 */
using Network.Packet;
using UnityEngine;

namespace Network.Protocols
{
    public class P_PlatformLink
    {
        #region Request
        public class Req : ReqBase
        {
            public string accountid = string.Empty;
            public string deviceid = string.Empty;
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
