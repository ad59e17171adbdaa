/*
 * Keyboard and button test harness for a battle between two cocks. Start initialises the battle
 * once, and InitTestScene turns off AI and, after one second, prepares the battle and creates both
 * cocks. In Update, G starts the battle. While it runs, A/D move, F1–F3 attack, F releases the
 * skill, V hits the player's own unit and Escape hides the panels. OnClick toggles the skill, cock
 * and buff panels or resets the scene; the skill and cock lists are built once, on first use.
 */
using System.Collections.Generic;

using IXNOVIA.Combat;

using UnityEngine;
using UnityEngine.UI;

public class TestSkill : CustomBehaviour
{
    public GameObject mSkillList;

    public GameObject mSkillItem;

    public GameObject mSkillRoot;

    public GameObject mCockList;

    public GameObject mCockRoot;

    public TestBuffSelect mTestBuffSelect;

    void Start()
    {
        // Subscribed once here: Reset reruns InitTestScene only.
        BattleManager.Instance.InitBattle();
        InitTestScene();
    }

    void InitTestScene ()
    {
        var context = BattleContext.Instance;

        // With AI off, neither unit acts on its own; the player's unit moves only on these inputs.
        context.mIsAIEnable = false;

        StartSchedulerOnce(()=> {
            
            BattleManager.Instance.PreBattle();

            // Both calls use the default id 1501, so player and enemy start as the same cock with
            // the same growth values and differ only by random UID.
            BattleManager.Instance.CreateMyCock(CreateCockInfo());

            BattleManager.Instance.CreateEnemyCock(CreateCockInfo());
        }, 1f);
    }

    protected override void Update()
    {
        base.Update();

        // G is read before the running check so that it can start a battle that is not yet
        // running.
        if (Input.GetKeyDown(KeyCode.G))
        {
            BattleManager.Instance.StartBattle();
        }

        if (BattleContext.Instance == null || !BattleContext.Instance.mIsRunning)
        {
            return;
        }

        CustomBehaviorComponent com = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;

        // A wins when both keys are held. With neither held, StopMove is sent every frame.
        if (Input.GetKey(KeyCode.A))
        {
            Move(false);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            Move(true);
        }
        else if (!Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.D))
        {
            com.StopMove();
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            NormalAttack(AttackType.NormalAttack);
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            NormalAttack(AttackType.JumpAttack);
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            NormalAttack(AttackType.HeavyAttack);
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            ReleaseSkill();
        }

        if (Input.GetKeyDown(KeyCode.V))
        {
            AttackSelf();
        }

        // Because of the early return above, Escape closes the panels only while a battle is
        // running.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            mSkillList.SetActive(false);

            mCockList.SetActive(false);

