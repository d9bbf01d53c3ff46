/*
 * Fills one row of a club search list from a server ClubInfo packet. It looks up the club's icon
 * row in the icon data table and loads its sprite, writes the level, names, member count and tag
 * into the labels, and styles the join button from the club's join type and the local player's
 * club state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIClubSearchElement : DynamicScrollViewItem
{
    [Header("element info")]
    public Image club_icon;
    public Text club_level;
    public Text club_name;
    public Text club_master_name;
    public Text club_member_num;
    public Text club_tag;
    public Image club_join_btn;
    public MultiLanguageLabel club_join_txt;

    [Header("Sprite")]
    public Sprite club_join_sprite;
    public Sprite club_accept_sprite;

    private string club_free = "UI_Club_JoinFree";
    private string club_accept = "UI_Club_JoinAccept";


    protected override void Awake()
    {
        base.Awake();
    }

    public void SetClubSearchElement(Network.Packet.ClubInfo search_club)
    {
        // GetDataTableOnce returns the row whose club_icon_id matches the packet's; that row's
        // icon_res path is then loaded from Resources as the icon sprite.
        Data_Club_IconInfo icon_data = DataManager.Instance.GetDataTableOnce<Data_Club_IconInfo>
            (x => x.club_icon_id.Equals(search_club.club_icon_id));

        club_icon.sprite = Resources.Load<Sprite>(icon_data.icon_res);

        club_level.text = "Lv " + search_club.level;
        club_name.text = search_club.club_nick;
        club_master_name.text = search_club.master_nick;
        club_member_num.text = search_club.cur_member + " / " + search_club.max_member;
        club_tag.text = search_club.club_tag;

        // A join type other than "free" or "accept" changes nothing, so the button keeps whatever
        // sprite and text it already had.
        if (search_club.join_type == "free")
        {
            club_join_btn.sprite = club_join_sprite;
            club_join_txt.SetText(club_free);
        }
        else if (search_club.join_type == "accept")
        {
            club_join_btn.sprite = club_accept_sprite;
            club_join_txt.SetText(club_accept);
        }

        // States 0 and 1 both clear the material and enable the UICustomButton. State 2 applies
        // the lobby's grayScale material and disables the button so it can't be pressed. Any other
        // value leaves the button as it was.
        if (GameInstance.instance.mySocialInfo.club_state == 0)
        {
            club_join_btn.material = null;
            club_join_btn.GetComponent<UICustomButton>().enabled = true;
        }
        else if (GameInstance.instance.mySocialInfo.club_state == 1)
        {
            club_join_btn.material = null;
            club_join_btn.GetComponent<UICustomButton>().enabled = true;
        }
        else if (GameInstance.instance.mySocialInfo.club_state == 2)
        {
            club_join_btn.material = UILobby.instance.grayScale;
            club_join_btn.GetComponent<UICustomButton>().enabled = false;
        }
    }

}
