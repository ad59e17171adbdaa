/*
 * Shows toast messages. AddTip clones a template, sets the text of its TextTip child, places it at
 * y 200 and adds it to a list. Update moves every listed toast up 350 units per second and
 * destroys it once it is 500 units above the template's y. When a new toast overlaps the previous
 * one, all the older toasts are pushed up to make room. Access is through a static instance set in
 * Awake.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * @description Toast弹窗功能
 */
public class TipComponent : MonoBehaviour
{
    //--------------------------------------------------------------------//
    private List<GameObject> mTipPrefabObjects = new List<GameObject>();
    /// <summary>
    /// Template for every toast. Its y is the baseline for removal and its height sets the spacing
    /// between toasts.
    /// </summary>
    public GameObject mTipPrefab;
    //--------------------------------------------------------------------//
    private static TipComponent gManager;

    public static TipComponent GetInstance()
    {
        return gManager;
    }

    void Awake()
    {
        gManager = this;
    }

    //---------Update-------------------------------------------------------//
    void Update()
    {
        // Backwards, so removing a tip does not skip the one after it.
        for (int i = mTipPrefabObjects.Count - 1; i >= 0; i--)
        {
            GameObject tipObj = mTipPrefabObjects[i];
            Vector3 ipos = tipObj.transform.localPosition;
            tipObj.transform.localPosition = new Vector3(ipos.x, ipos.y + Time.deltaTime * 350.0f, ipos.z);
            float parentY = mTipPrefab.transform.localPosition.y;
            if (tipObj.transform.localPosition.y >= parentY + 500.0f)
            {
                Destroy(tipObj);
                mTipPrefabObjects.Remove(tipObj);
            }
        }
    }

    /// <summary>
    /// 在屏幕上显示一条提示
    /// </summary>
    /// <param name="content"></param>
    public void AddTip(string content)
    {
        GameObject tipObj = Instantiate(mTipPrefab);
        tipObj.transform.SetParent(this.transform);
        tipObj.transform.localScale = Vector3.one;
        tipObj.transform.localPosition = new Vector3(0f, 200f, 0f);
        // The template must have a child named TextTip that carries a Text component.
        tipObj.transform.Find("TextTip").GetComponent<Text>().text = content;
        tipObj.SetActive(true);
        mTipPrefabObjects.Add(tipObj);
        SetTipOffPosition();
    }

    /// <summary>
    /// 调整tip的位置
    /// </summary>
    private void SetTipOffPosition()
    {
        // A single toast has no neighbour to overlap.
        if (mTipPrefabObjects.Count <= 1)
        {
            return;
        }
        float prefabHeight = (mTipPrefab.transform as RectTransform).rect.height;
        GameObject tip1 = mTipPrefabObjects[mTipPrefabObjects.Count - 1];
        GameObject tip2 = mTipPrefabObjects[mTipPrefabObjects.Count - 2];
        if (tip2.transform.localPosition.y - tip1.transform.localPosition.y < prefabHeight)
        {
            // The shortfall in spacing. For example, height 80 with a 30 gap gives a push of 50,
            // applied to every toast except the newest so the stack moves together.
            float orOffPosition = prefabHeight - tip2.transform.localPosition.y + tip1.transform.localPosition.y;
            for (int i = 0; i < mTipPrefabObjects.Count - 1; ++i)
            {
                GameObject temp = mTipPrefabObjects[i];
                float newY = temp.transform.localPosition.y;
                temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, newY + orOffPosition, temp.transform.localPosition.z);
            }
        }
    }
}
