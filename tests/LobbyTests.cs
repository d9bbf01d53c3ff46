using System;
using System.Collections.Generic;
using System.Reflection;
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Layout;

/// <summary>Lobby jobs in scene "02.Main", on objects the scene would hold.</summary>
public class LobbyTests
{
    // ---- scene helpers (Layout: the objects "02.Main" would hold) ----

    /// <summary>Signs in, then lays out what the lobby's handlers reach for.</summary>
    static void Lobby(string account)
    {
        Engine.SignIn(account);
        Layout.Lobby();
    }

    static CharacterInfo_Summary Char(string id)
    {
        return GameInstance.instance.myInfo.my_characters.Find(c => c.char_id == id);
    }


    [Fact]
    public void TheLobbyOpensOnTheMainSectionWithTheDeckAndTopBarAndRunsQueuedEvents()
    {
        Lobby("lobby1-hub");
        LobbyManager lm = Layout.LobbyManager();
        Engine.Frames(2);
        Assert.Equal(UiId.UISectionMainManagement, UIManager.instance.GetCurrUiId());
        // (The deck's 3D characters need their model prefabs, which do not exist headless.)
        Assert.Equal(1000.ToString("N0"), UI_top.instance.txtCash.text);

        bool ran = false;
        LobbyManager._LobbyEventQueue.Enqueue(new LobbyManager.LobbyEvent { _event = LobbyManager.LobbyEventState.eBgFxOpen, action = () => ran = true });
        Engine.Frames(1);
        Assert.True(ran);
        Assert.Empty(LobbyManager._LobbyEventQueue);
    }

    [Fact]
    public void ANewNameTypedInThePopupIsSentWithChangeNickAndShownOnTheTopBar()
    {
        Lobby("lobby1-nick");
        Assert.Contains("#new#", GameInstance.instance.myInfo.nick);
        Layout.LobbyManager();
        Engine.Frames(1);
        var lobby = Make<UILobby>("UILobby");
        var popup = Make<Popup_NickName>("Popup_NickName");
        popup.nick_inputField.text = "Zed!#";                   // typed: the symbols go, the Z stays
        Assert.Equal("Zed", popup.nick_inputField.text);
        popup.changNickName.text = popup.nick_inputField.text;  // the field's text component

        Call(lobby, "SettingNickName"); // what the popup's OK calls
        Engine.Until(() => GameInstance.instance.myInfo.nick == "Zed");
        Assert.Equal("Zed", UI_top.instance.nickName.text);
        Engine.SignIn("lobby1-nick");   // the next start: the server kept the name
        Assert.Equal("Zed", GameInstance.instance.myInfo.nick);
    }

    [Fact]
    public void MyProfileButtonAsksUserProfileAndOpensTheProfileSection()
    {
        Lobby("lobby1-profile");
        Layout.LobbyManager();
        Engine.Frames(1);
        Make<UISectionUserProfileManagement>("UISectionUserProfileManagement", false);

        var profile = (UISectionUserProfileManagement)UIManager.instance.GetUi(UiId.UISectionUserProfileManagement);
        profile.user_add_friends_btn.SetActive(true);
        GameInstance.instance.myInfo.my_rackets.Clear();   // as in the stand-in's own process: the answer reads the account only
        GameInstance.instance.myInfo.my_costumes.Clear();

        UI_top.instance.OnClickMyProfile();
        Engine.Until(() => UIManager.instance.GetCurrUiId() == UiId.UISectionUserProfileManagement);
        Assert.Equal(GameInstance.instance.myInfo.nick, profile.user_nick.text);
        Assert.False(profile.user_add_friends_btn.activeSelf);      // one's own profile: no friend request
    }

    [Fact]
    public void OptionsOpenFromTheMainSectionAndTheFpsToggleShowsTheCounter()
    {
        Lobby("lobby1-options");
        Layout.LobbyManager();
        Engine.Frames(1);
        var options = Make<UISectionOptionManagement>("UISectionOptionManagement", false);
        options.PostProcessToggle = new Toggle[0];
        options.menu_anims = new[] { new AnimationClip(), new AnimationClip() };

        ((UISectionMainManagement)UIManager.instance.GetCurrUi()).OnClickOption();
        Assert.Equal(UiId.UISectionOptionManagement, UIManager.instance.GetCurrUiId());
        options.FtpToggle.isOn = true;
        options.SettingPopupFtpToggleClick();
        Assert.True(GameManager.instance.GetFPSCounter().show);
        options.FtpToggle.isOn = false;
        options.SettingPopupFtpToggleClick();
        Assert.False(GameManager.instance.GetFPSCounter().show);
    }

