/*
 * Plays a two-stage egg reveal. InitItem sets the egg sprite and the circle's quality colour, then
 * starts the catch animation. When that animation completes, the OpenEggAnim child starts with the
 * stored quality. When the child finishes, this object deactivates itself and then invokes the
 * caller's callback, so the caller hears back only after both stages.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatchEggAnim : MonoBehaviour
{
    public Image mEggIcon;
    public Image mCricle;
    public Image mLine1;
    public Image mLine2;
    public Sprite[] mLineSprites;

    private AnimatorHelper mCatchAnimatorHelper;
    public OpenEggAnim mOpenEggAnim;

    /// <summary>
    /// Kept from InitItem so that PlayOpenEgg, which runs later as an animation callback, can pass
    /// it on.
    /// </summary>
    private int mQuality = 0;
    private System.Action mCallBack = null;

    void Start()
    {
    }

    public void InitItem(int eggID, int quality, System.Action callBack)
    {
        mQuality = quality;
        mCallBack = callBack;

        UnityHelper.UpdateSprite(string.Format("EggIcon/egg_{0}", eggID), mEggIcon);
        mEggIcon.SetNativeSize();

        mCricle.color = GameFunction.GetColorByQuality(quality);

        mOpenEggAnim.gameObject.SetActive(false);

        PlayCatchEgg();
    }

    private void PlayCatchEgg()
    {
        Animator animator = this.gameObject.GetComponent<Animator>();
        if (null != animator)
        {
            mCatchAnimatorHelper = animator.gameObject.AddComponent<AnimatorHelper>();
        }

        mEggIcon.gameObject.SetActive(true);
        mCricle.gameObject.SetActive(true);

        mCatchAnimatorHelper.Play("CatchEgg", PlayOpenEgg);
        AudioManager.Instance.PlaySound("Sound/eggBroken", true, 1);
    }

    private void PlayOpenEgg()
    {
        // Invoke finds the method by name, so renaming HideEggIcon breaks this delay; the circle
        // hides at once while the egg stays for 0.5s.
        Invoke("HideEggIcon", 0.5f);
        mCricle.gameObject.SetActive(false);
        mOpenEggAnim.gameObject.SetActive(true);
        mOpenEggAnim.InitItem(mQuality, () =>
        {
            gameObject.SetActive(false);
            mCallBack?.Invoke();
        });
    }

    private void HideEggIcon()
    {
        mEggIcon.gameObject.SetActive(false);
    }
}
