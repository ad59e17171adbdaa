/*
 * Unity view for a battle unit that links its animator, colliders and UI widgets to the unit's
 * behavior component. InitUnit sets collision layers by team, points each attack collider listener
 * at CustomBehaviorComponent.OnAttack and disables the listeners. OnInitAfter copies the unit's
 * stats and static data into attributes, and OnGameStart attaches its skill and talent buffs.
 * During combat, the behavior component calls its animator setters, attack-check toggles and
 * hit-box resizing. FixedUpdate zeroes physics velocity, and movement goes through
 * SetRigidbodyPosition. Enemy units have their HP-loss widgets mirrored, and self-team units have
 * their model and body collider mirrored.
 */
using IXNOVIA.Combat;
using UnityEngine;
using EL;
using System.Collections.Generic;

public class CustomGameUnitView : UnitViewBase
{
    private Animator mAnimator;
    private AnimationConfig mAnimationConfig;
    /// <summary>
    /// Source of the base stats in OnInitAfter and the talents in OnGameStart; it must be set
    /// before those run.
    /// </summary>
    [HideInInspector]
    public CockInfo mCockInfo;

    [HideInInspector]
    public long mUID;
    /// <summary>
    /// Key for the static record read from StaticDataInterface.Cocks in OnInitAfter, OnGameStart
    /// and PlayAttackedEffect.
    /// </summary>
    [HideInInspector]
    public int mSID;

    /// <summary>
    /// Filled in InitUnit from the child AttackListenner components; the attack-check methods
    /// switch their objects on and off.
    /// </summary>
    [HideInInspector]
    public List<AttackListenner> mColliderListennerList;

    /// <summary>
    /// Its velocity is zeroed on every FixedUpdate, and SetRigidbodyPosition moves it.
    /// </summary>
    public Rigidbody2D mRigidbody2D;

    public CustomAIComponent mAIComponent;

    public FallNumCtrl mFallNumWidget;
    public Animator mFallTimeAnimator;

    
    public override void InitUnit()
    {
        base.InitUnit();

        mAnimator = mModelRoot.transform.GetComponentInChildren<Animator>();
        mAnimator.speed = 1;
        mAnimationConfig = GetComponentInChildren<AnimationConfig>();

        var boxs = GetComponentsInChildren<BoxCollider2D>();
        foreach (var item in boxs)
        {
            // Every child box collider and the root object share the team layer, SelfUnit or
            // EnemyUnit, so collisions can be filtered by side.
            item.gameObject.layer = LayerMask.NameToLayer(this.mGroupType == GroupType.SelfTeam ? "SelfUnit" : "EnemyUnit");
        }
        this.gameObject.layer = LayerMask.NameToLayer(this.mGroupType == GroupType.SelfTeam ? "SelfUnit" : "EnemyUnit");
        var unitEntity = mUnitEntity;
        CustomBehaviorComponent unitBehaviorComponent = (CustomBehaviorComponent)unitEntity.mBehaviorComponent;
        mColliderListennerList = new List<AttackListenner>(GetComponentsInChildren<AttackListenner>());

        foreach (var item in mColliderListennerList)
        {
            // Each listener's trigger calls the owner's OnAttack. Listeners start inactive, so no
            // hit is detected until StartHeadAttackCheck or StartFootAttackCheck enables some.
            item.OnTriggerEnterCB = unitBehaviorComponent.OnAttack;
            item.gameObject.SetActive(false);
        }

        mAIComponent = unitEntity.mAIComponent as CustomAIComponent;

        // For enemy units, the HP-loss number and fall-time widgets are moved to the mirrored x
        // offset.
        if (mGroupType == GroupType.EnemyTeam)
        {
            // 翻转血量数据
            var position = this.mFallNumWidget.transform.localPosition;
            position.x *= -1;
            this.mFallNumWidget.transform.localPosition = position;

            var position2 = this.mFallTimeAnimator.transform.localPosition;
            position2.x *= -1;
            this.mFallTimeAnimator.transform.localPosition = position2;
        }
    }

