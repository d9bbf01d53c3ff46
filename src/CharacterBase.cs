/*
 * Builds a skinned character model under this object and plays its animations. SetCharacter
 * creates a child named "character" with an empty "mesh" group. SetHead and SetBody load costume
 * renderers from data, attach them under "mesh" and rebind them to the skeleton under "b_Root".
 * The racket is a child of the "Dummy027" prop bone, named "Racket (id)" so that it can be found
 * and replaced later. The stored id fields act as a cache, so each setter does nothing when the id
 * is unchanged. Each STATE_ method plays a clip whose name is built from char_Id, then waits frame
 * by frame until the base class's state changes.
 */
using UnityEngine;
using System.Collections;

public class CharacterBase : FSMBase<CharacterBase.STATE>
{
	/// <summary>
	/// The numbers are explicit and grouped with gaps (0-3, 10-13, 20-25, and -1 for NONE), so
	/// adding a member does not shift the others.
	/// </summary>
	public enum STATE
	{
		DEFAULT = 0,
		IDLE = 1,
		LEVEL_UP = 2,
		CLASS_UP = 3,
		ENTRANCE = 10,
		SUCCESS = 11,
		FAIL = 12,
		VICTORY = 13,
		SERVE = 20,
		ATTACK_READY = 21,
		ATTACK = 22,
		DEFENCE = 23,
		SERVE_IDLE = 24,
		RESPONSE_IDLE = 25,
		NONE = -1
	}
	
	public delegate void OnStateFinish(STATE state);
	
	public ClientPlayer owner;

	public string char_Id;				// 캐릭터 ID
	public string costume_head_Id;		// 헤드 코스튬 ID
	public string costume_body_Id;		// 바디 코스튬 ID
	public string racket_id;		    // 라켓 ID
	public string acc_id_01;				// 악세사리1 ID
	public string acc_id_02;				// 악세사리2 ID
	public int level;
	public int slot;

	public SYNASTRY synastry;

	public Transform head_transform;
	protected Vector3 head_scale;
	protected Transform racket_transform;
	protected Vector3 racket_scale;

	protected string aniName = null;

	/// <summary>
	/// Searches for "&lt;char_Id&gt;_body" under the mesh group on every access. It returns null
	/// when no body part is attached, but it needs the "mesh" child to exist.
	/// </summary>
	protected SkinnedMeshRenderer mesh_body
	{
		get
		{
			string name = char_Id + "_body";
			Transform _transform = mesh_instance.Find(name);
			return null != _transform ? _transform.GetComponent<SkinnedMeshRenderer>() : null;
		}
	}
	
	protected SkinnedMeshRenderer mesh_head
	{
		get
		{
			string name = char_Id + "_head";
			Transform _transform = mesh_instance.Find(name);
			return null != _transform ? _transform.GetComponent<SkinnedMeshRenderer>() : null;
		}
	}

	public Animation anim
	{
		get { return character.GetComponent<Animation>(); }
	}
	
	/// <summary>
	/// Caches the "character" child. Unity's bool test on a destroyed object is false, so after
	/// SetCharacter destroys and recreates the child, the next access finds the new one.
	/// </summary>
	private Transform _character = null;
	public Transform character
	{
		get 
		{
			if( !_character )
			{
				_character = transform.Find( "character" );
			}
			return _character;
		}
	}
		
	protected Transform mesh_instance
	{
		get { return character.Find( "mesh" ); }
	}
	
	public OnStateFinish stateFinish;
	public Animation face_anim;

