/*
 * Plays reward fly-in effects. Each Show*Get call turns the amount into a small tiered number of
 * icon copies, plays a sound, and starts one coroutine per copy. Each copy is cloned from a
 * template image and scattered around the start point. It pauses, then moves at a fixed speed to
 * the target and is destroyed on arrival. The static Instance is set in Start.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowRewardComponent : MonoBehaviour
{
    public static ShowRewardComponent Instance;
    public Image mGoldImage;
    public Image mDiamondImage;
    public Image mPlayerExpImage;
    public Image mCockExpImage;

    public GameObject mGoldDefaultEndPosition;
    public GameObject mDiamondDefaultEndPosition;
    public GameObject mPlayerExpDefaultEndPosition;

    void Start()
    {
        Instance = this;
    }

    public void ShowGet(GameObject gameObject, Vector3 endPosition, long count, Vector3 startPosition) {
        for (int i = 0; i < count; i++)
        {
            // Scatters each copy by up to 100 units in x and y. Its z comes from the gold image
            // whichever template is passed.
            Vector3 pos = startPosition + new Vector3(UnityHelper.RandomRange(-100, 100), UnityHelper.RandomRange(-100, 100), mGoldImage.transform.position.z);
            StartCoroutine(CreateOne(gameObject, i, pos, endPosition));
        }
    }
    public void ShowGet(GameObject gameObject, Vector3 endPosition, long count) {
        // Without a given start position, copies spread around the template's own position.
        ShowGet(gameObject, endPosition, count, gameObject.transform.position);
    }

    public void ShowGoldGet(long count)
    {
        long num = GetShowCount(count);
        ShowGet(mGoldImage.gameObject, mGoldDefaultEndPosition.transform.position, num);
        AudioManager.Instance.PlaySound("Sound/GetGold");
    }

    public void ShowDiamondGet(long count)
    {
        long num = GetShowCount(count);
        ShowGet(mDiamondImage.gameObject, mDiamondDefaultEndPosition.transform.position, num);
        AudioManager.Instance.PlaySound("Sound/GetGold");
    }

    public void ShowPlayerExpGet(long count)
    {
        long num = GetShowCount(count);
        ShowGet(mPlayerExpImage.gameObject, mPlayerExpDefaultEndPosition.transform.position,num);
        AudioManager.Instance.PlaySound("Sound/GetGold");
    }
    public void ShowCockExpGet(long count, Vector3 endPosition)
    {
        long num = GetShowCount(count);
        ShowGet(mCockExpImage.gameObject, endPosition, num);
        AudioManager.Instance.PlaySound("Sound/GetGold");
    }

    /// <summary>
    /// The amount picks a tier, not a number of icons: 50 gives 4 copies, 300 gives 7, 1500 gives
    /// 10, and 2000 or more gives 15.
    /// </summary>
    private long GetShowCount(long count)
    {
        long num = 0;
        if (count < 100)
            num = 4;
        else if (count < 500)
            num = 7;
        else if (count < 2000)
            num = 10;
        else
            num = 15;
        return num;
    }

    IEnumerator CreateOne(GameObject gameObject, int index, Vector3 startPosition, Vector3 endPosition)
    {
        //开始延迟
        yield return new WaitForSeconds(0.03f * index);
        //实例化对象
        GameObject obj = Instantiate(gameObject);
        // The copy gets the template's parent, so it lands in the same UI hierarchy.
        obj.transform.SetParent(gameObject.transform.parent);
        obj.SetActive(true);
        obj.transform.position = startPosition;
        obj.transform.localScale = Vector3.one;
        //移动速度
        float moveSpeed = 2000;
        // Copies hold at their scattered spot for half a second before they fly.
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            //计算每一帧的飞行方向
            Vector3 direction = (endPosition - obj.transform.position);
            // Arrival is judged on x and y only, and any depth difference is ignored.
            direction.z = 0;
            if (direction.magnitude < 1)
            {
                //对象如果到达目标位置一定范围内，就销毁预设体
                Destroy(obj);
                break;
            }
            else if (direction.magnitude > moveSpeed * Time.deltaTime)
            {
                //对象飞向目标方向
                obj.transform.position += (direction.normalized * moveSpeed * Time.deltaTime);
            }
            else
            {
                // Snaps to the target when this frame's step would overshoot. The next pass then
                // sees a distance under 1 and destroys the copy.
                obj.transform.position = endPosition;
            }
            // Waits about one frame before the next step.
            yield return new WaitForSeconds(0);
        }
    }
}
