/*
 * Stores a state value and, when it changes while playing on an active object, starts the public
 * coroutine named STATE_ plus the state's text.
 */
using UnityEngine;
using System.Collections;

public class FSMBase<T> : MonoBehaviour {

	//현재 상태를 나타내는 변수
	public T state;
  
  public void SetState(T pState)
  {
    // Setting the same state again does nothing, so its coroutine is not restarted.
    if (!state.Equals(pState))
    {
      CharacterBase cb = gameObject.GetComponent<CharacterBase>();
      if (null != cb)
      {
      }

      state = pState;

      if (Application.isPlaying && gameObject.activeInHierarchy)
      {
        string stateMethodName = string.Format("STATE_{0}", state.ToString());
        System.Type typeInfo = GetType();
        // Only public methods are found; a state lacking one changes silently.
        System.Reflection.MethodInfo info = typeInfo.GetMethod(stateMethodName);
        if (null != info)
        {
          StartCoroutine(stateMethodName);
        }
        else
        {
        }
      }
      else
      {
      }
    }
  }
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	


	public virtual IEnumerator STATE_DEFAULT()
  { 
    yield return new WaitForEndOfFrame(); 
  }
  
}
