/*
 * Draws one reward slot from a Reward. Setup stores the reward and switches on its type. A
 * parts-string method then looks up the item's table row by itemId and, if a row exists, calls a
 * typed overload that fills the widgets. The character, racket, costume and accessory overloads
 * find the player's owned copy in GameInstance.instance.myInfo and use its level to pick the level
 * table row, falling back to level 1 when the item is not owned. From that row they show owned
 * count against need_qty. Most widget fields are null-checked, so one script can drive layouts
 * where some widgets are unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Network.Packet;

public class rewardElement : MonoBehaviour {
    /// <summary>
    /// Each Set* method assigns the matching small background sprite here when this field is set.
    /// </summary>
    [Header("rewardElement_small")]
    public Image reward_small_bg;
    [Header("rewardElement")]
    public Image rewardBg2;
    public Image rewardBg1;
    public Image icon;
    public Text qty;
    public Text only_qty;
    public MultiLanguageLabel element_id;
    public Image possible_enhance;
    public Image new_img;
    /// <summary>
    /// Fields below are optional. Whenever level is shown or hidden, its parent object is toggled
    /// with it.
    /// </summary>
    [Header("Don't Touch Here")]
    public Text level;
    public Image synastry;
    public Slider reward_slider;

    /// <summary>
    /// The string-based Set* methods read itemId and qty from this field, so calling them directly
    /// before Setup uses a default Reward.
    /// </summary>
    Reward _reward = new Reward();

    public void Setup(Reward reward) {
        _reward = reward;

        // A type with no case here leaves every widget in its previous state. Monetary rewards
        // skip the table lookup and pass parts and qty straight through.
        switch (_reward.type) {
            case RewardType.player:
                SetRewardCharElement(_reward.parts);
                break;
            case RewardType.monetary:
                SetRewardMonetaryElement(_reward.parts, _reward.qty);
                break;
            case RewardType.equip:
                SetRewardEquipElement(_reward.parts);
                break;
            case RewardType.consumable:
                SetRewardConsumableElement(_reward.parts);
                break;
            case RewardType.others:
                SetRewardOtherElement(_reward.parts);
                break;
        }
    }

    public void SetRewardOtherElement(string p_parts) {
        switch (p_parts) {
            case "profile_frame":
                // Only the first matching row is used. An empty result draws nothing, so the slot
                // keeps whatever it showed before.
                var profileFrameInfo = DataManager.Instance.GetDataTable<Data_FrameInfo>(x => x.frame_id.Equals(_reward.itemId));
                if (profileFrameInfo.Count > 0)
                    SetRewardProfileFrameElement(profileFrameInfo[0], _reward.qty);
                break;
        }
    }

    /// <summary>
    /// The "coupon" case and the "supply" overload both draw nothing, so a consumable reward leaves
    /// the widgets as they were.
    /// </summary>
    public void SetRewardConsumableElement(string p_parts) {
        switch (p_parts) {
            case "supply":
                var consumInfo = DataManager.Instance.GetDataTable<Data_ConsumableInfo>(x => x.consumable_id.Equals(_reward.itemId));
                if (consumInfo.Count > 0)
                    SetRewardConsumableElement(consumInfo[0], _reward.qty);
                break;
            case "coupon":
                break;
        }
    }

    public void SetRewardCharElement(string p_parts) {
        switch (p_parts) {
            case "character":
                // When charInfo is non-empty, the character overload receives charInfo[0] and the
                // reward amount.
                var charInfo = DataManager.Instance.GetDataTable<Data_CharacterInfo>(x => x.char_id.Equals(_reward.itemId));

                if (charInfo.Count > 0)
                    SetRewardCharElement(charInfo[0], _reward.qty);
                break;
        }
    }

    public void SetRewardEquipElement(string p_parts) {
        switch (p_parts) {
            case "racket":
                var racketInfo = DataManager.Instance.GetDataTable<Data_RacketInfo>(x => x.racket_id.Equals(_reward.itemId));
                if (racketInfo.Count > 0)
                    SetRewardRacketElement(racketInfo[0], _reward.qty);
                break;
            // The "costume", "body" and "head" parts all read Data_CostumeInfo by costume_id and
            // share one renderer, while "acc" reads the accessory table.
            case "costume":
                var costumeInfo = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.costume_id.Equals(_reward.itemId));
                if (costumeInfo.Count > 0)
                    SetRewardCostumeElement(costumeInfo[0], _reward.qty);
                break;
            case "body":
                var costumeInfo2 = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.costume_id.Equals(_reward.itemId));
                if (costumeInfo2.Count > 0)
                    SetRewardCostumeElement(costumeInfo2[0], _reward.qty);
                break;
            case "head":
                var costumeInfo3 = DataManager.Instance.GetDataTable<Data_CostumeInfo>(x => x.costume_id.Equals(_reward.itemId));
                if (costumeInfo3.Count > 0)
                    SetRewardCostumeElement(costumeInfo3[0], _reward.qty);
                break;
            case "acc":
                var outfitInfo = DataManager.Instance.GetDataTable<Data_AccessaryInfo>(x => x.accessary_id.Equals(_reward.itemId));
                if (outfitInfo.Count > 0)
                    SetRewardAccElement(outfitInfo[0], _reward.qty);
                break;
        }
    }

    /// <summary>
    /// Profile frames have no level or owned count. The level, synastry and enhance widgets are
    /// hidden, the slider value is zeroed without hiding the slider, and common backgrounds are
    /// used.
    /// </summary>
    public void SetRewardProfileFrameElement(Data_FrameInfo p_profileFrameInfo, int p_qty) {
        icon.sprite = ResourceManager.Load<Sprite>(p_profileFrameInfo.res_icon);

        // The icon transform is reset only when a slider is assigned. Without one, the icon keeps
        // its current scale and position.
        if (reward_slider != null) {
            icon.transform.localScale = Vector3.one;
            icon.transform.localPosition = Vector3.zero;
        }

        if (qty != null)
            qty.text = p_qty.ToString();

        if (reward_slider != null)
            reward_slider.value = 0f;

        if (level != null) {
            level.transform.parent.gameObject.SetActive(false);
            level.gameObject.SetActive(false);
        }

        if (synastry != null)
            synastry.gameObject.SetActive(false);

        if (possible_enhance != null)
            possible_enhance.gameObject.SetActive(false);

        if (rewardBg2 != null)
            rewardBg2.sprite = SettingResources.rewardOutBg_common;

        if (rewardBg1 != null)
            rewardBg1.sprite = SettingResources.rewardInBg_common;

        if (reward_small_bg != null)
            reward_small_bg.sprite = SettingResources.rewardBg_common_small;
    }

    public void SetRewardConsumableElement(Data_ConsumableInfo p_consumInfo, int p_qty) {
        /* 소모품의 경우 레벨제가 없기때문에 필요한게 없음*/
    }

    /// <summary>
    /// Shows a character reward with progress toward the next upgrade, based on the player's owned
    /// copy.
    /// </summary>
    public void SetRewardCharElement(Data_CharacterInfo p_charInfo, int p_qty) {
        if (reward_slider != null)
            reward_slider.gameObject.SetActive(true);

        // A null result means the character is not owned. That case selects the level-1 row, shows
        // "Lv 1", zeroes the slider and hides the enhance and new markers.
        CharacterInfo_Summary character_summary = GameInstance.instance.myInfo.my_characters.Find(x => x.char_id.Equals(p_charInfo.char_id));

        Data_Character_levelInfo levelInfo = null;

        // Example: an owned character at level 3 with qty 12 reads row 3. If that row's need_qty
        // is 20, the label reads "12 / 20", the slider shows 12 of 20 and the enhance marker is
        // hidden. A qty of 20 would show it.
        if (character_summary == null)
            levelInfo = DataManager.Instance.GetData<Data_Character_levelInfo>(1);
        else
            levelInfo = DataManager.Instance.GetData<Data_Character_levelInfo>(character_summary.level);

        if (element_id != null)
            element_id.SetText(p_charInfo.char_name);

        icon.sprite = ResourceManager.Load<Sprite>(p_charInfo.res_icon);

        if (reward_slider != null) {
            icon.transform.localScale = Vector3.one;
            icon.transform.localPosition = Vector3.zero;
        }

        if (reward_slider != null) {

            // When the character is not owned, the qty label keeps its previous text. Only owned
            // characters get the "owned / need" text.
            if (null == character_summary) {
            } else
                qty.text = character_summary.qty + " / " + levelInfo.need_qty;

            // only_qty shows the amount this reward grants, while qty carries the
            // owned-over-required text.
            if (only_qty != null)
                only_qty.text = p_qty.ToString();
        } else if (qty != null)
            qty.text = p_qty.ToString();

        if (possible_enhance != null) {
            if (character_summary == null) {
                possible_enhance.gameObject.SetActive(false);
            } else if (levelInfo.need_qty <= character_summary.qty) {
                possible_enhance.gameObject.SetActive(true);
            } else {
                possible_enhance.gameObject.SetActive(false);
            }
        }

        if (new_img != null) {
            if (character_summary == null) {
                new_img.gameObject.SetActive(false);
            } else if (character_summary.qty == p_qty) {
                new_img.gameObject.SetActive(true);
            } else {
                new_img.gameObject.SetActive(false);
            }
        }

        if (reward_slider != null) {
            // maxValue is set before value because the Slider clamps value to its range. Setting
            // value first could cut it to an older, smaller maximum.
            reward_slider.maxValue = levelInfo.need_qty;

            if (character_summary == null) {
                reward_slider.value = 0f;
            } else {
                reward_slider.value = character_summary.qty;
            }
        }

        if (level != null) {
            level.transform.parent.gameObject.SetActive(true);
            level.gameObject.SetActive(true);

            if (character_summary == null) {
                level.text = "Lv 1";
            } else {
                level.text = "Lv " + character_summary.level;
            }
        }

        if (synastry != null)
            synastry.gameObject.SetActive(false);

        // Character rewards always get the character outer background and the rare inner and small
        // sprites, whatever the character's grade.
        if (rewardBg2 != null)
            rewardBg2.sprite = SettingResources.charcter_bg;

        if (rewardBg1 != null)
            rewardBg1.sprite = SettingResources.rewardInBg_rare;

        if (reward_small_bg != null)
            reward_small_bg.sprite = SettingResources.rewardBg_rare_small;
    }

    public void SetRewardRacketElement(Data_RacketInfo p_racketInfo, int p_qty) {
        if (reward_slider != null)
            reward_slider.gameObject.SetActive(true);

        // Same flow as characters, with owned rackets matched by racket_id. A racket that is not
        // owned shows "0 / need_qty" with the level-1 requirement.
        Racket racket = GameInstance.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(p_racketInfo.racket_id));

        Data_Racket_levelInfo levelInfo = null;

        if (racket == null)
            levelInfo = DataManager.Instance.GetData<Data_Racket_levelInfo>(1);
        else
            levelInfo = DataManager.Instance.GetData<Data_Racket_levelInfo>(racket.level);

        if (element_id != null)
            element_id.SetText(p_racketInfo.racket_name);

        icon.sprite = ResourceManager.Load<Sprite>(p_racketInfo.res_icon);

        // The transform is reset whenever icon exists. This undoes the 0.63 scale that
        // SetRewardMonetaryElement applies if this element showed a monetary reward earlier.
        if (icon != null) {
            icon.transform.localScale = Vector3.one;
            icon.transform.localPosition = Vector3.zero;
        }

        if (reward_slider != null) {

            if (null == racket) {
                qty.text = "0" + " / " + levelInfo.need_qty;
            } else
                qty.text = racket.qty + " / " + levelInfo.need_qty;

            if (only_qty != null)
                only_qty.text = p_qty.ToString();
        } else if (qty != null)
            qty.text = p_qty.ToString();

        if (possible_enhance != null) {
            if (racket == null) {
                possible_enhance.gameObject.SetActive(false);
            } else if (levelInfo.need_qty <= racket.qty) {
                possible_enhance.gameObject.SetActive(true);
            } else {
                possible_enhance.gameObject.SetActive(false);
            }
        }

        if (new_img != null) {
            if (racket == null) {
                new_img.gameObject.SetActive(false);
            } else if (racket.qty == p_qty) {
                new_img.gameObject.SetActive(true);
            } else {
                new_img.gameObject.SetActive(false);
            }
        }

        if (reward_slider != null) {
            reward_slider.maxValue = levelInfo.need_qty;

            if (racket == null) {
                reward_slider.value = 0f;
            } else {
                reward_slider.value = racket.qty;
            }
        }

        if (level != null) {
            level.transform.parent.gameObject.SetActive(true);
            level.gameObject.SetActive(true);

            if (racket == null) {
                level.text = "Lv 1";
            } else {
                level.text = "Lv " + racket.level;
            }
        }

        if (synastry != null)
            synastry.gameObject.SetActive(false);

        // Racket backgrounds follow the racket's grade through SettingRewardGrade rather than
        // fixed sprites.
        SettingResources.SettingRewardGrade(p_racketInfo.grade, rewardBg2, rewardBg1, reward_small_bg);
    }

    public void SetRewardCostumeElement(Data_CostumeInfo p_costumeInfo, int p_qty) {
        if (reward_slider != null)
            reward_slider.gameObject.SetActive(true);

        // Costume, body and head rewards all end here, matched against owned costumes by
        // costume_id.
        Costume costume = GameInstance.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(p_costumeInfo.costume_id));

        Data_Costume_levelInfo levelInfo = null;

        // For a costume that is not owned, the level-1 row supplies need_qty for the "0 /
        // need_qty" label and the slider maximum.
        if (costume == null)
            levelInfo = DataManager.Instance.GetData<Data_Costume_levelInfo>(1);
        else
            levelInfo = DataManager.Instance.GetData<Data_Costume_levelInfo>(costume.level);

        if (element_id != null)
            element_id.SetText(p_costumeInfo.costume_name);

        icon.sprite = ResourceManager.Load<Sprite>(p_costumeInfo.res_icon);

        if (icon != null) {
            icon.transform.localScale = Vector3.one;
            icon.transform.localPosition = Vector3.zero;
        }

        if (reward_slider != null) {

            if (null == costume) {
                qty.text = "0" + " / " + levelInfo.need_qty;
            } else
                qty.text = costume.qty + " / " + levelInfo.need_qty;

            if (only_qty != null)
                only_qty.text = p_qty.ToString();
        } else if (qty != null)
            qty.text = p_qty.ToString();

        if (possible_enhance != null) {
            if (costume == null) {
                possible_enhance.gameObject.SetActive(false);
            } else if (levelInfo.need_qty <= costume.qty) {
                possible_enhance.gameObject.SetActive(true);
            } else {
                possible_enhance.gameObject.SetActive(false);
            }
        }

        if (new_img != null) {
            if (costume == null) {
                new_img.gameObject.SetActive(false);
            } else if (costume.qty == p_qty) {
                new_img.gameObject.SetActive(true);
            } else {
                new_img.gameObject.SetActive(false);
            }
        }

        if (reward_slider != null) {
            reward_slider.maxValue = levelInfo.need_qty;

            if (costume == null) {
                reward_slider.value = 0f;
            } else {
                reward_slider.value = costume.qty;
            }
        }

        if (level != null) {
            level.transform.parent.gameObject.SetActive(true);
            level.gameObject.SetActive(true);

            if (costume == null) {
                level.text = "Lv 1";
            } else {
                level.text = "Lv " + costume.level;
            }
        }

        if (synastry != null)
            synastry.gameObject.SetActive(false);

        // Costume backgrounds follow the costume's grade field.
        SettingResources.SettingRewardGrade(p_costumeInfo.grade, rewardBg2, rewardBg1, reward_small_bg);
    }

    public void SetRewardAccElement(Data_AccessaryInfo p_accInfo, int p_qty) {
        if (reward_slider != null)
            reward_slider.gameObject.SetActive(true);

        // Owned accessories are keyed by acc_id, which is compared to the table's accessary_id.
        Accessary accessary = GameInstance.instance.myInfo.my_accessarys.Find(x => x.acc_id.Equals(p_accInfo.accessary_id));

        Data_Accessary_levelInfo levelInfo = null;

        // An accessory that is not owned falls back to the level-1 requirement, exactly as in the
        // racket and costume overloads.
        if (accessary == null)
            levelInfo = DataManager.Instance.GetData<Data_Accessary_levelInfo>(1);
        else
            levelInfo = DataManager.Instance.GetData<Data_Accessary_levelInfo>(accessary.level);

        if (element_id != null)
            element_id.SetText(p_accInfo.accessary_name);

        icon.sprite = ResourceManager.Load<Sprite>(p_accInfo.res_icon);

        if (icon != null) {
            icon.transform.localScale = Vector3.one;
            icon.transform.localPosition = Vector3.zero;
        }

        if (reward_slider != null) {

            if (null == accessary) {
                qty.text = "0" + " / " + levelInfo.need_qty;
            } else
                qty.text = accessary.qty + " / " + levelInfo.need_qty;

            if (only_qty != null)
                only_qty.text = p_qty.ToString();
        } else if (qty != null)
            qty.text = p_qty.ToString();

        if (possible_enhance != null) {
            if (accessary == null) {
                possible_enhance.gameObject.SetActive(false);
            } else if (levelInfo.need_qty <= accessary.qty) {
                possible_enhance.gameObject.SetActive(true);
            } else {
                possible_enhance.gameObject.SetActive(false);
            }
        }

        if (new_img != null) {
            if (accessary == null) {
                new_img.gameObject.SetActive(false);
            } else if (accessary.qty == p_qty) {
                new_img.gameObject.SetActive(true);
            } else {
                new_img.gameObject.SetActive(false);
            }
        }

        if (reward_slider != null) {
            reward_slider.maxValue = levelInfo.need_qty;

            if (accessary == null) {
                reward_slider.value = 0f;
            } else {
                reward_slider.value = accessary.qty;
            }
        }

        if (level != null) {
            level.transform.parent.gameObject.SetActive(true);
            level.gameObject.SetActive(true);

            if (accessary == null) {
                level.text = "Lv 1";
            } else {
                level.text = "Lv " + accessary.level;
            }
        }

        if (synastry != null)
            synastry.gameObject.SetActive(false);

        // Accessory backgrounds use accessary_grade as their grade value.
        SettingResources.SettingRewardGrade(p_accInfo.accessary_grade, rewardBg2, rewardBg1, reward_small_bg);
    }

    /// <summary>
    /// Currency rewards have no level or owned count. The icon is scaled to 0.63 and centred, the
    /// level, enhance and new widgets are hidden, and common backgrounds are used.
    /// </summary>
    public void SetRewardMonetaryElement(string p_parts, int p_qty) {
        if (icon != null) {
            icon.transform.localScale = new Vector3(0.63f, 0.63f, 0.63f);
            icon.transform.localPosition = Vector3.zero;
        }

        if (level != null) {
            level.transform.parent.gameObject.SetActive(false);
            level.gameObject.SetActive(false);
        }

        if (synastry != null)
            synastry.gameObject.SetActive(false);

        if (possible_enhance != null)
            possible_enhance.gameObject.SetActive(false);

        if (new_img != null)
            new_img.gameObject.SetActive(false);

        if (rewardBg2 != null)
            rewardBg2.sprite = SettingResources.rewardOutBg_common;

        if (rewardBg1 != null)
            rewardBg1.sprite = SettingResources.rewardInBg_common;

        if (reward_small_bg != null)
            reward_small_bg.sprite = SettingResources.rewardBg_common_small;

        // The parts string picks both the icon sprite and the key passed to element_id.SetText.
        // Any other string keeps the previous icon and name.
        switch (p_parts) {
            case "gold":
                if (icon != null)
                    icon.sprite = SettingResources.rewardMonetary_gold;
                if (element_id != null)
                    element_id.SetText("gold_name");
                break;
            case "cash":
                if (icon != null)
                    icon.sprite = SettingResources.rewardMonetary_cash;
                if (element_id != null)
                    element_id.SetText("cash_name");
                break;
            case "mission_point":
                if (icon != null)
                    icon.sprite = SettingResources.rewardMonetary_PT;
                if (element_id != null)
                    element_id.SetText("mission_point");
                break;
        }

        if (reward_slider != null) {
            // The slider is hidden before its activeInHierarchy is read, so that check is false at
            // this point and the amount goes to only_qty.
            reward_slider.gameObject.SetActive(false);
            
            if (!reward_slider.gameObject.activeInHierarchy) {
                if (only_qty != null)
                    only_qty.text = p_qty.ToString();
            } else if (qty != null)
                qty.text = p_qty.ToString();
        }

        // qty is written afterwards on every path where it is assigned, so with both labels
        // present each shows the same amount.
        if (qty != null)
            qty.text = p_qty.ToString();

        // The value is zeroed even though the slider is hidden, so it holds no earlier count if a
        // later call shows it again.
        if (reward_slider != null)
            reward_slider.value = 0f;
    }
}
