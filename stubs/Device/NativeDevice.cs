// Stand-in for the phone's native alert dialog and share sheet: alerts stay on screen until the host presses a button.
using System;
using System.Collections.Generic;

namespace Device
{
    public class Alert
    {
        public string title;
        public string message;
        public string[] buttons;
        internal Action<int> onPressed;
    }

    public static class NativeDevice
    {
        private static List<Alert> alerts = new List<Alert>();

        /// <summary>
        /// The alert on screen (the last one shown), or null.
        /// </summary>
        public static Alert CurrentAlert
        {
            get { return alerts.Count == 0 ? null : alerts[alerts.Count - 1]; }
        }

        public static void ShowAlert(string title, string message, string[] buttons, Action<int> onPressed)
        {
            Alert alert = new Alert();
            alert.title = title;
            alert.message = message;
            alert.buttons = buttons;
            alert.onPressed = onPressed;
            alerts.Add(alert);

            string line = "[Alert] " + title + ": " + message;
            for (int i = 0; i < buttons.Length; i++)
            {
                line += " [" + i + "] " + buttons[i];
            }
            Console.WriteLine(line.Replace("\n", "\\n"));
        }

        /// <summary>
        /// Host side: closes the alert on screen, then calls its callback with the button index.
        /// </summary>
        public static void PressAlertButton(int index)
        {
            Alert alert = CurrentAlert;
            if (alert == null || index < 0 || index >= alert.buttons.Length)
            {
                Console.WriteLine("[Alert] no button " + index + " on screen");
                return;
            }
            alerts.RemoveAt(alerts.Count - 1);
            Console.WriteLine("[Alert] pressed " + index + " (" + alert.buttons[index] + ")");
            if (alert.onPressed != null)
            {
                alert.onPressed(index);
            }
        }

        public static void Share(string message, string link, string imagePath)
        {
            Console.WriteLine(("[Share] " + message + " | " + link + " | " + imagePath).Replace("\n", "\\n"));
        }
    }
}
