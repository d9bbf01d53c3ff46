/*
 * Component for each list container that binds it to a DynamicScrollView and its current data
 * index, which the scroll view assigns through SetScrollView and SetIndex. Pointer and button
 * events received by the item are forwarded to the scroll view.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DynamicScrollViewItem : UIBehaviour, IDynamicScrollViewItem
{
    [HideInInspector] public DynamicScrollView scrollView;
    [HideInInspector] public int index = -1;

    protected override void Awake()
    {
        base.Awake();

        var btList = GetComponentsInChildren<UICustomButton>();

        // Assigning a fresh event replaces any listeners already on each button, so every button
        // in the item reports through OnClickBt.
        ArrayUtil.ForEach(btList, (s) =>
        {
            s.onCustomClick = new UICustomButton.ButtonCustomClickedEvent();
            s.onCustomClick.AddListener(() => { OnClickBt(); });
        });

        ControlSetting();
    }

    public virtual void ControlSetting()
    {
    }

    public virtual void OnPointerDownCustom(UnityEngine.EventSystems.BaseEventData bed)
    {
        // The cast throws if the event data is not PointerEventData.
        PointerEventData ped = (PointerEventData)(bed);
        if (scrollView != null)
            scrollView.OnPointerDown(ped);
    }

    public virtual void OnPointerUpCustom(UnityEngine.EventSystems.BaseEventData bed)
    {
        PointerEventData ped = (PointerEventData)(bed);
        if (scrollView != null)
            scrollView.OnPointerUp(ped);
    }

    public virtual void OnBeginDragCustom(UnityEngine.EventSystems.BaseEventData bed)
    {
        PointerEventData ped = (PointerEventData)(bed);
        if (scrollView != null)
            scrollView.OnBeginDrag(ped);
    }

    /// <summary>
    /// Does nothing before the scroll view binds this item through SetScrollView.
    /// </summary>
    public virtual void OnClickBt()
    {
        if (scrollView != null)
            scrollView.OnClickEntry(this);
    }

    public void SetScrollView(DynamicScrollView view) { this.scrollView = view; }

    public string GetName() { return this.gameObject.name; }

    public int GetIndex() { return index; }

    public void SetIndex(int index) { this.index = index; }
}
