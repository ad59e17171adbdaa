/*
 * Effect that turns child collision events into filtered callbacks. InitCollider records the
 * affected groups and subscribes to every CollisionListener under the object. Unit enter and exit
 * events pass only when the unit's group overlaps the affected groups, while wall hits always
 * pass. Nothing is forwarded until InitCollider has run.
 */
using ET;
using System.Collections.Generic;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 碰撞模拟
    /// </summary>
    public abstract class ColliderBase : EffectBase
    {
        /// <summary>
        /// 碰撞到墙
        /// </summary>
        public System.Action<string, Vector3> OnCollisionWallEnter;

        /// <summary>
        /// 碰撞到单位脱离
        /// </summary>
        public System.Action<UnitEntity> OnCollisionUnitExit;

        /// <summary>
        /// 碰撞到单位进入
        /// </summary>
        public System.Action<UnitEntity, Vector3> OnCollisionUnitEnter;

        /// <summary>
        /// 碰撞作用的组
        /// </summary>
        [HideInInspector]
        public GroupType mAffectGroupType;

        public void InitCollider(GroupType affectGroupType)
        {
            mAffectGroupType = affectGroupType;

            // Calling InitCollider twice subscribes twice, so each event would then be forwarded
            // twice.
            foreach (var v in new List<CollisionListener>(this.gameObject.GetComponentsInChildren<CollisionListener>()))
            {
                v.OnCollisionUnitExit += this.CollisionUnitExit;
                v.OnCollisionUnitEnter += this.CollisionUnitEnter;
                v.OnCollisionWall += this.CollisionWall;
            }
        }

        /// <summary>
        /// 碰撞到单位
        /// </summary>
        protected virtual void CollisionUnitEnter(UnitEntity unitEntity, Vector3 collisionPosition)
        {
            // Enter and exit use the same group test, so a unit filtered out on entry is also
            // filtered out on exit.
            if ((unitEntity.mGroupType & mAffectGroupType) == 0)
            {
                return;
            }

            this.OnCollisionUnitEnter?.Invoke(unitEntity, collisionPosition);
        }

        /// <summary>
        /// 碰撞到单位脱离
        /// </summary>
        protected virtual void CollisionUnitExit(UnitEntity unitEntity)
        {
            if ((unitEntity.mGroupType & mAffectGroupType) == 0)
            {
                return;
            }

            this.OnCollisionUnitExit?.Invoke(unitEntity);
        }

        /// <summary>
        /// 碰撞到墙
        /// </summary>
        protected virtual void CollisionWall( string tag, Vector3 postiion)
        {
            // The wall callback reports this object's position, not the contact position passed
            // in.
            this.OnCollisionWallEnter?.Invoke(tag, this.transform.position);
        }
    }
}
