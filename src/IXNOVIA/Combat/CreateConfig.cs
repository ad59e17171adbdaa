using ET;
using UnityEngine;

namespace IXNOVIA.Combat
{
    /// <summary>
    /// 投弹弹道公式
    /// </summary>
    public class CreateConfig
    {
        /// <summary>
        /// 发射角度偏移
        /// </summary>
        public float mOffsetAngel = 0f;
        /// <summary>
        /// 位置偏移
        /// </summary>
        public Vector3 mOffset = Vector3.zero;
        /// <summary>
        /// 延时创建时间
        /// </summary>
        public float mDelayTime = 0f;

    }
}
