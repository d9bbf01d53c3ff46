/*
 * Lets an element inside a scroll list either scroll the list or start a drag-and-drop, deciding
 * this for each press. OnPointerDown records where the press started and resets the hold timer.
 * LateUpdate then adds up hold time. While the team management screen is current, it switches to
 * drag mode and fires onLongClick once the pointer is at or left of the screen's criteria
 * position, or once the hold passes dragPressThreshold. Until then, drag, scroll and begin/end
 * events go to the parent ScrollRect, and OnDrag raises scrollCheck when the pointer has moved far
 * enough. In drag mode, OnDrag and OnPointerUp go to dragObj instead.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class UIDragButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IScrollHandler
{
    /// <summary>
    /// Parent ScrollRect that receives the forwarded events; LateUpdate looks it up when it is
    /// missing, and SoftReset clears it so the next frame finds it again.
    /// </summary>
    ScrollRect _scrollRct;
    public DragAndDrop dragObj;

    /// <summary>
    /// Vector2.zero here means no press is in progress, and LateUpdate counts hold time only when
    /// it is not zero.
    /// </summary>
    Vector2 _firstTouch = Vector2.zero;
    bool _isDragStart = false;
    float _touchStay = 0.0f;
    public float dragPressThreshold = 0.5f;

    /// <summary>
    /// Raised while a press has moved far enough to count as scrolling; after release it stays true
    /// for 0.1 seconds before clearing.
    /// </summary>
    public bool scrollCheck = false;
    Vector2 _curPos = Vector2.zero;
    Vector2 _prePos = Vector2.zero;

    UILobby uILobby;
    UISectionTeamManagement _uiTeamSection;
    GameObject ui_camera;

    public void OnBeginDrag(PointerEventData eventData)
    {
        ((IBeginDragHandler)_scrollRct).OnBeginDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ((IEndDragHandler)_scrollRct).OnEndDrag(eventData);
    }

    public void OnScroll(PointerEventData eventData)
    {
        ((IScrollHandler)_scrollRct).OnScroll(eventData);
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        ((IInitializePotentialDragHandler)_scrollRct).OnInitializePotentialDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_isDragStart && null != dragObj)
        {
            dragObj.OnDrag(eventData);
        }
        else
        {
            _curPos = Input.mousePosition;

            // Movement is the summed x and y distance in screen pixels from the press start, since
            // _prePos is set only on pointer down: a move of 30 right and 20 up gives 50, which
            // counts as scrolling when the lobby sensitivity is 40.
            float xDis = Mathf.Abs(_curPos.x - _prePos.x);
            float yDis = Mathf.Abs(_curPos.y - _prePos.y);

            if (xDis + yDis < uILobby.sensitivity)
            {
                scrollCheck = false;
            }
            else
            {
                scrollCheck = true;
            }

            ((IDragHandler)_scrollRct).OnDrag(eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _firstTouch = eventData.position;
        _touchStay = 0.0f;
        _isDragStart = false;

        // Input.mousePosition is used here, as in OnDrag, so both ends of the distance are
        // measured the same way.
        _prePos = Input.mousePosition;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (_isDragStart && null != dragObj)
        {
            dragObj.OnPointerUp(eventData);
        }

        _firstTouch = Vector2.zero;
        _touchStay = 0.0f;
        _isDragStart = false;


        CoroutineUtil.WaitForSeconds(this, 0.1f, () =>
        {
            scrollCheck = false;
        });

    }

    // Unity APIs
    public void Awake()
    {
        // Each reference is filled only when unset; the lobby, team section and camera tagged
        // UiCamera must exist by the time this object wakes, because OnDrag and LateUpdate use
        // them.
        if (uILobby == null)
        {
            uILobby = UILobby.instance;
        }

        if (_uiTeamSection == null)
        {
            _uiTeamSection = UIManager.instance.GetUi(UiId.UISectionTeamManagement) as UISectionTeamManagement;
        }

        if (ui_camera == null)
        {
            ui_camera = GameObject.FindWithTag("UiCamera");
        }
    }

    protected void LateUpdate()
    {
        Vector3 clickpos = Input.mousePosition;
        // The z of 100 sets how far in front of the UI camera ScreenToWorldPoint places the point.
        clickpos.z = 100f;

        // The ScrollRect is found again whenever it is missing or has become inactive or disabled.
        if (null == _scrollRct
            || (null != _scrollRct && !_scrollRct.isActiveAndEnabled))
            _scrollRct = GetComponentInParent<ScrollRect>();

        if (false == _isDragStart
            && Vector2.zero != _firstTouch)
        {
            _touchStay += Time.deltaTime;

            // Hold time keeps counting on any screen, but drag mode is entered only while the team
            // management screen is current.
            if (UIManager.instance.GetCurrUiId() == UiId.UISectionTeamManagement)
            {
                // A press at or left of the criteria position's world x starts dragging at once,
                // without waiting for the hold threshold.
                if (_uiTeamSection.criteriaPos.position.x >= ui_camera.GetComponent<Camera>().ScreenToWorldPoint(clickpos).x)
                {
                    _isDragStart = true;
                    onLongClick.Invoke();
                }
                else if (dragPressThreshold < _touchStay)
                {
                    _isDragStart = true;
                    onLongClick.Invoke();
                }
            }
        }
    }

    public void SoftReset()
    {
        _scrollRct = null;
    }

    #region Mouse Long Click

    [Serializable]                                 // Make this type editable in the inspector.
    public class ButtonLongClickedEvent : UnityEvent { }

    /// <summary>
    /// FormerlySerializedAs keeps listeners saved in the inspector under the name onLongClick
    /// attached to this field.
    /// </summary>
    [FormerlySerializedAs("onLongClick")]
    [SerializeField]
    private ButtonLongClickedEvent m_OnLongClick = new ButtonLongClickedEvent();
    public ButtonLongClickedEvent onLongClick
    {
        get { return m_OnLongClick; }
        set { m_OnLongClick = value; }
    }
    #endregion
    
}
