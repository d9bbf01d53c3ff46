/*
 * Holds one passive command's condition and buff, loaded from Data_CmdInfo, and counts down its
 * remaining active turns.
 */
using UnityEngine;

public class PassiveSkill
{
	public CMD_TYPE condition;
	public float condValue;
	public CMD_BUFF_TYPE buffType;
	public float buffValue;
	// 발동 유효 턴
	private int activeTurn;
	private int LIFETIME;

	public string cmd_id;
	public string icon_res;

	public PassiveSkill(string cmd)
	{
		Data_CmdInfo cInfo = DataManager.Instance.GetData<Data_CmdInfo>(cmd);
		// A parse failure is swallowed, so fields set before the failing parse keep their values.
		// A missing record leaves every field at its default.
		try
		{
			if (null != cInfo)
			{
				cmd_id = cInfo.cmd_id;
				condition = (CMD_TYPE)System.Enum.Parse(typeof(CMD_TYPE), cInfo.cond_ctg, true);
				condValue = cInfo.cond_count;
				buffType = (CMD_BUFF_TYPE)System.Enum.Parse(typeof(CMD_BUFF_TYPE), cInfo.buff_ctg, true);
				buffValue = cInfo.buff_value;
				activeTurn = cInfo.active_turn;
				LIFETIME = cInfo.active_turn;
				
				icon_res = cInfo.icon_res;
			}
		}
		catch (System.Exception)
		{}
	}
	
	/// <summary>
	/// -1 means the effect lasts until a score-out. Positive counts drop by one per call and expire
	/// at 0. With active_turn 2, the first call returns false and the second returns true. A
	/// starting value of 0 returns true at once.
	/// </summary>
	public bool ShiftTurn(bool bScoreOut)
	{
		if (bScoreOut && activeTurn == -1)	// 한 턴 종료
		{
			return true;
		}
		
		if (0 < activeTurn)
		{
			activeTurn -= 1;	// 발동 변경
		}

		if (activeTurn == 0)	// 자동으로 종료해야 하는 것들
		{
			return true;
		}
		else
		{
			return false;	
		}	
	}
	
	public void Reset()
	{
		// Restores the turn count read from the data.
		activeTurn = LIFETIME;
	}
}
