using System;
using UnityEngine;
using UnityEngine.UI;
using Network;
using Network.Packet;

/// <summary>
/// Skill list entry. It shows the skill's level, whether it is equipped, and a greyed-out locked
/// state if the character does not own the skill.
/// </summary>
public class UISkillElement : DynamicScrollViewItem
{
    UI_SkillControl ui_skillCtrl;

    [HideInInspector]
    public Skill cur_skill;

    [HideInInspector]
    public Data_SkillInfo skill_info;

    [HideInInspector]
    public Data_Skill_LevelInfo skill_level_info;

    public Sprite skill_normal_line;
    public Sprite skill_serve_line;
    public Image element_out_bg;
    public Image element_icon;
    public Image element_select;
    public Text element_level;
    public GameObject element_equip_img;
    public Image element_line;

    [Header("SFX")]
    public Sfx levelup_sfx;
    public Sfx unlock_sfx;

    protected override void Awake()
    {
        base.Awake();

        // Finds the control by scene search once, in Awake; it is null if none exists.
        ui_skillCtrl = FindObjectOfType<UI_SkillControl>();
    }

    //보유 스킬 정보
    public void SetSkillList(CharacterInfo_Summary p_char, Data_SkillInfo p_skill_info, Data_Skill_LevelInfo p_skill_level_info, UI_SkillControl.EquipSkillIcon[] p_equip_skill_icon)
    {
        skill_info = p_skill_info;      // 해당 스킬 기본 정보
        skill_level_info = p_skill_level_info;

        // The line sprite is hidden when skill_anim is 1.
        if (p_skill_info.skill_anim == 1)
        {
            element_line.gameObject.SetActive(false);
        }
        else
        {
            element_line.gameObject.SetActive(true);
        }

        // A skill matches only when id, category and animation number all agree.
        cur_skill = p_char.skill_list.Find(x => x.skill_id.Equals(p_skill_info.skill_id) && x.ctg.Equals(p_skill_info.skill_ctg) && x.ani_num.Equals(p_skill_info.skill_anim));        //캐릭터의 스킬 리스트를 가져와서, 스킬의 아이디로 매칭
        switch (p_skill_info.skill_ctg)
        {
            case "stroke":
                element_out_bg.sprite = SettingResources.skill_stroke_bg;
                element_line.sprite = skill_normal_line;
                break;

            case "serve":
                element_out_bg.sprite = SettingResources.skill_serve_bg;
                element_line.sprite = skill_serve_line;
                break;
        }

        element_equip_img.SetActive(false);
        if (cur_skill != null)
        {                                                                                                                                          //끼고있는 스킬의 유닛 아이디와 매칭
            // The equipped id is char_id_skill_id_ani, with ani padded to two digits (for example,
            // ani 3 gives "_03"). Slots 1 to 6 are checked, so the array needs at least 7 entries.
            // The equipped marker is turned off above and turned on here only on a match.
            if (p_equip_skill_icon[2].equipSkill_id == p_char.char_id + "_" + cur_skill.skill_id + "_" + string.Format("{0:D2}", cur_skill.ani_num) ||     //키고있는 스킬의 id값(이펙트 제외)
                p_equip_skill_icon[1].equipSkill_id == p_char.char_id + "_" + cur_skill.skill_id + "_" + string.Format("{0:D2}", cur_skill.ani_num) ||
                p_equip_skill_icon[3].equipSkill_id == p_char.char_id + "_" + cur_skill.skill_id + "_" + string.Format("{0:D2}", cur_skill.ani_num) ||
                p_equip_skill_icon[4].equipSkill_id == p_char.char_id + "_" + cur_skill.skill_id + "_" + string.Format("{0:D2}", cur_skill.ani_num) ||
                p_equip_skill_icon[5].equipSkill_id == p_char.char_id + "_" + cur_skill.skill_id + "_" + string.Format("{0:D2}", cur_skill.ani_num) ||
                p_equip_skill_icon[6].equipSkill_id == p_char.char_id + "_" + cur_skill.skill_id + "_" + string.Format("{0:D2}", cur_skill.ani_num))
            {
                element_equip_img.SetActive(true);
            }
        }

        element_icon.sprite = Resources.Load<Sprite>(p_skill_info.icon_res);
        if (cur_skill == null)
        {                                           //해당 스킬이 서버에서 가져온 넘들 중에 exit가 없는 경우 = 보유하고 있지 않은 스킬이다.
            // An unowned skill shows level 1.
            element_level.text = "Lv 1";
        }
        else
        {
            element_level.text = "Lv " + cur_skill.level;
        }
        
        // An owned skill gets the default material and enabled buttons back, so a recycled entry
        // does not stay locked.
        if(cur_skill == null)   
        {
            //gray scale image
            Transform[] allElement = GetComponentsInChildren<Transform>();
            for (int i = 0; i < allElement.Length; ++i)
            {
                if (allElement[i].GetComponent<Image>() != null)
                {
                    allElement[i].GetComponent<Image>().material = UILobby.instance.grayScale;
                }
                if (allElement[i].GetComponent<Button>() != null)
                {
                    allElement[i].GetComponent<Button>().enabled = false;
                }
            }
        }
        else
        {
            Transform[] allElement = GetComponentsInChildren<Transform>();
            for (int i = 0; i < allElement.Length; ++i)
            {
                if (allElement[i].GetComponent<Image>() != null)
                {
                    allElement[i].GetComponent<Image>().material = null;
                }
                if (allElement[i].GetComponent<Button>() != null)
                {
                    allElement[i].GetComponent<Button>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Toggles the highlight only for owned skills. A skill the character does not own is always
    /// deselected.
    /// </summary>
    public void SelectedElement(CharacterInfo_Summary p_char, Data_SkillInfo p_skill_info, Data_Skill_LevelInfo p_skill_level_info)
    {
        // 수동 스킬을 서버에서 가져온 데이터로 리스트업해서, 비교한다.
        // 리스트업 된 데이터에 = 보유하고 있는게 전혀없으면 select를 off 시켜준다.
        // 리스트업 된 데이터에 = 보유하고 있는게 존재하면 select를 On/Off 시켜준다.
        Skill t_skill = p_char.skill_list.Find(x => x.skill_id.Equals(p_skill_info.skill_id) && x.ctg.Equals(p_skill_info.skill_ctg) && x.ani_num.Equals(p_skill_info.skill_anim));    //캐릭터의 스킬 리스트를 가져와서, 스킬의 아이디로 매칭

        if (t_skill == null)
        {
            element_select.gameObject.SetActive(false);
        }
        else
        {
            if (element_select.gameObject.activeInHierarchy)
            {
                element_select.gameObject.SetActive(false);
            }
            else
            {
                element_select.gameObject.SetActive(true);
            }
        }
    }
}
