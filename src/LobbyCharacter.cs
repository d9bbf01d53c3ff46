/*
 * Lobby version of the character model. Create reuses a pooled object or makes a new one. The
 * level-up and class-up states play a one-shot clip, switch to IDLE once it passes 85% and report
 * through stateFinish. The costume override always loads lobby resources. InitInfo fills level,
 * slot and equipment either from a summary packet or from a deck entry looked up in the local
 * player's character list.
 */
using UnityEngine;
using System.Collections;

public class LobbyCharacter : CharacterBase
{
	// Use this for initialization
	public override void Start()
	{
		base.Start();
	}

	public static LobbyCharacter Create(Transform pParent, string charID)
	{
		GameObject obj = ResourceManager.instance.FindObjFromPool( charID );
		
		if (null == obj)
		{
			// With no pooled object, a new GameObject named charID is created with a
			// LobbyCharacter attached.
			obj = new GameObject(charID, typeof(LobbyCharacter));
		}
		else
		{
			obj.SetActive(true);
		}
		
		obj.transform.parent = pParent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;

		LobbyCharacter controller = obj.GetComponent<LobbyCharacter>();
		
		return controller;
	}
	
	public IEnumerator STATE_LEVEL_UP()
	{
		PlayAnim(new PlayAnimParam[]{new PlayAnimParam("level_up", WrapMode.Default, true, true, 0.5f)});
		
		while( state == STATE.LEVEL_UP )
		{
			// Checked once per frame. SetState(IDLE) runs before the callback, so a listener
			// already sees the IDLE state.
			if( AnimUtil.GetPosition( anim, char_Id + "_level_up", true ) > 0.85f )
			{
				SetState(STATE.IDLE);
				if( null != stateFinish )
				{
					stateFinish(STATE.LEVEL_UP);
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	public IEnumerator STATE_CLASS_UP()
	{
		PlayAnim(new PlayAnimParam[]{new PlayAnimParam("class_up", WrapMode.Default, true, true, 0.5f)});
		
		while( state == STATE.CLASS_UP )
		{
			if( AnimUtil.GetPosition( anim, char_Id + "_class_up", true ) > 0.85f )
			{
				SetState(STATE.IDLE);
				if( null != stateFinish )
				{
					stateFinish(STATE.CLASS_UP);
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}

	public IEnumerator STATE_IDLE()
	{
		PlayAnim(new PlayAnimParam[]{new PlayAnimParam("menu_idle", WrapMode.Loop, true, true, 0.5f)});
		while( state == STATE.IDLE )
		{
			yield return new WaitForEndOfFrame();
		}
	}

	public void LevelUp()
	{
		SetState(STATE.LEVEL_UP);
	}
	
	public void ClassUp()
	{
		SetState(STATE.CLASS_UP);
	}
	
	public override void SetCostume(string pCharacterID, string costumeHead_id, string costumeBody_id, bool isLobby)
	{
		// The isLobby argument is ignored; lobby resources are always used.
		base.SetCostume(pCharacterID, costumeHead_id, costumeBody_id, true);
	}

	public void InitInfo(Network.Packet.CharacterInfo_Summary pCharInfo)
	{
		level = pCharInfo.level;
		slot = pCharInfo.slot;

		SetCostume(pCharInfo.char_id, pCharInfo.head_costume_id, pCharInfo.body_costume_id, true);
		SetRacket(pCharInfo.racket_id);
		SetAcc_01(pCharInfo.acc_id_01);
		SetAcc_02(pCharInfo.acc_id_02);
	}
	
	public void InitInfo(Network.Packet.DeckChar p_CharInfo)
	{
		// Looks up the full summary by char_id. If the deck entry is not found nothing changes,
		// and accessories are never set on this path.
		Network.Packet.CharacterInfo_Summary chInfo
			= GameInstance.instance.myInfo.my_characters.Find(x => x.char_id.Equals(p_CharInfo.char_id));

		if (null != chInfo)
		{
			level = chInfo.level;
			slot = chInfo.slot;

			SetCostume(chInfo.char_id, chInfo.head_costume_id, chInfo.body_costume_id, true);
			SetRacket(chInfo.racket_id);
		}
	}
}
