/*
 * Horizontal variant of DynamicScrollView: the scroll position is the content's anchored x, sizes
 * come from the content and viewport rects, and Awake marks the direction horizontal and locks the
 * ScrollRect to horizontal-only movement.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Dynamic H Scroll View")]
public class DynamicHScrollView : DynamicScrollView
{
	protected override float contentAnchoredPosition
	{
		get
		{
			return this._contentRect.anchoredPosition.x;
		}
		set
		{
			// Writing a position moves only x and keeps the content's current y.
			this._contentRect.anchoredPosition = new Vector2(value, this._contentRect.anchoredPosition.y);
		}
	}

	protected override float contentSizeH
	{
		get
		{
			return this._contentRect.rect.height;
		}
	}

	protected override float contentSizeW
	{
		get
		{
			return this._contentRect.rect.width;
		}
	}

	protected override float viewportSizeH
	{
		get
		{
			return this._viewportRect.rect.height;
		}
	}

	protected override float viewportSizeW
	{
		get
		{
			return this._viewportRect.rect.width;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this._direction = DynamicScrollView.Direction.Horizontal;
		ScrollRect component = base.GetComponent<ScrollRect>();
		if (component != null)
		{
			component.vertical = false;
			component.horizontal = true;
		}
	}
}
