/*
 * Sends JSON requests to a remote API server as HTTP POSTs from Unity coroutines and hands each
 * response body to a caller's callback. Request picks a coroutine by protocol name and allows at
 * most one running coroutine per name, tracked in reqCoroutineDic. Each coroutine posts to the
 * base URL plus that name and makes up to five attempts. When a coroutine finishes, whether it
 * succeeded or ran out of attempts, it adds its name to completeProtocol, and the next Update
 * removes it so the name can be requested again. A call that runs out of attempts, other than
 * KeepAlive, is queued in reconnectList and the reconnect popup is shown; Reconnect later replays
 * the queue through Request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Network.Protocols;

namespace Network
{
    /// <summary>
    /// Retries and the per-frame cleanup of finished names only move forward through Update and
    /// coroutine steps. While the component gets no frames, pending calls simply wait.
    /// </summary>
    public class NetManager : HTTPClient
    {
        private long payload;
        public long purchase_id;
        public string token = string.Empty;
        public string live_token = string.Empty;
        public string league_token = string.Empty;
        /// <summary>
        /// Holds one queued replay. Reconnect passes these three values back to Request unchanged,
        /// so a later success reaches the callback that was stored when the entry was queued, not
        /// the callback of a later failure under the same name.
        /// </summary>
        public class ReconnectInfo
        {
            /// <summary>
            /// This name is the only field reconnectList is compared on, so two failed calls with
            /// different requests under one name share a single queue slot.
            /// </summary>
            public string protocolName;
            public ReqBase req;
            public Action<string> callback;
        }

        /// <summary>
        /// The first Awake fills this slot and the same object's OnDestroy clears it. A later copy
        /// never replaces it, so callers should always go through instance.
        /// </summary>
        public static NetManager instance = null;

        /// <summary>
        /// 각 프로토콜 요청 코루틴 담기
        /// </summary>
        private Dictionary<string, Coroutine> reqCoroutineDic = new Dictionary<string, Coroutine>();

        /// <summary>
        /// Holds the names of coroutines that have finished but are not yet processed. The
        /// coroutines add to it and Update empties it after removing the matching keys from
        /// reqCoroutineDic, the map above that ties each name to its running coroutine. Until
        /// Update runs, a finished name still counts as in flight.
        /// </summary>
        private List<string> completeProtocol = new List<string>(); 

        /// <summary>
        /// Holds calls that used up all their attempts, at most one per protocol name, in the order
        /// they failed; Reconnect drains it from the front.
        /// </summary>
        private List<ReconnectInfo> reconnectList = new List<ReconnectInfo>();

        private void Awake()
        {
            // Only the first copy to wake takes the slot and runs Init. A later copy neither
            // replaces the singleton nor initializes the server URL.
            if(instance == null)
            {
                instance = this;
                instance.Init();
            }
        }

        private void OnDestroy()
        {
            // The identity check stops a second, unregistered copy from clearing the slot when it
            // is destroyed while the first copy is still alive.
            if (instance == this)
                instance = null;
        }

        private void Update()
        {
            // This is the only place a name's reqCoroutineDic entry is removed, so a name becomes
            // requestable again on the first Update after its coroutine reports. Example: a SignIn
            // response arrives at the end of frame 10. A second Request("SignIn") later in frame
            // 10, even one made from inside the first call's callback, is ignored, while one made
            // after Update in frame 11 starts a new coroutine.
            if(completeProtocol.Count > 0)
            {
                for(int i = 0; i < completeProtocol.Count; i++)
                {
                    Coroutine coroutine = null;
                    // A listed name with no entry in the dictionary is skipped. TryGetValue keeps
                    // the lookup from throwing in that case.
                    if (reqCoroutineDic.TryGetValue(completeProtocol[i], out coroutine))
                    {
                        if (coroutine != null)
                        {
                            // The coroutine has already reached its yield break by the time its
                            // name is listed, so nothing is cut short. The Remove on the next line
                            // is what lets Request accept the name again.
                            StopCoroutine(coroutine);
                            reqCoroutineDic.Remove(completeProtocol[i]);
                        }
                    }
                    
                }
            }
            // The list is cleared after the pass, so each reported name is handled once. Several
            // coroutines that finish in the same frame are all freed by this single walk.
            completeProtocol.Clear(); 
        }

        /// <summary>
        /// 서버연결 초기화 코드 
        /// </summary>
        public void Init()
        {
            // Runs once, from the singleton's Awake. The default base URL set here is what every
            // coroutine puts in front of the protocol name unless a command-line override follows.
            payload = 0L;
            NetHelper.SetRemoteAPIServerURL("http://api-server.example:51028/");

            string[] args = System.Environment.GetCommandLineArgs();
            // The loop stops one element short of the end so that args[i + 1] always exists. A
            // trailing "-api" with no value is ignored. If the flag appears more than once, the
            // last pair wins. For example, the arguments game, -api, U1, -api, U2 set U1 at i = 1
            // and then U2 at i = 3.
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "-api")
                    NetHelper.SetRemoteAPIServerURL(args[i + 1]);
            }
        }

        /// <summary>
        /// 요청 할 프로토콜 넣기
        /// </summary>
        /// <param name="pProtocolName"></param>
        /// <param name="pReq"></param>
        /// <param name="pCallback"></param>
        public void Request(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            // A name that already has an entry is dropped without calling pCallback. That covers a
            // call still retrying and one that has finished but has not yet been cleared by
            // Update, and in both cases the second caller gets no response and no signal. The key
            // is the bare name, so two requests under the same name with different payloads also
            // collide.
            if (reqCoroutineDic.ContainsKey(pProtocolName))
                return;

            Coroutine coroutine = null;

            // Names are compared with String.Equals, which is ordinal and case-sensitive. Each
            // listed name starts its own coroutine, which posts to the server path of that same
            // name.
            if (pProtocolName.Equals("GateInfo"))
            {
                coroutine = StartCoroutine(GateInfo(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("KeepAlive"))
            {
                coroutine = StartCoroutine(KeepAlive(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("SignIn"))
            {
                coroutine = StartCoroutine(SignIn(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("SignUp"))
            {
                coroutine = StartCoroutine(SignUp(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("PlatformLink"))
            {
                coroutine = StartCoroutine(PlatformLink(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("TutorialComplete"))
            {
                coroutine = StartCoroutine(TutorialComplete(pProtocolName, pReq, pCallback));
            }
            else if(pProtocolName.Equals("ChangeNick"))
            {
                coroutine = StartCoroutine(ChangeNick(pProtocolName, pReq, pCallback));
            }
            else if(pProtocolName.Equals("TeamChange"))
            {
                coroutine = StartCoroutine(TeamChange(pProtocolName, pReq, pCallback));
            }
            else if(pProtocolName.Equals("EquipCostume"))
            {
                coroutine = StartCoroutine(EquipCostume(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("EquipRacket"))
            {
                coroutine = StartCoroutine(EquipRacket(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ClearRacket"))
            {
                coroutine = StartCoroutine(ClearRacket(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("EquipAcc"))
            {
                coroutine = StartCoroutine(EquipAcc(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ClearAcc"))
            {
                coroutine = StartCoroutine(ClearAcc(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("EquipSkill"))
            {
                coroutine = StartCoroutine(EquipSkill(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("BuySkillSlot"))
            {
                coroutine = StartCoroutine(BuySkillSlot(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("LevelUpSkill"))
            {
                coroutine = StartCoroutine(LevelUpSkill(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("LevelUpCharacter"))
            {
                coroutine = StartCoroutine(LevelUpCharacter(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("LevelUpRacket"))
            {
                coroutine = StartCoroutine(LevelUpRacket(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("LevelUpCostume"))
            {
                coroutine = StartCoroutine(LevelUpCostume(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("LevelUpAcc"))
            {
                coroutine = StartCoroutine(LevelUpAcc(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("TuningRacket"))
            {
                coroutine = StartCoroutine(TuningRacket(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("TuningRacketCancel"))
            {
                coroutine = StartCoroutine(TuningRacketCancel(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ShopAllList"))
            {
                coroutine = StartCoroutine(ShopAllList(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("BuyLimitedProd"))
            {
                coroutine = StartCoroutine(BuyLimitedProd(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("BuyTodayProd"))
            {
                coroutine = StartCoroutine(BuyTodayProd(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("BuyRandomProd"))
            {
                coroutine = StartCoroutine(BuyRandomProd(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("BuyPackageProd"))
            {
                coroutine = StartCoroutine(BuyPackageProd(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("BuyGoldProd"))
            {
                coroutine = StartCoroutine(BuyGoldProd(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("RefreshTodayShop"))
            {
                coroutine = StartCoroutine(RefreshTodayShop(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("MissionReward"))
            {
                coroutine = StartCoroutine(MissionReward(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("MissionDailyPTReward"))
            {
                coroutine = StartCoroutine(MissionDailyPTReward(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("MissionAchievePTReward"))
            {
                coroutine = StartCoroutine(MissionAchievePTReward(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("LiveEventList"))
            {
                coroutine = StartCoroutine(LiveEventList(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("LiveEventEnter"))
            {
                coroutine = StartCoroutine(LiveEventEnter(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("LiveEventResult"))
            {
                coroutine = StartCoroutine(LiveEventResult(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("SocialInfo"))
            {
                coroutine = StartCoroutine(SocialInfo(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ClubList"))
            {
                coroutine = StartCoroutine(ClubList(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("CreateClub"))
            {
                coroutine = StartCoroutine(CreateClub(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("JoinClub"))
            {
                coroutine = StartCoroutine(JoinClub(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("WithdrawClub"))
            {
                coroutine = StartCoroutine(WithdrawClub(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ClubJoinAccept"))
            {
                coroutine = StartCoroutine(ClubJoinAccept(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ClubJoinReject"))
            {
                coroutine = StartCoroutine(ClubJoinReject(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("SearchClub"))
            {
                coroutine = StartCoroutine(SearchClub(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("DropClub"))
            {
                coroutine = StartCoroutine(DropClub(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ChangeClubMaster"))
            {
                coroutine = StartCoroutine(ChangeClubMaster(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ChangeClubMemberGrade"))
            {
                coroutine = StartCoroutine(ChangeClubMemberGrade(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("KickClubMember"))
            {
                coroutine = StartCoroutine(KickClubMember(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ClubChat"))
            {
                coroutine = StartCoroutine(ClubChat(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ChatList"))
            {
                coroutine = StartCoroutine(ChatList(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ClubProfile"))
            {
                coroutine = StartCoroutine(ClubProfile(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ClubAttend"))
            {
                coroutine = StartCoroutine(ClubAttend(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ClubNotify"))
            {
                coroutine = StartCoroutine(ClubNotify(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("ClubInfoChange"))
            {
                coroutine = StartCoroutine(ClubInfoChange(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("UserProfile"))
            {
                coroutine = StartCoroutine(UserProfile(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("RecommendFriendList"))
            {
                coroutine = StartCoroutine(RecommendFriendList(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("FriendRequest"))
            {
                coroutine = StartCoroutine(FriendRequest(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("FriendAccept"))
            {
                coroutine = StartCoroutine(FriendAccept(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("FriendReject"))
            {
                coroutine = StartCoroutine(FriendReject(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("DeleteFriends"))
            {
                coroutine = StartCoroutine(DeleteFriends(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("SearchFriend"))
            {
                coroutine = StartCoroutine(SearchFriend(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("StartLeague"))
            {
                coroutine = StartCoroutine(StartLeague(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("LeagueResult"))
            {
                coroutine = StartCoroutine(FriendAccept(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("RankingList"))
            {
                coroutine = StartCoroutine(FriendAccept(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("SeasonNoticeComplete"))
            {
                coroutine = StartCoroutine(SeasonNoticeComplete(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("IapReady"))
            {
                coroutine = StartCoroutine(IapReady(pProtocolName, pReq, pCallback));
            }
            else if (pProtocolName.Equals("IapDone"))
            {
                coroutine = StartCoroutine(IapDone(pProtocolName, pReq, pCallback));
            }
            else
            {
                // Any name not listed above, including a differently cased spelling such as
                // signin, falls through to RequstToServer. It still posts to the base plus that
                // exact spelling.
                coroutine = StartCoroutine(RequstToServer(pProtocolName, pReq, pCallback));
            }
            
            // The entry is registered after StartCoroutine returns. Even if the coroutine already
            // finished during that call, its name waits in completeProtocol until the next Update,
            // so this entry is still found and removed there.
            reqCoroutineDic.Add(pProtocolName, coroutine);
        }

        public void ResLog(string protocol, string res)
        {
            if (res.Length > 10000)
            {
                string temp = res;
                for (int i = 0; i < temp.Length; i += 10000)
                {
                    string limit = string.Empty;
                    if (i + 10000 < temp.Length)
                    {
                        limit = temp.Substring(i, 10000);
                    }
                    else
                    {
                        limit = temp.Substring(i);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// This is the last step for a call whose five attempts all failed. The call is queued for
        /// Reconnect and the reconnect popup is raised, except for KeepAlive, which is answered at
        /// once with an empty string. On the queued path the caller's callback does not run now; it
        /// runs only if a later replay succeeds.
        /// </summary>
        public void ReconnectAdd(string protocol, ReqBase pReq, Action<string> pCallback)
        {
            // KeepAlive is never queued and never raises the popup, so a KeepAlive handler has to
            // treat an empty response string as failure.
            if (!protocol.Equals("KeepAlive"))
            {
                ReconnectInfo rInfo = new ReconnectInfo();
                rInfo.protocolName = protocol;
                rInfo.req = pReq;
                rInfo.callback = pCallback;
                //넣기전에 비교해서 없는걸 내부로직에서 넣어주기
                //SignIn 중복으로 나옴 그래서 추가
                if (reconnectList.Count > 0)
                {
                    // Only the protocol name is compared. If ChangeNick runs out of attempts twice
                    // before Reconnect, the first request and callback stay queued and the second
                    // pair is thrown away, so the second caller's callback never runs.
                    bool check = reconnectList.Exists(x => x.protocolName.Equals(protocol));
                    if (!check)
                    {
                        reconnectList.Add(rInfo);
                    }
                }
                else
                {
                    reconnectList.Add(rInfo);
                }

                // The popup is raised on every non-KeepAlive failure, even when the entry was a
                // duplicate and nothing new was queued. The queue itself is replayed only when
                // Reconnect is called.
                PopupManager.Instance.ReConnectPopup();
            }
            else
            {
                pCallback(string.Empty);
            }
        }

        /// <summary>
        /// 게이트 정보 
        /// /////////////////////////////////////////////////////////////////////////////////////////
        /// </summary>
        /// <param name="pReq"></param>
        /// <param name="pCallback"></param>
        private IEnumerator GateInfo(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            // Posts the request to the base plus pProtocolName and retries on error, with at most
            // five attempts. The first response without an error goes to pCallback; after five
            // errors the call is passed to ReconnectAdd. Either way the name is added to
            // completeProtocol once so Update can free it. Example: errors on attempts one and two
            // and success on the third leave req_cnt at 2 when the callback runs.
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            // Only failed attempts are counted. A success leaves through yield break, so reaching
            // the code after the loop means exactly five errors have occurred.
            var req_cnt = 0;
            while (req_cnt < 5)
            {
                // Passing a body makes WWW send a POST. The same byte array is reused for every
                // attempt, so a retry repeats the payload exactly. The using block disposes each
                // attempt's WWW before the next one is created.
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    // The attempt is polled once per frame, at end of frame, for as long as WWW
                    // reports it unfinished. The attempt count only advances after an attempt
                    // completes.
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    // An empty or null error is the only test for success. Any body the server
                    // returns without an error reported by WWW, including a JSON body that
                    // describes a failure, goes to the callback as it is.
                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        // The name is reported only after the callback returns, so the entry stays
                        // registered while the callback runs. A Request for the same name made
                        // inside the callback is therefore ignored.
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    // After a failure, one more frame passes before the next attempt. This adds
                    // five frames of spacing in total before ReconnectAdd when every attempt
                    // fails.
                    yield return null;
                }
                   
            }

            // This point is reached only after five errors. ReconnectAdd queues the call, or
            // answers KeepAlive with an empty string, and the name is then reported so that Update
            // frees it and a later Reconnect can issue the call again.
            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Uses the same five-attempt POST loop, aimed at the KeepAlive path. It differs only in
        /// what ReconnectAdd does when all attempts fail: the call is answered with an empty string
        /// instead of being queued, so KeepAlive never appears in reconnectList and never raises
        /// the reconnect popup.
        /// </summary>
        private IEnumerator KeepAlive(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
                    
            }

            // For this name ReconnectAdd calls pCallback synchronously with an empty string. The
            // callback therefore runs before the name is reported complete, just as it does on
            // success.
            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the SignIn path. The JSON is built in the coroutine's first step, which
        /// StartCoroutine runs inside Request, so all five attempts send the bytes produced at that
        /// moment even if pReq changes afterwards.
        /// </summary>
        private IEnumerator SignIn(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
                    
            }

            // If an earlier SignIn that failed every attempt is already queued, this call's
            // request and callback are not kept, and this callback never runs.
            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName); 

            yield break;
        }

        /// <summary>
        /// Posts to the SignUp path. A call made while an earlier SignUp is still registered
        /// returns without starting a coroutine. Two Requests for SignUp in the same frame
        /// therefore produce one POST and one callback, the first caller's.
        /// </summary>
        private IEnumerator SignUp(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName); 

            yield break;
        }

        /// <summary>
        /// Posts to the PlatformLink path. The response is not parsed here, so a body whose JSON
        /// reports a failure still reaches pCallback as a success and never enters the reconnect
        /// queue.
        /// </summary>
        private IEnumerator PlatformLink(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName); 

            yield break;
        }

        /// <summary>
        /// Posts to the TutorialComplete path with the shared retry loop. Trace for a server that
        /// is down: every attempt ends in an error, req_cnt climbs 1, 2, 3, 4, 5, and the while
        /// test fails at 5. ReconnectAdd then queues the call and shows the popup, and pCallback
        /// has not run at that point.
        /// </summary>
        private IEnumerator TutorialComplete(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ChangeNick path as UTF-8 bytes of the JSON. Any non-ASCII characters left
        /// in that text take more than one byte each, three for a Hangul syllable, so the body
        /// length in bytes can exceed the string length.
        /// </summary>
        private IEnumerator ChangeNick(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the TeamChange path. reqCoroutineDic is keyed only by name, so different
        /// protocols can be in flight together. TeamChange and EquipCostume started in the same
        /// frame run side by side, and their callbacks fire in whatever order their responses
        /// complete.
        /// </summary>
        private IEnumerator TeamChange(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the EquipCostume path. pCallback must not throw. An exception ends the
        /// coroutine before completeProtocol.Add runs, so Update never frees the name and every
        /// later Request("EquipCostume") is silently ignored.
        /// </summary>
        private IEnumerator EquipCostume(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the EquipRacket path. Each attempt owns a fresh WWW inside a using block. After
        /// a failure, that object is released when the block exits, which happens after the
        /// one-frame pause that follows the failure.
        /// </summary>
        private IEnumerator EquipRacket(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ClearRacket path. In the fastest case the response arrives within the first
        /// frame and the callback runs at the end of that frame. Update frees the name on the next
        /// frame, so the earliest repeat of ClearRacket can start one frame after the first
        /// finished.
        /// </summary>
        private IEnumerator ClearRacket(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the EquipAcc path. The call ends in exactly one of two ways: pCallback receives
        /// the response text, or the call is queued for replay and the popup is raised. The
        /// empty-string answer is reserved for KeepAlive, so this callback never receives it.
        /// </summary>
        private IEnumerator EquipAcc(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ClearAcc path. A replay from Reconnect comes back here through Request's
        /// dispatch and starts its own count at zero. One logical call can therefore make ten
        /// attempts across one failure and one replay, and more if replays keep failing.
        /// </summary>
        private IEnumerator ClearAcc(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the EquipSkill path. Between failures the coroutine waits one frame with yield
        /// return null. An outage therefore costs at least five frames, beyond the time each
        /// attempt takes to fail, before the call is queued.
        /// </summary>
        private IEnumerator EquipSkill(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the BuySkillSlot path. An attempt that WWW reports as failed may still have
        /// reached the server. The next attempt, and any later replay, sends the same body again,
        /// so the server can receive one Request's body more than once.
        /// </summary>
        private IEnumerator BuySkillSlot(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the LevelUpSkill path. The URL is a plain joining of base and name, so the
        /// default base gives a final segment of LevelUpSkill. A base supplied with -api must end
        /// in a slash to keep that segment separate.
        /// </summary>
        private IEnumerator LevelUpSkill(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the LevelUpCharacter path. Chaining a second LevelUpCharacter from inside the
        /// first call's callback does not work. The name is reported complete only after the
        /// callback returns, so that nested Request finds the entry and is ignored.
        /// </summary>
        private IEnumerator LevelUpCharacter(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the LevelUpRacket path. Update uses the coroutine handle stored by Request only
        /// after the coroutine has returned, so nothing is cancelled partway through. No member of
        /// this class stops an attempt while it is in progress.
        /// </summary>
        private IEnumerator LevelUpRacket(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the LevelUpCostume path. Recovery trace: attempt 1 errors (req_cnt 1), a
        /// one-frame pause follows, attempt 2 errors (req_cnt 2), another pause, and attempt 3
        /// succeeds. The callback receives attempt 3's text, and neither reconnectList nor the
        /// popup is touched.
        /// </summary>
        private IEnumerator LevelUpCostume(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the LevelUpAcc path. Errors are not told apart: a refused connection and an
        /// HTTP error that WWW reports each use up one of the five attempts in the same way. The
        /// error text is then discarded.
        /// </summary>
        private IEnumerator LevelUpAcc(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the TuningRacket path. TuningRacket and TuningRacketCancel are separate keys in
        /// Request, so a cancel can be sent while the original call is still retrying. Which one
        /// the server sees first depends on when their attempts go out.
        /// </summary>
        private IEnumerator TuningRacket(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the TuningRacketCancel path. If both this call and a TuningRacket call run out
        /// of attempts, Reconnect replays them in the order they failed, which need not be the
        /// order they were requested.
        /// </summary>
        private IEnumerator TuningRacketCancel(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        private IEnumerator ShopAllList(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the BuyLimitedProd path. If a new BuyLimitedProd is issued after this one
        /// failed, it starts normally once Update has freed the name. If the new call also fails,
        /// reconnectList keeps the earlier request and drops the new one.
        /// </summary>
        private IEnumerator BuyLimitedProd(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the BuyTodayProd path. The in-flight key is the name, not the payload, so two
        /// BuyTodayProd calls with different request objects in the same frame send only the first.
        /// The second returns without any callback.
        /// </summary>
        private IEnumerator BuyTodayProd(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the BuyRandomProd path. The callback runs on the main thread inside a coroutine
        /// step. That step is normally resumed by WaitForEndOfFrame, so the callback runs after the
        /// frame's Update and rendering.
        /// </summary>
        private IEnumerator BuyRandomProd(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the BuyPackageProd path. A failed call is queued together with its original
        /// callback. When a replay succeeds, possibly long after the call was made and after the
        /// popup, that same callback receives the response.
        /// </summary>
        private IEnumerator BuyPackageProd(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the BuyGoldProd path. Each attempt waits on WWW with no limit of its own, so
        /// the total time for five attempts depends on how quickly each one fails. An attempt that
        /// never completes keeps the name registered in reqCoroutineDic for as long as it lasts.
        /// </summary>
        private IEnumerator BuyGoldProd(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the RefreshTodayShop path. Several coroutines that finish in the same frame,
        /// for example this one and ShopAllList, are freed together by one Update pass, because
        /// Update walks the whole completeProtocol list before clearing it.
        /// </summary>
        private IEnumerator RefreshTodayShop(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the MissionReward path. The body is whatever JsonUtility.ToJson produces from
        /// pReq, so only what that serializer writes from the object reaches the server.
        /// </summary>
        private IEnumerator MissionReward(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the MissionDailyPTReward path. The name is case-sensitive in Request. A
        /// differently spelled variant would still post, but through RequstToServer and to a path
        /// with that spelling.
        /// </summary>
        private IEnumerator MissionDailyPTReward(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the MissionAchievePTReward path. This name and MissionDailyPTReward are
        /// independent keys, so both can be pending at once, both can be queued after failing, and
        /// one Reconnect replays both.
        /// </summary>
        private IEnumerator MissionAchievePTReward(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the LiveEventList path. After all attempts fail, the popup is the only signal.
        /// No error string or status code reaches the caller, so code waiting on this callback
        /// waits until a replay succeeds.
        /// </summary>
        private IEnumerator LiveEventList(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the LiveEventEnter path. The WaitForEndOfFrame object is created once per
        /// attempt and yielded on every polling frame of that attempt, so polling makes no new
        /// allocation per frame.
        /// </summary>
        private IEnumerator LiveEventEnter(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the LiveEventResult path. Timing for two failures and then a success: the call
        /// spends the polling frames of three attempts plus two pause frames, and its name is freed
        /// one Update after the callback.
        /// </summary>
        private IEnumerator LiveEventResult(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the SocialInfo path. The server URL is read from NetHelper at the start of
        /// every attempt, not once per call. A change to remoteAPIServerURL between attempts
        /// therefore sends the remaining attempts to the new base.
        /// </summary>
        private IEnumerator SocialInfo(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ClubList path. Destroying this component stops its coroutines, so a pending
        /// ClubList call ends without a callback. Anything still in reconnectList is lost along
        /// with the object.
        /// </summary>
        private IEnumerator ClubList(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the CreateClub path. Nothing distinguishes one attempt from another. Attempt 1
        /// and attempt 5 send the same byte array, with no per-attempt counter or request id added.
        /// </summary>
        private IEnumerator CreateClub(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the JoinClub path. A replay goes back through Request, so if a new JoinClub
        /// started after the failure is still in flight when Reconnect runs, the replay is ignored
        /// and its queue entry is dropped.
        /// </summary>
        private IEnumerator JoinClub(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the WithdrawClub path. The callback gets exactly one string for a successful
        /// call, and there is no separate failure callback. Callers tell outcomes apart only by the
        /// response text.
        /// </summary>
        private IEnumerator WithdrawClub(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ClubJoinAccept path. The literal 5 in the loop test is this method's own
        /// copy of the retry limit. Changing the limit for every protocol means editing each
        /// coroutine, RequstToServer included.
        /// </summary>
        private IEnumerator ClubJoinAccept(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ClubJoinReject path. Request returns no handle, so callers cannot cancel a
        /// pending ClubJoinReject. It ends only by succeeding, by running out of attempts, or by
        /// the component's coroutines being stopped.
        /// </summary>
        private IEnumerator ClubJoinReject(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the SearchClub path. The key is only the name, so a new search issued while an
        /// earlier one is pending is dropped rather than replacing it. The callback then delivers
        /// results for the earlier search's request.
        /// </summary>
        private IEnumerator SearchClub(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the DropClub path. The pause after a failure resumes after the next frame's
        /// Update. A call that fails its last attempt is therefore reported in that frame and freed
        /// by the Update of the frame after.
        /// </summary>
        private IEnumerator DropClub(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ChangeClubMaster path. When the success branch runs, yield break leaves the
        /// using block and disposes the WWW right after the callback returns. The string passed in
        /// is the only part of the response that outlives the attempt.
        /// </summary>
        private IEnumerator ChangeClubMaster(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ChangeClubMemberGrade path. There is no limit on how many different names
        /// can be pending together. Each started name adds one dictionary entry and one coroutine
        /// until Update processes its completion.
        /// </summary>
        private IEnumerator ChangeClubMemberGrade(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the KickClubMember path. To remove two members, the second call must wait for
        /// the first callback and the Update that follows. If it is issued earlier it is ignored
        /// without a callback, and nothing reports that it was dropped.
        /// </summary>
        private IEnumerator KickClubMember(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ClubChat path. No length check is made here: the body is exactly the UTF-8
        /// bytes of the JSON, so 100 extra ASCII characters in the request add 100 bytes to the
        /// POST.
        /// </summary>
        private IEnumerator ClubChat(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ChatList path. A caller that issues ChatList every frame effectively keeps
        /// only one request in flight. Calls made while the name is registered are dropped, and the
        /// next accepted call is the first one after Update frees the name.
        /// </summary>
        private IEnumerator ChatList(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ClubProfile path. pProtocolName is both the dispatch key and the URL
        /// suffix, so renaming this endpoint means changing the string in Request's dispatch and at
        /// every call site together.
        /// </summary>
        private IEnumerator ClubProfile(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ClubAttend path. After all attempts fail, the call waits in reconnectList
        /// until something calls Reconnect. No member of this class schedules that call.
        /// </summary>
        private IEnumerator ClubAttend(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ClubNotify path. The first successful attempt ends the loop at once and no
        /// further attempts are sent, so at most one response per accepted call reaches the
        /// callback.
        /// </summary>
        private IEnumerator ClubNotify(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the ClubInfoChange path. Five attempts let the call survive four transient
        /// errors: errors on attempts 1 to 4 followed by a success on attempt 5 still deliver the
        /// response, with req_cnt at 4 when the callback runs.
        /// </summary>
        private IEnumerator ClubInfoChange(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the UserProfile path. A successful call never shows the popup and never touches
        /// reconnectList, even if earlier attempts of the same call failed.
        /// </summary>
        private IEnumerator UserProfile(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the RecommendFriendList path. Coroutine steps, Update and Request all run on
        /// the main thread and never interleave within a step. That is why completeProtocol and
        /// reqCoroutineDic are shared without any locking.
        /// </summary>
        private IEnumerator RecommendFriendList(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the FriendRequest path. The base and name are joined for every attempt and no
        /// query string is added, so every parameter travels in the JSON body.
        /// </summary>
        private IEnumerator FriendRequest(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the FriendAccept path. A success frees only this name. Other failed calls
        /// already waiting in reconnectList stay queued until Reconnect, even though the server is
        /// reachable again.
        /// </summary>
        private IEnumerator FriendAccept(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the FriendReject path. When this call raises the reconnect popup, the queue may
        /// already hold other names from earlier failures, and one Reconnect replays them all
        /// together.
        /// </summary>
        private IEnumerator FriendReject(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the DeleteFriends path. The whole call is the unit of retry: one request
        /// object, one body per attempt and, after five failures, one queue entry under this name.
        /// </summary>
        private IEnumerator DeleteFriends(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the SearchFriend path. The coroutine keeps the callback until it runs, so a
        /// response that arrives after the caller has moved on is still delivered to the original
        /// callback.
        /// </summary>
        private IEnumerator SearchFriend(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the StartLeague path. Between completion and the next Update the name stays
        /// registered, so a StartLeague issued in that window is ignored even though no request for
        /// it is on the wire.
        /// </summary>
        private IEnumerator StartLeague(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        private IEnumerator LeagueResult(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        private IEnumerator RankingList(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the SeasonNoticeComplete path. The popup is raised from inside this coroutine's
        /// last step, before the name is reported complete. Code that reacts to the popup within
        /// the same step still finds the name registered, and Request ignores the name.
        /// </summary>
        private IEnumerator SeasonNoticeComplete(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the IapReady path. After all attempts fail the call is queued rather than
        /// reported as failed. A flow waiting on this callback stays paused until a Reconnect
        /// replay succeeds or the component is destroyed.
        /// </summary>
        private IEnumerator IapReady(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// Posts to the IapDone path. A replay is a new accepted Request carrying the same
        /// callback. Across a failure and its replay, the callback still runs at most once, on the
        /// replay's success.
        /// </summary>
        private IEnumerator IapDone(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

        /// <summary>
        /// 처리되지 않은 기타 요청 
        /// </summary>
        /// <param name="pReq"></param>
        /// <param name="pCallback"></param>
        private IEnumerator RequstToServer(string pProtocolName, ReqBase pReq, Action<string> pCallback)
        {
            // Handles every name Request does not list. It posts to the base plus pProtocolName
            // with the same five-attempt loop, callback, reconnect and completion steps as the
            // named coroutines, so an unlisted name behaves the same apart from which method runs.
            string req_json = JsonUtility.ToJson(pReq);
            // 유니코드 변환
            byte[] send_bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(pReq)); // UTF-8로 인코딩

            var req_cnt = 0;
            while (req_cnt < 5)
            {
                using (var www = new WWW(NetHelper.remoteAPIServerURL + pProtocolName, send_bytes))
                {
                    var delay = new WaitForEndOfFrame();
                    while (!www.isDone)
                    {
                        yield return delay;
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        ResLog(pProtocolName, www.text);
                        pCallback(www.text);
                        completeProtocol.Add(pProtocolName);
                        yield break;
                    }
                    else
                    {
                        req_cnt++;
                    }

                    yield return null;
                }
            }

            ReconnectAdd(pProtocolName, pReq, pCallback);
            completeProtocol.Add(pProtocolName);

            yield break;
        }

       

        /// <summary>
        /// Replays every queued failure through Request in the order queued and leaves the list
        /// empty. Each replay starts a fresh coroutine with a new budget of five attempts, and a
        /// replay that fails again re-enters the queue through ReconnectAdd. Call this only after
        /// the Update that follows the failures. Before then Request still finds each name
        /// registered and ignores it, yet the entry is removed from the queue, and that call is
        /// lost.
        /// </summary>
        public void Reconnect()
        {
            // The loop always ends. No coroutine started here can reach ReconnectAdd before its
            // first yield, because even an immediate error yields one frame before the attempt
            // counts, so the list never grows while it is being drained.
            while(reconnectList.Count > 0)
            {
                ReconnectInfo reInfo = reconnectList[0];
                Request(reInfo.protocolName, reInfo.req, reInfo.callback);
                // The entry is removed after Request rather than before, but Request never touches
                // reconnectList, so index 0 is still the entry that was just replayed.
                reconnectList.RemoveAt(0);
            }
        }
    }
}
