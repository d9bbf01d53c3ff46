/*
 * Defines goal conditions that compare a progress value, done, with a target, cnt, and report
 * completion through IsValid. The constructor of every ConditionValue subscribes the instance's
 * conditionValue method to the static onConditionValue delegate, so one broadcast of an id and
 * parameters reaches every live condition. Each condition forwards to Exert only when the id
 * matches its own, ignoring case. Subclasses read the first parameter as a type or id string,
 * update done or a matched id, and set isDirty, which callers poll with GetDirty and clear with
 * ResetDirty.
 */
using UnityEngine;
using System;

public class ConditionValue{
	public string id;
	public float cnt;
	public float done;
	public float init_done;
	public string type;
    public int slotIdx;
    public TEAM ownTeam;
    public bool show_desc = true;
    public bool bOnce = true;

    public bool isDirty = false;

    public ConditionValue() {
		// id is the runtime type name, for example "ConditionHealth" for that subclass, so a
		// broadcast reaches every instance of a class, not one object.
		id = this.GetType().ToString();
        // Removing before adding keeps a single subscription per instance; the static delegate
        // keeps a reference to each subscribed condition.
        onConditionValue -= conditionValue;
        onConditionValue += conditionValue;
    }
	/// <summary>
	/// Unsubscribes from broadcasts and restores done to init_done; after this the condition
	/// receives no more events.
	/// </summary>
	public virtual void Reset() {
        onConditionValue -= conditionValue;
		done = init_done;
        isDirty = false;
    }
	public virtual void Exert(params object[] parms) {
        // parms[0] must be a string equal to type, and parms[1] must convert to float; done is
        // replaced, not added to. Example: with type "red", Exert("red", 50) sets done to 50.
        string e = (string)parms[0];
        if (type.Equals(e)) {
            done = Convert.ToSingle(parms[1]);
            isDirty = true;
        }
	}
	public virtual bool IsValid() {
		bool b = false;
        // Complete once done reaches cnt; for example, cnt 3 and done 3 is valid.
        b = cnt <= done ? true : false;
        return b;
	}
	public void conditionValue(string id, params object[] parms){
        // Both ids are lowercased, so "ConditionHealth" matches "conditionhealth".
        if (this.id.ToLower().Equals(id.ToLower())) {
            Exert(parms);
        }
    }
	public virtual string GetDesc(int index) {
		// Index 0 gives the target; any other index gives "done/target", with done truncated to an
		// int and negatives shown as 0. For example, done -1 and cnt 3 give "0/3".
		if(index == 0) {
			return cnt.ToString();
        }

        float d = done < 0f ? 0f : done;
        string a = string.Format("{0}/{1}", (int)d, cnt);
        return a;
    }
    public TEAM GetOwnTeam() {
        return ownTeam;
    }
    public TEAM GetOtherTeam() {
        return Team.GetOther(ownTeam);
    }
    public bool ShowDesc() {
        return show_desc;
    }
    public bool GetDirty() {
        return isDirty;
    }
    public void ResetDirty() {
        isDirty = false;
    }
    public delegate void OnConditionValue( string id, params object[] parms );
	/// <summary>
	/// Starts as an empty lambda, so invoking it with no subscribers does not throw.
	/// </summary>
	public static OnConditionValue onConditionValue = (id, parms) => {};
}

/// <summary>
/// Counts direction changes: done starts at -1, the first type seen brings it to 0, and each later
/// type that differs from the previous one adds 1. Example: Left, Left, Right gives done 1.
/// </summary>
public class DirectionChange : ConditionValue {
    public string prevType = string.Empty;

    public DirectionChange(int slotIdx, int nCnt, TEAM ownTeam) {
        this.slotIdx = slotIdx;
        cnt = nCnt;
        done = -1.0f;
        this.ownTeam = ownTeam;
    }

    public override void Exert(params object[] parms) {
        string typeParam = (string)parms[0];
        if (typeParam != prevType) {
            done = done + 1;
            prevType = typeParam;
            isDirty = true;
        }
    }
}

/// <summary>
/// Reverses the base test: valid while done, which starts at 100, is below cnt; the base Exert sets
/// done from parms[1] when the team type matches.
/// </summary>
public class ConditionHealth : ConditionValue {
    public ConditionHealth(int slotIdx, string teamType, int nHealthPoint, TEAM ownTeam) {
        this.slotIdx = slotIdx;
        this.ownTeam = ownTeam;
        cnt = nHealthPoint;
        init_done = 100.0f;
        done = init_done;
        type = teamType;
    }

