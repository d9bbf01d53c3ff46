/*
 * Keeps the client's singleton game state and runs the account sign-in flow against the server.
 * Sign-in, sign-up and platform linking call one another from their network callbacks. A missing
 * user leads to sign-up, and a successful sign-up or link re-enters sign-in, so the caller's
 * success action fires only when sign-in itself returns EC_NONE. Reward and refresh lists from the
 * server are merged by string category into the shared myInfo and mySocialInfo objects, creating
 * missing entries and overwriting quantities. Judgement turns one attack request into a scoring
 * team, an attack pattern, a chance-point change and per-player statistics, and records each
 * request in userAtackList; MyInfoInit fills myInfo with fixed test data.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using Network.Protocols;
using Network.Packet;
using System.Net.NetworkInformation;
using System;

/// <summary>
/// The methods below write through GameInstance.instance rather than this, so their changes land on
/// whatever object the singleton accessor returns, while field initializers and MyInfoInit use this
/// object's own fields.
/// </summary>
public class GameInstance : Singleton<GameInstance>
{
    /// <summary>
    /// Season end time from the server. It is parsed from the second content string of a season
    /// start or season end refresh entry.
    /// </summary>
    public long season_end_time;

    /// <summary>
    /// The setter hands the new value to the clock manager before storing it, so while
    /// SetServerTime runs, curUTC still returns the previous value. The getter only returns the
    /// backing field and never asks the clock.
    /// </summary>
    public long curUTC
    {
        get { return _curUTC; }
        set
        {
            ClockManager.instance.SetServerTime(value);
            _curUTC = value;
        }
    }
    long _curUTC;

    public long tomorrowUTC;

    /// <summary>
    /// Walks every network interface and formats each hardware address as uppercase two-digit hex
    /// with no separators, so bytes 0A 1B 2C become "0A1B2C". Each result is only printed, and the
    /// method returns null whatever interfaces it finds.
    /// </summary>
    public static string GetMacAddress()
    {
        NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

        foreach (NetworkInterface adapter in nics)
        {
            PhysicalAddress address = adapter.GetPhysicalAddress();
            byte[] bytes = address.GetAddressBytes();
            // mac starts as null, and concatenating null with a string yields just the string, so
            // the first byte needs no special case; an interface with no address bytes prints
            // "mac=" and nothing after it.
            string mac = null;
            for (int i = 0; i < bytes.Length; i++)
            {
                mac = mac + string.Format("{0}", bytes[i].ToString("X2"));
            }
            print("mac=" + mac);
        }

        return null;
    }

    /// <summary>
    /// Returns Unity's device identifier, and falls back to GetMacAddress only when Unity reports
    /// the exact literal "n/a". In that case the value passed on is the null that GetMacAddress
    /// returns.
    /// </summary>
    public static string GetUUID()
    {
        string deviceID = SystemInfo.deviceUniqueIdentifier;
        if ("n/a" == deviceID)
        {
            deviceID = GetMacAddress();
        }
        return deviceID;
    }

    /// <summary>
    /// Sends a sign-in request and resolves the outcome in its callback. On an unknown user,
    /// loginSuccess is handed to SignUP; on an existing guest it goes to PlatformLinkProcess or
    /// SignUP, and both re-enter Login after their own success. The action is therefore invoked
    /// only from the EC_NONE branch here. Any result code not tested below leaves the callback
    /// without a popup, a retry or a call to loginSuccess.
    /// </summary>
    public void Login(string accountid, System.Action loginSuccess = null)
    {
        P_SignIn.Req request = new P_SignIn.Req();
        request.accountid = accountid;
        // GetUUID runs a second time for the log line below, so on a device without an identifier
        // the interface scan and its prints happen twice per sign-in.
        request.deviceid = GetUUID();
        request.version = ClientVersion.Current.ToInt();
        print("uuid=>" + GetUUID());
        NetInterfaceApi.instance.signIn(request, (P_SignIn.ResCallback pRes) =>
        {
            // An unknown account is registered with the same id and success action. SignUP calls
            // Login again when it succeeds, which gives a sign-in, sign-up, sign-in round trip; if
            // that second sign-in still reports an unknown user, the cycle repeats.
            if (pRes.result == ENET_ERRORCODE.EC_NOT_EXIST_USER)
            {
                SignUP(accountid, loginSuccess);
                return;
            }
            else if (pRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
            {
                // The version popup's only action opens the store page. Nothing retries sign-in
                // afterwards, so the login flow ends at this popup and loginSuccess is not called.
                var pop = new Popup.OneButton
                {
                    Title = "UI_VersionUpdate ",
                    Message = "Sys_popup_versionUpdate",
                    Monetary = null,
                    FirstBtn_Txt = "UI_Confirm",
                };
                pop.Popup((ok) =>
                {
                  
                  Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                  return;
                });
                PopupManager.Instance.Push(pop, true);
                return;
            }
            else if (pRes.result == ENET_ERRORCODE.EC_EXIST_GUEST)
            {
                // The two parameters fill the localized message with the existing guest account's
                // tier, converted to text, and its nickname. Confirm links that guest to
                // accountid; cancel signs up a new account under accountid instead.
                var pop = new Popup.TwoButton
                {
                    Title = "UI_AccountLink",
                    Message = "Sys_popup_GuestLink",
                    S_First_Param = pRes.tier.ToString(),
                    S_Second_Param = pRes.nick,
                    FirstBtn_Txt = "UI_Confirm",
                    SecondBtn_Txt = "UI_Cancel"
                };
                pop.Popup((bOk) =>
                {
                    if (bOk)
                    {
                        PlatformLinkProcess(accountid, loginSuccess);
                    }
                    else
                    {
                        SignUP(accountid, loginSuccess);
                    }

                    return;
                });
                PopupManager.Instance.Push(pop, true);
            }
            else if (pRes.result == ENET_ERRORCODE.EC_NONE)
            {
                // Tutorial progress is restored from myInfo.tutorial before the caller's success
                // action runs, so anything the action does with guides already sees the saved
                // phases.
                GuideManager.SetSavePhases(GameInstance.instance.myInfo.tutorial);

                if (loginSuccess != null)
                {
                    loginSuccess.Invoke();
                }
                return;
            }
        });
    }

    /// <summary>
    /// Registers a new account and, on EC_NONE, signs in again with the same id and success action.
    /// The account type is the Unity runtime platform name, for example "Android", and both os and
    /// os_ver carry the full SystemInfo.operatingSystem string.
    /// </summary>
    public void SignUP(string accountid, System.Action loginSuccess = null)
    {
        P_SignUp.Req request = new P_SignUp.Req();
        request.accountid = accountid;
        request.accout_type = Application.platform.ToString();
        request.deviceid = GetUUID();
        request.os = SystemInfo.operatingSystem;
        request.os_ver = SystemInfo.operatingSystem;
        request.version = ClientVersion.Current.ToInt();
        NetInterfaceApi.instance.signUp(request, (P_SignUp.ResCallback pRes) =>
        {
            // Failures other than EC_NEED_UPGRADE fall through with no popup and no retry, and
            // loginSuccess is never invoked.
            if (pRes.result != ENET_ERRORCODE.EC_NONE)
            {
                if (pRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                {
                    var pop = new Popup.OneButton
                    {
                        Title = "UI_VersionUpdate ",
                        Message = "Sys_popup_versionUpdate",
                        Monetary = null,
                        FirstBtn_Txt = "UI_Confirm",
                    };
                    pop.Popup((ok) =>
                    {

                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                        return;
                    });
                    PopupManager.Instance.Push(pop, true);
                    return;
                }
            }
            else
            {
                Login(accountid, loginSuccess);
            }
        });
    }

    /// <summary>
    /// Ties the account id to this device's id after the player confirms the guest-link popup in
    /// Login. Success re-runs Login with the same id and action; any failure other than an upgrade
    /// demand ends the flow at the bare return below.
    /// </summary>
    void PlatformLinkProcess(string accountid, System.Action loginSuccess = null)
    {
        P_PlatformLink.Req request = new P_PlatformLink.Req();
        request.accountid = accountid;
        request.deviceid = GetUUID();
        NetInterfaceApi.instance.PlatformLink(request, (P_PlatformLink.ResCallback pRes) =>
        {
            if (pRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
            {
                var pop = new Popup.OneButton
                {
                    Title = "UI_VersionUpdate ",
                    Message = "Sys_popup_versionUpdate",
                    Monetary = null,
                    FirstBtn_Txt = "UI_Confirm",
                };
                pop.Popup((ok) =>
                {
                  
                  Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                  return;
                });
                PopupManager.Instance.Push(pop, true);
                return;
            }
            else if (pRes.result != ENET_ERRORCODE.EC_NONE)
            {
                return;
            }
            else
            {
                Login(accountid, loginSuccess);
            }
        });
    }

    /// <summary>
    /// Merges a server reward list into myInfo by dispatching on the ctg and parts strings. The
    /// handled pairs are player+character, player+pet, equip+costume/head/body, equip+acc, and
    /// consumable with any parts; any other pair is skipped. For an item already owned, qty is
    /// replaced by result_qty rather than added to, so result_qty acts as the new total. New items
    /// are built from the static data tables at level 1.
    /// </summary>
    public void RewardItem(List<ItemCategory> pRewardItem)
    {
        foreach (var item in pRewardItem)
        {
            if (item.ctg.Equals("player"))
            {
                if (item.parts.Equals("character"))
                {
                    // The deck update uses the owned-character count before this reward is added.
                    // Owning exactly one character puts the new one into the slot 1 entry of every
                    // deck, owning two puts it into slot 2, and any other count leaves decks
                    // alone. This runs before the ownership check, so a duplicate reward still
                    // rewrites those slots.
                    if (GameInstance.instance.myInfo.my_characters.Count == 1)
                    {
                        for (int i = 0; i < GameInstance.instance.myInfo.my_decks.Count; i++)
                        {
                            GameInstance.instance.myInfo.my_decks[i].deck_characters.Find(x => x.slot == 1).char_id = item.item_id;
                        }
                    }
                    else if (GameInstance.instance.myInfo.my_characters.Count == 2)
                    {
                        for (int i = 0; i < GameInstance.instance.myInfo.my_decks.Count; i++)
                        {
                            GameInstance.instance.myInfo.my_decks[i].deck_characters.Find(x => x.slot == 2).char_id = item.item_id;
                        }
                    }


                    // Looked up by char_id to choose between building a full new entry and only
                    // updating qty.
                    CharacterInfo_Summary character = GameInstance.instance.myInfo.my_characters.Find(x => x.char_id.Equals(item.item_id));
                    // Default costume ids are derived from the item id, so item_id "abc" gives
                    // "head_abc_skin_01" and "body_abc_skin_01". They are assigned to the new
                    // character and granted to the costume list below.
                    string char_head_costume_id = "head_" + item.item_id + "_skin_01";
                    string char_body_costume_id = "body_" + item.item_id + "_skin_01";

                    if(character == null)
                    {
                        Data_CharacterInfo charData = DataManager.Instance.GetDataTableOnce<Data_CharacterInfo>(x => x.char_id.Equals(item.item_id));

                        CharacterInfo_Summary temp = new CharacterInfo_Summary();
                        temp.char_id = item.item_id;
                        temp.level = 1;
                        // A new character starts unslotted at slot -1 and level 1, with attack,
                        // hp, chance and accuracy copied from the base columns of its
                        // Data_CharacterInfo row.
                        temp.qty = item.result_qty;
                        temp.slot = -1;

                        temp.atk = charData.atk_base;
                        temp.hp = charData.hp_base;
                        temp.chance = charData.chance_base;
                        temp.accuracy = charData.accuracy_base;
                        // Only skills whose unlock_target_level is 0 are granted at creation; rows
                        // with a higher unlock level are not added here.
                        List<Data_SkillInfo> skill_list = DataManager.Instance.GetDataTable<Data_SkillInfo>((s_info) => s_info.char_id.Equals(item.item_id) && s_info.unlock_target_level == 0);
                        skill_list.ForEach((s_info) =>
                        {
                            Skill skill = new Skill();
                            skill.skill_id = s_info.skill_id;
                            skill.ctg = s_info.skill_ctg;
                            skill.level = 1;
                            skill.ani_num = s_info.skill_anim;
                            // The full id joins char_id, skill_id and the animation number padded
                            // to two digits with underscores, so character "abc", skill "sb" and
                            // animation 3 give "abc_sb_03".
                            skill.skill_full_id = s_info.char_id + "_" + s_info.skill_id + "_" + string.Format("{0:D2}", s_info.skill_anim);
                            temp.skill_list.Add(skill);
                        });
                        temp.sb_skill_slot = charData.skill_sb_slot;
                        temp.sf_skill_slot = charData.skill_sf_slot;
                        temp.nb_skill_slot_01 = charData.skill_nb_slot;
                        temp.nf_skill_slot_01 = charData.skill_nf_slot;
                        // The second normal-skill slots start as the "lock" marker and the racket
                        // as the starter racket, the same values MyInfoInit gives its test
                        // characters.
                        temp.nb_skill_slot_02 = "lock";
                        temp.nf_skill_slot_02 = "lock";
                        temp.racket_id = "racket_starter_01";

                        temp.head_costume_id = char_head_costume_id;
                        temp.body_costume_id = char_body_costume_id;

                        // Each default costume is built from its Data_CostumeInfo row when it is
                        // missing. When it is already owned, its qty is incremented by one, unlike
                        // the overwrite with result_qty used by every other branch of this method.
                        Costume head_costume = GameInstance.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(char_head_costume_id));
                        if (head_costume == null)
                        {
                            Costume char_head_costume = new Costume();
                            Data_CostumeInfo costume_data = DataManager.Instance.GetData<Data_CostumeInfo>(temp.head_costume_id);
                            char_head_costume.costume_id = costume_data.costume_id;
                            char_head_costume.char_id = costume_data.char_id;
                            char_head_costume.name_code = costume_data.costume_name;
                            char_head_costume.atk = costume_data.atk_base;
                            char_head_costume.hp = costume_data.hp_base;
                            char_head_costume.chance = costume_data.chance_base;
                            char_head_costume.accuracy = costume_data.accuracy_base;
                            char_head_costume.cmd = costume_data.cmd;
                            GameInstance.instance.myInfo.my_costumes.Add(char_head_costume);
                        }
                        else
                        {
                            head_costume.qty++;
                        }

                        Costume body_costume = GameInstance.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(char_body_costume_id));
                        if (body_costume == null)
                        {
                            Costume char_body_costume = new Costume();
                            Data_CostumeInfo costume_data = DataManager.Instance.GetData<Data_CostumeInfo>(temp.body_costume_id);
                            char_body_costume.costume_id = costume_data.costume_id;
                            char_body_costume.char_id = costume_data.char_id;
                            char_body_costume.name_code = costume_data.costume_name;
                            char_body_costume.atk = costume_data.atk_base;
                            char_body_costume.hp = costume_data.hp_base;
                            char_body_costume.chance = costume_data.chance_base;
                            char_body_costume.accuracy = costume_data.accuracy_base;
                            char_body_costume.cmd = costume_data.cmd;
                            GameInstance.instance.myInfo.my_costumes.Add(char_body_costume);
                        }
                        else
                        {
                            body_costume.qty++;
                        }

                        // The character is appended only after its costumes, and only on this
                        // creation path. The next reward in the same list therefore sees the
                        // larger my_characters.Count in the deck check above.
                        GameInstance.instance.myInfo.my_characters.Add(temp);
                    }
                    else
                    {
                        // An owned character only has its qty replaced with result_qty; stats,
                        // skills and costumes stay as they are.
                        character.qty = item.result_qty;
                    }
                }
                else if (item.parts.Equals("pet"))
                {
                    Pet pet = GameInstance.instance.myInfo.my_pets.Find(x => x.pet_id.Equals(item.item_id));
                    if (pet == null)
                    {
                        // Pet data comes from the first matching table row. A new pet starts at
                        // level 1 and grade 1, with zero love, and is not in use.
                        Data_PetInfo petData = DataManager.Instance.GetDataTable<Data_PetInfo>(x => x.pet_id.Equals(item.item_id))[0];

                        Pet temp = new Pet();
                        temp.pet_id = petData.pet_id;
                        temp.level = 1;
                        temp.grade = 1;
                        temp.qty = item.result_qty;
                        temp.love = 0;
                        temp.isuse = false;
                        GameInstance.instance.myInfo.my_pets.Add(temp);
                    }
                    else
                    {
                        pet.qty = item.result_qty;
                    }
                }
            }
            else if (item.ctg.Equals("equip"))
            {
                // Three parts values share one path because head, body and plain costumes all live
                // in the single my_costumes list keyed by costume_id.
                if (item.parts.Equals("costume") || item.parts.Equals("head") || item.parts.Equals("body"))
                {
                    Costume costume = GameInstance.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(item.item_id));
                    if (costume == null)
                    {
                        // The first matching costume row supplies char_id, name and base stats;
                        // level 1 and result_qty complete the new entry.
                        Data_CostumeInfo costumeData = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.costume_id.Equals(item.item_id))[0];

                        Costume temp = new Costume();
                        temp.costume_id = item.item_id;
                        temp.char_id = costumeData.char_id;
                        temp.name_code = costumeData.costume_name;
                        temp.level = 1;
                        temp.qty = item.result_qty;
                        temp.atk = costumeData.atk_base;
                        temp.hp = costumeData.hp_base;
                        temp.chance = costumeData.chance_base;
                        temp.accuracy = costumeData.accuracy_base;
                        temp.cmd = costumeData.cmd;
                        GameInstance.instance.myInfo.my_costumes.Add(temp);
                    }
                    else
                    {
                        costume.qty = item.result_qty;
                    }
                }
                else if (item.parts.Equals("acc"))
                {
                    // Owned accessories are matched on acc_id, while the data table is searched by
                    // its accessary_id column with the same item id.
                    Accessary acc = GameInstance.instance.myInfo.my_accessarys.Find(x => x.acc_id.Equals(item.item_id));
                    if (acc == null)
                    {
                        Data_AccessaryInfo acc_data = DataManager.Instance.GetDataTable<Data_AccessaryInfo>(x => x.accessary_id.Equals(item.item_id))[0];

                        Accessary temp = new Accessary();
                        temp.acc_id = item.item_id;
                        temp.name_code = acc_data.accessary_name;
                        temp.level = 1;
                        temp.qty = item.result_qty;
                        // A new accessory starts unslotted at slot -1, like a new character, and
                        // its cmd is copied from the table's cmd_id column.
                        temp.slot = -1;
                        temp.atk = acc_data.atk_base;
                        temp.hp = acc_data.hp_base;
                        temp.chance = acc_data.chance_base;
                        temp.accuracy = acc_data.accuracy_base;
                        temp.cmd = acc_data.cmd_id;
                        GameInstance.instance.myInfo.my_accessarys.Add(temp);
                    }
                    else
                    {
                        acc.qty = item.result_qty;
                    }
                }
            }
            else if (item.ctg.Equals("consumable"))
            {
                // Consumables need no table lookup. The reward's own parts value is stored, and
                // name_code and cmd are set to empty strings.
                Consumable consumable = GameInstance.instance.myInfo.my_consumables.Find(x => x.consumable_id.Equals(item.item_id));
                if (consumable == null)
                {
                    Consumable temp = new Consumable();
                    temp.consumable_id = item.item_id;
                    temp.parts = item.parts;
                    temp.name_code = string.Empty;
                    temp.qty = item.result_qty;
                    temp.cmd = string.Empty;
                    GameInstance.instance.myInfo.my_consumables.Add(temp);
                }
                else
                {
                    consumable.qty = item.result_qty;
                }
            }
        }
    }

    /// <summary>
    /// Applies server push updates to the social and profile state, dispatching on ctg (club,
    /// friend or season) and then sub_ctg; unknown values are ignored. content1 holds either a JSON
    /// object read by JsonUtility or a decimal user_seq read by long.Parse, which throws a
    /// FormatException on any other text. content2 holds the notice time or the season end time.
    /// </summary>
    public void RefreshData(List<RefreshData> pRefreshData)
    {
        foreach (var data in pRefreshData)
        {
            if (data.ctg.Equals("club"))
            {
                if (data.sub_ctg.Equals("join"))
                {
                    ClubUserInfo join_info = JsonUtility.FromJson<ClubUserInfo>(data.content1);
                    // Adds are de-duplicated by user_seq, so a repeated push cannot list a member
                    // twice. cur_member is recomputed from the list count rather than incremented.
                    if (!GameInstance.instance.mySocialInfo.my_club_users.Exists(x => x.user_seq == join_info.user_seq))
                    {
                        GameInstance.instance.mySocialInfo.my_club_users.Add(join_info);
                    }

                    GameInstance.instance.mySocialInfo.my_club.cur_member = GameInstance.instance.mySocialInfo.my_club_users.Count;
                }
                else if (data.sub_ctg.Equals("join_req"))
                {
                    ClubJoinReqInfo join_info = JsonUtility.FromJson<ClubJoinReqInfo>(data.content1);
                    if (!GameInstance.instance.mySocialInfo.join_req_users.Exists(x => x.user_seq == join_info.user_seq))
                    {
                        GameInstance.instance.mySocialInfo.join_req_users.Add(join_info);
                    }

                    // A join request does not change membership; this line only sets cur_member
                    // back to the my_club_users count.
                    GameInstance.instance.mySocialInfo.my_club.cur_member = GameInstance.instance.mySocialInfo.my_club_users.Count;
                }
                else if (data.sub_ctg.Equals("notify"))
                {
                    // The notice text and its time string are stored exactly as the two content
                    // fields deliver them.
                    GameInstance.instance.mySocialInfo.my_club.notify_memo = data.content1;
                    GameInstance.instance.mySocialInfo.my_club.notify_dt = data.content2;
                }
                else if (data.sub_ctg.Equals("accept"))
                {
                    // The whole club summary is replaced with the accepted club's JSON; the member
                    // and request lists are left as they are.
                    GameInstance.instance.myInfo.club_summary = JsonUtility.FromJson<ClubInfo_Summary>(data.content1);
                }
                else if (data.sub_ctg.Equals("change_master"))
                {
                    // With no member list loaded, the change is skipped entirely. Otherwise the
                    // first member graded "master" is set to "normal" before the new master, found
                    // by user_seq, is promoted; master_nick changes only when that member is
                    // found.
                    if (GameInstance.instance.mySocialInfo.my_club_users.Count > 0)
                    {
                        ClubUserInfo pre_club = GameInstance.instance.mySocialInfo.my_club_users.Find(x => x.club_grade.Equals("master"));
                        if (pre_club != null)
                        {
                            pre_club.club_grade = "normal";
                        }

                        // content1 carries the new master's user_seq as decimal text.
                        long new_master_seq = long.Parse(data.content1);
                        ClubUserInfo new_club = GameInstance.instance.mySocialInfo.my_club_users.Find(x => x.user_seq == new_master_seq);
                        if (new_club != null)
                        {
                            new_club.club_grade = "master";
                            GameInstance.instance.mySocialInfo.my_club.master_nick = new_club.nickname;
                        }
                    }
                }
                else if (data.sub_ctg.Equals("grade_up"))
                {
                    long grade_up_seq = long.Parse(data.content1);
                    ClubUserInfo user_info = GameInstance.instance.mySocialInfo.my_club_users.Find(x => x.user_seq == grade_up_seq);
                    if (user_info != null)
                    {
                        // This case compares nothing against grade strings, but change_master
                        // looks up the current master by the exact literal "master", so grade
                        // values must be written with these exact spellings.
                        user_info.club_grade = "submaster";
                    }
                }
                else if (data.sub_ctg.Equals("grade_down"))
                {
                    long grade_down_seq = long.Parse(data.content1);
                    ClubUserInfo user_info = GameInstance.instance.mySocialInfo.my_club_users.Find(x => x.user_seq == grade_down_seq);
                    if (user_info != null)
                    {
                        user_info.club_grade = "normal";
                    }
                }
                else if (data.sub_ctg.Equals("kick"))
                {
                    long kick_seq = long.Parse(data.content1);
                    // When the kicked seq is the local player's, all club state is reset: club
                    // info and summary through Init, and the member, join-request and chat lists
                    // cleared. For anyone else only that member is removed and cur_member is
                    // recounted; a seq not in the list changes nothing.
                    if (GameInstance.instance.myInfo.user_seq == kick_seq)
                    {

                        GameInstance.instance.mySocialInfo.my_club.Init();
                        GameInstance.instance.mySocialInfo.my_club_users.Clear();
                        GameInstance.instance.mySocialInfo.join_req_users.Clear();
                        GameInstance.instance.mySocialInfo.chat_data.Clear();
                        GameInstance.instance.myInfo.club_summary.Init();
                    }
                    else
                    {
                        int index = GameInstance.instance.mySocialInfo.my_club_users.FindIndex(x => x.user_seq == kick_seq);
                        if (index >= 0)
                        {
                            GameInstance.instance.mySocialInfo.my_club_users.RemoveAt(index);
                            GameInstance.instance.mySocialInfo.my_club.cur_member = GameInstance.instance.mySocialInfo.my_club_users.Count;
                        }
                    }
                }
                else if (data.sub_ctg.Equals("withdraw"))
                {
                    // Withdraw only removes the matching member and recounts cur_member. Unlike
                    // kick, it has no separate branch for the local player's own seq.
                    long withdraw_seq = long.Parse(data.content1);
                    int index = GameInstance.instance.mySocialInfo.my_club_users.FindIndex(x => x.user_seq == withdraw_seq);
                    if (index >= 0)
                    {
                        GameInstance.instance.mySocialInfo.my_club_users.RemoveAt(index);
                        GameInstance.instance.mySocialInfo.my_club.cur_member = GameInstance.instance.mySocialInfo.my_club_users.Count;
                    }
                }
                else if (data.sub_ctg.Equals("change_clubinfo"))
                {
                    // The club object is replaced wholesale, and the profile summary then copies
                    // just its nickname, icon id and level.
                    ClubInfo clubinfo = JsonUtility.FromJson<ClubInfo>(data.content1);
                    GameInstance.instance.mySocialInfo.my_club = clubinfo;
                    GameInstance.instance.myInfo.club_summary.club_nick = clubinfo.club_nick;
                    GameInstance.instance.myInfo.club_summary.club_icon_id = clubinfo.club_icon_id;
                    GameInstance.instance.myInfo.club_summary.level = clubinfo.level;
                }

            }
            else if (data.ctg.Equals("friend"))
            {
                if (data.sub_ctg.Equals("res_friend"))
                {
                    // Incoming friend requests are de-duplicated by user_seq before being stored.
                    FriendInfo info = JsonUtility.FromJson<FriendInfo>(data.content1);
                    if (!GameInstance.instance.mySocialInfo.res_friends.Exists(x => x.user_seq == info.user_seq))
                    {
                        GameInstance.instance.mySocialInfo.res_friends.Add(info);
                    }
                }
                else if (data.sub_ctg.Equals("accept"))
                {
                    // Accepting moves a friend between lists: it is added to my_friends if absent,
                    // then removed from res_friends if present, so either list may already have
                    // been updated by an earlier push.
                    FriendInfo info = JsonUtility.FromJson<FriendInfo>(data.content1);
                    if (!GameInstance.instance.mySocialInfo.my_friends.Exists(x => x.user_seq == info.user_seq))
                    {
                        GameInstance.instance.mySocialInfo.my_friends.Add(info);
                    }
                    int index = GameInstance.instance.mySocialInfo.res_friends.FindIndex(x => x.user_seq == info.user_seq);
                    if (index >= 0)
                    {
                        GameInstance.instance.mySocialInfo.res_friends.RemoveAt(index);
                    }
                }
                else if (data.sub_ctg.Equals("delete"))
                {
                    // long.Parse runs inside the predicate for each element compared, so with an
                    // empty friend list content1 is never parsed, and FindIndex stops at the first
                    // match.
                    int index = GameInstance.instance.mySocialInfo.my_friends.FindIndex(x => x.user_seq == long.Parse(data.content1));
                    if (index >= 0)
                    {
                        GameInstance.instance.mySocialInfo.my_friends.RemoveAt(index);
                    }
                }
            }
            else if(data.ctg.Equals("season"))
            {
                if(data.sub_ctg.Equals("start"))
                {
                    // Season start resets myInfo.exp to the JSON's init_fan value; season end only
                    // updates the end time.
                    SeasonStartInfo info = JsonUtility.FromJson<SeasonStartInfo>(data.content1);
                    GameInstance.instance.myInfo.exp = info.init_fan;
                    // content2 holds the end time as decimal text. A start entry overwrites any
                    // earlier end time, the same way an end entry does.
                    GameInstance.instance.season_end_time = long.Parse(data.content2);

                }
                else if(data.sub_ctg.Equals("end"))
                {
                    GameInstance.instance.season_end_time = long.Parse(data.content2);
                }
            }
        }
    }

    /// <summary>
    /// Merges rewarded rackets into my_rackets by racket_id. A new racket takes its stats from the
    /// reward entry itself rather than a data table, and its level is forced to 1. An owned racket
    /// only has its qty replaced with the reward's qty.
    /// </summary>
    public void RewardRacket(List<Racket> pRewardRacket)
    {
        foreach (var racket in pRewardRacket)
        {
            Racket temp_racket = GameInstance.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(racket.racket_id));
            if (temp_racket == null)
            {
                Racket temp = new Racket();
                temp.racket_id = racket.racket_id;
                temp.level = 1;
                temp.qty = racket.qty;
                temp.atk = racket.atk;
                temp.hp = racket.hp;
                temp.chance = racket.chance;
                temp.accuracy = racket.accuracy;
                temp.cmd = racket.cmd;
                GameInstance.instance.myInfo.my_rackets.Add(temp);
            }
            else
            {
                temp_racket.qty = racket.qty;
            }
        }
    }

    /// <summary>
    /// Removing the handler before adding it keeps exactly one HandleLog subscription even if this
    /// init runs more than once, because removing a delegate that is not subscribed does nothing.
    /// LogService logging is switched off after the hook is in place.
    /// </summary>
    public override void SingleTonInit()
    {
        Application.logMessageReceived -= EALogUtil.HandleLog;
        Application.logMessageReceived += EALogUtil.HandleLog;
        LogService.enableLog = false;
    }

    /// <summary>
    /// action 판정에 따른 데미지, 찬스 포인트, 공격 패턴을 처리하는 기능
    /// </summary>
    /// <param name="action">판단 정보</param>
    /// <returns>반환되는 팀은 테이블 탁구공의 팀 바운딩시 점수 추가 하는 팀</returns>
    public TEAM Judgement(ReqUserAttack action, Dictionary<TEAM, Team> teams)
    {
        // Stays DEFAULT unless the hit ends as a failure, so a successful hit returns DEFAULT and
        // nobody scores from that call.
        TEAM scored_team = TEAM.DEFAULT;    // 최종적으로 점수를 얻는 팀 반환

        // The opposing side receives the ball, takes the extra damage computed below, and is the
        // side that scores on a failure.
        TEAM receiveTeam = Team.GetOther(action.team);

        // The judgement is copied before the switch because the both-chance case can rewrite
        // action.judge to FAIL; addAttackCnt later receives both the copied value and the final
        // one.
        JUDGEMENT judge = action.judge;

        // 시작시 점수에 따른 첫 서브 체크
        var is_first_serve = teams[action.team].teamScore == 0 && teams[receiveTeam].teamScore == 0 ? true : false;
        // Sequence 0 marks a serve. With scores 0 and 0 at seq 0, is_first_serve is true and
        // is_no_scored is false; with scores 3 and 1 at seq 0, is_no_scored is true; any seq above
        // 0 gives false.
        var is_no_scored = (action.seq == 0 && !is_first_serve) ? true : false;

        // 칠 때마다 버프 발동 조건 체크 및 업데이트
        teams[action.team].GetActivePlayer().CheckBuffCondition(is_no_scored, teams[action.team].teamScore, teams[Team.GetOther(action.team)].teamScore, action.isSkillIndex, teams[action.team].chancePoint);

        // 현재 득점 성공 내용만 필요하기 때문에 미스가 나오면 처치 추가 데미지 계산이 필요없음
        float real_chance = teams[action.team].GetActivePlayer().CalculatedChance(action.judge);
        // Chance and attack are both computed from the judgement as it arrived, so a rally hit
        // that is later turned into a failure still has the values computed for a successful hit.
        float real_attack = teams[action.team].GetActivePlayer().CalculatedAttack(action.judge);
        SYNASTRY synastry = teams[action.team].GetActivePlayer().GetSynastry();


        // The switch uses action.judge as it arrived. The rewrite to FAIL inside the default
        // branch does not re-enter the FAIL case, so that rewrite never triggers
        // ApplyLeaderDamage.
        switch (action.judge)
        {
            // 미스가 난 경우 상대 팀 득점
            case JUDGEMENT.FAIL:
                // A miss applies no damage and no chance points, and the attack pattern keeps
                // whatever value the request arrived with.
                scored_team = receiveTeam;
                // 리더 공격이 한번만 나가고 다시 쳤을 경우 미스가 나면 버프 초기화(첫 리더 공격에 기회는 한번 되돌려줌)
                if (action.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_FIRST ||
                    action.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST)
                    teams[action.team].GetActivePlayer().ApplyLeaderDamage();
                break;

            // Normal damage is skipped on serves, where seq is 0. The extra damage is stored on
            // the receiving team, computed by its active player from the attacker's real_attack
            // and synastry, and every successful hit overwrites it.
            default:
                // 기본 데미지 처리는 성공판정일때만 처리
                // 기본 데미지 나의 정보로 책정

                if (action.seq != 0)
                    teams[action.team].GetActivePlayer().ApplyNormalDamage(action.judge);

                // 추가 데미지는 상대방 입장에서 계산
                teams[receiveTeam].damage = teams[receiveTeam].GetActivePlayer().CalculatedDamage(real_attack, synastry);

                // When both teams are in chance state the exchange is a rally. A judgement of GOOD
                // or better, by the enum's integer order, keeps the rally going; anything lower
                // becomes a failure and the receiver scores.
                if (teams[action.team].isChance && teams[receiveTeam].isChance)
                {
                    // 랠리 판정
                    if ((int)action.judge >= (int)JUDGEMENT.GOOD)
                    {
                        action.attack_pattern = ATTACK_PATTERN.RALLY;
                    }
                    else
                    {
                        scored_team = receiveTeam;
                        action.judge = JUDGEMENT.FAIL;
                        // Only ENOUGH_SPEED is changed to NOT_ENOUGH_SPEED; any other fail reason
                        // passes through unchanged, and the pattern drops back to NORMAL.
                        action.fail_reason = (action.fail_reason == JUDGEMENT_FAIL.ENOUGH_SPEED) ? JUDGEMENT_FAIL.NOT_ENOUGH_SPEED : action.fail_reason;
                        action.attack_pattern = ATTACK_PATTERN.NORMAL;
                    }
                }
                else
                {
                    // With exactly one team in chance state, the pattern steps along a chain
                    // chosen by prev_attack_pattern. The chance chain runs CHANCE_FIRST, SECOND,
                    // THIRD, FORTH; the leader chain runs LEADER_SKILL_FIRST, SECOND, THIRD,
                    // FORTH. A leader attack right after CHANCE_SECOND branches to
                    // LEADER_SKILL_SMASHING_FIRST and then SECOND. Any other previous pattern
                    // resets to NORMAL and earns chance points.
                    if (teams[action.team].isChance || teams[receiveTeam].isChance)
                    {
                        // 첫 강타는 리더스킬어택으로 발동
                        if (teams[action.team].isChance && action.prev_attack_pattern == ATTACK_PATTERN.NORMAL && action.isLeaderSkillAttack)
                        {
                            // The leader-skill test must come before the plain chance test,
                            // because both require the attacker in chance state with NORMAL as the
                            // previous pattern; in the other order LEADER_SKILL_FIRST could never
                            // be chosen.
                            action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_FIRST;
                        }
                        // 강타 강공
                        else if (teams[action.team].isChance && action.prev_attack_pattern == ATTACK_PATTERN.NORMAL)
                        {
                            action.attack_pattern = ATTACK_PATTERN.CHANCE_FIRST;
                        }
                        else if (action.prev_attack_pattern == ATTACK_PATTERN.CHANCE_FIRST)
                        {
                            // From this branch on, only the previous pattern is tested, not which
                            // team holds the chance state, so a chain keeps advancing as long as
                            // either team is still in chance.
                            action.attack_pattern = ATTACK_PATTERN.CHANCE_SECOND;
                        }
                        // 리더 후 강타 강타 강공
                        else if (action.prev_attack_pattern == ATTACK_PATTERN.CHANCE_SECOND && action.isLeaderSkillAttack)
                        {
                            action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST;
                            // Chance points drop to 0 on the third step of each chain:
                            // LEADER_SKILL_SMASHING_FIRST, CHANCE_THIRD and LEADER_SKILL_THIRD.
                            // The steps that follow add nothing back.
                            teams[action.team].chancePoint = 0;
                        }
                        else if (action.prev_attack_pattern == ATTACK_PATTERN.CHANCE_SECOND)
                        {
                            action.attack_pattern = ATTACK_PATTERN.CHANCE_THIRD;
                            teams[action.team].chancePoint = 0;
                        }
                        else if (action.prev_attack_pattern == ATTACK_PATTERN.CHANCE_THIRD)
                        {
                            action.attack_pattern = ATTACK_PATTERN.CHANCE_FORTH;
                        }
                        else if (action.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_FIRST)
                        {
                            action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_SECOND;
                        }
                        // 리더 강타 강타 강공
                        else if (action.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_SECOND)
                        {
                            action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_THIRD;
                            teams[action.team].chancePoint = 0;
                        }
                        else if (action.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_THIRD)
                        {
                            action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_FORTH;
                        }
                        else if (action.prev_attack_pattern == ATTACK_PATTERN.LEADER_SKILL_SMASHING_FIRST)
                        {
                            action.attack_pattern = ATTACK_PATTERN.LEADER_SKILL_SMASHING_SECOND;
                        }
                        // 리더스킬어택, 강타강공 발생 후 다시 상대방에게 넘어가는 부분 노멀 초기화
                        else
                        {
                            action.attack_pattern = ATTACK_PATTERN.NORMAL;
                            teams[action.team].chancePoint += real_chance;
                            // Clamped to 0..100, so 95 plus a real_chance of 10 is stored as 100.
                            teams[action.team].chancePoint = Mathf.Clamp(teams[action.team].chancePoint, 0, 100);
                        }
                    }
                    else
                    {

                        // 첫 서브 -> SERVE 두번째부터는 NORMAL
                        action.attack_pattern = (action.seq == 0) ? ATTACK_PATTERN.SERVE : ATTACK_PATTERN.NORMAL;
                        // With neither side in chance state, seq 0 is a serve and any later seq is
                        // a normal stroke.
                        var skill_name = action.skill_name;
                        if (action.isSkillIndex >= 0 && !string.IsNullOrEmpty(skill_name))
                        {
                            // The skill name is split on underscores. Part 0 is matched as
                            // char_id, part 1 as skill_id and part 3 is parsed as the level, while
                            // part 2 is not used, so "abc_nb_x_2" looks up character "abc", skill
                            // "nb", level 2. A name with fewer than four parts throws on indexing,
                            // and a non-numeric part 3 makes int.Parse throw.
                            string[] skill_split = skill_name.Split('_');
                            var skill_level_info = DataManager.Instance.GetDataTableOnce<Data_Skill_LevelInfo>(x => x.char_id.Equals(skill_split[0])
                                                                                                    && x.skill_id.Equals(skill_split[1])
                                                                                                    && x.current_level == int.Parse(skill_split[3]));
                            // An empty char_id on the returned row is treated as no match, and no
                            // chance points are spent.
                            if(!string.IsNullOrEmpty(skill_level_info.char_id))
                            {
                                // A skill stroke spends chance points instead of earning them, so
                                // a gauge of 20 minus a rate of 30 clamps to 0.
                                teams[action.team].chancePoint -= skill_level_info.chance_point_rate;
                                teams[action.team].chancePoint = Mathf.Clamp(teams[action.team].chancePoint, 0, 100);
                            }
                            
                        }
                        else
                        {
                            // Without a skill, the hit earns real_chance, again clamped to the
                            // 0..100 range.
                            teams[action.team].chancePoint += real_chance;
                            teams[action.team].chancePoint = Mathf.Clamp(teams[action.team].chancePoint, 0, 100);
                        }
                    }
                }
                break;
        }


        // 서버에서 넘어온 액션의 속력 비율과 판정에 따른 판정 시간을 조절 하는 함수
        teams[action.team].ControlBallSpeed(action.ball_ratio, action.judge);
        // 서버에서 넘어온 액션의 방항 비율과 판정 및 판정 시간을 조절하는 함수
        teams[action.team].ControlBallDirection(action.judge_direction, action.judge_time, action.judge);

        // 현재 활성화된 플레이어의 슬롯을 통해서 기록을 남김(공격 성공 횟수 남기기/랠리 성공 횟수/필살기 성공하면 필살기 성공 횟수)
        var activePlayer = teams[action.team].members.Find(x => x.slot == action.slot);
        // The ball speed and direction calls above take action.judge after any rewrite to FAIL.
        // The attack record goes to the member whose slot matches action.slot, which may differ
        // from GetActivePlayer, and the defense record goes to the receiver's active player;
        // either one is skipped when null.
        var activeEnemyPlayer = teams[receiveTeam].GetActivePlayer();

        if (activePlayer != null)
        {
            // Judgement counts skip serves, following the same seq rule as normal damage. The
            // skill count call runs on every hit and passes whether a skill index was set.
            if (action.seq != 0)
                activePlayer.addJudgementCnt(action.judge);

            activePlayer.addskillCnt(action.isSkillIndex >= 0);

            if (action.attack_pattern == ATTACK_PATTERN.RALLY)
                activePlayer.addRallyCnt(action.attack_pattern);

            // Receives the judgement as it arrived next to the possibly rewritten one, together
            // with the final attack pattern, direction, skill index and ball ratio.
            activePlayer.addAttackCnt(judge, action.judge, action.attack_pattern, action.judge_direction, action.isSkillIndex, action.ball_ratio);
        }
        if (activeEnemyPlayer != null)
        {
            // Defense statistics use the final judgement and pattern, so a rally hit turned into a
            // failure counts as a failed attack against this player.
            activeEnemyPlayer.addDefenseCnt(action.judge, action.attack_pattern, action.isSkillIndex);
        }
        
        // 게임 결과 정산에 필요한 턴별 유저 요청 데이터 리스트에 추가
        userAtackList.Add(action);

        // The action object was changed in place before being appended to userAtackList: its
        // pattern always, and for rally failures its judge and fail reason as well. The list
        // therefore holds the resolved values, and nothing in this class clears it.
        return scored_team;
    }

    /// <summary>
    /// 유저가 요청한 당시 값을 저장
    /// </summary>
    public List<ReqUserAttack> userAtackList = new List<ReqUserAttack>();

    /// <summary>
    /// Shared player profile written by sign-in handling, rewards, refreshes and MyInfoInit.
    /// Replacing the object would leave anything holding the old reference pointing at stale data.
    /// </summary>
    public MyPlayerInfo myInfo = new MyPlayerInfo();
    public ShopDataInfo shopInfo = new ShopDataInfo();
    public LiveEventDataInfo liveInfo = new LiveEventDataInfo();
    /// <summary>
    /// Club and friend state that RefreshData updates from server pushes.
    /// </summary>
    public MySocialInfo mySocialInfo = new MySocialInfo();


#region Test Data
    /// <summary>
    /// Fills myInfo with fixed test values: four currencies, eight characters with six level-1
    /// skills each, one starter racket, sixteen costumes and three decks. Every list is appended to
    /// and never cleared, so a second call duplicates all of these entries.
    /// </summary>
    public void MyInfoInit()
    {
        // The uuid is a fixed test literal, not the result of GetUUID.
        myInfo.account_id = "guest";
        myInfo.uuid = "33e6f72521356461d688db5b861f5fd62a1e7484";
        myInfo.account_type = string.Empty;
        myInfo.tutorial = "tutorial_01";
        myInfo.review = false;
        myInfo.change_nick = 2;
        myInfo.deck_num = 1;
        myInfo.level = 7;
        myInfo.exp = 5975;
        // One variable is reused, but each block assigns a new MonetaryBase before filling it, so
        // the four currency entries stay separate objects.
        MonetaryBase my_mone = new MonetaryBase();
        my_mone.ctg = "gold";
        my_mone.amount = 10000000;
        my_mone.buy_amount = 0;
        myInfo.my_monetarys.Add(my_mone);

        my_mone = new MonetaryBase();
        my_mone.ctg = "cash";
        my_mone.amount = 10000000;
        my_mone.buy_amount = 0;
        myInfo.my_monetarys.Add(my_mone);

        my_mone = new MonetaryBase();
        my_mone.ctg = "daily_pt";
        my_mone.amount = 200;
        my_mone.buy_amount = 0;
        myInfo.my_monetarys.Add(my_mone);

        my_mone = new MonetaryBase();
        my_mone.ctg = "achieve_pt";
        my_mone.amount = 200;
        my_mone.buy_amount = 0;
        myInfo.my_monetarys.Add(my_mone);

        //afron
        CharacterInfo_Summary my_char = new CharacterInfo_Summary();
        // Each test character starts unslotted at level 1 with qty 30 and identical base stats;
        // only the ids and the slot names derived from them differ.
        my_char.racket_id = "racket_starter_01";
        my_char.head_costume_id = "head_afron_skin_01";
        my_char.body_costume_id = "body_afron_skin_01";
        my_char.acc_id_01 = string.Empty;
        my_char.acc_id_02 = string.Empty;
        my_char.sb_skill_slot = "afron_sb_01";
        my_char.sf_skill_slot = "afron_sf_01";
        my_char.nb_skill_slot_01 = "afron_nb_01";
        // The second stroke slots are locked here, just as RewardItem locks them for newly granted
        // characters.
        my_char.nb_skill_slot_02 = "lock";
        my_char.nf_skill_slot_01 = "afron_nf_01";
        my_char.nf_skill_slot_02 = "lock";
        my_char.char_id = "afron";
        my_char.level = 1;
        my_char.qty = 30;
        my_char.slot = -1;

        my_char.atk = 9f;
        my_char.hp = 4f;
        my_char.chance = 7f;
        my_char.accuracy = 5f;

        // Each test character gets six skills, two in category "serve" and four in "stroke", all
        // at level 1 with animation 1. Unlike the skills RewardItem builds, skill_full_id is not
        // filled in.
        Skill skill_01 = new Skill();
        skill_01.skill_id = "sb";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "sf";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        // The same block repeats below for each remaining test character, with only the id
        // changed.
        myInfo.my_characters.Add(my_char);

        //cena
        my_char = new CharacterInfo_Summary();
        // Skill slot ids follow the pattern character id, skill id, then "_01", so character "abc"
        // gets "abc_sb_01".
        my_char.racket_id = "racket_starter_01";
        my_char.head_costume_id = "head_cena_skin_01";
        my_char.body_costume_id = "body_cena_skin_01";
        my_char.acc_id_01 = string.Empty;
        my_char.acc_id_02 = string.Empty;
        my_char.sb_skill_slot = "cena_sb_01";
        my_char.sf_skill_slot = "cena_sf_01";
        my_char.nb_skill_slot_01 = "cena_nb_01";
        my_char.nb_skill_slot_02 = "lock";
        my_char.nf_skill_slot_01 = "cena_nf_01";
        my_char.nf_skill_slot_02 = "lock";
        my_char.char_id = "cena";
        my_char.level = 1;
        my_char.qty = 30;
        my_char.slot = -1;

        my_char.atk = 9f;
        my_char.hp = 4f;
        my_char.chance = 7f;
        my_char.accuracy = 5f;

        skill_01 = new Skill();
        skill_01.skill_id = "sb";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "sf";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        myInfo.my_characters.Add(my_char);

        //yuna
        my_char = new CharacterInfo_Summary();
        my_char.racket_id = "racket_starter_01";
        my_char.head_costume_id = "head_yuna_skin_01";
        my_char.body_costume_id = "body_yuna_skin_01";
        my_char.acc_id_01 = string.Empty;
        my_char.acc_id_02 = string.Empty;
        my_char.sb_skill_slot = "yuna_sb_01";
        my_char.sf_skill_slot = "yuna_sf_01";
        my_char.nb_skill_slot_01 = "yuna_nb_01";
        my_char.nb_skill_slot_02 = "lock";
        my_char.nf_skill_slot_01 = "yuna_nf_01";
        my_char.nf_skill_slot_02 = "lock";
        my_char.char_id = "yuna";
        my_char.level = 1;
        my_char.qty = 30;
        my_char.slot = -1;

        my_char.atk = 9f;
        my_char.hp = 4f;
        my_char.chance = 7f;
        my_char.accuracy = 5f;

        skill_01 = new Skill();
        skill_01.skill_id = "sb";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "sf";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        myInfo.my_characters.Add(my_char);

        //honey
        my_char = new CharacterInfo_Summary();
        my_char.racket_id = "racket_starter_01";
        my_char.head_costume_id = "head_honey_skin_01";
        my_char.body_costume_id = "body_honey_skin_01";
        my_char.acc_id_01 = string.Empty;
        my_char.acc_id_02 = string.Empty;
        my_char.sb_skill_slot = "honey_sb_01";
        my_char.sf_skill_slot = "honey_sf_01";
        my_char.nb_skill_slot_01 = "honey_nb_01";
        my_char.nb_skill_slot_02 = "lock";
        my_char.nf_skill_slot_01 = "honey_nf_01";
        my_char.nf_skill_slot_02 = "lock";
        my_char.char_id = "honey";
        my_char.level = 1;
        my_char.qty = 30;
        my_char.slot = -1;

        my_char.atk = 9f;
        my_char.hp = 4f;
        my_char.chance = 7f;
        my_char.accuracy = 5f;

        skill_01 = new Skill();
        skill_01.skill_id = "sb";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "sf";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);


        myInfo.my_characters.Add(my_char);

        //pang
        my_char = new CharacterInfo_Summary();
        my_char.racket_id = "racket_starter_01";
        my_char.head_costume_id = "head_pang_skin_01";
        my_char.body_costume_id = "body_pang_skin_01";
        my_char.acc_id_01 = string.Empty;
        my_char.acc_id_02 = string.Empty;
        my_char.sb_skill_slot = "pang_sb_01";
        my_char.sf_skill_slot = "pang_sf_01";
        my_char.nb_skill_slot_01 = "pang_nb_01";
        my_char.nb_skill_slot_02 = "lock";
        my_char.nf_skill_slot_01 = "pang_nf_01";
        my_char.nf_skill_slot_02 = "lock";
        my_char.char_id = "pang";
        my_char.level = 1;
        my_char.qty = 30;
        my_char.slot = -1;

        my_char.atk = 9f;
        my_char.hp = 4f;
        my_char.chance = 7f;
        my_char.accuracy = 5f;

        skill_01 = new Skill();
        skill_01.skill_id = "sb";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "sf";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        myInfo.my_characters.Add(my_char);

        //minjune
        my_char = new CharacterInfo_Summary();
        my_char.racket_id = "racket_starter_01";
        my_char.head_costume_id = "head_minjune_skin_01";
        my_char.body_costume_id = "body_minjune_skin_01";
        my_char.acc_id_01 = string.Empty;
        my_char.acc_id_02 = string.Empty;
        my_char.sb_skill_slot = "minjune_sb_01";
        my_char.sf_skill_slot = "minjune_sf_01";
        my_char.nb_skill_slot_01 = "minjune_nb_01";
        my_char.nb_skill_slot_02 = "lock";
        my_char.nf_skill_slot_01 = "minjune_nf_01";
        my_char.nf_skill_slot_02 = "lock";
        my_char.char_id = "minjune";
        my_char.level = 1;
        my_char.qty = 30;
        my_char.slot = -1;

        my_char.atk = 9f;
        my_char.hp = 4f;
        my_char.chance = 7f;
        my_char.accuracy = 5f;

        skill_01 = new Skill();
        skill_01.skill_id = "sb";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "sf";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        myInfo.my_characters.Add(my_char);

        //stephanie
        my_char = new CharacterInfo_Summary();
        my_char.racket_id = "racket_starter_01";
        my_char.head_costume_id = "head_stephanie_skin_01";
        my_char.body_costume_id = "body_stephanie_skin_01";
        my_char.acc_id_01 = string.Empty;
        my_char.acc_id_02 = string.Empty;
        my_char.sb_skill_slot = "stephanie_sb_01";
        my_char.sf_skill_slot = "stephanie_sf_01";
        my_char.nb_skill_slot_01 = "stephanie_nb_01";
        my_char.nb_skill_slot_02 = "lock";
        my_char.nf_skill_slot_01 = "stephanie_nf_01";
        my_char.nf_skill_slot_02 = "lock";
        my_char.char_id = "stephanie";
        my_char.level = 1;
        my_char.qty = 30;
        my_char.slot = -1;

        my_char.atk = 9f;
        my_char.hp = 4f;
        my_char.chance = 7f;
        my_char.accuracy = 5f;

        skill_01 = new Skill();
        skill_01.skill_id = "sb";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "sf";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        myInfo.my_characters.Add(my_char);

        //jessica
        my_char = new CharacterInfo_Summary();
        my_char.racket_id = "racket_starter_01";
        my_char.head_costume_id = "head_jessica_skin_01";
        my_char.body_costume_id = "body_jessica_skin_01";
        my_char.acc_id_01 = string.Empty;
        my_char.acc_id_02 = string.Empty;
        my_char.sb_skill_slot = "jessica_sb_01";
        my_char.sf_skill_slot = "jessica_sf_01";
        my_char.nb_skill_slot_01 = "jessica_nb_01";
        my_char.nb_skill_slot_02 = "lock";
        my_char.nf_skill_slot_01 = "jessica_nf_01";
        my_char.nf_skill_slot_02 = "lock";
        my_char.char_id = "jessica";
        my_char.level = 1;
        my_char.qty = 30;
        my_char.slot = -1;

        my_char.atk = 9f;
        my_char.hp = 4f;
        my_char.chance = 7f;
        my_char.accuracy = 5f;

        skill_01 = new Skill();
        skill_01.skill_id = "sb";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "sf";
        skill_01.ctg = "serve";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "nf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cb";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        skill_01 = new Skill();
        skill_01.skill_id = "cf";
        skill_01.ctg = "stroke";
        skill_01.level = 1;
        skill_01.ani_num = 1;
        my_char.skill_list.Add(skill_01);

        myInfo.my_characters.Add(my_char);

        //rackets
        Racket racket_01 = new Racket();
        // The starter racket id matches the racket_id set on every test character above.
        racket_01.racket_id = "racket_starter_01";
        racket_01.level = 1;
        racket_01.qty = 1;
        racket_01.atk = 15f;
        racket_01.hp = 1f;
        racket_01.chance = 0f;
        racket_01.accuracy = 0f;
        racket_01.cmd = string.Empty;
        // is_starter is set only on this test racket; RewardRacket never assigns it.
        racket_01.is_starter = true;
        myInfo.my_rackets.Add(racket_01);

        //costumes
        Costume costume_01 = new Costume();
        // Costume ids match the head_ and body_ ids each test character wears, so every worn
        // costume has an owned entry. Each costume has qty 2, and name_code is not assigned.
        costume_01.costume_id = "head_afron_skin_01";
        costume_01.char_id = "afron";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "body_afron_skin_01";
        costume_01.char_id = "afron";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "head_cena_skin_01";
        costume_01.char_id = "cena";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "body_cena_skin_01";
        costume_01.char_id = "cena";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);



        costume_01 = new Costume();
        costume_01.costume_id = "head_yuna_skin_01";
        costume_01.char_id = "yuna";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "body_yuna_skin_01";
        costume_01.char_id = "yuna";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "head_honey_skin_01";
        costume_01.char_id = "honey";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "body_honey_skin_01";
        costume_01.char_id = "honey";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "head_pang_skin_01";
        costume_01.char_id = "pang";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "body_pang_skin_01";
        costume_01.char_id = "pang";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "head_minjune_skin_01";
        costume_01.char_id = "minjune";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "body_minjune_skin_01";
        costume_01.char_id = "minjune";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "head_stephanie_skin_01";
        costume_01.char_id = "stephanie";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "body_stephanie_skin_01";
        costume_01.char_id = "stephanie";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "head_jessica_skin_01";
        costume_01.char_id = "jessica";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);

        costume_01 = new Costume();
        costume_01.costume_id = "body_jessica_skin_01";
        costume_01.char_id = "jessica";
        costume_01.level = 1;
        costume_01.qty = 2;
        costume_01.atk = 1f;
        costume_01.hp = 1f;
        costume_01.chance = 2f;
        costume_01.accuracy = 2f;
        costume_01.cmd = string.Empty;
        myInfo.my_costumes.Add(costume_01);


        // Three decks, numbered 1 to 3, each hold the same three characters in slots 0, 1 and 2.
        // RewardItem's deck update changes the char_id of the slot 1 or slot 2 entry in each of
        // them.
        Deck deck_01 = new Deck();
        deck_01.deck_num = 1;

        DeckChar deck_char01 = new DeckChar();
        deck_char01.char_id = "yuna";
        deck_char01.slot = 0;
        deck_01.deck_characters.Add(deck_char01);

        deck_char01 = new DeckChar();
        deck_char01.char_id = "stephanie";
        deck_char01.slot = 1;
        deck_01.deck_characters.Add(deck_char01);

        deck_char01 = new DeckChar();
        deck_char01.char_id = "cena";
        deck_char01.slot = 2;
        deck_01.deck_characters.Add(deck_char01);
        myInfo.my_decks.Add(deck_01);

        deck_01 = new Deck();
        deck_01.deck_num = 2;

        deck_char01 = new DeckChar();
        deck_char01.char_id = "yuna";
        deck_char01.slot = 0;
        deck_01.deck_characters.Add(deck_char01);

        deck_char01 = new DeckChar();
        deck_char01.char_id = "stephanie";
        deck_char01.slot = 1;
        deck_01.deck_characters.Add(deck_char01);

        deck_char01 = new DeckChar();
        deck_char01.char_id = "cena";
        deck_char01.slot = 2;
        deck_01.deck_characters.Add(deck_char01);
        myInfo.my_decks.Add(deck_01);

        deck_01 = new Deck();
        deck_01.deck_num = 3;

        deck_char01 = new DeckChar();
        deck_char01.char_id = "yuna";
        deck_char01.slot = 0;
        deck_01.deck_characters.Add(deck_char01);

        deck_char01 = new DeckChar();
        deck_char01.char_id = "stephanie";
        deck_char01.slot = 1;
        deck_01.deck_characters.Add(deck_char01);

        deck_char01 = new DeckChar();
        deck_char01.char_id = "cena";
        deck_char01.slot = 2;
        deck_01.deck_characters.Add(deck_char01);
        myInfo.my_decks.Add(deck_01);

        // RefreshData's kick case compares the kicked seq with this user_seq to decide whether the
        // local player was the one removed.
        myInfo.user_seq = 78;
        myInfo.nick = "dddd";
        // The club nickname and icon are set only on the profile summary; mySocialInfo's club is
        // left untouched.
        myInfo.club_summary.club_nick = "떴다방";
        myInfo.club_summary.club_icon_id = "club_icon_02";
    }
#endregion

}
