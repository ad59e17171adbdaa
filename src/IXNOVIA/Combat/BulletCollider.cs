/*
 * Bullet that moves toward a fixed target position at the configured speed and forwards collisions
 * from its child CollisionListeners to the base handlers.
 */
using System.Collections.Generic;
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    public class BulletCollider : BulletBase
    {
        private void Start()
        {
            // Subscribes once, in Start, to every CollisionListener on this object and its
            // children.
            foreach(var v in new List<CollisionListener>(this.gameObject.GetComponentsInChildren<CollisionListener>()))
            {
                v.OnCollisionUnitEnter += this.OnCollisionUnitEnter;
                v.OnCollisionWall += OnCollisionWall;
            }
        }

        protected override void UpdateBullet()
        {
            Vector3 disVector = MathHelper.ConvertFlatVectorXZ(mTargetPosition - this.transform.position);
            float speed = mBulletConfig.mBulletSpeed * BattleContext.Instance.mTimeDelta;
            // When one step is longer than the remaining distance, the bullet snaps onto the
            // target and arrives. For example, speed 4 and delta 0.05 give a 0.2 step, so with
            // 0.15 left it arrives this frame.
            if (disVector.magnitude < speed)
            {
                this.transform.position = mTargetPosition;

                // 运动到达目标
                Arrived();
            }
            else
            {
                this.transform.position += disVector.normalized * speed;
            }
        }
    }
}