    public override void OnInitAfter()
    {
        // Hp and MaxHPBase both take property.hp, and the other stats go to their Base attributes.
        CockProperty property = mCockInfo.GetRealData();

        mUnitEntity.mAttributeComponent[AttributeType.Hp] = (int)property.hp;
        mUnitEntity.mAttributeComponent[AttributeType.MaxHPBase] = (int)property.hp;
        mUnitEntity.mAttributeComponent[AttributeType.AttackPowerBase] = (int)property.attack;
        mUnitEntity.mAttributeComponent[AttributeType.DefenseBase] = (int)property.defense;
        mUnitEntity.mAttributeComponent[AttributeType.MomentumBase] = (int)property.momentum;
        // Reports the starting HP and MaxHP to OnHpChanged listeners straight away.
        BattleContext.Instance.OnHpChanged?.Invoke(mUnitEntity, mUnitEntity.mAttributeComponent[AttributeType.Hp], mUnitEntity.mAttributeComponent[AttributeType.MaxHP]);

        Static_Cock_t staticCock = StaticDataInterface.Cocks.GetCock(mSID);
        // Without a static record, the unit gets no normal attack list entries and no crit or
        // speed values.
        if (staticCock == null)
        {
            return;
        }

        CustomBehaviorComponent unitBehaviorComponent = (CustomBehaviorComponent)mUnitEntity.mBehaviorComponent;
        // The static Attack1 and Attack2 numbers are cast straight to AttackType values.
        unitBehaviorComponent.mNormalAttackList.Add((AttackType)staticCock.Attack1);
        unitBehaviorComponent.mNormalAttackList.Add((AttackType)staticCock.Attack2);
        

        //计算暴击率
        mUnitEntity.mAttributeComponent[AttributeType.CritProbabilityBase] = (int)staticCock.CritProbability;
        //计算暴击倍率
        mUnitEntity.mAttributeComponent[AttributeType.CritMultiplierBase] = (int)staticCock.CritDamage;
        mUnitEntity.mAttributeComponent[AttributeType.MoveSpeedBase] = staticCock.Speed;
    }

    public override void OnGameStart()
    {

        Static_Cock_t staticCock = StaticDataInterface.Cocks.GetCock(mSID);
        if (staticCock == null)
        {
            return;
        }

        //动态加载技能
        var skillData = ResourceManager.Instance.LoadResource<SkillDataObject>(string.Format("Data/Skill/Skill_{0}", staticCock.Skill));

        // The resource path is Data/Skill/Skill_ followed by the static Skill value, e.g. Skill_3
        // for skill 3. A missing file is only logged, leaving mSkill null so ReleaseSkill starts
        // no skill.
        if (skillData == null)
        {
            Debug.LogError("技能文件不存在：" + staticCock.Skill);
        }
        else
        {
            CustomBehaviorComponent unitBehaviorComponent = (CustomBehaviorComponent)mUnitEntity.mBehaviorComponent;
            unitBehaviorComponent.mSkill = mUnitEntity.AttachSkillAbility(skillData);
            unitBehaviorComponent.mSkill.ActivateAbility();
        }

        // Each talent loads Data/Buff/Talent/Buff_ followed by its talentID. It is attached as a
        // buff at its talentStar level, flagged as a talent and activated; a missing talent is
        // logged and skipped.
        foreach (CockTalentInfo item in mCockInfo.talents)
        {
            var talentData = ResourceManager.Instance.LoadResource<BuffDataObject>(string.Format("Data/Buff/Talent/Buff_{0}", item.talentID));
            if (talentData == null)
            {
                Debug.LogError("天赋数据不存在：" + item.talentID);
                continue;
            }
            var talent = mUnitEntity.AttachBuffAbility(talentData);
            talent.mLevel = item.talentStar;
            talent.mIsTanlent = true;
            talent.ActivateAbility();
        }
    }
    public override GameObject GetPointGameObject(ViewPointType viewPointType)
    {
        // Without an AnimationConfig, every view point falls back to the unit's own object.
        if (mAnimationConfig == null)
        {
            return gameObject;
        }
        return mAnimationConfig.GetModelPoint(viewPointType);
    }

    public override void UpdateMode(GameObject unitMode, float unitModeScale)
    {
        base.UpdateMode(unitMode, unitModeScale);

        // 只有在播放时才重新获取
        if (Application.isPlaying)
        {
            mAnimator = mModelRoot.transform.GetComponentInChildren<Animator>();
            mAnimationConfig = mModelRoot.GetComponentInChildren<AnimationConfig>();

        }

        // Self-team models are mirrored on x, and the root body collider's offset is negated to
        // match so the collider stays aligned with the flipped model.
        if (mGroupType == GroupType.SelfTeam)
        {
            var scale = mModelRoot.transform.localScale;
            scale.x *= -1;
            mModelRoot.transform.localScale = scale;

            // 翻转模型对应的碰撞框
            var boxCollider2D = GetComponent<BoxCollider2D>();
            var offset = boxCollider2D.offset;
            offset.x *= -1;
            boxCollider2D.offset = offset;
        }
    }
    public override void OnHited()
    {
    }

    public override void OnDead()
    {
        TriggerDead();
    }

