/*
 * Turns presses on this panel into either a tap or a long-press drag of a lobby character found by
 * raycasting the Character layer. OnPointerDown records the character under the pointer, Update
 * times the press, and past longPressThreshold StartDrag shows a floating icon and team arrows.
 * OnDrag moves that icon, and OnPointerUp either swaps the pressed character with the one released
 * over or, for a short press, opens the pressed character, then resets the press state.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragPannel : Selectable, IDragHandler, IEventSystemHandler
{
	public DragPannel()
	{
	}

	protected override void Start()
	{
		this._sectionTeam = base.GetComponentInParent<UISectionTeamManagement>();
		this._canvas = UnityEngine.Object.FindObjectOfType<Canvas>();
		this._lobbymgr = LobbyManager.instance;
	}

	private void Update()
	{
		// The timer only runs while held, before the drag starts, and with a character selected,
		// so pressing empty space never begins a drag.
		if (this._startPress && !this._startLongPress && null != this._selected)
		{
			this._elapsedTime += Time.deltaTime;
			// With the default 0.5, the drag starts on the first frame where held time passes 0.5
			// s.
			if (this._elapsedTime > this.longPressThreshold)
			{
				this._startLongPress = true;
				this.StartDrag();
			}
		}
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		this._startPress = true;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit;
		if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, LayerMask.GetMask(new string[]
		{
			"Character"
		})))
		{
			this._selected = raycastHit.collider.transform.parent.GetComponent<LobbyCharacter>();
			// The parent object's name is kept as the id used as the swap source at release.
			this._selectedID = raycastHit.collider.transform.parent.name;
		}
		else
		{
			this._selected = null;
			this._selectedID = null;
		}
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		if (this._startLongPress)
		{
			this.floatingIcon.gameObject.SetActive(false);
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit;
			LobbyCharacter lobbyCharacter = null;
			if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, LayerMask.GetMask(new string[]
			{
				"Character"
			})))
			{
				lobbyCharacter = raycastHit.collider.transform.parent.GetComponent<LobbyCharacter>();
			}
			// Releasing over no character only hides the icon and resets.
			if (null != lobbyCharacter)
			{
				LobbyManager.instance.ReplacePlayer(this._selectedID, lobbyCharacter.char_Id, this._sectionTeam.curTeamDeckNum);
			}
		}
		else if (!this._lobbymgr.buildLobbyCharactersCheck)
		{
			// A tap opens the character only when it has a non-empty char_Id.
			if (this._selected != null && this._selected.char_Id != null && this._selected.char_Id.Length > 0)
			{
				this._sectionTeam.ClickCharacter(this._selected.char_Id);
			}
			this._lobbymgr.buildLobbyCharactersCheck = false;
		}
		base.OnPointerUp(eventData);
		this._startPress = false;
		this._startLongPress = false;
		this._elapsedTime = 0f;
		this._sectionTeam.ArrowDisabled();
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (this._startLongPress)
		{
			Vector3 vector = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
			Vector3 vector2 = this.uiCamera.ScreenToWorldPoint(vector);
			vector2.z = 0f;
			this.floatingIcon.transform.position = vector2;
			// Local z is zeroed after the world placement so the icon stays flat on its canvas
			// plane.
			this.floatingIcon.transform.localPosition = new Vector3(this.floatingIcon.transform.localPosition.x, this.floatingIcon.transform.localPosition.y, 0f);
		}
	}

	private void StartDrag()
	{
		if (null != this._selected)
		{
			Data_CharacterInfo data = DataManager.Instance.GetData<Data_CharacterInfo>(this._selected.char_Id);
			this.floatingIcon.GetComponentInChildren<UIDragButton>().GetComponent<Image>().sprite = ResourceManager.Load<Sprite>(data.res_icon);
			this.floatingIcon.gameObject.SetActive(true);
			Vector2 vector;
			if (RectTransformUtility.ScreenPointToLocalPointInRectangle(base.GetComponent<RectTransform>(), Input.mousePosition, this.uiCamera, out vector))
			{
				this.floatingIcon.rectTransform.localPosition = vector;
			}
			this._sectionTeam.ArrowEnable(this._selected.char_Id);
		}
	}

	public Image floatingIcon;

	public float longPressThreshold = 0.5f;

	private LobbyCharacter _selected;

	private bool _startPress;

	private bool _startLongPress;

	private float _elapsedTime;

	private Canvas _canvas;

	private UISectionTeamManagement _sectionTeam;

	private LobbyManager _lobbymgr;

	private string _selectedID;

	public Camera uiCamera;
}
