/*
 * Message shapes for clearing a character's racket, identified only by charid, which the response
 * echoes back. The callback carries just the inherited result.
 */
using Network.Packet;
using UnityEngine;

namespace Network.Protocols
{
    public class P_ClearRacket
    {
        #region Request
        public class Req : ReqBase
        {
            public string charid = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public string charid = string.Empty;
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
