/*
 * Drives a popup of action buttons that sits over a selected UIElement tile. SetButton takes the
 * tile, shows and positions the popup, tweens the tile's scroll view when either RectTransformEx
 * check fails, and picks the buttons and the panel size (short or long) from the item type, the
 * gauge and isEquiped. Each click handler checks an element_click_check gate, forwards to the
 * parent UISectionBase where it applies, then deselects the tile and calls SetButton(null) to hide
 * the popup. Update keeps the selected tile at unit scale while it stays selected.
 */
using UnityEngine;

public class UIFloatButton : MonoBehaviour
{
    public GameObject btnInfoSelectedShort;
    public GameObject btnInfoSelectedLong;
    public UICustomButton btnInfoChar;
    public UICustomButton btnInfoCharEnchant;
    public UICustomButton btnInfoItem;
    public UICustomButton btnInfoItemEnchant;
    public UICustomButton btnEnchant;
    public UICustomButton btnUse;
    public UICustomButton btnEquip;
    public UICustomButton btnRelease;

    /// <summary>
    /// Tile the popup is showing for; SetButton sets it, and SetButton(null) clears it.
    /// </summary>
    private UIElement _target;
    private UISectionBase _mySection;

    /// <summary>
    /// Ids that SetButton records for the last shown tile of each type; Update compares against
    /// them.
    /// </summary>
    private string checkCharacterName;
    private string checkRacketName;
    private string checkCostumeName;
    private string checkAccName;

    private void Awake()
    {
        // Found once in Awake, so the popup must already sit under its section when it wakes; the
        // info, equip and release handlers forward through it.
        _mySection = GetComponentInParent<UISectionBase>();

    }

    private void Update()
    {
        // Every frame while the target stays selected, its scale is forced back to one if its id
        // matches the id SetButton stored for its type. Disposable items have no stored id and are
        // left alone.
        if (null != _target && _target.isSelected)
        {
            switch (_target.itemType)
            {
                case ITEM_TYPE.CHARACTOR:
                    if (_target.charTableInfo.char_id == checkCharacterName)
                    {
                        _target.transform.localScale = Vector3.one;
                    }
                    break;
                case ITEM_TYPE.DISPOSSIBLE:
                    break;
                case ITEM_TYPE.RACKET:
                    if (_target.racketTableInfo.racket_id == checkRacketName)
                    {
                        _target.transform.localScale = Vector3.one;
                    }
                    break;
                case ITEM_TYPE.COSTUME:
                    if (_target.costumeTableInfo.costume_id == checkCostumeName)
                    {
                        _target.transform.localScale = Vector3.one;
                    }
                    break;
                case ITEM_TYPE.ACCESSARY:
                    if (_target.accTableInfo.accessary_id == checkAccName)
                    {
                        _target.transform.localScale = Vector3.one;
                    }
                    break;
            }
        }
    }

