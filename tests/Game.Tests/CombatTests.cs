using System.Collections.Generic;
using IXNOVIA.Combat;
using Serialization;
using UnityEngine;
using Xunit;

// The combat core through the game's own combat code: two cocks made by BattleManager, hits,
// falls, buffs and skill cooldowns on battle time.
public class CombatTests
{
    GameHost mHost;
    BattleContext mContext;
    BattleManager mManager;
    UnitEntity mSelf;
    UnitEntity mEnemy;

    /// <summary>
    /// The StartScene managers (audio, guide, transition, tables), then the battle part of the
    /// BattleScene: BattleContext, BattleManager and a cock prefab like the scene's (view, body box,
    /// rigidbody, head AttackListenner), the two cocks made by BattleManager. AI off (as TestSkill).
    /// </summary>
    void StartFight()
    {
        mHost = TestGame.Start();
        mHost.Execute("wait 2");
        StandIn.Engine.RegisterView("Prefab/Cock/Cock_1501", () =>
        {
            var model = new GameObject("Cock_1501");
            model.AddComponent<Animator>();
            return model;
        });
        StandIn.Engine.RegisterView("Prefab/Effect/FeatherBoom/Default", () => new GameObject("Default"));
        StandIn.Engine.RegisterView("Test/CockPrefab", MakeCockPrefab);
        mContext = new GameObject("BattleContext").AddComponent<BattleContext>();
        mManager = new GameObject("BattleManager").AddComponent<BattleManager>();
        mManager.mCockPrefab = Resources.Load<GameObject>("Test/CockPrefab");
        mManager.mSelfStartPosition.transform.position = new Vector3(0, -2, 0);
        mManager.mEnemyStartPosition.transform.position = new Vector3(1.5f, -2, 0);
        mManager.InitBattle();
        mManager.PreBattle();
        mContext.mIsAIEnable = false;
        mManager.CreateMyCock(NewCock());
        mManager.CreateEnemyCock(NewCock());
        mHost.Execute("wait 0.1");
        mSelf = mContext.mPlayerUnit;
        mEnemy = mContext.mEnemyTeamList[0];
        mManager.StartBattle();
        mHost.Execute("wait 0.1");
    }

    static GameObject MakeCockPrefab()
    {
        var cock = new GameObject("Cock");
        cock.AddComponent<BoxCollider2D>();
        var view = cock.AddComponent<CustomGameUnitView>();
        view.mRigidbody2D = cock.AddComponent<Rigidbody2D>();
        view.mUnitData = new UnitDataObject { Id = "Unit_Cock" };
        var head = new GameObject("Head");
        head.AddComponent<BoxCollider2D>();
        head.AddComponent<AttackListenner>().mColliderType = ColliderType.Head;
        head.transform.SetParent(cock.transform);
        head.transform.localPosition = new Vector3(0.5f, 0, 0);
        return cock;
    }

    static FightCockInfo NewCock()
    {
        var growth = new SerializableDictionary<CockPropertyType, float>();
        foreach (CockPropertyType type in System.Enum.GetValues(typeof(CockPropertyType)))
        {
            growth[type] = 0.5f;
        }
        return new FightCockInfo { ID = 1501, propertyGrowingUp = growth, talents = new List<CockTalentInfo>() };
    }

    static void Set(UnitEntity unit, AttributeType type, int value)
    {
        unit.mAttributeComponent[type] = value;
    }

    /// <summary>
    /// Attacker power 100, no crit; defender HP of 1000 at hp, defense 100: a hit deals
    /// min(100, (100/(2*100)+1)*0.5*100) = 75.
    /// </summary>
    void SetUpHit(int hp, int fallPR = 0, int standUpPR = 0)
    {
        Set(mSelf, AttributeType.AttackPowerBase, 100);
        Set(mSelf, AttributeType.CritProbabilityBase, 0);
        Set(mEnemy, AttributeType.MaxHPBase, 1000);
        Set(mEnemy, AttributeType.Hp, hp);
        Set(mEnemy, AttributeType.DefenseBase, 100);
        Set(mEnemy, AttributeType.FallPRBase, fallPR);
        Set(mEnemy, AttributeType.StandUpPRBase, standUpPR);
        ((CustomBehaviorComponent)mSelf.mBehaviorComponent).Attack(AttackType.NormalAttack);
        mHost.Execute("wait 0.5");
    }

