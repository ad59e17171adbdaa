/*
 * Tracks the unit's current behavior execution and a lock counter; adding a lock ends the current
 * behavior unless told not to, and IsBehaviorLocked stays true until every AddBehaviorLock has a
 * matching RemoveBehaviorLock.
 */
namespace IXNOVIA.Combat
{


    public class BehaviorComponent : Component
    {
        public UnitEntity mOwnerUnit => Entity as UnitEntity;

        public ExecutionEntity mCurBehaviorExection { get; protected set; }

        public bool mIsCurBehaviorValid => ExecutionEntity.IsVaild(mCurBehaviorExection);

        int mBehaviorLockCount = 0;
        public virtual void AddBehaviorLock(bool isStopCurAction = true)
        {
            if (isStopCurAction)
            {
                StopBehavior();
            }
            // A counter rather than a flag, so two locks need two removals before behavior is
            // unlocked.
            ++mBehaviorLockCount;
        }
        public virtual void RemoveBehaviorLock()
        {
            --mBehaviorLockCount;
        }
        public virtual void StopBehavior()
        {
            // Ends the execution only when ExecutionEntity.IsVaild accepts it.
            if (mIsCurBehaviorValid)
            {
                mCurBehaviorExection.EndExecute();
            }
        }
        public bool IsBehaviorLocked()
        {
            return mBehaviorLockCount > 0;
        }
        public override void Update(float dt)
        {
            base.Update(dt);

        }

    }
}
