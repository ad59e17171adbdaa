/*
 * Stores a unit's numeric attributes in a dictionary keyed by the integer value of AttributeType,
 * seeded at 0 for each enum value and then filled from the unit's config. Writes go through the
 * indexer, which calls Update to recompute the derived total and raises BattleContext.OnHpChanged
 * when Hp changes. Attribute numbers group in tens: the total at index n is built from n*10+1
 * through n*10+5, so writing any of those parts recomputes it.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace IXNOVIA.Combat
{
    public class AttributeComponent : Component
    {
        public readonly Dictionary<int, int> NumericDic = new Dictionary<int, int>();
        public float mAttackInterval { get; private set; } = 2;
        private UnitEntity mOwnerUnit;
        /// <summary>
        /// Dictionary.Add throws on an existing key, so Setup can run only once per instance.
        /// </summary>
        public override void Setup(object initData)
        {
            mOwnerUnit = Entity as UnitEntity;
            //遍历枚举值并赋初始值为0
            foreach (AttributeType key in Enum.GetValues(typeof(AttributeType)))
            {
                NumericDic.Add((int)key, 0);
            }
            foreach (var item in mOwnerUnit.mUnitDataObject.mUnitAttributeList)
            {
                // Only entries whose type number ends in 1 are accepted; the rest are logged and
                // skipped.
                if ((int)item.AttributeType % 10 != 1)
                {
                    Log.Debug("初始化属性只能设置基础值：" + mOwnerUnit.mUnitDataObject.Id);
                    continue;
                }
                //从配置初始化初始值
                this[item.AttributeType] = item.Value;
            }
        }
        public void AddHP(int hp)
        {
            // Damage and healing are both ignored while immune, and a unit at 0 Hp or below cannot
            // be healed back.
            if (mOwnerUnit.mIsImmuneDamage) return;

            if (this[AttributeType.Hp] <= 0)
                return;
            this[AttributeType.Hp] = MathHelper.CompareNumber(0, this[AttributeType.MaxHP], GetByKey(AttributeType.Hp) + hp);
            Log.Debug($"Hp={this[AttributeType.Hp]}");
        }
        public int this[AttributeType numericType]
        {
            get
            {
                return GetByKey(numericType);
            }
            set
            {
                int oldValue = GetByKey(numericType);
                // An unchanged value returns early, so neither Update nor OnHpChanged runs.
                if (oldValue == value)
                {
                    return;
                }
                NumericDic[(int)numericType] = value;
                Update(numericType);
                if (numericType == AttributeType.Hp)
                {
                    BattleContext.Instance.OnHpChanged?.Invoke(mOwnerUnit, value, this[AttributeType.MaxHP]);
                }
            }
        }
        private int GetByKey(AttributeType key)
        {
            return GetByKey((int)key);
        }
        private int GetByKey(int key)
        {
            int value = 0;
            NumericDic.TryGetValue(key, out value);
            return value;
        }

        public void Update(AttributeType numericType)
        {
            //万位以上的属性是属性基础值
            if (numericType < AttributeType.Max)
            {
                return;
            }
            // Keys 1001 to 1005 all map to total 100, which is read from index 100 below and must
            // already exist in NumericDic.
            int finalPropIdx = (int)numericType / 10;

            int baseAttribute = finalPropIdx * 10 + 1;
            int addAttribute = finalPropIdx * 10 + 2;
            int percentPlus = finalPropIdx * 10 + 3;
            int lastAdd = finalPropIdx * 10 + 4;
            int percentPlusLast = finalPropIdx * 10 + 5;
            int oldValue = NumericDic[finalPropIdx];
            // Integer math truncates at each division; base 100, add 20, 50 percent, last add 10
            // and 10 percent give (120*150/100+10)*110/100 = 209.
            int newValue = ((GetByKey(baseAttribute) + GetByKey(addAttribute)) * (100 + GetByKey(percentPlus)) / 100 + GetByKey(lastAdd)) * (100 + GetByKey(percentPlusLast)) / 100;
            NumericDic[finalPropIdx] = newValue;
            if (finalPropIdx == (int)AttributeType.AttackSpeed)
            {
                // Totals below 20 are raised to 20, capping the interval at 5; a total of 50 gives
                // 2.
                mAttackInterval = 100f / (newValue < 20 ? 20 : newValue);
            }
            else if (finalPropIdx == (int)AttributeType.MaxHP)
            {
                int add = newValue - oldValue;
                // A rise in MaxHP heals by the same amount, passed through
                // MathHelper.CompareNumber with bounds 0 and MaxHP; a drop only lowers Hp when Hp
                // now exceeds the new maximum.
                if (add > 0)
                {
                    this[AttributeType.Hp] = MathHelper.CompareNumber(0, this[AttributeType.MaxHP], GetByKey(AttributeType.Hp) + add);
                }
                else
                {
                    if (newValue < this[AttributeType.Hp])
                    {
                        this[AttributeType.Hp] = newValue;
                    }
                }


            }
        }
    }
}
