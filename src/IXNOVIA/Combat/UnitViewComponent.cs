/*
 * Links a unit entity to its UnitViewBase, the object passed to Setup and kept as InitData. Nearly
 * every method forwards to that view: position, rotation, radius, attach points, model swap,
 * navigation agent, rigidbody, animation, hit, death, deletion and visibility. OnDestroy destroys
 * the view's GameObject, and PlayAnimation applies the rules for dead and animation-locked units
 * before forwarding.
 */
using UnityEngine;
namespace IXNOVIA.Combat
{
    public class UnitViewComponent : Component
    {
        public UnitEntity mOwnerUnit => Entity as UnitEntity;
        /// <summary>
        /// Null when InitData is not a UnitViewBase, in which case every forwarding call throws
        /// NullReferenceException.
        /// </summary>
        public UnitViewBase mUnitView => InitData as UnitViewBase;

        public override void OnDestroy()
        {
            // Both checks cover a view that was never set or whose object is already destroyed.
            if (mUnitView != null && mUnitView.gameObject != null)
            {
                GameObject.Destroy(mUnitView.gameObject);
            }
        }
        public void SetPosition(Vector3 position)
        {
            mUnitView.SetPosition(position);
        }
        public Vector3 GetPosition()
        {
            return mUnitView.GetPosition();
        }
        public virtual void SetRotation(float eulerAngel)
        {
            mUnitView.SetRotation(eulerAngel);
        }
        public float GetRotation()
        {
            return mUnitView.GetRotation();
        }
        public float GetRaduis()
        {
            // AIComponent subtracts this radius for its edge-to-edge target distance.
            return mUnitView.GetRaduis();
        }
        /// <summary>
        /// 直接更改到指定点位，只有不在NavMesh中才做这样的处理，由动作系统直接管理
        /// </summary>
        /// <param name="position"></param>
        protected void MovePosition(Vector3 position)
        {
            mUnitView.MovePosition(position);
        }
        public GameObject GetPointGameObject(ViewPointType viewPointType)
        {
            return mUnitView.GetPointGameObject(viewPointType);
        }

        public void UpdateMode(GameObject unitMode, float unitModeScale)
        {
            mUnitView.UpdateMode(unitMode, unitModeScale);
        }

        public UnityEngine.AI.NavMeshAgent GetNavMeshAgent()
        {
            // MotionComponent caches this agent on its first non-null read.
            return mUnitView.GetNavMeshAgent();
        }
        public Rigidbody GetRigidbody()
        {
            return mUnitView.GetRigidbody();
        }

        public void PlayAnimation(AnimationType animationType, float speed = 1)
        {
            // A dead unit may only play Dead.
            if (animationType != AnimationType.Dead)
            {
                if (mOwnerUnit.mIsDead)
                {
                    return;
                }
            }

            //被攻击状态中不允许播放动作，等待攻击动作完成
            if (mOwnerUnit.mIsLockAnimation)
            {
                return;
            }
            // Reached only when the unit is alive or the request is Dead, and the unit is not
            // animation-locked; a locked unit skips even Dead.
            mUnitView.PlayAnimation(animationType, speed);
        }
        public void SetAnimationSpeed(float speed)
        {
            mUnitView.SetAnimationSpeed(speed);
        }
        public float GetAnimTotalTime(AnimationType animationType)
        {
            return mUnitView.GetAnimTotalTime(animationType);
        }
        public float GetAnimKeyPointTime(AnimationType animationType)
        {
            return mUnitView.GetAnimKeyPointTime(animationType);
        }
        public float GetAnimKeyPointLeftTime(AnimationType animationType)
        {
            return mUnitView.GetAnimKeyPointLeftTime(animationType);
        }
        public void OnHited()
        {
            mUnitView.OnHited();
        }

        public void OnDead()
        {
            mUnitView.OnDead();
        }
        public void OnDelete()
        {
            mUnitView.OnDelete();
        }

        public void SetVisiable(bool isShow)
        {
            mUnitView.SetVisiable(isShow);
        }
    }
}
