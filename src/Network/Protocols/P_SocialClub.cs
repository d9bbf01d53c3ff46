/*
 * Defines the request, response and callback payloads for club features. These cover listing,
 * searching, creating and viewing clubs, joining or withdrawing, and handling join requests. They
 * also cover handing over the master role, changing grades, kicking members, chat posting and
 * paging, attendance, notices, info edits and dropping a club. Each operation has a Req sent by
 * the client, a Res holding the full reply and a ResCallback that carries part of Res or nothing.
 * Member-targeted operations send a target_user_seq, and their Res echoes that value back.
 */
using UnityEngine;
using System.Collections.Generic;
using Network.Packet;

namespace Network.Protocols
{
    /// <summary>
    /// 동호회 리스트 (social/{version}/{lang}/club/list)
    /// </summary>
    public class P_ClubList
    {
        public class Req : ReqBase
        {
            /// <summary>true - 검색 후 최초 로드</summary>
            public bool search;
        }

        public class Res : ResBase
        {
            public List<ClubInfo> club_list = new List<ClubInfo>();
        }

        public class ResCallback : ResCallbackBase
        {
            public List<ClubInfo> club_list = new List<ClubInfo>();
        }
    }

    /// <summary>
    /// 동호회 생성 (social/{version}/{lang}/club/create)
    /// </summary>
    public class P_CreateClub
    {
        public class Req : ReqBase
        {
            public string club_nick;
            /// <summary>
            /// join_type is a plain string; the same field name comes back in P_JoinClub.Res.
            /// </summary>
            public string join_type;
            public string club_icon_id;
            public string club_memo;
        }

        public class Res : ResBase
        {
            /// <summary>
            /// Besides the new club, the create reply carries its member list and currency changes,
            /// but the callback keeps only new_club.
            /// </summary>
            public ClubInfo new_club = new ClubInfo();
            public List<ClubUserInfo> club_user_info = new List<ClubUserInfo>();
            public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
        }

        public class ResCallback : ResCallbackBase
        {
            public ClubInfo new_club = new ClubInfo();
        }
    }

    /// <summary>
    /// 동호회 가입 요청
    /// </summary>
    public class P_JoinClub
    {
        /// <summary>
        /// Join names the club by club_tag, as do withdraw, chat posting, chat list and profile.
        /// </summary>
        public class Req : ReqBase
        {
            public string club_tag;
        }

        public class Res : ResBase
        {
            /// <summary>
            /// The reply carries the club's join_type rather than a member record, and the callback
            /// passes the same string on.
            /// </summary>
            public string join_type;
        }

        public class ResCallback : ResCallbackBase
        {
            public string join_type;
        }
    }

    /// <summary>
    /// 동호회 가입 취소 (social/{version}/{lang}/club/withdraw)
    /// </summary>
    public class P_WithdrawClub
    {
        public class Req : ReqBase
        {
            public string club_tag;
        }

        public class Res : ResBase
        {
        }

        public class ResCallback : ResCallbackBase
        {
        }
    }

    /// <summary>
    /// 가입 요청 승낙 (social/{version}/{lang}/club/join_accept)
    /// </summary>
    public class P_ClubJoinAccept
    {
        /// <summary>
        /// Accept, reject, master change, grade change and kick all name the member by
        /// target_user_seq, and each of their Res types returns that same value.
        /// </summary>
        public class Req : ReqBase
        {
            public long target_user_seq;
        }

        public class Res : ResBase
        {
            public long target_user_seq;
            /// <summary>
            /// Only accept returns the member's ClubUserInfo, which its callback also carries.
            /// </summary>
            public ClubUserInfo club_user_info = new ClubUserInfo();
        }

        public class ResCallback : ResCallbackBase
        {
            public ClubUserInfo club_user_info = new ClubUserInfo();
        }
    }

    /// <summary>
    /// 가입 요청 거절 (social/{version}/{lang}/club/join_reject)
    /// </summary>
    public class P_ClubJoinReject
    {
        public class Req : ReqBase
        {
            public long target_user_seq;
        }

        public class Res : ResBase
        {
            public long target_user_seq;
        }

        public class ResCallback : ResCallbackBase
        {
        }
    }

    /// <summary>
    /// 동호회 검색 (social/{version}/{lang}/club/club_search)
    /// </summary>
    public class P_SearchClub
    {
        public class Req : ReqBase
        {
            public string search_name;
        }

        public class Res : ResBase
        {
            public List<ClubInfo> search_club = new List<ClubInfo>();
        }

        public class ResCallback : ResCallbackBase
        {
            public List<ClubInfo> search_club = new List<ClubInfo>();
        }
    }

    /// <summary>
    /// 동호회 해체 (social/{version}/{lang}/club/drop)
    /// </summary>
    public class P_DropClub
    {
        /// <summary>
        /// Dropping a club takes no parameters: Req, Res and ResCallback declare no fields.
        /// </summary>
        public class Req : ReqBase
        {
        }

        public class Res : ResBase
        {
        }

        public class ResCallback : ResCallbackBase
        {
        }
    }

    /// <summary>
    /// 동호회 마스터위임 (social/{version}/{lang}/club/master_auth_change)
    /// </summary>
    public class P_ChangeClubMaster
    {
        public class Req : ReqBase
        {
            public long target_user_seq;
        }

        public class Res : ResBase
        {
            public long target_user_seq;
            /// <summary>
            /// The new master's nick comes back together with the target seq; the callback carries
            /// neither.
            /// </summary>
            public string master_nick;
        }

        public class ResCallback : ResCallbackBase
        {
        }
    }

