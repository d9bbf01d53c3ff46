/*
 * Keeps a long list in a ScrollRect by building only enough copies of itemPrototype to cover the
 * viewport plus a margin, then recycling them from one end to the other as the content scrolls and
 * rebinding each to a new data index. Init must run first: it reads the item step from the layout,
 * builds the copies through ResetScrollView and sizes the content, and from then on LateUpdate
 * does the work every frame. _containers keeps the copies in data order, _nextInsertItemNo is the
 * data index of the first one, and _prevAnchoredPosition is the scroll position the window was
 * last stepped to. Subclasses supply the axis-specific position and size properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The GetComponent&lt;ScrollRect&gt; calls in Awake and Init depend on this attribute.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public abstract class DynamicScrollView : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler
{
    public enum Direction //스크롤되는 방향
    {
        Vertical, Horizontal
    }

    /// <summary>
    /// Data entries outside 0..totalItemCount-1 hide their container; a change made at runtime is
    /// picked up by the next LateUpdate, which resizes the content and rebinds every container.
    /// </summary>
    [HideInInspector] public int totalItemCount;

    /// <summary>
    /// Cloned once per container and kept inactive itself; when the content has no GridLayoutGroup,
    /// its rect gives the item step.
    /// </summary>
    public RectTransform itemPrototype = null;
    protected Direction _direction; //스크롤되는 방향
    /// <summary>
    /// Scroll position in whole item steps that the recycled window currently matches; LateUpdate
    /// compares the live position against it to decide how many rows or columns to move.
    /// </summary>
    protected float _prevAnchoredPosition;
    /// <summary>
    /// In practice this is the data index bound to the front container, so the back container sits
    /// at _containers.Count plus this value.
    /// </summary>
    protected int _nextInsertItemNo; //다음으로 삽입될 아이템의 번호
    protected float _itemSizeH; //아이템 높이
    protected float _itemSizeW; //아이템 넓이
    /// <summary>
    /// Padding from the GridLayoutGroup, added to every container position; it stays zero when
    /// there is no grid.
    /// </summary>
    protected float _itemPaddingL;
    protected float _itemPaddingT;

    protected RectTransform _viewportRect;
    protected RectTransform _contentRect;

    /// <summary>
    /// Front-to-back order matches data order; the recycle methods rotate nodes between the ends
    /// instead of creating new objects.
    /// </summary>
    protected LinkedList<RectTransform> _containers = new LinkedList<RectTransform>();
    /// <summary>
    /// Compared each frame with totalItemCount to detect a change; ResetScrollView syncs it.
    /// </summary>
    protected int _prevTotalItemCount = 99;

    private OnUpdateListEntry onUpdateListEntry = null;
    [NonSerialized]
    public OnClickListEntry onClickListEntry = null;
    [NonSerialized]
    public OnDragListEntry onDragListEntry = null;

    /// <summary>
    /// Until Init sets this, LateUpdate returns at once.
    /// </summary>
    private bool isInitScrollView = false;
    private bool isUpdateOutlines = false;
    /// <summary>
    /// Last frame's position, used to spot the frame on which scrolling stopped.
    /// </summary>
    private float prev_contentAnchoredPositionValue;
    private Coroutine routine;

    /// <summary>
    /// The base class treats moving further into the list as a decreasing value, so the index math
    /// negates it.
    /// </summary>
    protected abstract float contentAnchoredPosition { get; set; }
    protected abstract float contentSizeH { get; }
    protected abstract float contentSizeW { get; }
    protected abstract float viewportSizeH { get; }
    protected abstract float viewportSizeW { get; }

    protected override void Awake()
    {
        if (itemPrototype == null) //아이템 프로토타입 널이면 스킵
            return;

        base.Awake();

        ScrollRect scrollRect = GetComponent<ScrollRect>();
        _viewportRect = scrollRect.viewport;
        _contentRect = scrollRect.content;
    }

    /// <summary>
    /// focusIdx is a count of item steps, not an item index: with a step of 100 and focusIdx 3, the
    /// content ends at -300 and LateUpdate recycles to match.
    /// </summary>
    public void Init(int itemCnt, OnUpdateListEntry onUpdateListEntry, OnClickListEntry onClickListEntry, OnDragListEntry onDragListEntry = null, int focusIdx = 0)
    {
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        _viewportRect = scrollRect.viewport;
        _contentRect = scrollRect.content;


        // Resetting every position marker to 0 keeps the window math aligned with the top of the
        // list before containers are built.
        _prevAnchoredPosition = prev_contentAnchoredPositionValue = contentAnchoredPosition = 0.0f;
        this._nextInsertItemNo = 0;
        this.onUpdateListEntry = onUpdateListEntry;
        this.onClickListEntry = onClickListEntry;
        this.onDragListEntry = onDragListEntry;
        this.totalItemCount = itemCnt;

        this.itemPrototype.gameObject.SetActive(false);

        if (_contentRect != null)
        {
            var gridLayout = _contentRect.GetComponent<UnityEngine.UI.GridLayoutGroup>();
            if(gridLayout != null)
            {
                // The grid is turned off so it cannot overwrite the positions set by hand; its
                // cell plus spacing becomes the step, e.g. cell 200x100 with spacing 10x10 gives
                // 210x110.
                gridLayout.enabled = false;
                this._itemSizeW = gridLayout.cellSize.x + gridLayout.spacing.x;
                this._itemSizeH = gridLayout.cellSize.y + gridLayout.spacing.y;
                this._itemPaddingL = gridLayout.padding.left;
                this._itemPaddingT = gridLayout.padding.top;
            }
            else
            {
                this._itemSizeW = itemPrototype.rect.width;
                this._itemSizeH = itemPrototype.rect.height;
            }

            var fitter = _contentRect.GetComponent<UnityEngine.UI.ContentSizeFitter>();
            if(fitter != null)
            {
                // Disabled because resizeContent sets the content size itself.
                fitter.enabled = false;
            }
        }

        ResetScrollView();      // 스크롤뷰 초기화
        ScrollDown(focusIdx);   // focusIdx가 있다면 스크롤뷰가 알아서 해당 focus가 가질 수 있는 위치로 이동한다.

        isInitScrollView = true;
    }

    private void CreateHItem(int itemCountW, int itemCountH)
    {
        for (int j = 0; j < itemCountW + 3; j++)
        {
            for (int i = 0; i < itemCountH; i++)
            {
                RectTransform newRt = UnityEngine.Object.Instantiate<RectTransform>(this.itemPrototype);
                newRt.SetParent(this._contentRect, false);
                // The name is the creation index; OnClickEntry matches containers by this name.
                newRt.name = (j * itemCountH + i).ToString();
                // Column-major layout: column j goes right, row i goes down.
                newRt.anchoredPosition = new Vector2(this._itemSizeW * j + this._itemPaddingL, -this._itemSizeH * i - this._itemPaddingT);
                this._containers.AddLast(newRt);
                newRt.gameObject.SetActive(true);
                updateItem(j * itemCountH + i, newRt.gameObject);
            }
        }
    }


    /// <summary>
    /// Builds viewport rows plus five spare rows, filled row-major; a viewport three items wide and
    /// six tall gives 11 rows, so 33 containers bound to indexes 0..32.
    /// </summary>
    private void CreateVItem(int itemCountW, int itemCountH)
    {
        for (int i = 0; i < itemCountH + 5; i++)
        {
            for (int j = 0; j < itemCountW; j++)
            {
                RectTransform newRt = UnityEngine.Object.Instantiate<RectTransform>(this.itemPrototype);
                newRt.SetParent(this._contentRect, false);
                newRt.name = (i * itemCountW + j).ToString();
                newRt.anchoredPosition = new Vector2(this._itemSizeW * j + this._itemPaddingL, -this._itemSizeH * i - this._itemPaddingT);
                this._containers.AddLast(newRt);
                newRt.gameObject.SetActive(true);
                updateItem(i * itemCountW + j, newRt.gameObject);
            }
        }
    }

    private void ResetScrollView()
    {
        this.RemoveAll();
        this.itemPrototype.gameObject.SetActive(false);
        this._prevTotalItemCount = this.totalItemCount;

        // Truncated to whole items and clamped to at least 1, so a viewport smaller than one item
        // still gets a row or column.
        int itemCountW = (int)(viewportSizeW / this._itemSizeW);
        int itemCountH = (int)(viewportSizeH / this._itemSizeH);
        itemCountW = Math.Max(itemCountW, 1);
        itemCountH = Math.Max(itemCountH, 1);

        if (_direction == Direction.Vertical)
        {
            CreateVItem(itemCountW, itemCountH);
        }
        else
        {
            CreateHItem(itemCountW, itemCountH);
        }

        this.resizeContent();
    }

    public void ForceUpdateScrollItem()
    {
        // GetComponentsInChildren skips inactive objects by default, so hidden containers are not
        // rebound.
        var items = _contentRect.GetComponentsInChildren<DynamicScrollViewItem>();
        ArrayUtil.ForEach(items, s => updateItem(s.GetIndex(), s.gameObject));
    }

    /// <summary>
    /// Moves itemCount containers from front to back; itemCount is also the items-per-line divisor.
    /// Vertical, 33 containers, three per row, _nextInsertItemNo 0: the first moved gets index 33,
    /// column 33%3=0, row 33/3=11.
    /// </summary>
    private void ScrollUpItem(int itemCount)
    {
        for (int i = 0; i < itemCount; i++)
        {
            RectTransform rt = this._containers.First.Value;
            this._containers.RemoveFirst();
            this._containers.AddLast(rt);
            float posX = 0.0f;
            float posY = 0.0f;
            if (_direction == Direction.Horizontal)
            {
                posX = _itemSizeW * ((_containers.Count + _nextInsertItemNo) / itemCount);
                posY = _itemSizeH * ((_containers.Count + _nextInsertItemNo) % itemCount);
            }
            else
            {
                posX = _itemSizeW * ((_containers.Count + _nextInsertItemNo) % itemCount);
                posY = _itemSizeH * ((_containers.Count + _nextInsertItemNo) / itemCount);
            }
            rt.anchoredPosition = new Vector2(posX + _itemPaddingL, -posY - _itemPaddingT);
            updateItem(_containers.Count + _nextInsertItemNo, rt.gameObject);
            _nextInsertItemNo++;
        }
    }

    /// <summary>
    /// Reverse of ScrollUpItem: takes containers from the back to the front and binds them to the
    /// indexes just before the current first one.
    /// </summary>
    private void ScrollDownItem(int itemCount)
    {
        for (int i = 0; i < itemCount; i++)
        {
            RectTransform rt = this._containers.Last.Value;
            this._containers.RemoveLast();
            this._containers.AddFirst(rt);
            // Decremented before positioning because the moved container becomes the new first
            // index.
            _nextInsertItemNo--;
            float posX = 0.0f;
            float posY = 0.0f;
            if (_direction == Direction.Horizontal)
            {
                posX = _itemSizeW * (_nextInsertItemNo / itemCount);
                posY = _itemSizeH * (_nextInsertItemNo % itemCount);
            }
            else
            {
                posX = _itemSizeW * (_nextInsertItemNo % itemCount);
                posY = _itemSizeH * (_nextInsertItemNo / itemCount);
            }
            rt.anchoredPosition = new Vector2(posX + _itemPaddingL, -posY - _itemPaddingT);
            updateItem(_nextInsertItemNo, rt.gameObject);
        }
    }

    /// <summary>
    /// Handles count changes first, then steps the recycled window toward the current scroll
    /// position one line at a time.
    /// </summary>
    void LateUpdate()
    {
        if (!isInitScrollView)
            return;

        if (this.totalItemCount != _prevTotalItemCount)
        {
            this._prevTotalItemCount = this.totalItemCount;
            bool needToAutoRefresh = false;
            float temp2 = 0.0f; //뷰포트의 크기
            float temp3 = 0.0f;//컨텐츠의 크기
            if (_direction == Direction.Horizontal)
            {
                temp2 = viewportSizeW - contentAnchoredPosition;
                temp3 = contentSizeW - _itemSizeW * 0.5f;
            }
            else
            {
                temp2 = viewportSizeH - contentAnchoredPosition;
                temp3 = contentSizeH - _itemSizeH * 0.5f;
            }
            // True when the viewport end lies within half an item of the content end: viewport
            // 600, position -400 and content 1000 give 1000 >= 950, so the list is pinned to its
            // new end after resizing.
            if (temp2 >= temp3)
            {
                needToAutoRefresh = true;
            }
            this.resizeContent();
            if (needToAutoRefresh == true)
            {
                if (_direction == Direction.Horizontal)
                {
                    contentAnchoredPosition = viewportSizeW - contentSizeW;
                }
                else
                {
                    contentAnchoredPosition = viewportSizeH - contentSizeH;
                }
            }
            // Rebinds every container because indexes past the old count may now be valid or
            // invalid.
            this.refresh();
        }
        if (this._containers.Count <= 0)
            return;
        float temp = 0.0f;
        if (_direction == Direction.Horizontal)
        {
            temp = _itemSizeW;
        }
        else
        {
            temp = _itemSizeH;
        }
        // Scrolled at least two steps past the marker: with step 100, marker 0 and position -250,
        // one line is recycled and the marker becomes -100, where -150 stops the loop.
        while (contentAnchoredPosition - _prevAnchoredPosition < -temp * 2)
        {
            _prevAnchoredPosition -= temp;
            int itemCountW = (int)(viewportSizeW / _itemSizeW);
            int itemCountH = (int)(viewportSizeH / _itemSizeH);
            itemCountW = System.Math.Max(itemCountW, 1);
            itemCountH = System.Math.Max(itemCountH, 1);

            int temp3 = 0;
            if (_direction == Direction.Horizontal)
            {
                temp3 = itemCountH;
            }
            else
            {
                temp3 = itemCountW;
            }
            this.ScrollUpItem(temp3);
        }
        // Any movement back above the marker pulls a line from the back to the front.
        while (contentAnchoredPosition - _prevAnchoredPosition > 0)
        {
            _prevAnchoredPosition += temp;

            int itemCountW = (int)(viewportSizeW / _itemSizeW);
            int itemCountH = (int)(viewportSizeH / _itemSizeH);
            itemCountW = System.Math.Max(itemCountW, 1);
            itemCountH = System.Math.Max(itemCountH, 1);

            int temp3 = 0;
            if (_direction == Direction.Horizontal)
            {
                temp3 = itemCountH;
            }
            else
            {
                temp3 = itemCountW;
            }
            this.ScrollDownItem(temp3);
        }

        // Position unchanged since last frame means scrolling has stopped.
        if (prev_contentAnchoredPositionValue == contentAnchoredPosition)
            RestoreOutline();

        prev_contentAnchoredPositionValue = contentAnchoredPosition;
    }

    /// <summary>
    /// Recomputes the whole window from the current position: with row height 100, three per row
    /// and position -250, the first index is 2*3=6 and containers get 6, 7, 8 and so on.
    /// </summary>
    private void refresh()
    {
        // A zero step would divide by zero below.
        if (_itemSizeW == 0 || _itemSizeH == 0)
            return;

        int index = 0;
        int itemCountW = (int)(viewportSizeW / this._itemSizeW);
        int itemCountH = (int)(this.viewportSizeH / this._itemSizeH);
        itemCountW = System.Math.Max(itemCountW, 1);
        itemCountH = System.Math.Max(itemCountH, 1);

        if (contentAnchoredPosition != 0)
        {
            if (_direction == Direction.Horizontal)
            {
                index = (int)(-contentAnchoredPosition / _itemSizeW) * itemCountH;
            }
            else
            {
                index = (int)(-contentAnchoredPosition / _itemSizeH) * itemCountW;
            }
        }

        foreach (RectTransform item in this._containers)
        {
            float posX = 0.0f;
            float posY = 0.0f;
            if (_direction == Direction.Horizontal)
            {
                posX = _itemSizeW * (index / itemCountH);
                posY = _itemSizeH * (index % itemCountH);
            }
            else
            {
                posX = _itemSizeW * (index % itemCountW);
                posY = _itemSizeH * (index / itemCountW);
            }
            item.anchoredPosition = new Vector2(posX + this._itemPaddingL, -posY - this._itemPaddingT);
            updateItem(index, item.gameObject);
            index++;
        }
        // Restores the invariant that _nextInsertItemNo is the first container's index.
        this._nextInsertItemNo = index - this._containers.Count;
        if (_direction == Direction.Horizontal)
        {
            // Snaps the marker to a whole step, truncating toward zero: -250 becomes -200.
            _prevAnchoredPosition = (int)(contentAnchoredPosition / _itemSizeW) * _itemSizeW;
        }
        else
        {
            _prevAnchoredPosition = (int)(contentAnchoredPosition / _itemSizeH) * _itemSizeH;
        }
    }

    public void RemoveAll() //리스트의 각 프리팹을 파괴
    {
        foreach (RectTransform rt in this._containers)
        {
            // DestroyImmediate removes the objects now rather than at the end of the frame, before
            // ResetScrollView builds their replacements.
            UnityEngine.Object.DestroyImmediate(rt.gameObject);
        }
        this._containers.Clear(); //리스트 비우기
    }

    /// <summary>
    /// Sizes the content along the scroll axis to one line more than the full lines, two when a
    /// partial line exists: 10 items three per row give 3.33, so 3+2=5 rows; 9 items give exactly
    /// 3, so 4 rows.
    /// </summary>
    private void resizeContent()
    {
        Vector2 sizeDelta = _contentRect.getSize();

        int itemCountW = (int)(viewportSizeW / _itemSizeW);
        int itemCountH = (int)(viewportSizeH / _itemSizeH);
        itemCountW = Math.Max(itemCountW, 1);
        itemCountH = Math.Max(itemCountH, 1);

        float temp2 = 0.0f;
        if (_direction == Direction.Horizontal)
        {
            temp2 = (float)this.totalItemCount / (float)itemCountH;
        }
        else
        {
            temp2 = (float)this.totalItemCount / (float)itemCountW;
        }
        int temp3 = (temp2 - (int)temp2) > 0.0f ? 2 : 1;

        if (_direction == Direction.Vertical)
        {
            sizeDelta.y = _itemSizeH * ((int)temp2 + temp3);  //1개 디테일 판으로 항목 개수 구하고 적용하여 리스트 크기 조절
        }
        else
        {
            sizeDelta.x = _itemSizeW * ((int)(temp2) + temp3);  //1개 디테일 판으로 항목 개수 구하고 적용하여 리스트 크기 조절
        }
        _contentRect.setSize(sizeDelta);
    }

    private void updateItem(int index, GameObject itemObj)
    {
        // Out-of-range indexes come from spare containers past either end; they are hidden, not
        // destroyed, so they can be reused.
        if (index < 0 || index >= totalItemCount)
        {
            itemObj.SetActive(false);
            return;
        }
        itemObj.SetActive(true);

        IDynamicScrollViewItem item = itemObj.GetComponent<IDynamicScrollViewItem>();
        if (item != null)
        {
            item.SetScrollView(this);
            item.SetIndex(index);
        }

        // The update callback fires only for objects that carry an IDynamicScrollViewItem.
        if (item != null && onUpdateListEntry != null)
        {
            onUpdateListEntry(itemObj, index);
        }
    }

    /// <summary>
    /// Finds the container by the item's object name and reports the item's bound data index, not
    /// the container's creation number.
    /// </summary>
    public void OnClickEntry(IDynamicScrollViewItem item)
    {
        if (onClickListEntry != null)
        {
            string name = item.GetName();
            int index = item.GetIndex();
            foreach (RectTransform rt in this._containers)
            {
                if (rt.gameObject.name == name)
                {
                    onClickListEntry(rt.gameObject, index);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Moves back toward the start by count item steps; fractional counts move part of a step.
    /// </summary>
    public void ScrollUp(float count = 1f)
    {
        float temp = 0.0f;
        if (_direction == Direction.Horizontal)
        {
            temp = _itemSizeW;
        }
        else
        {
            temp = _itemSizeH;
        }
        contentAnchoredPosition += temp * count;
    }

    public void ScrollDown(float count = 1f)
    {
        float temp = 0.0f;
        if (_direction == Direction.Horizontal)
        {
            temp = _itemSizeW;
        }
        else
        {
            temp = _itemSizeH;
        }
        contentAnchoredPosition -= temp * count;
    }

    /// <summary>
    /// Same as ScrollDown but returns the resulting position.
    /// </summary>
    public float ScrollLerpDown(float count = 1f)
    {
        float temp = 0.0f;
        if (_direction == Direction.Horizontal)
        {
            temp = _itemSizeW;
        }
        else
        {
            temp = _itemSizeH;
        }
        contentAnchoredPosition -= temp * count;
        return contentAnchoredPosition;
    }

    public float GetAnchoredPosition()
    {
        return contentAnchoredPosition;
    }

    public void SetAnchoredPosition(float position)
    {
        contentAnchoredPosition = position;
    }

    /// <summary>
    /// Step along the scroll axis, spacing included when a grid supplied it.
    /// </summary>
    public float GetItemSize()
    {
        float temp = 0.0f;
        if (_direction == Direction.Horizontal)
        {
            temp = _itemSizeW;
        }
        else
        {
            temp = _itemSizeH;
        }
        return temp;
    }

    public virtual void OnPointerDown(PointerEventData ped)
    {
    }

    /// <summary>
    /// Clears the flag that OnPointerUp sets, once the scroll position has stayed the same for a
    /// frame.
    /// </summary>
    private void RestoreOutline()
    {
        if (!isUpdateOutlines)
            return;

        isUpdateOutlines = false;
    }

    public virtual void OnPointerUp(PointerEventData ped)
    {
        // Stops any pending routine first so a single end-of-frame callback is outstanding.
        if (routine != null)
            StopCoroutine(routine);

        routine = CoroutineUtil.WaitForEndOfFrame(this, () =>
        {
            isUpdateOutlines = true;
        });
    }

    public virtual void OnBeginDrag(PointerEventData ped)
    {
        // Starting a drag clears the flag at once and notifies the optional drag listener.
        isUpdateOutlines = false;

        if (onDragListEntry != null)
        {
            onDragListEntry();
        }
    }
}
