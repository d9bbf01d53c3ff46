using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Token: 0x02000023 RID: 35
public class DragPannel : Selectable, IDragHandler, IEventSystemHandler
{
	// Token: 0x060000AA RID: 170 RVA: 0x00004CC2 File Offset: 0x00002EC2
	public DragPannel()
	{
	}

	// Token: 0x060000AB RID: 171 RVA: 0x00004D4E File Offset: 0x00002F4E
	protected override void Start()
	{
		this._sectionTeam = base.GetComponentInParent<UISectionTeamManagement>();
		this._canvas = UnityEngine.Object.FindObjectOfType<Canvas>();
		this._lobbymgr = LobbyManager.instance;
	}

	// Token: 0x060000AC RID: 172 RVA: 0x00004D74 File Offset: 0x00002F74
	private void Update()
	{
		// A press becomes a long press after being held longer than longPressThreshold seconds
		// (0.5 by default) with a character selected. StartDrag runs only once per press.
		if (this._startPress && !this._startLongPress && null != this._selected)
		{
			this._elapsedTime += Time.deltaTime;
			if (this._elapsedTime > this.longPressThreshold)
			{
				this._startLongPress = true;
				this.StartDrag();
			}
		}
	}

	// Token: 0x060000AD RID: 173 RVA: 0x00004DD4 File Offset: 0x00002FD4
	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		this._startPress = true;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit;
		// Only Character-layer colliders are picked. The selection is the LobbyCharacter on the
		// collider's parent, and its name is the id.
		if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, LayerMask.GetMask(new string[]
		{
			"Character"
		})))
		{
			this._selected = raycastHit.collider.transform.parent.GetComponent<LobbyCharacter>();
			this._selectedID = raycastHit.collider.transform.parent.name;
		}
		else
		{
			this._selected = null;
			this._selectedID = null;
		}
	}

	// Token: 0x060000AE RID: 174 RVA: 0x00004E5C File Offset: 0x0000305C
	public override void OnPointerUp(PointerEventData eventData)
	{
		// Long press: dropping onto a character swaps the two in the current deck. Releasing over
		// empty space only hides the icon.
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
			if (null != lobbyCharacter)
			{
				LobbyManager.instance.ReplacePlayer(this._selectedID, lobbyCharacter.char_Id, this._sectionTeam.curTeamDeckNum);
			}
		}
		else if (!this._lobbymgr.buildLobbyCharactersCheck)
		{
			// Short press: treated as a tap on the character, but only if it has a non-empty id.
			if (this._selected != null && this._selected.char_Id != null && this._selected.char_Id.Length > 0)
			{
				this._sectionTeam.ClickCharacter(this._selected.char_Id);
			}
			this._lobbymgr.buildLobbyCharactersCheck = false;
		}
		base.OnPointerUp(eventData);
		// Press state is reset on every release, so the next press times from zero.
		this._startPress = false;
		this._startLongPress = false;
		this._elapsedTime = 0f;
		this._sectionTeam.ArrowDisabled();
	}

	// Token: 0x060000AF RID: 175 RVA: 0x00004F94 File Offset: 0x00003194
	public void OnDrag(PointerEventData eventData)
	{
		if (this._startLongPress)
		{
			Vector3 vector = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
			// The pointer is mapped into UI-camera world space, then local z is zeroed so the icon
			// stays on the canvas plane.
			Vector3 vector2 = this.uiCamera.ScreenToWorldPoint(vector);
			vector2.z = 0f;
			this.floatingIcon.transform.position = vector2;
			this.floatingIcon.transform.localPosition = new Vector3(this.floatingIcon.transform.localPosition.x, this.floatingIcon.transform.localPosition.y, 0f);
		}
	}

	// Token: 0x060000B0 RID: 176 RVA: 0x00005054 File Offset: 0x00003254
	private void StartDrag()
	{
		if (null != this._selected)
		{
			// The icon sprite comes from the character's data row. Arrows show for this character
			// until release.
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

	// Token: 0x04000060 RID: 96
	public Image floatingIcon;

	// Token: 0x04000061 RID: 97
	public float longPressThreshold = 0.5f;

	// Token: 0x04000062 RID: 98
	private LobbyCharacter _selected;

	// Token: 0x04000063 RID: 99
	private bool _startPress;

	// Token: 0x04000064 RID: 100
	private bool _startLongPress;

	// Token: 0x04000065 RID: 101
	private float _elapsedTime;

	// Token: 0x04000066 RID: 102
	private Canvas _canvas;

	// Token: 0x04000067 RID: 103
	private UISectionTeamManagement _sectionTeam;

	// Token: 0x04000068 RID: 104
	private LobbyManager _lobbymgr;

	// Token: 0x04000069 RID: 105
	private string _selectedID;

	// Token: 0x0400006A RID: 106
	public Camera uiCamera;
}
