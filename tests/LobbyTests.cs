using System;
using System.Collections.Generic;
using System.Reflection;
using Network;
using Network.Packet;
using Network.Protocols;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Lobby jobs B1-B10 in scene "02.Main", on objects the scene would hold.</summary>
public class LobbyTests
{
    // ---- scene helpers ----

    /// <summary>Signs in, loads an empty "02.Main" and creates what the lobby's handlers reach for.</summary>
    static void Lobby(string account)
    {
        Engine.SignIn(account);
        // Each test's scene objects go away before the next (the engine's own objects stay).
        roots.ForEach(UnityEngine.Object.Destroy);
        roots.Clear();
        Engine.Frames(1);
        UIManager.instance.SingleTonInit();
        canvas = Root("MainCanvas");
        canvas.tag = "MainCanvas";
        Make<UI_top>("UI_top");
        var bg = Make<UI_SectionBgChang>("SectionBg");
        bg.section_control_bg = new List<UI_SectionBgChang.SectionControlBG>();
        for (int i = 0; i < 8; i++)
            bg.section_control_bg.Add(new UI_SectionBgChang.SectionControlBG { section_obj = new GameObject("bg" + i, typeof(Image)) });
        Make<OutGameGuideManager>("OutGameGuideManager").table_info = new OutGameGuideManager.OutGameGuideTable[0];
    }