    [Fact]
    public void ASectionsHelpPagesShowOnItsFirstOpeningAndFromTheHelpButtonOneAfterAnother()
    {
        Lobby("lobby1-help");
        var pages = new List<GameObject> { Root("page1"), Root("page2") };
        pages.ForEach(p => p.SetActive(false));
        OutGameGuideManager.instance.table_info = new[] { new OutGameGuideManager.OutGameGuideTable { title = OutGameGuideManager.OutGameGuide.Lobby, guids = pages, key_value = "guide_lobby" } };
        PlayerPrefs.DeleteKey("guide_lobby");                   // as on a new install
        GameInstance.instance.myInfo.my_decks[0].deck_characters.Clear();   // their models are prefabs: none here
        Layout.LobbyManager();                                  // opens the main section
        Engine.Frames(1);
        Assert.True(pages[0].activeSelf);
        pages[0].SetActive(false);
        UIManager.instance.ActiveUi(UiId.UISectionMainManagement);   // opened again: seen already
        Assert.False(pages[0].activeSelf);

        var help = Make<UIHelp>("UIHelp");
        help.OnClickHelpBtn();
        Assert.True(pages[0].activeSelf);
        OutGameGuideManager.instance.OnClickCancel();
        Assert.False(pages[0].activeSelf);
        Assert.True(pages[1].activeSelf);
    }

    [Fact]
    public void LeavingTheTeamScreenAfterASwapSendsTeamChange()
    {
        Lobby("lobby1-team");
        var team = Make<UISectionTeamManagement>("UISectionTeamManagement", false);
        // What OnEnableUI keeps on entry: a copy of the decks and the deck number.
        Set(team, "cloneDeck", GameInstance.instance.myInfo.my_decks.ConvertAll(d => d.Clone()));
        Set(team, "init_deck_num", 1);
        List<DeckChar> deck = GameInstance.instance.myInfo.my_decks[0].deck_characters;
        deck[0].char_id = "cena";
        deck[2].char_id = "yuna";
        long before = GameInstance.instance.curUTC = 0;

        Call(team, "TeamOrDeckChangeCheck");
        Engine.Until(() => GameInstance.instance.curUTC != before);
        Engine.SignIn("lobby1-team");   // the next start: the server kept the deck
        Assert.Equal("cena", GameInstance.instance.myInfo.my_decks[0].deck_characters[0].char_id);
    }

    [Fact]
    public void TheTeamScreenListsTheCharactersByLevelQtyAndIdAndADeckButtonsDeckIsKept()
    {
        Lobby("lobby1-decks");
        Char("stephanie").qty = 2;                              // of equal level, more cards first
        GameInstance.instance.myInfo.my_decks.ForEach(d => d.deck_characters.Clear());   // their models are prefabs: none here
        Layout.LobbyManager();
        Engine.Frames(1);
        var team = Make<UISectionTeamManagement>("UISectionTeamManagement", false);
        team.menu_anims = new[] { new AnimationClip(), new AnimationClip() };
        CameraMove way = Wire(team.way);
        way.transform.SetParent(null);                         // the camera path is scene content, beside the screen
        way.pathNode.Add(Make<CameraNode>("CameraNode"));      // the camera and its path: a node at the origin
        way.pathNode.Add(Make<CameraNode>("CameraNode"));      // and one a second away from it
        way.pathNode[1].transform.position = new Vector3(0f, 0f, 10f);
        way.pathNode[1].dulation = 1f;
        team.charToggleName.gameObject.AddComponent<CustomOutline>();
        team.itemToggleName.gameObject.AddComponent<CustomOutline>();
        Tab((UISectionMainManagement)UIManager.instance.GetCurrUi(), 0);   // the Team tab
        Engine.Until(() => UIManager.instance.GetCurrUiId() == UiId.UISectionTeamManagement);
        var list = Array.ConvertAll((CharacterInfo_Summary[])Get(team, "_characterInfos"), c => c.char_id);
        Assert.Equal(new[] { "stephanie", "cena", "yuna" }, list);

        team.ChangeTeamDeck(2);                                 // deck button 2
        team.OnClickLobbyBtn();                                 // leaving sends TeamChange
        Engine.Until(() => UIManager.instance.GetCurrUiId() == UiId.UISectionMainManagement);
        Engine.Until(() => way.mainCam.transform.position.z > 1f && way.mainCam.transform.position.z < 9f);   // the camera glides back
        Engine.Until(() => !way.gameObject.activeSelf);         // to the node at the origin, where the path ends
        Engine.Answered();
        Engine.SignIn("lobby1-decks");                          // the next start: the server kept the deck
        Assert.Equal(2, GameInstance.instance.myInfo.deck_num);
    }


