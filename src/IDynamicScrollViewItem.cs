/// <summary>
/// A cell of a DynamicScrollView: knows its data index and its owning view.
/// </summary>
public interface IDynamicScrollViewItem
{
    int GetIndex();
    string GetName();
    void SetIndex(int index);
    void SetScrollView(DynamicScrollView scrollView);
}
