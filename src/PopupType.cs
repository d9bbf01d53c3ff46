/// <summary>
/// Popup kinds, one per nested class of Popup. The name is the prefab path under Popup/.
/// </summary>
public enum PopupType
{
    ScrollPopup,
    NoButton,
    OneButton,
    TwoButton,
    InfoShop,
    ShortageMonetary,
    InfoElement,
    EnterLive,
    NickName,
    ErrorCode,
    QuitButton,
}
