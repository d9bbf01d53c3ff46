/*
 * Drives a character's skill screen: seven equip slots (a leader slot at index 0, "serve" slots at
 * 1–2 and "stroke" slots at 3–6), a scrolling list of the character's skills for the selected
 * slot, and a detail panel with equip, level-up and slot-purchase controls. OnEnable parses the
 * character's equipped-skill strings into slot icons and opens a slot. OnClickSlotButton loads
 * skill_data for that slot and rebuilds the list, and the list's bind and tap callbacks select an
 * entry and redraw the detail panel. Equipping only rewrites equipSkillIcon locally, and OnDisable
 * later diffs it against curMyChar and sends the changed slots in one request. Level-ups and slot
 * purchases are sent at once, and they rely on save_slotNum, pre_index and pre_skillElement, which
 * are set when an entry is selected, either by a tap or automatically when the list binds the
 * slot's equipped skill.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;
using Network;
using Network.Protocols;
using Network.Packet;

public class UI_SkillControl : MonoBehaviour
{
    /// <summary>
    /// Resolved once in Awake; OnEnable reads its treatChar each time the screen opens.
    /// </summary>
    UISectionCharacterManagement charMgr;
    LobbyCharacter curChar;
    /// <summary>
    /// The list shown for the current slot: the character's skills in the slot's category,
    /// reordered by SkillSort. Entry indexes used by the list callbacks, pre_index and the row
    /// arithmetic all refer to this order. It is null while the leader slot is shown.
    /// </summary>
    List<Data_SkillInfo> skill_data = null;
    /// <summary>
    /// Level-table row for the skill shown in the detail panel, keyed by character, skill id and
    /// owned level; recomputed on every slot click, entry selection and level-up press.
    /// </summary>
    Data_Skill_LevelInfo skill_level_data = null;
    /// <summary>
    /// Parsed table rows for each equipped non-leader slot, filled by SettingEquipSkillIcon; the
    /// two _02 rows are set to null while their slot is locked or empty.
    /// </summary>
    Data_SkillInfo sb_skill_id = new Data_SkillInfo();
    Data_SkillInfo sf_skill_id = new Data_SkillInfo();
    Data_SkillInfo nb_skill_id_01 = new Data_SkillInfo();
    Data_SkillInfo nb_skill_id_02 = new Data_SkillInfo();
    Data_SkillInfo nf_skill_id_01 = new Data_SkillInfo();
    Data_SkillInfo nf_skill_id_02 = new Data_SkillInfo();
    /// <summary>
    /// Server-side record of the character (slot strings, owned skill_list with levels, atk,
    /// level); OnDisable compares the slot icons against its slot strings to find what changed.
    /// </summary>
    Network.Packet.CharacterInfo_Summary curMyChar;
    /// <summary>
    /// Every list element bound since the last rebuild, without duplicates; searched to find the
    /// element holding the next animation of the selected skill.
    /// </summary>
    private List<UISkillElement> skillElement_List = new List<UISkillElement>();

    /// <summary>
    /// Element of the last selected list entry; pre_index below is its index in skill_data. Equip
    /// and level-up act on this pair.
    /// </summary>
    UISkillElement pre_skillElement = null;
    /// <summary>
    /// Bound element for the same skill id with the next animation number, or null; animated when a
    /// level-up reaches the unlock level.
    /// </summary>
    UISkillElement unlock_skill = null;
    /// <summary>
    /// Index into skill_data of the last selected entry.
    /// </summary>
    int pre_index;

    /// <summary>
    /// Label tint for slots 4 and 6 when bought or empty; _myBlue marks a locked slot that shows a
    /// price. Channels are divided by 255, e.g. 231 / 255 ≈ 0.906.
    /// </summary>
    Color _myYellow = new Color(255f / 255f, 231f / 255f, 69f / 255f);
    Color _myBlue = new Color(0f, 197f / 255f, 1f);

    private Vector3 save_grid;

    /// <summary>
    /// Set by slot clicks and by equipping. While true, binding the entry that matches
    /// save_click_skill_id also scrolls the grid to it; the scroll tween clears it on reaching its
    /// target, so later rebinds of that entry only reselect it.
    /// </summary>
    private bool clickSlotOrEquip = false;

    /// <summary>
    /// Last slot whose panel was fully set up. UI_top remembers it, and a cancelled slot purchase
    /// returns to it; a click on a locked slot returns before changing it.
    /// </summary>
    private int save_pre_slot_num;
    /// <summary>
    /// Slot last clicked, locked or not; equip, purchase, preview and the equip-button checks all
    /// act on it.
    /// </summary>
    private int save_slotNum;

    /// <summary>
    /// Scroll target returned by ScrollLerpDown; the tween moves the grid to its negation.
    /// </summary>
    private float save_anchor_position;
    /// <summary>
    /// Grid y captured just before each list rebuild; the scroll tween starts from it.
    /// </summary>
    private float save_pre_anchor_position;

    void Awake()
    {
        // Only the section reference is cached here; the character itself is read in OnEnable, so
        // the screen follows whichever character is being treated when it opens.
        charMgr = UIManager.instance.GetUi(UiId.UISectionCharacterManagement) as UISectionCharacterManagement;
    }

    void OnEnable()
    {
        // Sets skilltap on UI_top each time the screen opens.
        UI_top.instance.skilltap = true;
        this.curChar = charMgr.treatChar;
        // Find returns null when no owned character has this id, and every later step dereferences
        // curMyChar, so the treated character must be in my_characters.
        curMyChar = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(curChar.char_Id));
        // Icons must be filled before a slot is opened, because OnClickSlotButton copies the
        // slot's equipSkill_id into save_click_skill_id and reads the parsed skill rows.
        SettingEquipSkillIcon();
        // Reopens the slot remembered in UI_top; zero or a negative value falls back to the leader
        // slot. Example: last shown slot 5 reopens slot 5.
        if (UI_top.instance.skill_save_slot <= 0)
            OnClickSlotButton(0);
        else
            OnClickSlotButton(UI_top.instance.skill_save_slot);
    }

    void OnDisable()
    {
        // Equip changes exist only in equipSkillIcon while the screen is open. Leaving the screen
        // sends just the slots whose id differs from curMyChar, and sends nothing when none
        // differ.
        List<EquipSkillInfo> diff_equip_skill = new List<EquipSkillInfo>();
        CheckSlotChangeSkill(diff_equip_skill);

        if (diff_equip_skill == null || diff_equip_skill.Count <= 0)
            return;

        // The request carries the user, the character and only the changed slot entries.
        P_EquipSkill.Req req = new P_EquipSkill.Req();
        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
        req.char_id = curChar.char_Id;
        req.equip_list = diff_equip_skill;

        // On a failed result, EC_NEED_UPGRADE shows a one-button popup whose confirm opens the
        // store page, and any other code shows the generic error popup. A successful result has no
        // handling here.
        NetInterfaceApi.instance.EquipSkill(req, (P_EquipSkill.ResCallback res) => {
            if (res.result != Network.Protocols.ENET_ERRORCODE.EC_SUCCESS)
            {
                print("#network# NetInterfaceApi.instance.EquipCostume:" + res.result);

                if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                {
                    var popUp = new Popup.OneButton
                    {
                        Title = "UI_VersionUpdate ",
                        Message = "Sys_popup_versionUpdate",
                        Monetary = null,
                        FirstBtn_Txt = "UI_Confirm"
                    };
                    popUp.Popup(ok1 =>
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                    });
                    PopupManager.Instance.Push(popUp);
                }
                else
                {
                    // The error popup receives only the result code.
                    var popUp = new Popup.ErrorCode
                    {
                        Error_code = res.result
                    };
                    popUp.Popup(ok_1 =>
                    {
                        if(ok_1)
                        {

                        }
                    });
                    PopupManager.Instance.Push(popUp);
                }
            }
            else
            {

            }
        });
    }

    /// <summary>
    /// Appends one entry per slot whose icon id differs from curMyChar's slot string, using the
    /// slot's inspector-set slot_name and the icon's current id. Slot 0 is never compared, and
    /// entries are added in the order 2, 1, 3, 4, 5, 6. Example: if only slot 5 went from "X_a_01"
    /// to "X_b_02", the list gets one entry with slot 5's name and "X_b_02".
    /// </summary>
    void CheckSlotChangeSkill(List<EquipSkillInfo> diff_equip_skill)
    {
        if (curMyChar.sf_skill_slot != equipSkillIcon[2].equipSkill_id)
        {
            var equipSkillInfo = new EquipSkillInfo();
            equipSkillInfo.slot_name = equipSkillIcon[2].equipSkill_slot_name;
            equipSkillInfo.skill_name = equipSkillIcon[2].equipSkill_id;
            diff_equip_skill.Add(equipSkillInfo);
        }

        if (curMyChar.sb_skill_slot != equipSkillIcon[1].equipSkill_id)
        {
            var equipSkillInfo = new EquipSkillInfo();
            equipSkillInfo.slot_name = equipSkillIcon[1].equipSkill_slot_name;
            equipSkillInfo.skill_name = equipSkillIcon[1].equipSkill_id;
            diff_equip_skill.Add(equipSkillInfo);
        }

        if (curMyChar.nb_skill_slot_01 != equipSkillIcon[3].equipSkill_id)
        {
            var equipSkillInfo = new EquipSkillInfo();
            equipSkillInfo.slot_name = equipSkillIcon[3].equipSkill_slot_name;
            equipSkillInfo.skill_name = equipSkillIcon[3].equipSkill_id;
            diff_equip_skill.Add(equipSkillInfo);
        }

        // Slots 4 and 6 are skipped while curMyChar still lists them as "lock"; once bought, an
        // empty or new id is compared like the other slots.
        if (curMyChar.nb_skill_slot_02 != "lock" && curMyChar.nb_skill_slot_02 != equipSkillIcon[4].equipSkill_id)
        {
            var equipSkillInfo = new EquipSkillInfo();
            equipSkillInfo.slot_name = equipSkillIcon[4].equipSkill_slot_name;
            equipSkillInfo.skill_name = equipSkillIcon[4].equipSkill_id;
            diff_equip_skill.Add(equipSkillInfo);
        }

        if (curMyChar.nf_skill_slot_01 != equipSkillIcon[5].equipSkill_id)
        {
            var equipSkillInfo = new EquipSkillInfo();
            equipSkillInfo.slot_name = equipSkillIcon[5].equipSkill_slot_name;
            equipSkillInfo.skill_name = equipSkillIcon[5].equipSkill_id;
            diff_equip_skill.Add(equipSkillInfo);
        }

        if (curMyChar.nf_skill_slot_02 != "lock" && curMyChar.nf_skill_slot_02 != equipSkillIcon[6].equipSkill_id)
        {
            var equipSkillInfo = new EquipSkillInfo();
            equipSkillInfo.slot_name = equipSkillIcon[6].equipSkill_slot_name;
            equipSkillInfo.skill_name = equipSkillIcon[6].equipSkill_id;
            diff_equip_skill.Add(equipSkillInfo);
        }
    }

    /// <summary>
    /// Rebuilds the slot icons from curMyChar's slot strings of the form char_skill_anim split on
    /// '_': "C1_S2_03" gives char "C1", skill "S2" and int.Parse("03") = 3. The first matching
    /// skill-table row supplies the icon, and the owned skill with the same skill id, animation and
    /// the slot's category supplies "Lv n". First() throws when no row matches, and Find returns
    /// null when no owned skill matches.
    /// </summary>
    void SettingEquipSkillIcon()
    {
        Data_CharacterInfo charInfo = DataManager.Instance.GetData<Data_CharacterInfo>(curMyChar.char_id);
        List<Data_LeaderSkillInfo> leader_skill_data = DataManager.Instance.GetDataTable<Data_LeaderSkillInfo>(x => x.leaderskill_shield.Equals(charInfo.leaderskill_shield));
        // Only replaced when a purchasable slot turns out to be locked.
        Data_ShopInfo slot_shop_data = new Data_ShopInfo();

        // Starts both purchasable slots in the unlocked look (price and currency hidden, yellow
        // label); only the locked branches below turn the price on.
        for (int i = 0; i < slot_monetary_img.Length; i++)
        {
            slot_monetary_img[i].gameObject.SetActive(false);
            slot_price[i].gameObject.SetActive(false);

            slot_label[i].color = _myYellow;
        }

        // The leader slot shows the icon of the first leader-skill row that shares the character's
        // leaderskill_shield.
        equipSkillIcon[0].equipSkill_icon.sprite = Resources.Load<Sprite>(leader_skill_data[0].res_icon);

        string[] split_sb_skill_slot = curMyChar.sb_skill_slot.Split(new char[] { '_' });
        sb_skill_id = DataManager.Instance.GetDataTable<Data_SkillInfo>(
                    x => x.char_id.Equals(split_sb_skill_slot[0]) && x.skill_id.Equals(split_sb_skill_slot[1]) && x.skill_anim.Equals(int.Parse(split_sb_skill_slot[2]))).First();
        equipSkillIcon[1].equipSkill_icon.sprite = Resources.Load<Sprite>(sb_skill_id.icon_res);
        equipSkillIcon[1].equipSkill_id = curMyChar.sb_skill_slot;
        equipSkillIcon[1].equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(split_sb_skill_slot[1]) && x.ani_num.Equals(int.Parse(split_sb_skill_slot[2])) && x.ctg.Equals(equipSkillIcon[1].equipSkill_slot_ctg)).level;
        string[] split_sf_skill_slot = curMyChar.sf_skill_slot.Split(new char[] { '_' });
        sf_skill_id = DataManager.Instance.GetDataTable<Data_SkillInfo>(
                    x => x.char_id.Equals(split_sf_skill_slot[0]) && x.skill_id.Equals(split_sf_skill_slot[1]) && x.skill_anim.Equals(int.Parse(split_sf_skill_slot[2]))).First();
        equipSkillIcon[2].equipSkill_icon.sprite = Resources.Load<Sprite>(sf_skill_id.icon_res);
        equipSkillIcon[2].equipSkill_id = curMyChar.sf_skill_slot;
        equipSkillIcon[2].equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(split_sf_skill_slot[1]) && x.ani_num.Equals(int.Parse(split_sf_skill_slot[2])) && x.ctg.Equals(equipSkillIcon[2].equipSkill_slot_ctg)).level;
        string[] split_nb_skill_slot_01 = curMyChar.nb_skill_slot_01.Split(new char[] { '_' });
        nb_skill_id_01 = DataManager.Instance.GetDataTable<Data_SkillInfo>(
                    x => x.char_id.Equals(split_nb_skill_slot_01[0]) && x.skill_id.Equals(split_nb_skill_slot_01[1]) && x.skill_anim.Equals(int.Parse(split_nb_skill_slot_01[2]))).First();
        equipSkillIcon[3].equipSkill_icon.sprite = Resources.Load<Sprite>(nb_skill_id_01.icon_res);
        equipSkillIcon[3].equipSkill_id = curMyChar.nb_skill_slot_01;
        equipSkillIcon[3].equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(split_nb_skill_slot_01[1]) && x.ani_num.Equals(int.Parse(split_nb_skill_slot_01[2])) && x.ctg.Equals(equipSkillIcon[3].equipSkill_slot_ctg)).level;
        // Slot 4 has three states: a skill string (parsed and shown like the others), "lock" (icon
        // hidden, price shown), or null/empty (bought but unused: icon and price hidden). The
        // price widgets at index 0 belong to slot 4 and index 1 to slot 6.
        if (!String.IsNullOrEmpty(curMyChar.nb_skill_slot_02) && curMyChar.nb_skill_slot_02 != "lock")
        {
            string[] split_nb_skill_slot_02 = curMyChar.nb_skill_slot_02.Split(new char[] { '_' });
            nb_skill_id_02 = DataManager.Instance.GetDataTable<Data_SkillInfo>(
                        x => x.char_id.Equals(split_nb_skill_slot_02[0]) && x.skill_id.Equals(split_nb_skill_slot_02[1]) && x.skill_anim.Equals(int.Parse(split_nb_skill_slot_02[2]))).First();
            equipSkillIcon[4].equipSkill_icon.sprite = Resources.Load<Sprite>(nb_skill_id_02.icon_res);
            equipSkillIcon[4].equipSkill_id = curMyChar.nb_skill_slot_02;
            equipSkillIcon[4].equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(split_nb_skill_slot_02[1]) && x.ani_num.Equals(int.Parse(split_nb_skill_slot_02[2])) && x.ctg.Equals(equipSkillIcon[4].equipSkill_slot_ctg)).level;
            equipSkillIcon[4].equipSkill_obj.SetActive(true);
        }
        else if (curMyChar.nb_skill_slot_02 == "lock")
        {
            nb_skill_id_02 = null;
            // The icon keeps "lock" so later equip-button comparisons never match a real skill
            // string.
            equipSkillIcon[4].equipSkill_id = "lock";
            equipSkillIcon[4].equipSkill_obj.SetActive(false);

            // The price comes from the shop row named by the slot's equipSkill_slot_shop_id;
            // "gold" selects currency sprite 0, while "cash" and any other currency keep sprite 1.
            slot_shop_data = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_id.Equals(equipSkillIcon[4].equipSkill_slot_shop_id)).First();
            int monetorySet = 1;
            switch (slot_shop_data.currency)
            {
                case "gold":
                    monetorySet = 0;
                    break;

                case "cash":
                    monetorySet = 1;
                    break;
            }
            slot_monetary_img[0].gameObject.SetActive(true);
            slot_price[0].gameObject.SetActive(true);

            slot_monetary_img[0].sprite = SettingResources.monetorySprite[monetorySet];
            slot_price[0].text = slot_shop_data.price.ToString();

            slot_label[0].color = _myBlue;
        }
        else if (String.IsNullOrEmpty(curMyChar.nb_skill_slot_02))
        {
            nb_skill_id_02 = null;
            // An empty id marks a bought slot with nothing equipped; OnClickSlotButton shows the
            // blocked info group for it.
            equipSkillIcon[4].equipSkill_id = string.Empty;
            equipSkillIcon[4].equipSkill_obj.SetActive(false);

            slot_monetary_img[0].gameObject.SetActive(false);
            slot_price[0].gameObject.SetActive(false);

            slot_label[0].color = _myYellow;
        }

        string[] split_nf_skill_slot_01 = curMyChar.nf_skill_slot_01.Split(new char[] { '_' });
        nf_skill_id_01 = DataManager.Instance.GetDataTable<Data_SkillInfo>(
                    x => x.char_id.Equals(split_nf_skill_slot_01[0]) && x.skill_id.Equals(split_nf_skill_slot_01[1]) && x.skill_anim.Equals(int.Parse(split_nf_skill_slot_01[2]))).First();
        equipSkillIcon[5].equipSkill_icon.sprite = Resources.Load<Sprite>(nf_skill_id_01.icon_res);
        equipSkillIcon[5].equipSkill_id = curMyChar.nf_skill_slot_01;
        equipSkillIcon[5].equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(split_nf_skill_slot_01[1]) && x.ani_num.Equals(int.Parse(split_nf_skill_slot_01[2])) && x.ctg.Equals(equipSkillIcon[5].equipSkill_slot_ctg)).level;
        
        // Slot 6 follows the same three states as slot 4, using the price widgets at index 1.
        if (!String.IsNullOrEmpty(curMyChar.nf_skill_slot_02) && curMyChar.nf_skill_slot_02 != "lock")
        {
            string[] split_nf_skill_slot_02 = curMyChar.nf_skill_slot_02.Split(new char[] { '_' });
            nf_skill_id_02 = DataManager.Instance.GetDataTable<Data_SkillInfo>(
                        x => x.char_id.Equals(split_nf_skill_slot_02[0]) && x.skill_id.Equals(split_nf_skill_slot_02[1]) && x.skill_anim.Equals(int.Parse(split_nf_skill_slot_02[2]))).First();
            equipSkillIcon[6].equipSkill_icon.sprite = Resources.Load<Sprite>(nf_skill_id_02.icon_res);
            equipSkillIcon[6].equipSkill_id = curMyChar.nf_skill_slot_02;
            equipSkillIcon[6].equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(split_nf_skill_slot_02[1]) && x.ani_num.Equals(int.Parse(split_nf_skill_slot_02[2])) && x.ctg.Equals(equipSkillIcon[6].equipSkill_slot_ctg)).level;
            equipSkillIcon[6].equipSkill_obj.SetActive(true);
        }
        else if (curMyChar.nf_skill_slot_02 == "lock")
        {
            nf_skill_id_02 = null;
            equipSkillIcon[6].equipSkill_id = "lock";
            equipSkillIcon[6].equipSkill_obj.SetActive(false);

            slot_shop_data = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_id.Equals(equipSkillIcon[6].equipSkill_slot_shop_id)).First();
            int monetorySet = 1;
            switch (slot_shop_data.currency)
            {
                case "gold":
                    monetorySet = 0;
                    break;

                case "cash":
                    monetorySet = 1;
                    break;
            }
            slot_monetary_img[1].gameObject.SetActive(true);
            slot_price[1].gameObject.SetActive(true);

            slot_monetary_img[1].sprite = SettingResources.monetorySprite[monetorySet];
            slot_price[1].text = slot_shop_data.price.ToString();

            slot_label[1].color = _myBlue;
        }
        else if (String.IsNullOrEmpty(curMyChar.nf_skill_slot_02))
        {
            nf_skill_id_02 = null;
            equipSkillIcon[6].equipSkill_id = string.Empty;
            equipSkillIcon[6].equipSkill_obj.SetActive(false);

            slot_monetary_img[1].gameObject.SetActive(false);
            slot_price[1].gameObject.SetActive(false);

            slot_label[1].color = _myYellow;
        }
    }

    /// <summary>
    /// Selects a slot: it highlights the slot, fills the detail panel for its equipped skill, loads
    /// skill_data with the slot's category and rebuilds the list. Copying the slot's id into
    /// save_click_skill_id, together with clickSlotOrEquip, makes the list binding select and
    /// scroll to the equipped entry. A locked slot 4 or 6 starts the purchase flow and returns
    /// before the list or UI_top are touched.
    /// </summary>
    public void OnClickSlotButton(int slotNum)
    {
        clickSlotOrEquip = true;
        save_click_skill_id = equipSkillIcon[slotNum].equipSkill_id;        
        save_slotNum = slotNum;

        for (int i = 0; i < equipSkillIcon.Length; i++)
        {
            // Only the clicked slot keeps its highlight.
            equipSkillIcon[i].equipSkill_select.gameObject.SetActive(false);
        }
        equipSkillIcon[slotNum].equipSkill_select.gameObject.SetActive(true);
        {
            switch (slotNum)
            {
                // 지도자 스킬
                case (0):

                    // Leader slot: there is no list, so skill_data is null, and the panel shows
                    // leader row 0's name, description and icons in place of level, atk and price.
                    Data_CharacterInfo charInfo = DataManager.Instance.GetData<Data_CharacterInfo>(curMyChar.char_id);
                    List<Data_LeaderSkillInfo> leader_skill_data = DataManager.Instance.GetDataTable<Data_LeaderSkillInfo>(x => x.leaderskill_shield.Equals(charInfo.leaderskill_shield));

                    skill_data = null;
                    save_pre_slot_num = 0;

                    equipSkill_out_bg.sprite = equipSkillIcon[0].equipSkill_bg.sprite;
                    equipSkill_icon.sprite = Resources.Load<Sprite>(leader_skill_data[0].res_icon);
                    equipSkill_title.SetText(leader_skill_data[0].leaderskill_name);
                    equipSkill_ctg.SetText("UI_LeaderSkill");
                    equipSkill_level.text = null;
                    next_skill_open_content.gameObject.SetActive(false);

                    leader_info_obj.SetActive(true);
                    leader_content_img.sprite = Resources.Load<Sprite>(leader_skill_data[0].res_descicon);
                    leader_content.SetText(leader_skill_data[0].desc);

                    leader_equip_content.SetActive(true);

                    block_slot_info_group.SetActive(false);
                    etc_info_group.SetActive(true);
                    break;

                // 은폐 스킬
                case (1):
                    if (sb_skill_id == null)
                        return;
                    leader_info_obj.SetActive(false);
                    leader_equip_content.SetActive(false);

                    // Lists every skill of the character whose skill_ctg equals the slot's
                    // category; it is reordered by SkillSort after the switch.
                    skill_data = DataManager.Instance.GetDataTable<Data_SkillInfo>(x => x.char_id.Equals(curChar.char_Id) && x.skill_ctg.Equals(equipSkillIcon[slotNum].equipSkill_slot_ctg));

                    // Level data is looked up by the owned level of this slot's skill id and
                    // animation.
                    skill_level_data = DataManager.Instance.GetDataTable<Data_Skill_LevelInfo>(x => x.char_id.Equals(curChar.char_Id)
                        && x.skill_id.Equals(sb_skill_id.skill_id) && x.current_level.Equals(curMyChar.skill_list.Find(y => y.skill_id.Equals(sb_skill_id.skill_id) && y.ani_num.Equals(sb_skill_id.skill_anim)).level)).First();
                    // Recorded only after the panel is fully filled, so a purchase cancel can
                    // return here.
                    save_pre_slot_num = 1;

                    equipSkill_out_bg.sprite = equipSkillIcon[1].equipSkill_bg.sprite;
                    equipSkill_icon.sprite = equipSkillIcon[1].equipSkill_icon.sprite;
                    equipSkill_title.SetText(sb_skill_id.skill_name);
                    equipSkill_ctg.SetText("UI_Skill_Serve");
                    equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(sb_skill_id.skill_id) && x.ani_num.Equals(sb_skill_id.skill_anim)).level;
                    // Attack shown is the character's atk times the row's atk_rev, truncated by
                    // the int cast: atk 150 and atk_rev 1.25 give 187.5, shown as 187.
                    equipSkill_atk.text = ((int)(curMyChar.atk * skill_level_data.atk_rev)).ToString();
                    equipSkill_chanceCunsume.text = skill_level_data.chance_point_rate.ToString();
                    equipSkill_levelup_price.text = skill_level_data.need_gold.ToString();

                    // With no element passed, SettingEquipBtn greys equip out as "UI_Using", since
                    // the panel is showing the skill already in this slot.
                    SettingPurchaseBtn(skill_level_data, sb_skill_id);

                    SettingEquipBtn(slotNum);

                    block_slot_info_group.SetActive(false);
                    etc_info_group.SetActive(true);
                    break;

                // 속공 스킬
                case (2):
                    if (sf_skill_id == null)
                        return;
                    leader_info_obj.SetActive(false);
                    leader_equip_content.SetActive(false);

                    skill_data = DataManager.Instance.GetDataTable<Data_SkillInfo>(x => x.char_id.Equals(curChar.char_Id) && x.skill_ctg.Equals(equipSkillIcon[slotNum].equipSkill_slot_ctg));
                    skill_level_data = DataManager.Instance.GetDataTable<Data_Skill_LevelInfo>(x => x.char_id.Equals(curChar.char_Id)
                        && x.skill_id.Equals(sf_skill_id.skill_id) && x.current_level.Equals(curMyChar.skill_list.Find(y => y.skill_id.Equals(sf_skill_id.skill_id) && y.ani_num.Equals(sf_skill_id.skill_anim)).level)).First();
                    save_pre_slot_num = 2;

                    equipSkill_out_bg.sprite = equipSkillIcon[2].equipSkill_bg.sprite;
                    equipSkill_icon.sprite = equipSkillIcon[2].equipSkill_icon.sprite;
                    equipSkill_title.SetText(sf_skill_id.skill_name);
                    equipSkill_ctg.SetText("UI_Skill_Serve");
                    equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(sf_skill_id.skill_id) && x.ani_num.Equals(sf_skill_id.skill_anim)).level;
                    equipSkill_atk.text = ((int)(curMyChar.atk * skill_level_data.atk_rev)).ToString();
                    equipSkill_chanceCunsume.text = skill_level_data.chance_point_rate.ToString();
                    equipSkill_levelup_price.text = skill_level_data.need_gold.ToString();

                    SettingPurchaseBtn(skill_level_data, sf_skill_id);

                    SettingEquipBtn(slotNum);

                    block_slot_info_group.SetActive(false);
                    etc_info_group.SetActive(true);
                    break;

                // 일반홀드 01 스킬
                case (3):
                    if(nb_skill_id_01 == null)
                        return;
                    leader_info_obj.SetActive(false);
                    leader_equip_content.SetActive(false);

                    skill_data = DataManager.Instance.GetDataTable<Data_SkillInfo>(x => x.char_id.Equals(curChar.char_Id) && x.skill_ctg.Equals(equipSkillIcon[slotNum].equipSkill_slot_ctg));
                    skill_level_data = DataManager.Instance.GetDataTable<Data_Skill_LevelInfo>(x => x.char_id.Equals(curChar.char_Id)
                        && x.skill_id.Equals(nb_skill_id_01.skill_id) && x.current_level.Equals(curMyChar.skill_list.Find(y => y.skill_id.Equals(nb_skill_id_01.skill_id) && y.ani_num.Equals(nb_skill_id_01.skill_anim)).level)).First();

                    save_pre_slot_num = 3;

                    equipSkill_out_bg.sprite = equipSkillIcon[3].equipSkill_bg.sprite;
                    equipSkill_icon.sprite = equipSkillIcon[3].equipSkill_icon.sprite;
                    equipSkill_title.SetText(nb_skill_id_01.skill_name);
                    equipSkill_ctg.SetText("UI_Skill_Stroke");
                    equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(nb_skill_id_01.skill_id) && x.ani_num.Equals(nb_skill_id_01.skill_anim)).level;
                    equipSkill_atk.text = ((int)(curMyChar.atk * skill_level_data.atk_rev)).ToString();
                    equipSkill_chanceCunsume.text = skill_level_data.chance_point_rate.ToString();
                    equipSkill_levelup_price.text = skill_level_data.need_gold.ToString();

                    SettingPurchaseBtn(skill_level_data, nb_skill_id_01);

                    SettingEquipBtn(slotNum);

                    block_slot_info_group.SetActive(false);
                    etc_info_group.SetActive(true);
                    break;

                // 일반홀드 02 스킬
                case (4):
                    leader_info_obj.SetActive(false);
                    leader_equip_content.SetActive(false);
                    // A locked slot starts the purchase and returns with save_pre_slot_num
                    // unchanged, so cancelling can reopen the previous slot.
                    if (curMyChar.nb_skill_slot_02 == "lock")
                    {
                        PurchaseSlot();
                        return;
                    }
                    skill_data = DataManager.Instance.GetDataTable<Data_SkillInfo>(x => x.char_id.Equals(curChar.char_Id) && x.skill_ctg.Equals(equipSkillIcon[slotNum].equipSkill_slot_ctg));

                    save_pre_slot_num = 4;
                    // A bought but empty slot still gets its list built, but the detail area is
                    // replaced by block_slot_info_group until an entry is tapped;
                    // OnclickSkillListEntry switches the groups back.
                    if (!String.IsNullOrEmpty(curMyChar.nb_skill_slot_02))
                    {
                        skill_level_data = DataManager.Instance.GetDataTable<Data_Skill_LevelInfo>(x => x.char_id.Equals(curChar.char_Id)
                            && x.skill_id.Equals(nb_skill_id_02.skill_id) && x.current_level.Equals(curMyChar.skill_list.Find(y => y.skill_id.Equals(nb_skill_id_02.skill_id) && y.ani_num.Equals(nb_skill_id_02.skill_anim)).level)).First();

                        equipSkill_out_bg.sprite = equipSkillIcon[4].equipSkill_bg.sprite;
                        equipSkill_icon.sprite = equipSkillIcon[4].equipSkill_icon.sprite;
                        equipSkill_title.SetText(nb_skill_id_02.skill_name);
                        equipSkill_ctg.SetText("UI_Skill_Stroke");
                        equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(nb_skill_id_02.skill_id) && x.ani_num.Equals(nb_skill_id_02.skill_anim)).level;
                        equipSkill_atk.text = ((int)(curMyChar.atk * skill_level_data.atk_rev)).ToString();
                        equipSkill_chanceCunsume.text = skill_level_data.chance_point_rate.ToString();
                        equipSkill_levelup_price.text = skill_level_data.need_gold.ToString();

                        SettingPurchaseBtn(skill_level_data, nb_skill_id_02);

                        SettingEquipBtn(slotNum);

                    }
                    else
                    {
                        block_slot_info_group.SetActive(true);
                        etc_info_group.SetActive(false);
                    }

                    break;

                // 일반슬래시1 스킬
                case (5):
                    if (nf_skill_id_01 == null)
                        return;
                    leader_info_obj.SetActive(false);
                    leader_equip_content.SetActive(false);

                    skill_data = DataManager.Instance.GetDataTable<Data_SkillInfo>(x => x.char_id.Equals(curChar.char_Id) && x.skill_ctg.Equals(equipSkillIcon[slotNum].equipSkill_slot_ctg));
                    skill_level_data = DataManager.Instance.GetDataTable<Data_Skill_LevelInfo>(x => x.char_id.Equals(curChar.char_Id)
                        && x.skill_id.Equals(nf_skill_id_01.skill_id) && x.current_level.Equals(curMyChar.skill_list.Find(y => y.skill_id.Equals(nf_skill_id_01.skill_id) && y.ani_num.Equals(nf_skill_id_01.skill_anim)).level)).First();

                    save_pre_slot_num = 5;

                    equipSkill_out_bg.sprite = equipSkillIcon[5].equipSkill_bg.sprite;
                    equipSkill_icon.sprite = equipSkillIcon[5].equipSkill_icon.sprite;
                    equipSkill_title.SetText(nf_skill_id_01.skill_name);
                    equipSkill_ctg.SetText("UI_Skill_Stroke");
                    equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(nf_skill_id_01.skill_id) && x.ani_num.Equals(nf_skill_id_01.skill_anim)).level;
                    equipSkill_atk.text = ((int)(curMyChar.atk * skill_level_data.atk_rev)).ToString();
                    equipSkill_chanceCunsume.text = skill_level_data.chance_point_rate.ToString();
                    equipSkill_levelup_price.text = skill_level_data.need_gold.ToString();

                    SettingPurchaseBtn(skill_level_data, nf_skill_id_01);

                    SettingEquipBtn(slotNum);

                    block_slot_info_group.SetActive(false);
                    etc_info_group.SetActive(true);
                    break;

                // 일반슬래시2 스킬
                case (6):
                    leader_info_obj.SetActive(false);
                    leader_equip_content.SetActive(false);
                    if (curMyChar.nf_skill_slot_02 == "lock")
                    {
                        PurchaseSlot();
                        return;
                    }
                    skill_data = DataManager.Instance.GetDataTable<Data_SkillInfo>(x => x.char_id.Equals(curChar.char_Id) && x.skill_ctg.Equals(equipSkillIcon[slotNum].equipSkill_slot_ctg));

                    save_pre_slot_num = 6;
                    if(!String.IsNullOrEmpty(curMyChar.nf_skill_slot_02))
                    {
                        skill_level_data = DataManager.Instance.GetDataTable<Data_Skill_LevelInfo>(x => x.char_id.Equals(curChar.char_Id)
                            && x.skill_id.Equals(nf_skill_id_02.skill_id) && x.current_level.Equals(curMyChar.skill_list.Find(y => y.skill_id.Equals(nf_skill_id_02.skill_id) && y.ani_num.Equals(nf_skill_id_02.skill_anim)).level)).First();

                        equipSkill_out_bg.sprite = equipSkillIcon[6].equipSkill_bg.sprite;
                        equipSkill_icon.sprite = equipSkillIcon[6].equipSkill_icon.sprite;
                        equipSkill_title.SetText(nf_skill_id_02.skill_name);
                        equipSkill_ctg.SetText("UI_Skill_Stroke");
                        equipSkill_level.text = "Lv " + curMyChar.skill_list.Find(x => x.skill_id.Equals(nf_skill_id_02.skill_id) && x.ani_num.Equals(nf_skill_id_02.skill_anim)).level;
                        equipSkill_atk.text = ((int)(curMyChar.atk * skill_level_data.atk_rev)).ToString();
                        equipSkill_chanceCunsume.text = skill_level_data.chance_point_rate.ToString();
                        equipSkill_levelup_price.text = skill_level_data.need_gold.ToString();

                        SettingPurchaseBtn(skill_level_data, nf_skill_id_02 );

                        SettingEquipBtn(slotNum);

                    }
                    else
                    {
                        block_slot_info_group.SetActive(true);
                        etc_info_group.SetActive(false);
                    }

                    break;

                default:
                    break;
            }
        } // click slot button list

        // Remembered across re-enables; after a locked-slot click this line is not reached.
        UI_top.instance.skill_save_slot = save_pre_slot_num;

        // The leader slot hides the list. Serve slots lay out two cells per row with wider padding
        // and spacing, and stroke slots four per row; the row arithmetic in OnUpdateSkillListEntry
        // and OnClickLevelUpBtn uses the same 2 and 4.
        if (slotNum == 0)
        {
            scrollView.gameObject.SetActive(false);

            for (int i = 0; i < enableLeaderObj.Length; i++)
            {
                enableLeaderObj[i].SetActive(false);
            }
        }
        else if(slotNum == 2 || slotNum == 1)
        {
            grid.padding.left = 120;
            grid.spacing = new Vector2(140, 70);
            skill_data = SkillSort(skill_data);

            // The element cache is cleared before rebuilding because entries are rebound; the grid
            // y is saved as the scroll tween's start.
            skillElement_List.Clear();
            scrollView.gameObject.SetActive(true);
            save_pre_anchor_position = grid.transform.localPosition.y;
            // Rebuilds the list with skill_data.Count entries and the bind and tap handlers below.
            scrollView.Init(
            skill_data.Count,
            OnUpdateSkillListEntry,
            OnclickSkillListEntry,
            null,
            0);

            for (int i = 0; i < enableLeaderObj.Length; i++)
            {
                enableLeaderObj[i].SetActive(true);
            }
        }
        else
        {
            grid.padding.left = 38;
            grid.spacing = new Vector2(50, 70);
            skill_data = SkillSort(skill_data);

            skillElement_List.Clear();
            scrollView.gameObject.SetActive(true);
            save_pre_anchor_position = grid.transform.localPosition.y;
            scrollView.Init(
        skill_data.Count,
        OnUpdateSkillListEntry,
        OnclickSkillListEntry,
        null,
        0);

            for (int i = 0; i < enableLeaderObj.Length; i++)
            {
                enableLeaderObj[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Called for each bound entry: it binds the element to its skill row, caches it, and selects
    /// it when its composed id matches save_click_skill_id. The id uses the same char_skill_anim
    /// form as the slot strings, with the animation as two digits (3 becomes "03").
    /// </summary>
    void OnUpdateSkillListEntry(GameObject target, int index)
    {
        UISkillElement grid_skill = target.GetComponent<UISkillElement>();
        if (grid_skill == null)
        {
            return;
        }

        // The current skill_level_data and the slot icons go to the element along with its row.
        grid_skill.SetSkillList(curMyChar, skill_data[index], skill_level_data, equipSkillIcon);
        if (!skillElement_List.Contains(grid_skill))
        {
            skillElement_List.Add(grid_skill);
        }

        if ((skill_data[index].char_id + "_" + skill_data[index].skill_id + "_" + string.Format("{0:D2}", skill_data[index].skill_anim)).Equals(save_click_skill_id))
        {
            OnclickSkillListEntry(target, index);
            if (clickSlotOrEquip == true)
            {
                if(skill_data[index].skill_ctg == "stroke")
                {
                    // Four entries per row for stroke: index 21 gives 21 / 4 = 5, which is clamped
                    // to 4. Only row 5 is clamped; other rows pass unchanged.
                    int row_index = index / 4;
                    if (row_index == 5)
                        row_index = 4;
                    save_anchor_position = scrollView.ScrollLerpDown(row_index);
                }
                else if(skill_data[index].skill_ctg == "serve")
                {
                    // Two entries per row for serve: index 9 gives row 4, index 10 gives 5, which
                    // is clamped to 4.
                    int row_index = index / 2;
                    if (row_index == 5)
                        row_index = 4;
                    save_anchor_position = scrollView.ScrollLerpDown(row_index);
                }
                
                // Tweens the grid's y from the pre-rebuild position to the negated scroll target;
                // the flag clears once the value reaches or passes the target.
                var tween = EANumberTween.Start(save_pre_anchor_position, -save_anchor_position, 0.0f, 0.5f, 1.0f);
                tween.onUpdate = e =>
                {
                    grid.transform.localPosition = new Vector3(grid.transform.localPosition.x, e.number, grid.transform.localPosition.z);
                    if(e.number >= -save_anchor_position)
                    {
                        clickSlotOrEquip = false;
                    }
                };
            }
        }
    }

    /// <summary>
    /// Handles a tap, and is also called when binding auto-selects: it records the entry's id,
    /// moves the highlight, shows the unlock hint, remembers the element and index, finds the
    /// element holding the next animation of the same skill, then redraws the detail panel.
    /// </summary>
    void OnclickSkillListEntry(GameObject target, int index)
    {
        save_click_skill_id = skill_data[index].char_id + "_" + skill_data[index].skill_id+ "_" + string.Format("{0:D2}", skill_data[index].skill_anim);

        UISkillElement skillElement = target.GetComponent<UISkillElement>();

        // Owned skill matched by skill id and animation; its level decides the unlock hint.
        Network.Packet.Skill cur_skill = curMyChar.skill_list.Find(x => x.skill_id.Equals(skill_data[index].skill_id) && x.ani_num.Equals(skill_data[index].skill_anim));

        if (pre_skillElement != null)
        {
            pre_skillElement.element_select.gameObject.SetActive(false);
        }

        // The previous highlight is cleared before this check, so a target without UISkillElement
        // leaves nothing highlighted.
        if (skillElement == null)
            return;

        skillElement.element_select.gameObject.SetActive(true);

        // Restores the detail area that an empty slot had replaced with the blocked group.
        block_slot_info_group.SetActive(false);
        etc_info_group.SetActive(true);

        // Shown while the owned level is below the row's unlock_level: level 3 with unlock_level 5
        // shows the hint with 5.
        if(cur_skill.level < skill_data[index].unlock_level)
        {
            next_skill_open_content.gameObject.SetActive(true);
            next_skill_open_content.SetText("UI_UnlockNextSkill", skill_data[index].unlock_level);
        }
        else
        {
            next_skill_open_content.gameObject.SetActive(false);
        }

        if (skillElement != null)
        {
            pre_skillElement = skillElement;
            pre_index = index;
            Data_SkillInfo unlock_skill_data = new Data_SkillInfo();

            unlock_skill = null;

            // Listed animations run 1 to 6, so a next animation is sought only for 1 to 5;
            // animation 6 gives 7, which fails, and unlock_skill stays null. The element is found
            // only if it has already been bound into skillElement_List.
            if(skillElement.skill_info.skill_anim + 1 < 7)
            {
                unlock_skill_data = skill_data.Find(x => x.skill_id.Equals(skillElement.skill_info.skill_id) && x.skill_anim.Equals(skillElement.skill_info.skill_anim + 1));
                skillElement_List.ForEach(x =>
                {
                    if(x.skill_info != null && x.skill_info.skill_anim.Equals(unlock_skill_data.skill_anim) && x.skill_info.skill_id.Equals(unlock_skill_data.skill_id))
                    {
                        unlock_skill = x;
                    }
                });
            }
        }
        save_grid = grid.transform.position;

        // The panel is redrawn from the same skill_data index.
        OnClickScrollElementChangeInfo(skillElement, index);
    }

    /// <summary>
    /// Keeps only entries whose skill_anim is 1 to 6 and orders them by animation number, then by
    /// ctg_sort within each animation. Example: animations [2, 1, 1] give both animation-1 entries
    /// first, ordered by ctg_sort, then the animation-2 entry. List.Sort is not stable, so entries
    /// with equal ctg_sort may come out in either order.
    /// </summary>
    List<Data_SkillInfo> SkillSort(List<Data_SkillInfo> p_skillList)
    {
        List<Data_SkillInfo> result = new List<Data_SkillInfo>();

        for (int i = 1; i <= 6; i++)
        {
            List<Data_SkillInfo> skillList = p_skillList.FindAll(x => x.skill_anim == i);
            skillList.Sort((A, B) =>
            {
                return A.ctg_sort.CompareTo(B.ctg_sort);
            });

            result.AddRange(skillList);
        }

        return result;
    }

    /// <summary>
    /// Recomputes skill_level_data from the owned level of skill_data[index], then redraws the
    /// level, sprites, title, hint, category, stats, equip button and purchase button. It is also
    /// called after a successful level-up to show the new row.
    /// </summary>
    void OnClickScrollElementChangeInfo(UISkillElement skillElement, int index)
    {
        Network.Packet.Skill cur_skill = curMyChar.skill_list.Find(x => x.skill_id.Equals(skill_data[index].skill_id) && x.ani_num.Equals(skill_data[index].skill_anim));
        skill_level_data = DataManager.Instance.GetDataTable<Data_Skill_LevelInfo>(x => x.char_id.Equals(curChar.char_Id)
                        && x.skill_id.Equals(skill_data[index].skill_id) && x.current_level.Equals(cur_skill.level)).First();

        equipSkill_level.text = "Lv " + cur_skill.level;

        equipSkill_out_bg.sprite = skillElement.element_out_bg.sprite;
        equipSkill_icon.sprite = skillElement.element_icon.sprite;
        equipSkill_title.SetText(skill_data[index].skill_name);
        if (cur_skill.level < skill_data[index].unlock_level)
        {
            next_skill_open_content.gameObject.SetActive(true);
            next_skill_open_content.SetText("UI_UnlockNextSkill", skill_data[pre_index].unlock_level);
        }
        else
        {
            next_skill_open_content.gameObject.SetActive(false);
        }

        // Only "stroke" and "serve" set the category label; any other category leaves the previous
        // text.
        switch (skill_data[index].skill_ctg)
        {
            case "stroke":
                equipSkill_ctg.SetText("UI_Skill_Stroke");
                break;
            case "serve":
                equipSkill_ctg.SetText("UI_Skill_Serve");
                break;
        }

        // Same truncating attack formula as in OnClickSlotButton.
        equipSkill_atk.text = ((int)(curMyChar.atk * skill_level_data.atk_rev)).ToString();
        equipSkill_chanceCunsume.text = skill_level_data.chance_point_rate.ToString();
        equipSkill_levelup_price.text = skill_level_data.need_gold.ToString();

        // The equip check uses the clicked slot, so the same skill can read "UI_Using" in one slot
        // and "UI_Equip" in another.
        SettingEquipBtn(save_slotNum, skillElement);

        SettingPurchaseBtn(skill_level_data, skill_data[index]);
    }

    /// <summary>
    /// With no element, the button is greyed, disabled and labelled "UI_Using". With an element,
    /// its owned skill's id is checked against the slots of the same kind: serve slots 1–2 or
    /// stroke slots 3–6.
    /// </summary>
    void SettingEquipBtn(int slotNum, UISkillElement skillElement = null)
    {
        if(skillElement == null)
        {
            equipSkill_equip_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
            equipSkill_equip_btn.GetComponent<Button>().enabled = false;
            equipSkill_equip_btn.transform.GetChild(0).GetComponent<MultiLanguageLabel>().SetText("UI_Using");
        }
        else
        {
            string check_skill_id = null;
            // The id is built from curChar's id with a two-digit animation, matching the slot
            // string format; without an owned skill it stays null.
            if (skillElement.cur_skill != null)
                check_skill_id = curChar.char_Id + "_" + skillElement.cur_skill.skill_id + "_" + string.Format("{0:D2}", skillElement.cur_skill.ani_num);

            switch (slotNum)
            {
                // 은폐 스킬
                case (1):
                    ServeSkillEquipCheck(check_skill_id);
                    break;

                // 속공 스킬
                case (2):
                    ServeSkillEquipCheck(check_skill_id);
                    break;

                // 일반홀드 01 스킬
                case (3):
                    StrokeSkillEquipCheck(check_skill_id);
                    break;

                // 일반홀드 02 스킬
                case (4):
                    StrokeSkillEquipCheck(check_skill_id);
                    break;

                // 일반슬래시1 스킬
                case (5):
                    StrokeSkillEquipCheck(check_skill_id);
                    break;

                // 일반슬래시2 스킬
                case (6):
                    StrokeSkillEquipCheck(check_skill_id);
                    break;
            }
        }
    }

    /// <summary>
    /// Greys the button when the skill already sits in either serve slot, so one serve skill cannot
    /// occupy both; otherwise it enables "UI_Equip". A null id returns and leaves the button as it
    /// was.
    /// </summary>
    void ServeSkillEquipCheck(string check_skill_id)
    {
        if (check_skill_id == null)
            return;
        else if (equipSkillIcon[1].equipSkill_id == check_skill_id || equipSkillIcon[2].equipSkill_id == check_skill_id)
        {
            equipSkill_equip_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
            equipSkill_equip_btn.GetComponent<Button>().enabled = false;
            equipSkill_equip_btn.transform.GetChild(0).GetComponent<MultiLanguageLabel>().SetText("UI_Using");
        }
        else
        {
            equipSkill_equip_btn.GetComponent<Image>().material = null;
            equipSkill_equip_btn.GetComponent<Button>().enabled = true;
            equipSkill_equip_btn.transform.GetChild(0).GetComponent<MultiLanguageLabel>().SetText("UI_Equip");
        }
    }

    /// <summary>
    /// The same check over the four stroke slots 3–6, so a stroke skill can be equipped in only one
    /// of them.
    /// </summary>
    void StrokeSkillEquipCheck(string check_skill_id)
    {
        if (equipSkillIcon[3].equipSkill_id == check_skill_id || equipSkillIcon[4].equipSkill_id == check_skill_id || equipSkillIcon[5].equipSkill_id == check_skill_id || equipSkillIcon[6].equipSkill_id == check_skill_id)
        {
            equipSkill_equip_btn.GetComponent<Image>().material = UILobby.instance.grayScale;
            equipSkill_equip_btn.GetComponent<Button>().enabled = false;
            equipSkill_equip_btn.transform.GetChild(0).GetComponent<MultiLanguageLabel>().SetText("UI_Using");
        }
        else
        {
            equipSkill_equip_btn.GetComponent<Image>().material = null;
            equipSkill_equip_btn.GetComponent<Button>().enabled = true;
            equipSkill_equip_btn.transform.GetChild(0).GetComponent<MultiLanguageLabel>().SetText("UI_Equip");
        }
    }

    /// <summary>
    /// Inspector-set widgets for one slot plus its string data; equipSkillIcon's index equals the
    /// slot number 0–6 throughout. equipSkill_id holds char_skill_anim, "lock" or empty; slot_name
    /// is sent in requests; slot_shop_id selects the price row; slot_ctg filters the list and the
    /// owned-skill lookup.
    /// </summary>
    [System.Serializable]
    public class EquipSkillIcon
    {
        public GameObject equipSkill_obj;
        public Image equipSkill_icon;
        public Image equipSkill_bg;
        public Text equipSkill_level;
        public Image equipSkill_select;
        public string equipSkill_id;
        public string equipSkill_slot_name;
        public string equipSkill_slot_shop_id;
        public string equipSkill_slot_ctg;
    }

    /// <summary>
    /// List view rebuilt on every slot click and equip; grid is the layout whose padding, spacing
    /// and y position this class adjusts.
    /// </summary>
    public DynamicScrollView scrollView;
    public UnityEngine.UI.GridLayoutGroup grid;

    /// <summary>
    /// Hidden while the leader slot is shown and shown for every other slot.
    /// </summary>
    public GameObject[] enableLeaderObj;

    /// <summary>
    /// Exactly one of these two is shown: the blocked group for an empty slot, the info group
    /// otherwise.
    /// </summary>
    public GameObject block_slot_info_group;
    public GameObject etc_info_group;

    [Header("SFX")]

    public Sfx levelup_info;

    [Header("EquipSkill_Info")]
    public MultiLanguageLabel equipSkill_title;
    public MultiLanguageLabel equipSkill_ctg;
    public Text equipSkill_level;
    public Image equipSkill_out_bg;
    public Image equipSkill_icon;
    public Text equipSkill_atk;
    public Text equipSkill_chanceCunsume;
    public Text equipSkill_levelup_price;
    /// <summary>
    /// Two alternative children of the level-up button; the parent holds the Button and Image that
    /// SettingPurchaseBtn enables or greys.
    /// </summary>
    public GameObject equipSkill_enugh_levelup;
    public GameObject equipSkill_shortage_levelup;
    public GameObject equipSkill_equip_btn;
    public MultiLanguageLabel next_skill_open_content;

    [Header("Leader_Info")]
    public GameObject leader_info_obj;
    public Image leader_content_img;
    public MultiLanguageLabel leader_content;
    public GameObject leader_equip_content;

    [Header("Slot")]
    public GameObject slot_obj;
    /// <summary>
    /// Index 0 belongs to slot 4 and index 1 to slot 6.
    /// </summary>
    public Image[] slot_monetary_img;
    public Text[] slot_price;
    public Text[] slot_label;
    /// <summary>
    /// Indexed by slot number 0–6.
    /// </summary>
    public EquipSkillIcon[] equipSkillIcon;

    /// <summary>
    /// char_skill_anim string of the entry to select when the list binds; set by slot clicks and
    /// entry taps.
    /// </summary>
    private string save_click_skill_id;

    /// <summary>
    /// Puts the selected entry (skill_data[pre_index] and pre_skillElement) into save_slotNum
    /// locally: its id, sprites and level text are copied onto the slot icon. The equip button is
    /// rechecked, and the list is rebuilt so entries read the new slot state and the equipped entry
    /// is reselected and scrolled to. Nothing is sent until OnDisable.
    /// </summary>
    public void OnClickEquipBtn()
    {
        clickSlotOrEquip = true;
        if (equipSkillIcon[save_slotNum].equipSkill_id != "lock" || equipSkillIcon[save_slotNum].equipSkill_id != null)
        {
            equipSkillIcon[save_slotNum].equipSkill_obj.SetActive(true);
        }

        // Built in the same form as the server's slot strings, so the equip checks and OnDisable's
        // comparison see it as equal when nothing really changed.
        equipSkillIcon[save_slotNum].equipSkill_id = curChar.char_Id + "_" + skill_data[pre_index].skill_id + "_" + string.Format("{0:D2}", skill_data[pre_index].skill_anim);
        equipSkillIcon[save_slotNum].equipSkill_bg.sprite = pre_skillElement.element_out_bg.sprite;
        equipSkillIcon[save_slotNum].equipSkill_icon.sprite = pre_skillElement.element_icon.sprite;
        equipSkillIcon[save_slotNum].equipSkill_level.text = pre_skillElement.element_level.text;
        SettingEquipBtn(save_slotNum, pre_skillElement);
        int row_index = 0;

        if (save_slotNum == 0)
        {

        }
        else if (save_slotNum == 2 || save_slotNum == 1)
        {
            row_index = pre_index / 2;
        }
        else
        {
            row_index = pre_index / 4;
        }

        save_pre_anchor_position = grid.transform.localPosition.y;
        scrollView.Init(
            skill_data.Count,
            OnUpdateSkillListEntry,
            OnclickSkillListEntry,
            null,
            0);
    }

    /// <summary>
    /// Requests one level of the selected skill. It checks gold locally first, then on success
    /// refreshes the panel, the entry and any slot showing the skill, scrolls the grid to the
    /// entry's row and plays the level-up and, when reached, the unlock effects.
    /// </summary>
    public void OnClickLevelUpBtn()
    {
        float goal_grid_pos_y = 0;
        // The grid y at the press is the start of the scroll tween after the response.
        float cur_grid_pos_y = grid.transform.localPosition.y;

        // Re-read from the owned level so the gold check uses the current cost.
        skill_level_data = DataManager.Instance.GetDataTable<Data_Skill_LevelInfo>(x => x.char_id.Equals(curChar.char_Id)
            && x.skill_id.Equals(skill_data[pre_index].skill_id) && x.current_level.Equals(curMyChar.skill_list.Find(y => y.skill_id.Equals(skill_data[pre_index].skill_id) && y.ani_num.Equals(skill_data[pre_index].skill_anim)).level)).First();

        // Balances are snapshotted before the request and passed to SettingMonetary after the
        // response, on success or failure.
        UI_top.instance.pre_gold = UI_top.instance.SettingGold();
        UI_top.instance.pre_cash = UI_top.instance.SettingCash();

        // Local gold check: need_gold 500 with 320 gold shows a shortfall of "180", a gauge of 320
        // out of 500 and "320 / 500". It returns without sending a request.
        if (UI_top.instance.totalGold < skill_level_data.need_gold)
        {
            var popUp = new Popup.ShortageMonetary
            {
                Title = "Sys_popup_Lackmoney_title",
                Title_Param = "gold_name",
                Message = "Sys_popup_Lackmoney",
                S_First_Param = (skill_level_data.need_gold - UI_top.instance.totalGold).ToString(),
                S_Second_Param = "gold_name",
                Gage_MaxValue = skill_level_data.need_gold,
                Gage_Value = UI_top.instance.totalGold,
                Qty = UI_top.instance.totalGold + " / " + skill_level_data.need_gold,
                FirstBtn_Txt = "UI_Confirm",
                SecondBtn_Txt = "UI_gotoShop",
                Monetary_Sprite = SettingResources.monetorySprite[0],
                MonetaryKind = "gold"
            };
            popUp.Popup(ok =>
            {
                if(ok)
                {
                    
                }
            });
            PopupManager.Instance.Push(popUp);
            return;
        }

        // The request names the skill by id and animation number.
        P_LevelUpSkill.Req req = new P_LevelUpSkill.Req();
        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
        req.char_id = curChar.char_Id;
        req.skill_id = skill_data[pre_index].skill_id;
        req.ani_num = skill_data[pre_index].skill_anim;

        NetInterfaceApi.instance.LevelUpSkill(req, (P_LevelUpSkill.ResCallback res) =>
        {
            if (res.result != Network.Protocols.ENET_ERRORCODE.EC_SUCCESS)
            {
                print("#network# NetInterfaceApi.instance.EquipCostume:" + res.result);

                if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                {
                    var popUp = new Popup.OneButton
                    {
                        Title = "UI_VersionUpdate ",
                        Message = "Sys_popup_versionUpdate",
                        Monetary = null,
                        FirstBtn_Txt = "UI_Confirm"
                    };
                    popUp.Popup(ok1 =>
                    {
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                    });
                    PopupManager.Instance.Push(popUp);
                }
                else
                {
                    // The error popup is given the same gold shortfall figures as the local check,
                    // computed from the level row read before the request.
                    var popUp = new Popup.ErrorCode
                    {
                        Error_code = res.result,
                        Cur_ui = UiId.UISectionCharacterManagement,
                        Message = "Sys_popup_Lackmoney",
                        S_First_Param = (skill_level_data.need_gold - UI_top.instance.totalGold).ToString(),
                        S_Second_Param = "gold_name",
                        Gage_MaxValue = skill_level_data.need_gold,
                        Gage_Value = UI_top.instance.totalGold,
                        Qty = UI_top.instance.totalGold + " / " + skill_level_data.need_gold,
                        Monetary_Sprite = SettingResources.monetorySprite[0],
                        MonetaryKind = "gold"
                    };
                    popUp.Popup(ok_1 =>
                    {
                        if (ok_1)
                        {

                        }
                    });
                    PopupManager.Instance.Push(popUp);
                }
            }
            else
            {
                // The level is read back from curMyChar.skill_list, so the new level shows only if
                // that list has been updated by the time this callback runs.
                Network.Packet.Skill cur_skill = curMyChar.skill_list.Find(x => x.skill_id.Equals(skill_data[pre_index].skill_id) && x.ani_num == skill_data[pre_index].skill_anim);

                OnClickScrollElementChangeInfo(pre_skillElement, pre_index);
                levelup_info.StartSfx();

                pre_skillElement.element_level.text = "Lv " + cur_skill.level.ToString();

                // Every slot icon holding this skill gets the new level text as well.
                for (int i = 0; i < equipSkillIcon.Length; i++)
                {
                    if(equipSkillIcon[i].equipSkill_id.Equals(curMyChar.char_id + "_" + cur_skill.skill_id + "_" + string.Format("{0:D2}", cur_skill.ani_num)))
                    {
                        equipSkillIcon[i].equipSkill_level.text = "Lv " + cur_skill.level.ToString();
                    }
                }

                // The unlock target is recomputed around the levelled entry, the same way as in
                // OnclickSkillListEntry.
                Data_SkillInfo unlock_skill_data = new Data_SkillInfo();

                unlock_skill = null;

                if (skill_data[pre_index].skill_anim + 1 < 7)
                {
                    unlock_skill_data = skill_data.Find(x => x.skill_id.Equals(skill_data[pre_index].skill_id) && x.skill_anim.Equals(skill_data[pre_index].skill_anim + 1));
                    skillElement_List.ForEach(x =>
                    {
                        if (x.skill_info != null && x.skill_info.skill_anim.Equals(unlock_skill_data.skill_anim) && x.skill_info.skill_id.Equals(unlock_skill_data.skill_id))
                        {
                            unlock_skill = x;
                        }
                    });
                }

                if (save_slotNum == 0)
                {

                }
                else if (save_slotNum == 2 || save_slotNum == 1)
                {
                    int row_index = pre_index / 2;
                    if (row_index == 5)
                        row_index = 4;
                    // Target y is row × (cellSize.y + spacing.y): a stroke entry at index 9 is row
                    // 2, and with a cell height of 200 and spacing of 70 that gives 540.
                    goal_grid_pos_y = row_index * (grid.GetComponent<GridLayoutGroup>().cellSize.y + grid.GetComponent<GridLayoutGroup>().spacing.y);

                }
                else
                {
                    int row_index = pre_index / 4;
                    if (row_index == 5)
                        row_index = 4;
                    goal_grid_pos_y = row_index * (grid.GetComponent<GridLayoutGroup>().cellSize.y + grid.GetComponent<GridLayoutGroup>().spacing.y);

                }
                // Tweens from the y recorded at the press to the row's y.
                var tween = EANumberTween.Start(cur_grid_pos_y, goal_grid_pos_y, 0.0f, 0.5f, 1.0f);
                tween.onUpdate = e =>
                {
                    grid.transform.localPosition = new Vector3(grid.transform.localPosition.x, e.number, grid.transform.localPosition.z);
                    // When the tween value equals the goal, the level-up effect plays. If the new
                    // level equals the entry's non-zero unlock_level and the next animation's
                    // element is bound, its unlock effect plays and its children lose their grey
                    // materials and get their buttons enabled.
                    if (e.number == goal_grid_pos_y)
                    {
                        pre_skillElement.levelup_sfx.StartSfx();
                        pre_skillElement.levelup_sfx.eventCallback = (Sfx levelup_sfx, SfxEventType levelup_eventType, string levelup_slotName) => {
                            if (levelup_eventType == SfxEventType.Impact)
                            {
                            }
                        };

                        if (skill_data[pre_index].unlock_level == cur_skill.level && skill_data[pre_index].unlock_level != 0 && unlock_skill != null)
                        {
                            unlock_skill.unlock_sfx.StartSfx();
                            unlock_skill.unlock_sfx.eventCallback = (Sfx unlock_sfx, SfxEventType unlock_eventType, string unlock_slotName) => {
                                if (unlock_eventType == SfxEventType.Impact)
                                {
                                }
                            };

                            Transform[] unlock_childs = unlock_skill.GetComponentsInChildren<Transform>();
                            for (int i = 0; i < unlock_childs.Length; i++)
                            {
                                if(unlock_childs[i].GetComponent<Image>() != null)
                                {
                                    unlock_childs[i].GetComponent<Image>().material = null;
                                }

                                if (unlock_childs[i].GetComponent<Text>() != null)
                                {
                                    unlock_childs[i].GetComponent<Text>().material = null;
                                }

                                if (unlock_childs[i].GetComponent<Button>() != null)
                                {
                                    unlock_childs[i].GetComponent<Button>().enabled = true;
                                }
                            }
                        }
                    }
                };
            }

            // Runs after both success and failure, with the balances taken before the request.
            UI_top.instance.SettingMonetary(UI_top.instance.pre_gold, UI_top.instance.pre_cash);
        });
    }

    /// <summary>
    /// Sets the level-up button to one of four states, tested in order: max level (next_level is
    /// 0), not enough gold, character level not above the skill's level, or ready. Not enough gold
    /// keeps the enabled look, so a press reaches the shortage popup in OnClickLevelUpBtn. The
    /// max-level and level-blocked states grey the children and disable the parent button.
    /// </summary>
    void SettingPurchaseBtn(Data_Skill_LevelInfo skill_level_info, Data_SkillInfo skill_info)
    {
        // Includes the panel's own transform as well as its descendants.
        Transform[] levelUpBonuses = equipSkill_enugh_levelup.GetComponentsInChildren<Transform>();
        if (skill_level_info.next_level == 0)
        {
            equipSkill_enugh_levelup.SetActive(false);
            equipSkill_shortage_levelup.SetActive(true);
            equipSkill_shortage_levelup.transform.GetChild(0).GetComponent<MultiLanguageLabel>().SetText("UI_MaxLevel");
            for (int i = 0; i < levelUpBonuses.Length; i++)
            {
                if (levelUpBonuses[i].GetComponent<Image>() != null)
                {
                    levelUpBonuses[i].GetComponent<Image>().material = UILobby.instance.grayScale;
                }

                if (levelUpBonuses[i].GetComponent<Text>() != null)
                {
                    levelUpBonuses[i].GetComponent<Text>().material = UILobby.instance.grayScale;
                }
            }

            equipSkill_shortage_levelup.transform.parent.GetComponent<Button>().enabled = false;
            equipSkill_shortage_levelup.transform.parent.GetComponent<Image>().material = UILobby.instance.grayScale;
        }
        else if (UI_top.instance.totalGold < skill_level_info.need_gold)
        {
            equipSkill_enugh_levelup.SetActive(true);
            equipSkill_shortage_levelup.SetActive(false);
            for (int i = 0; i < levelUpBonuses.Length; i++)
            {
                if (levelUpBonuses[i].GetComponent<Image>() != null)
                {
                    levelUpBonuses[i].GetComponent<Image>().material = null;
                }

                if (levelUpBonuses[i].GetComponent<Text>() != null)
                {
                    levelUpBonuses[i].GetComponent<Text>().material = null;
                }
            }

            equipSkill_enugh_levelup.transform.parent.GetComponent<Button>().enabled = true;
            equipSkill_enugh_levelup.transform.parent.GetComponent<Image>().material = null;
        }
        else if (curMyChar.level <= skill_level_info.current_level)
        {
            equipSkill_enugh_levelup.SetActive(false);
            equipSkill_shortage_levelup.SetActive(true);
            equipSkill_shortage_levelup.transform.GetChild(0).GetComponent<MultiLanguageLabel>().SetText("UI_NeedLevel", skill_level_info.next_level);
            for (int i = 0; i < levelUpBonuses.Length; i++)
            {
                if (levelUpBonuses[i].GetComponent<Image>() != null)
                {
                    levelUpBonuses[i].GetComponent<Image>().material = UILobby.instance.grayScale;
                }

                if (levelUpBonuses[i].GetComponent<Text>() != null)
                {
                    levelUpBonuses[i].GetComponent<Text>().material = UILobby.instance.grayScale;
                }
            }

            equipSkill_shortage_levelup.transform.parent.GetComponent<Button>().enabled = false;
            equipSkill_shortage_levelup.transform.parent.GetComponent<Image>().material = UILobby.instance.grayScale;
        }
        else
        {
            equipSkill_enugh_levelup.SetActive(true);
            equipSkill_shortage_levelup.SetActive(false);
            for (int i = 0; i < levelUpBonuses.Length; i++)
            {
                if (levelUpBonuses[i].GetComponent<Image>() != null)
                {
                    levelUpBonuses[i].GetComponent<Image>().material = null;
                }

                if (levelUpBonuses[i].GetComponent<Text>() != null)
                {
                    levelUpBonuses[i].GetComponent<Text>().material = null;
                }
            }

            equipSkill_enugh_levelup.transform.parent.GetComponent<Button>().enabled = true;
            equipSkill_enugh_levelup.transform.parent.GetComponent<Image>().material = null;
        }
    }

    /// <summary>
    /// Buys the locked slot save_slotNum: it reads the slot's shop row, shows a shortage popup when
    /// the matching balance is too low, otherwise asks for confirmation and sends the purchase.
    /// Declining either popup returns to save_pre_slot_num.
    /// </summary>
    public void PurchaseSlot()
    {
        Data_ShopInfo shop_info = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => x.shop_id.Equals(equipSkillIcon[save_slotNum].equipSkill_slot_shop_id)).First();

        int monetorySet = 1;
        int myMoney = 0;
        string market_name = null;
        // "gold" or "cash" selects the sprite, name and balance; any other currency leaves a
        // balance of 0, a null name and sprite 1.
        switch (shop_info.currency)
        {
            case "gold":
                monetorySet = 0;
                market_name = "gold_name";
                myMoney = UI_top.instance.totalGold;
                break;

            case "cash":
                monetorySet = 1;
                market_name = "cash_name";
                myMoney = UI_top.instance.totalCash;
                break;
        }

        if (myMoney < shop_info.price)
        {
            var popUp = new Popup.ShortageMonetary
            {
                Title = "Sys_popup_Lackmoney_title",
                Title_Param = market_name,
                Message = "Sys_popup_Lackmoney",
                S_First_Param = (shop_info.price - myMoney).ToString(),
                S_Second_Param = market_name,
                Gage_MaxValue = shop_info.price,
                Gage_Value = myMoney,
                Qty = myMoney + " / " + shop_info.price,
                FirstBtn_Txt = "UI_Confirm",
                SecondBtn_Txt = "UI_gotoShop",
                Monetary_Sprite = SettingResources.monetorySprite[monetorySet],
                MonetaryKind = shop_info.currency
            };
            popUp.Popup(ok =>
            {
                // Confirming the shortage popup does nothing here; declining returns to the
                // previous slot.
                if (ok)
                {
                }
                else
                {
                    OnClickSlotButton(save_pre_slot_num);
                }
            });
            PopupManager.Instance.Push(popUp);
            return;
        }

        // "D2" pads the price to two digits: 5 becomes "05", while 120 stays "120".
        var popUp1 = new Popup.InfoElement
        {
            Title = "UI_Skill_Slot",
            Message = "Shop_Popup_confirm",
            S_First_Param = "UI_Skill_Slot",
            Monetary = SettingResources.monetorySprite[monetorySet],
            FirstBtn_Txt = shop_info.price.ToString("D2"),
            BG_Out = null,
            BG_In = null,
            Icon = Resources.Load<Sprite>(shop_info.icon_res),
            Inc_value = 1.0f
        };
        popUp1.Popup(ok =>
        {
            if (ok)
            {
                // Balances are snapshotted for SettingMonetary once the purchase succeeds.
                UI_top.instance.pre_gold = UI_top.instance.SettingGold();
                UI_top.instance.pre_cash = UI_top.instance.SettingCash();
                P_BuySkillSlot.Req req = new P_BuySkillSlot.Req();
                req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                req.char_id = curChar.char_Id;
                req.slot_name = equipSkillIcon[save_slotNum].equipSkill_slot_name;

                NetInterfaceApi.instance.BuySkillSlot(req, (P_BuySkillSlot.ResCallback res) => {
                    if (res.result != Network.Protocols.ENET_ERRORCODE.EC_SUCCESS)
                    {
                        print("#network# NetInterfaceApi.instance.EquipCostume:" + res.result);

                        if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            var popUp = new Popup.OneButton
                            {
                                Title = "UI_VersionUpdate ",
                                Message = "Sys_popup_versionUpdate",
                                Monetary = null,
                                FirstBtn_Txt = "UI_Confirm"
                            };
                            popUp.Popup(ok1 =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                            });
                            PopupManager.Instance.Push(popUp);
                        }
                        else
                        {
                            // The error popup always shows cash figures, whatever the slot's
                            // currency.
                            var popUp = new Popup.ErrorCode
                            {
                                Error_code = res.result,
                                Cur_ui = UiId.UISectionCharacterManagement,
                                Message = "Sys_popup_Lackmoney",
                                S_First_Param = (shop_info.price - UI_top.instance.totalCash).ToString(),
                                S_Second_Param = "cash_name",
                                Gage_MaxValue = shop_info.price,
                                Gage_Value = UI_top.instance.totalCash,
                                Qty = UI_top.instance.totalCash + " / " + shop_info.price,
                                Monetary_Sprite = SettingResources.monetorySprite[1],
                                MonetaryKind = "cash"
                            };
                            popUp.Popup(ok_1 =>
                            {
                                if (ok_1)
                                {
                                }
                            });
                            PopupManager.Instance.Push(popUp);
                        }
                    }
                    else
                    {
                        // Marks the slot as bought but empty and reopens it, then hides the price
                        // and restores the yellow label of the slot's price widgets.
                        equipSkillIcon[save_slotNum].equipSkill_id = string.Empty;
                        OnClickSlotButton(save_slotNum);

                        if (save_slotNum == 4)
                        {
                            slot_monetary_img[0].gameObject.SetActive(false);
                            slot_price[0].gameObject.SetActive(false);

                            slot_label[0].color = _myYellow;
                        }
                        else if (save_slotNum == 6)
                        {
                            slot_monetary_img[1].gameObject.SetActive(false);
                            slot_price[1].gameObject.SetActive(false);

                            slot_label[1].color = _myYellow;
                        }

                        // Balances are refreshed only on success in this flow.
                        UI_top.instance.SettingMonetary(UI_top.instance.pre_gold, UI_top.instance.pre_cash);
                    }
                });
            }
            else
            {
                // Declining the confirmation returns to the last fully opened slot.
                OnClickSlotButton(save_pre_slot_num);
            }
        });
        PopupManager.Instance.Push(popUp1);
    }

    /// <summary>
    /// Opens the skill preview for the current character and slot.
    /// </summary>
    public void ClickPreview()
    {
        SkillPreviewUi.instance.player = curChar.char_Id;
        // Enum.ToObject converts the slot number directly, so EquipSkillCtg's numeric values must
        // line up with slot indexes: slot 3 becomes enum value 3.
        SkillPreviewUi.instance.equipSkillCtg = (EquipSkillCtg)Enum.ToObject(typeof(EquipSkillCtg), save_slotNum);
        SkillPreviewUi.Show(true);
    }
}
