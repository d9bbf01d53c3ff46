using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's tables. Each Data_*DataHolder and Language_*DataHolder is loaded once from
/// Resources "Data/&lt;holder name&gt;" and kept under its row type; rows are looked up through the
/// holder's own FindByKey or scanned in table order.
/// </summary>
public class DataManager
{
    private const string RESOURCE_PATH = "Data/";

    private static DataManager instance;

    /// <summary>
    /// Loads every table on first use.
    /// </summary>
    public static DataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// One loaded holder: its rows, and its FindByKey for the key type it has (string or int).
    /// </summary>
    private class Table
    {
        public Array rows;
        public Func<string, object> findByString;
        public Func<int, object> findByInt;
    }

    private readonly Dictionary<Type, Table> _tables = new Dictionary<Type, Table>();

    private DataManager()
    {
        AddString<Data_AccessaryDataHolder, Data_AccessaryInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_Accessary_levelDataHolder, Data_Accessary_levelInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_BadwordDataHolder, Data_BadwordInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_CharacterDataHolder, Data_CharacterInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_Character_levelDataHolder, Data_Character_levelInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_Club_IconDataHolder, Data_Club_IconInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_Club_LevelDataHolder, Data_Club_LevelInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_CmdDataHolder, Data_CmdInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_ConsumableDataHolder, Data_ConsumableInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_CostumeDataHolder, Data_CostumeInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_Costume_levelDataHolder, Data_Costume_levelInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_CountryDataHolder, Data_CountryInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_Defense_levelDataHolder, Data_Defense_levelInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_EnemyDataHolder, Data_EnemyInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_FrameDataHolder, Data_FrameInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_LeaderSkillDataHolder, Data_LeaderSkillInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_LiveEventDataHolder, Data_LiveEventInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_LiveEvent_CondDataHolder, Data_LiveEvent_CondInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_MapDataHolder, Data_MapInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_MissionDataHolder, Data_MissionInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_Mission_achievementsDataHolder, Data_Mission_achievementsInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_Offense_levelDataHolder, Data_Offense_levelInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_PetDataHolder, Data_PetInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_Pet_levelDataHolder, Data_Pet_levelInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_Player_LevelDataHolder, Data_Player_LevelInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_RacketDataHolder, Data_RacketInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_Racket_levelDataHolder, Data_Racket_levelInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_Season_rewardDataHolder, Data_Season_rewardInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_ShopDataHolder, Data_ShopInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Data_SkillDataHolder, Data_SkillInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_Skill_LevelDataHolder, Data_Skill_LevelInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddInt<Data_VibDataHolder, Data_VibInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Language_systemDataHolder, Language_systemInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Language_uiDataHolder, Language_uiInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
        AddString<Language_objectDataHolder, Language_objectInfo>(h => h.arrayData, (h, k) => h.FindByKey(k));
    }

    private static THolder Load<THolder>() where THolder : ScriptableObject
    {
        THolder holder = Resources.Load<THolder>(RESOURCE_PATH + typeof(THolder).Name);
        if (holder == null)
        {
            throw new InvalidOperationException("DataManager: table Resources/" + RESOURCE_PATH + typeof(THolder).Name + " is missing");
        }
        return holder;
    }

    private void AddString<THolder, T>(Func<THolder, T[]> rows, Func<THolder, string, T> findByKey) where THolder : ScriptableObject
    {
        THolder holder = Load<THolder>();
        _tables[typeof(T)] = new Table { rows = rows(holder), findByString = key => findByKey(holder, key) };
    }

    private void AddInt<THolder, T>(Func<THolder, T[]> rows, Func<THolder, int, T> findByKey) where THolder : ScriptableObject
    {
        THolder holder = Load<THolder>();
        _tables[typeof(T)] = new Table { rows = rows(holder), findByInt = key => findByKey(holder, key) };
    }

    private T[] Rows<T>()
    {
        return (T[])_tables[typeof(T)].rows;
    }

    /// <summary>
    /// The row with this key in a string-keyed table, or null.
    /// </summary>
    public T GetData<T>(string key) where T : class
    {
        return (T)_tables[typeof(T)].findByString(key);
    }

    /// <summary>
    /// The row with this key in an int-keyed table (levels, ids), or null.
    /// </summary>
    public T GetData<T>(int key) where T : class
    {
        return (T)_tables[typeof(T)].findByInt(key);
    }

    /// <summary>
    /// Every row of the table, in table order. The array is the table's own.
    /// </summary>
    public T[] GetDataTable<T>()
    {
        return Rows<T>();
    }

    /// <summary>
    /// The rows that match, in table order; an empty list when none do.
    /// </summary>
    public List<T> GetDataTable<T>(Predicate<T> match)
    {
        return new List<T>(Array.FindAll(Rows<T>(), match));
    }

    /// <summary>
    /// The first row that matches, or null.
    /// </summary>
    public T GetDataTableOnce<T>(Predicate<T> match)
    {
        return Array.Find(Rows<T>(), match);
    }

    /// <summary>
    /// The text of key in the language table of textType, in the column of language, with args put
    /// in its {0}, {1}, ... places. A key that the table does not have (or has no text for in that
    /// language) comes back as the key itself.
    /// </summary>
    public string TranslateKeyArgs(LANGUAGE_TYPE language, UI_TEXT_TYPE textType, string key, params string[] args)
    {
        string korean = null;
        string english = null;
        switch (textType)
        {
            case UI_TEXT_TYPE.SYSTEM:
                Language_systemInfo systemRow = GetData<Language_systemInfo>(key);
                if (systemRow != null) { korean = systemRow.korean; english = systemRow.english; }
                break;
            case UI_TEXT_TYPE.UI:
                Language_uiInfo uiRow = GetData<Language_uiInfo>(key);
                if (uiRow != null) { korean = uiRow.korean; english = uiRow.english; }
                break;
            case UI_TEXT_TYPE.OBJECT:
                Language_objectInfo objectRow = GetData<Language_objectInfo>(key);
                if (objectRow != null) { korean = objectRow.korean; english = objectRow.english; }
                break;
        }

        string text = language == LANGUAGE_TYPE.KOREAN ? korean : english;
        if (string.IsNullOrEmpty(text))
        {
            return key;
        }
        if (args == null || args.Length == 0)
        {
            return text;
        }
        return string.Format(text, args);
    }
}
