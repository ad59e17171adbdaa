/*
 * Holds per-model animation settings for a unit: the model radius, named attach points and timing
 * entries for each animation type. Callers may pass one of the placeholders DefaultAttack or
 * DefaultRelease. Each timing lookup first maps it through ConvertAnimationType to this model's
 * configured attack or release type, then searches the timing list. Missing entries never throw:
 * attach points fall back to this object, and timings fall back to fixed defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace IXNOVIA.Combat
{
    /// <summary>
    /// Combat 挂角色游戏对象上，配置动作
    /// </summary>
    public class AnimationConfig : MonoBehaviour
    {
        [Serializable]
        public class ModelPoint
        {
            public ViewPointType mViewPointType;
            public GameObject mGameObject;
        }
        [Serializable]
        public class AnimationTime
        {
            public AnimationType mAnimationType;
            //动作总时间
            public float mTotalTime;
            //动作关键点时间
            public float mKeyPointTime;
            /// <summary>
            /// Time left after the key point, e.g. total 1.2 and key point 0.4 give 0.8; nothing
            /// clamps it, so a key point past the total gives a negative value.
            /// </summary>
            public float mKeyPointLeftTime
            {
                get { return mTotalTime - mKeyPointTime; }
            }
        }
        /// <summary>
        /// 模型半径  可能不准
        /// </summary>
        [Range(0.01F, 10F)]
        public float mModeRadius = 0.5F;
        /// <summary>
        /// 默认攻击类型
        /// </summary>
        public AnimationType mDefaultAttack = AnimationType.Attack;
        /// <summary>
        /// 默认释放类型
        /// </summary>
        public AnimationType mDefaultRelease = AnimationType.Release;
        /// <summary>
        /// Both lists are filled in the Inspector and searched with List.Find by the lookups below.
        /// </summary>
        public List<ModelPoint> mModelPoints;
        public List<AnimationTime> mAnimationTimes;
        /// <summary>
        /// 获取模型节点
        /// </summary>
        /// <param name="viewPointType"></param>
        /// <returns></returns>
        public GameObject GetModelPoint(ViewPointType viewPointType)
        {
            // List.Find returns the first entry with the matching type, so any later duplicate for
            // the same point is ignored.
            ModelPoint result = mModelPoints.Find((e) => e.mViewPointType == viewPointType);
            if (result == null)
            {
                return gameObject;
            }
            return result.mGameObject;
        }
        /// <summary>
        /// 获取动作时间配置
        /// </summary>
        /// <param name="animationType"></param>
        /// <returns></returns>
        private AnimationTime GetAnimationTimeConfig(AnimationType animationType)
        {
            // Returns null when no entry matches; each public getter turns that into its own
            // default.
            return mAnimationTimes.Find((e) => e.mAnimationType == animationType);
        }
        public AnimationType ConvertAnimationType(AnimationType animationType)
        {
            // Only the two placeholder types are rewritten; every other type passes through
            // unchanged.
            if (animationType == AnimationType.DefaultAttack)
            {
                animationType = mDefaultAttack;
            }
            else if (animationType == AnimationType.DefaultRelease)
            {
                animationType = mDefaultRelease;
            }
            return animationType;
        }
        /// <summary>
        /// 获取动作总时间
        /// </summary>
        /// <param name="animationType"></param>
        /// <returns></returns>
        public float GetAnimTotalTime(AnimationType animationType)
        {
            animationType = ConvertAnimationType(animationType);
            var config = GetAnimationTimeConfig(animationType);
            if (config == null)
            {
                // A missing entry reports a total of 1 second, while the key point and remaining
                // time getters below report 0.
                return 1F;
            }
            return config.mTotalTime;
        }
        /// <summary>
        /// 获取关键的时间 
        /// </summary>
        /// <param name="animationType"></param>
        /// <returns></returns>
        public float GetAnimKeyPointTime(AnimationType animationType)
        {
            animationType = ConvertAnimationType(animationType);
            var config = GetAnimationTimeConfig(animationType);
            if (config == null)
            {
                return 0F;
            }
            return config.mKeyPointTime;
        }
        /// <summary>
        /// 获取关键点剩余时间
        /// </summary>
        /// <param name="animationType"></param>
        /// <returns></returns>
        public float GetAnimKeyPointLeftTime(AnimationType animationType)
        {
            animationType = ConvertAnimationType(animationType);
            var config = GetAnimationTimeConfig(animationType);
            if (config == null)
            {
                return 0F;
            }
            return config.mKeyPointLeftTime;
        }
    }
}
