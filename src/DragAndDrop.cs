/*
 * Dragged UI icon for character charId: it follows the pointer, and on release raycasts the
 * Character layer and, on a hit, asks LobbyManager to swap charId with the hit object's parent
 * name in the current team deck.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragAndDrop : Selectable, IDragHandler, IEventSystemHandler
{
	public DragAndDrop()
	{
	}

	protected override void Start()
	{
		base.Start();
		this._teamSection = (UIManager.instance.GetUi(UiId.UISectionTeamManagement) as UISectionTeamManagement);
		this._canvas = UnityEngine.Object.FindObjectOfType<Canvas>();
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Pointer delta is in screen pixels; dividing by scaleFactor gives canvas units, so 20 px
		// at scale 2 moves 10.
		base.gameObject.GetComponent<Image>().rectTransform.anchoredPosition += eventData.delta / this._canvas.scaleFactor;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit;
		if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, LayerMask.GetMask(new string[]
		{
			"Character"
		})))
		{
			LobbyManager.instance.ReplacePlayer(this.charId, raycastHit.collider.transform.parent.name, this._teamSection.curTeamDeckNum);
		}
		this._teamSection.ArrowDisabled();
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	public string charId;

	private UISectionTeamManagement _teamSection;

	private Canvas _canvas;
}
