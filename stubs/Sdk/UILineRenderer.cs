// Stand-in for the "Unity UI Extensions" asset (UnityEngine.UI.Extensions): UILineRenderer, a UI graphic
// that draws a line through its Points. Nothing is drawn here; it keeps the points.
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        /// <summary>The line's points in the graphic's local space (null: no line).</summary>
        public Vector2[] Points { get; set; }
    }
}
