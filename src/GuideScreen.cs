/*
 * Stretches the image quad to half-extents of 2580 units on each axis with UVs 0 to 1. It passes
 * the material the ratio of the covered size to the rect size: a 1290-high rect gives _InvHoleH =
 * 2580·2/1290 = 4. A zero dimension yields 0 to avoid dividing by zero.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[DisallowMultipleComponent]
[ExecuteInEditMode]

public class GuideScreen : BaseMeshEffect
{
    float screenWidth = 2580;
    float screenHeight = 2580;

    public override void ModifyMesh(VertexHelper vh)
    {
        RectTransform r = graphic.rectTransform;

        UIVertex vert = new UIVertex();

        graphic.material.SetFloat("_InvHoleH", r.rect.height == 0 ? 0 : (float)screenHeight * 2f / r.rect.height);
        graphic.material.SetFloat("_InvHoleW", r.rect.width == 0 ? 0 : (float)screenWidth * 2f / r.rect.width);

        // Vertices 0 to 3 are set to bottom-left, top-left, top-right and bottom-right, matching
        // their UV corners.
        vh.PopulateUIVertex(ref vert, 0);

        vert.position.x = -screenWidth;
        vert.position.y = -screenHeight;
        vert.uv0 = new Vector2(0, 0);
        vh.SetUIVertex(vert, 0);

        vh.PopulateUIVertex(ref vert, 1);

        vert.position.x = -screenWidth;
        vert.position.y = screenHeight;
        vert.uv0 = new Vector2(0, 1);
        vh.SetUIVertex(vert, 1);

        vh.PopulateUIVertex(ref vert, 2);

        vert.position.x = screenWidth;
        vert.position.y = screenHeight;
        vert.uv0 = new Vector2(1, 1);
        vh.SetUIVertex(vert, 2);

        vh.PopulateUIVertex(ref vert, 3);

        vert.position.x = screenWidth;
        vert.position.y = -screenHeight;
        vert.uv0 = new Vector2(1, 0);
        vh.SetUIVertex(vert, 3);
    }
}
