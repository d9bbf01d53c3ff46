/*
 * Message shapes for refreshing the today shop. The request sends only ReqBase's fields, and the
 * response returns currency changes and a product_list of TodayProduct entries. The callback adds
 * nothing.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_RefreshTodayShop
    {
        #region Request
        public class Req : ReqBase
        {
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
			public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
			public List<TodayProduct> product_list = new List<TodayProduct>();
		}
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
