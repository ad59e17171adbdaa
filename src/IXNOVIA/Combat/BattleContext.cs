/*
 * Runs one battle as a single scene object. It exposes itself through the static Instance, owns
 * the MasterEntity root that unit entities are created under, and keeps the two team lists that
 * every target search reads. Units join through AddUnitEntity when their views initialize and
 * leave through RemoveUnitEntity, which raises the death and team-cleared events. The status goes
 * from None to Running by StartBattle, between Running and Pasue, and to GameOver by EndBattle or
 * when the self team empties; only ResetBattle returns it to None. Entity updates tick only while
 * Running, scaled by mTimeScale.
 */
using ET;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace IXNOVIA.Combat
{
    /// <summary>
    /// 负责 管理战斗
    /// </summary>
    public class BattleContext : CustomBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; unit views read it during their own
        /// initialization, so it must exist before any unit view starts.
        /// </summary>
        public static BattleContext Instance;
        [HideInInspector]
        public GameObject mBattleRoot;
        /// <summary>
        /// 战斗状态
        /// </summary>
        [HideInInspector]
        public BattleStatus mGameStatus { get; private set; }
        /// <summary>
        /// 战斗期间
        /// </summary>
        public bool mIsRunning { get { return mGameStatus == BattleStatus.Running; } }
        /// <summary>
        /// 自方列表
        /// </summary>
        public List<UnitEntity> mSelfTeamList { get; set; } = new List<UnitEntity>();
        /// <summary>
        /// 敌方列表
        /// </summary>
        public List<UnitEntity> mEnemyTeamList { get; set; } = new List<UnitEntity>();
        [HideInInspector]
        public UnitEntity mPlayerUnit;
        public Type mAIComponentType = typeof(DefaultAIComponent);
        public Type mBehaviorComponentType = typeof(BehaviorComponent);
        public List<Type> mExpandComponentList = new List<Type>();
        public bool mIsAIEnable { get; set; } = true;
        /// <summary>
        /// 时间缩放  战斗速度缩放  ET的Time 没有这么用  只能暂时用着
        /// </summary>
        [HideInInspector]
        public float mTimeScale = 1F;
        /// <summary>
        /// Scaled frame time, e.g. a 0.02 s frame at mTimeScale 2 gives 0.04 s to the entity tree;
        /// a scale of 0 freezes it without changing the status.
        /// </summary>
        public float mTimeDelta => Time.deltaTime * mTimeScale;
        public float mFixedDeltaTime => Time.fixedDeltaTime * mTimeScale;
        /// <summary>
        /// 敌人清空时
        /// </summary>
        public event Action OnEnemyClear;
        /// <summary>
        /// 自方清空时
        /// </summary>
        public event Action OnSelfClear;
        /// <summary>
        /// 单位初始化后
        /// </summary>
        public Action<UnitEntity> OnUnitInitAfter;
        public event Action<UnitEntity> OnUnitDead;
        public Action<UnitEntity, int, int> OnHpChanged;
        public event Action<float> OnFixedUpdate;
        private void Awake()
        {
            mBattleRoot = gameObject;
            Instance = this;
            // The entity root is created here so units initializing in their Start already have a
            // parent.
            MasterEntity.Create();
        }
        private void Start()
        {
        }
        private void OnDestroy()
        {
            MasterEntity.Destroy();
            Instance = null;
        }
        protected override void Update()
        {
            // While not started, paused or over, neither the base scheduler nor the entity tree
            // advances.
            if (!mIsRunning)
            {
                return;
            }
            base.Update();
            MasterEntity.Instance.Update(mTimeDelta);
        }
        protected void FixedUpdate()
        {
            // Fixed-step listeners are raised in every status, including paused and over, with the
            // scaled fixed step.
            OnFixedUpdate?.Invoke(mFixedDeltaTime);
        }
        /// <summary>
        /// 重置战斗
        /// </summary>
        public void ResetBattle()
        {
            // Tears down and rebuilds the entity root, empties both team lists and clears the
            // player, leaving the status at None so StartBattle can run again; views must
            // initialize again to register new units.
            MasterEntity.Destroy();
            mSelfTeamList.Clear();
            mEnemyTeamList.Clear();
            mGameStatus = BattleStatus.None;
            mPlayerUnit = null;
            MasterEntity.Create();
        }
        /// <summary>
        /// 开始战斗
        /// </summary>
        public void StartBattle()
        {
            //防止多次调用
            if (mGameStatus != BattleStatus.None)
            {
                // Only a battle in None can start, so after GameOver ResetBattle is needed first.
                return;
            }
            mGameStatus = BattleStatus.Running;
            // Units registered before the start get OnGameStart here; units initialized later get
            // it from UnitViewBase.InitUnit, which checks mIsRunning.
            foreach (var item in mSelfTeamList)
            {
                item.mUnitViewComponent.mUnitView.OnGameStart();
            }
            foreach (var item in mEnemyTeamList)
            {
                item.mUnitViewComponent.mUnitView.OnGameStart();
            }
        }
        /// <summary>
        /// 暂定游戏
        /// </summary>
        public void PasueBattle()
        {
            // Pauses from any status; ResumeBattle goes back to Running only from Pasue.
            mGameStatus = BattleStatus.Pasue;
        }
        /// <summary>
        /// 继续战斗
        /// </summary>
        public void ResumeBattle()
        {
            if (mGameStatus != BattleStatus.Pasue)
            {
                return;
            }
            mGameStatus = BattleStatus.Running;
        }
        public void EndBattle()
        {
            mGameStatus = BattleStatus.GameOver;
        }
        public void AddUnitEntity(UnitEntity unitEntity)
        {
            // Units whose group is neither SelfTeam nor EnemyTeam are kept in neither list, so the
            // searches below never find them.
            GroupType team = unitEntity.mGroupType;
            if (team == GroupType.SelfTeam)
            {
                mSelfTeamList.Add(unitEntity);
            }
            else if (team == GroupType.EnemyTeam)
            {
                mEnemyTeamList.Add(unitEntity);
            }
        }
        public void RemoveUnitEntity(UnitEntity unitEntity)
        {
            var group = unitEntity.mGroupType;
            if (group == GroupType.SelfTeam)
            {
                mSelfTeamList.Remove(unitEntity);
            }
            else if (group == GroupType.EnemyTeam)
            {
                mEnemyTeamList.Remove(unitEntity);
            }
            if (unitEntity == mPlayerUnit)
            {
                mPlayerUnit = null;
            }
            // Removals outside Running, such as during setup or after GameOver, only update the
            // lists and raise no death or clear events.
            if (mGameStatus != BattleStatus.Running)
            {
                return;
            }
            //单位死亡
            OnUnitDead?.Invoke(unitEntity);
            // The self team is checked first: when it empties, the battle ends as lost. An empty
            // enemy team only raises OnEnemyClear and leaves the status Running.
            if (mSelfTeamList.Count == 0)
            {
                //游戏失败
                Log.Debug("失败");
                mGameStatus = BattleStatus.GameOver;
                OnSelfClear?.Invoke();
            }
            else if (mEnemyTeamList.Count == 0)
            {
                Log.Debug("敌人死亡");
                OnEnemyClear?.Invoke();
            }
        }
        private UnitEntity FindNearTarget(List<UnitEntity> list, Vector3 centerPosition, Range range)
        {
            // Keeps the closest unit whose border distance lies within range.Start..range.End,
            // both bounds inclusive, skipping damage-immune units. Strict < means a tie keeps the
            // earlier unit in list order, e.g. distances 3, 1.5, 1.5 with range 1..2 pick the
            // first 1.5. Null comes back when nothing qualifies.
            UnitEntity result = null;
            float resultDis = float.MaxValue;
            foreach (var unit in list)
            {
                if (unit.mIsImmuneDamage)
                {
                    continue;
                }
                float dis = GameFunction.DistancePointToUnitBorder(centerPosition, unit);
                if (dis > range.End)
                {
                    continue;
                }
                if (dis < range.Start)
                {
                    continue;
                }
                if (dis < resultDis)
                {
                    resultDis = dis;
                    result = unit;
                }
            }
            return result;
        }
        private UnitEntity FindNearEnemy(UnitEntity unitEntity, Range range)
        {
            // A non-positive reach finds no enemy at all.
            if (range.End <= 0F)
            {
                return null;
            }
            List<UnitEntity> list = unitEntity.mGroupType == GroupType.SelfTeam ? mEnemyTeamList : mSelfTeamList;
            return FindNearTarget(list, unitEntity.mPosition, range);
        }
        private UnitEntity FindNearFriend(UnitEntity unitEntity, Range range)
        {
            // A non-positive reach makes the searching unit its own friendly target.
            if (range.End <= 0F)
            {
                return unitEntity;
            }
            List<UnitEntity> list = unitEntity.mGroupType == GroupType.SelfTeam ? mSelfTeamList : mEnemyTeamList;
            return FindNearTarget(list, unitEntity.mPosition, range);
        }
        /// <summary>
        /// 查找距离最近的
        /// </summary>
        /// <param name="unitEntity"></param>
        /// <param name="groupType"></param>
        /// <param name="range">查找范围</param>
        /// <returns></returns>
        public UnitEntity FindNearUnit(UnitEntity unitEntity, GroupType groupType, Range range)
        {
            if (groupType == GroupType.SelfTeam)
            {
                return FindNearFriend(unitEntity, range);
            }
            else if (groupType == GroupType.EnemyTeam)
            {
                return FindNearEnemy(unitEntity, range);
            }
            // Any other group searches both lists together, which can include the searching unit
            // itself.
            List<UnitEntity> list = mSelfTeamList.Concat(mEnemyTeamList).ToList();
            return FindNearTarget(list, unitEntity.mPosition, range);
        }
        public List<UnitEntity> GetTargetUnits(DamageRangeConfig damageRangeConfig, UnitEntity targetUnit, Vector3 centerPoint, float rotation, GroupType affectGroupType, GroupType attackerGroupType)
        {
            // The affect group is relative to the attacker; ConverGroup turns it into team flags,
            // which are then tested with bitwise &, so a combined value matches both teams.
            GroupType realAffectGroupType = GameFunction.ConverGroup(attackerGroupType, affectGroupType);
            //单位
            List<UnitEntity> resultList = new List<UnitEntity>();
            DamageRangeType damageRangeType = damageRangeConfig.mDamageRangeType;
            switch (damageRangeType)
            {
                case DamageRangeType.Single:
                    {
                        // A single target counts only when supplied and on an affected team;
                        // immunity is not checked here, unlike the range shapes.
                        if (targetUnit != null && (targetUnit.mGroupType & realAffectGroupType) != 0)
                        {
                            resultList.Add(targetUnit);
                        }
                    }
                    break;
                case DamageRangeType.Circle:
                    {
                        resultList = GetUnitsByCircleRange(centerPoint, damageRangeConfig.mMinRange, damageRangeConfig.mMaxRange, realAffectGroupType);
                    }
                    break;
                case DamageRangeType.Sector:
                    {
                        // The sector spans mAngel centred on rotation, e.g. rotation 90 and mAngel
                        // 60 give 60..120. Unit angles come from centre positions, while the
                        // distance filter uses unit borders.
                        float startAngel = MathHelper.FixAngle(rotation - (damageRangeConfig.mAngel / 2F));
                        float endAngel = MathHelper.FixAngle(rotation + (damageRangeConfig.mAngel / 2F));
                        List<UnitEntity> temp = GetUnitsByCircleRange(centerPoint, damageRangeConfig.mMinRange, damageRangeConfig.mMaxRange, realAffectGroupType);
                        foreach (var unit in temp)
                        {
                            float unitAngel = MathHelper.GetRotationByDirection(unit.mPosition - centerPoint);
                            // When the start from FixAngle is not below the end, the window is
                            // treated as crossing 0° and tested as two pieces, start..360 and
                            // 0..end.
                            if (endAngel > startAngel)
                            {
                                if (unitAngel >= startAngel && unitAngel <= endAngel)
                                {
                                    resultList.Add(unit);
                                }
                            }
                            else
                            {
                                if (unitAngel >= startAngel && unitAngel <= 360F)
                                {
                                    resultList.Add(unit);
                                }
                                if (unitAngel >= 0F && unitAngel <= endAngel)
                                {
                                    resultList.Add(unit);
                                }
                            }
                        }
                    }
                    break;
            }
            return resultList;
        }
        public List<UnitEntity> GetUnitsByCircleRange(Vector3 centerPosition, float minRange, float maxRange, GroupType targetGroupType)
        {
            List<UnitEntity> resultList = new List<UnitEntity>();
            // Each team list is scanned only if its flag is set in targetGroupType; both bounds
            // are inclusive and damage-immune units are skipped.
            if ((targetGroupType & GroupType.SelfTeam) != 0)
            {
                //自方
                foreach (var unit in mSelfTeamList)
                {
                    if (unit.mIsImmuneDamage)
                    {
                        continue;
                    }
                    float dis = GameFunction.DistancePointToUnitBorder(centerPosition, unit);
                    if (dis <= maxRange && dis >= minRange)
                    {
                        resultList.Add(unit);
                    }
                }
            }
            if ((targetGroupType & GroupType.EnemyTeam) != 0)
            {
                //敌方
                foreach (var unit in mEnemyTeamList)
                {
                    if (unit.mIsImmuneDamage)
                    {
                        continue;
                    }
                    float dis = GameFunction.DistancePointToUnitBorder(centerPosition, unit);
                    if (dis <= maxRange && dis >= minRange)
                    {
                        resultList.Add(unit);
                    }
                }
            }
            return resultList;
        }
    }
}
