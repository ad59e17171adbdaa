/*
 * Shows the one attack visual picked by the 1-based AttackIndex parameter and closes itself
 * through DialogManager when Close is called.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
public class CockNormalAttackDialog : BaseDialog
{
    public GameObject[] mAttacks;
    private void Start()
    {
        int attackIndex = (int)GetParameter("AttackIndex");
        Init(attackIndex);
    }

    void Init(int attackIndex)
    {
        // For example, AttackIndex 1 activates mAttacks[0]; 0 or a value past the array length
        // hides every entry.
        int index = attackIndex - 1;
        for (int i = 0; i < mAttacks.Length; i++)
        {
            mAttacks[i].SetActive(i == index);
        }
    }

    public void Close()
    {
        DialogManager.Instance.DestroyDialog(this);
    }
}
