/*
 * Inspector settings for spawning one effect: prefab, attach point or layer order, scale,
 * auto-destroy delay and facing.
 */
using UnityEngine;
namespace IXNOVIA.Combat
{
    public class EffectConfig : ToggleClass
    {
        public GameObject EffectRes;
        public bool IsAttachUnit = false;
        public ViewPointType ViewPointType;
        public LayerOrder LayerOrder;
        /// <summary>
        /// 特效缩放，用于加粗特效或者尺寸不合
        /// </summary>
        public float Scale = 1;
        public bool IsAutoDestory = true;
        /// <summary>
        /// Delay passed to StartSchedulerOnce by EffectEntity when IsAutoDestory is set.
        /// </summary>
        public float AutoDestoryTime = 2;
        public DirectionFinder EffectDirection = new DirectionFinder(ActionExcutionReason.SkillRelease);
    }
}
