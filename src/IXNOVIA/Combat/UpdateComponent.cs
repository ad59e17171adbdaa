/*
 * Forwards each Update to its owning Entity's Update.
 */
namespace IXNOVIA.Combat
{
    public class UpdateComponent : Component
    {
        public override bool Enable { get; set; } = true;
        public override void Update(float dt)
        {
            Entity.Update(dt);
        }
    }
}
