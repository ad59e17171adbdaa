/*
 * Shows a floating damage number for a unit. It instantiates the damage prefab under this object
 * and places it above and beside the unit in screen space. It writes the damage as a negative
 * number, marks crits, plays a side-specific animation and destroys the number after 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IXNOVIA.Combat
{
    public class CustomShowBattleInfo : ShowBattleInfo
    {
        public GameObject mDamagePrefab;
        
        private void Start()
        {
            
        }

        protected override void _showDamage(UnitEntity unitEntity, int damage, bool crit)
        {
            var go = Instantiate(mDamagePrefab);
            go.transform.SetParent(transform);
            var pos = unitEntity.mPosition;
            pos.y += 2.0f;
            // The number is offset 2 up and 1 along x, −1 for SelfTeam and +1 otherwise; e.g. a
            // SelfTeam unit at (3, 0) shows at (2, 2).
            pos.x += unitEntity.mGroupType == GroupType.SelfTeam ? -1 * 1.0f : 1 * 1.0f;
            var screenPos = Camera.main.WorldToScreenPoint(pos);
            var trans = transform.InverseTransformPoint(screenPos);
            go.transform.localPosition = trans;
            go.transform.localScale = Vector3.one;
            var text = go.GetComponentInChildren<Text>();
            // Damage 12 is shown as "-12".
            text.text = (-damage).ToString();
            if (crit)
            {
                go.transform.Find("Animation/Crit").gameObject.SetActive(true);
                text.color = new Color(1f, 0.25f, 0.21f);
            }
            
            var animator = go.GetComponentInChildren<Animator>();
            animator.Play(unitEntity.mGroupType == GroupType.SelfTeam ? "ShowDamageLeft" : "ShowDamageRight", 0, 0f);

            StartSchedulerOnce(() =>
            {
                Destroy(go);
            }, 2.0f);
        }
    }
}