    /// <summary>The character screen as OnEnableUI leaves it for a character of the deck.</summary>
    static UISectionCharacterManagement CharacterScreen(string charId)
    {
        var cm = Make<UISectionCharacterManagement>("UISectionCharacterManagement", false);
        CharacterInfo_Summary c = Char(charId);
        cm.treatChar = Root(charId).AddComponent<LobbyCharacter>(); // the deck's 3D character, dressed as LobbyCharacter.InitInfo leaves it
        Child(Child(cm.treatChar.gameObject, "character"), "Dummy027"); // its model (a prefab): the racket mount only
        cm.treatChar.char_Id = charId;
        cm._selectedRacket = cm.treatChar.racket_id = c.racket_id;
        cm._selectedCostume_head = cm.treatChar.costume_head_Id = c.head_costume_id;
        cm._selectedCostume = cm.treatChar.costume_body_Id = c.body_costume_id;
        Set(cm, "_myChar", GameUtil.SetMyCharacterDetail(charId)); // what SetState writes
        return cm;
    }

    static UIElement Element(ITEM_TYPE type)
    {
        var e = Make<UIElement>("UIElement");
        e.itemType = type;
        e.grayTarget = new Image[0];
        return e;
    }

    [Fact]
    public void TheEquipAndReleaseButtonsWriteTheEquipmentIntoMyInfo()
    {
        Lobby("lobby1-equip");
        UISectionCharacterManagement cm = CharacterScreen("cena");
        UIElement costume = Element(ITEM_TYPE.COSTUME);
        costume.costumeTableInfo = DataManager.Instance.GetData<Data_CostumeInfo>("head_cena_skin_01");
        costume.spIcon.sprite = ResourceManager.Load<Sprite>(costume.costumeTableInfo.res_icon); // as UIElement.SetCostume shows it
        cm.OnEquipClick(costume);                               // EquipCostume
        Engine.Until(() => cm.wearHead.sprite == costume.spIcon.sprite);
        Assert.Equal("head_cena_skin_01", Char("cena").head_costume_id);

        GameInstance.instance.myInfo.my_accessarys.Add(new Accessary { acc_id = "acc_01", level = 1 }); // one the account got
        UIElement acc = Element(ITEM_TYPE.ACCESSARY);
        acc.accTableInfo = DataManager.Instance.GetData<Data_AccessaryInfo>("acc_01");
        acc.accLiveInfo = GameInstance.instance.myInfo.my_accessarys[0];
        acc.owner = "cena";
        cm.OnEquipClick(acc);                                   // shows the two slot buttons
        Assert.True(cm.acc_btn_01.gameObject.activeSelf);
        cm.OnClickAccButton(0);                                 // EquipAcc
        Engine.Until(() => Char("cena").acc_id_01 == "acc_01");
        Assert.True(cm.wearAcc1.gameObject.activeSelf);
        cm.OnReleaseClick(acc);                                 // ClearAcc
        Engine.Until(() => Char("cena").acc_id_01 == string.Empty);
        Assert.False(cm.wearAcc1.gameObject.activeSelf);
    }

