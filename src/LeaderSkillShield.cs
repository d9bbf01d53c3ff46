/*
 * Base for a leader skill shield mini-game whose start, run and end states live in an EAFSMMaker
 * updated every LateUpdate. RunAction shows the object, keeps the completion callback and clears
 * the state machine; SetResult records the outcome and moves to end. GameResult hides the object
 * and hands the outcome to the callback, while the pointer handlers and hooks are empty virtuals
 * for subclasses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class LeaderSkillShield : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IScrollHandler
{
    [HideInInspector]
    public leaderSkillShieldType type;
    // 목표 카운트
    public int targetGoalCount;
    // 목표 추가량
    public int targetGoalAddCount;

    [HideInInspector]
    public float leaderSkillLimitTime;
    [HideInInspector]
    public int leaderSkillDefenceSuccessCount;

    protected float leaderSkilltouchTime;
    protected int leaderSkillApplyCount;

    protected Action<bool> afterAction;

    protected EAFSMMaker fsmmaker = new EAFSMMaker();
    public enum State
    {
        start, run, end
    }

    bool result;

    public virtual void Init()
    {
        
    }

    public virtual void RunAction(Action<bool> afterAction)
    {
        gameObject.SetActive(true);

        this.afterAction = afterAction;
        fsmmaker.Clear();
    }

    protected virtual void GameStart()
    {
        // Start time for the time-out check in TransitionEndTimeAttack.
        leaderSkilltouchTime = Time.time;
        leaderSkillApplyCount = 0;

        result = false;
    }

    protected virtual void GameResult()
    {
        // Hiding before the callback lets the callback start this shield again through RunAction
        // without being switched off afterward.
        gameObject.SetActive(false);
        
        if (afterAction != null) {
            afterAction(result);
        }
    }

    protected void TransitionEndTimeAttack()
    {
        // 게임중이 아닐때(State.start)
        if(fsmmaker.GetCurrentState<State>() == State.start)
        {
            return;
        }

        if (leaderSkillLimitTime <= 0) {
            return;
        }

        // Example: started at 10.0 s with a 3 s limit, at 13.2 s the delta is 3.2 > 3, so the
        // shield fails.
        var timedelta = Time.time - leaderSkilltouchTime;
        if (timedelta > leaderSkillLimitTime) {
            SetResult(false);
        }
    }

    protected void SetResult(bool result)
    {
        this.result = result;
        fsmmaker.TransitionFSMCommand(State.end);
    }

    public void LateUpdate()
    {
        fsmmaker.Update();
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        
    }

    public virtual void OnScroll(PointerEventData eventData)
    {
        
    }
}
