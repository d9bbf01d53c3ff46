/// <summary>
/// API protocol names. NetManager.Request dispatches on them and appends them to the API server
/// address, so each constant is its own name.
/// </summary>
public static class ePROTOCOL
{
    /// <summary>
    /// GameServer finds the P_ class by "P_" plus this name and answers an unknown name with 404;
    /// GateInfo needs no token, and a version below lowestVersion gets EC_NEED_UPGRADE.
    /// </summary>
    public const string GateInfo = "GateInfo";
    public const string KeepAlive = "KeepAlive";
    /// <summary>
    /// SignIn gives a fresh token on each call, and later protocols must carry it; an unknown
    /// account id gets EC_NOT_EXIST_USER.
    /// </summary>
    public const string SignIn = "SignIn";
    /// <summary>
    /// A repeated SignUp for a known account id keeps that account unchanged.
    /// </summary>
    public const string SignUp = "SignUp";
    /// <summary>
    /// Only the account stored under "guest" moves, and only when its uuid equals the sent device
    /// id.
    /// </summary>
    public const string PlatformLink = "PlatformLink";
    /// <summary>
    /// Sent tutorial_id phases, split on ';', join the saved list once each, so a phase sent twice
    /// is stored once.
    /// </summary>
    public const string TutorialComplete = "TutorialComplete";
    /// <summary>
    /// The first naming is free because a new account starts with change_nick at -1.
    /// </summary>
    public const string ChangeNick = "ChangeNick";
    /// <summary>
    /// If the sent deck number or any sent deck is not held, nothing changes and the answer is
    /// EC_NOT_DATA.
    /// </summary>
    public const string TeamChange = "TeamChange";
    public const string EquipCostume = "EquipCostume";
    public const string EquipRacket = "EquipRacket";
    public const string ClearRacket = "ClearRacket";
    public const string EquipAcc = "EquipAcc";
    public const string ClearAcc = "ClearAcc";
    public const string EquipSkill = "EquipSkill";
    public const string LevelUpCharacter = "LevelUpCharacter";
    public const string LevelUpCostume = "LevelUpCostume";
    public const string LevelUpRacket = "LevelUpRacket";
    public const string LevelUpAcc = "LevelUpAcc";
    public const string LevelUpSkill = "LevelUpSkill";
    public const string TuningRacket = "TuningRacket";
    /// <summary>
    /// Restores the copy kept at the last tuning; with no kept copy the racket stays as it is.
    /// </summary>
    public const string TuningRacketCancel = "TuningRacketCancel";
    public const string BuySkillSlot = "BuySkillSlot";
    public const string ShopAllList = "ShopAllList";
    public const string BuyGoldProd = "BuyGoldProd";
    public const string BuyLimitedProd = "BuyLimitedProd";
    public const string BuyPackageProd = "BuyPackageProd";
    public const string BuyRandomProd = "BuyRandomProd";
    /// <summary>
    /// Counted per shop_id, so BuyTodayProd, BuyLimitedProd and BuyPackageProd share one count for
    /// the same product.
    /// </summary>
    public const string BuyTodayProd = "BuyTodayProd";
    public const string RefreshTodayShop = "RefreshTodayShop";
    public const string IapReady = "IapReady";
    public const string IapDone = "IapDone";
    public const string LiveEventList = "LiveEventList";
    public const string LiveEventEnter = "LiveEventEnter";
    public const string LiveEventResult = "LiveEventResult";
    /// <summary>
    /// The opponent is the last other account found, or the player's own team when no other exists.
    /// </summary>
    public const string StartLeague = "StartLeague";
    public const string LeagueResult = "LeagueResult";
    public const string MissionReward = "MissionReward";
    public const string MissionDailyPTReward = "MissionDailyPTReward";
    public const string MissionAchievePTReward = "MissionAchievePTReward";
    public const string RankingList = "RankingList";
    public const string SeasonNoticeComplete = "SeasonNoticeComplete";
    public const string SocialInfo = "SocialInfo";
    public const string UserProfile = "UserProfile";
    public const string RecommendFriendList = "RecommendFriendList";
    public const string FriendRequest = "FriendRequest";
    public const string FriendAccept = "FriendAccept";
    public const string FriendReject = "FriendReject";
    public const string DeleteFriends = "DeleteFriends";
    public const string SearchFriend = "SearchFriend";
    public const string ClubList = "ClubList";
    public const string CreateClub = "CreateClub";
    public const string JoinClub = "JoinClub";
    public const string WithdrawClub = "WithdrawClub";
    public const string ClubJoinAccept = "ClubJoinAccept";
    public const string ClubJoinReject = "ClubJoinReject";
    public const string SearchClub = "SearchClub";
    public const string DropClub = "DropClub";
    public const string ChangeClubMaster = "ChangeClubMaster";
    public const string ChangeClubMemberGrade = "ChangeClubMemberGrade";
    public const string KickClubMember = "KickClubMember";
    public const string ClubChat = "ClubChat";
    public const string ChatList = "ChatList";
    public const string ClubProfile = "ClubProfile";
    public const string ClubAttend = "ClubAttend";
    public const string ClubNotify = "ClubNotify";
    public const string ClubInfoChange = "ClubInfoChange";
}