    [Fact]
    public void TheEnchantScreenLevelsUpACharacterACostumeAndARacket()
    {
        Lobby("lobby1-levelup");
        UISectionCharacterManagement cm = CharacterScreen("yuna");
        cm.itemType = ITEM_TYPE.CHARACTOR;
        var show = Make<Show_Enchance>("Show_Enchance", false);   // the show_enchance prefab
        show.gameObject.AddComponent<RectTransform>();
        show.gameObject.AddComponent<Sfx>();
        cm.show_enchance = show.gameObject;
        Char("yuna").qty = 10; // the cards a level-up from 1 needs (Character_level need_qty)

        cm.OnClickEnchanceBtn();
        Engine.Until(() => Char("yuna").level == 2);
        // The answer then refreshes the character tab, which re-dresses the 3D character: it stops at the racket model (a prefab).

        Costume head = GameInstance.instance.myInfo.my_costumes.Find(c => c.costume_id == "head_yuna_skin_01");
        head.qty = 5;          // the cards a level-up from 1 needs (Costume_level need_qty)
        cm.itemType = ITEM_TYPE.COSTUME;
        cm.currentProductionElement = Element(ITEM_TYPE.COSTUME);
        cm.currentProductionElement.costumeTableInfo = DataManager.Instance.GetData<Data_CostumeInfo>(head.costume_id);
        cm.currentProductionElement.costumeLiveInfo = head;
        cm.OnClickEnchanceBtn();
        Engine.Until(() => head.level == 2);

        Racket racket = GameInstance.instance.myInfo.my_rackets[0];   // the starter racket: 1 card, as Racket_level needs
        var row = DataManager.Instance.GetData<Data_RacketInfo>(racket.racket_id);
        cm.itemType = ITEM_TYPE.RACKET;
        cm.currentProductionElement = Element(ITEM_TYPE.RACKET);
        cm.currentProductionElement.racketTableInfo = row;
        cm.currentProductionElement.racketLiveInfo = racket;
        cm.OnClickEnchanceBtn();
        Engine.Until(() => racket.level == 2);
        Assert.Equal(row.base_atk + row.atk_inc, racket.atk);       // level 2: the row's base atk and one increment
    }

    [Fact]
    public void TuningSendsTuningRacketAndCancelSendsTuningRacketCancel()
    {
        Lobby("lobby1-tuning");
        GameInstance.instance.myInfo.nick = "Tuner"; // named, so UILobby.Start opens no naming popup
        Make<UILobby>("UILobby");
        var up = Make<UISectionUpgradeManagement>("UISectionUpgradeManagement");
        up.upgrade_btn.gameObject.AddComponent<UICustomButton>();
        up.ReceiveData("racket_starter_01", "atk");             // what OnclickAtkUpgrade hands over
        Racket racket = GameInstance.instance.myInfo.my_rackets.Find(r => r.racket_id == "racket_starter_01");
        string before = JsonUtility.ToJson(racket);
        int atk = (int)DataManager.Instance.GetData<Data_RacketInfo>("racket_starter_01").base_atk;   // min and max are both 100 %

        up.OnClickUpgradeRacketBtn();                           // TuningRacket
        Engine.Until(() => up.cancel_tunnig_btn.activeSelf);    // the result waits for confirm or cancel
        Assert.False(up.back_btn.enabled);
        Assert.Equal(atk + " / " + atk, up.stat_txt.text);      // the tuned atk out of its bound
        Assert.True(racket.is_starter);
        Assert.Throws<ArgumentException>(() => up.CancelTunning()); // the confirm popup's prefab is not here
        Queued<Popup.TwoButton>().Callback(true);               // its OK: TuningRacketCancel
        Engine.Until(() => !up.cancel_tunnig_btn.activeSelf);
        Assert.True(up.back_btn.enabled);
        Assert.Equal(before, JsonUtility.ToJson(racket));
    }

