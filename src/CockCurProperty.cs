/*
 * Displays the live combat attributes of one battle unit in UI text fields, rewriting them every
 * frame. With mIsSelf set it reads the player's unit; otherwise it reads the first unit in the
 * enemy team list. Update passes the chosen unit to Attr, which formats each value from the unit's
 * attribute component and appends "%" to some of them.
 */
using IXNOVIA.Combat;

using UnityEngine;
using UnityEngine.UI;

public class CockCurProperty : MonoBehaviour
{
    public bool mIsSelf;

    public Text mHP;

    public Text mAttack;

    public Text mDefense;
    
    public Text mQiShi;

    public Text mMoveSpeed;

    public Text mAttackSpeed;

    public Text mCritPR;

    public Text mCritDamage;

    public Text mMissPR;

    public Text mFallPR;
    
    public Text mStandUpPR;

    public Text mNormalAttack;
    
    public Text mHeavyAttack;
    
    public Text mJumpAttack;

    public Text mSkillDamage;


    void Start()
    {
        
    }

    void Update()
    {
        // Outside a battle this returns, so the fields keep whatever text they last showed.
        if (BattleContext.Instance == null)
        {
            return;
        }

        if (mIsSelf)
        {
            UnitEntity playUnit = BattleContext.Instance.mPlayerUnit;

            if (playUnit != null)
            {
                Attr(playUnit);
            }
        }
        else
        {
            // The count check keeps an empty enemy team from throwing on index 0.
            if (BattleContext.Instance.mEnemyTeamList.Count > 0)
            {
                UnitEntity enemyUnit = BattleContext.Instance.mEnemyTeamList[0];

                if (enemyUnit != null)
                {
                    Attr(enemyUnit);
                }
            }
        }
    }

    void Attr(UnitEntity unit)
    {
        AttributeComponent attrLogic = unit.mAttributeComponent;

        // Shows current over maximum, for example "150/200".
        mHP.text = attrLogic[AttributeType.Hp].ToString() + "/" + attrLogic[AttributeType.MaxHP].ToString();

        mAttack.text = attrLogic[AttributeType.AttackPower].ToString();

        mDefense.text = attrLogic[AttributeType.Defense].ToString();

        mQiShi.text = attrLogic[AttributeType.Momentum].ToString();

        mMoveSpeed.text = attrLogic[AttributeType.MoveSpeed].ToString();

        mAttackSpeed.text = attrLogic[AttributeType.AttackSpeed].ToString();

        // The "%" is appended to the raw value with no scaling, so 25 becomes "25%".
        mCritPR.text = attrLogic[AttributeType.CritProbability].ToString() + "%";
        
        mCritDamage.text = attrLogic[AttributeType.CritMultiplier].ToString() + "%";

        mMissPR.text = attrLogic[AttributeType.MissPR].ToString() + "%";

        mFallPR.text = attrLogic[AttributeType.FallPR].ToString() + "%";

        mStandUpPR.text = attrLogic[AttributeType.StandUpPR].ToString() + "%";

        mNormalAttack.text = attrLogic[AttributeType.NormalAttackDamage].ToString() + "%";

        mHeavyAttack.text = attrLogic[AttributeType.HeavyAttackDamage].ToString() + "%";

        // Jump attack and skill damage are shown as plain numbers with no suffix.
        mJumpAttack.text = attrLogic[AttributeType.JumpAttackDamage].ToString();

        mSkillDamage.text = attrLogic[AttributeType.SkillDamage].ToString();
    }
}
