/*
 * Fills one row of a club search list from a ClubInfo. It shows the icon sprite (looked up in the
 * icon table by club_icon_id), the level, the club and master names, the member count as "current
 * / max" and the tag. It also styles the join button by the club's join type.
 */
using UnityEngine;
using UnityEngine.UI;
using Network.Packet;

public class UIClubJoinElement : DynamicScrollViewItem
{
    private ClubInfo save_club_list;

    [Header("element info")]
    public Image club_icon;
    public Text club_level;
    public Text club_name;
    public Text club_master_name;
    public Text club_member_num;
    public Image club_join_btn;
    public MultiLanguageLabel club_join_txt;
    public Text club_tag;

    [Header("Sprite")]
    public Sprite club_join_sprite;
    public Sprite club_accept_sprite;

    /// <summary>
    /// Label keys passed to club_join_txt.SetText for the free and accept join types.
    /// </summary>
    [HideInInspector] 
    public string club_free = "UI_Club_JoinFree";
    
    [HideInInspector] 
    public string club_accept = "UI_Club_JoinAccept";

    protected override void Awake()
    {
        base.Awake();
    }

    public void SetClubJoinElement(ClubInfo club_list)
    {
        save_club_list = club_list;

        Data_Club_IconInfo club_icon_table = DataManager.Instance.GetData<Data_Club_IconInfo>(club_list.club_icon_id);
        club_icon.sprite = Resources.Load<Sprite>(club_icon_table.icon_res); 
        club_level.text = "Lv " + club_list.level; 
        club_name.text = club_list.club_nick;
        club_master_name.text = club_list.master_nick;
        club_member_num.text = club_list.cur_member + " / " + club_list.max_member;
        club_tag.text = club_list.club_tag;

        // join_type is compared as an exact string. Any value other than "free" or "accept" leaves
        // the button sprite and text as they were.
        if(club_list.join_type == "free")
        {
            club_join_btn.sprite = club_join_sprite;
            club_join_txt.SetText(club_free);
        }
        else if(club_list.join_type == "accept")
        {
            club_join_btn.sprite = club_accept_sprite;
            club_join_txt.SetText(club_accept);
        }
    }
}
