/*
 * Bullet that turns toward its target at a limited angular speed and moves along its current
 * facing, so it curves instead of flying straight. It arrives when it is within one step of the
 * target, or once it has travelled mMaxDestance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IXNOVIA.Combat
{
    public class BulletInertialTracking : BulletBase
    {
        /// <summary>
        /// Turn rate in degrees per second.
        /// </summary>
        public float mAngelSpeed = 100f;

        /// <summary>
        /// Travel distance after which the bullet counts as arrived even if it has not reached the
        /// target.
        /// </summary>
        public float mMaxDestance = 20f;

        private float mMoveLength;

        private void Start()
        {
            foreach (var v in new List<CollisionListener>(this.gameObject.GetComponentsInChildren<CollisionListener>()))
            {
                v.OnCollisionUnitEnter += this.OnCollisionUnitEnter;
                v.OnCollisionWall += OnCollisionWall;
            }
        }

        protected override void UpdateBullet()
        {
            Vector3 directionVec = MathHelper.ConvertFlatVectorXZ(mTargetPosition - transform.position);
            float actorOri = MathHelper.GetRotationByDirection(directionVec) + 180f;
            actorOri = MathHelper.FixAngle(actorOri);
            //实际子弹的朝向
            float curOri = MathHelper.GetRotation(this.gameObject);
            curOri = MathHelper.FixAngle(curOri);

            //两个方向的计算差值
            float diffOri = actorOri - curOri;
            diffOri = MathHelper.FixAngle(diffOri);

            //当diffOri>180时，逆时针从-180到180就只有几度的差值了
            if (diffOri>180f)
            {
                // Subtracting 360 from a difference above 180 makes the turn take the shorter way;
                // for example, a difference of 340 becomes -20.
                diffOri -= 360f;
            }

            float deltaTime = BattleContext.Instance.mTimeDelta;
            // If the remaining angle fits within this frame's turn, the bullet snaps to the target
            // angle; otherwise it turns by mAngelSpeed * deltaTime toward it. For example, 100
            // deg/s over 0.02 s allows 2 degrees.
            if (Mathf.Abs(diffOri) <= mAngelSpeed * deltaTime)
            {
                curOri = actorOri;
            }
            else
            {
                curOri += mAngelSpeed * deltaTime * (diffOri > 0 ? 1 : -1);
            }

            //设置当前方向
            MathHelper.SetRotation(this.gameObject, curOri);
            Vector3 curDir = MathHelper.GetDirectionByRotation(curOri);


            float speed = mBulletConfig.mBulletSpeed * BattleContext.Instance.mTimeDelta;
            // Arrival is still tested against the straight distance to the target, while movement
            // follows curDir.
            if (directionVec.magnitude < speed)
            {
                this.transform.position = mTargetPosition;
                this.Arrived();
            }
            else
            {
                this.transform.position += curDir.normalized * speed;

                mMoveLength += speed;
                // A bullet that keeps missing still ends once its travelled length passes the
                // limit; at speed 4 with the default 20, that happens after 5 seconds of flight.
                if (mMoveLength > mMaxDestance)
                {
                    this.Arrived();
                }
            }
        }
    }
}
