/*
 * Base for components that detect collisions and republish them as three events: a unit entered, a
 * unit left, or a wall was hit. Only subclasses can raise the events, through the protected invoke
 * helpers, which do nothing when no handler is subscribed.
 */
using System;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 碰撞监听
    /// </summary>
    public abstract class CollisionListener : CustomBehaviour
    {
        /// <summary>
        /// 碰撞到单位
        /// </summary>
        public event Action<UnitEntity, Vector3> OnCollisionUnitEnter;

        /// <summary>
        /// 离开碰撞到单位
        /// </summary>
        public event Action<UnitEntity> OnCollisionUnitExit;

        /// <summary>
        /// 碰撞到墙
        /// </summary>
        public event Action<string, Vector3> OnCollisionWall;


        protected void OnCollisionUnitEnterInvoke(UnitEntity unitEntity, Vector3 position)
        {
            OnCollisionUnitEnter?.Invoke(unitEntity, position);
        }

        protected void OnCollisionUnitExitInvoke(UnitEntity unitEntity)
        {
            OnCollisionUnitExit?.Invoke(unitEntity);
        }

        protected void OnCollisionWallInvoke(string tag, Vector3 position)
        {
            OnCollisionWall?.Invoke(tag, position);
        }
    }
}
