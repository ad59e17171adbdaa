/*
 * Shows the name and description of the skill whose ID arrives as the skillID parameter, looked up
 * in static skill data; a click closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
public class CockSkillTipDialog : BaseDialog
{
    public Text mSkillName;
    public Text mDescription;
    private void Start()
    {
        string skillID = (string)GetParameter("skillID");
        Static_Skill_t staticSkill = StaticDataInterface.Skill.GetSkill(skillID);
        // An unknown skill ID leaves both text fields as they are in the prefab.
        if (staticSkill == null)
        {
            return;
        }
        mSkillName.text = staticSkill.Name;
        mDescription.text = staticSkill.Description;
    }

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
