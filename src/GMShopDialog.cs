/*
 * A debug shop that lists every prop in the static props table as a clickable widget. Clicking one
 * grants a fixed amount through ApiHelper, then redraws every widget with the clicked prop marked
 * as selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class GMShopDialog : BaseDialog
{
    public GameObject mPropsItem;
    public Transform mScrollRoot;
    /// <summary>
    /// Kept so that every widget can be redrawn after any click.
    /// </summary>
    private List<PropsWidget> mPropsWidgets = new List<PropsWidget>();

    void Start()
    {
        foreach (var eit in StaticDataInterface.Props.GetAllProps())
        {
            GameObject widgetObj = GameObject.Instantiate(mPropsItem);
            widgetObj.transform.SetParent(this.mScrollRoot);
            widgetObj.transform.localScale = Vector3.one;

            var widget = widgetObj.GetComponent<PropsWidget>();
            widget.ShowMySelfNumber(eit.Key, 1, PropClickEvent);
            this.mPropsWidgets.Add(widget);
        }
    }

    private void PropClickEvent(int propsID)
    {
        // Diamond grants 1000, gold grants 10000, user experience grants 100, and any other prop
        // grants 10.
        if(propsID == Constant.Diamond_ID)
        {
            ApiHelper.UpdateDiamond(1000);
        }
        else if(propsID == Constant.Gold_ID)
        {
            ApiHelper.UpdateGold(10000);
        }
        else if (propsID == Constant.UserExp_ID)
        {
            ApiHelper.AddUserExp(100);
        }
        else
        {
            ApiHelper.UpdateProps(propsID, 10);
        }
        for (int i = 0; i < this.mPropsWidgets.Count; i++)
        {
            this.mPropsWidgets[i].ShowSelect(propsID);
            // Each widget is re-shown with its own prop id so that its shown count can follow the
            // grant; the click callback is passed again.
            this.mPropsWidgets[i].ShowMySelfNumber(this.mPropsWidgets[i].GetPropID(), 1, PropClickEvent);
        }
    }

    public void ButtonClick(string parameter)
    {
        switch (parameter)
        {
            case "close":
                DialogManager.Instance.DestroyDialog(this);
                break;
        }
    }
}
