// Stand-in for the Parse SDK's ParseQuery: reads the class's JSON files under OG_PARSE_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseQuery<T> where T : ParseObject
    {
        private readonly string className;
        private readonly Dictionary<string, object> conditions;

        internal ParseQuery(string className) : this(className, new Dictionary<string, object>())
        {
        }

        private ParseQuery(string className, Dictionary<string, object> conditions)
        {
            this.className = className;
            this.conditions = conditions;
        }

        /// <summary>
        /// A new query that also requires key == value ("objectId" matches the id).
        /// </summary>
        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            Dictionary<string, object> more = new Dictionary<string, object>(conditions);
            more[key] = value;
            return new ParseQuery<T>(className, more);
        }

        /// <summary>
        /// The files are read on the calling thread, so the task is complete on return; no result
        /// limit applies here, while the Parse server returns at most 100 objects unless a limit is
        /// set.
        /// </summary>
        public Task<IEnumerable<T>> FindAsync()
        {
            string where = "";
            foreach (KeyValuePair<string, object> pair in conditions)
            {
                where += " " + pair.Key + "=" + pair.Value;
            }
            try
            {
                string folder = ParseClient.ClassFolder(className);
                List<T> found = new List<T>();
                if (Directory.Exists(folder))
                {
                    string[] files = Directory.GetFiles(folder, "*.json");
                    Array.Sort(files, StringComparer.Ordinal);
                    foreach (string file in files)
                    {
                        ParseObject obj = ParseObject.Load(className, file);
                        if (Matches(obj))
                        {
                            found.Add((T)obj);
                        }
                    }
                }
                Console.WriteLine("[Parse] find " + className + where + ": " + found.Count + " found");
                return Task.FromResult<IEnumerable<T>>(found);
            }
            catch (Exception e)
            {
                Console.WriteLine("[Parse] find " + className + where + " failed: " + e.Message);
                return Task.FromException<IEnumerable<T>>(e);
            }
        }

        /// <summary>
        /// Values are compared as JSON, so 5 and 5L match, as they do on the server.
        /// </summary>
        private bool Matches(ParseObject obj)
        {
            foreach (KeyValuePair<string, object> pair in conditions)
            {
                object stored;
                if (pair.Key == "objectId")
                {
                    stored = obj.ObjectId;
                }
                else if (obj.Keys.Contains(pair.Key))
                {
                    stored = obj[pair.Key];
                }
                else
                {
                    return false;
                }
                if (JsonSerializer.Serialize(stored) != JsonSerializer.Serialize(pair.Value))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
