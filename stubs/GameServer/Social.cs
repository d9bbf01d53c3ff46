// Stand-in for the game's API server: the social protocols. Friends, friend requests, clubs (members with their
// grade, join requests, chat) are kept in memory beside the accounts, by user_seq; each answer is built from them and
// from the accounts (nick, tier = level, fan = exp), with the fields the client reads.
using System;
using System.Collections.Generic;
using EnumDic;
using Network.Packet;
using Network.Protocols;
using UnityEngine;

public partial class GameServer
{
    /// <summary>A kept club: its info, its members' club_grade by user_seq, the players asking to join, its chat.</summary>
    public class Club
    {
        public ClubInfo info;
        public readonly Dictionary<long, string> grades = new Dictionary<long, string>();
        public readonly List<long> requests = new List<long>();
        public readonly List<ChatData> chat = new List<ChatData>();
    }

    readonly List<Club> clubs = new List<Club>();
    /// <summary>Friendships (kept in both orders) and friend requests (sender, target), as user_seq pairs.</summary>
    readonly HashSet<(long, long)> friends = new HashSet<(long, long)>();
    readonly HashSet<(long, long)> friendRequests = new HashSet<(long, long)>();
    long lastClub;
    /// <summary>How many members a club takes: the Club_Level rows carry no cap, so the stand-in holds one.</summary>
    const int MaxMember = 30;

    const string Master = nameof(EClubGrade.master), Submaster = nameof(EClubGrade.submaster), Normal = nameof(EClubGrade.normal);

