/*
 * Base behaviour for popup windows. Subclasses override Awake, Start and Build. Show and Close
 * each start a coroutine that invokes the given callback, if there is one, and then ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    public virtual void Awake()
    {

    }

    public virtual void Start()
    {

    }

    IEnumerator OnEnter(System.Action callback)
    {
        if (callback != null)
            callback();

        yield break;
    }

    IEnumerator OnExit(System.Action callback)
    {
        if (callback != null)
            callback();

        yield break;
    }

    public virtual void Build(PopupData data)
    {

    }
    
    public void Show(System.Action callback)
    {
        // StartCoroutine runs OnEnter up to its first yield, so the callback fires before Show
        // returns.
        StartCoroutine(OnEnter(callback));
    }
    
    public void Close(System.Action callback)
    {
        StartCoroutine(OnExit(callback));
    }
}
