/*
 * Battle HUD piece that each frame shows the player's two normal-attack icons and a cooldown mask.
 * Update runs both updaters while BattleManager exists; one acts only while BattleContext is
 * running, the other only when it is not. Outside battle, icon 1 and icon 2 show the first two
 * entries of mNormalAttackList in order. In battle, icon 1 shows the entry at PlayerController's
 * current index and icon 2 the other one, while mask 1 fills with attack-interval progress. Button
 * clicks open a dialog carrying the matching cached attack value.
 */
using IXNOVIA.Combat;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NormalSkillInfo : MonoBehaviour
{
    public Image mSkillIcon1;
    public Image mSkillIcon2;
    public Image mSkillMask1;
    public Image mSkillMask2;
    /// <summary>
    /// Indexed by (int)AttackType - 1, so the sprite at position k is shown for an attack value of
    /// k + 1.
    /// </summary>
    public Sprite[] mNormalAttackSkill;

    /// <summary>
    /// Starts as {0, 0}, so the first non-battle check finds a difference and sets the icons.
    /// </summary>
    private int[] mCurSkills = new int[2];
    /// <summary>
    /// Starts at 0. In battle the icons are rebuilt only when the current index differs from this
    /// value.
    /// </summary>
    private int mSkillIndex;

    void Start()
    {
        
    }

    void Update()
    {
        if(BattleManager.Instance != null)
        {
            UpdateBattleNormalSkill();
            UpdateNormalSkill();
        }
    }

    //非战斗状态下的普通技能图标更新
    public void UpdateNormalSkill()
    {
        if (BattleContext.Instance == null)
        {
            return;
        }
        if (BattleContext.Instance.mIsRunning)
        {
            return;
        }
        int[] vSkills = GetNormalSkills();
        if (vSkills == null)
        {
            return;
        }
        // GetNormalSkills always returns two entries, so the test in practice compares the two
        // values.
        if(vSkills.Length != mCurSkills.Length || vSkills[0] != mCurSkills[0] || vSkills[1] != mCurSkills[1])
        {
            mCurSkills = vSkills;
            // Example: an attack value of 2 shows mNormalAttackSkill[1].
            mSkillIcon1.overrideSprite = mNormalAttackSkill[vSkills[0] - 1];
            mSkillIcon2.overrideSprite = mNormalAttackSkill[vSkills[1] - 1];
        }
    }

    //战斗状态下的普通技能图标更新
    public void UpdateBattleNormalSkill()
    {
        if (BattleContext.Instance == null)
        {
            return;
        }
        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }
        // While an attack action is executing, both masks show and mask 1 stays full. The icons
        // and fill freeze until the action ends.
        if (!IsUpdateNormalSkill())
        {
            mSkillMask1.gameObject.SetActive(true);
            mSkillMask2.gameObject.SetActive(true);
            mSkillMask1.fillAmount = 1;
            return ;
        }
        int vIndex = GetCurAttackIndex();
        if(mSkillIndex != vIndex)
        {
            mSkillIndex = vIndex;
            // Re-reads the list so that both icons and the later button clicks use current values.
            mCurSkills = GetNormalSkills();
            mSkillIcon1.overrideSprite = mNormalAttackSkill[mCurSkills[vIndex] - 1];
            // Wraps between the two slots: 0 gives 1 and 1 gives 0.
            int vNextIndex = (vIndex + 1) % 2;
            mSkillIcon2.overrideSprite = mNormalAttackSkill[mCurSkills[vNextIndex] - 1];
        }
        mSkillMask1.gameObject.SetActive(true);
        mSkillMask2.gameObject.SetActive(true);
        mSkillMask1.fillAmount = GetCurAttackIntervalP();
    }

    public int[] GetNormalSkills()
    {
        if (BattleContext.Instance == null)
        {
            return null;
        }
        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return null;
        }
        // Reads only entries 0 and 1 of mNormalAttackList and builds a fresh array on every call.
        CustomBehaviorComponent vComponent = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;
        return new int[] { (int)(vComponent.mNormalAttackList[0]), (int)(vComponent.mNormalAttackList[1]) };
    }

    //判断普通技能图标是否需要更新
    public bool IsUpdateNormalSkill()
    {
        if (BattleContext.Instance == null)
        {
            return false;
        }
        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return false;
        }
        CustomBehaviorComponent vComponent = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;
        if (vComponent.mCurBehaviorExection == null)
        {
            return true;
        }
        Type vType = vComponent.mCurBehaviorExection.GetType();
        // Compares exact runtime types, so a subclass of these actions counts as not attacking and
        // the method returns true.
        if (typeof(ActionExecution_CockNormalAttack) == vType ||
            typeof(ActionExecution_CockHeavyAttack) == vType ||
            typeof(ActionExecution_CockJumpAttack) == vType)
        {
            return false;
        }
        return true;
    }

    //当前选中普通技能Index
    public int GetCurAttackIndex()
    {
        if(BattleContext.Instance == null)
        {
            return 0;
        }
        if(BattleContext.Instance.mPlayerUnit == null)
        {
            return 0;
        }
        // Reads PlayerController's mNormalAttackIndex. PlayerAttack advances it after each attack,
        // so icon 1 shows the attack that comes next.
        return BattleManager.Instance.mPlayerController.mNormalAttackIndex;
    }

    public float GetCurAttackIntervalP()
    {
        if (BattleContext.Instance == null || BattleContext.Instance.mPlayerUnit == null)
        {
            return 1.0f;
        }
        UnitEntity vPlayerUnit = BattleContext.Instance.mPlayerUnit;
        AttackType vAttackType = (vPlayerUnit.mBehaviorComponent as CustomBehaviorComponent).mAttackType;
        if (vAttackType == AttackType.NormalAttack ||
            vAttackType == AttackType.HeavyAttack ||
            vAttackType == AttackType.JumpAttack)
        {
            // Stays at 1 while one of the three normal attacks is the current attack type.
            return 1.0f;
        }
        else
        {
            // Remaining interval over total cooldown. For example, 0.6 of 2.0 gives a fill of 0.3.
            return vPlayerUnit.mAttackComponent.mAttackIntervalTime / vPlayerUnit.mAttackComponent.GetTotalCoolTime();
        }
    }

    public void ButtonClick(string buttonEvent)
    {
        if(buttonEvent == "CurAttack")
        {
            int index = GetCurAttackIndex();
            Dictionary<string, object> param = new Dictionary<string, object>();
            // Uses the cached mCurSkills rather than re-reading the list, so the dialog shows what
            // the icons last showed.
            param.Add("AttackIndex", mCurSkills[index]);
            DialogManager.Instance.CreateDialog(Constant.CockNormalAttackDialog, param);
        }
        else if(buttonEvent == "NextAttack")
        {
            int nextIndex = (GetCurAttackIndex() + 1) % 2;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("AttackIndex", mCurSkills[nextIndex]);
            DialogManager.Instance.CreateDialog(Constant.CockNormalAttackDialog, param);
        }
    }
}