    [Fact]
    public void NormalAttackDealsTheFormulaDamageThroughTheHeadCollider()
    {
        StartFight();
        float x = mEnemy.mPosition.x;
        SetUpHit(1000);
        Assert.Equal(925, mEnemy.mAttributeComponent[AttributeType.Hp]);
        // Above half HP: a soft knock-back away from the attacker, no fall.
        Assert.False(mEnemy.mIsImmuneDamage);
        Assert.True(mEnemy.mPosition.x > x + 0.5f, "knock-back to " + mEnemy.mPosition.x);
        // One hit per attack: OnAttack clears mAttackType after the first contact.
        mHost.Execute("wait 1");
        Assert.Equal(925, mEnemy.mAttributeComponent[AttributeType.Hp]);
        Assert.Contains(mEnemy, mContext.mEnemyTeamList);
    }

    [Fact]
    public void FallenCockStandsUpWhenTheRollSucceeds()
    {
        StartFight();
        // HP 40 % → 32.5 %: FallPR 100 makes the fall roll certain, StandUpPR 100 the first stand-up roll.
        SetUpHit(400, 100, 100);
        Assert.Equal(325, mEnemy.mAttributeComponent[AttributeType.Hp]);
        Assert.True(mEnemy.mIsImmuneDamage, "fallen: immune while down");
        // Roll at 1 s, up 0.5 s later with the QiShenWuDi immunity for mStandUpImmuneDamageTime (0.5 s).
        mHost.Execute("wait 1.5");
        Assert.True(mEnemy.mIsImmuneDamage, "stand-up immunity");
        mHost.Execute("wait 0.7");
        Assert.False(mEnemy.mIsImmuneDamage);
        mHost.Execute("wait 1");
        Assert.False(mEnemy.mIsDead);
        Assert.Contains(mEnemy, mContext.mEnemyTeamList);
    }

    [Fact]
    public void CockAtZeroHpFallsFailsThreeRollsAndDies()
    {
        StartFight();
        bool enemyCleared = false;
        mContext.OnEnemyClear += () => enemyCleared = true;
        SetUpHit(50);
        Assert.Equal(0, mEnemy.mAttributeComponent[AttributeType.Hp]);
        // HP 0 does not kill at once: the cock lies down for three stand-up rolls, one second apart.
        mHost.Execute("wait 2");
        Assert.False(mEnemy.mIsDead);
        Assert.Contains(mEnemy, mContext.mEnemyTeamList);
        mHost.Execute("wait 1.2");
        Assert.True(mEnemy.mIsDead);
        Assert.DoesNotContain(mEnemy, mContext.mEnemyTeamList);
        Assert.True(enemyCleared);
        GameObject view = mEnemy.mUnitViewComponent.mUnitView.gameObject;
        // Slow motion (0.2 s at x0.2), then the dead unit and its view go 4 s of battle time later.
        mHost.Execute("wait 3");
        Assert.False(mEnemy.IsDisposed);
        mHost.Execute("wait 2.5");
        Assert.True(mEnemy.IsDisposed);
        Assert.True(view == null);
    }

    [Fact]
    public void CocksWithNoMomentumStillFallAndStandUpByTheirRolls()
    {
        StartFight();
        Set(mSelf, AttributeType.MomentumBase, 0);
        Set(mEnemy, AttributeType.MomentumBase, 0);
        Assert.Equal(0, mEnemy.mAttributeComponent[AttributeType.Momentum]);
        // As FallenCockStandsUpWhenTheRollSucceeds: FallPR 100 makes the fall certain, StandUpPR 100
        // the first stand-up roll; no momentum on either side is no edge, not 0 / 0.
        SetUpHit(400, 100, 100);
        Assert.True(mEnemy.mIsImmuneDamage, "fallen");
        mHost.Execute("wait 4");
        Assert.False(mEnemy.mIsDead);
        Assert.False(mEnemy.mIsImmuneDamage);
        Assert.Contains(mEnemy, mContext.mEnemyTeamList);
    }

