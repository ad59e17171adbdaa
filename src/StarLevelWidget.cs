/*
 * Shows the first starLevel star images and hides the rest; 3 with five stars shows three.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarLevelWidget : MonoBehaviour
{
    public Image[] mStars;

    void Start()
    {
    }

    public void InitItem(int starLevel)
    {
        for (int i = 0; i < mStars.Length; i++)
        {
            mStars[i].gameObject.SetActive(i < starLevel);
        }
    }
}
