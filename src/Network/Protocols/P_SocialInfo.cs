using UnityEngine;
using System.Collections.Generic;
using Network.Packet;

namespace Network.Protocols
{
    /// <summary>
    /// 소셜 정보 (social/{version}/{lang}/info)
    /// </summary>
    public class P_SocialInfo
    {
        public class Req : ReqBase
        {
           
        }


        /// <summary>
        /// Club state starts at -1, which matches neither documented value, so a reply that omits
        /// it reads as no club at all.
        /// </summary>
        public class Res : ResBase
        {
            /// <summary>
            /// 1 : 동호회 가입, 2 : 동호회 운영 중
            /// </summary>
            public int club_state = -1;
            /// <summary>
            /// Defaults to false, so a reply without this field means attendance is not offered.
            /// </summary>
            public bool possible_club_attend = false;
            /// <summary>내 동호회</summary>
            public ClubInfo my_club = new ClubInfo();
            /// <summary>동호회 회원</summary>
            public List<ClubUserInfo> my_club_users = new List<ClubUserInfo>();
            /// <summary>동호회 가입 대기</summary>
            public List<ClubJoinReqInfo> join_req_users = new List<ClubJoinReqInfo>();
            /// <summary>친구</summary>
            public List<FriendInfo> my_friends = new List<FriendInfo>();
            /// <summary>요청받은 친구</summary>
            public List<FriendInfo> res_friends = new List<FriendInfo>();
        }


        public class ResCallback : ResCallbackBase
        { }
    }
}
