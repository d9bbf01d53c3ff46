/*
 * Tabbed UI section base, plus typed wrappers that cast _uiParamBase to TParamType and report
 * TResultType, with UiResult as the default. OnInit wires each tab button's click to
 * OnButtonClick. Clicks, Show and CustomChangeTab end in ChangeTab unless onCustomChangeTab takes
 * over. ChangeTab sends Disable to the old tab's onActive and Enable to the new one, then
 * refreshes which buttons look selected. OnUpdate calls every tab's onUpdate.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class UISectionBaseT<TParamType> : UISectionBaseT<TParamType, UiResult>
    where TParamType : UiParam{}

public class UISectionBaseT<TParamType, TResultType> : UISectionBase
    where TParamType : UiParam
    where TResultType : UiResult
{
    public TParamType _uiParam { get; protected set; }
    /// <summary>
    /// Created on first read through _CreateDefaultResult; the as cast yields null if the stored
    /// result is not a TResultType.
    /// </summary>
    private TResultType _uiResult
    {
        get
        {
            if (_uiResultInternal == null)
            {
                _uiResultInternal = _CreateDefaultResult();
            }

            return _uiResultInternal as TResultType;
        }
        set { _uiResultInternal = value; }
    }

    protected sealed override void _RelayUiParam()
    {
        // _uiParam is null when the base parameter is not a TParamType.
        _uiParam = _uiParamBase as TParamType;
    }

    public sealed override Type GetResultType()
    {
        return typeof(TResultType);
    }
}

public class UISectionBase : UiCtrl
{
    public bool _useColor = true;
    public Color _selectedColor = Color.white;
    public Color _normalColor = Color.gray;

    [Serializable]
    public class TabInfo
    {
        public string title;
        public UICustomButton button;
        public GameObject delimiter;
        public State state;

        public Action<State> onActive;
        public Action<TabInfo> onUpdate;
    }

    /// <summary>
    /// Clear, Setup, SetState and ChangeTab use each entry's button without a null check; only
    /// OnInit checks it.
    /// </summary>
    public TabInfo[] buttons = new TabInfo[7];

    public int _currIdx = -1;

    public enum State { None, Enable, Disable, Lock, Excited}

    public int currIdx { get { return _currIdx; } }

    public System.Action<int> onCustomChangeTab;
    
    protected override void OnInit()
    {
        ArrayUtil.ForEach(buttons, (b) =>
        {
            if(b.button != null)
            {
                // A new event object replaces any existing one, which drops listeners added to the
                // button before OnInit.
                b.button.onCustomClick = new UICustomButton.ButtonCustomClickedEvent();
                b.button.onCustomClick.AddListener(OnButtonClick);
            }
        });
    }

    protected override void OnUpdate()
    {
        ArrayUtil.ForEach(buttons, (b) =>
        {
            if (b.onUpdate != null)
                b.onUpdate(b);
        });
    }

    public void Clear()
    {
        _currIdx = -1;
        // 모두 지운다
        ArrayUtil.ForEach(buttons, (b) =>
        {
            b.title = string.Empty;
            b.state = State.None;
            b.onActive = null;
            b.onUpdate = null;
            // State was just set to None, so every tab's button and delimiter are hidden.
            if (b.state == State.None)
            {
                b.button.gameObject.SetActive(false);
                if (b.delimiter != null)
                    b.delimiter.SetActive(false);
            }
        });
    }

    public bool Setup(int idx, string title, State state, Action<State> onActive, Action<TabInfo> onUpdate = null)
    {
        // Returns false for an index outside the array and leaves every tab unchanged.
        if (idx < 0 || idx >= buttons.Length)
            return false;

        buttons[idx].title = title;
        buttons[idx].state = state;
        buttons[idx].onActive = onActive;
        buttons[idx].onUpdate = onUpdate;

        // button enable
        buttons[idx].button.gameObject.SetActive(true);

        if (buttons[idx].delimiter)
        {
            buttons[idx].delimiter.SetActive(true);
        }

        return true;
    }

    public bool SetState(int idx, State state)
    {
        if (idx < 0 || idx >= buttons.Length)
            return false;

        buttons[idx].state = state;

        UICustomButton button = buttons[idx].button;

        // Only Enable and Excited touch the button; other states leave its selected look as it was
        // until the next ChangeTab.
        if(state == State.Enable || state == State.Excited)
        {
            button.Select();
        }

        return true;
    }

    public bool Show(int idx)
    {
        if (idx < 0 || idx >= buttons.Length)
            return false;

        CustomChangeTab(idx);
        return true;
    }

    private void OnButtonClick()
    {
        int idx = -1;

        for (int i = 0; i < buttons.Length; ++i)
        {
            UICustomButton button = buttons[i].button;
            // The clicked tab is found by matching UICustomButton.current; a click from a button
            // not in the array is ignored.
            if (button == UICustomButton.current)
            {
                idx = i;
                break;
            }
        }

        if (idx == -1)
            return;

        // A locked tab reports Lock to its onActive, and currIdx stays as it was.
        if (buttons[idx].state == State.Lock)
        {
            // 잠김. 클릭 동작 수행하지 않음
            if (buttons[idx].onActive != null)
                buttons[idx].onActive(State.Lock);

            return;
        }

        CustomChangeTab(idx);
    }

    public void CustomChangeTab(int idx)
    {
        // When onCustomChangeTab is set, ChangeTab runs only if that handler calls it.
        if (onCustomChangeTab != null)
            onCustomChangeTab(idx);
        else
            ChangeTab(idx);
    }

    public void ChangeTab(int idx)
    {
        // Example: with currIdx 1 and idx 2, tab 1 gets Disable and tab 2 gets Enable; with idx
        // equal to currIdx, neither callback fires, but the selection refresh below still runs.
        if (currIdx != idx)
        {
            // 서로 다른 인덱스인 경우 action 호출

            if (currIdx >= 0 && currIdx < buttons.Length && buttons[currIdx].onActive != null)
                buttons[currIdx].onActive(State.Disable);

            _currIdx = idx;

            // ChangeTab stores any idx, even one out of range, so the bounds are checked here;
            // such an index leaves every tab deselected except Excited ones.
            if (currIdx >= 0 && currIdx < buttons.Length && buttons[currIdx].onActive != null)
                buttons[currIdx].onActive(State.Enable);
        }

        for (int i = 0; i < buttons.Length; ++i)
        {
            UICustomButton button = buttons[i].button;
            if (i == currIdx)
            {
                // 현재 인덱스인 경우 선택처리
                button.Select();
            }
            else
            {
                // 선택 해제
                button.Select(false);
            }

            // 하이라이트된 경우는 무조건 선택처리
            if (buttons[i].state == State.Excited)
            {
                button.Select();
            }
        }
    }

    public void UpdateCurrentTab()
    {
        // Resends Enable to the current tab without changing currIdx or any button's selection.
        if (currIdx >= 0 && currIdx < buttons.Length && buttons[currIdx].onActive != null)
            buttons[currIdx].onActive(State.Enable);
    }

    public virtual void OnElementSelect(UIElement element) { }

    public virtual void OnInfoClick(UIElement element)
    { 
    }

    public virtual void OnEquipClick(UIElement element)
    {
    }

    public virtual void OnReleaseClick(UIElement element)
    {
    }
}
