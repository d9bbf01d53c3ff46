/*
 * Shows the season-start notice. On enable it moves itself under the object tagged MainCanvas and
 * resets its position, size and scale. It then plays its Sfx and tells the server the notice was
 * seen, and only a successful reply stores a PlayerPrefs flag. SettingSeasonStartInfo fills the
 * tier icon, tier name and fan count from the season id and data tables. A blur-button click
 * closes the notice only after the Sfx has fired its Impact event; any click also speeds up the
 * animation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISeasonStart : MonoBehaviour
{
    public Image start_tier_icon;
    public MultiLanguageLabel start_tier_txt;

    public Text fan;

    private bool anim_check = false;

    void OnEnable()
    {
        // Reparenting comes first, so the resets to position, sizeDelta and scale that follow are
        // relative to the canvas.
        this.transform.SetParent(GameObject.FindGameObjectWithTag("MainCanvas").transform);
        this.transform.localPosition = Vector3.zero;
        this.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        this.transform.localScale = Vector3.one;    

        GetComponent<Sfx>().StartSfx(false, null, false, 1.0f);
        // Impact sets anim_check, which OnClickBlurBtn needs before it will close the notice.
        GetComponent<Sfx>().eventCallback = delegate (Sfx sfx, SfxEventType eventType, string slotName) {
            if (eventType == SfxEventType.Impact)
            {
                anim_check = true;
            }
        };

        Network.Protocols.P_SeasonNoticeComplete.Req req = new Network.Protocols.P_SeasonNoticeComplete.Req();
        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
        req.ctg = "start";

        Network.NetInterfaceApi.instance.SeasonNoticeComplete(req, delegate (Network.Protocols.P_SeasonNoticeComplete.ResCallback Res)
        {
            if (Res.result != Network.Protocols.ENET_ERRORCODE.NONE)
            {
                print("#network# NetInterfaceApi.instance.SeasonNoticeComplete:" + Res.result);
                // When the reply asks for an upgrade, a one-button popup opens the store page on
                // confirm; any other error gets the generic error-code popup.
                if (Res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                {
                    Popup.OneButton param = new Popup.OneButton();
                    param.Title = "UI_VersionUpdate ";
                    param.Message = "Sys_popup_versionUpdate";
                    param.Monetary = null;
                    param.FirstBtn_Txt = "UI_Confirm";
                    param.Popup(delegate (bool ok1)
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                    });

                    PopupManager.Instance.Push(param);
                }
                else
                {
                    Popup.ErrorCode param = new Popup.ErrorCode();
                    param.Error_code = Res.result;
                    param.Popup(delegate (bool ok_1) { });

                    PopupManager.Instance.Push(param);
                }
            }
            else
            {
                // The flag is written only on success, so a failed report leaves it unset.
                PlayerPrefs.SetString("season_start", "finish");
            }
        });
    }

    public void SettingSeasonStartInfo(Network.Packet.SeasonStartInfo start_info)
    {
        if (start_info == null)
        {
            return;
        }

        // The id is split on underscores and needs at least three parts, or the indexing throws.
        // The second part is parsed as an int tier, so an id like "x_3_y" looks up the reward row
        // with league_tier 3.
        string cur_season_id = start_info.cur_season_id.Split('_')[0];
        string season_tier = start_info.cur_season_id.Split('_')[1];
        string week_season_id = start_info.cur_season_id.Split('_')[2];

        Data_Season_rewardInfo cur_season = DataManager.Instance.GetDataTableOnce<Data_Season_rewardInfo>(delegate (Data_Season_rewardInfo x)
        {
            return x.league_tier.Equals(int.Parse(season_tier));
        });

        // The reward row's tier_name links to the level row, whose icon_res is loaded as a
        // Resources path.
        Data_Player_LevelInfo cur_season_tier = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(delegate (Data_Player_LevelInfo x)
        {
            return x.name_code.Equals(cur_season.tier_name);
        });

        this.start_tier_icon.sprite = Resources.Load<Sprite>(cur_season_tier.icon_res);
        this.start_tier_txt.SetText(cur_season.tier_name);
        this.fan.text = start_info.init_fan.ToString();
    }

    public void OnClickBlurBtn()
    {
        // Closing is allowed only once Impact has fired; anim_check is reset so a repeated click
        // can't close it twice.
        if (anim_check == true && this.gameObject != null && this.gameObject.activeInHierarchy == true)
        {
            anim_check = false;
            Destroy(this.gameObject);

            UISectionMainManagement sectionMain = UIManager.instance.GetUi(UiId.UISectionMainManagement) as UISectionMainManagement;
            // The main management section's season_list is cleared when the notice closes.
            sectionMain.season_list.Clear();
        }

        // This runs on every click, so an early click makes the animation play faster toward its
        // Impact.
        GetComponent<Animation>()["Anim_SeasonBegin"].speed = 10;
    }
}
