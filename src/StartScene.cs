/*
 * Boots the game. A load hook sends play started in any other scene to the start scene, and
 * remembers the name of a "Test" scene. StartInit then sets the language, initialises the SDK and
 * ads, and fetches world time only when a save exists. It preloads resources with a progress bar,
 * initialises static data and the user managers, and hands off to EntryGame. The order of the
 * static data steps matters: PreInit runs before PreloadRes, and Init runs only after it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScene : MonoBehaviour
{
    /// <summary>
    /// Non-empty only when play began in a scene whose name starts with "Test". EntryGame then
    /// loads "TestSkill", whatever that scene was called.
    /// </summary>
    static string EnterScene = "";

    /// <summary>
    /// Runs once when play starts. Any scene other than the start scene or a demo scene is replaced
    /// by the start scene, so startup always goes through this boot sequence.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Initialize()
    {
        Scene activeScene = SceneManager.GetActiveScene();

        if (activeScene.name.Equals(Constant.StartScene))
        {
            return;
        }

        // Only "Demo" and "demo" are matched, so a scene named with "DEMO" is still redirected.
        if (activeScene.name.Contains("Demo") || activeScene.name.Contains("demo"))
        {
            return;
        }

        if (activeScene.name.StartsWith("Test"))
        {
            EnterScene = activeScene.name;
        }

        SceneManager.LoadScene(Constant.StartScene);
    }

    public List<string> mResourcesPathList;

    void Start()
    {
        // Keeps this object alive across the scene loads that follow boot.
        DontDestroyOnLoad(this);

        LoadingComponent.Instance.Show(false);

        StartCoroutine(StartInit());
    }

    IEnumerator StartInit()
    {
        CheckLanguage();

        // The bar moves to 0.03, 0.06 and then 0.1 before resource loading; PreloadRes fills the
        // range from 0.1 to 1.0.
        LoadingComponent.Instance.SetProgress(0.03f);

        yield return new WaitForSeconds(0.01f);
        
        yield return StartCoroutine(MelravanHelper.Init());

        // 首次登录进入游戏
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.Open);

        AdManager.Instance.Init();

        yield return new WaitForSeconds(0.01f);

        LoadingComponent.Instance.SetProgress(0.06f);

        // Without a save the world time request is skipped, but WorldTimeManager.Init runs either
        // way.
        if (PlayerPrefsEx.HasKey(Constant.KEY_USER_SAVE_DATA))
        {
            // 有存档才请求时间戳
            yield return StartCoroutine(WorldTimeManager.Instance.UpdateWorldTime());
        }
        
        WorldTimeManager.Instance.Init();

        // 初始化时间
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.InitTime);

        LoadingComponent.Instance.SetProgress(0.1f);

        // ---预载入静态数据状态配置文件----
        StaticDataInterface.PreInit();

        // 加载资源
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.LoadRes);

        // Static data is pre-initialised before this load and fully initialised only after it, so
        // these three calls must stay in this order.
        yield return StartCoroutine(PreloadRes());

        // ---初始化所有静态数据----
        StaticDataInterface.Init();
        // 加载完数据
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.LoadData);

        LoadingComponent.Instance.SetProgress(1);
        
        yield return null;

        // 加载存档
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.LoadSaveData);

        ReflashDataManager.Instance.Init();

        UserModel.Instance.Init();

        RunningManager.Instance.Init();

        // LoadingComponent calls EntryGame once loading finishes.
        LoadingComponent.Instance.LoadFinish(EntryGame);
    }

    void CheckLanguage()
    {
        UnityEngine.Debug.Log("当前设备语言： " + Application.systemLanguage.ToString());

        // A saved language wins. Otherwise Simplified Chinese maps to "ZH", Traditional Chinese to
        // "TW", and every other system language to "EN".
        string version_lang = PlayerPrefsEx.GetString(Constant.KEY_VERSION_LANGUARE);

        if (!string.IsNullOrEmpty(version_lang))
        {
            Config.VERSION_LANGUARE = version_lang;

            return;
        }
        
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            Config.VERSION_LANGUARE = "ZH";

            return;
        }

        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Config.VERSION_LANGUARE = "TW";

            return;
        }

        Config.VERSION_LANGUARE = "EN";
    }

    IEnumerator PreloadRes()
    {
        List<string> pathList = mResourcesPathList;

        Dictionary<string, System.Type> resExtDic = new Dictionary<string, System.Type>();

        resExtDic.Add("Data/Skill/", typeof(IXNOVIA.Combat.SkillDataObject));

        resExtDic.Add("Data/Buff/", typeof(IXNOVIA.Combat.BuffDataObject));

        resExtDic.Add("Data/Unit/", typeof(IXNOVIA.Combat.UnitDataObject));

        resExtDic.Add("Data/Prop/", typeof(IXNOVIA.Combat.PropDataObject));

        ResourceManager.Instance.Init(pathList, resExtDic);

        // Maps loaded/total into 0.1 to 1.0. For example, 30 of 60 gives 0.5 × 0.9 + 0.1 = 0.55. A
        // total of 0 is treated as complete, which avoids dividing by zero.
        yield return StartCoroutine(ResourceManager.Instance.LoadAllResource("", (finish, total)=> {

            float progress = 0;

            if (total == 0)
            {
                progress = 1;
            }
            else
            {
                progress = finish * 1f / total;
            }

            progress *= 0.9f;

            progress += 0.1f;

            LoadingComponent.Instance.SetProgress(progress);
        }));

        UnityEngine.Debug.Log("资源加载完成");
    }

    void EntryGame()
    {
        // 第一次进入游戏
        DataAnalyticsManager.Instance.OnGameInit(DataGameInitSetp.EnterMain);

        LoadingComponent.Instance.Hide();

        // The guide check runs before the test scene check, so even a test session goes to the
        // catch scene until the starting guide group is finished.
        int oper_cock_guide_id = StaticDataInterface.Guide.GetStartGuideGroupID();

        if (!UserModel.Instance.mFinishedGuideGroupList.Contains(oper_cock_guide_id))
        {
            // 第一次进入游戏
            UnityHelper.LoadSceneAsync(Constant.CatchScene);

            return;
        }

        if (!string.IsNullOrEmpty(EnterScene))
        {
            UnityHelper.LoadSceneAsync("TestSkill");

            return;
        }

        UnityHelper.LoadSceneAsync(Constant.MainScene);
    }
}