    /// <summary>A component on an inactive object whose null GameObject/Component fields get objects first, then woken.</summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    static GameObject canvas;

    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        roots.Add(go);
        return go;
    }

    static T Make<T>(string name, bool active = true) where T : Component
    {
        var go = typeof(UiCtrl).IsAssignableFrom(typeof(T)) ? Child(canvas, name) : Root(name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object && (UnityEngine.Object)f.GetValue(c) == null))
                continue;
            if (f.FieldType == typeof(GameObject))
                f.SetValue(c, Child(go, f.Name));
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                f.SetValue(c, Child(go, f.Name).AddComponent(f.FieldType));
        }
        if (c is UISectionBase)
            for (int i = 0; i < ((UISectionBase)(object)c).buttons.Length; i++)
                ((UISectionBase)(object)c).buttons[i] = new UISectionBase.TabInfo { button = Child(go, "tab" + i).AddComponent<UICustomButton>() };
        go.SetActive(active);
        return c;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
    }

    static LobbyManager MakeLobbyManager()
    {
        var go = Root("LobbyManager");
        go.SetActive(false);
        var lm = go.AddComponent<LobbyManager>();
        lm.charPos = new[] { Child(go, "p0").transform, Child(go, "p1").transform, Child(go, "p2").transform };
        lm.setPos = new[] { Child(go, "s0").transform, Child(go, "s1").transform, Child(go, "s2").transform };
        Make<UISectionMainManagement>("UISectionMainManagement", false);
        go.SetActive(true);
        return lm;
    }

    static T Answer<T>(Action<Action<T>> send) where T : ResCallbackBase
    {
        T res = null;
        send(r => res = r);
        Engine.Until(() => res != null);
        return res;
    }

    static CharacterInfo_Summary Char(string id)
    {
        return GameInstance.instance.myInfo.my_characters.Find(c => c.char_id == id);
    }

    // ---- B1..B10 ----

    [Fact]
    public void B1_TheLobbyOpensOnTheMainSectionWithTheDeckAndTopBarAndRunsQueuedEvents()
    {
        Lobby("lobby1-hub");
        LobbyManager lm = MakeLobbyManager();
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
    public void B2_ANewNameTypedInThePopupIsSentWithChangeNickAndShownOnTheTopBar()
    {
        Lobby("lobby1-nick");
        Assert.Contains("#new#", GameInstance.instance.myInfo.nick);
        MakeLobbyManager();
        Engine.Frames(1);
        var lobby = Make<UILobby>("UILobby");
        Make<Popup_NickName>("Popup_NickName").changNickName.text = "Racketeer";

        Call(lobby, "SettingNickName"); // what the popup's OK calls
        Engine.Until(() => GameInstance.instance.myInfo.nick == "Racketeer");
        Assert.Equal("Racketeer", UI_top.instance.nickName.text);
    }

    [Fact]
    public void B3_MyProfileButtonAsksUserProfileAndOpensTheProfileSection()
    {
        Lobby("lobby1-profile");
        MakeLobbyManager();
        Engine.Frames(1);
        Make<UISectionUserProfileManagement>("UISectionUserProfileManagement", false);

        UI_top.instance.OnClickMyProfile();
        Engine.Until(() => UIManager.instance.GetCurrUiId() == UiId.UISectionUserProfileManagement);
        Assert.NotNull(UI_top.instance.user_profile_info);
    }

    [Fact]
    public void B4_OptionsOpenFromTheMainSectionAndTheFpsToggleShowsTheCounter()
    {
        Lobby("lobby1-options");
        MakeLobbyManager();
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
    public void B5_TheHelpButtonShowsTheCurrentSectionsPagesOneAfterAnother()
    {
        Lobby("lobby1-help");
        MakeLobbyManager();
        Engine.Frames(1);
        var pages = new List<GameObject> { Root("page1"), Root("page2") };
        pages.ForEach(p => p.SetActive(false));
        OutGameGuideManager.instance.table_info = new[] { new OutGameGuideManager.OutGameGuideTable { title = OutGameGuideManager.OutGameGuide.Lobby, guids = pages } };
        var help = Make<UIHelp>("UIHelp");

        help.OnClickHelpBtn();
        Assert.True(pages[0].activeSelf);
        OutGameGuideManager.instance.OnClickCancel();
        Assert.False(pages[0].activeSelf);
        Assert.True(pages[1].activeSelf);
    }

    [Fact]
    public void B6_LeavingTheTeamScreenAfterASwapSendsTeamChange()
    {
        Lobby("lobby1-team");
        var team = Make<UISectionTeamManagement>("UISectionTeamManagement", false);
        // What OnEnableUI keeps on entry: a copy of the decks and the deck number.
        SetField(team, "cloneDeck", GameInstance.instance.myInfo.my_decks.ConvertAll(d => d.Clone()));
        SetField(team, "init_deck_num", 1);
        List<DeckChar> deck = GameInstance.instance.myInfo.my_decks[0].deck_characters;
        deck[0].char_id = "cena";
        deck[2].char_id = "yuna";
        long before = GameInstance.instance.curUTC = 0;

        Call(team, "TeamOrDeckChangeCheck");
        Engine.Until(() => GameInstance.instance.curUTC != before);
        Assert.Equal("cena", GameInstance.instance.myInfo.my_decks[0].deck_characters[0].char_id);
    }

    static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    [Fact]
    public void B7_EquipCostumeIsWrittenIntoMyInfo()
    {
        Engine.SignIn("lobby1-equip");
        var res = Answer<P_EquipCostume.ResCallback>(cb => NetInterfaceApi.instance.EquipCostume(new P_EquipCostume.Req { charid = "cena", costumeid = "head_cena_skin_01" }, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        Assert.Equal("head_cena_skin_01", Char("cena").head_costume_id);
        Assert.Equal("body_cena_skin_01", Char("cena").body_costume_id);
    }

    [Fact]
    public void B8_LevelUpCharacterWritesTheNewLevel()
    {
        Engine.SignIn("lobby1-levelup");
        Char("yuna").qty = 10; // the cards a level-up from 1 needs (Character_level need_qty)
        var res = Answer<P_LevelUpCharacter.ResCallback>(cb => NetInterfaceApi.instance.LevelUpCharacter(new P_LevelUpCharacter.Req { char_id = "yuna" }, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        Assert.Equal(2, Char("yuna").level);
    }

    [Fact]
    public void B9_TuningRacketIsAnswered()
    {
        Engine.SignIn("lobby1-tuning");
        var res = Answer<P_TuningRacket.ResCallback>(cb => NetInterfaceApi.instance.TuningRacket(new P_TuningRacket.Req { tuning_type = 1, tuning_racket_id = "racket_starter_01" }, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
    }

    [Fact]
    public void B10_EquipSkillWritesTheSlotsIntoMyInfo()
    {
        Engine.SignIn("lobby1-skill");
        var req = new P_EquipSkill.Req { char_id = "yuna" };
        req.equip_list.Add(new EquipSkillInfo { slot_name = "nb_1", skill_name = "yuna_nf_01" });
        var res = Answer<P_EquipSkill.ResCallback>(cb => NetInterfaceApi.instance.EquipSkill(req, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, res.result);
        Assert.Equal("yuna_nf_01", Char("yuna").nb_skill_slot_01);
    }

    [Fact]
    public void B10_BuySkillSlotOpensTheSecondSlot()
    {
        Engine.SignIn("lobby1-skillslot");
        var buy = Answer<P_BuySkillSlot.ResCallback>(cb => NetInterfaceApi.instance.BuySkillSlot(new P_BuySkillSlot.Req { char_id = "yuna", slot_name = "nb_2" }, cb));
        Assert.Equal(ENET_ERRORCODE.EC_OK, buy.result);
        Assert.Equal(string.Empty, Char("yuna").nb_skill_slot_02);
    }

    // ---- rules the jobs rest on ----

    [Fact]
    public void LocalChecksRefuseBeforeSending()
    {
        Engine.SignIn("lobby1-rules");
        MonetaryBase cash = GameInstance.instance.myInfo.my_monetarys.Find(m => m.ctg == "cash");
        cash.amount = 99; // the "name_change" row costs 100 cash
        Assert.Equal(ENET_ERRORCODE.EC_NOT_ENOUGH_MONETARY, Answer<P_ChangeNick.ResCallback>(cb => NetInterfaceApi.instance.ChangeNick(new P_ChangeNick.Req { nick = "Poor" }, cb)).result);
        GameInstance.instance.myInfo.change_nick = -1; // a free change skips the price
        Assert.Equal(ENET_ERRORCODE.EC_OK, Answer<P_ChangeNick.ResCallback>(cb => NetInterfaceApi.instance.ChangeNick(new P_ChangeNick.Req { nick = "Free" }, cb)).result);
        Assert.Equal("Free", GameInstance.instance.myInfo.nick);

        // One racket per character; a costume only for its own character; level-up needs the cards.
        Assert.Equal(ENET_ERRORCODE.EC_EXIST_EQUIP_RACKET, Answer<P_EquipRacket.ResCallback>(cb => NetInterfaceApi.instance.EquipRacket(new P_EquipRacket.Req { charid = "yuna", racketid = "racket_starter_01" }, cb)).result);
        Assert.Equal(ENET_ERRORCODE.EC_NOT_MATCH_CHAR_COSTUME, Answer<P_EquipCostume.ResCallback>(cb => NetInterfaceApi.instance.EquipCostume(new P_EquipCostume.Req { charid = "yuna", costumeid = "head_cena_skin_01" }, cb)).result);
        Assert.Equal(ENET_ERRORCODE.EC_NOT_ENOUGH_QTY, Answer<P_LevelUpCharacter.ResCallback>(cb => NetInterfaceApi.instance.LevelUpCharacter(new P_LevelUpCharacter.Req { char_id = "yuna" }, cb)).result);
        var skill = new P_EquipSkill.Req { char_id = "yuna" };
        skill.equip_list.Add(new EquipSkillInfo { slot_name = "nb_1", skill_name = "yuna_nb_02" });
        Assert.Equal(ENET_ERRORCODE.EC_NOT_EXIST_SKILL, Answer<P_EquipSkill.ResCallback>(cb => NetInterfaceApi.instance.EquipSkill(skill, cb)).result);
    }

    [Fact]
    public void TeamChangeIsSentOnlyWhenADeckOrTheDeckNumberChanged()
    {
        Lobby("lobby1-team-same");
        var team = Make<UISectionTeamManagement>("UISectionTeamManagement", false);
        SetField(team, "cloneDeck", GameInstance.instance.myInfo.my_decks.ConvertAll(d => d.Clone()));
        SetField(team, "init_deck_num", 1);
        Call(team, "TeamOrDeckChangeCheck");
        // NetManager.Request registers a request in flight at once, by protocol name.
        var inFlight = (System.Collections.IDictionary)typeof(NetManager).GetField("reqCoroutineDic",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(NetManager.instance);
        Assert.False(inFlight.Contains(ePROTOCOL.TeamChange));
    }
}
