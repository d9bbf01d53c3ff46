/*
 * Message shapes for setting a character's equipped skills in one call. equip_list holds
 * EquipSkillInfo pairs of slot_name and skill_name, and the response echoes char_id with its own
 * equip_list. The callback adds no fields.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_EquipSkill
    {
        #region Request
        public class Req : ReqBase
        {
            public string char_id = string.Empty;
            public List<EquipSkillInfo> equip_list = new List<EquipSkillInfo>();
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public string char_id = string.Empty;
            public List<EquipSkillInfo> equip_list = new List<EquipSkillInfo>();
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
