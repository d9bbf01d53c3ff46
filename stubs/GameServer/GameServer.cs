// Stand-in for the game's API server. Plain: accounts kept in memory by account id, the token it hands out checked
// on later calls, curUTC the real clock, GateInfo's server_ip its own address. It reads each POST body with the
// game's own P_<Protocol>.Req class and answers with P_<Protocol>.Res, through the same JsonUtility; protocols
// without their own rule answer EC_OK with the fields the client reads, filled from the request and the account.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;

public partial class GameServer
{
    public class Account
    {
        public string token;
        public MyPlayerInfo player = new MyPlayerInfo();
        /// <summary>Each racket as it was before its last tuning, for TuningRacketCancel.</summary>
        public readonly Dictionary<string, Racket> untuned = new Dictionary<string, Racket>();
        /// <summary>How many times each shop product was bought, by shop_id.</summary>
        public readonly Dictionary<string, int> bought = new Dictionary<string, int>();
    }

    readonly HttpListener listener = new HttpListener();
    readonly System.Random random = new System.Random();
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    long lastSeq, lastPvp;
    public readonly string address;
    /// <summary>The lowest client version GateInfo accepts; an older one is answered EC_NEED_UPGRADE.</summary>
    public int lowestVersion;

    public GameServer(int port)
    {
        address = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(address);
        // ReqBase reads NetManager.instance.token when a request object is made, as on the client.
        if (NetManager.instance == null)
            new GameObject("NetManager").AddComponent<NetManager>();
    }

    /// <summary>Serves requests on this thread until Stop.</summary>
    public void Run()
    {
        listener.Start();
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { break; }
            try
            {
                Serve(ctx);
            }
            catch (Exception e)
            {
                // A request this stand-in can't answer, or a client gone before the answer: say so and go on.
                Console.WriteLine("[GameServer] " + ctx.Request.Url.AbsolutePath + " failed: " + e.Message);
                try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
            }
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
        string protocol = ctx.Request.Url.AbsolutePath.Trim('/');
        string answer;
        lock (accounts)
            answer = Handle(protocol, body);
        ctx.Response.StatusCode = answer == null ? 404 : 200;
        byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "");
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    /// <summary>Serves requests on a background thread.</summary>
    public void Start()
    {
        listener.Start();
        new Thread(Run) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
    }

    /// <summary>The answer to one protocol's request body, or null for an unknown protocol.</summary>
    public string Handle(string protocol, string body)
    {
        Type p = typeof(ReqBase).Assembly.GetType("Network.Protocols.P_" + protocol);
        if (p == null)
            return null;
        var req = (ReqBase)JsonUtility.FromJson(body, p.GetNestedType("Req"));
        var res = (ResBase)Activator.CreateInstance(p.GetNestedType("Res"));
        res.payload = req.payload;
        res.curUTC = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        res.result = Answer(protocol, req, res);
        Console.WriteLine("[GameServer] " + protocol + " -> " + res.result);
        return JsonUtility.ToJson(res);
    }

