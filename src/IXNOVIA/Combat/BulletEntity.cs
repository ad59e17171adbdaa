/*
 * Entity wrapper that spawns a bullet object and ties the object's lifetime to the entity.
 * InitBullet instantiates the config's prefab under the battle root, initialises its BulletBase
 * and wires its callbacks. On arrival it forwards to OnCompleted and destroys the entity; on each
 * unit hit it forwards to OnCollisionUnit and destroys the entity once the hit limit is reached.
 * Emit starts the bullet moving, and OnDestroy removes the spawned object.
 */
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 投弹弹道公式
    /// </summary>
    public class BulletEntity : Entity
    {
        private BulletBase mBulletObj;

        private int mCurDamageCount;

        private int mMaxDamageCount;

        public System.Action<UnitEntity, Vector3> OnCompleted;

        public System.Action<UnitEntity, Vector3> OnCollisionUnit;

        public void InitBullet(
            BulletConfig bulletConfig, 
            Vector3 startPosition, 
            UnitEntity creatorUnit, 
            UnitEntity targetUnit, 
            Vector3 targetPosition,
            GroupType affectGroupType, 
            int maxDamageCount = int.MaxValue)
        {
             GameObject bulletRes = GameObject.Instantiate(bulletConfig.mBulletRes);

            // A scale of zero or below falls back to 1.
            bulletRes.transform.localScale = Vector3.one * (bulletConfig.mScale <= 0 ? 1 : bulletConfig.mScale);

            bulletRes.transform.SetParent(BattleContext.Instance.mBattleRoot.transform);
            // The position is set after parenting, so startPosition is a world position.
            bulletRes.transform.position = startPosition;

            // The prefab must carry a BulletBase component on its root object.
            mBulletObj = bulletRes.GetComponent<BulletBase>();
            mBulletObj.InitBullet(bulletConfig, startPosition, creatorUnit, targetUnit, targetPosition, affectGroupType);

            // A limit of zero or below means no limit; for example, 3 destroys the entity on the
            // third unit hit.
            mMaxDamageCount = maxDamageCount <= 0 ? int.MaxValue : maxDamageCount;

            mBulletObj.OnCompleted = (UnitEntity unitEntity, Vector3 position) =>
            {
                OnCompleted?.Invoke(unitEntity, position);
                // OnCompleted handlers run before the entity is destroyed.
                Destroy(this);
            };

            mBulletObj.OnCollisionUnit = (UnitEntity unitEntity, Vector3 position) =>
            {
                OnCollisionUnit?.Invoke(unitEntity, position);

                // 是否满足销毁条件
                mCurDamageCount++;
                if(mCurDamageCount >= mMaxDamageCount)
                {
                    Destroy(this);
                }
            };
        }

        public void Emit()
        {
             mBulletObj.Emit();
        }

        public override void OnDestroy()
        {
            if(mBulletObj != null)
            {
                // Removes the spawned object together with the entity.
                UnityEngine.Object.Destroy(mBulletObj.gameObject);
            }

            base.OnDestroy();
        }
    }
}