    public override bool IsValid() {
        return done < cnt;
    }
}

public class ConditionSkillCount: ConditionValue {

    public readonly string skillTypeAll = "all";
    public readonly string skillTypeLeader = "leaderSkill";

    public ConditionSkillCount(int slotIdx, string skillType, int skillCount, TEAM ownTeam)  {
        this.slotIdx = slotIdx;
        type = skillType;
        cnt = skillCount;
        this.ownTeam = ownTeam;
    }
    public override void Exert(params object[] parms) {
        string skillType = (string)parms[0];
        // A type of "all" counts every skill event; "leaderSkill" and any other type count only
        // events whose name is exactly that type.
        if (type.Equals(skillTypeAll)) {
            skillType = skillTypeAll;
        } else if (type.Equals(skillTypeLeader) && skillTypeLeader.Equals(skillType)) {
            skillType = skillTypeLeader;
        }

        if (type.Equals(skillType)) {
            done = done + 1;
            isDirty = true;
        }
    }
}

public class ConditionJudgeCount : ConditionValue {
    public bool under;
    public string judgeTypeAll = "stroke";

    public ConditionJudgeCount(int slotIdx, string judgeType, int judgeCount, TEAM ownTeam, bool under = false)  {
        this.slotIdx = slotIdx;
        type = judgeType;
        cnt = judgeCount;
        this.ownTeam = ownTeam;
        this.under = under;
    }

    public override void Exert(params object[] parms) {
        string judgeType = (string)parms[0];
        // In under mode, both strings are parsed as JUDGEMENT values, ignoring case, and an event
        // counts when its value is at or below the target and above the zero value; Enum.Parse
        // throws for a name that is not a member. A type of "stroke" counts nothing in under mode
        // and every event otherwise.
        if (under) {
            if (!type.Equals(judgeTypeAll)) {
                var o1 = (JUDGEMENT)Enum.Parse(typeof(JUDGEMENT), judgeType, true);
                var o2 = (JUDGEMENT)Enum.Parse(typeof(JUDGEMENT), type, true);
                if (o1 <= o2 && o1 > 0) {
                    done = done + 1;
                    isDirty = true;
                }
            }
        } else {
            if (type.Equals(judgeTypeAll)) {
                judgeType = judgeTypeAll;
            }

            if (type.Equals(judgeType)) {
                done = done + 1;
                isDirty = true;
            }
        }
    }
}

public class ConditionCharacter : ConditionValue {
    public string charId;
    public string _charId = string.Empty;
    public ConditionCharacter(int slotIdx, string charId, TEAM ownTeam) {
        this.slotIdx = slotIdx;
        this.charId = charId;
        this.ownTeam = ownTeam;
    }

    public override void Exert(params object[] parms) {
        string idParam = (string)parms[0];
        // Latches the matching id; a later event that doesn't match leaves _charId alone, so once
        // valid it stays valid. isDirty is raised only on the first event, through bOnce.
        if (charId.Equals(idParam)) {
            _charId = idParam;
        }
        if (bOnce) {
            isDirty = true;
            bOnce = false;
        }
    }

    public override bool IsValid() {
        return charId.Equals(_charId);
    }

    public override string GetDesc(int index) {
        if (index == 0) {
            return charId;
        }
        return string.Empty;
    }
}

public class ConditionElement : ConditionValue {
    public string elementId;
    public string _elementId;
    public ConditionElement(int slotIdx, string elementId, TEAM ownTeam) {
        this.slotIdx = slotIdx;
        this.elementId = elementId;
        this.ownTeam = ownTeam;
    }

    public override void Exert(params object[] parms) {
        string idParam = (string)parms[0];
        // Overwritten on every event and lowercased, so validity follows the latest element, and
        // elementId must be lowercase to match.
        _elementId = idParam.ToLower();
        if( bOnce ) {
            isDirty = true;
            bOnce = false;
        }
    }

    public override bool IsValid() {
        return elementId.Equals(_elementId);
    }

    public override string GetDesc(int index) {
        if (index == 0) {
            return elementId;
        }
        return string.Empty;
    }
}

public class ConditionAddScore : ConditionValue {
    /// <summary>
    /// Uses the base Exert and IsValid: an event whose first parameter equals the team string sets
    /// done to its value, and the condition is valid once done reaches addScore.
    /// </summary>
    public ConditionAddScore(int slotIdx, string team, int addScore, bool show_desc, TEAM ownTeam) {
        this.slotIdx = slotIdx;
        cnt = addScore;
        type = team;
        this.show_desc = show_desc;
        this.ownTeam = ownTeam;
    }
}
