/*
 * Defines the ranking request, which sends no fields of its own, and its reply. The reply holds
 * the caller's total rank, the total user count, an end time, the league and total ranking lists,
 * the season id and a first-class block.
 */
using UnityEngine;
using System.Collections.Generic;
using Network.Packet;

namespace Network.Protocols
{
    /// <summary>
    /// 랭킹 리스트 (general/{version}/{lang}/ranking)
    /// </summary>
    public class P_RankingList
    {
        public class Req : ReqBase
        {
        }


        public class Res : ResBase
        {
            public long my_total_rank;
            public long endtime;
            public long total_user;
            public List<UserRankInfo> league_ranking = new List<UserRankInfo>();
            public List<UserRankInfo> total_ranking = new List<UserRankInfo>();
            public string season_id = string.Empty;
            public FirstClassInfo first_class_info = new FirstClassInfo();
        }

        /// <summary>
        /// Mirrors Res field for field; every list and object starts non-null, and season_id starts
        /// empty.
        /// </summary>
        public class ResCallback : ResCallbackBase
        {
            public long my_total_rank;
            public long endtime;
            public long total_user;
            public List<UserRankInfo> league_ranking = new List<UserRankInfo>();
            public List<UserRankInfo> total_ranking = new List<UserRankInfo>();
            public string season_id = string.Empty;
            public FirstClassInfo first_class_info = new FirstClassInfo();
        }
    }
}
