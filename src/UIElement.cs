/*
 * Shows one character, racket, costume or accessary as a tile in a scrolling grid. Each Set method
 * records the item type with its table and live data, loads icon and grade art, fills the level
 * label and progress gauge from the matching level table, then calls SetBlock to gray out or lock
 * the tile. Taps toggle selection and report to the parent UISectionBase, while UIFloatButton
 * later reads isSelected, itemType, isEquiped and the gauge to pick its buttons. A long press on
 * an owned character spawns a drag copy for the team screen, and SoftReset clears that long-press
 * listener.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIElement : DynamicScrollViewItem
{
    public bool isSelected;
    /// <summary>
    /// Set only by SetBlock, so it is true for any blocked tile, including an unowned one, not just
    /// an equipped one.
    /// </summary>
    public bool isEquiped { get; private set; }
    public ITEM_TYPE itemType;
    /// <summary>
    /// Character id passed to SetBlock; null unless the tile is blocked as occupied by another
    /// character.
    /// </summary>
    public string owner;

    public Image spSelect;
    public Image spRare;
    public Image spIcon;    // charicon or itemicon
    public Image spGradeBG;
    public Image spButton;  // background

    //informations
    [Header("Information")]
    public Slider lbGauge;
    public Text lbGaugeText;
    public Text lbLevel;
    public Text lbQty;
    public Text lbNextLevel;
    public Text lbUpgradeCost;
    public Image lbSelectImg;
    public MultiLanguageLabel lbOwner;
    public Image lbSynastry;

    [Header("On/Off")]
    public Image spBlock;
    public Image spLock;

    [Header("Block")]
    public Image[] grayTarget;

    //data
    public Data_CharacterInfo charTableInfo;
    public Network.Packet.CharacterInfo_Detail charLiveInfo;
    public Data_RacketInfo racketTableInfo;
    public Network.Packet.Racket racketLiveInfo;
    public Data_CostumeInfo costumeTableInfo;
    public Network.Packet.Costume costumeLiveInfo;
    public Data_AccessaryInfo accTableInfo;
    public Network.Packet.Accessary accLiveInfo;

    [Header("Material")]
    public Material defaultMaterial;
    public Material grayMaterial;
    public UIDragButton btnIconButton;
    /// <summary>
    /// Parent section, looked up again by every Set method; OnShortPress skips the callback while
    /// it is null.
    /// </summary>
    private UISectionBase _mySection;
    /// <summary>
    /// Drag copy made on the first long press and reused by later ones while this field still holds
    /// it.
    /// </summary>
    private Image _floatingObj;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// liveInfo is null for an unowned character, which then shows no level or gauge.
    /// </summary>
    public void SetChar(Data_CharacterInfo tableInfo, Network.Packet.CharacterInfo_Detail liveInfo)
    {
        // The parent section is looked up at set time, so the tile must already sit under its
        // section when SetChar runs.
        _mySection = GetComponentInParent<UISectionBase>();

        itemType = ITEM_TYPE.CHARACTOR;
        charTableInfo = tableInfo;
        charLiveInfo = liveInfo;
        spIcon.sprite = ResourceManager.Load<Sprite>(charTableInfo.res_icon);

        if (liveInfo != null)
        {
            // Only owned characters get the long-press drag. Each such call adds another listener,
            // and the listeners stay until SoftReset removes them all.
            btnIconButton.onLongClick.AddListener(new UnityEngine.Events.UnityAction(OnLongPress));
            SetBlock(false, BLOCK_REASON.NOT_POSSESS, null);
        }
        else
        {
            SetBlock(true, BLOCK_REASON.NOT_POSSESS, null);
        }

        if (charLiveInfo != null)
        {
            lbLevel.text = "Lv " + charLiveInfo.level;

            // The gauge comes from the level row whose current_level equals the character's level.
            // A next_level of 0 marks the top level: the text shows MAX and the slider is pinned
            // full at 1 of 1. Otherwise, for qty 7 and need_qty 10, the text reads "7 / 10" and
            // the slider sits at 7 of 10. With no matching row, the text and slider keep their
            // earlier values.
            Data_Character_levelInfo[] level_info = DataManager.Instance.GetDataTable<Data_Character_levelInfo>();
            foreach (Data_Character_levelInfo data in level_info)
            {
                if (data.current_level.Equals(charLiveInfo.level))
                {
                    if (data.next_level == 0)
                    {
                        lbGaugeText.text = charLiveInfo.qty + " / MAX";
                        lbGauge.maxValue = 1;
                        lbGauge.value = lbGauge.maxValue;
                    }
                    else
                    {
                        lbGaugeText.text = charLiveInfo.qty + " / " + data.need_qty;
                        lbGauge.maxValue = data.need_qty;
                        lbGauge.value = charLiveInfo.qty;
                    }
                    break;
                }
            }
        }

        //상성 아이콘
        lbSynastry.gameObject.SetActive(true);
        switch (charTableInfo.element)
        {
            case "paper":
                lbSynastry.sprite = Resources.Load<Sprite>("Icon/Elements/paper_icon");
                break;
            case "rock":
                lbSynastry.sprite = Resources.Load<Sprite>("Icon/Elements/rock_icon");
                break;
            case "scissor":
                lbSynastry.sprite = Resources.Load<Sprite>("Icon/Elements/scissors_icon");
                break;
        }
    }

    /// <summary>
    /// Racket tiles hide the element icon. The live entry is found in the player's racket list by
    /// racket_id, and its level and qty drive the same MAX-or-need_qty gauge rule as SetChar.
    /// </summary>
    public void SetRacket(Data_RacketInfo tableInfo, bool isEquip, string who = null)
    {
        //상성 비활성
        lbSynastry.gameObject.SetActive(false);

        _mySection = GetComponentInParent<UISectionBase>();

        itemType = ITEM_TYPE.RACKET;
        racketTableInfo = tableInfo;
        // The level label and gauge read from this entry, so the racket must be present in
        // my_rackets.
        racketLiveInfo = GameInstance.instance.myInfo.my_rackets.Find(x => x.racket_id.Equals(tableInfo.racket_id));

        spIcon.sprite = ResourceManager.Load<Sprite>(racketTableInfo.res_icon);
        SettingResources.SettingRewardGrade(racketTableInfo.grade, spRare, spGradeBG, null, null);

        lbLevel.text = "Lv " + racketLiveInfo.level;

        Data_Racket_levelInfo[] level_info = DataManager.Instance.GetDataTable<Data_Racket_levelInfo>();
        foreach (Data_Racket_levelInfo data in level_info)
        {
            if (data.current_level.Equals(racketLiveInfo.level))
            {
                if (data.next_level == 0)
                {
                    lbGaugeText.text = racketLiveInfo.qty + " / MAX";
                    lbGauge.maxValue = 1;
                    lbGauge.value = lbGauge.maxValue;
                }
                else
                {
                    lbGaugeText.text = racketLiveInfo.qty + " / " + data.need_qty;
                    lbGauge.maxValue = data.need_qty;
                    lbGauge.value = racketLiveInfo.qty;
                }
                break;
            }
        }

        // Both isEquip branches block the tile; who only decides between an owner label (OCCUPIED)
        // and a plain overlay (NOT_POSSESS).
        if (isEquip)
        {
            if (string.IsNullOrEmpty(who)) //장비 보유만 해놓고 있는 경우
            {
                SetBlock(true, BLOCK_REASON.NOT_POSSESS, null);
            }
            else    //다른 캐릭터가 장비하고 있는 경우
            {
                SetBlock(true, BLOCK_REASON.OCCUPIED, who);
            }
        }
        else
        {
            SetBlock(false, BLOCK_REASON.NOT_POSSESS, null);
        }
    }

    /// <summary>
    /// Same flow as SetRacket, except that the owner comes from the table row's char_id rather than
    /// a parameter and the icon is loaded after the gauge.
    /// </summary>
    public void SetCostume(Data_CostumeInfo tableInfo, bool isEquip)
    {
        //상성 비활성
        lbSynastry.gameObject.SetActive(false);

        _mySection = GetComponentInParent<UISectionBase>();

        itemType = ITEM_TYPE.COSTUME;
        costumeTableInfo = tableInfo;
        costumeLiveInfo = GameInstance.instance.myInfo.my_costumes.Find(x => x.costume_id.Equals(tableInfo.costume_id));

        SettingResources.SettingRewardGrade(costumeTableInfo.grade, spRare, spGradeBG, null, null);
        lbLevel.text = "Lv " + costumeLiveInfo.level;

        Data_Costume_levelInfo[] level_info = DataManager.Instance.GetDataTable<Data_Costume_levelInfo>();
        foreach (Data_Costume_levelInfo data in level_info)
        {
            if (data.current_level.Equals(costumeLiveInfo.level))
            {
                if (data.next_level == 0)
                {
                    lbGaugeText.text = costumeLiveInfo.qty + " / MAX";
                    lbGauge.maxValue = 1;
                    lbGauge.value = lbGauge.maxValue;
                }
                else
                {
                    lbGaugeText.text = costumeLiveInfo.qty + " / " + data.need_qty;
                    lbGauge.maxValue = data.need_qty;
                    lbGauge.value = costumeLiveInfo.qty;
                }
                break;
            }
        }

        spIcon.sprite = ResourceManager.Load<Sprite>(costumeTableInfo.res_icon);

        if (isEquip)
        {
            if (string.IsNullOrEmpty(tableInfo.char_id)) //착용하지 않은 경우
            {
                SetBlock(true, BLOCK_REASON.NOT_POSSESS, null);
            }
            else //다른 캐릭터가 착용하고 있는 경우
            {
                SetBlock(true, BLOCK_REASON.OCCUPIED, tableInfo.char_id);
            }
        }
        else
        {
            SetBlock(false, BLOCK_REASON.NOT_POSSESS, null);
        }

        // The icon sprite has already been set above. When this costume is the one selected on the
        // character management screen, that screen's wearCostume image is given the same sprite.
        UISectionCharacterManagement section =
            (UISectionCharacterManagement)UIManager.instance.GetUi(UiId.UISectionCharacterManagement);

        if (section != null && costumeTableInfo.costume_id == section._selectedCostume)
        {
            section.wearCostume.sprite = spIcon.sprite;
        }
    }

    /// <summary>
    /// Same flow as SetRacket for accessaries: the live entry is matched by acc_id against the
    /// table's accessary_id, and the grade art comes from accessary_grade.
    /// </summary>
    public void SetAcc(Data_AccessaryInfo tableInfo, bool isEquip, string who = null)
    {
        //상성 비활성
        lbSynastry.gameObject.SetActive(false);

        _mySection = GetComponentInParent<UISectionBase>();

        itemType = ITEM_TYPE.ACCESSARY;
        accTableInfo = tableInfo;
        accLiveInfo = GameInstance.instance.myInfo.my_accessarys.Find(x => x.acc_id.Equals(tableInfo.accessary_id));

        spIcon.sprite = ResourceManager.Load<Sprite>(accTableInfo.res_icon);
        lbLevel.text = "Lv " + accLiveInfo.level;
        SettingResources.SettingRewardGrade(accTableInfo.accessary_grade, spRare, spGradeBG, null, null);

        Data_Accessary_levelInfo[] level_info = DataManager.Instance.GetDataTable<Data_Accessary_levelInfo>();
        foreach (Data_Accessary_levelInfo data in level_info)
        {
            if (data.current_level.Equals(accLiveInfo.level))
            {
                if (data.next_level == 0)
                {
                    lbGaugeText.text = accLiveInfo.qty + " / MAX";
                    lbGauge.maxValue = 1;
                    lbGauge.value = lbGauge.maxValue;
                }
                else
                {
                    lbGaugeText.text = accLiveInfo.qty + " / " + data.need_qty;
                    lbGauge.maxValue = data.need_qty;
                    lbGauge.value = accLiveInfo.qty;
                }
                break;
            }
        }

        if (isEquip)
        {
            if (string.IsNullOrEmpty(who)) //장비 보유만 해놓고 있는 경우
            {
                SetBlock(true, BLOCK_REASON.NOT_POSSESS, null);
            }
            else    //다른 캐릭터가 장비하고 있는 경우
            {
                SetBlock(true, BLOCK_REASON.OCCUPIED, who);
            }
        }
        else
        {
            SetBlock(false, BLOCK_REASON.NOT_POSSESS, null);
        }
    }

    public void OnShortPress()
    {
        // Selection toggles only while the drag button's scrollCheck is false. OnLongPress sets it
        // to true, and taps then do nothing while it stays true. Each toggle shows or hides the
        // select frame and reports to the section, and a newly selected tile is reset to unit
        // scale.
        if ((spButton.GetComponent<UIDragButton>().scrollCheck.Equals(false)))
        {
            isSelected = !isSelected;
            spSelect.gameObject.SetActive(isSelected);

            if (_mySection != null)
            {
                _mySection.OnElementSelect(this);
            }

            if (isSelected)
            {
                transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Runs the base OnClickBt first, then toggles selection.
    /// </summary>
    public override void OnClickBt()
    {
        base.OnClickBt();
        OnShortPress();
    }

    /// <summary>
    /// Clears the selection and the frame without notifying the section, unlike OnShortPress.
    /// </summary>
    public void UnSelectButton()
    {
        isSelected = false;
        if (spSelect != null)
        {
            spSelect.gameObject.SetActive(false);
        }
    }

    private void OnLongPress()
    {
        // The pointer is turned into a world position through the camera tagged UiCamera, using z
        // = 100 as the depth for ScreenToWorldPoint. The drag starts when scrollCheck is false or
        // when the pointer is at or left of the team screen's criteriaPos.
        Camera camera = GameObject.FindGameObjectWithTag("UiCamera").GetComponent<Camera>();
        UISectionTeamManagement uiTeam = UIManager.instance.GetUi(UiId.UISectionTeamManagement) as UISectionTeamManagement;

        Vector3 v = Input.mousePosition;
        v.z = 100f;

        if ((spButton.GetComponent<UIDragButton>().scrollCheck.Equals(false)) || uiTeam.criteriaPos.position.x >= camera.ScreenToWorldPoint(v).x)
        {
            // With scrollCheck true, OnShortPress stops toggling selection.
            spButton.GetComponent<UIDragButton>().scrollCheck = true;

            // The copy is built once. It clones the Image under spRare's first child and shows
            // that clone's second child. The clone's UIDragButton is removed at once rather than
            // at frame end. The clone is moved under transform.root at the pointer and given a
            // DragAndDrop that carries this character's id, and the original button holds that
            // DragAndDrop as dragObj.
            if (_floatingObj == null)
            {
                _floatingObj = Instantiate(spRare.transform.GetChild(0).GetComponent<Image>());
                _floatingObj.transform.GetChild(1).gameObject.SetActive(true);

                // Resets the team grid's local position only while the grid is active.
                if (uiTeam.grid.gameObject.activeInHierarchy)
                {
                    uiTeam.grid.localPosition = Vector3.zero;
                }

                DestroyImmediate(_floatingObj.GetComponent<UIDragButton>());
                _floatingObj.transform.SetParent(transform.root);

                _floatingObj.transform.position = camera.ScreenToWorldPoint(v);
                _floatingObj.transform.localScale = Vector3.one * 1f;
                _floatingObj.transform.localRotation = Quaternion.identity;

                DragAndDrop charDragAndDrop = _floatingObj.gameObject.AddComponent<DragAndDrop>();
                charDragAndDrop.charId = charTableInfo.char_id;
                UIDragButton charDragButton = spButton.GetComponent<UIDragButton>();
                charDragButton.dragObj = charDragAndDrop;
            }

            // Runs on every long press that passes the check, even when the copy already exists.
            uiTeam.ArrowEnable(charTableInfo.char_id);
        }
    }

    public void SetBlock(bool isBlock, BLOCK_REASON reason, string who = null)
    {
        isEquiped = isBlock;
        owner = who;

        spBlock.gameObject.SetActive(isBlock);
        if (isBlock)
        {
            for(int i=0;i< grayTarget.Length; ++i)
            {
                grayTarget[i].material = grayMaterial;
            }
        }
        else
        {
            // A null material makes each Image fall back to Unity's default UI material.
            for (int i = 0; i < grayTarget.Length; ++i)
            {
                grayTarget[i].material = null;
            }
        }

        switch (reason)
        {
            // An unowned or merely held item hides the owner label and lets spBlock catch
            // raycasts, so taps stop at the overlay.
            case BLOCK_REASON.NOT_POSSESS:
                lbSelectImg.gameObject.SetActive(false);
                spBlock.raycastTarget = true;
                break;
            // An occupied item shows the owner label, and spBlock stops catching raycasts, so taps
            // still reach the tile beneath it.
            case BLOCK_REASON.OCCUPIED:
                lbSelectImg.gameObject.SetActive(true);
                spBlock.raycastTarget = false;

                // The owner's name is the char_name of the first non-npc character whose id equals
                // who. If none matches, lbOwner keeps its earlier text.
                Data_CharacterInfo[] charInfo = DataManager.Instance.GetDataTable<Data_CharacterInfo>()
                    .Where(x=>!x.char_id.Contains("npc")).ToArray();

                foreach (Data_CharacterInfo info in charInfo)
                {
                    if (info.char_id == who)
                    {
                        lbOwner.SetText(info.char_name);
                        break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Removes every long-press listener, including any added by repeated SetChar calls.
    /// </summary>
    public void SoftReset()
    {
        btnIconButton.onLongClick.RemoveAllListeners();
    }
}
