// The game's static state (its singletons, counters and loaded tables), put back as a fresh process
// would have it. Static fields left alone hold only constants, or state no code changes at run time
// (RandomData.random, ExpressionHelper.ExpressionParser). IdGenerater's counter is kept: two real
// starts lie seconds apart, so their ids never meet, while two starts in one process may fall in
// the same second.
using System;
using System.Reflection;

public static class StaticState
{
    public static void Reset()
    {
        UserModel.Instance = null;
        AudioManager.Instance = null;
        LoadingComponent.Instance = null;
        ReflashDataManager.Instance = null;
        SchedulerManager.Instance = null;
        DialogManager.Instance = null;
        NetManager.Instance = null;
        RunningManager.Instance = null;
        AdManager.Instance = null;
        TransitionScene.Instance = null;
        WorldTimeManager.Instance = null;
        GuideManager.Instance = null;
        BattleManager.Instance = null;
        ShowRewardComponent.Instance = null;
        IXNOVIA.Combat.BattleContext.Instance = null;
        IXNOVIA.Combat.ShowBattleInfo.Instance = null;
        IXNOVIA.Combat.EventExecution.CurExecEventCount = 0;
        StaticGuide._datasEditor = null;
        Config.VERSION_LANGUARE = "ZH";
        Config.NTP_CHECK_ENBALE = true;
        Set(typeof(IXNOVIA.Combat.MasterEntity), "<Instance>k__BackingField", null);
        Set(typeof(DataAnalyticsManager), "instance", null);
        Set(typeof(TipComponent), "gManager", null);
        Set(typeof(PopComponent), "gManager", null);
        Set(typeof(LoadingCricleComponent), "gManager", null);
        Set(typeof(GameSavemanager), "instance", null);
        Set(typeof(IAPManager), "instance", null);
        Set(typeof(MessageManager), "_instance", null);
        Set(typeof(ResourceManager), "_instance", null);
        Set(typeof(CustomBehaviour), "UniqueID", 1L);
        Set(typeof(IXNOVIA.Combat.Entity), "UniqueID", 1L);
        Set(typeof(IXNOVIA.Combat.ActionBase), "UniqueID", 0L);
        Set(typeof(MelravanHelper), "DeviceId", "");
        Set(typeof(MelravanHelper), "mIsInited", false);
        Set(typeof(StartScene), "EnterScene", "");
        foreach (FieldInfo table in typeof(StaticDataInterface).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            table.SetValue(null, Activator.CreateInstance(table.FieldType));
        }
    }

    static void Set(Type type, string name, object value)
    {
        FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
        if (field == null)
        {
            throw new MissingFieldException(type.Name, name);
        }
        field.SetValue(null, value);
    }
}
