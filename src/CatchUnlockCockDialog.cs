/*
 * Lists one UnlockCockItem for each egg in the static egg table under the scroll root, and closes
 * itself on the "close" button.
 */
using UnityEngine;

public class CatchUnlockCockDialog : BaseDialog
{
    public Transform mScrollRoot;
    public GameObject mCockItem;

    // Use this for initialization
    void Start () {
        foreach(var kp in StaticDataInterface.Egg.GetAllData())
        {
            GameObject itemObj = Instantiate(mCockItem);
            itemObj.transform.SetParent(this.mScrollRoot);
            // SetParent keeps the world scale, so the local scale is reset to one to match the
            // prefab under the scroll content.
            itemObj.transform.localScale = Vector3.one;

            itemObj.GetComponent<UnlockCockItem>().InitItem(kp.Key);
        }
	}

	public void ButtonClick(string parameter)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (parameter)
        {
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
        }
    }
}
