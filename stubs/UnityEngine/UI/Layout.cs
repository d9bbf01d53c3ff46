// Stand-in for the Unity engine: UnityEngine.UI canvas and layout components (CanvasScaler, GraphicRaycaster, Mask,
// ContentSizeFitter, LayoutGroup, GridLayoutGroup). Settings are held with Unity's defaults; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2,
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2,
        }

        private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        private ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;

        protected CanvasScaler() { }

        public ScaleMode uiScaleMode
        {
            get { return m_UiScaleMode; }
            set { m_UiScaleMode = value; }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public ScreenMatchMode screenMatchMode
        {
            get { return m_ScreenMatchMode; }
            set { m_ScreenMatchMode = value; }
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        protected GraphicRaycaster() { }

        /// <summary>The canvas's camera; null for an overlay canvas.</summary>
        public override Camera eventCamera
        {
            get
            {
                Canvas canvas = GetComponent<Canvas>();
                if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay
                    || (canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == null))
                    return null;
                return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
            }
        }
    }

    /// <summary>
    /// Unity's Mask limits its children to the area of its graphic; this one has an empty body and
    /// hides nothing.
    /// </summary>
    public class Mask : UIBehaviour, IMaterialModifier
    {
        protected Mask() { }
    }

    /// <summary>
    /// Unity's ContentSizeFitter resizes its RectTransform to fit its content; this one never
    /// changes the rect.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour, ILayoutSelfController
    {
        protected ContentSizeFitter() { }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutGroup
    {
        private RectOffset m_Padding = new RectOffset();

        protected LayoutGroup() { }

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        private Vector2 m_CellSize = new Vector2(100f, 100f);
        private Vector2 m_Spacing = Vector2.zero;

        protected GridLayoutGroup() { }

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }
}
