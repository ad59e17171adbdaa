/*
 * Manages a unit's movement: at most one active move execution at a time, a NavMeshAgent fetched
 * lazily from the unit view, and direct position changes through the owner's mPosition. ApplyMove
 * ends any other running move before taking over, UnApplyMove clears it, and StopMove ends it and
 * halts navigation.
 */
using UnityEngine;
using UnityEngine.AI;

namespace IXNOVIA.Combat
{


    public class MotionComponent : Component
    {
        NavMeshAgent _navMeshAgent;
        public UnitEntity mOwnerUnit => Entity as UnitEntity;
        public NavMeshAgent mNavMeshAgent
        {
            get
            {
                // A null result is fetched again on every read.
                if (_navMeshAgent == null)
                {
                    _navMeshAgent = mOwnerUnit.mUnitViewComponent.GetNavMeshAgent();
                }
                return _navMeshAgent;
            }
        }
        ActionMotionExecutionEntity mCurMoveExecution = null;
        public bool mIsMoveLocked { get; private set; } = false;

        public bool IsEnableNav => mNavMeshAgent != null;
        public bool ApplyMove(ActionMotionExecutionEntity execution)
        {

            // The old move is ended before the new one is stored, so if ending it clears the slot
            // the new one still stays set.
            if (mCurMoveExecution != null && mCurMoveExecution != execution)
            {
                Debug.LogWarning("正在执行其他移动操作");
                mCurMoveExecution.EndExecute();
            }
            mCurMoveExecution = execution;
            // Always true.
            return true;
        }
        public void UnApplyMove()
        {
            mCurMoveExecution = null;
        }
        public void StopMove()
        {
            //外部调用表示此动作出现问题，直接结束这个动作
            if (mCurMoveExecution != null)
            {
                mCurMoveExecution.EndExecute();
            }
            SetNavStop(true);
        }
        public void SetNavStop(bool isStop)
        {
            // Checks the cached field, so nothing happens until mNavMeshAgent has been read once.
            if (_navMeshAgent == null)
            {
                return;
            }
            mNavMeshAgent.isStopped = isStop;
        }
        public bool IsNavFinished()
        {
            if (mNavMeshAgent == null)
            {
                // No agent counts as finished.
                return true;
            }
            // Needs zero velocity, no pending path and zero remaining distance together.
            return _navMeshAgent.velocity == Vector3.zero && !_navMeshAgent.pathPending && _navMeshAgent.remainingDistance == 0;
        }
        public void Move(Vector3 offset)
        {
            mOwnerUnit.mPosition += offset;
        }
        public void MovePosition(Vector3 position)
        {
            mOwnerUnit.mPosition = position;
        }
        public void SetObstacleAvoidanceEnable(bool isEnable)
        {
            if (isEnable)
            {
                // Needs an agent; with none, mNavMeshAgent is null and this throws.
                mNavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
            }
            else
            {
                mNavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            }
        }
    }
}
