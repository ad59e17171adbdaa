/*
 * Holds the tunable numbers and scene references for a battle. These are distances, wind-up,
 * recovery and clip durations, and motion curves for the normal, heavy and jump attacks, plus
 * knockback and stand-up timings. It also holds the body width used to measure gaps, the left and
 * right border objects, and two UI toggles. The AI reads it through
 * BattleManager.Instance.mConfigData. The two border helpers turn a side into a world x, so
 * callers need not know which border lies ahead.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleConfigData : CustomBehaviour
{
    //默认单位高度
    public float mDefautUnitY = -2f;

    //普通攻击距离
    public float mNormalAttackBoxLen = 2.5f;

    //攻击准备时间
    public float mNormalAttackPreparationTime = 0.2f;

    //攻击恢复时间
    public float mNormalAttackRecoverTime = 0.1f;

    //攻击动画机片段
    public float mNormalAttackTime = 0.5f;

    //大招距离
    public float mHeavyAttackMaxLen = 3;

    //大招准备时间
    public float mHeavyAttackPreparationTime= 0.2f;

    //大招恢复时间
    public float mHeavyAttackRecoverTime = 0.2f;

    //大招动画机片段
    public float mHeavyAttackTime = 1f;

    //大招曲线
    public AnimationCurve mHeavyAttackCurve;

    //落地攻击距离
    public float mJumpAttackMaxLen = 3;

    //落地攻击准备时间
    public float mJumpAttackPreparationTime = 0.2f;

    //落地攻击恢复时间
    public float mJumpAttackRecoverTime = 0.2f;

    //落地攻击动画机片段
    public float mJumpAttackTime = 1f;

    //落地攻击曲线
    public AnimationCurve mJumpAttackCurve;

    //被击飞最远距离
    public float mAttackedMaxLen = 1;

    //被击飞飞向倒地的时间
    public float mAttackedFallSlideTime = 0.6f;

    //被击飞站起来的时间
    public float mAttackedStandUpTime = 0.5f;

    //被击飞 被击飞动画曲线
    public  AnimationCurve mAttackedCurve;

    //被轻击飞最远距离
    public float mSoftAttackedMaxLen = 1;

    //被击飞飞向倒地的时间
    public float mSoftAttackedTime = 0.2f;


    //距离检查用于AI（超出该范围静止）（已移除用来做显示）
    public float mNormalAttackRange = 1.5f;

    //距离检查用于AI（超出该范围静止）（已移除用来做显示）
    public float mHeavyAttackRange = 4f;

    //距离检查用于AI（超出该范围静止）（已移除用来做显示）
    public float mJumpAttackRange = 3f;

    //跳跃后退的动画曲线
    public AnimationCurve mJumpBackCurve;

    //倒地不可受击时间（自动）
    public float mStandUpImmuneDamageTime = 0.5f;

    //碰撞体宽度（手动修改）
    public float mCockWidth = 2.2f;

    //背景左边界（场景中的引用）
    public GameObject mBorderLeft;

    //背景右边界（场景中的引用）
    public GameObject mBorderRight;

    //检查显示
    public Toggle mCheckRangeToggle;

    //倒地禁止优先攻击
    public Toggle mDownForbidAttackToggle;

    //是否为单手操作
    public bool mIsSingleHandOperation = false;

    // 是否为手动攻击
    public bool mIsManualAttack = false;

    /// <summary>
    /// Returns the x of the border in front of a side: true picks the right border, false the left.
    /// </summary>
    public float GetForwardBorder(bool isForward)
    {
        return isForward ? mBorderRight.transform.position.x : mBorderLeft.transform.position.x;
    }

    /// <summary>
    /// Mirror of GetForwardBorder: true gives the left border's x. The AI passes whether the unit
    /// is on the self team and measures its retreat room from this value.
    /// </summary>
    public float GetBackwardBorder(bool isForward)
    {
        return isForward ? mBorderLeft.transform.position.x : mBorderRight.transform.position.x;
    }

   
}
