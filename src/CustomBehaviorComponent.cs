/*
 * Drives a combat unit's actions: it starts move, attack, skill, wait and hit-reaction executions
 * and resolves damage between two units. Movement is tracked in its own slot. Attacks, skills,
 * waits and hit reactions fill the behavior slot, and new requests for these are refused while
 * that slot is occupied or the behavior is locked. Each frame, Update drops executions that are no
 * longer valid; when the behavior one ends, it calls StopCurAction to reset the attack type, AI
 * action type, hit box and animator flags. A hit from the view's attack colliders reaches
 * OnAttack, which computes attack damage and hands it to the target's OnAttacked.
 */
using System.Collections.Generic;
using EL;
using IXNOVIA.Combat;
using EK;

public class CustomBehaviorComponent : BehaviorComponent
{
    /// <summary>
    /// Raised from OnAttack instead of dealing damage while a skill is the current attack. It fires
    /// on every collider trigger, because the skill case does not reset mAttackType.
    /// </summary>
    public event System.Action OnUnitAttackEvent;

    /// <summary>
    /// Filled by CustomGameUnitView.OnInitAfter with the unit's Attack1 and Attack2 values from
    /// static data.
    /// </summary>
    public List<AttackType> mNormalAttackList = new List<AttackType>();

    /// <summary>
    /// Re-read and cast on every access; it is null when the unit's view is not a
    /// CustomGameUnitView.
    /// </summary>
    private CustomGameUnitView mGameUnitView
    {
        get
        {
            return this.mOwnerUnit.mUnitViewComponent.mUnitView as CustomGameUnitView;
        }
    }

    private CustomAIComponent mAIComponent
    {
        get
        {
            return this.mOwnerUnit.mAIComponent as CustomAIComponent;
        }
    }


    /// <summary>
    /// Set when an attack or skill starts, and set back to None by StopCurAction or once an
    /// attack's damage is dealt. OnAttack and StopCurAction branch on it.
    /// </summary>
    public AttackType mAttackType { get; private set; }
    /// <summary>
    /// Attached and activated by CustomGameUnitView.OnGameStart. It stays null when the skill data
    /// fails to load, and then ExecReleaseSkill starts nothing.
    /// </summary>
    public SkillAbilityEntity mSkill;
    /// <summary>
    /// Kept apart from the inherited mCurBehaviorExection, so movement runs in its own slot; Attack
    /// and ReleaseSkill end it before starting.
    /// </summary>
    public ActionExecution_CockMove mCurMoveExecution;

    public override void Update(float dt)
    {
        base.Update(dt);
        // Nothing below runs while the battle is not running or after the owner dies, including
        // the stale-execution cleanup.
        if (!BattleContext.Instance.mIsRunning || mOwnerUnit.mIsDead)
        {
            return;
        }
        mGameUnitView.SetFightStatus(true);

        // A finished execution is no longer valid. Clearing the reference lets the next Move
        // create a fresh one instead of updating a dead one.
        if (mCurMoveExecution != null && !Entity.IsVaild(mCurMoveExecution))
        {
            mCurMoveExecution = null;
        }

        // When a behavior finishes, StopCurAction runs to reset attack type, AI action type, hit
        // box and animator flags. For a skill, this is where the Post skill-release events fire.
        if (mCurBehaviorExection != null && !Entity.IsVaild(mCurBehaviorExection))
        {
            mCurBehaviorExection = null;
            StopCurAction();
        }

    }







