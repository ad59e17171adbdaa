/*
 * Shows the sprite picked by a child index on an image, and hides the whole object when the index
 * is outside the sprite array.
 */
using UnityEngine;
using UnityEngine.UI;

public class CockChildItem : MonoBehaviour
{
    public Image mChildIndex;
    public Sprite[] mChildIndxSprites;

    void Start()
    {
		
	}
	
	void Update () {
		
	}

    public void InitItem(int childIndex)
    {
        if (childIndex < 0 || childIndex >= mChildIndxSprites.Length)
        {
            gameObject.SetActive(false);
            return;
        }

        mChildIndex.sprite = mChildIndxSprites[childIndex];
        gameObject.SetActive(true);
    }
}
