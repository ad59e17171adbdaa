/*
 * Base for the scene object that spawns and displays one combat unit. Inspector fields describe
 * the unit. In Start, InitUnit creates the matching UnitEntity under MasterEntity, copies those
 * fields and the attribute overrides into it, registers it with BattleContext and raises the init
 * and start hooks. After that, each Update mirrors the entity's attributes back into the public
 * stat fields for display. The virtual members are the view interface the entity side calls, with
 * neutral defaults that subclasses override.
 */
using ET;
using System.Collections.Generic;
using UnityEngine;
namespace IXNOVIA.Combat
{
    public abstract class UnitViewBase : CustomBehaviour
    {
        public bool mAutoReflashModel = true;
        public UnitEntity mUnitEntity;
        public UnitDataObject mUnitData;
        public GroupType mGroupType;
        public int mLevel;
        public bool mIsSelf;
        public GameObject mModelRoot;
        /// <summary>
        /// 父单位
        /// </summary>
        public UnitEntity mParentUnit;
        /// <summary>
        /// 剩余存活时间 小于0代表永久
        /// </summary>
        public float mLeftTime = -1F;
        /// <summary>
        /// 属性修改 基础属性
        /// </summary>
        public List<AttributeValue> mAttributeModifyList = new List<AttributeValue>();
        /// <summary>
        /// Display mirrors refreshed every Update from the entity; writing them does not change the
        /// entity.
        /// </summary>
        public int mHp;
        public int mMaxHp;
        public float mAttackInterval;
        public int mAttack;
        public float mMoveSpeed;
        public float mCritRate;
        public int mCritMulti;
        public virtual void Start()
        {
            InitUnit();
        }
        public virtual void InitUnit()
        {
            // BattleContext.Instance and MasterEntity.Instance must already exist, as
            // BattleContext.Awake sets up.
            mUnitEntity = Entity.CreateWithParent<UnitEntity>(MasterEntity.Instance, mUnitData);
            mUnitEntity.mUnitViewComponent = mUnitEntity.AddComponent<UnitViewComponent>(this);
            mUnitEntity.mGroupType = mGroupType;
            mUnitEntity.mLevel = mLevel;
            mUnitEntity.mParentUnit = mParentUnit;
            mUnitEntity.mLeftTime = mLeftTime;
            foreach (var item in mAttributeModifyList)
            {
                // Overrides are applied in list order, so a later entry for the same attribute
                // wins.
                mUnitEntity.mAttributeComponent[item.AttributeType] = item.Value;
            }
            // Registered only after the attributes are set; a group other than SelfTeam or
            // EnemyTeam is added to neither team list.
            BattleContext.Instance.AddUnitEntity(mUnitEntity);
            if (mIsSelf)
            {
                BattleContext.Instance.mPlayerUnit = mUnitEntity;
            }
            OnInitAfter();
            // Units created after StartBattle get OnGameStart here, since StartBattle reached only
            // the units registered before it.
            if (BattleContext.Instance.mIsRunning)
            {
                OnGameStart();
            }
            // The battle-wide callback fires last, after the unit's own hooks.
            BattleContext.Instance.OnUnitInitAfter?.Invoke(mUnitEntity);
        }
        public virtual void OnInitAfter()
        {
        }
        public virtual void OnGameStart()
        {
        }
        public virtual void UpdateMode(GameObject unitMode, float unitModeScale)
        {
            // Unity's Destroy is deferred to the end of the frame, so DetachChildren unparents the
            // old model at once; it unparents every child, not just the first.
            if (mModelRoot.transform.childCount > 0)
            {
                Transform oldTransform = mModelRoot.transform.GetChild(0);
                if (oldTransform != null)
                {
                    Destroy(oldTransform.gameObject);
                    mModelRoot.transform.DetachChildren();
                }
            }
            GameObject result = Instantiate(unitMode);
            result.transform.SetParent(mModelRoot.transform);
            result.transform.localPosition = Vector3.zero;
            result.transform.localScale = Vector3.one;
            result.transform.localRotation = Quaternion.Euler(Vector3.zero);
            // The scale is reset to one and then set again, so the final local scale is
            // unitModeScale on every axis.
            result.transform.localScale = Vector3.one * unitModeScale;
        }
        protected override void Update()
        {
            base.Update();
            UpdateProperty();
        }
        private void UpdateProperty()
        {
            if (mUnitEntity != null)
            {
                mHp = mUnitEntity.mAttributeComponent[AttributeType.Hp];
                mMaxHp = mUnitEntity.mAttributeComponent[AttributeType.MaxHP];
                mAttack = mUnitEntity.mAttributeComponent[AttributeType.AttackPower];
                mMoveSpeed = mUnitEntity.mAttributeComponent[AttributeType.MoveSpeed];
                // E.g. a CritProbability of 25 shows as 0.25, and a CritMultiplier of 50 shows as
                // 150.
                mCritRate = mUnitEntity.mAttributeComponent[AttributeType.CritProbability] / 100F;
                mCritMulti = mUnitEntity.mAttributeComponent[AttributeType.CritMultiplier] + 100;
                mAttackInterval = mUnitEntity.mAttributeComponent.mAttackInterval;
            }
        }
        public virtual void SetPosition(Vector3 position)
        {
            // Logic positions are converted to view space here.
            transform.position = GameFunction.ConvertLogicToViewPosition(position);
        }
        public virtual Vector3 GetPosition()
        {
            // Reports the logic position; SetPosition converts it back to the view.
            return GameFunction.ConvertViewToLogicPosition(transform.position);
        }
        public virtual void MovePosition(Vector3 position)
        {
            // By default a move is an instant jump; overrides can move differently.
            SetPosition(position);
        }
        public void SetRotation(float eulerAngel)
        {
            // Rotation requests are ignored while the entity's animation is locked; mUnitEntity
            // must exist, so this cannot run before InitUnit.
            if (mUnitEntity.mIsLockAnimation)
            {
                return;
            }
            MathHelper.SetRotation(gameObject, eulerAngel);
        }
        public float GetRotation()
        {
            return MathHelper.GetRotation(gameObject);
        }
        public virtual float GetRaduis()
        {
            return 1F;
        }
        public virtual GameObject GetPointGameObject(ViewPointType viewPointType)
        {
            return gameObject;
        }
        public virtual UnityEngine.AI.NavMeshAgent GetNavMeshAgent()
        {
            return GetComponent<UnityEngine.AI.NavMeshAgent>();
        }
        public virtual Rigidbody GetRigidbody()
        {
            return GetComponent<Rigidbody>();
        }
        public virtual void PlayAnimation(AnimationType animationType, float speed = 1F)
        {
        }
        public virtual void SetAnimationSpeed(float speed)
        {
        }
        public virtual float GetAnimTotalTime(AnimationType animationType)
        {
            return 0F;
        }
        public virtual float GetAnimKeyPointTime(AnimationType animationType)
        {
            return 0F;
        }
        public virtual float GetAnimKeyPointLeftTime(AnimationType animationType)
        {
            return 0F;
        }
        public virtual void OnHited()
        {
        }
        public virtual void OnDead()
        {
        }
        public virtual void OnDelete()
        {
        }
        public virtual void SetVisiable(bool isShow)
        {
        }
    }
}
