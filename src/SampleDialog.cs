/*
 * Lists every sample creature from static data in a reusable scroll grid and shows details for the
 * selected one. Start collects the IDs, sorts them by quality with the highest first, hands itself
 * to the scroll controller, and selects the first ID. The controller calls back the
 * IReuseScrollRect methods to size, create and fill item views. Clicking an item sends its ID
 * through CockItemEvent to UpdateSelectItem. That method ignores creatures the user has not
 * collected, fills the detail panel, and moves the selection frame on every pooled item.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SampleDialog : BaseDialog , IReuseScrollRect
{
    public Image mCockIcon;
    public Text mCockName;
    public Image mSkillIcon;
    public Image mAttAck1;
    public Image mAttAck2;
    public Sprite[] mAttackSprites;
    public Text mCockHp;
    public Text mCockAttack;
    public Text mCockMomentum;
    public Text mCockDefense;
    public Text mCatchType;

    public GameObject mCockItem;
    public Transform mScrollRoot;
    public ReuseScrollRectCtrl mReuseScrollRectCtrl;

    private List<SampleCockItem> mCockItemList = new List<SampleCockItem>();
    private List<int> mCocks = new List<int>();

    // Use this for initialization
    void Start()
    {
        foreach (KeyValuePair<int, Static_Cock_t> item in StaticDataInterface.Cocks.GetAllSampleCocks())
        {
            mCocks.Add(item.Key);
        }

        // The negated CompareTo gives descending quality, so of qualities 3 and 5 the 5 comes
        // first. List.Sort is unstable, so creatures with equal quality have no set order.
        mCocks.Sort((int a, int b) =>
        {
            return -StaticDataInterface.Cocks.GetCock(a).Quality.CompareTo(StaticDataInterface.Cocks.GetCock(b).Quality);

        });

        mReuseScrollRectCtrl.InitComponent(this);

        // Selects the top-quality creature; if the user has not collected it, UpdateSelectItem
        // returns and nothing is shown as selected.
        UpdateSelectItem(mCocks[0]);
    }

    public Vector2 GetItemSize()
    {
        return mCockItem.GetComponent<RectTransform>().rect.size;
    }

    public Vector2 GetItemGap()
    {
        return new Vector2(10f, 10f);
    }

    public int GetAllDataCount()
    {
        return mCocks.Count;
    }
    public int GetEachLineCount()
    {
        return 3;
    }

    /// <summary>
    /// Views are pooled: the controller asks for count views, and UpdateItem later rebinds view
    /// itemIndex to data dataIndex, so mCockItemList must stay in the same order as the returned
    /// transforms.
    /// </summary>
    public List<Transform> CreateUIItems(int count)
    {
        List<Transform> transes = new List<Transform>();
        mCockItemList.Clear();
        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(mCockItem);
            go.transform.SetParent(mScrollRoot.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, 0, 0);
            SampleCockItem itemSample = go.GetComponent<SampleCockItem>();
            mCockItemList.Add(itemSample);
            transes.Add(go.transform);
        }

        return transes;
    }

    public void UpdateItem(int itemIndex, int dataIndex)
    {
        mCockItemList[itemIndex].InitItem(mCocks[dataIndex], dataIndex, CockItemEvent);
    }

    private void CockItemEvent(int cockID)
    {
        UpdateSelectItem(cockID);
    }

    private void UpdateSelectItem(int cockID)
    {
        if (!UserModel.Instance.mSampleCocks.ContainsKey(cockID))
        {
            return;
        }

        ShowCricketInfo(cockID);

        // Every pooled view stores the selected ID, so a view rebound later by scrolling still
        // draws its frame against the right creature.
        foreach (SampleCockItem item in mCockItemList)
        {
            item.ShowSelect(cockID);
        }
    }

    private void ShowCricketInfo(int id)
    {
        Static_Cock_t st_Cock = StaticDataInterface.Cocks.GetCock(id);
        if (st_Cock == null)
        {
            return;
        }

        GameFunction.SetCockInfo(id, null, mCockIcon, null);
        mCockIcon.color = new Color(1, 1, 1, 1);

        mCockName.text = st_Cock.Name;
        mCockHp.text = string.Format("{0}", st_Cock.Hp);
        mCockAttack.text = string.Format("{0}", st_Cock.Attack);
        mCockMomentum.text = string.Format("{0}", st_Cock.Momentum);
        mCockDefense.text = string.Format("{0}", st_Cock.Defense);

        // Only the three gain types set a label; any other value leaves the previous text.
        switch (st_Cock.GainType)
        {
            case (int)GainType.Catch:
                mCatchType.text = "蛋诞山";
                break;
            case (int)GainType.Mating:
                mCatchType.text = "繁育屋";
                break;
            case (int)GainType.SignIn:
                mCatchType.text = "签到";
                break;
        }

        Static_Skill_t skill = StaticDataInterface.Skill.GetSkill(st_Cock.Skill);
        if (skill != null)
        {
            UnityHelper.UpdateSprite("Skill/SkillIcon0/" + skill.Icon, mSkillIcon);
        }

        mSkillIcon.color = new Color(1, 1, 1, 1);
        // Attack1 and Attack2 are 1-based indexes into mAttackSprites; a value of 1 selects the
        // first sprite.
        mAttAck1.sprite = mAttackSprites[st_Cock.Attack1 - 1];
        mAttAck2.sprite = mAttackSprites[st_Cock.Attack2 - 1];

        mAttAck1.color = new Color(1, 1, 1, 1);
        mAttAck2.color = new Color(1, 1, 1, 1);
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();

        if (parameter == "close")
        {
            DialogManager.Instance.DestroyDialog(this);
        }
    }
}
