/*
 * Resolves a hit on the executing unit. It fires damage, attack and crit events, then rolls
 * whether the unit falls. A unit that stays up plays a short knockback and ends after the
 * configured soft-hit time. A fallen unit gains a damage-immunity count and slides back. It then
 * gets up to three stand-up rolls, and if all three fail it is marked dead. OnDestroy stops any
 * knockback move still running. It removes the immunity count only for a unit that is still alive.
 */
using UnityEngine;
using ET;
using DG.Tweening;
using YooAsset;

namespace IXNOVIA.Combat
{
    public class ActionExecution_CockAttacked : ActionExecutionEntity
    {
        
        /// <summary>
        /// Cached in Executing; OnDestroy checks it for null because the cast may not yield a
        /// CustomGameUnitView.
        /// </summary>
        private CustomGameUnitView mGameUnitView;
        /// <summary>
        /// Knockback move started through ExecMoveCurve, kept so OnDestroy can end it if it is
        /// still running.
        /// </summary>
        private ActionExecutionEntity mMoveExecution;

        /// <summary>
        /// Set when the fall path adds to the ImmuneDamage count, so OnDestroy removes only the
        /// count this execution added.
        /// </summary>
        private bool mIsImmuneDamage;
        
        public Action_CockAttacked mActionData { get { return this.mData.mIncomingData as Action_CockAttacked; } }
        private BattleConfigData mConfigData { get { return BattleManager.Instance.mConfigData; } }

        protected override void Executing()
        {
            mGameUnitView = mExecutor.mUnitViewComponent.mUnitView as CustomGameUnitView;
            
            // Damage events fire on every hit; the attack-type and crit events below fire only in
            // their cases.
            mActionData.mAttackUnit.mEventComponent.TriggerEvent(EventTriggerType.PostCauseDamage);
            mExecutor.mEventComponent.TriggerEvent(EventTriggerType.PostReceiveDamage);

            AttackType attackType = mActionData.mAttackType;

            if (attackType == AttackType.NormalAttack || attackType == AttackType.HeavyAttack || attackType == AttackType.JumpAttack)
            {
                mActionData.mAttackUnit.mEventComponent.TriggerEvent(EventTriggerType.PostGiveAttack);
                mExecutor.mEventComponent.TriggerEvent(EventTriggerType.PostReceiveAttack);
            }
            
            
            if (mActionData.mIsCrit)
            {
                mActionData.mAttackUnit.mEventComponent.TriggerEvent(EventTriggerType.PostGiveCrit);
                mExecutor.mEventComponent.TriggerEvent(EventTriggerType.PostReceiveCrit);
            }
            
            
            if (IsFall() == false)
            {
                AsyncAttackedExecuting().Coroutine();
            }
            else
            {
                AsyncFallExecuting().Coroutine();
            }
        }

