/*
 * Message shapes for levelling up a character by char_id, parallel to P_LevelUpAcc. The response
 * has one MonetaryBase change, the updated CharacterInfo_Base in levelup_char, and mission
 * changes. Only complete_mission is repeated in the callback.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_LevelUpCharacter
    {
        #region Request
        public class Req : ReqBase
        {
            public string char_id = string.Empty;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public MonetaryBase change_monetary = new MonetaryBase();
            public CharacterInfo_Base levelup_char = new CharacterInfo_Base();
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
