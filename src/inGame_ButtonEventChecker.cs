/*
 * Tracks touches on one on-screen button that also acts as a joystick. Pointer down records the
 * start time, makes this instance the static current one, and feeds the touch point into the drag
 * handler. The drag handler turns the pointer into a direction vector and moves the knob
 * horizontally. LateUpdate classifies how long the press has lasted. The BaseEventData overloads
 * cast and forward to the PointerEventData versions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InGame_ButtonEventChecker : MonoBehaviour
{
    public static InGame_ButtonEventChecker current = null;

    public enum PressState
    {
        Touch       = 0,
        SemiHold    = 1,
        Hold        = 2,
        Release     = 3,
    }
    private PressState _pressState = PressState.Release;
    public PressState pressState
    {
        get { return _pressState; }
    }

    #region ButtonSetting
    [HideInInspector]
    public float _longTouchTime         = 0.3f;
    [HideInInspector]
    public float _semi_longTouchTime    = 0.3f;
    #endregion

    #region Joystick
    public Image joystickKnobImage;
    public enum Align
    {
        Center  = 0,
        Side    = 1,
    }

    public Align align                   = Align.Side;
    private Image bgImage;
    public string btn_Id                = string.Empty;
    private Vector3 inputVector;
    private Vector3 inputRealVector;
    private Vector3[] fourCornersArray = new Vector3[4];
    public int joystickHandleDistance   = 1;

    private bool pressed                = false;
    private float pressedTime           = 0.0f;
    [HideInInspector]
    public float touchTime              = 0.0f;
    #endregion
    void Start()
    {
        bgImage = GetComponent<Image>();
        if (bgImage != null)
        {
            bgImage.rectTransform.GetWorldCorners(fourCornersArray);
        }
    }

    public void OnDrag(PointerEventData ped)
    {
        Vector2 pos = Vector2.zero;

        // Without an Image on this object, drags change nothing and the direction keeps its
        // previous value.
        if (bgImage == null)
        {
            return;
        }

        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
            bgImage.rectTransform, ped.position, ped.pressEventCamera, out pos))
        {
            // Dividing by the rect size expresses the point as a fraction of width and height
            // measured from the pivot.
            pos.x = (pos.x / bgImage.rectTransform.sizeDelta.x);
            pos.y = (pos.y / bgImage.rectTransform.sizeDelta.y);

            if (align == Align.Side)
            {
                // Example: with the pivot at the bottom-right corner, x runs from -1 to 0 and y
                // from 0 to 1, so (-0.25, 0.75) maps to (0.5, 0.5), giving a -1 to 1 range on both
                // axes.
                this.inputVector = new Vector3(pos.x * 2 + 1, pos.y * 2 - 1, 0);
            }
            else
            {
                this.inputVector = new Vector3(pos.x, pos.y, 0);
            }

            // inputRealVector keeps the unclamped value that GetInputDirection returns; only
            // inputVector is limited to length 1. Example: (1.2, 0.9) has length 1.5 and becomes
            // (0.8, 0.6).
            inputRealVector = inputVector;
            this.inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

            if (joystickKnobImage != null)
            {
                // The knob moves only along x; with joystickHandleDistance 1 and a width of 200,
                // full deflection places it 200 units from its anchor.
                joystickKnobImage.rectTransform.anchoredPosition = new Vector3(
                    inputVector.x * (bgImage.rectTransform.sizeDelta.x / joystickHandleDistance), 0);
            }
        }
    }

    public void LateUpdate()
    {
        if (pressed)
        {
            // Unscaled time keeps the hold timer running when Time.timeScale is changed.
            touchTime = Mathf.Abs(Time.unscaledTime - pressedTime);
            // Hold is tested first, so SemiHold only appears when _semi_longTouchTime is below
            // _longTouchTime; with both at 0.3, the state goes straight from Touch to Hold.
            _pressState = (touchTime > _longTouchTime) ? (PressState.Hold) : (touchTime > _semi_longTouchTime) ? (PressState.SemiHold) : (PressState.Touch);
        }
        else
        {
            _pressState = PressState.Release;
        }
    }
    public void OnPointerDown(PointerEventData ped)
    {
        pressed = true;
        pressedTime = Time.unscaledTime;
        touchTime = 0;
        // current always points to the most recently pressed checker and is not cleared on
        // release.
        current = this;
        OnDrag(ped);
    }

    public void OnPointerDown(BaseEventData bed)
    {
        PointerEventData pd = (PointerEventData)bed;
        OnPointerDown(pd);
    }
    public void OnPointerUp(PointerEventData ped)
    {
        // Only the clamped vector is cleared; inputRealVector keeps the last direction, so
        // GetInputDirection still returns it until Reset or the next drag.
        inputVector = Vector3.zero;
        if (joystickKnobImage != null)
        {
            joystickKnobImage.rectTransform.anchoredPosition = Vector3.zero;
        }
        _pressState = PressState.Release;
        pressed = false;
    }

    public void OnPointerUp(BaseEventData bed)
    {
        PointerEventData pd = (PointerEventData)bed;
        OnPointerUp(pd);
    }
    public void OnDrag(BaseEventData bed)
    {
        PointerEventData pd = (PointerEventData)bed;
        OnDrag(pd);
    }

    public float GetSemiHoldRatio()
    {
        // Example: touchTime 0.15 against 0.3 gives 0.5. touchTime stops updating on release, so
        // both ratios keep the last press's value.
        return Mathf.Clamp(touchTime / _semi_longTouchTime, 0, 1);
    }
    public float GettHoldRatio()
    {
        return Mathf.Clamp(touchTime / _longTouchTime, 0, 1);
    }
    public Vector3 GetInputDirection()
    {
        return new Vector3(inputRealVector.x, inputRealVector.y, 0);
    }

    public void Reset()
    {
        // Clears the press state and the returned direction, but leaves touchTime, inputVector and
        // the knob position unchanged.
        _pressState = PressState.Release;
        pressed = false;
        inputRealVector = Vector3.zero;
    }
}