    /// <summary>
    /// 移动
    /// </summary>
    public void Move(float moveX, float speed, bool autoStop = true)
    {
        // Moves are ignored while any behavior runs, so attacks and hit reactions are not cut
        // short by a move request. A move that is still running is retargeted rather than
        // replaced.
        if (IsBehaviorLocked())
        {
            return;
        }

        if (mCurBehaviorExection != null)
        {
            return;
        }

        if(Entity.IsVaild(mCurMoveExecution))
        {
            mCurMoveExecution.UpdateMove(moveX, speed);
            return;
        }

        // The new move heads for moveX at the given speed with the move animation on. autoStop is
        // passed through as mIsAutoStop, and the AI's current target is given as the input unit.
        var action = new Action_CockMove()
        {
            mTargetX = moveX,
            mMoveSpeed = speed,
            mIsPlayMoveAnim = true,
            mIsAutoStop = autoStop,
            mExcutorUnit = { mSpecifyUnit = this.mOwnerUnit }
        }.CreateExecution(new ExecData()
        {
            mBehaviorExcutorUnit = this.mOwnerUnit,
            mBehaviorInputUnit = this.mAIComponent.mTargetUnit
        });
        // Started as a fire-and-forget coroutine; the reference is kept so later calls and Update
        // can check whether it is still valid.
        action.BeginExecute().Coroutine();
        mCurMoveExecution = action as ActionExecution_CockMove;

    }

    /// <summary>
    /// 停止移动
    /// </summary>
    public void StopMove()
    {
        // Ends the move but leaves the reference in place; Update clears it once the execution
        // reports invalid.
        if (!Entity.IsVaild(mCurMoveExecution))
        {
            return;
        }

        this.mCurMoveExecution.EndExecute();
    }

    /// <summary>
    /// 普通攻击
    /// </summary>
    public void Attack(AttackType attackType)
    {
        if (IsBehaviorLocked())
        {
            return;
        }

        if (mCurBehaviorExection != null)
        {
            return;
        }

        // An attack cancels any running move before the attack execution is chosen.
        if (Entity.IsVaild(mCurMoveExecution))
        {
            this.mCurMoveExecution.EndExecute();
        }

        // Only NormalAttack, JumpAttack and HeavyAttack start an execution. Any other value leaves
        // the behavior slot empty, but the cooldown below is still reset.
        switch (attackType)
        {
            case AttackType.NormalAttack:
                mCurBehaviorExection = CreateNormalAttack();
                mAttackType = AttackType.NormalAttack;
                break;
            case AttackType.JumpAttack:
                mCurBehaviorExection = CreateJumpAttack();
                mAttackType = AttackType.JumpAttack;
                break;
            case AttackType.HeavyAttack:
                mCurBehaviorExection = CreateHeavyAttack();
                mAttackType = AttackType.HeavyAttack;
                break;
        }
        // The cooldown resets when the attack starts, not when it lands.
        mOwnerUnit.mAttackComponent.ResetCoolTime();

    }

    /// <summary>
    /// 释放技能
    /// </summary>
    public void ReleaseSkill()
    {
        if (IsBehaviorLocked())
        {
            return;
        }
        if (mCurBehaviorExection != null)
        {
            return;
        }
        // The move is stopped before the target check, so a call with no target still halts
        // movement.
        if (Entity.IsVaild(mCurMoveExecution))
        {
            this.StopMove();
        }
        if (mAIComponent.mTargetUnit == null)
        {
            return;
        }
        // ExecReleaseSkill returns null when no skill is attached, leaving the slot free. The
        // SelfTeam OnReleaseSkill notification below is raised either way.
        mCurBehaviorExection = ExecReleaseSkill();
        if (mOwnerUnit.mGroupType == GroupType.SelfTeam)
            BattleManager.Instance.OnReleaseSkill?.Invoke();

    }

    public void WaitTime(float time)
    {
        if (IsBehaviorLocked())
        {
            return;
        }

        if (mCurBehaviorExection != null)
        {
            return;
        }
        // Unlike attacks, a wait is not started while a move is still valid.
        if (Entity.IsVaild(mCurMoveExecution))
        {
            return;
        }

        mCurBehaviorExection = ExecWaitTime(time);
    }



