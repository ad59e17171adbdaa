/*
 * Shows an integer as sprite digits with a damage animation and a colour tint, and is used for the
 * HP-loss percentage. Digits fill mNumbers from index 0 with the ones digit, so 75 puts 5 in
 * mNumbers[0] and 7 in mNumbers[1]. Digits beyond the array are dropped.
 */
using UnityEngine;

public class FallNumCtrl : MonoBehaviour
{
    public SpriteRenderer[] mNumbers;
    public Sprite[] mNumberSprites;

    public SpriteRenderer mBaiFenHao;

    public Animator mAnimator;

    /// <summary>
    /// Starts at int.MinValue so the first InitNumber always runs; repeating the same number skips
    /// even the damage animation.
    /// </summary>
    private int mCurNumber = int.MinValue;

    void Start()
    {

    }

    void Update()
    {

    }

    void UpdateColor(int number)
    {
        var color = Color.white;
        if (number > 50)
        {
            // Above 50, green and blue fall to (100 − n) / 100, e.g. 75 gives 0.25, tinting the
            // digits toward red. At 50 or below the colour stays white.
            color.g = (100 - number) * 1.0f / 100;
            if(color.g < 0)
            {
                color.g =  0;
            }
            color.b = color.g;
        }

        for (int i = 0; i < mNumbers.Length; i++)
        {
            mNumbers[i].color = color;
        }
        mBaiFenHao.color = color;
    }

    public void InitNumber(int number, bool crit)
    {
        if (mCurNumber == number)
        {
            return;
        }
        mAnimator.SetTrigger(crit ? "CritDamage" : "NormalDamage");
        mCurNumber = number;
        if (mNumbers.Length == 0)
        {
            return;
        }
        for (int i = 0; i < mNumbers.Length; i++)
        {
            mNumbers[i].gameObject.SetActive(false);
        }
        if (number == 0)
        {
            mNumbers[0].sprite = mNumberSprites[0];
            mNumbers[0].gameObject.SetActive(true);
            
            return;
        }
        mBaiFenHao.gameObject.SetActive(true);
        var fallNum = number;
        int i0 = 0;
        while (fallNum > 0)
        {
            if (i0 >= mNumbers.Length)
            {
                break;
            }
            mNumbers[i0].sprite = mNumberSprites[fallNum % 10];
            mNumbers[i0].gameObject.SetActive(true);
            fallNum /= 10;

            i0++;
        }

        UpdateColor(number);
    }
}
