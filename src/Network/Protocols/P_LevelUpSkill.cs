/*
 * Message shapes for levelling up one skill of a character; the request also sends an ani_num. The
 * response returns the currency change, the updated skill in skillinfo and an unlockSkill list.
 * Only that list is repeated in the callback.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_LevelUpSkill
    {
        #region Request
        public class Req : ReqBase
        {
            public string char_id = string.Empty;
            public string skill_id = string.Empty;
            public int ani_num;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public string char_id = string.Empty;
            public MonetaryBase change_monetary = new MonetaryBase();
            public Skill skillinfo = new Skill();
            public List<Skill> unlockSkill = new List<Skill>();
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {
            public List<Skill> unlockSkill = new List<Skill>();
        }
        #endregion
    }
}
