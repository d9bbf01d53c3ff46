using UnityEngine;

/// <summary>
/// Size and bounds helpers for RectTransform.
/// </summary>
public static class RectTransformEx
{
    public static Vector2 getSize(this RectTransform self)
    {
        return self.rect.size;
    }

    /// <summary>
    /// Resizes the rect around its pivot by moving its edges, so it works whatever the anchors are.
    /// </summary>
    public static void setSize(this RectTransform self, Vector2 size)
    {
        Vector2 oldSize = self.rect.size;
        Vector2 pivot = self.pivot;
        float dx = size.x - oldSize.x;
        float dy = size.y - oldSize.y;
        self.offsetMin = self.offsetMin - new Vector2(dx * pivot.x, dy * pivot.y);
        self.offsetMax = self.offsetMax + new Vector2(dx * (1f - pivot.x), dy * (1f - pivot.y));
    }

    /// <summary>
    /// True when the top edge of target, raised by offset, is still inside the top of area.
    /// </summary>
    public static bool inScreenRect2(RectTransform area, RectTransform target, float offset)
    {
        Vector3[] areaCorners = new Vector3[4];
        Vector3[] targetCorners = new Vector3[4];
        area.GetWorldCorners(areaCorners);
        target.GetWorldCorners(targetCorners);
        // Corners run bottom-left, top-left, top-right, bottom-right.
        return targetCorners[1].y + offset <= areaCorners[1].y;
    }

    /// <summary>
    /// True when the bottom edge of target, moved by offset (negative is down), is still inside the
    /// bottom of area.
    /// </summary>
    public static bool inScreenRect3(RectTransform area, RectTransform target, float offset)
    {
        Vector3[] areaCorners = new Vector3[4];
        Vector3[] targetCorners = new Vector3[4];
        area.GetWorldCorners(areaCorners);
        target.GetWorldCorners(targetCorners);
        return targetCorners[0].y + offset >= areaCorners[0].y;
    }
}
