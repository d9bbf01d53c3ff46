/*
 * Turns presses on a UI panel into character clicks. Pointer-down casts a ray from the main camera
 * into the "Character" layer and remembers the character it hits. Pointer-up casts again and, if
 * anything on that layer is under the pointer, passes the remembered character to the parent
 * section manager that Start found.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PointerPanel : Selectable
{
    private UISectionMainManagement _sectionMain;

    private LobbyCharacter _selected;

    protected override void Start()
    {
        _sectionMain = GetComponentInParent<UISectionMainManagement>();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        Camera cam = Camera.main;
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, LayerMask.GetMask("Character")))
        {
            // The collider sits on a child object, so LobbyCharacter is read from its parent; the
            // character stored here is the one sent on release, not the one under the pointer at
            // release.
            _selected = hit.collider.transform.parent.GetComponent<LobbyCharacter>();
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);

        Camera cam = Camera.main;
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, LayerMask.GetMask("Character")))
        {
            _sectionMain.ClickCharacter(_selected);
        }
    }
}
