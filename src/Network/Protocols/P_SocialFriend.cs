/*
 * Declares payloads for friend features: viewing a profile, recommendations, search, sending,
 * accepting and rejecting friend requests, and deleting friends. Requests name users by a long
 * user sequence. Accept and reject send that sequence back, while delete works on a list of
 * sequences. Each Res is paired with a ResCallback that carries part of it or nothing.
 */
using Network.Packet;
using System.Collections.Generic;

namespace Network.Protocols
{
    /// <summary>
    /// 친구 프로파일 (social/{version}/{lang}/frd/profile)
    /// </summary>
    public class P_UserProfile
    {
        public class Req : ReqBase
        {
            public long profile_user_seq;
        }

        public class Res : ResBase
        {
            public bool friendReq;
            public UserProfileInfo profile = new UserProfileInfo();
        }

        public class ResCallback : ResCallbackBase
        {
            public bool friendReq;
            public UserProfileInfo profile = new UserProfileInfo();
        }
    }
    /// <summary>
    /// 추천 친구 리스트 (social/{version}/{lang}/frd/recommend_list)
    /// </summary>
    public class P_RecommendFriendList
    {
        public class Req : ReqBase { }

        public class Res : ResBase
        {
            /// <summary>
            /// Recommendations and search results share the SearchFriendInfo element type, and both
            /// callbacks keep the full list.
            /// </summary>
            public List<SearchFriendInfo> recommends_friends = new List<SearchFriendInfo>();
        }

        public class ResCallback : ResCallbackBase
        {
            public List<SearchFriendInfo> recommends_friends = new List<SearchFriendInfo>();
        }
    }

    /// <summary>
    /// 친구 추가 요청 (social/{version}/{lang}/frd/request)
    /// </summary>
    public class P_FriendRequest
    {
        public class Req : ReqBase
        {
            public long target_user_seq;
        }

        /// <summary>
        /// A friend request returns mission changes and completed missions, but the callback keeps
        /// only complete_mission.
        /// </summary>
        public class Res : ResBase
        {
            /// <summary>미션 변경 정보 리스트</summary>
            public List<Mission> change_mission_info = new List<Mission>();
            public List<string> complete_mission = new List<string>();
        }

        public class ResCallback : ResCallbackBase
        {
            public List<string> complete_mission = new List<string>();
        }
    }

    /// <summary>
    /// 친구 추가 승낙 (social/{version}/{lang}/frd/accept)
    /// </summary>
    public class P_FriendAccept
    {
        public class Req : ReqBase
        {
            public long target_user_seq;
        }

        public class Res : ResBase
        {
            public long target_user_seq;
            /// <summary>
            /// Accept returns the new friend as FriendInfo, the same type used for the friend lists
            /// in P_SocialInfo.
            /// </summary>
            public FriendInfo accept_friend = new FriendInfo();
        }

        public class ResCallback : ResCallbackBase
        {
            public FriendInfo accept_friend = new FriendInfo();
        }
    }

    /// <summary>
    /// 친구 추가 거절 (social/{version}/{lang}/frd/reject)
    /// </summary>
    public class P_FriendReject
    {
        public class Req : ReqBase
        {
            public long target_user_seq;
        }

        public class Res : ResBase
        {
            public long target_user_seq;
        }

        public class ResCallback : ResCallbackBase { }
    }

    /// <summary>
    /// 친구 삭제 (social/{version}/{lang}/frd/delete)
    /// </summary>
    public class P_DeleteFriends
    {
        /// <summary>
        /// Removes several users in one call; Res sends back a delete_list of the same long
        /// sequences, while the callback declares nothing.
        /// </summary>
        public class Req : ReqBase
        {
            /// <summary>유저 시퀀스 리스트</summary>
            public List<long> delete_list = new List<long>();

        }

        public class Res : ResBase
        {
            /// <summary>유저 시퀀스 리스트</summary>
            public List<long> delete_list = new List<long>();
        }

        public class ResCallback : ResCallbackBase
        { }
    }

    /// <summary>
    /// 친구 검색 (social/{version}/{lang}/frd/search)
    /// </summary>
    public class P_SearchFriend
    {
        public class Req : ReqBase
        {
            public string search_name;
        }

        public class Res : ResBase
        {
            public List<SearchFriendInfo> search_friends = new List<SearchFriendInfo>();
        }

        public class ResCallback : ResCallbackBase
        {
            public List<SearchFriendInfo> search_friends = new List<SearchFriendInfo>();
        }
    }
}
