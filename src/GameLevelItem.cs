/*
 * One level marker in a chapter's level view. InitItem shows the level name either through the
 * number widget or as text, gives the chapter's last level the chapter's house icon, and picks the
 * point sprite by progress. ShowSelectFlag toggles the two selection images for the selected
 * level, and Update bobs mSelect1 while it is shown. Clicks hand the group and level back to the
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLevelItem : MonoBehaviour
{
    public Image mLevelIcon;
    public Text mLevelName;
    public Image mSelect0;
    public Image mSelect1;
    public Image mPoint;
    public Sprite[] mPointSprites;
    public NumberWidget mNumberWidget;

    private float radian;
    private int mGroupID;
    private int mLevelID;
    private System.Action<int, int> mCallBack;

    void Update()
    {
        if(!this.mSelect1.gameObject.activeSelf){
            return;
        }
        // Each frame adds cos(radian) * 0.95 to y while radian grows by 0.05, so the image swings
        // about 19 units either way over a cycle of about 126 frames. The motion is tied to frame
        // rate, not time.
        this.radian += 0.05f;
        float y = Mathf.Cos(radian)*0.95f;
        this.mSelect1.transform.localPosition += new Vector3(0, y, 0);
    }

    public void InitItem(int groupID, int levelId, System.Action<int, int> callBack = null)
    {
        this.mGroupID = groupID;
        this.mLevelID = levelId;
        this.mCallBack = callBack;
        Static_Gamelevel_t gameLevelItem = StaticDataInterface.GameLevel.GetGameLevel(groupID, levelId);
        if (gameLevelItem == null)
        {
            return;
        }

        // A name parsing to a non-zero number is shown by the number widget with the text panel
        // hidden; a name parsing to 0 is shown as text.
        int number = Utils.IntParseByString(gameLevelItem.Name);
        this.mLevelName.transform.parent.gameObject.SetActive(number == 0);
        this.mLevelName.text = gameLevelItem.Name;
        this.mNumberWidget.gameObject.SetActive(number != 0);
        this.mNumberWidget.InitNumber(number);

        if (StaticDataInterface.GameLevel.IsGroupLastLevel(groupID, levelId))
        {
            Static_Chapter_t chapterItem = StaticDataInterface.Chapter.GetChapter(groupID);
            UnityHelper.UpdateSprite(string.Format("MapGroupIcon/pic_house_{0}", chapterItem.CityID), this.mLevelIcon);
            this.mLevelIcon.SetNativeSize();
        }
        // Sprite 0 marks a level not reached and sprite 1 a reached one. Earlier groups count as
        // fully reached and later groups as not reached. Within the current group, levels up to
        // mGameLevelID count as reached.
        if (UserModel.Instance.mGameGroupID < groupID)
        {
            this.mPoint.sprite = this.mPointSprites[0];
        }
        else
        {
            if (UserModel.Instance.mGameGroupID > groupID)
            {
                this.mPoint.sprite = this.mPointSprites[1];
            }
            else
            {
                if (UserModel.Instance.mGameLevelID >= levelId)
                {
                    this.mPoint.sprite = mPointSprites[1];
                }
                else
                {
                    this.mPoint.sprite = mPointSprites[0];
                }
            }
        }
        this.mPoint.SetNativeSize();

        // Both selection images stay hidden until ShowSelectFlag is called.
        this.mSelect0.gameObject.SetActive(false);
        this.mSelect1.gameObject.SetActive(false);
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        this.mCallBack?.Invoke(mGroupID, this.mLevelID);
    }

    public void ShowSelectFlag(int levelId)
    {
        this.mSelect0.gameObject.SetActive(levelId == mLevelID);
        this.mSelect1.gameObject.SetActive(levelId == mLevelID);
        // While the text name panel is visible, only mSelect1 shows for the selected level.
        if (this.mLevelName.transform.parent.gameObject.activeSelf)
        {
            this.mSelect0.gameObject.SetActive(false);
        }
    }
}
