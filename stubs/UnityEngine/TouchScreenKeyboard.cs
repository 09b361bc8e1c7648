// Stand-in for the Unity engine (UnityEngine): the on-screen keyboard; the host types its text with Finish.
using System;

namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default,
        NumberPad = 4
    }

    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard last;

        public string text { get; set; }

        public bool done { get; private set; }

        public bool active { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            Console.WriteLine("[Keyboard] open \"" + text + "\"");
            last = new TouchScreenKeyboard();
            last.text = text;
            last.active = true;
            return last;
        }

        // Host: the player types text and presses done on the last opened keyboard.
        public static void Finish(string text)
        {
            if (last == null)
            {
                throw new InvalidOperationException("No keyboard is open.");
            }
            last.text = text;
            last.done = true;
            last.active = false;
        }
    }
}
