/*
 * Runs the team-management screen. The player picks one of several decks, sees that deck's lobby
 * characters with a power summary for each character and for the whole team, and can open any
 * owned character from a sorted scroll list. On enable it clones the current decks into cloneDeck
 * and records the active deck number. On disable it compares those clones with the live decks and,
 * if any slot or the active deck differs, sends one team-change request and shows a popup if the
 * server reports a failure. Each deck rebuild routes through LobbyManager.SetPosition into
 * StateMgr, which only adds to charAllPower, so the total is zeroed before each rebuild.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Network;
using Network.Packet;
using Network.Protocols;

#region[팀 매니징 매개변수, 콜백 인터페이스입니다.]
/// <summary>
/// Result handed back when the section closes. OnClickCharSection treats an empty char_id as "no
/// character chosen" and only then skips opening character management.
/// </summary>
public class UISectionTeamUiResult : UiResult
{
    /// <summary>
    /// Defaults to empty so a result built with the parameterless constructor reads as no
    /// selection.
    /// </summary>
    public string char_id = string.Empty;
    public Data_CharacterInfo ci;
    public CharacterInfo_Detail char_info;
    public UISectionTeamUiResult() { }
    public UISectionTeamUiResult(string char_id, Data_CharacterInfo ci, CharacterInfo_Detail char_info)
    {
        this.char_id = char_id;
        this.ci = ci;
        this.char_info = char_info;
    }
}
#endregion

/// <summary>
/// Team section driven by two tabs (characters, items), the deck buttons and the lobby character
/// positions; closing it with a result hands a chosen character to the caller.
/// </summary>
public class UISectionTeamManagement : UISectionBaseT<UiParam, UISectionTeamUiResult>
{
    UI_SectionBgChang ui_sectionBgChange = null;

    #region [TeamDragTest]
    [Header("Team Drag Info")]
    public Transform criteriaPos;
    public GameObject[] arrowPos;
    public RectTransform grid;

    public UIFloatButton btnFloat;
    #endregion

    #region [Team Right Info]
    [Header("Team Info")]
    private CharacterInfo_Summary[] _characterInfos;
    public DynamicScrollView scrollView;
    public MultiLanguageLabel charToggleName;
    public MultiLanguageLabel itemToggleName;
    public Sprite blue_tab_sprite;
    public Sprite yellow_tab_sprite;

    public MultiLanguageLabel[]     performanceChar;//전투력정보 팀명 텍스트
    public Text[]                   performanceCharLevel;//전투력 정보 캐릭터 레벨 텍스트
    public Text[]                   performanceCharPower;//전투력정보 캐릭터 능력치 텍스트
    public Text                     performanceCharAllPower;//전투력 정보 팀 총합 텍스트

    /// <summary>
    /// Indexed by the lobby position passed to StateMgr; each entry is attack + health + chance +
    /// accuracy after equipment is added.
    /// </summary>
    public float[] charPower;//캐릭터 능력치 합산(공격/체력/치명/회피)
    /// <summary>
    /// Running team total; StateMgr only adds to it, so it must be reset before each SetPosition
    /// pass.
    /// </summary>
    public float charAllPower;


    private float _costumeAtkSum = 0;
    private float _costumeHpSum = 0;
    private float _costumeChanceSum = 0;
    private float _costumeAccuracySum = 0;
    private float _costumeAllSum = 0;
    #endregion

    #region [Team Deck]
    [Header("Team Deck")]
    public int curTeamDeckNum = 0;//현재 눌린 덱 숫자
    /// <summary>
    /// Set on each enable and compared on disable to detect a deck switch with no slot edits.
    /// </summary>
    int init_deck_num = 0;//팀매니지먼트에 처음들어왔을때 눌렸던 덱 숫자
    #endregion

    #region [CloneDeck 처리]
    [Header("CloneDeck")]
    private List<Deck> cloneDeck;
    #endregion

    #region [consumable UI 처리]
    [Header("consumable info")]
    public DynamicScrollView consum_scrollview;
    public Transform consum_grid;
    #endregion

    #region[해상도별 position 좌표값]
    /// <summary>
    /// _NumOfTypes is a count marker placed after the real ratios.
    /// </summary>
    public enum ScreenRatioType
    {
        SR_16_9,
        SR_16_10,
        SR_3_2,
        SR_4_3,
        _NumOfTypes,
    }

    [Serializable]
    public class ResolutionDef
    {
        public ScreenRatioType ratioType;
        public CameraMove cameraMove;
        public int width;
        public int height;
        public bool enabled;
    }

    public ResolutionDef def;
    public ResolutionDef[] UICharacterPositionList;
    #endregion

    /// <summary>
    /// Camera move in use while the section is shown; null means none chosen yet. OnDisableUI plays
    /// it back and clears it, so each enable picks again.
    /// </summary>
    public CameraMove way;

    protected UIElement _selectedElement = null;

    /// <summary>
    /// Deck that was active before the last ChangeTeamDeck; SettingsTeamDeck sends deck_num only
    /// when the active deck differs from it.
    /// </summary>
    public int beforeDeckNum = 0;

    public Image[] deck_btn;

    public Sprite menu_yellow_bg;

    public Sprite menu_bluew_bg;

    /// <summary>
    /// False for 0.2 seconds after each element selection (see WaitClick), then true again.
    /// </summary>
    public bool element_click_check = false;

    public Animation menu_sfx;

    /// <summary>
    /// Two clips that OnClickMenuBtn swaps between; OnDisableUI also switches from index 0 to 1
    /// when leaving.
    /// </summary>
    public AnimationClip[] menu_anims;

    protected override void OnInit()
    {
        base.OnInit();
        // Resets the section before the tabs are set up again.
        Clear();

        ArrayUtil.ForEach(buttons, s => {  });
        int iIndex = 0;
        // Tab 0 lists characters: enabling it paints it yellow and triggers the out-game guide for
        // this UI; both states pass through to ClickChar.
        Setup(iIndex++, "Char", UISectionBase.State.Enable, (state) => 
        {
            bool isEnable = (state == UISectionBase.State.Enable) ? true : false;

            if(isEnable)
            {
                buttons[0].button.GetComponent<Image>().sprite = yellow_tab_sprite;
                UiCtrl myUiCtrl = UIManager.instance.GetUi(UiId.UISectionTeamManagement);

                OutGameGuideManager.instance.OnGameGuide(myUiCtrl,null);
            }
            else
            {
                buttons[0].button.GetComponent<Image>().sprite = blue_tab_sprite;
            }

            ClickChar(isEnable);            
        });
        // Tab 1 lists items; ClickItem ignores the disabled state.
        Setup(iIndex++, "Item", UISectionBase.State.Enable, (state) =>
        {
            bool isEnable = (state == UISectionBase.State.Enable) ? true : false;

            if (isEnable)
            {
                buttons[1].button.GetComponent<Image>().sprite = yellow_tab_sprite;
            }
            else
            {
                buttons[1].button.GetComponent<Image>().sprite = blue_tab_sprite;
            }

            ClickItem(isEnable);
        });
        // Starts on the character tab.
        Show(0);

        // Applies the player's stored deck; with curTeamDeckNum still 0 this only returns early
        // when deck_num is itself 0.
        ChangeTeamDeck(Singleton<GameInstance>.instance.myInfo.deck_num);

        // Hides the item tab button, leaving the character list as the only tab reachable by
        // tapping.
        buttons[1].button.gameObject.SetActive(false);
    }

    protected override void OnEnableUI()
    {
        // While the guide is unfinished, help and currency buttons are hidden; once complete only
        // the currency buttons are shown again. Without a GuideManager the top bar is left as is.
        if (GuideManager.Instance != null)
        {
            if (GuideManager.Instance.isGuideComplete() == false)
            {
                UI_top.instance.SettingHelp(false);
                UI_top.instance.SettingMonetaryButton(false);
            }
            else
            {
                UI_top.instance.SettingMonetaryButton(true);
            }
        }

        // Fade-in lasts 0.5 seconds and begins 0.5 seconds after enabling.
        CoroutineUtil.WaitForSeconds(this, 0.5f, () =>
        {
            EffectScreenController.instance.StartFadeIn(0.5f);            
        });

        if (PostProcessEffect.instance != null)
        {
            PostProcessEffect.instance.PostProccessPause();
            PostProcessEffect.instance.PostProccessControl(false);
        }

        // The background changer is found once with FindObjectOfType and cached for later enables.
        if(ui_sectionBgChange == null)
        {
            ui_sectionBgChange = FindObjectOfType<UI_SectionBgChang>();
        }
        ui_sectionBgChange.ChangSectionBG(UiId.UISectionTeamManagement);

        // Cloning on every enable limits the change check on disable to edits made during this
        // visit.
        cloneDeck = Singleton<GameInstance>.instance.myInfo.my_decks.Select(x => x.Clone()).ToList<Deck>();
        init_deck_num = Singleton<GameInstance>.instance.myInfo.deck_num;

        UI_top.instance.SettingProfileBtn(false);
        UI_top.instance.SettingTopLine(false);

        bool exactMatch;
        // A camera move is chosen only when none is held; OnDisableUI clears way, so this runs on
        // each fresh enable. exactMatch is not used here.
        if (way == null)
        {
            def = GetScreenRatioInfo(out exactMatch);
            way = def.cameraMove;
            way.Play(false);
	    }

        LobbyManager.instance.SetActiveCharacters();
        LobbyManager.instance.BuildLobbyCharacters(Singleton<GameInstance>.instance.myInfo.deck_num);
        // Zeroed before SetPosition, whose callbacks add each character's power through StateMgr.
        charAllPower = 0;
        LobbyManager.instance.SetPosition(false, (charId, pPos) => { StateMgr(charId, pPos); });
        // Fills the character list right away without waiting for a tab callback.
        ClickChar(true);

    }

    public override void OnCancelClick()
    {
        base.OnCancelClick();
    }

    protected override void OnDisableUI()
    {
        if (way != null)
        {
            way.Play(true);
            way = null;
        }

        // Leaving while clip 0 is set switches to clip 1 and plays it.
        if (menu_sfx.clip == menu_anims[0])
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }

        // Runs after the camera and menu are restored, comparing this visit's clones against the
        // live decks.
        TeamOrDeckChangeCheck();
    }

    #region[팀변경 체크/서버 송신]
    /// <summary>
    /// Pairs clone and live decks by list index and slots by list index, relying on both lists
    /// having the same order and sizes. The first differing char_id sends the request and stops. If
    /// no slot changed, a switch of active deck alone still sends it.
    /// </summary>
    void TeamOrDeckChangeCheck()
    {
        for (int i = 0; i < cloneDeck.Count; i++)
        {
            for (int j = 0; j < cloneDeck[i].deck_characters.Count; j++)
            {
                if (cloneDeck[i].deck_characters[j].char_id != Singleton<GameInstance>.instance.myInfo.my_decks[i].deck_characters[j].char_id)
                {
                    SettingsTeamDeck();
                    return;
                }
            }
        }

        if (init_deck_num != Singleton<GameInstance>.instance.myInfo.deck_num)
        {
            SettingsTeamDeck();
            return;
        }
    }

    /// <summary>
    /// true highlights the character label (yellow with outline) and dims the item label; false
    /// does the reverse.
    /// </summary>
    public void ChangeScrollViewFrame(bool isOn)
    {
        if (isOn == true)
        {
            charToggleName.color = Color.yellow;
            charToggleName.GetComponent<CustomOutline>().enabled = true;
            itemToggleName.color = Color.white;
            itemToggleName.GetComponent<CustomOutline>().enabled = false;
        }
        else
        {
            itemToggleName.color = Color.yellow;
            itemToggleName.GetComponent<CustomOutline>().enabled = true;
            charToggleName.color = Color.white;
            charToggleName.GetComponent<CustomOutline>().enabled = false;
        }
    }

    /// <summary>
    /// deck_num is sent only when the active deck differs from beforeDeckNum, otherwise 0. Example:
    /// moving 1→2 gives beforeDeckNum 1, active 2, so 2 is sent. Moving 1→2→1 leaves beforeDeckNum
    /// at 2 and active 1, so 1 is sent.
    /// </summary>
    void SettingsTeamDeck()
    {
        P_TeamChange.Req team_change_req = new P_TeamChange.Req();

        if (beforeDeckNum != Singleton<GameInstance>.instance.myInfo.deck_num)
            team_change_req.deck_num = Singleton<GameInstance>.instance.myInfo.deck_num;
        else
            team_change_req.deck_num = 0;

        // For each clone, the matching live deck is found by deck_num and slots are matched by
        // slot number. The first differing char_id adds the live deck once, and break stops
        // checking that deck.
        for (int deckindex = 0; deckindex < cloneDeck.Count; deckindex++)
        {
            Deck clone_temp = cloneDeck[deckindex];

            for (int charindex = 0; charindex < clone_temp.deck_characters.Count; charindex++)
            {
                DeckChar clone_deck_char = clone_temp.deck_characters[charindex];

                Deck deck = Singleton<GameInstance>.instance.myInfo.my_decks.Find(x => x.deck_num == clone_temp.deck_num);

                if (!deck.deck_characters.Find(x => x.slot == clone_deck_char.slot).char_id.Equals(clone_deck_char.char_id))
                {
                    team_change_req.change_deck.Add(deck);
                    break;
                }
            }
        }

        team_change_req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;

        // No request is made when the network API instance is missing. The callback only acts on
        // failure, so success changes nothing on screen.
        if (NetInterfaceApi.instance != null)
            NetInterfaceApi.instance.TeamChange(team_change_req, Res =>
            {
                if (Res.result != ENET_ERRORCODE.EC_SUCCESS)
                {
                    print("#network# NetInterfaceApi.instance.TeamChange:" + Res.result);

                    // The upgrade-required code gets a one-button popup whose confirm action opens
                    // a store page through Application.OpenURL.
                    if (Res.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                    {
                        var popup = new Popup.OneButton
                        {
                            Title = "UI_VersionUpdate ",
                            Message = "Sys_popup_versionUpdate",
                            Monetary = null,
                            FirstBtn_Txt = "UI_Confirm"
                        };
                        popup.Popup(ok1 =>
                        {
                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.teamgame");
                        });
                        PopupManager.Instance.Push(popup);
                    }
                    else
                    {
                        // Any other failure code is shown in the generic error-code popup.
                        var popup = new Popup.ErrorCode
                        {
                            Error_code = Res.result
                        };
                        popup.Popup(ok => { });
                        PopupManager.Instance.Push(popup);
                    }
                }
            });
    }
    #endregion

    #region[덱별 리스트 표시 오브젝트 교체]
    /// <summary>
    /// Does nothing if team_slot is already current. Otherwise it writes the new deck number into
    /// myInfo, shifts current into beforeDeckNum, highlights button team_slot - 1 (team_slot 3
    /// lights deck_btn[2]) and rebuilds the lobby characters and power texts. Every button gets the
    /// same mirrored scale whether or not it is selected.
    /// </summary>
    public void ChangeTeamDeck(int team_slot)
    {
        if (curTeamDeckNum == team_slot)
            return;

        charAllPower = 0;//누적력 초기화

        Singleton<GameInstance>.instance.myInfo.deck_num = team_slot;

        beforeDeckNum = curTeamDeckNum;
        curTeamDeckNum = team_slot;

        for (int i = 0; i < deck_btn.Length; i++)
        {
            if (i == team_slot - 1)
            {
                deck_btn[i].sprite = menu_yellow_bg;
                deck_btn[i].transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                deck_btn[i].sprite = menu_bluew_bg;
                deck_btn[i].transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        LobbyManager.instance.BuildLobbyCharacters(team_slot);
        LobbyManager.instance.SetPosition(false, (charId, pPos) => { StateMgr(charId, pPos); });
    }
    #endregion

    #region[캐릭터 스크롤뷰]
    /// <summary>
    /// Acts only when isOn is true. It highlights the character label, rebuilds and sorts the
    /// owned-character array, and swaps the consumable list out for the character list.
    /// </summary>
    public void ClickChar(bool isOn)
    {
        if (isOn == true)
        {
            ChangeScrollViewFrame(true);

            if (scrollView == null)
            {
                return;
            }

            btnFloat.SetButton(null);

            // ToArray copies the list reference set, so sorting does not reorder my_characters.
            _characterInfos = Singleton<GameInstance>.instance.myInfo.my_characters.ToArray();

            //캐릭터 정렬
            ArrayUtil.Sort(_characterInfos, (x, y) => 
            {
                // First pass puts higher levels first.
                return y.level.CompareTo(x.level);
            });

            // Second pass keeps level descending and breaks ties. If both are at the final level
            // (the row whose next_level is 0), char_id ascending decides. Otherwise higher qty
            // comes first, then char_id ascending. x_level and y_level hold qty values found by
            // matching qty, so they equal x.qty and y.qty. Example: two level-10 characters below
            // max with qty 5 and 3 put the qty 5 one first.
            ArrayUtil.Sort(_characterInfos, (x, y) => {
                if (x.level == y.level)
                {
                    // Looked up on every tied comparison; assumes exactly one table row marks the
                    // final level.
                    Data_Character_levelInfo lastLv = DataManager.Instance.GetDataTableOnce<Data_Character_levelInfo>(levelInfo 
                        => levelInfo.next_level.Equals(0));
                    var x_level = Singleton<GameInstance>.instance.myInfo.my_characters.Find(
                        c => c.qty.Equals(x.qty)).qty;
                    var y_level = Singleton<GameInstance>.instance.myInfo.my_characters.Find(
                        c => c.qty.Equals(y.qty)).qty;

                    if (x.level.Equals(lastLv.current_level) && y.level.Equals(lastLv.current_level))
                    {
                        var x_m = Singleton<GameInstance>.instance.myInfo.my_characters.Find(
                            c => c.char_id.Equals(x.char_id)).char_id;
                        var y_m = Singleton<GameInstance>.instance.myInfo.my_characters.Find(
                            c => c.char_id.Equals(y.char_id)).char_id;

                        return x_m.CompareTo(y_m);
                    }
                    else
                    {
                        if (x_level == y_level)
                        {
                            var xid = Singleton<GameInstance>.instance.myInfo.my_characters.Find(
                                c => c.char_id.Equals(x.char_id)).char_id;
                            var yid = Singleton<GameInstance>.instance.myInfo.my_characters.Find(
                                c => c.char_id.Equals(y.char_id)).char_id;

                            return xid.CompareTo(yid);
                        }
                        else {
                            return y_level.CompareTo(x_level);
                        }
                    }
                }
                return y.level.CompareTo(x.level);
            });

            scrollView.gameObject.SetActive(true);
            consum_scrollview.gameObject.SetActive(false);

            // The last callback hides the float button and deselects the current element.
            scrollView.Init(_characterInfos.Length, OnUpdateCharacterListEntry, null, () =>
            {
                if (btnFloat != null)
                    btnFloat.gameObject.SetActive(false);

                if(_selectedElement != null) {
                    _selectedElement.UnSelectButton();
                }
            });
        }  
    }

    /// <summary>
    /// Fills one list row from the sorted array. It skips rows without a UIElement or with an index
    /// past the array, and leaves the row unchanged when no detail exists for the character.
    /// </summary>
    void OnUpdateCharacterListEntry(GameObject target, int index)
    {
        UIElement data = target.GetComponent<UIElement>();

        if (data == null)
        {
            return;
        }

        if (_characterInfos.Length <= index)
        {
            return;
        }

        Data_CharacterInfo ci = DataManager.Instance.GetData<Data_CharacterInfo>(_characterInfos[index].char_id);
        CharacterInfo_Detail info = GameUtil.SetMyCharacterDetail(ci.char_id);

        if (info != null)
            data.SetChar(ci, info);
    }
    #endregion

    #region[아이템 스크롤뷰]
    /// <summary>
    /// Shows the consumable list with a fixed count of 3; disabled state is ignored.
    /// </summary>
    public void ClickItem(bool isOn)
    {
        if (isOn == false)
            return;

        ChangeScrollViewFrame(false);
        
        if (scrollView == null) {
            return;
        }

        scrollView.gameObject.SetActive(false);
        consum_scrollview.gameObject.SetActive(true);

        consum_scrollview.Init(3, OnUpdateConsumeListEntry, null, () =>
        {
            if (btnFloat != null)
                btnFloat.gameObject.SetActive(false);

            if (_selectedElement != null)
            {
                _selectedElement.UnSelectButton();
            }
        });
    }

    /// <summary>
    /// Row callback for the consumable list; it only checks for a UIElement and sets no data.
    /// </summary>
    void OnUpdateConsumeListEntry(GameObject target, int index)
    {
        UIElement data = target.GetComponent<UIElement>();

        if (data == null)
        {
            return;
        }
    }
    #endregion

    /// <summary>
    /// Compares ratios as width*1000/height in integer math. Example: a 1920x1080 screen gives
    /// 1777, and a 16x9 entry also gives 1777 (difference 0). A 2048x1536 screen gives 1333, which
    /// matches a 4x3 entry. A zero screen height yields 0, and enabled entries need a nonzero
    /// height. If no entry is enabled, the SR_16_9 entry is returned.
    /// </summary>
    UISectionTeamManagement.ResolutionDef GetScreenRatioInfo(out bool exactMatch)
    {
        exactMatch = false;
        int srr = Screen.height == 0 ? 0 : (Screen.width * 1000 / Screen.height);
        int minr = int.MaxValue;
        ResolutionDef retDef = null;
        for (int i = 0; i < UICharacterPositionList.Length; ++i)
        {
            var def = UICharacterPositionList[i];
            if (!def.enabled)
            {
                continue;
            }
            int arr = def.width * 1000 / def.height;
            int sub = Mathf.Abs(srr - arr);
            if (minr > sub)
            {
                minr = sub;
                retDef = def;
                // Cross-multiplying confirms an exact ratio without the truncation of the scaled
                // value: 16*1080 == 9*1920 (17280), so the search stops early.
                if ((def.width * Screen.height) == (def.height * Screen.width))
                {
                    exactMatch = true;
                    break;
                }
            }
        }

        if (retDef == null)
        {
            retDef = ArrayUtil.Find(UICharacterPositionList, s => s.ratioType == ScreenRatioType.SR_16_9);
        }

        return retDef;
    }

    /// <summary>
    /// Opens the click window 0.2 seconds after a selection; restarting it on each selection
    /// restarts the delay.
    /// </summary>
    IEnumerator WaitClick()
    {
        element_click_check = false;
        yield return new WaitForSeconds(0.2f);
        element_click_check = true;
    }

    #region [캐릭터 정보 및 덱 관련]
    /// <summary>
    /// Points the float button at the new element, deselects the previous one only if it differs,
    /// then starts the 0.2 second click delay.
    /// </summary>
    public override void OnElementSelect(UIElement element)
    {
        btnFloat.SetButton(element);

        if (_selectedElement!=null && _selectedElement != element) {
            _selectedElement.UnSelectButton();
        }
        _selectedElement = element;

        StartCoroutine(WaitClick());
    }

    public void OnUseClick(UIElement element)
    {
        
    }

    /// <summary>
    /// Clears the top bar's upgrade and skill flags, resets the grid and hides the leader icon
    /// before closing with the element's character data as the result.
    /// </summary>
    public override void OnInfoClick(UIElement element)
    {
        UI_top.instance.upgrade_check = false;
        UI_top.instance.skilltap = false;

        grid.localPosition = Vector3.zero;
        UILobby.instance.leaderIcon.gameObject.SetActive(false);

        Close(new UISectionTeamUiResult(element.charTableInfo.char_id, element.charTableInfo, element.charLiveInfo));

    }

    /// <summary>
    /// Same close path as OnInfoClick but looked up by id. It takes the first table row for charID,
    /// so the id must exist in Data_CharacterInfo.
    /// </summary>
    public void ClickCharacter(string charID)
    {
        UI_top.instance.upgrade_check = false;
        UI_top.instance.skilltap = false;

        grid.localPosition = Vector3.zero;

        Data_CharacterInfo ci = DataManager.Instance.GetDataTable<Data_CharacterInfo>(x 
            => x.char_id.Equals(charID))[0];

        CharacterInfo_Detail charInfo = GameUtil.SetMyCharacterDetail(charID);
        
        Close(new UISectionTeamUiResult(charID, ci, charInfo));
    }

    /// <summary>
    /// Shows every arrow, then hides the one at the slot charID holds in the current deck. The slot
    /// number is used directly as the arrowPos index. A character not in the deck leaves all arrows
    /// shown.
    /// </summary>
    public void ArrowEnable(string charID)
    {
        int findSlot = -1;

        Deck deck = Singleton<GameInstance>.instance.myInfo.my_decks.Find(
            x => x.deck_num.Equals(curTeamDeckNum));

        var temp = deck.deck_characters.Find(x => x.char_id.Equals(charID));

        if(temp != null)
        {
            findSlot = temp.slot;
        }

        for (int i = 0; i < arrowPos.Length; i++)
        {
            arrowPos[i].SetActive(true);
        }

        if (0 <= findSlot)
            arrowPos[findSlot].SetActive(false);
    }

    public void ArrowDisabled()
    {
        for (int i = 0; i < arrowPos.Length; i++)
        {
            arrowPos[i].SetActive(false);
        }
    }
    #endregion

    #region[섹션 변경]
    /// <summary>
    /// After a 0.5 second fade-out it closes with no result and reopens this section. When that
    /// instance closes with a non-empty char_id, character management opens for that character.
    /// </summary>
    public void OnClickCharSection()
    {
        EffectScreenController.instance.StartFadeOut(0.5f, () =>
        {
            NoResultClose();
            var ui = UIManager.instance.ActiveUi(UiId.UISectionTeamManagement,
                hideCurrentSection: true,
                willChangeSectionBg: false);

            ui.SetResultCb<UISectionTeamUiResult>(r =>
            {

                if (!string.IsNullOrEmpty(r.char_id))
                {
                    UIManager.instance.ActiveUi(
                        UiId.UISectionCharacterManagement,
                        initializeParam: new UISectionCharUiParam(r.char_id, r.ci, r.char_info),
                        hideCurrentSection: true,
                        willChangeSectionBg: false
                    );
                }
            });
        });
    }

    /// <summary>
    /// Switches straight to the shop section without a fade; this section closes with no result
    /// first.
    /// </summary>
    public void OnClickShopSection()
    {
        NoResultClose();

        UIManager.instance.ActiveUi(
            UiId.UISectionShopManagement,
            hideCurrentSection: true,
            willChangeSectionBg: false
        );
    }


    /// <summary>
    /// Same direct switch as the shop, targeting the social section.
    /// </summary>
    public void OnClickSocialSection()
    {
        NoResultClose();

        UIManager.instance.ActiveUi(
            UiId.UISectionSocialManagement,
            hideCurrentSection: true,
            willChangeSectionBg: false
        );
    }

    public void OnClickTimelineSection()
    {
        return;
    }

    public void OnClickPetSection()
    {
        return;
    }
    #endregion

    /// <summary>
    /// Swaps between the two menu clips and plays the new one: clip 1 becomes 0, anything else
    /// becomes 1.
    /// </summary>
    public void OnClickMenuBtn()
    {
        if (menu_sfx.clip == menu_anims[1])
        {
            menu_sfx.clip = menu_anims[0];
            menu_sfx.GetComponent<Animation>().Play();
        }
        else {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }  
    }

    /// <summary>
    /// Fades out for 0.5 seconds, then closes with no result and opens the main section.
    /// </summary>
    public void OnClickLobbyBtn()
    {
        EffectScreenController.instance.StartFadeOut(0.5f, () => 
        {
            NoResultClose();

            UIManager.instance.ActiveUi(
                UiId.UISectionMainManagement,
                hideCurrentSection: true,
                willChangeSectionBg: false
            );
        });
    }

    #region[스탯 정보 계산]
    /// <summary>
    /// Fills the power panel for one lobby position. Base stats plus equipment stats give the
    /// power, which is summed into charAllPower. Level prints two digits (7 → "07") and power uses
    /// number grouping with no decimals. If no detail exists, the position's texts and charPower
    /// entry are left unchanged.
    /// </summary>
    public void StateMgr(string pCharId, int pPos)
    {
        CharacterInfo_Detail _myChar = GameUtil.SetMyCharacterDetail(pCharId);

        if (_myChar != null)
        {
            // 캐릭터 기본 스탯 + 레벨 업 스탯
            Stat charStat, charEquipStat;

            GameUtil.CalcCharacterStat(_myChar, out charStat); // 기본 스탯 계산
            GameUtil.CalcCharacterEquipStat(_myChar, out charEquipStat); // 장비 스탯 계산

            charStat = charStat + charEquipStat;

            List<Data_CharacterInfo> iListData = DataManager.Instance.GetDataTable<Data_CharacterInfo>
                                               (x => x.char_id.Equals(_myChar.char_id));

            // Uses the first matching table row for the localized name; the list must not be empty
            // when it is non-null.
            if (iListData != null) // 이름 매칭->여러 언어 지원
                performanceChar[pPos].SetText(iListData[0].char_name);

            performanceCharLevel[pPos].text              = _myChar.level.ToString("D2");

            charPower[pPos] = charStat.attack + charStat.health + charStat.chance + charStat.accuracy;

            performanceCharPower[pPos].text              = charPower[pPos].ToString("N0");

            charAllPower += charPower[pPos];

            performanceCharAllPower.text = charAllPower.ToString("N0");
        }
    }

    #endregion
}
