/*
 * Message shapes for levelling up a racket by racket_id, built like P_LevelUpAcc: one MonetaryBase
 * change, the updated racket in levelup_racket, mission changes and completed mission ids. The
 * callback carries only complete_mission beside the result.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_LevelUpRacket
    {
        #region Request
        public class Req : ReqBase
        {
            public string racket_id = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public MonetaryBase change_monetary = new MonetaryBase();
            public Racket levelup_racket = new Racket();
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
