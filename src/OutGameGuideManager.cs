/*
 * Shows step-by-step help pages for out-of-game screens. OnHelpGuide maps the screen's UiId to a
 * guide kind, takes the first table entry of that kind, copies its page objects into guide_list
 * and shows the first page; OnGameGuide does the same but once per PlayerPrefs key. OnClickCancel
 * hides the visible page and opens the next, and after the last asks the scene's UIHelp to finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OutGameGuideManager : MonoBehaviour {
    [System.Serializable]
    public class OutGameGuideTable
    {
        public OutGameGuide title;
        /// <summary>
        /// Pages in the order OnClickCancel steps through them.
        /// </summary>
        public List<GameObject> guids;
        /// <summary>
        /// PlayerPrefs key whose value 1 marks this guide as seen; entries sharing a key share the
        /// flag.
        /// </summary>
        public string key_value;
    }

    [Header("table_info")]
    public OutGameGuideTable[] table_info;

    public enum OutGameGuide
    {
        TEAM,
        CHARACTER,
        ITEM,
        MISSION,
        SHOP,
        SKILL,
        Lobby,
        Social,
        Live,
        SMatching,
        Season,
        UserProfile,
        ClubProfile,
        Upgrade
    }

    public static OutGameGuideManager m_instance = null;

    public static OutGameGuideManager instance
    {
        get{
            if (m_instance == null){
                m_instance = FindObjectOfType<OutGameGuideManager>();
            }
            return m_instance;
        }
    }
    
    private UiCtrl pre_UI;
    private List<GameObject> guide_list = new List<GameObject>();
    
    private void Awake()
    {
        // The getter searches the scene first, so it keeps whichever manager it finds, which may
        // not be this one.
        if (instance == null)
            m_instance = this;
    }

    void Start () {

    }

    public void OnHelpGuide(UiCtrl curUI, string situation = null, bool once = false)
    {
        // A fresh list each call forgets the pages of an earlier guide without hiding them.
        guide_list.Clear();
        guide_list = new List<GameObject>();
        OutGameGuideTable curRuleSheet = null;
        // Lobby is the fallback: any UiId not listed, and the main screen whatever change_nick
        // holds, give the Lobby guide.
        OutGameGuide curGuide = OutGameGuide.Lobby;
        switch (curUI.uiId)
        {
            case UiId.UISectionTeamManagement:
                {
                    curGuide = OutGameGuide.TEAM;
                }
                break;
            case UiId.UISectionCharacterManagement:
                {
                    // 스킬 가이드
                    if(UI_top.instance.skilltap)
                    {
                        curGuide = OutGameGuide.SKILL;
                    }
                    else
                    {
                        curGuide = OutGameGuide.CHARACTER;
                    }
                    
                }
                break;
            case UiId.UISectionMissionManagement:
                {
                    curGuide = OutGameGuide.MISSION;
                }
                break;
            case UiId.UISectionShopManagement:
                {
                    curGuide = OutGameGuide.SHOP;
                }
                break;
            case UiId.UISectionMainManagement:
                {
                    if(Singleton<GameInstance>.instance.myInfo.change_nick >= 0)
                    {
                        curGuide = OutGameGuide.Lobby;
                    }
                }
                break;
            case UiId.UISectionSocialManagement:
                {
                    curGuide = OutGameGuide.Social;
                }
                break;
            case UiId.UISectionLiveManagement:
                {
                    curGuide = OutGameGuide.Live;
                }
                break;
            case UiId.UISectionSMatchingManagement:
                {
                    curGuide = OutGameGuide.SMatching;
                }
                break;
            case UiId.UISectionSeasonManagement:
                {
                    curGuide = OutGameGuide.Season;
                }
                break;
            case UiId.UISectionUserProfileManagement:
                {
                    curGuide = OutGameGuide.UserProfile;
                }
                break;
            case UiId.UISectionClubProfileManagement:
                {
                    curGuide = OutGameGuide.ClubProfile;
                }
                break;
            case UiId.UISectionUpgradeManagement:
                {
                    curGuide = OutGameGuide.Upgrade;
                }
                break;
        }
        
        // Takes the first entry whose title matches; later entries with the same title are never
        // used.
        for(int i = 0; i<table_info.Length; i++)
        {
            if(table_info[i].title == curGuide)
            {
                curRuleSheet = table_info[i];
                break;
            }
        }

        // Returns before touching the seen flag, so a missing entry stays unmarked.
        if(curRuleSheet == null || curRuleSheet.guids == null)
        {
            return;
        }

        // From OnGameGuide the pages show only the first time: the entry's key_value marks them seen.
        if (once)
        {
            // GetInt gives 0 for a missing key, so a new entry passes; the flag is written before
            // any page shows, so the guide counts as seen even if closed at once.
            if (PlayerPrefs.GetInt(curRuleSheet.key_value) == 1)
                return;
            PlayerPrefs.SetInt(curRuleSheet.key_value, 1);
        }

        for(int i = 0; i < curRuleSheet.guids.Count; i++)
        {
            guide_list.Add(curRuleSheet.guids[i]);
        }

        // Only the first page is opened here; if it is null nothing shows, and OnClickCancel then
        // finds no active page.
        if(guide_list.Count > 0 && guide_list[0] != null)
        {
            guide_list[0].SetActive(true);
        }
    }

    /// <summary>
    /// Called as a screen opens: its help pages show once, the first time.
    /// </summary>
    public void OnGameGuide(UiCtrl curUI, string situation = null)
    {
        OnHelpGuide(curUI, situation, true);
    }

    public void OnClickGuideBtn()
    {
    }

    public void OnClickCancel()
    {
        bool closeHelp = false;
        // Example with three pages and page 0 open: it hides 0, opens 1 and stops. On page 2 it
        // hides it, finds no next page, and closeHelp stays true. A null next page also leaves
        // closeHelp true.
        for (int i = 0; i < guide_list.Count; i++)
        {
            if(guide_list[i] != null && guide_list[i].activeInHierarchy)
            {
                closeHelp = true;
                guide_list[i].SetActive(false);
                if(i + 1 < guide_list.Count && guide_list[i + 1] != null)
                {
                    closeHelp = false;
                    guide_list[i + 1].SetActive(true);
                    break;
                }
            }
        }

        if(closeHelp)
        {
            // Finishing is handed to the first UIHelp found in the scene; without one the pages
            // are simply hidden.
            UIHelp uihelp = FindObjectOfType<UIHelp>();
            if(uihelp != null)
            {
                uihelp.FinishGuide();
            }
        }
    }

    /// <summary>
    /// Clears every entry's seen flag so OnGameGuide shows each guide again.
    /// </summary>
    private void DeletKey()
    {
        for (int i = 0; i < table_info.Length; i++)
        {
            PlayerPrefs.DeleteKey(table_info[i].key_value);
        }
    }
}
