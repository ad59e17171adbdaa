/*
 * Debug panel for adding and removing talent buffs on the first unit of the player's team or the
 * enemy team. Init builds the list of all talents once and rebuilds the unit's list from its
 * current buffs on every call; the mIsSelf value it stores picks the team for later adds and
 * removes. Clicking a talent row calls AddBuff, which attaches and activates the buff and adds a
 * row. Clicking a unit row calls RemoveBuff, which detaches the buff and deletes the row.
 * mUnitBuffItems mirrors the unit rows.
 */
using System.Collections.Generic;
using IXNOVIA.Combat;
using UnityEngine;

public class TestBuffSelect : MonoBehaviour
{
    public GameObject mAllListRoot;

public GameObject mUnitListRoot;

    public GameObject mBuffItem;

    bool mIsSelf;

    /// <summary>
    /// Unit rows whose mSkillId holds the buff id. They are used to refuse duplicate adds and to
    /// find the row to delete.
    /// </summary>
    List<TestSkillItem> mUnitBuffItems = new List<TestSkillItem> ();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init(bool self)
    {
        mIsSelf = self;

        // The talent list is built only the first time; its rows stay in place when the panel is
        // opened again.
        if (mAllListRoot.transform.childCount == 0)
        {
            var skillIDs = StaticDataInterface.Talent.GetAllTalentIDs();
        
            foreach (var item in skillIDs)
            {
                var skillitem = GameObject.Instantiate(mBuffItem);
                
                skillitem.SetActive(true);

                skillitem.GetComponent<TestSkillItem> ().Init(item, (string buffId) => {

                    AddBuff(buffId);

                });

                skillitem.transform.SetParent(mAllListRoot.transform);
            }
        }

        mUnitBuffItems.Clear();

        // Old unit rows are destroyed and rebuilt from the unit's real buff list, so the panel
        // matches the unit after switching teams.
        int childCount = mUnitListRoot.transform.childCount;

        for (int i = childCount - 1; i >= 0; i--)
        {
            var child = mUnitListRoot.transform.GetChild(i);

            GameObject.Destroy(child.gameObject);
        }

        // Assumes the team has a unit at index 0; an empty team list throws here.
        var unit = self ? BattleContext.Instance.mSelfTeamList[0] : BattleContext.Instance.mEnemyTeamList[0];

        foreach (var item in unit.mBuffList)
        {
            var skillitem = GameObject.Instantiate(mBuffItem);
               
            skillitem.SetActive (true);
                
            TestSkillItem curItem = skillitem.GetComponent<TestSkillItem> ();
            
            curItem.Init(item.mBuffData.Id, (string buffId) => {
    
                RemoveBuff(buffId);
    
            });

            skillitem.transform.SetParent(mUnitListRoot.transform);

            mUnitBuffItems.Add(curItem);
        }
    }

    public void AddBuff (string buffId)
    {
        if (string.IsNullOrEmpty(buffId))
        {
            return;
        }

        var unit = mIsSelf ? BattleContext.Instance.mSelfTeamList[0] : BattleContext.Instance.mEnemyTeamList[0];

                
        // Duplicates are detected from the panel's rows, not from the unit's buff list.
        foreach (var item in mUnitBuffItems)
        {
            if (item.mSkillId == buffId)
            {
                return;
            }
        }

        // The asset path is built from the id; for example, id "12" loads
        // "Data/Buff/Talent/Buff_12".
        BuffDataObject buffData = ResourceManager.Instance.LoadResource<BuffDataObject>("Data/Buff/Talent/Buff_" + buffId);
                
        BuffAbilityEntity buff = unit.AttachBuffAbility(buffData);
                
        // Each added buff is set to level 1 and flagged as a talent before it is activated.
        buff.mLevel = 1;

        buff.mIsTanlent = true;

        buff.ActivateAbility();

        var skillitem = GameObject.Instantiate(mBuffItem);
                
        skillitem.SetActive (true);
                
        TestSkillItem curItem = skillitem.GetComponent<TestSkillItem> ();
                
        curItem.Init(buffId, (string skillId) => {
    
            RemoveBuff(skillId);
    
        });

        skillitem.transform.SetParent(mUnitListRoot.transform);

        mUnitBuffItems.Add(curItem);
    }

    public void RemoveBuff (string buffId)
    {
        if (string.IsNullOrEmpty(buffId))
        {
            return;
        }

        var unit = mIsSelf ? BattleContext.Instance.mSelfTeamList[0] : BattleContext.Instance.mEnemyTeamList[0];

        // Only the first buff with a matching id is detached on each call.
        foreach (var item in unit.mBuffList)
        {
            if (buffId == item.mBuffData.Id)
            {
                Entity.Destroy(item);

                unit.UnAttackBuffAbility(item);
            
                break;
            }
        }
                
        // Returning right after Remove stops the foreach. Continuing to enumerate a List after
        // changing it would throw.
        foreach (var item in mUnitBuffItems)
        {
            if (item.mSkillId == buffId)
            {
                GameObject.Destroy(item.gameObject);

                mUnitBuffItems.Remove(item);

                return;
            }
        }
    }
}
