/*
 * Message shapes for cancelling a tuning. The request names cancel_racket_id, which starts null,
 * and the response returns the racket as cancel_racket. The callback adds no fields.
 */
using Network.Packet;
namespace Network.Protocols
{
    /// <summary> 튜닝 취소</summary>
    public class P_TuningRacketCancel
    {
        #region Request
        public class Req : ReqBase
        {
            public string cancel_racket_id;
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public Racket cancel_racket = new Racket();
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {
        }
        #endregion
    }
}
