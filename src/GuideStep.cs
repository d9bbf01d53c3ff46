/*
 * Runs one guide step. It puts a full-size transparent raycast image behind its content, ignores
 * touches for a short time, and advances the parent GuidePhase once the input chosen by eventType
 * is done. GuideTouchDetector components send click, down and up events into OnClick, OnPointDown
 * and OnPointUp. For button-type steps, RayCast looks past the guide overlay to find the real UI
 * object underneath and its IGuideEventHandler. That handler is notified after GoNext and then
 * cleared by CleanUp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class GuideStep : MonoBehaviour
{
	public enum DragPosition
	{
		Center,
		Left,
		Right,
	}

	public enum eEventType
	{
		GuideButton_Click,
		TouchScreen,
		GuideButton_Press,
		AutoSkipTime,
		GuideButton_Drag,
		GuideButton_HoldDragObject,
	}

	public GuideAction[] actions;

	GuidePhase phase;
	GuideNotice notice;
	GuideScreen screen;

	public DragPosition dragPos;

	bool enableTouch;
	GameObject backCollider;
	Canvas _mainCanvas;
	IGuideEventHandler pointerEventHandler;
	GuideTouchDetector hold_detector;

	[Header("HoldDragObject")]
	public GameObject holdObject;

	/// <summary>
	/// Stays -1 until Start sets it. Update measures the wait and the auto-skip from it in unscaled
	/// time, so a zero time scale does not stop either.
	/// </summary>
	float startTime = -1f;

	public bool enableNext = true;

	/// <summary>
	/// Touches are ignored until this many unscaled seconds have passed since Start.
	/// </summary>
	float stepWaitingTime = 0.01f;

	public float stepSkipTime = 3f;
	public eEventType eventType = eEventType.TouchScreen;
	public string beginObjectName = string.Empty;
	public string endObjectName = string.Empty;

	[Header("UnderButtonClick")]
	public bool ignoreUnderButton = true;

	void Awake()
	{
		_mainCanvas = GuideManager.mainCanvas;
		if( holdObject != null )
			holdObject.SetActive(false);
	}

	void Start()
	{
		phase = GetComponentInParent<GuidePhase>();
		screen = GetComponentInChildren<GuideScreen>();

		// This invisible image is made the first sibling, behind the step's other children, and is
		// a raycast target, so touches that miss the highlighted area hit the guide instead of the
		// UI below it.
		backCollider = new GameObject("BackCollider");
		backCollider.transform.parent = gameObject.transform;
		backCollider.transform.localScale = Vector3.one;
		backCollider.transform.localPosition = Vector3.zero;
		backCollider.layer = LayerMask.NameToLayer("UI");

		if( screen != null )
		{
			var screenImage = screen.GetComponent<Image>();
			if( screenImage != null )
				screenImage.material = SettingResources.guide_screen;
		}

		var anim = GetComponent<Animation>();
		// When the time scale is 0, autoplay is turned off and playback goes to
		// AnimUtil.TimeScaleZeroPlay with an empty completion callback.
		if( anim != null && TimeManager.instance.timeScale == 0f )
		{
			anim.playAutomatically = false;
			AnimUtil.TimeScaleZeroPlay(this, anim, () => { });
		}

		var colliderImage = backCollider.AddComponent<Image>();
		colliderImage.raycastTarget = true;
		colliderImage.color = new Color(1f, 1f, 1f, 0f);

		var rect = backCollider.GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(0.5f, 0.5f);
		rect.anchorMax = new Vector2(0.5f, 0.5f);
		rect.pivot = new Vector2(0.5f, 0.5f);
		rect.anchoredPosition = Vector2.zero;
		// A fixed 2560x2560 square centred on the step, whatever the screen size.
		rect.sizeDelta = new Vector2(2560f, 2560f);
		rect.SetAsFirstSibling();

		// A detector is added to the screen only if it has none, so its pointer events reach this
		// step.
		if( screen != null && screen.gameObject.GetComponent<GuideTouchDetector>() == null )
			screen.gameObject.AddComponent<GuideTouchDetector>();

		// For TouchScreen steps the back collider gets its own detector and the screen image stops
		// taking raycasts, so a tap anywhere reaches a detector whose click advances the step.
		if( eventType == eEventType.TouchScreen )
		{
			backCollider.AddComponent<GuideTouchDetector>();
			if( screen != null && screen.GetComponent<Image>() )
				screen.GetComponent<Image>().raycastTarget = false;
		}

		startTime = Time.unscaledTime;
	}

	void Update()
	{
		if( !enableTouch )
		{
			if( Time.unscaledTime - startTime > stepWaitingTime )
				enableTouch = true;
		}

		if( eventType == eEventType.AutoSkipTime && enableNext )
		{
			if( Time.unscaledTime - startTime > stepSkipTime )
				GoNext();
		}

		// While the detector reports Hold, holdObject is shown and follows the pointer in
		// canvas-centre coordinates. Any other state hides it.
		if( eventType == eEventType.GuideButton_HoldDragObject && hold_detector != null )
		{
			if( hold_detector.pressState == GuideTouchDetector.PressState.Hold )
			{
				if( holdObject != null )
				{
					holdObject.SetActive(true);
					holdObject.GetComponent<RectTransform>().anchoredPosition = ScreenToCenterCoordinate(hold_detector.position);
				}
			}
			else if( holdObject != null )
			{
				holdObject.SetActive(false);
			}
		}
	}

	public void GoNext()
	{
		if( phase != null )
			phase.OnNext();
	}

	public void OnClick(GameObject obj, PointerEventData pointer, GuideTouchDetector detector)
	{
		if( !enableTouch )
			return;

		switch( eventType )
		{
			case eEventType.TouchScreen:
				TouchScreen();
				break;
			case eEventType.GuideButton_Click:
				GuideButtonClick(obj, pointer);
				break;
		}
	}

	public void OnPointDown(GameObject obj, PointerEventData pointer, GuideTouchDetector detector)
	{
		if( !enableTouch )
			return;

		switch( eventType )
		{
			case eEventType.GuideButton_Drag:
			case eEventType.GuideButton_Press:
				GuideButtonDown(obj, pointer);
				break;
			case eEventType.GuideButton_HoldDragObject:
				// Names are compared without case. A press on any other object clears
				// hold_detector, which stops the preview in Update and blocks completion in
				// OnPointUp.
				if( beginObjectName.ToLower() == obj.name.ToLower() )
				{
					hold_detector = detector;
					GuideButtonDown(obj, pointer);
				}
				else
				{
					hold_detector = null;
				}
				break;
		}
	}

	public void OnPointUp(GameObject obj, PointerEventData pointer, GuideTouchDetector detector)
	{
		if( !enableTouch )
			return;

		switch( eventType )
		{
			case eEventType.GuideButton_Press:
				// Counts only if the press lasted past _longTouchTime. The detector calls this
				// before it resets its state to Release, so Hold is still readable here.
				if( detector != null && detector.pressState == GuideTouchDetector.PressState.Hold )
				{
					GoNext();
					if( pointerEventHandler != null )
						pointerEventHandler.OnCustomPress(pointer, phase.name);
					GuideButtonUp(obj, pointer);
				}
				break;
			case eEventType.GuideButton_Drag:
				if( detector != null )
				{
					var dirX = detector.GetInputDirection().x;
					// Examples: dirX 0.4 gives Right, 0 gives Center and -1 gives Left. The step
					// completes only when this matches dragPos.
					var drag = dirX > 0f ? DragPosition.Right : dirX == 0f ? DragPosition.Center : DragPosition.Left;
					if( drag == dragPos )
					{
						GoNext();
						if( pointerEventHandler != null )
							pointerEventHandler.OnCustomDrag(pointer, phase.name);
						GuideButtonUp(obj, pointer);
					}
				}
				break;
			case eEventType.GuideButton_HoldDragObject:
				string enterName = pointer.pointerEnter != null ? pointer.pointerEnter.name : string.Empty;
				// Completes when the pointer is released over endObjectName, after a press that
				// began on beginObjectName.
				if( endObjectName.ToLower() == enterName.ToLower() && hold_detector != null )
				{
					GoNext();
					if( pointerEventHandler != null )
						pointerEventHandler.OnCustomHoldDrag(pointer, phase.name);
					GuideButtonUp(obj, pointer);
				}
				break;
		}
	}

	public void RayCast(GameObject obj, PointerEventData pointer)
	{
		// Otherwise the back collider and the touched object are hidden first, so RaycastAll at
		// the object's screen position hits whatever lies beneath. The top hit becomes
		// pointerPress and supplies the handler, and both objects are shown again afterwards.
		if( ignoreUnderButton )
			return;

		if( backCollider != null )
			backCollider.SetActive(false);

		if( obj != null )
		{
			obj.SetActive(false);

			if( _mainCanvas != null )
			{
				pointer.position = _mainCanvas.worldCamera.WorldToScreenPoint(obj.transform.position);

				var results = new List<RaycastResult>();
				EventSystem.current.RaycastAll(pointer, results);

				if( results.Count > 0 )
				{
					pointer.pointerPress = results[0].gameObject;
					pointerEventHandler = results[0].gameObject.GetComponentInParent<IGuideEventHandler>();
				}
			}

			obj.SetActive(true);
		}

		if( backCollider != null )
			backCollider.SetActive(true);
	}

	public void CleanUp(PointerEventData pointer)
	{
		pointerEventHandler = null;
	}

	public void GuideButtonDown(GameObject obj, PointerEventData pointer)
	{
		RayCast(obj, pointer);
	}

	public void GuideButtonUp(GameObject obj, PointerEventData pointer)
	{
		CleanUp(pointer);
	}

	void GuideButtonClick(GameObject obj, PointerEventData pointer)
	{
		// The order matters: the raycast finds the handler, GoNext advances, the handler gets the
		// phase name, and only then is it cleared.
		RayCast(obj, pointer);
		GoNext();

		if( pointerEventHandler != null )
			pointerEventHandler.OnCustomClick(pointer, phase.name);

		CleanUp(pointer);
	}

	void TouchScreen()
	{
		GoNext();
	}

	public void DrawBounds()
	{
		if( screen == null )
			return;

		var rect = screen.GetComponent<RectTransform>();
		var corners = new Vector3[4];
		rect.GetWorldCorners(corners);
	}

	Vector2 ScreenToCenterCoordinate(Vector2 screenPos)
	{
		if( null != _mainCanvas )
		{
			// Example: pixelRect centre (960,540), scaleFactor 2 and screen point (1160,540) give
			// (200,0)/2 = (100,0).
			var pos = screenPos - _mainCanvas.pixelRect.center;
			pos /= _mainCanvas.scaleFactor;
			return pos;
		}

		// Integer division, so an odd width such as 1081 gives 540.
		var center = new Vector2(Screen.width / 2, Screen.height / 2);
		return screenPos - center;
	}
}
