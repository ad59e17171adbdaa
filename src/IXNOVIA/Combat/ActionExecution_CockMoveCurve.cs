/*
 * Moves a unit along x over a normalized progress that runs from 0 to 1 at mSpeed per second. It
 * ends when progress reaches 1 or when the executor is gone or dead. The x distance covered equals
 * the magnitude of the start-to-target offset from ConvertFlatVectorXY, and the direction is −x
 * when the target x is below the start x.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Action("鸡轨迹移动", 1, typeof(ActionExecution_CockMoveCurve))]
    public class Action_CockMoveCurve : ActionBase
    {
        public Vector3 mTargetPosition;
        public AnimationCurve mMoveCurve;
        public float mSpeed = 4;
        
        public Action_CockMoveCurve() : base(ActionExcutionReason.Behavior)
        {
        }
    }

    public class ActionExecution_CockMoveCurve : ActionMotionExecutionEntity
    {
        private float mCurveScale = 1f;
        private bool mIsMoveBackward = false;

        private float mCurTime;

        private Vector3 mStartPos;

        private CustomGameUnitView mUnitView;
        
        public Action_CockMoveCurve mActionData
        {
            get { return mData.mIncomingData as Action_CockMoveCurve; }
        }
        
        protected override void Executing()
        {
            mUnitView = mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView;
            
            mCurveScale = MathHelper.ConvertFlatVectorXY(mActionData.mTargetPosition - mExecutor.mPosition).magnitude;

            if (mActionData.mTargetPosition.x < mExecutor.mPosition.x)
            {
                mIsMoveBackward = true;
            }

            mStartPos = mExecutor.mPosition;
        }

        protected override void FixedUpdate(float dt)
        {
            if (mIsEnded)
            {
                return;
            }
            
            if (mExecutor == null || mExecutor.mIsDead)
            {
                EndExecute();
                return;
            }

            if (mCurTime >= 1f)
                return;

            // Progress and offset both scale with dt × mSpeed, so a full run covers mCurveScale;
            // e.g. scale 3 and speed 2 at dt 0.02 add 0.04 progress and 0.12 x per tick, finishing
            // in 25 ticks.
            mCurTime += dt * mActionData.mSpeed;
            var newOffsetX = dt * mActionData.mSpeed * mCurveScale;
            if (mIsMoveBackward)
            {
                newOffsetX *= -1f;
            }

            // Only x is changed; y and z keep the unit's current values.
            var newPos = mExecutor.mPosition;
            newPos.x += newOffsetX;
            mUnitView.SetRigidbodyPosition(newPos);

            
            if (mCurTime >= 1f)
            {
                EndExecute();
            }
        }
    }
}
