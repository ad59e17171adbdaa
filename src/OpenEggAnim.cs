/*
 * Plays the egg-opening animation with light sprites matched to a quality, then hands completion
 * on to the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenEggAnim : MonoBehaviour
{
    public Image mLight1;
    public Sprite[] mLight1Sprites;

    public Image mLight2;
    public Sprite[] mLight2Sprites;

    private AnimatorHelper mAnimatorHelper;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitItem(int quality, System.Action callBack)
    {
        // The same index selects from both sprite arrays, so mLight1Sprites and mLight2Sprites
        // need an entry for every index GetCockQualitySpriteIndex can return.
        int qualityIndex = GameFunction.GetCockQualitySpriteIndex(quality);

        mLight1.sprite = mLight1Sprites[qualityIndex];
        mLight1.SetNativeSize();

        mLight2.sprite = mLight2Sprites[qualityIndex];
        mLight2.SetNativeSize();

        Animator animator = this.gameObject.GetComponent<Animator>();
        if (null != animator)
        {
            mAnimatorHelper = animator.gameObject.AddComponent<AnimatorHelper>();
        }

        AudioManager.Instance.PlaySound("Sound/CatchCock", true, 1);
        mAnimatorHelper.Play("OpenCatch", () =>
        {
            callBack?.Invoke();
        });
    }
}
