/*
 * Caches one instance per model type in a dictionary keyed by Type, and persists each one as XML
 * in the app's persistent data folder. GetModel loads lazily: a cache hit, else a disk read, else
 * a fresh default. The result is cached, so later callers share the same object, and their edits
 * are what SaveModelToDisk writes. SetModel swaps the cached object without touching disk. Read
 * errors fall back to a new model and save errors are only logged, so neither throws to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Keeps GameDb and every other model in memory, each saved as
/// &lt;persistentDataPath&gt;/&lt;type name&gt;.xml and read back on the next launch.
/// </summary>
public class OGDatastore : Singleton<OGDatastore>
{
    private bool m_logEnabled = false;
    private Dictionary<Type, object> m_models = new Dictionary<Type, object>();

    public bool LogEnabled
    {
        get { return m_logEnabled; }
        set { m_logEnabled = value; }
    }

    public void Init()
    {
        // Forces GameDb to load now, so the first later access does not hit the disk.
        GetModel<GameDb>();
        if (m_logEnabled)
        {
            Debug.Log("[OGDatastore] Init: data folder " + Application.persistentDataPath);
        }
    }

    public GameDb GameDb
    {
        get { return GetModel<GameDb>(); }
    }

    public void SaveGameDbToDisk()
    {
        SaveModelToDisk<GameDb>();
    }

    /// <summary>
    /// The cached model, else the one saved on disk, else a new one. Either way it is cached.
    /// </summary>
    public T GetModel<T>() where T : class, new()
    {
        object cached;
        if (m_models.TryGetValue(typeof(T), out cached))
        {
            return (T)cached;
        }
        T model = ReadModelFromDisk<T>();
        // A default model is cached too, so a type with no file is created once and not looked for
        // on disk again.
        m_models[typeof(T)] = model;
        return model;
    }

    /// <summary>
    /// Replaces the cached model, as a downloaded RemoteConfig does. SaveModelToDisk keeps it.
    /// </summary>
    public void SetModel<T>(T model) where T : class
    {
        m_models[typeof(T)] = model;
    }

    /// <summary>
    /// Writes the cached model; does nothing when it was never loaded.
    /// </summary>
    public void SaveModelToDisk<T>()
    {
        object model;
        if (!m_models.TryGetValue(typeof(T), out model))
        {
            return;
        }
        string path = ModelPath(typeof(T));
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // The using block closes the file before the log line runs, and also when Serialize
            // throws into the catch.
            using (StreamWriter writer = new StreamWriter(path))
            {
                serializer.Serialize(writer, model);
            }
            if (m_logEnabled)
            {
                Debug.Log("[OGDatastore] Saved " + path);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGDatastore] Cannot save " + path + ": " + e.Message);
        }
    }

    public void _PrintModelFromCache<T>()
    {
        object model;
        if (!m_models.TryGetValue(typeof(T), out model))
        {
            Debug.Log("[OGDatastore] " + typeof(T).Name + " is not in the cache");
            return;
        }
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StringWriter writer = new StringWriter())
        {
            serializer.Serialize(writer, model);
            Debug.Log("[OGDatastore] " + typeof(T).Name + "\n" + writer.ToString());
        }
    }

    private T ReadModelFromDisk<T>() where T : class, new()
    {
        string path = ModelPath(typeof(T));
        if (!File.Exists(path))
        {
            // A first launch has no file, so the model starts from the type's defaults without
            // logging an error.
            return new T();
        }
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StreamReader reader = new StreamReader(path))
            {
                T model = serializer.Deserialize(reader) as T;
                if (m_logEnabled)
                {
                    Debug.Log("[OGDatastore] Loaded " + path);
                }
                // A null result also falls back to defaults, so callers never receive null.
                return model != null ? model : new T();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGDatastore] Cannot read " + path + ": " + e.Message);
            return new T();
        }
    }

    private static string ModelPath(Type type)
    {
        // Example: GameDb maps to <persistentDataPath>/GameDb.xml, using the type's name without
        // its namespace.
        return Path.Combine(Application.persistentDataPath, type.Name + ".xml");
    }
}
