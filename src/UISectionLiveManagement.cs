/*
 * Runs the live-event screen, from the event list through a detail popup to entering an event. On
 * enable it sets up the top bar and scene, then asks the server for the event list. It sorts that
 * list by the number inside each live_id and shows it in a scroll view. Clicking a row sets an
 * animator position flag, and a coroutine waits for that animation before OnElementSelect builds
 * the popup. OnElementSelect fills the fields that OnUpdate, OnLiveToInGame and LiveCashEnter read
 * later: _curLiveElement, _curLiveEvent, live_check, cash_price, liveToDt and charAllPower.
 * Entering uses free tickets first and falls back to the cash path.
 */
using Network;
using Network.Packet;
using Network.Protocols;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISectionLiveManagement : UISectionBaseT<UISectionLiveUiParam>
{
    /// <summary>
    /// Found lazily with FindObjectOfType on the first enable and reused after that.
    /// </summary>
    private UI_SectionBgChang ui_sectionBgChange;

    public GameObject LivelistObj;
    public DynamicScrollView scrollView;

    /// <summary>
    /// Row whose popup is open. Entry requests take its live_id, and the cash price takes its base
    /// price.
    /// </summary>
    UILiveElement _curLiveElement;

    public rewardElement[] rwdElement;
    public GameObject[] rwd_enable_obj;

    /// <summary>
    /// Server-side counters and end time for the selected event, found by matching live_id. The
    /// ticket logic reads them.
    /// </summary>
    LiveEvent _curLiveEvent;

    [Header("Popup")]
    public GameObject livePopup;
    public Image liveCharIcon;
    public Image liveSynastry;

    public MultiLanguageLabel livePopupTitle;
    public MultiLanguageLabel livePopupTime;
    public Text livePopupPerformance;
    public Text livePopupPrice;
    public GameObject liveShowCash;

    public MultiLanguageLabel liveEnteranceText;
    public MultiLanguageLabel liveMission;

    /// <summary>
    /// End timestamp of the selected event, copied in OnElementSelect. OnUpdate counts down to it
    /// every frame.
    /// </summary>
    public long liveToDt;

    public Image live_popup_yellow_bg;
    public MultiLanguageLabel live_popup_yellow_label;

    public UICustomButton live_entrance_btn;
    public Image live_lock_img;
    /// <summary>
    /// Null when the entry conditions pass, otherwise "not_char" or "not_element". The last switch
    /// in OnElementSelect picks the entry button's state from it.
    /// </summary>
    private string live_check;
    public Image circle_img;
    public MultiLanguageLabel temp_char_name;

    [Header("char_Info")]
    public Image[] charElementImg;
    public Text[] charElementLevel;
    public Image[] charsynastry;

    public Text charPerformance;
    /// <summary>
    /// Power of each deck member, indexed by deck position. With three entries, OnElementSelect can
    /// score at most three members.
    /// </summary>
    private float[] eachForce = new float[3];
    /// <summary>
    /// Running total of the shown team's power. Only ClosePopUp and ClosePopUp2 reset it to zero,
    /// so it must be cleared before OnElementSelect sums again.
    /// </summary>
    private float charAllPower;

    [Header("Monetary")]
    private Image cash_icon;
    private Image gold_icon;
    /// <summary>
    /// Cash cost of the next paid entry, set in OnElementSelect and checked in LiveCashEnter.
    /// </summary>
    int cash_price;

    /// <summary>
    /// Camera path taken from Char_Position. It is stopped when the section opens (Play(false)) and
    /// resumed (Play(true)) on the way out.
    /// </summary>
    CameraMove LiveWay;
    private Animator global_animator;
    /// <summary>
    /// Parallel to eventsValue: a key's index picks the animator bool at the same index, so
    /// "anim_liveevent_pos_03" sets "Pos03". Both lists must stay the same length and order.
    /// </summary>
    List<string> eventsKey = new List<string>() { "anim_liveevent_pos_01", "anim_liveevent_pos_02", "anim_liveevent_pos_03", "anim_liveevent_pos_04", "anim_liveevent_pos_05", "anim_liveevent_pos_06" };
    List<string> eventsValue = new List<string>() { "Pos01", "Pos02", "Pos03", "Pos04", "Pos05", "Pos06" };
    /// <summary>
    /// pos_anim of the last clicked row. GlobAnimCheck waits on the animator state named "Base
    /// Layer." plus this value.
    /// </summary>
    private string glob_anim_name; 

    private bool glob_anim_check;
    /// <summary>
    /// Kept so that a successful deck change can rebuild the popup for the same row.
    /// </summary>
    private UILiveElement cur_element;

    [System.Serializable]
    public class UILiveTeamChangeList
    {
        public List<Image> icon;
        public List<Image> synastry;
        public List<Text> level;
        public UICustomButton team_change_btn;
    }

    public GameObject team_change_popup;
    /// <summary>
    /// Row d shows my_decks[d], which is deck number d + 1.
    /// </summary>
    public List<UILiveTeamChangeList> setting_change_deck;

    public Animation menu_sfx;
    /// <summary>
    /// Two menu clips that OnClickMenuBtn switches between. OnDisableUI puts [1] back if [0] is
    /// set.
    /// </summary>
    public AnimationClip[] menu_anims;

    protected override void OnCreate()
    {
    }

    protected override void OnEnableUI()
    {
        // The parameter may be null, and then the fade below defaults to on.
        UISectionLiveUiParam param = _uiParam;
        if (LiveWay == null)
            LiveWay = Char_Position.instance.LiveWay;

        if (global_animator == null)
            global_animator = Char_Position.instance.global_animator;

        // While the guide is incomplete, the help and currency buttons stay hidden.
        if (GuideManager.Instance != null)
        {
            if (!GuideManager.Instance.isGuideComplete())
            {
                UI_top.instance.SettingHelp(false);
                UI_top.instance.SettingMonetaryButton(false);
            }
            else
            {
                UI_top.instance.SettingMonetaryButton(true);
            }
        }

        {
            // Only an explicit isfade of false skips the half-second fade-in.
            var isfade = true;
            if( param != null ) { isfade = param.isfade; }

            if( isfade )
            {
                EffectScreenController.instance.StartFadeIn(0.5f, null);
            }
        }

        // Post-processing is paused and switched off for this screen.
        if (PostProcessEffect.instance != null)
        {
            PostProcessEffect.instance.PostProccessPause();
            PostProcessEffect.instance.PostProccessControl(false);
        }

        if (ui_sectionBgChange == null)
            ui_sectionBgChange = FindObjectOfType<UI_SectionBgChang>();

        ui_sectionBgChange.ChangSectionBG(UiId.UISectionLiveManagement);

        UI_top.instance.SettingProfileBtn(false);
        UI_top.instance.SettingTopLine(false);


        // Lobby characters are hidden so they do not overlap the event scene.
        LobbyManager.instance.SetDisActiveCharacters();

        // The list loads asynchronously. ClosePopUp then returns the view to the list and clears
        // the power total before any row can be opened.
        ShowLiveList();
        ClosePopUp();

        LiveWay.Play(false);

        #region 원상복귀
        // Rebind resets the animator to its defaults before "Ready" fires. This clears any
        // position bools left from an earlier visit.
        if (global_animator != null) {
            global_animator.Rebind();
            global_animator.SetTrigger("Ready");
        }
        #endregion
    }

    protected override void OnDisableUI()
    {
        #region 메뉴 효과음 원상복귀
        // Clip [0] means the menu animation was last played forward, so [1] is set and played to
        // return the menu when the section closes.
        if(menu_sfx.clip == menu_anims[0]) {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }
        #endregion
    }

    /// <summary>
    /// Maps an animation key to its animator bool and sets it true. An unknown key (index -1) or a
    /// missing animator does nothing.
    /// </summary>
    protected void TriggerEvent( string eventKey )
    {
        var idx = eventsKey.FindIndex( x => x == eventKey );
        if( idx != -1 && global_animator != null )
        {
            global_animator.SetBool( eventsValue[ idx ], true );
        }
    }

    /// <summary>
    /// Starts the live-event tutorial guide when the section is first set up.
    /// </summary>
    protected override void OnInit()
    {
        GuideManager.ActiveGuide("GameStart_LiveEvent", null);

    }

    /// <summary>
    /// Back closes the innermost layer first: the team-change popup, then the detail popup. Only
    /// when neither is open does it resume the camera path and leave the section.
    /// </summary>
    public override void OnCancelClick()
    {
        if (team_change_popup.gameObject.activeInHierarchy)
        {
            ClosePopUp2();
            return;
        }

            if (livePopup.gameObject.activeInHierarchy)
        {
            OnClosePopUp();
            return;
        }

        #region 원상복귀
        if (LiveWay != null)
        {
            LiveWay.Play(true);
        }
        #endregion


        base.OnCancelClick();
    }

    protected override void OnUpdate()
    {
        // Both timestamps are turned into local times, so the difference is the time left until
        // the event ends.
        DateTime now_date = TimeUtil.TimestampToLocalDateTime(ClockManager.instance.serverTime);
        DateTime event_date = TimeUtil.TimestampToLocalDateTime(liveToDt);

        TimeSpan d_day = event_date - now_date;
        if (livePopupTime != null && livePopupTime.gameObject.activeInHierarchy)
        {
            // Only the largest non-zero unit is shown, plus the next unit below it. For 1 day 5
            // hours only the day text appears; for 3 hours 20 minutes the hour text is followed by
            // the minute text.
            if (d_day.Days > 0)
            {
                livePopupTime.SetText("Time_day", d_day.Days);
                livePopupTime.text = livePopupTime.text;
            }
            else if (d_day.Hours > 0)
            {
                livePopupTime.SetText("Time_hour", d_day.Hours);
                // SetText replaces the label's text, so the hour part is saved before the minute
                // key overwrites it and is then joined back in front.
                string hour_text = livePopupTime.text;
                livePopupTime.SetText("Time_min", d_day.Minutes);
                livePopupTime.text = hour_text + livePopupTime.text;
            }
            else if (d_day.Minutes > 0)
            {
                livePopupTime.SetText("Time_min", d_day.Minutes);
                string min_text = livePopupTime.text;
                livePopupTime.SetText("Time_sec", d_day.Seconds);
                livePopupTime.text = min_text + livePopupTime.text;
            }
            else if (d_day.Seconds >= 0)
            {
                livePopupTime.SetText("Time_sec", d_day.Seconds);
                livePopupTime.text = livePopupTime.text;
            }
        }
    }

    /// <summary>
    /// Requests the event list for this user. The rows are built from the list held in
    /// GameInstance.liveInfo, not from Res.
    /// </summary>
    public void ShowLiveList()
    {
        P_LiveEventList.Req req = new P_LiveEventList.Req();
        req.user_seq                    = GameInstance.instance.myInfo.user_seq;
        
        NetInterfaceApi.instance.LiveEventList( req, delegate(P_LiveEventList.ResCallback Res)
        {
            if(Res.result != Network.Protocols.ENET_ERRORCODE.EC_OK)
            {
                #region 예외처리 & 통신 에러처리
                MonoBehaviour.print("#network# NetInterfaceApi.instance.P_LiveEventList:" + Res.result);
                // An upgrade error shows a one-button popup that opens the store page when
                // confirmed. Other errors show a generic error popup whose callback does nothing.
                if ( Res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE )
                {
                    Popup.OneButton popup = new Popup.OneButton()
                    {
                        Title = "UI_VersionUpdate ",
                        Message = "Sys_popup_versionUpdate",
                        Monetary = null,
                        FirstBtn_Txt = "UI_Confirm"
                    };
                    popup.Popup( (bool ok) =>
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.liveapp");
                    });
                    PopupManager.Instance.Push(popup);
                }
                else
                {
                    Popup.ErrorCode popupCode = new Popup.ErrorCode()
                    {
                        Error_code = Res.result
                    };
                    popupCode.Popup(delegate (bool ok)
                    {
                        if (ok)
                            return;
                        else
                            return;
                    });
                    PopupManager.Instance.Push(popupCode);
                }
                #endregion
            }
            else
            {
                // The list is sorted in place. Because OnUpdateLiveListEntry reads the same list
                // by index, the sorted order is the order on screen.
                List<LiveEvent> _liveList = GameInstance.instance.liveInfo.live_event_list;
                MissionSort(_liveList);
                scrollView.Init( _liveList.Count,
                                OnUpdateLiveListEntry,
                                OnClickListEntry,
                                null,
                                0
                );
            }
        });
    }

    // 버튼 위치와 동일하게 정렬
    private void MissionSort( List<LiveEvent> p_missionList )
    {
        // live_id에서 입맛에 맞게 'island_000_00' 에서 'idx 2'에 있는 숫자 값으로 정렬
        p_missionList.Sort( delegate( LiveEvent A, LiveEvent B ) {
            // Splits live_id on '_' and compares the third part as a number, so "island_000_12"
            // sorts by 12. An id with fewer than three parts or a non-numeric third part throws.
            return System.Single.Parse( A.live_id.Split( new char[1] { '_' } )[ 2 ] ).CompareTo( System.Single.Parse( B.live_id.Split( new char[ 1 ] { '_' } )[ 2 ] ) );
        });
    }

    /// <summary>
    /// Scroll view callback that binds a recycled row to the event at the same index in the shared,
    /// sorted list.
    /// </summary>
    void OnUpdateLiveListEntry(GameObject target, int index)  // GameObject and ID
    {
        var element = target.GetComponent<UILiveElement>();

        element.SetLiveElement(GameInstance.instance.liveInfo.live_event_list[index]);

        if (element == null)
            return;
    }

    /// <summary>
    /// The position bool is set before the availability check, so the camera moves even for an
    /// event that cannot be played.
    /// </summary>
    public void OnClickListEntry(GameObject go, int index)
    {
        UILiveElement select = go.GetComponent<UILiveElement>();
        cur_element = select;

        TriggerEvent(select._LiveInfo.pos_anim);
        glob_anim_name = select._LiveInfo.pos_anim;

        // An unavailable event shows an error popup. Closing it reloads the list and closes the
        // detail popup, which also clears the animator bools.
        if (select.event_check)
        {
            Popup.ErrorCode popupCode = new Popup.ErrorCode()
            {
                Error_code = ENET_ERRORCODE.EC_LIVEEVENT_IMPOSSIBLE
            };
            popupCode.Popup(delegate (bool ok)
            {
                ShowLiveList();
                OnClosePopUp();
            });
            PopupManager.Instance.Push(popupCode);

        }
        else
        {
            StartCoroutine(GlobAnimCheck(select));
        }
    }

    /// <summary>
    /// Opens the popup only after the selected position animation has played through. If the
    /// animator is already in that state, it first waits for the idle state and then for the state
    /// to be entered again.
    /// </summary>
    private IEnumerator GlobAnimCheck( UILiveElement element )
    {
        if( global_animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Base Layer." + glob_anim_name ) )
        {
            while( !global_animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Base Layer.anim_liveevent_pos_idle" ) )
            {
                yield return null;
            }
        }
        else
        {
            if( global_animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Base Layer.anim_liveevent_pos_idle" ) )
            {

            }
        }

        // normalizedTime >= 1 means one full play of the state has finished. Both conditions must
        // hold in the same frame.
        while( !( global_animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1.0f && global_animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Base Layer." + glob_anim_name ) ) )
        {
            yield return null;
        }

        OnElementSelect( element );
    }

    public void OnElementSelect(UILiveElement element)
    {
        // The list is hidden while the detail popup is open. ClosePopUp shows it again.
        LivelistObj.SetActive(false);

        _curLiveElement = element;
        _curLiveEvent = GameInstance.instance.liveInfo.live_event_list
                .Find(x => x.live_id.Equals(element._LiveInfo.live_id));
        livePopup.SetActive(true);

        liveCharIcon.sprite = Resources.Load<Sprite>(element._LiveInfo.icon_res2);

        // The active deck is the one whose deck_num equals the player's current deck_num.
        Network.Packet.Deck cur_deck = GameInstance.instance.myInfo.my_decks.Find(
            x => x.deck_num.Equals(GameInstance.instance.myInfo.deck_num));

        // A required character must be somewhere in the active deck. If it is missing, the label
        // turns red with the localized name, the background goes gray and live_check becomes
        // "not_char".
        if (!string.IsNullOrEmpty(element._LiveCondInfo.A_character))
        {
            if (!cur_deck.deck_characters.Exists(x => x.char_id.Equals(element._LiveCondInfo.A_character)))
            {
                live_check = "not_char";
                live_popup_yellow_label.gameObject.SetActive(true);

                Data_CharacterInfo cond_char = DataManager.Instance.GetDataTableOnce<Data_CharacterInfo>(x => x.char_id.Equals(element._LiveCondInfo.A_character));

                // The character name is localized through temp_char_name first, so the fail
                // message gets the display text and not the id.
                temp_char_name.SetText(cond_char.char_name);
                live_popup_yellow_label.SetText("live_event_start_fail_01", temp_char_name.text);
                live_popup_yellow_bg.material = UILobby.instance.grayScale;

                live_popup_yellow_label.color = Color.red;
                circle_img.color = Color.red;
            }
            else
            {
                live_check = null;
                live_popup_yellow_label.gameObject.SetActive(false);

                live_popup_yellow_label.SetText("live_event_start_success");
                live_popup_yellow_bg.material = null;

                live_popup_yellow_label.color = Color.green;
                circle_img.color = Color.green;
            }
        }
        else if (!string.IsNullOrEmpty(element._LiveCondInfo.A_element))
        {
            //실행 조건이 특정 속성으로 걸려있는 경우 -> 파티에 해당 속성과 다른 캐릭터가 들어가 있을 때 체크
            foreach (DeckChar deck_characters in cur_deck.deck_characters)
            {
                Data_CharacterInfo data_element = DataManager.Instance.GetDataTableOnce<Data_CharacterInfo>(delegate (Data_CharacterInfo x)
                {
                    return x.char_id.Equals(deck_characters.char_id);
                });
                if (!data_element.element.Equals(element._LiveCondInfo.A_element))
                {
                    live_check = "not_element";
                    live_popup_yellow_label.gameObject.SetActive(true);
                    live_popup_yellow_label.SetText("live_event_start_fail_02", element._LiveCondInfo.A_element);
                    live_popup_yellow_bg.material = UILobby.instance.grayScale;

                    live_popup_yellow_label.color = Color.red;
                    circle_img.color = Color.red;
                    break;
                }
                else
                {
                    live_check = null;
                    live_popup_yellow_label.gameObject.SetActive(false);
                    live_popup_yellow_label.SetText("live_event_start_success");
                    live_popup_yellow_bg.material = null;

                    live_popup_yellow_label.color = Color.green;
                    circle_img.color = Color.green;
                }
            }
        }
        else
        {
            // No entry condition, so the popup shows the success state.
            live_check = null;
            live_popup_yellow_label.gameObject.SetActive(false);
            live_popup_yellow_label.SetText("live_event_start_success");
            live_popup_yellow_bg.material = null;

            live_popup_yellow_label.color = Color.green;
            circle_img.color = Color.green;
        }

        // The opponent's element comes from the first enemy row for this npc_id, so at least one
        // row must exist. Elements other than the three listed leave the previous icon.
        List<Data_EnemyInfo> enemy = DataManager.Instance.GetDataTable<Data_EnemyInfo>(delegate (Data_EnemyInfo x)
        {
            return x.npc_id.Equals(element._LiveInfo.npc_id);
        });
        Data_CharacterInfo dci = DataManager.Instance.GetData<Data_CharacterInfo>(enemy[0].char_id);
        switch (dci.element)
        {
            case "paper":
                liveSynastry.sprite = Resources.Load<Sprite>("Icon/Elements/paper_icon");
                break;
            case "rock":
                liveSynastry.sprite = Resources.Load<Sprite>("Icon/Elements/rock_icon");
                break;
            case "scissor":
                liveSynastry.sprite = Resources.Load<Sprite>("Icon/Elements/scissors_icon");
                break;
        }

        // Only characters with a slot of 0 or more are shown. Index i addresses the portrait
        // arrays and eachForce alike.
        List<Network.Packet.DeckChar> myDeckChar = cur_deck.deck_characters.FindAll(x => x.slot >= 0);
        for (int i = 0; i < myDeckChar.Count; i++)
        {
            CharacterInfo_Summary my_char =
                GameInstance.instance.myInfo.my_characters.Find(x => x.char_id.Equals(myDeckChar[i].char_id));
            Data_CharacterInfo my_dataChar = DataManager.Instance.GetData<Data_CharacterInfo>(my_char.char_id);
            charElementImg[i].sprite = Resources.Load<Sprite>(my_dataChar.res_icon);
            charElementLevel[i].text = "Lv " + my_char.level;

            switch (my_dataChar.element)
            {
                case "paper":
                    charsynastry[i].sprite = Resources.Load<Sprite>("Icon/Elements/paper_icon");
                    break;
                case "rock":
                    charsynastry[i].sprite = Resources.Load<Sprite>("Icon/Elements/rock_icon");
                    break;
                case "scissor":
                    charsynastry[i].sprite = Resources.Load<Sprite>("Icon/Elements/scissors_icon");
                    break;
            }

            // Each member's power is the sum of attack, health, chance and accuracy over base plus
            // equipment stats. For example 100 + 500 + 10 + 20 makes 630, added to the total, and
            // the label is updated after each member.
            CharacterInfo_Detail detail_char = GameUtil.SetMyCharacterDetail(my_char.char_id);
            if (detail_char != null)
            {
                Stat tagetStat;
                GameUtil.CalcCharacterStat(detail_char, out tagetStat);

                Stat equipStat;
                GameUtil.CalcCharacterEquipStat(detail_char, out equipStat);

                Stat sumStat = tagetStat + equipStat;
                eachForce[i] = sumStat.attack
                                            + sumStat.health
                                            + sumStat.chance
                                            + sumStat.accuracy;

                charAllPower += eachForce[i];
                charPerformance.text = charAllPower.ToString("N0");
            }
        }

        livePopupTitle.SetText(element._LiveInfo.live_name);
        // The required performance shows green when the team total meets or exceeds it and red
        // when it falls short.
        if (element._LiveInfo.performance <= charAllPower)
        {
            livePopupPerformance.text = "<color=#00FF17>" + element._LiveInfo.performance.ToString("N0") + "</color>";
        }
        else
        {
            livePopupPerformance.text = "<color=#FF0025>" + element._LiveInfo.performance.ToString("N0") + "</color>";
        }

        // The win-condition text and the three notice strings are combined into the mission text.
        string[] m_type = GameUtil.GetWinConditionDesc(element._LiveInfo.win_cond_id);

        string[] live_notices = { element._LiveInfo.desc_event_popup_01, element._LiveInfo.desc_event_popup_02, element._LiveInfo.desc_event_popup_03 };

        //미션 알림 문구 출력
        liveMission.SetCustomText(GameUtil.GetLiveNotices(live_notices, m_type));

        // From here on, OnUpdate counts down to this event's end time.
        liveToDt = _curLiveEvent.to_dt;

        // Counts the reward slots that have an item id. Slots below this count are filled from
        // rwd_1, rwd_2 and rwd_3 in that order.
        int count = 0;
        if (!string.IsNullOrEmpty(element._LiveInfo.rwd_1_item_id))
            count++;
        if (!string.IsNullOrEmpty(element._LiveInfo.rwd_2_item_id))
            count++;
        if (!string.IsNullOrEmpty(element._LiveInfo.rwd_3_item_id))
            count++;

        // rwdElement and rwd_enable_obj are parallel. The switch fills only indices 0 to 2, and
        // unused slots stay visible with their enabled marker hidden.
        for (int i = 0; i < rwdElement.Length; i++)
        {
            Reward myReward = null;
            if (i < count)
            {
                rwdElement[i].gameObject.SetActive(true);
                rwd_enable_obj[i].SetActive(true);

                switch (i)
                {
                    case 0:
                        myReward = new Reward(element._LiveInfo.rwd_1_ctg, element._LiveInfo.rwd_1_parts, element._LiveInfo.rwd_1_qty, element._LiveInfo.rwd_1_item_id);
                        rwdElement[i].Setup(myReward);
                        break;
                    case 1:
                        myReward = new Reward(element._LiveInfo.rwd_2_ctg, element._LiveInfo.rwd_2_parts, element._LiveInfo.rwd_2_qty, element._LiveInfo.rwd_2_item_id);
                        rwdElement[i].Setup(myReward);
                        break;
                    case 2:
                        myReward = new Reward(element._LiveInfo.rwd_3_ctg, element._LiveInfo.rwd_3_parts, element._LiveInfo.rwd_3_qty, element._LiveInfo.rwd_3_item_id);
                        rwdElement[i].Setup(myReward);
                        break;
                }
            }
            else
            {
                rwdElement[i].gameObject.SetActive(true);
                rwd_enable_obj[i].SetActive(false);
            }
        }

        // Each cash ticket already bought adds 90% of the base price, truncated to an int. With a
        // base of 100 and 2 tickets bought: 100 + (int)(100 × 0.9 × 2) = 280.
        cash_price = _curLiveElement._LiveInfo.cash_price_base + (int)(_curLiveElement._LiveInfo.cash_price_base * 0.9 * _curLiveEvent.buy_cash_ticket_count);

        switch (live_check)
        {
            // Both failed conditions lock the entry button: lock icon shown, price and label
            // hidden, gray material applied.
            case "not_char":
                live_lock_img.gameObject.SetActive(true);
                liveShowCash.SetActive(false);
                live_entrance_btn.enabled = false;
                liveEnteranceText.gameObject.SetActive(false);
                live_entrance_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
                break;
            case "not_element":
                live_lock_img.gameObject.SetActive(true);
                liveShowCash.SetActive(false);
                live_entrance_btn.enabled = false;
                liveEnteranceText.gameObject.SetActive(false);
                live_entrance_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
                break;
            case null:
                live_lock_img.gameObject.SetActive(false);
                live_entrance_btn.enabled = true;
                liveEnteranceText.gameObject.SetActive(true);
                live_entrance_btn.GetComponent<Image>().material = null;

                // Free entries come first. The label shows how many are left out of the maximum,
                // so a maximum of 3 with 1 used reads "( 2 / 3 )".
                if (_curLiveEvent.cur_free_success_count < _curLiveEvent.max_free_ticket_count)
                {
                    liveShowCash.SetActive(false);
                    liveEnteranceText.SetText("UI_content_start");
                    liveEnteranceText.text = liveEnteranceText.text + " ( " + (_curLiveEvent.max_free_ticket_count - _curLiveEvent.cur_free_success_count) + " / " + _curLiveEvent.max_free_ticket_count + " )";
                }
                else
                {
                    // More cash tickets bought than used means an entry is already paid for, so
                    // the price is hidden. Otherwise the price box appears.
                    if (_curLiveEvent.buy_cash_ticket_count > _curLiveEvent.cur_cash_success_count)
                    {
                        liveShowCash.SetActive(false);
                    }
                    else
                    {
                        liveShowCash.SetActive(true);
                    }
                    livePopupPrice.text = cash_price.ToString();
                    liveEnteranceText.SetText("UI_content_start");
                    liveEnteranceText.text = liveEnteranceText.text + " ( " + (_curLiveEvent.max_cash_ticket_count - _curLiveEvent.cur_cash_success_count) + " / " + _curLiveEvent.max_cash_ticket_count + " )";
                }
                break;
        }
    }

    /// <summary>
    /// Closes only the team-change popup and clears the power total and position bools. After a
    /// deck change, OnElementSelect then sums the power again from zero.
    /// </summary>
    public void ClosePopUp2()
    {
        team_change_popup.gameObject.SetActive(false);

        charAllPower = 0.0f;
        ClearAnimation();
    }

    /// <summary>
    /// Returns to the list view and clears the power total, but leaves the animator bools set.
    /// </summary>
    public void ClosePopUp()
    {
        LivelistObj.SetActive(true);
        livePopup.SetActive(false);
        team_change_popup.gameObject.SetActive(false);

        charAllPower = 0.0f;
    }

    /// <summary>
    /// Like ClosePopUp, and also clears the position bools so the camera leaves the selected spot.
    /// </summary>
    public void OnClosePopUp()
    {
        ClosePopUp();
        ClearAnimation();
    }

    /// <summary>
    /// Enters for free while cur_free_success_count is below max_free_ticket_count, and otherwise
    /// goes to LiveCashEnter. A successful reply hands off to GameManager to start the event.
    /// </summary>
    public void OnLiveToInGame()
    {
        if (_curLiveEvent.cur_free_success_count < _curLiveEvent.max_free_ticket_count)
        {
            P_LiveEventEnter.Req _LiveEnterReq = new P_LiveEventEnter.Req();
            _LiveEnterReq.live_id = _curLiveElement._LiveInfo.live_id;
            _LiveEnterReq.user_seq = GameInstance.instance.myInfo.user_seq;
            NetInterfaceApi.instance.LiveEventEnter(_LiveEnterReq,
                delegate (P_LiveEventEnter.ResCallback res)
                {
                    if (res.result != Network.Protocols.ENET_ERRORCODE.EC_OK)
                    {
                        #region 예외처리 & 통신 에러처리
                        MonoBehaviour.print("#network# NetInterfaceApi.instance.P_LiveEventEnter:" + res.result);
                        if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            Popup.OneButton popup = new Popup.OneButton()
                            {
                                Title = "UI_VersionUpdate ",
                                Message = "Sys_popup_versionUpdate",
                                Monetary = null,
                                FirstBtn_Txt = "UI_Confirm"
                            };
                            popup.Popup((bool ok) =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.liveapp");
                            });
                            PopupManager.Instance.Push(popup);
                        }
                        else
                        {
                            Popup.ErrorCode popupCode = new Popup.ErrorCode()
                            {
                                Error_code = res.result
                            };
                            popupCode.Popup(delegate (bool ok)
                            {
                                // An "impossible" result reloads the list and closes the popup
                                // once the error popup is dismissed.
                                if (res.result == Network.Protocols.ENET_ERRORCODE.EC_LIVEEVENT_IMPOSSIBLE)
                                {
                                    ShowLiveList();
                                    OnClosePopUp();
                                }
                                if (ok)
                                    return;
                                else
                                    return;
                            });
                            PopupManager.Instance.Push(popupCode);
                        }
                        #endregion
                    }
                    else
                    {
                        GameManager.instance.GoLiveEvent(_LiveEnterReq.live_id, false);
                    }
                });
        }
        else
        {
            LiveCashEnter();
        }
    }

    /// <summary>
    /// Takes the cash path and compares held cash (amount + buy_amount) against cash_price. With
    /// enough cash and an unused paid ticket it enters at once. With enough cash and no such ticket
    /// it asks to confirm the purchase first. Without enough cash it shows a shortage popup.
    /// </summary>
    public void LiveCashEnter()
    {
        MonetaryBase moneys = GameInstance.instance.myInfo.my_monetarys.Find(
            x => x.ctg.Equals("cash"));

        if ( moneys.amount + moneys.buy_amount >= cash_price)
        {
            if (_curLiveEvent.buy_cash_ticket_count > _curLiveEvent.cur_cash_success_count)
            {
                P_LiveEventEnter.Req _LiveEnterReq = new P_LiveEventEnter.Req();
                _LiveEnterReq.live_id = _curLiveElement._LiveInfo.live_id;
                _LiveEnterReq.user_seq = GameInstance.instance.myInfo.user_seq;
                NetInterfaceApi.instance.LiveEventEnter(_LiveEnterReq,
                    delegate (P_LiveEventEnter.ResCallback res)
                    {
                        if (res.result != Network.Protocols.ENET_ERRORCODE.EC_OK)
                        {
                            #region 예외처리 & 통신 에러처리
                            MonoBehaviour.print("#network# NetInterfaceApi.instance.P_LiveEventEnter:" + res.result);
                            if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                Popup.OneButton popup = new Popup.OneButton()
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm"
                                };
                                popup.Popup((bool ok) =>
                                {
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.liveapp");
                                });
                                PopupManager.Instance.Push(popup);
                            }
                            else
                            {
                                // The error popup's shortfall and gauge use UI_top's totalCash
                                // rather than the monetary entry checked above.
                                Popup.ErrorCode popupCode = new Popup.ErrorCode()
                                {
                                    Error_code = res.result,
                                    Cur_ui = UiId.UISectionLiveManagement,
                                    Message = "Sys_popup_Lackmoney",
                                    S_First_Param = (cash_price - UI_top.instance.totalCash).ToString(),
                                    S_Second_Param = "cash_name",
                                    Gage_MaxValue = cash_price,
                                    Gage_Value = UI_top.instance.totalCash,
                                    Qty = UI_top.instance.totalCash + " / " + cash_price,
                                    Monetary_Sprite = SettingResources.rewardMonetary_cash,
                                    MonetaryKind = "cash",
                                };
                                popupCode.Popup(delegate (bool ok)
                                {
                                    if (ok)
                                        return;
                                    else
                                        return;
                                });
                                PopupManager.Instance.Push(popupCode);
                            }
                            #endregion
                        }
                        else
                        {
                            GameManager.instance.GoLiveEvent(_LiveEnterReq.live_id, false);
                        }
                    });
            }
            else
            {
                // Asks to confirm the purchase before entering. It shows the price and the cash
                // entries left as "(remaining/max)", and sends the entry request only on confirm.
                Popup.EnterLive popup = new Popup.EnterLive();
                popup.Message = "Liveevent_Buy_Enter";
                popup.Price = cash_price.ToString("N0");
                popup.FirstBtn_Txt = "UI_content_start";
                popup.EnterCount_Txt = "(" + (_curLiveEvent.max_cash_ticket_count - _curLiveEvent.cur_cash_success_count) + "/" + _curLiveEvent.max_cash_ticket_count + ")";
                popup.SecondBtn_Txt = "UI_Cancel";
                popup.Popup(delegate (bool ok)
                {
                    if (ok)
                    {
                            P_LiveEventEnter.Req _LiveEnterReq = new P_LiveEventEnter.Req();
                            _LiveEnterReq.live_id = _curLiveElement._LiveInfo.live_id;
                            _LiveEnterReq.user_seq = GameInstance.instance.myInfo.user_seq;
                            NetInterfaceApi.instance.LiveEventEnter(_LiveEnterReq,
                                delegate (P_LiveEventEnter.ResCallback res)
                                {
                                    if (res.result != Network.Protocols.ENET_ERRORCODE.EC_OK)
                                    {
                                        #region 예외처리 & 통신 에러처리
                                        MonoBehaviour.print("#network# NetInterfaceApi.instance.P_LiveEventEnter:" + res.result);
                                        if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                                        {
                                            Popup.OneButton update_popup = new Popup.OneButton()
                                            {
                                                Title = "UI_VersionUpdate ",
                                                Message = "Sys_popup_versionUpdate",
                                                Monetary = null,
                                                FirstBtn_Txt = "UI_Confirm"
                                            };
                                            update_popup.Popup((bool ok1) =>
                                            {
                                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.liveapp");
                                            });
                                            PopupManager.Instance.Push(update_popup);
                                        }
                                        else
                                        {
                                            Popup.ErrorCode popupCode = new Popup.ErrorCode()
                                            {
                                                Error_code = res.result,
                                                Cur_ui = UiId.UISectionLiveManagement,
                                                Message = "Sys_popup_Lackmoney",
                                                S_First_Param = (cash_price - UI_top.instance.totalCash).ToString(),
                                                S_Second_Param = "cash_name",
                                                Gage_MaxValue = cash_price,
                                                Gage_Value = UI_top.instance.totalCash,
                                                Qty = UI_top.instance.totalCash + " / " + cash_price,
                                                Monetary_Sprite = SettingResources.rewardMonetary_cash,
                                                MonetaryKind = "cash"
                                            };
                                            popupCode.Popup(delegate (bool ok_1)
                                            {
                                                if (ok_1)
                                                    return;
                                                else
                                                    return;
                                            });
                                            PopupManager.Instance.Push(popupCode);
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        GameManager.instance.GoLiveEvent(_LiveEnterReq.live_id, false);
                                    }
                                });
                        }
                    else
                    {
                        return;
                    }
                });
                PopupManager.Instance.Push(popup);
            }
        }
        else
        {
            // Shortage popup. With a price of 280 and 200 held, it shows a shortfall of "80" and a
            // quantity of "200 / 280".
            Popup.ShortageMonetary popup = new Popup.ShortageMonetary();
            popup.Title = "Sys_popup_Lackmoney_title";
            popup.Title_Param = "cash_name";
            popup.Message = "Sys_popup_Lackmoney";
            popup.S_First_Param = (cash_price - (moneys.amount + moneys.buy_amount)).ToString();
            popup.S_Second_Param = "cash_name";
            popup.Gage_MaxValue = cash_price;
            popup.Gage_Value = moneys.amount + moneys.buy_amount;
            popup.Qty = (moneys.amount + moneys.buy_amount) + " / " + cash_price;
            popup.FirstBtn_Txt = "UI_Confirm";
            popup.SecondBtn_Txt = "UI_gotoShop";
            popup.Monetary_Sprite = SettingResources.rewardMonetary_cash;
            popup.MonetaryKind = "cash";

            popup.Popup(delegate (bool ok)
            {
                if (ok)
                    return;
                else
                    return;
            });
            PopupManager.Instance.Push(popup);
        }
    }

    public void OnClickTeamChange()
    {
        team_change_popup.SetActive(true);
        SettingTeamChangeUI();
    }

    /// <summary>
    /// Fills one row per deck from my_decks[d], so my_decks must have at least as many entries as
    /// setting_change_deck.
    /// </summary>
    void SettingTeamChangeUI()
    {
        for (int d = 0; d < setting_change_deck.Count; d++)
        {
            List<DeckChar> cur_deck = GameInstance.instance.myInfo.my_decks[d].deck_characters;

            // deck_num counts from 1 and rows from 0, so with deck_num 2 the row at index 1 is the
            // current deck. Its button is grayed out and disabled.
            if ((GameInstance.instance.myInfo.deck_num - 1).Equals(d))
            {
                setting_change_deck[d].team_change_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
                setting_change_deck[d].team_change_btn.enabled = false;
            }
            else
            {
                setting_change_deck[d].team_change_btn.GetComponent<Image>().material = null;
                setting_change_deck[d].team_change_btn.enabled = true;
            }

            // The icon, element and level for each deck character go into the slots at that
            // character's position in deck_characters.
            for (int i = 0; i < cur_deck.Count; i++)
            {
                Data_CharacterInfo cur_deck_char = DataManager.Instance.GetDataTableOnce<Data_CharacterInfo>(delegate (Data_CharacterInfo x)
                {
                    return x.char_id.Equals(cur_deck[i].char_id);
                });

                setting_change_deck[d].icon[i].sprite = Resources.Load<Sprite>(cur_deck_char.res_icon);
                switch (cur_deck_char.element)
                {
                    case "paper":
                        setting_change_deck[d].synastry[i].sprite = Resources.Load<Sprite>("Icon/Elements/paper_icon");
                        break;
                    case "rock":
                        setting_change_deck[d].synastry[i].sprite = Resources.Load<Sprite>("Icon/Elements/rock_icon");
                        break;
                    case "scissor":
                        setting_change_deck[d].synastry[i].sprite = Resources.Load<Sprite>("Icon/Elements/scissors_icon");
                        break;
                }
                CharacterInfo_Summary cur_deck_char_info = GameInstance.instance.myInfo.my_characters.Find(delegate (CharacterInfo_Summary x)
                {
                    return x.char_id.Equals(cur_deck[i].char_id);
                });
                setting_change_deck[d].level[i].text = "Lv " + cur_deck_char_info.level;
            }
        }
    }

    /// <summary>
    /// Asks the server to switch the active deck. On success it closes the team popup and rebuilds
    /// the detail popup for cur_element, so the condition checks and power use the deck data again.
    /// </summary>
    public void OnClickDeckChange(int deck_num)
    {
        P_TeamChange.Req req = new P_TeamChange.Req();
        req.user_seq = GameInstance.instance.myInfo.user_seq;
        req.deck_num = deck_num;
        NetInterfaceApi.instance.TeamChange(req, delegate (P_TeamChange.ResCallback Res)
        {
            if(Res.result != Network.Protocols.ENET_ERRORCODE.EC_OK)
            {
                #region 예외처리 & 통신 에러처리
                MonoBehaviour.print("#network# NetInterfaceApi.instance.TeamChange:" + Res.result);
                if ( Res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE )
                {
                    Popup.OneButton popup = new Popup.OneButton()
                    {
                        Title = "UI_VersionUpdate ",
                        Message = "Sys_popup_versionUpdate",
                        Monetary = null,
                        FirstBtn_Txt = "UI_Confirm"
                    };
                    popup.Popup( (bool ok) =>
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.liveapp");
                    });
                    PopupManager.Instance.Push(popup);
                }
                else
                {
                    Popup.ErrorCode popupCode = new Popup.ErrorCode()
                    {
                        Error_code = Res.result
                    };
                    popupCode.Popup(delegate (bool ok)
                    {
                        if (ok)
                            return;
                        else
                            return;
                    });
                    PopupManager.Instance.Push(popupCode);
                }
                #endregion
            }
            else
            {
                ClosePopUp2();
                OnElementSelect(cur_element);
            }
        });
    }

    /// <summary>
    /// Hides the team-change popup without resetting the power total or the animator bools.
    /// </summary>
    public void OnClickTeamChangeBlur()
    {
        team_change_popup.SetActive(false);
    }

    /// <summary>
    /// Fades out, closes this section without a result and opens team management. If that screen
    /// returns a char_id, character management opens for it.
    /// </summary>
    public void OnClickCharSection()
    {
        EffectScreenController.instance.StartFadeOut(.5f, delegate()
        {
            NoResultClose();
            UIManager.instance.ActiveUi( UiId.UISectionTeamManagement )
                .SetResultCb( ( UISectionTeamUiResult r ) =>
                {
                    if( !string.IsNullOrEmpty( r.char_id ) )
                    {
                        UIManager.instance.ActiveUi( UiId.UISectionCharacterManagement, new UISectionCharUiParam( r.char_id, r.ci, r.char_info ) );
                    }
                } );
        });
    }

    /// <summary>
    /// Closes this section without a result and opens the shop.
    /// </summary>
    public void OnClickShopSection()
    {
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionShopManagement);
    }

    /// <summary>
    /// Closes this section without a result and opens the social section.
    /// </summary>
    public void OnClickSocialSection()
    {
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionSocialManagement);
    }

    public void OnClickTimelineSection()
    {
    }

    public void OnClickPetSection()
    {
    }

    /// <summary>
    /// Switches the menu animation clip between its two states. Clip [1] switches to [0] and plays
    /// it; otherwise [1] is set and played.
    /// </summary>
    public void OnClickMenuBtn()
    {
        #region 메뉴 버튼(섹션 이동) 효과음 추가
        if (menu_sfx.clip == menu_anims[1])
        {
            menu_sfx.clip = menu_anims[0];
            menu_sfx.GetComponent<Animation>().Play();
        }
        else
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }
        #endregion
    }
    /// <summary>
    /// After the fade-out it closes the section, resumes the camera path and opens the main
    /// section.
    /// </summary>
    public void OnClickLobbyBtn()
    {
        EffectScreenController.instance.StartFadeOut(.5f, delegate()
        {
            NoResultClose();

            #region 원상복귀
            if(LiveWay != null)
            {
                LiveWay.Play(true);
            }
            #endregion

            UIManager.instance.ActiveUi(UiId.UISectionMainManagement);
        });
    }


    /// <summary>
    /// Sets every position bool false, undoing whatever TriggerEvent set.
    /// </summary>
    private void ClearAnimation()
    {
        if( global_animator != null )
        {
            eventsValue.ForEach( x => global_animator.SetBool( x, false ) );
        }
    }
}
