/*
 * MonoBehaviour base for a projectile that moves each frame once it is emitted. InitBullet stores
 * the config, units and target, and resolves which groups it affects from the creator's group.
 * Emit arms the bullet, after which Update calls the subclass's UpdateBullet. Subclasses report
 * arrival through Arrived and collisions through OnCollisionUnitEnter and OnCollisionWall, which
 * forward to the OnCompleted and OnCollisionUnit callbacks that BulletEntity sets.
 */
using ET;
using System;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 弹丸模拟飞行
    /// </summary>
    public abstract class BulletBase : CustomBehaviour
    {
        /// <summary>
        /// 是否朝向飞行方向
        /// </summary>
        public bool mIsDirection = true;

        /// <summary>
        /// Called with the target unit and position on arrival, or with null and the bullet's own
        /// position on hitting a wall.
        /// </summary>
        public Action<UnitEntity, Vector3> OnCompleted;

        public Action<UnitEntity, Vector3> OnCollisionUnit;

        /// <summary>
        /// 创建者
        /// </summary>
        public UnitEntity mCreatorUnit;
        /// <summary>
        /// 目标单位
        /// </summary>
        public UnitEntity mTargetUnit;
        /// <summary>
        /// 目标位置
        /// </summary>
        [HideInInspector]
        public Vector3 mTargetPosition;

        public BulletConfig mBulletConfig;

        [HideInInspector]
        public GroupType mAffectGroupType;

        /// <summary>
        /// False until Emit is called; UpdateBullet runs only after that.
        /// </summary>
        private bool mIsEmited;

        public void InitBullet(
            BulletConfig bulletConfig, 
            Vector3 startPosition, 
            UnitEntity creatorUnit, 
            UnitEntity targetUnit, 
            Vector3 targetPosition, 
            GroupType affectGroupType)
        {
            mBulletConfig = bulletConfig;
            mCreatorUnit = creatorUnit;
            mTargetUnit = targetUnit;
            mTargetPosition = targetPosition;
            mAffectGroupType = GameFunction.ConverGroup(creatorUnit.mGroupType, affectGroupType);

            if (mIsDirection)
            {
                // Faces the target from the object's current position, so the object must already
                // be placed before InitBullet is called, as BulletEntity does.
                UpdateDirection();
            }
        }

        public void Emit()
        {
            // Repeated calls have no effect.
            if (this.mIsEmited)
            {
                return;
            }
            this.mIsEmited = true;
        }

        protected override void Update()
        {
            base.Update();

            if (this.mIsEmited)
            {
                UpdateBullet();
            }
        }

        protected virtual void UpdateBullet()
        {
        }

        protected virtual void Arrived()
        {
            OnCompleted?.Invoke(this.mTargetUnit, this.mTargetPosition);
        }

        protected virtual void OnCollisionUnitEnter(UnitEntity unitEntity, Vector3 collisionPosition)
        {
            // A unit is ignored unless its group mask shares at least one bit with the affect
            // group.
            if ((unitEntity.mGroupType & mAffectGroupType) == 0)
            {
                return;
            }

            Debug.Log("弹丸撞到单位");

            OnCollisionUnit?.Invoke(unitEntity, collisionPosition);
        }

        protected virtual void OnCollisionWall(string tag, Vector3 postiion)
        {
            Debug.Log("弹丸撞到墙");
            // A wall hit ends the bullet with no unit and reports the bullet's own position rather
            // than the contact point.
            OnCompleted?.Invoke(null, this.transform.position);
        }

        /// <summary>
        /// 转向
        /// </summary>
        protected virtual void UpdateDirection()
        {
            // Rotates the object to point from its current position toward mTargetPosition.
            float targetDirect = MathHelper.GetRotationByDirection(mTargetPosition - transform.position);
            MathHelper.SetRotation(this.gameObject, targetDirect);
        }
    }
}
