/*
 * Configures a damage area: its shape type, minimum and maximum range, angle, the direction it
 * faces and the effects shown at the hit point and on each unit hit. The private flags say which
 * settings apply: range for any type but None, direction only for shapes other than None and
 * Circle.
 */
using UnityEngine;

namespace IXNOVIA.Combat
{
    public class DamageRangeConfig
    {
        public DamageRangeType mDamageRangeType;

        public float mMaxRange; // 最大范围
        public float mMinRange; // 最小范围
        public DirectionFinder mAttackDirectionConfig;
        public float mAngel;

        public EffectConfig mAttackedPointEffect = new EffectConfig();
        public EffectConfig mAttackedUnitEffect = new EffectConfig();

        public DamageRangeConfig()
        {
        }

        public DamageRangeConfig(ActionExcutionReason reason)
        {
            mAttackDirectionConfig = new DirectionFinder(reason);
        }
        
        

        private bool IsShow_Range
        {
            get { return mDamageRangeType != DamageRangeType.None; }
        }

        private bool IsShow_Direction
        {
            get
            {
                return mDamageRangeType != DamageRangeType.None
                       && mDamageRangeType != DamageRangeType.Circle;
            }
        }
    }
}
