/*
 * Message shapes for signing in with account, device, OS version and client version. The response
 * returns user_seq and a token, the player's MyPlayerInfo, and two long timestamps, tomorrowUTC
 * and season_end_time, both 0 until set. The callback carries nick and tier.
 */
using Network.Packet;

namespace Network.Protocols
{
    public class P_SignIn
    {
        #region Request
        public class Req : ReqBase
        {
            public string accountid;
            public string deviceid;
            public string devicemodel;
            public string os_ver;
            public int version;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public long user_seq = 0;
            public string token;
            public MyPlayerInfo player_info = new MyPlayerInfo();
            /// <summary>
            /// 다음날 UTC
            /// </summary>
            public long tomorrowUTC = 0;
            

            public long season_end_time = 0;
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {
            public string nick;
            public int tier;
        }
        #endregion
    }
}