    /// <summary>
    /// 停掉当前的行为
    /// </summary>
    public void StopCurAction()
    {
        // Ends and forgets both executions, then restores neutral state so the next action starts
        // clean; OnAttacked calls it to interrupt the unit being hit.
        if (Entity.IsVaild(mCurBehaviorExection))
        {
            mCurBehaviorExection.EndExecute();
            mCurBehaviorExection = null;
        }

        if (Entity.IsVaild(mCurMoveExecution))
        {
            this.mCurMoveExecution.EndExecute();
            mCurMoveExecution = null;
        }

        // Closes the pair of skill events opened by ExecReleaseSkill: the caster's
        // PostGiveSkillRelease and, when a target exists, the target's PostReceiveSkillRelease.
        if (mAttackType == AttackType.SkillAttack)
        {
            mOwnerUnit.mEventComponent.TriggerEvent(EventTriggerType.PostGiveSkillRelease);
            UnitEntity targetUnit = this.mAIComponent.mTargetUnit;
            if (targetUnit != null)
                targetUnit.mEventComponent.TriggerEvent(EventTriggerType.PostReceiveSkillRelease);

        }
        mAttackType = AttackType.None;

        this.mAIComponent.mCurAIActionType = AIActionType.None;
        // Restores the body collider width narrowed by UpdateBoxToJump and turns off all attack
        // colliders, so a stopped attack cannot go on dealing damage.
        this.mGameUnitView.ResetBox();

        this.mGameUnitView.StopAttackCheck();
        this.mGameUnitView.SetMoveStatus(false, false);
        this.mGameUnitView.SetReleaseSkillStatus(false);
    }

