/*
 * Message shapes for buying a skill slot for a character. The response echoes char_id and
 * slot_name and reports a single MonetaryBase change rather than the list the shop purchases use.
 * Its callback adds no fields.
 */
using Network.Packet;
using UnityEngine;

namespace Network.Protocols
{
    public class P_BuySkillSlot
    {
        #region Request
        public class Req : ReqBase
        {
            public string char_id = string.Empty;
            public string slot_name = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public string char_id = string.Empty;
            public string slot_name = string.Empty;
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
