/*
 * Holds one character skill resolved from static data tables, taking its icon, animation index and
 * attack revision from the matching rows. The constructor fills the entry only when the skill row
 * and the level row are each found exactly once; otherwise it logs an error, and IsNull reports
 * true. IsActive and GetSkillName depend on that state, and SkillType2Category maps a type to
 * "serve" or "stroke".
 */
using UnityEngine;
using Network.Packet;
using System.Collections.Generic;

[System.Serializable]
public class SkillEntry
{
    public int level;
    public SKILL_TYPE skillType;
    [Range(1f, 7f)]
    public int index = 1;
    public Data_SkillInfo _skillInfo;
    public Data_Skill_LevelInfo _skillLevelInfo;
    public string icon_res;
    public float attack_rev;
    public bool isEnable { get; set; }

    /// <summary>
    /// The index argument becomes skillType, while the index field is overwritten with the row's
    /// skill_anim.
    /// </summary>
    public SkillEntry(string charID, Network.Packet.Skill skillInfo, int index)
    {
        List<Data_SkillInfo> tempData = DataManager.Instance.GetDataTable<Data_SkillInfo>(delegate (Data_SkillInfo x) {
            return (x.char_id.Equals(charID) && x.skill_id == skillInfo.skill_id && x.skill_ctg.Equals(skillInfo.ctg) && x.skill_anim == skillInfo.ani_num);
        });
        List<Data_Skill_LevelInfo> tempLevelData = DataManager.Instance.GetDataTable<Data_Skill_LevelInfo>(delegate (Data_Skill_LevelInfo y) {
            return (y.char_id.Equals(charID) && y.skill_id.Equals(skillInfo.skill_id) && y.skill_ctg.Equals(skillInfo.ctg) && y.current_level == skillInfo.level);
        });

        if (tempData != null && tempData.Count == 1)
        {
            _skillInfo = tempData[0];
            this.skillType = (SKILL_TYPE)index;
            this.icon_res = this._skillInfo.icon_res;
            this.index = this._skillInfo.skill_anim;

            // The level row is checked only when the skill row was found. A missing level row
            // still leaves _skillInfo set but makes IsNull true.
            if (tempLevelData != null && tempLevelData.Count == 1)
            {
                _skillLevelInfo = tempLevelData[0];
                this.attack_rev = this._skillLevelInfo.atk_rev;
            }
            else
                Log.e("Skill LevelInfo Set, State : Error");
        }
        else
            Log.e("Skill Info Set, State : Error");
    }

    public bool IsNull()
    {
        if (_skillInfo == null || _skillLevelInfo == null)
            return true;
        else
            return false;
    }

    public bool IsActive(int skillIndex)
    {
        if ((int)skillType == skillIndex && !IsNull())
            return true;
        else
            return false;
    }

    public string GetSkillName()
    {
        if (this.IsNull())
            return string.Empty;

        // For example, a skill_anim of 3 and a current_level of 12 give a name ending in _03_12,
        // because D2 pads to two digits.
        return _skillInfo.char_id + "_" + _skillInfo.skill_id + "_" + _skillInfo.skill_anim.ToString("D2") + "_" + _skillLevelInfo.current_level.ToString("D2");
    }

    public void Reset()
    {
        isEnable = false;
    }

    public static string SkillType2Category(SKILL_TYPE type)
    {
        switch (type)
        {
            case SKILL_TYPE.FOREHAND_SERVE:
                return "serve";
            case SKILL_TYPE.FOREHAND_NORMAL01:
                return "stroke";
            case SKILL_TYPE.FOREHAND_NORMAL02:
                return "stroke";
            case SKILL_TYPE.BACKHAND_SERVE:
                return "serve";
            case SKILL_TYPE.BACKHAND_NORMAL01:
                return "stroke";
            case SKILL_TYPE.BACKHAND_NORMAL02:
                return "stroke";
        }
        // Any other SKILL_TYPE value returns null.
        return null;
    }
}
