using UnityEngine;
using UnityEngine.UI;

// Token: 0x02000047 RID: 71
[AddComponentMenu("UI/Dynamic H Scroll View")]
public class DynamicHScrollView : DynamicScrollView
{
	// Token: 0x170000C4 RID: 196
	// (get) Token: 0x060001FF RID: 511 RVA: 0x0000E844 File Offset: 0x0000CA44
	// (set) Token: 0x06000200 RID: 512 RVA: 0x0000E85F File Offset: 0x0000CA5F
	protected override float contentAnchoredPosition
	{
		get
		{
			// For horizontal scrolling the position is the content's x. The setter leaves y
			// untouched.
			return this._contentRect.anchoredPosition.x;
		}
		set
		{
			this._contentRect.anchoredPosition = new Vector2(value, this._contentRect.anchoredPosition.y);
		}
	}

	// Token: 0x170000C5 RID: 197
	// (get) Token: 0x06000201 RID: 513 RVA: 0x0000E881 File Offset: 0x0000CA81
	protected override float contentSizeH
	{
		get
		{
			return this._contentRect.rect.height;
		}
	}

	// Token: 0x170000C6 RID: 198
	// (get) Token: 0x06000202 RID: 514 RVA: 0x0000E893 File Offset: 0x0000CA93
	protected override float contentSizeW
	{
		get
		{
			return this._contentRect.rect.width;
		}
	}

	// Token: 0x170000C8 RID: 200
	// (get) Token: 0x06000204 RID: 516 RVA: 0x0000E8C1 File Offset: 0x0000CAC1
	protected override float viewportSizeH
	{
		get
		{
			return this._viewportRect.rect.height;
		}
	}

	// Token: 0x170000C9 RID: 201
	// (get) Token: 0x06000205 RID: 517 RVA: 0x0000E8D3 File Offset: 0x0000CAD3
	protected override float viewportSizeW
	{
		get
		{
			return this._viewportRect.rect.width;
		}
	}

	// Token: 0x06000206 RID: 518 RVA: 0x0000E8E8 File Offset: 0x0000CAE8
	protected override void Awake()
	{
		base.Awake();
		// The direction is forced only after base Awake has run. The ScrollRect, if present, is
		// limited to horizontal movement.
		this._direction = DynamicScrollView.Direction.Horizontal;
		ScrollRect component = base.GetComponent<ScrollRect>();
		if (component != null)
		{
			component.vertical = false;
			component.horizontal = true;
		}
	}
}
