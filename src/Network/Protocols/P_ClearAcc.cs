/*
 * Message shapes for clearing one accessory slot of a character. The request names accslot and
 * charid, and the response echoes both. The callback adds nothing to ResCallbackBase's result.
 */
using Network.Packet;
using UnityEngine;

namespace Network.Protocols
{
    public class P_ClearAcc
    {
        #region Request
        public class Req : ReqBase
        {
            public int accslot;
            public string charid = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public int accslot;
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
