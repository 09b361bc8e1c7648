// Stand-in for the Unity engine (UnityEngine): Resources, loaded from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string[] extensions = { ".prefab", ".png", ".wav", ".ttf" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        static Object Load(string path, Type type)
        {
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string extension in extensions)
            {
                string file = basePath + extension;
                if (!File.Exists(file))
                {
                    continue;
                }
                Object asset;
                if (!loaded.TryGetValue(file, out asset))
                {
                    asset = Create(file, extension);
                    loaded[file] = asset;
                }
                if (type.IsInstanceOfType(asset))
                {
                    return asset;
                }
            }
            return null;
        }

        static Object Create(string file, string extension)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (extension == ".prefab")
            {
                // A prefab loads as an empty object carrying only its name, without the components
                // or children Unity loads from the prefab file.
                GameObject prefab = new GameObject(name);
                Engine.objects.Remove(prefab);
                return prefab;
            }
            if (extension == ".png")
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.name = name;
                texture.LoadImage(File.ReadAllBytes(file));
                return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            if (extension == ".wav")
            {
                // Clips are created with no samples, so no sound data is read, unlike Unity.
                return AudioClip.Create(name, 0, 1, 44100, false);
            }
            return new Font(name);
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            return type == typeof(Font) ? new Font(Path.GetFileNameWithoutExtension(path)) : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.isDone = true;
            return op;
        }
    }
}
