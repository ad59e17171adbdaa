/*
 * Reusable list row. Init stores an id, shows it as the label and keeps a callback that OnClick
 * calls with that id; before Init, a click does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestSkillItem : MonoBehaviour
{
    public Text mText;

    [HideInInspector]
    public string mSkillId;

    System.Action<string> mCB;
    
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Init (string skillId, System.Action<string> cb)
    {
        mCB = cb;

        mSkillId = skillId;

        mText.text = skillId;
    }

    public void OnClick ()
    {
        mCB?.Invoke(mSkillId);
    }
}
