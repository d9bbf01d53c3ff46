/// <summary>
/// Base for all popup payloads; Type holds the PopupType key controllers register under.
/// </summary>
public class PopupData
{
    public PopupData() { }

    public PopupData(PopupType type)
    {
        this.Type = type;
    }

    public PopupType Type { get; set; }
}
