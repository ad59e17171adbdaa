/*
 * Moves a unit straight toward the enemy start position at a fixed 10 units per second, one step
 * per fixed update, and ends on arrival. The target is read once when execution starts, so a later
 * change to that position does not redirect the move.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Action("鸡跳入", 1, typeof(ActionExecution_CockJumpIn))]
    public class Action_CockJumpIn : ActionBase
    {
        public Action_CockJumpIn() : base(ActionExcutionReason.Behavior)
        {
        }
    }

    public class ActionExecution_CockJumpIn : ActionMotionExecutionEntity
    {
        private float mMoveSpeed = 10f;

        private CustomGameUnitView mUnitView;
        
        private Vector3 mTargetPos;
        
        public Action_CockJumpIn mActionData
        {
            get { return mData.mIncomingData as Action_CockJumpIn; }
        }

        protected override void Executing()
        {
            mUnitView = mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView;

            mTargetPos = BattleManager.Instance.mEnemyStartPosition.transform.position;
        }

        protected override void FixedUpdate(float dt)
        {
            if (mIsEnded)
            {
                return;
            }

            Vector3 direction = mTargetPos - mExecutor.mPosition;
            float moveDist = mMoveSpeed * dt;

            // When the remaining distance is shorter than one step, the unit snaps to the target
            // and ends instead of stepping past it; e.g. 0.15 left at dt 0.02 gives a 0.2 step and
            // a snap.
            if (direction.magnitude < moveDist)
            {
                mUnitView.SetRigidbodyPosition(mTargetPos);
                EndExecute();
                
                return;
            }

            Vector3 newPos = mExecutor.mPosition + direction.normalized * moveDist;
            
            mUnitView.SetRigidbodyPosition(newPos);
        }
    }
}
