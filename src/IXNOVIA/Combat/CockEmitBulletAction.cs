/*
 * Fires a projectile along the x axis from a configured start point. Executing instantiates the
 * bullet under the battle root and flips its speed for enemy-team shooters. Update then moves it
 * each frame and hits the AI target once when within 1 unit on x. The execution ends on that hit
 * if mAttackedDestroy is set, and otherwise when the maximum travel length is used up. OnDestroy
 * removes the bullet object.
 */
using UnityEngine;
using ET;
using DG.Tweening;
using YooAsset;

namespace IXNOVIA.Combat
{
    [Action(name: "发射弹丸", priority: 1, executionType: typeof(ActionExecution_CockEmitBullet))]
    public class Action_CockEmitBullet : ActionBase
    {
        public Vector3 mStartPosition;
        public GameObject mBulletRes;
        public float mMoveSpeed = 10f;
        public float mMaxMoveLen = 5;
        public int mDamage = 1;
        public float mScale = 1f;

        public bool mAttackedDestroy;
        
        public EffectConfig mAttackedEffect = new EffectConfig();
        
        public BuffDataObject mAddBuffData;
        /// <summary>
        /// Applied only when nonzero; at 0 the buff keeps its own lifetime.
        /// </summary>
        public float mBuffDuration;
        
        public Action_CockEmitBullet() : base(ActionExcutionReason.Behavior)
        {
        }
    }
    
    public class ActionExecution_CockEmitBullet : ActionExecutionEntity
    {
        private GameObject mEffect;
        /// <summary>
        /// Remaining travel distance, counted down by the absolute step each frame.
        /// </summary>
        private float mMoveLen;
        /// <summary>
        /// Limits each bullet to a single hit even while it stays within range.
        /// </summary>
        private bool mAttacked;
        
        public Action_CockEmitBullet mActionData { get { return this.mData.mIncomingData as Action_CockEmitBullet; } }
        private CustomGameUnitView mGameUnitView { get { return mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView; }}
        private CustomBehaviorComponent mBehaviorComponent { get { return mExecutor.mBehaviorComponent as CustomBehaviorComponent; } }
        private CustomAIComponent mAIComponent { get { return mExecutor.mAIComponent as CustomAIComponent; } }
        
        private float mMoveSpeed = 10f;

        protected override void Executing()
        {
            mMoveSpeed = mActionData.mMoveSpeed;
            mMoveLen = mActionData.mMaxMoveLen;

            if (mExecutor.mGroupType == GroupType.EnemyTeam)
            {
                // Enemy bullets travel toward -x, so the per-frame step in Update is negative.
                mMoveSpeed *= -1;
            }
            
            mEffect = Object.Instantiate(mActionData.mBulletRes);
            mEffect.transform.SetParent(BattleContext.Instance.mBattleRoot.transform);
            
            mEffect.transform.position = mActionData.mStartPosition;
            mEffect.transform.localScale = Vector3.one * mActionData.mScale;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (mEffect != null)
            {
                Object.Destroy(mEffect);
                mEffect = null;
            }
        }

        /// <summary>
        /// Example: speed 10 with dt 0.02 moves the bullet 0.2 per frame, so a 5-unit maximum
        /// length ends it after 25 frames unless a hit ends it first.
        /// </summary>
        public override void Update(float dt)
        {
            base.Update(dt);
            
            if (mEffect != null)
            {
                Vector3 pos = mEffect.transform.position;
                pos.x += mMoveSpeed * dt;
                mEffect.transform.position = pos;
                
                // Distance is measured on x only, so height differences do not prevent a hit.
                if (GetTargetDest() < 1f && mAttacked == false)
                {
                    ExecAttack();

                    if (mActionData.mAttackedDestroy == true)
                    {
                        EndExecute();   
                    }
                }
                
                mMoveLen -= Mathf.Abs(mMoveSpeed * dt);

                if (mMoveLen <= 0)
                {
                    EndExecute();
                }
            }
        }
        
        /// <summary>
        /// Returns a very large value when there is no target or the target is damage-immune. The
        /// under-1 range check in Update then cannot pass, and the bullet flies through.
        /// </summary>
        private float GetTargetDest()
        {
            UnitEntity unitEntity = mAIComponent.mTargetUnit;

            if (unitEntity == null)
            {
                return long.MaxValue;
            }
            
            if (unitEntity.mIsImmuneDamage == true)
            {
                return long.MaxValue;
            }
            
            return Mathf.Abs(mEffect.transform.position.x - unitEntity.mPosition.x);
        }
        
        private void ExecAttack()
        {
            mAttacked = true;

            CustomBehaviorComponent customBehaviorComponent = mAIComponent.mTargetUnit.mBehaviorComponent as CustomBehaviorComponent;
            // Bullet hits are reported as SkillAttack, so the attack events in the hit handling do
            // not fire for them.
            customBehaviorComponent.OnAttacked(AttackType.SkillAttack, mActionData.mDamage, mExecutor);

            if (mActionData.mAddBuffData != null)
            {
                UnitEntity unitEntity = mAIComponent.mTargetUnit;

                if (unitEntity != null)
                {
                    BuffAbilityEntity buffAbilityEntity = unitEntity.AttachBuffAbility(mActionData.mAddBuffData);

                    buffAbilityEntity.mCasterUnit = mExecutor;
                    
                    if (mExecData.mSkillAbilityEntity != null)
                    {
                        // The buff inherits the level of the skill that fired the bullet, when
                        // there is one.
                        buffAbilityEntity.mLevel = mExecData.mSkillAbilityEntity.mLevel;
                    }

                    if (mActionData.mBuffDuration != 0)
                    {
                        buffAbilityEntity.mLifeTime = mActionData.mBuffDuration;
                    }
                    
                    buffAbilityEntity.ActivateAbility();  
                }
            }
            
            if (mActionData.mAttackedEffect != null && mActionData.mAttackedEffect.Enable == true)
            {
                EffectEntity effectEntity = Entity.CreateWithParent<EffectEntity>(Entity.Master, mActionData.mAttackedEffect);
                effectEntity.InitEffect(mActionData.mAttackedEffect, mExecutor, mExecutor.mAIComponent.mTargetUnit, mExecutor.mAIComponent.mTargetUnit.mPosition);
            }
        }
    }
}
