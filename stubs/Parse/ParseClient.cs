// Stand-in for the Parse SDK's client set-up; its server is the folder OG_PARSE_DIR (default <current dir>/parse).
using System;
using System.IO;

namespace Parse
{
    public static class ParseClient
    {
        private static string appId;

        public static void Initialize(string applicationId, string dotnetKey)
        {
            appId = applicationId;
            Console.WriteLine("[Parse] initialize " + applicationId + " in " + Folder);
        }

        private static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("OG_PARSE_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "parse") : dir;
            }
        }

        /// <summary>
        /// The folder that holds one class's objects, one JSON file each.
        /// </summary>
        internal static string ClassFolder(string className)
        {
            if (appId == null)
            {
                throw new InvalidOperationException("You must call ParseClient.Initialize before using the Parse Library.");
            }
            return Path.Combine(Folder, className);
        }
    }
}
