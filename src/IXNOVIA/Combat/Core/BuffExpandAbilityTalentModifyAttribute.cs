/*
 * Stacks attribute modifiers on a target each time a talent condition fires and removes them when
 * the talent ends. Each activation adds one layer and applies every configured Increase or Reduce
 * once, up to the configured maximum. The end handler reverses several layers at once by
 * multiplying the per-layer value by the number of layers removed. mCurLayer, mTargetUnit and
 * mBuffEffect carry state from activation to end, so an end only undoes changes that earlier
 * activations made.
 */
using System;
using UnityEngine;

namespace IXNOVIA.Combat.Core
{
    public class BuffExpandAbilityTalentModifyAttribute : BuffExpandAbilityConditionTalent
    {
        private bool mIsActivated;
        private int mCurLayer;
        private EffectEntity mBuffEffect;
        private UnitEntity mTargetUnit;

        private BuffExpandConfigTalentModifyAttribute mBuffConfig
        {
            get
            {
                return mInitData as BuffExpandConfigTalentModifyAttribute;
            }
        }

        protected override void OnActivateTalent()
        {
            base.OnActivateTalent();

            // A maximum of zero or below means the number of layers is unlimited.
            if (mBuffConfig.mMaxLayer > 0)
            {
                if (mCurLayer >= mBuffConfig.mMaxLayer)
                {
                    return;
                }
            }

            if (!mBuffConfig.mIsRepeat)
            {
                if (mIsActivated)
                {
                    return;
                }
            }

            Debug.Log("激活天赋："+mBuffAbility.mBuffData.Id);

            var targetUnit = GetTargetUnit(mBuffConfig.mIsSelf);

            if (targetUnit == null)
            {
                return;
            }

            BattleManager.Instance.OnTalentStatusChanged?.Invoke(mOwnerUnit.mGroupType == GroupType.SelfTeam,
                mBuffAbility.mBuffData.Id, true);

            AddEffect(mBuffConfig.mOwnerEffect, mOwnerUnit);
            AddEffect(mBuffConfig.mTargetEffect, targetUnit);
            // The persistent buff effect is created only with the first layer and is removed when
            // the layer count returns to zero.
            if (mCurLayer == 0)
            {
                mBuffEffect = AddEffect(mBuffConfig.mBuffEffect, targetUnit);
            }

            mIsActivated = true;
            mCurLayer++;
            // The latest target is stored because the end handler undoes the changes on this unit
            // rather than looking a target up again.
            mTargetUnit = targetUnit;

            foreach (var attr in mBuffConfig.mAttribteList)
            {
                if(attr.OperatorType == OperatorType.Increase)
                {
                    mTargetUnit.mAttributeComponent[attr.NumericType] += attr.GetValue(mLevel);
                }
                else if(attr.OperatorType == OperatorType.Reduce)
                {
                    mTargetUnit.mAttributeComponent[attr.NumericType] -= attr.GetValue(mLevel);
                }
                else
                {
                    Log.Warning("天赋：属性修改只支持加减");
                }
            }
        }

        protected override void OnEndTalent(bool abilityEnd)
        {
            base.OnEndTalent(abilityEnd);
            // There is nothing to undo when no layer is applied.
            if (!mIsActivated || mCurLayer == 0)
            {
                return;
            }
            // A per-end reduction of zero or below removes all layers, and the end of the whole
            // ability always removes every layer. Example: with 3 layers, a reduction of 1 and an
            // Increase of 10, one end subtracts 10 and leaves 2 layers.
            int reduceLayer = mBuffConfig.mOnceReduceLayer > 0 ? mBuffConfig.mOnceReduceLayer : int.MaxValue;
            reduceLayer = abilityEnd ? mCurLayer : Math.Min(mCurLayer, reduceLayer);

            foreach (var attr in mBuffConfig.mAttribteList)
            {
                if (attr.OperatorType == OperatorType.Increase)
                {
                    mTargetUnit.mAttributeComponent[attr.NumericType] -= attr.GetValue(mLevel) * reduceLayer;
                }
                else if (attr.OperatorType == OperatorType.Reduce)
                {
                    mTargetUnit.mAttributeComponent[attr.NumericType] += attr.GetValue(mLevel) * reduceLayer;
                }
                else
                {
                    Log.Warning("天赋：属性修改只支持加减");
                }
            }

            mCurLayer -= reduceLayer;
            // The status event, the effect removal and the destroy flag are handled only once the
            // last layer is gone.
            if (mCurLayer == 0)
            {
                if(BattleManager.Instance != null)
                {
                    BattleManager.Instance.OnTalentStatusChanged?.Invoke(mOwnerUnit.mGroupType == GroupType.SelfTeam,
                        mBuffAbility.mBuffData.Id, false);
                }
                RemoveEffect(mBuffEffect);
                mBuffEffect = null;
                Debug.Log("天赋失效："+mBuffAbility.mBuffData.Id);

                if (mBuffAbility.mIsTanlent == false)
                {
                    this.mIsWillDestory = true;
                }
            }
        }
    }
}
