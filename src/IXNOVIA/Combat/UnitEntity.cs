/*
 * A combat unit entity. Awake seeds a counter for every StatusType, reads its UnitDataObject, and
 * adds fixed and context-chosen components. It then attaches and activates the skills and buffs
 * listed in that data. Status effects are per-status counts that the mIsEnable/mIsForce-style
 * properties read. Each Update checks for death or for an expired lifetime. Both paths stop motion
 * and behavior, tell the view, unregister from BattleContext and destroy the entity 4 seconds
 * later. Abilities are child entities kept in mSkillList and mBuffList and looked up by data Id,
 * and events are forwarded to EventComponent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 单位控制器
    /// </summary>
    public class UnitEntity : Entity
    {
        #region 字段

        /// <summary>
        /// 单位组类型
        /// </summary>
        public GroupType mGroupType;
        /// <summary>
        /// 描述属性,当然也可以删除公开属性，把这个也封装起来
        /// </summary>
        public int mLevel;
        /// <summary>
        /// 剩余时间
        /// </summary>
        public float mLeftTime = -1;
        /// <summary>
        /// 父控制器
        /// </summary>
        public UnitEntity mParentUnit;
        /// <summary>
        /// 同步内容展示绑定数据
        /// </summary>
        public UnitDataObject mUnitDataObject;
        /// <summary>
        /// 技能列表
        /// </summary>
        public List<SkillAbilityEntity> mSkillList = new List<SkillAbilityEntity>();
        /// <summary>
        /// buff列表
        /// </summary>
        public List<BuffAbilityEntity> mBuffList = new List<BuffAbilityEntity>();
        /// <summary>
        /// 属性组件
        /// </summary>
        public AttributeComponent mAttributeComponent;
        /// <summary>
        /// 事件组件
        /// </summary>
        public EventComponent mEventComponent;
        /// <summary>
        /// 攻击组件
        /// </summary>
        public AttackComponent mAttackComponent;
        /// <summary>
        /// 位移组件
        /// </summary>
        public MotionComponent mMotionComponent;
        /// <summary>
        /// 表现组件
        /// </summary>
        public UnitViewComponent mUnitViewComponent;
        /// <summary>
        /// AI组件
        /// </summary>
        public AIComponent mAIComponent;
        /// <summary>
        /// 行为组件
        /// </summary>
        public BehaviorComponent mBehaviorComponent;
        /// <summary>
        /// 默认普攻技能
        /// </summary>
        public SkillAbilityEntity mNormalAttackSKill;
        
        /// <summary>
        /// buff状态
        /// </summary>
        public Dictionary<StatusType, int> mBuffStatusCounts = new Dictionary<StatusType, int>();
        
        // 同步属性
        public Vector3 mPosition
        {
            // Position and rotation are not stored on the unit; they pass straight through
            // mUnitViewComponent, so that component must be assigned before either property is
            // used.
            get => mUnitViewComponent.GetPosition();
            set => mUnitViewComponent.SetPosition(value);
        }
        // 同步属性
        public float mRotation
        {
            get => mUnitViewComponent.GetRotation();
            set => mUnitViewComponent.SetRotation(value);
        }
        
        /// <summary>
        /// buff技能同步属性
        /// </summary>
        public bool mIsEnableMove => mBuffStatusCounts[StatusType.MoveForbid] <= 0;
        /// <summary>
        /// Each flag reads a counter that Awake seeded, so reading one before Awake throws
        /// KeyNotFoundException. The Forbid flags stay false until the count drops to 0 or below; a
        /// MoveForbid count of 2 keeps mIsEnableMove false until it falls to 0.
        /// </summary>
        public bool mIsEnableAttack => mBuffStatusCounts[StatusType.AttackForbid] <= 0;
        public bool mIsEnableReleaseSkill => mBuffStatusCounts[StatusType.SkillForbid] <= 0;
        public bool mIsEnableBlink => mBuffStatusCounts[StatusType.BlinkForbid] <= 0;
        /// <summary>
        /// These three flip the other way: true as soon as the count is above 0.
        /// </summary>
        public bool mIsForceBody => mBuffStatusCounts[StatusType.FroceBody] > 0;
        public bool mIsLockAnimation => mBuffStatusCounts[StatusType.LockAnimation] > 0;
        public bool mIsImmuneDamage => mBuffStatusCounts[StatusType.ImmuneDamage] > 0;
        #endregion

        #region 框架生命周期

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Awake(object initData = null)
        {
            // buff状态
            {
                // GetEnumValues covers every StatusType member, so every status key exists from
                // the start. Dictionary.Add throws ArgumentException if Awake runs twice on the
                // same unit.
                var enumValues = typeof(StatusType).GetEnumValues();
                foreach (var enumValue in enumValues)
                {
                    mBuffStatusCounts.Add((StatusType)enumValue, 0);
                }
            }
            
            // The as-cast yields null for any other type instead of throwing.
            mUnitDataObject = initData as UnitDataObject;
            
            // 添加Unit 组件
            mAttributeComponent = AddComponent<AttributeComponent>();
            // The AI and behavior component types come from BattleContext, so the battle setup
            // picks the implementations. The as-casts give null if a configured type does not
            // derive from the expected base.
            mEventComponent = AddComponent<EventComponent>();
            mAttackComponent = AddComponent<AttackComponent>();
            mMotionComponent = AddComponent<MotionComponent>();
            // AI 组件
            mAIComponent = AddComponent(BattleContext.Instance.mAIComponentType) as AIComponent;
            // 行为树
            mBehaviorComponent = AddComponent(BattleContext.Instance.mBehaviorComponentType) as BehaviorComponent;

            // 拓展其他组件
            foreach (var expandComponentType in BattleContext.Instance.mExpandComponentList)
            {
                // These extra components are added but not kept in any field.
                AddComponent(expandComponentType);
            }
            
            // 默认普攻挂载
            if (mUnitDataObject.DefaultNormalAttack != null)
            {
                // The normal attack goes through AttachSkillAbility too, so it is also in
                // mSkillList and reachable by GetSkillAbility; mNormalAttackSKill just keeps a
                // direct handle.
                mNormalAttackSKill = AttachSkillAbility(mUnitDataObject.DefaultNormalAttack);
                mNormalAttackSKill.ActivateAbility();
            }
            
            // 手动技能挂载
            foreach (var skillData in mUnitDataObject.SkillList)
            {
                var skill = AttachSkillAbility(skillData);
                skill.ActivateAbility();
            }

            // buff挂载
            if (mUnitDataObject.BuffList != null)
            {
                // A null BuffList means the unit starts with no buffs.
                foreach (var buffData in mUnitDataObject.BuffList)
                {
                    var buffEntity = AttachBuffAbility(buffData);
                    buffEntity.ActivateAbility();
                }
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="dt"></param>
        public override void Update(float dt)
        {
            // The base update runs every frame, including while the unit is waiting out its
            // 4-second removal delay.
            base.Update(dt);
            // Once OnDead or OnDelete sets mIsDestorying, both checks are skipped, so each path
            // runs at most once through Update.
            if(!mIsDestorying)
            {
                // Death wins over the lifetime check, so a dead unit never counts down.
                if (mIsDead)
                    OnDead();
                else
                {
                    // 回收倒计时
                    if (mLeftTime > 0)
                    {
                        // A negative mLeftTime, the default -1, means no lifetime. With 0.5 and
                        // frames of dt 0.3 it goes to 0.2, then to -0.1, and OnDelete fires on the
                        // second frame.
                        mLeftTime -= dt;
                        if (mLeftTime <= 0)
                        {
                            OnDelete();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set from outside; Update reacts to it on the next frame.
        /// </summary>
        public bool mIsDead;
        bool mIsDestorying;
        /// <summary>
        /// 执行死亡
        /// </summary>
        private void OnDead()
        {
            // Set first so the next Update will not enter OnDead again.
            mIsDestorying = true;
            // 停止其他行为
            mMotionComponent.StopMove();
            mBehaviorComponent.StopBehavior();
            mUnitViewComponent.OnDead();
            // 单位管理中移除
            BattleContext.Instance.RemoveUnitEntity(this);
            // 消亡时间
            StartSchedulerOnce(()=>
            {
                // The unit is already out of BattleContext but stays alive as an entity for 4
                // seconds before this destroy runs.
                Entity.Destroy(this);
            }, 4f);
        }
        /// <summary>
        /// 执行删除
        /// </summary>
        public void OnDelete()
        {
            // Same sequence as OnDead except the view receives OnDelete. Being public, it can also
            // be called directly instead of through the lifetime countdown.
            mIsDestorying = true;
            // 停止其他行为
            mMotionComponent.StopMove();
            mBehaviorComponent.StopBehavior();
            mUnitViewComponent.OnDelete();
            // 单位管理中移除
            BattleContext.Instance.RemoveUnitEntity(this);
            // 消亡时间
            StartSchedulerOnce(()=>
            {
                Entity.Destroy(this);
            }, 4f);
        }

        #endregion

        #region Ability 挂载与技能查找

        /// <summary>
        /// 为Unit挂载 ability
        /// </summary>
        /// <param name="configObject"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private T AttachAbility<T>(object configObject) where T : AbilityEntity         // 约束限定为 AbilityEntity 以及子类
        {
            // The unit is passed as parent, which is the Parent that AbilityEntity.mOwnerUnit
            // casts back to UnitEntity.
            return Entity.CreateWithParent<T>(this, configObject);
        }
        /// <summary>
        /// 挂载技能
        /// </summary>
        /// <param name="skillData"></param>
        /// <returns></returns>
        public SkillAbilityEntity AttachSkillAbility(SkillDataObject skillData)
        {
            // Adding to mSkillList is what makes the skill findable by GetSkillAbility.
            var skill = AttachAbility<SkillAbilityEntity>(skillData);
            mSkillList.Add(skill);
            return skill;
        }
        /// <summary>
        /// 脱离技能
        /// </summary>
        /// <param name="skill"></param>
        public void UnAttachSkillAbility(SkillAbilityEntity skill)
        {
            // Only removes the skill from the list; the skill entity itself is not destroyed here,
            // and a skill not in the list is ignored.
            mSkillList.Remove(skill);
        }
        /// <summary>
        /// 找到技能
        /// </summary>
        /// <param name="skillId"></param>
        /// <returns></returns>
        public SkillAbilityEntity GetSkillAbility(string skillId)
        {
            // Linear search that returns the first skill whose mSkillData.Id matches, so with
            // duplicate Ids the earliest attached wins.
            foreach (var skill in mSkillList)
            {
                if (skill.mSkillData.Id == skillId)
                    return skill;
            }

            // Null means no attached skill has that Id.
            return null;
        }
        /// <summary>
        /// 挂载Buff
        /// </summary>
        /// <param name="configObject"></param>
        /// <returns></returns>
        public BuffAbilityEntity AttachBuffAbility(BuffDataObject configObject)
        {
            // Adding to mBuffList is what makes the buff findable by GetBuffAbility.
            var buff = AttachAbility<BuffAbilityEntity>(configObject);
            mBuffList.Add(buff);
            return buff;
        }
        /// <summary>
        /// 脱离buff
        /// </summary>
        /// <param name="buff"></param>
        public void UnAttackBuffAbility(BuffAbilityEntity buff)
        {
            // As with skills, only the list entry goes; the buff entity is left as it is.
            mBuffList.Remove(buff);
        }

        /// <summary>
        /// 找到buff
        /// </summary>
        /// <param name="buffId"></param>
        /// <returns></returns>
        public BuffAbilityEntity GetBuffAbility(string buffId)
        {
            foreach (var buff in mBuffList)
            {
                // Same first-match search as skills, by mBuffData.Id, returning null when nothing
                // matches.
                if (buff.mBuffData.Id == buffId)
                    return buff;
            }

            return null;
        }
        #endregion

        #region 事件触发

        /// <summary>
        /// 触发动作
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="triggerData"></param>
        public void TriggerEvent(string eventType, TriggerDataBase triggerData)
        {
            // EventComponent dispatches by this string key.
            mEventComponent.TriggerEvent(eventType, triggerData);
        }
        public void TriggerEvent(EventTriggerType eventTriggerType, TriggerDataBase triggerData)
        {
            // The enum is turned into its member name, so passing an EventTriggerType member or
            // the same name as a string reaches the same handlers.
            TriggerEvent(eventTriggerType.ToString(), triggerData);
        }

        #endregion
    }
}