    public override void OnDelete()
    {
    }

    public void SetFightStatus(bool on)
    {
        // Once Fighting is true it is never changed here, so calling with false afterwards has no
        // effect.
        if (mAnimator.GetBool("Fighting"))
        {
            return;
        }
        mAnimator.SetBool("Fighting", on);
    }

    public void SetMoveStatus(bool on, bool moveBack)
    {
        // Moving and MoveBack are always set together; StopCurAction clears both.
        this.mAnimator.SetBool("Moving", on);
        this.mAnimator.SetBool("MoveBack", moveBack);
        UnityEngine.Debug.Log((mGroupType == GroupType.SelfTeam ? "我" : "敌") + ":SetMoveStatus");
    }

    public void TriggerNormalAttack()
    {
        this.mAnimator.SetTrigger("NormalAttack");
        UnityEngine.Debug.Log((mGroupType == GroupType.SelfTeam ? "我" : "敌" )+":TriggerNormalAttack");
    }

    public void TriggerHeavyAttack()
    {
        this.mAnimator.SetTrigger("HeavyAttack");
        UnityEngine.Debug.Log((mGroupType == GroupType.SelfTeam ? "我" : "敌") + ":TriggerHeavyAttack");
    }

    public void TriggerJumpAttack()
    {
        this.mAnimator.SetTrigger("JumpAttack");
        UnityEngine.Debug.Log((mGroupType == GroupType.SelfTeam ? "我" : "敌") + ":TriggerJumpAttack");
    }

    public void TriggerJumpBack()
    {
        this.mAnimator.SetTrigger("JumpBack");
        UnityEngine.Debug.Log((mGroupType == GroupType.SelfTeam ? "我" : "敌") + ":TriggerJumpBack");
    }

    public void TriggerJumpIn()
    {
        this.mAnimator.SetTrigger("JumpIn");
    }

    public void TriggerAttacked()
    {
        this.mAnimator.SetTrigger("Attacked");
        UnityEngine.Debug.Log((mGroupType == GroupType.SelfTeam ? "我" : "敌") + ":TriggerAttacked");
    }

    public void TriggerFall()
    {
        this.mAnimator.SetTrigger("Fall");
        UnityEngine.Debug.Log((mGroupType == GroupType.SelfTeam ? "我" : "敌") + ":Fall");
    }

    public void TriggerStandUp()
    {
        this.mAnimator.SetTrigger("StandUp");
        UnityEngine.Debug.Log((mGroupType == GroupType.SelfTeam ? "我" : "敌") + ":StandUp");
    }

    public void ResetTriggerStandUp()
    {
        this.mAnimator.ResetTrigger("StandUp");
        UnityEngine.Debug.Log((mGroupType == GroupType.SelfTeam ? "我" : "敌") + ":ResetTriggerStandUp");

    }

    public void TriggerDead()
    {

    }

    public void TriggerWin()
    {
        this.mAnimator.SetBool("Win", true);
        UnityEngine.Debug.Log((mGroupType == GroupType.SelfTeam ? "我" : "敌") + ":Win");
    }

    /// <summary>
    /// 播放技能释放动画
    /// </summary>
    /// <param name="isOn"></param>
    public void SetReleaseSkillStatus(bool isOn)
    {
        // Release is a held bool that StopCurAction clears; TriggerRelease fires the one-shot
        // OnceRelease trigger instead.
        this.mAnimator.SetBool("Release", isOn);
    }
    /// <summary>
    /// 播放技能释放动画
    /// </summary>
    public void TriggerRelease()
    {
        this.mAnimator.SetTrigger("OnceRelease");
    }

    /// <summary>
    /// 播放羽毛爆炸效果
    /// </summary>
    public void PlayAttackedEffect()
    {
        Static_Cock_t staticCock = StaticDataInterface.Cocks.GetCock(mSID);
        if (staticCock == null)
        {
            return;
        }
        // The effect prefab is chosen by the static Model value. pos places it 2 units up and 1
        // unit across in x: leftward for SelfTeam, rightward for other units.
        string effectName = string.Format("Prefab/Effect/FeatherBoom/{0}", staticCock.Model);
        Vector3 pos = this.transform.position;
        pos.y += 2;
        if(this.mGroupType == GroupType.SelfTeam)
        {
            pos.x -= 1;
        }
        else
        {
            pos.x += 1;
        }
        var pre = Resources.Load<GameObject>(effectName);
        // Falls back to the Default prefab when no model-specific one exists.
        if(pre == null)
        {
            effectName = string.Format("Prefab/Effect/FeatherBoom/Default");//用默认的
            pre = Resources.Load<GameObject>(effectName);
        }

        pre =  Resources.Load<GameObject>(effectName);
        GameObject go = GameObject.Instantiate<GameObject>(pre);
        go.transform.SetParent(BattleContext.Instance.mBattleRoot.transform);
        go.transform.localScale = Vector3.one;
        go.transform.position = pos;
        // The spawned effect is destroyed after 2 seconds.
        this.StartSchedulerOnce(() =>
        {

            GameObject.Destroy(go);
        }, 2f);
    }

