/*
 * Message shapes for equipping an accessory: the request puts accid into accslot of the character
 * charid, and the response returns the same three fields. The callback holds only the inherited
 * result.
 */
using Network.Packet;
using UnityEngine;

namespace Network.Protocols
{
    public class P_EquipAcc
    {
        #region Request
        public class Req : ReqBase
        {
            public int accslot;
            public string charid = string.Empty;
            public string accid = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public int accslot;
            public string charid = string.Empty;
            public string accid = string.Empty;
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
