// Stand-in for the Appsee session-recording SDK: each call is printed.
using System;

namespace AppseeSdk
{
    public static class Appsee
    {
        public static void Start(string apiKey)
        {
            Console.WriteLine("[Appsee] start " + apiKey);
        }

        public static void StartScreen(string name)
        {
            Console.WriteLine("[Appsee] screen " + name);
        }
    }
}
