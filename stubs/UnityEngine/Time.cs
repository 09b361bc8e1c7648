// Stand-in for the Unity engine (UnityEngine): Time (the simulated clock) and Screen.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static double unscaledNow;
        static float m_timeScale = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time
        {
            get { return (float)now; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledNow; }
        }

        public static float timeScale
        {
            get { return m_timeScale; }
            set { m_timeScale = value; }
        }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * m_timeScale;
            unscaledNow += step;
            now += deltaTime;
        }

        internal static void Reset()
        {
            now = 0;
            unscaledNow = 0;
            deltaTime = 0;
            unscaledDeltaTime = 0;
            m_timeScale = 1f;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed sizes here; Unity reports the real screen or window size in pixels.
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }
}
