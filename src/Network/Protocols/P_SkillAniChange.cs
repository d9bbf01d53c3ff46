/*
 * Message shapes for changing a skill's animation. The request names charid, skill_ctg and an int
 * skill_anim, and the response returns charid with the updated Skill in skillinfo. The callback
 * adds nothing.
 */
using Network.Packet;
using UnityEngine;

namespace Network.Protocols
{
    public class P_SkillAniChange
    {
        #region Request
        public class Req : ReqBase
        {
            public string charid = string.Empty;
            public string skill_ctg = string.Empty;
			public int skill_anim;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
			public string charid = string.Empty;
			public Skill skillinfo = new Skill();
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
