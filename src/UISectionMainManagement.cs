/*
 * Runs the lobby's main menu section. On init it pauses post-processing, refreshes the top bar
 * (tier, profile button, gold and cash), and builds the lobby characters for the player's current
 * deck. It then registers seven menu entries whose callbacks, on Enable, send a close-click
 * carrying a button name, some only after a screen fade-out. On enable it starts the out-of-game
 * guide, swaps the section background and fades in. Each update, once the guide is complete, it
 * checks PlayerPrefs for pending season-end or season-start data and spawns the matching season
 * prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISectionLiveUiParam : UiParam
{
    /// <summary>
    /// Defaults to true both here and in the constructor, so omitting the argument keeps fading on.
    /// </summary>
    public bool isfade = true;
    public UISectionLiveUiParam(bool isfade = true)
    {
        this.isfade = isfade;
    }
}

public class UISectionMainManagement : UISectionBase
{
    /// <summary>
    /// Found lazily by OnEnableUI the first time it is null, then reused.
    /// </summary>
    UI_SectionBgChang ui_sectionBgChange;
  
    public UICustomButton btn_season;

    #region instpector

    /// <summary>
    /// Holds the season prefabs spawned by OnUpdate, which only spawns one while this list is
    /// empty.
    /// </summary>
    public List<GameObject> season_list = new List<GameObject>();
    #endregion

    #region Section Name
    /// <summary>
    /// Names passed to SendCloseClick to identify which menu entry was chosen.
    /// </summary>
    string btnTeamInfo = "Button_Character";
    string btnShop = "Button_Shop";
    string btnLiveEvent = "Button_LiveEvent";
    string btnMission = "Button_Mission";
    string btnSocial = "Button_Social";
    string btnSeason = "Button_Season";
    string btnAchivement = "Button_Achivement";


    #endregion

    #region Base Override
    protected override void OnInit()
    {
        if (PostProcessEffect.instance != null)
        {
            PostProcessEffect.instance.PostProccessPause();
            PostProcessEffect.instance.PostProccessControl(false);
        }
        UI_top.instance.SettingTopLine(true);
        UI_top.instance.SettingTier();
        UI_top.instance.SettingProfileBtn(true);
        // The gold and cash values are kept as pre_gold and pre_cash, then passed to
        // SettingMonetary for display.
        UI_top.instance.pre_gold = UI_top.instance.SettingGold();
        UI_top.instance.pre_cash = UI_top.instance.SettingCash();
        UI_top.instance.SettingMonetary(UI_top.instance.pre_gold, UI_top.instance.pre_cash);
        
        if (LobbyManager.instance != null)
        {
            LobbyManager.instance.BuildLobbyCharacters(Singleton<GameInstance>.instance.myInfo.deck_num);
            LobbyManager.instance.SetPosition(true);
        }

        // The base init runs first, then Clear empties the entries so that rerunning OnInit does
        // not register them twice.
        base.OnInit();
        Clear();
        // Post-incremented on each Setup, so the entries get indexes in written order: Team 0,
        // Shop 1, Live 2, Mission 3, Social 4, Season 5, Achivement 6.
        int sectionIndex = 0;


        // The third argument is the starting state; each callback acts only when it receives
        // Enable.
        Setup(sectionIndex++, "Team", State.Enable,
        (state) =>
        {
            if (state == State.Enable)
            {
                EffectScreenController.instance.StartFadeOut(0.5f, () => {
                    SendCloseClick(btnTeamInfo);
                });
            }
         }
        );

        Setup(sectionIndex++, "Shop", State.Enable,
            (state) =>
            {
                if (state == State.Enable)
                {
                    SendCloseClick(btnShop);
                }
            }
            );

        Setup(sectionIndex++, "Live", State.Disable,
            (state) =>
            {
                if (state == State.Enable)
                {
                    EffectScreenController.instance.StartFadeOut(1.0f, () => {
                        SendCloseClick(btnLiveEvent);
                    });

                }
            }
            );

        Setup(sectionIndex++, "Mission", State.Disable,
      (state) =>
      {
          if (state == State.Enable)
          {
              SendCloseClick(btnMission);
          }
      }
      );

        Setup(sectionIndex++, "Social", State.Enable, 
            (state) =>
        {
            if (state == State.Enable)
            {
                // Cleared before the Social section opens.
                UI_top.instance.cur_club_tap = false;
                
                SendCloseClick(btnSocial);
            }
        }
        );

        Setup(sectionIndex++, "Season", State.Disable,
            (state) =>
            {
                if (state == State.Enable)
                {
                    // Compares the season end time against server time, so a season ending at time
                    // 100 counts as over once the server time reaches 100.
                    if (Singleton<GameInstance>.instance.season_end_time <= ClockManager.instance.serverTime)
                    {
                        if (GuideManager.Instance.isGuideComplete())
                        {
                            // Once the season is over and the guide is complete, the entry shows a
                            // notice popup and reruns OnInit instead of opening the season screen.
                            CalculateSeason();
                            // This repeats the whole setup, including the top-bar refresh and the
                            // lobby character rebuild.
                            OnInit();
                        }
                        else
                        {
                            EffectScreenController.instance.StartFadeOut(1.0f, () => {
                                SendCloseClick(btnSeason);
                            });

                        }
                    }
                    else
                    {
                        EffectScreenController.instance.StartFadeOut(1.0f, () => {
                            SendCloseClick(btnSeason);
                        });
                      
                    }
                }


            }
            );

        Setup(sectionIndex++, "Achivement", State.Disable,
      (state) =>
      {
          if (state == State.Enable)
          {
              // Resets the tab index to 0 before opening achievements.
              UI_top.instance.season_tab = 0;
              SendCloseClick(btnAchivement);
          }
      }
      );
    }

    protected override void OnEnableUI()
    {
        UiCtrl uictrl = UIManager.instance.GetUi(UiId.UISectionMainManagement);
        OutGameGuideManager.instance.OnGameGuide(uictrl);

        if (ui_sectionBgChange == null)
        {
            ui_sectionBgChange = GameObject.FindObjectOfType<UI_SectionBgChang>();
        }

        ui_sectionBgChange.ChangSectionBG(UiId.UISectionMainManagement);
        EffectScreenController.instance.StartFadeIn(0.5f);
    }

    #endregion
    protected override void OnUpdate()
    {
        if (GuideManager.Instance.isGuideComplete())
        {
            // Pending data is any non-empty value other than "finish"; season-end is checked
            // first, so season-start is shown only when no season-end is pending.
            if (!string.IsNullOrEmpty(PlayerPrefs.GetString("season_end")) && PlayerPrefs.GetString("season_end") != "finish")
            {
                if (season_list.Count == 0)
                {
                    // The stored JSON is parsed first, and the prefab is still spawned if parsing
                    // yields null, just left without data.
                    Network.Packet.SeasonEndInfo data = JsonUtility.FromJson<Network.Packet.SeasonEndInfo>(PlayerPrefs.GetString("season_end"));

                    var temp = Instantiate(Resources.Load<GameObject>("Season/SeasonEnd"));
                    season_list.Add(temp);

                    if (data != null)
                        temp.GetComponent<UISeasonEnd>().SettingSeasonStartInfo(data);
                }
            }
            else if (!string.IsNullOrEmpty(PlayerPrefs.GetString("season_start")) && PlayerPrefs.GetString("season_start") != "finish")
            {
                if (season_list.Count == 0)
                {
                    Network.Packet.SeasonStartInfo data = JsonUtility.FromJson<Network.Packet.SeasonStartInfo>(PlayerPrefs.GetString("season_start"));

                    var temp = Instantiate(Resources.Load<GameObject>("Season/SeasonStart"));
                    season_list.Add(temp);

                    if (data != null)
                        temp.GetComponent<UISeasonStart>().SettingSeasonStartInfo(data);
                }
            }
        }

    }
    public void OnStart()
    {
        // Starts the live event with a fixed event id.
        Singleton<GameManager>.instance.GoLiveEvent("live_event_04", false);
    }

    public void OnClickOption()
    {
        Close();
        UIManager.instance.ActiveUi(UiId.UISectionOptionManagement, null);
    }
   
    public void ClickCharacter(LobbyCharacter selected_char)
    {
        // A null selection is ignored.
        if (selected_char != null)
        {
            selected_char.ClassUp();
        }

    }

    void CalculateSeason()
    {
        
        // The strings are keys for the title, message and button text, and no monetary value is
        // shown.
        Popup.OneButton popup = new Popup.OneButton()
        {
            Title = "UI_SeasoncheckPopup",
            Message = "Sys_popup_rankingFail",
            Monetary = null,
            FirstBtn_Txt = "UI_Confirm"
        };
        // The confirm callback does nothing, so the popup only informs the player.
        popup.Popup((bool ok) => {
        });
        PopupManager.Instance.Push(popup);
    }
}
