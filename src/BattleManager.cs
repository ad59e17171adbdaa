/*
 * Runs one battle scene through a single global instance. InitBattle tells BattleContext which AI
 * and behavior component types to build. It also hooks the team-cleared events to a win pose, slow
 * motion, a halt of every unit and OnGameOverAction. PreBattle resets the context and StartBattle
 * runs it. Cocks are built from mCockPrefab plus a model prefab looked up by static id, and the
 * cooldown getters feed display with fallbacks when no player skill exists.
 */
using DG.Tweening;
using IXNOVIA.Combat;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleManager : CustomBehaviour
{
    /// <summary>
    /// Set in Awake and nulled in OnDestroy, so it is null before the manager wakes and after it is
    /// gone.
    /// </summary>
    public static BattleManager Instance;

    //我方开始节点 布控完成应为场景中引用
    public GameObject mSelfStartPosition;

    //敌方开始节点 布控完成应为场景中引用
    public GameObject mEnemyStartPosition;

    //蛐蛐mode
    public GameObject mCockPrefab;

    //战斗数据，数值bug都走这个
    public BattleConfigData mConfigData;

    //玩家控制器
    public PlayerController mPlayerController;

    //<输赢>
    public Action<bool> OnGameOverAction;

    //受击倒地
    public Action OnHitFall;

    //释放大招
    public Action OnReleaseSkill;

    //天赋状态变更
    public Action<bool, string, bool> OnTalentStatusChanged;

    private void Awake()
    {
        Instance = this;

        //开启单点多点
        Input.multiTouchEnabled=true;
    }



    void Start()
    {
       //开始逐帧加载战斗场景完成后淡出
       TransitionScene.Instance.DoFadeOut();
    }


    void OnDestroy()
    {
        Instance = null;

        // Restores normal speed, because a game-over slow motion may still hold Time.timeScale at
        // 0.2 when the scene unloads.
        Time.timeScale = 1;

        //关闭单点多点
        Input.multiTouchEnabled = false;
    }

    #region 战斗流程

    public void InitBattle()
    {
        // Registers the component types BattleContext instantiates for each unit's AI and
        // behavior.
        BattleContext.Instance.mAIComponentType = typeof(CustomAIComponent);
        BattleContext.Instance.mBehaviorComponentType = typeof(CustomBehaviorComponent);

        //失败
        BattleContext.Instance.OnSelfClear += () =>
        {
            // The own team was cleared, so every enemy plays its win animation before the flow
            // freezes and reports a loss.
            foreach (var unit in BattleContext.Instance.mEnemyTeamList)
            {
                (unit.mUnitViewComponent.mUnitView as CustomGameUnitView).TriggerWin();
            }

            SetSlowMotion(0.2f);
            StopAllUnitAction();
            OnGameOverAction?.Invoke(false);
        };

        //胜利
        BattleContext.Instance.OnEnemyClear += () =>
        {
            foreach (var unit in BattleContext.Instance.mSelfTeamList)
            {
                (unit.mUnitViewComponent.mUnitView as CustomGameUnitView).TriggerWin();
            }
            SetSlowMotion(0.2f);
            StopAllUnitAction();
            OnGameOverAction?.Invoke(true);
        };
    }

    public void PreBattle()
    {
        Time.timeScale = 1.0f;
        BattleContext.Instance.ResetBattle();
    }

    public void StartBattle()
    {
        BattleContext.Instance.StartBattle();
    }

    public void PauseBattle()
    {
        BattleContext.Instance.PasueBattle();
    }

    public void UpdateMyCock(CockInfo selfCock)
    {
        //销毁自己斗鸡
        if (BattleContext.Instance.mPlayerUnit != null)
        {
            UnitEntity.Destroy(BattleContext.Instance.mPlayerUnit);
        }

        if (BattleContext.Instance.mPlayerUnit != null)
        {
            BattleContext.Instance.RemoveUnitEntity(BattleContext.Instance.mPlayerUnit);
        }


        // The spawn flash is placed at the self start node with z set to -1 instead of the node's
        // own z.
        var pos = mSelfStartPosition.transform.position;
        pos.z = -1;
        CreateCockEffect(pos);

        CreateMyCock(selfCock);
    }

    public void CreateMyCock(CockInfo selfCock)
    {
        if (selfCock == null)
        {
            Debug.LogError($" 创建斗鸡为空");
            return;
        }

        CreateCock(selfCock, true);
    }

    public CustomGameUnitView CreateEnemyCock(CockInfo enemyCock)
    {
        if (enemyCock == null)
        {
            Debug.LogError($" 创建斗鸡为空");
            return null;
        }

        return CreateCock(enemyCock, false);
    }

    /// <summary>
    /// Builds a cock from mCockPrefab and copies the ids onto its view. It then looks up static
    /// cock data by ID, loads Prefab/Cock/{Model} as the body and places the cock under the battle
    /// root at its side's start node. An unknown id destroys the new object and returns null. A
    /// missing model prefab is only logged, and the view is still returned without a body.
    /// </summary>
    private CustomGameUnitView CreateCock(CockInfo cockInfo, bool isSelf)
    {
        var cockGo = GameObject.Instantiate(mCockPrefab);

        var view = cockGo.GetComponent<CustomGameUnitView>();
        view.mCockInfo = cockInfo;
        view.mUID = cockInfo.UID;
        view.mSID = cockInfo.ID;

        
        //赋值图片配置
        Static_Cock_t stc = StaticDataInterface.Cocks.GetCock(cockInfo.ID);

        if (stc == null)
        {
            Debug.LogError(string.Format("数据找不到斗鸡id：{0}", cockInfo.ID));
            GameObject.Destroy(cockGo);
            return null;
        }

        var raw = ResourceManager.Instance.LoadResource<GameObject>($"Prefab/Cock/{stc.Model}");


        view.mGroupType = isSelf ? GroupType.SelfTeam : GroupType.EnemyTeam;
        view.mIsSelf = isSelf;

        if (raw == null)
        {
            Debug.LogError("蛐蛐预制体资源不存在：" + cockInfo.ID);
        }
        else
        {
            view.UpdateMode(raw, view.mUnitData.UnitModeScale);
        }
        
        cockGo.transform.SetParent(BattleContext.Instance.mBattleRoot.transform);
        cockGo.transform.position = isSelf ? mSelfStartPosition.transform.position : mEnemyStartPosition.transform.position;

        return view;
    }
    private void CreateCockEffect(Vector3 position)
    {
        var effect = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("Prefab/Effect/ShanXian"));
        effect.transform.SetParent(BattleContext.Instance.mBattleRoot.transform);
        effect.transform.position = position;
        effect.transform.localScale = Vector3.one;

        // The flash object lives for one second and is then destroyed by the one-shot scheduler.
        StartSchedulerOnce(() =>
        {
           UnityEngine.Object.Destroy(effect);
        }, 1f);
    }
    #endregion

    #region 战斗操作

    /// <summary>
    /// 手动释放大招
    /// </summary>
    public void ReleaseSkill()
    {
        if (BattleContext.Instance.mSelfTeamList.Count == 0)
        {
            return;
        }

        // The skill is released by the first unit of the own team rather than mPlayerUnit; an
        // empty list or a dead unit makes the call do nothing.
        UnitEntity self = BattleContext.Instance.mSelfTeamList[0];

        if (self == null || self.mIsDead)
        {
            return;
        }

        (self.mBehaviorComponent as CustomBehaviorComponent).ReleaseSkill();
    }

    /// <summary>
    /// 手动普通攻击
    /// </summary>
    public void NormalAttack()
    {
        if (!mPlayerController.IsEnableAttack())
        {
            return;
        }
        
        mPlayerController.PlayerAttack();
    }

    #endregion

    #region 其他逻辑
    //命中慢动作
    private void SetSlowMotion(float time)
    {
        // Slows the game to one fifth speed for the given duration, after which the scheduler
        // restores full speed. The argument sets only the length, not the factor.
        Time.timeScale = 0.2f;
        StartSchedulerOnce(() =>
        {
            Time.timeScale = 1f;
        }, time);
    }

    //暂停所有斗鸡行动
    private void StopAllUnitAction()
    {
        // Interrupts the current action of every unit on both teams, so nobody keeps moving or
        // attacking after the result.
        foreach (var unit in BattleContext.Instance.mSelfTeamList)
        {
            (unit.mBehaviorComponent as CustomBehaviorComponent).StopCurAction();
        }

        foreach (var unit in BattleContext.Instance.mEnemyTeamList)
        {
            (unit.mBehaviorComponent as CustomBehaviorComponent).StopCurAction();
        }
    }

    /// <summary>
    /// Remaining cooldown of the player's skill, or 0 when there is no context, player unit or
    /// skill.
    /// </summary>
    public float GetSkillCoolDown()
    {
        if (BattleContext.Instance == null)
        {
            return 0;
        }

        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return 0;
        }

        SkillAbilityEntity skill = (BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent).mSkill;
        if (skill == null)
        {
            return 0;
        }

        return skill.mCooldownTime;
    }

    /// <summary>
    /// Full cooldown from the skill data. The fallback of 100 pairs with GetSkillCoolDown's 0, so a
    /// remaining-to-total ratio becomes 0/100 = 0 instead of a division by zero.
    /// </summary>
    public float GetSkillTotalCoolDown()
    {
        if (BattleContext.Instance == null)
        {
            return 100;
        }

        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return 100;
        }

        SkillAbilityEntity skill = (BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent).mSkill;
        if (skill == null)
        {
            return 100;
        }

        return skill.mSkillData.ColdTime;
    }
    #endregion
}
