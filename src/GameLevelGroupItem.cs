/*
 * One chapter marker on the chapter map. It shows the chapter name, a house icon that is locked
 * for chapters beyond the user's current group, and point and name backgrounds by progress. On
 * click it passes its group id to the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLevelGroupItem : MonoBehaviour
{
    public Image mLevelIcon;
    public Text mLevelName;
    public Image mPoint;
    public Sprite[] mPointSprites;
    public Image mNameBg;
    public Sprite[] mNameSprites;

    private float radian;
    private int mGroupID;
    private System.Action<int> mCallBack;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitItem(int groupID, System.Action<int> callBack = null)
    {
        this.mGroupID = groupID;
        this.mCallBack = callBack;
        Static_Chapter_t chapterItem = StaticDataInterface.Chapter.GetChapter(groupID);
        if (chapterItem == null)
        {
            return;
        }
        this.mLevelName.text = chapterItem.ChapterName;
        // The current group and earlier ones get the unlocked icon and mPointSprites[0]: with
        // current group 3, groups 1 to 3 do.
        if (UserModel.Instance.mGameGroupID >= groupID)
        {
            UnityHelper.UpdateSprite(string.Format("MapGroupIcon/pic_house_{0}", chapterItem.CityID), this.mLevelIcon);
            this.mPoint.sprite = this.mPointSprites[0];
        }
        else
        {
            UnityHelper.UpdateSprite(string.Format("MapGroupIcon/pic_house_{0}_lock", chapterItem.CityID), this.mLevelIcon);
            this.mPoint.sprite = this.mPointSprites[1];
        }
        this.mLevelIcon.SetNativeSize();

        this.mPoint.SetNativeSize();
        // This comparison is strict, so only groups before the current one get mNameSprites[0].
        // The current group shares mNameSprites[1] with locked groups.
        this.mNameBg.sprite = mNameSprites[UserModel.Instance.mGameGroupID > groupID ? 0 : 1];
        this.mNameBg.SetNativeSize();
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        // When InitItem got no callback, a click only plays the sound.
        this.mCallBack?.Invoke(this.mGroupID);
    }
}
