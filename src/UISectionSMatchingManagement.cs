/*
 * Runs the pre-match screen of a league match: it shows the local player's equipped characters and
 * profile, asks the owner to start matching, then reveals the matched opponent. OnInit hides the
 * labels and fills the local side from the parameter. StartMatching checks the season end and
 * hands a "matching" result to the registered callback. MatchingProcess sends the league-start
 * request; on success it waits four seconds, locks the buttons, fills the enemy labels and runs
 * CompSfxActive, whose effect events reveal the enemy frames and then invoke the caller's action.
 * The home and menu buttons are enabled and disabled across OnEnableUI, StartMatching and the
 * error path, depending on whether the guide is complete.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Network;
using Network.Packet;
using Network.Protocols;

/// <summary>
/// Parameter object for this section; OnInit casts the section's stored parameter to this type to
/// read the local player's info.
/// </summary>
public class UISectioSMatchingUiParam : UiParam
{
    public CommonPlayerInfo myPlayerInfo;

    public UISectioSMatchingUiParam(
        CommonPlayerInfo myPlayerInfo)
    {
        this.myPlayerInfo = myPlayerInfo;
    }
}

public class UISectionSMatchingManagement : UISectionBaseT<UISectioSMatchingUiParam>
{
    /// <summary>
    /// Cached background switcher, found lazily in OnEnableUI and reused once found.
    /// </summary>
    private UI_SectionBgChang ui_sectionBgChange;

    public GameObject matchingWaitingObject;
    public Image matchingBtn;
    public Image backBtn;

    [Header("myInfo")]
    public GameObject[] livePlayerInfo;
    public Text myPlayerName;
    public Text myPlayer_fan;
    public Text myPlayer_atk;
    public Image myPlayer_tier;
    public MultiLanguageLabel myPlayer_ClubName;
    public Image myPlayer_ClubIcon;

    [Header("enemy")]
    public Text enemyName;
    public Text enemy_fan;
    public Text enemy_atk;
    public Image enemy_tier;
    public MultiLanguageLabel enemy_ClubName;
    public Image enemy_ClubIcon;

    [Header("mapName")]
    public Text staduim_Name;

    [Header("global_button")]
    public UICustomButton home_btn;

    public UICustomButton menu_btn;

    /// <summary>
    /// Menu open/close animation. Clip 0 of menu_anims is treated as the open state and clip 1 as
    /// the closed state, so the array needs at least two entries.
    /// </summary>
    public Animation menu_sfx;
    public AnimationClip[] menu_anims;

    /// <summary>
    /// Button id placed in the result so the owner of the result callback can tell that matching
    /// was requested.
    /// </summary>
    public string start_matching = "matching";

    protected override void OnInit()
    {
        base.OnInit();

        // Hidden labels are shown again only by SetInfo, so ClearScreen must run before the player
        // info is filled in below.
        Clear();

        ClearScreen();

        // Makes the matching and back buttons interactable again, in case an earlier match left
        // them locked.
        Lock(false);


        // Assumes the section was opened with a UISectioSMatchingUiParam; with any other parameter
        // type the cast yields null and the next line throws.
        var param = _uiParamBase as UISectioSMatchingUiParam;
        if (param.myPlayerInfo != null)
        {
            for (var i = 0; i < livePlayerInfo.Length; i++)
            {
                // Find returns null when no character sits in slot i, and SettingFrame then leaves
                // that frame untouched.
                var charInfo = param.myPlayerInfo.equip_characters.Find(x => x.slot == i);
                SettingFrame(charInfo, livePlayerInfo[i]);
            }

            if(staduim_Name != null)
            {
                // The stadium name comes from two lookups: the level row matching the player's
                // level gives a map_id, and the map row with that id gives the translated map_name
                // key. If either table has no match, the text keeps its previous value.
                var level_id = DataManager.Instance.GetDataTable<Data_Player_LevelInfo>(x => x.current_level == param.myPlayerInfo.level);
                if(level_id.Count > 0)
                {
                    var map_info = level_id[0].map_id;

                    var map_Info = DataManager.Instance.GetDataTable<Data_MapInfo>(x => x.map_id == map_info);
                    if(map_Info.Count > 0)
                    {
                        staduim_Name.text = DataManager.Instance.TranslateKeyArgs(Singleton<GameManager>.instance.language, UI_TEXT_TYPE.OBJECT, map_Info[0].map_name);

                    }
                }
            }

            SetInfo(myPlayerName, myPlayer_fan, myPlayer_atk, myPlayer_tier, myPlayer_ClubName, myPlayer_ClubIcon, param.myPlayerInfo);
        }
    }

    /// <summary>
    /// Navigation buttons start enabled and are turned off again only while the guide is
    /// incomplete. The screen fade-in starts after a 0.5 second delay and lasts 0.5 seconds.
    /// </summary>
    protected override void OnEnableUI()
    {
        home_btn.enabled = true;
        menu_btn.enabled = true;
        if (GuideManager.Instance != null)
        {
            if(GuideManager.Instance.isGuideComplete() == false)
            {
                UI_top.instance.SettingHelp(false);
                UI_top.instance.SettingMonetaryButton(false);
                home_btn.enabled = false;
                menu_btn.enabled = false;
            }
            else
            {
                UI_top.instance.SettingMonetaryButton(true);
            }
        }
        CoroutineUtil.WaitForSeconds(this, 0.5f, () =>
        {
            EffectScreenController.instance.StartFadeIn(0.5f, null);
        });

        if (PostProcessEffect.instance != null)
        {
            PostProcessEffect.instance.PostProccessPause();
            PostProcessEffect.instance.PostProccessControl(false);
        }
        if (LobbyManager.instance != null)
        {
            LobbyManager.instance.SetDisActiveCharacters();
        }

        // FindObjectOfType is a scene-wide search, so its result is cached and the search repeats
        // only while nothing has been found.
        if (ui_sectionBgChange == null)
        {
            ui_sectionBgChange = FindObjectOfType<UI_SectionBgChang>();
        }

        if(ui_sectionBgChange != null)
        {
            ui_sectionBgChange.ChangSectionBG(UiId.UISectionSMatchingManagement);
        }

        if (UI_top.instance != null)
            UI_top.instance.SettingProfileBtn(false);

        if (UI_top.instance != null)
            UI_top.instance.SettingTopLine(false);
    }

    /// <summary>
    /// Hides the player and enemy labels until SetInfo fills them. enemy_fan is blanked instead of
    /// hidden, so its object stays active. Club name and icon widgets are not touched.
    /// </summary>
    public void ClearScreen()
    {
        if (myPlayerName != null)
        {
            myPlayerName.gameObject.SetActive(false);
        }
        if (myPlayer_fan != null)
        {
            myPlayer_fan.gameObject.SetActive(false);
        }
        if (myPlayer_atk != null)
        {
            myPlayer_atk.gameObject.SetActive(false);
        }
        if (myPlayer_tier != null)
        {
            myPlayer_tier.gameObject.SetActive(false);
        }

        if (enemyName != null)
        {
            enemyName.gameObject.SetActive(false);
        }
        if (enemy_fan != null)
        {
            enemy_fan.text = string.Empty;
        }
        if (enemy_atk != null)
        {
            enemy_atk.gameObject.SetActive(false);
        }
        if (enemy_tier != null)
        {
            enemy_tier.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing unless a result callback is registered. Once the season end time is at or
    /// before the server time, matching is refused; the popup explaining this appears only after
    /// the guide is complete, so during the guide the click has no visible effect.
    /// </summary>
    public void StartMatching()
    {
        if (_resultCbD != null)
        {
            if (Singleton<GameInstance>.instance.season_end_time <= ClockManager.instance.serverTime)
            {
                if (GuideManager.Instance.isGuideComplete())
                {
                    Popup.OneButton popup = new Popup.OneButton
                    {
                        Title = "UI_SeasoncheckPopup",
                        Message = "Sys_popup_rankingFail",
                        Monetary = null,
                        FirstBtn_Txt = "UI_Confirm"
                    };
                    popup.Popup((bool ok) =>
                    {
                    });
                    PopupManager.Instance.Push(popup);
                }
            }
            else
            {
                // Navigation is disabled and the waiting UI shown before the callback runs; the
                // matching flow turns them back on or off when the server answers.
                UI_top.instance.SettingMonetaryButton(false);
                home_btn.enabled = false;
                menu_btn.enabled = false;
                NetUiUtil.ShowWaitingUI(GameDefine.LEAGUE_START_DELAY);
                uiResult.btId = start_matching;
                uiResult.uiCtrl = this;
                _resultCbD.DynamicInvoke(uiResult);
            }
        }

    }

    /// <summary>
    /// The default argument locks the buttons. Lock() blocks both the matching and back buttons,
    /// and Lock(false) releases them; an Image without a UICustomButton is skipped.
    /// </summary>
    public void Lock(bool block = true)
    {
        if (matchingBtn != null)
        {
            UICustomButton btn = matchingBtn.GetComponent<UICustomButton>();
            if (btn != null)
            {
                btn.interactable = block == false;
            }
        }

        if (backBtn != null)
        {
            UICustomButton btn = backBtn.GetComponent<UICustomButton>();
            if (btn != null)
            {
                btn.interactable = block == false;
            }
        }
    }

    /// <summary>
    /// Static so it can fill either the local or the enemy widgets; each null widget is skipped,
    /// and each filled one is re-activated. Fan shows exp and atk shows the player's computed power
    /// truncated to int, both wrapped in parentheses. The tier icon comes from the level table row
    /// for the player's level. club_summary must be non-null whenever a club widget is given.
    /// </summary>
    public static void SetInfo(Text playerName, Text playerFan, Text playerAtk, Image playerTier, MultiLanguageLabel clubName, Image clubIcon, CommonPlayerInfo playerInfo)
    {
        if (playerName != null)
        {
            playerName.gameObject.SetActive(true);
            playerName.text = playerInfo.nick;
        }
        if (playerFan != null)
        {
            playerFan.gameObject.SetActive(true);
            playerFan.text = "(" + GameUtil.Number(playerInfo.exp) + ")";
        }
        if (playerAtk != null)
        {
            playerAtk.gameObject.SetActive(true);
            int atk = (int)GameUtil.CaculatePower(playerInfo);
            playerAtk.text = "(" + GameUtil.Number(atk) + ")";
        }
        if (playerTier != null)
        {
            playerTier.gameObject.SetActive(true);
            List<Data_Player_LevelInfo> data = DataManager.Instance.GetDataTable<Data_Player_LevelInfo>(x => x.current_level == playerInfo.level);
            if (data.Count > 0)
            {
                playerTier.sprite = ResourceManager.Load<Sprite>(data[0].icon_res);
            }
        }
        if (clubName != null)
        {
            if (string.IsNullOrEmpty(playerInfo.club_summary.club_nick) == false)
            {
                clubName.SetText(playerInfo.club_summary.club_nick);
            }
            else
            {
                // With no club nick, the label is set to this key instead of a club name.
                clubName.SetText("UI_Clan_non_participant");
            }
        }
        // The icon is replaced only for players in a club, so a player without one keeps whatever
        // sprite the widget already had.
        if (clubIcon != null && string.IsNullOrEmpty(playerInfo.club_summary.club_nick) == false)
        {
            var icon = DataManager.Instance.GetDataTableOnce<Data_Club_IconInfo>(x => x.club_icon_id.Equals(playerInfo.club_summary.club_icon_id));
            if (icon != null)
            {
                clubIcon.sprite = ResourceManager.Load<Sprite>(icon.icon_res);
            }
        }
    }

    public void EnemySetInfo(CommonPlayerInfo enemy_playerInfo)
    {
        SetInfo(enemyName, enemy_fan, enemy_atk, enemy_tier, enemy_ClubName, enemy_ClubIcon, enemy_playerInfo);
    }

    /// <summary>
    /// Shows or hides the frame's "spRare" child; when showing it, its animation is rewound and
    /// played forward so the reveal starts from the beginning.
    /// </summary>
    public static void SetFrameActive(GameObject go, bool active)
    {
        if (go != null)
        {
            var NRare = go.transform.Find("spRare");
            if (NRare != null)
                NRare.gameObject.SetActive(active);

            if (active && NRare != null)
            {
                var anim = NRare.GetComponent<Animation>();
                if (anim != null)
                {
                    AnimUtil.SetPositionToBegin(anim, true);
                    AnimUtil.PlayAnimForward(anim, 1f);
                }
            }
        }
    }

    /// <summary>
    /// Fills a character frame from the character table: portrait sprite, level text and element
    /// icon, each only if its child path exists and carries the matching component. A null charinfo
    /// does nothing, and the first table row for the char_id is used. For example, level 12 shows
    /// "Lv 12".
    /// </summary>
    public static void SettingFrame(CharacterInfo_Detail charinfo, GameObject go)
    {
        if (charinfo != null)
        {
            var item = DataManager.Instance.GetDataTable<Data_CharacterInfo>(x => x.char_id.Equals(charinfo.char_id));

            Data_CharacterInfo char_info = item[0];

            if (char_info != null)
            {
                var icon = go.transform.Find("spRare/spGradeBG/maskingCheck/spIcon");
                // Comparing a component with true uses Unity's object-to-bool conversion, so this
                // only tests that an Image is attached.
                if (icon != null && icon.GetComponent<Image>() == true)
                {
                    icon.gameObject.SetActive(true);
                    var icon2 = icon.GetComponent<Image>();
                    icon2.sprite = ResourceManager.Load<Sprite>(char_info.res_icon);
                }

                var level = go.transform.Find("spLevel/Level_txt");
                if (level != null && level.GetComponent<Text>() == true)
                {
                    // The parent "spLevel" object is activated, not just the text, so the whole
                    // level badge becomes visible.
                    level.parent.gameObject.SetActive(true);
                    var level_t = level.GetComponent<Text>();
                    level_t.text = "Lv " + charinfo.level;
                }

                var element = go.transform.Find("lbsynastry");
                if (element != null && element.GetComponent<Image>() == true)
                {
                    element.gameObject.SetActive(true);
                    var lbelem = element.GetComponent<Image>();
                    // Only the three element strings below map to icons; any other value leaves
                    // the previous sprite in place.
                    switch (char_info.element)
                    {
                        case "paper":
                            lbelem.sprite = Resources.Load<Sprite>("Icon/Elements/paper_icon");
                            break;
                        case "rock":
                            lbelem.sprite = Resources.Load<Sprite>("Icon/Elements/rock_icon");
                            break;
                        case "scissor":
                            lbelem.sprite = Resources.Load<Sprite>("Icon/Elements/scissors_icon");
                            break;
                        default:

                            break;
                    }
                }

            }
        }
    }

    /// <summary>
    /// If the menu is open (clip 0) when the section is disabled, the closing clip is played so the
    /// menu does not stay open.
    /// </summary>
    protected override void OnDisableUI()
    {
        if(menu_sfx.clip == menu_anims[0])
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }
    }

    public override void OnCancelClick()
    {
        base.OnCancelClick();
    }

    public void MatchingProcess(Action<CommonPlayerInfo> action, bool isTutorial = false) // 매칭 시작
    {
        CommonPlayerInfo leaguePlayerInfo = null;
        if (NetInterfaceApi.instance != null) // 매치 정보 가져오기
        {
            var msg = new P_StartLeague.Req()
            {
                user_seq = Singleton<GameInstance>.instance.myInfo.user_seq,
                isTutorial = isTutorial
            };
            NetInterfaceApi.instance.StartLeague(msg, (pRes) =>
            {
                if (pRes != null)
                {
                    if (pRes.result != ENET_ERRORCODE.EC_OK)
                    {
                        // The upgrade popup's confirm opens the app's store page instead of
                        // returning to the screen.
                        if(pRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            Popup.OneButton popup = new Popup.OneButton
                            {
                                Title = "UI_VersionUpdate ",
                                Message = "Sys_popup_versionUpdate",
                                Monetary = null,
                                FirstBtn_Txt = "UI_Confirm"
                            };
                            popup.Popup((bool ok1) =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.arenagame");
                            });
                            PopupManager.Instance.Push(popup);
                        }
                        else
                        {                            
                            Popup.ErrorCode popup = new Popup.ErrorCode
                            {
                                Error_code = pRes.result
                            };
                            PopupManager.Instance.Push(popup);
                            NetUiUtil.ShowWaitingUI(GameDefine.LEAGUE_START_DELAY, false);
                            // Buttons are re-enabled after other errors only when no guide manager
                            // exists or the guide is complete, matching the rule in OnEnableUI.
                            if (GuideManager.Instance == null || GuideManager.Instance.isGuideComplete())
                            {
                                home_btn.enabled = true;
                                menu_btn.enabled = true;
                            }
                        }
                    }
                    else
                    {
                        // Stored in the captured local so the delayed callback and the effect
                        // events can read the opponent after this handler returns.
                        leaguePlayerInfo = pRes.enemy;


                        // The 4 second delay keeps the waiting UI up before the opponent is
                        // revealed; the buttons are locked only when the reveal starts.
                        CoroutineUtil.WaitForSeconds(this, 4f, () =>
                        {
                            Lock();
                            NetUiUtil.ShowWaitingUI(GameDefine.LEAGUE_START_DELAY, false);

                            EnemySetInfo(pRes.enemy);


                            CompSfxActive(action, leaguePlayerInfo);
                        });
                    }
                }
            });
        }
    }

    /// <summary>
    /// Needs an Sfx component on the same object; without one, nothing is revealed and the action
    /// is never invoked. All three enemy frames are hidden first, then each Impact event reveals
    /// one frame, and event "3" completes the flow.
    /// </summary>
    public void CompSfxActive(Action<CommonPlayerInfo> action, CommonPlayerInfo leaguePlayerInfo)
    {
        Sfx sfx = GetComponent<Sfx>();

        if (sfx != null)
        {
            sfx.StartSfx(false);

            sfx.SetParam("enemy1", (GameObject go) =>
            {
                SetFrameActive(go, false);
            });
            sfx.SetParam("enemy2", (GameObject go) =>
            {
                SetFrameActive(go, false);
            });
            sfx.SetParam("enemy3", (GameObject go) =>
            {
                SetFrameActive(go, false);
            });


            // Event slot to frame mapping is not one to one: "0" reveals enemy2 with the slot 1
            // character, "1" reveals enemy1 with slot 0, and "2" reveals enemy3 with slot 2.
            // Events other than Impact are ignored.
            sfx.eventCallback = (sender, eventType, slotName) =>
            {
                if (eventType == SfxEventType.Impact)
                {
                    switch (slotName)
                    {
                        case "0":
                            {
                                sender.SetParam("enemy2", (GameObject go) =>
                                {
                                    SetFrameActive(go, true);

                                    var charInfo = leaguePlayerInfo.equip_characters.Find(x => x.slot == 1);

                                    SettingFrame(charInfo, go);
                                });

                            }
                            break;


                        case "1":
                            {
                                sender.SetParam("enemy1", (GameObject go) =>
                                {
                                    SetFrameActive(go, true);

                                    var charInfo = leaguePlayerInfo.equip_characters.Find(x => x.slot == 0);

                                    SettingFrame(charInfo, go);
                                });

                            }
                            break;
                        case "2":
                            {
                                sender.SetParam("enemy3", (GameObject go) =>
                                {
                                    SetFrameActive(go, true);

                                    var charInfo = leaguePlayerInfo.equip_characters.Find(x => x.slot == 2);

                                    SettingFrame(charInfo, go);
                                });

                            }
                            break;
                        case "3":
                            {
                                // The action is invoked only when the opponent has at least three
                                // equipped characters; with fewer, the caller's action never
                                // fires.
                                if (leaguePlayerInfo.equip_characters.Count >= 3)
                                {
                                    action?.Invoke(leaguePlayerInfo);
                                }
                            }
                            break;
                    }
                }
            };
        }
    }

    /// <summary>
    /// After a 0.5 second fade-out, this section closes without a result and the team section
    /// opens. If the team section returns a non-empty char_id, the character section is then opened
    /// for that character.
    /// </summary>
    public void OnClickCharSection()
    {
        EffectScreenController.instance.StartFadeOut(0.5f, () =>
        {
            NoResultClose();
            UIManager.instance.ActiveUi(UiId.UISectionTeamManagement).SetResultCb<UISectionTeamUiResult>((r) =>
            {
                if (!string.IsNullOrEmpty(r.char_id))
                {
                    UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement, new UISectionCharUiParam(r.char_id, r.ci, r.char_info));
                }
            });
        });
    }

    /// <summary>
    /// Unlike the character and lobby buttons, the shop and social buttons switch sections at once,
    /// without a fade.
    /// </summary>
    public void OnClickShopSection()
    {
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionShopManagement);
    }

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
    /// Toggles the menu: from the closed state (clip 1) it plays the open clip 0, and from any
    /// other state it plays the closing clip 1.
    /// </summary>
    public void OnClickMenuBtn()
    {
        if(menu_sfx.clip == menu_anims[1])
        {
            menu_sfx.clip = menu_anims[0];
            menu_sfx.GetComponent<Animation>().Play();
        }
        else
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }
    }

    /// <summary>
    /// Fades out for 0.5 seconds, then closes this section without a result and returns to the main
    /// section.
    /// </summary>
    public void OnClickLobbyBtn()
    {
        EffectScreenController.instance.StartFadeOut(0.5f, () =>
        {
            NoResultClose();
            UIManager.instance.ActiveUi(UiId.UISectionMainManagement);
        });
    }
}
