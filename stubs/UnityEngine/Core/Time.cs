// Stand-in for UnityEngine's Time: the engine can't run here; time advances by EngineLoop.DeltaTime per stepped frame.
namespace UnityEngine
{
    /// <summary>Frame time. Every clock here is stepped by the host's frames (EngineLoop), not the wall clock, so runs repeat exactly.</summary>
    public static class Time
    {
        static float scale = 1f;
        static double scaledTotal, unscaledTotal; // summed in double so long runs stay exact to the step

        /// <summary>Scaled seconds of the current frame (EngineLoop.DeltaTime * timeScale).</summary>
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>Scaled seconds at the start of the current frame.</summary>
        public static float time => (float)scaledTotal;
        public static float unscaledTime => (float)unscaledTotal;
        /// <summary>Unscaled seconds of all stepped frames.</summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => scale;
            set => scale = value < 0f ? 0f : value;
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            unscaledTotal += dt;
            scaledTotal += (double)dt * scale;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            scaledTotal = unscaledTotal = 0;
            frameCount = 0;
        }
    }
}
