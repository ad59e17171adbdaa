/*
 * Base for a skill's runtime execution, created with its SkillAbilityEntity as init data.
 * Executing plays the skill sound and release effect, restarts the cooldown, plays the animation,
 * waits the pre-cast time, then calls SkillExecuting unless the execution was destroyed during the
 * wait. Subclasses end through EndExecuteWithSkillAfter, which waits the after time once, and can
 * run an event's actions with CreateEventExecution.
 */
using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    public abstract class SkillExecution: ExecutionEntity
    {
        public bool mIsInSkillAfter;
        
        public UnitEntity mInputTarget { get; set; }
        public Vector3 mInputPoint { get; set; }

        public SkillAbilityEntity mSkillAbility => this.InitData as SkillAbilityEntity;
        public SkillDataObject mSkillData => mSkillAbility.mSkillData;
        
        public override void Awake(object initData = null)
        {
            base.Awake(initData);

            Log.Debug($"创建技能执行器:{this.mSkillAbility.mSkillData.Name}");
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Log.Debug($"销毁技能执行器:{this.mSkillAbility.mSkillData.Name}");
        }

        protected override void Executing()
        {
            AsyncExcuting().Coroutine();
        }

        private async ETTask AsyncExcuting()
        {
            if (mSkillAbility.mSkillData.mSkillAudioClip != null)
            {
                AudioManager.Instance.PlaySound(mSkillAbility.mSkillData.mSkillAudioClip);
            }

            // 显示技能施放特效
            if (mSkillAbility.mSkillData.mSkillReleaseEffect.Enable)
            {
                var temp = mSkillAbility.mSkillData.mSkillReleaseEffect;
                // IsAttachUnit parents the effect to the casting unit; otherwise it goes under
                // Entity.Master, placed at the caster's current position.
                Entity entity = temp.IsAttachUnit ? this.mExecutor : Entity.Master;
                var effectEntity = Entity.CreateWithParent<EffectEntity>(entity, temp);
                effectEntity.InitEffect(temp, mExecutor, mExecutor, mExecutor.mPosition);
            }

            // The cooldown starts at release, before the pre-cast wait, so it runs even if the
            // skill is destroyed during that wait.
            mSkillAbility.mCooldownTime = mSkillAbility.mSkillData.ColdTime;

            this.PlayAnimation();

            await this.WaitSkillBefore();

            // The skill may be destroyed while waiting; nothing more runs then.
            if (this.IsDisposed)
                return;
            
            this.SkillExecuting();
        }

        protected virtual void PlayAnimation()
        {
        }
        
        protected virtual void SkillExecuting()
        {
        }

        protected async ETTask EndExecuteWithSkillAfter()
        {
            // Repeated calls return at once, so the after wait and EndExecute happen only once; an
            // execution not yet initialised is not ended here.
            if (this.mIsInSkillAfter)
                return;
            
            if(!this.mIsInited)
                return;
            this.mIsInSkillAfter = true;
            
            await WaitSkillAfter();

            this.EndExecute();
        }
        
        protected async ETTask WaitSkillBefore()
        {
            await WaitAsync(mSkillData.mBehindShakeTime);
        }
        
        protected async ETTask WaitSkillAfter()
        {
            await WaitAsync(mSkillData.mAfterShakeTime);
        }

        protected void FinishedAction()
        {
            // Completes the pending completion task at most once, since the field is cleared right
            // after.
            if (mCompletionTask != null)
            {
                mCompletionTask.SetResult(true);
            }

            mCompletionTask = null;
        }

        protected ExecutionEntity CreateEventExecution(EventData eventData, UnitEntity executor, UnitEntity targetUnit, Vector3 targetPosition)
        {
            if (eventData.ActionList.Count == 0)
            {
                Debug.LogWarning("执行行为：未设置动作");
                return null;
            }
    
            // A single action runs directly without an EventExecution wrapper; two or more go
            // through an EventExecution parented to the executor, which runs them in order.
            if (eventData.ActionList.Count == 1)
            {
                var execData = new ExecData
                {
                    mSkillReleaseUnit = executor,
                    mSkillAttackedUnit = targetUnit,
                    mInputPoint = targetPosition,
                    mSkillAbilityEntity = this.mSkillAbility
                };
                return eventData.ActionList[0].CreateExecution(execData);
            }

            var incomingData = new ExecutionIncomingData()
            {
                mIncomingData = eventData,
                mExecData =  new ExecData()
                {
                    mSkillReleaseUnit = executor,
                    mSkillAttackedUnit = targetUnit,
                    mInputPoint = targetPosition,
                    mSkillAbilityEntity = this.mSkillAbility
                },
            };
            return Entity.CreateWithParent<EventExecution>(executor, incomingData);
        }

        protected void ShowDamageRange(Vector3 position, float rotation, DamageRangeConfig damageRangeConfig)
        {
            // Type None shows nothing; other types are drawn at the given position and rotation.
            if (damageRangeConfig.mDamageRangeType == DamageRangeType.None)
                return;
            ShowBattleInfo.ShowDamageRange(position, rotation, damageRangeConfig, 0f);
        }
        
        public virtual void InputAttack()
        {
        }

        public virtual void InputSkill(SkillDataObject skillData)
        {
        }
    }
}
