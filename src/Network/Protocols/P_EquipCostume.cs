/*
 * Message shapes for equipping a costume. The request sends a single costumeid, but the response
 * reports both head_costumeid and body_costumeid for the character. A reader of the reply
 * therefore sees both costume slots rather than only the id that was sent.
 */
using Network.Packet;
using UnityEngine;

namespace Network.Protocols
{
    public class P_EquipCostume
    {
        #region Request
        public class Req : ReqBase
        {
            public string charid = string.Empty;
            public string costumeid = string.Empty;
        }
		#endregion

		#region Response
		public class Res : ResBase
        {
            public string charid = string.Empty;
            public string head_costumeid = string.Empty; //헤드 코스튬
            public string body_costumeid = string.Empty; //바디 코스튬
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