    /// <summary>
    /// 동회 회원 직위변경 (social/{version}/{lang}/club/grade_change)
    /// </summary>
    public class P_ChangeClubMemberGrade
    {
        public class Req : ReqBase
        {
            public long target_user_seq;
            /// <summary>
            /// change_type is a string, and the Res returns it together with a separate
            /// change_grade string.
            /// </summary>
            public string change_type;
        }

        public class Res : ResBase
        {
            public long target_user_seq;
            public string change_type;
            public string change_grade;
        }

        public class ResCallback : ResCallbackBase
        {
        }
    }

    /// <summary>
    /// 동회 회원 추방 (social/{version}/{lang}/club/kickout)
    /// </summary>
    public class P_KickClubMember
    {
        public class Req : ReqBase
        {
            public long target_user_seq;
        }

        public class Res : ResBase
        {
            public long target_user_seq;
        }

        public class ResCallback : ResCallbackBase
        {
        }
    }

    /// <summary>
    /// 동호회 채팅작성 (social/{version}/{lang}/club/chat_write)
    /// </summary>
    public class P_ClubChat
    {
        public class Req : ReqBase
        {
            public string club_tag;
            public string chat_content;
        }

        public class Res : ResBase
        {
            /// <summary>
            /// Posting returns a chat_data list rather than a single message, the same shape that
            /// P_ChatList returns.
            /// </summary>
            public List<ChatData> chat_data = new List<ChatData>();
        }

        public class ResCallback : ResCallbackBase
        {
            public List<ChatData> chat_data = new List<ChatData>();
        }
    }

    /// <summary>
    /// 동호회 채팅리스트 (social/{version}/{lang}/club/chat_list)
    /// </summary>
    public class P_ChatList
    {
        public class Req : ReqBase
        {
            public string club_tag;
            /// <summary>
            /// start_idx is the index the returned chat page starts from; the reply uses the same
            /// ChatData list as posting.
            /// </summary>
            public int start_idx;
        }

        public class Res : ResBase
        {
            public List<ChatData> chat_data = new List<ChatData>();
        }

        public class ResCallback : ResCallbackBase
        {
            public List<ChatData> chat_data = new List<ChatData>();
        }
    }

    /// <summary>
    /// 동호회 프로필 보기 (social/{version}/{lang}/club/look)
    /// </summary>
    public class P_ClubProfile
    {
        public class Req : ReqBase
        {
            public string club_tag;
        }

        public class Res : ResBase
        {
            /// <summary>
            /// Profile returns both the club and its member list, and the callback keeps both.
            /// </summary>
            public ClubInfo profile_club = new ClubInfo();
            public List<ClubUserInfo> profile_club_users = new List<ClubUserInfo>();
        }

        public class ResCallback : ResCallbackBase
        {
            public ClubInfo profile_club = new ClubInfo();
            public List<ClubUserInfo> profile_club_users = new List<ClubUserInfo>();
        }
    }

    /// <summary>
    /// 동호회 출석 (social/{version}/{lang}/club/attend)
    /// </summary>
    public class P_ClubAttend
    {
        public class Req : ReqBase
        {
        }

        /// <summary>
        /// Attendance returns club experience and level plus the same reward and mission lists as
        /// other reward replies; the callback keeps only reward_item and complete_mission.
        /// </summary>
        public class Res : ResBase
        {
            /// <summary>증가 경험치</summary>
            public int club_exp = 0;
            /// <summary>동호회 레벨</summary>
            public int club_level = 0;
            /// <summary>재화 변경 정보 리스트</summary>
            public List<MonetaryBase> change_monetary = new List<MonetaryBase>();
            /// <summary>아이템 상자 보상 리스트</summary>
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            /// <summary>라켓 상자 보상 리스트</summary>
            public List<Racket> reward_racket = new List<Racket>();
            /// <summary>미션 변경 정보 리스트</summary>
            public List<Mission> change_mission_info = new List<Mission>();
            /// <summary>완료된 미션(일간/주간/누적) 타입 리스트</summary>
            public List<string> complete_mission = new List<string>();  
        }

        public class ResCallback : ResCallbackBase
        {
            public List<ItemCategory> reward_item = new List<ItemCategory>();
            public List<string> complete_mission = new List<string>();
        }
    }

    /// <summary>
    /// 동호회 공지 (social/{version}/{lang}/club/notice)
    /// </summary>
    public class P_ClubNotify
    {
        public class Req : ReqBase
        {
            /// <summary>공지내용</summary>
            public string notify_memo;
        }

        /// <summary>
        /// Echoes the notice text and adds notify_dt, which is held as a string rather than a date
        /// type.
        /// </summary>
        public class Res : ResBase
        {
            /// <summary>공지내용</summary>
            public string notify_memo;
            /// <summary>공지 일시</summary>
            public string notify_dt;
        }

        public class ResCallback : ResCallbackBase
        {
            /// <summary>공지내용</summary>
            public string notify_memo;
            /// <summary>공지 일시</summary>
            public string notify_dt;
        }
    }

    /// <summary>
    /// 동호회 정보변경 (social/{version}/{lang}/club/modify)
    /// </summary>
    public class P_ClubInfoChange
    {
        public class Req : ReqBase
        {
            /// <summary>
            /// The full ClubInfo is sent as the change, and the Res returns a ClubInfo, but the
            /// callback holds nothing.
            /// </summary>
            public ClubInfo change_info = new ClubInfo();
        }

        public class Res : ResBase
        {
            public ClubInfo change_info = new ClubInfo();
        }

        public class ResCallback : ResCallbackBase
        {
        }
    }
}