    /// <summary>
    /// 开始造成伤害
    /// </summary>
    public void OnAttack(ColliderType colliderType)
    {
        // Called by every active AttackListenner trigger. A None type means no attack is in
        // progress or its damage was already dealt.
        if (this.mAttackType == AttackType.None)
        {
            return;
        }
        if (mAIComponent.mTargetUnit == null)
        {
            return;
        }

        if (this.mAttackType == AttackType.SkillAttack)
        {
            OnUnitAttackEvent?.Invoke();
            return;
        }

        // Damage = AttackPower × (1 + bonus / 100). For example, AttackPower 200 with
        // NormalAttackDamage 25 gives 200 × 1.25 = 250, truncated to int.
        int totalDamage = mOwnerUnit.mAttributeComponent[AttributeType.AttackPower];
        float attackTypeBonus = 0;
        if (this.mAttackType == AttackType.NormalAttack)
        {
            attackTypeBonus = mOwnerUnit.mAttributeComponent[AttributeType.NormalAttackDamage] / 100.0f;
        }
        else if (this.mAttackType == AttackType.HeavyAttack)
        {
            attackTypeBonus = mOwnerUnit.mAttributeComponent[AttributeType.HeavyAttackDamage] / 100.0f;
        }
        else if (this.mAttackType == AttackType.JumpAttack)
        {
            attackTypeBonus = mOwnerUnit.mAttributeComponent[AttributeType.HeavyAttackDamage] / 100.0f;
        }
        totalDamage = (int)(totalDamage * (1+attackTypeBonus));
        (mAIComponent.mTargetUnit.mBehaviorComponent as CustomBehaviorComponent).OnAttacked(mAttackType, totalDamage, mOwnerUnit);
        // Clearing the type makes later collider triggers from the same swing return early, so one
        // attack hits only once.
        mAttackType = AttackType.None;

    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    public void OnAttacked(AttackType attackType,int damage, UnitEntity attackUnit)
    {
        // Immune units skip everything, including the Pre damage events.
        if (mOwnerUnit.mIsImmuneDamage)
        {
            return;
        }
        /// 触发造成伤害时的事件
        attackUnit.mEventComponent.TriggerEvent(EventTriggerType.PreCauseDamage);
        mOwnerUnit.mEventComponent.TriggerEvent(EventTriggerType.PreReceiveDamage);

        // Attack events are raised only for the three melee attack types, after the general damage
        // events.
        if(attackType == AttackType.NormalAttack || attackType == AttackType.HeavyAttack || attackType == AttackType.JumpAttack)
        {
            attackUnit.mEventComponent.TriggerEvent(EventTriggerType.PreGiveAttack);
            mOwnerUnit.mEventComponent.TriggerEvent(EventTriggerType.PreReceiveAttack);
        }

        /// 计算概率闪避
        float missPR =  mOwnerUnit.mAttributeComponent[AttributeType.MissPR]/100.0f;
        // MissPR is a percentage: with 20, the hit misses when the roll falls below 0.2. A miss
        // happens after the Pre events have already fired.
        if (missPR > 0 && RandomHelper.RandomRange(0.0f, 1.0f) < missPR)
        {
            ///闪避
            ShowBattleInfo.ShowMiss(this.mOwnerUnit);
            return;
        }

        // 最终伤害 E = (A * 1 / ( B * 2) + 1) * 0.5 * A

        int defense = mOwnerUnit.mAttributeComponent[AttributeType.Defense];
        // Defense is floored at 1 so the division below never divides by zero.
        if (defense < 1)
        {
            defense = 1;
        }
        // 伤害值
        int finalDamage = (int)((damage * 1.0f / (defense * 2) + 1) * 0.5f * damage);
        // With damage 100 and defense 100, the formula gives (0.5 + 1) × 0.5 × 100 = 75; with
        // defense 50 it gives 100. The cap keeps the result at most the incoming damage, reached
        // once damage ≥ 2 × defense, and the result never falls below about half of it.
        finalDamage = System.Math.Min(finalDamage, damage);

        // A result of zero or less, for example from zero incoming damage, ends the hit with no
        // number shown and no reaction.
        if (finalDamage <= 0)
        {
            return;
        }

        // 计算技能伤害
        if(attackType == AttackType.SkillAttack)
        {
            // 技能增伤
            float skillIncreaseDamage = attackUnit.mAttributeComponent[AttributeType.SkillDamage] / 100.0f;
            // SkillDamage 30 raises a skill hit by 30 percent. This bonus and the crit below are
            // applied after the cap, so the final number can exceed the incoming damage.
            finalDamage = (int)(finalDamage * (1 + skillIncreaseDamage));
        }
        
        // 暴击
        float critrate = attackUnit.mAttributeComponent[AttributeType.CritProbability] / 100.0f;
        bool isCrit = false;
        // Crit chance and multiplier come from the attacker. CritProbability 25 with
        // CritMultiplier 50 gives a 25% chance of 1.5× damage.
        if (critrate > 0)
        {
            isCrit = RandomHelper.RandomRange(0.0f, 1.0f) < critrate;
            if (isCrit)
            {
                float criRate = attackUnit.mAttributeComponent[AttributeType.CritMultiplier] / 100.0f;
                finalDamage = (int)(finalDamage * (1 + criRate));
            }
        }
        // The HP fraction is taken before HP is reduced and is passed to the hit-reaction action
        // as hpP.
        float originP = mOwnerUnit.mAttributeComponent[AttributeType.Hp] * 1.0f / mOwnerUnit.mAttributeComponent[AttributeType.MaxHP];
        ///扣血
        mOwnerUnit.mAttributeComponent.AddHP(-finalDamage);

        ShowBattleInfo.ShowDamage(this.mOwnerUnit, finalDamage, isCrit);

        this.mGameUnitView.UpdateFallNum(isCrit);

        // The hit cancels whatever this unit was doing, then the attacked action fills its
        // behavior slot.
        StopCurAction();
        mCurBehaviorExection = ExecAttacked(finalDamage, originP, attackUnit, attackType, isCrit);
    }
    //----------- 创建行为开始 ---------//

    public ActionExecutionEntity ExecAttacked(int damage, float hpP, UnitEntity attackUnit, AttackType attackType, bool isCrit)
    {
        // Each Exec and Create method follows the same steps. It builds an action for the owner,
        // takes the AI's current target as the input unit, starts the execution as a coroutine and
        // returns it for the caller to store.
        var action = new Action_CockAttacked()
        {
            mAttackUnit = attackUnit,
            mDamage = damage,
            mHpP = hpP,
            mAttackType = attackType,
            mIsCrit = isCrit,
            mExcutorUnit = { mSpecifyUnit = this.mOwnerUnit }
        }.CreateExecution(new ExecData()
        {
            mBehaviorExcutorUnit = this.mOwnerUnit,
            mBehaviorInputUnit = this.mOwnerUnit.mAIComponent.mTargetUnit
        });
        action.BeginExecute().Coroutine();
        return action;
    }

    public ActionExecutionEntity CreateNormalAttack()
    {
        var action = new Action_CockNormalAttack()
        {
            mExcutorUnit = { mSpecifyUnit = this.mOwnerUnit }
        }.CreateExecution(new ExecData()
        {
            mBehaviorExcutorUnit = this.mOwnerUnit,
            mBehaviorInputUnit = this.mOwnerUnit.mAIComponent.mTargetUnit
        });
        action.BeginExecute().Coroutine();
        return action;
    }

    public ActionExecutionEntity CreateHeavyAttack()
    {
        var action = new Action_CockHeavyAttack()
        {
            mExcutorUnit = { mSpecifyUnit = this.mOwnerUnit }
        }.CreateExecution(new ExecData()
        {
            mBehaviorExcutorUnit = this.mOwnerUnit,
            mBehaviorInputUnit = this.mOwnerUnit.mAIComponent.mTargetUnit
        });
        action.BeginExecute().Coroutine();
        return action;

    }

    public ActionExecutionEntity CreateJumpAttack()
    {
        var action = new Action_CockJumpAttack()
        {
            mExcutorUnit = { mSpecifyUnit = this.mOwnerUnit }
        }.CreateExecution(new ExecData()
        {
            mBehaviorExcutorUnit = this.mOwnerUnit,
            mBehaviorInputUnit = this.mOwnerUnit.mAIComponent.mTargetUnit
        });
        action.BeginExecute().Coroutine();
        return action;
    }

    ExecutionEntity ExecReleaseSkill()
    {
        if (this.mSkill == null)
        {
            return null;
        }
        // The Pre skill-release events fire here; the matching Post events fire in StopCurAction.
        mOwnerUnit.mEventComponent.TriggerEvent(EventTriggerType.PreGiveSkillRelease);
        UnitEntity targetUnit = this.mAIComponent.mTargetUnit;
        if (targetUnit != null)
            targetUnit.mEventComponent.TriggerEvent(EventTriggerType.PreReceiveSkillRelease);
        SkillExecution exection = this.mSkill.CreateExecution();
        exection.mInputTarget = this.mAIComponent.mTargetUnit;
        // The target's position is read without a null check; ReleaseSkill checks the target
        // before calling.
        exection.mInputPoint = this.mAIComponent.mTargetUnit.mPosition;
        exection.mExecutor = this.mOwnerUnit;
        exection.BeginExecute().Coroutine();
        // Marks the current attack as a skill, so OnAttack raises OnUnitAttackEvent instead of
        // dealing damage.
        mAttackType = AttackType.SkillAttack;
        return exection;
    }

    ActionExecutionEntity ExecWaitTime(float time)
    {
        var action = new Action_WaitTime()
        {
            mWaitTime = time,
            mExcutorUnit = { mSpecifyUnit = this.mOwnerUnit }
        }.CreateExecution(new ExecData()
        {
            mBehaviorExcutorUnit = this.mOwnerUnit,
            mBehaviorInputUnit = this.mOwnerUnit.mAIComponent.mTargetUnit
        });
        action.BeginExecute().Coroutine();
        return action;
    }
}
