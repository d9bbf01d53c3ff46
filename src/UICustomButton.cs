/*
 * Extends the standard UI button with press feedback and its own click path. On pointer down it
 * records the press time and mouse position, scales the graphic, tweens it to an offset and swaps
 * in pressed sprites. Pointer up and exit undo that feedback. The click itself is raised through
 * onCustomClick by CustomButtonClick, reached from either OnPointerClick or LateUpdate. It is
 * dropped if the mouse moved too far since the press or the same button fired again too soon. The
 * static current and prev_current fields are shared by all buttons and carry the last-pressed
 * button between those steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Holoville.HOTween;

/// <summary>
/// Lets the four guide events stand in for real input: every implementation below plays a whole
/// press (down, click, up), whatever the id.
/// </summary>
public interface IGuideEventHandler : IEventSystemHandler
{
    void OnCustomClick(PointerEventData pointer, string id);

    void OnCustomPress(PointerEventData pointer, string id);

    void OnCustomDrag(PointerEventData pointer, string id);

    void OnCustomHoldDrag(PointerEventData pointer, string id);
}

public class UICustomButton : Button, IGuideEventHandler
{
    /// <summary>
    /// Set only by LateUpdate and OnPointerClick, and reset by OnDisable; OnClick treats None and
    /// Release as "no press in progress".
    /// </summary>
    public enum PressState
    {
        None = 0,
        Touch = 1,
        Hold = 2,
        Release = 3,
    }

    [Serializable]
    public class ButtonCustomClickedEvent : UnityEvent { }

    // 버튼 이미지를 바꾸기위해 필요함.
    [Serializable]
    public class SpriteChange
    {
        public Image originSprite;      //원본 이미지
        public Sprite overrideSprite;   //바뀔 이미지
    }

    /// <summary>
    /// Set on every interactable pointer down. A click that fires moves it into prev_current and
    /// nulls it, which the double-click check compares against.
    /// </summary>
    public static UICustomButton current;   //마지막으로 눌려진 버튼
    public static UICustomButton prev_current;

    [HideInInspector, SerializeField]
    public string _btId = string.Empty;
    [HideInInspector]
    public Vector3 downScale = new Vector3(1.1f, 1.1f, 1f);
    [HideInInspector]
    public Vector3 exitScale = new Vector3(1.0f, 1.0f, 1f);
    [HideInInspector]
    public Vector3 upScale = new Vector3(1.0f, 1.0f, 1f);
    [HideInInspector]
    public Vector3 downPos = new Vector3(0f, 0f, 0f);
    [HideInInspector]
    public Vector3 upPos = new Vector3(0f, 0f, 0f);
    [HideInInspector]
    public float _duration = 0.1f;
    [HideInInspector]
    public bool allowScale = true;
    [HideInInspector]
    public bool allowtweenPos = true;
    /// <summary>
    /// Maximum mouse travel since the press, counted as |dx|+|dy| in screen pixels, below which a
    /// click still counts.
    /// </summary>
    [Range(0f, 100f)]
    [HideInInspector]
    public float sensitivity = 100;
    [HideInInspector]
    private bool _selected = false;

    [HideInInspector]
    public Tweener _moveTweener = null;
    //current action time save
    [HideInInspector]
    public float clickTime = 0f;
    [HideInInspector]
    public AudioClip clip;
    /// <summary>
    /// Each entry swaps one child Image to its overrideSprite while pressed; this is used only when
    /// the button's transition is SpriteSwap.
    /// </summary>
    public List<SpriteChange> subChangeSprites = new List<SpriteChange>();       //버튼에 바뀔 이미지 추가




    [SerializeField, FormerlySerializedAs("onCustomClick")]
    private ButtonCustomClickedEvent m_OnCustomClick = new ButtonCustomClickedEvent();
    private PressState _pressState = PressState.None;
    
    /// <summary>
    /// Seconds a press must last before LateUpdate reports Hold instead of Touch.
    /// </summary>
    private float _longTouchTime = 1.0f;
    /// <summary>
    /// Minimum seconds between two clicks of the same button; a faster repeat is dropped.
    /// </summary>
    private float blockDoubleClick = 0.2f;

    private bool pressed = false;
    private float pressedTime = 0f;
    private float touchTime = 0f;
    private Vector2 _prePos;
    private Vector3 initPosition = Vector3.zero;
    private bool initMove = false;

    #region property
    public ButtonCustomClickedEvent onCustomClick
    {
        get { return m_OnCustomClick; }
        set { m_OnCustomClick = value; }
    }

    public PressState pressState
    {
        get { return _pressState; }
    }
    #endregion

    /// <summary>
    /// Captures the resting local position only once, before the first tween, so every later tween
    /// offsets from that same base and offsets never add up.
    /// </summary>
    private void InitMove()  
    {
        if (!this.initMove)
        {
            if (this.targetGraphic != null)
            {
                this.initPosition = this.targetGraphic.transform.localPosition;
            }
            else
            {
                this.initPosition = this.gameObject.transform.localPosition;
            }
            this.initMove = true;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Replaces the inherited click event with an empty one, so listeners on onClick are
        // dropped and clicks reach callers only through onCustomClick.
        this.onClick = new Button.ButtonClickedEvent();
        this.initMove = false;
        this.DoSpriteSwap(true);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        this.pressed = false;
        _pressState = PressState.None;
    }

    /// <summary>
    /// Steps after the interactable check run only for a live button; _prePos is the start point
    /// for the sensitivity test in CustomButtonClick.
    /// </summary>
    public override void OnPointerDown(PointerEventData ped)
    {
        base.OnPointerDown(ped);

        if (!this.IsInteractable())
            return;

        this.pressed = true;
        this.pressedTime = Time.unscaledTime;
        this.touchTime = 0f;
        this._prePos = Input.mousePosition;
        current = this;
        if (this.allowScale)
        {
            if (this.targetGraphic != null)
            {
                this.targetGraphic.gameObject.transform.localScale = this.downScale;
            }
            else
            {
                this.gameObject.transform.localScale = this.downScale;
            }
        }

        if (this.allowtweenPos)
        {
            this.TweenPosition(this.downPos);
        }

        this.DoSpriteSwap(false);
    }

    /// <summary>
    /// Leaving the button restores exitScale, the up position and the normal sprites, but does not
    /// end the press; pressed stays true until LateUpdate sees the mouse button released.
    /// </summary>
    public override void OnPointerExit(PointerEventData ped)
    {
        base.OnPointerExit(ped);

        if (!this.IsInteractable())
            return;

        //prevent button bounce
        if (this.allowScale)
        {
            if (this.targetGraphic != null)
            {
                this.targetGraphic.gameObject.transform.localScale = this.exitScale;
            }
            else
            {
                this.gameObject.transform.localScale = this.exitScale;
            }
        }

        if (this.allowtweenPos)
        {
            this.TweenPosition(this.upPos);
        }
        
        this.DoSpriteSwap(true);
    }

    public override void OnPointerUp(PointerEventData ped)
    {
        base.OnPointerUp(ped);

        if (!this.IsInteractable())
            return;

        //prevent button bounce
        if (this.allowScale)
        {
            if (this.targetGraphic != null)
            {
                this.targetGraphic.gameObject.transform.localScale = this.upScale;
            }
            else
            {
                this.gameObject.transform.localScale = this.upScale;
            }
        }

        if (this.allowtweenPos)
        {
            this.TweenPosition(this.upPos);
        }

        this.DoSpriteSwap(true);
    }

    /// <summary>
    /// Runs the click only while a Touch or Hold press is pending, then marks Release so
    /// LateUpdate's own OnClick call returns without clicking a second time.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        if (IsInteractable())
            OnClick();

        _pressState = PressState.Release;
    }

    private void TweenPosition(Vector3 localPos)
    {
        this.InitMove();
        Transform movePosTransform = null;
        if (this.targetGraphic != null)
        {
            movePosTransform = this.targetGraphic.gameObject.transform;
        }
        else
        {
            movePosTransform = this.gameObject.transform;
        }

        // Kills any running move tween first, so a quick down/up pair never leaves two tweens
        // fighting over localPosition.
        if (this._moveTweener != null)
        {
            this._moveTweener.Kill();
            this._moveTweener = null;
        }

        // Linear tween over _duration seconds to initPosition plus the offset; with downPos
        // (0,0,0) the graphic simply returns to its base position.
        this._moveTweener = HOTween.To(movePosTransform, 
            this._duration, 
            new TweenParms().Prop("localPosition", this.initPosition + localPos).Ease(EaseType.Linear));
    }

    /// <summary>
    /// isClear true writes null to each overrideSprite so the Image shows its own sprite again;
    /// false shows the pressed sprite. Entries with no Image are skipped.
    /// </summary>
    private void DoSpriteSwap(bool isClear = false)
    {
        // 버튼에서 이미지 교체를 위한 함수.
        if (this.transition == UnityEngine.UI.Selectable.Transition.SpriteSwap)
        {
            this.subChangeSprites.ForEach(x =>
            {
                if (x.originSprite != null)
                {
                    x.originSprite.overrideSprite = isClear ? null : x.overrideSprite;
                }
            });
        }
    }

    /// <summary>
    /// Polls each frame while a press is held; a press longer than _longTouchTime reads as Hold.
    /// </summary>
    public void LateUpdate()
    {
        if (this.pressed)
        {
            // Only the left mouse button's release ends the press here.
            this.pressed = (Input.GetMouseButtonUp(0)) ? false : true;
        }

        if (this.pressed)
        {
            this.touchTime = Mathf.Abs(Time.unscaledTime - this.pressedTime);
            _pressState = touchTime > _longTouchTime ? PressState.Hold : PressState.Touch;
            
        }
        else
        {
            // On the frame the press ends, any Touch/Hold state still pending turns into a click,
            // then Release stops further clicks. Between presses this branch runs every frame and
            // returns at once in OnClick.
            if (IsInteractable())
                OnClick();
            _pressState = PressState.Release;
        }
    }

    /// <summary>
    /// The whole sequence runs in one call, so the mouse position seen by CustomButtonClick equals
    /// _prePos and the travel test always passes.
    /// </summary>
    public void OnCustomClick(PointerEventData pointer, string id)
    {
        this.OnPointerDown(pointer);
        this.CustomButtonClick();
        this.OnPointerUp(pointer);
    }

    public void OnCustomPress(PointerEventData pointer, string id)
    {
        this.OnPointerDown(pointer);
        this.CustomButtonClick();
        this.OnPointerUp(pointer);
    }

    public void OnCustomDrag(PointerEventData pointer, string id)
    {
        this.OnPointerDown(pointer);
        this.CustomButtonClick();
        this.OnPointerUp(pointer);
    }

    public void OnCustomHoldDrag(PointerEventData pointer, string id)
    {
        this.OnPointerDown(pointer);
        this.CustomButtonClick();
        this.OnPointerUp(pointer);
    }

    //alive this func, button can't have unsetting callback
    public void CustomButtonClick()
    {
        // Example: a press at (100,100) released at (160,150) gives 60+50 = 110, which is at least
        // the default 100, so no click fires.
        Vector2 currPos = Input.mousePosition;
        float x = Mathf.Abs(currPos.x - this._prePos.x);
        float y = Mathf.Abs(currPos.y - this._prePos.y);
        float length = x+y;
        if(length >= this.sensitivity)
        {
            return;
        }

        bool blockEvent = false;

        // Only a repeat of the same button counts; with clickTime 5.00 and the current time 5.15,
        // 0.15 < 0.2 blocks the event.
        if(current == prev_current)
            blockEvent =  (Time.unscaledTime - clickTime < blockDoubleClick) ? true : false;

        if (!blockEvent)
        {
            this.clickTime = Time.unscaledTime;
            if (SoundManager.instance != null)
                SoundManager.instance.PlayOneShot(this.clip);
            this.m_OnCustomClick.Invoke();
            // Moving current into prev_current and clearing it is what arms the double-click check
            // for the next press.
            prev_current = current;
            current = null;
        }
    }

    /// <summary>
    /// Gate shared by OnPointerClick and LateUpdate: a click is attempted only while a press is in
    /// progress.
    /// </summary>
    private void OnClick()
    {
        if (_pressState == PressState.Release || _pressState == PressState.None)
        {
            return;
        }

        CustomButtonClick();
    }

    /// <summary>
    /// Only stores a flag for callers; nothing in the button's own behaviour reads it.
    /// </summary>
    public void Select(bool select)
    {
        _selected = select;
    }

    public bool IsSelected()
    {
        return _selected;
    }
}