        /// <summary>
        /// Always false above half HP and always true at zero or below. In between it rolls against
        /// prob = (1 + edge) * (1 - hp) * (damage / MaxHP / 0.1) + FallPR / 100, where hp is the
        /// current HP ratio averaged with mHpP. Example: HP 40/100 with mHpP 0.6 gives hp 0.5.
        /// Momentum 30 against 10 gives an edge of 0.5, and 10 damage gives 1. With FallPR 0, prob
        /// is 1.5 * 0.5 * 1 = 0.75.
        /// </summary>
        private bool IsFall()
        {
            int damage = mActionData.mDamage;
            
            float hp = mExecutor.mAttributeComponent[AttributeType.Hp] * 1.0f / mExecutor.mAttributeComponent[AttributeType.MaxHP];

            if (hp > 0.5f)
            {
                return false;
            }
            
            if (hp <= 0)
            {
                return true;
            }
                
            hp = (hp + mActionData.mHpP) / 2f;
            
            float tMomentum = mActionData.mAttackUnit.mAttributeComponent[AttributeType.Momentum] * 1f;
            float jfMomentum = mExecutor.mAttributeComponent[AttributeType.Momentum] * 1f;
            float discreB = Mathf.Abs(tMomentum - jfMomentum);
            float discreD =  tMomentum + jfMomentum;
            // Signed momentum edge in [-1, 1]. Example: attacker 30 against defender 10 gives
            // 20/40 = 0.5, or -0.5 if swapped. Two zero momenta give no edge (0).
            float discreR = discreD == 0 ? 0f : discreB / discreD;

            if (tMomentum < jfMomentum)
            {
                discreR *= -1f;
            }
            
            float dam = damage * 1f / mExecutor.mAttributeComponent[AttributeType.MaxHP];
            float fallPR = mExecutor.mAttributeComponent[AttributeType.FallPR] / 100f;
            float prob = (1 + discreR) * (1 - hp) * (dam / 0.1f) + fallPR;

            if (RandomHelper.RandomRange(0f, 1f) <= prob)
            {
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Mirrors IsFall: it always stands above half HP and never at zero or below. Otherwise
        /// prob = (1 + edge) * hp + StandUpPR / 100. Example: averaged hp 0.4 with an edge of -0.5
        /// (the defender has more momentum) gives 0.2 plus StandUpPR.
        /// </summary>
        private bool IsStandUp()
        {
            float hp = mExecutor.mAttributeComponent[AttributeType.Hp] * 1.0f / mExecutor.mAttributeComponent[AttributeType.MaxHP];

            if (hp > 0.5f)
            {
                return true;
            }
            
            if (hp <= 0)
            {
                return false;
            }
            
            hp = (hp + mActionData.mHpP) / 2f;
            
            float tMomentum = mActionData.mAttackUnit.mAttributeComponent[AttributeType.Momentum] * 1f;
            float jfMomentum = mExecutor.mAttributeComponent[AttributeType.Momentum] * 1f;
            float discreB = Mathf.Abs(tMomentum - jfMomentum);
            float discreD =  tMomentum + jfMomentum;
            float discreR = discreD == 0 ? 0f : discreB / discreD;

            if (tMomentum < jfMomentum)
            {
                discreR *= -1f;
            }

            float standUpPR = mExecutor.mAttributeComponent[AttributeType.StandUpPR] / 100f;
            float prob = (1 + discreR) * hp + standUpPR;

            if (RandomHelper.RandomRange(0f, 1f) <= prob)
            {
                return true;
            }
            
            return false;
        }

        private async ETTask AsyncFallExecuting()
        {
            mIsImmuneDamage = true;
            // Counted here rather than set as a flag, so it stacks with other immunity sources;
            // OnDestroy decrements it only while the unit is alive.
            mExecutor.mBuffStatusCounts[StatusType.ImmuneDamage] += 1;

            mGameUnitView.ResetTriggerStandUp();
            mActionData.mAttackUnit.mEventComponent.TriggerEvent(EventTriggerType.PostGiveFall);
            mExecutor.mEventComponent.TriggerEvent(EventTriggerType.PostReceiveFall);
            
            AudioManager.Instance.PlaySound("Sound/Fall", true);
            
            mGameUnitView.PlayAttackedEffect();
            mGameUnitView.TriggerFall();

            Vector3 targetPos = mExecutor.mPosition;
            // Fall knockback pushes SelfTeam units toward -x and all others toward +x, the
            // opposite of the heavy-attack dash direction.
            targetPos.x += mConfigData.mAttackedMaxLen * (mExecutor.mGroupType != GroupType.SelfTeam ? 1 : -1);
            targetPos.y = mConfigData.mDefautUnitY;
            // Speed is the reciprocal of the slide time, so a slide time of 0.5 gives 2.
            mMoveExecution = ExecMoveCurve(targetPos, mConfigData.mAttackedCurve, 1f / mConfigData.mAttackedFallSlideTime);

            if (mExecutor.mGroupType == GroupType.EnemyTeam)
            {
                BattleManager.Instance.OnHitFall?.Invoke();
            }

            Debug.Log("受击：倒地结束");

            mGameUnitView.StartFallTime();

            // Up to three stand-up rolls, one after each wait of 1. On the third failed roll the
            // unit is marked dead and plays its lose animation. Disposal breaks out early, but the
            // final wait and EndExecute still run.
            int count = 3;
            while (count > 0)
            {
                await WaitAsync(1);
                if (IsDisposed == true)
                {
                    break;
                }
                
                count -= 1;
                
                if (IsStandUp() == true)
                {
                    mGameUnitView.TriggerStandUp();
                    mGameUnitView.EndFallTime();
                    await WaitAsync(mConfigData.mAttackedStandUpTime);
                    
                    mExecutor.mEventComponent.TriggerEvent(EventTriggerType.PostSelfStand);
                    mActionData.mAttackUnit.mEventComponent.TriggerEvent(EventTriggerType.PostEnemyStand);
                    
                    GuideManager.Instance.TriggerCommand(GuideCommand.StandUp);

                    // Grants post-stand-up immunity as a timed buff, separate from the
                    // ImmuneDamage count that OnDestroy later releases.
                    AddImmuneDamageBuff();
                    
                    Debug.Log("受击：起身");
                    break;
                }
                else if (count == 0)
                {
                    mExecutor.mIsDead = true;
                    
                    mGameUnitView.StartLose();
                    Debug.Log("受击：死亡");
                }
            }
            
            await WaitAsync(0.1f);
            
            EndExecute();
        }

        private async ETTask AsyncAttackedExecuting()
        {
            AudioManager.Instance.PlaySound("Sound/SoftAttacked", true);
            
            mGameUnitView.PlayAttackedEffect();
            mGameUnitView.TriggerAttacked();
            
            Vector3 targetPos = mExecutor.mPosition;
            targetPos.x += mConfigData.mSoftAttackedMaxLen * (mExecutor.mGroupType != GroupType.SelfTeam ? 1 : -1);
            targetPos.y = mConfigData.mDefautUnitY;
            // Fixed speed of 1 / 0.3, about 3.33, unlike the fall slide, whose speed comes from
            // config.
            mMoveExecution = ExecMoveCurve(targetPos, mConfigData.mAttackedCurve, 1f / 0.3f);

            await WaitAsync(mConfigData.mSoftAttackedTime);
            
            EndExecute();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (Entity.IsVaild(mMoveExecution) is true)
            {
                mMoveExecution.EndExecute();
            }
            
            mMoveExecution = null;

            // A unit that died keeps its ImmuneDamage count and fall-time state; both are released
            // only for a unit that is still alive.
            if (mIsImmuneDamage == true && mExecutor.mIsDead == false)
            {
                mIsImmuneDamage = false;
                mExecutor.mBuffStatusCounts[StatusType.ImmuneDamage] -= 1;
            }
            
            if (mGameUnitView != null && mExecutor.mIsDead == false)
            {
                mGameUnitView.EndFallTime();
            }
        }
        
        /// <summary>
        /// Builds a move-curve action aimed at the executor itself and starts it without awaiting.
        /// The caller receives the running execution so it can end the move early.
        /// </summary>
        private ActionExecutionEntity ExecMoveCurve(Vector3 pos, AnimationCurve moveCurve, float speed)
        {
            Action_CockMoveCurve action = new Action_CockMoveCurve {
                mTargetPosition = pos,
                mMoveCurve = moveCurve,
                mSpeed = speed,
                mExcutorUnit = { mSpecifyUnit = mExecutor },
            };
            
            
            ExecData data = new ExecData
            {
                mBehaviorExcutorUnit = mExecutor, 
                mBehaviorInputUnit = mExecutor.mAIComponent.mTargetUnit,

            };
            
            
            
            ActionExecutionEntity actionExecution = action.CreateExecution(data);
            actionExecution.BeginExecute().Coroutine();
            return actionExecution;
        }

        /// <summary>
        /// Only replays the hit effect.
        /// </summary>
        public void AttackedAgain(int damage, UnitEntity attackUnit)
        {
            mGameUnitView.PlayAttackedEffect();
        }

        private void AddImmuneDamageBuff()
        {
            // If the buff asset fails to load, no post-stand-up immunity is applied.
            BuffDataObject buffData = ResourceManager.Instance.LoadResource<BuffDataObject>("Data/Buff/SkillBuff/Buff_QiShenWuDi");

            if (buffData != null)
            {
                BuffAbilityEntity buffAbilityEntity = mExecutor.AttachBuffAbility(buffData);
                buffAbilityEntity.mLifeTime = BattleManager.Instance.mConfigData.mStandUpImmuneDamageTime;
                buffAbilityEntity.mCasterUnit = mExecutor;
                buffAbilityEntity.ActivateAbility();   
            }
        }
    }
}
