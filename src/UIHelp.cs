/*
 * A help button that the player can drag or click. Dragging moves it with the pointer and shows a
 * trash-can target whose sprite changes while the button is inside a rectangle spanned by two
 * corner points. Releasing inside that rectangle hides the button; in every case it then slides
 * back to the left or right resting x, depending on which side of a reference x it sits. A click
 * outside a drag opens the help guide for the current UI and slides the button to a side-specific
 * click position. OnEnable caches the rectangle's corners, so later layout changes are not picked
 * up until the next enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIHelp : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private Canvas _canvas;
    private bool isDrag;
    [Header("Help")]
    public GameObject help_treshcan;
    public Image help_treshcan_img;
    public Sprite after_treshcan;
    public Sprite pre_treshcan;

    [Header("Pos")]
    public Transform criteria_position;
    public Transform left_treshcan_position;
    public Transform right_treshcan_position;

    public Transform default_left_position;
    public Transform default_right_position;

    public Transform click_left_position;
    public Transform click_right_position;

    private Vector3 treshcan_left_position;
    private Vector3 treshcan_right_position;
    // Use this for initialization
    void Start ()
    {
        // An object tagged MainCanvas with a Canvas must exist; its scaleFactor is used to turn
        // screen drag deltas into canvas units.
        _canvas = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<Canvas>();
        help_treshcan.gameObject.SetActive(false);
        this.transform.localPosition = default_left_position.localPosition;
    }

    void OnEnable()
    {
        this.transform.localPosition = default_left_position.localPosition;
        // The corners are shifted by the trash can's own local position so the hit test can
        // compare them against the button's localPosition.
        treshcan_left_position = left_treshcan_position.localPosition + help_treshcan.transform.localPosition;
        treshcan_right_position = right_treshcan_position.localPosition + help_treshcan.transform.localPosition;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDrag = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        isDrag = true;
        help_treshcan.gameObject.SetActive(true);
        // Example: a 20-pixel pointer move on a canvas with scaleFactor 2 moves the button 10
        // units.
        this.GetComponent<RectTransform>().anchoredPosition += eventData.delta / _canvas.scaleFactor;

        // This is an inclusive box test: the left corner acts as the minimum and the right corner
        // as the maximum on both axes.
        if (treshcan_left_position.x <= this.transform.localPosition.x && treshcan_left_position.y <= this.transform.localPosition.y
            && treshcan_right_position.x >= this.transform.localPosition.x && treshcan_right_position.y >= this.transform.localPosition.y)
        {
            help_treshcan.GetComponent<Image>().sprite = after_treshcan;
            help_treshcan_img.sprite = after_treshcan;
        }
        else
        {
            help_treshcan.GetComponent<Image>().sprite = pre_treshcan;
            help_treshcan_img.sprite = pre_treshcan;
        }     
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        if (treshcan_left_position.x <= this.transform.localPosition.x && treshcan_left_position.y <= this.transform.localPosition.y
            && treshcan_right_position.x >= this.transform.localPosition.x && treshcan_right_position.y >= this.transform.localPosition.y)
        {
            // Dropping inside the trash can hides the button; the trash can itself is hidden
            // either way.
            this.gameObject.SetActive(false);
        }
        help_treshcan.gameObject.SetActive(false);
        FinishGuide();
    }

    public void FinishGuide()
    {
        // Strictly left of the reference x goes to the left rest position; exactly on it or beyond
        // goes right.
        if (this.transform.localPosition.x < criteria_position.transform.localPosition.x)
        {
            // Only x is tweened; each update keeps the current y.
            EANumberTween.Start(this.transform.localPosition.x, default_left_position.localPosition.x, 0.1f, 0.1f).onUpdate = (EANumberTween.Event e) => {
                this.transform.localPosition = new Vector2(e.number, transform.localPosition.y);
            };
        }
        else
        {
            EANumberTween.Start(this.transform.localPosition.x, default_right_position.localPosition.x, 0.1f, 0.1f).onUpdate = (EANumberTween.Event e) => {
                this.transform.localPosition = new Vector2(e.number, transform.localPosition.y);
            };
        }
    }

    public void OnClickHelpBtn()
    {
        // isDrag is cleared only in OnEndDrag, so clicks that arrive while a drag is still in
        // progress are ignored.
        if (!isDrag)
        {
            UiCtrl thisUI = UIManager.instance.GetCurrUi();
            OutGameGuideManager.instance.OnHelpGuide(thisUI, null);

            if (this.transform.localPosition.x < criteria_position.transform.localPosition.x)
            {
                EANumberTween.Start(this.transform.localPosition.x, click_left_position.localPosition.x, 0.1f, 0.1f).onUpdate = (EANumberTween.Event e) =>
                {
                    this.transform.localPosition = new Vector2(e.number, transform.localPosition.y);
                };
            }
            else
            {
                EANumberTween.Start(this.transform.localPosition.x, click_right_position.localPosition.x, 0.1f, 0.1f).onUpdate = (EANumberTween.Event e) =>
                {
                    this.transform.localPosition = new Vector2(e.number, transform.localPosition.y);
                };
            }
        }      
    }
}
