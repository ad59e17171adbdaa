/*
 * Item config asset holding an icon, a battle model, a description, sell and strengthen prices,
 * required and unlock ranks, flat integer stats for HP, attack, crit, move speed and cooldown
 * speed, minimum and maximum attack range, and lists of skills and buffs.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;
namespace IXNOVIA.Combat
{




    [CreateAssetMenu(fileName = "Prop_Unknow", menuName = "战斗引擎/道具配置")]
    [ConfigType("Prop")]
    public class PropDataObject : CustomSerializedScriptableObject
    {

        public Sprite Icon;
        public GameObject BattleModel;

        [TextArea]
        public string Description = "道具描述未设置";
        public int SellPrice = 1;
        public int StrengthGold = 1;
        public int RequireRank = 1;
        public int UnLockRank = 1;

        public int HP = 100;
        public int Attack = 1;
        public int CritRate = 1;
        public int CritDamage = 1;

        public int MoveSpeed = 1;
        public int CoolDownSpeed = 1;

        public int MinAttackRange = 1;
        public int MaxAttackRange = 1;

        [Space(20)]
        public List<SkillDataObject> SkillList = new List<SkillDataObject>();
        [Space(20)]
        public List<BuffDataObject> BuffList = new List<BuffDataObject>();
    }
}
