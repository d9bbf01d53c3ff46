using System;
using System.Collections.Generic;

/// <summary>
/// A small state machine keyed by enum values. TransitionFSMCommand only records the next state;
/// the next Update makes it current and runs its enter action (also when it is the state already
/// current, so a state can be entered again). An Update with no transition pending runs the
/// current state's update action. Before the first transition, and after Clear, the current state
/// is default(T), the enum's zero value.
/// </summary>
public class EAFSMMaker
{
    private class StateActions
    {
        public Action onEnter;
        public Action onUpdate;
    }

    private Dictionary<object, StateActions> _states = new Dictionary<object, StateActions>();
    private object _currState;
    private object _nextState;
    private bool _hasNext;

    /// <summary>
    /// Removes all states and any pending transition.
    /// </summary>
    public void Clear()
    {
        _states.Clear();
        _currState = null;
        _nextState = null;
        _hasNext = false;
    }

    /// <summary>
    /// Adds state, or replaces its actions when it was added before.
    /// </summary>
    public void FSMAddState<T>(T state, Action onEnter, Action onUpdate = null)
    {
        StateActions actions = new StateActions();
        actions.onEnter = onEnter;
        actions.onUpdate = onUpdate;
        _states[state] = actions;
    }

    public void TransitionFSMCommand<T>(T state)
    {
        _nextState = state;
        _hasNext = true;
    }

    public T GetCurrentState<T>()
    {
        if (_currState is T)
        {
            return (T)_currState;
        }
        return default(T);
    }

    public void Update()
    {
        StateActions actions;
        if (_hasNext)
        {
            _currState = _nextState;
            _nextState = null;
            _hasNext = false;

            if (_states.TryGetValue(_currState, out actions) && actions.onEnter != null)
            {
                actions.onEnter();
            }
        }
        else if (_currState != null)
        {
            if (_states.TryGetValue(_currState, out actions) && actions.onUpdate != null)
            {
                actions.onUpdate();
            }
        }
    }
}
