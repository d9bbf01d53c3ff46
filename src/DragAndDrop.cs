using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Token: 0x02000022 RID: 34
public class DragAndDrop : Selectable, IDragHandler, IEventSystemHandler
{
	// Token: 0x060000A5 RID: 165 RVA: 0x00004B62 File Offset: 0x00002D62
	public DragAndDrop()
	{
	}

	// Token: 0x060000A6 RID: 166 RVA: 0x00004B6A File Offset: 0x00002D6A
	protected override void Start()
	{
		base.Start();
		// Looked up once in Start, so the team section must already be registered with UIManager.
		this._teamSection = (UIManager.instance.GetUi(UiId.UISectionTeamManagement) as UISectionTeamManagement);
		this._canvas = UnityEngine.Object.FindObjectOfType<Canvas>();
	}

	// Token: 0x060000A7 RID: 167 RVA: 0x00004B98 File Offset: 0x00002D98
	public void OnDrag(PointerEventData eventData)
	{
		// The pointer delta is in screen pixels. Dividing by the canvas scale keeps the icon under
		// the finger on scaled canvases.
		base.gameObject.GetComponent<Image>().rectTransform.anchoredPosition += eventData.delta / this._canvas.scaleFactor;
	}

	// Token: 0x060000A8 RID: 168 RVA: 0x00004BD4 File Offset: 0x00002DD4
	public override void OnPointerUp(PointerEventData eventData)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit;
		// Only Character-layer colliders count as drop targets. The hit collider's parent name is
		// passed as the target character id.
		if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, LayerMask.GetMask(new string[]
		{
			"Character"
		})))
		{
			LobbyManager.instance.ReplacePlayer(this.charId, raycastHit.collider.transform.parent.name, this._teamSection.curTeamDeckNum);
		}
		// Arrows are hidden and the dragged copy destroyed on every release, whether or not it
		// landed on a character.
		this._teamSection.ArrowDisabled();
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	// Token: 0x04000059 RID: 89
	public string charId;

	// Token: 0x0400005A RID: 90
	private UISectionTeamManagement _teamSection;

	// Token: 0x0400005B RID: 91
	private Canvas _canvas;
}
