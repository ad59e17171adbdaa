using UnityEngine;

public partial class ResourceManager
{
    /// <summary>
    /// Typed twin of LoadResource(path, type). The cache ignores type, so an object cached as
    /// another type gives null here.
    /// </summary>
    public T LoadResource<T>(string path) where T : UnityEngine.Object
    {
        return LoadResource(path, typeof(T)) as T;
    }
}