    /// <summary>Answers a social protocol from what is kept (EC_OK for any other protocol).</summary>
    ENET_ERRORCODE Social(ReqBase req, ResBase res, Account user)
    {
        long me = user.player.user_seq;
        Club club = clubs.Find(c => c.grades.ContainsKey(me));
        switch (req)
        {
            case P_SocialInfo.Req _:
            {
                // club_state: 0 no club, 1 asked to join one, 2 member.
                var r = (P_SocialInfo.Res)res;
                r.club_state = club != null ? 2 : clubs.Exists(c => c.requests.Contains(me)) ? 1 : 0;
                if (club != null)
                {
                    r.my_club = Info(club);
                    r.my_club_users = Members(club);
                    r.join_req_users = club.requests.ConvertAll(Row<ClubJoinReqInfo>);
                }
                foreach (var (a, b) in friends)
                    if (a == me)
                        r.my_friends.Add(Friend<FriendInfo>(b));
                foreach (var (from, to) in friendRequests)
                    if (to == me)
                        r.res_friends.Add(Friend<FriendInfo>(from));
                break;
            }
            case P_RecommendFriendList.Req _:
                // The other players who are not friends yet; a request may be sent to each, as to SearchFriend's rows.
                foreach (var a in accounts.Values)
                    if (a != user && !friends.Contains((me, a.player.user_seq)))
                    {
                        var row = Friend<SearchFriendInfo>(a.player.user_seq);
                        row.friendReq = true;
                        ((P_RecommendFriendList.Res)res).recommends_friends.Add(row);
                    }
                break;
            case P_FriendRequest.Req ask:
                // The request waits among the target's received requests.
                if (FindSeq(ask.target_user_seq) == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_USER;
                if (ask.target_user_seq != me && !friends.Contains((me, ask.target_user_seq)))
                    friendRequests.Add((me, ask.target_user_seq));
                break;
            case P_FriendAccept.Req accept:
                // Only a received request is accepted: the two become friends, and the answer carries the sender's row.
                if (!friendRequests.Remove((accept.target_user_seq, me)))
                    return ENET_ERRORCODE.EC_NOT_FRIEND_REQ;
                friendRequests.Remove((me, accept.target_user_seq));
                friends.Add((me, accept.target_user_seq));
                friends.Add((accept.target_user_seq, me));
                ((P_FriendAccept.Res)res).accept_friend = Friend<FriendInfo>(accept.target_user_seq);
                break;
            case P_FriendReject.Req reject:
                if (!friendRequests.Remove((reject.target_user_seq, me)))
                    return ENET_ERRORCODE.EC_NOT_FRIEND_REQ;
                break;
            case P_DeleteFriends.Req delete:
                foreach (long seq in delete.delete_list)
                {
                    friends.Remove((me, seq));
                    friends.Remove((seq, me));
                }
                break;
            case P_CreateClub.Req create:
            {
                // A club from the request at the first Club_Level row's level, its creator the master.
                if (club != null)
                    return ENET_ERRORCODE.EC_EXIST_CLUB;
                club = new Club { info = new ClubInfo
                {
                    club_tag = "#C" + ++lastClub, club_nick = create.club_nick, join_type = create.join_type, club_icon_id = create.club_icon_id,
                    memo = create.club_memo, level = DataManager.Instance.GetDataTable<Data_Club_LevelInfo>()[0].current_level, max_member = MaxMember,
                } };
                clubs.Add(club);
                Join(club, me, Master);
                ((P_CreateClub.Res)res).new_club = Info(club);
                ((P_CreateClub.Res)res).club_user_info = Members(club);
                break;
            }
            case P_ClubList.Req _:
                ((P_ClubList.Res)res).club_list = clubs.ConvertAll(Info);
                break;
            case P_SearchClub.Req search:
                ((P_SearchClub.Res)res).search_club = clubs.FindAll(c => c.info.club_nick.Contains(search.search_name ?? string.Empty)).ConvertAll(Info);
                break;
            case P_ClubProfile.Req profile:
            {
                Club seen = clubs.Find(c => c.info.club_tag == profile.club_tag);
                if (seen == null)
                    return ENET_ERRORCODE.EC_NOT_DATA;
                ((P_ClubProfile.Res)res).profile_club = Info(seen);
                ((P_ClubProfile.Res)res).profile_club_users = Members(seen);
                break;
            }
            case P_JoinClub.Req join:
            {
                // A "free" club takes the player at once; an "accept" club keeps the request for its master.
                Club to = clubs.Find(c => c.info.club_tag == join.club_tag);
                if (to == null)
                    return ENET_ERRORCODE.EC_NOT_DATA;
                if (club != null)
                    return ENET_ERRORCODE.EC_EXIST_CLUB;
                if (to.info.join_type == nameof(EJoinType.free))
                    Join(to, me, Normal);
                else if (!to.requests.Contains(me))
                    to.requests.Add(me);
                ((P_JoinClub.Res)res).join_type = to.info.join_type;
                break;
            }
            case P_ClubJoinAccept.Req accept:
                if (club == null || !club.requests.Contains(accept.target_user_seq))
                    return ENET_ERRORCODE.EC_NOT_JOIN_REQ_CLUB;
                Join(club, accept.target_user_seq, Normal);
                ((P_ClubJoinAccept.Res)res).club_user_info = Members(club).Find(u => u.user_seq == accept.target_user_seq);
                break;
            case P_ClubJoinReject.Req reject:
                if (club == null || !club.requests.Remove(reject.target_user_seq))
                    return ENET_ERRORCODE.EC_NOT_JOIN_REQ_CLUB;
                break;
            case P_ChangeClubMemberGrade.Req grade:
                // up: normal to submaster; down: submaster to normal.
                if (!Other(club, grade.target_user_seq))
                    return ENET_ERRORCODE.EC_NOT_JOIN_CLUB;
                club.grades[grade.target_user_seq] = grade.change_type == nameof(EChangeType.up) ? Submaster : Normal;
                ((P_ChangeClubMemberGrade.Res)res).change_grade = club.grades[grade.target_user_seq];
                break;
            case P_KickClubMember.Req kick:
                if (!Other(club, kick.target_user_seq))
                    return ENET_ERRORCODE.EC_NOT_JOIN_CLUB;
                club.grades.Remove(kick.target_user_seq);
                break;
            case P_WithdrawClub.Req _:
                // The master hands the club over or drops it instead.
                if (!Other(club, me))
                    return ENET_ERRORCODE.EC_NOT_JOIN_CLUB;
                club.grades.Remove(me);
                break;
            case P_DropClub.Req _:
                if (club == null || club.grades[me] != Master)
                    return ENET_ERRORCODE.EC_NOT_JOIN_CLUB;
                clubs.Remove(club);
                break;
            case P_ChangeClubMaster.Req master:
                if (!Other(club, master.target_user_seq) || club.grades[me] != Master)
                    return ENET_ERRORCODE.EC_NOT_JOIN_CLUB;
                club.grades[master.target_user_seq] = Master;
                club.grades[me] = Normal;
                ((P_ChangeClubMaster.Res)res).master_nick = Info(club).master_nick;
                break;
            case P_ClubInfoChange.Req change:
                // What the club screen edits; join requests lapse when joining turns free, as the client drops them.
                if (club == null)
                    return ENET_ERRORCODE.EC_NOT_JOIN_CLUB;
                club.info.club_icon_id = change.change_info.club_icon_id;
                club.info.club_nick = change.change_info.club_nick;
                club.info.join_type = change.change_info.join_type;
                club.info.memo = change.change_info.memo;
                if (club.info.join_type == nameof(EJoinType.free))
                    club.requests.Clear();
                ((P_ClubInfoChange.Res)res).change_info = Info(club);
                break;
            case P_ClubNotify.Req notify:
                if (club == null)
                    return ENET_ERRORCODE.EC_NOT_JOIN_CLUB;
                club.info.notify_memo = notify.notify_memo;
                club.info.notify_dt = DateTime.UtcNow.ToString("o");
                ((P_ClubNotify.Res)res).notify_dt = club.info.notify_dt;
                break;
            case P_ClubChat.Req say:
            {
                // A "chat" line, its content the NormalChat the chat row reads.
                if (club == null)
                    return ENET_ERRORCODE.EC_NOT_JOIN_CLUB;
                var chat = new NormalChat { user_seq = me, nickname = user.player.nick, content = say.chat_content, reg_dt = res.curUTC };
                var line = new ChatData { ctg = "chat", content = JsonUtility.ToJson(chat) };
                club.chat.Add(line);
                ((P_ClubChat.Res)res).chat_data.Add(line);
                break;
            }
            case P_ChatList.Req list:
                // The lines before the start_idx newest ones the client holds.
                if (club == null)
                    return ENET_ERRORCODE.EC_NOT_JOIN_CLUB;
                ((P_ChatList.Res)res).chat_data = club.chat.GetRange(0, Math.Max(0, club.chat.Count - list.start_idx));
                break;
        }
        return ENET_ERRORCODE.EC_OK;
    }

    /// <summary>The player joins the club at the grade; the player's join requests elsewhere lapse.</summary>
    void Join(Club club, long seq, string grade)
    {
        clubs.ForEach(c => c.requests.Remove(seq));
        club.grades[seq] = grade;
    }

    /// <summary>True for a member of the club other than its master.</summary>
    static bool Other(Club club, long seq)
    {
        string grade;
        return club != null && club.grades.TryGetValue(seq, out grade) && grade != Master;
    }

    /// <summary>The club's info with its member count and its master's nick as the accounts hold them now.</summary>
    ClubInfo Info(Club club)
    {
        club.info.cur_member = club.grades.Count;
        foreach (var m in club.grades)
            if (m.Value == Master)
                club.info.master_nick = FindSeq(m.Key).player.nick;
        return club.info;
    }

    List<ClubUserInfo> Members(Club club)
    {
        var users = new List<ClubUserInfo>();
        foreach (var m in club.grades)
        {
            var u = Row<ClubUserInfo>(m.Key);
            u.club_grade = m.Value;
            users.Add(u);
        }
        return users;
    }

    /// <summary>A player's row in the club lists, from the account.</summary>
    T Row<T>(long seq) where T : ClubUserBase, new()
    {
        MyPlayerInfo p = FindSeq(seq).player;
        return new T { user_seq = p.user_seq, nickname = p.nick, tier = p.level, fan = p.exp };
    }

    /// <summary>A player's row in the friend lists, from the account, as SearchFriend's rows.</summary>
    T Friend<T>(long seq) where T : FriendInfo, new()
    {
        MyPlayerInfo p = FindSeq(seq).player;
        return new T { user_seq = p.user_seq, nickname = p.nick, tier = p.level, fan = p.exp };
    }
}