            mTestBuffSelect.gameObject.SetActive(false);
        }
    }

    public void Move(bool isForward)
    {
        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return;
        }

        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }

        CustomBehaviorComponent com = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;

        // Direction is the sign of the first argument, 100 forward or -100 back.
        com.Move(isForward ? 100 : -100, 4, false);            
    }

    public void StopMove()
    {
        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return;
        }

        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }

        CustomBehaviorComponent com = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;

        com.StopMove();        
    }

    public void ReleaseSkill()
    {
        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }

        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return;
        }

        CustomBehaviorComponent com = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;

        com.ReleaseSkill();
    }

    public void NormalAttack(AttackType attackType)
    {
        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }

        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return;
        }

        CustomBehaviorComponent com = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;

        com.Attack(attackType);
    }

    /// <summary>
    /// Builds a level 1 fight cock with no talents and 200 in attack, defense, HP and momentum
    /// growth. ClearRealData runs before the fields are set and GetRealData after, with a random
    /// UID between 0 and 100000.
    /// </summary>
    CockInfo CreateCockInfo (int sid = 1501)
    {
        FightCockInfo cockinfo = new FightCockInfo();

        cockinfo.ClearRealData();

        cockinfo.UID = RandomHelper.RandomRange(0, 100000);

        cockinfo.ID = sid;

        cockinfo.level = 1;

        cockinfo.mIsBoostMorale = false;

        cockinfo.talents = new List<CockTalentInfo>();

        Serialization.SerializableDictionary<CockPropertyType, float> property = new Serialization.SerializableDictionary<CockPropertyType, float>();

        property.Add(CockPropertyType.Attack, 200);

        property.Add(CockPropertyType.Defense, 200);

        property.Add(CockPropertyType.Hp, 200);

        property.Add(CockPropertyType.Momentum, 200);

        cockinfo.propertyGrowingUp = property;

        cockinfo.GetRealData();

        return cockinfo;
    }

    /// <summary>
    /// Calls OnAttacked on the player's unit with a normal attack, the value 10 and the player's
    /// unit itself as the last argument.
    /// </summary>
    void AttackSelf ()
    {
        if (!BattleContext.Instance.mIsRunning)
        {
            return;
        }

        if (BattleContext.Instance.mPlayerUnit == null)
        {
            return;
        }

        CustomBehaviorComponent com = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;

        com.OnAttacked(AttackType.NormalAttack, 10, BattleContext.Instance.mPlayerUnit);
    }

    /// <summary>
    /// Built once: after that the root has children and later calls return here.
    /// </summary>
    void InitSkill ()
    {
        if (mSkillRoot.transform.childCount != 0)
        {
            return;
        }

        foreach (var item in StaticDataInterface.Skill.GetAllData())
        {
            var skillitem = GameObject.Instantiate(mSkillItem);
            
            skillitem.SetActive(true);

            skillitem.GetComponent<TestSkillItem> ().Init(item.Key, (string skill) => {

                SkillDataObject skillData = ResourceManager.Instance.LoadResource<SkillDataObject>("Data/Skill/Skill_" + skill);
                
                CustomBehaviorComponent com = BattleContext.Instance.mPlayerUnit.mBehaviorComponent as CustomBehaviorComponent;
                
                // The chosen skill, loaded from "Data/Skill/Skill_" plus its key, is attached to
                // the player and stored in com.mSkill in place of the previous skill.
                com.mSkill = BattleContext.Instance.mPlayerUnit.AttachSkillAbility(skillData);
                com.mSkill.ActivateAbility();
            });

            skillitem.transform.SetParent(mSkillRoot.transform);
        }
    }

    void InitCock()
    {
        if (mCockRoot.transform.childCount != 0)
        {
            return;
        }

        foreach (var item in StaticDataInterface.Cocks.GetAllCocks())
        {
            var skillitem = GameObject.Instantiate(mSkillItem);
            
            skillitem.SetActive(true);

            // The cock id is passed as the row label and parsed back to an int in the callback;
            // only the player's cock is replaced.
            skillitem.GetComponent<TestSkillItem> ().Init(item.Key.ToString(), (string skill) => {

                BattleManager.Instance.UpdateMyCock(CreateCockInfo(int.Parse(skill)));
            
            });

            skillitem.transform.SetParent(mCockRoot.transform);
        }
    }

    public void OnClick(string name)
    {
        if (name == "Skill")
        {
            // The list is toggled on each click, while InitSkill does nothing after the first
            // build.
            if (!mSkillList.activeSelf)
            {
                mSkillList.SetActive(true);
            }
            else
            {
                mSkillList.SetActive(false);
            }

            InitSkill();
        }
        else if (name == "SelfBuff")
        {
            if (!mTestBuffSelect.gameObject.activeSelf)
            {
                mTestBuffSelect.gameObject.SetActive(true);

                // Both buttons share one panel. Opening it reruns Init for the chosen team, but
                // pressing the other button while it is open just closes it.
                mTestBuffSelect.Init(true);
            }
            else
            {
                mTestBuffSelect.gameObject.SetActive(false);
            }
        }
        else if (name == "EnemyBuff")
        {
            if (!mTestBuffSelect.gameObject.activeSelf)
            {
                mTestBuffSelect.gameObject.SetActive(true);

                mTestBuffSelect.Init(false);
            }
            else
            {
                mTestBuffSelect.gameObject.SetActive(false);
            }
        }
        else if (name == "Reset")
        {
            // On confirm, PreBattle runs now and again in InitTestScene's delayed step before new
            // cocks are made; cancelling does nothing.
            DialogManager.Instance.AddPopDialog("是否重置", () => {
                
                BattleManager.Instance.PreBattle();
                
                InitTestScene();
                
            }, () => {

            });
        }
        else if (name == "SwitchCock")
        {
            if (!mCockList.activeSelf)
            {
                mCockList.SetActive(true);
            }
            else
            {
                mCockList.SetActive(false);
            }

            InitCock();
        }
    }
}
