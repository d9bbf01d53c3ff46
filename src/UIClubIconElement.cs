/*
 * Fills a club icon slot by loading the sprite at the icon entry's icon_res path from Resources;
 * club_icon_select is not touched here.
 */
using UnityEngine;
using UnityEngine.UI;
using Network.Packet;

public class UIClubIconElement : DynamicScrollViewItem
{
    public Image club_icon;
    public Image club_icon_select;

    protected override void Awake()
    {
        base.Awake();
    }

    public void SetClubIconElement(Data_Club_IconInfo club_icon_data)
    {
        club_icon.sprite = Resources.Load<Sprite>(club_icon_data.icon_res);
    }
}
