/*
 * Unity-side view for an animated model. It finds the model's Animator and AnimationConfig and
 * uses them for collision radius, attach points, animation playback and timing, with fixed values
 * when no config is found. Playback speed is always multiplied by the battle's time scale.
 */
using UnityEngine;
namespace IXNOVIA.Combat
{
    public class GameUnitView : UnitViewBase
    {
        private Animator mAnimator;
        private AnimationConfig mAnimationConfig;
        public override void InitUnit()
        {
            // base.InitUnit creates and registers the entity and fires its hooks before the
            // lookups below, so those hooks see only the references UpdateMode cached.
            base.InitUnit();
            mAnimator = mModelRoot.transform.GetComponentInChildren<Animator>();
            // Searches this object and its children, while UpdateMode searches only under the
            // model root.
            mAnimationConfig = GetComponentInChildren<AnimationConfig>();
            var navmeshAgent = GetNavMeshAgent();
            if (navmeshAgent != null)
            {
                // The agent and the capsule get the same radius, e.g. mModeRadius 0.5 on a model
                // scaled 2 gives 1.
                navmeshAgent.radius = GetRaduis();
            }
            var capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
            if (capsuleCollider != null)
            {
                capsuleCollider.radius = GetRaduis();
            }
        }
        public override float GetRaduis()
        {
            // With no config the radius is a fixed 1, whatever the model scale.
            if (mAnimationConfig == null)
            {
                return 1F;
            }
            return mAnimationConfig.mModeRadius * mUnitData.UnitModeScale;
        }
        public override GameObject GetPointGameObject(ViewPointType viewPointType)
        {
            if (mAnimationConfig == null)
            {
                return gameObject;
            }
            return mAnimationConfig.GetModelPoint(viewPointType);
        }
        public override void UpdateMode(GameObject unitMode, float unitModeScale)
        {
            base.UpdateMode(unitMode, unitModeScale);
            // References to the new model are cached only in play mode.
            if (Application.isPlaying)
            {
                mAnimator = mModelRoot.transform.GetComponentInChildren<Animator>();
                mAnimationConfig = mModelRoot.GetComponentInChildren<AnimationConfig>();
            }
        }
        public override void OnHited()
        {
        }
        public override void OnDead()
        {
            PlayAnimation(AnimationType.Dead);
            // Collider and navigation agent are switched off at once while the model stays in
            // place to play the Dead animation.
            OnDelete();
        }
        public override void OnDelete()
        {
            var navmeshAgent = GetNavMeshAgent();
            if (navmeshAgent != null)
            {
                navmeshAgent.enabled = false;
            }
            var capsuleCollider = GetComponent<CapsuleCollider>();
            if (capsuleCollider != null)
            {
                capsuleCollider.enabled = false;
            }
        }
        public override void SetVisiable(bool isShow)
        {
            // Only the model root is hidden; the collider and agent on this object stay active.
            mModelRoot.SetActive(isShow);
        }
        public override void PlayAnimation(AnimationType animationType, float speed = 1)
        {
            // Needs the animator; without a config the type is played unconverted. The animator
            // state name must equal the enum name.
            if (mAnimationConfig != null)
            {
                animationType = mAnimationConfig.ConvertAnimationType(animationType);
            }
            // E.g. speed 1.5 at time scale 2 plays at 3; layer 0 is always used.
            mAnimator.speed = speed * BattleContext.Instance.mTimeScale;
            mAnimator.Play(animationType.ToString(), 0);
        }
        public override void SetAnimationSpeed(float speed)
        {
            speed *= BattleContext.Instance.mTimeScale;
            mAnimator.speed = speed;
        }
        public override float GetAnimTotalTime(AnimationType animationType)
        {
            // These getters return 0 without a config, even for total time, whereas a config
            // lacking the entry reports a total of 1.
            if (mAnimationConfig == null)
            {
                return 0F;
            }
            return mAnimationConfig.GetAnimTotalTime(animationType);
        }
        public override float GetAnimKeyPointTime(AnimationType animationType)
        {
            if (mAnimationConfig == null)
            {
                return 0F;
            }
            return mAnimationConfig.GetAnimKeyPointTime(animationType);
        }
        public override float GetAnimKeyPointLeftTime(AnimationType animationType)
        {
            if (mAnimationConfig == null)
            {
                return 0F;
            }
            return mAnimationConfig.GetAnimKeyPointLeftTime(animationType);
        }
    }
}