    ENET_ERRORCODE Answer(string protocol, ReqBase req, ResBase res)
    {
        switch (protocol)
        {
            case "GateInfo":
                if (((P_GateInfo.Req)req).version < lowestVersion)
                    return ENET_ERRORCODE.EC_NEED_UPGRADE;
                res.server_info.server_ip = address;
                res.server_info.version = ((P_GateInfo.Req)req).version;
                return ENET_ERRORCODE.EC_OK;
            case "SignUp":
                var up = (P_SignUp.Req)req;
                if (!accounts.ContainsKey(up.accountid))
                    accounts[up.accountid] = NewAccount(up.accountid, up.deviceid, up.accout_type, up.country);
                return ENET_ERRORCODE.EC_OK;
            case "SignIn":
                var inReq = (P_SignIn.Req)req;
                Account account;
                if (!accounts.TryGetValue(inReq.accountid, out account))
                    return ENET_ERRORCODE.EC_NOT_EXIST_USER;
                account.token = Guid.NewGuid().ToString("N");
                var inRes = (P_SignIn.Res)res;
                inRes.token = account.token;
                inRes.user_seq = account.player.user_seq;
                inRes.player_info = account.player;
                inRes.tomorrowUTC = new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeSeconds();
                inRes.season_end_time = SeasonEnd();
                return ENET_ERRORCODE.EC_OK;
            case "PlatformLink":
                // The device's guest account takes the platform's account id.
                var link = (P_PlatformLink.Req)req;
                Account linked;
                if (!accounts.TryGetValue("guest", out linked) || linked.player.uuid != link.deviceid)
                    return ENET_ERRORCODE.EC_NOT_EXIST_USER;
                accounts.Remove(linked.player.account_id);
                linked.player.account_id = link.accountid;
                accounts[link.accountid] = linked;
                return ENET_ERRORCODE.EC_OK;
            case "PlayInfo":
                // From the match server: the player of the session, by user_seq.
                Account player = FindSeq(req.user_seq);
                if (player == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_USER;
                ((P_PlayInfo.Res)res).user_seq = player.player.user_seq;
                ((P_PlayInfo.Res)res).player_info = Common<CommonPlayerInfo>(player.player);
                return ENET_ERRORCODE.EC_OK;
            case "StartPvp":
                ((P_StartPvp.Res)res).pvp_seq = ++lastPvp;
                return ENET_ERRORCODE.EC_OK;
            case "PvpResult":
                foreach (UserPvpInfo info in ((P_PvpResult.Req)req).userPvpInfoList)
                    ((P_PvpResult.Res)res).userPvpResultInfoList.Add(new UserPvpResultInfo { user_seq = info.playerInfo.user_seq });
                return ENET_ERRORCODE.EC_OK;
        }
        Account user = Find(req.token);
        if (user == null)
            return ENET_ERRORCODE.EC_NOT_EXIST_USER;
        Fill(res, req, user);
        FieldInfo sent = req.GetType().GetField("tutorial_id");
        if (sent != null)
        {
            // Guide phases sent with a request (TutorialComplete, ChangeNick, LeagueResult...) join the account's saved
            // ones; the answer echoes them (req_tutorial_id) with the whole saved list (res_tutorial_id).
            var phases = new List<string>((user.player.tutorial ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries));
            foreach (string phase in ((string)sent.GetValue(req) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
                if (!phases.Contains(phase))
                    phases.Add(phase);
            user.player.tutorial = string.Join(";", phases);
            res.GetType().GetField("req_tutorial_id").SetValue(res, sent.GetValue(req));
            res.GetType().GetField("res_tutorial_id").SetValue(res, user.player.tutorial);
        }
        switch (req)
        {
            case P_EquipCostume.Req equip:
            {
                // The costume goes into the slot its Costume row names; the answer carries both slots after the equip.
                CharacterInfo_Summary c = user.player.my_characters.Find(x => x.char_id == equip.charid);
                var row = DataManager.Instance.GetDataTableOnce<Data_CostumeInfo>(x => x.costume_id == equip.costumeid);
                if (c == null || row == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_COSTUME;
                if (row.costume_parts == "head")
                    c.head_costume_id = equip.costumeid;
                else
                    c.body_costume_id = equip.costumeid;
                ((P_EquipCostume.Res)res).head_costumeid = c.head_costume_id;
                ((P_EquipCostume.Res)res).body_costumeid = c.body_costume_id;
                break;
            }
            case P_LevelUpCharacter.Req up:
            {
                // The level goes up by one and the stats by the Character row's per-level increments.
                CharacterInfo_Summary c = user.player.my_characters.Find(x => x.char_id == up.char_id);
                var row = DataManager.Instance.GetData<Data_CharacterInfo>(up.char_id);
                if (c == null || row == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_CHARACTER;
                c.level++;
                c.atk += row.atk_inc; c.hp += row.hp_inc; c.chance += row.chance_inc; c.accuracy += row.accuracy_inc;
                var r = (P_LevelUpCharacter.Res)res;
                r.levelup_char = new CharacterInfo_Base { char_id = c.char_id, level = c.level, qty = c.qty, atk = c.atk, hp = c.hp, chance = c.chance, accuracy = c.accuracy };
                r.change_monetary = Wallet(user, "gold");
                break;
            }
            case P_LevelUpRacket.Req up:
            {
                // As LevelUpCharacter, with the Racket row's increments as TuningRacket counts them; the account's item comes back.
                Racket racket = user.player.my_rackets.Find(x => x.racket_id == up.racket_id);
                var row = DataManager.Instance.GetData<Data_RacketInfo>(up.racket_id);
                if (racket == null || row == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_RACKET;
                racket.level++;
                racket.atk += row.atk_inc; racket.hp += row.hp_inc; racket.chance += row.chance_inc; racket.accuracy += row.accuracy_inc;
                ((P_LevelUpRacket.Res)res).levelup_racket = racket;
                ((P_LevelUpRacket.Res)res).change_monetary = Wallet(user, "gold");
                break;
            }
            case P_LevelUpCostume.Req up:
            {
                Costume costume = user.player.my_costumes.Find(x => x.costume_id == up.costume_id);
                var row = DataManager.Instance.GetData<Data_CostumeInfo>(up.costume_id);
                if (costume == null || row == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_COSTUME;
                costume.level++;
                costume.atk += row.atk_inc; costume.hp += row.hp_inc; costume.chance += row.chance_inc; costume.accuracy += row.accuracy_inc;
                ((P_LevelUpCostume.Res)res).levelup_costume = costume;
                ((P_LevelUpCostume.Res)res).change_monetary = Wallet(user, "gold");
                break;
            }
            case P_LevelUpAcc.Req up:
            {
                Accessary acc = user.player.my_accessarys.Find(x => x.acc_id == up.acc_id);
                if (acc == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_ACC;
                acc.level++;
                ((P_LevelUpAcc.Res)res).levelup_acc = acc;
                ((P_LevelUpAcc.Res)res).change_monetary = Wallet(user, "gold");
                break;
            }
            case P_TuningRacket.Req tuning:
            {
                // The tuned stat (atk, hp, chance, accuracy) takes a value between the Racket row's bounds at the
                // racket's level; the racket as it was is kept for a cancel.
                Racket racket = user.player.my_rackets.Find(x => x.racket_id == tuning.tuning_racket_id);
                var row = DataManager.Instance.GetData<Data_RacketInfo>(tuning.tuning_racket_id);
                if (racket == null || row == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_RACKET;
                var before = new Racket();
                before.copy(racket);
                user.untuned[racket.racket_id] = before;
                int gained = racket.level - 1;
                if (tuning.tuning_type == 0)
                    racket.atk = Tuned(row.base_atk, row.min_atk_per, row.max_atk_per) + row.atk_inc * gained;
                else if (tuning.tuning_type == 1)
                    racket.hp = Tuned(row.base_hp, row.min_hp_per, row.max_hp_per) + row.hp_inc * gained;
                else if (tuning.tuning_type == 2)
                    racket.chance = Tuned(row.base_chance, row.min_chance_per, row.max_chance_per) + row.chance_inc * gained;
                else if (tuning.tuning_type == 3)
                    racket.accuracy = Tuned(row.base_accuracy, row.min_accuracy_per, row.max_accuracy_per) + row.accuracy_inc * gained;
                ((P_TuningRacket.Res)res).tuning_racket = racket;
                break;
            }
            case P_TuningRacketCancel.Req cancel:
            {
                Racket racket = user.player.my_rackets.Find(x => x.racket_id == cancel.cancel_racket_id);
                Racket before;
                if (racket == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_RACKET;
                if (user.untuned.TryGetValue(racket.racket_id, out before))
                    racket.copy(before);
                user.untuned.Remove(racket.racket_id);
                ((P_TuningRacketCancel.Res)res).cancel_racket = racket;
                break;
            }
            case P_ChangeNick.Req nick:
            {
                // The first naming (change_nick -1) is free; each naming is counted.
                ((P_ChangeNick.Res)res).isfree = user.player.change_nick == -1;
                user.player.nick = nick.nick;
                ((P_ChangeNick.Res)res).change_nick = ++user.player.change_nick;
                break;
            }
            case P_TeamChange.Req team:
            {
                // As the client applies it: the deck number, and each sent deck's characters by slot. A deck the
                // account does not hold is refused.
                Predicate<int> held = n => user.player.my_decks.Exists(d => d.deck_num == n);
                if (team.deck_num > 0 && !held(team.deck_num) || !team.change_deck.TrueForAll(d => held(d.deck_num)))
                    return ENET_ERRORCODE.EC_NOT_DATA;
                if (team.deck_num > 0)
                    user.player.deck_num = team.deck_num;
                foreach (Deck deck in team.change_deck)
                    foreach (DeckChar c in deck.deck_characters)
                        user.player.my_decks.Find(d => d.deck_num == deck.deck_num).deck_characters.Find(x => x.slot == c.slot).char_id = c.char_id;
                break;
            }
            case P_EquipRacket.Req _:
            case P_ClearRacket.Req _:
            case P_EquipAcc.Req _:
            case P_ClearAcc.Req _:
            case P_EquipSkill.Req _:
                if (!Equip(user, req))
                    return ENET_ERRORCODE.EC_NOT_EXIST_CHARACTER;
                break;
            case P_UserProfile.Req profile:
            {
                // The profiled player as the account holds it.
                Account seen = FindSeq(profile.profile_user_seq);
                if (seen == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_USER;
                var r = (P_UserProfile.Res)res;
                r.profile = Common<UserProfileInfo>(seen.player);
                r.profile.profile_stats = seen.player.my_profile_stats;
                r.friendReq = seen != user;     // as SearchFriend's rows: a request may be sent to another player
                break;
            }
            case P_SearchFriend.Req search:
            {
                // The other players whose nick holds the searched text; a request may be sent to each.
                foreach (var a in accounts.Values)
                    if (a != user && a.player.nick.Contains(search.search_name ?? string.Empty))
                        ((P_SearchFriend.Res)res).search_friends.Add(new SearchFriendInfo { user_seq = a.player.user_seq, nickname = a.player.nick, tier = a.player.level, fan = a.player.exp, friendReq = true });
                break;
            }
            case P_BuySkillSlot.Req slot:
            {
                CharacterInfo_Summary c = user.player.my_characters.Find(x => x.char_id == slot.char_id);
                if (c == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_CHARACTER;
                if (slot.slot_name == "nb_2")
                    c.nb_skill_slot_02 = string.Empty;
                else if (slot.slot_name == "nf_2")
                    c.nf_skill_slot_02 = string.Empty;
                ((P_BuySkillSlot.Res)res).change_monetary = Wallet(user, "cash");
                break;
            }
            case P_LevelUpSkill.Req skillUp:
            {
                // The skill goes up a level; at its Skill row's unlock_level the row's unlock_next_skill joins the account.
                CharacterInfo_Summary c = user.player.my_characters.Find(x => x.char_id == skillUp.char_id);
                Skill skill = c == null ? null : c.skill_list.Find(x => x.skill_id == skillUp.skill_id && x.ani_num == skillUp.ani_num);
                if (skill == null)
                    return ENET_ERRORCODE.EC_NOT_EXIST_SKILL;
                skill.level++;
                var r = (P_LevelUpSkill.Res)res;
                r.skillinfo = skill;
                r.change_monetary = Wallet(user, "gold");
                var row = DataManager.Instance.GetDataTableOnce<Data_SkillInfo>(x => x.char_id == c.char_id && x.skill_id == skill.skill_id && x.skill_anim == skill.ani_num);
                if (row != null && row.unlock_level == skill.level && !string.IsNullOrEmpty(row.unlock_next_skill))
                {
                    string[] next = row.unlock_next_skill.Split('_');
                    var unlocked = NewSkill(c.char_id, next[1], skill.ctg, int.Parse(next[2]));
                    c.skill_list.Add(unlocked);
                    r.unlockSkill.Add(unlocked);
                }
                break;
            }
            case P_MissionDailyPTReward.Req daily:
            {
                // The claimed point slot joins the account's claimed list; the answer carries the whole list.
                if (!user.player.my_daily_mission_complete_rewards.Contains(daily.complete_slot_id))
                    user.player.my_daily_mission_complete_rewards.Add(daily.complete_slot_id);
                ((P_MissionDailyPTReward.Res)res).complete_list = user.player.my_daily_mission_complete_rewards;
                break;
            }
            case P_MissionAchievePTReward.Req achieve:
            {
                if (!user.player.my_main_mission_complete_rewards.Contains(achieve.complete_slot_id))
                    user.player.my_main_mission_complete_rewards.Add(achieve.complete_slot_id);
                ((P_MissionAchievePTReward.Res)res).complete_list = user.player.my_main_mission_complete_rewards;
                break;
            }
            case P_ShopAllList.Req _:
            {
                // One product per shop list, from the Shop table row of the list's category (else the table's first row).
                var r = (P_ShopAllList.Res)res;
                r.today_product_list.Add(Product<TodayProduct>(user, "today"));
                r.randombox_product_list.Add(Product<ProductBase>(user, "randombox"));
                r.gold_product_list.Add(Product<ProductBase>(user, "gold"));
                r.cash_product_list.Add(Product<ProductBase>(user, "cash"));
                r.package_list.Add(Product<PackageProduct>(user, "package"));
                r.limited_list.Add(Product<PackageProduct>(user, "limited"));
                break;
            }
            case P_RefreshTodayShop.Req _:
                // Today's rows, as ShopAllList answers them.
                ((P_RefreshTodayShop.Res)res).product_list.Add(Product<TodayProduct>(user, "today"));
                break;
            case P_BuyTodayProd.Req _:
            case P_BuyLimitedProd.Req _:
            case P_BuyPackageProd.Req _:
            {
                // The account counts the product's purchases; the answer carries the count.
                string shop_id = (string)req.GetType().GetField("shop_id").GetValue(req);
                user.bought[shop_id] = user.bought.GetValueOrDefault(shop_id) + 1;
                res.GetType().GetField("buy_count").SetValue(res, user.bought[shop_id]);
                break;
            }
            case P_BuyRandomProd.Req _:
            {
                var r = (P_BuyRandomProd.Res)res;
                r.reward_item.Add(Draw(user, r.reward_racket));
                break;
            }
            case P_LiveEventList.Req _:
            {
                // One entry per LiveEvent table row open today (its target_week holds today's day of the week, 0 for
                // Sunday), with the row's daily free and cash ticket counts and today's window from fr_time to to_time ("hhmm").
                DateTime today = DateTime.UtcNow.Date;
                Func<string, long> at = hhmm => new DateTimeOffset(today + TimeSpan.ParseExact(hhmm, "hhmm", null)).ToUnixTimeSeconds();
                foreach (Data_LiveEventInfo row in DataManager.Instance.GetDataTable<Data_LiveEventInfo>())
                    if (row.target_week.Contains(((int)today.DayOfWeek).ToString()))
                        ((P_LiveEventList.Res)res).live_event_list.Add(new LiveEvent { live_id = row.live_id, max_free_ticket_count = row.free_play_count, max_cash_ticket_count = row.cash_play_count, fr_dt = at(row.fr_time), to_dt = at(row.to_time) });
                break;
            }
            case P_MissionReward.Req mission:
            {
                // The claimed mission as the account holds it (else by the requested id).
                Mission own = user.player.my_missions.Find(x => x.mission_id == mission.mission_id);
                ((P_MissionReward.Res)res).reward_mission = own ?? new Mission { mission_id = mission.mission_id };
                break;
            }
            case P_LeagueResult.Req league:
            {
                // The player's result row: its team side as the request lists it, its tier and exp and league rank as the
                // account holds them (no tier or exp rule here).
                var r = (P_LeagueResult.Res)res;
                UserLeagueInfo mine = league.userLeagueInfoList.Find(x => x.playerInfo.user_seq == user.player.user_seq);
                r.result_info.teamSide = mine == null ? TEAM.NONE : (TEAM)mine.team;
                r.result_info.tier = user.player.level;
                r.result_info.exp = user.player.exp;
                r.league_rank = user.player.league_rank;
                break;
            }
            case P_StartLeague.Req _:
            {
                // The opponent: another stored account (else the player's own team), with a league token.
                Account enemy = user;
                foreach (var a in accounts.Values)
                    if (a != user)
                        enemy = a;
                var r = (P_StartLeague.Res)res;
                r.enemy = Common<CommonPlayerInfo>(enemy.player);
                r.league_token = Guid.NewGuid().ToString("N");
                break;
            }
            case P_RankingList.Req _:
            {
                // The player's own row in both lists, in league tier 1 of season 1 ("<version>_<tier>_<season>").
                var row = new UserRankInfo { rank = 1, user_seq = user.player.user_seq, nick = user.player.nick, country = user.player.country, fan = user.player.exp, tier = user.player.level };
                var r = (P_RankingList.Res)res;
                r.league_ranking.Add(row);
                r.total_ranking.Add(row);
                r.my_total_rank = 1;
                r.total_user = accounts.Count;
                r.season_id = "s1_1_1";
                r.endtime = SeasonEnd();
                r.first_class_info = new FirstClassInfo { user_seq = row.user_seq, nick = row.nick, stat = row.stat };  // rank 1's
                break;
            }
            case P_LiveEventEnter.Req live:
            {
                // A free entry with its own live token.
                var r = (P_LiveEventEnter.Res)res;
                r.isFree = true;
                r.token = Guid.NewGuid().ToString("N");
                r.live_event.live_id = live.live_id;
                break;
            }
            default:
                return Social(req, res, user);   // friends and clubs (Social.cs)
        }
        return ENET_ERRORCODE.EC_OK;
    }

    /// <summary>The end of the running season: a week from today.</summary>
    static long SeasonEnd()
    {
        return new DateTimeOffset(DateTime.UtcNow.Date.AddDays(7)).ToUnixTimeSeconds();
    }

    /// <summary>Keeps an equip or release on the account's character, as the client applies it; false for a character
    /// the account does not hold.</summary>
    static bool Equip(Account user, ReqBase req)
    {
        string char_id = (string)(req.GetType().GetField("charid") ?? req.GetType().GetField("char_id")).GetValue(req);
        CharacterInfo_Summary c = user.player.my_characters.Find(x => x.char_id == char_id);
        if (c == null)
            return false;
        if (req is P_EquipRacket.Req racket)
            c.racket_id = racket.racketid;
        else if (req is P_ClearRacket.Req)
            c.racket_id = user.player.my_rackets.Find(x => x.is_starter).racket_id;
        else if (req is P_EquipAcc.Req acc)
            Slot(c, acc.accslot, acc.accid);
        else if (req is P_ClearAcc.Req clear)
            Slot(c, clear.accslot, string.Empty);
        else
            foreach (EquipSkillInfo slot in ((P_EquipSkill.Req)req).equip_list)
            {
                if (slot.slot_name == "sb") c.sb_skill_slot = slot.skill_name;
                else if (slot.slot_name == "sf") c.sf_skill_slot = slot.skill_name;
                else if (slot.slot_name == "nb_1") c.nb_skill_slot_01 = slot.skill_name;
                else if (slot.slot_name == "nb_2") c.nb_skill_slot_02 = slot.skill_name;
                else if (slot.slot_name == "nf_1") c.nf_skill_slot_01 = slot.skill_name;
                else if (slot.slot_name == "nf_2") c.nf_skill_slot_02 = slot.skill_name;
            }
        return true;
    }

    static void Slot(CharacterInfo_Summary c, int accslot, string acc_id)
    {
        if (accslot == 0)
            c.acc_id_01 = acc_id;
        else if (accslot == 1)
            c.acc_id_02 = acc_id;
    }

    /// <summary>A stat of a tuning: the base value times a share between the row's min and max percent.</summary>
    float Tuned(float value, float min, float max)
    {
        return value * (min + (max - min) * (float)random.NextDouble());
    }

    static MonetaryBase Wallet(Account user, string ctg)
    {
        MonetaryBase m = user.player.my_monetarys.Find(x => x.ctg == ctg);
        return new MonetaryBase { ctg = m.ctg, amount = m.amount, buy_amount = m.buy_amount };
    }

    static T Product<T>(Account user, string ctg) where T : ProductBase, new()
    {
        Data_ShopInfo row = DataManager.Instance.GetDataTableOnce<Data_ShopInfo>(x => x.shop_category == ctg)
            ?? DataManager.Instance.GetDataTable<Data_ShopInfo>()[0];
        var p = new T
        {
            shop_id = row.shop_id, ctg = ctg, currency = row.currency, price = row.price, sale_discount = row.sale_discount,
            qty = row.config_qty, sell_count = (int)row.sell_count, buy_count = user.bought.GetValueOrDefault(row.shop_id),
            iap_id = row.iap_id, app_market = row.app_market,
        };
        if (p is TodayProduct today)
        {
            // parts names the table of the product's prod_id (the client frames a character product by it).
            today.item_id = row.prod_id;
            today.parts = DataManager.Instance.GetData<Data_CharacterInfo>(row.prod_id) != null ? "character"
                : DataManager.Instance.GetData<Data_RacketInfo>(row.prod_id) != null ? "racket"
                : DataManager.Instance.GetData<Data_CostumeInfo>(row.prod_id) != null ? "costume" : string.Empty;
        }
        return p;
    }

    /// <summary>A random box's reward: one row drawn from the Costume, Racket and Accessary tables, which the account
    /// holds one more of (a drawn racket also goes into rackets, as the client takes rackets from there).</summary>
    ItemCategory Draw(Account user, List<Racket> rackets)
    {
        var costumes = DataManager.Instance.GetDataTable<Data_CostumeInfo>();
        var racketRows = DataManager.Instance.GetDataTable<Data_RacketInfo>();
        var accs = DataManager.Instance.GetDataTable<Data_AccessaryInfo>();
        int n = random.Next(costumes.Length + racketRows.Length + accs.Length);
        var item = new ItemCategory { ctg = "equip", reward_qty = 1 };
        if (n < costumes.Length)
        {
            Data_CostumeInfo row = costumes[n];
            Costume c = user.player.my_costumes.Find(x => x.costume_id == row.costume_id);
            if (c == null)
                user.player.my_costumes.Add(c = new Costume { costume_id = row.costume_id, char_id = row.char_id, name_code = row.costume_name, atk = row.atk_base, hp = row.hp_base, chance = row.chance_base, accuracy = row.accuracy_base, cmd = row.cmd });
            item.parts = row.costume_parts;
            item.item_id = row.costume_id;
            item.result_qty = ++c.qty;
        }
        else if ((n -= costumes.Length) < racketRows.Length)
        {
            Data_RacketInfo row = racketRows[n];
            Racket r = user.player.my_rackets.Find(x => x.racket_id == row.racket_id);
            if (r == null)
                user.player.my_rackets.Add(r = new Racket { racket_id = row.racket_id, qty = 0, atk = row.base_atk, hp = row.base_hp, chance = row.base_chance, accuracy = row.base_accuracy, cmd = row.cmd });
            item.parts = "racket";
            item.item_id = row.racket_id;
            item.result_qty = ++r.qty;
            rackets.Add(r);
        }
        else
        {
            Data_AccessaryInfo row = accs[n - racketRows.Length];
            Accessary a = user.player.my_accessarys.Find(x => x.acc_id == row.accessary_id);
            if (a == null)
                user.player.my_accessarys.Add(a = new Accessary { acc_id = row.accessary_id, name_code = row.accessary_name, level = 1, slot = -1, atk = row.atk_base, hp = row.hp_base, chance = row.chance_base, accuracy = row.accuracy_base, cmd = row.cmd_id });
            item.parts = "acc";
            item.item_id = row.accessary_id;
            item.result_qty = ++a.qty;
        }
        return item;
    }

    Account FindSeq(long seq)
    {
        foreach (var a in accounts.Values)
            if (a.player.user_seq == seq)
                return a;
        return null;
    }

    /// <summary>What the match server or another player is told of a player: the profile and the characters of the current
    /// deck, each with its stats and the account's own racket, costumes, accessories and slotted skills.</summary>
    static T Common<T>(MyPlayerInfo p) where T : CommonPlayerInfo, new()
    {
        var info = new T { user_seq = p.user_seq, nick = p.nick, level = p.level, exp = p.exp, country = p.country };
        foreach (DeckChar c in p.my_decks.Find(d => d.deck_num == p.deck_num).deck_characters)
        {
            CharacterInfo_Summary o = p.my_characters.Find(x => x.char_id == c.char_id);
            info.equip_characters.Add(new CharacterInfo_Detail
            {
                char_id = o.char_id, name_code = o.name_code, level = o.level, qty = o.qty, slot = c.slot, atk = o.atk, hp = o.hp, chance = o.chance, accuracy = o.accuracy,
                racket = p.my_rackets.Find(x => x.racket_id == o.racket_id),
                head_costume = Worn(p, o.head_costume_id, null), body_costume = Worn(p, o.body_costume_id, o.char_id),
                acc_01 = p.my_accessarys.Find(x => x.acc_id == o.acc_id_01) ?? new Accessary(),
                acc_02 = p.my_accessarys.Find(x => x.acc_id == o.acc_id_02) ?? new Accessary(),
                sb_skill = Slotted(o, o.sb_skill_slot), sf_skill = Slotted(o, o.sf_skill_slot),
                nb_skill_01 = Slotted(o, o.nb_skill_slot_01), nb_skill_02 = Slotted(o, o.nb_skill_slot_02),
                nf_skill_01 = Slotted(o, o.nf_skill_slot_01), nf_skill_02 = Slotted(o, o.nf_skill_slot_02),
            });
        }
        return info;
    }

    /// <summary>A worn costume as the client counts it for itself (CharacterInfo_Detail.copy): the body one carries the
    /// stats of all the character's costumes, the head one none.</summary>
    static Costume Worn(MyPlayerInfo p, string costume_id, string char_id)
    {
        var worn = new Costume();
        worn.copy(p.my_costumes.Find(x => x.costume_id == costume_id));
        worn.InitStat();
        foreach (Costume c in p.my_costumes.FindAll(x => x.char_id == char_id))
        {
            worn.atk += c.atk;
            worn.hp += c.hp;
            worn.chance += c.chance;
            worn.accuracy += c.accuracy;
        }
        return worn;
    }

    /// <summary>The character's skill in a slot ("char_skill_ani"); a locked or empty slot holds none.</summary>
    static Skill Slotted(CharacterInfo_Summary c, string slot)
    {
        string[] s = (slot ?? "").Split('_');
        return (s.Length < 3 ? null : c.skill_list.Find(x => x.skill_id == s[1] && x.ani_num == int.Parse(s[2]))) ?? new Skill();
    }

    Account Find(string token)
    {
        foreach (var a in accounts.Values)
            if (!string.IsNullOrEmpty(token) && a.token == token)
                return a;
        return null;
    }

    /// <summary>Fills the answer's fields from the request's fields of the same name and from the account.</summary>
    static void Fill(ResBase res, ReqBase req, Account user)
    {
        foreach (FieldInfo f in res.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.DeclaringType == typeof(ResBase))
                continue;
            FieldInfo from = req.GetType().GetField(f.Name, BindingFlags.Public | BindingFlags.Instance);
            if (from != null && f.FieldType.IsAssignableFrom(from.FieldType))
                f.SetValue(res, from.GetValue(req));
            else if (user != null && f.FieldType.IsAssignableFrom(typeof(MyPlayerInfo)))
                f.SetValue(res, user.player);
            else if (user != null && f.Name == "user_seq")
                f.SetValue(res, user.player.user_seq);
        }
    }

    Account NewAccount(string accountid, string deviceid, string type, string country)
    {
        var a = new Account();
        MyPlayerInfo p = a.player;
        p.user_seq = ++lastSeq;
        p.account_id = accountid;
        p.uuid = deviceid;
        p.account_type = type;
        p.country = string.IsNullOrEmpty(country) ? DataManager.Instance.GetDataTable<Data_CountryInfo>()[0].counry_code : country;  // the client sends none
        p.nick = "#new#" + p.user_seq;
        p.change_nick = -1;  // the first naming is free
        p.level = 1;
        p.tutorial = string.Empty;
        p.deck_num = 1;
        var deck = new Deck { deck_num = 1 };
        var racket = DataManager.Instance.GetData<Data_RacketInfo>("racket_starter_01");
        p.my_rackets.Add(new Racket { racket_id = racket.racket_id, is_starter = true, atk = racket.base_atk, hp = racket.base_hp, chance = racket.base_chance, accuracy = racket.base_accuracy });
        foreach (string id in StartCharacters)
        {
            // A level-1 character's stats are its Character row's base values, as the client sets them for a new character.
            var data = DataManager.Instance.GetDataTableOnce<Data_CharacterInfo>(x => x.char_id == id);
            var c = new CharacterInfo_Summary
            {
                char_id = id, level = 1, qty = 1, slot = deck.deck_characters.Count,
                atk = data.atk_base, hp = data.hp_base, chance = data.chance_base, accuracy = data.accuracy_base,
                racket_id = "racket_starter_01", head_costume_id = "head_" + id + "_skin_01", body_costume_id = "body_" + id + "_skin_01",
                sb_skill_slot = id + "_sb_01", sf_skill_slot = id + "_sf_01", nb_skill_slot_01 = id + "_nb_01", nb_skill_slot_02 = "lock",
                nf_skill_slot_01 = id + "_nf_01", nf_skill_slot_02 = "lock",
            };
            // The skills a character starts with: its Skill rows that need no other skill's level.
            foreach (Data_SkillInfo row in DataManager.Instance.GetDataTable<Data_SkillInfo>(x => x.char_id == id && x.unlock_target_level == 0))
                c.skill_list.Add(NewSkill(id, row.skill_id, row.skill_ctg, row.skill_anim));
            p.my_characters.Add(c);
            p.my_costumes.Add(new Costume { costume_id = c.head_costume_id, char_id = id });
            p.my_costumes.Add(new Costume { costume_id = c.body_costume_id, char_id = id });
            deck.deck_characters.Add(new DeckChar { char_id = id, slot = c.slot });
        }
        // Decks 1, 2 and 3 of the starting characters, as the client's own offline player holds them.
        for (int n = 1; n <= 3; n++)
            p.my_decks.Add(new Deck(deck) { deck_num = n });
        foreach (string ctg in new[] { "gold", "cash", "daily_pt", "achieve_pt" })
            p.my_monetarys.Add(new MonetaryBase { ctg = ctg, amount = 1000 });
        foreach (Data_MissionInfo row in DataManager.Instance.GetDataTable<Data_MissionInfo>())
            p.my_missions.Add(new Mission { mission_id = row.mission_id, mission_ctg = row.mission_ctg });
        return a;
    }

    static Skill NewSkill(string char_id, string skill_id, string ctg, int ani)
    {
        return new Skill { skill_id = skill_id, ctg = ctg, level = 1, ani_num = ani, skill_full_id = char_id + "_" + skill_id + "_" + ani.ToString("D2") };
    }

    /// <summary>The characters a new account starts with: rows of the Character table.</summary>
    public static readonly string[] StartCharacters = { "yuna", "stephanie", "cena" };
}
