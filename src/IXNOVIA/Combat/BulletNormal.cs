/*
 * Bullet that flies toward its target and, with auto-aim, follows a moving target unit, arriving
 * when it reaches the target's radius.
 */
namespace IXNOVIA.Combat
{
    /// <summary>
    /// 投弹弹道公式
    /// </summary>
    public class BulletNormal : BulletBase
    {
        protected override void UpdateBullet()
        {
            // With auto-aim, the target position follows the unit every frame; without it, the
            // position set at init is kept.
            if (mBulletConfig.mBulletAutoAim && mTargetUnit != null)
            {
                mTargetPosition = mTargetUnit.mPosition;
            }

            var disVector = MathHelper.ConvertFlatVectorXZ(mTargetPosition - this.transform.position);

            float speed = mBulletConfig.mBulletSpeed * BattleContext.Instance.mTimeDelta;

            float disMagnitude = disVector.magnitude;
            if (mTargetUnit != null)
            {
                // The target's radius is subtracted so the bullet arrives at the unit's edge; for
                // example, 1.2 left with radius 1 gives 0.2, which is below a 0.25 step, so it
                // arrives.
                disMagnitude -= mTargetUnit.mUnitViewComponent.GetRaduis();
            }

            if (disMagnitude < speed)
            {
                this.transform.position = mTargetPosition;
                // 运动到达目标
                Arrived();
            }
            else
            {
                this.transform.position += disVector.normalized * speed;

                if (mBulletConfig.mBulletAutoAim && mIsDirection)
                {
                    UpdateDirection();
                }
            }
        }
    }
}
