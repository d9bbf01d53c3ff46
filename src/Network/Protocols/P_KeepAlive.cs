/*
 * Message shapes for a keep-alive call. The request's isChat flag defaults to false. Both the
 * response and the callback carry refresh_data and chat_data lists, each starting empty so they
 * are non-null when unassigned.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_KeepAlive
    {
        #region Request
        public class Req : ReqBase
        {
            public bool isChat = false;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public List<RefreshData> refresh_data = new List<RefreshData>();
            public List<ChatData> chat_data = new List<ChatData>();
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {   
            public List<RefreshData> refresh_data = new List<RefreshData>();
            public List<ChatData> chat_data = new List<ChatData>();
        }
        #endregion
    }
}
