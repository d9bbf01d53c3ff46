/*
 * Defines the league start call: the request flags whether this is a tutorial, and the reply
 * carries a league token and the opponent's player info, which the callback keeps.
 */
using UnityEngine;
using Network.Packet;

namespace Network.Protocols
{
    /// <summary>
    /// 메인 리그 시작 (network/{version}/{lang}/start/league)
    /// </summary>
    public class P_StartLeague
    {
        public class Req : ReqBase
        {
            public bool isTutorial;
        }

        public class Res : ResBase
        {
            public string league_token;
            public CommonPlayerInfo enemy = new CommonPlayerInfo();
        }

        public class ResCallback : ResCallbackBase
        {
            public CommonPlayerInfo enemy = new CommonPlayerInfo();
        }
    }
}
