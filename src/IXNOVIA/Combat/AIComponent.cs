/*
 * Holds per-unit AI state for a battle unit: the current target, the unit's AI config, and two
 * distances that are computed on first read and then cached. Setup copies the unit's AI config
 * when it is enabled, applies its forbidden status flags to the unit's buff status counters, and
 * subscribes to BattleContext fixed updates; OnDestroy removes that subscription. Update and
 * FixedUpdate both reset the cached distances so each tick computes them afresh, and Update drops
 * the target once it is dead.
 */
using UnityEngine;
using System;
using Sirenix.OdinInspector;

namespace IXNOVIA.Combat
{

    public class AIComponent : Component
    {
        public bool mAIEnable { get; set; } = true;

        /// <summary>
        /// Cleared by Update once the target's mIsDead is true.
        /// </summary>
        public UnitEntity mTargetUnit;
        public UnitEntity mOwnerUnit => Entity as UnitEntity;
        /// <summary>
        /// Stays null when the unit's AIData.Enable is false, which also skips the status flag
        /// setup in Setup.
        /// </summary>
        protected UnitAIDataConfig mAIData;
        /// <summary>
        /// float.MaxValue marks a distance not yet computed this tick; Update and FixedUpdate set
        /// it back.
        /// </summary>
        private float _targetDistance = float.MaxValue;
        public float mTargetDistance
        {
            get
            {
                // With no target nothing is computed and the property returns float.MaxValue.
                if (_targetDistance == float.MaxValue && mTargetUnit != null)
                {
                    _targetDistance = MathHelper.Vector3DistanceXZ(mTargetUnit.mPosition, mOwnerUnit.mPosition);
                    // Subtracting both radii gives an edge-to-edge gap on the XZ plane, so
                    // overlapping units give a negative value; centres 5 apart with radii 1 and
                    // 0.5 give 3.5.
                    _targetDistance -= mTargetUnit.mUnitViewComponent.GetRaduis() + mOwnerUnit.mUnitViewComponent.GetRaduis();
                }
                return _targetDistance;
            }
        }

        float _enemyDistance = float.MaxValue;
        public float mEnemyDistance
        {
            get
            {
                if (_enemyDistance == float.MaxValue)
                {
                    // Unlike mTargetDistance this is a full 3D centre-to-centre distance with no
                    // radii subtracted.
                    UnitEntity enemyUnit = BattleContext.Instance.FindNearUnit(mOwnerUnit, GroupType.EnemyTeam, Range.Max);
                    if (enemyUnit == null)
                    {
                        // float.MaxValue minus 1 rounds back to float.MaxValue, so with no enemy
                        // the property keeps returning it and repeats the search on each read.
                        _enemyDistance--;
                    }
                    else
                    {
                        _enemyDistance = Vector3.Distance(enemyUnit.mPosition, mOwnerUnit.mPosition);
                    }
                }
                return _enemyDistance;
            }
        }
        public override void Setup(object initData = null)
        {
            base.Setup(initData);
            if (mOwnerUnit.mUnitDataObject.AIData.Enable)
            {
                mAIData = mOwnerUnit.mUnitDataObject.AIData;
                //按AI需要限制某些类型的行为和属性修改
                if (mAIData != null)
                {
                    // Every StatusType gets a counter, created at 0 if absent, and each one whose
                    // bit is set in FrobidType is raised by one, treating the enum as flags.
                    foreach (StatusType item in Enum.GetValues(typeof(StatusType)))
                    {
                        if (!mOwnerUnit.mBuffStatusCounts.ContainsKey(item))
                        {
                            mOwnerUnit.mBuffStatusCounts.Add(item, 0);
                        }
                        if ((mAIData.FrobidType & item) != StatusType.None)
                        {
                            mOwnerUnit.mBuffStatusCounts[item]++;
                        }
                    }
                }
            }
            // Paired with the removal in OnDestroy so a destroyed component stops receiving fixed
            // updates.
            BattleContext.Instance.OnFixedUpdate += FixedUpdate;
        }
        public override void OnDestroy()
        {
            BattleContext.Instance.OnFixedUpdate -= FixedUpdate;
            base.OnDestroy();
        }
        protected void FixedUpdate(float dt)
        {
            _targetDistance = float.MaxValue;
            _enemyDistance = float.MaxValue;
        }
        public override void Update(float dt)
        {
            base.Update(dt);
            _targetDistance = float.MaxValue;
            _enemyDistance = float.MaxValue;
            if (mTargetUnit is { mIsDead: true })
            {
                mTargetUnit = null;
            }
            if (mAIEnable)
            {
                if (mAIData != null)
                {
                    if (BattleContext.Instance.mIsRunning)
                    {
                        if (BattleContext.Instance.mIsAIEnable)
                        {
                            if (!mOwnerUnit.mIsDead)
                            {
                            }
                        }
                    }
                }
            }
        }
    }
}
