/*
 * Walks a unit along x toward a target x, stepping each fixed update by its MoveSpeed attribute.
 * It can also play a move animation whose direction flag depends on the team and on which side the
 * target lies. The target x is copied from the action data at start and can be replaced mid-move
 * through UpdateMove or UpdateMoveTarget. OnDestroy turns the move animation off.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace IXNOVIA.Combat
{
    [Action("鸡移动", 11, typeof(ActionExecution_CockMove))]
    public class Action_CockMove : ActionBase
    {
        public float mTargetX = 0;
        public bool mIsPlayMoveAnim = false;
        public float mMoveSpeed = 1;
        public bool mIsAutoStop = true; //到达目标点时是否自动停止
        
        public Action_CockMove() : base(ActionExcutionReason.Behavior)
        {
        }
    }

    // 挠挠移动
    public class ActionExecution_CockMove : ActionMotionExecutionEntity
    {
        private float mTargetX;

        public Action_CockMove mActionData
        {
            get { return mData.mIncomingData as Action_CockMove; }
        }

        private CustomGameUnitView mUnitView => mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView;

        private CustomAIComponent mAIComponent => mExecutor.mAIComponent as CustomAIComponent;

        protected override void Executing()
        {
            // The target is copied so that retargeting changes only this execution, not the shared
            // action data.
            mTargetX = mActionData.mTargetX;
            if (mActionData.mIsPlayMoveAnim)
            {
                var distX = mTargetX - mExecutor.mPosition.x;
                // isBackward is true when a SelfTeam unit's target lies at greater x or an
                // EnemyTeam unit's target at smaller x, and its negation is passed as
                // SetMoveStatus's second flag.
                bool isBackward = (mExecutor.mGroupType == GroupType.SelfTeam && distX > 0) || 
                                  (mExecutor.mGroupType == GroupType.EnemyTeam && distX < 0);
                mUnitView.SetMoveStatus(true, !isBackward);
            }
        }

        protected override void FixedUpdate(float dt)
        {
            if (mIsEnded)
            {
                return;
            }
            
            var curPos = mExecutor.mUnitViewComponent.GetPosition();
            float curDist = mTargetX - curPos.x;
            bool isBackward = (mExecutor.mGroupType == GroupType.SelfTeam && curDist > 0) || 
                              (mExecutor.mGroupType == GroupType.EnemyTeam && curDist < 0);

            // When the AI's target distance is at most 0.1 and the move is in the isBackward
            // direction, the unit is not moved this tick; with auto stop off it just waits here.
            if (mAIComponent.mTargetDistX <= 0.1f && isBackward)
            {
                //当目标用的非移动动画，而是后退，而后退不消耗距离
                if(mActionData.mIsAutoStop)
                    EndExecute();
                return;
            }
            
            // The step per tick is MoveSpeed / 100 × dt; e.g. MoveSpeed 250 at dt 0.02 moves 0.05
            // units.
            var moveDist = mExecutor.mAttributeComponent[AttributeType.MoveSpeed] / 100f * dt;

            Vector3 newPos = curPos;
            // The last step snaps exactly to mTargetX and, with auto stop, ends the action, so the
            // unit never overshoots.
            if (Mathf.Abs(curDist) <= moveDist)
            {
                newPos.x = mTargetX;
                
                mExecutor.mMotionComponent.MovePosition(newPos);
                if (mActionData.mIsAutoStop)
                    EndExecute();
            }
            else
            {
                // This branch runs only when |curDist| exceeds the step, so with a non-negative
                // step curDist is nonzero and its sign sets the direction.
                newPos.x += curDist / Mathf.Abs(curDist) * moveDist;
                
                mExecutor.mMotionComponent.MovePosition(newPos);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            mUnitView.SetMoveStatus(false, false);
        }

        /// <summary>
        /// Retargets the move. FixedUpdate rereads mTargetX every tick, so the new x and direction
        /// apply from the next step.
        /// </summary>
        public void UpdateMove(float moveX, float speed)
        {
            mTargetX = moveX;
        }
        
        public void UpdateMoveTarget(float moveX)
        {
            mTargetX = moveX;
        }
    }
}
