using UnityEngine;
using UnityEngine.UI;

public class SampleCockItem : MonoBehaviour
{
    public Image mSelectFrame;
    public Image mCockBg;
    public Image mCockIcon;
    public Text mCockName;
    public Image mCockQuality;

    private int mCockID;
    private int mSelectID;
    private System.Action<int> mCallBack;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Stores the ID and callback before the data lookup, so a click still reports the ID even if
    /// no static data exists for it.
    /// </summary>
    public void InitItem(int cockID, int index, System.Action<int> callBack = null)
    {
        mCockID = cockID;

        mCallBack = callBack;

        Static_Cock_t cockData = StaticDataInterface.Cocks.GetCock(cockID);
        if (cockData == null)
        {
            return;
        }

        GameFunction.SetCockInfo(cockID, mCockBg, mCockIcon, mCockName, mCockQuality);
        // Creatures not yet collected are drawn as a faded silhouette with a hidden name and never
        // show the selection frame; a collected one shows it when it is the last one selected.
        if (UserModel.Instance.mSampleCocks.ContainsKey(cockID))
        {
            mCockIcon.color = new Color(1, 1, 1, 1);
            mSelectFrame.gameObject.SetActive(mCockID == mSelectID);
        }
        else
        {
            mCockName.text = "? ? ?";
            // Alpha 80 of 255, about 31% opacity.
            mCockIcon.color = new Color32(255, 255, 255, 80);
            mCockBg.SetNativeSize();
            mSelectFrame.gameObject.SetActive(false);
        }
    }

    public bool ShowSelect(int id)
    {
        mSelectID = id;
        mSelectFrame.gameObject.SetActive(mCockID == id);

        return mCockID == id;
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();

        if (mCallBack != null)
        {
            mCallBack(mCockID);
        }
    }
}
