/*
 * Unit config asset: model and its scale, starting attributes, a hide-HP flag, default normal
 * attack, skill and buff lists, and AI settings.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;
namespace IXNOVIA.Combat
{




    [CreateAssetMenu(fileName = "Unit_Unknow", menuName = "战斗引擎/单位配置")]
    [ConfigType("Unit")]
    public class UnitDataObject : CustomSerializedScriptableObject
    {

        public GameObject UnitMode;
        public float UnitModeScale = 1;
        /// <summary>
        /// AttributeComponent.Setup reads this list and accepts only entries whose type number ends
        /// in 1, logging and skipping others.
        /// </summary>
        [Space(20)]
        public List<AttributeValue> mUnitAttributeList = new List<AttributeValue>
        {
            new AttributeValue(){AttributeType=AttributeType.MaxHPBase,Value=100},
            new AttributeValue(){AttributeType=AttributeType.AttackPowerBase,Value=10},
            new AttributeValue(){AttributeType=AttributeType.MoveSpeedBase,Value=5},
            new AttributeValue(){AttributeType=AttributeType.AttackSpeedBase,Value=10},
            new AttributeValue(){AttributeType=AttributeType.CritProbabilityBase,Value=5},
            new AttributeValue(){AttributeType=AttributeType.CritMultiplierBase,Value=50}
        };
        public bool IsHideHp=false;

        [Space(20)]
        public SkillDataObject DefaultNormalAttack;
        public List<SkillDataObject> SkillList = new List<SkillDataObject>();

        [Space(20)]
        public List<BuffDataObject> BuffList = new List<BuffDataObject>();
        [Space(20)]
        public UnitAIDataConfig AIData = new UnitAIDataConfig();


    }
}
