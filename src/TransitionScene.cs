/*
 * Full-screen fade mask. ShowMask makes the image fully opaque at once, and DoFadeOut does the
 * same then fades it to transparent over half a second with DOTween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 转场Scene
/// </summary>
public class TransitionScene : MonoBehaviour
{
    public Image mImage;             //渐变色图片
    public static TransitionScene Instance;    //单例

    void Awake()
    {
        Instance = this;
    }

    public void ShowMask()
    {
        Color tempColor = mImage.color;
        tempColor.a = 1;
        mImage.color = tempColor;
    }

    public void DoFadeOut()
    {
        ShowMask();
        mImage.DOFade(0f, 0.5f);
    }
}
