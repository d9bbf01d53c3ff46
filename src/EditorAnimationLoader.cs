/*
 * Loads animation clips from Resources prefabs into this object's Animation component. At start it
 * adds every listed name, one per frame, and on request it adds a single clip and then plays it on
 * the parent Character. Added names are tracked so that no clip is added twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
[RequireComponent(typeof(PlayerCharacter_AnimHandler))]
public class EditorAnimationLoader : MonoBehaviour {

	public int cntTargetAnimation;
	public string[] aniName2Load;
	public string aniPath;

    Animation _aniTarget;
	Character _owner;
	List<string> _addedAnimations = new List<string>();

    void Start()
    {
        _aniTarget = GetComponent<Animation>();
        StartCoroutine(AddAnimation());
    }

    // Update is called once per frame
    void Update()
    {

    }

	IEnumerator AddAnimation()
	{
		int _idx =0;
		// The index check below also ends the loop, since names that fail to load or repeat in the
		// list never raise the count to the array length.
		while(_addedAnimations.Count!=aniName2Load.Length)
		{
			string _loadAni = aniName2Load[_idx];
			//add
			if(_addedAnimations.Any(x => x==_loadAni )!=true)
			{
				AddAni(_loadAni);
				//wait
				yield return new WaitForEndOfFrame() ;
			}
			
			_idx++;
			if(aniName2Load.Length ==_idx)
				break;
			
		}
		print("#editor# 모든 애니메이션을 로딩했습니다.");
    }


	public void AddAnimationImmediately(string aniName,PlayAnimParam[] param)
	{
		print("#editor# AddAnimationImmediately=>"+aniName);
		StartCoroutine(CoroutineAddImmediately(aniName,param));
	}
	IEnumerator CoroutineAddImmediately(string aniName,PlayAnimParam[] param)
	{
		if(_addedAnimations.Any(x => x==aniName )!=true)
		{
			AddAni(aniName);
			//wait
			yield return new WaitForEndOfFrame() ;
		}
		if(null == _owner)
		{
			_owner = GetComponentInParent<Character>() ;
		}
		_owner.PlayAnim(param);


	}

	void AddAni(string aniName)
	{
		// A missing prefab, or one without an Animation, adds nothing and is not recorded, so a
		// later request retries it.
		GameObject loadOb = Resources.Load(aniPath+"/"+ aniName) as GameObject;
		if(null !=loadOb)
		{
			Animation _ani = loadOb.GetComponent<Animation>();
			if(null != _ani)
			{
				_aniTarget.AddClip(_ani.clip , aniName);
				_addedAnimations.Add(aniName);
			}	
		}
	}
}
