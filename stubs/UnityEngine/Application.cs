// Stand-in for the Unity engine (UnityEngine): Application (frame rate, data folder from OG_DATA_DIR, URLs, screenshots).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static int m_targetFrameRate = -1;

        public static int targetFrameRate
        {
            get { return m_targetFrameRate; }
            set { m_targetFrameRate = value; }
        }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("OG_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[URL] " + url);
        }

        /// <summary>
        /// Writes an empty file here, unlike Unity, which saves a PNG of the rendered screen.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
        }
    }
}
