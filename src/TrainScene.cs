/*
 * Controls the training scene. It fades in on Start, spawns one TrainCockItem per cock from a
 * prefab under mCockRoot, and keeps the live items in mTrainCockItems so they can be found and
 * removed by cock UID. The four border transforms supply the wandering rectangle in world
 * coordinates.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class TrainScene : MonoBehaviour
{
    public Transform mCockRoot;
    public GameObject mTrainCockItem;
    public Transform mLeftBorder;
    public Transform mRightBorder;
    public Transform mTopBorder;
    public Transform mBottomBorder;
    public List<TrainCockItem> mTrainCockItems = new List<TrainCockItem>();

    void Start()
    {
        TransitionScene.Instance.DoFadeOut();
    }

    void Update()
    {

    }

    public TrainCockItem AddTrainCock(long cockUID)
    {
        // Unknown cocks get no item, and the caller receives null.
        if (!UserModel.Instance.mCocks.ContainsKey(cockUID))
        {
            return null;
        }

        var item = UnityEngine.Object.Instantiate(mTrainCockItem);
        item.transform.SetParent(mCockRoot);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        var itemComp = item.GetComponent<TrainCockItem>();
        // Passes the left and right x, then the top and bottom y, in the order InitCockItem
        // expects its borders.
        itemComp.InitCockItem(cockUID, mLeftBorder.position.x, mRightBorder.position.x, mTopBorder.position.y, mBottomBorder.position.y);
        mTrainCockItems.Add(itemComp);

        return itemComp;
    }

    public void RemovetrainCock(long cockUID)
    {
        for (int i = 0; i < mTrainCockItems.Count; i++)
        {
            if (mTrainCockItems[i].GetTrainCockUID() == cockUID)
            {
                UnityEngine.Object.Destroy(mTrainCockItems[i].gameObject);
                // Only the first item with this UID is removed. The break stops the loop right
                // after RemoveAt shifts the list.
                mTrainCockItems.RemoveAt(i);
                break;
            }
        }
    }
}
