/*
 * Decides what each enemy cock does next by weighted random choice. Update picks the first unit of
 * the opposing team as target when none is set. Only enemy-team units then act, and only while the
 * battle runs, AI is enabled, the unit lives and no behavior or move is in progress.
 * ExecNextAction weighs stand, advance, retreat, normal attack and skill from the gap to the
 * target, retreat room, attack readiness, the last choice and the target's attack state. It then
 * draws one action and hands it to CustomBehaviorComponent.
 */
using IXNOVIA.Combat;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 斗蛐蛊的AI逻辑，公司项目SDK 只重载这个实现战斗就可以
/// </summary>
public class CustomAIComponent : AIComponent
{
    public AIActionType mLastAIActionType = AIActionType.None;

    /// <summary>
    /// 实际执行的指令
    /// </summary>
    public AIActionType mCurAIActionType;

    /// <summary>
    /// Position in the behavior component's normal attack list. ExecNextAction reads it to judge
    /// range, and ExecNormalAttack uses it and then advances it.
    /// </summary>
    private int mNormalAttackIndex = 0;

    public BattleConfigData mConfigData => BattleManager.Instance.mConfigData;


    CustomBehaviorComponent mBehaviorComponent => mOwnerUnit.mBehaviorComponent as CustomBehaviorComponent;

    public float mTargetDistX
    {
        get
        {
            if(mTargetUnit == null)
            {
                return float.MaxValue;
            }

          // Gap between bodies rather than between centers: positions 0 and 5 with mCockWidth 2.2
          // give 2.8. Returns float.MaxValue when there is no target.
          return  Mathf.Abs(mOwnerUnit.mPosition.x - mTargetUnit.mPosition.x) - mConfigData.mCockWidth;
        }
        
    }
    public override void Update(float dt)
    {
        base.Update(dt);

        if (mTargetUnit == null)
        {
           var targetList = mOwnerUnit.mGroupType == GroupType.SelfTeam ? BattleContext.Instance.mEnemyTeamList: BattleContext.Instance.mSelfTeamList;

            mTargetUnit = targetList.Count>0? targetList[0]: null;
        }


        if (!mAIEnable || mAIData == null || !BattleContext.Instance.mIsRunning || !BattleContext.Instance.mIsAIEnable || mOwnerUnit.mIsDead)
        {
            return;
        }

        // Self-team units stop here, so only the enemy side is decided by this component.
        if (mOwnerUnit.mGroupType != GroupType.EnemyTeam)
        {
            return;
        }

        if (mBehaviorComponent.mIsCurBehaviorValid)
        {
            return;
        }

        if (Entity.IsVaild(mBehaviorComponent.mCurMoveExecution))
        {
            return;
        }

        ExecNextAction();
    }

