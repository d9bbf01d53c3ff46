/*
 * Wraps server protocols in one method each: callers pass a request object and a callback, and get
 * back a ResCallback carrying an ENET_ERRORCODE plus any data they need. Many methods first
 * compare ClockManager.instance.serverTime with tomorrowUTC and run local checks against
 * Singleton<GameInstance> data; a failed check reports its error code through the callback and
 * sends nothing. Otherwise the method usually shows the waiting UI, stamps user_seq (and sometimes
 * the guide phases) into the request, and sends it through NetManager.instance.Request. The
 * response handler parses the JSON with JsonUtility and writes the server's changes into the
 * shared GameInstance state, mostly only on EC_OK. It then usually hides the waiting UI and calls
 * the caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;     // List(용)
using Network.Protocols;    // Protocol관련(P_KeepAlive)용
using Network.Packet;       // PacketData관련용

namespace Network
{
    /// <summary>
    /// Scene component that exposes the protocol methods. The static instance field lets other code
    /// reach it without a scene reference. Any number of methods can be called; each call owns its
    /// own resCallback, and all of them share the state on Singleton&lt;GameInstance&gt; and
    /// NetManager.instance.
    /// </summary>
    public class NetInterfaceApi : MonoBehaviour
    { 
        /// <summary>
        /// Filled in Awake with a new child NetManager when nothing was assigned in the Inspector.
        /// The request methods below send through NetManager.instance, not through this field, so
        /// this field matters only for creating the child object.
        /// </summary>
        public NetManager               netManager;                 //NetManager

        /// <summary>
        /// Points at the first component of this type to run Awake. OnDestroy clears it only when
        /// that same component is destroyed, so other code reads null only before the first Awake
        /// or after the owner is gone.
        /// </summary>
        public static NetInterfaceApi   instance = null;            //instance

        /// <summary>
        /// The first copy to wake claims instance and makes sure a NetManager exists under its
        /// GameObject. A later copy finds instance already set, so it neither replaces it nor
        /// creates a second NetManager; the later copy is not destroyed here.
        /// </summary>
        void Awake()
        {
            if (instance == null)
            {
                instance = this;

                // Only an empty field leads to AddChild, so a NetManager assigned in the Inspector
                // is kept and no second one is made under this object.
                if (netManager == null)
                {
                    netManager = GameUtil.AddChild<NetManager>(gameObject);
                }
            }
        }
        
        void OnDestroy()
        {
            // The identity check matters when more than one copy exists: destroying a copy that
            // never claimed instance must not clear the reference held by the one that did.
            if (instance == this)
                instance = null;
        }
        
        public void init(GameObject pNetManager)
        {
        }

        /// <summary>
        /// First step of the login flow shown here. A successful reply gives the API server address
        /// and the match name, both stored through NetHelper, and the server's current time.
        /// Nothing is stamped into pReq, and there is no day-boundary check because tomorrowUTC is
        /// not yet known at this point.
        /// </summary>
        public void gateInfo(Protocols.P_GateInfo.Req pReq, System.Action<Protocols.P_GateInfo.ResCallback> pCallback)
        {
            // The waiting UI uses GATE_NETWORK_DELAY. The handler calls ShowWaitingUI(..., false)
            // on both the failed-parse and the parsed paths, so the UI does not stay up after a
            // reply.
            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);

            // Request takes the protocol id, the request object and a handler that receives the
            // raw response text. Everything after this line, including the call to pCallback, runs
            // inside that handler when NetManager delivers the reply.
            NetManager.instance.Request(ePROTOCOL.GateInfo, pReq, (string pRes) =>
            {
                // A fresh ResCallback is built for each reply, so fields the code below does not
                // set keep their defaults for the caller.
                Protocols.P_GateInfo.ResCallback resCallback = new Protocols.P_GateInfo.ResCallback();

                // JsonUtility fills the Res fields whose names match the JSON keys. The null check
                // below is the only guard on the parse step in this handler.
                Protocols.P_GateInfo.Res resResult = JsonUtility.FromJson<Protocols.P_GateInfo.Res>(pRes);
                // A null parse result is reported as EC_NOT_CONNECT, and no GameInstance state is
                // touched on that path.
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    // Shared state is written only on EC_OK. Any other server code is copied to
                    // resCallback.result below without any local change.
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        // server_info is read only inside the EC_OK branch. The address and match
                        // name are kept by NetHelper, not on GameInstance.
                        NetHelper.SetRemoteAPIServerURL(resResult.server_info.server_ip);
                        NetHelper.SetMatchMakingName(resResult.server_info.match_name);

                        // curUTC holds the server's time as of this reply. Most handlers in this
                        // class overwrite it again on their own successful replies.
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                    }

                    // Set after the branch, so resCallback.result always matches the server's code
                    // once parsing succeeded, whether or not it was EC_OK.
                    resCallback.result = resResult.result;
                }

                // Hidden before pCallback, so the caller's callback runs with the waiting UI
                // already off.
                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Sent without the waiting UI and without the day-boundary check, and pReq goes out
        /// exactly as the caller built it because no user_seq or tutorial_id is stamped. On EC_OK
        /// the server's time is kept, refresh_data goes to GameInstance.RefreshData and new chat
        /// rows are appended to mySocialInfo.chat_data. The same two lists are handed back to the
        /// caller.
        /// </summary>
        public void KeepAlive(Protocols.P_KeepAlive.Req pReq, System.Action<Protocols.P_KeepAlive.ResCallback> pCallback)
        {
            NetManager.instance.Request(ePROTOCOL.KeepAlive, pReq, (string pRes) =>
            {
                Protocols.P_KeepAlive.ResCallback resCallback = new Protocols.P_KeepAlive.ResCallback();

                Protocols.P_KeepAlive.Res resResult = JsonUtility.FromJson<Protocols.P_KeepAlive.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    // Both lists are read only on EC_OK; on any other code the caller gets only
                    // the result and two default fields.
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // RefreshData runs only for a non-empty list, so an empty refresh leaves
                        // GameInstance untouched.
                        if (resResult.refresh_data.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RefreshData(resResult.refresh_data);
                        }

                        if (resResult.chat_data.Count > 0)
                        {
                            // New rows go after the existing ones. ChatList inserts its rows at
                            // the front instead, and SocialInfo, WithdrawClub and DropClub empty
                            // this list.
                            Singleton<GameInstance>.instance.mySocialInfo.chat_data.AddRange(resResult.chat_data);
                        }

                        resCallback.refresh_data = resResult.refresh_data;
                        resCallback.chat_data = resResult.chat_data;
                    }

                    // A parsed non-OK reply reaches the caller here with refresh_data and
                    // chat_data left at their defaults.
                    resCallback.result = resResult.result;
                }

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// On EC_OK a sign-in replaces myInfo with the server's player_info and stores curUTC,
        /// tomorrowUTC and season_end_time on GameInstance, and the session token on
        /// NetManager.instance. EC_EXIST_GUEST is handled apart: only nick and tier are returned.
        /// user_seq is not stamped because myInfo is the thing this call fills.
        /// </summary>
        public void signIn(Protocols.P_SignIn.Req pReq, System.Action<Protocols.P_SignIn.ResCallback> pCallback)
        {
            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            
            NetManager.instance.Request(ePROTOCOL.SignIn, pReq, (string pRes) =>
            {
                Protocols.P_SignIn.ResCallback resCallback = new Protocols.P_SignIn.ResCallback();

                Protocols.P_SignIn.Res resResult = JsonUtility.FromJson<Protocols.P_SignIn.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    // Only EC_OK writes local state; EC_EXIST_GUEST below only fills the callback.
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        // myInfo is replaced as a whole object. Code that kept a reference to the
                        // old myInfo keeps pointing at the old object and will not see later
                        // updates made through Singleton<GameInstance>.instance.myInfo.
                        Singleton<GameInstance>.instance.myInfo = resResult.player_info;
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                        // tomorrowUTC is the value the ClockManager.instance.serverTime checks at
                        // the top of many methods compare against. Until a sign-in sets it, those
                        // checks see whatever value GameInstance started with.
                        Singleton<GameInstance>.instance.tomorrowUTC = resResult.tomorrowUTC;

                        resCallback.nick = resResult.player_info.nick;
                        // The callback's tier is filled from player_info.level.
                        resCallback.tier = resResult.player_info.level;
                        // The token lives on NetManager.instance, next to live_token and
                        // league_token set by LiveEventEnter and StartLeague.
                        NetManager.instance.token = resResult.token;
                        // season_end_time is stored only here in this class.
                        Singleton<GameInstance>.instance.season_end_time = resResult.season_end_time;
                    }
                    else if(resResult.result == ENET_ERRORCODE.EC_EXIST_GUEST)
                    {
                        // EC_EXIST_GUEST still reports nick and tier from player_info, but myInfo,
                        // curUTC, tomorrowUTC and the token are left as they were, so the player
                        // is not signed in locally on this code.
                        resCallback.nick = resResult.player_info.nick;
                        resCallback.tier = resResult.player_info.level;
                    }

                    resCallback.result = resResult.result;
                }
                
                // The waiting UI is hidden on every outcome, including EC_EXIST_GUEST and a failed
                // parse.
                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
                
            });
        }

        /// <summary>
        /// Sends pReq as given and keeps only the server time on EC_OK. No myInfo, token or day
        /// boundary is written here; in this class those come only from signIn.
        /// </summary>
        public void signUp(Protocols.P_SignUp.Req pReq, System.Action<Protocols.P_SignUp.ResCallback> pCallback)
        {
            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            
            NetManager.instance.Request(ePROTOCOL.SignUp, pReq, (string pRes) =>
            {
                Protocols.P_SignUp.ResCallback resCallback = new Protocols.P_SignUp.ResCallback();

                Protocols.P_SignUp.Res resResult = JsonUtility.FromJson<Protocols.P_SignUp.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    // EC_OK changes nothing but curUTC, so the caller learns the outcome only from
                    // resCallback.result.
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                    }

                    resCallback.result = resResult.result;
                }
                
                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Same shape as signUp: pReq is sent untouched, only curUTC changes locally on EC_OK, and
        /// the outcome reaches the caller only through resCallback.result.
        /// </summary>
        public void PlatformLink(Protocols.P_PlatformLink.Req pReq, System.Action<Protocols.P_PlatformLink.ResCallback> pCallback)
        {
            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);

            NetManager.instance.Request(ePROTOCOL.PlatformLink, pReq, (string pRes) =>
            {
                Protocols.P_PlatformLink.ResCallback resCallback = new Protocols.P_PlatformLink.ResCallback();

                Protocols.P_PlatformLink.Res resResult = JsonUtility.FromJson<Protocols.P_PlatformLink.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                    }

                    // Any server code other than EC_OK is passed on unchanged with no local
                    // update.
                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Reports tutorial progress and applies every reward type the server returns: tutorial id,
        /// currency balances, items, rackets and mission counters. GuideManager is told about the
        /// tutorial id, and after the caller's callback the reward presentation is started. pReq is
        /// sent as the caller built it; unlike ChangeNick or TeamChange, this method stamps neither
        /// user_seq nor tutorial_id.
        /// </summary>
        public void TutorialComplete(Protocols.P_TutorialComplete.Req pReq, System.Action<Protocols.P_TutorialComplete.ResCallback> pCallback)
        {
            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);

            NetManager.instance.Request(ePROTOCOL.TutorialComplete, pReq, (string pRes) =>
            {
                // Here the waiting UI is hidden first, before parsing, while most methods hide it
                // just before pCallback. In both cases it is off before the callback runs.
                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                Protocols.P_TutorialComplete.ResCallback resCallback = new Protocols.P_TutorialComplete.ResCallback();

                // From this point the handler follows the common pattern: a null parse is
                // EC_NOT_CONNECT, and local state changes only on EC_OK.
                Protocols.P_TutorialComplete.Res resResult = JsonUtility.FromJson<Protocols.P_TutorialComplete.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // The new id comes from res_tutorial_id, but only when the server echoed a
                        // non-empty req_tutorial_id; an empty echo keeps myInfo.tutorial as it
                        // was.
                        if (!string.IsNullOrEmpty(resResult.req_tutorial_id))
                        {
                            Singleton<GameInstance>.instance.myInfo.tutorial = resResult.res_tutorial_id;
                        }

                        // Balances from the server are assigned, not added. A gold entry of amount
                        // 120 and buy_amount 30 turns a local 500 and 0 into 120 and 30.
                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                // Matching is by ctg, so the local my_monetarys must already hold
                                // an entry for each category the server sends.
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        if(resResult.reward_item.Count > 0)
                        {
                            // RewardItem and RewardRacket each take the whole list once, and are
                            // skipped when their list is empty.
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);

                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            // Each server mission is matched by mission_id against my_missions,
                            // and only cur_cond_count and cur_complete_count are copied. Other
                            // mission fields keep their local values, and the local mission must
                            // exist.
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        // reward_item and complete_mission reach the caller only on EC_OK.
                        // GuideManager is notified after myInfo.tutorial was updated above, so it
                        // receives the new id.
                        resCallback.reward_item = resResult.reward_item;
                        resCallback.complete_mission = resResult.complete_mission;

                        //가이드 진행 갱신
                        GuideManager.onTutorialModified(Singleton<GameInstance>.instance.myInfo.tutorial);
                    }

                    // result is set last, so a non-OK code arrives with reward_item and
                    // complete_mission at their defaults.
                    resCallback.result = resResult.result;
                }

                // pCallback runs before OnRewardAction, so the caller sees the result before the
                // reward presentation starts.
                pCallback(resCallback);

                // The presentation starts only on EC_OK, the only path on which reward_item was
                // copied into resCallback.
                if(resCallback.result == ENET_ERRORCODE.EC_OK)
                {
                    OnRewardAction(resCallback.reward_item);
                }
            });
        }


        /// <summary>
        /// A rename may cost currency. Before sending, the price is checked locally: the player's
        /// change_nick value decides whether a cost applies, and the first name_change shop row
        /// gives the currency and price. On success the handler stores the new nick, applies all
        /// reward types, updates the guide and then starts the reward presentation after the
        /// caller's callback.
        /// </summary>
        public void ChangeNick(Protocols.P_ChangeNick.Req pReq, System.Action<Protocols.P_ChangeNick.ResCallback> pCallback)
        {
            // Used only for the local rejections below; it reaches pCallback with no request sent
            // and no waiting UI shown.
            Protocols.P_ChangeNick.ResCallback errorCallback = new Protocols.P_ChangeNick.ResCallback();
            // A change_nick value of -1 skips the cost check entirely. Any other value puts the
            // rename through the price check of the first name_change shop row.
            if (Singleton<GameInstance>.instance.myInfo.change_nick != -1)
            {
                // Rows come from the data table, filtered by shop_category; only the first match
                // is used below.
                var shopInfoList = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_category.Equals("name_change"));
                // When the table has no name_change row, no cost check runs and the request is
                // sent.
                if(shopInfoList.Count > 0)
                {
                    // The payment currency is the shop row's currency, and the player's balance
                    // entry is found by ctg.
                    var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x=>x.ctg.Equals(shopInfoList[0].currency));
                    // No balance entry for that currency fails locally with EC_NOT_DATA.
                    if(myMonetary == null)
                    {
                        errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                        pCallback(errorCallback);
                        return;
                    }
                    // The spendable total is amount plus buy_amount. For example 80 + 40 = 120
                    // covers a price of 100, while a price of 150 fails with
                    // EC_NOT_ENOUGH_MONETARY.
                    var hasMonetary = myMonetary.amount + myMonetary.buy_amount;

                    if(hasMonetary < shopInfoList[0].price)
                    {
                        errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;

                        pCallback(errorCallback);
                        return;
                    }
                }
            }

            // From here the request goes out; the waiting UI is hidden in the handler on every
            // outcome.
            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            // user_seq and the current guide phases are written into pReq, overwriting anything
            // the caller put there, so the server always gets the signed-in player's seq.
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
            pReq.tutorial_id = GuideManager.GetRequestPhasesToString();


            NetManager.instance.Request(ePROTOCOL.ChangeNick, pReq, (string pRes) =>
            {
                Protocols.P_ChangeNick.ResCallback resCallback = new Protocols.P_ChangeNick.ResCallback();

                Protocols.P_ChangeNick.Res resResult = JsonUtility.FromJson<Protocols.P_ChangeNick.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // Both the nick and the server's change_nick are stored; change_nick is
                        // the value the pre-check above reads on the next rename.
                        Singleton<GameInstance>.instance.myInfo.nick = resResult.nick;
                        Singleton<GameInstance>.instance.myInfo.change_nick = resResult.change_nick;

                        // The tutorial id changes only when the server echoes a non-empty
                        // req_tutorial_id, the same rule as in TutorialComplete.
                        if (!string.IsNullOrEmpty(resResult.req_tutorial_id))
                        {
                            Singleton<GameInstance>.instance.myInfo.tutorial = resResult.res_tutorial_id;
                        }

                        // Balances are overwritten with the server's values for each returned
                        // currency, which also covers the price the server charged.
                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                            
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        // The caller gets missions, balances, rewards and isfree only on EC_OK;
                        // isfree is not read anywhere in this class.
                        resCallback.complete_mission = resResult.complete_mission;
                        resCallback.change_monetary = resResult.change_monetary;
                        resCallback.reward_item = resResult.reward_item;
                        resCallback.isfree = resResult.isfree;

                        //가이드 진행 갱신
                        GuideManager.onTutorialModified(Singleton<GameInstance>.instance.myInfo.tutorial);
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);

                // The reward presentation follows pCallback and runs only on EC_OK, as in
                // TutorialComplete.
                if (resCallback.result == ENET_ERRORCODE.EC_OK)
                {
                    OnRewardAction(resCallback.reward_item);
                }
            });
        }

        /// <summary>
        /// Changes the player's team or deck setup on the server, then mirrors the reply: the
        /// selected deck number, character slots of changed decks, tutorial id, currencies, rewards
        /// and missions. The caller's callback runs first and the reward presentation follows on
        /// EC_OK.
        /// </summary>
        public void TeamChange(Protocols.P_TeamChange.Req pReq, System.Action<Protocols.P_TeamChange.ResCallback> pCallback)
        {
            // When the server clock has reached tomorrowUTC, a GameRestart popup is shown. The
            // method does not return, so the request below is still sent.
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_TeamChange.ResCallback errorCallback = new Protocols.P_TeamChange.ResCallback();

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            // user_seq and the guide phases are stamped here, so the caller's values for them are
            // overwritten.
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
            pReq.tutorial_id = GuideManager.GetRequestPhasesToString();

            NetManager.instance.Request(ePROTOCOL.TeamChange, pReq, (string pRes) =>
            {
                Protocols.P_TeamChange.ResCallback resCallback = new Protocols.P_TeamChange.ResCallback();

                Protocols.P_TeamChange.Res resResult = JsonUtility.FromJson<Protocols.P_TeamChange.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // deck_num is taken only when it is positive; zero or a negative value
                        // keeps myInfo.deck_num.
                        if (resResult.deck_num > 0)
                        {
                            Singleton<GameInstance>.instance.myInfo.deck_num = resResult.deck_num;
                        }

                        if (resResult.change_deck.Count > 0)
                        {
                            // Each changed deck is matched by deck_num, and within it each listed
                            // slot gets the new char_id. Slots the server did not list keep their
                            // characters.
                            resResult.change_deck.ForEach(deck =>
                            {
                                var find_deck = Singleton<GameInstance>.instance.myInfo.my_decks.Find(x => x.deck_num == deck.deck_num);
                                deck.deck_characters.ForEach(deck_char => {
                                    var deckChar = find_deck.deck_characters.Find(x => x.slot == deck_char.slot);
                                    deckChar.char_id = deck_char.char_id;
                                });
                            });
                        }

                        // Same tutorial rule as TutorialComplete: an empty req_tutorial_id echo
                        // keeps the current id.
                        if (!string.IsNullOrEmpty(resResult.req_tutorial_id))
                        {
                            Singleton<GameInstance>.instance.myInfo.tutorial = resResult.res_tutorial_id;
                        }
                        
                        // Balances are assigned from the server's values per ctg, not added.
                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        // Only rewards and completed missions are returned; the deck changes are
                        // visible to the caller through myInfo.
                        resCallback.reward_item = resResult.reward_item;
                        resCallback.complete_mission = resResult.complete_mission;

                        //가이드 진행 갱신
                        GuideManager.onTutorialModified(Singleton<GameInstance>.instance.myInfo.tutorial);
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);

                // The reward presentation starts after pCallback and only on EC_OK.
                if (resCallback.result == ENET_ERRORCODE.EC_OK)
                {
                    OnRewardAction(resCallback.reward_item);
                }
            });
        }

        /// <summary>
        /// Puts a costume on a character. Locally it checks that the costume is owned and belongs
        /// to the requested character. On EC_OK it copies both head and body costume ids from the
        /// reply onto the matching character. No tutorial phases are sent and no rewards are
        /// handled.
        /// </summary>
        public void EquipCostume(Protocols.P_EquipCostume.Req pReq, System.Action<Protocols.P_EquipCostume.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            // Carries the local rejections below; it reaches pCallback with no request sent.
            Protocols.P_EquipCostume.ResCallback errorCallback = new Protocols.P_EquipCostume.ResCallback();

            // The costume is looked up by costume_id in my_costumes; an unknown id fails with
            // EC_NOT_EXIST_COSTUME.
            var costumeInfo = Singleton<GameInstance>.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(pReq.costumeid));
            if(costumeInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_COSTUME;

                pCallback(errorCallback);
                return;
            }

            // Costumes are tied to one character. A costume whose char_id differs from pReq.charid
            // fails with EC_NOT_MATCH_CHAR_COSTUME before any request.
            if (!costumeInfo.char_id.Equals(pReq.charid))
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_MATCH_CHAR_COSTUME;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            // Only user_seq is stamped; tutorial_id is left as the caller set it.
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.EquipCostume, pReq, (string pRes) =>
            {
                Protocols.P_EquipCostume.ResCallback resCallback = new Protocols.P_EquipCostume.ResCallback();

                Protocols.P_EquipCostume.Res resResult = JsonUtility.FromJson<Protocols.P_EquipCostume.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // Both head and body ids come back, so both fields are refreshed whichever
                        // one changed. A character missing from my_characters is skipped without
                        // changing the result.
                        var charInfo = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(resResult.charid));
                        if (charInfo != null)
                        {
                            charInfo.head_costume_id = resResult.head_costumeid;
                            charInfo.body_costume_id = resResult.body_costumeid;
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Puts an owned racket on a character. Locally it checks ownership and that no character
        /// already holds this racket. On EC_OK the character's racket_id, tutorial id, currencies,
        /// rewards and missions are updated, the guide is notified, and after the caller's callback
        /// the reward presentation starts.
        /// </summary>
        public void EquipRacket(Protocols.P_EquipRacket.Req pReq, System.Action<Protocols.P_EquipRacket.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_EquipRacket.ResCallback errorCallback = new Protocols.P_EquipRacket.ResCallback();
            
            // Racket ownership is checked by racket_id in my_rackets; an unknown id fails with
            // EC_NOT_EXIST_RACKET.
            var racketInfo = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(pReq.racketid));
            if (racketInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_RACKET;

                pCallback(errorCallback);
                return;
            }

            // If any character already holds this racket_id, the request fails with
            // EC_EXIST_EQUIP_RACKET. On the client side a racket can therefore be on one character
            // at a time, and it must be cleared before it moves.
            var equipRacket = Singleton<GameInstance>.instance.myInfo.my_characters.FindAll(x => x.racket_id.Equals(pReq.racketid));
            if(equipRacket.Count > 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_EXIST_EQUIP_RACKET;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
            // Guide phases are sent with this request, and the server's tutorial echo is applied
            // below.
            pReq.tutorial_id = GuideManager.GetRequestPhasesToString();

            NetManager.instance.Request(ePROTOCOL.EquipRacket, pReq, (string pRes) =>
            {
                Protocols.P_EquipRacket.ResCallback resCallback = new Protocols.P_EquipRacket.ResCallback();

                Protocols.P_EquipRacket.Res resResult = JsonUtility.FromJson<Protocols.P_EquipRacket.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // The character is found by the charid in the reply, and its racket_id
                        // becomes the server's racketid.
                        var charInfo = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(resResult.charid));
                        charInfo.racket_id = resResult.racketid;

                        if (!string.IsNullOrEmpty(resResult.req_tutorial_id))
                        {
                            Singleton<GameInstance>.instance.myInfo.tutorial = resResult.res_tutorial_id;
                        }

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }
                        // Items and rackets are granted through GameInstance only for non-empty
                        // lists.
                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);

                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.reward_item = resResult.reward_item;
                        resCallback.complete_mission = resResult.complete_mission;

                        //가이드 진행 갱신
                        GuideManager.onTutorialModified(Singleton<GameInstance>.instance.myInfo.tutorial);
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);

                // On EC_OK the reward presentation starts after pCallback, as in TeamChange.
                if (resCallback.result == ENET_ERRORCODE.EC_OK)
                {
                    OnRewardAction(resCallback.reward_item);
                }
            });
        }

        /// <summary>
        /// Takes the racket off a character. No local checks run beyond the day-boundary popup. On
        /// EC_OK the character falls back to the starter racket rather than being left with none.
        /// </summary>
        public void ClearRacket(Protocols.P_ClearRacket.Req pReq, System.Action<Protocols.P_ClearRacket.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            // Only user_seq is stamped; the rest of pReq is the caller's.
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ClearRacket, pReq, (string pRes) =>
            {
                Protocols.P_ClearRacket.ResCallback resCallback = new Protocols.P_ClearRacket.ResCallback();

                Protocols.P_ClearRacket.Res resResult = JsonUtility.FromJson<Protocols.P_ClearRacket.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        var myCharInfo = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(resResult.charid));
                        // A character id not found locally is skipped.
                        if (myCharInfo != null)
                        {
                            // The fallback is the racket_id of the first owned racket with
                            // is_starter set, found by a search of my_rackets.
                            myCharInfo.racket_id = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.is_starter == true).racket_id;
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Equips an accessory into slot 0 or 1 of a character. Locally the accessory must not
        /// already be in either slot of any character. On EC_OK the reply's accslot decides which
        /// field gets the new accid.
        /// </summary>
        public void EquipAcc(Protocols.P_EquipAcc.Req pReq, System.Action<Protocols.P_EquipAcc.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_EquipAcc.ResCallback errorCallback = new Protocols.P_EquipAcc.ResCallback();

            // Slot 1 of every character is scanned first; a match fails with EC_EXIST_EQUIP_ACC.
            var equipCharSlot_1 = Singleton<GameInstance>.instance.myInfo.my_characters.FindAll(x => x.acc_id_01.Equals(pReq.accid));
            if(equipCharSlot_1.Count > 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_EXIST_EQUIP_ACC;

                pCallback(errorCallback);
                return;
            }

            // Slot 2 is scanned next with the same error code, so the caller cannot tell which
            // slot held the accessory.
            var equipCharSlot_2 = Singleton<GameInstance>.instance.myInfo.my_characters.FindAll(x => x.acc_id_02.Equals(pReq.accid));
            if (equipCharSlot_2.Count > 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_EXIST_EQUIP_ACC;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            // Only user_seq is stamped; no guide phases are sent.
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.EquipAcc, pReq, (string pRes) =>
            {
                Protocols.P_EquipAcc.ResCallback resCallback = new Protocols.P_EquipAcc.ResCallback();

                Protocols.P_EquipAcc.Res resResult = JsonUtility.FromJson<Protocols.P_EquipAcc.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        var myCharInfo = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(resResult.charid));
                        
                        if(myCharInfo != null)
                        {
                            // accslot 0 writes acc_id_01 and accslot 1 writes acc_id_02. Any other
                            // value changes nothing locally, although the result is still passed
                            // on as EC_OK.
                            if(resResult.accslot == 0)
                            {
                                myCharInfo.acc_id_01 = resResult.accid;
                            }else if(resResult.accslot == 1)
                            {
                                myCharInfo.acc_id_02 = resResult.accid;
                            }                            
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Empties one accessory slot. There is no local check; on EC_OK the server's accslot is
        /// mapped to a field with the same numbering as EquipAcc.
        /// </summary>
        public void ClearAcc(Protocols.P_ClearAcc.Req pReq, System.Action<Protocols.P_ClearAcc.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ClearAcc, pReq, (string pRes) =>
            {
                Protocols.P_ClearAcc.ResCallback resCallback = new Protocols.P_ClearAcc.ResCallback();

                Protocols.P_ClearAcc.Res resResult = JsonUtility.FromJson<Protocols.P_ClearAcc.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        var myCharInfo = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(resResult.charid));

                        if (myCharInfo != null)
                        {
                            // Cleared slots hold string.Empty, which is also the value EquipAcc's
                            // scan compares against.
                            if (resResult.accslot == 0)
                            {
                                myCharInfo.acc_id_01 = string.Empty;
                            }
                            else if (resResult.accslot == 1)
                            {
                                myCharInfo.acc_id_02 = string.Empty;
                            }
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Assigns skills to a character's skill slots. Locally the character must be owned and
        /// each requested skill must exist in its skill_list. On EC_OK each returned entry is
        /// routed by slot_name to one of six slot fields.
        /// </summary>
        public void EquipSkill(Protocols.P_EquipSkill.Req pReq, System.Action<Protocols.P_EquipSkill.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_EquipSkill.ResCallback errorCallback = new Protocols.P_EquipSkill.ResCallback();

            // An unknown character fails with EC_NOT_EXIST_CHARACTER before any skill is checked.
            var equipChar = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(pReq.char_id));
            if (equipChar == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_CHARACTER;

                pCallback(errorCallback);
                return;
            }

            foreach(var equipInfo in pReq.equip_list)
            {
                // Each skill_name is split on '_', and parts 1 and 2 are read as skill_id and
                // ani_num; part 0 is not used. A name shaped like p_q_3 looks for skill_id q with
                // ani_num 3. A name with fewer than three parts, or a non-numeric third part,
                // throws here rather than returning an error code.
                var skill_split = equipInfo.skill_name.Split('_');
                var skill_info = equipChar.skill_list.Find(x => x.skill_id.Equals(skill_split[1]) && x.ani_num == int.Parse(skill_split[2]));
                // The first entry that matches no skill, or matches one with an empty skill_id,
                // stops the whole request with EC_NOT_EXIST_SKILL; earlier entries are not sent
                // either.
                if(skill_info == null || string.IsNullOrEmpty(skill_info.skill_id))
                {
                    errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_SKILL;
                    pCallback(errorCallback);
                    return;
                }
            }
            

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            // Only user_seq is stamped; equip_list goes out as the caller built it.
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.EquipSkill, pReq, (string pRes) =>
            {
                Protocols.P_EquipSkill.ResCallback resCallback = new Protocols.P_EquipSkill.ResCallback();

                Protocols.P_EquipSkill.Res resResult = JsonUtility.FromJson<Protocols.P_EquipSkill.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        var change_char = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(resResult.char_id));
                        // A character not found locally is skipped while the result stays EC_OK.
                        if (change_char != null)
                        {
                            // slot_name sb, sf, nb_1, nb_2, nf_1 and nf_2 map to the six slot
                            // fields. Any other slot_name is ignored, and entries are applied in
                            // list order, so a later entry for the same slot wins.
                            resResult.equip_list.ForEach(x => {

                                if (x.slot_name.Equals("sb"))
                                {
                                    change_char.sb_skill_slot = x.skill_name;
                                }
                                else if (x.slot_name.Equals("sf"))
                                {
                                    change_char.sf_skill_slot = x.skill_name;
                                }
                                else if (x.slot_name.Equals("nb_1"))
                                {
                                    change_char.nb_skill_slot_01 = x.skill_name;
                                }
                                else if (x.slot_name.Equals("nb_2"))
                                {
                                    change_char.nb_skill_slot_02 = x.skill_name;
                                }
                                else if (x.slot_name.Equals("nf_1"))
                                {
                                    change_char.nf_skill_slot_01 = x.skill_name;
                                }
                                else if (x.slot_name.Equals("nf_2"))
                                {
                                    change_char.nf_skill_slot_02 = x.skill_name;
                                }
                            });                                                                                          
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }


        /// <summary>
        /// Buys an extra skill slot for a character. Only the character's existence is checked
        /// locally; no balance check runs, unlike the level-up methods. On EC_OK one currency
        /// balance is overwritten and, for nb_2 or nf_2, the slot field is reset to empty.
        /// </summary>
        public void BuySkillSlot(Protocols.P_BuySkillSlot.Req pReq, System.Action<Protocols.P_BuySkillSlot.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_BuySkillSlot.ResCallback errorCallback = new Protocols.P_BuySkillSlot.ResCallback();

            // An unknown char_id fails with EC_NOT_EXIST_CHARACTER and nothing is sent.
            var equipChar = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(pReq.char_id));
            if (equipChar == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_CHARACTER;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.BuySkillSlot, pReq, (string pRes) =>
            {
                Protocols.P_BuySkillSlot.ResCallback resCallback = new Protocols.P_BuySkillSlot.ResCallback();

                Protocols.P_BuySkillSlot.Res resResult = JsonUtility.FromJson<Protocols.P_BuySkillSlot.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // change_monetary is a single entry here, not a list, so exactly one
                        // currency is overwritten, matched by ctg.
                        var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(resResult.change_monetary.ctg));
                        myMonetary.amount = resResult.change_monetary.amount;
                        myMonetary.buy_amount = resResult.change_monetary.buy_amount;

                        var change_char = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(resResult.char_id));
                        if (change_char != null)
                        {
                            // Buying nb_2 or nf_2 resets that slot field to string.Empty; other
                            // slot names leave the character's slots unchanged.
                            if (resResult.slot_name.Equals("nb_2"))
                            {
                                change_char.nb_skill_slot_02 = string.Empty;
                            }
                            else if (resResult.slot_name.Equals("nf_2"))
                            {
                                change_char.nf_skill_slot_02 = string.Empty;
                            }
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Raises one skill of one character by a level. Before sending it checks, in order:
        /// character, skill, level-table row, max level, the unlock level cap from the skill data,
        /// and gold. Each failure returns its own code. On EC_OK the charged currency and the
        /// skill's level are updated, newly unlocked skills are appended and returned to the
        /// caller.
        /// </summary>
        public void LevelUpSkill(Protocols.P_LevelUpSkill.Req pReq, System.Action<Protocols.P_LevelUpSkill.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_LevelUpSkill.ResCallback errorCallback = new Protocols.P_LevelUpSkill.ResCallback();

            // The first failing check ends the method with its own code; later checks do not run.
            var charInfo = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(pReq.char_id));
            if(charInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_CHARACTER;
                pCallback(errorCallback);
                return;
            }

            // A skill is identified by skill_id together with ani_num, so the same skill_id with
            // another ani_num is a separate entry.
            var skillInfo = charInfo.skill_list.Find(x => x.skill_id.Equals(pReq.skill_id) && x.ani_num == pReq.ani_num);
            if(skillInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_SKILL;
                pCallback(errorCallback);
                return;
            }

            // The level row is keyed by character, the skill's category and its current level. No
            // row gives EC_NOT_DATA.
            var skillLevelInfo = DataManager.Instance.GetDataTableOnce<Data_Skill_LevelInfo>(x => x.char_id.Equals(pReq.char_id) && x.skill_ctg.Equals(skillInfo.ctg) && x.current_level == skillInfo.level);
            if(skillLevelInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;
                pCallback(errorCallback);
                return;
            }

            // next_level zero or below marks the current level as the last one and gives
            // EC_MAX_LEVEL.
            if(skillLevelInfo.next_level <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_MAX_LEVEL;
                pCallback(errorCallback);
                return;
            }

            // An unlock_target_level above zero works as a cap. The request fails with
            // EC_NOT_UNLOCK_SKILL_LEVEL when the skill's current level is above it. With
            // unlock_target_level 5, a level-5 skill passes and a level-6 skill fails.
            var skillInfoData = DataManager.Instance.GetDataTableOnce<Data_SkillInfo>(x => x.char_id.Equals(pReq.char_id) && x.skill_id.Equals(pReq.skill_id) && x.skill_anim == pReq.ani_num);
            if(skillInfoData.unlock_target_level > 0)
            {
                var unlock_target_skill = skillInfoData.unlock_target_skill.Split('_');
                if(skillInfoData.unlock_target_level < charInfo.skill_list.Find(x => x.skill_id.Equals(pReq.skill_id) && x.ani_num == pReq.ani_num).level)
                {
                    errorCallback.result = ENET_ERRORCODE.EC_NOT_UNLOCK_SKILL_LEVEL;

                    pCallback(errorCallback);
                    return;
                }
            }
            
            // Gold is always the currency here, looked up by the fixed ctg "gold". Spendable gold
            // is amount plus buy_amount against need_gold, so 700 + 0 against a need of 1000
            // fails.
            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("gold"));
            if(myMonetary.amount + myMonetary.buy_amount < skillLevelInfo.need_gold)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;
                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            // Only user_seq is stamped before sending.
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.LevelUpSkill, pReq, (string pRes) =>
            {
                Protocols.P_LevelUpSkill.ResCallback resCallback = new Protocols.P_LevelUpSkill.ResCallback();

                Protocols.P_LevelUpSkill.Res resResult = JsonUtility.FromJson<Protocols.P_LevelUpSkill.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // The charged currency, named by the reply's ctg, is overwritten with the
                        // server's balance.
                        var targetMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(resResult.change_monetary.ctg));
                        targetMonetary.amount = resResult.change_monetary.amount;
                        targetMonetary.buy_amount = resResult.change_monetary.buy_amount;

                        var change_char = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(resResult.char_id));
                        if (change_char != null)
                        {
                            // Only level is copied to the raised skill, found by skill_id and
                            // ani_num. Skills in unlockSkill are appended to the character's
                            // skill_list without any duplicate check.
                            var levelUpSkill = change_char.skill_list.Find(x => x.skill_id.Equals(resResult.skillinfo.skill_id) && x.ani_num == resResult.skillinfo.ani_num);
                            levelUpSkill.level = resResult.skillinfo.level;

                            if(resResult.unlockSkill.Count > 0)
                            {
                                change_char.skill_list.AddRange(resResult.unlockSkill);
                            }
                        }
                        
                        // unlockSkill is returned even when empty; the caller gets it only on
                        // EC_OK.
                        resCallback.unlockSkill = resResult.unlockSkill;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Raises a character's level. Locally it checks ownership, the level row for the current
        /// level, the max level, the character's qty against need_qty, and gold. On EC_OK the gold
        /// balance, level, qty and four stats are copied from the server, missions are updated and
        /// completed missions are returned.
        /// </summary>
        public void LevelUpCharacter(Protocols.P_LevelUpCharacter.Req pReq, System.Action<Protocols.P_LevelUpCharacter.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_LevelUpCharacter.ResCallback errorCallback = new Protocols.P_LevelUpCharacter.ResCallback();

            var charinfo = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(pReq.char_id));
            if (charinfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_CHARACTER;
                pCallback(errorCallback);
                return;
            }

            // Character level rows are looked up by current_level alone, with no character key,
            // and only the first match is used below.
            var levelInfo = DataManager.Instance.GetDataTable<Data_Character_levelInfo>(x => x.current_level == charinfo.level);
            if(levelInfo == null || levelInfo.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            // next_level zero or below means the character is already at the top level.
            if(levelInfo[0].next_level <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_MAX_LEVEL;

                pCallback(errorCallback);
                return;
            }

            // The character's qty must reach need_qty; qty 8 against a need of 10 fails with
            // EC_NOT_ENOUGH_QTY.
            if(charinfo.qty < levelInfo[0].need_qty)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_QTY;

                pCallback(errorCallback);
                return;
            }


            // Same gold rule as LevelUpSkill: amount plus buy_amount must reach need_gold from the
            // first level row.
            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("gold"));
            if (myMonetary.amount + myMonetary.buy_amount < levelInfo[0].need_gold)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.LevelUpCharacter, pReq, (string pRes) =>
            {
                Protocols.P_LevelUpCharacter.ResCallback resCallback = new Protocols.P_LevelUpCharacter.ResCallback();

                Protocols.P_LevelUpCharacter.Res resResult = JsonUtility.FromJson<Protocols.P_LevelUpCharacter.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // The server reports the charged currency as one entry, overwriting that
                        // balance.
                        var targetMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(resResult.change_monetary.ctg));
                        targetMonetary.amount = resResult.change_monetary.amount;
                        targetMonetary.buy_amount = resResult.change_monetary.buy_amount;

                        // The character is matched by the char_id inside levelup_char. qty is
                        // overwritten with the server's value rather than reduced locally, and the
                        // four stats are replaced too.
                        var my_char = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(resResult.levelup_char.char_id));
                        my_char.level = resResult.levelup_char.level;
                        my_char.qty = resResult.levelup_char.qty;
                        my_char.atk = resResult.levelup_char.atk;
                        my_char.hp = resResult.levelup_char.hp;
                        my_char.chance = resResult.levelup_char.chance;
                        my_char.accuracy = resResult.levelup_char.accuracy;

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Raises an owned racket's level with checks like LevelUpCharacter, except that the level
        /// row depends on the racket's grade. On EC_OK the balance, racket level, qty and stats are
        /// copied from the server and mission counters are updated.
        /// </summary>
        public void LevelUpRacket(Protocols.P_LevelUpRacket.Req pReq, System.Action<Protocols.P_LevelUpRacket.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_LevelUpRacket.ResCallback errorCallback = new Protocols.P_LevelUpRacket.ResCallback();

            // An unowned racket fails with EC_NOT_EXIST_RACKET.
            var racketInfo = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(pReq.racket_id));
            if (racketInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_RACKET;
                pCallback(errorCallback);
                return;
            }

            // The racket's grade comes from the first Data_RacketInfo row for its id; no row gives
            // EC_NOT_DATA.
            var racketDataList = DataManager.Instance.GetDataTable<Data_RacketInfo>(x => x.racket_id.Equals(pReq.racket_id));
            if(racketDataList == null || racketDataList.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;
                pCallback(errorCallback);
                return;
            }

            // Level rows are keyed by grade and the owned level, so two rackets at the same level
            // but of different grades can have different costs and qty needs.
            var racketLevelInfo = DataManager.Instance.GetDataTable<Data_Racket_levelInfo>(x => x.grade == racketDataList[0].grade && x.current_level == racketInfo.level);
            if(racketLevelInfo == null || racketLevelInfo.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;
                pCallback(errorCallback);
                return;
            }

            if (racketLevelInfo[0].next_level <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_MAX_LEVEL;
                pCallback(errorCallback);
                return;
            }

            // The owned racket's qty must be at least need_qty, as with characters.
            if (racketInfo.qty < racketLevelInfo[0].need_qty)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_QTY;

                pCallback(errorCallback);
                return;
            }

            // Gold rule as above: amount plus buy_amount against need_gold.
            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("gold"));
            if (myMonetary.amount + myMonetary.buy_amount < racketLevelInfo[0].need_gold)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.LevelUpRacket, pReq, (string pRes) =>
            {
                Protocols.P_LevelUpRacket.ResCallback resCallback = new Protocols.P_LevelUpRacket.ResCallback();

                Protocols.P_LevelUpRacket.Res resResult = JsonUtility.FromJson<Protocols.P_LevelUpRacket.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        var targetMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(resResult.change_monetary.ctg));
                        targetMonetary.amount = resResult.change_monetary.amount;
                        targetMonetary.buy_amount = resResult.change_monetary.buy_amount;

                        // The racket is matched by levelup_racket.racket_id, and its level, qty
                        // and four stats are replaced by the server's values.
                        var my_racket = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(resResult.levelup_racket.racket_id));
                        my_racket.level = resResult.levelup_racket.level;
                        my_racket.qty = resResult.levelup_racket.qty;
                        my_racket.atk = resResult.levelup_racket.atk;
                        my_racket.hp = resResult.levelup_racket.hp;
                        my_racket.chance = resResult.levelup_racket.chance;
                        my_racket.accuracy = resResult.levelup_racket.accuracy;

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Same checks and update as LevelUpRacket, using the costume tables and my_costumes. On
        /// EC_OK the handler updates gold and the costume's level, qty and stats, but does not
        /// touch missions or return complete_mission.
        /// </summary>
        public void LevelUpCostume(Protocols.P_LevelUpCostume.Req pReq, System.Action<Protocols.P_LevelUpCostume.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_LevelUpCostume.ResCallback errorCallback = new Protocols.P_LevelUpCostume.ResCallback();

            var costumeInfo = Singleton<GameInstance>.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(pReq.costume_id));
            if (costumeInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_COSTUME;
                pCallback(errorCallback);
                return;
            }

            // The costume's grade comes from the first Data_CostumeInfo row; no row gives
            // EC_NOT_DATA.
            var costumeDataList = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.costume_id.Equals(pReq.costume_id));
            if (costumeDataList == null || costumeDataList.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;
                pCallback(errorCallback);
                return;
            }

            // Level rows are keyed by costume grade and the owned level.
            var costumeLevelInfo = DataManager.Instance.GetDataTable<Data_Costume_levelInfo>(x => x.grade == costumeDataList[0].grade && x.current_level == costumeInfo.level);
            if (costumeLevelInfo == null || costumeLevelInfo.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;
                pCallback(errorCallback);
                return;
            }

            if (costumeLevelInfo[0].next_level <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_MAX_LEVEL;
                pCallback(errorCallback);
                return;
            }

            // Owned qty must reach need_qty, else EC_NOT_ENOUGH_QTY.
            if (costumeInfo.qty < costumeLevelInfo[0].need_qty)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_QTY;

                pCallback(errorCallback);
                return;
            }

            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("gold"));
            if (myMonetary.amount + myMonetary.buy_amount < costumeLevelInfo[0].need_gold)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;

                pCallback(errorCallback);
                return;
            }


            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.LevelUpCostume, pReq, (string pRes) =>
            {
                Protocols.P_LevelUpCostume.ResCallback resCallback = new Protocols.P_LevelUpCostume.ResCallback();

                Protocols.P_LevelUpCostume.Res resResult = JsonUtility.FromJson<Protocols.P_LevelUpCostume.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        var targetMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(resResult.change_monetary.ctg));
                        targetMonetary.amount = resResult.change_monetary.amount;
                        targetMonetary.buy_amount = resResult.change_monetary.buy_amount;

                        // The costume is matched by levelup_costume.costume_id, and its level, qty
                        // and stats are replaced.
                        var my_costume = Singleton<GameInstance>.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(resResult.levelup_costume.costume_id));
                        my_costume.level = resResult.levelup_costume.level;
                        my_costume.qty = resResult.levelup_costume.qty;
                        my_costume.atk = resResult.levelup_costume.atk;
                        my_costume.hp = resResult.levelup_costume.hp;
                        my_costume.chance = resResult.levelup_costume.chance;
                        my_costume.accuracy = resResult.levelup_costume.accuracy;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Same checks and update as LevelUpRacket, using the accessory tables and my_accessarys.
        /// On EC_OK it also updates mission counters and returns completed missions.
        /// </summary>
        public void LevelUpAcc(Protocols.P_LevelUpAcc.Req pReq, System.Action<Protocols.P_LevelUpAcc.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_LevelUpAcc.ResCallback errorCallback = new Protocols.P_LevelUpAcc.ResCallback();

            var accInfo = Singleton<GameInstance>.instance.myInfo.my_accessarys.Find(x => x.acc_id.Equals(pReq.acc_id));
            if (accInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_ACC;
                pCallback(errorCallback);
                return;
            }

            // The accessory's grade comes from accessary_grade on the first Data_AccessaryInfo
            // row.
            var accDataList = DataManager.Instance.GetDataTable<Data_AccessaryInfo>(x => x.accessary_id.Equals(pReq.acc_id));
            if (accDataList == null || accDataList.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;
                pCallback(errorCallback);
                return;
            }

            // Level rows are keyed by that grade and the owned level; missing rows give
            // EC_NOT_DATA.
            var accLevelInfo = DataManager.Instance.GetDataTable<Data_Accessary_levelInfo>(x => x.grade == accDataList[0].accessary_grade && x.current_level == accInfo.level);
            if (accLevelInfo == null || accLevelInfo.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;
                pCallback(errorCallback);
                return;
            }

            if (accLevelInfo[0].next_level <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_MAX_LEVEL;
                pCallback(errorCallback);
                return;
            }

            // Owned qty must reach need_qty, else EC_NOT_ENOUGH_QTY.
            if (accInfo.qty < accLevelInfo[0].need_qty)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_QTY;

                pCallback(errorCallback);
                return;
            }

            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals("gold"));
            if (myMonetary.amount + myMonetary.buy_amount < accLevelInfo[0].need_gold)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.LevelUpAcc, pReq, (string pRes) =>
            {
                Protocols.P_LevelUpAcc.ResCallback resCallback = new Protocols.P_LevelUpAcc.ResCallback();

                Protocols.P_LevelUpAcc.Res resResult = JsonUtility.FromJson<Protocols.P_LevelUpAcc.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        var targetMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(resResult.change_monetary.ctg));
                        targetMonetary.amount = resResult.change_monetary.amount;
                        targetMonetary.buy_amount = resResult.change_monetary.buy_amount;

                        // The accessory is matched by levelup_acc.acc_id, and its level, qty and
                        // stats are replaced.
                        var my_acc = Singleton<GameInstance>.instance.myInfo.my_accessarys.Find(x => x.acc_id.Equals(resResult.levelup_acc.acc_id));
                        my_acc.level = resResult.levelup_acc.level;
                        my_acc.qty = resResult.levelup_acc.qty;
                        my_acc.atk = resResult.levelup_acc.atk;
                        my_acc.hp = resResult.levelup_acc.hp;
                        my_acc.chance = resResult.levelup_acc.chance;
                        my_acc.accuracy = resResult.levelup_acc.accuracy;

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Tunes an owned racket using other owned rackets as materials. Locally it checks the
        /// target racket and its data row, a grade rule for tuning_type 4, a limit of 10 material
        /// entries, and that each material is owned in enough qty. On EC_OK the target is refreshed
        /// from the server, used-up materials are removed, the others get new qty values, and
        /// mission counters are updated.
        /// </summary>
        public void TuningRacket(Protocols.P_TuningRacket.Req pReq, System.Action<Protocols.P_TuningRacket.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_TuningRacket.ResCallback errorCallback = new Protocols.P_TuningRacket.ResCallback();

            // The target racket must be owned, else EC_NOT_EXIST_RACKET.
            var tuningInfo = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(pReq.tuning_racket_id));
            if(tuningInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_RACKET;
                pCallback(errorCallback);
                return;
            }

            // The data row is fetched directly by racket id with GetData, not through a filtered
            // table as in the level-up methods.
            var tuningDataInfo = DataManager.Instance.GetData<Data_RacketInfo>(pReq.tuning_racket_id);
            if(tuningDataInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;
                pCallback(errorCallback);
                return;
            }

            // For tuning_type 4 the grade minus 2 must be at least 1. Grade 3 passes (3 - 2 = 1),
            // grade 2 fails (0) with EC_LESS_TUNING_RACKET_GRADE. Other tuning types skip this
            // rule.
            if(pReq.tuning_type == 4 && (tuningDataInfo.grade - 2 < 1))
            {
                errorCallback.result = ENET_ERRORCODE.EC_LESS_TUNING_RACKET_GRADE;
                pCallback(errorCallback);
                return;
            }

            // More than 10 material entries fails with EC_TUNING_MATERIAL_EXCESS; exactly 10 is
            // allowed.
            if(pReq.tuning_materials.Count > 10)
            {
                errorCallback.result = ENET_ERRORCODE.EC_TUNING_MATERIAL_EXCESS;
                pCallback(errorCallback);
                return;
            }

            // Each entry is checked alone: the material must be owned and its owned qty must be at
            // least the entry's qty. Entries are not summed, so two entries for the same racket
            // are each compared with the full owned qty.
            foreach (var m in pReq.tuning_materials)
            {
                var material_info = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(r => r.racket_id.Equals(m.racket_id));
                if(material_info == null)
                {
                    errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_RACKET;
                    pCallback(errorCallback);
                    return;
                }

                if (material_info.qty < m.qty)
                {
                    errorCallback.result = ENET_ERRORCODE.EC_WRONG_RACKET_QTY;
                    pCallback(errorCallback);
                    return;
                }
            }


            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            // Only user_seq is stamped; the material list goes out as the caller built it.
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.TuningRacket, pReq, (string pRes) =>
            {
                Protocols.P_TuningRacket.ResCallback resCallback = new Protocols.P_TuningRacket.ResCallback();

                Protocols.P_TuningRacket.Res resResult = JsonUtility.FromJson<Protocols.P_TuningRacket.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // The target is found by the racket_id inside tuning_racket, and the
                        // existing local object is updated through its copy method rather than
                        // replaced in the list.
                        var my_racket = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(resResult.tuning_racket.racket_id));
                        my_racket.copy(resResult.tuning_racket);

                        // Materials the server lists for deletion are removed by racket_id; ids
                        // not found locally are skipped.
                        if(resResult.delete_material_list.Count > 0)
                        {
                            resResult.delete_material_list.ForEach(x => {
                                var findIndex = Singleton<GameInstance>.instance.myInfo.my_rackets.FindIndex(r => r.racket_id.Equals(x));
                                if(findIndex >= 0)
                                {
                                    Singleton<GameInstance>.instance.myInfo.my_rackets.RemoveAt(findIndex);
                                }
                            });
                        }

                        if(resResult.update_material_list.Count > 0)
                        {
                            // Partly used materials keep their entry and only qty is overwritten
                            // with the server's value.
                            resResult.update_material_list.ForEach(x => {
                                var my_material = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(r => r.racket_id.Equals(x.racket_id));
                                my_material.qty = x.qty;
                            });
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Cancels a tuning on a racket. There is no day-boundary check. Locally the racket must be
        /// owned and have a data row; on EC_OK the server's cancel_racket is copied into the local
        /// racket object.
        /// </summary>
        public void TuningRacketCancel(Protocols.P_TuningRacketCancel.Req pReq, System.Action<Protocols.P_TuningRacketCancel.ResCallback> pCallback)
        {
            Protocols.P_TuningRacketCancel.ResCallback errorCallback = new Protocols.P_TuningRacketCancel.ResCallback();

            var tuningInfo = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(pReq.cancel_racket_id));
            if (tuningInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_EXIST_RACKET;
                pCallback(errorCallback);
                return;
            }

            // Same direct GetData lookup as TuningRacket; no row gives EC_NOT_DATA.
            var tuningDataInfo = DataManager.Instance.GetData<Data_RacketInfo>(pReq.cancel_racket_id);
            if (tuningDataInfo == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;
                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.TuningRacketCancel, pReq, (string pRes) =>
            {
                Protocols.P_TuningRacketCancel.ResCallback resCallback = new Protocols.P_TuningRacketCancel.ResCallback();

                Protocols.P_TuningRacketCancel.Res resResult = JsonUtility.FromJson<Protocols.P_TuningRacketCancel.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // The local racket is matched by cancel_racket.racket_id and updated in
                        // place through copy.
                        var my_racket = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(resResult.cancel_racket.racket_id));
                        my_racket.copy(resResult.cancel_racket);
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Loads the full shop. On EC_OK each shop list on GameInstance.shopInfo is replaced by the
        /// server's list. No callback data besides result is filled; the Buy methods below read
        /// these stored lists for their checks.
        /// </summary>
        public void ShopAllList(Protocols.P_ShopAllList.Req pReq, System.Action<Protocols.P_ShopAllList.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ShopAllList, pReq, (string pRes) =>
            {
                Protocols.P_ShopAllList.ResCallback resCallback = new Protocols.P_ShopAllList.ResCallback();

                Protocols.P_ShopAllList.Res resResult = JsonUtility.FromJson<Protocols.P_ShopAllList.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // limited_product takes only the first entry of limited_list;
                        // BuyLimitedProd checks against this single product.
                        Singleton<GameInstance>.instance.shopInfo.limited_product = resResult.limited_list[0];
                        Singleton<GameInstance>.instance.shopInfo.package_product_list = resResult.package_list;
                        Singleton<GameInstance>.instance.shopInfo.today_product_list = resResult.today_product_list;
                        Singleton<GameInstance>.instance.shopInfo.randombox_product_list = resResult.randombox_product_list;
                        Singleton<GameInstance>.instance.shopInfo.gold_product_list = resResult.gold_product_list;
                        Singleton<GameInstance>.instance.shopInfo.cash_product_list = resResult.cash_product_list;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Buys the stored limited product. Locally the product must be loaded, must match
        /// pReq.shop_id, must have purchases left, and the player must afford it. On EC_OK
        /// buy_count, balances, rewards and missions are updated and rewards are returned to the
        /// caller.
        /// </summary>
        public void BuyLimitedProd(Protocols.P_BuyLimitedProd.Req pReq, System.Action<Protocols.P_BuyLimitedProd.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_BuyLimitedProd.ResCallback errorCallback = new Protocols.P_BuyLimitedProd.ResCallback();
            // An empty shop_id on the stored limited product fails locally with EC_NOT_DATA.
            if (string.IsNullOrEmpty(Singleton<GameInstance>.instance.shopInfo.limited_product.shop_id))
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            // Only the product currently stored can be bought; any other shop_id also gives
            // EC_NOT_DATA.
            if (!Singleton<GameInstance>.instance.shopInfo.limited_product.shop_id.Equals(pReq.shop_id))
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            // Purchases stop when buy_count reaches sell_count. With sell_count 3, buy counts 0 to
            // 2 pass and at buy_count 3 the request fails with EC_MAX_BUY_COUNT.
            if (Singleton<GameInstance>.instance.shopInfo.limited_product.buy_count >= Singleton<GameInstance>.instance.shopInfo.limited_product.sell_count)
            {
                errorCallback.result = ENET_ERRORCODE.EC_MAX_BUY_COUNT;

                pCallback(errorCallback);
                return;
            }

            var currency = Singleton<GameInstance>.instance.shopInfo.limited_product.currency;
            // The currency to pay with is the product's, found in my_monetarys by ctg.
            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(currency));
            // Spendable amount is amount plus buy_amount against the product price; 50 + 20
            // against 80 fails.
            if (myMonetary.amount + myMonetary.buy_amount < Singleton<GameInstance>.instance.shopInfo.limited_product.price)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.BuyLimitedProd, pReq, (string pRes) =>
            {
                Protocols.P_BuyLimitedProd.ResCallback resCallback = new Protocols.P_BuyLimitedProd.ResCallback();

                Protocols.P_BuyLimitedProd.Res resResult = JsonUtility.FromJson<Protocols.P_BuyLimitedProd.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // buy_count is overwritten with the server's count, which the limit check
                        // above reads on the next purchase.
                        Singleton<GameInstance>.instance.shopInfo.limited_product.buy_count = resResult.buy_count;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetaryBase in resResult.change_monetary)
                            {
                                var target_monetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetaryBase.ctg));

                                target_monetary.amount = monetaryBase.amount;
                                target_monetary.buy_amount = monetaryBase.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                        resCallback.reward_item = resResult.reward_item;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Buys one product from today's list. Locally the list must be non-empty, the shop_id must
        /// be in it, its purchase limit must not be reached, and the player must afford it. On
        /// EC_OK balances, that product's buy_count, rewards and missions are updated.
        /// </summary>
        public void BuyTodayProd(Protocols.P_BuyTodayProd.Req pReq, System.Action<Protocols.P_BuyTodayProd.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_BuyTodayProd.ResCallback errorCallback = new Protocols.P_BuyTodayProd.ResCallback();

            // An empty today list, before ShopAllList or RefreshTodayShop has filled it, fails
            // with EC_NOT_DATA.
            if (Singleton<GameInstance>.instance.shopInfo.today_product_list.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            var todayProduct = Singleton<GameInstance>.instance.shopInfo.today_product_list.Find(x => x.shop_id.Equals(pReq.shop_id));
            if(todayProduct == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            // Same limit rule as the limited product: buy_count at or above sell_count gives
            // EC_MAX_BUY_COUNT.
            if (todayProduct.buy_count >= todayProduct.sell_count)
            {
                errorCallback.result = ENET_ERRORCODE.EC_MAX_BUY_COUNT;

                pCallback(errorCallback);
                return;
            }

            var currency = todayProduct.currency;
            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(currency));
            // Price check uses amount plus buy_amount of the product's currency.
            if (myMonetary.amount + myMonetary.buy_amount < todayProduct.price)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.BuyTodayProd, pReq, (string pRes) =>
            {
                Protocols.P_BuyTodayProd.ResCallback resCallback = new Protocols.P_BuyTodayProd.ResCallback();

                Protocols.P_BuyTodayProd.Res resResult = JsonUtility.FromJson<Protocols.P_BuyTodayProd.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetaryBase in resResult.change_monetary)
                            {
                                var target_monetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetaryBase.ctg));

                                target_monetary.amount = monetaryBase.amount;
                                target_monetary.buy_amount = monetaryBase.buy_amount;
                            }
                        }

                        // The product to update is found by the shop_id the server returns, and
                        // its buy_count is overwritten.
                        var target_product = Singleton<GameInstance>.instance.shopInfo.today_product_list.Find(x => x.shop_id.Equals(resResult.shop_id));
                        target_product.buy_count = resResult.buy_count;

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                        resCallback.reward_item = resResult.reward_item;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Buys a random box. Locally the product must be in the stored randombox list and
        /// affordable; no purchase limit is checked here. Guide phases are sent, and on EC_OK the
        /// tutorial id, balances, rewards and missions are updated before GuideManager is notified.
        /// </summary>
        public void BuyRandomProd(Protocols.P_BuyRandomProd.Req pReq, System.Action<Protocols.P_BuyRandomProd.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_BuyRandomProd.ResCallback errorCallback = new Protocols.P_BuyRandomProd.ResCallback();

            // An empty randombox list fails with EC_NOT_DATA.
            if (Singleton<GameInstance>.instance.shopInfo.randombox_product_list.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            var todayProduct = Singleton<GameInstance>.instance.shopInfo.randombox_product_list.Find(x => x.shop_id.Equals(pReq.shop_id));
            if (todayProduct == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            var currency = todayProduct.currency;
            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(currency));
            // Price check: amount plus buy_amount of the product's currency must reach price.
            if (myMonetary.amount + myMonetary.buy_amount < todayProduct.price)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
            // Guide phases go with this purchase, and the server's tutorial echo is applied below.
            pReq.tutorial_id = GuideManager.GetRequestPhasesToString();


            NetManager.instance.Request(ePROTOCOL.BuyRandomProd, pReq, (string pRes) =>
            {
                Protocols.P_BuyRandomProd.ResCallback resCallback = new Protocols.P_BuyRandomProd.ResCallback();

                Protocols.P_BuyRandomProd.Res resResult = JsonUtility.FromJson<Protocols.P_BuyRandomProd.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // Tutorial id changes only for a non-empty req_tutorial_id echo.
                        if (!string.IsNullOrEmpty(resResult.req_tutorial_id))
                        {
                            Singleton<GameInstance>.instance.myInfo.tutorial = resResult.res_tutorial_id;
                        }

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetaryBase in resResult.change_monetary)
                            {
                                var target_monetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetaryBase.ctg));

                                target_monetary.amount = monetaryBase.amount;
                                target_monetary.buy_amount = monetaryBase.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                        resCallback.reward_item = resResult.reward_item;

                        //가이드 진행 갱신
                        GuideManager.onTutorialModified(Singleton<GameInstance>.instance.myInfo.tutorial);
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Buys a package product. Locally the product must be in the stored package list and
        /// affordable; buy_count is not compared with sell_count before sending. On EC_OK the
        /// product's buy_count, balances, rewards and missions are updated.
        /// </summary>
        public void BuyPackageProd(Protocols.P_BuyPackageProd.Req pReq, System.Action<Protocols.P_BuyPackageProd.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_BuyPackageProd.ResCallback errorCallback = new Protocols.P_BuyPackageProd.ResCallback();

            // An empty package list fails with EC_NOT_DATA.
            if (Singleton<GameInstance>.instance.shopInfo.package_product_list.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            var packageProduct = Singleton<GameInstance>.instance.shopInfo.package_product_list.Find(x => x.shop_id.Equals(pReq.shop_id));
            if (packageProduct == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            var currency = packageProduct.currency;
            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(currency));
            // Price check uses amount plus buy_amount of the product's currency.
            if (myMonetary.amount + myMonetary.buy_amount < packageProduct.price)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.BuyPackageProd, pReq, (string pRes) =>
            {
                Protocols.P_BuyPackageProd.ResCallback resCallback = new Protocols.P_BuyPackageProd.ResCallback();

                Protocols.P_BuyPackageProd.Res resResult = JsonUtility.FromJson<Protocols.P_BuyPackageProd.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // The product's buy_count is overwritten from the server's reply, matched
                        // by shop_id.
                        var target_product = Singleton<GameInstance>.instance.shopInfo.package_product_list.Find(x => x.shop_id.Equals(resResult.shop_id));
                        target_product.buy_count = resResult.buy_count;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetaryBase in resResult.change_monetary)
                            {
                                var target_monetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetaryBase.ctg));

                                target_monetary.amount = monetaryBase.amount;
                                target_monetary.buy_amount = monetaryBase.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                        resCallback.reward_item = resResult.reward_item;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Buys a gold product with local list, lookup and price checks. On EC_OK only balances and
        /// mission counters change locally. reward_item is forwarded to the caller but not passed
        /// to RewardItem or RewardRacket here.
        /// </summary>
        public void BuyGoldProd(Protocols.P_BuyGoldProd.Req pReq, System.Action<Protocols.P_BuyGoldProd.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            Protocols.P_BuyGoldProd.ResCallback errorCallback = new Protocols.P_BuyGoldProd.ResCallback();

            if (Singleton<GameInstance>.instance.shopInfo.gold_product_list.Count <= 0)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            var goldProduct = Singleton<GameInstance>.instance.shopInfo.gold_product_list.Find(x => x.shop_id.Equals(pReq.shop_id));
            if (goldProduct == null)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_DATA;

                pCallback(errorCallback);
                return;
            }

            var currency = goldProduct.currency;
            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(currency));
            // Price check uses amount plus buy_amount of the product's currency.
            if (myMonetary.amount + myMonetary.buy_amount < goldProduct.price)
            {
                errorCallback.result = ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY;

                pCallback(errorCallback);
                return;
            }

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.BuyGoldProd, pReq, (string pRes) =>
            {
                Protocols.P_BuyGoldProd.ResCallback resCallback = new Protocols.P_BuyGoldProd.ResCallback();

                Protocols.P_BuyGoldProd.Res resResult = JsonUtility.FromJson<Protocols.P_BuyGoldProd.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetaryBase in resResult.change_monetary)
                            {
                                var target_monetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetaryBase.ctg));

                                target_monetary.amount = monetaryBase.amount;
                                target_monetary.buy_amount = monetaryBase.buy_amount;
                            }
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                        // reward_item is copied to the caller without being applied to
                        // GameInstance in this method.
                        resCallback.reward_item = resResult.reward_item;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Asks the server for a new today list. There are no local checks. On EC_OK the stored
        /// today_product_list is replaced as a whole and any balance changes in the reply are
        /// applied.
        /// </summary>
        public void RefreshTodayShop(Protocols.P_RefreshTodayShop.Req pReq, System.Action<Protocols.P_RefreshTodayShop.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.RefreshTodayShop, pReq, (string pRes) =>
            {
                Protocols.P_RefreshTodayShop.ResCallback resCallback = new Protocols.P_RefreshTodayShop.ResCallback();

                Protocols.P_RefreshTodayShop.Res resResult = JsonUtility.FromJson<Protocols.P_RefreshTodayShop.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // Replacing the list drops the old buy_count values; the limit checks in
                        // BuyTodayProd read the new list from then on.
                        Singleton<GameInstance>.instance.shopInfo.today_product_list = resResult.product_list;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Claims a mission reward. On EC_OK balances, rewards and mission counters are applied.
        /// The rewarded mission's own counters are then set, and when the reply carries a chain
        /// mission, that mission is added and the rewarded one removed.
        /// </summary>
        public void MissionReward(Protocols.P_MissionReward.Req pReq, System.Action<Protocols.P_MissionReward.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.MissionReward, pReq, (string pRes) =>
            {
                Protocols.P_MissionReward.ResCallback resCallback = new Protocols.P_MissionReward.ResCallback();

                Protocols.P_MissionReward.Res resResult = JsonUtility.FromJson<Protocols.P_MissionReward.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;

                        // The rewarded mission gets cur_cond_count and cur_reward_count from
                        // reward_mission, after the general mission updates above, so these values
                        // win for that mission.
                        Network.Packet.Mission mission_node = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(resResult.reward_mission.mission_id));
                        mission_node.cur_cond_count = resResult.reward_mission.cur_cond_count;
                        mission_node.cur_reward_count = resResult.reward_mission.cur_reward_count;

                        // A chain mission with a non-empty id is appended and the rewarded mission
                        // is removed. Find returns the first match, and the rewarded mission sits
                        // before the appended one, so the original entry is the one removed even
                        // if both share an id.
                        if (!string.IsNullOrEmpty(resResult.chain_mission.mission_id)) {
                            Singleton<GameInstance>.instance.myInfo.my_missions.Add(resResult.chain_mission);
                            Network.Packet.Mission delete_mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(resResult.reward_mission.mission_id));
                            Singleton<GameInstance>.instance.myInfo.my_missions.Remove(delete_mission);
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Claims a daily point reward. On EC_OK the daily complete list is replaced as a whole,
        /// and balances, rewards and missions are applied. Only completed missions and the result
        /// reach the caller.
        /// </summary>
        public void MissionDailyPTReward(Protocols.P_MissionDailyPTReward.Req pReq, System.Action<Protocols.P_MissionDailyPTReward.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.MissionDailyPTReward, pReq, (string pRes) =>
            {
                Protocols.P_MissionDailyPTReward.ResCallback resCallback = new Protocols.P_MissionDailyPTReward.ResCallback();

                Protocols.P_MissionDailyPTReward.Res resResult = JsonUtility.FromJson<Protocols.P_MissionDailyPTReward.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // complete_list replaces my_daily_mission_complete_rewards rather than
                        // being merged with it.
                        Singleton<GameInstance>.instance.myInfo.my_daily_mission_complete_rewards = resResult.complete_list;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Same as MissionDailyPTReward, but the reply's complete_list replaces
        /// my_main_mission_complete_rewards.
        /// </summary>
        public void MissionAchievePTReward(Protocols.P_MissionAchievePTReward.Req pReq, System.Action<Protocols.P_MissionAchievePTReward.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.MissionAchievePTReward, pReq, (string pRes) =>
            {
                Protocols.P_MissionAchievePTReward.ResCallback resCallback = new Protocols.P_MissionAchievePTReward.ResCallback();

                Protocols.P_MissionAchievePTReward.Res resResult = JsonUtility.FromJson<Protocols.P_MissionAchievePTReward.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // The main complete-reward list is replaced as a whole.
                        Singleton<GameInstance>.instance.myInfo.my_main_mission_complete_rewards = resResult.complete_list;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Loads live events. On EC_OK liveInfo.live_event_list is replaced by the server's list,
        /// which LiveEventEnter and LiveEventResult later search by live_id.
        /// </summary>
        public void LiveEventList(Protocols.P_LiveEventList.Req pReq, System.Action<Protocols.P_LiveEventList.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.LiveEventList, pReq, (string pRes) =>
            {
                Protocols.P_LiveEventList.ResCallback resCallback = new Protocols.P_LiveEventList.ResCallback();

                Protocols.P_LiveEventList.Res resResult = JsonUtility.FromJson<Protocols.P_LiveEventList.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        Singleton<GameInstance>.instance.liveInfo.live_event_list = resResult.live_event_list;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Enters a live event. On EC_OK the live token is kept on NetManager.instance, the
        /// matching event entry is replaced with the server's copy, and a paid entry updates one
        /// currency balance.
        /// </summary>
        public void LiveEventEnter(Protocols.P_LiveEventEnter.Req pReq, System.Action<Protocols.P_LiveEventEnter.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.LiveEventEnter, pReq, (string pRes) =>
            {
                Protocols.P_LiveEventEnter.ResCallback resCallback = new Protocols.P_LiveEventEnter.ResCallback();

                Protocols.P_LiveEventEnter.Res resResult = JsonUtility.FromJson<Protocols.P_LiveEventEnter.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                        // live_token is kept apart from the sign-in token and from the league
                        // token set by StartLeague.
                        NetManager.instance.live_token = resResult.token;

                        // The event with the same live_id is replaced in place; an event not in
                        // the local list is not added.
                        var liveIndex = Singleton<GameInstance>.instance.liveInfo.live_event_list.FindIndex(x => x.live_id.Equals(resResult.live_event.live_id));
                        if (liveIndex >= 0)
                        {
                            Singleton<GameInstance>.instance.liveInfo.live_event_list[liveIndex] = resResult.live_event;
                        }

                        // Only a paid entry changes a balance. change_monetary is a single entry
                        // and is ignored when isFree is true.
                        if (!resResult.isFree)
                        {
                            var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(resResult.change_monetary.ctg));
                            myMonetary.amount = resResult.change_monetary.amount;
                            myMonetary.buy_amount = resResult.change_monetary.buy_amount;
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Reports the outcome of a live event run. There is no day-boundary check. On EC_OK the
        /// event's success counters, balances, rewards and missions are updated, and addGold,
        /// completed missions and reward items reach the caller.
        /// </summary>
        public void LiveEventResult(Protocols.P_LiveEventResult.Req pReq, System.Action<Protocols.P_LiveEventResult.ResCallback> pCallback)
        {
            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            // Only user_seq is stamped before sending.
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.LiveEventResult, pReq, (string pRes) =>
            {
                Protocols.P_LiveEventResult.ResCallback resCallback = new Protocols.P_LiveEventResult.ResCallback();

                Protocols.P_LiveEventResult.Res resResult = JsonUtility.FromJson<Protocols.P_LiveEventResult.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        resCallback.addGold = resResult.addGold;

                        // The event is matched by the reply's live_id, and its free and cash
                        // success counters are overwritten; addGold is only passed to the caller.
                        var live = Singleton<GameInstance>.instance.liveInfo.live_event_list.Find(x => x.live_id.Equals(resResult.live_id));
                        live.cur_free_success_count = resResult.cur_free_success_count;
                        live.cur_cash_success_count = resResult.cur_cash_success_count;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                        resCallback.reward_item = resResult.reward_item;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Loads the player's social state. On EC_OK club state, attend flag, club, club members,
        /// join requests, friends and friend requests on mySocialInfo are all replaced, and
        /// chat_data is emptied. In this class, later chat rows come from ChatList, ClubChat or
        /// KeepAlive.
        /// </summary>
        public void SocialInfo(Protocols.P_SocialInfo.Req pReq, System.Action<Protocols.P_SocialInfo.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.SocialInfo, pReq, (string pRes) =>
            {
                Protocols.P_SocialInfo.ResCallback resCallback = new Protocols.P_SocialInfo.ResCallback();

                Protocols.P_SocialInfo.Res resResult = JsonUtility.FromJson<Protocols.P_SocialInfo.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // club_state is set from the server here. Elsewhere in this class it is
                        // set to 2 on CreateClub or a free join, to 1 on a join that needs
                        // acceptance, and to 0 on withdraw or drop.
                        Singleton<GameInstance>.instance.mySocialInfo.club_state = resResult.club_state;
                        Singleton<GameInstance>.instance.mySocialInfo.possible_club_attend = resResult.possible_club_attend;
                        Singleton<GameInstance>.instance.mySocialInfo.my_club = resResult.my_club;
                        Singleton<GameInstance>.instance.mySocialInfo.my_club_users = resResult.my_club_users;
                        Singleton<GameInstance>.instance.mySocialInfo.join_req_users = resResult.join_req_users;
                        Singleton<GameInstance>.instance.mySocialInfo.my_friends = resResult.my_friends;
                        Singleton<GameInstance>.instance.mySocialInfo.res_friends = resResult.res_friends;

                        // Chat is cleared after the club fields are replaced, so rows from an
                        // earlier club are not kept.
                        Singleton<GameInstance>.instance.mySocialInfo.chat_data.Clear();
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Fetches a club list. Nothing is stored locally except curUTC; club_list goes only to the
        /// caller.
        /// </summary>
        public void ClubList(Protocols.P_ClubList.Req pReq, System.Action<Protocols.P_ClubList.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ClubList, pReq, (string pRes) =>
            {
                Protocols.P_ClubList.ResCallback resCallback = new Protocols.P_ClubList.ResCallback();

                Protocols.P_ClubList.Res resResult = JsonUtility.FromJson<Protocols.P_ClubList.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        resCallback.club_list = resResult.club_list;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Creates a club. On EC_OK balances are updated and the new club with its member list
        /// becomes the player's club on mySocialInfo; the new club is also returned.
        /// </summary>
        public void CreateClub(Protocols.P_CreateClub.Req pReq, System.Action<Protocols.P_CreateClub.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.CreateClub, pReq, (string pRes) =>
            {
                Protocols.P_CreateClub.ResCallback resCallback = new Protocols.P_CreateClub.ResCallback();

                Protocols.P_CreateClub.Res resResult = JsonUtility.FromJson<Protocols.P_CreateClub.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        // club_state is set to 2 directly, the same value JoinClub uses for a free
                        // join.
                        Singleton<GameInstance>.instance.mySocialInfo.club_state = 2;
                        Singleton<GameInstance>.instance.mySocialInfo.my_club = resResult.new_club;
                        Singleton<GameInstance>.instance.mySocialInfo.my_club_users = resResult.club_user_info;

                        resCallback.new_club = resResult.new_club;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Joins a club. This handler does not update curUTC. On EC_OK join_type "free" sets
        /// club_state 2 and "accept" sets 1. Other join types leave club_state unchanged, and
        /// join_type is passed to the caller either way.
        /// </summary>
        public void JoinClub(Protocols.P_JoinClub.Req pReq, System.Action<Protocols.P_JoinClub.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.JoinClub, pReq, (string pRes) =>
            {
                Protocols.P_JoinClub.ResCallback resCallback = new Protocols.P_JoinClub.ResCallback();

                Protocols.P_JoinClub.Res resResult = JsonUtility.FromJson<Protocols.P_JoinClub.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        if (resResult.join_type.Equals("free"))
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.club_state = 2;
                        }
                        else if (resResult.join_type.Equals("accept"))
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.club_state = 1;
                        }

                        resCallback.join_type = resResult.join_type;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Leaves the player's club. On EC_OK the club object and summary are reset through Init,
        /// the member and request lists and chat are emptied, and club_state becomes 0.
        /// </summary>
        public void WithdrawClub(Protocols.P_WithdrawClub.Req pReq, System.Action<Protocols.P_WithdrawClub.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.WithdrawClub, pReq, (string pRes) =>
            {
                Protocols.P_WithdrawClub.ResCallback resCallback = new Protocols.P_WithdrawClub.ResCallback();

                Protocols.P_WithdrawClub.Res resResult = JsonUtility.FromJson<Protocols.P_WithdrawClub.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // Init is called on the existing objects rather than replacing them.
                        Singleton<GameInstance>.instance.mySocialInfo.my_club.Init();
                        Singleton<GameInstance>.instance.mySocialInfo.my_club_users.Clear();
                        Singleton<GameInstance>.instance.mySocialInfo.join_req_users.Clear();
                        Singleton<GameInstance>.instance.mySocialInfo.club_state = 0;
                        Singleton<GameInstance>.instance.myInfo.club_summary.Init();

                        Singleton<GameInstance>.instance.mySocialInfo.chat_data.Clear();
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Accepts a pending join request. On EC_OK the new member is added, cur_member is raised
        /// by one and the request is dropped. EC_NOT_JOIN_REQ_CLUB also drops the local request,
        /// because the server no longer has it.
        /// </summary>
        public void ClubJoinAccept(Protocols.P_ClubJoinAccept.Req pReq, System.Action<Protocols.P_ClubJoinAccept.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ClubJoinAccept, pReq, (string pRes) =>
            {
                Protocols.P_ClubJoinAccept.ResCallback resCallback = new Protocols.P_ClubJoinAccept.ResCallback();

                Protocols.P_ClubJoinAccept.Res resResult = JsonUtility.FromJson<Protocols.P_ClubJoinAccept.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // cur_member is incremented here, while KickClubMember recounts it from
                        // my_club_users.
                        Singleton<GameInstance>.instance.mySocialInfo.my_club.cur_member += 1;

                        Singleton<GameInstance>.instance.mySocialInfo.my_club_users.Add(resResult.club_user_info);

                        // The pending request is matched by the reply's target_user_seq; if none
                        // is found, nothing is removed.
                        var findReqIndex = Singleton<GameInstance>.instance.mySocialInfo.join_req_users.FindIndex(x => x.user_seq == resResult.target_user_seq);
                        if (findReqIndex >= 0)
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.join_req_users.RemoveAt(findReqIndex);
                        }

                        resCallback.club_user_info = resResult.club_user_info;
                    }
                    else if (resResult.result == ENET_ERRORCODE.EC_NOT_JOIN_REQ_CLUB)
                    {
                        // On EC_NOT_JOIN_REQ_CLUB the request is matched by pReq.target_user_seq,
                        // since this path reads no member data from the reply.
                        var findReqIndex = Singleton<GameInstance>.instance.mySocialInfo.join_req_users.FindIndex(x => x.user_seq == pReq.target_user_seq);
                        if (findReqIndex >= 0)
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.join_req_users.RemoveAt(findReqIndex);
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Rejects a pending join request. Both EC_OK and EC_NOT_JOIN_REQ_CLUB remove it locally:
        /// EC_OK matches on the reply's target_user_seq, the error case on the request's.
        /// </summary>
        public void ClubJoinReject(Protocols.P_ClubJoinReject.Req pReq, System.Action<Protocols.P_ClubJoinReject.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ClubJoinReject, pReq, (string pRes) =>
            {
                Protocols.P_ClubJoinReject.ResCallback resCallback = new Protocols.P_ClubJoinReject.ResCallback();

                Protocols.P_ClubJoinReject.Res resResult = JsonUtility.FromJson<Protocols.P_ClubJoinReject.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                        var findReqIndex = Singleton<GameInstance>.instance.mySocialInfo.join_req_users.FindIndex(x => x.user_seq == resResult.target_user_seq);
                        if (findReqIndex >= 0)
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.join_req_users.RemoveAt(findReqIndex);
                        }
                    }
                    else if (resResult.result == ENET_ERRORCODE.EC_NOT_JOIN_REQ_CLUB)
                    {
                        var findReqIndex = Singleton<GameInstance>.instance.mySocialInfo.join_req_users.FindIndex(x => x.user_seq == pReq.target_user_seq);
                        if (findReqIndex >= 0)
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.join_req_users.RemoveAt(findReqIndex);
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Searches clubs. Only curUTC is stored; search_club goes to the caller.
        /// </summary>
        public void SearchClub(Protocols.P_SearchClub.Req pReq, System.Action<Protocols.P_SearchClub.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.SearchClub, pReq, (string pRes) =>
            {
                Protocols.P_SearchClub.ResCallback resCallback = new Protocols.P_SearchClub.ResCallback();

                Protocols.P_SearchClub.Res resResult = JsonUtility.FromJson<Protocols.P_SearchClub.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        resCallback.search_club = resResult.search_club;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Removes the player's club. On EC_OK it clears the same mySocialInfo state as
        /// WithdrawClub and sets club_state 0, but leaves myInfo.club_summary as it is.
        /// </summary>
        public void DropClub(Protocols.P_DropClub.Req pReq, System.Action<Protocols.P_DropClub.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.DropClub, pReq, (string pRes) =>
            {
                Protocols.P_DropClub.ResCallback resCallback = new Protocols.P_DropClub.ResCallback();

                Protocols.P_DropClub.Res resResult = JsonUtility.FromJson<Protocols.P_DropClub.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        Singleton<GameInstance>.instance.mySocialInfo.my_club.Init();
                        Singleton<GameInstance>.instance.mySocialInfo.my_club_users.Clear();
                        Singleton<GameInstance>.instance.mySocialInfo.join_req_users.Clear();
                        Singleton<GameInstance>.instance.mySocialInfo.club_state = 0;
                        Singleton<GameInstance>.instance.mySocialInfo.chat_data.Clear();
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Hands the club master role to another member. On EC_OK master_nick is updated, the
        /// target member's grade becomes "master" and the local player's becomes "normal".
        /// </summary>
        public void ChangeClubMaster(Protocols.P_ChangeClubMaster.Req pReq, System.Action<Protocols.P_ChangeClubMaster.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ChangeClubMaster, pReq, (string pRes) =>
            {
                Protocols.P_ChangeClubMaster.ResCallback resCallback = new Protocols.P_ChangeClubMaster.ResCallback();

                Protocols.P_ChangeClubMaster.Res resResult = JsonUtility.FromJson<Protocols.P_ChangeClubMaster.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        Singleton<GameInstance>.instance.mySocialInfo.my_club.master_nick = resResult.master_nick;

                        // The target is matched by the reply's target_user_seq and the local
                        // player by myInfo.user_seq; both must be in my_club_users.
                        var targetClubUser = Singleton<GameInstance>.instance.mySocialInfo.my_club_users.Find(x => x.user_seq == resResult.target_user_seq);
                        targetClubUser.club_grade = "master";

                        var myClubUser = Singleton<GameInstance>.instance.mySocialInfo.my_club_users.Find(x => x.user_seq == Singleton<GameInstance>.instance.myInfo.user_seq);
                        myClubUser.club_grade = "normal";
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Changes a member's grade. On EC_OK the member matched by target_user_seq gets the
        /// server's change_grade string.
        /// </summary>
        public void ChangeClubMemberGrade(Protocols.P_ChangeClubMemberGrade.Req pReq, System.Action<Protocols.P_ChangeClubMemberGrade.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ChangeClubMemberGrade, pReq, (string pRes) =>
            {
                Protocols.P_ChangeClubMemberGrade.ResCallback resCallback = new Protocols.P_ChangeClubMemberGrade.ResCallback();

                Protocols.P_ChangeClubMemberGrade.Res resResult = JsonUtility.FromJson<Protocols.P_ChangeClubMemberGrade.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        var targetClubUser = Singleton<GameInstance>.instance.mySocialInfo.my_club_users.Find(x => x.user_seq == resResult.target_user_seq);
                        targetClubUser.club_grade = resResult.change_grade;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Removes a member from the club. On EC_OK the member is removed by target_user_seq and
        /// cur_member is recounted from the remaining list.
        /// </summary>
        public void KickClubMember(Protocols.P_KickClubMember.Req pReq, System.Action<Protocols.P_KickClubMember.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.KickClubMember, pReq, (string pRes) =>
            {
                Protocols.P_KickClubMember.ResCallback resCallback = new Protocols.P_KickClubMember.ResCallback();

                Protocols.P_KickClubMember.Res resResult = JsonUtility.FromJson<Protocols.P_KickClubMember.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        var findClubUser = Singleton<GameInstance>.instance.mySocialInfo.my_club_users.FindIndex(x => x.user_seq == resResult.target_user_seq);
                        
                        // A member not in the local list is skipped, and cur_member is then left
                        // unchanged.
                        if(findClubUser >= 0)
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.my_club_users.RemoveAt(findClubUser);
                            // After removal, 12 listed members become 11 and cur_member is set to
                            // 11, regardless of its previous value.
                            Singleton<GameInstance>.instance.mySocialInfo.my_club.cur_member = Singleton<GameInstance>.instance.mySocialInfo.my_club_users.Count;
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Sends a club chat message without the day-boundary check and without showing the waiting
        /// UI first. On EC_OK the returned rows are appended to chat_data and passed to the caller.
        /// </summary>
        public void ClubChat(Protocols.P_ClubChat.Req pReq, System.Action<Protocols.P_ClubChat.ResCallback> pCallback)
        {
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ClubChat, pReq, (string pRes) =>
            {
                Protocols.P_ClubChat.ResCallback resCallback = new Protocols.P_ClubChat.ResCallback();

                Protocols.P_ClubChat.Res resResult = JsonUtility.FromJson<Protocols.P_ClubChat.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                        // Rows are appended at the end, as in KeepAlive.
                        Singleton<GameInstance>.instance.mySocialInfo.chat_data.AddRange(resResult.chat_data);

                        resCallback.chat_data = resResult.chat_data;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Loads chat history. On EC_OK the returned rows are put at the front of chat_data in
        /// their own order and also passed to the caller.
        /// </summary>
        public void ChatList(Protocols.P_ChatList.Req pReq, System.Action<Protocols.P_ChatList.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ChatList, pReq, (string pRes) =>
            {
                Protocols.P_ChatList.ResCallback resCallback = new Protocols.P_ChatList.ResCallback();

                Protocols.P_ChatList.Res resResult = JsonUtility.FromJson<Protocols.P_ChatList.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                        // InsertRange(0, ...) puts this batch before every row already held, while
                        // ClubChat and KeepAlive add at the end.
                        Singleton<GameInstance>.instance.mySocialInfo.chat_data.InsertRange(0, resResult.chat_data);

                        resCallback.chat_data = resResult.chat_data;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Loads another club's profile. Only curUTC is stored; the club and its users go to the
        /// caller.
        /// </summary>
        public void ClubProfile(Protocols.P_ClubProfile.Req pReq, System.Action<Protocols.P_ClubProfile.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ClubProfile, pReq, (string pRes) =>
            {
                Protocols.P_ClubProfile.ResCallback resCallback = new Protocols.P_ClubProfile.ResCallback();

                Protocols.P_ClubProfile.Res resResult = JsonUtility.FromJson<Protocols.P_ClubProfile.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        resCallback.profile_club = resResult.profile_club;
                        resCallback.profile_club_users = resResult.profile_club_users;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Records the daily club attendance. On EC_OK club exp and level are updated when the
        /// player has a club, the attend flag is cleared, and balances, rewards and missions are
        /// applied.
        /// </summary>
        public void ClubAttend(Protocols.P_ClubAttend.Req pReq, System.Action<Protocols.P_ClubAttend.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ClubAttend, pReq, (string pRes) =>
            {
                Protocols.P_ClubAttend.ResCallback resCallback = new Protocols.P_ClubAttend.ResCallback();

                Protocols.P_ClubAttend.Res resResult = JsonUtility.FromJson<Protocols.P_ClubAttend.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // Club exp and level are written only when my_club has a non-empty
                        // club_tag.
                        if (!string.IsNullOrEmpty(Singleton<GameInstance>.instance.mySocialInfo.my_club.club_tag))
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.my_club.exp = resResult.club_exp;
                            Singleton<GameInstance>.instance.mySocialInfo.my_club.level = resResult.club_level;
                        }

                        // possible_club_attend is cleared on every EC_OK, club or not.
                        Singleton<GameInstance>.instance.mySocialInfo.possible_club_attend = false;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);

                            // Here reward_item reaches the caller only when non-empty; otherwise
                            // the callback's field keeps its default.
                            resCallback.reward_item = resResult.reward_item;
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Posts a club notice. On EC_OK the memo and its time are stored on my_club and returned
        /// to the caller.
        /// </summary>
        public void ClubNotify(Protocols.P_ClubNotify.Req pReq, System.Action<Protocols.P_ClubNotify.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ClubNotify, pReq, (string pRes) =>
            {
                Protocols.P_ClubNotify.ResCallback resCallback = new Protocols.P_ClubNotify.ResCallback();

                Protocols.P_ClubNotify.Res resResult = JsonUtility.FromJson<Protocols.P_ClubNotify.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        Singleton<GameInstance>.instance.mySocialInfo.my_club.notify_memo = resResult.notify_memo;
                        Singleton<GameInstance>.instance.mySocialInfo.my_club.notify_dt = resResult.notify_dt;

                        resCallback.notify_memo = resResult.notify_memo;
                        resCallback.notify_dt = resResult.notify_dt;
                    }
                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Changes club settings. On EC_OK my_club is replaced by the server's change_info, and
        /// switching to free joining drops the local pending requests.
        /// </summary>
        public void ClubInfoChange(Protocols.P_ClubInfoChange.Req pReq, System.Action<Protocols.P_ClubInfoChange.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.ClubInfoChange, pReq, (string pRes) =>
            {
                Protocols.P_ClubInfoChange.ResCallback resCallback = new Protocols.P_ClubInfoChange.ResCallback();

                Protocols.P_ClubInfoChange.Res resResult = JsonUtility.FromJson<Protocols.P_ClubInfoChange.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // my_club is replaced as an object; code holding the old one does not see
                        // the change.
                        Singleton<GameInstance>.instance.mySocialInfo.my_club = resResult.change_info;

                        // With join_type "free", join_req_users is emptied, since the new settings
                        // do not use pending requests.
                        if (Singleton<GameInstance>.instance.mySocialInfo.my_club.join_type.Equals("free"))
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.join_req_users.Clear();
                        }
                    }
                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Loads a user profile. Only curUTC is stored; profile and friendReq go to the caller.
        /// </summary>
        public void UserProfile(Protocols.P_UserProfile.Req pReq, System.Action<Protocols.P_UserProfile.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.UserProfile, pReq, (string pRes) =>
            {
                Protocols.P_UserProfile.ResCallback resCallback = new Protocols.P_UserProfile.ResCallback();

                Protocols.P_UserProfile.Res resResult = JsonUtility.FromJson<Protocols.P_UserProfile.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                        resCallback.profile = resResult.profile;
                        resCallback.friendReq = resResult.friendReq;
                    }
                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Loads recommended friends. Only curUTC is stored; the list goes to the caller.
        /// </summary>
        public void RecommendFriendList(Protocols.P_RecommendFriendList.Req pReq, System.Action<Protocols.P_RecommendFriendList.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.RecommendFriendList, pReq, (string pRes) =>
            {
                Protocols.P_RecommendFriendList.ResCallback resCallback = new Protocols.P_RecommendFriendList.ResCallback();

                Protocols.P_RecommendFriendList.Res resResult = JsonUtility.FromJson<Protocols.P_RecommendFriendList.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        resCallback.recommends_friends = resResult.recommends_friends;
                    }
                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Sends a friend request. On EC_OK only mission counters change locally; the sent request
        /// is not added to any mySocialInfo list.
        /// </summary>
        public void FriendRequest(Protocols.P_FriendRequest.Req pReq, System.Action<Protocols.P_FriendRequest.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.FriendRequest, pReq, (string pRes) =>
            {
                Protocols.P_FriendRequest.ResCallback resCallback = new Protocols.P_FriendRequest.ResCallback();

                Protocols.P_FriendRequest.Res resResult = JsonUtility.FromJson<Protocols.P_FriendRequest.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                    }
                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Accepts a friend request. On EC_OK the new friend is added to my_friends and removed
        /// from res_friends. EC_NOT_FRIEND_REQ also removes the stale request locally.
        /// </summary>
        public void FriendAccept(Protocols.P_FriendAccept.Req pReq, System.Action<Protocols.P_FriendAccept.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.FriendAccept, pReq, (string pRes) =>
            {
                Protocols.P_FriendAccept.ResCallback resCallback = new Protocols.P_FriendAccept.ResCallback();

                Protocols.P_FriendAccept.Res resResult = JsonUtility.FromJson<Protocols.P_FriendAccept.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        resCallback.accept_friend = resResult.accept_friend;

                        // my_friends is appended without a duplicate check; the request is then
                        // matched by the accepted friend's user_seq.
                        Singleton<GameInstance>.instance.mySocialInfo.my_friends.Add(resResult.accept_friend);

                        var findReqIndex = Singleton<GameInstance>.instance.mySocialInfo.res_friends.FindIndex(x => x.user_seq == resResult.accept_friend.user_seq);
                        if (findReqIndex >= 0)
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.res_friends.RemoveAt(findReqIndex);
                        }
                    }
                    else if (resResult.result == ENET_ERRORCODE.EC_NOT_FRIEND_REQ)
                    {
                        // A request the server no longer knows is removed locally, matched here by
                        // the reply's target_user_seq.
                        var findReqIndex = Singleton<GameInstance>.instance.mySocialInfo.res_friends.FindIndex(x => x.user_seq == resResult.target_user_seq);
                        if (findReqIndex >= 0)
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.res_friends.RemoveAt(findReqIndex);
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Rejects a friend request. Both EC_OK and EC_NOT_FRIEND_REQ remove it from res_friends,
        /// each matched by the reply's target_user_seq.
        /// </summary>
        public void FriendReject(Protocols.P_FriendReject.Req pReq, System.Action<Protocols.P_FriendReject.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.FriendReject, pReq, (string pRes) =>
            {
                Protocols.P_FriendReject.ResCallback resCallback = new Protocols.P_FriendReject.ResCallback();

                Protocols.P_FriendReject.Res resResult = JsonUtility.FromJson<Protocols.P_FriendReject.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                        var findReqIndex = Singleton<GameInstance>.instance.mySocialInfo.res_friends.FindIndex(x => x.user_seq == resResult.target_user_seq);
                        if (findReqIndex >= 0)
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.res_friends.RemoveAt(findReqIndex);
                        }
                    }
                    else if (resResult.result == ENET_ERRORCODE.EC_NOT_FRIEND_REQ)
                    {
                        var findReqIndex = Singleton<GameInstance>.instance.mySocialInfo.res_friends.FindIndex(x => x.user_seq == resResult.target_user_seq);
                        if (findReqIndex >= 0)
                        {
                            Singleton<GameInstance>.instance.mySocialInfo.res_friends.RemoveAt(findReqIndex);
                        }
                    }
                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Deletes friends. On EC_OK each user_seq in the reply's delete_list removes the first
        /// friend with that seq; seqs not in my_friends are skipped.
        /// </summary>
        public void DeleteFriends(Protocols.P_DeleteFriends.Req pReq, System.Action<Protocols.P_DeleteFriends.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.DeleteFriends, pReq, (string pRes) =>
            {
                Protocols.P_DeleteFriends.ResCallback resCallback = new Protocols.P_DeleteFriends.ResCallback();

                Protocols.P_DeleteFriends.Res resResult = JsonUtility.FromJson<Protocols.P_DeleteFriends.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        if (resResult.delete_list.Count > 0)
                        {
                            resResult.delete_list.ForEach(x =>
                            {
                                var findIndex = Singleton<GameInstance>.instance.mySocialInfo.my_friends.FindIndex(friend => friend.user_seq == x);
                                if (findIndex >= 0)
                                {
                                    Singleton<GameInstance>.instance.mySocialInfo.my_friends.RemoveAt(findIndex);
                                }
                            });
                        }
                    }
                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Searches for users. Only curUTC is stored; search_friends goes to the caller.
        /// </summary>
        public void SearchFriend(Protocols.P_SearchFriend.Req pReq, System.Action<Protocols.P_SearchFriend.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.SearchFriend, pReq, (string pRes) =>
            {
                Protocols.P_SearchFriend.ResCallback resCallback = new Protocols.P_SearchFriend.ResCallback();

                Protocols.P_SearchFriend.Res resResult = JsonUtility.FromJson<Protocols.P_SearchFriend.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        resCallback.search_friends = resResult.search_friends;
                    }
                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Starts a league match. The waiting UI uses LEAGUE_START_DELAY, and this handler does not
        /// call ShowWaitingUI(..., false) before pCallback. On EC_OK the league token is kept on
        /// NetManager.instance and the enemy goes to the caller.
        /// </summary>
        public void StartLeague(Protocols.P_StartLeague.Req pReq, System.Action<Protocols.P_StartLeague.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.LEAGUE_START_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.StartLeague, pReq, (string pRes) =>
            {
                Protocols.P_StartLeague.ResCallback resCallback = new Protocols.P_StartLeague.ResCallback();

                Protocols.P_StartLeague.Res resResult = JsonUtility.FromJson<Protocols.P_StartLeague.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;
                        // league_token is kept apart from the sign-in token and live_token.
                        NetManager.instance.league_token = resResult.league_token;

                        resCallback.enemy = resResult.enemy;
                    }

                    resCallback.result = resResult.result;
                }

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Reports a league match result. There is no day-boundary check, and guide phases are
        /// sent. On EC_OK the rank, tutorial id, balances, rewards, missions, tier, exp and result
        /// gold are applied, GuideManager is notified, and the reward presentation runs after the
        /// caller's callback.
        /// </summary>
        public void LeagueResult(Protocols.P_LeagueResult.Req pReq, System.Action<Protocols.P_LeagueResult.ResCallback> pCallback)
        {          
            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
            pReq.tutorial_id = GuideManager.GetRequestPhasesToString();

            NetManager.instance.Request(ePROTOCOL.LeagueResult, pReq, (string pRes) =>
            {
                Protocols.P_LeagueResult.ResCallback resCallback = new Protocols.P_LeagueResult.ResCallback();

                Protocols.P_LeagueResult.Res resResult = JsonUtility.FromJson<Protocols.P_LeagueResult.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        // league_rank is taken from the reply; RankingList may later overwrite it
                        // from the ranking rows.
                        Singleton<GameInstance>.instance.myInfo.league_rank = resResult.league_rank;

                        if (!string.IsNullOrEmpty(resResult.req_tutorial_id))
                        {
                            Singleton<GameInstance>.instance.myInfo.tutorial = resResult.res_tutorial_id;
                        }

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        if(resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);

                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        // The result's tier is stored as myInfo.level, and exp is overwritten.
                        Singleton<GameInstance>.instance.myInfo.level = resResult.result_info.tier;
                        Singleton<GameInstance>.instance.myInfo.exp = resResult.result_info.exp;

                        // resultGold is applied after change_monetary, so when both name the same
                        // ctg, the resultGold values are the ones kept. It is skipped when its ctg
                        // is empty.
                        if (!string.IsNullOrEmpty(resResult.result_info.resultGold.ctg))
                        {
                            var myGold = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(resResult.result_info.resultGold.ctg));
                            myGold.amount = resResult.result_info.resultGold.amount;
                            myGold.buy_amount = resResult.result_info.resultGold.buy_amount;
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                        resCallback.reward_item = resResult.reward_item;
                        resCallback.result_info = resResult.result_info;

                        //가이드 진행 갱신
                        GuideManager.onTutorialModified(Singleton<GameInstance>.instance.myInfo.tutorial);
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);

                // Reward presentation after pCallback, only on EC_OK.
                if (resCallback.result == ENET_ERRORCODE.EC_OK)
                {
                    OnRewardAction(resCallback.reward_item);
                }
            });
        }

        /// <summary>
        /// Loads rankings. On EC_OK the ranking data goes to the caller, and the player's own
        /// league row, if present, updates myInfo.league_rank.
        /// </summary>
        public void RankingList(Protocols.P_RankingList.Req pReq, System.Action<Protocols.P_RankingList.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.RankingList, pReq, (string pRes) =>
            {
                Protocols.P_RankingList.ResCallback resCallback = new Protocols.P_RankingList.ResCallback();

                Protocols.P_RankingList.Res resResult = JsonUtility.FromJson<Protocols.P_RankingList.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        resCallback.league_ranking = resResult.league_ranking;
                        resCallback.total_ranking = resResult.total_ranking;
                        resCallback.first_class_info = resResult.first_class_info;
                        resCallback.my_total_rank = resResult.my_total_rank;
                        resCallback.endtime = resResult.endtime;
                        resCallback.total_user = resResult.total_user;
                        resCallback.season_id = resResult.season_id;

                        // The player's row is matched by user_seq. If the player is not in
                        // league_ranking, the stored rank is kept.
                        var myLeagueInfo = resResult.league_ranking.Find(x => x.user_seq == Singleton<GameInstance>.instance.myInfo.user_seq);
                        if (myLeagueInfo != null)
                        {
                            Singleton<GameInstance>.instance.myInfo.league_rank = myLeagueInfo.rank;
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Confirms a season notice. On EC_OK balances, items, rackets and missions from the reply
        /// are applied locally, but only result reaches the caller.
        /// </summary>
        public void SeasonNoticeComplete(Protocols.P_SeasonNoticeComplete.Req pReq, System.Action<Protocols.P_SeasonNoticeComplete.ResCallback> pCallback)
        {
            if (ClockManager.instance.serverTime >= Singleton<GameInstance>.instance.tomorrowUTC)
                PopupManager.Instance.OverTimePopup(PopupOverTime.Type.GameRestart);

            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);
            pReq.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

            NetManager.instance.Request(ePROTOCOL.SeasonNoticeComplete, pReq, (string pRes) =>
            {
                Protocols.P_SeasonNoticeComplete.ResCallback resCallback = new Protocols.P_SeasonNoticeComplete.ResCallback();

                Protocols.P_SeasonNoticeComplete.Res resResult = JsonUtility.FromJson<Protocols.P_SeasonNoticeComplete.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        Singleton<GameInstance>.instance.curUTC = resResult.curUTC;

                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }

                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);
                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Prepares an in-app purchase. There is no day-boundary check and no user_seq stamp. On
        /// EC_OK the server's purchase_id is stored on NetManager.instance.
        /// </summary>
        public void IapReady(Protocols.P_IapReady.Req pReq, System.Action<Protocols.P_IapReady.ResCallback> pCallback)
        {
            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);

            NetManager.instance.Request(ePROTOCOL.IapReady, pReq, (string pRes) =>
            {
                Protocols.P_IapReady.ResCallback resCallback = new Protocols.P_IapReady.ResCallback();

                Protocols.P_IapReady.Res resResult = JsonUtility.FromJson<Protocols.P_IapReady.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        NetManager.instance.purchase_id = resResult.purchase_id;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Completes an in-app purchase. This handler does not update curUTC. On EC_OK balances,
        /// items, rackets and mission counters are applied, and completed missions and reward items
        /// go to the caller.
        /// </summary>
        public void IapDone(Protocols.P_IapDone.Req pReq, System.Action<Protocols.P_IapDone.ResCallback> pCallback)
        {
            NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY);

            NetManager.instance.Request(ePROTOCOL.IapDone, pReq, (string pRes) =>
            {
                Protocols.P_IapDone.ResCallback resCallback = new Protocols.P_IapDone.ResCallback();

                Protocols.P_IapDone.Res resResult = JsonUtility.FromJson<Protocols.P_IapDone.Res>(pRes);
                if (resResult == null)
                {
                    resCallback.result = ENET_ERRORCODE.EC_NOT_CONNECT;
                }
                else
                {
                    if (resResult.result == ENET_ERRORCODE.EC_OK)
                    {
                        if (resResult.change_monetary.Count > 0)
                        {
                            foreach (var monetary in resResult.change_monetary)
                            {
                                var myMonetary = Singleton<GameInstance>.instance.myInfo.my_monetarys.Find(x => x.ctg.Equals(monetary.ctg));
                                myMonetary.amount = monetary.amount;
                                myMonetary.buy_amount = monetary.buy_amount;
                            }
                        }
               
                        if (resResult.reward_item.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardItem(resResult.reward_item);

                        }

                        if (resResult.reward_racket.Count > 0)
                        {
                            Singleton<GameInstance>.instance.RewardRacket(resResult.reward_racket);
                        }

                        if (resResult.change_mission_info.Count > 0)
                        {
                            resResult.change_mission_info.ForEach(m =>
                            {
                                var mission = Singleton<GameInstance>.instance.myInfo.my_missions.Find(x => x.mission_id.Equals(m.mission_id));
                                mission.cur_cond_count = m.cur_cond_count;
                                mission.cur_complete_count = m.cur_complete_count;
                            });
                        }

                        resCallback.complete_mission = resResult.complete_mission;
                        resCallback.reward_item = resResult.reward_item;
                    }

                    resCallback.result = resResult.result;
                }

                NetUiUtil.ShowWaitingUI(GameDefine.GATE_NETWORK_DELAY, false);

                pCallback(resCallback);
            });
        }

        /// <summary>
        /// Starts the SHOP-type reward presentation with the given items; an empty list does
        /// nothing. Within this class it is called after pCallback by TutorialComplete, ChangeNick,
        /// TeamChange, EquipRacket and LeagueResult, each time only on EC_OK.
        /// </summary>
        public void OnRewardAction(List<ItemCategory> reward_item)
        {
            if (reward_item.Count > 0)
            {
                // A new RewardProduction is created for each call, and SetRewardProduction
                // receives the items as item_ctg_list.
                RewardProduction rewardProduction = new RewardProduction();
                if (rewardProduction != null)
                {
                    rewardProduction.SetRewardProduction(Reward_PopupType.SHOP, item_ctg_list: reward_item);
                }
            }
        }

        public void OnClickMatch()
        {
        }

        public void matchMake(int pPlayers, System.Action<P_SignIn.ResCallback> pCallback)
        {
        }

    }
}
