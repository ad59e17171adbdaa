/*
 * Configuration for a collider: the buff it applies, the effects for the collider and for hit
 * units, and the enter and exit events, both tagged as skill release.
 */
namespace IXNOVIA.Combat
{
    /// <summary>
    /// 碰撞配置
    /// </summary>
    public class ColliderConfig
    {
        /// <summary>
        /// 碰撞器施加的buff
        /// </summary>
        public BuffDataObject mBuffData;

        public EffectConfig mColliderEffect = new EffectConfig();

        public EffectConfig mAttackedUnitEffect = new EffectConfig();


        public EventData mEventDataEnter = new EventData(ActionExcutionReason.SkillRelease);

        public EventData mEventDataExit = new EventData(ActionExcutionReason.SkillRelease);
    }
}
