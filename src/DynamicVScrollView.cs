/*
 * Vertical version of DynamicScrollView: it maps the list position to the negated content y and
 * reads sizes from the content and viewport rects. Awake fixes the direction and limits the
 * ScrollRect to vertical movement.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Dynamic V Scroll View")]
public class DynamicVScrollView : DynamicScrollView
{
    protected override float contentAnchoredPosition
    {
        get
        {
            // Negated so moving down the list gives the decreasing value the base class expects.
            return -this._contentRect.anchoredPosition.y;
        }
        set
        {
            _contentRect.anchoredPosition = new Vector2(_contentRect.anchoredPosition.x, -value);
        }
    }

    protected override float contentSizeH
    {
        get { return this._contentRect.rect.height; }
    }

    protected override float contentSizeW
    {
        get { return this._contentRect.rect.width; }
    }

    protected override float viewportSizeH
    {
        get { return _viewportRect.rect.height; }
    }

    protected override float viewportSizeW
    {
        get { return _viewportRect.rect.width; }
    }

    protected override void Awake()
    {
        base.Awake();
        // Set after base.Awake, so the direction is fixed before Init builds containers.
        _direction = DynamicScrollView.Direction.Vertical;
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        if(scrollRect != null)
        {
            scrollRect.vertical = true;
            scrollRect.horizontal = false;
        }
    }
}
