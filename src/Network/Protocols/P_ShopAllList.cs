/*
 * Message shapes for fetching every shop list in one response. Today products come as
 * TodayProduct; random box, gold and cash products as ProductBase; and package and limited
 * products as PackageProduct. The request has no fields of its own, the callback adds nothing, and
 * each list starts empty.
 */
using Network.Packet;
using System.Collections.Generic;
using UnityEngine;

namespace Network.Protocols
{
    public class P_ShopAllList
    {
        #region Request
        public class Req : ReqBase
        {
        }
        #endregion

        #region Response
        public class Res : ResBase
        {
            public List<TodayProduct> today_product_list = new List<TodayProduct>();
            public List<ProductBase> randombox_product_list = new List<ProductBase>();
            public List<ProductBase> gold_product_list = new List<ProductBase>();
            public List<ProductBase> cash_product_list = new List<ProductBase>();
            public List<PackageProduct> package_list = new List<PackageProduct>();
            public List<PackageProduct> limited_list = new List<PackageProduct>();
        }
        #endregion

        #region Response Callback
        public class ResCallback : ResCallbackBase
        {

        }
        #endregion
    }
}