    public void StartHeadAttackCheck(bool normalAttack = false)
    {
        // Afterwards only Head listeners are active. With normalAttack their box width becomes the
        // configured mNormalAttackBoxLen, otherwise 1.0; all other listeners are disabled.
        foreach (var item in mColliderListennerList)
        {
            if (item.mColliderType == ColliderType.Head)
            {
                //普通攻击伸长碰撞框
                var boxCollider = item.GetComponent<BoxCollider2D>();
                var size = boxCollider.size;
                size.x = normalAttack ? BattleManager.Instance.mConfigData.mNormalAttackBoxLen : 1.0f;
                boxCollider.size = size;

            }
            item.gameObject.SetActive(item.mColliderType == ColliderType.Head);
        }
    }
    public void StartFootAttackCheck()
    {
        foreach (var item in mColliderListennerList)
        {
            // Activates only Foot listeners and disables the rest.
            item.gameObject.SetActive(item.mColliderType == ColliderType.Foot);
        }
    }

    public void StopAttackCheck()
    {
        foreach (var item in mColliderListennerList)
        {
            // Disabling every listener stops any further OnAttack calls; StopCurAction relies on
            // this.
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置物体位置
    /// </summary>
    /// <param name="targetPosition"></param>
    public void SetRigidbodyPosition(Vector2 targetPosition)
    {
        this.mRigidbody2D.MovePosition(targetPosition);
    }

    private void FixedUpdate()
    {
        // Clearing velocity and spin on each physics step keeps collisions from leaving the body
        // moving or rotating; movement goes through MovePosition.
        if (mRigidbody2D != null)
        {
            this.mRigidbody2D.angularVelocity = 0;
            this.mRigidbody2D.velocity = Vector2.zero;
        }
    }
    /// <summary>
    /// 跳跃攻击收窄碰撞框
    /// </summary>
    public void UpdateBoxToJump()
    {
        // The jump width of 0.8 is undone by ResetBox, which sets 2.1; StopCurAction calls
        // ResetBox whenever an action ends.
        var boxCollider = this.GetComponent<BoxCollider2D>();
        var size = boxCollider.size;
        size.x = 0.8f;
        boxCollider.size = size;
    }

    /// <summary>
    /// 动作结束恢复碰撞框
    /// </summary>
    public void ResetBox()
    {
        var boxCollider = this.GetComponent<BoxCollider2D>();
        var size = boxCollider.size;
        size.x = 2.1f;
        boxCollider.size = size;
    }

    /// <summary>
    /// 更新掉血
    /// </summary>
    public void UpdateFallNum(bool isCrit)
    {

        // Shows HP lost as a percentage: Hp 30 of MaxHP 120 gives 0.25, so 75. The value passes
        // through MathHelper.CompareNumber with 0 and 100 before display, and the widget is hidden
        // when it is 0.
        float hpPercent = this.mUnitEntity.mAttributeComponent[AttributeType.Hp]*1.0f/this.mUnitEntity.mAttributeComponent[AttributeType.MaxHP];
        hpPercent = (1.0f - hpPercent) * 100;
        float value = MathHelper.CompareNumber(0, 100, hpPercent);

        mFallNumWidget.InitNumber((int)value, isCrit);
        mFallNumWidget.gameObject.SetActive(!(value == 0));

    }

    //暂停或启动动画
    public void SetFallTimePause(bool pause)
    {
        // Speed 0 freezes the fall-time animation in place, and 1 resumes it.
        this.mFallTimeAnimator.speed = pause ? 0 : 1;
    }

    public void StartFallTime()
    {
        mFallTimeAnimator.gameObject.SetActive(true);
        // Plays FallTime from its start on layer 0, restarting it if it is already running.
        mFallTimeAnimator.Play("FallTime", 0, 0.0f);
    }

    public void StartLose()
    {
        mFallTimeAnimator.gameObject.SetActive(true);
        // Lose uses the same animator and widget as FallTime, and EndFallTime hides both.
        mFallTimeAnimator.Play("Lose", 0, 0.0f);
    }

    public void EndFallTime()
    {
        mFallTimeAnimator.gameObject.SetActive(false);
    }
}
