// Stand-in for the Unity engine: Camera and CameraClearFlags. Nothing is drawn; screen and world coordinates are the
// same here, so the conversions hand the point back.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    public sealed class Camera : Behaviour
    {
        public Camera()
        {
            depth = 0f;
            cullingMask = -1;
            clearFlags = CameraClearFlags.Skybox;
            allowHDR = true;
            allowMSAA = true;
            useOcclusionCulling = true;
        }

        // The first enabled camera on the active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                if (go == null) return null;
                Camera cam = go.GetComponent<Camera>();
                return cam != null && cam.enabled ? cam : null;
            }
        }

        public CameraClearFlags clearFlags { get; set; }
        public float depth { get; set; }
        public int cullingMask { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; }

        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, 0f), Vector3.forward);
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }
}