    [Fact]
    public void TheSkillPanelBuysASlotLevelsASkillUpAndEquipsTheSkillItUnlocked()
    {
        Lobby("lobby1-skill");
        GameInstance.instance.myInfo.nick = "Skiller";
        Make<UILobby>("UILobby");
        UI_top.instance.SettingCash();                          // the top bar as the main section left it
        UI_top.instance.SettingGold();
        Char("yuna").level = 2;                                 // a skill levels up to its character's level (a level-up raised it)
        CharacterScreen("yuna");
        var skills = Make<UI_SkillControl>("UI_SkillControl", false);
        SkillPanel(skills);

        skills.gameObject.SetActive(true);                      // OnEnable: the slots of yuna
        Assert.Equal("lock", skills.equipSkillIcon[4].equipSkill_id);
        Assert.Equal("100", skills.slot_price[0].text);         // the "skill_slot" shop row
        Assert.Throws<ArgumentException>(() => skills.OnClickSlotButton(4)); // locked: PurchaseSlot's confirm popup (no prefab)
        Queued<Popup.InfoElement>().Callback(true);             // its OK: BuySkillSlot
        Engine.Until(() => Char("yuna").nb_skill_slot_02 == string.Empty);
        Assert.Equal(string.Empty, skills.equipSkillIcon[4].equipSkill_id);
        Assert.True(skills.block_slot_info_group.activeSelf);   // the open slot's "no skill" panel, with the stroke skills listed

        RectTransform content = skills.scrollView.GetComponent<ScrollRect>().content;
        Assert.True(Row(skills, 0).element_equip_img.activeSelf); // nb animation 1: in nb_1
        content.anchoredPosition = new Vector2(0, 300);         // scrolled a row down: that row now shows index 6
        Engine.Frames(1);
        Assert.False(Row(skills, 6).element_equip_img.activeSelf); // nb animation 4, not equipped
        content.anchoredPosition = Vector2.zero;                // and back
        Engine.Frames(1);

        Row(skills, 0).OnClickBt();                             // a tap on yuna's nb (animation 1), equipped in nb_1
        Assert.False(skills.equipSkill_equip_btn.GetComponent<Button>().enabled); // "in use"
        skills.OnClickLevelUpBtn();                             // LevelUpSkill: at level 2 nb unlocks its animation 2
        Engine.Until(() => Char("yuna").skill_list.Exists(x => x.skill_id == "nb" && x.ani_num == 2));
        Assert.Equal(2, Char("yuna").skill_list.Find(x => x.skill_id == "nb" && x.ani_num == 1).level);

        Row(skills, 2).OnClickBt();                             // nb animation 2 (the list: animation 1 nb, nf, then 2)
        Assert.True(skills.equipSkill_equip_btn.GetComponent<Button>().enabled);
        skills.OnClickEquipBtn();
        Assert.Equal("yuna_nb_02", skills.equipSkillIcon[4].equipSkill_id);
        GameInstance.instance.myInfo.my_monetarys.Find(m => m.ctg == "gold").amount = 150; // animation 2 at Lv 1 costs 100 (animation 1, Lv 2: 200)
        Engine.Answered();                                      // the first LevelUpSkill let go
        skills.OnClickLevelUpBtn();                             // LevelUpSkill for animation 2, not a shortage popup
        Engine.Until(() => Char("yuna").skill_list.Find(x => x.skill_id == "nb" && x.ani_num == 2).level == 2);
        skills.gameObject.SetActive(false);                     // OnDisable: EquipSkill with the changed slot
        Engine.Until(() => Char("yuna").nb_skill_slot_02 == "yuna_nb_02");
        Engine.SignIn("lobby1-skill");
        Assert.Equal("yuna_nb_02", Char("yuna").nb_skill_slot_02);
    }

    /// <summary>The skill list's row for a list index, as the scroll list laid it out.</summary>
    static UISkillElement Row(UI_SkillControl skills, int index)
    {
        return Array.Find(skills.scrollView.GetComponent<ScrollRect>().content.GetComponentsInChildren<UISkillElement>(), e => e.index == index);
    }

    /// <summary>The skill panel's slots as the scene sets them.</summary>
    static void SkillPanel(UI_SkillControl skills)
    {
        GameObject go = skills.gameObject;
        skills.scrollView = ScrollList(Root("SkillList"), typeof(UISkillElement));
        skills.enableLeaderObj = new GameObject[0];
        skills.slot_monetary_img = new[] { Child(go, "m0").AddComponent<Image>(), Child(go, "m1").AddComponent<Image>() };
        skills.slot_price = new[] { Child(go, "p0").AddComponent<Text>(), Child(go, "p1").AddComponent<Text>() };
        skills.slot_label = new[] { Child(go, "l0").AddComponent<Text>(), Child(go, "l1").AddComponent<Text>() };
        string[] names = { "leader", "sb", "sf", "nb_1", "nb_2", "nf_1", "nf_2" };
        skills.equipSkillIcon = new UI_SkillControl.EquipSkillIcon[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject slot = Child(go, names[i]);
            skills.equipSkillIcon[i] = new UI_SkillControl.EquipSkillIcon
            {
                equipSkill_obj = slot, equipSkill_icon = slot.AddComponent<Image>(), equipSkill_bg = Child(slot, "bg").AddComponent<Image>(),
                equipSkill_level = Child(slot, "level").AddComponent<Text>(), equipSkill_select = Child(slot, "select").AddComponent<Image>(),
                equipSkill_slot_name = names[i], equipSkill_slot_ctg = i < 3 ? "serve" : "stroke", equipSkill_slot_shop_id = "skill_slot",
                equipSkill_id = string.Empty, // a serialized string field is never null
            };
        }
        foreach (GameObject button in new[] { skills.equipSkill_equip_btn, skills.equipSkill_enugh_levelup, skills.equipSkill_shortage_levelup })
        {
            Child(button, "label").AddComponent<MultiLanguageLabel>();
            button.AddComponent<Image>();
            button.AddComponent<Button>();
        }
        var levelUp = Child(go, "levelup_btn");
        levelUp.AddComponent<Image>();
        levelUp.AddComponent<Button>();
        skills.equipSkill_enugh_levelup.transform.SetParent(levelUp.transform);
        skills.equipSkill_shortage_levelup.transform.SetParent(levelUp.transform);
    }

