/*
 * Shows a cock's model sprite from static config and, when asked, dims it to mark whether the
 * player owns that sample.
 */
using UnityEngine;
using UnityEngine.UI;

public class CockSampleWidget : MonoBehaviour
{
    public Image mCockIcon;

    void Start()
    {
    }

    void Update()
    {
    }

    public void InitItem(int cockID, bool isShowUnlock = false)
    {
        Static_Cock_t cockConfig = StaticDataInterface.Cocks.GetCock(cockID);
        if (null == cockConfig)
        {
            Debug.LogError(string.Format("找不到斗鸡id：{0}", cockID));
            return;
        }

        UnityHelper.UpdateSprite("Cocks/" + cockConfig.Model, mCockIcon);
        mCockIcon.SetNativeSize();

        // With isShowUnlock false the colour is left unchanged, so a reused widget keeps any
        // earlier dimming.
        if (isShowUnlock)
        {
            if (UserModel.Instance.mSampleCocks.ContainsKey(cockID))
            {
                mCockIcon.color = new Color32(255, 255, 255, 255);
            }
            else
            {
                mCockIcon.color = new Color32(0, 0, 0, 100);
            }
        }
    }
}
