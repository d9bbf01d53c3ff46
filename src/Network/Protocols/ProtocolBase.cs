/*
 * Base classes for all protocol messages. Requests carry token, payload and user_seq; responses
 * carry payload, result, curUTC and server_info; callbacks carry only result.
 */
namespace Network.Protocols
{
    public class ProtocolBase
    {
        public string code;
    } 
    public class ReqBase
    {
        /// <summary>
        /// Read from NetManager.instance when each request object is constructed, so it holds
        /// whatever token was current at that moment.
        /// </summary>
        public string token = NetManager.instance.token;
        public long payload;
        public long user_seq;
    }
    public class ResBase
    {
        public long payload;
        public ENET_ERRORCODE result;
        public long curUTC;
        public ServerInfo server_info = new ServerInfo();
    }
    public class ResCallbackBase
    {
        public ENET_ERRORCODE result;
    }
}
