// Stand-in for the Unity engine: Time. The clock moves only when the player loop runs a frame
// (PlayerLoop.RunFrame(deltaTime)): deltaTime and time are scaled by timeScale, the unscaled values are not.
namespace UnityEngine
{
    public class Time
    {
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }

        public static float time { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float fixedUnscaledTime => unscaledTime;

        public static float timeScale
        {
            get => s_TimeScale;
            set => s_TimeScale = value < 0f ? 0f : value;
        }

        internal static void Advance(float rawDelta)
        {
            if (rawDelta < 0f) rawDelta = 0f;
            unscaledDeltaTime = rawDelta;
            unscaledTime += rawDelta;
            deltaTime = rawDelta * s_TimeScale;
            time += deltaTime;
        }
    }
}
