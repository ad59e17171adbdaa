/*
 * Each frame, offers every configured guide item to GuideManager and adds those it accepts.
 * UpdateGuideData reloads the static guide table first and then notifies each item.
 */
using System.Collections.Generic;
using UnityEngine;
public class GuideCtrl : CustomBehaviour
{
    public List<GuideItem> mGuideList;

    public void UpdateGuideData()
    {
        StaticGuide.ReloadData();
        foreach (var item in mGuideList)
        {
            item.OnGroupChanged();
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    protected override void Update()
    {

        base.Update();
        foreach (var item in mGuideList)
        {
            CheckGuide(item);
        }
    }

    void CheckGuide(GuideItem guideItem)
    {
        // Nothing happens until GuideManager exists and accepts the item.
        if (GuideManager.Instance == null || !GuideManager.Instance.CheckGuide(guideItem)) return;
        // A started guide whose Index isn't 1 is added after 0.05 s, and it is checked again then
        // in case the conditions changed during the delay.
        if (guideItem.mGuideData.IsBegin && guideItem.mGuideData.Index != 1)
        {
            StartSchedulerOnce(() =>
            {
                if (!GuideManager.Instance.CheckGuide(guideItem)) return;
                GuideManager.Instance.AddGuide(guideItem);
            }, 0.05f);
            return;
        }

        GuideManager.Instance.AddGuide(guideItem);
    }
}
