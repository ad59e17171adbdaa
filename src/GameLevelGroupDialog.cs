/*
 * Shows the chapter selection map. Start places one GameLevelGroupItem per chapter on the slot
 * under the group root given by the chapter's PointIndex, and shows the progress images for
 * chapters already reached. It then opens GameLevelDialog straight away, on the fight-sweep group
 * and level or on the user's current ones. Clicking a chapter opens its level dialog at level 1,
 * unless the chapter lies beyond the user's current group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLevelGroupDialog : BaseDialog
{
    public GameObject mGroupItem;
    public Transform mGroupRoot;
    public Image[] mGameGroups;
    // Use this for initialization
    void Start()
    {
        this.InitGameGroup();
        if (RunningManager.Instance.IsFightSweep)
        {
            this.OpenGameLevel(UserModel.Instance.mFightGameGroupID, UserModel.Instance.mFightGameLevelID);
        }
        else
        {
            this.OpenGameLevel(UserModel.Instance.mGameGroupID, UserModel.Instance.mGameLevelID);
        }
    }

    private void InitGameGroup()
    {
        List<Transform> groupRoot = new List<Transform>();
        foreach (Transform child in this.mGroupRoot)
        {
            groupRoot.Add(child);
        }

        foreach (var kp in StaticDataInterface.Chapter.GetAllChapter())
        {
            // Chapters are visited in the table's order. The first one whose slot is past the last
            // child ends placement, so any later chapters are skipped.
            if (kp.Value.PointIndex >= groupRoot.Count)
            {
                break;
            }
            GameObject groupObj = Instantiate(this.mGroupItem);
            groupObj.transform.SetParent(groupRoot[kp.Value.PointIndex]);
            groupObj.transform.localScale = Vector3.one;
            groupObj.transform.localPosition = Vector3.zero;

            var item = groupObj.GetComponent<GameLevelGroupItem>();
            item.InitItem(kp.Key, this.GroupItemClick);
        }

        for (int i=0;i< this.mGameGroups.Length; i++)
        {
            // Image i is shown for i below the current group id: with group 3, images 0, 1 and 2
            // are active.
            this.mGameGroups[i].gameObject.SetActive(i<UserModel.Instance.mGameGroupID);
        }
    }

    private void GroupItemClick(int groupID)
    {
        // The current group and earlier ones open; a later group only shows a tip.
        if (groupID > UserModel.Instance.mGameGroupID)
        {
            DialogManager.Instance.AddTipDialog("请先通关前面关卡");
            return;
        }
        this.OpenGameLevel(groupID, 1);
    }

    /// <summary>
    /// The parameters are boxed ints under the keys that GameLevelDialog casts back.
    /// </summary>
    private void OpenGameLevel(int groupID, int levelID)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("groupID", groupID);
        parameters.Add("levelID", levelID);
        DialogManager.Instance.CreateDialog(Constant.GameLevelDialog, parameters);
    }

    public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
            case "WorldMap":
                DialogManager.Instance.CreateDialog(Constant.MapDialog);
                break;
        }
    }
}
