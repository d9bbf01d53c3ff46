using UnityEngine;
using Network.Packet;

namespace Network.Protocols
{
    /// <summary>
    /// 플레이어 정보 요청 (network/{version}/{lang}/playinfo)
    /// </summary>
    public class P_PlayInfo
    {
        /// <summary>Result codes the match server compares with Res.result.</summary>
        public static class Result
        {
            public const ENET_ERRORCODE Success = ENET_ERRORCODE.EC_OK;
        }

        public class Req : ReqBase
        {
            
        }


        /// <summary>
        /// user_seq is returned alongside the player info but is not passed on through the
        /// callback.
        /// </summary>
        public class Res : ResBase
        {
            public long user_seq;
            public CommonPlayerInfo player_info = new CommonPlayerInfo();
        }

        public class ResCallback : ResCallbackBase
        {
            /// <summary>유저 정보</summary>
            public CommonPlayerInfo player_info = new CommonPlayerInfo();
        }
    }
}
