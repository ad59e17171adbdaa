/*
 * Drives the player's cock in battle from a joystick, the keyboard and an auto-attack loop.
 * BattleConfigData selects one of three layouts: manual, single-hand or default. Manual is checked
 * first, so it wins when both flags are set. UpdateOperationType places the buttons and sets the
 * joystick axes, and ToggleClick writes the toggles into the shared config before reapplying them.
 * Each frame, when not in manual mode, Update attacks whenever auto-attack is on or the first
 * attack has not happened and IsEnableAttack allows it. PlayerAttack then cycles
 * mNormalAttackIndex, which NormalSkillInfo reads. Move, StopMove and ReleaseSkill do nothing
 * until mIsFirstAttackFinished is set.
 */
using DG.Tweening;
using IXNOVIA.Combat;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : CustomBehaviour
{
    //行为组件
    private CustomBehaviorComponent _behaviorComponent;
    /// <summary>
    /// Once a component is found it is kept and never fetched from BattleContext again. Before the
    /// player unit exists it returns null.
    /// </summary>
    public CustomBehaviorComponent mBehaviorComponent
    {
        get
        {
            if(_behaviorComponent != null)
            {
                return _behaviorComponent;
            }
            if(BattleContext.Instance == null || BattleContext.Instance.mPlayerUnit == null)
            {
                return null;
            }
            _behaviorComponent = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;
            return _behaviorComponent;
        }
    }
    /// <summary>
    /// These properties have no null checks. Callers must make sure BattleContext.Instance and
    /// mPlayerUnit exist, as IsEnableAttack relies on Update having checked this.
    /// </summary>
    private CustomAIComponent mAIComponent
    {
        get
        {
            return BattleContext.Instance.mPlayerUnit.mAIComponent as CustomAIComponent;
        }
    }
    private AttackComponent mAttackComponent
    {
        get
        {
            return BattleContext.Instance.mPlayerUnit.mAttackComponent;
        }
    }

    private BattleConfigData mConfigData
    {
        get
        {
            return BattleManager.Instance.mConfigData;
        }
    }

    //下一个攻击的技能Index
    public int mNormalAttackIndex;

    //第一个技能释放完毕
    public bool mIsFirstAttackFinished { get; set; }

    //按下
    private bool mIsPress;
    //按下的时间
    private float mPressTime;

    //虚拟方向盘
    public JoystickController mJoystickCtrl;

    public GameObject mNormalAttackBtn;
    public GameObject mSkillBtn;
    public Toggle mIsSingleHand;
    public Toggle mIsManualAttack;

    /// <summary>
    /// Pressing the joystick sets this false and releasing it sets it true again; Escape flips it.
    /// </summary>
    private bool mIsAutoAttack = true;
    private Vector3 mInitPos1;
    private Vector3 mInitPos2;

    public Transform mSkillPos;

    void Start()
    {
        // The start positions are captured before UpdateOperationType moves anything, so the
        // manual and default layouts can restore them later.
        InitJoytick();
        mInitPos1 = gameObject.transform.localPosition;
        mInitPos2 = mSkillBtn.transform.localPosition;
        UpdateOperationType();
    }
    
    //更新操作类型
    private void UpdateOperationType()
    {
        if (mConfigData.mIsManualAttack)
        {
            // Manual mode marks the first attack as done straight away. Otherwise movement and
            // skills would stay blocked, because the auto-attack loop that sets the flag never
            // runs in this mode.
            mIsFirstAttackFinished = true;
            mNormalAttackBtn.SetActive(true);
            mSkillBtn.SetActive(true);
            gameObject.transform.localPosition = mInitPos1;
            mSkillBtn.transform.localPosition = mSkillPos.transform.localPosition;
            mJoystickCtrl.activatedAxis = JoystickController.Direction.Horizontal;
        }
        else if(mConfigData.mIsSingleHandOperation)
        {
            // Single-hand mode centres the joystick horizontally and allows both axes. The skill
            // button is hidden and placed 400 units above the joystick; dragging upward in the
            // dead zone shows it, as set up in InitJoytick.
            Vector3 vLocalPos = gameObject.transform.localPosition;
            vLocalPos.x = 0;
            gameObject.transform.localPosition = vLocalPos;
            mJoystickCtrl.activatedAxis = JoystickController.Direction.Horizontal | JoystickController.Direction.Vertical;
            mSkillBtn.SetActive(false);
            Vector3 vLocalPos2 = vLocalPos + new Vector3(0, 400, 0);
            mSkillBtn.transform.localPosition = vLocalPos2;
            mNormalAttackBtn.SetActive(false);
        }
        else
        {
            // Default mode returns both widgets to their start positions and allows horizontal
            // input only.
            mNormalAttackBtn.SetActive(false);
            mSkillBtn.SetActive(true);
            gameObject.transform.localPosition = mInitPos1;
            mSkillBtn.transform.localPosition = mInitPos2;
            mJoystickCtrl.activatedAxis = JoystickController.Direction.Horizontal;
        }
    }

    private void InitJoytick()
    {
        if (mJoystickCtrl == null)
        {
            return;
        }
        mJoystickCtrl.ShowTransform(true);
        mJoystickCtrl.OnValueChanged.AddListener((Vector2 v) =>
        {
        });
        mJoystickCtrl.OnPointerDown.AddListener((Vector2 v) =>
        {
            Debug.Log("按下");
            // Auto-attack pauses for as long as the joystick is held. The press timer restarts at
            // 0 on each press.
            mIsAutoAttack = false;
            mIsPress = true;
            mPressTime = 0;
        });
        mJoystickCtrl.OnPointDrag.AddListener((Vector2 v) =>
        {
            // Dead zone: x of -0.2 or less moves back, 0.2 or more moves forward, and anything in
            // between stops. For example, x = 0.5 moves forward and x = -0.1 stops.
            if (v.x <= -0.2f)//往左
            {
                Move(false);
            }
            else if (v.x >= 0.2f)
            {
                Move(true);
            }
            else
            {
                StopMove();
                if (mConfigData.mIsSingleHandOperation)
                {
                    // In single-hand mode the skill button shows only while the drag is inside the
                    // horizontal dead zone and y is above 0.4.
                    mSkillBtn.SetActive(v.y > 0.4f);
                }
            }
        });
        mJoystickCtrl.OnPointerUp.AddListener((Vector2 v) =>
        {
            Debug.Log("抬起");
            StopMove();
            mIsAutoAttack = true;
            mIsPress = false;
            if (mConfigData.mIsSingleHandOperation)
            {
                mSkillBtn.gameObject.SetActive(false);
                // Releasing the joystick above y 0.4 fires the skill, so in single-hand mode an
                // upward flick-and-release casts it.
                if (v.y > 0.4f)
                {
                    ReleaseSkill();
                }
            }
        });
    }

    protected override void Update()
    {
        base.Update();
        // The press time keeps growing even when no battle is running; IsLongPress reports true
        // once it passes 0.5 seconds.
        if (mIsPress)
        {
            mPressTime += Time.deltaTime;
        }
        if (BattleContext.Instance == null || BattleContext.Instance.mPlayerUnit == null)
        {
            return;
        }
        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }
        // With AI disabled, every input below stops, including the keyboard and auto-attack.
        if (BattleContext.Instance.mIsAIEnable == false)
        {
            return;
        }
        CustomBehaviorComponent vBehaviorComponent = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;
        if (Input.GetKey(KeyCode.A))
        {
            Move(false);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            Move(true);
        }
        else if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D))
        {
            // Reached only on the frame a key is released while neither A nor D is still held. It
            // calls the component directly, so it skips the first-attack check that StopMove
            // applies.
            vBehaviorComponent.StopMove();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ReleaseSkill();
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Number keys attack directly, bypassing IsEnableAttack and leaving mNormalAttackIndex
            // unchanged.
            vBehaviorComponent.Attack(AttackType.NormalAttack);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            vBehaviorComponent.Attack(AttackType.HeavyAttack);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            vBehaviorComponent.Attack(AttackType.JumpAttack);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            mIsAutoAttack = !mIsAutoAttack;
        }

        if(mBehaviorComponent != null)
        {
            //精神饱满比赛时
            if (!mConfigData.mIsManualAttack)
            {
                // Before the first attack, the cock attacks even while the joystick is held, so
                // each battle opens with an automatic attack whenever attacks are allowed.
                if (mIsAutoAttack || !mIsFirstAttackFinished)
                {
                    if (IsEnableAttack())
                    {
                        PlayerAttack();
                    }
                }
            }   
        }
    }

    //是否可攻击的
    public bool IsEnableAttack()
    {
        var vBehaviorComponent = mBehaviorComponent;
        if (vBehaviorComponent.IsBehaviorLocked())
        {
            return false;
        }
        if(vBehaviorComponent.mCurBehaviorExection != null)
        {
            return false;
        }
        if(mAttackComponent.mAttackIntervalTime > 0)
        {
            return false;
        }
        float vFactor = 0;
        // The range depends on the next attack type. Any other type leaves the range at 0, so the
        // check below fails for non-negative distances. Example: with a normal-attack range of 3
        // and a target 2.5 away, the method returns true.
        switch (vBehaviorComponent.mNormalAttackList[mNormalAttackIndex])
        {
            case AttackType.NormalAttack:
                vFactor = mConfigData.mNormalAttackRange;
                break;
            case AttackType.HeavyAttack:
                vFactor = mConfigData.mHeavyAttackRange;
                break;
            case AttackType.JumpAttack:
                vFactor = mConfigData.mJumpAttackRange;
                break;
        }
        return mAIComponent.mTargetDistX < vFactor;
    }

    //精神饱满
    public void PlayerAttack()
    {
        AttackType vAttackType = mBehaviorComponent.mNormalAttackList[mNormalAttackIndex];
        // The attack type is read before the index moves on. With two entries the index runs 0, 1,
        // 0 across attacks.
        mNormalAttackIndex = (++mNormalAttackIndex) % mBehaviorComponent.mNormalAttackList.Count;
        mBehaviorComponent.Attack(vAttackType);
        mIsFirstAttackFinished = true;
    }

    public bool IsLongPress()
    {
        return mPressTime > 0.5f;
    }

    public void Move(bool isForward)
    {
        if (!mIsFirstAttackFinished)
        {
            return;
        }
        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return;
        }
        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }
        CustomBehaviorComponent vBehavior = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;
        // isForward picks the sign of the first argument passed to the behaviour component.
        vBehavior.Move(isForward ? 100 : -100, 4f);
    }

    public void StopMove()
    {
        if (!mIsFirstAttackFinished)
        {
            return;
        }
        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return;
        }
        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }
        CustomBehaviorComponent vBehavior = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;
        vBehavior.StopMove();
    }

    public void ReleaseSkill()
    {
        if (!mIsFirstAttackFinished)
        {
            return;
        }
        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }
        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return;
        }
        CustomBehaviorComponent vBehavior = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;
        vBehavior.ReleaseSkill();
    }

    public void ToggleClick()
    {
        // Both toggles are written into the shared config even when manual is on, and
        // UpdateOperationType then applies manual first.
        mConfigData.mIsManualAttack = mIsManualAttack.isOn;
        mConfigData.mIsSingleHandOperation = mIsSingleHand.isOn;
        UpdateOperationType();
    }
}
