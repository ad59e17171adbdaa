/*
 * Holds a cock's saved data and works out its stats on first request. Json.NET writes only the
 * fields marked JsonProperty, so level, mIsBoostMorale and the stat caches are never saved and
 * must be set again after loading. GetRealData finds the static row for ID and reads the
 * configured growth coefficient. It raises each growth factor to the power of level, multiplies by
 * the row's base stat, and caches the result until ClearRealData. FightCockInfo keeps its own
 * cache and can add a percentage bonus from the BoostMorale setting.
 */
using Newtonsoft.Json;
using Serialization;
using System;
using System.Collections.Generic;

/// <summary>
/// Plain stat container. The values are floats, but CockInfo stores whole numbers in it; only the
/// morale bonus in FightCockInfo leaves fractions.
/// </summary>
[Serializable]
public class CockProperty
{
    public float attack;
    public float defense;
    public float hp;
    public float momentum;
}

//公鸡天赋属性
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class CockTalentInfo
{
    //天赋表ID
    [JsonProperty]
    public string talentID;
    //天赋表星级
    [JsonProperty]
    public int talentStar;
}

//公鸡数据结构
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class CockInfo
{
    //唯一ID
    [JsonProperty]
    public long UID;
    //数据表ID
    [JsonProperty]
    public int ID;
    //养育定制(默认0.5)
    [JsonProperty]
    public SerializableDictionary<CockPropertyType, float> propertyGrowingUp;
    //公鸡属性表
    [JsonProperty]
    public List<CockTalentInfo> talents;
    //属性计算
    private CockProperty cockProperty;

    /// <summary>
    /// Each stat is base * (growth * coefficient + 1)^level, computed once and then served from
    /// cockProperty. If the static row is missing, it returns null and caches nothing, so the next
    /// call looks the row up again.
    /// </summary>
    public virtual CockProperty GetRealData()
    {
        if (cockProperty == null)
        {
            Static_Cock_t vCock = StaticDataInterface.Cocks.GetCock(ID);
            if (vCock == null)
            {
                return null;
            }
            float coefficient = StaticDataInterface.Configs.GetFloatDataById("CockGrowingUpCoefficient");
            cockProperty = new CockProperty();
            // Worked example: growth 0.5, coefficient 0.1, level 10 and base Attack 100 give
            // 1.05^10 ≈ 1.6289, times 100 ≈ 162.89. The int cast cuts this to 162.
            cockProperty.attack = (int)(Math.Pow(propertyGrowingUp[CockPropertyType.Attack] * coefficient + 1, level) * vCock.Attack);
            cockProperty.defense = (int)(Math.Pow(propertyGrowingUp[CockPropertyType.Defense] * coefficient + 1, level) * vCock.Defense);
            cockProperty.hp = (int)(Math.Pow(propertyGrowingUp[CockPropertyType.Hp] * coefficient + 1, level) * vCock.Hp);
            cockProperty.momentum = (int)(Math.Pow(propertyGrowingUp[CockPropertyType.Momentum] * coefficient + 1, level) * vCock.Momentum);
        }
        return cockProperty;
    }

    //清理
    public virtual void ClearRealData()
    {
        // Call this after changing level or propertyGrowingUp; otherwise GetRealData keeps
        // returning the old cached stats.
        cockProperty = null;
    }

    /// <summary>
    /// Has no JsonProperty, so under OptIn it is neither saved nor loaded and falls back to 0 after
    /// deserialization. At level 0 every stat equals the base value.
    /// </summary>
    public int level;
}

//可操作公鸡数据结构
[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class MyCockInfo : CockInfo
{
    //当前经验值
    [JsonProperty]
    public float curExp;
    //当前孵化到第x段
    [JsonProperty]
    public int childIndex;
    //交配完成时间
    [JsonProperty]
    public long matingCoolTime;
}

//战斗中的公鸡数据结构
[JsonObject(MemberSerialization.OptIn)]
public class FightCockInfo : CockInfo
{
    //精神饱满
    public bool mIsBoostMorale;

    //属性计算
    private CockProperty fightProperty;

    /// <summary>
    /// Fills fightProperty and leaves the base cockProperty cache alone. With BoostMorale set to
    /// 20, each stat is multiplied by 1.2, so attack 162 becomes 194.4. That result is not
    /// truncated.
    /// </summary>
    public override CockProperty GetRealData()
    {
        if (fightProperty == null)
        {
            Static_Cock_t vCock = StaticDataInterface.Cocks.GetCock(ID);
            if (vCock == null)
            {
                return null;
            }
            float coefficient = StaticDataInterface.Configs.GetFloatDataById("CockGrowingUpCoefficient");
            fightProperty = new CockProperty();
            fightProperty.attack = (int)(Math.Pow(propertyGrowingUp[CockPropertyType.Attack] * coefficient + 1, level) * vCock.Attack);
            fightProperty.defense = (int)(Math.Pow(propertyGrowingUp[CockPropertyType.Defense] * coefficient + 1, level) * vCock.Defense);
            fightProperty.hp = (int)(Math.Pow(propertyGrowingUp[CockPropertyType.Hp] * coefficient + 1, level) * vCock.Hp);
            fightProperty.momentum = (int)(Math.Pow(propertyGrowingUp[CockPropertyType.Momentum] * coefficient + 1, level) * vCock.Momentum);
            // The flag is read only while the cache is being built. Toggling it afterwards has no
            // effect until ClearRealData runs.
            if (mIsBoostMorale)
            {
                float vRatio = StaticDataInterface.Configs.GetFloatDataById("BoostMorale");
                fightProperty.attack *= (1 + vRatio / 100);
                fightProperty.defense *= (1 + vRatio / 100);
                fightProperty.hp *= (1 + vRatio / 100);
                fightProperty.momentum *= (1 + vRatio / 100);
            }
        }
        return fightProperty;
    }

    /// <summary>
    /// Clears both the base cache and the fight cache, so either path recalculates on its next
    /// call.
    /// </summary>
    public override void ClearRealData()
    {
        base.ClearRealData();
        fightProperty = null;
    }
}
