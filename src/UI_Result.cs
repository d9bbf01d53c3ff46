/*
 * Runs the end-of-match result screen for league (PVP) and live event (PVE) games, using an
 * InGameResultUiParam. ShowPVP or ShowPVE first fills both players' name, score, rating and club.
 * It then resets the counters of its panel, turns on the victory or defeat panel and plays that
 * panel's animation on the attached Sfx component. On victory, CoreWinProcess sets the Sfx event
 * callback so that numbered Impact events in the animation start the tween for each judgement
 * count. In PVP the same events also start the fan, experience, gold and win-streak counters.
 * Tapping the screen speeds up whatever animation is playing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_Result : MonoBehaviour, IPointerClickHandler
{
    public RectTransform commonResult;
    public RectTransform commonResultBtn;

    public RectTransform victoryResult;
    public RectTransform defeatResult;

    public RectTransform liveResultBtn;
    public RectTransform live_victoryResult;
    public RectTransform live_defeatResult;

    [Header("PVP Victory")]
    public Text txtPerfect;
    public Text txtGreat;
    public Text txtGood;
    public Text txtBad;
    public Text txtGold;

    public UICustomButton btnAgain;

    public Text txtLevel;
    public Text txtExp2Level;

    public Image totalPerfect;
    public Image totalPerfect_;
    public Image totalGreate;
    public Image totalGreate_;
    public Image totalGood;
    public Image totalGood_;
    public Image totalBad;
    public Image totalBad_;

    /// <summary>
    /// Fill bars for the PVP judgement types; WinPorocess_PVP passes them in perfect, great, good,
    /// bad order to match the counts.
    /// </summary>
    public Image totalPerfectProgress;
    public Image totalGreatProgress;
    public Image totalGoodProgress;
    public Image totalBadProgress;

    public Text txtVictoryCount;
    public Image tierIcon;

    [Header("PVP Defeat")]
    public Text dtxtLevel;
    public Text dtxtExp2Level;
    public Image dtierIcon;

    [Header("Live Victory")]
    public Text live_txtPerfect;
    public Text live_txtGreat;
    public Text live_txtGood;
    public Text live_txtBad;

    public Image live_totalPerfectProgress;
    public Image live_totalGreatProgress;
    public Image live_totalGoodProgress;
    public Image live_totalBadProgress;

    /// <summary>
    /// One label per win-condition description; ShowNotice uses the same index for the description,
    /// the label and the parameter pair, and shows or hides each label's parent object.
    /// </summary>
    public MultiLanguageLabel[] live_Goal_victory;

    /// <summary>
    /// Reward slots filled by ShowPVE; they are used only when at least three are assigned, and
    /// reward item i goes into slot i.
    /// </summary>
    public rewardElement[] rewardsIcon;

    public Text live_result_gold;

    [Header("Live Defeat")]
    public MultiLanguageLabel[] live_Goal_defeat;
    
    /// <summary>
    /// Added to the cumulative fill of the black image in UpdateSfxJudgeCount, so it ends slightly
    /// past the circle fill.
    /// </summary>
    float _boundarySize = 0.005f;

    /// <summary>
    /// Text key formatted with a player's level to show the rating line in CommonPlayerInfoSetting.
    /// </summary>
    string ratingPoint = "UI_RatingPoint_Value";

    /// <summary>
    /// Animation state names given to Sfx; the victory states drive CoreWinProcess, while the
    /// defeat states are only played.
    /// </summary>
    string live_event_Victory = "Anim_LiveEvent_Victory";
    string live_event_Defeat = "Anim_LiveEvent_Defeat";

    string pvp_event_Victory = "Anim_League_Victory";
    string pvp_event_Defeat = "Anim_League_Defeat";

    [Header("Common")]
    public Text enemyName;
    public Text enemyScore;
    public Text enemyLevel;
    public Image enemyClubImage;
    public MultiLanguageLabel enemyClubName;
    public Image enemyProfile;

    public Text playerName;
    public Text playerScore;
    public Text playerLevel;
    public Image playerClubImage;
    public MultiLanguageLabel playerClubName;
    public Image playerProfile;

    public delegate void OnFinish();
    public OnFinish onFinish = null;

    /// <summary>
    /// Reset to zero at the start of each PVP victory.
    /// </summary>
    [HideInInspector]
    public int nSfxCnt = 0;

    /// <summary>
    /// Kept by ShowPVP so ResultTutorial can read the game type and character count when the
    /// animation reaches its last PVP event; ShowPVE does not set it.
    /// </summary>
    InGameResultUiParam _p;

    void Awake()
    {
    }

    public void ShowPVP(InGameResultUiParam p)
    {
        _p = p;
        CommonPlayerInfoSetting(p);

        // Level rows with need_tier_exp at or above the starting experience are sorted ascending,
        // so list[0] is the first threshold not yet reached. Example: starting at 150 exp with
        // thresholds 100, 200 and 400, the 200 row's icon is shown until the experience tween may
        // replace it.
        List<Data_Player_LevelInfo> list = DataManager.Instance.GetDataTable<Data_Player_LevelInfo>(x => x.need_tier_exp >= p.firstexp);
        if (list.Count > 0)
        {
            list.Sort((x, y) => x.need_tier_exp.CompareTo(y.need_tier_exp));
        }

        // When no result matches the player's team, each value below falls back to zero (level
        // falls back to 1 on defeat), so the screen still fills in.
        Network.Protocols.GameUserResult cur_user_result = p.playerResultList.Find(s => s.teamSide == p.myTeam);
        if (!p.bWin)
        {
            if (list.Count > 0)
                dtierIcon.sprite = ResourceManager.Load<Sprite>(list[0].icon_res);

            commonResult.gameObject.SetActive(true);
            commonResultBtn.gameObject.SetActive(true);
            defeatResult.gameObject.SetActive(true);
            int firstexp = p.firstexp;
            int targetExp = cur_user_result == null ? 0 : cur_user_result.exp;
            int targetGold = (cur_user_result == null ? 0 : cur_user_result.addGold);
            CleanScreen(firstexp);

            int level = (cur_user_result == null ? 1 : cur_user_result.tier);
            // On the defeat panel this label shows the fans gained, not a level.
            dtxtLevel.text = (cur_user_result == null ? string.Empty : cur_user_result.addFan.ToString());
            Sfx sfx = GetComponent<Sfx>();
            if (sfx != null)
            {
                sfx.ChangeAnimationState(pvp_event_Defeat);
                sfx.StartSfx(false, pvp_event_Defeat, false);
            }
            // Defeat animates experience and gold at once, whereas victory waits for the first
            // animation event.
            ExpNGoldPoint(firstexp, targetExp, targetGold, level, dtxtExp2Level, txtGold, dtierIcon);
        }
        else
        {
            if (list.Count > 0) tierIcon.sprite = ResourceManager.Load<Sprite>(list[0].icon_res);

            commonResult.gameObject.SetActive(true);
            commonResultBtn.gameObject.SetActive(true);
            victoryResult.gameObject.SetActive(true);
            int firstexp = p.firstexp;
            CleanScreen(firstexp);
            // Without a result, an empty JudgementCnt and zeros are passed, so every counter
            // animates to zero.
            WinPorocess_PVP(cur_user_result == null ? new global::Network.Protocols.JudgementCnt() : cur_user_result.judgementCnt, 
                            cur_user_result == null ? 0 : cur_user_result.addFan, 
                            cur_user_result == null ? 0 : cur_user_result.chainVictory, firstexp, 
                            cur_user_result == null ? 0 : cur_user_result.exp, 
                            cur_user_result == null ? 0 : cur_user_result.addGold, 
                            cur_user_result == null ? 0 : cur_user_result.tier);
        }
    }

    public void ShowPVE(InGameResultUiParam p)
    {
        CommonPlayerInfoSetting(p);
        Network.Protocols.GameUserResult cur_user_result = p.playerResultList.Find(s => s.teamSide == p.myTeam);
        // Win-condition text comes from the live event's win_cond_id; if either lookup returns
        // null, the goal labels, rewards and gold stay as CleanScreenLive cleared them.
        Data_LiveEventInfo live_info = DataManager.Instance.GetData<Data_LiveEventInfo>(p.live_Id);
        Data_LiveEvent_CondInfo live_cond_info = null;
        if (live_info != null)
            live_cond_info = DataManager.Instance.GetData<Data_LiveEvent_CondInfo>(live_info.win_cond_id);

        if (!p.bWin)
        {
            commonResult.gameObject.SetActive(true);
            liveResultBtn.gameObject.SetActive(true);
            live_defeatResult.gameObject.SetActive(true);
            CleanScreenLive();

            if (live_info != null && live_cond_info != null)
            {
                if (live_Goal_defeat.Length > 0)
                {
                    // Condition parameters come from the GameManager, two per description, to
                    // match how ShowNotice indexes them.
                    List<string> conds_parms = Singleton<GameManager>.instance.conditions.GetDesc();
                    // Defeat lists three condition descriptions; victory below passes only the
                    // first two.
                    ShowNotice(new string[] { live_cond_info.desc_lang_id_1, live_cond_info.desc_lang_id_2, live_cond_info.desc_lang_id_3}, live_Goal_defeat, conds_parms.ToArray());
                }
            }
            Sfx sfx = GetComponent<Sfx>();
            if (sfx != null)
            {
                sfx.ChangeAnimationState(live_event_Defeat);
                sfx.StartSfx(false, live_event_Defeat, false);
            }
        }
        else
        {
            commonResult.gameObject.SetActive(true);
            liveResultBtn.gameObject.SetActive(true);
            live_victoryResult.gameObject.SetActive(true);
            CleanScreenLive();
            if (live_info != null && live_cond_info != null)
            {
                if (rewardsIcon.Length >= 3)
                {
                    // All slots are hidden first, so slots beyond the reward count stay off.
                    ArrayUtil.ForEach(rewardsIcon, x => x.gameObject.SetActive(false));
                    for (int i = 0; i < p.reward_item.Count; i++)
                    {
                        rewardsIcon[i].gameObject.SetActive(true);
                        global::Network.Packet.ItemCategory item_cate = p.reward_item[i];
                        rewardsIcon[i].Setup(new Reward(item_cate.ctg, item_cate.parts, item_cate.reward_qty, item_cate.item_id));
                    }
                }

                if (live_Goal_victory.Length > 0)
                {
                    List<string> conds_parms = Singleton<GameManager>.instance.conditions.GetDesc();
                    ShowNotice(new string[] { live_cond_info.desc_lang_id_1, live_cond_info.desc_lang_id_2 }, live_Goal_victory, conds_parms.ToArray());
                }

                live_result_gold.text = GameUtil.Number(p.live_addGold);
            }

            // The judgement animation runs whether or not the event data was found.
            WinProcess_PVE(cur_user_result);
        }
    }

    /// <summary>
    /// Fills both player rows the same way for PVP and PVE. An empty club name falls back to
    /// UI_Clan_non_participant. The club icon is looked up only when a club id is present, taking
    /// the first Data_Club_IconInfo row with that id.
    /// </summary>
    private void CommonPlayerInfoSetting(InGameResultUiParam p)
    {
        playerName.text = p.playerName;
        playerScore.text = p.ScoreA.ToString();
        playerLevel.text = DataManager.Instance.TranslateKeyArgs(Singleton<GameManager>.instance.language, UI_TEXT_TYPE.UI, ratingPoint, GameUtil.Number(p.playerLevel));

        if (!string.IsNullOrEmpty(p.player_club_name))
        {
            if (playerClubName != null)
                playerClubName.SetText(p.player_club_name);
        }
        else
        {
            if (playerClubName != null)
                playerClubName.SetText("UI_Clan_non_participant");
        }

        if (!string.IsNullOrEmpty(p.player_club_id))
        {
            Data_Club_IconInfo cii = DataManager.Instance.GetDataTableOnce<Data_Club_IconInfo>(x => x.club_icon_id.Equals(p.player_club_id));
            if (playerClubImage != null)
                playerClubImage.sprite = ResourceManager.Load<Sprite>(cii.icon_res);
        }

        enemyName.text = p.enemyName;
        enemyScore.text = p.ScoreB.ToString();
        enemyLevel.text = DataManager.Instance.TranslateKeyArgs(Singleton<GameManager>.instance.language, UI_TEXT_TYPE.UI, ratingPoint, GameUtil.Number(p.enemyLevel));

        if (!string.IsNullOrEmpty(p.enemy_club_name))
        {
            if (enemyClubName != null)
                enemyClubName.SetText(p.enemy_club_name);
        }
        else
        {
            if (enemyClubName != null)
                enemyClubName.SetText("UI_Clan_non_participant");
        }

        if (!string.IsNullOrEmpty(p.enemy_club_id))
        {
            Data_Club_IconInfo cii = DataManager.Instance.GetDataTableOnce<Data_Club_IconInfo>(x => x.club_icon_id.Equals(p.enemy_club_id));
            if (enemyClubImage != null)
                enemyClubImage.sprite = ResourceManager.Load<Sprite>(cii.icon_res);
        }
    }

    void WinProcess_PVE(global::Network.Protocols.GameUserResult r)
    {
        var judgecnt = r.judgementCnt;

        // Failed judgements are removed from the total, so each bar fills as a share of the judged
        // notes only; for example, 100 notes with 10 fails gives a denominator of 90.
        var allCnt = judgecnt.allCnt - judgecnt.failCnt;
        var judgecnts = new List<int>()
        {
            judgecnt.perfectCnt,
            judgecnt.greatCnt,
            judgecnt.goodCnt,
            judgecnt.badCnt
        };
        // Left empty here; CoreWinProcess fills it with each type's starting offset.
        var judgefirstcnts = new List<int>();

        var imgs = new List<Image>() {
            live_totalPerfectProgress,
            live_totalGreatProgress,
            live_totalGoodProgress,
            live_totalBadProgress };

        var txts = new List<Text>() {
                live_txtPerfect,
                live_txtGreat,
                live_txtGood,
                live_txtBad};

        CoreWinProcess(live_event_Victory, judgecnts, judgefirstcnts, txts, imgs, allCnt);
    }

    public void WinPorocess_PVP(global::Network.Protocols.JudgementCnt judgementCnt, int addFan, int chainVictory, int _firstExp, int _targetExp, int _targetGold, int level)
    {
        // Builds the same four-way lists as WinProcess_PVE for the league panel. It also passes
        // the fan, streak, experience, gold and level values that CoreWinProcess starts on later
        // events.
        nSfxCnt = 0;

        var allCnt = judgementCnt.allCnt - judgementCnt.failCnt;
        var judgecnts = new List<int>()
        {
            judgementCnt.perfectCnt,
            judgementCnt.greatCnt,
            judgementCnt.goodCnt,
            judgementCnt.badCnt
        };
        var judgefirstcnts = new List<int>();

        var imgs = new List<Image>() {
            totalPerfectProgress,
            totalGreatProgress,
            totalGoodProgress,
            totalBadProgress };

        var imgs2 = new List<Image>() {
            totalPerfect,
            totalGreate,
            totalGood,
            totalBad };
        var imgs3 = new List<Image>() {
            totalPerfect_,
            totalGreate_,
            totalGood_,
            totalBad_
        };

        var txts = new List<Text>() {
                txtPerfect,
                txtGreat,
                txtGood,
                txtBad};

        CoreWinProcess(pvp_event_Victory, judgecnts, judgefirstcnts, txts, imgs, allCnt, true, addFan, chainVictory, _firstExp, _targetExp, _targetGold, level);
    }

    void UpdateFan(int addFan)
    {
        // Counts txtLevel up from 0 to the fans gained over one second; on the PVP victory panel
        // this label shows fans.
        EANumberTween eanumber = EANumberTween.Start(0f, addFan, 1f, 1f);
        eanumber.onUpdate = (e) => {
            if (txtLevel != null)
                txtLevel.text = GameUtil.Number((int)e.number);
        };
        eanumber.onComplete = (e) => {
            if (txtLevel != null)
                txtLevel.text = GameUtil.Number((int)e.number);
        };
    }

    void UpdateChainVictory(int chainVictory)
    {
        // Counts the win-streak label up from 0 in the same way as UpdateFan.
        EANumberTween eanumber = EANumberTween.Start(0f, chainVictory, 1f, 1f);
        eanumber.onUpdate = (e) => {
            if (txtVictoryCount != null)
                txtVictoryCount.text = GameUtil.Number((int)e.number);
        };
        eanumber.onComplete = (e) => {
            if (txtVictoryCount != null)
                txtVictoryCount.text = GameUtil.Number((int)e.number);
        };
    }

    void ResultTutorial()
    {
        // Only tutorial games open a guide: one character selects tutorial_01, three select
        // tutorial_LeagueResultsub, and any other count does nothing.
        if( _p != null)
        {
            if(_p.gameType == GAME_TYPE.TUTORIAL)
            {
                switch(_p.charCount)
                {
                    case 1:
                        GuideManager.ActiveGuide("tutorial_01");
                        break;
                    case 3:
                        GuideManager.ActiveGuide("tutorial_LeagueResultsub");
                        break;
                }
            }
        }
    }

    void CoreWinProcess(string animationClip, List<int> judgeCnts, List<int> judgefirstCnts, List<Text> judgeCntTexts, List<Image> judgeProgresses, int allCnt,
        bool isPVP = false, int addFan = 0, int chainVictory = 0, int _firstExp = 0, int _targetExp = 0, int _targetGold = 0, int level = 0)
    {
        // Without an Sfx component nothing plays and no callback is set, so the counters stay at
        // the zeros set by CleanScreen or CleanScreenLive.
        Sfx sfx = GetComponent<Sfx>();
        if (sfx == null)
        {
            return;
        }
        sfx.ChangeAnimationState(animationClip);
        sfx.StartSfx(false, animationClip);

        // Builds running offsets. Counts 5, 3, 2, 1 give starts 0, 5, 8, 10, which is how many
        // judgements come before each type.
        int initValue = 0;
        for(int i = 0; i < judgeCnts.Count; i++)
        {
            judgefirstCnts.Add(initValue);
            initValue += judgeCnts[i];
        }

        // Assigning replaces any earlier callback. Each Impact event carries its index as the slot
        // name, so the animation decides when each counter starts.
        sfx.eventCallback = (Sfx source,SfxEventType eventType, string slotName) => { 
            
            if(eventType== SfxEventType.Impact)
            {
                // Convert.ToInt32 throws a FormatException on a slot name that is not a number.
                var soundFxCount = Convert.ToInt32(slotName);
                // Event 0 also starts the PVP fan, experience and gold tweens alongside the
                // perfect count.
                if (soundFxCount == 0 && isPVP)
                {
                    UpdateFan(addFan);
                    ExpNGoldPoint(_firstExp, _targetExp, _targetGold, level, txtExp2Level, txtGold, tierIcon);
                }

                // Events 0 to 3 animate the judgement type at the same position in the four lists.
                // Circle and black are passed as null, so only the text and the progress bar move.
                if (soundFxCount < judgefirstCnts.Count)
                {
                    UpdateSfxJudgeCount(judgefirstCnts[soundFxCount], judgeCnts[soundFxCount],
                            judgeCntTexts[soundFxCount],
                            judgeProgresses[soundFxCount],
                            null,
                            null,
                            soundFxCount,
                            allCnt,
                            GlobalVariable.judgeCountFxTime_pve);
                }

                // Events 4 and 5 are PVP-only: first the win streak, then the tutorial guide.
                if (soundFxCount == 4 && isPVP)
                {
                    UpdateChainVictory(chainVictory);
                }

                if (soundFxCount == 5 && isPVP)
                {
                    ResultTutorial();
                }
            }
            
             }; 
        
    }

    void ShowNotice(string[] live_desc_event, MultiLanguageLabel[] label, string[] parms)
    {
        // Every label's parent is hidden first, so a description with an empty key leaves its row
        // hidden.
        ArrayUtil.ForEach(label, x =>
        {
            Transform iconParent = x.transform.parent;
            if (iconParent != null)
            {
                iconParent.gameObject.SetActive(false);
            }
        });

        for (int i = 0; i < live_desc_event.Length; i++)
        {
            if (!string.IsNullOrEmpty(live_desc_event[i]))
            {
                // Description i uses parameters 2i and 2i+1; for example, the second description
                // uses parms[2] and parms[3]. So parms and label must be long enough for every
                // description passed.
                string en = DataManager.Instance.TranslateKeyArgs(Singleton<GameManager>.instance.language, UI_TEXT_TYPE.SYSTEM, live_desc_event[i]
                    , parms[i * 2], parms[i * 2 + 1]);

                Transform iconParent = label[i].transform.parent;
                if (iconParent != null)
                {
                    iconParent.gameObject.SetActive(true);
                }

                label[i].SetCustomText( en);
            }
        }
    }

    void CleanScreen(float _firstExp)
    {
        // Resets both PVP panels, victory and defeat, whichever is shown, so every field used here
        // must be assigned.
        txtPerfect.text = "0";
        txtGreat.text = "0";
        txtGood.text = "0";
        txtBad.text = "0";
        txtVictoryCount.text = "0";
        txtGold.text = "0";
        txtLevel.text = "0";
        // Experience reads first/ next, with the next value formatted using FFFF24. The defeat
        // text starts from GlobalVariable.baseExp rather than from the given experience.
        txtExp2Level.text = GameUtil.Number(_firstExp, null) + "/ " + GameUtil.Number(GlobalVariable.nextExp, "FFFF24");
        dtxtExp2Level.text = GameUtil.Number(GlobalVariable.baseExp) + "/ " + GameUtil.Number(GlobalVariable.nextExp, "FFFF24");
        btnAgain.gameObject.SetActive(false);
    }

    void CleanScreenLive()
    {
        // Zeroes the live counters and clears the goal labels and gold before either live panel is
        // shown.
        live_txtPerfect.text = "0";
        live_txtGreat.text = "0";
        live_txtGood.text = "0";
        live_txtBad.text = "0";
        ArrayUtil.ForEach(live_Goal_victory, x =>
        {
            x.text = string.Empty;
        });
        ArrayUtil.ForEach(live_Goal_defeat, x =>
       {
           x.text = string.Empty;
       });

        live_result_gold.text = string.Empty;
    }

    void UpdateSfxJudgeCount(int initValue, int value, Text numberText, Image progress, Image circle, Image black,int maxCount, int allCnt, float judgeCountFxTime)
    {
        // Tweens one judgement count from 0 to value over judgeCountFxTime. The progress bar shows
        // the count as a share of allCnt. The circle adds initValue, so it shows the running total
        // up to this type. The black image, set only on completion, adds _boundarySize on top of
        // that.
        EANumberTween eanumber = EANumberTween.Start(0f, value, judgeCountFxTime, judgeCountFxTime);
        eanumber.onUpdate = (e) => {
            if (numberText != null)
                numberText.text = GameUtil.Number((int)e.number);

            if (progress != null)
                progress.fillAmount = e.number / allCnt;

            if (circle != null)
                circle.fillAmount = (e.number + initValue) / allCnt;
        };
        eanumber.onComplete = (e) => {
            if (numberText != null)
                numberText.text = GameUtil.Number((int)e.number);

            if (progress != null)
                progress.fillAmount = e.number / allCnt;

            if (circle != null)
                circle.fillAmount = (e.number + initValue) / allCnt;

            if (black != null)
                black.fillAmount = (e.number + initValue) / allCnt + _boundarySize;
        };
    }

    public void ExpNGoldPoint(int _firstExp, int _targetExp, int _targetGold, int level, Text _txtExp2Level, Text _txtGold, Image _iconRes)
    {
        // Needs a level row whose current_level equals level; without one, neither experience nor
        // gold animates.
        List<Data_Player_LevelInfo> list = DataManager.Instance.GetDataTable<Data_Player_LevelInfo>(x => x.current_level == level);
        if (list.Count <= 0)
        {
            return;
        }

        Data_Player_LevelInfo tierInfo = list[0];
        // need_tier_exp is passed as a tween parameter and read back as e.parms[0], which becomes
        // the right-hand value of the experience text.
        EANumberTween eanumber = EANumberTween.Start(_firstExp, _targetExp, 1f, 1f, tierInfo.need_tier_exp);

        eanumber.onUpdate = (e) => {
            var maxVal = (int)e.parms[0];
            _txtExp2Level.text = GameUtil.Number((int)e.number) + "/ " + GameUtil.Number((float)maxVal, "FFFF24");
        };

        eanumber.onComplete = (e) => {
            // The tier icon switches to this level's icon only after the experience tween
            // completes.
            _iconRes.sprite = ResourceManager.Load<Sprite>(tierInfo.icon_res);
        };

        if (_txtGold != null)
        {
            // Gold counts up from zero with no completion handler, so the last update sets the
            // final text.
            EANumberTween eaGold = EANumberTween.Start(0f, _targetGold);
            eaGold.onUpdate = (e) => {
                _txtGold.text = GameUtil.Number((int)e.number);
            };
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A tap skips ahead by setting speed 100 on each playing clip, or on the whole animation
        // when no clip is reported as playing.
        Sfx sfx = GetComponent<Sfx>();
        if (sfx.m_anim != null)
        {
            List<string> names = AnimUtil.GetPlayingClipNames(sfx.m_anim);
            if (names.Count > 0)
                names.ForEach(x => AnimUtil.SetAnimSpeed(sfx.m_anim, x, 100));
            else
                AnimUtil.SetAnimSpeed(sfx.m_anim, 100);
        }

    }
}