    public void SetButton(UIElement target)
    {
        _target = target;
        // A null or unselected target hides the popup and leaves the stored ids unchanged.
        if (null != _target && _target.isSelected)
        {

            gameObject.SetActive(true);
            // SetAsLastSibling draws the popup above its sibling tiles, and the popup takes the
            // tile's own local position.
            transform.SetAsLastSibling();
            transform.localPosition = _target.transform.localPosition + new Vector3(0, 0);
            
            if(_target.scrollView != null)
            {
                RectTransform scrollRect = _target.scrollView.GetComponent<RectTransform>();
                RectTransform clickedRect = _target.GetComponent<RectTransform>();

                bool bTop = false;
                bool bBottom = false;

                if (scrollRect != null && clickedRect != null)
                {
                    // When either RectTransform is missing, bTop stays false, which sends control
                    // into the first scroll branch.
                    bTop = RectTransformEx.inScreenRect2(scrollRect, clickedRect, 160.0f);
                    bBottom = RectTransformEx.inScreenRect3(scrollRect, clickedRect, -350.0f);
                }

                // The target offset uses integer division of the tile index by 3. For index 7, 7 /
                // 3 = 2, so the first branch tweens to -(2 - 1) * 220 = -220, while the second
                // would tween to -2 * 200 = -400. Each tween runs for 0.25 and writes every step
                // back through SetAnchoredPosition.
                if (!bTop)
                {
                    float startValue = _target.scrollView.GetAnchoredPosition();
                    float itemSize = _target.scrollView.GetItemSize() * 1.3f;
                    float gotoValue = -((_target.index / 3) - 1) * 220;

                    EANumberTween tween = EANumberTween.Start(startValue, gotoValue, 1f, 0.25f);
                    tween.onUpdate = (e) =>
                    {
                        target.scrollView.SetAnchoredPosition(e.number);
                    };
                }
                else if (!bBottom)
                {
                    float startValue = _target.scrollView.GetAnchoredPosition();
                    float itemSize = _target.scrollView.GetItemSize();
                    float gotoValue = -((_target.index / 3)) * 200;

                    EANumberTween tween = EANumberTween.Start(startValue, gotoValue, 1f, 0.25f);
                    tween.onUpdate = (e) =>
                    {
                        target.scrollView.SetAnchoredPosition(e.number);
                    };
                }
            }

            // Each case sets every button and both panels, so nothing shown for a previous tile
            // stays visible.
            switch (_target.itemType)
            {
                case ITEM_TYPE.CHARACTOR:
                    checkCharacterName = _target.charTableInfo.char_id;

                    // A full gauge (value not below maxValue) swaps the info button for its
                    // enchant variant. A top-level item has its gauge set to 1 of 1 and so gets
                    // the enchant variant, while 7 of 10 keeps the plain info button.
                    if (target.lbGauge.value < target.lbGauge.maxValue)
                    {
                        ShowButton(btnInfoChar, true);
                        ShowButton(btnInfoCharEnchant, false);
                    }
                    else
                    {
                        ShowButton(btnInfoChar, false);
                        ShowButton(btnInfoCharEnchant, true);
                    }

                    btnInfoSelectedShort.SetActive(true);
                    btnInfoSelectedLong.SetActive(false);
                    ShowButton(btnInfoItem, false);
                    ShowButton(btnUse, false);
                    ShowButton(btnEquip, false);
                    ShowButton(btnEnchant, false);
                    ShowButton(btnInfoItemEnchant, false);
                    ShowButton(btnRelease, false);
                    break;
                case ITEM_TYPE.DISPOSSIBLE:
                    btnInfoSelectedShort.SetActive(false);
                    btnInfoSelectedLong.SetActive(true);
                    ShowButton(btnInfoChar, false);
                    ShowButton(btnInfoCharEnchant, false);
                    ShowButton(btnInfoItem, true);
                    ShowButton(btnInfoItemEnchant, false);
                    ShowButton(btnUse, true);
                    ShowButton(btnRelease, false);
                    ShowButton(btnEquip, false);
                    ShowButton(btnEnchant, false);
                    break;
                case ITEM_TYPE.RACKET:
                    btnInfoSelectedShort.SetActive(false);
                    btnInfoSelectedLong.SetActive(true);
                    checkRacketName = _target.racketTableInfo.racket_id;

                    ShowButton(btnInfoChar, false);
                    ShowButton(btnInfoCharEnchant, false);
                    ShowButton(btnInfoItem, true);
                    ShowButton(btnUse, false);

                    // The plain info button shown just above is overridden here by the gauge test.
                    if (target.lbGauge.value < target.lbGauge.maxValue)
                    {
                        ShowButton(btnInfoItem, true);
                        ShowButton(btnInfoItemEnchant, false);
                    }
                    else
                    {
                        ShowButton(btnInfoItem, false);
                        ShowButton(btnInfoItemEnchant, true);
                    }

                    // isEquiped is true for any blocked tile, so a blocked racket offers Release
                    // and an unblocked one offers Equip.
                    if (target.isEquiped)
                    {
                        ShowButton(btnRelease, true);
                        ShowButton(btnEquip, false);
                    }
                    else
                    {
                        ShowButton(btnRelease, false);
                        ShowButton(btnEquip, true);
                    }

                    ShowButton(btnEnchant, false);
                    break;
                case ITEM_TYPE.COSTUME:
                    checkCostumeName = _target.costumeTableInfo.costume_id;

                    ShowButton(btnInfoChar, false);
                    ShowButton(btnInfoCharEnchant, false);
                    ShowButton(btnInfoItem, true);
                    ShowButton(btnUse, false);

                    if (target.lbGauge.value < target.lbGauge.maxValue)
                    {
                        ShowButton(btnInfoItem, true);
                        ShowButton(btnInfoItemEnchant, false);
                    }
                    else
                    {
                        ShowButton(btnInfoItem, false);
                        ShowButton(btnInfoItemEnchant, true);
                    }

                    // A blocked costume shows neither Equip nor Release and uses the short panel;
                    // an unblocked one offers Equip on the long panel.
                    if (target.isEquiped)
                    {
                        ShowButton(btnRelease, false);
                        ShowButton(btnEquip, false);

                        btnInfoSelectedShort.SetActive(true);
                        btnInfoSelectedLong.SetActive(false);
                    }
                    else
                    {
                        ShowButton(btnRelease, false);
                        ShowButton(btnEquip, true);

                        btnInfoSelectedShort.SetActive(false);
                        btnInfoSelectedLong.SetActive(true);
                    }

                    ShowButton(btnEnchant, false);
                    break;
                case ITEM_TYPE.ACCESSARY:
                    btnInfoSelectedShort.SetActive(false);
                    btnInfoSelectedLong.SetActive(true);
                    checkAccName = _target.accTableInfo.accessary_id;

                    ShowButton(btnInfoChar, false);
                    ShowButton(btnInfoCharEnchant, false);
                    ShowButton(btnInfoItem, true);
                    ShowButton(btnUse, false);

                    if (target.lbGauge.value < target.lbGauge.maxValue)
                    {
                        ShowButton(btnInfoItem, true);
                        ShowButton(btnInfoItemEnchant, false);
                    }
                    else
                    {
                        ShowButton(btnInfoItem, false);
                        ShowButton(btnInfoItemEnchant, true);
                    }

                    if (target.isEquiped)
                    {
                        ShowButton(btnRelease, true);
                        ShowButton(btnEquip, false);
                    }
                    else
                    {
                        ShowButton(btnRelease, false);
                        ShowButton(btnEquip, true);
                    }

                    ShowButton(btnEnchant, false);
                    break;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The gate is read only from the screen currently shown, either character management or team
    /// management. When that screen object can't be found, the click goes through.
    /// </summary>
    public void OnBtnInfoClick()
    {
        if (UIManager.instance.GetCurrUiId() == UiId.UISectionCharacterManagement)
        {
            UISectionCharacterManagement uiChar = (UISectionCharacterManagement)UIManager.instance.GetUi(UiId.UISectionCharacterManagement);
            if ((null != uiChar) && (false == uiChar.element_click_check)) return;
        }
        else if(UIManager.instance.GetCurrUiId() == UiId.UISectionTeamManagement)
        {
            UISectionTeamManagement uiTeam = (UISectionTeamManagement)UIManager.instance.GetUi(UiId.UISectionTeamManagement);
            if ((null != uiTeam) && (false == uiTeam.element_click_check)) return;
        }

        _mySection.OnInfoClick(_target);

        // The tile is deselected before SetButton(null), because that call clears _target.
        _target.UnSelectButton();
        _target.isSelected = false;
        _target.spSelect.gameObject.SetActive(false);
        SetButton(null);
    }

    /// <summary>
    /// Unlike the info click, this gate always reads the character management screen, whatever
    /// screen is current. This handler only deselects the tile and hides the popup; nothing is
    /// forwarded to the section.
    /// </summary>
    public void OnEnchantClick()
    {
        UISectionCharacterManagement uiChar = (UISectionCharacterManagement)UIManager.instance.GetUi(UiId.UISectionCharacterManagement);
        if ((null != uiChar) && (false == uiChar.element_click_check)) return;

        _target.UnSelectButton();
        SetButton(null);
    }

    /// <summary>
    /// Same gate as OnEnchantClick; this handler also forwards nothing to the section.
    /// </summary>
    public void OnUseClick()
    {
        UISectionCharacterManagement uiChar = (UISectionCharacterManagement)UIManager.instance.GetUi(UiId.UISectionCharacterManagement);
        if ((null != uiChar) && (false == uiChar.element_click_check)) return;

        _target.UnSelectButton();

        SetButton(null);
    }

    /// <summary>
    /// Forwards the tile to the section's OnEquipClick before deselecting it and hiding the popup.
    /// </summary>
    public void OnEquipClick()
    {
        UISectionCharacterManagement uiChar = (UISectionCharacterManagement)UIManager.instance.GetUi(UiId.UISectionCharacterManagement);
        if ((null != uiChar) && (false == uiChar.element_click_check)) return;

        _mySection.OnEquipClick(_target);

        _target.UnSelectButton();
        SetButton(null);
    }

    /// <summary>
    /// Forwards the tile to the section's OnReleaseClick, then deselects it and hides the popup
    /// like the other handlers.
    /// </summary>
    public void OnReleaseClick()
    {
        UISectionCharacterManagement uiChar = (UISectionCharacterManagement)UIManager.instance.GetUi(UiId.UISectionCharacterManagement);
        if ((null != uiChar) && (false == uiChar.element_click_check)) return;

        _mySection.OnReleaseClick(_target);

        _target.UnSelectButton();
        SetButton(null);
    }

    /// <summary>
    /// Two overloads, one for UICustomButton and one for Unity's Button, each setting the button's
    /// GameObject active state to isShow.
    /// </summary>
    public void ShowButton(UICustomButton button, bool isShow)
    {
        if (isShow)
            button.gameObject.SetActive(true);
        else
            button.gameObject.SetActive(false);
    }

    public void ShowButton(UnityEngine.UI.Button button, bool isShow)
    {
        if (isShow)
            button.gameObject.SetActive(true);
        else
            button.gameObject.SetActive(false);
    }
}
