/*
 * Message shapes for levelling up a costume by costume_id. The response gives one currency change
 * and the updated Costume, with no mission fields. The callback adds nothing to the inherited
 * result.
 */
using Network.Packet;
using UnityEngine;

namespace Network.Protocols
{
    public class P_LevelUpCostume
    {
        #region Request
        public class Req : ReqBase
        {
            public string costume_id = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public MonetaryBase change_monetary = new MonetaryBase();
            public Costume levelup_costume = new Costume();
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
