/*
 * Shows a pet model that is built from resource prefabs and driven by a state machine over STATE.
 * SetCostume destroys the current children, loads a root prefab and a costume mesh under it, and
 * rebinds the mesh's bones by name using the costume's SKinInfo. The character, mesh and anim
 * properties look the model up again on each access, so they reflect whatever SetCostume last
 * built. Each STATE_ coroutine plays one clip through PlayAnim and then polls once per frame while
 * state is unchanged. The one-shot states return to INGAME_IDLE by themselves when the clip stops
 * playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PetCharacter : FSMBase<PetCharacter.STATE> {

    public enum STATE
    {
        DEFAULT = 0,

        OUTGAME_IDLE,
        LEVEL_UP,
        CLASS_UP,

        INGAME_IDLE = 10,
        ENTRANCE,
        CHEERING,
        BUFFON,
        GETPOINT,
        LOSEPOINT,
        VICTORY,

    }

    /// <summary>
    /// Besides choosing the costume, the first two underscore-separated parts of this id form every
    /// animation clip name.
    /// </summary>
    [HideInInspector]
    public string char_Id;

    List<PlayAnimParam> tempAnimations;

	public PetCharacter() {
	}

    // char mesh
    protected SkinnedMeshRenderer mesh { get { return character.Find("mesh").GetComponent<SkinnedMeshRenderer>(); } }
    /// <summary>
    /// GetComponent is called on each access, which builds character first.
    /// </summary>
    public Animation anim { get { return character.GetComponent<Animation>(); } }                   // animation controller

    /// <summary>
    /// If there is no "character" child yet, this loads the "pet_monkey_01" costume and searches
    /// again, so reading it never finds an empty pet.
    /// </summary>
    public Transform character
    {
        get
        {
            Transform tf = transform.Find("character");

            if (tf == null)
            {
                SetCostume("pet_monkey_01");
                tf = transform.Find("character");
            }

            return tf;
        }
    }

    /// <summary>
    /// Adds a new "Pet" object with this component under pParent, placed at the parent's origin
    /// with no local rotation.
    /// </summary>
    public static PetCharacter Create(Transform pParent)
    {
        GameObject pet = new GameObject("Pet", new System.Type[] { typeof(PetCharacter) });

        pet.transform.parent = pParent;
        pet.transform.localPosition = Vector3.zero;
        pet.transform.localRotation = Quaternion.identity;

        return pet.GetComponent<PetCharacter>();
    }

    
    public override void Start()
    {
        // Builds the model only when nothing has been built yet and an id is set.
        if (transform.childCount == 0 && char_Id.Length > 0)
        {
            SetCostume();
        }
    }

    #region 의상 교체
    public void SetCostume()
    {    
        SetCostume(char_Id);
    }

    /// <summary>
    /// Replaces the whole model: the old children go, a new root named "character" is added, and
    /// the costume mesh named "mesh" is placed under it.
    /// </summary>
    public void SetCostume(string pCharacterID)
    {
        char_Id = pCharacterID;
        // 기존 소스 지워지
        int count = transform.childCount;
        // Counts down so removing a child does not shift the children still to be removed.
        // DestroyImmediate is needed because the GetChild(0) calls below must find the new root,
        // not a child whose removal is still pending.
        for (int i = transform.childCount; i > 0; --i)
        {
            DestroyImmediate(transform.GetChild(i - 1).gameObject);
        }

        // 새로운 소스 로드
        GameObject character = Instantiate(ResHelper.GetPetRoot(char_Id), transform);
        character.name = "character";

        // The costume is parented to the new root, the only child left at this point.
        GameObject costume = Instantiate(ResHelper.GetPetCostume(char_Id), transform.GetChild(0));
        costume.name = "mesh";

        SKinInfo skinInfo = costume.GetComponent<SKinInfo>();

        // ROOT 찾기
        Transform skin_root = transform.GetChild(0).Find("b_root");
        // Bone roots are named with three possible capitalisations; they are tried in this order.
        if (skin_root == null)
            skin_root = transform.GetChild(0).Find("b_Root");
        if (skin_root == null)
            skin_root = transform.GetChild(0).Find("B_root");

        // Includes inactive bones, so hidden bones can still be bound.
        Transform[] allBones = skin_root.GetComponentsInChildren<Transform>(true);
        Transform[] newBones = new Transform[skinInfo.BoneNames.Length];
        for (int i = 0; i < skinInfo.BoneNames.Length; ++i)
        {
            // Each mesh bone slot gets the transform whose name matches that index in BoneNames; a
            // name with no match leaves null in the slot.
            newBones[i] = System.Array.Find(allBones, c => c.name == skinInfo.BoneNames[i]);
        }

        // The root bone is looked up as a direct child of the skeleton root.
        mesh.rootBone = skin_root.Find(skinInfo.RootboneName);
        mesh.bones = newBones;
    }
    #endregion

    public void PlayAnim(PlayAnimParam[] pAniParam)
    {
        string logMessage = string.Empty;

        // Each parameter plays one clip, in array order. With char_Id "pet_monkey_01" and aniName
        // "idle" the clip is "pet_monkey_ani_idle".
        for (int i = 0; i < pAniParam.Length; i++)
        {
            string[] characterId = char_Id.Split('_');
            string animation = characterId[0] + "_" + characterId[1] + "_ani_" + pAniParam[i].aniName;

            // Clips the Animation component does not have are skipped.
            if (anim[animation] != null)
            {
                anim[animation].wrapMode = pAniParam[i].warpMode;

                // Forced clips crossfade in at once; others are queued to start after the current
                // clip, with fLength as the fade time.
                if (pAniParam[i].isForcePlay)
                {
                    anim.CrossFade(animation, pAniParam[i].fLength);
                }
                else
                {
                    anim.CrossFadeQueued(animation, pAniParam[i].fLength);
                }
            }

            logMessage += "/" + animation;
        }
    }

	#region STATE

    public override IEnumerator STATE_DEFAULT()
	{
        while (state == STATE.DEFAULT)
        {
            yield return new WaitForEndOfFrame();
            
        }
	}

    #region OUTGAME_IDLE
    IEnumerator STATE_OUTGAME_IDLE()
    {
        PlayAnim(new PlayAnimParam[] { new PlayAnimParam("menuidle", WrapMode.Loop, true) });

        while (state == STATE.OUTGAME_IDLE)
        {
            yield return new WaitForEndOfFrame();
        }

    }
    #endregion

    #region LEVEL_UP
    IEnumerator STATE_LEVEL_UP()
    {
        PlayAnim(new PlayAnimParam[] { new PlayAnimParam("levelup", WrapMode.Loop, true) }); ;

        while (state == STATE.LEVEL_UP)
        {
            yield return new WaitForEndOfFrame();
        }

    }
    #endregion

    #region CLASS_UP
    IEnumerator STATE_CLASS_UP()
    {
        PlayAnim(new PlayAnimParam[] { new PlayAnimParam("classup", WrapMode.Loop, true) });

        while (state == STATE.CLASS_UP)
        {
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion

    #region ENTRANCE
    IEnumerator STATE_ENTRANCE()
    {
		// Once is used so that isPlaying turns false when the clip ends, which ends this state
		// below.
		PlayAnim(new PlayAnimParam[]{ new PlayAnimParam("entrance", WrapMode.Once, true) });

        while (state == STATE.ENTRANCE)
        {
            yield return new WaitForEndOfFrame();

			// The check runs after the frame wait, so the clip has at least one frame to begin.
			if(anim.isPlaying == false)
			{
				SetState(STATE.INGAME_IDLE);
			}
        }
    }
    #endregion

    #region INGAME_IDLE
    IEnumerator STATE_INGAME_IDLE()
    {
        PlayAnim(new PlayAnimParam[]{ new PlayAnimParam("idle", WrapMode.Loop, true) });

        while (state == STATE.INGAME_IDLE)
        {
            yield return new WaitForEndOfFrame();
        }

    }
    #endregion

    #region CHEERING
    IEnumerator STATE_CHEERING()
    {
        // Unity's integer Range excludes the upper bound, giving 1 to 3, so the clip is one of
        // "cheering_01" to "cheering_03".
        int randomCheering = Random.Range(1, 4);

        PlayAnim(new PlayAnimParam[]{ new PlayAnimParam(string.Format("cheering_{0:00}", randomCheering), WrapMode.Once, true) });

        while (state == STATE.CHEERING)
        {
            yield return new WaitForEndOfFrame();

			if(anim.isPlaying == false)
			{
				SetState(STATE.INGAME_IDLE);
			}
        }

    }
    #endregion

    #region BUFFON
    IEnumerator STATE_BUFFON()
    {
        PlayAnim(new PlayAnimParam[]{ new PlayAnimParam("buffon", WrapMode.Loop, true) });

        while (state == STATE.BUFFON)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    #endregion

    #region GETPOINT
    IEnumerator STATE_GETPOINT()
    {
        PlayAnim(new PlayAnimParam[]{ new PlayAnimParam("getpoint", WrapMode.Once, true) });

        while (state == STATE.GETPOINT)
        {
            yield return new WaitForEndOfFrame();

			if(anim.isPlaying == false)
			{
				SetState(STATE.INGAME_IDLE);
			}
        }

    }
    #endregion

    #region LOSEPOINT
    IEnumerator STATE_LOSEPOINT()
    {
        PlayAnim(new PlayAnimParam[]{ new PlayAnimParam("losepoint", WrapMode.Once, true) });

        while (state == STATE.LOSEPOINT)
        {
            yield return new WaitForEndOfFrame();

			if(anim.isPlaying == false)
			{
				SetState(STATE.INGAME_IDLE);
			}
        }

    }
    #endregion

    #region VICTORY
    IEnumerator STATE_VICTORY()
	{
        PlayAnim(new PlayAnimParam[]{new PlayAnimParam("victory", WrapMode.Once, true) });

		while (state == STATE.VICTORY)
		{
			yield return new WaitForEndOfFrame ();

			if (anim.isPlaying == false)
			{
				SetState (STATE.INGAME_IDLE);
			}
		}
	}
    #endregion

	#endregion
}
