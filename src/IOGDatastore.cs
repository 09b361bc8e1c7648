/// <summary>
/// Contract for a disk store of models fetched by type and saved one at a time or all together.
/// Underscore-prefixed calls read the models as XML strings or delete them.
/// </summary>
public interface IOGDatastore
{
    bool LogEnabled { get; set; }

    void Init();

    GameDb GameDb { get; }
    void SaveGameDbToDisk();

    T GetModel<T>() where T : class, new();
    void SaveModelToDisk<T>();
    void SaveAllModelsToDisk();

    string __ReadModelFromDiskAsXmlString<T>() where T : class;
    string _ReadAllModelsFromDiskAsXmlString();
    void __DeleteAllModelsFromDisk();
    void __DeleteModelFromDisk<T>() where T : class;
}
