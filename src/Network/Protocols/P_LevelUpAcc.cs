/*
 * Message shapes for levelling up one accessory by acc_id. The response returns a single
 * MonetaryBase change and the updated accessory in levelup_acc, along with mission changes and
 * completed mission ids. The callback keeps only complete_mission.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_LevelUpAcc
    {
        #region Request
        public class Req : ReqBase
        {
            public string acc_id = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public MonetaryBase change_monetary = new MonetaryBase();
            public Accessary levelup_acc = new Accessary();
            public List<Mission> change_mission_info = new List<Mission>();
            public List<string> complete_mission = new List<string>();
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {
            public List<string> complete_mission = new List<string>();
        }
        #endregion
    }
}
