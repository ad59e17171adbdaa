/*
 * Loads assets from Unity Resources and caches them in mResouceItemDic under a CRC32 of the
 * extension-less path, so repeat loads return the cached object. Init builds mResourcesList from
 * comma-separated resources_list.txt files in the given folders. GetFileList filters that list by
 * folder prefix. LoadAllResource walks such a list as a coroutine, choosing the asset type from
 * each extension and yielding now and then, so a large load spans frames with progress reports. A
 * single lazily created instance serves all callers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class ResourceManager
{
    /// <summary>
    /// Each listed folder holds this file; its text is file paths separated by commas.
    /// </summary>
    public static string RESOURCES_LIST_FILE_NAME = "resources_list.txt";

    protected Dictionary<uint, ResouceItem> mResouceItemDic = new Dictionary<uint, ResouceItem>();

    private List<string> mResourcesList = new List<string>(); //所有文件名称列表

    /// <summary>
    /// Maps a file-name prefix to the type used for ".asset" files, which have no fixed type here.
    /// </summary>
    public Dictionary<string, Type> mSpecialLoadCalssType = new Dictionary<string, Type>(); //特殊资源本地加载的类型

    private static ResourceManager _instance = null;
    public static ResourceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ResourceManager();
            }
            return _instance;
        }
    }

    public void Init(List<string> resourcesFileList, Dictionary<string, Type> specialLoadCalssType)
    {
        foreach (var item in resourcesFileList)
        {
            string resoucesFilePath = System.IO.Path.Combine(item, RESOURCES_LIST_FILE_NAME);
            // Resources paths take no extension, so "ui/resources_list.txt" is loaded as
            // "ui/resources_list"; the split cuts at the first dot anywhere in the path.
            TextAsset resoucesTextAsset = LoadResource<TextAsset>(resoucesFilePath.Split('.')[0]);
            if (resoucesTextAsset != null && !string.IsNullOrEmpty(resoucesTextAsset.text))
            {
                List<string> tempList = new List<string>(resoucesTextAsset.text.Split(','));
                // Lists from all folders are appended, so a file named in two lists appears twice.
                mResourcesList.AddRange(tempList);
            }
        }
        if (specialLoadCalssType != null)
        {
            // Replaces the whole map; null keeps the current one.
            mSpecialLoadCalssType = specialLoadCalssType;
        }
    }

    public System.Collections.IEnumerator LoadAllResource(string path, Action<int, int> progressCallback = null, Action<List<UnityEngine.Object>> completeCallback = null)
    {
        List<UnityEngine.Object> objList = new List<UnityEngine.Object>();
        List<string> fileNameList = GetFileList(path);
        // Batch size is a twentieth of the list, rounded up. With 45 files it is 3, so the
        // coroutine yields about once every 3 loaded files. An empty list gives 0, skips the loop
        // and completes with an empty list.
        double onceLoadCount = Math.Ceiling(fileNameList.Count / 20f);
        int count = 0;
        int i = 0;
        while (i < fileNameList.Count)
        {
            string fileName = fileNameList[i];
            // The name is cut at the first dot and the next part is the extension; a file with no
            // dot loads as a GameObject.
            string[] strs = fileName.Split('.');
            fileName = strs[0];
            string extersion = "";
            if (strs.Length > 1)
            {
                extersion = strs[1];
            }
            UnityEngine.Object obj = null;
            switch (extersion)
            {
                case "png":
                case "jpg":
                    obj = LoadResource<Sprite>(fileName);
                    break;
                case "txt":
                case "bytes":
                case "xml":
                    obj = LoadResource<TextAsset>(fileName);
                    break;
                case "mp3":
                    obj = LoadResource<AudioClip>(fileName);
                    break;
                case "asset":
                    // An .asset file loads only when its name starts with a registered prefix; the
                    // first matching entry wins, otherwise nothing is loaded.
                    foreach (var item in mSpecialLoadCalssType)
                    {
                        if (fileName.StartsWith(item.Key))
                        {
                            obj = LoadResource(fileName, item.Value);
                            break;
                        }
                    }
                    break;
                default:
                    obj = LoadResource<GameObject>(fileName);
                    break;
            }

            // Failed loads get no progress call and never trigger a yield, though they still count
            // toward the batch.
            if (obj != null)
            {
                objList.Add(obj);
                progressCallback?.Invoke(i + 1, fileNameList.Count);
                if (count >= onceLoadCount)
                {
                    count = 0;
                    yield return null;
                }
            }
            i++;
            count++;
        }
        // Runs right after the last file, in the same frame as the final loads.
        completeCallback?.Invoke(objList);
    }

    public List<string> GetFileList(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            // Returns the shared list itself, so changes made by the caller alter the manager's
            // list.
            return mResourcesList;
        }
        // Normalizes "/ui" and "ui" to "ui/" so the prefix match stops at a folder boundary and
        // "ui" does not match "uix/...".
        if (path.StartsWith("/"))
            path = path.Substring(1);

        if (!path.EndsWith("/"))
            path = path + "/";

        List<string> cacheLsit = new List<string>();
        foreach (var item in mResourcesList)
        {
            if (item.StartsWith(path))
            {
                cacheLsit.Add(item);
            }
        }
        return cacheLsit;
    }

    public UnityEngine.Object LoadResource(string path, Type type)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        // Cut at the first dot, as in the list handling.
        path = path.Split('.')[0];
        UnityEngine.Object obj = null;
        ResouceItem ri = GetResouceItem(path);
        // The cache is keyed by path only, so a later call asking for another type gets whatever
        // object was cached first.
        if (ri != null)
        {
            UnityEngine.Object m_obj = ri.m_Obj;
            if (m_obj != null)
            {
                return m_obj;
            }
        }

        try
        {
            obj = UnityEngine.Resources.Load(path, type);
            if (obj != null)
            {
                ri = new ResouceItem();
                ri.m_Obj = obj;
                uint crc = Crc32.GetCrc32(path);
                // Only successful loads are cached; a null result is tried again on the next call.
                mResouceItemDic.Add(crc, ri);
            }
        }catch(Exception e)
        {
            Debug.LogError("LoadResource:" + path + "," + e);
        }

        return obj;
    }

    /// <summary>
    /// Returns an empty string rather than null for an empty path or a missing asset.
    /// </summary>
    public string LoadResourceEditText(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogWarning("路径不能为空");
            return string.Empty;
        }
        path = path.Split('.')[0];
        TextAsset textAsset = LoadResource<TextAsset>(path);
        if (textAsset == null)
        {
            Debug.LogWarning("加载文本失败:" + path);
            return string.Empty;
        }
        return textAsset.text;
    }

    public void ClearCache()
    {

    }

    ResouceItem GetResouceItem(string path)
    {
        // Uses the same CRC that LoadResource stores under.
        uint crc = Crc32.GetCrc32(path);
        if (mResouceItemDic.ContainsKey(crc))
        {
            return mResouceItemDic[crc];
        }
        return null;
    }

}

public class ResouceItem
{
    public uint m_Crc = 0;
    public string m_Path = string.Empty;
    public string m_AssetName = string.Empty;
    public UnityEngine.Object m_Obj = null;
    public int m_Guid = 0;
    public bool m_Clear = true;
    public float m_LastUseTime = 0.0f;

    protected int m_RefCount = 0;

    /// <summary>
    /// Negative counts are stored anyway and only logged.
    /// </summary>
    public int RefCount
    {
        get { return m_RefCount; }
        set
        {
            m_RefCount = value;
            if (m_RefCount < 0)
            {
                Debug.LogError("refcount < 0" + m_RefCount + " ," + (m_Obj != null ? m_Obj.name : "name is null"));
            }
        }
    }
}
