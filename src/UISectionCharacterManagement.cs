/*
 * Runs the character management screen for one lobby character: the model is posed at a fixed
 * spot, and five tabs show character stats and lists of rackets, body costumes, accessories and
 * heads. Clicking a list item previews it on the 3D model, the info popup shows its level and
 * stats, and the equip and release buttons send requests to the server. OnEnableUI reads the
 * UISectionCharUiParam, borrows the LobbyCharacter from LobbyManager, and copies its worn item ids
 * into the _selected* fields. Those fields are the baseline that InitionlizationEquipItem restores
 * the model to after any preview, and successful server callbacks update them. The racket,
 * costume, accessory and head tabs each rebuild a table list from GameInstance.myInfo and bind it
 * to the shared DynamicScrollView through row callbacks. UI_top.instance carries state across
 * screens (upgrade_check, char_tab, save_element_id, skilltap), so that coming back from the
 * upgrade screen reopens the racket tab at the saved racket.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Network.Packet;
using Network.Protocols;
using System.Collections.Generic;
using System.Collections;
using static Popup;

/// <summary>
/// The tab callbacks given to Setup and the overrides of OnElementSelect, OnInfoClick, OnEquipClick
/// and OnReleaseClick are the entry points the base section class drives.
/// </summary>
public class UISectionCharacterManagement : UISectionBaseT<UISectionCharUiParam>
{
    #region variable

    /// <summary>
    /// Hidden at the start of OnEnableUI and at the end of OnDisableUI, and shown again only at the
    /// end of OnInit.
    /// </summary>
    public GameObject active_group;
    /// <summary>
    /// Looked up with FindObjectOfType on the first enable, then cached for later enables.
    /// </summary>
    private UI_SectionBgChang ui_sectionBgChange;
    public GameObject enable_group;
    /// <summary>
    /// Panel with the racket stat-upgrade choices; PopupUpgradClick opens it, while
    /// OnClickUpgradeBlur and OnInfoClick close it.
    /// </summary>
    public UnityEngine.GameObject upgrade_group;
    /// <summary>
    /// Bound to the clicked element in OnElementSelect; hidden whenever InitionlizationEquipItem or
    /// InitionlizationAcc resets the preview.
    /// </summary>
    public UIFloatButton btnFloat;
    /// <summary>
    /// One scroll view serves the racket, costume, accessory and head tabs; each tab calls Init
    /// again with its own item count and row callback.
    /// </summary>
    public DynamicScrollView scrollView;
    /// <summary>
    /// Shown only on the character tab, where it takes the place of scrollView.
    /// </summary>
    public GameObject scrollViewChar;
    /// <summary>
    /// Its anchored y is set back to 0 each time the character tab opens, so that list starts from
    /// the top.
    /// </summary>
    public RectTransform scrollViewCharContent;
    /// <summary>
    /// Its rows are the command ids collected in save_cmd_list; row index N shows save_cmd_list[N].
    /// </summary>
    public DynamicScrollView special_ability_scrollView;
    public Image charImg;
    /// <summary>
    /// True while the costume or head tab is open; those tabs keep show_state visible with summed
    /// costume stats, so the resets check this flag before hiding or zeroing the side panel.
    /// </summary>
    private bool costumeTabSelect;

    [HideInInspector]
    public Transform targetCharLoc;
    [HideInInspector]
    public LobbyCharacter treatChar;
    [HideInInspector]
    public UIElement currentProductionElement;

    [HideInInspector]
    public string char_id = string.Empty;

    [HideInInspector]
    public ITEM_TYPE itemType = ITEM_TYPE.DISPOSSIBLE;

    /// <summary>
    /// Table rows that back the racket list, rebuilt in OnRacketTabSelect; a scroll row index is an
    /// index into this list.
    /// </summary>
    private List<Data_RacketInfo> _racketInfos = new List<Data_RacketInfo>();
    /// <summary>
    /// Shared by the costume and head tabs; each tab clears it and refills it with its own subset
    /// of costume_parts.
    /// </summary>
    private List<Data_CostumeInfo> _costumeInfos = new List<Data_CostumeInfo>();
    /// <summary>
    /// Rebuilt in OnAccTabSelect from every owned accessory.
    /// </summary>
    private List<Data_AccessaryInfo> _accInfos = new List<Data_AccessaryInfo>();

    [HeaderAttribute("directGo_group")]
    public GameObject direct_icon;

    [HeaderAttribute("ui display")]
    public Text characterPerformance;
    public MultiLanguageLabel characterName;
    public Text characterLevel;
    public Text characterAtk;
    public Text characterHp;
    public Text characterChance;
    public Text characterAccuracy;
    public Slider characterExperienceGage;
    public Button enchanceBtn;
    public Text characterEnchancePrice;
    public Text characterShowQty;
    public Image characterMaxLevelLabel;

    [HeaderAttribute("skills_popup")]
    public GameObject[] isActiveObject;

    [HeaderAttribute("skills_etc")]
    SKILL_TYPE _currentSkillType;
    private Quaternion _prevRot;
    private Vector3 _prevPos;

    /// <summary>
    /// Found by the MainCamera tag on the first enable; SetCameraPos returns at once while this is
    /// null.
    /// </summary>
    private Camera _mainCam;

    /// <summary>
    /// Racket id the character actually wears; previews change only the model, and every reset puts
    /// this id back on it. It is filled on enable and changed by the equip and release handlers.
    /// </summary>
    public string _selectedRacket;
    /// <summary>
    /// Worn body id; when a full "costume" item is worn, this field and _selectedCostume_head hold
    /// the same id.
    /// </summary>
    public string _selectedCostume;
    public string _selectedCostume_head;
    /// <summary>
    /// Accessory ids for slot 0 and slot 1; they may be empty when a slot has nothing, and the
    /// release handlers reload them from the refreshed detail.
    /// </summary>
    public string _selectedAcc_01;
    public string _selectedAcc_02;

    private int _idx;

    [HeaderAttribute("Acc")]
    public UICustomButton acc_btn_01;
    public UICustomButton acc_btn_02;
    /// <summary>
    /// Accessory element picked by OnEquipClick; it is kept until one of the two slot buttons calls
    /// OnClickAccButton.
    /// </summary>
    UIElement acc_select_element;
    public GameObject acc_arrow_01;
    public GameObject acc_arrow_02;

    [HeaderAttribute("Wear_Item")]
    public Image wearRacket;
    public Image wearRacketBG;
    public Image wearRacketFrame;
    public Image wearCostume;
    public Image wearCostumeBG;
    public Image wearCostumeFrame;
    public Image wearHead;
    public Image wearHeadBG;
    public Image wearHeadFrame;
    public Image wearAcc1;
    public Image wearAcc1BG;
    public Image wearAcc1Frame;
    public Image wearAcc2;
    public Image wearAcc2BG;
    public Image wearAcc2Frame;

    /// <summary>
    /// Names shown in the info popup; each popup overwrites its own field when it finds the
    /// matching row, and otherwise the previous value is shown. Accessory popups for either slot
    /// write tempSelectAccName_01.
    /// </summary>
    string tempSelectRacketName;
    string tempSelectCostumeName;
    string tempSelectAccName_01;
    string tempSelectAccName_02;
    
    [HideInInspector]
    public Data_CharacterInfo ci;
    [HideInInspector]
    public Network.Packet.CharacterInfo_Detail char_info;

    /// <summary>
    /// Sum of base and equipment stats, written by CalculateStat; it keeps its old value when
    /// _myChar is null.
    /// </summary>
    Stat calculateStat;

    [HeaderAttribute("Synastry")]
    public Image _synastry;

    [HeaderAttribute("SideStat")]
    public GameObject show_state;
    public Text sideHealth;
    public Text sideAtk;
    public Text sideAccuracy;
    public Text sideChance;

    [HeaderAttribute("Toggle")]
    public Sprite blue_tab_sprite;
    public Sprite yellow_tab_sprite;

    /// <summary>
    /// Colour of the selected tab label, RGB (255, 231, 69) scaled to 0..1.
    /// </summary>
    private Color _myYellow = new Color(255.0f / 255.0f, 231.0f / 255.0f, 69.0f / 255.0f);
    /// <summary>
    /// Colour of the unselected tab labels, RGB (120, 159, 202) scaled to 0..1.
    /// </summary>
    private Color _myWhite = new Color(120.0f / 255.0f, 159.0f / 255.0f, 202.0f / 255.0f);

    /// <summary>
    /// Command ids gathered on the character tab from the worn racket, the body costume and both
    /// accessories, in that order.
    /// </summary>
    private List<string> save_cmd_list = new List<string>();

    [HideInInspector]
    public bool doubleCheck = true;

    [HeaderAttribute("Common_Popup")]
    public GameObject popUpBG;
    public GameObject popUpBlur;

    [HeaderAttribute("Popup_equip")]
    public GameObject equipPopup;
    public MultiLanguageLabel equipName;
    public MultiLanguageLabel equipCharName;
    public MultiLanguageLabel equipKindName;
    public Image equipItem;
    public Text equipHealth;
    public Text equipAtk;
    public Text equipAccuracy;
    public Text equipChance;
    /// <summary>
    /// Racket popup gauges in the order health, attack, accuracy, chance; they are indexed in
    /// parallel with four-element arrays, so the array must hold no more than four sliders.
    /// </summary>
    public Slider[] equipStateGage;
    public Slider equipItemGage;
    public Text equipItemQty;
    public Image equipBG;
    public Image equipItemBG;

    public Text upgradeItemGold;
    public Button upgradeBtn;
    public Button changStatBtn;
    public Text equipItemLevel;
    public Image equipPopupMaxLevelImg;

    /// <summary>
    /// Detailed info for treatChar, reloaded from GameUtil.SetMyCharacterDetail in SetState and
    /// after each successful server call; the equip handlers send nothing while it is null.
    /// </summary>
    private Network.Packet.CharacterInfo_Detail _myChar;
    /// <summary>
    /// Last list element clicked; it is unselected when a different element is clicked or when the
    /// list resets.
    /// </summary>
    protected UIElement _selectedElement;

    /// <summary>
    /// Resolution entry chosen by GetScreenRatioInfo on enable, when no camera move is active.
    /// </summary>
    public ResolutionDef def;

    [Serializable]
    public class ResolutionDef
    {
        public ScreenRatioType ratioType;
        public CameraMove cameraMove;
        public int width;
        public int height;
        public bool enabled;
    }

    /// <summary>
    /// Aspect ratio tags; _NumOfTypes equals the number of real ratios and is not a ratio itself.
    /// </summary>
    public enum ScreenRatioType
    {
        SR_16_9 = 0,
        SR_16_10 = 1,
        SR_3_2 = 2,
        SR_4_3 = 3,
        _NumOfTypes = 4,
    }

    /// <summary>
    /// Candidates for the aspect ratio match; the SR_16_9 entry is the fallback when no enabled
    /// entry is picked.
    /// </summary>
    public ResolutionDef[] UICharacterPositionList;

    /// <summary>
    /// Camera move for the current session; OnDisableUI plays it in reverse and sets it to null, so
    /// each enable picks the entry again and plays it forward.
    /// </summary>
    public CameraMove way;

    #endregion
    /// <summary>
    /// Screen handle passed to OutGameGuideManager so the guide steps for "char", "racket" and
    /// "skill" attach to this screen.
    /// </summary>
    private UiCtrl _curUI;

    /// <summary>
    /// Set to false for 0.2 seconds after each element select by WaitClick, then back to true.
    /// </summary>
    public bool element_click_check;
    /// <summary>
    /// Group of stat texts in the info popup; OnInfoClick moves it and changes its fonts for each
    /// item type.
    /// </summary>
    public RectTransform StatTextGroup;
    /// <summary>
    /// Index 0 is the font for costume and accessory texts and for racket MultiLanguageLabels;
    /// index 1 is used for plain Text in the racket layout.
    /// </summary>
    public Font[] Notosans;
    /// <summary>
    /// Labels for item commands; commands beyond the array length are not shown.
    /// </summary>
    public MultiLanguageLabel[] cmd_Label;
    /// <summary>
    /// Special-tuning button in the upgrade panel; PopupUpgradClick grays it out and disables it
    /// for racket grades below 3.
    /// </summary>
    public Image racket_special_tunning_btn;
    /// <summary>
    /// Skill panel; when it is open the model and the isActiveObject set are hidden.
    /// </summary>
    public GameObject skill_Info;

    /// <summary>
    /// Back first closes the skill panel if it is open and clears UI_top skilltap so the next
    /// enable doesn't reopen it; only when the panel is closed does the base cancel run and the
    /// skill-related objects get hidden.
    /// </summary>
    public override void OnCancelClick()
    {
        if (skill_Info.activeInHierarchy)
        {
            OnClickSkillPupupBlur();
            UI_top.instance.skilltap = false;
        }
        else
        {
            base.OnCancelClick();
            for (int i = 0; i < isActiveObject.Length; i++)
            {
                isActiveObject[i].SetActive(false);
            }

        }
    }

    /// <summary>
    /// Builds the five tabs in a fixed order: 0 Char, 1 Racket, 2 Costume, 3 Acc, 4 Head. The index
    /// of each Setup call must match the buttons[i] used in its callback and the char_tab value of
    /// 1 that the upgrade handlers save for the racket tab.
    /// </summary>
    protected override void OnInit()
    {
        _curUI = UIManager.instance.GetUi(UiId.UISectionCharacterManagement);
        // show_object becomes the parent of the enhance effect made in OnClickEnchanceBtn; it is
        // looked up by name only when not assigned.
        if (show_object == null)
        {
            show_object = GameObject.Find("Show").transform;
        }
        base.OnInit();
        // Every tab button starts with the unselected sprite, colour and no outline; the tab that
        // opens then switches its own button to the selected look.
        ArrayUtil.ForEach(buttons, s => {
            s.button.transform.GetComponent<Image>().sprite = blue_tab_sprite;
            s.button.transform.GetChild(0).GetComponent<Text>().color = _myWhite;
            s.button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = false;
        });

        // idx++ gives out indexes 0 to 4 in the order the Setup calls appear below.
        Clear();
        int idx = 0;
        Setup(idx++, "Char", State.Enable, (state) =>
        {
            // Only State.Enable counts as on; any other state takes the unselected branch.
            bool isOn = (state == State.Enable)? true:false;
            if (isOn)
            {
                itemType = ITEM_TYPE.CHARACTOR;
                buttons[0].button.transform.GetComponent<Image>().sprite = yellow_tab_sprite;
                buttons[0].button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = true;
                buttons[0].button.transform.GetChild(0).GetComponent<Text>().color = _myYellow;
                // The "char" guide step is asked for each time the character tab turns on.
                OutGameGuideManager.instance.OnGameGuide(_curUI, "char");
            }
            else
            {
                buttons[0].button.transform.GetComponent<Image>().sprite = blue_tab_sprite;
                buttons[0].button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = false;
                buttons[0].button.transform.GetChild(0).GetComponent<Text>().color = _myWhite;
            }
            // Called for both on and off; the handler returns at once when off.
            OnCharTabSelect(isOn);
        });
        Setup(idx++, "Racket", State.Enable, (state) =>
        {
            bool isOn = (state == State.Enable)? true:false;
            if (isOn)
            {
                itemType = ITEM_TYPE.RACKET;
                buttons[1].button.transform.GetComponent<Image>().sprite = yellow_tab_sprite;
                buttons[1].button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = true;
                buttons[1].button.transform.GetChild(0).GetComponent<Text>().color = _myYellow;
                // The "racket" guide step runs when the racket tab turns on; the costume,
                // accessory and head tabs ask for no guide.
                OutGameGuideManager.instance.OnGameGuide(_curUI, "racket");
            }
            else
            {
                buttons[1].button.transform.GetComponent<Image>().sprite = blue_tab_sprite;
                buttons[1].button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = false;
                buttons[1].button.transform.GetChild(0).GetComponent<Text>().color = _myWhite;
            }
            OnRacketTabSelect(isOn);
        });
        Setup(idx++, "Costume", State.Enable, (state) =>
        {
            bool isOn = (state == State.Enable)? true:false;
            if (isOn)
            {
                itemType = ITEM_TYPE.COSTUME;
                buttons[2].button.transform.GetComponent<Image>().sprite = yellow_tab_sprite;
                buttons[2].button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = true;
                buttons[2].button.transform.GetChild(0).GetComponent<Text>().color = _myYellow;
            }
            else
            {
                buttons[2].button.transform.GetComponent<Image>().sprite = blue_tab_sprite;
                buttons[2].button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = false;
                buttons[2].button.transform.GetChild(0).GetComponent<Text>().color = _myWhite;
            }
            OnCostumeTabSelect(isOn);
        });
        Setup(idx++, "Acc", State.Enable, (state) =>
        {
            bool isOn = (state == State.Enable)? true:false;
            if (isOn)
            {
                itemType = ITEM_TYPE.ACCESSARY;
                buttons[3].button.transform.GetComponent<Image>().sprite = yellow_tab_sprite;
                buttons[3].button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = true;
                buttons[3].button.transform.GetChild(0).GetComponent<Text>().color = _myYellow;
            }
            else
            {
                buttons[3].button.transform.GetComponent<Image>().sprite = blue_tab_sprite;
                buttons[3].button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = false;
                buttons[3].button.transform.GetChild(0).GetComponent<Text>().color = _myWhite;
            }
            OnAccTabSelect(isOn);
        });
        Setup(idx++, "Head", State.Enable, (state) =>
        {
            bool isOn = (state == State.Enable)? true:false;
            if (isOn)
            {
                // The head tab also uses ITEM_TYPE.COSTUME, because heads are costume table rows
                // with costume_parts "head".
                itemType = ITEM_TYPE.COSTUME;
                buttons[4].button.transform.GetComponent<Image>().sprite = yellow_tab_sprite;
                buttons[4].button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = true;
                buttons[4].button.transform.GetChild(0).GetComponent<Text>().color = _myYellow;
            }
            else
            {
                buttons[4].button.transform.GetComponent<Image>().sprite = blue_tab_sprite;
                buttons[4].button.transform.GetChild(0).GetComponent<CustomOutline>().enabled = false;
                buttons[4].button.transform.GetChild(0).GetComponent<Text>().color = _myWhite;
            }
            OnHeadTabSelect(isOn);
        });

        // When returning from the upgrade screen (upgrade_check set), the tab saved in char_tab
        // opens; the upgrade handlers save 1, the racket tab. Otherwise, and when UI_top is
        // absent, the character tab opens.
        if (UI_top.instance != null)
        {
            if (UI_top.instance.upgrade_check)
            {
                Show(UI_top.instance.char_tab);
            }
            else
            {
                Show(0);
            }
        }
        else
        {
            Show(0);
        }
        active_group.SetActive(true);
    }

    /// <summary>
    /// Button hook; num uses the same indexes the Setup calls gave out.
    /// </summary>
    public void OnClickTab(int num)
    {
        Show(num);
    }

    /// <summary>
    /// Order matters here: top-bar and camera setup come first, then the param is read and the
    /// character borrowed, and only then are the worn ids copied and the slot icons filled.
    /// </summary>
    protected override void OnEnableUI()
    {
        active_group.SetActive(false);
        if (PostProcessEffect.instance != null)
        {
            PostProcessEffect.instance.PostProccessPause();
            PostProcessEffect.instance.PostProccessControl(false);
        }
        // While the guide is unfinished, the help and currency buttons are hidden; once it is
        // complete, the currency buttons are shown.
        if (GuideManager.Instance != null)
        {
            if (!GuideManager.Instance.isGuideComplete())
            {
                UI_top.instance.SettingHelp(false);
                UI_top.instance.SettingMonetaryButton(false);
            }
            else
                UI_top.instance.SettingMonetaryButton(true);
        }

        if (ui_sectionBgChange == null)
        {
            ui_sectionBgChange = FindObjectOfType<UI_SectionBgChang>();
        }
        ui_sectionBgChange.ChangSectionBG(UiId.UISectionCharacterManagement);

        UI_top.instance.SettingProfileBtn(false);

        UI_top.instance.SettingTopLine(false);
        bool exactMatch;
        // way is null on the first enable and after each disable. The matching resolution entry's
        // move is then played forward, and SetCameraPos(false) is registered to run when the move
        // finishes.
        if (way == null)
        {
            def = GetScreenRatioInfo(out exactMatch);
            way = def.cameraMove;

            way.Play(false);
            way.OnCameraMoveFinished.AddListener(() =>
            {
                SetCameraPos(false);
            });
        }

        // The main camera is found by tag once and cached.
        if (null == _mainCam)
        {
            GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
            _mainCam = go.GetComponent<Camera>();
        }

        UISectionCharUiParam param = _uiParamBase as UISectionCharUiParam;

        char_id = param.char_id;
        ci = param.ci;
        char_info = param.char_info;

        // The lobby copy of the character is deactivated by LobbyManager, and this instance is
        // placed at the single-shot position with zero local offset and rotation.
        treatChar = LobbyManager.instance.GetCharacter(param.char_id);
        if (null != treatChar)
        {
            LobbyManager.instance.UnActiveLobbyCharacter(treatChar.char_Id);

            // SetState fills _myChar and the stat texts before the equipment is read, and the
            // character tab's enhance check reads the gauge it sets.
            SetState();

            treatChar.transform.SetParent(Char_Position.instance.singleShot_Pos);
            treatChar.transform.localPosition = Vector3.zero;
            treatChar.transform.localRotation = Quaternion.identity;
            
            // These copies are the baseline: after any preview, reset methods and OnDisableUI put
            // exactly these ids back on the model.
            _selectedRacket = treatChar.racket_id;
            _selectedCostume_head = treatChar.costume_head_Id;
            _selectedCostume = treatChar.costume_body_Id;
            _selectedAcc_01 = treatChar.acc_id_01;
            _selectedAcc_02 = treatChar.acc_id_02;

            // Table rows for the worn items; the racket, body and head rows are used without a
            // null check, while an accessory row can be null for an empty slot, which hides that
            // slot's images.
            Data_RacketInfo treatRacketInfo = DataManager.Instance.GetData<Data_RacketInfo>(_selectedRacket);
            Data_CostumeInfo treatCostumeInfo = DataManager.Instance.GetData<Data_CostumeInfo>(_selectedCostume);
            Data_CostumeInfo treatHeadInfo = DataManager.Instance.GetData<Data_CostumeInfo>(_selectedCostume_head);
            Data_AccessaryInfo treatAccInfo_01 = DataManager.Instance.GetData<Data_AccessaryInfo>(_selectedAcc_01);
            Data_AccessaryInfo treatAccInfo_02 = DataManager.Instance.GetData<Data_AccessaryInfo>(_selectedAcc_02);

            wearRacket.sprite = ResourceManager.Load<Sprite>(treatRacketInfo.res_icon);
            // Grade decides the background and frame sprites of the slot; the same call is used
            // for each slot.
            SettingResources.SettingRewardGrade(treatRacketInfo.grade, null, wearRacketBG, null, wearRacketFrame);

            wearCostume.sprite = ResourceManager.Load<Sprite>(treatCostumeInfo.res_icon);
            SettingResources.SettingRewardGrade(treatCostumeInfo.grade, null, wearCostumeBG, null, wearCostumeFrame);

            wearHead.sprite = ResourceManager.Load<Sprite>(treatHeadInfo.res_icon);
            SettingResources.SettingRewardGrade(treatHeadInfo.grade, null, wearHeadBG, null, wearHeadFrame);
            
            if (treatAccInfo_01 != null)
            {
                wearAcc1.gameObject.SetActive(true);
                wearAcc1BG.gameObject.SetActive(true);
                wearAcc1.sprite = ResourceManager.Load<Sprite>(treatAccInfo_01.res_icon);
                SettingResources.SettingRewardGrade(treatAccInfo_01.accessary_grade, null, wearAcc1BG, null, wearAcc1Frame);
            }
            else
            {
                wearAcc1.gameObject.SetActive(false);
                wearAcc1BG.gameObject.SetActive(false);
            }

            if (treatAccInfo_02 != null)
            {
                wearAcc2.gameObject.SetActive(true);
                wearAcc2BG.gameObject.SetActive(true);

                wearAcc2.sprite = ResourceManager.Load<Sprite>(treatAccInfo_02.res_icon);
                SettingResources.SettingRewardGrade(treatAccInfo_02.accessary_grade, null, wearAcc2BG, null, wearAcc2Frame);
            }
            else
            {
                wearAcc2.gameObject.SetActive(false);
                wearAcc2BG.gameObject.SetActive(false);
            }

            // Names are cached for the info popup; an accessory name is written only when its slot
            // is filled.
            tempSelectRacketName = treatRacketInfo.racket_name;
            tempSelectCostumeName = treatCostumeInfo.costume_name;
            if (treatAccInfo_01 != null)
                tempSelectAccName_01 = treatAccInfo_01.accessary_name;
            if (treatAccInfo_02 != null)
                tempSelectAccName_02 = treatAccInfo_02.accessary_name;

            // UnsetRacket then SetRacket and SetCostume is the sequence used everywhere to put the
            // worn items back on the model.
            treatChar.UnsetRacket();
            treatChar.SetRacket(_selectedRacket);
            treatChar.SetCostume(treatChar.char_Id, _selectedCostume_head, _selectedCostume, true);
        }

        // When UI_top skilltap is set, the screen reopens with the skill panel showing and the
        // model hidden; otherwise the normal view shows with the side panel hidden.
        if (!UI_top.instance.skilltap)
        {
            skill_Info.SetActive(false);
            if (treatChar != null)
                treatChar.gameObject.SetActive(true);
            for (int i = 0; i < isActiveObject.Length; i++)
            {
                isActiveObject[i].SetActive(true);
            }
            show_state.SetActive(false);
        }
        else
        {
            skill_Info.SetActive(true);
            if (treatChar != null)
                treatChar.gameObject.SetActive(false);
            for (int i = 0; i < isActiveObject.Length; i++)
            {
                isActiveObject[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The model gets its worn racket and costume back, dropping any preview, before it is returned
    /// to LobbyManager.
    /// </summary>
    protected override void OnDisableUI()
    {
        if (null != treatChar)
        {
            treatChar.UnsetRacket();
            treatChar.SetRacket(_selectedRacket);
            treatChar.SetCostume(treatChar.char_Id, _selectedCostume_head, _selectedCostume, true);

            if (LobbyManager.instance != null)
            {
                LobbyManager.instance.ReturnCharacter(treatChar);
            }
        }

        // The camera move plays in reverse and is dropped, so the next enable resolves the screen
        // ratio and plays a move again.
        if (way != null)
        {
            way.Play(true);
            way = null;
        }
        SetCameraPos(true);

        // OnClickMenuBtn alternates between the two clips; if clip 0 was played last, clip 1 is
        // played here so the menu leaves in the clip-1 state.
        if (menu_sfx.clip == menu_anims[0])
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }

        active_group.SetActive(false);
    }

    /// <summary>
    /// Animates a number in a rich-text label from current to target over about 0.3 seconds: the
    /// step is |target - current| / 0.3 per second times deltaTime. For example, 0 to 120 moves 400
    /// per second, about 6.7 per frame at 60 fps, so about 18 frames. color is the opening color
    /// tag, and the method adds the closing tag.
    /// </summary>
    IEnumerator Count(float current, float target, Text label, string color)
    {
        // Total time for the animation in seconds, whatever the size of the gap.
        float duration = 0.3f;

        if (current < target)
        {
            float offset = (target - current) / duration;

            while (current < target)
            {
                current += offset * Time.deltaTime;
                // While rising, each frame shows the truncated value with a leading "+".
                label.text = color + "+" + ((int)current).ToString() + "</color>";
                yield return null;
            }
        }
        else if (current > target)
        {
            float offset = (current - target) / duration;

            while (current > target)
            {
                current -= offset * Time.deltaTime;
                // While falling, no "+" is added, so negative values show their own minus sign.
                label.text = color + ((int)current).ToString() + "</color>";
                yield return null;
            }
        }

        // The last step usually overshoots, so the value is set to the exact target before the
        // final text is written.
        current = target;
        // Zero and negative targets are shown without "+"; positive targets get "+", for example
        // "+30" or "-20".
        if (current <= 0)
            label.text = color + ((int)current).ToString() + "</color>";
        else
            label.text = color + "+" + ((int)current).ToString() + "</color>";
    }

    /// <summary>
    /// Compares aspect ratios as integers scaled by 1000. For example, 1920x1080 gives 1777; a 16x9
    /// entry also gives 1777, distance 0, and a 16x10 entry gives 1600, distance 177. The strict
    /// comparison keeps the earlier entry on a tie.
    /// </summary>
    ResolutionDef GetScreenRatioInfo(out bool exactMatch)
    {
        exactMatch = false;
        // A screen height of 0 gives a ratio of 0, so the enabled entry with the smallest ratio
        // wins.
        int currRatio = Screen.height == 0 ? 0 : Screen.width * 1000 / Screen.height;
        int minDist = int.MaxValue;
        ResolutionDef info = null;

        for (int i = 0; i < UICharacterPositionList.Length; ++i)
        {
            ResolutionDef res = UICharacterPositionList[i];
            if (!res.enabled)
                continue;

            int ratio = res.width * 1000 / res.height;
            int dist = Mathf.Abs(currRatio - ratio);

            if (minDist > dist)
            {
                minDist = dist;
                info = res;

                // Cross-multiplication confirms an exact ratio without rounding: 16 * 1080 == 9 *
                // 1920 (17280 on both sides), so the search stops early.
                if (res.width * Screen.height == res.height * Screen.width)
                {
                    exactMatch = true;
                    break;
                }
            }
        }

        // No enabled entry was picked, so the first SR_16_9 entry is used instead.
        if (info == null)
            info = ArrayUtil.Find(UICharacterPositionList, s => s.ratioType == ScreenRatioType.SR_16_9);

        return info;
    }

    /// <summary>
    /// Each select starts a new run, so element_click_check is false for 0.2 seconds after the
    /// latest click.
    /// </summary>
    IEnumerator WaitClick()
    {
        element_click_check = false;
        yield return new WaitForSeconds(0.2f);
        element_click_check = true;
    }

    #region element

    /// <summary>
    /// Previews the clicked element on the model without any server call. The preview is reset
    /// first, then the element's stats are compared with the character's current detail from
    /// GameUtil.
    /// </summary>
    public override void OnElementSelect(UIElement element)
    {
        // Hides the popup, float button and accessory choice, puts the worn items back on the
        // model, and zeroes the side panel unless a costume tab is open.
        InitionlizationEquipItem();
        Network.Packet.CharacterInfo_Detail treatChar_info = GameUtil.SetMyCharacterDetail(treatChar.char_Id);
        
        switch (element.itemType)
        {
            case ITEM_TYPE.RACKET:
                // The element was deselected, so the worn racket goes back on the model and the
                // side panel shows zeros.
                if (!element.isSelected)
                {
                    // 라켓 해제
                    treatChar.UnsetRacket();
                    treatChar.SetRacket(_selectedRacket);
                    show_state.SetActive(false);
                    sideHealth.text = "<color=#FFE741FF>" + 0 + "</color>";
                    sideAtk.text = "<color=#FFE741FF>" + 0 + "</color>";
                    sideAccuracy.text = "<color=#FFE741FF>" + 0 + "</color>";
                    sideChance.text = "<color=#FFE741FF>" + 0 + "</color>";
                }
                else if (!element.isEquiped || !element.owner.Equals(treatChar.char_Id) && element.isEquiped)
                {
                    // 라켓 선택
                    treatChar.UnsetRacket();
                    // Reached for a racket that no one wears, or that another character wears; a
                    // racket this character wears falls through to the else branch, which shows
                    // zeros.
                    treatChar.SetRacket(element.racketTableInfo.racket_id);
                    // Walks _racketInfos to find the element's row. A racket id containing "start"
                    // shows its full stats counted up from 0 on the first pass instead of a
                    // difference.
                    foreach (var item1 in _racketInfos)
                    {
                        if (element.racketTableInfo.racket_id.Contains("start"))
                        {
                            StartCoroutine(Count(0, element.racketLiveInfo.hp, sideHealth, "<color=#FFE741FF>"));
                            StartCoroutine(Count(0, element.racketLiveInfo.atk, sideAtk, "<color=#FFE741FF>"));
                            StartCoroutine(Count(0, element.racketLiveInfo.accuracy, sideAccuracy, "<color=#FFE741FF>"));
                            StartCoroutine(Count(0, element.racketLiveInfo.chance, sideChance, "<color=#FFE741FF>"));
                            break;
                        }
                        if (item1.racket_id == element.racketTableInfo.racket_id)
                        {
                            // Differences are the element's stats minus the worn racket's, in the
                            // order health, attack, accuracy, chance to match datas. For example,
                            // attack 150 against 120 counts up to +30, and health 80 against 100
                            // counts down to -20.
                            float[] diferences = new float[] { element.racketLiveInfo.hp - treatChar_info.racket.hp, element.racketLiveInfo.atk - treatChar_info.racket.atk
                                , element.racketLiveInfo.accuracy - treatChar_info.racket.accuracy, element.racketLiveInfo.chance - treatChar_info.racket.chance };

                            // The panel appears only when at least one stat differs from the worn
                            // racket.
                            if (diferences[0] == 0 && diferences[1] == 0 && diferences[2] == 0 && diferences[3] == 0)
                            {
                                show_state.SetActive(false);
                            }
                            else
                            {
                                show_state.SetActive(true);
                            }
                            
                            Text[] datas = new Text[] {sideHealth, sideAtk, sideAccuracy, sideChance};
                            for (int i = 0; i < diferences.Length; i++)
                            {
                                // Negative differences animate in red; zero and positive ones in
                                // yellow.
                                if (diferences[i] < 0)
                                {
                                    StartCoroutine(Count(0, diferences[i], datas[i], "<color=#FF0000FF>"));
                                }
                                else if (diferences[i] == 0)
                                {
                                    StartCoroutine(Count(0, diferences[i], datas[i], "<color=#FFE741FF>"));
                                }
                                else
                                {
                                    StartCoroutine(Count(0, diferences[i], datas[i], "<color=#FFE741FF>"));
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // The racket already worn by this character has nothing to compare, so the
                    // panel is hidden and zeroed.
                    show_state.SetActive(false);
                    sideHealth.text = "<color=#FFE741FF>" + 0 + "</color>";
                    sideAtk.text = "<color=#FFE741FF>" + 0 + "</color>";
                    sideAccuracy.text = "<color=#FFE741FF>" + 0 + "</color>";
                    sideChance.text = "<color=#FFE741FF>" + 0 + "</color>";
                }
                break;
            case ITEM_TYPE.COSTUME:
                // On costume items the side panel stays visible because it shows the summed
                // costume stats.
                show_state.SetActive(true);
                // Deselecting puts the worn head and body back on the model.
                if (!element.isSelected)
                {
                    treatChar.SetCostume(treatChar.char_Id, _selectedCostume_head, _selectedCostume, true);
                    show_state.SetActive(true);
                }
                else if (element.costumeTableInfo.costume_parts == "head")
                {
                    // If the worn body id is a full "costume" item, a head preview is paired with
                    // the default body "body_<char_Id>_skin_01". For example, for character c1 and
                    // head h2 the call is SetCostume(c1, h2, "body_c1_skin_01").
                    if (_selectedCostume.Contains("costume"))
                    {
                        string bodyId = "body_" + treatChar.char_Id + "_skin_01";
                        treatChar.SetCostume(treatChar.char_Id, element.costumeTableInfo.costume_id, bodyId, true);
                    }
                    else
                    {
                        treatChar.SetCostume(treatChar.char_Id, element.costumeTableInfo.costume_id, _selectedCostume, true);
                    }
                }
                else if (element.costumeTableInfo.costume_parts == "body")
                {
                    // Same rule for a body preview: a worn full costume is swapped for the default
                    // head "head_<char_Id>_skin_01".
                    if (_selectedCostume.Contains("costume"))
                    {
                        string headId = "head_" + treatChar.char_Id + "_skin_01";
                        treatChar.SetCostume(treatChar.char_Id, headId, element.costumeTableInfo.costume_id, true);
                    }
                    else
                    {
                        treatChar.SetCostume(treatChar.char_Id, _selectedCostume_head, element.costumeTableInfo.costume_id, true);
                    }
                }
                else if (element.costumeTableInfo.costume_parts == "costume")
                {
                    // A full costume item goes into both the head and the body argument.
                    treatChar.SetCostume(treatChar.char_Id, element.costumeTableInfo.costume_id, element.costumeTableInfo.costume_id, true);
                }
                break;
        }

        // The float button is bound to the element so its actions target this item.
        btnFloat.SetButton(element);

        // Only one element stays selected: the previous one is unselected unless the same element
        // was clicked again.
        if (_selectedElement != null && _selectedElement != element)
        {
            _selectedElement.UnSelectButton();
        }

        _selectedElement = element;
        StartCoroutine(WaitClick());
    }

    /// <summary>
    /// Opens the info popup for the element. Rackets show min-to-max gauges and the stat-change
    /// button; costumes and accessories show flat numbers. The upgrade button is then enabled only
    /// when the quantity gauge is full.
    /// </summary>
    public override void OnInfoClick(UIElement element)
    {
        upgrade_group.SetActive(false);
        currentProductionElement = element;
        // Characters whose id contains "npc" are left out; this list supplies the owner name in
        // costume popups.
        Data_CharacterInfo[] tableInfo = DataManager.Instance.GetDataTable<Data_CharacterInfo>().Where(x => !x.char_id.Contains("npc")).ToArray();

        popUpBlur.SetActive(true);
        popUpBG.SetActive(true);
        equipPopup.SetActive(true);

        switch (element.itemType)
        {
            case ITEM_TYPE.RACKET:
                upgradeBtn.gameObject.SetActive(true);
                changStatBtn.gameObject.SetActive(true);
                // Racket layout: stat group at its origin and 16-point fonts, Notosans[0] for
                // MultiLanguageLabel and Notosans[1] for Text.
                StatTextGroup.localPosition = Vector3.zero;
                RectTransform[] rts = StatTextGroup.transform.GetComponentsInChildren<RectTransform>();

                for (int i = 0; i < rts.Length; i++)
                {
                    if (rts[i].GetComponent<MultiLanguageLabel>() != null)
                    {
                        rts[i].GetComponent<MultiLanguageLabel>().font = Notosans[0];
                        rts[i].GetComponent<MultiLanguageLabel>().fontSize = 16;
                    }
                    else if (rts[i].GetComponent<Text>() != null)
                    {
                        rts[i].GetComponent<Text>().font = Notosans[1];
                        rts[i].GetComponent<Text>().fontSize = 16;
                    }
                }

                // Name and icon come from the matching _racketInfos row; when none matches, the
                // previous name and sprite stay.
                foreach (var item in _racketInfos)
                {
                    if (item.racket_id == element.racketTableInfo.racket_id)
                    {
                        tempSelectRacketName = item.racket_name;
                        equipItem.sprite = ResourceManager.Load<Sprite>(element.racketTableInfo.res_icon);
                        break;
                    }
                }

                equipName.SetText(tempSelectRacketName);
                // The owner's name key is the owner id plus "_name"; when owner is null the label
                // keeps its previous text.
                if (element.owner != null)
                {
                    equipCharName.SetText(element.owner + "_name");
                }

                // Every command label is cleared first so commands from an earlier item don't stay
                // on screen.
                for (int i = 0; i < cmd_Label.Length; i++)
                {
                    cmd_Label[i].SetText(string.Empty);
                    cmd_Label[i].text = null;
                }

                // Command i goes to cmd_Label[i]; ids missing from the command table, and commands
                // past the label count, leave their label empty.
                List<string> cmdlist = element.racketLiveInfo.getCmdList();
                for (int i = 0; i < cmdlist.Count; i++)
                {
                    Data_CmdInfo t = DataManager.Instance.GetData<Data_CmdInfo>(cmdlist[i]);
                    if (i < cmd_Label.Length && t != null)
                    {
                        cmd_Label[i].SetText(t.desc_buff, t.buff_value);
                    }
                }
                equipKindName.SetText("UI_Racket_ctg");
                equipItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                equipItemLevel.text = "Lv " + element.racketLiveInfo.level;

                // Stat range at the current level is base * min_per (or max_per) + inc * (level -
                // 1); the r...Max locals hold the minimum and the _r...Max locals the maximum. For
                // example, base_atk 100, min 0.9, max 1.1, atk_inc 5 at level 3 gives a range of
                // 100 to 120.
                float rHpMax = element.racketTableInfo.base_hp * element.racketTableInfo.min_hp_per + element.racketTableInfo.hp_inc * (element.racketLiveInfo.level - 1);
                float rAtkMax = element.racketTableInfo.base_atk * element.racketTableInfo.min_atk_per + element.racketTableInfo.atk_inc * (element.racketLiveInfo.level - 1);
                float rAccMax = element.racketTableInfo.base_accuracy * element.racketTableInfo.min_accuracy_per + element.racketTableInfo.accuracy_inc * (element.racketLiveInfo.level - 1);
                float rChcMax = element.racketTableInfo.base_chance * element.racketTableInfo.min_chance_per + element.racketTableInfo.chance_inc * (element.racketLiveInfo.level - 1);
                float _rHpMax = element.racketTableInfo.base_hp * element.racketTableInfo.max_hp_per + element.racketTableInfo.hp_inc * (element.racketLiveInfo.level - 1);
                float _rAtkMax = element.racketTableInfo.base_atk * element.racketTableInfo.max_atk_per + element.racketTableInfo.atk_inc * (element.racketLiveInfo.level - 1);
                float _rAccMax = element.racketTableInfo.base_accuracy * element.racketTableInfo.max_accuracy_per + element.racketTableInfo.accuracy_inc * (element.racketLiveInfo.level - 1);
                float _rChcMax = element.racketTableInfo.base_chance * element.racketTableInfo.max_chance_per + element.racketTableInfo.chance_inc * (element.racketLiveInfo.level - 1);

                float rHp = element.racketLiveInfo.hp;
                float rAtk = element.racketLiveInfo.atk;
                float rAcc = element.racketLiveInfo.accuracy;
                float rChc = element.racketLiveInfo.chance;

                float[] rValuesMin = new float[] { rHpMax, rAtkMax, rAccMax, rChcMax };
                float[] rValuesMax = new float[] { _rHpMax, _rAtkMax, _rAccMax, _rChcMax };
                float[] rValuesCur = new float[] { rHp, rAtk, rAcc, rChc };

                // Each stat text reads current / maximum, both truncated to int.
                equipHealth.text = ((int)rHp).ToString() + " / " + ((int)_rHpMax).ToString();
                equipAtk.text = ((int)rAtk).ToString() + " / " + ((int)_rAtkMax).ToString();
                equipAccuracy.text = ((int)rAcc).ToString() + " / " + ((int)_rAccMax).ToString();
                equipChance.text = ((int)rChc).ToString() + " / " + ((int)_rChcMax).ToString();

                // Each gauge spans the level's min-to-max range and shows where the racket's roll
                // falls.
                for (int i = 0; i < equipStateGage.Length; i++)
                {
                    equipStateGage[i].gameObject.SetActive(true);
                    equipStateGage[i].maxValue = (int)rValuesMax[i];
                    equipStateGage[i].minValue = (int)rValuesMin[i];
                    equipStateGage[i].value = (int)rValuesCur[i];
                    // When min equals max, the minimum is lowered by 1 so the slider has a range
                    // and shows full; for example, 100 to 100 becomes 99 to 100 with value 100.
                    if (equipStateGage[i].maxValue == equipStateGage[i].minValue)
                    {
                        equipStateGage[i].minValue -= 1;
                    }
                }

                // Finds the level row whose current_level equals the racket's level. need_qty
                // comes from that row of the full table, and need_gold from the grade-filtered
                // list at index level - 1 (level 3 reads index 2), which relies on that grade's
                // rows being ordered by level from 1.
                Data_Racket_levelInfo[] data_Char_Levels = DataManager.Instance.GetDataTable<Data_Racket_levelInfo>();
                List<Data_Racket_levelInfo> target_char_level_lists = null;

                foreach (var item in data_Char_Levels)
                {
                    target_char_level_lists = DataManager.Instance.GetDataTable<Data_Racket_levelInfo>(x => x.grade.Equals(element.racketTableInfo.grade));
                    if (item.current_level.Equals(element.racketLiveInfo.level))
                    {
                        // next_level 0 marks max level: the gauge is forced full at 1/1, the MAX
                        // badge shows and the upgrade button hides.
                        if (item.next_level == 0)
                        {
                            upgradeItemGold.text = target_char_level_lists[item.current_level - 1].need_gold.ToString("N0");
                            equipItemQty.text = element.racketLiveInfo.qty + " / MAX";
                            equipItemGage.maxValue = 1;
                            equipItemGage.value = equipItemGage.maxValue;

                            equipPopupMaxLevelImg.gameObject.SetActive(true);
                            upgradeBtn.gameObject.SetActive(false);
                        }
                        else
                        {
                            // Below max level, the gauge is owned quantity over need_qty, for
                            // example 4 / 5.
                            upgradeItemGold.text = target_char_level_lists[item.current_level - 1].need_gold.ToString("N0");
                            equipItemQty.text = element.racketLiveInfo.qty + " / " + item.need_qty;
                            equipItemGage.maxValue = item.need_qty;
                            equipItemGage.value = element.racketLiveInfo.qty;

                            equipPopupMaxLevelImg.gameObject.SetActive(false);
                            upgradeBtn.gameObject.SetActive(true);
                        }
                        break;
                    }
                }

                // Background sprites are copied from the list element, so they match its rarity
                // and grade.
                equipBG.sprite = element.spRare.sprite;
                equipItemBG.sprite = element.spGradeBG.sprite;
                break;
            // Costume layout: stat group moved 10 down, 20-point Notosans[0] for both label types,
            // and no stat-change button.
            case ITEM_TYPE.COSTUME:
                upgradeBtn.gameObject.SetActive(true);
                changStatBtn.gameObject.SetActive(false);
                StatTextGroup.localPosition = new Vector3(0, -10, 0);
                RectTransform[] rtc = StatTextGroup.transform.GetComponentsInChildren<RectTransform>();

                for (int i = 0; i < rtc.Length; i++)
                {
                    if (rtc[i].GetComponent<Text>() != null)
                    {
                        rtc[i].GetComponent<Text>().font = Notosans[0];
                        rtc[i].GetComponent<Text>().fontSize = 20;
                    }
                    else if (rtc[i].GetComponent<MultiLanguageLabel>() != null)
                    {
                        rtc[i].GetComponent<MultiLanguageLabel>().font = Notosans[0];
                        rtc[i].GetComponent<MultiLanguageLabel>().fontSize = 20;
                    }
                }

                foreach (var item in _costumeInfos)
                {
                    if (item.costume_id == element.costumeTableInfo.costume_id)
                    {
                        tempSelectCostumeName = item.costume_name;
                        equipItem.sprite = ResourceManager.Load<Sprite>(element.costumeTableInfo.res_icon);
                        break;
                    }
                }

                equipName.SetText(tempSelectCostumeName);
                // The costume popup shows the name of the character on this screen, looked up in
                // the non-npc table.
                foreach (var item in tableInfo)
                {
                    if (item.char_id == treatChar.char_Id)
                    {
                        equipCharName.SetText(item.char_name);
                        break;
                    }
                }
                for (int i = 0; i < cmd_Label.Length; i++)
                {
                    cmd_Label[i].SetText(string.Empty);
                    cmd_Label[i].text = null;
                }

                List<string> cmd_list = element.costumeLiveInfo.getCmdList();
                for (int i = 0; i < cmd_list.Count; i++)
                {
                    Data_CmdInfo t = DataManager.Instance.GetData<Data_CmdInfo>(cmd_list[i]);
                    if (i < cmd_Label.Length && t != null)
                    {
                        cmd_Label[i].SetText(t.desc_buff, t.buff_value);
                    }
                }
                equipKindName.SetText("UI_Costume_ctg");
                equipItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                equipItemLevel.text = "Lv " + element.costumeLiveInfo.level;
                // Costume stats are flat values, so the range gauges are hidden.
                equipHealth.text = ((int)element.costumeLiveInfo.hp).ToString();
                equipAtk.text = ((int)element.costumeLiveInfo.atk).ToString();
                equipAccuracy.text = ((int)element.costumeLiveInfo.accuracy).ToString();
                equipChance.text = ((int)element.costumeLiveInfo.chance).ToString();

                for (int i = 0; i < equipStateGage.Length; i++)
                {
                    equipStateGage[i].gameObject.SetActive(false);
                }

                // Same level lookup as the racket branch, using costume level rows filtered by the
                // costume's grade.
                Data_Costume_levelInfo[] data_Costume_Levels = DataManager.Instance.GetDataTable<Data_Costume_levelInfo>();
                List<Data_Costume_levelInfo> data_Costume_level_lists = null;

                foreach (var item in data_Costume_Levels)
                {
                    data_Costume_level_lists = DataManager.Instance.GetDataTable<Data_Costume_levelInfo>(x => x.grade.Equals(element.costumeTableInfo.grade));
                    if (item.current_level.Equals(element.costumeLiveInfo.level))
                    {
                        if (item.next_level == 0)
                        {
                            upgradeItemGold.text = data_Costume_level_lists[item.current_level - 1].need_gold.ToString("N0");
                            equipItemQty.text = element.costumeLiveInfo.qty + " / MAX";
                            equipItemGage.maxValue = 1;
                            equipItemGage.value = equipItemGage.maxValue;

                            equipPopupMaxLevelImg.gameObject.SetActive(true);
                            upgradeBtn.gameObject.SetActive(false);
                        }
                        else
                        {
                            upgradeItemGold.text = data_Costume_level_lists[item.current_level - 1].need_gold.ToString("N0");
                            equipItemQty.text = element.costumeLiveInfo.qty + " / " + item.need_qty;
                            equipItemGage.maxValue = item.need_qty;
                            equipItemGage.value = element.costumeLiveInfo.qty;

                            equipPopupMaxLevelImg.gameObject.SetActive(false);
                            upgradeBtn.gameObject.SetActive(true);
                        }
                        break;
                    }
                }

                equipBG.sprite = element.spRare.sprite;
                equipItemBG.sprite = element.spGradeBG.sprite;
                break;
            // Accessory layout matches the costume layout; the owner name comes from element.owner
            // as in the racket branch.
            case ITEM_TYPE.ACCESSARY:
                upgradeBtn.gameObject.SetActive(true);
                changStatBtn.gameObject.SetActive(false);
                StatTextGroup.localPosition = new Vector3(0, -10, 0);
                RectTransform[] rta1 = StatTextGroup.transform.GetComponentsInChildren<RectTransform>();

                for (int i = 0; i < rta1.Length; i++)
                {
                    if (rta1[i].GetComponent<Text>() != null)
                    {
                        rta1[i].GetComponent<Text>().font = Notosans[0];
                        rta1[i].GetComponent<Text>().fontSize = 20;
                    }
                    else if (rta1[i].GetComponent<MultiLanguageLabel>() != null)
                    {
                        rta1[i].GetComponent<MultiLanguageLabel>().font = Notosans[0];
                        rta1[i].GetComponent<MultiLanguageLabel>().fontSize = 20;
                    }
                }
                foreach (var item in _accInfos)
                {
                    if (item.accessary_id == element.accTableInfo.accessary_id)
                    {
                        // Accessory names are stored in the slot-0 field whatever slot the item is
                        // in.
                        tempSelectAccName_01 = item.accessary_name;
                        equipItem.sprite = ResourceManager.Load<Sprite>(element.accTableInfo.res_icon);
                        break;
                    }
                }

                equipName.SetText(tempSelectAccName_01);
                if (element.owner != null)
                {
                    equipCharName.SetText(element.owner + "_name");
                }
                for (int i = 0; i < cmd_Label.Length; i++)
                {
                    cmd_Label[i].SetText(string.Empty);
                    cmd_Label[i].text = null;
                }
                List<string> acc_cmdlist = element.accLiveInfo.getCmdList();
                for (int i = 0; i < acc_cmdlist.Count; i++)
                {
                    Data_CmdInfo t = DataManager.Instance.GetData<Data_CmdInfo>(acc_cmdlist[i]);
                    if (i < cmd_Label.Length && t != null)
                    {
                        cmd_Label[i].SetText(t.desc_buff, t.buff_value);
                    }
                }
                equipKindName.SetText("UI_Accessary");
                equipItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                equipItemLevel.text = "Lv " + element.accLiveInfo.level;
                equipHealth.text = ((int)element.accLiveInfo.hp).ToString();
                equipAtk.text = ((int)element.accLiveInfo.atk).ToString();
                equipAccuracy.text = ((int)element.accLiveInfo.accuracy).ToString();
                equipChance.text = ((int)element.accLiveInfo.chance).ToString();

                for (int i = 0; i < equipStateGage.Length; i++)
                {
                    equipStateGage[i].gameObject.SetActive(false);
                }

                Data_Accessary_levelInfo[] data_Acc_Levels = DataManager.Instance.GetDataTable<Data_Accessary_levelInfo>();
                List<Data_Accessary_levelInfo> target_acc_level_lists = null;

                foreach (var item in data_Acc_Levels)
                {
                    // The grade filter uses accessary_grade, which accessory rows use in place of
                    // grade.
                    target_acc_level_lists = DataManager.Instance.GetDataTable<Data_Accessary_levelInfo>(x => x.grade.Equals(element.accTableInfo.accessary_grade));
                    if (item.current_level.Equals(element.accLiveInfo.level))
                    {
                        if (item.next_level == 0)
                        {
                            upgradeItemGold.text = target_acc_level_lists[item.current_level - 1].need_gold.ToString("N0");
                            equipItemQty.text = element.accLiveInfo.qty + " / MAX";
                            equipItemGage.maxValue = 1;
                            equipItemGage.value = equipItemGage.maxValue;

                            equipPopupMaxLevelImg.gameObject.SetActive(true);
                            upgradeBtn.gameObject.SetActive(false);
                        }
                        else
                        {
                            upgradeItemGold.text = target_acc_level_lists[item.current_level - 1].need_gold.ToString("N0");
                            equipItemQty.text = element.accLiveInfo.qty + " / " + item.need_qty;
                            equipItemGage.maxValue = item.need_qty;
                            equipItemGage.value = element.accLiveInfo.qty;

                            equipPopupMaxLevelImg.gameObject.SetActive(false);
                            upgradeBtn.gameObject.SetActive(true);
                        }
                        break;
                    }
                }

                equipBG.sprite = element.spRare.sprite;
                equipItemBG.sprite = element.spGradeBG.sprite;
                break;
        }

        // Upgrade is enabled only when the gauge is full (quantity at or above need, or the 1/1
        // max case); for example, 4 / 5 grays out the button's images and disables it.
        Image[] child_imgs = upgradeBtn.GetComponentsInChildren<Image>();

        if (equipItemGage.maxValue > equipItemGage.value)
        {
            for (int i = 0; i < child_imgs.Length; i++)
            {
                child_imgs[i].material = UILobby.instance.grayScale;
            }
            upgradeBtn.enabled = false;
        }
        else
        {
            for (int i = 0; i < child_imgs.Length; i++)
            {
                child_imgs[i].material = null;
            }
            upgradeBtn.enabled = true;
        }
    }

    public void PopupEquipClick()
    {
    }

    public void PopupReleaseClick()
    {
    }

    /// <summary>
    /// Opens the upgrade choices for the popup's racket; special tuning is grayed out and disabled
    /// below grade 3 (a grade 2 racket gets the grayscale material) and restored from grade 3 up.
    /// </summary>
    public void PopupUpgradClick()
    {
        upgrade_group.SetActive(true);
        // Reads currentProductionElement.racketLiveInfo, so it expects the popup to have been
        // opened for a racket.
        Data_RacketInfo datatable = DataManager.Instance.GetDataTableOnce<Data_RacketInfo>(e => e.racket_id.Equals(currentProductionElement.racketLiveInfo.racket_id));
        Image[] child_imgs = racket_special_tunning_btn.GetComponentsInChildren<Image>();
        if (datatable.grade < 3)
        {
            for (int i = 0; i < child_imgs.Length; i++)
            {
                racket_special_tunning_btn.material = UILobby.instance.grayScale;
                child_imgs[i].material = UILobby.instance.grayScale;
            }
            racket_special_tunning_btn.GetComponent<UICustomButton>().enabled = false;
        }
        else
        {
            for (int i = 0; i < child_imgs.Length; i++)
            {
                racket_special_tunning_btn.material = null;
                child_imgs[i].material = null;
            }
            racket_special_tunning_btn.GetComponent<UICustomButton>().enabled = true;
        }
    }

    /// <summary>
    /// Saves the return path in UI_top: char_tab 1 for the racket tab, upgrade_check, and the
    /// racket id. When this screen reopens, OnInit shows the racket tab, InitRacket scrolls to the
    /// racket and OnUpdateRacketListEntry reopens its popup. The screen then closes, the upgrade
    /// screen opens and gets the racket id with the stat key "atk".
    /// </summary>
    public void OnclickAtkUpgrade()
    {
        if (UI_top.instance != null)
        {
            UI_top.instance.char_tab = 1;
            UI_top.instance.upgrade_check = true;
            if (currentProductionElement != null)
            {
                UI_top.instance.save_element_id = currentProductionElement.racketLiveInfo.racket_id;
            }
        }
        Close(null);
        UIManager.instance.ActiveUi(UiId.UISectionUpgradeManagement, null, true, false);
        OnClickUpgradeBlur();
        // The upgrade screen is fetched after ActiveUi so the instance that receives the data is
        // the active one.
        UISectionUpgradeManagement tmp = UIManager.instance.GetUi(UiId.UISectionUpgradeManagement) as UISectionUpgradeManagement;
        tmp.ReceiveData(currentProductionElement.racketLiveInfo.racket_id, "atk");
    }

    /// <summary>
    /// Same flow as OnclickAtkUpgrade, with the stat key "health".
    /// </summary>
    public void OnclickHealthUpgrade()
    {
        if (UI_top.instance != null)
        {
            UI_top.instance.char_tab = 1;
            UI_top.instance.upgrade_check = true;
            if (currentProductionElement != null)
            {
                UI_top.instance.save_element_id = currentProductionElement.racketLiveInfo.racket_id;
            }
        }
        Close(null);
        UIManager.instance.ActiveUi(UiId.UISectionUpgradeManagement, null, true, false);

        OnClickUpgradeBlur();
        UISectionUpgradeManagement tmp = UIManager.instance.GetUi(UiId.UISectionUpgradeManagement) as UISectionUpgradeManagement;
        tmp.ReceiveData(currentProductionElement.racketLiveInfo.racket_id, "health");
    }

    /// <summary>
    /// Same flow as OnclickAtkUpgrade, with the stat key "chance".
    /// </summary>
    public void OnclickChanceUpgrade()
    {
        if (UI_top.instance != null)
        {
            UI_top.instance.char_tab = 1;
            UI_top.instance.upgrade_check = true;
            if (currentProductionElement != null)
            {
                UI_top.instance.save_element_id = currentProductionElement.racketLiveInfo.racket_id;
            }
        }
        Close(null);
        UIManager.instance.ActiveUi(UiId.UISectionUpgradeManagement, null, true, false);

        OnClickUpgradeBlur();
        UISectionUpgradeManagement tmp = UIManager.instance.GetUi(UiId.UISectionUpgradeManagement) as UISectionUpgradeManagement;
        tmp.ReceiveData(currentProductionElement.racketLiveInfo.racket_id, "chance");
    }

    /// <summary>
    /// Same flow as OnclickAtkUpgrade, with the stat key "accuracy".
    /// </summary>
    public void OnclickAccuracyUpgrade()
    {
        if (UI_top.instance != null)
        {
            UI_top.instance.char_tab = 1;
            UI_top.instance.upgrade_check = true;
            if (currentProductionElement != null)
            {
                UI_top.instance.save_element_id = currentProductionElement.racketLiveInfo.racket_id;
            }
        }
        Close(null);
        UIManager.instance.ActiveUi(UiId.UISectionUpgradeManagement, null, true, false);

        OnClickUpgradeBlur();
        UISectionUpgradeManagement tmp = UIManager.instance.GetUi(UiId.UISectionUpgradeManagement) as UISectionUpgradeManagement;
        tmp.ReceiveData(currentProductionElement.racketLiveInfo.racket_id, "accuracy");
    }

    /// <summary>
    /// Same flow as OnclickAtkUpgrade, with the stat key "special" for the special-tuning path.
    /// </summary>
    public void OnclickSpecialAbillityUpgrade()
    {
        if (UI_top.instance != null)
        {
            UI_top.instance.char_tab = 1;
            UI_top.instance.upgrade_check = true;
            if (currentProductionElement != null)
            {
                UI_top.instance.save_element_id = currentProductionElement.racketLiveInfo.racket_id;
            }
        }
        Close(null);
        UIManager.instance.ActiveUi(UiId.UISectionUpgradeManagement, null, true, false);

        OnClickUpgradeBlur();
        UISectionUpgradeManagement tmp = UIManager.instance.GetUi(UiId.UISectionUpgradeManagement) as UISectionUpgradeManagement;
        tmp.ReceiveData(currentProductionElement.racketLiveInfo.racket_id, "special");
    }

    public void OnClickUpgradeBlur()
    {
        upgrade_group.SetActive(false);
    }

    /// <summary>
    /// Sends equip requests for rackets and costumes; accessories first ask which slot to use. The
    /// side panel is reset first: kept on the costume tabs, zeroed otherwise.
    /// </summary>
    public override void OnEquipClick(UIElement element)
    {
        if (costumeTabSelect)
        {
            show_state.SetActive(true);
        }
        else
        {
            show_state.SetActive(false);
            sideHealth.text = "0";
            sideAtk.text = "0";
            sideAccuracy.text = "0";
            sideChance.text = "0";
        }

        switch (element.itemType)
        {
            case ITEM_TYPE.RACKET:
                if (_myChar != null)
                {
                    // _selectedRacket is set before the request goes out, not in the success
                    // callback.
                    _selectedRacket = element.racketTableInfo.racket_id;
                    Network.Protocols.P_EquipRacket.Req req = new Network.Protocols.P_EquipRacket.Req();
                    req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                    req.charid = _myChar.char_id;
                    req.racketid = _selectedRacket;

                    // On EC_NEED_UPGRADE the callback shows the version-update popup whose button
                    // opens the store page; any other error shows an ErrorCode popup. On success
                    // it reloads _myChar, updates the racket slot icon and grade, recalculates the
                    // stat texts and refreshes the visible rows so their equipped state updates.
                    Network.NetInterfaceApi.instance.EquipRacket(req, (res) =>
                    {
                        if (res.result != Network.Protocols.ENET_ERRORCODE.EC_NONE)
                        {
                            print("#network# NetInterfaceApi.instance.EquipRacket:" + res.result);
                            if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                Popup.OneButton popup = new Popup.OneButton()
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm",
                                };
                                popup.Popup((ok) =>
                                {
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                                });
                                PopupManager.Instance.Push(popup, true);
                            }
                            else
                            {
                                ErrorCode popup = new ErrorCode()
                                {
                                    Error_code = res.result,
                                };
                                popup.Popup((ok) =>
                                {
                                });
                                PopupManager.Instance.Push(popup, true);
                            }
                        }
                        else
                        {
                            _myChar = GameUtil.SetMyCharacterDetail(_myChar.char_id);
                            wearRacket.sprite = element.spIcon.sprite;
                            SettingResources.SettingRewardGrade(element.racketTableInfo.grade, null, wearRacketBG, null, wearRacketFrame);
                            SetStateEquipRacket();
                            scrollView.ForceUpdateScrollItem();
                        }
                    });
                }
                break;
            case ITEM_TYPE.COSTUME:
                if (_myChar != null)
                {
                    // For costumes the _selected* ids change only inside the success callback.
                    Network.Protocols.P_EquipCostume.Req req = new Network.Protocols.P_EquipCostume.Req();
                    req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                    req.charid = _myChar.char_id;
                    req.costumeid = element.costumeTableInfo.costume_id;

                    Network.NetInterfaceApi.instance.EquipCostume(req, (res) =>
                    {
                        if (res.result != Network.Protocols.ENET_ERRORCODE.EC_NONE)
                        {
                            print("#network# NetInterfaceApi.instance.EquipCostume:" + res.result);
                            if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                Popup.OneButton popup = new Popup.OneButton()
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm",
                                };
                                popup.Popup((ok) =>
                                {
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                                });
                                PopupManager.Instance.Push(popup, true);
                            }
                            else
                            {
                                ErrorCode popup = new ErrorCode()
                                {
                                    Error_code = res.result,
                                };
                                popup.Popup((ok) =>
                                {
                                });
                                PopupManager.Instance.Push(popup, true);
                            }
                        }
                        else
                        {
                            _myChar = GameUtil.SetMyCharacterDetail(_myChar.char_id);
                            // Equipping a head over a worn full costume resets the body to the
                            // default skin id and loads that icon from the costume table.
                            if (element.costumeTableInfo.costume_parts.Equals("head"))
                            {
                                if (_selectedCostume.Contains("costume"))
                                {
                                    _selectedCostume = "body_" + treatChar.char_Id + "_skin_01";
                                    Data_CostumeInfo bodyInfo = DataManager.Instance.GetDataTableOnce<Data_CostumeInfo>(x => x.costume_id.Equals(_selectedCostume));
                                    wearCostume.sprite = Resources.Load<Sprite>(bodyInfo.res_icon);
                                }
                                _selectedCostume_head = element.costumeTableInfo.costume_id;
                                wearHead.sprite = element.spIcon.sprite;
                            }
                            else if (element.costumeTableInfo.costume_parts.Equals("body"))
                            {
                                // Equipping a body over a worn full costume resets the head to the
                                // default skin id in the same way.
                                if (_selectedCostume.Contains("costume"))
                                {
                                    _selectedCostume_head = "head_" + treatChar.char_Id + "_skin_01";
                                    Data_CostumeInfo headInfo = DataManager.Instance.GetDataTableOnce<Data_CostumeInfo>(x => x.costume_id.Equals(_selectedCostume_head));
                                    wearHead.sprite = Resources.Load<Sprite>(headInfo.res_icon);
                                }
                                _selectedCostume = element.costumeTableInfo.costume_id;
                                wearCostume.sprite = element.spIcon.sprite;
                            }
                            else if (element.costumeTableInfo.costume_parts.Equals("costume"))
                            {
                                // A full costume fills both ids and both slot icons with the same
                                // item.
                                _selectedCostume_head = element.costumeTableInfo.costume_id;
                                _selectedCostume = element.costumeTableInfo.costume_id;
                                wearHead.sprite = element.spIcon.sprite;
                                wearCostume.sprite = element.spIcon.sprite;
                            }
                            // The grade background and frame go on the body slot images in every
                            // branch; the head slot's background and frame are left as they were.
                            SettingResources.SettingRewardGrade(element.costumeTableInfo.grade, null, wearCostumeBG, null, wearCostumeFrame);
                            scrollView.ForceUpdateScrollItem();
                        }
                    });
                }
                break;
            case ITEM_TYPE.ACCESSARY:
                // Only remembers the element and shows both slot buttons and arrows; the request
                // is sent by OnClickAccButton after the player picks a slot.
                acc_select_element = element;
                if (_myChar != null)
                {
                    acc_btn_01.gameObject.SetActive(true);
                    acc_btn_02.gameObject.SetActive(true);
                    acc_arrow_01.SetActive(true);
                    acc_arrow_02.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Hides the slot choice, then sends P_EquipAcc with accslot equal to the chosen slot (0 or 1);
    /// other values only hide the choice. On success that slot's icon and grade images are filled
    /// and shown.
    /// </summary>
    public void OnClickAccButton(int acc_slot)
    {
        acc_btn_01.gameObject.SetActive(false);
        acc_btn_02.gameObject.SetActive(false);
        acc_arrow_01.SetActive(false);
        acc_arrow_02.SetActive(false);
        switch (acc_slot)
        {
            case 0:
                // The slot id is set before the request goes out, as in the racket path.
                _selectedAcc_01 = acc_select_element.accTableInfo.accessary_id;
                Network.Protocols.P_EquipAcc.Req req_01 = new Network.Protocols.P_EquipAcc.Req();
                req_01.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                req_01.charid = _myChar.char_id;
                req_01.accid = _selectedAcc_01;
                req_01.accslot = acc_slot;
                Network.NetInterfaceApi.instance.EquipAcc(req_01, (res) =>
                {
                    if (res.result != Network.Protocols.ENET_ERRORCODE.EC_NONE)
                    {
                        print("#network# NetInterfaceApi.instance.P_EquipAcc:" + res.result);
                        if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            Popup.OneButton popup = new Popup.OneButton()
                            {
                                Title = "UI_VersionUpdate ",
                                Message = "Sys_popup_versionUpdate",
                                Monetary = null,
                                FirstBtn_Txt = "UI_Confirm",
                            };
                            popup.Popup((ok) =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                            });
                            PopupManager.Instance.Push(popup, true);
                        }
                        else
                        {
                            ErrorCode popup = new ErrorCode()
                            {
                                Error_code = res.result,
                            };
                            popup.Popup((ok) =>
                            {
                            });
                            PopupManager.Instance.Push(popup, true);
                        }
                    }
                    else
                    {
                        _myChar = GameUtil.SetMyCharacterDetail(_myChar.char_id);
                        wearAcc1.sprite = acc_select_element.spIcon.sprite;
                        SettingResources.SettingRewardGrade(acc_select_element.accTableInfo.accessary_grade, null, wearAcc1BG, null, wearAcc1Frame);
                        wearAcc1.gameObject.SetActive(true);
                        wearAcc1BG.gameObject.SetActive(true);
                        scrollView.ForceUpdateScrollItem();
                    }
                });
                break;
            // Slot 1 mirrors slot 0 with the second set of slot images.
            case 1:
                _selectedAcc_02 = acc_select_element.accTableInfo.accessary_id;
                Network.Protocols.P_EquipAcc.Req req_02 = new Network.Protocols.P_EquipAcc.Req();
                req_02.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                req_02.charid = _myChar.char_id;
                req_02.accid = _selectedAcc_02;
                req_02.accslot = acc_slot;
                Network.NetInterfaceApi.instance.EquipAcc(req_02, (res) =>
                {
                    if (res.result != Network.Protocols.ENET_ERRORCODE.EC_NONE)
                    {
                        print("#network# NetInterfaceApi.instance.P_EquipAcc:" + res.result);
                        if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                        {
                            Popup.OneButton popup = new Popup.OneButton()
                            {
                                Title = "UI_VersionUpdate ",
                                Message = "Sys_popup_versionUpdate",
                                Monetary = null,
                                FirstBtn_Txt = "UI_Confirm",
                            };
                            popup.Popup((ok) =>
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                            });
                            PopupManager.Instance.Push(popup, true);
                        }
                        else
                        {
                            ErrorCode popup = new ErrorCode()
                            {
                                Error_code = res.result,
                            };
                            popup.Popup((ok) =>
                            {
                            });
                            PopupManager.Instance.Push(popup, true);
                        }
                    }
                    else
                    {
                        _myChar = GameUtil.SetMyCharacterDetail(_myChar.char_id);
                        wearAcc2.sprite = acc_select_element.spIcon.sprite;
                        SettingResources.SettingRewardGrade(acc_select_element.accTableInfo.accessary_grade, null, wearAcc2BG, null, wearAcc2Frame);
                        wearAcc2.gameObject.SetActive(true);
                        wearAcc2BG.gameObject.SetActive(true);
                        scrollView.ForceUpdateScrollItem();
                    }
                });
                break;
        }
    }

    /// <summary>
    /// Clears a racket or accessory on the server; costumes do nothing. The side panel texts are
    /// zeroed first. The branches differ by whether the item's owner is this screen's character or
    /// another one.
    /// </summary>
    public override void OnReleaseClick(UIElement element)
    {
        sideHealth.text = "0";
        sideAtk.text = "0";
        sideAccuracy.text = "0";
        sideChance.text = "0";

        switch (element.itemType)
        {
            case ITEM_TYPE.RACKET:
                // The owner is the character shown on this screen, so a success updates this
                // screen's slot, model and stats.
                if (element.owner == _myChar.char_id) // MainChar
                {
                    if (_myChar != null)
                    {
                        Network.Protocols.P_ClearRacket.Req req = new Network.Protocols.P_ClearRacket.Req();
                        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                        req.charid = _myChar.char_id;

                        Network.NetInterfaceApi.instance.ClearRacket(req, (res) =>
                        {
                            if (res.result != Network.Protocols.ENET_ERRORCODE.EC_NONE)
                            {
                                print("#network# NetInterfaceApi.instance.ClearRacket:" + res.result);
                                if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                                {
                                    Popup.OneButton popup = new Popup.OneButton()
                                    {
                                        Title = "UI_VersionUpdate ",
                                        Message = "Sys_popup_versionUpdate",
                                        Monetary = null,
                                        FirstBtn_Txt = "UI_Confirm",
                                    };
                                    popup.Popup((ok) =>
                                    {
                                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                                    });
                                    PopupManager.Instance.Push(popup, true);
                                }
                                else
                                {
                                    ErrorCode popup = new ErrorCode()
                                    {
                                        Error_code = res.result,
                                    };
                                    popup.Popup((ok) =>
                                    {
                                    });
                                    PopupManager.Instance.Push(popup, true);
                                }
                            }
                            else
                            {
                                // After clearing, the refreshed detail still reports a racket in
                                // _myChar.racket; that racket is shown with the common background
                                // and empty frame, put on the model, and becomes _selectedRacket.
                                _myChar = GameUtil.SetMyCharacterDetail(element.owner);
                                List<Data_RacketInfo> tmpRacketData = DataManager.Instance.GetDataTable<Data_RacketInfo>(x => x.racket_id.Equals(_myChar.racket.racket_id));

                                if (tmpRacketData.Count > 0)
                                {
                                    // Unblocks the list element, which now counts as not occupied.
                                    element.SetBlock(false, BLOCK_REASON.OCCUPIED);
                                    wearRacket.sprite = Resources.Load<Sprite>(tmpRacketData[0].res_icon);
                                    wearRacketBG.sprite = SettingResources.rewardInBg_common;
                                    wearRacketFrame.sprite = SettingResources.equip_non_frame;
                                    treatChar.UnsetRacket();
                                    treatChar.SetRacket(_myChar.racket.racket_id);
                                    _selectedRacket = _myChar.racket.racket_id;
                                    SetStateEquipRacket();
                                }
                            }
                        });
                    }
                }
                else
                {
                    // Another character owns the racket, so the request carries that owner's id
                    // and only that character's lobby model is updated on success.
                    Network.Protocols.P_ClearRacket.Req req = new Network.Protocols.P_ClearRacket.Req();
                    req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                    req.charid = element.owner; // charid

                    Network.NetInterfaceApi.instance.ClearRacket(req, (res) =>
                    {
                        if (res.result != Network.Protocols.ENET_ERRORCODE.EC_NONE)
                        {
                            print("#network# NetInterfaceApi.instance.EquipCostume:" + res.result);
                            if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                Popup.OneButton popup = new Popup.OneButton()
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm",
                                };
                                popup.Popup((ok) =>
                                {
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                                });
                                PopupManager.Instance.Push(popup, true);
                            }
                            else
                            {
                                ErrorCode popup = new ErrorCode()
                                {
                                    Error_code = res.result,
                                };
                                popup.Popup((ok) =>
                                {
                                });
                                PopupManager.Instance.Push(popup, true);
                            }
                        }
                        else
                        {
                            Network.Packet.CharacterInfo_Detail _tempChar = GameUtil.SetMyCharacterDetail(element.owner);
                            List<Data_RacketInfo> tmpRacketData = DataManager.Instance.GetDataTable<Data_RacketInfo>(x => x.racket_id.Equals(_tempChar.racket.racket_id));

                            if (tmpRacketData.Count > 0)
                            {
                                // Finds the owner's lobby instance and puts on it the racket its
                                // refreshed detail reports, stopping at the first match.
                                for (var i = 0; i < LobbyManager.instance.lobbyCharsInstances.Length; i++)
                                {
                                    if (LobbyManager.instance.lobbyCharsInstances[i] != null && LobbyManager.instance.lobbyCharsInstances[i].char_Id.Equals(element.owner))
                                    {
                                        LobbyManager.instance.lobbyCharsInstances[i].UnsetRacket();
                                        LobbyManager.instance.lobbyCharsInstances[i].SetRacket(tmpRacketData[0].racket_id);
                                        break;
                                    }
                                }
                                element.SetBlock(false, BLOCK_REASON.OCCUPIED);
                            }
                        }
                    });
                }
                break;
            case ITEM_TYPE.COSTUME:
                break;
            case ITEM_TYPE.ACCESSARY:
                if (element.owner == _myChar.char_id) // MainChar
                {
                    if (_myChar != null)
                    {
                        // The slot is found by comparing the item's id with the owner's summary
                        // acc_id_01 and then acc_id_02; -1 is sent when neither matches.
                        int acc_slot = -1;
                        if (element.accLiveInfo.acc_id == Singleton<GameInstance>.instance.myInfo.my_characters.Find(e => e.char_id.Equals(element.owner)).acc_id_01)
                            acc_slot = 0;
                        else if (element.accLiveInfo.acc_id == Singleton<GameInstance>.instance.myInfo.my_characters.Find(e => e.char_id.Equals(element.owner)).acc_id_02)
                            acc_slot = 1;

                        Network.Protocols.P_ClearAcc.Req req = new Network.Protocols.P_ClearAcc.Req();
                        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                        req.charid = _myChar.char_id;
                        req.accslot = acc_slot;
                        Network.NetInterfaceApi.instance.ClearAcc(req, (res) =>
                        {
                            if (res.result != Network.Protocols.ENET_ERRORCODE.EC_NONE)
                            {
                                print("#network# NetInterfaceApi.instance.ClearRacket:" + res.result);
                                if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                                {
                                    Popup.OneButton popup = new Popup.OneButton()
                                    {
                                        Title = "UI_VersionUpdate ",
                                        Message = "Sys_popup_versionUpdate",
                                        Monetary = null,
                                        FirstBtn_Txt = "UI_Confirm",
                                    };
                                    popup.Popup((ok) =>
                                    {
                                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                                    });
                                    PopupManager.Instance.Push(popup, true);
                                }
                                else
                                {
                                    ErrorCode popup = new ErrorCode()
                                    {
                                        Error_code = res.result,
                                    };
                                    popup.Popup((ok) =>
                                    {
                                    });
                                    PopupManager.Instance.Push(popup, true);
                                }
                            }
                            else
                            {
                                _myChar = GameUtil.SetMyCharacterDetail(element.owner);
                                element.SetBlock(false, BLOCK_REASON.OCCUPIED);
                                // Empties the released slot's images, sets the empty frame, and
                                // reloads the slot id from the refreshed detail.
                                if (acc_slot == 0)
                                {
                                    wearAcc1.sprite = null;
                                    wearAcc1BG.sprite = null;
                                    wearAcc1.gameObject.SetActive(false);
                                    wearAcc1BG.gameObject.SetActive(false);
                                    wearAcc1Frame.sprite = SettingResources.equip_non_frame;
                                    _selectedAcc_01 = _myChar.acc_01.acc_id;
                                }
                                else if (acc_slot == 1)
                                {
                                    wearAcc2.sprite = null;
                                    wearAcc2BG.sprite = null;
                                    wearAcc2.gameObject.SetActive(false);
                                    wearAcc2BG.gameObject.SetActive(false);
                                    wearAcc2Frame.sprite = SettingResources.equip_non_frame;
                                    _selectedAcc_02 = _myChar.acc_02.acc_id;
                                }

                            }
                        });
                    }
                }
                else
                {
                    // Another character owns the accessory; the same slot lookup is done against
                    // that owner's summary.
                    int acc_slot = -1;
                    if (element.accLiveInfo.acc_id == Singleton<GameInstance>.instance.myInfo.my_characters.Find(e => e.char_id.Equals(element.owner)).acc_id_01)
                        acc_slot = 0;
                    else if (element.accLiveInfo.acc_id == Singleton<GameInstance>.instance.myInfo.my_characters.Find(e => e.char_id.Equals(element.owner)).acc_id_02)
                        acc_slot = 1;

                    Network.Protocols.P_ClearAcc.Req req = new Network.Protocols.P_ClearAcc.Req();
                    req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
                    req.charid = element.owner; // charid
                    req.accslot = acc_slot;

                    Network.NetInterfaceApi.instance.ClearAcc(req, (res) =>
                    {
                        if (res.result != Network.Protocols.ENET_ERRORCODE.EC_NONE)
                        {
                            print("#network# NetInterfaceApi.instance.EquipCostume:" + res.result);
                            if (res.result == Network.Protocols.ENET_ERRORCODE.EC_NEED_UPGRADE)
                            {
                                Popup.OneButton popup = new Popup.OneButton()
                                {
                                    Title = "UI_VersionUpdate ",
                                    Message = "Sys_popup_versionUpdate",
                                    Monetary = null,
                                    FirstBtn_Txt = "UI_Confirm",
                                };
                                popup.Popup((ok) =>
                                {
                                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.projectpp");
                                });
                                PopupManager.Instance.Push(popup, true);
                            }
                            else
                            {
                                ErrorCode popup = new ErrorCode()
                                {
                                    Error_code = res.result,
                                };
                                popup.Popup((ok) =>
                                {
                                });
                                PopupManager.Instance.Push(popup, true);
                            }
                        }
                        else
                        {
                            Network.Packet.CharacterInfo_Detail _tempChar = GameUtil.SetMyCharacterDetail(element.owner);
                            element.SetBlock(false, BLOCK_REASON.OCCUPIED);
                            if (element.owner == _myChar.char_id && acc_slot == 0)
                            {
                                wearAcc1.sprite = null;
                                wearAcc1BG.sprite = null;
                                wearAcc1.gameObject.SetActive(false);
                                wearAcc1BG.gameObject.SetActive(false);
                                wearAcc1Frame.sprite = SettingResources.equip_non_frame;
                                _selectedAcc_01 = _myChar.acc_01.acc_id;
                            }
                            else if (element.owner == _myChar.char_id && acc_slot == 1)
                            {
                                wearAcc2.sprite = null;
                                wearAcc2BG.sprite = null;
                                wearAcc2.gameObject.SetActive(false);
                                wearAcc2BG.gameObject.SetActive(false);
                                wearAcc2Frame.sprite = SettingResources.equip_non_frame;
                                _selectedAcc_02 = _myChar.acc_02.acc_id;
                            }
                        }
                    });
                }
                break;
        }
    }

    #endregion

    #region tab 

    /// <summary>
    /// Shows the character view. upgrade_check is cleared so a later enable does not reopen the
    /// racket tab.
    /// </summary>
    public void OnCharTabSelect(bool isOn)
    {
        if (!isOn)
            return;

        UI_top.instance.upgrade_check = false;
        costumeTabSelect = false;
        scrollViewChar.SetActive(true);
        scrollView.gameObject.SetActive(false);
        scrollViewCharContent.anchoredPosition = new Vector2(scrollViewCharContent.anchoredPosition.x, 0);
        // SetState fills the experience gauge that the enhance button check below reads, so it
        // must run first.
        SetState();
        show_state.SetActive(false);

        // Command ids of the worn racket, body costume and non-empty accessory slots, looked up in
        // the owned item lists; their order, racket then body then accessory 1 then 2, is the row
        // order of the ability list.
        List<string> tempRacketCmd = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(e => e.racket_id.Equals(treatChar.racket_id)).getCmdList();
        List<string> tempCostumeCmd = Singleton<GameInstance>.instance.myInfo.my_costumes.Find(e => e.costume_id.Equals(treatChar.costume_body_Id)).getCmdList();
        List<string> tempAccCmd_01 = new List<string>();
        List<string> tempAccCmd_02 = new List<string>();
        if (!string.IsNullOrEmpty(treatChar.acc_id_01))
            tempAccCmd_01 = Singleton<GameInstance>.instance.myInfo.my_accessarys.Find(e => e.acc_id.Equals(treatChar.acc_id_01)).getCmdList();
        if (!string.IsNullOrEmpty(treatChar.acc_id_02))
            tempAccCmd_02 = Singleton<GameInstance>.instance.myInfo.my_accessarys.Find(e => e.acc_id.Equals(treatChar.acc_id_02)).getCmdList();
        save_cmd_list = new List<string>();
        save_cmd_list = tempRacketCmd.Concat(tempCostumeCmd).Concat(tempAccCmd_01).Concat(tempAccCmd_02).ToList();
        special_ability_scrollView.Init(save_cmd_list.Count, OnUpdateSpecialAbilityListEntry, null);

        // Level row for the character's current level, taking the first row that matches.
        Data_Character_levelInfo Character_levelInfo = DataManager.Instance.GetDataTable<Data_Character_levelInfo>(x => x.current_level.Equals(Singleton<GameInstance>.instance.myInfo.my_characters.Find(y => y.char_id.Equals(treatChar.char_Id)).level))[0];

        // At max level the enhance button hides and the MAX badge shows; otherwise the button is
        // enabled only when the experience gauge is full.
        if (Character_levelInfo.next_level == 0)
        {
            characterMaxLevelLabel.gameObject.SetActive(true);
            enchanceBtn.gameObject.SetActive(false);
        }
        else
        {
            characterMaxLevelLabel.gameObject.SetActive(false);
            enchanceBtn.gameObject.SetActive(true);
            Image[] child_imgs = enchanceBtn.GetComponentsInChildren<Image>();

            if (characterExperienceGage.value < characterExperienceGage.maxValue)
            {
                enchanceBtn.enabled = false;
                for (int i = 0; i < child_imgs.Length; i++)
                {
                    child_imgs[i].material = UILobby.instance.grayScale;
                }
            }
            else
            {
                enchanceBtn.enabled = true;
                for (int i = 0; i < child_imgs.Length; i++)
                {
                    child_imgs[i].material = null;
                }
            }
        }

        InitionlizationEquipItem();

        // Finds the character's row for its portrait and picks the element icon from the element
        // value; other element values leave the previous icon.
        Data_CharacterInfo[] tableData = DataManager.Instance.GetDataTable<Data_CharacterInfo>();

        for (var i = 0; i < tableData.Length; i++)
        {
            if (tableData[i].char_id == treatChar.char_Id)
            {
                charImg.sprite = (ResourceManager.Load<Sprite>(tableData[i].res_icon));
                switch (tableData[i].element)
                {
                    case "paper":
                        _synastry.sprite = Resources.Load<Sprite>("Icon/Elements/paper_icon");
                        break;
                    case "rock":
                        _synastry.sprite = Resources.Load<Sprite>("Icon/Elements/rock_icon");
                        break;
                    case "scissor":
                        _synastry.sprite = Resources.Load<Sprite>("Icon/Elements/scissors_icon");
                        break;
                }
            }
        }
        // Enhance price is the level row's need_gold, for example 12500 shown as "12,500" with N0
        // group separators.
        characterEnchancePrice.text = Character_levelInfo.need_gold.ToString("N0");

        // At max level the gauge is forced full at 1/1 and the quantity text reads "qty / MAX";
        // otherwise it reads qty over need_qty.
        if (Character_levelInfo.next_level == 0)
        {
            characterShowQty.text = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(treatChar.char_Id)).qty + " / MAX";
            characterExperienceGage.maxValue = 1;
            characterExperienceGage.value = characterExperienceGage.maxValue;
        }
        else
        {
            characterShowQty.text = Singleton<GameInstance>.instance.myInfo.my_characters.Find(x => x.char_id.Equals(treatChar.char_Id)).qty + " / " + Character_levelInfo.need_qty;
        }
    }

    /// <summary>
    /// Row callback for the ability list: row index N shows the command save_cmd_list[N]; rows
    /// without a UISpecialAbilityElement are skipped.
    /// </summary>
    private void OnUpdateSpecialAbilityListEntry(GameObject target, int index)
    {
        UISpecialAbilityElement spAbiElement = target.GetComponent<UISpecialAbilityElement>();

        if (spAbiElement == null)
            return;

        Data_CmdInfo _dataCmd = DataManager.Instance.GetData<Data_CmdInfo>(save_cmd_list[index]);
        spAbiElement.SetSpecialAbilityElement(_dataCmd);
    }

    /// <summary>
    /// When returning from the upgrade screen, the list starts at the saved racket's index divided
    /// by 3 (index 7 gives start 2); otherwise it starts at 0. DestroyEnchanceShow uses the same
    /// division by 3.
    /// </summary>
    void InitRacket()
    {
        int startIndex = 0;
        for (int idx = 0; idx < _racketInfos.Count; idx++)
        {
            if (_racketInfos[idx].racket_id.Equals(UI_top.instance.save_element_id))
            {
                startIndex = (idx / 3);
                break;
            }
        }

        if (!UI_top.instance.upgrade_check)
        {
            startIndex = 0;
        }

        // The extra callback resets the preview and drops the selection when the scroll view calls
        // it.
        scrollView.Init(_racketInfos.Count, OnUpdateRacketListEntry, OnclickRacketListEntry, () =>
        {
            InitionlizationEquipItem();
            if (_selectedElement != null)
            {
                _selectedElement.UnSelectButton();
            }
        }, startIndex);
    }

    /// <summary>
    /// Unlike the other tabs, this one leaves upgrade_check set, so row binding can reopen the
    /// saved racket's popup.
    /// </summary>
    public void OnRacketTabSelect(bool isOn)
    {
        if (!isOn)
            return;

        costumeTabSelect = false;

        scrollView.gameObject.SetActive(true);
        scrollViewChar.SetActive(false);
        show_state.SetActive(false);
        InitionlizationEquipItem();
        if (scrollView == null)
            return;

        _racketInfos.Clear();
        var data = Singleton<GameInstance>.instance.myInfo.my_rackets;

        foreach (var item in data)
        {
            // Starter rackets are left out of the list.
            if (item.is_starter)
            {
                continue;
            }

            Data_RacketInfo charTable = DataManager.Instance.GetData<Data_RacketInfo>(item.racket_id);
            _racketInfos.Add(charTable);
        }

        _racketInfos.Sort((x, y) => (y.grade.CompareTo(x.grade)));
        // Final order: grade descending, then owned level descending, then racket id ascending;
        // for example grade 3 Lv5, grade 3 Lv2, then grade 2 Lv9.
        _racketInfos.Sort((x, y) =>
        {
            if (x.grade == y.grade)
            {
                int xx_level, yy_level;
                xx_level = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(r => r.racket_id.Equals(x.racket_id)).level;
                yy_level = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(r => r.racket_id.Equals(y.racket_id)).level;
                if (xx_level == yy_level)
                {
                    string xx_racket, yy_racket;
                    xx_racket = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(r => r.racket_id.Equals(x.racket_id)).racket_id;
                    yy_racket = Singleton<GameInstance>.instance.myInfo.my_rackets.Find(r => r.racket_id.Equals(y.racket_id)).racket_id;
                    return xx_racket.CompareTo(yy_racket);
                }
                return yy_level.CompareTo(xx_level);
            }
            // Different grades are ordered by grade descending.
            return y.grade.CompareTo(x.grade);
        }
    );
        InitRacket();
    }

    /// <summary>
    /// Binds one racket row. A racket worn by any character is shown as taken with its wearer; an
    /// owned free racket is shown as available; anything else is marked taken with no wearer. Index
    /// values past the list count are ignored.
    /// </summary>
    private void OnUpdateRacketListEntry(GameObject target, int index)
    {
        UIElement el = target.GetComponent<UIElement>();
        el.spIcon.transform.localScale = new Vector3(0.63f, 0.63f, 0.63f);
        el.spIcon.transform.localPosition = Vector3.zero;
        if (el == null)
        {
            return;
        }

        if (_racketInfos.Count <= index)
        {
            return;
        }

        Data_RacketInfo ri = _racketInfos[index];
        string who = null;

        if (IsRacketEquiped(ri.racket_id, out who))
        {
            el.SetRacket(ri, true, who);
        }
        else
        {
            if (Singleton<GameInstance>.instance.myInfo.my_rackets.Any(x => x.racket_id.Equals(ri.racket_id)))
            {
                el.SetRacket(ri, false);
            }
            else
            {
                el.SetRacket(ri, true, who);
            }
        }

        // On the upgrade return path, the saved racket's popup reopens when its row is bound.
        if (UI_top.instance.upgrade_check)
        {
            if (el.racketLiveInfo.racket_id.Equals(UI_top.instance.save_element_id))
            {
                OnInfoClick(el);
            }
        }
    }

    private void OnclickRacketListEntry(GameObject target, int index)
    {
        if (_racketInfos.Count <= index)
        {
            return;
        }
    }

    /// <summary>
    /// Shows the body and full costumes for this character, sorted by grade descending then level
    /// descending. The side panel shows the stats summed over every costume owned for this
    /// character, not only the worn ones.
    /// </summary>
    public void OnCostumeTabSelect(bool isOn)
    {
        if (!isOn)
            return;

        UI_top.instance.upgrade_check = false;

        costumeTabSelect = true;

        scrollView.gameObject.SetActive(true);
        scrollViewChar.SetActive(false);
        show_state.SetActive(false);
        InitionlizationEquipItem();

        // 기존 스텟 산정식과 다름으로 새로 구현.
        float treat_all_costume_hp = 0, treat_all_costume_atk = 0, treat_all_costume_chance = 0, treat_all_costume_accuracy = 0;
        // For example, two costumes with hp 50 and 30 show health 80; each total is truncated to
        // int.
        List<Network.Packet.Costume> chars_cos = Singleton<GameInstance>.instance.myInfo.my_costumes.FindAll(x => x.char_id.Equals(treatChar.char_Id));
        chars_cos.ForEach(x =>
        {
            treat_all_costume_hp += x.hp;
            treat_all_costume_atk += x.atk;
            treat_all_costume_chance += x.chance;
            treat_all_costume_accuracy += x.accuracy;
        });
        sideHealth.text = ((int)treat_all_costume_hp).ToString();
        sideAtk.text = ((int)treat_all_costume_atk).ToString();
        sideChance.text = ((int)treat_all_costume_chance).ToString();
        sideAccuracy.text = ((int)treat_all_costume_accuracy).ToString();
        show_state.SetActive(true);

        _costumeInfos.Clear();
        // Head rows are left out here; the head tab lists only them.
        List<Network.Packet.Costume> char_cos = Singleton<GameInstance>.instance.myInfo.my_costumes.FindAll(x => x.char_id.Equals(treatChar.char_Id));
        foreach (var item in char_cos)
        {
            Data_CostumeInfo charTable = DataManager.Instance.GetData<Data_CostumeInfo>(item.costume_id);
            if (charTable.costume_parts == "head")
                continue;
            _costumeInfos.Add(charTable);
        }

        _costumeInfos.Sort((x, y) => (y.grade.CompareTo(x.grade)));
        _costumeInfos.Sort((x, y) =>
        {
            if (x.grade == y.grade)
            {
                int xx_level, yy_level;
                xx_level = Singleton<GameInstance>.instance.myInfo.my_costumes.Find(r => r.costume_id.Equals(x.costume_id)).level;
                yy_level = Singleton<GameInstance>.instance.myInfo.my_costumes.Find(r => r.costume_id.Equals(y.costume_id)).level;
                return yy_level.CompareTo(xx_level);
            }
            return y.grade.CompareTo(x.grade);
        }
    );

        scrollView.Init(_costumeInfos.Count, OnUpdateCostumeListEntry, null, () =>
        {
            InitionlizationEquipItem();
            if (_selectedElement != null)
            {
                _selectedElement.UnSelectButton();
            }
        }, 0);
    }

    /// <summary>
    /// Binds one costume row for both the costume and head tabs. A head is worn if it matches the
    /// model's head id; body and full costumes are compared with the body id. Worn rows get true;
    /// otherwise the row is marked available when the player owns any costume for this character.
    /// </summary>
    private void OnUpdateCostumeListEntry(GameObject target, int index)
    {
        UIElement costume_el = target.GetComponent<UIElement>();
        costume_el.spIcon.transform.localScale = new Vector3(0.63f, 0.63f, 0.63f);
        costume_el.spIcon.transform.localPosition = Vector3.zero;
        if (costume_el == null)
        {
            return;
        }

        if (_costumeInfos.Count <= index)
        {
            return;
        }

        Data_CostumeInfo ci = _costumeInfos[index];
        if (ci.costume_parts == "head")
        {
            if (IsCostumeHeadEquiped(ci.costume_id))
            {
                costume_el.SetCostume(ci, true);
            }
            else if (Singleton<GameInstance>.instance.myInfo.my_costumes.Any(x => x.char_id.Equals(treatChar.char_Id)))
            {
                costume_el.SetCostume(ci, false);
            }
            else
            {
                costume_el.SetCostume(ci, true);
            }
        }
        else if (ci.costume_parts == "body")
        {
            if (IsCostumeBodyEquiped(ci.costume_id))
            {
                costume_el.SetCostume(ci, true);
            }
            else if (Singleton<GameInstance>.instance.myInfo.my_costumes.Any(x => x.char_id.Equals(treatChar.char_Id)))
            {
                costume_el.SetCostume(ci, false);
            }
            else
            {
                costume_el.SetCostume(ci, true);
            }
        }
        else if (ci.costume_parts == "costume")
        {
            if (IsCostumeBodyEquiped(ci.costume_id))
            {
                costume_el.SetCostume(ci, true);
            }
            else if (Singleton<GameInstance>.instance.myInfo.my_costumes.Any(x => x.char_id.Equals(treatChar.char_Id)))
            {
                costume_el.SetCostume(ci, false);
            }
            else
            {
                costume_el.SetCostume(ci, true);
            }
        }
    }

    /// <summary>
    /// Lists every owned accessory, whatever character wears it, by grade descending then level
    /// descending.
    /// </summary>
    public void OnAccTabSelect(bool isOn)
    {
        if (!isOn)
            return;

        UI_top.instance.upgrade_check = false;
        costumeTabSelect = false;

        scrollView.gameObject.SetActive(true);
        scrollViewChar.SetActive(false);
        show_state.SetActive(false);
        InitionlizationEquipItem();

        _accInfos.Clear();
        var data = Singleton<GameInstance>.instance.myInfo.my_accessarys;

        foreach (var item in data)
        {
            Data_AccessaryInfo charTable = DataManager.Instance.GetData<Data_AccessaryInfo>(item.acc_id);
            _accInfos.Add(charTable);
        }

        _accInfos.Sort((x, y) => (y.accessary_grade.CompareTo(x.accessary_grade)));
        _accInfos.Sort((x, y) =>
         {
             if (x.accessary_grade == y.accessary_grade)
             {
                 int xx_level, yy_level;
                 xx_level = Singleton<GameInstance>.instance.myInfo.my_accessarys.Find(r => r.acc_id.Equals(x.accessary_id)).level;
                 yy_level = Singleton<GameInstance>.instance.myInfo.my_accessarys.Find(r => r.acc_id.Equals(y.accessary_id)).level;
                 return yy_level.CompareTo(xx_level);
             }
             return y.accessary_grade.CompareTo(x.accessary_grade);
         }
     );

        scrollView.Init(_accInfos.Count, OnUpdateAccessaryListEntry, null, () =>
        {
            InitionlizationEquipItem();
            if (_selectedElement != null)
            {
                _selectedElement.UnSelectButton();
            }
        }, 0);
    }

    /// <summary>
    /// Slot 0 is checked before slot 1, so an accessory is shown with its slot-0 wearer first.
    /// Owned accessories no one wears are marked available.
    /// </summary>
    void OnUpdateAccessaryListEntry(GameObject target, int index)
    {
        UIElement el = target.GetComponent<UIElement>();
        el.spIcon.transform.localScale = new Vector3(0.63f, 0.63f, 0.63f);
        el.spIcon.transform.localPosition = Vector3.zero;
        if (el == null)
        {
            return;
        }

        if (_accInfos.Count <= index)
        {
            return;
        }

        Data_AccessaryInfo ai = _accInfos[index];
        string who = null;

        if (IsAccEquiped_01(ai.accessary_id, out who))
        {
            el.SetAcc(ai, true, who);
        }
        else if (IsAccEquiped_02(ai.accessary_id, out who))
        {
            el.SetAcc(ai, true, who);
        }
        else
        {
            if (Singleton<GameInstance>.instance.myInfo.my_accessarys.Any(x => x.acc_id.Equals(ai.accessary_id)))
            {
                el.SetAcc(ai, false);
            }
            else
            {
                el.SetAcc(ai, true, who);
            }
        }
    }

    /// <summary>
    /// Same stat totals as the costume tab, but the list keeps only head rows.
    /// </summary>
    public void OnHeadTabSelect(bool isOn)
    {
        if (!isOn)
            return;
        UI_top.instance.upgrade_check = false;
        costumeTabSelect = true;

        scrollView.gameObject.SetActive(true);
        scrollViewChar.SetActive(false);
        show_state.SetActive(false);
        InitionlizationEquipItem();

        // 기존 스텟 산정식과 다름으로 새로 구현.
        float treat_all_costume_hp = 0, treat_all_costume_atk = 0, treat_all_costume_chance = 0, treat_all_costume_accuracy = 0;
        List<Network.Packet.Costume> chars_cos = Singleton<GameInstance>.instance.myInfo.my_costumes.FindAll(x => x.char_id.Equals(treatChar.char_Id));
        chars_cos.ForEach(x =>
        {
            treat_all_costume_hp += x.hp;
            treat_all_costume_atk += x.atk;
            treat_all_costume_chance += x.chance;
            treat_all_costume_accuracy += x.accuracy;
        });
        sideHealth.text = ((int)treat_all_costume_hp).ToString();
        sideAtk.text = ((int)treat_all_costume_atk).ToString();
        sideChance.text = ((int)treat_all_costume_chance).ToString();
        sideAccuracy.text = ((int)treat_all_costume_accuracy).ToString();
        show_state.SetActive(true);

        _costumeInfos.Clear();
        List<Network.Packet.Costume> char_cos = Singleton<GameInstance>.instance.myInfo.my_costumes.FindAll(x => x.char_id.Equals(treatChar.char_Id));
        foreach (var item in char_cos)
        {
            Data_CostumeInfo charTable = DataManager.Instance.GetData<Data_CostumeInfo>(item.costume_id);
            if (charTable.costume_parts != "head")
                continue;
            _costumeInfos.Add(charTable);
        }

        _costumeInfos.Sort((x, y) => (y.grade.CompareTo(x.grade)));
        _costumeInfos.Sort((x, y) =>
        {
            if (x.grade == y.grade)
            {
                int xx_level, yy_level;
                xx_level = Singleton<GameInstance>.instance.myInfo.my_costumes.Find(r => r.costume_id.Equals(x.costume_id)).level;
                yy_level = Singleton<GameInstance>.instance.myInfo.my_costumes.Find(r => r.costume_id.Equals(y.costume_id)).level;
                return yy_level.CompareTo(xx_level);
            }
            return y.grade.CompareTo(x.grade);
        }
    );

        scrollView.Init(_costumeInfos.Count, OnUpdateCostumeListEntry, null, () =>
        {
            InitionlizationEquipItem();
            if (_selectedElement != null)
            {
                _selectedElement.UnSelectButton();
            }
        }, 0);
    }

    #endregion

    #region skill

    /// <summary>
    /// Closes the skill panel and shows the model and hidden objects again; the side panel follows
    /// costumeTabSelect.
    /// </summary>
    public void OnClickSkillPupupBlur()
    {
        direct_icon.SetActive(true);

        skill_Info.SetActive(false);

        if (treatChar != null)
            treatChar.gameObject.SetActive(true);

        for (int i = 0; i < isActiveObject.Length; i++)
        {
            isActiveObject[i].SetActive(true);
        }

        if (costumeTabSelect)
        {
            show_state.SetActive(true);
        }
        else
        {
            show_state.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the skill slot and the preview, asks for the "skill" guide step, hides the popups and
    /// other objects, then shows the skill panel in place of the model.
    /// </summary>
    public void OnClickSkillBtn()
    {
        UI_top.instance.skill_save_slot = 0;

        InitionlizationAcc();
        OutGameGuideManager.instance.OnGameGuide(_curUI, "skill");
        direct_icon.SetActive(false);

        for (int i = 0; i < isActiveObject.Length; i++)
        {
            isActiveObject[i].SetActive(false);
        }

        popUpBlur.SetActive(false);
        popUpBG.SetActive(false);

        skill_Info.SetActive(true);
        if (treatChar != null)
            treatChar.gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Called with false when the camera move finishes and with true from OnDisableUI.
    /// </summary>
    private void SetCameraPos(bool isRestore)
    {

        if (_mainCam == null)
        {
            return;
        }
    }

    /// <summary>
    /// Checks the model's current body and head ids, which during a preview may differ from the
    /// _selected* ids.
    /// </summary>
    private bool IsCostumeBodyEquiped(string costumeID)
    {
        return treatChar.costume_body_Id.Equals(costumeID);
    }

    private bool IsCostumeHeadEquiped(string costumeID)
    {
        return treatChar.costume_head_Id.Equals(costumeID);
    }

    /// <summary>
    /// Returns the first character whose summary lists this racket; who is that character's id, or
    /// null.
    /// </summary>
    private bool IsRacketEquiped(string racketID, out string who)
    {
        Network.Packet.CharacterInfo_Summary tmp = Singleton<GameInstance>.instance.myInfo.my_characters.Find(e => e.racket_id == racketID);
        if (tmp != null)
        {
            who = tmp.char_id;
            return true;
        }
        who = null;
        return false;
    }

    /// <summary>
    /// Scans every character and keeps the last one whose slot-0 id matches; empty slots are
    /// skipped.
    /// </summary>
    private bool IsAccEquiped_01(string accID, out string who)
    {
        Network.Packet.CharacterInfo_Summary find_char = null;
        Singleton<GameInstance>.instance.myInfo.my_characters.ForEach(x =>
        {
            if (!string.IsNullOrEmpty(x.acc_id_01) && x.acc_id_01.Equals(accID))
            {
                find_char = x;
            }
        });
        if (find_char != null)
        {
            who = find_char.char_id;
            return true;
        }
        who = null;
        return false;
    }

    /// <summary>
    /// Same scan for slot 1.
    /// </summary>
    private bool IsAccEquiped_02(string accID, out string who)
    {
        Network.Packet.CharacterInfo_Summary find_char = null;
        Singleton<GameInstance>.instance.myInfo.my_characters.ForEach(x =>
        {
            if (!string.IsNullOrEmpty(x.acc_id_02) && x.acc_id_02.Equals(accID))
            {
                find_char = x;
            }
        });
        if (find_char != null)
        {
            who = find_char.char_id;
            return true;
        }
        who = null;
        return false;
    }

    /// <summary>
    /// Adds base character stats and equipment stats with Stat's + operator; with no detail loaded,
    /// calculateStat keeps its old value.
    /// </summary>
    private void CalculateStat()
    {
        if (_myChar != null)
        {
            Stat box, box2;
            GameUtil.CalcCharacterStat(_myChar, out box);
            GameUtil.CalcCharacterEquipStat(_myChar, out box2);
            calculateStat = box + box2;
        }
    }

    /// <summary>
    /// Reloads _myChar before computing so the texts reflect the latest equipment. Level shows two
    /// digits (7 becomes "07"). The gauge runs from the level row's need_qty to the owned quantity.
    /// Performance is the sum of the four stats, for example 1200 + 3400 + 150 + 90 = 4840.
    /// </summary>
    private void SetState()
    {
        _myChar = GameUtil.SetMyCharacterDetail(treatChar.char_Id);

        CalculateStat();
        if (_myChar != null)
        {
            List<Data_CharacterInfo> data_CharacterInfos = DataManager.Instance.GetDataTable<Data_CharacterInfo>(x => x.char_id.Equals(_myChar.char_id));

            if (null != data_CharacterInfos)
            {
                characterName.SetText(data_CharacterInfos[0].char_name);
            }

            List<Data_Character_levelInfo> _infoByChar = DataManager.Instance.GetDataTable<Data_Character_levelInfo>(x => x.current_level == _myChar.level);

            int qty = 0;
            if (null != _infoByChar)
            {
                qty = _infoByChar[0].need_qty;
            }

            characterLevel.text = _myChar.level.ToString("D2");
            characterExperienceGage.maxValue = qty;
            characterExperienceGage.value = _myChar.qty;
            characterAtk.text = calculateStat.attack.ToString("N0");
            characterHp.text = calculateStat.health.ToString("N0");
            characterChance.text = calculateStat.chance.ToString("N0");
            characterAccuracy.text = calculateStat.accuracy.ToString("N0");

            characterPerformance.text = (calculateStat.attack + calculateStat.health + calculateStat.chance + calculateStat.accuracy).ToString("N0");
        }
    }

    /// <summary>
    /// Relies on the caller having just reloaded _myChar; only the stat and performance texts
    /// change.
    /// </summary>
    private void SetStateEquipRacket()
    {
        CalculateStat();
        characterAtk.text = calculateStat.attack.ToString("N0");
        characterHp.text = calculateStat.health.ToString("N0");
        characterChance.text = calculateStat.chance.ToString("N0");
        characterAccuracy.text = calculateStat.accuracy.ToString("N0");

        characterPerformance.text = (calculateStat.attack + calculateStat.health + calculateStat.chance + calculateStat.accuracy).ToString("N0");
    }

    /// <summary>
    /// Central preview reset used by the tabs, element select, list resets and popup blur. It hides
    /// the float button, popup and accessory choice, and puts the worn items back on the model. The
    /// side panel is kept on the costume tabs and zeroed elsewhere.
    /// </summary>
    public void InitionlizationEquipItem()
    {
        btnFloat.gameObject.SetActive(false);

        treatChar.UnsetRacket();
        treatChar.SetRacket(_selectedRacket);
        treatChar.SetCostume(treatChar.char_Id, _selectedCostume_head, _selectedCostume, true);

        popUpBlur.SetActive(false);
        popUpBG.SetActive(false);
        equipPopup.SetActive(false);
        // "null_name" is the owner key shown until a popup sets a real owner.
        equipCharName.SetText("null_name");

        acc_arrow_01.SetActive(false);
        acc_arrow_02.SetActive(false);

        acc_btn_01.gameObject.SetActive(false);
        acc_btn_02.gameObject.SetActive(false);
        if (costumeTabSelect)
        {
            show_state.SetActive(true);
        }
        else
        {
            show_state.SetActive(false);
            sideHealth.text = "0";
            sideAtk.text = "0";
            sideAccuracy.text = "0";
            sideChance.text = "0";
        }
    }

    /// <summary>
    /// Closing the popup also clears upgrade_check, so a later list rebind won't reopen the saved
    /// racket.
    /// </summary>
    public void OnClickPopupBlur()
    {
        InitionlizationEquipItem();
        UI_top.instance.upgrade_check = false;
    }

    /// <summary>
    /// Lighter reset before the skill panel: unselects the element, hides the float button and slot
    /// choice, and restores the model, but leaves the popups and side panel alone.
    /// </summary>
    public void InitionlizationAcc()
    {
        if (_selectedElement != null && _selectedElement.isSelected)
        {
            _selectedElement.UnSelectButton();
        }

        btnFloat.gameObject.SetActive(false);
        acc_arrow_01.SetActive(false);
        acc_arrow_02.SetActive(false);
        acc_btn_01.gameObject.SetActive(false);
        acc_btn_02.gameObject.SetActive(false);
        treatChar.UnsetRacket();
        treatChar.SetRacket(_selectedRacket);
        treatChar.SetCostume(treatChar.char_Id, _selectedCostume_head, _selectedCostume, true);
    }

    public GameObject show_enchance;
    /// <summary>
    /// Parent for the enhance effect, found by name in OnInit when not assigned.
    /// </summary>
    Transform show_object;
    GameObject temp_show_enchance;
    /// <summary>
    /// Saves gold and cash in UI_top before enhancing, then creates the effect inactive under
    /// show_object, resets its transform and size, and passes the tab type, model and popup element
    /// to Show_Enchance.
    /// </summary>
    public void OnClickEnchanceBtn()
    {
        UI_top.instance.pre_gold = UI_top.instance.SettingGold();
        UI_top.instance.pre_cash = UI_top.instance.SettingCash();

        temp_show_enchance = Instantiate(show_enchance);
        temp_show_enchance.SetActive(false);
        if (show_object != null)
        {
            temp_show_enchance.transform.SetParent(show_object);
        }
        temp_show_enchance.transform.localPosition = Vector3.zero;
        temp_show_enchance.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        temp_show_enchance.transform.localScale = Vector3.one;
        temp_show_enchance.GetComponent<Show_Enchance>().PreDataInfo(itemType, treatChar, currentProductionElement);
    }

    /// <summary>
    /// Scrolls to one row group above the element: index / 3 - 1, floored at 0. Index 10 gives 2,
    /// and index 4 gives 0.
    /// </summary>
    public void DestroyEnchanceShow()
    {
        int temp = (currentProductionElement.index / 3) - 1;
        if (temp <= 0)
            temp = 0;

        scrollView.ScrollDown(temp);
    }

    /// <summary>
    /// After the fade, this screen closes without a result and the team screen opens; if the team
    /// screen returns a char_id, this screen reopens with a new param for that character.
    /// </summary>
    public void OnClickCharSection()
    {
        EffectScreenController.instance.StartFadeOut(0.5f, () =>
        {
            NoResultClose();
            UIManager.instance.ActiveUi(UiId.UISectionTeamManagement, null, true, false)
                  .SetResultCb<UISectionTeamUiResult>(r =>
                  {
                      if (!string.IsNullOrEmpty(r.char_id))
                      {
                          UIManager.instance.ActiveUi(UiId.UISectionCharacterManagement, new UISectionCharUiParam(r.char_id, r.ci, r.char_info), true, false);
                      }
                  });
        });
    }

    /// <summary>
    /// Closes without a result and opens the shop screen with no fade.
    /// </summary>
    public void OnClickShopSection()
    {
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionShopManagement, null, true, false);
    }

    /// <summary>
    /// Closes without a result and opens the social screen.
    /// </summary>
    public void OnClickSocialSection()
    {
        NoResultClose();
        UIManager.instance.ActiveUi(UiId.UISectionSocialManagement, null, true, false);
    }

    public void OnClickTimelineSection()
    {
    }

    public void OnClickPetSection()
    {
    }

    public Animation menu_sfx;
    public AnimationClip[] menu_anims;
    /// <summary>
    /// Alternates the menu animation: after clip 1 it plays clip 0, and otherwise it plays clip 1.
    /// </summary>
    public void OnClickMenuBtn()
    {
        if (menu_sfx.clip == menu_anims[1])
        {
            menu_sfx.clip = menu_anims[0];
            menu_sfx.GetComponent<Animation>().Play();
        }
        else
        {
            menu_sfx.clip = menu_anims[1];
            menu_sfx.Play();
        }
    }

    /// <summary>
    /// Fades out, then closes this screen without a result and opens the main lobby screen.
    /// </summary>
    public void OnClickLobbyBtn()
    {
        EffectScreenController.instance.StartFadeOut(0.5f, () =>
        {
            NoResultClose();
            UIManager.instance.ActiveUi(UiId.UISectionMainManagement, null, true, false);
        });
    }
}
