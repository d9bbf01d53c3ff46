/*
 * Shows a tutorial phase as an ordered array of step objects, one step at a time. Begin reveals
 * the first step. OnResume queues that step's enable-time actions, and OnPause hides it and queues
 * its disable-time actions. OnNext pauses, then moves on only if the step allows it, destroying
 * the phase after the last step. Each action's done flag means it is queued at most once.
 */
using UnityEngine;
using System;

public class GuidePhase : MonoBehaviour
{
    GuideStep currStep;
    public GuideStep[] steps;
    int currIndex;

    /// <summary>
    /// Every step starts hidden, so only Begin or OnNext reveals one.
    /// </summary>
    void Awake()
    {
        ArrayUtil.ForEach(steps, x =>
        {
            x.gameObject.SetActive(false);
        });
    }

    public void Begin()
    {
        if (steps.Length > 0)
        {
            currIndex = 0;
            currStep = steps[currIndex];
            currStep.gameObject.SetActive(true);

            OnResume();
        }
    }

    /// <summary>
    /// Runs the callback at once; the phase itself does not change.
    /// </summary>
    public void RequestComplete(System.Action action = null) {

        if (action != null)
            action();
    }

    public void OnResume()
    {
        if (currStep == null)
            return;

        currStep.gameObject.SetActive(true);

        ArrayUtil.ForEach(currStep.actions, e =>
        {
            if (e.when == GuideActionTime.enable && !e.done)
            {
                GuideManager.DoAction(e.action, e.param, e.sendCallback);
                e.done = true;
            }
        });
    }

    public void OnHide() {

        if (currStep != null) {

            currStep.gameObject.SetActive(false);
        }

    }

    public void OnShow() {

        if (currStep != null) {

            currStep.gameObject.SetActive(true);
        }
    }

    public bool IsHide() {

        if (currStep != null) {

            return !currStep.gameObject.activeSelf;
        }

        return false;
    }

    /// <summary>
    /// If enableNext is false, the step stays hidden and the index stays the same. Destroying the
    /// object ends the phase, which reopens polling in GuideManager.
    /// </summary>
    public void OnNext()
    {
        if (!GuideManager.IsGuideMode()) {
            return;
        }
            

        OnPause();
        if (currStep.enableNext)
        {
            currIndex++;

            if (currIndex < steps.Length)
            {
                currStep = steps[currIndex];
                OnResume();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    public void OnPause()
    {
        if (currStep == null)
            return;

        currStep.gameObject.SetActive(false);

        ArrayUtil.ForEach(currStep.actions, e =>
        {
            if (e.when == GuideActionTime.disable && !e.done)
            {
                GuideManager.DoAction(e.action, e.param, e.sendCallback);
                e.done = true;
            }
        });

    }
}
