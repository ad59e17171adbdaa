/*
 * Base for effect objects placed in the scene. InitEffect records the config, creator, target and
 * target point, then applies scale, the 2D rotation fix and facing in that order; Remove destroys
 * the GameObject. Facing goes through GameFunction.GetDirectionRotation, while GetRotation offers
 * a local angle choice from the creator, the target or the line between them, plus an offset.
 */
using UnityEngine;
namespace IXNOVIA.Combat
{
    public abstract class EffectBase : CustomBehaviour
    {
        public bool mIs2D = false;
        /// <summary>
        /// Kept so UpdateDirection can read its EffectDirection.
        /// </summary>
        EffectConfig mEffectConfig;
        /// <summary>
        /// 特效创建者
        /// </summary>
        public UnitEntity mCreatorUnit;
        /// <summary>
        /// 特效作用对象
        /// </summary>
        public UnitEntity mTargetUnit;
        /// <summary>
        /// 特效作用目标点
        /// </summary>
        [HideInInspector]
        public Vector3 mTargetPosition;
        public virtual void InitEffect(EffectConfig effectConfig, UnitEntity creatorUnit, UnitEntity targetUnit, Vector3 targetPosition)
        {
            mEffectConfig = effectConfig;
            mCreatorUnit = creatorUnit;
            mTargetUnit = targetUnit;
            mTargetPosition = targetPosition;
            // Zero or negative scale keeps the prefab's own scale.
            if (effectConfig.Scale > 0)
            {
                gameObject.transform.localScale = Vector3.one * effectConfig.Scale;
            }
            if (mIs2D)
            {
                MathHelper.Fix2DRotation(gameObject);
            }
            // Facing is set only when EffectDirection is enabled.
            if (mEffectConfig.EffectDirection.Enable)
            {
                UpdateDirection();
            }

        }
        public virtual void Remove()
        {
            GameObject.Destroy(gameObject);
        }
        protected virtual void UpdateDirection()
        {
            float faceAngle = GameFunction.GetDirectionRotation(mEffectConfig.EffectDirection, mCreatorUnit, mTargetUnit, mTargetPosition);
            MathHelper.SetRotation(gameObject, faceAngle);
        }
        /// <summary>
        /// 根据计算获取对应的面向角度
        /// </summary>
        /// <param name="directionType"></param>
        /// <param name="offsetAngel"></param>
        /// <returns></returns>
        protected float GetRotation(EffectDirectionType directionType, float offsetAngel)
        {
            // An unhandled type or a missing unit leaves 0, so the result is just the offset.
            float angel = 0;
            switch (directionType)
            {
                case EffectDirectionType.CreatorDirection:
                    if (mCreatorUnit != null)
                    {
                        angel = mCreatorUnit.mUnitViewComponent.GetRotation();
                    }
                    break;
                case EffectDirectionType.TargetDirection:
                    if (mTargetUnit != null)
                    {
                        angel = mTargetUnit.mUnitViewComponent.GetRotation();
                    }
                    break;
                case EffectDirectionType.FromCreatorToTarget:
                    if ((mTargetUnit != null) && (mCreatorUnit != null))
                    {
                        angel = MathHelper.GetRotationByDirection(mTargetUnit.mPosition - mCreatorUnit.mPosition);
                    }
                    break;
            }
            return angel + offsetAngel;
        }
    }
}
