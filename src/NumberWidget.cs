/*
 * Displays an integer with one sprite image per digit, choosing each sprite from mNumberSprites by
 * the digit's value.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberWidget : MonoBehaviour
{
    public Image[] mNumbers;
    public Sprite[] mNumberSprites;

    private int mNumber = 0;

    void Start()
    {
    }

    void Update()
    {
    }

    public void InitNumber(int number)
    {
        mNumber = number;

        if (mNumbers.Length == 0)
        {
            return;
        }

        // All digit images are hidden first, so digits left over from a longer previous number
        // disappear.
        for (int i = 0; i < mNumbers.Length; ++i)
        {
            mNumbers[i].gameObject.SetActive(false);
        }

        if (number == 0)
        {
            mNumbers[0].sprite = mNumberSprites[0];
            mNumbers[0].SetNativeSize();
            mNumbers[0].gameObject.SetActive(true);
            return;
        }

        int v = number;
        int index = 0;

        // Digits are filled least significant first: 507 puts 7 in mNumbers[0], 0 in [1] and 5 in
        // [2]. Digits beyond the image count are dropped, and a negative number shows nothing.
        while (v > 0)
        {
            if (index >= mNumbers.Length)
            {
                break;
            }

            mNumbers[index].sprite = mNumberSprites[v % 10];
            mNumbers[index].SetNativeSize();
            mNumbers[index].gameObject.SetActive(true);

            v = v / 10;
            ++index;
        }
    }

    public int GetNumber()
    {
        return mNumber;
    }
}
