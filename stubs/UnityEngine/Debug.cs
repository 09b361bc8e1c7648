// Stand-in for the Unity engine (UnityEngine): Debug, printed as [Log], [Warning] and [Error] lines.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("[Log] ", message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write("[Log] ", string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write("[Warning] ", message);
        }

        public static void LogError(object message)
        {
            Write("[Error] ", message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write("[Error] ", string.Format(format, args));
        }

        static void Write(string tag, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Trailing line breaks are trimmed and no stack trace is printed, unlike Unity's
            // console.
            Console.WriteLine(tag + text.TrimEnd('\r', '\n'));
        }
    }
}
