/*
 * Fills one row of a season ranking list from a UserRankInfo: the rank badge or number, the row
 * background, the tier icon, the nick, the fan count and the country flag. The player's own row
 * always uses the "my" background, while other rows use a dedicated background for ranks 1 to 3.
 * In both cases ranks 1 to 3 show an icon, other ranks show the number, and rank 0 shows "-". Each
 * branch sets both rank_icon and rank_txt, so a recycled row never shows both.
 */
using Network.Packet;
using UnityEngine;
using UnityEngine.UI;

public class UISeasonRankElement : DynamicScrollViewItem
{
    [Header("user_info")]
    public Image bg;

    public Image rank_icon;
    public Text rank_txt;

    public Image tier_icon;

    public Image user_profile;
    public Image user_country;
    public Text user_nick;
    public Text user_fan;

    [Header("sprite_bg")]
    public Sprite season_list_bg_1;
    public Sprite season_list_bg_2;
    public Sprite season_list_bg_3;
    public Sprite season_list_bg_others;
    public Sprite season_list_bg_my;

    [Header("sprite_rank_icon")]
    public Sprite season_rank_1;
    public Sprite season_rank_2;
    public Sprite season_rank_3;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// The player's own row is found by comparing the entry's user_seq with the logged-in player's
    /// user_seq.
    /// </summary>
    public void SettingSeasonRank(UserRankInfo league_ranking)
    {
        //랭킹정보셋팅
        if (league_ranking.user_seq.Equals(GameInstance.instance.myInfo.user_seq))
        {
            //배경 나의랭킹표시
            bg.sprite = season_list_bg_my;
            // Rank 0 is shown as a dash instead of a number.
            if (league_ranking.rank.Equals(0))
            {
                rank_icon.gameObject.SetActive(false); rank_txt.gameObject.SetActive(true);
                rank_txt.text = "-";
            }
            else if (league_ranking.rank.Equals(1))
            {
                rank_icon.gameObject.SetActive(true); rank_txt.gameObject.SetActive(false);
                rank_icon.sprite = season_rank_1;
            }
            else if (league_ranking.rank.Equals(2))
            {
                rank_icon.gameObject.SetActive(true); rank_txt.gameObject.SetActive(false);
                rank_icon.sprite = season_rank_2;
            }
            else if (league_ranking.rank.Equals(3))
            {
                rank_icon.gameObject.SetActive(true); rank_txt.gameObject.SetActive(false);
                rank_icon.sprite = season_rank_3;
            }
            else
            {
                rank_icon.gameObject.SetActive(false); rank_txt.gameObject.SetActive(true);
                // Ranks above 3 appear as plain text, e.g. rank 17 shows "17".
                rank_txt.text = league_ranking.rank.ToString();
            }
        }
        else
        {
            //배경 다른사용자 랭킹표시
            if (league_ranking.rank.Equals(0))
            {
                // Rank 0 and ranks above 3 share the generic background for other players' rows.
                bg.sprite = season_list_bg_others;
                rank_icon.gameObject.SetActive(false); rank_txt.gameObject.SetActive(true);
                rank_txt.text = "-";
            }
            else if (league_ranking.rank.Equals(1))
            {
                bg.sprite = season_list_bg_1;
                rank_icon.gameObject.SetActive(true); rank_txt.gameObject.SetActive(false);
                rank_icon.sprite = season_rank_1;
            }
            else if (league_ranking.rank.Equals(2))
            {
                bg.sprite = season_list_bg_2;
                rank_icon.gameObject.SetActive(true); rank_txt.gameObject.SetActive(false);
                rank_icon.sprite = season_rank_2;
            }
            else if (league_ranking.rank.Equals(3))
            {
                bg.sprite = season_list_bg_3;
                rank_icon.gameObject.SetActive(true); rank_txt.gameObject.SetActive(false);
                rank_icon.sprite = season_rank_3;
            }
            else
            {
                bg.sprite = season_list_bg_others;
                rank_icon.gameObject.SetActive(false); rank_txt.gameObject.SetActive(true);
                rank_txt.text = league_ranking.rank.ToString();
            }
        }

        //티어셋팅
        Data_Player_LevelInfo data_player_leveId = DataManager.Instance.GetDataTableOnce<Data_Player_LevelInfo>(x => x.current_level.Equals(league_ranking.tier));
        // The tier is matched against the player level table's current_level, and a matching row
        // is needed to read its icon.
        tier_icon.sprite = Resources.Load<Sprite>(data_player_leveId.icon_res);

        //유저정보셋팅
        user_nick.text = league_ranking.nick;
        user_fan.text = league_ranking.fan.ToString();

        // The country is found by code in the country table; the result can be null.
        var countryInfo = DataManager.Instance.GetDataTableOnce<Data_CountryInfo>(x => x.counry_code.Equals(league_ranking.country));
        if (countryInfo == null)
        {
            // With no matching country the flag sprite is cleared, so a reused row does not keep
            // the previous player's flag.
            user_country.sprite = null;
        }
        else
        {
            user_country.sprite = Resources.Load<Sprite>(countryInfo.icon_res);
        }
    }
}
