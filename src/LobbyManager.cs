/*
 * Controls the lobby scene. Awake opens the main management UI, and its button-result callback
 * routes each button id to another UI section. Start builds the 3D character models for the
 * current deck. These are stored in lobbyCharsInstances by deck slot and parented to charPos
 * anchors. A static event queue is drained one event at a time in LateUpdate while the main UI is
 * current, which lets code outside the lobby, such as IntroManager, schedule actions for after the
 * scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;
using Network.Packet;
using UnityEngine.UI;

public class LobbyManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only, and cleared in OnDestroy only by the instance that owns it.
    /// </summary>
    public static LobbyManager instance = null;

    public Transform[] charPos;
    public Transform petPos;
    public Transform[] setPos;
    /// <summary>
    /// Indexed by deck slot. A slot must be valid for this array, charPos and setPos.
    /// </summary>
    public LobbyCharacter[] lobbyCharsInstances = new LobbyCharacter[3];
    /// <summary>
    /// True for 0.3 seconds after ReplacePlayer rebuilds the models.
    /// </summary>
    public bool buildLobbyCharactersCheck;

    public enum LobbyEventState
    {
        eNone,
        eUiOpen,
        eBgFxOpen,
    }

    /// <summary>
    /// A queued lobby action. nState 0 means pending, and 2 means handled, in which case
    /// UpdateLobbyEvent dequeues it in the same frame.
    /// </summary>
    public class LobbyEvent
    {
        public LobbyEventState _event;
        public int nState { get; private set; }

        public System.Action action;
        
        public void SetState(int nState)
        {
            this.nState = nState;
        }
    }

    /// <summary>
    /// Static, so events enqueued before this scene exists are kept until the lobby processes them.
    /// </summary>
    public static Queue<LobbyEvent> _LobbyEventQueue = new Queue<LobbyEvent>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
		GameManager.instance.SingleTonInit();
        GuideSystem.instance.SingleTonInit();
        UIManager.instance.SingleTonInit();

        // Each button id is tested on its own. A result whose btId matches none of them does
        // nothing.
        UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true).SetResultCb<UiResult>(r =>
        {
            if (r.btId == "Button_Character")
            {
                ActiveTeamManagement();
            }

            if (r.btId == "Button_Shop")
            {
                UIManager.instance.ActiveUi(UiId.UISectionShopManagement, null, true);
            }

            if (r.btId == "Button_LiveEvent")
            {
				UIManager.instance.ActiveUi(UiId.UISectionLiveManagement, new UISectionLiveUiParam(true), true);
            }
            
            if (r.btId == "Button_Mission")
            {
                UIManager.instance.ActiveUi(UiId.UISectionMissionManagement, null, true);
            }

            if (r.btId == "Button_Social")
            {
	            UIManager.instance.ActiveUi(UiId.UISectionSocialManagement, null, true);
            }

            if (r.btId == "Button_Season")
            {
                // The season UI gets a copy of the player's info, not myInfo itself. A "matching"
                // result starts the matching process, which ends by entering the league with the
                // matched player info.
                CommonPlayerInfo pPlayerInfo = new CommonPlayerInfo();
                pPlayerInfo.BaseCopy(GameInstance.instance.myInfo);
				UIManager.instance.ActiveUi(UiId.UISectionSMatchingManagement, new UISectioSMatchingUiParam(pPlayerInfo), true).SetResultCb<UiResult>(mr =>
				{
					if(mr.btId == "matching")
					{
						var smatchingMgr = mr.uiCtrl as UISectionSMatchingManagement;
						smatchingMgr.MatchingProcess(leaguePlayerInfo => 
						{							
							GameManager.instance.GoLeague(leaguePlayerInfo);
						});
					}
                });
            }

            if (r.btId == "Button_Achivement")
            {
                UIManager.instance.ActiveUi(UiId.UISectionSeasonManagement, null, true);
            }
        });
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void Start()
    {
        BuildLobbyCharacters(GameInstance.instance.myInfo.deck_num);
    }

    public void SetActiveCharacters()
    {
        for (int i = 0; i < lobbyCharsInstances.Length; i++)
        {
            LobbyCharacter lobbyChar = lobbyCharsInstances[i];
            if (lobbyChar != null)
            {
                if (!lobbyChar.gameObject.activeSelf)
                {
                    lobbyChar.gameObject.SetActive(true);
                }
            }
        }
    }

    public void SetDisActiveCharacters()
    {
        for (int i = 0; i < lobbyCharsInstances.Length; i++)
        {
            LobbyCharacter lobbyChar = lobbyCharsInstances[i];
            if (lobbyChar != null)
            {
                if (lobbyChar.gameObject.activeSelf)
                {
                    lobbyChar.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Destroys every current model, then finds the deck whose deck_num equals slotNum. It creates
    /// a model for each character with a non-negative slot and a non-empty id, sitting exactly on
    /// charPos[slot].
    /// </summary>
    public void BuildLobbyCharacters(int slotNum)
    {
        for (int i = 0; i < lobbyCharsInstances.Length; i++)
        {
            if (lobbyCharsInstances[i] != null)
            {
                Destroy(lobbyCharsInstances[i].gameObject);
            }
        }

        var deck = GameInstance.instance.myInfo.my_decks.Find(x => x.deck_num.Equals(slotNum));
        foreach (var ch in deck.deck_characters)
        {
            if (ch.slot >= 0 && !string.IsNullOrEmpty(ch.char_id))
            {
                var lobbyChar = LobbyCharacter.Create(null, ch.char_id);
                if (null != lobbyChar)
                {
                    lobbyChar.transform.SetParent(charPos[ch.slot]);
                    lobbyChar.transform.localPosition = Vector3.zero;
                    lobbyChar.transform.localRotation = Quaternion.identity;
                    lobbyChar.InitInfo(ch);
                    lobbyCharsInstances[ch.slot] = lobbyChar;
                }
            }
        }
    }

    void SetupPlayer()
    {
    }
    
    /// <summary>
    /// Makes replaceDeckNum the current deck and records the previous one in the team UI. replaceID
    /// must be in that deck. The code also relies on each deck character's list index equaling its
    /// slot. Example: slot0 "A", slot1 "B". ReplacePlayer("B","A",n) swaps them.
    /// ReplacePlayer("C","A",n) puts "C" in slot0. The models are then rebuilt, moved to setPos,
    /// and each id and index is reported to the team UI.
    /// </summary>
    public bool ReplacePlayer(string targetID, string replaceID, int replaceDeckNum)
    {
        var teamMgr = UIManager.instance.GetUi(UiId.UISectionTeamManagement) as UISectionTeamManagement;

        var beforeDeck = GameInstance.instance.myInfo.my_decks.Find(x => x.deck_num.Equals(replaceDeckNum));
        var myDeckChar = beforeDeck.deck_characters.Find(x => x.char_id.Equals(replaceID));
        var targetDeckChar = beforeDeck.deck_characters.Find(x => x.char_id.Equals(targetID));

        teamMgr.beforeDeckNum = GameInstance.instance.myInfo.deck_num;
        GameInstance.instance.myInfo.deck_num = replaceDeckNum;
        
        if (!targetID.Equals(replaceID))
        {
            // 저장되어있는거면 bc name 산나사실수가 있음 변경하려는애가 위치변경인지 확인
            var deckName = beforeDeck.deck_characters.Find(x => x.char_id.Equals(targetID));
            if (deckName != null)
            { 
                //서로 서로 위치를 바꿔준다.
                beforeDeck.deck_characters[targetDeckChar.slot].char_id = replaceID;
                beforeDeck.deck_characters[myDeckChar.slot].char_id = targetID;
            }
            else
            {
                //tm 요거는 신규 정보니까 이렇게
                beforeDeck.deck_characters[myDeckChar.slot].char_id = targetID;
            }

            BuildLobbyCharacters(replaceDeckNum);
            StartCoroutine(LobbyCharCreateCheck());
            teamMgr.charAllPower = 0;

            SetPosition(false, (charId, pPos) => 
            { 
            	teamMgr.StateMgr(charId, pPos); 
            });
        }

        return false;
    }

    /// <summary>
    /// Keeps buildLobbyCharactersCheck raised for 0.3 seconds.
    /// </summary>
    IEnumerator LobbyCharCreateCheck()
    {
        buildLobbyCharactersCheck = true;
        yield return new WaitForSeconds(0.3f);
        buildLobbyCharactersCheck = false;
    }

    /// <summary>
    /// A character with a slot gets its existing lobby model back, or null if none matches. An
    /// unslotted character gets a newly created model that is not stored in lobbyCharsInstances;
    /// the caller should pass it to ReturnCharacter.
    /// </summary>
    public LobbyCharacter GetCharacter(string charID)
    {
        LobbyCharacter lobbyChar = null;

        var findChar = GameInstance.instance.myInfo.my_characters.Find(x => x.char_id.Equals(charID));

        if (findChar.slot >= 0)
        {
            foreach (var tempLobbyChar in lobbyCharsInstances)
            {
                if (tempLobbyChar != null && tempLobbyChar.char_Id.Equals(charID))
                {
                    lobbyChar = tempLobbyChar;
                    break;
                }
            }
        }
        else
        {
            foreach (var myChar in GameInstance.instance.myInfo.my_characters)
            {
                if (myChar.char_id.Equals(charID))
                {
                    lobbyChar = LobbyCharacter.Create(null, charID);
                    lobbyChar.InitInfo(myChar);
                    break;
                }
            }
        }

        return lobbyChar;
    }


    /// <summary>
    /// Destroys only models with a negative slot, the ones GetCharacter creates. Models that belong
    /// to a slot stay in the lobby.
    /// </summary>
    public void ReturnCharacter(LobbyCharacter pLobbyChar)
    {
        if (pLobbyChar != null && pLobbyChar.slot >= 0) { return; }

        if (pLobbyChar != null)
        {
            Destroy(pLobbyChar.gameObject);
        }
    }

    
    /// <summary>
    /// Deactivates every non-null lobby model.
    /// </summary>
    public void UnActiveLobbyCharacter(string char_id)
    {
        foreach(LobbyCharacter lobbyChar in instance.lobbyCharsInstances)
        {
           if (lobbyChar != null)
           {
               lobbyChar.gameObject.SetActive(false);
           }
        }
    }

    #region TeamManagement
    /// <summary>
    /// When the team UI returns a character id, the character management UI opens for that
    /// character.
    /// </summary>
    void ActiveTeamManagement()
    {
        UIManager.instance.ActiveUi(UiId.UISectionTeamManagement, null, true).SetResultCb<UISectionTeamUiResult>(r =>
        {
            if (!string.IsNullOrEmpty(r.char_id))
            {
                UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement, new UISectionCharUiParam(r.char_id, r.ci, r.char_info), true);
            }
        });
    }
    #endregion

    void LateUpdate()
    {
        UpdateLobbyEvent();
    }

    /// <summary>
    /// Runs only while the main management UI is current. Only the head event is looked at, so at
    /// most one event is handled per frame. eUiOpen closes the current UI before its action;
    /// eBgFxOpen just runs its action. Both mark state 2, so the event is dequeued right away.
    /// </summary>
    void UpdateLobbyEvent()
    {
        var curUiId = UIManager.instance.GetCurrUiId();

        if (0 < _LobbyEventQueue.Count && curUiId == UiId.UISectionMainManagement)
        {
            var lobbyEvent = _LobbyEventQueue.Peek();
            if (lobbyEvent != null)
            {
                if (lobbyEvent.nState == 0)
                {
                    lobbyEvent.SetState(1);
                    
                    if(lobbyEvent._event == LobbyEventState.eUiOpen)
                    {
                        lobbyEvent.SetState(2);
                        var curUi = UIManager.instance.GetCurrUi();
                        if (curUi != null)
                        {
                            curUi.Close();
                        }

                        if (null != lobbyEvent.action)
                        {
                            lobbyEvent.action();
                        }
                    }

                    if (lobbyEvent._event == LobbyEventState.eBgFxOpen)
                    {
                        lobbyEvent.SetState(2);
                        if (lobbyEvent.action != null)
                        {
                            lobbyEvent.action();
                        }
                    }
                }

                if (lobbyEvent.nState == 2)
                {
                    _LobbyEventQueue.Dequeue();
                }
            }
        }
    }

    #region Position
    /// <summary>
    /// Loops over charPos.Length and uses the same index into lobbyCharsInstances and setPos.
    /// isDefault picks charPos; otherwise setPos. The callback receives each placed model's id and
    /// index.
    /// </summary>
    public void SetPosition(bool isDefault, System.Action<string, int> action = null)
    {
        for (int i = 0; i < charPos.Length; i++)
        {
            LobbyCharacter lobbyChar = lobbyCharsInstances[i];
            if (null != lobbyChar)
            {
                MoveTo(lobbyChar, isDefault ? charPos[i] : setPos[i]);
                
                if (action != null)
                    action(lobbyChar.char_Id, i);
            }
        }
    }
    
    /// <summary>
    /// Reparents the model and zeroes its local position and rotation, so it sits exactly on the
    /// anchor.
    /// </summary>
    void MoveTo(LobbyCharacter lobbyChar, Transform to)
    {
        lobbyChar.transform.SetParent(to);
        lobbyChar.transform.localPosition = Vector3.zero;
        lobbyChar.transform.localRotation = Quaternion.identity;
    }
    #endregion

    #region Power
    /// <summary>
    /// Resolves the character's detail, then computes its base and equipment stats into locals.
    /// </summary>
    void StateMgr(string pCharId, int pPos)
    {
        var myChar = GameUtil.SetMyCharacterDetail(pCharId);
        if (myChar != null)
        {
            Stat ci_stat;
            GameUtil.CalcCharacterStat(myChar, out ci_stat);

            Stat eqiup_stat;
            GameUtil.CalcCharacterEquipStat(myChar, out eqiup_stat);
        }
    }
    #endregion
}
