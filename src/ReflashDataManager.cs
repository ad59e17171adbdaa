/*
 * Keeps a small string key/value store in PlayerPrefs that is wiped when the local day changes.
 * Init loads the stored dictionary and runs CkeckReflash at once and again through the inherited
 * scheduler. Each check compares the world time with the time saved by the previous check; on a
 * day change it clears the data and emits COMMON_EVENT_REFLASH_DATA. The typed getters and setters
 * keep every value as a string and save the whole dictionary on each write.
 */
using UnityEngine;
using Serialization;


public class ReflashDataManager : CustomBehaviour
{
    static string LASH_LOGIN_TIME_KYE = "LASH_LOGIN_TIME_KYE";

    static string REFLASH_DATA_KEY = "REFLASH_DATA_KEY";

    public static ReflashDataManager Instance = null;
    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void Init()
    {
        // Scheduled with an interval argument of 60 and a loop count of -1. The dictionary is
        // loaded before the direct check below, since a reset clears it.
        StartScheduler(CkeckReflash, 60, -1);
        datas = PlayerPrefsEx.GetObject<SerializableDictionary<string, string>>(REFLASH_DATA_KEY);
        if (datas == null)
        {
            datas = new SerializableDictionary<string, string>();
        }
        CkeckReflash();
    }

    public void ResetData()
    {
        datas.Clear();
        PlayerPrefs.DeleteKey(REFLASH_DATA_KEY);
        MessageManager.Instance.EmitMessage(CommonEventType.COMMON_EVENT_REFLASH_DATA);
        Debug.Log("清除昨日数据");
    }

    SerializableDictionary<string, string> datas = new SerializableDictionary<string, string>();

    void SaveData()
    {
        PlayerPrefsEx.SetObject(REFLASH_DATA_KEY, datas);
    }

    public void CkeckReflash()
    {
        // Without a trusted world time the check neither resets nor records a time, so the next
        // trusted check compares against the last stored one.
        if (!WorldTimeManager.Instance.IsWorldTimeSafe())
        {
            return;
        }

        long worldTimeUtc = WorldTimeManager.Instance.TimestampNow();
        string tempLoginTime = PlayerPrefs.GetString(LASH_LOGIN_TIME_KYE);
        if (!string.IsNullOrEmpty(tempLoginTime))
        {
            // This value is written only by this method, as a timestamp string.
            long timestampLogin = long.Parse(tempLoginTime);

            //检查本地时区是否跨天
            if (Utils.GetLocalDaysInterval(worldTimeUtc, timestampLogin) > 0)
            {
                // The stored time is rewritten on every check, so this compares with the previous
                // check, not the first login; e.g. one check before local midnight and one after
                // gives a single reset.
                ResetData();
            }
        }
        // Recorded even after a reset, so the new day becomes the baseline.
        PlayerPrefs.SetString(LASH_LOGIN_TIME_KYE, worldTimeUtc.ToString());
    }

    public string GetString(string key)
    {
        if (datas.ContainsKey(key))
        {
            return datas[key];
        }
        return null;
    }

    public void SetString(string key, string value)
    {
        if (datas.ContainsKey(key))
        {
            datas[key] = value;
        }
        else
        {
            datas.Add(key, value);
        }
        // Each write serializes and stores the whole dictionary.
        SaveData();
    }

    public bool GetBool(string key)
    {
        if (datas.ContainsKey(key))
        {
            // Only "1" reads as true; missing keys give false.
            return datas[key] == "1";
        }
        return false;
    }

    public void SetBool(string key, bool value)
    {
        if (datas.ContainsKey(key))
        {
            datas[key] = (value == true) ? "1" : "0";
        } else
        {
            datas.Add(key, (value == true) ? "1" : "0");
        }
        SaveData();
    }

    public int GetInt(string key)
    {
        if (datas.ContainsKey(key))
        {
            // Missing keys read as 0.
            return int.Parse(datas[key]);
        }
        return 0;
    }

    public void SetInt(string key, int value)
    {
        if (datas.ContainsKey(key))
        {
            datas[key] = value.ToString();
        }
        else
        {
            datas.Add(key, value.ToString());
        }
        SaveData();
    }
}
