using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 投弹弹道公式
    /// </summary>
    public class BulletConfig : ToggleClass
    {
        /// <summary>
        /// 子弹资源
        /// </summary>
        public GameObject mBulletRes;

        /// <summary>
        /// 子弹曲度
        /// </summary>
        public float mBulletCurvature =0f;

        /// <summary>
        /// 大小
        /// </summary>
        public float mScale = 1f;

        /// <summary>
        /// 子弹速度
        /// </summary>
        public float mBulletSpeed = 4;

        /// <summary>
        /// 子弹是否自动追踪
        /// </summary>
        public bool mBulletAutoAim = true;
    }
}
