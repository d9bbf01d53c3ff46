/*
 * Takes pointer events on a UI object and passes click, down and up to the GuideStep in its
 * parents, along with itself, so the step can read press state and drag direction. Down records
 * the start time and position. LateUpdate turns elapsed unscaled time into a PressState each
 * frame. Up notifies the step first and only then resets the vector and state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class GuideTouchDetector : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
	public float       _longTouchTime = 0.3f;
	public float       _semi_longTouchTime = 0.3f;

	public int         joystickHandleDistance = 1;
	public Vector3     inputVector;

	Image              bgImage;

	public enum Align {
		Center,
		Side,
	}

	Align align;

	public enum PressState
	{
		Touch,
		SemiHold,
		Hold,
		Release,
	}

	PressState _pressState = PressState.Release;

	public PressState pressState
	{
		get { return _pressState; }
	}

	GuideStep step;
	bool pressed;
	float pressedTime;

	[HideInInspector]
	public float touchTime;

	public Vector3 position = Vector3.zero;
	public Vector3 down_position = Vector3.zero;

	Vector3[] fourCornersArray = new Vector3[4];

	public void Awake()
	{
		step = gameObject.GetComponentInParent<GuideStep>();
		bgImage = GetComponent<Image>();
		if (null != bgImage)
			bgImage.rectTransform.GetWorldCorners(fourCornersArray);


	}
		
	public void OnPointerClick(PointerEventData eventData)
	{
		if( step != null )
			step.OnClick(gameObject, eventData, this);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		pressed = true;
		pressedTime = Time.unscaledTime;
		touchTime = 0f;

		position = eventData.position;
		down_position = eventData.position;
		OnPointerDrag(eventData);

		if( step != null )
			step.OnPointDown(gameObject, eventData, this);
	}
	
	public void OnPointerUp(PointerEventData eventData)
	{
		// The step reads pressState and inputVector here, so their reset must come after this
		// call.
		position = eventData.position;

		if( step != null )
			step.OnPointUp(gameObject, eventData, this);

		inputVector = Vector3.zero;
		_pressState = PressState.Release;
		pressed = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		position = eventData.position;
		OnPointerDrag(eventData);
	}
	
	public void OnPointerDrag(PointerEventData ped)
	{
		// Only the horizontal offset from the press point counts, clamped to length 1. A 300-pixel
		// drag right gives (1,0,0), and a 0.5-pixel drag gives (0.5,0,0).
		inputVector = new Vector3(position.x - down_position.x, 0, 0);

		inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;
	}

	public void LateUpdate()
	{
		if( pressed )
		{
			touchTime = Mathf.Abs( Time.unscaledTime - pressedTime );
			// The longest threshold is checked first. With the 0.3 s defaults, a press held 0.5 s
			// gives Hold and one held 0.1 s gives Touch.
			_pressState = touchTime > _longTouchTime ? PressState.Hold : touchTime > _semi_longTouchTime ? PressState.SemiHold :PressState.Touch;
		}
		else
		{
			_pressState = PressState.Release;
		}
	}
	
	public Vector3 GetInputDirection()
	{
		return new Vector3 (inputVector.x, inputVector.y, 0);
	}
}
