/*
 * Message shapes for signing up with account and device ids, country, device model, OS and OS
 * version, accout_type and the client version. The response and callback declare no fields, so
 * sign-up reports only through the inherited result.
 */
using UnityEngine;

namespace Network.Protocols
{
    public class P_SignUp
    {
        #region Request
        public class Req : ReqBase
        {
            public string accountid;
            public string deviceid;
            public string country;
            public string devicemodel;
            public string os;
            public string os_ver;
            public string accout_type;
            public int version;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