	// Use this for initialization
	public override void Start () 
	{
		base.Start();

		// Paths are taken from GetChild(0). After SetCharacter clears every child, the
		// instantiated "character" root is that first child.
		head_transform = transform.GetChild(0).Find( "b_Root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 Head" );
		head_scale = new Vector3(1, 1, 1);
		
		racket_transform = transform.GetChild(0).Find("b_Root/Bip001/Bip001 Prop1/Dummy027");
		racket_scale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Clearing char_Id makes SetCharacter rebuild the model. SetCharacter then nulls the costume
	/// ids, but the old ids were already passed as arguments, so SetHead and SetBody apply them
	/// again.
	/// </summary>
	public void SetCostume()
	{
		string id = char_Id;
		char_Id = null;
		SetCostume(id, costume_head_Id, costume_body_Id, true);
	}
	
	public virtual void SetCostume(string pCharacterID, string costumeHead_id, string costumeBody_id, bool isLobby)
	{
		SetCharacter(pCharacterID, isLobby);
		SetHead(costumeHead_id);
		SetBody(costumeBody_id);
	}
	
	/// <summary>
	/// Does nothing when the id matches. Otherwise it resets the costume and racket ids so that
	/// later SetHead, SetBody and SetRacket calls are not skipped. This matters because destroying
	/// the children also removes the racket.
	/// </summary>
	public virtual void SetCharacter(string pCharacterID, bool isLobby)
	{
		if (char_Id != pCharacterID)
		{
			int nCount = transform.childCount;
			char_Id = pCharacterID;
			costume_head_Id = null;
			costume_body_Id = null;
			racket_id = null;
			// remove child objs
			for (int i = transform.childCount; i>0; i--)
			{
				DestroyImmediate(transform.GetChild(i-1).gameObject);
			}

			GameObject character = Object.Instantiate(ResHelper.GetCharacterRoot(char_Id, isLobby), transform);
			character.name = "character";
			
			//remove some object which have old character data
			Transform t = this.character.Find("mesh");
			if( null != t )
			{
				DestroyImmediate( t.gameObject );
			}
			
			GameObject mesh = GameUtil.AddChild(character, "mesh");
			if (null != mesh)
			{
				t = mesh.transform;
			}
		}
	}
	
	private void SetHead(string pCostumeHead_id)
	{
		// 코스튬 가지고와서
		Data_CostumeInfo CostumeInfo = DataManager.Instance.GetData<Data_CostumeInfo>(pCostumeHead_id);
		// Skipped when the id has no costume data or is already applied, so a null or unknown id
		// leaves the current head in place.
		if (CostumeInfo != null 
		    && costume_head_Id != pCostumeHead_id)
		{
			// new model
			SkinnedMeshRenderer body = Resources.Load<SkinnedMeshRenderer>(CostumeInfo.res_head_model);
			
			/////// Set Parts
			SetHead(body);
			/////// Set Parts End
			
			costume_head_Id = pCostumeHead_id;
		}
	}
	
	/// <summary>
	/// Replaces the existing "&lt;char_Id&gt;_head" child with the new part. The part's Animation
	/// is kept as face_anim for faceAnimation.
	/// </summary>
	public virtual void SetHead(SkinnedMeshRenderer head)
	{
		if (null != mesh_instance)
		{
			string name = char_Id + "_head";
			Transform t = mesh_instance.Find(name);
			if (null != t)
			{
				DestroyImmediate(t.gameObject);
			}
			
			GameObject go = SetBone(head); // regen child
			go.name = name;
			
			face_anim = go.GetComponent<Animation>();
		}
	}
	
	private void SetBody(string pCostumeBody_id)
	{
		Data_CostumeInfo CostumeInfo = DataManager.Instance.GetData<Data_CostumeInfo>(pCostumeBody_id);
		if (CostumeInfo != null 
		    && costume_body_Id != pCostumeBody_id)
		{
			// new model
			SkinnedMeshRenderer body = Resources.Load<SkinnedMeshRenderer>(CostumeInfo.res_body_model);
			
			/////// Set Parts
			SetBody(body);
			/////// Set Parts End
			
			costume_body_Id = pCostumeBody_id;
		}
	}
	
	public virtual void SetBody(SkinnedMeshRenderer body)
	{
		if (null != mesh_instance)
		{
			string name = char_Id + "_body";
			Transform t = mesh_instance.Find(name);
			if (null != t)
			{
				DestroyImmediate(t.gameObject);
			} // set Body Model
			
			GameObject go = SetBone(body); // regen child
			go.name = name;
		}
	}
	
	/// <summary>
	/// On each Impact event from the face object's Sfx, the clip jumps back to position 0. The clip
	/// is then rewound and played forward. Each call replaces the previous callback.
	/// </summary>
	public void faceAnimation( string clipName="" )
	{
		if( null != face_anim )
		{
			Sfx sfx = face_anim.gameObject.GetComponent<Sfx>();
			sfx.eventCallback = delegate(Sfx arg1, SfxEventType arg2, string arg3)
			{
				if (arg2 == SfxEventType.Impact)
				{
					AnimUtil.SetPosition01(face_anim, clipName, 0);
				}
			};
			AnimUtil.SetPositionToBegin(face_anim, true);
			AnimUtil.PlayAnimForward(face_anim, clipName, 1, true, false);
		}
	}
	
	/// <summary>
	/// Clones the part under "mesh" and rebinds its renderer to this skeleton. For each name in
	/// SKinInfo.BoneNames it finds the matching transform among all descendants of "b_Root",
	/// inactive ones included. The order is kept so that the bone indices in the mesh weights still
	/// match. A name that is not found leaves a null entry. Without SKinInfo the clone keeps its
	/// prefab bones.
	/// </summary>
	private GameObject SetBone(SkinnedMeshRenderer parts_basic)
	{
		GameObject go = GameUtil.AddChild(mesh_instance.gameObject,parts_basic.gameObject);
		if (null != go)
		{
			go.SetActive(true);
			SkinnedMeshRenderer body = go.GetComponent<SkinnedMeshRenderer>();
			if (null != body)
			{
				SKinInfo info = body.GetComponent<SKinInfo>();
				
				Transform pelvis = transform.GetChild(0).Find( "b_Root" );
				Transform[] allBones = pelvis.GetComponentsInChildren<Transform>(true);
				if (null != info)
				{
					Transform[] boneTrans = new Transform[info.BoneNames.Length];
					for (int i =0; i< info.BoneNames.Length; i++)
					{
						boneTrans[i] = System.Array.Find(allBones, c => c.name == info.BoneNames[i]);
					}	
					body.rootBone = pelvis.Find(info.RootboneName);
					body.bones = boneTrans;
				}
			}
		}
		
		return go;
	}
	
	/// <summary>
	/// Only the id is stored; no model changes.
	/// </summary>
	public void SetAcc_01(string pAccID_01)
	{
		if (acc_id_01 != pAccID_01)
		{
			acc_id_01 = pAccID_01;
		}
	}
	
	public void SetAcc_02(string pAccID_02)
	{
		if (acc_id_02 != pAccID_02)
		{
			acc_id_02 = pAccID_02;
		}
	}

	/// <summary>
	/// Clearing racket_id forces SetRacket to re-instantiate the stored racket.
	/// </summary>
	public void SetRacket()
	{
		string id = racket_id;
		racket_id = null;
		SetRacket(id);
	}

	public void SetRacket(string pRacketID)
	{
		if (racket_id != pRacketID)
		{
			racket_id = pRacketID;
			// Tries "Dummy027" as a direct child first, then the full bone path. Only the first
			// child whose name contains "Racket (" is removed, which matches the naming below.
			Transform t = transform.GetChild(0).Find( "Dummy027" );
			if( null == t )
			{
				t = transform.GetChild(0).Find( "b_Root/Bip001/Bip001 Prop1/Dummy027" );
			}
			for (int i = 0; i < t.childCount; i++)
			{
				if (t.GetChild(i).name.Contains("Racket ("))
				{
					DestroyImmediate(t.GetChild(i).gameObject);
					break;
				}
			}

			GameObject weapon = Instantiate(ResHelper.GetCharacterRacket(racket_id), t);
			weapon.name = string.Format("Racket ({0})", racket_id);
			weapon.transform.parent = t;
			weapon.transform.localPosition = Vector3.zero;
			weapon.transform.localRotation = Quaternion.identity;
		}
	}

	public void UnsetRacket()
	{
		racket_id = null;
		Transform t = transform.GetChild(0).Find( "Dummy027" );
		if( null == t )
		{
			t = transform.GetChild(0).Find( "b_Root/Bip001/Bip001 Prop1/Dummy027" );
		}
		int numChild = t.childCount;
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).name.Contains("Racket ("))
			{
				DestroyImmediate(t.GetChild(i).gameObject);
				break;
			}
		}
	}

	public float GetNormalizedPlayPosition()
	{
		// Uses the last clip name set by PlayAnim; aniName stays null until PlayAnim has run.
		return anim[aniName].normalizedTime;
	}

	public void SetNormalizedPlayPosition(float normalizedPos)
	{
		anim[aniName].normalizedTime = normalizedPos;
	}

	/// <summary>
	/// Each entry becomes "&lt;char_Id&gt;_&lt;aniName&gt;", for example "c01" and "menu_idle" give
	/// "c01_menu_idle". Clips the Animation lacks are skipped. isForcePlay cross-fades at once,
	/// isCrossFade queues a cross-fade, and otherwise the clip is queued; fLength is the fade time.
	/// aniName ends as the last entry's name even if that clip was missing.
	/// </summary>
	public void PlayAnim(params PlayAnimParam[] pAniParam)
	{
		string str = string.Empty;

		for (int i = 0; i < pAniParam.Length; i ++)
		{
			aniName = char_Id + "_" + pAniParam[i].aniName;
			
			if (null != anim[aniName])
			{
				anim[aniName].wrapMode = pAniParam[i].warpMode;
				
				if(pAniParam[i].isForcePlay) anim.CrossFade(aniName, pAniParam[i].fLength);
				else if(pAniParam[i].isCrossFade) anim.CrossFadeQueued(aniName, pAniParam[i].fLength);
				else anim.PlayQueued(aniName);
			}

			str += "/" + aniName;
		}
	}

	/// <summary>
	/// Starts the looping menu idle with a 0.5 fade, then yields every frame until the state is no
	/// longer IDLE.
	/// </summary>
	public IEnumerator STATE_IDLE()
	{
		PlayAnim(new PlayAnimParam[]{new PlayAnimParam("menu_idle", WrapMode.Loop, true, true, 0.5f)});
		
		while( state == STATE.IDLE )
		{
			yield return new WaitForEndOfFrame();
		}
	}

	public IEnumerator STATE_DEFENCE()
	{
		PlayAnim(new PlayAnimParam[]{new PlayAnimParam("idle_ready", WrapMode.Loop, true, true, 0f)});
		
		while( state == STATE.DEFENCE )
		{
			yield return new WaitForEndOfFrame();
		}
	}

	public void Idle()
	{
		SetState(STATE.IDLE);
	}

	public void Defence()
	{
		SetState(STATE.DEFENCE);
	}
}
