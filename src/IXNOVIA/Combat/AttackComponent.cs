/*
 * Counts down a unit's attack cooldown each Update, faster with higher AttackSpeed, and lets
 * callers set it, reset it to the fixed total or clear it.
 */
namespace IXNOVIA.Combat
{


    public class AttackComponent : Component
    {
        public UnitEntity mOwnerUnit => Entity as UnitEntity;


        public float mAttackIntervalTime { get; set; }

        public override void Update(float dt)
        {
            base.Update(dt);
            if (mAttackIntervalTime > 0)
            {
                // AttackSpeed works as a percentage bonus: 50 gives a rate of 1.5, so a dt of 0.02
                // removes 0.03.
                float attackSpeedRate = mOwnerUnit.mAttributeComponent[AttributeType.AttackSpeed] / 100f + 1f;
                mAttackIntervalTime -= dt * attackSpeedRate;
            }
        }
        public void SetCoolTime(float interval)
        {
            mAttackIntervalTime = interval;
        }
        public void ResetCoolTime()
        {
            mAttackIntervalTime = GetTotalCoolTime();
        }

        public float GetTotalCoolTime()
        {
            // Always 2.
            return 1f / 0.5f;
        }
        public void ClearCoolTime()
        {
            mAttackIntervalTime = 0;
        }
    }
}
