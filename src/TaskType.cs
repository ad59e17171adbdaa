/*
 * Numbers task kinds in steps of hundreds from 101 to 1101, skipping 901; None is zero, the
 * default.
 */
using Sirenix.Serialization;
using UnityEngine;

[System.Serializable]
public enum TaskType
{ 
    None = 0,
    KnockDownOnce = 101,
    ReleaseSkillOnce = 201,
    StandUpOnce = 301,
    MatingOnce = 401,
    CatchCockOnce = 501,
    TrainCockOnce = 601,
    FeedingCookOnce = 701,
    GoldenEggOnce = 801,
    CritOnce = 1001,
    AdsOnce = 1101, // 广告一次
}
