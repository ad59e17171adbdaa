/*
 * Holds one static instance of every configuration table class and loads them all through Init, so
 * the rest of the game reaches any table from one place, such as StaticDataInterface.Egg. Field
 * initializers create the instances when the class is first touched, so they exist before Init
 * runs, and Init only fills them. Some tables query others at lookup time, like the egg table
 * reading Catch and Cocks, so both tables must have finished Init before such a query is made.
 */
using UnityEngine;

public class StaticDataInterface {
    // 公共配置定义、读取
    //-------------------------------------------------------------
    public static void PreInit()
    {

    }

    /// <summary>
    /// Loads every table in the listed order. If any table's Init throws, for example on a
    /// duplicate key or a cell that will not parse, the tables after it stay empty and the log line
    /// is never written.
    /// </summary>
    public static void Init()
    {
        Configs.Init();
        Account.Init();

        Catch.Init();
        Cocks.Init();
        CockLevel.Init();
        GameLevel.Init();
        Train.Init();
        Mating.Init();
        Props.Init();
        Talent.Init();
        DailyTask.Init();
        DailyTaskReward.Init();
        Egg.Init();
        Chapter.Init();
        CockSlot.Init();
        SignIn.Init();
        Skill.Init();
        BuildingTip.Init();
        Guide.Init();
        AuctionShop.Init();
        AuctionCard.Init();
        AuctionCardTip.Init();
        EggEvent.Init();
        GoldHelper.Init();
        Debug.Log("Common Static Data Init");
    }

    public static void Deinit()
    {

    }

    public static StaticConfig Configs = new StaticConfig();

    public static StaticAccount Account = new StaticAccount();

    public static StaticCatch Catch = new StaticCatch();

    public static StaticCock Cocks = new StaticCock();

    public static StaticCockLevel CockLevel = new StaticCockLevel();

    public static StaticGamelevel GameLevel = new StaticGamelevel();

    public static StaticTrain Train = new StaticTrain();

    public static StaticMating Mating = new StaticMating();

    public static StaticProps Props = new StaticProps();

    public static StaticTalent Talent = new StaticTalent();

    public static StaticDailyTask DailyTask = new StaticDailyTask();

    public static StaticDailyTaskReward DailyTaskReward = new StaticDailyTaskReward();

    public static StaticEgg Egg = new StaticEgg();

    public static StaticChapter Chapter = new StaticChapter();

    public static StaticCockSlot CockSlot = new StaticCockSlot();

    public static StaticSignIn SignIn = new StaticSignIn();

    public static StaticSkill Skill = new StaticSkill();

    public static StaticBuildingTip BuildingTip = new StaticBuildingTip();

    public static StaticGuide Guide = new StaticGuide();

    public static StaticAuctionShop AuctionShop = new StaticAuctionShop();

    public static StaticAuctionCard AuctionCard = new StaticAuctionCard();

    public static StaticAuctionCardTip AuctionCardTip = new StaticAuctionCardTip();

    public static StaticEggEvent EggEvent = new StaticEggEvent();

    public static StaticGoldHelper GoldHelper = new StaticGoldHelper();

}