    public void ExecNextAction()
    {
        //行为是否不能攻击
        bool isAttackBlocked = !mOwnerUnit.mIsEnableAttack || mOwnerUnit.mAttackComponent.mAttackIntervalTime > 0;
        //检查AI释放技能的蓝量
        bool isOwnerCanSkill = (mBehaviorComponent.mSkill != null && mBehaviorComponent.mSkill.mCooldownTime <= 0);

        var nextNormalAttackType = mBehaviorComponent.mNormalAttackList[mNormalAttackIndex];

        var enemyAttackType = (mTargetUnit.mBehaviorComponent as CustomBehaviorComponent).mAttackType;
        //敌人位置
        var targetPosX = mTargetUnit.mPosition.x;
        //我的位置
        var ownerPosX = mOwnerUnit.mPosition.x;

        //到边界的距离（用于后退）
        var distBack = Mathf.Abs(mConfigData.GetBackwardBorder(mOwnerUnit.mGroupType == GroupType.SelfTeam) - ownerPosX);


        //敌人距离
        var distTarget = Mathf.Abs(ownerPosX - targetPosX) - mConfigData.mCockWidth;

        // Worked case: gap 1.5, attack and skill ready, next attack NormalAttack, last action
        // MoveForward, target standing, room behind 8. Skill gets 300 and normal attack drops to
        // 0, since NormalAttack needs a gap of at most 1. Advance becomes 600 and retreat stays
        // 100. Halving the last action leaves advance at 300, so the final weights are stand 100,
        // advance 300, retreat 100, normal 0, skill 300.
        Dictionary<AIActionType, int> weightDic = new Dictionary<AIActionType, int>()
        {
            //停止
            {AIActionType.Stand , 100},
            //前进
            {AIActionType.MoveForward , 100},
            //后退
            {AIActionType.MoveBackward , 100},
            //普通攻击
            {AIActionType.NormalAttack , 300},
            //释放技能
            {AIActionType.SkillAttack , 00},
        };

        //技能攻击权重
        if (isOwnerCanSkill && distTarget <= 2.5f)
        {
            // The skill is weighted only when ready and within a gap of 2.5; otherwise its weight
            // stays 0.
            weightDic[AIActionType.SkillAttack] = 300;
        }

        //普通攻击权重
        if (isAttackBlocked || distTarget > 2.5f)
        {
            weightDic[AIActionType.NormalAttack] = 0;
        }

        //根据攻击类型 攻击距离影响攻击权重
        if (nextNormalAttackType == AttackType.NormalAttack && distTarget > 1f)
        {
            weightDic[AIActionType.NormalAttack] = 0;
        }

        //前进权重
        if ((!isAttackBlocked || isOwnerCanSkill) && (distTarget > 2.5f || (nextNormalAttackType == AttackType.NormalAttack && distTarget > 1f)))
        {
            //不能攻击-在范围外
            weightDic[AIActionType.MoveForward] *= 6;
        }

        //后退权重 距离在范围外减少后退权重  距离够不着减少后退权重
        if (distTarget >= 4 || distBack <= 6)
        {
            // Retreat is dropped when the gap is 4 or more, or when the unit has 6 or less of room
            // to its own backward border.
            weightDic[AIActionType.MoveBackward] = 0;
        }

        //距离很近减少前进权重
        if (distTarget <= 0.2f)
        {
            weightDic[AIActionType.MoveForward] = 0;
        }

        //可以攻击时在攻击范围内增加普通攻击权重
        if (!isAttackBlocked && distTarget <= 2)
        {
            weightDic[AIActionType.NormalAttack] *= 6;
        }

        //在非“无”状态下，相同状态减少权重(非站立)
        if (mLastAIActionType != AIActionType.Stand && mLastAIActionType != AIActionType.None)
        { 
            // Halving the previous action discourages repeating it; Stand is exempt, so waiting
            // keeps its full weight.
            weightDic[mLastAIActionType] = (int)(weightDic[mLastAIActionType] * 0.5f);
        }

        //敌方为攻击时增加 后退
        if (enemyAttackType != AttackType.Stand)
        {
            weightDic[AIActionType.MoveBackward] *= 2;
        }


        //最终决策结果为攻击 || 首次开局
        var aIActionType = RandomHelper.RandomItemByWeights(new List<AIActionType>(weightDic.Keys), new List<int>(weightDic.Values));
        // mLastAIActionType starts at None, so only the first action is forced to a normal attack,
        // even if its weight was 0.
        if (mLastAIActionType == AIActionType.None)
        {
            aIActionType = AIActionType.NormalAttack;
        }
        
        mCurAIActionType = aIActionType;

        //最后赋值本次的A
        mLastAIActionType = mCurAIActionType;


        Debug.Log($"【{aIActionType.ToString()}】-{(mOwnerUnit.mGroupType == GroupType.SelfTeam ? "我" : "敌")}");

        //执行AI操作
        switch (aIActionType)
        {
            case AIActionType.Stand:
                {
                    //随机停留时间
                    float standTime = RandomHelper.RandomRange(0.1f, 0.3f);
                    // Stand is a short wait of 0.1 to 0.3 seconds before the next decision.
                    ExecCockStand(standTime);
                    break;
                }
            case AIActionType.MoveForward:
                {
                    //随机移动距离
                    float moveDis = RandomHelper.RandomRange(3f, 4f) * ((mOwnerUnit.mGroupType == GroupType.SelfTeam) ? (1) : (-1));
                    // Moves 3 to 4 units: forward is +x for the self team and -x for the enemy
                    // team, matching the right border being forward for the self team.
                    ExecCockMove(ownerPosX + moveDis);
                    break;
                }
            case AIActionType.MoveBackward:
                {
                    //随机移动距离
                    float moveDis = RandomHelper.RandomRange(3f, 4f) * ((mOwnerUnit.mGroupType == GroupType.SelfTeam) ? (-1) : (1));

                    ExecCockMove(ownerPosX + moveDis);
                    break;
                }
           

            case AIActionType.NormalAttack:
                {
                    ExecNormalAttack();
                    break;
                }
            case AIActionType.SkillAttack:
                {
                    ExecReleaseSkill();
                    break;
                }
            default:
                {
                    Debug.LogWarning("无AI行为");
                    break;
                }

        }
    }


    #region CockAction
    private void ExecCockMove(float moveX)
    {
        mBehaviorComponent.Move(moveX, 3, true);
    }

    private void ExecCockStand(float standTime)
    {
        mBehaviorComponent.WaitTime(standTime);
    }

    //按顺序执行
    private void ExecNormalAttack()
    {
        var attackType = mBehaviorComponent.mNormalAttackList[mNormalAttackIndex];

        // Wraps around the list: with three entries the index goes 0, 1, 2, 0.
        mNormalAttackIndex = (++mNormalAttackIndex) % mBehaviorComponent.mNormalAttackList.Count;

        mBehaviorComponent.Attack(attackType);
    }

    private void ExecReleaseSkill()
    {
        mBehaviorComponent.ReleaseSkill();
    }

    private void ExecJumpBack()
    {
    }

    #endregion
}