    [Fact]
    public void PlainUnitViewWithoutAnimationConfigPlaysDeadAndStopsItsBody()
    {
        // The combat core's own view with BattleContext's default AI and behaviour: a model with an
        // Animator and no AnimationConfig.
        mHost = TestGame.Start();
        mHost.Execute("wait 2");
        var context = new GameObject("BattleContext").AddComponent<BattleContext>();
        var unit = new GameObject("Unit");
        var body = unit.AddComponent<CapsuleCollider>();
        var view = unit.AddComponent<GameUnitView>();
        view.mUnitData = new UnitDataObject { Id = "Unit" };
        view.mGroupType = GroupType.EnemyTeam;
        var animator = view.mModelRoot.AddComponent<Animator>();
        mHost.Execute("wait 0.1");
        context.StartBattle();
        UnitEntity entity = view.mUnitEntity;
        Assert.Contains(entity, context.mEnemyTeamList);

        entity.mIsDead = true;
        mHost.Execute("wait 0.1");
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Dead"));
        Assert.False(body.enabled);
        Assert.DoesNotContain(entity, context.mEnemyTeamList);
    }

    [Fact]
    public void TimedBuffIsUndoneAfterItsTime()
    {
        StartFight();
        int attack = mSelf.mAttributeComponent[AttributeType.AttackPower];
        var data = new BuffDataObject { Id = "Test", DefaultContinueTime = 2, StatusType = StatusType.AttackForbid };
        data.AttributeModifyList.Add(new AttributeModify { NumericType = AttributeType.AttackPowerAdd, OperatorType = OperatorType.Increase, Value = 30 });
        BuffAbilityEntity buff = mSelf.AttachBuffAbility(data);
        buff.ActivateAbility();
        Assert.Equal(attack + 30, mSelf.mAttributeComponent[AttributeType.AttackPower]);
        Assert.False(mSelf.mIsEnableAttack);
        mHost.Execute("wait 1.8");
        Assert.Equal(attack + 30, mSelf.mAttributeComponent[AttributeType.AttackPower]);
        Assert.Same(buff, mSelf.GetBuffAbility("Test"));
        mHost.Execute("wait 0.4");
        Assert.Equal(attack, mSelf.mAttributeComponent[AttributeType.AttackPower]);
        Assert.True(mSelf.mIsEnableAttack);
        Assert.Null(mSelf.GetBuffAbility("Test"));
        Assert.True(buff.IsDisposed);
    }

    [Fact]
    public void SkillCooldownFollowsBattleTimeScaleAndPause()
    {
        StartFight();
        var behaviour = (CustomBehaviorComponent)mSelf.mBehaviorComponent;
        var data = new SkillDataObject { Id = "Test", AwakeColdTime = 1, ColdTime = 4, SkillTemplateConfig = new SkillConfig_AddBuff() };
        behaviour.mSkill = mSelf.AttachSkillAbility(data);
        behaviour.mSkill.ActivateAbility();
        Assert.Equal(1f, behaviour.mSkill.mCooldownTime);
        mHost.Execute("wait 1.05");
        Assert.True(behaviour.mSkill.mCooldownTime <= 0);
        behaviour.ReleaseSkill();
        StandIn.Engine.Frame(GameHost.FrameTime);
        float cooldown = behaviour.mSkill.mCooldownTime;
        Assert.InRange(cooldown, 3.95f, 4f);
        mHost.Execute("wait 1");
        Assert.Equal(cooldown - 1, behaviour.mSkill.mCooldownTime, 2);
        mContext.mTimeScale = 2;
        mHost.Execute("wait 1");
        Assert.Equal(cooldown - 3, behaviour.mSkill.mCooldownTime, 2);
        mManager.PauseBattle();
        mHost.Execute("wait 1");
        Assert.Equal(cooldown - 3, behaviour.mSkill.mCooldownTime, 2);
        mContext.ResumeBattle();
        mHost.Execute("wait 0.55");
        Assert.True(behaviour.mSkill.mCooldownTime <= 0);
    }