    // ---- rules the jobs rest on ----

    [Fact]
    public void LocalChecksRefuseBeforeSending()
    {
        Engine.SignIn("lobby1-rules");
        MonetaryBase cash = GameInstance.instance.myInfo.my_monetarys.Find(m => m.ctg == "cash");
        cash.amount = 99; // the "name_change" row costs 100 cash
        GameInstance.instance.myInfo.change_nick = 0; // named once already: a change is paid
        Assert.Equal(ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY, Engine.Answer<P_ChangeNick.ResCallback>(cb => NetInterfaceApi.instance.ChangeNick(new P_ChangeNick.Req { nick = "Poor" }, cb)).result);
        GameInstance.instance.myInfo.change_nick = -1; // a free change skips the price
        Assert.Equal(ENET_ERRORCODE.EC_OK, Engine.Answer<P_ChangeNick.ResCallback>(cb => NetInterfaceApi.instance.ChangeNick(new P_ChangeNick.Req { nick = "Free" }, cb)).result);
        Assert.Equal("Free", GameInstance.instance.myInfo.nick);

        // One racket per character; a costume only for its own character; level-up needs the cards.
        Assert.Equal(ENET_ERRORCODE.EC_EXIST_EQUIP_RACKET, Engine.Answer<P_EquipRacket.ResCallback>(cb => NetInterfaceApi.instance.EquipRacket(new P_EquipRacket.Req { charid = "yuna", racketid = "racket_starter_01" }, cb)).result);
        Assert.Equal(ENET_ERRORCODE.EC_NOT_MATCH_CHAR_COSTUME, Engine.Answer<P_EquipCostume.ResCallback>(cb => NetInterfaceApi.instance.EquipCostume(new P_EquipCostume.Req { charid = "yuna", costumeid = "head_cena_skin_01" }, cb)).result);
        Assert.Equal(ENET_ERRORCODE.EC_NOT_ENOUGH_QTY, Engine.Answer<P_LevelUpCharacter.ResCallback>(cb => NetInterfaceApi.instance.LevelUpCharacter(new P_LevelUpCharacter.Req { char_id = "yuna" }, cb)).result);
        var skill = new P_EquipSkill.Req { char_id = "yuna" };
        skill.equip_list.Add(new EquipSkillInfo { slot_name = "nb_1", skill_name = "yuna_nb_02" });
        Assert.Equal(ENET_ERRORCODE.EC_NOT_EXIST_SKILL, Engine.Answer<P_EquipSkill.ResCallback>(cb => NetInterfaceApi.instance.EquipSkill(skill, cb)).result);
    }

    [Fact]
    public void TeamChangeIsSentOnlyWhenADeckOrTheDeckNumberChanged()
    {
        Lobby("lobby1-team-same");
        var team = Make<UISectionTeamManagement>("UISectionTeamManagement", false);
        Set(team, "cloneDeck", GameInstance.instance.myInfo.my_decks.ConvertAll(d => d.Clone()));
        Set(team, "init_deck_num", 1);
        Call(team, "TeamOrDeckChangeCheck");
        // NetManager.Request registers a request in flight at once, by protocol name.
        var inFlight = (System.Collections.IDictionary)typeof(NetManager).GetField("reqCoroutineDic",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(NetManager.instance);
        Assert.False(inFlight.Contains(ePROTOCOL.TeamChange));
    }
}
