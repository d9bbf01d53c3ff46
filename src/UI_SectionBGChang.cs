/*
 * Shows one background per top-level section screen. Every configured entry's object is hidden,
 * then the entry at a fixed list index for the given UiId is turned on and given its sprite.
 * Entries are matched by their position in the list, not by section_name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SectionBgChang : MonoBehaviour {

    /// <summary>
    /// One entry per section: the object to show and the sprite put on that object's Image.
    /// </summary>
    [System.Serializable]
    public class SectionControlBG
    {
        public string section_name;
        public GameObject section_obj;
        public Sprite section_bg_sprite;
    }
    
    /// <summary>
    /// Order matters: index 0 is character management through index 11 for season, as mapped in
    /// ChangSectionBG, so the list needs at least twelve entries to cover every case.
    /// </summary>
    public List<SectionControlBG> section_control_bg;
    
    public void ChangSectionBG(UiId uiId)
    {
        // Hides every entry first, so only the chosen section stays visible. A UiId with no case
        // below leaves all of them hidden.
        for (int i = 0; i < section_control_bg.Count; i++)
        {
            section_control_bg[i].section_obj.SetActive(false);
        }

        // Each case turns on one entry and sets its sprite, so each entry's object needs an Image
        // component.
        switch (uiId)
        {
            case UiId.UISectionCharacterManagement:
                section_control_bg[0].section_obj.SetActive(true);
                section_control_bg[0].section_obj.GetComponent<Image>().sprite = section_control_bg[0].section_bg_sprite;
                break;

            case UiId.UISectionLiveManagement:
                section_control_bg[1].section_obj.SetActive(true);
                section_control_bg[1].section_obj.GetComponent<Image>().sprite = section_control_bg[1].section_bg_sprite;
                break;

            case UiId.UISectionMainManagement:
                section_control_bg[2].section_obj.SetActive(true);
                section_control_bg[2].section_obj.GetComponent<Image>().sprite = section_control_bg[2].section_bg_sprite;
                break;

            case UiId.UISectionMissionManagement:
                section_control_bg[3].section_obj.SetActive(true);
                section_control_bg[3].section_obj.GetComponent<Image>().sprite = section_control_bg[3].section_bg_sprite;
                break;

            case UiId.UISectionOptionManagement:
                section_control_bg[4].section_obj.SetActive(true);
                section_control_bg[4].section_obj.GetComponent<Image>().sprite = section_control_bg[4].section_bg_sprite;
                break;

            case UiId.UISectionShopManagement:
                section_control_bg[5].section_obj.SetActive(true);
                section_control_bg[5].section_obj.GetComponent<Image>().sprite = section_control_bg[5].section_bg_sprite;
                break;

            case UiId.UISectionTeamManagement:
                section_control_bg[6].section_obj.SetActive(true);
                section_control_bg[6].section_obj.GetComponent<Image>().sprite = section_control_bg[6].section_bg_sprite;
                break;
            case UiId.UISectionSocialManagement:
                section_control_bg[7].section_obj.SetActive(true);
                section_control_bg[7].section_obj.GetComponent<Image>().sprite = section_control_bg[7].section_bg_sprite;
                break;
            case UiId.UISectionClubProfileManagement:
                section_control_bg[8].section_obj.SetActive(true);
                section_control_bg[8].section_obj.GetComponent<Image>().sprite = section_control_bg[8].section_bg_sprite;
                break;
            case UiId.UISectionUserProfileManagement:
                section_control_bg[9].section_obj.SetActive(true);
                section_control_bg[9].section_obj.GetComponent<Image>().sprite = section_control_bg[9].section_bg_sprite;
                break;
            case UiId.UISectionSMatchingManagement:
                section_control_bg[10].section_obj.SetActive(true);
                section_control_bg[10].section_obj.GetComponent<Image>().sprite = section_control_bg[10].section_bg_sprite;
                break;
            case UiId.UISectionSeasonManagement:
                section_control_bg[11].section_obj.SetActive(true);
                section_control_bg[11].section_obj.GetComponent<Image>().sprite = section_control_bg[11].section_bg_sprite;
                break;
        }
    }
}