    /// <summary>
    /// A talent that activates at once and adds 30 attack power to its target (the owner, or the
    /// owner's opponent), with an owner effect whose facing follows the unit finder plus 90 degrees.
    /// </summary>
    static BuffDataObject AttackTalent(bool isSelf, EffectConfig ownerEffect)
    {
        var talent = new IXNOVIA.Combat.Core.BuffExpandConfigTalentModifyAttribute
        {
            mActivateCondition = new TriggerCondiftion { Enable = true, mType = EventExecType.Now },
            mIsSelf = isSelf,
            mOwnerEffect = ownerEffect
        };
        talent.mAttribteList.Add(new AttributeModifyWithLevel { NumericType = AttributeType.AttackPowerAdd, OperatorType = OperatorType.Increase, Values = new List<int> { 30 } });
        var data = new BuffDataObject { Id = "TestTalent", DefaultContinueTime = -1 };
        data.BuffExpandAbilityList.Add(talent);
        return data;
    }

    [Fact]
    public void ATalentAimedAtTheOpponentChangesTheOpponentAndItsEffectFacesTheInputWithoutAUnit()
    {
        StartFight();
        int selfAttack = mSelf.mAttributeComponent[AttributeType.AttackPower];
        int enemyAttack = mEnemy.mAttributeComponent[AttributeType.AttackPower];
        var prefab = new GameObject("TestEffect");
        prefab.AddComponent<EffectNormal>();
        // A buff's unit finder resolves no unit here, so the facing falls back to the input point.
        var effect = new EffectConfig { Enable = true, EffectRes = prefab, IsAutoDestory = false };
        effect.EffectDirection = new DirectionFinder(ActionExcutionReason.Buff)
        {
            Enable = true,
            mDirectionType = DirectionType.UnitDirection,
            mUnitFinder = new UnitFinder(ActionExcutionReason.Buff),
            mAngelOffset = 90
        };
        BuffAbilityEntity buff = mSelf.AttachBuffAbility(AttackTalent(false, effect));
        buff.ActivateAbility();
        Assert.Equal(enemyAttack + 30, mEnemy.mAttributeComponent[AttributeType.AttackPower]);
        Assert.Equal(selfAttack, mSelf.mAttributeComponent[AttributeType.AttackPower]);
        EffectNormal shown = mContext.mBattleRoot.GetComponentInChildren<EffectNormal>();
        Assert.Equal(90f, shown.transform.rotation.eulerAngles.y, 2);
        // Ending the talent takes the layer back from the same unit.
        Entity.Destroy(buff);
        Assert.Equal(enemyAttack, mEnemy.mAttributeComponent[AttributeType.AttackPower]);
        Assert.Equal(selfAttack, mSelf.mAttributeComponent[AttributeType.AttackPower]);
    }

    [Fact]
    public void AnEnemyCastersGroupOfBothTeamsReachesBothCocks()
    {
        StartFight();
        var range = new DamageRangeConfig { mDamageRangeType = DamageRangeType.Circle, mMaxRange = 10 };
        List<UnitEntity> hit = mContext.GetTargetUnits(range, null, mEnemy.mPosition, 0, GroupType.SelfTeam | GroupType.EnemyTeam, GroupType.EnemyTeam);
        Assert.Contains(mSelf, hit);
        Assert.Contains(mEnemy, hit);
        // One side alone still swaps: the enemy's "self" is the enemy team.
        Assert.Equal(new[] { mEnemy }, mContext.GetTargetUnits(range, null, mEnemy.mPosition, 0, GroupType.SelfTeam, GroupType.EnemyTeam));
    }

    [Fact]
    public void AMoveKeepsTheCocksDepthAndWithoutAutoStopHoldsAtItsTarget()
    {
        StartFight();
        var behaviour = (CustomBehaviorComponent)mSelf.mBehaviorComponent;
        Transform view = mSelf.mUnitViewComponent.mUnitView.transform;
        view.position = new Vector3(0, -2, 1);
        behaviour.Move(-1, 4, false);
        mHost.Execute("wait 1.5");
        Assert.Equal(new Vector3(-1, -2, 1), view.position);
        Assert.Equal(1f, mSelf.mPosition.z);
        // Still running at its target, so the next input retargets it; StopMove ends it.
        Assert.True(Entity.IsVaild(behaviour.mCurMoveExecution));
        behaviour.StopMove();
        mHost.Execute("wait 0.1");
        Assert.False(Entity.IsVaild(behaviour.mCurMoveExecution));
    }
}
