// TestSkill (the developer's combat sandbox) as Unity's scene file would hold it: the battle world of
// BattleScene, the damage numbers, and the TestSkill panel with its buttons, the skill and cock pickers
// and the buff picker (TestBuffSelect), all sharing one TestSkillItem template.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    const string TestSkillItemPath = "Prefab/Test/TestSkillItem";

    static readonly bool mRegisteredTestSkill = Register("TestSkill", BuildTestSkill)
        && RegisterView(TestSkillItemPath, MakeTestSkillItem);

    static void BuildTestSkill()
    {
        BuildBattleWorld(out BattleManager manager);
        GameObject canvasObject = new GameObject("TestCanvas");
        canvasObject.AddComponent<Canvas>();
        Transform canvas = canvasObject.transform;
        Node<IXNOVIA.Combat.CustomShowBattleInfo>("ShowBattleInfo", canvas).mDamagePrefab = Resources.Load<GameObject>(BattleDamagePath);

        TestSkill test = Node<TestSkill>("TestSkill", canvas);
        Transform t = test.transform;
        foreach (string name in new[] { "Skill", "SelfBuff", "EnemyBuff", "Reset", "SwitchCock" })
        {
            ButtonNode(name, t, name, () => test.OnClick(name));
        }
        GameObject item = Resources.Load<GameObject>(TestSkillItemPath);
        test.mSkillItem = item;
        test.mSkillList = Node("SkillList", t, false);
        test.mSkillRoot = Node("SkillRoot", test.mSkillList.transform);
        test.mCockList = Node("CockList", t, false);
        test.mCockRoot = Node("CockRoot", test.mCockList.transform);
        test.mTestBuffSelect = Node<TestBuffSelect>("BuffSelect", t, false);
        test.mTestBuffSelect.mAllListRoot = Node("AllList", test.mTestBuffSelect.transform);
        test.mTestBuffSelect.mUnitListRoot = Node("UnitList", test.mTestBuffSelect.transform);
        test.mTestBuffSelect.mBuffItem = item;
    }

    static GameObject MakeTestSkillItem()
    {
        TestSkillItem item = Node<TestSkillItem>("TestSkillItem", null, false);
        item.mText = Label("mText", item.transform);
        return item.gameObject;
    }
}
