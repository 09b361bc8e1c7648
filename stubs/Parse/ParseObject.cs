// Stand-in for the Parse SDK's ParseObject: a save writes OG_PARSE_DIR/<className>/<objectId>.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        private readonly string className;
        private Dictionary<string, object> data = new Dictionary<string, object>();

        public ParseObject(string className)
        {
            this.className = className;
        }

        public string ObjectId { get; set; }

        public object this[string key]
        {
            get { return data[key]; }
            set { data[key] = value; }
        }

        public ICollection<string> Keys
        {
            get { return data.Keys; }
        }

        public T Get<T>(string key)
        {
            object value = data[key];
            if (value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public static ParseQuery<ParseObject> GetQuery(string className)
        {
            return new ParseQuery<ParseObject>(className);
        }

        /// <summary>
        /// With an ObjectId, writes this object's keys over that stored object; without one, stores
        /// a new object and sets ObjectId.
        /// </summary>
        public Task SaveAsync()
        {
            // The save runs on the calling thread and the returned task is already finished,
            // unlike the SDK, which saves over the network.
            try
            {
                string folder = ParseClient.ClassFolder(className);
                Directory.CreateDirectory(folder);
                bool isNew = string.IsNullOrEmpty(ObjectId);
                string id = isNew ? Guid.NewGuid().ToString("N").Substring(0, 10) : ObjectId;
                string file = Path.Combine(folder, id + ".json");
                Dictionary<string, object> stored = new Dictionary<string, object>();
                if (!isNew)
                {
                    if (!File.Exists(file))
                    {
                        throw new InvalidOperationException("Object not found: " + className + " " + id);
                    }
                    stored = Load(className, file).data;
                }
                foreach (KeyValuePair<string, object> pair in data)
                {
                    stored[pair.Key] = pair.Value;
                }
                File.WriteAllText(file, JsonSerializer.Serialize(stored));
                ObjectId = id;
                Console.WriteLine("[Parse] " + (isNew ? "created " : "updated ") + className + " " + id);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                Console.WriteLine("[Parse] save " + className + " failed: " + e.Message);
                return Task.FromException(e);
            }
        }

        internal static ParseObject Load(string className, string file)
        {
            ParseObject obj = new ParseObject(className);
            obj.ObjectId = Path.GetFileNameWithoutExtension(file);
            foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
            {
                obj.data[pair.Key] = Plain(pair.Value);
            }
            return obj;
        }

        /// <summary>
        /// A stored JSON value as the SDK hands it back: string, long, double, bool or null.
        /// </summary>
        private static object Plain(JsonElement value)
        {
            long number;
            switch (value.ValueKind)
            {
                case JsonValueKind.String:
                    return value.GetString();
                case JsonValueKind.Number:
                    return value.TryGetInt64(out number) ? (object)number : value.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.Null:
                    return null;
            }
            // JSON arrays and objects come back as JsonElement here, while the SDK decodes them
            // into lists and dictionaries.
            return value;
        }
    }
}
